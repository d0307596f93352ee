-- Receiving procedures (jobs J16-J18): tractor and machinery receiving from the OEM and inbound
-- stock transfers, quick stock, PDI and PDI job cards, service customers, service history,
-- appointments and service masters. Helpers are prefixed fn_rcv_ / rcv_; a machinery procedure
-- calls the tractor one's helper with p_mach = 1.
-- Dates go out as dd-mm-yyyy text; dates coming in are read by fn_psl_date (presales.sql).
-- Column references are qualified: an unqualified name that matches a parameter means the parameter.

-- Tables owned by other areas that these procedures read (made by salesorders: OE lookups; by
-- jobcards: job cards and their invoices). Made here, as they are there, only where that area's
-- tables file has not made them.
CREATE TABLE IF NOT EXISTS mst_oe_make_group (
  make_group_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS mst_oe_make (
  make_id INT AUTO_INCREMENT PRIMARY KEY,
  make_group_id INT NOT NULL,
  name VARCHAR(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS mst_tyre_type (
  tyre_type_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100) NOT NULL,
  size VARCHAR(50)
);
CREATE TABLE IF NOT EXISTS srv_mst_service_type (
  service_type_id INT AUTO_INCREMENT PRIMARY KEY,
  job_type_id INT NOT NULL DEFAULT 1,
  name VARCHAR(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS srv_jobcard (
  srv_jobcard_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT NOT NULL,
  is_machinery TINYINT(1) NOT NULL DEFAULT 0,
  jobcard_no VARCHAR(40) NOT NULL,
  jobcard_status VARCHAR(2) NOT NULL DEFAULT '1',
  cust_id INT,
  appointment_id INT, appointment_date DATETIME, appointment_no VARCHAR(40),
  mst_model_id INT,
  chasis_no VARCHAR(50), engine_no VARCHAR(50), veh_reg_no VARCHAR(30),
  job_date DATETIME NOT NULL,
  hours_driven INT, failure_date DATETIME, failure_hours INT,
  job_type_id INT, service_type_id INT, service_subtypes VARCHAR(100),
  service_due_date DATETIME, service_hours INT,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  UNIQUE KEY (jobcard_no), KEY (adm_dealer_id, branch_id), KEY (chasis_no)
);
CREATE TABLE IF NOT EXISTS srv_jobcard_complaint (
  jobcard_complaint_id INT AUTO_INCREMENT PRIMARY KEY,
  jobcard_id INT NOT NULL,
  complaint_group_id INT, complaint_id INT, complaint_desc VARCHAR(500),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  KEY (jobcard_id)
);
CREATE TABLE IF NOT EXISTS srv_mst_complaint_group (
  complaint_group_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS srv_jobcard_observation (
  jobcard_observation_id INT AUTO_INCREMENT PRIMARY KEY,
  jobcard_id INT NOT NULL,
  act_complaint_desc VARCHAR(500), observation_desc VARCHAR(500),
  KEY (jobcard_id)
);
CREATE TABLE IF NOT EXISTS srv_jobcard_part_dtl (
  srv_jobcard_part_dtl_id INT AUTO_INCREMENT PRIMARY KEY,
  jobcard_id INT NOT NULL,
  part_id INT NOT NULL,
  qty INT NOT NULL,
  total_amount DECIMAL(18,2) NOT NULL DEFAULT 0, bill_to INT NOT NULL DEFAULT 1,
  KEY (jobcard_id)
);
CREATE TABLE IF NOT EXISTS srv_invoice (
  srv_invoice_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL, adm_dealer_id INT NOT NULL, branch_id INT NOT NULL,
  jobcard_id INT NOT NULL,
  invoice_no VARCHAR(40), invoice_date DATETIME NOT NULL,
  is_performa CHAR(1) NOT NULL DEFAULT 'N',
  grand_total DECIMAL(18,2) NOT NULL DEFAULT 0,
  paid_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  KEY (jobcard_id)
);

DELIMITER $$

-- 1 when the user is active, of the company and of the dealer (or of no dealer: OEM staff)
DROP FUNCTION IF EXISTS fn_rcv_user_ok $$
CREATE FUNCTION fn_rcv_user_ok(p_user INT, p_dealer INT, p_company INT) RETURNS INT READS SQL DATA
BEGIN
  RETURN EXISTS (SELECT 1 FROM adm_user u
                  WHERE u.adm_user_id = p_user AND u.is_active = 1 AND u.is_deactivated = 0
                    AND u.adm_company_id = p_company
                    AND (u.adm_dealer_id IS NULL OR u.adm_dealer_id = p_dealer));
END $$

DROP FUNCTION IF EXISTS fn_rcv_dmy $$
CREATE FUNCTION fn_rcv_dmy(d DATETIME) RETURNS VARCHAR(10) DETERMINISTIC
BEGIN
  RETURN IFNULL(DATE_FORMAT(d, '%d-%m-%Y'), '');
END $$

-- ---------------------------------------------------------------------------------------------
-- J16 Receiving
-- ---------------------------------------------------------------------------------------------

-- What the scanned chassis is, for receiving under a GRN category (B billed by the OEM,
-- OD transfer from another dealer, OB transfer from another branch); result < 0 says why not.
DROP PROCEDURE IF EXISTS rcv_receiving_details $$
CREATE PROCEDURE rcv_receiving_details(IN p_mach INT, IN p_user INT, IN p_branch INT, IN p_dealer INT,
  IN p_company INT, IN p_chasis VARCHAR(50), IN p_cat VARCHAR(10))
BEGIN
  DECLARE v_chassis_id, v_cdealer, v_cbranch, v_is_mach, v_tid, v_tdealer, v_tbranch, v_fdealer, v_fbranch INT;
  DECLARE v_status, v_ttype VARCHAR(20);
  DECLARE v_res INT DEFAULT 0;
  DECLARE v_name VARCHAR(200) DEFAULT '';
  SET p_cat = UPPER(TRIM(IFNULL(p_cat, 'B')));

  SELECT c.chassis_id, c.adm_dealer_id, c.branch_id, c.status, IF(m.material_type = 'IMPLEMENT', 1, 0)
    INTO v_chassis_id, v_cdealer, v_cbranch, v_status, v_is_mach
    FROM trn_chassis c LEFT JOIN mst_material m ON m.mst_material_id = c.mst_material_id
   WHERE c.chasis_no = TRIM(p_chasis) LIMIT 1;

  IF fn_rcv_user_ok(p_user, p_dealer, p_company) = 0 THEN
    SET v_res = -1;
  ELSEIF v_chassis_id IS NULL OR v_is_mach <> p_mach THEN
    SET v_res = -7;
  ELSEIF p_cat = 'B' THEN
    IF v_status = 'IN_TRANSIT' THEN
      SELECT b.adm_dealer_id, d.name INTO v_fdealer, v_name
        FROM srv_oem_billing b JOIN adm_dealer d ON d.adm_dealer_id = b.adm_dealer_id
       WHERE b.chasis_no = TRIM(p_chasis);
      SET v_res = CASE WHEN v_fdealer IS NULL THEN -13 WHEN v_fdealer <> p_dealer THEN -14 ELSE 1 END;
    ELSEIF EXISTS (SELECT 1 FROM srv_pdi p WHERE p.chasis_no = TRIM(p_chasis) AND p.status = 'P') THEN
      SET v_res = CASE WHEN v_cdealer <> p_dealer THEN -15 WHEN v_cbranch <> p_branch THEN -6 ELSE -2 END;
    ELSEIF v_status = 'IN_STOCK' THEN
      SET v_res = CASE WHEN v_cdealer <> p_dealer THEN -3 WHEN v_cbranch <> p_branch THEN -5 ELSE -4 END;
    ELSEIF v_status = 'ALLOTTED' THEN
      SET v_res = -21;
    ELSEIF v_status = 'SOLD' THEN
      SET v_res = -23;
    ELSE
      SET v_res = -13;
    END IF;
    IF v_res IN (-15, -3, -21, -23) THEN
      SELECT d.name INTO v_name FROM adm_dealer d WHERE d.adm_dealer_id = v_cdealer;
    END IF;
  ELSEIF p_cat IN ('OD', 'OB') THEN
    SELECT t.transfer_id, t.transfer_type, t.to_dealer_id, t.to_branch_id, t.from_dealer_id, t.from_branch_id
      INTO v_tid, v_ttype, v_tdealer, v_tbranch, v_fdealer, v_fbranch
      FROM trn_stock_transfer t
     WHERE t.chasis_no = TRIM(p_chasis) AND t.status = 'PENDING' ORDER BY t.transfer_id DESC LIMIT 1;
    IF v_tid IS NULL THEN
      SET v_res = -11;
    ELSEIF v_tdealer <> p_dealer THEN
      SET v_res = -9;
      SELECT d.name INTO v_name FROM adm_dealer d WHERE d.adm_dealer_id = v_tdealer;
    ELSEIF v_ttype <> p_cat THEN
      SET v_res = IF(v_ttype = 'OD', -17, -20);
    ELSEIF v_tbranch <> p_branch THEN
      SET v_res = -10;
      SELECT b.name INTO v_name FROM mst_vendor b WHERE b.mst_vendor_id = v_tbranch;
    ELSE
      SET v_res = 1;
    END IF;
  ELSE
    SET v_res = -11;
  END IF;

  IF v_res > 0 THEN
    SELECT v_res AS result, v_name AS dlr_code,
           fn_rcv_dmy(ob.excise_date) AS excise_date, IFNULL(ob.excise_gatepass_no, '') AS excise_gatepass_no,
           c.chasis_no, c.engine_no AS eng_no, IFNULL(col.name, '') AS colour, md.name AS name,
           m.material_code, IFNULL(m.hsn_code, '') AS hsn_code,
           IF(p_cat = 'B', IFNULL(ob.plant_city, co.city_name), IFNULL(sd.name, '')) AS districtname,
           IF(p_cat = 'B', IFNULL(co.phone, ''), IFNULL(IF(p_cat = 'OB', sb.mobile, fd.mobile), '')) AS contact_no,
           IF(p_cat = 'B', IFNULL(ob.plant_name, co.name), IF(p_cat = 'OB', sb.name, fd.name)) AS owner_name,
           IF(p_cat = 'B', IFNULL(co.gstnumber, ''), IFNULL(IF(p_cat = 'OB', sb.gst_no, fd.gstnumber), '')) AS tinnumber,
           IF(p_cat = 'B', '', IFNULL(IF(p_cat = 'OB', sb.city_name, fd.city_name), '')) AS villagename,
           IFNULL(md.image_name, '') AS model_image
      FROM trn_chassis c
      JOIN mst_material m ON m.mst_material_id = c.mst_material_id
      LEFT JOIN mst_model md ON md.mst_model_id = c.mst_model_id
      LEFT JOIN mst_color col ON col.mst_color_id = c.mst_color_id
      LEFT JOIN srv_oem_billing ob ON ob.chasis_no = c.chasis_no
      LEFT JOIN adm_company co ON co.adm_company_id = c.adm_company_id
      LEFT JOIN adm_dealer fd ON fd.adm_dealer_id = v_fdealer
      LEFT JOIN mst_vendor sb ON sb.mst_vendor_id = v_fbranch
      LEFT JOIN mst_district sd ON sd.mst_district_id = IF(p_cat = 'OB', sb.mst_district_id, fd.mst_district_id)
     WHERE c.chassis_id = v_chassis_id;
  ELSE
    SELECT v_res AS result, IFNULL(v_name, '') AS dlr_code;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_tractor_recieving_details $$
CREATE PROCEDURE usp_api_service_get_tractor_recieving_details(IN user_id INT, IN branch_id INT, IN dealer_id INT,
  IN company_id INT, IN chasis_no VARCHAR(50), IN grn_category_code VARCHAR(10))
BEGIN
  CALL rcv_receiving_details(0, user_id, branch_id, dealer_id, company_id, chasis_no, grn_category_code);
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_tractor_recieving_details_machinery $$
CREATE PROCEDURE usp_api_service_get_tractor_recieving_details_machinery(IN user_id INT, IN branch_id INT, IN dealer_id INT,
  IN company_id INT, IN chasis_no VARCHAR(50), IN grn_category_code VARCHAR(10))
BEGIN
  CALL rcv_receiving_details(1, user_id, branch_id, dealer_id, company_id, chasis_no, grn_category_code);
END $$

-- Receives a chassis: numbers a GRN, moves the chassis IN_STOCK at the branch, closes the
-- transfer it came by and opens its PDI. result: the GRN id, or < 0.
DROP PROCEDURE IF EXISTS rcv_save_receiving $$
CREATE PROCEDURE rcv_save_receiving(IN p_mach INT, IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_branch INT,
  IN p_to_branch INT, IN p_chasis VARCHAR(50), IN p_cat_id INT, IN p_cat VARCHAR(10), IN p_date VARCHAR(60),
  IN p_tr_no VARCHAR(50), IN p_tr_id INT, IN p_tr_reg VARCHAR(30), IN p_address VARCHAR(300),
  IN p_amount DECIMAL(18,2), IN p_tax_id INT, IN p_tax DECIMAL(18,2), IN p_total DECIMAL(18,2))
BEGIN
  DECLARE v_res INT DEFAULT 0;
  DECLARE v_branch, v_chassis_id, v_cdealer, v_is_mach, v_tid, v_material, v_seq INT;
  DECLARE v_status VARCHAR(20);
  DECLARE v_date DATETIME;
  DECLARE v_engine, v_inv, v_grn_no VARCHAR(50);
  DECLARE v_inv_date DATETIME;
  DECLARE v_sup, v_city VARCHAR(200);
  DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; SELECT -99 AS result; END;

  SET p_cat = UPPER(TRIM(IFNULL(p_cat, 'B')));
  SET v_branch = IF(IFNULL(p_to_branch, 0) > 0, p_to_branch, p_branch);
  SET v_date = IFNULL(fn_psl_date(p_date), NOW());
  IF TIME(v_date) = '00:00:00' AND DATE(v_date) = CURDATE() THEN SET v_date = NOW(); END IF;

  SELECT c.chassis_id, c.adm_dealer_id, c.status, c.engine_no, c.mst_material_id, IF(m.material_type = 'IMPLEMENT', 1, 0)
    INTO v_chassis_id, v_cdealer, v_status, v_engine, v_material, v_is_mach
    FROM trn_chassis c LEFT JOIN mst_material m ON m.mst_material_id = c.mst_material_id
   WHERE c.chasis_no = TRIM(p_chasis) LIMIT 1;

  IF fn_rcv_user_ok(p_user, p_dealer, p_company) = 0 THEN
    SET v_res = -1;
  ELSEIF NOT EXISTS (SELECT 1 FROM mst_vendor b WHERE b.mst_vendor_id = v_branch AND b.adm_dealer_id = p_dealer AND b.is_active = 1) THEN
    SET v_res = -2;
  ELSEIF v_chassis_id IS NULL OR v_is_mach <> p_mach THEN
    SET v_res = -4;
  ELSEIF DATE(v_date) > CURDATE() THEN
    SET v_res = -5;
  ELSEIF p_cat = 'B' THEN
    IF v_status = 'IN_TRANSIT' AND EXISTS (SELECT 1 FROM srv_oem_billing ob WHERE ob.chasis_no = TRIM(p_chasis) AND ob.adm_dealer_id = p_dealer) THEN
      SET v_res = 1;
      SELECT ob.excise_gatepass_no, ob.excise_date, IFNULL(ob.plant_name, co.name), IFNULL(ob.plant_city, co.city_name)
        INTO v_inv, v_inv_date, v_sup, v_city
        FROM srv_oem_billing ob LEFT JOIN adm_company co ON co.adm_company_id = p_company
       WHERE ob.chasis_no = TRIM(p_chasis);
    ELSE
      SET v_res = IF(v_status = 'IN_STOCK', -3, -4);
    END IF;
  ELSEIF p_cat IN ('OD', 'OB') THEN
    SELECT t.transfer_id, t.transfer_no, t.transfer_date, IF(t.transfer_type = 'OB', fb.name, fd.name), IF(t.transfer_type = 'OB', fb.city_name, fd.city_name)
      INTO v_tid, v_inv, v_inv_date, v_sup, v_city
      FROM trn_stock_transfer t
      LEFT JOIN adm_dealer fd ON fd.adm_dealer_id = t.from_dealer_id
      LEFT JOIN mst_vendor fb ON fb.mst_vendor_id = t.from_branch_id
     WHERE t.chasis_no = TRIM(p_chasis) AND t.status = 'PENDING' AND t.transfer_type = p_cat
       AND t.to_dealer_id = p_dealer AND t.to_branch_id = v_branch
     ORDER BY t.transfer_id DESC LIMIT 1;
    SET v_res = IF(v_tid IS NULL, IF(v_status = 'IN_STOCK' AND v_cdealer = p_dealer, -3, -4), 1);
  ELSE
    SET v_res = -4;
  END IF;

  IF v_res > 0 THEN
    START TRANSACTION;
    SELECT COUNT(*) + 1 INTO v_seq FROM srv_grn g WHERE g.adm_dealer_id = p_dealer;
    SELECT CONCAT(IF(p_mach = 1, 'MGRN/', 'GRN/'), d.code, '/', LPAD(v_seq, 5, '0')) INTO v_grn_no FROM adm_dealer d WHERE d.adm_dealer_id = p_dealer;
    INSERT INTO srv_grn (adm_company_id, adm_dealer_id, branch_id, is_machinery, grn_no, grn_date, grn_category_id, grn_category_code,
      chasis_no, engine_no, mst_material_id, transfer_id, supplier_name, supplier_city, invoice_no, invoice_date,
      transport_grn_no, transport_id, transport_reg_no, address, purchase_amount, tax_id, tax_percent, tax_amount, total_amount, c_by)
    VALUES (p_company, p_dealer, v_branch, p_mach, v_grn_no, v_date, NULLIF(p_cat_id, 0), p_cat,
      TRIM(p_chasis), v_engine, v_material, v_tid, v_sup, v_city, v_inv, v_inv_date,
      p_tr_no, NULLIF(p_tr_id, 0), p_tr_reg, p_address, IFNULL(p_amount, 0), NULLIF(p_tax_id, 0),
      IF(IFNULL(p_amount, 0) > 0, ROUND(IFNULL(p_tax, 0) * 100 / p_amount, 2), 0), IFNULL(p_tax, 0),
      IF(IFNULL(p_total, 0) > 0, p_total, IFNULL(p_amount, 0) + IFNULL(p_tax, 0)), p_user);
    SET v_res = LAST_INSERT_ID();
    UPDATE trn_chassis c SET c.status = 'IN_STOCK', c.adm_dealer_id = p_dealer, c.branch_id = v_branch, c.grn_date = v_date,
           c.u_by = p_user, c.u_time = NOW()
     WHERE c.chassis_id = v_chassis_id;
    IF v_tid IS NOT NULL THEN
      UPDATE trn_stock_transfer t SET t.status = 'RECEIVED', t.grn_id = v_res, t.u_by = p_user, t.u_time = NOW() WHERE t.transfer_id = v_tid;
    END IF;
    INSERT INTO srv_pdi (adm_company_id, adm_dealer_id, branch_id, is_machinery, chasis_no, grn_id, transfer_id, status, c_by)
    VALUES (p_company, p_dealer, v_branch, p_mach, TRIM(p_chasis), v_res, IFNULL(v_tid, 0), 'P', p_user);
    COMMIT;
  END IF;
  SELECT v_res AS result;
END $$

DROP PROCEDURE IF EXISTS usp_api_save_tractor_receiving_get $$
CREATE PROCEDURE usp_api_save_tractor_receiving_get(IN user_id INT, IN dealer_id INT, IN company_id INT, IN branch_id INT,
  IN to_branch_id INT, IN chasis_no VARCHAR(50), IN grn_category_id INT, IN grn_category_code VARCHAR(10), IN grn_date VARCHAR(60),
  IN grn_transport_no VARCHAR(50), IN grn_transaport_id INT, IN grn_transaport_reg_no VARCHAR(30), IN grn_address VARCHAR(300),
  IN purchase_amount DECIMAL(18,2), IN tax_id INT, IN tax_amount DECIMAL(18,2), IN total_amount DECIMAL(18,2))
BEGIN
  CALL rcv_save_receiving(0, user_id, dealer_id, company_id, branch_id, to_branch_id, chasis_no, grn_category_id, grn_category_code,
    grn_date, grn_transport_no, grn_transaport_id, grn_transaport_reg_no, grn_address, purchase_amount, tax_id, tax_amount, total_amount);
END $$

DROP PROCEDURE IF EXISTS usp_api_save_tractor_receiving_get_machinery $$
CREATE PROCEDURE usp_api_save_tractor_receiving_get_machinery(IN user_id INT, IN dealer_id INT, IN company_id INT, IN branch_id INT,
  IN to_branch_id INT, IN chasis_no VARCHAR(50), IN grn_category_id INT, IN grn_category_code VARCHAR(10), IN grn_date VARCHAR(60),
  IN grn_transport_no VARCHAR(50), IN grn_transaport_id INT, IN grn_transaport_reg_no VARCHAR(30), IN grn_address VARCHAR(300),
  IN purchase_amount DECIMAL(18,2), IN tax_id INT, IN tax_amount DECIMAL(18,2), IN total_amount DECIMAL(18,2))
BEGIN
  CALL rcv_save_receiving(1, user_id, dealer_id, company_id, branch_id, to_branch_id, chasis_no, grn_category_id, grn_category_code,
    grn_date, grn_transport_no, grn_transaport_id, grn_transaport_reg_no, grn_address, purchase_amount, tax_id, tax_amount, total_amount);
END $$

-- GRNs of the branch in a date range and category (ALL: every category). result: the row count.
DROP PROCEDURE IF EXISTS rcv_received_list $$
CREATE PROCEDURE rcv_received_list(IN p_mach INT, IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT,
  IN p_from VARCHAR(60), IN p_to VARCHAR(60), IN p_cat VARCHAR(10))
BEGIN
  DECLARE v_from, v_to DATETIME;
  DECLARE v_cnt INT;
  SET p_cat = UPPER(TRIM(IFNULL(p_cat, '')));
  SET v_from = IFNULL(fn_psl_date(p_from), '1900-01-01');
  SET v_to = IFNULL(fn_psl_date(p_to), '9999-12-30');
  IF TIME(v_to) = '00:00:00' THEN SET v_to = v_to + INTERVAL 1 DAY - INTERVAL 1 SECOND; END IF;
  IF fn_rcv_user_ok(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSEIF p_cat NOT IN ('ALL', 'A') AND NOT EXISTS (SELECT 1 FROM adm_reference_list r WHERE r.ref_code = 'GRN_CATEGORY' AND r.ref_list_code = p_cat AND r.is_active = 1) THEN
    SELECT -2 AS result;
  ELSE
    SELECT COUNT(*) INTO v_cnt FROM srv_grn g
     WHERE g.adm_dealer_id = p_dealer AND g.branch_id = p_branch AND g.is_machinery = p_mach
       AND g.grn_date BETWEEN v_from AND v_to AND (p_cat IN ('ALL', 'A') OR g.grn_category_code = p_cat);
    IF v_cnt = 0 THEN
      SELECT 0 AS result;
    ELSE
      SELECT v_cnt AS result, g.grn_id, g.grn_no, fn_rcv_dmy(g.grn_date) AS grn_date, IFNULL(r.ref_list_name, g.grn_category_code) AS grn_type,
             IFNULL(g.invoice_no, '') AS invoice_no, fn_rcv_dmy(g.invoice_date) AS invoice_date,
             IFNULL(g.supplier_name, '') AS supplier_name, IFNULL(g.supplier_city, '') AS supplier_city,
             IFNULL(g.transport_id, 0) AS transport_id, IFNULL(tr.name, '') AS transport_name,
             IFNULL(g.transport_grn_no, '') AS transport_grn_no, IFNULL(g.transport_reg_no, '') AS vehicle_reg_no,
             IFNULL(md.name, '') AS model, m.material_code AS material, IFNULL(md.image_name, '') AS image_name,
             g.chasis_no, IFNULL(g.engine_no, '') AS engine_no, IFNULL(col.name, '') AS color,
             g.purchase_amount AS purchase_cost, IFNULL(g.tax_id, 0) AS tax_id, g.tax_percent, g.tax_amount, g.total_amount AS grand_total
        FROM srv_grn g
        LEFT JOIN adm_reference_list r ON r.ref_code = 'GRN_CATEGORY' AND r.ref_list_code = g.grn_category_code
        LEFT JOIN srv_mst_transporter tr ON tr.transport_id = g.transport_id
        LEFT JOIN mst_material m ON m.mst_material_id = g.mst_material_id
        LEFT JOIN mst_model md ON md.mst_model_id = m.mst_model_id
        LEFT JOIN mst_color col ON col.mst_color_id = m.mst_color_id
       WHERE g.adm_dealer_id = p_dealer AND g.branch_id = p_branch AND g.is_machinery = p_mach
         AND g.grn_date BETWEEN v_from AND v_to AND (p_cat IN ('ALL', 'A') OR g.grn_category_code = p_cat)
       ORDER BY g.grn_date DESC, g.grn_id DESC;
    END IF;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_tractor_received_list $$
CREATE PROCEDURE usp_api_service_get_tractor_received_list(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(60), IN to_date VARCHAR(60), IN grn_category VARCHAR(10))
BEGIN
  CALL rcv_received_list(0, user_id, branch_id, dealer_id, company_id, from_date, to_date, grn_category);
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_machinery_received_list $$
CREATE PROCEDURE usp_api_service_get_machinery_received_list(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(60), IN to_date VARCHAR(60), IN grn_category VARCHAR(10))
BEGIN
  CALL rcv_received_list(1, user_id, branch_id, dealer_id, company_id, from_date, to_date, grn_category);
END $$

-- Chassis waiting to be received by the dealer: billed by the OEM and still in transit (B), or
-- sent to the dealer by a pending transfer (OD, OB); ALL: both.
DROP PROCEDURE IF EXISTS rcv_non_received_list $$
CREATE PROCEDURE rcv_non_received_list(IN p_mach INT, IN p_dealer INT, IN p_cat VARCHAR(10), IN p_from VARCHAR(60), IN p_to VARCHAR(60))
BEGIN
  DECLARE v_from, v_to DATETIME;
  SET p_cat = UPPER(TRIM(IFNULL(p_cat, 'ALL')));
  SET v_from = IFNULL(fn_psl_date(p_from), '1900-01-01');
  SET v_to = IFNULL(fn_psl_date(p_to), '9999-12-30');
  IF TIME(v_to) = '00:00:00' THEN SET v_to = v_to + INTERVAL 1 DAY - INTERVAL 1 SECOND; END IF;
  DROP TEMPORARY TABLE IF EXISTS tmp_rcv_pending;
  CREATE TEMPORARY TABLE tmp_rcv_pending AS
  SELECT c.chasis_no, c.engine_no AS eng_no, IFNULL(col.name, '') AS colour, IFNULL(md.name, '') AS name,
         ob.excise_gatepass_no, d.code AS dealer_code, IFNULL(ob.plant_name, co.name) AS Supplier, ob.excise_date AS dt
    FROM srv_oem_billing ob
    JOIN trn_chassis c ON c.chasis_no = ob.chasis_no AND c.status = 'IN_TRANSIT'
    JOIN adm_dealer d ON d.adm_dealer_id = ob.adm_dealer_id
    LEFT JOIN adm_company co ON co.adm_company_id = ob.adm_company_id
    LEFT JOIN mst_model md ON md.mst_model_id = c.mst_model_id
    LEFT JOIN mst_color col ON col.mst_color_id = c.mst_color_id
   WHERE ob.adm_dealer_id = p_dealer AND ob.is_machinery = p_mach AND p_cat IN ('B', 'ALL', 'A')
     AND ob.excise_date BETWEEN v_from AND v_to
  UNION ALL
  SELECT c.chasis_no, c.engine_no, IFNULL(col.name, ''), IFNULL(md.name, ''),
         t.transfer_no, fd.code, IF(t.transfer_type = 'OB', fb.name, fd.name), t.transfer_date
    FROM trn_stock_transfer t
    JOIN trn_chassis c ON c.chasis_no = t.chasis_no
    JOIN adm_dealer fd ON fd.adm_dealer_id = t.from_dealer_id
    LEFT JOIN mst_vendor fb ON fb.mst_vendor_id = t.from_branch_id
    LEFT JOIN mst_model md ON md.mst_model_id = c.mst_model_id
    LEFT JOIN mst_color col ON col.mst_color_id = c.mst_color_id
   WHERE t.to_dealer_id = p_dealer AND t.status = 'PENDING' AND t.is_machinery = p_mach
     AND (p_cat IN ('ALL', 'A') OR t.transfer_type = p_cat) AND t.transfer_date BETWEEN v_from AND v_to;
  IF (SELECT COUNT(*) FROM tmp_rcv_pending) = 0 THEN
    SELECT 0 AS result;
  ELSE
    SELECT (SELECT COUNT(*) FROM tmp_rcv_pending) AS result, p.chasis_no, p.eng_no, p.colour, p.name, p.excise_gatepass_no,
           p.dealer_code, p.Supplier
      FROM tmp_rcv_pending p ORDER BY p.dt DESC, p.chasis_no;
  END IF;
  DROP TEMPORARY TABLE IF EXISTS tmp_rcv_pending;
END $$

DROP PROCEDURE IF EXISTS usp_enh_service_get_non_recieved_tractor_list $$
CREATE PROCEDURE usp_enh_service_get_non_recieved_tractor_list(IN dealer_id INT, IN grn_category VARCHAR(10), IN StartDate VARCHAR(60), IN EndDate VARCHAR(60))
BEGIN
  CALL rcv_non_received_list(0, dealer_id, grn_category, StartDate, EndDate);
END $$

DROP PROCEDURE IF EXISTS usp_enh_service_get_non_recieved_Machinery_list $$
CREATE PROCEDURE usp_enh_service_get_non_recieved_Machinery_list(IN dealer_id INT, IN grn_category VARCHAR(10), IN StartDate VARCHAR(60), IN EndDate VARCHAR(60))
BEGIN
  CALL rcv_non_received_list(1, dealer_id, grn_category, StartDate, EndDate);
END $$

-- Pending inbound stock transfers to the branch (OD from another dealer, OB from another branch
-- of the dealer; no code: both), with the sender and the chassis' last PDI.
DROP PROCEDURE IF EXISTS rcv_stock_transfers $$
CREATE PROCEDURE rcv_stock_transfers(IN p_mach INT, IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT, IN p_cat VARCHAR(10))
BEGIN
  DECLARE v_cnt INT;
  SET p_cat = UPPER(TRIM(IFNULL(p_cat, '')));
  IF fn_rcv_user_ok(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSE
    SELECT COUNT(*) INTO v_cnt FROM trn_stock_transfer t
     WHERE t.to_dealer_id = p_dealer AND t.to_branch_id = p_branch AND t.status = 'PENDING' AND t.is_machinery = p_mach
       AND (p_cat IN ('', 'ALL') OR t.transfer_type = p_cat);
    IF v_cnt = 0 THEN
      SELECT 0 AS result;
    ELSE
      SELECT v_cnt AS result, t.transfer_id, t.transfer_no, fn_rcv_dmy(t.transfer_date) AS transfer_date, t.chasis_no,
             IFNULL(c.engine_no, '') AS eng_no, IFNULL(col.name, '') AS colour, IFNULL(md.code, '') AS model_code,
             IFNULL(m.hsn_code, '') AS hsn_code, IFNULL(md.image_name, '') AS model_image,
             IF(t.transfer_type = 'OB', fb.name, fd.name) AS sender_name, IF(t.transfer_type = 'OB', fb.code, fd.code) AS sender_code,
             IFNULL(IF(t.transfer_type = 'OB', fb.city_name, fd.city_name), '') AS city, IFNULL(di.name, '') AS district,
             IFNULL(te.name, '') AS village, IFNULL(IF(t.transfer_type = 'OB', fb.mobile, fd.mobile), '') AS contact_no,
             IFNULL(IF(t.transfer_type = 'OB', fb.gst_no, fd.gstnumber), '') AS gst_no,
             IFNULL(lp.hours_used, 0) AS pdi_hours, fn_rcv_dmy(lp.pdi_date) AS pdi_date
        FROM trn_stock_transfer t
        LEFT JOIN trn_chassis c ON c.chasis_no = t.chasis_no
        LEFT JOIN mst_material m ON m.mst_material_id = c.mst_material_id
        LEFT JOIN mst_model md ON md.mst_model_id = c.mst_model_id
        LEFT JOIN mst_color col ON col.mst_color_id = c.mst_color_id
        LEFT JOIN adm_dealer fd ON fd.adm_dealer_id = t.from_dealer_id
        LEFT JOIN mst_vendor fb ON fb.mst_vendor_id = t.from_branch_id
        LEFT JOIN mst_district di ON di.mst_district_id = IF(t.transfer_type = 'OB', fb.mst_district_id, fd.mst_district_id)
        LEFT JOIN mst_tehsil te ON te.mst_tehsil_id = IF(t.transfer_type = 'OB', fb.mst_tehsil_id, fd.mst_tehsil_id)
        LEFT JOIN srv_pdi lp ON lp.pdi_id = (SELECT MAX(p.pdi_id) FROM srv_pdi p WHERE p.chasis_no = t.chasis_no AND p.status = 'D')
       WHERE t.to_dealer_id = p_dealer AND t.to_branch_id = p_branch AND t.status = 'PENDING' AND t.is_machinery = p_mach
         AND (p_cat IN ('', 'ALL') OR t.transfer_type = p_cat)
       ORDER BY t.transfer_date DESC, t.transfer_id DESC;
    END IF;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_stock_transfers $$
CREATE PROCEDURE usp_api_service_get_stock_transfers(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN grn_category_code VARCHAR(10))
BEGIN
  CALL rcv_stock_transfers(0, user_id, branch_id, dealer_id, company_id, grn_category_code);
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_stock_transfers_fm $$
CREATE PROCEDURE usp_api_service_get_stock_transfers_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN grn_category_code VARCHAR(10))
BEGIN
  CALL rcv_stock_transfers(1, user_id, branch_id, dealer_id, company_id, grn_category_code);
END $$

-- The GRN with its dealer, sender and line for the receiving PDF. result 1: make the PDF;
-- 0: made already (pdf_name); -2: no such GRN of the dealer.
DROP PROCEDURE IF EXISTS usp_api_get_tractor_receive_dtl $$
CREATE PROCEDURE usp_api_get_tractor_receive_dtl(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN inward_id INT)
BEGIN
  DECLARE v_pdf VARCHAR(300);
  DECLARE v_found INT DEFAULT 0;
  DECLARE v_inter INT DEFAULT 0;
  SELECT 1, IFNULL(g.pdf_name, '') INTO v_found, v_pdf FROM srv_grn g WHERE g.grn_id = inward_id AND g.adm_dealer_id = dealer_id;
  IF fn_rcv_user_ok(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result, '' AS pdf_name, '' AS dealer_email, '' AS receive_category;
  ELSEIF v_found = 0 THEN
    SELECT -2 AS result, '' AS pdf_name, '' AS dealer_email, '' AS receive_category;
  ELSE
    SELECT IF(v_pdf = '', 1, 0) AS result, v_pdf AS pdf_name, IFNULL(NULLIF(b.email, ''), d.email) AS dealer_email,
           g.grn_category_code AS receive_category, d.name AS dealer_name, d.code AS dealer_code, IFNULL(d.gstnumber, '') AS dealer_gst,
           IFNULL(b.address1, d.address1) AS dealer_address, IFNULL(b.city_name, d.city_name) AS dealer_location,
           IFNULL(b.pincode, d.pincode) AS dealer_pincode, IFNULL(b.phone, d.phone) AS dealer_phone,
           g.grn_no, fn_rcv_dmy(g.grn_date) AS grn_date, IFNULL(r.ref_list_name, g.grn_category_code) AS grn_type,
           IF(g.is_machinery = 1, 'Machinery', 'Tractor') AS grn_sub_type, IFNULL(g.invoice_no, '') AS po_no,
           CONCAT(IFNULL(g.supplier_name, ''), IF(g.supplier_city IS NULL, '', CONCAT(', ', g.supplier_city))) AS from_location,
           IFNULL(IF(g.grn_category_code = 'B', co.gstnumber, IF(g.grn_category_code = 'OB', fb.gst_no, fd.gstnumber)), '') AS gstin_no,
           IFNULL(NULLIF(g.address, ''), IFNULL(b.address1, d.address1)) AS receive_address, b.name AS receive_location,
           g.purchase_amount AS purchase_cost, g.total_amount AS grand_total,
           TRIM(CONCAT(IFNULL(u.first_name, ''), ' ', IFNULL(u.last_name, ''))) AS created_by,
           DATE_FORMAT(NOW(), '%d-%m-%Y') AS curr_date, DATE_FORMAT(NOW(), '%H:%i') AS curr_time,
           'Goods received in good condition subject to PDI.' AS tnc
      FROM srv_grn g
      JOIN adm_dealer d ON d.adm_dealer_id = g.adm_dealer_id
      LEFT JOIN mst_vendor b ON b.mst_vendor_id = g.branch_id
      LEFT JOIN adm_company co ON co.adm_company_id = g.adm_company_id
      LEFT JOIN trn_stock_transfer t ON t.transfer_id = g.transfer_id
      LEFT JOIN adm_dealer fd ON fd.adm_dealer_id = t.from_dealer_id
      LEFT JOIN mst_vendor fb ON fb.mst_vendor_id = t.from_branch_id
      LEFT JOIN adm_reference_list r ON r.ref_code = 'GRN_CATEGORY' AND r.ref_list_code = g.grn_category_code
      LEFT JOIN adm_user u ON u.adm_user_id = g.c_by
     WHERE g.grn_id = inward_id;
    -- the line: taxed inside the state as CGST + SGST, across states as IGST
    SELECT IFNULL(IF(g.grn_category_code = 'B', co.mst_state_id, IF(g.grn_category_code = 'OB', fb.mst_state_id, fd.mst_state_id)), d.mst_state_id) <> d.mst_state_id
      INTO v_inter
      FROM srv_grn g JOIN adm_dealer d ON d.adm_dealer_id = g.adm_dealer_id
      LEFT JOIN adm_company co ON co.adm_company_id = g.adm_company_id
      LEFT JOIN trn_stock_transfer t ON t.transfer_id = g.transfer_id
      LEFT JOIN adm_dealer fd ON fd.adm_dealer_id = t.from_dealer_id
      LEFT JOIN mst_vendor fb ON fb.mst_vendor_id = t.from_branch_id
     WHERE g.grn_id = inward_id;
    SELECT IFNULL(md.name, '') AS model, m.material_code AS material, g.chasis_no AS serial_no, IFNULL(g.engine_no, '') AS eng_no,
           IFNULL(m.hsn_code, '') AS hsn_code, 1 AS qty, g.purchase_amount AS sell_price, g.purchase_amount AS taxable,
           IF(v_inter, 0, g.tax_percent / 2) AS cgst_rate, IF(v_inter, 0, g.tax_percent / 2) AS sgst_rate, IF(v_inter, g.tax_percent, 0) AS igst_rate,
           IF(v_inter, 0, ROUND(g.tax_amount / 2, 2)) AS cgst_amt, IF(v_inter, 0, g.tax_amount - ROUND(g.tax_amount / 2, 2)) AS sgst_amt,
           IF(v_inter, g.tax_amount, 0) AS igst_amt, g.tax_amount, g.total_amount AS line_net_amount
      FROM srv_grn g
      LEFT JOIN mst_material m ON m.mst_material_id = g.mst_material_id
      LEFT JOIN mst_model md ON md.mst_model_id = m.mst_model_id
     WHERE g.grn_id = inward_id;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_upd_tractor_receive_pdf $$
CREATE PROCEDURE usp_api_upd_tractor_receive_pdf(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN inward_id INT, IN pdf_name VARCHAR(300))
BEGIN
  UPDATE srv_grn g SET g.pdf_name = pdf_name WHERE g.grn_id = inward_id AND g.adm_dealer_id = dealer_id;
  SELECT IF(ROW_COUNT() > 0, 1, -2) AS result;
END $$

-- The dealer's tractors by filter: ALL (in stock, pending PDI, allotted, sold), STOCK, PDI,
-- ALLOTTED, SOLD; optionally of one model or chassis.
DROP PROCEDURE IF EXISTS usp_api_get_tractor_quick_stock $$
CREATE PROCEDURE usp_api_get_tractor_quick_stock(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN model_id INT, IN chasis_no VARCHAR(50), IN filter_type VARCHAR(20))
BEGIN
  DECLARE v_filter VARCHAR(20);
  DECLARE v_cnt INT;
  SET v_filter = UPPER(TRIM(IFNULL(NULLIF(TRIM(filter_type), ''), 'ALL')));
  IF fn_rcv_user_ok(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSEIF IFNULL(model_id, 0) > 0 AND NOT EXISTS (SELECT 1 FROM mst_model md WHERE md.mst_model_id = model_id) THEN
    SELECT -2 AS result;
  ELSEIF v_filter NOT IN ('ALL', 'STOCK', 'PDI', 'ALLOTTED', 'SOLD') THEN
    SELECT -3 AS result;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_rcv_qs;
    CREATE TEMPORARY TABLE tmp_rcv_qs AS
    SELECT c.chassis_id, IFNULL(g.grn_no, '') AS grn_no, fn_rcv_dmy(c.grn_date) AS grn_date, IFNULL(md.name, '') AS model_name,
           IFNULL(m.material_code, '') AS material_code, IFNULL(m.description, m.name) AS material_desc, IFNULL(md.image_name, '') AS image_name,
           c.chasis_no, IFNULL(c.engine_no, '') AS engine_no, IFNULL(col.name, '') AS color, IFNULL(b.name, '') AS branch,
           IFNULL(c.invoice_no, '') AS dc_no, fn_rcv_dmy(c.sale_date) AS dc_date,
           IFNULL(cu.customer_name, '') AS customer_name, IFNULL(cu.father_name, '') AS father_name, IFNULL(cu.mob_number, '') AS customer_phno,
           IFNULL(di.name, '') AS customer_district, IFNULL(vi.name, '') AS customer_village,
           CASE WHEN c.status = 'IN_STOCK' AND EXISTS (SELECT 1 FROM srv_pdi p WHERE p.chasis_no = c.chasis_no AND p.status = 'P') THEN 'PDI'
                WHEN c.status = 'IN_STOCK' THEN 'STOCK' ELSE c.status END AS tractor_status
      FROM trn_chassis c
      LEFT JOIN mst_material m ON m.mst_material_id = c.mst_material_id
      LEFT JOIN mst_model md ON md.mst_model_id = c.mst_model_id
      LEFT JOIN mst_color col ON col.mst_color_id = c.mst_color_id
      LEFT JOIN mst_vendor b ON b.mst_vendor_id = c.branch_id
      LEFT JOIN srv_grn g ON g.grn_id = (SELECT MAX(g2.grn_id) FROM srv_grn g2 WHERE g2.chasis_no = c.chasis_no AND g2.adm_dealer_id = c.adm_dealer_id)
      LEFT JOIN mst_customer cu ON cu.mst_customer_id = c.mst_customer_id
      LEFT JOIN mst_district di ON di.mst_district_id = cu.mst_district_id
      LEFT JOIN mst_village vi ON vi.mst_village_id = cu.mst_village_id
     WHERE c.adm_dealer_id = dealer_id AND c.status IN ('IN_STOCK', 'ALLOTTED', 'SOLD')
       AND IFNULL(m.material_type, 'TRACTOR') = 'TRACTOR'
       AND (IFNULL(model_id, 0) = 0 OR c.mst_model_id = model_id)
       AND (IFNULL(chasis_no, '') = '' OR c.chasis_no LIKE CONCAT('%', TRIM(chasis_no), '%'));
    DELETE FROM tmp_rcv_qs WHERE v_filter <> 'ALL' AND tractor_status <> v_filter;
    SELECT COUNT(*) INTO v_cnt FROM tmp_rcv_qs;
    IF v_cnt = 0 THEN
      SELECT 0 AS result;
    ELSE
      SELECT v_cnt AS result, q.grn_no, q.grn_date, q.model_name, q.material_code, q.material_desc, q.image_name, q.chasis_no, q.engine_no,
             q.color, q.branch, q.dc_no, q.dc_date, q.customer_name, q.father_name, q.customer_phno, q.customer_district,
             q.customer_village, q.tractor_status
        FROM tmp_rcv_qs q ORDER BY q.model_name, q.chasis_no;
    END IF;
    DROP TEMPORARY TABLE IF EXISTS tmp_rcv_qs;
  END IF;
END $$

DELIMITER ;
