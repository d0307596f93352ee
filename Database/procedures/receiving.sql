-- Receiving procedures: tractor and machinery receiving from the OEM and inbound
-- stock transfers, quick stock, PDI and PDI job cards, service customers, service history,
-- appointments and service masters. Helpers are prefixed fn_rcv_ / rcv_; a machinery procedure
-- calls the tractor one's helper with p_mach = 1.
-- Dates go out as dd-mm-yyyy text; dates coming in are read by fn_psl_date (presales.sql).
-- Column references are qualified: an unqualified name that matches a parameter means the parameter.

-- Inbound tractor (ST) and machinery (STFM) transfers as the sender saved them (trn_outward,
-- Sales/SaveStockTransferWithOE): OD from another dealer (no to_branch_id: any of its branches),
-- OB from another branch of the dealer; PENDING while IN_TRANSIT.
CREATE OR REPLACE VIEW v_rcv_stock_transfer AS
SELECT o.trn_outward_id AS transfer_id, o.doc_no AS transfer_no, o.doc_date AS transfer_date,
       IF(o.to_dealer_id = o.adm_dealer_id, 'OB', 'OD') AS transfer_type, o.adm_dealer_id AS from_dealer_id,
       o.branch_id AS from_branch_id, o.to_dealer_id, o.to_branch_id, o.chasis_no, IF(o.outward_type = 'STFM', 1, 0) AS is_machinery,
       IF(o.delivery_status = 'IN_TRANSIT', 'PENDING', 'RECEIVED') AS status
  FROM trn_outward o WHERE o.outward_type IN ('ST', 'STFM') AND o.is_cancelled = 0;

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

-- A date as dd-mm-yyyy text, '' for none (the spares area's dates go out through it too)
DROP FUNCTION IF EXISTS fn_rcv_dmy $$
CREATE FUNCTION fn_rcv_dmy(d DATETIME) RETURNS VARCHAR(10) DETERMINISTIC
BEGIN
  RETURN IFNULL(DATE_FORMAT(d, '%d-%m-%Y'), '');
END $$

-- ---------------------------------------------------------------------------------------------
-- Receiving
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
      FROM v_rcv_stock_transfer t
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
  -- the machinery screen knows fewer codes: another dealer's PDI as its stock, allotted or sold as
  -- not available, a transfer of the other kind as none
  IF p_mach = 1 THEN
    SET v_res = CASE v_res WHEN -15 THEN -3 WHEN -21 THEN -12 WHEN -23 THEN -12 WHEN -17 THEN -11 WHEN -20 THEN -11 ELSE v_res END;
  END IF;

  IF v_res > 0 THEN
    SELECT v_res AS result, v_name AS dlr_code,
           fn_rcv_dmy(IFNULL(ti.invoice_date, ob.excise_date)) AS excise_date, IFNULL(IFNULL(ti.invoice_no, ob.excise_gatepass_no), '') AS excise_gatepass_no,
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
      -- the sender's transfer invoice (final before proforma) of an OD/OB transfer
      LEFT JOIN trn_sale_invoice ti ON ti.trn_sale_invoice_id = (SELECT x.trn_sale_invoice_id FROM trn_sale_invoice x
                  WHERE x.trn_outward_id = v_tid AND x.invoice_type = 'ST' AND x.is_cancelled = 0
                  ORDER BY x.is_performa, x.trn_sale_invoice_id DESC LIMIT 1)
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
      FROM v_rcv_stock_transfer t
      LEFT JOIN adm_dealer fd ON fd.adm_dealer_id = t.from_dealer_id
      LEFT JOIN mst_vendor fb ON fb.mst_vendor_id = t.from_branch_id
     WHERE t.chasis_no = TRIM(p_chasis) AND t.status = 'PENDING' AND t.transfer_type = p_cat
       AND t.to_dealer_id = p_dealer AND IFNULL(t.to_branch_id, v_branch) = v_branch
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
      UPDATE trn_outward o SET o.delivery_status = 'RECEIVED', o.u_by = p_user, o.u_time = NOW() WHERE o.trn_outward_id = v_tid;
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
    FROM v_rcv_stock_transfer t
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
    SELECT COUNT(*) INTO v_cnt FROM v_rcv_stock_transfer t
     WHERE t.to_dealer_id = p_dealer AND IFNULL(t.to_branch_id, p_branch) = p_branch AND t.status = 'PENDING' AND t.is_machinery = p_mach AND t.chasis_no IS NOT NULL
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
        FROM v_rcv_stock_transfer t
        LEFT JOIN trn_chassis c ON c.chasis_no = t.chasis_no
        LEFT JOIN mst_material m ON m.mst_material_id = c.mst_material_id
        LEFT JOIN mst_model md ON md.mst_model_id = c.mst_model_id
        LEFT JOIN mst_color col ON col.mst_color_id = c.mst_color_id
        LEFT JOIN adm_dealer fd ON fd.adm_dealer_id = t.from_dealer_id
        LEFT JOIN mst_vendor fb ON fb.mst_vendor_id = t.from_branch_id
        LEFT JOIN mst_district di ON di.mst_district_id = IF(t.transfer_type = 'OB', fb.mst_district_id, fd.mst_district_id)
        LEFT JOIN mst_tehsil te ON te.mst_tehsil_id = IF(t.transfer_type = 'OB', fb.mst_tehsil_id, fd.mst_tehsil_id)
        LEFT JOIN srv_pdi lp ON lp.pdi_id = (SELECT MAX(p.pdi_id) FROM srv_pdi p WHERE p.chasis_no = t.chasis_no AND p.status = 'D')
       WHERE t.to_dealer_id = p_dealer AND IFNULL(t.to_branch_id, p_branch) = p_branch AND t.status = 'PENDING' AND t.is_machinery = p_mach AND t.chasis_no IS NOT NULL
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
      LEFT JOIN v_rcv_stock_transfer t ON t.transfer_id = g.transfer_id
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
      LEFT JOIN v_rcv_stock_transfer t ON t.transfer_id = g.transfer_id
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

DELIMITER $$

-- ---------------------------------------------------------------------------------------------
-- PDI
-- ---------------------------------------------------------------------------------------------

-- PDIs of the branch: pending (is_done not Y; by receiving date) or done (by PDI date), with
-- their OE items, checklist and (tractors) the PDI types.
DROP PROCEDURE IF EXISTS rcv_pdi_data $$
CREATE PROCEDURE rcv_pdi_data(IN p_mach INT, IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT,
  IN p_from VARCHAR(60), IN p_to VARCHAR(60), IN p_done VARCHAR(5))
BEGIN
  DECLARE v_from, v_to DATETIME;
  DECLARE v_done INT;
  SET v_done = IF(UPPER(IFNULL(p_done, 'N')) IN ('Y', '1', 'TRUE'), 1, 0);
  SET v_from = IFNULL(fn_psl_date(p_from), '1900-01-01');
  SET v_to = IFNULL(fn_psl_date(p_to), '9999-12-30');
  IF TIME(v_to) = '00:00:00' THEN SET v_to = v_to + INTERVAL 1 DAY - INTERVAL 1 SECOND; END IF;
  DROP TEMPORARY TABLE IF EXISTS tmp_rcv_pdi;
  CREATE TEMPORARY TABLE tmp_rcv_pdi AS
  SELECT p.pdi_id, p.transfer_id AS trnsfr_id
    FROM srv_pdi p JOIN srv_grn g ON g.grn_id = p.grn_id
   WHERE fn_rcv_user_ok(p_user, p_dealer, p_company) = 1
     AND p.adm_dealer_id = p_dealer AND p.branch_id = p_branch AND p.is_machinery = p_mach
     AND ((v_done = 0 AND p.status = 'P' AND g.grn_date BETWEEN v_from AND v_to)
       OR (v_done = 1 AND p.status = 'D' AND p.pdi_date BETWEEN v_from AND v_to));
  SELECT p.pdi_id, p.grn_id AS receiving_id, fn_rcv_dmy(g.grn_date) AS tractor_rcvd_date, IFNULL(m.material_code, '') AS material_code,
         IFNULL(md.name, '') AS model_name, IFNULL(md.image_name, '') AS model_image, p.chasis_no, IFNULL(c.engine_no, '') AS engine_no,
         IFNULL(col.name, '') AS color, fn_rcv_dmy(g.grn_date) AS grn_date, IFNULL(g.transport_grn_no, '') AS transport_grn_no,
         IF(p.pdi_count > 0, 1, 0) AS pdi_status, fn_rcv_dmy(p.last_pdi_date) AS last_jobcard_date, fn_rcv_dmy(p.pdi_date) AS jobcard_date,
         IFNULL(p.hours_used, '') AS service_hours, IFNULL(p.remarks, '') AS remarks, IFNULL(p.driver_name, '') AS driver_name,
         IFNULL(g.invoice_no, '') AS invoice_no, fn_rcv_dmy(g.invoice_date) AS invoice_date,
         IFNULL(p.mechanic_id, 0) AS mechanic_id, IFNULL(p.bay_id, 0) AS bay_id, IFNULL(c.mst_model_id, 0) AS mst_model_id, t.trnsfr_id
    FROM tmp_rcv_pdi t
    JOIN srv_pdi p ON p.pdi_id = t.pdi_id
    JOIN srv_grn g ON g.grn_id = p.grn_id
    LEFT JOIN trn_chassis c ON c.chasis_no = p.chasis_no
    LEFT JOIN mst_material m ON m.mst_material_id = c.mst_material_id
    LEFT JOIN mst_model md ON md.mst_model_id = c.mst_model_id
    LEFT JOIN mst_color col ON col.mst_color_id = c.mst_color_id
   ORDER BY g.grn_date DESC, p.pdi_id DESC;
  SELECT o.pdi_id, t.trnsfr_id, IFNULL(o.make_group_id, 0) AS make_group_id, IFNULL(o.make_id, 0) AS make_id,
         IFNULL(o.tyre_type_id, 0) AS tyre_type_id, IFNULL(mk.name, '') AS oe_make, IFNULL(o.serial_no, '') AS serial_no,
         IFNULL(o.specification, IFNULL(ty.size, '')) AS size, IFNULL(ty.name, '') AS tyre_type
    FROM tmp_rcv_pdi t JOIN srv_pdi_oe_item o ON o.pdi_id = t.pdi_id
    LEFT JOIN mst_oe_make mk ON mk.make_id = o.make_id
    LEFT JOIN mst_tyre_type ty ON ty.tyre_type_id = o.tyre_type_id;
  SELECT k.pdi_id, t.trnsfr_id, k.checklist_id, IFNULL(k.remarks, '') AS remarks
    FROM tmp_rcv_pdi t JOIN srv_pdi_checklist k ON k.pdi_id = t.pdi_id;
  IF p_mach = 0 THEN
    SELECT y.pdi_type_id AS Id, y.name AS Name FROM srv_mst_pdi_type y WHERE y.is_active = 1 ORDER BY y.pdi_type_id;
  END IF;
  DROP TEMPORARY TABLE IF EXISTS tmp_rcv_pdi;
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_pdi_data $$
CREATE PROCEDURE usp_api_service_get_pdi_data(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(60), IN to_date VARCHAR(60), IN is_done VARCHAR(5))
BEGIN
  CALL rcv_pdi_data(0, user_id, branch_id, dealer_id, company_id, from_date, to_date, is_done);
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_machinery_pdi_data $$
CREATE PROCEDURE usp_api_service_get_machinery_pdi_data(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(60), IN to_date VARCHAR(60), IN is_done VARCHAR(5))
BEGIN
  CALL rcv_pdi_data(1, user_id, branch_id, dealer_id, company_id, from_date, to_date, is_done);
END $$

-- Saves the PDI of a chassis pending PDI at the branch: numbers it, stores OE items and
-- checklist. pdi_status 1 passed (the chassis is ready for sale), 0 failed (waits for a PDI job
-- card). result: the PDI id, or -1 user, -2 chassis, -3 mechanic, -4 bay, -6 date before this
-- month or the receiving, -7 date after today.
DROP PROCEDURE IF EXISTS rcv_save_pdi $$
CREATE PROCEDURE rcv_save_pdi(IN p_mach INT, IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_branch INT,
  IN p_status INT, IN p_chasis VARCHAR(50), IN p_date VARCHAR(60), IN p_hours INT, IN p_remarks VARCHAR(1000),
  IN p_mechanic INT, IN p_bay INT, IN p_oe LONGTEXT, IN p_checklist LONGTEXT, IN p_receive INT, IN p_driver VARCHAR(100), IN p_type INT)
BEGIN
  DECLARE v_res INT DEFAULT 0;
  DECLARE v_pdi, v_seq INT;
  DECLARE v_grn_date, v_date DATETIME;
  DECLARE v_no VARCHAR(40);
  DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; SELECT -99 AS result; END;
  SET v_date = fn_psl_date(p_date);
  SELECT p.pdi_id, g.grn_date INTO v_pdi, v_grn_date
    FROM srv_pdi p JOIN srv_grn g ON g.grn_id = p.grn_id
   WHERE p.chasis_no = TRIM(p_chasis) AND p.adm_dealer_id = p_dealer AND p.branch_id = p_branch AND p.status = 'P'
     AND p.is_machinery = p_mach AND (IFNULL(p_receive, 0) = 0 OR p.grn_id = p_receive)
   ORDER BY p.pdi_id DESC LIMIT 1;
  IF fn_rcv_user_ok(p_user, p_dealer, p_company) = 0 THEN
    SET v_res = -1;
  ELSEIF v_pdi IS NULL THEN
    SET v_res = -2;
  ELSEIF NOT EXISTS (SELECT 1 FROM mst_employee e WHERE e.mst_employee_id = p_mechanic AND e.adm_dealer_id = p_dealer AND e.is_active = 1) THEN
    SET v_res = -3;
  ELSEIF NOT EXISTS (SELECT 1 FROM srv_mst_bay b WHERE b.bay_id = p_bay AND b.adm_dealer_id = p_dealer AND b.is_active = 1) THEN
    SET v_res = -4;
  ELSEIF v_date IS NULL OR DATE(v_date) < DATE(v_grn_date) OR DATE(v_date) < DATE_FORMAT(CURDATE(), '%Y-%m-01') THEN
    SET v_res = -6;
  ELSEIF DATE(v_date) > CURDATE() THEN
    SET v_res = -7;
  ELSE
    START TRANSACTION;
    SELECT COUNT(*) + 1 INTO v_seq FROM srv_pdi p WHERE p.adm_dealer_id = p_dealer AND p.pdi_no IS NOT NULL;
    SELECT CONCAT(IF(p_mach = 1, 'MPDI/', 'PDI/'), d.code, '/', LPAD(v_seq, 5, '0')) INTO v_no FROM adm_dealer d WHERE d.adm_dealer_id = p_dealer;
    UPDATE srv_pdi p SET p.status = 'D', p.pdi_no = IFNULL(p.pdi_no, v_no), p.last_pdi_date = p.pdi_date, p.pdi_date = v_date,
           p.pdi_status = p_status, p.hours_used = p_hours, p.remarks = p_remarks, p.driver_name = p_driver,
           p.mechanic_id = p_mechanic, p.bay_id = p_bay, p.pdi_type_id = NULLIF(p_type, 0), p.jobcard_id = NULL, p.pdf_name = NULL,
           p.u_by = p_user, p.u_time = NOW()
     WHERE p.pdi_id = v_pdi;
    DELETE FROM srv_pdi_oe_item WHERE pdi_id = v_pdi;
    INSERT INTO srv_pdi_oe_item (pdi_id, make_group_id, make_id, tyre_type_id, serial_no, specification)
    SELECT v_pdi, j.make_group_id, j.make_id, j.tyre_type_id, j.serial_no, j.specification
      FROM JSON_TABLE(IFNULL(p_oe, '[]'), '$[*]' COLUMNS (make_group_id INT PATH '$.make_group_id', make_id INT PATH '$.make_id',
           tyre_type_id INT PATH '$.tyre_type_id', serial_no VARCHAR(100) PATH '$.serial_no', specification VARCHAR(200) PATH '$.specification')) j;
    DELETE FROM srv_pdi_checklist WHERE pdi_id = v_pdi;
    INSERT INTO srv_pdi_checklist (pdi_id, checklist_id, remarks)
    SELECT v_pdi, j.checklist_id, j.remarks
      FROM JSON_TABLE(IFNULL(p_checklist, '[]'), '$[*]' COLUMNS (checklist_id INT PATH '$.checklist_id', remarks VARCHAR(500) PATH '$.remarks')) j
     WHERE j.checklist_id > 0;
    UPDATE trn_chassis c SET c.pdi_hours = p_hours WHERE c.chasis_no = TRIM(p_chasis);
    COMMIT;
    SET v_res = v_pdi;
  END IF;
  SELECT v_res AS result;
END $$

DROP PROCEDURE IF EXISTS usp_api_save_pdi_details $$
CREATE PROCEDURE usp_api_save_pdi_details(IN user_id INT, IN dealer_id INT, IN company_id INT, IN branch_id INT, IN pdi_status INT,
  IN chasis_no VARCHAR(50), IN pdi_date VARCHAR(60), IN hours_used INT, IN checklist_ids LONGTEXT, IN remarks VARCHAR(1000),
  IN mechanic_id INT, IN bay_id INT, IN oe_items LONGTEXT, IN dlr_checklist LONGTEXT, IN receive_id INT, IN driver_name VARCHAR(100),
  IN pdi_type_id INT)
BEGIN
  CALL rcv_save_pdi(0, user_id, dealer_id, company_id, branch_id, pdi_status, chasis_no, pdi_date, hours_used, remarks,
    mechanic_id, bay_id, oe_items, dlr_checklist, receive_id, driver_name, pdi_type_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_save_machinery_pdi_details $$
CREATE PROCEDURE usp_api_save_machinery_pdi_details(IN user_id INT, IN dealer_id INT, IN company_id INT, IN branch_id INT, IN pdi_status INT,
  IN chasis_no VARCHAR(50), IN pdi_date VARCHAR(60), IN hours_used INT, IN checklist_ids LONGTEXT, IN remarks VARCHAR(1000),
  IN mechanic_id INT, IN bay_id INT, IN oe_items LONGTEXT, IN dlr_checklist LONGTEXT, IN receive_id INT, IN driver_name VARCHAR(100))
BEGIN
  CALL rcv_save_pdi(1, user_id, dealer_id, company_id, branch_id, pdi_status, chasis_no, pdi_date, hours_used, remarks,
    mechanic_id, bay_id, oe_items, dlr_checklist, receive_id, driver_name, NULL);
END $$

-- PDIs of the branch that failed (pdi_status 0) and wait for a PDI job card
DROP PROCEDURE IF EXISTS rcv_non_pdi_list $$
CREATE PROCEDURE rcv_non_pdi_list(IN p_mach INT, IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT,
  IN p_from VARCHAR(60), IN p_to VARCHAR(60))
BEGIN
  DECLARE v_from, v_to DATETIME;
  SET v_from = IFNULL(fn_psl_date(p_from), '1900-01-01');
  SET v_to = IFNULL(fn_psl_date(p_to), '9999-12-30');
  IF TIME(v_to) = '00:00:00' THEN SET v_to = v_to + INTERVAL 1 DAY - INTERVAL 1 SECOND; END IF;
  DROP TEMPORARY TABLE IF EXISTS tmp_rcv_npdi;
  CREATE TEMPORARY TABLE tmp_rcv_npdi AS
  SELECT p.pdi_id FROM srv_pdi p
   WHERE fn_rcv_user_ok(p_user, p_dealer, p_company) = 1
     AND p.adm_dealer_id = p_dealer AND p.branch_id = p_branch AND p.is_machinery = p_mach
     AND p.status = 'D' AND p.pdi_status = 0 AND p.jobcard_id IS NULL AND p.pdi_date BETWEEN v_from AND v_to;
  SELECT p.pdi_id, IFNULL(md.name, '') AS model_name, p.chasis_no, IFNULL(c.engine_no, '') AS engine_no, IFNULL(col.name, '') AS color,
         p.pdi_no, IFNULL(p.hours_used, 0) AS service_hours, fn_rcv_dmy(p.last_pdi_date) AS pdi_jc_date, fn_rcv_dmy(p.pdi_date) AS pdi_date,
         g.grn_no, fn_rcv_dmy(g.grn_date) AS grn_date, IFNULL(p.remarks, '') AS remarks, IFNULL(c.mst_model_id, 0) AS mst_model_id
    FROM tmp_rcv_npdi t JOIN srv_pdi p ON p.pdi_id = t.pdi_id
    JOIN srv_grn g ON g.grn_id = p.grn_id
    LEFT JOIN trn_chassis c ON c.chasis_no = p.chasis_no
    LEFT JOIN mst_model md ON md.mst_model_id = c.mst_model_id
    LEFT JOIN mst_color col ON col.mst_color_id = c.mst_color_id
   ORDER BY p.pdi_date DESC, p.pdi_id DESC;
  SELECT o.pdi_id, IFNULL(o.make_group_id, 0) AS make_group_id, IFNULL(o.make_id, 0) AS make_id, IFNULL(o.tyre_type_id, 0) AS tyre_type_id,
         IFNULL(mk.name, '') AS oe_make, IFNULL(o.serial_no, '') AS serial_no, IFNULL(o.specification, IFNULL(ty.size, '')) AS size,
         IFNULL(ty.name, '') AS tyre_type
    FROM tmp_rcv_npdi t JOIN srv_pdi_oe_item o ON o.pdi_id = t.pdi_id
    LEFT JOIN mst_oe_make mk ON mk.make_id = o.make_id
    LEFT JOIN mst_tyre_type ty ON ty.tyre_type_id = o.tyre_type_id;
  DROP TEMPORARY TABLE IF EXISTS tmp_rcv_npdi;
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_non_pdi_list $$
CREATE PROCEDURE usp_api_service_get_non_pdi_list(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(60), IN to_date VARCHAR(60))
BEGIN
  CALL rcv_non_pdi_list(0, user_id, branch_id, dealer_id, company_id, from_date, to_date);
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_machinery_non_pdi_list $$
CREATE PROCEDURE usp_api_service_get_machinery_non_pdi_list(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(60), IN to_date VARCHAR(60))
BEGIN
  CALL rcv_non_pdi_list(1, user_id, branch_id, dealer_id, company_id, from_date, to_date);
END $$

-- Opens a PDI job card for each failed PDI given (the job and part rows carry the PDI id in
-- their jobcard_id column), stores the OE items found, and puts the PDI back to pending (re-PDI).
-- One row per PDI: pdi_id, result (the job card id, or < 0) and message.
DROP PROCEDURE IF EXISTS rcv_save_pdi_jobcard $$
CREATE PROCEDURE rcv_save_pdi_jobcard(IN p_mach INT, IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT,
  IN p_pdi LONGTEXT, IN p_oe LONGTEXT, IN p_job LONGTEXT, IN p_part LONGTEXT)
BEGIN
  DECLARE v_done INT DEFAULT 0;
  DECLARE v_pdi, v_hours, v_bay, v_mech, v_defect, v_jc, v_seq, v_ok INT;
  DECLARE v_start VARCHAR(60);
  DECLARE v_no VARCHAR(40);
  DECLARE v_chasis VARCHAR(50);
  DECLARE cur CURSOR FOR SELECT j.pdi_id, j.service_start_date, j.hours_used, j.bay_id, j.mechanic_id, j.defect_type
    FROM JSON_TABLE(IFNULL(p_pdi, '[]'), '$[*]' COLUMNS (pdi_id INT PATH '$.pdi_id', service_start_date VARCHAR(60) PATH '$.service_start_date',
         hours_used INT PATH '$.hours_used', bay_id INT PATH '$.bay_id', mechanic_id INT PATH '$.mechanic_id', defect_type INT PATH '$.defect_type')) j;
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_done = 1;
  DROP TEMPORARY TABLE IF EXISTS tmp_rcv_pdijc;
  CREATE TEMPORARY TABLE tmp_rcv_pdijc (pdi_id INT, result INT, message VARCHAR(200));
  OPEN cur;
  rd: LOOP
    FETCH cur INTO v_pdi, v_start, v_hours, v_bay, v_mech, v_defect;
    IF v_done = 1 THEN LEAVE rd; END IF;
    SET v_chasis = NULL, v_ok = NULL;
    SELECT p.chasis_no, IF(p.status = 'D' AND p.pdi_status = 0 AND p.jobcard_id IS NULL, 1, 0) INTO v_chasis, v_ok
      FROM srv_pdi p WHERE p.pdi_id = v_pdi AND p.adm_dealer_id = p_dealer AND p.branch_id = p_branch AND p.is_machinery = p_mach;
    IF fn_rcv_user_ok(p_user, p_dealer, p_company) = 0 THEN
      INSERT INTO tmp_rcv_pdijc VALUES (v_pdi, -1, 'Invalid User');
    ELSEIF v_chasis IS NULL THEN
      INSERT INTO tmp_rcv_pdijc VALUES (v_pdi, -2, 'Invalid PDI');
    ELSEIF v_ok = 0 THEN
      INSERT INTO tmp_rcv_pdijc VALUES (v_pdi, -3, 'PDI is not pending for a job card');
    ELSEIF NOT EXISTS (SELECT 1 FROM mst_employee e WHERE e.mst_employee_id = v_mech AND e.adm_dealer_id = p_dealer AND e.is_active = 1) THEN
      INSERT INTO tmp_rcv_pdijc VALUES (v_pdi, -4, 'Invalid Mechanic');
    ELSEIF NOT EXISTS (SELECT 1 FROM srv_mst_bay b WHERE b.bay_id = v_bay AND b.adm_dealer_id = p_dealer AND b.is_active = 1) THEN
      INSERT INTO tmp_rcv_pdijc VALUES (v_pdi, -5, 'Invalid Bay');
    ELSEIF DATE(fn_psl_date(v_start)) > CURDATE() THEN
      INSERT INTO tmp_rcv_pdijc VALUES (v_pdi, -6, 'Service start date cannot be greater than current date');
    ELSE
      SELECT COUNT(*) + 1 INTO v_seq FROM srv_pdi_jobcard j WHERE j.adm_dealer_id = p_dealer;
      SELECT CONCAT(IF(p_mach = 1, 'MPJC/', 'PJC/'), d.code, '/', LPAD(v_seq, 5, '0')) INTO v_no FROM adm_dealer d WHERE d.adm_dealer_id = p_dealer;
      INSERT INTO srv_pdi_jobcard (adm_company_id, adm_dealer_id, branch_id, is_machinery, jobcard_no, pdi_id, chasis_no,
        service_start_date, hours_used, bay_id, mechanic_id, defect_type, c_by)
      VALUES (p_company, p_dealer, p_branch, p_mach, v_no, v_pdi, v_chasis, fn_psl_date(v_start), v_hours, v_bay, v_mech, v_defect, p_user);
      SET v_jc = LAST_INSERT_ID();
      INSERT INTO srv_pdi_jobcard_job (jobcard_id, operation_code_id, job_description_id, sublet, sublet_id, oe_related, oe_item_type_id,
        oe_make_id, oe_description, oe_serialno, aggregate_id, customer_complaint_id, observations, labour_code, observations_id)
      SELECT v_jc, j.operation_code_id, j.job_description_id, j.sublet, j.sublet_id, j.oe_related, j.oe_item_type_id, j.oe_make_id,
             j.oe_description, j.oe_serialno, j.aggregate_id, j.customer_complaint_id, j.observations, j.labour_code, j.observations_id
        FROM JSON_TABLE(IFNULL(p_job, '[]'), '$[*]' COLUMNS (pdi INT PATH '$.jobcard_id', operation_code_id INT PATH '$.operation_code_id',
             job_description_id INT PATH '$.job_description_id', sublet VARCHAR(5) PATH '$.sublet', sublet_id INT PATH '$.sublet_id',
             oe_related VARCHAR(5) PATH '$.oe_related', oe_item_type_id INT PATH '$.oe_item_type_id', oe_make_id INT PATH '$.oe_make_id',
             oe_description VARCHAR(300) PATH '$.oe_description', oe_serialno VARCHAR(100) PATH '$.oe_serialno',
             aggregate_id VARCHAR(50) PATH '$.aggregate_id', customer_complaint_id VARCHAR(50) PATH '$.customer_complaint_id',
             observations VARCHAR(500) PATH '$.observations', labour_code VARCHAR(50) PATH '$.labour_code',
             observations_id VARCHAR(50) PATH '$.observations_id')) j
       WHERE j.pdi = v_pdi;
      INSERT INTO srv_pdi_jobcard_part (jobcard_id, part_id, part_description, is_local, qty)
      SELECT v_jc, j.part_id, IFNULL(NULLIF(j.part_description, ''), m.name), j.is_local, j.qty
        FROM JSON_TABLE(IFNULL(p_part, '[]'), '$[*]' COLUMNS (pdi INT PATH '$.jobcard_id', part_id INT PATH '$.part_id',
             part_description VARCHAR(300) PATH '$.part_description', is_local VARCHAR(5) PATH '$.is_local', qty INT PATH '$.qty')) j
        LEFT JOIN mst_material m ON m.mst_material_id = j.part_id
       WHERE j.pdi = v_pdi AND j.part_id > 0;
      IF EXISTS (SELECT 1 FROM JSON_TABLE(IFNULL(p_oe, '[]'), '$[*]' COLUMNS (pdi INT PATH '$.pdi_id')) j WHERE j.pdi = v_pdi) THEN
        DELETE FROM srv_pdi_oe_item WHERE pdi_id = v_pdi;
        INSERT INTO srv_pdi_oe_item (pdi_id, make_group_id, make_id, tyre_type_id, serial_no, specification)
        SELECT v_pdi, j.make_group_id, j.make_id, j.tyre_type_id, j.serial_no, j.specification
          FROM JSON_TABLE(p_oe, '$[*]' COLUMNS (pdi INT PATH '$.pdi_id', make_group_id INT PATH '$.make_group_id', make_id INT PATH '$.make_id',
               tyre_type_id INT PATH '$.tyre_type_id', serial_no VARCHAR(100) PATH '$.serial_no', specification VARCHAR(200) PATH '$.specification')) j
         WHERE j.pdi = v_pdi;
      END IF;
      UPDATE srv_pdi p SET p.jobcard_id = v_jc, p.status = 'P', p.pdi_count = p.pdi_count + 1, p.u_by = p_user, p.u_time = NOW()
       WHERE p.pdi_id = v_pdi;
      INSERT INTO tmp_rcv_pdijc VALUES (v_pdi, v_jc, CONCAT('Job card ', v_no, ' saved'));
    END IF;
  END LOOP;
  CLOSE cur;
  SELECT t.pdi_id, t.result, t.message FROM tmp_rcv_pdijc t;
  DROP TEMPORARY TABLE IF EXISTS tmp_rcv_pdijc;
END $$

DROP PROCEDURE IF EXISTS usp_api_save_pdi_jobcard_details $$
CREATE PROCEDURE usp_api_save_pdi_jobcard_details(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_pdi LONGTEXT, IN tbl_oe LONGTEXT, IN tbl_job LONGTEXT, IN tbl_part LONGTEXT)
BEGIN
  CALL rcv_save_pdi_jobcard(0, user_id, branch_id, dealer_id, company_id, tbl_pdi, tbl_oe, tbl_job, tbl_part);
END $$

DROP PROCEDURE IF EXISTS usp_api_save_machinery_pdi_jobcard_details $$
CREATE PROCEDURE usp_api_save_machinery_pdi_jobcard_details(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_pdi LONGTEXT, IN tbl_oe LONGTEXT, IN tbl_job LONGTEXT, IN tbl_part LONGTEXT)
BEGIN
  CALL rcv_save_pdi_jobcard(1, user_id, branch_id, dealer_id, company_id, tbl_pdi, tbl_oe, tbl_job, tbl_part);
END $$

-- PDI job cards of the branch
DROP PROCEDURE IF EXISTS sp_get_pdi_jobcard_list $$
CREATE PROCEDURE sp_get_pdi_jobcard_list(IN UserId INT, IN DealerId INT, IN CompanyId INT, IN BranchId INT)
BEGIN
  SELECT j.jobcard_id, j.jobcard_no, j.chasis_no
    FROM srv_pdi_jobcard j
   WHERE fn_rcv_user_ok(UserId, DealerId, CompanyId) = 1 AND j.adm_dealer_id = DealerId AND j.branch_id = BranchId
   ORDER BY j.jobcard_id DESC;
END $$

-- Files of a PDI job card ('|'-separated names). result: the number of files stored, -2 no such job card.
DROP PROCEDURE IF EXISTS rcv_save_pdi_files $$
CREATE PROCEDURE rcv_save_pdi_files(IN p_mach INT, IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT,
  IN p_jobcard INT, IN p_files TEXT, IN p_labour INT)
BEGIN
  DECLARE v_rest TEXT;
  DECLARE v_name VARCHAR(300);
  DECLARE v_n INT DEFAULT 0;
  IF fn_rcv_user_ok(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSEIF NOT EXISTS (SELECT 1 FROM srv_pdi_jobcard j WHERE j.jobcard_id = p_jobcard AND j.adm_dealer_id = p_dealer AND j.is_machinery = p_mach) THEN
    SELECT -2 AS result;
  ELSE
    SET v_rest = IFNULL(p_files, '');
    WHILE v_rest <> '' DO
      SET v_name = TRIM(SUBSTRING_INDEX(v_rest, '|', 1));
      SET v_rest = IF(LOCATE('|', v_rest) > 0, SUBSTRING(v_rest, LOCATE('|', v_rest) + 1), '');
      IF v_name <> '' THEN
        INSERT INTO srv_pdi_jobcard_file (jobcard_id, labour_id, file_name, c_by) VALUES (p_jobcard, IFNULL(p_labour, 0), v_name, p_user);
        SET v_n = v_n + 1;
      END IF;
    END WHILE;
    SELECT IF(v_n > 0, v_n, p_jobcard) AS result;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_save_jobcard_pdi_file $$
CREATE PROCEDURE usp_api_save_jobcard_pdi_file(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN jobcard_id INT, IN complaint_files TEXT, IN labour_id INT)
BEGIN
  CALL rcv_save_pdi_files(0, user_id, branch_id, dealer_id, company_id, jobcard_id, complaint_files, labour_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_save_machinery_jobcard_pdi_file $$
CREATE PROCEDURE usp_api_save_machinery_jobcard_pdi_file(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN jobcard_id INT, IN complaint_files TEXT, IN labour_id INT)
BEGIN
  CALL rcv_save_pdi_files(1, user_id, branch_id, dealer_id, company_id, jobcard_id, complaint_files, labour_id);
END $$

-- Checklist of a machinery model
DROP PROCEDURE IF EXISTS usp_machinery_pdi_checklist $$
CREATE PROCEDURE usp_machinery_pdi_checklist(IN ModelId INT)
BEGIN
  SELECT k.mst_machinery_pdi_checklist_id, k.code, k.name, k.is_active, k.mst_model_id AS ModelId
    FROM srv_mst_machinery_pdi_checklist k
   WHERE k.mst_model_id = ModelId AND k.is_active = 1 ORDER BY k.mst_machinery_pdi_checklist_id;
END $$

-- A done PDI with its dealer, receiving, OE items and checklist for the PDI PDF. result 1: make
-- the PDF; 0: made already (pdf_name); -2: no such PDI done at the dealer.
DROP PROCEDURE IF EXISTS rcv_pdi_dtl $$
CREATE PROCEDURE rcv_pdi_dtl(IN p_mach INT, IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT, IN p_pdi INT)
BEGIN
  DECLARE v_pdf VARCHAR(300);
  DECLARE v_found INT DEFAULT 0;
  SELECT 1, IFNULL(p.pdf_name, '') INTO v_found, v_pdf FROM srv_pdi p
   WHERE p.pdi_id = p_pdi AND p.adm_dealer_id = p_dealer AND p.is_machinery = p_mach AND p.pdi_no IS NOT NULL;
  IF fn_rcv_user_ok(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result, '' AS pdf_name, '' AS dealer_email;
  ELSEIF v_found = 0 THEN
    SELECT -2 AS result, '' AS pdf_name, '' AS dealer_email;
  ELSE
    SELECT IF(v_pdf = '', 1, 0) AS result, v_pdf AS pdf_name, IFNULL(NULLIF(b.email, ''), d.email) AS dealer_email,
           d.name AS dealer_name, d.code AS dealer_code, IFNULL(d.gstnumber, '') AS dealer_gst,
           IFNULL(b.address1, d.address1) AS dealer_address, IFNULL(b.city_name, d.city_name) AS dealer_location,
           IFNULL(b.pincode, d.pincode) AS dealer_pincode, IFNULL(b.phone, d.phone) AS dealer_phone,
           p.pdi_no, fn_rcv_dmy(p.pdi_date) AS pdi_date, IFNULL(tr.name, '') AS transporter, IFNULL(g.transport_grn_no, '') AS transport_grn_no,
           fn_rcv_dmy(g.grn_date) AS grn_date, IFNULL(g.transport_reg_no, '') AS veh_reg_no, IFNULL(g.invoice_no, '') AS invoice_no,
           fn_rcv_dmy(g.invoice_date) AS invoice_date, p.chasis_no, IFNULL(c.engine_no, '') AS eng_no, IFNULL(md.name, '') AS model,
           IFNULL(p.driver_name, '') AS driver_name, IFNULL(p.hours_used, 0) AS pdi_hours,
           CONCAT(IF(p.pdi_status = 1, 'PDI OK. ', 'PDI not OK. '), IFNULL(p.remarks, '')) AS observations,
           TRIM(CONCAT(IFNULL(e.name, ''), ' ', IFNULL(e.last_name, ''))) AS pdi_done_by,
           TRIM(CONCAT(IFNULL(u.first_name, ''), ' ', IFNULL(u.last_name, ''))) AS created_by,
           DATE_FORMAT(NOW(), '%d-%m-%Y') AS curr_date, DATE_FORMAT(NOW(), '%H:%i') AS curr_time
      FROM srv_pdi p
      JOIN adm_dealer d ON d.adm_dealer_id = p.adm_dealer_id
      JOIN srv_grn g ON g.grn_id = p.grn_id
      LEFT JOIN mst_vendor b ON b.mst_vendor_id = p.branch_id
      LEFT JOIN srv_mst_transporter tr ON tr.transport_id = g.transport_id
      LEFT JOIN trn_chassis c ON c.chasis_no = p.chasis_no
      LEFT JOIN mst_model md ON md.mst_model_id = c.mst_model_id
      LEFT JOIN mst_employee e ON e.mst_employee_id = p.mechanic_id
      LEFT JOIN adm_user u ON u.adm_user_id = IFNULL(p.u_by, p.c_by)
     WHERE p.pdi_id = p_pdi;
    SELECT IFNULL(gr.name, '') AS oe_make_group, IFNULL(ty.name, '') AS tyre_type, IFNULL(mk.name, '') AS oe_make, IFNULL(o.serial_no, '') AS serial_no
      FROM srv_pdi_oe_item o
      LEFT JOIN mst_oe_make_group gr ON gr.make_group_id = o.make_group_id
      LEFT JOIN mst_oe_make mk ON mk.make_id = o.make_id
      LEFT JOIN mst_tyre_type ty ON ty.tyre_type_id = o.tyre_type_id
     WHERE o.pdi_id = p_pdi;
    SELECT IFNULL(IF(p_mach = 1, mk.name, ck.name), CONCAT('Check ', k.checklist_id)) AS checklist_name, IFNULL(k.remarks, '') AS remarks
      FROM srv_pdi_checklist k
      LEFT JOIN srv_mst_pdi_checklist ck ON ck.checklist_id = k.checklist_id
      LEFT JOIN srv_mst_machinery_pdi_checklist mk ON mk.mst_machinery_pdi_checklist_id = k.checklist_id
     WHERE k.pdi_id = p_pdi ORDER BY k.srv_pdi_checklist_id;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_get_pdi_dtl $$
CREATE PROCEDURE usp_api_get_pdi_dtl(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN pdi_id INT)
BEGIN
  CALL rcv_pdi_dtl(0, user_id, branch_id, dealer_id, company_id, pdi_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_get_machinery_pdi_dtl $$
CREATE PROCEDURE usp_api_get_machinery_pdi_dtl(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN pdi_id INT)
BEGIN
  CALL rcv_pdi_dtl(1, user_id, branch_id, dealer_id, company_id, pdi_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_upd_pdi_pdf $$
CREATE PROCEDURE usp_api_upd_pdi_pdf(IN user_id INT, IN dealer_id INT, IN company_id INT, IN pdi_id INT, IN pdf_name VARCHAR(300))
BEGIN
  UPDATE srv_pdi p SET p.pdf_name = pdf_name WHERE p.pdi_id = pdi_id AND p.adm_dealer_id = dealer_id;
  SELECT IF(ROW_COUNT() > 0, 1, -2) AS result;
END $$

DELIMITER ;

DELIMITER $$

-- ---------------------------------------------------------------------------------------------
-- Service customers, history, appointments, masters
-- ---------------------------------------------------------------------------------------------

-- A sold tractor (p_mach 0) or machine (1) with its customer, service facts and history, for
-- opening a job card. result 1, or < 0 why not, in the codes of the caller (p_codes):
--   A (GetTractorCustomerDetails, GetFMCustomerDetails): -1 user, -2 chassis, -3/-4/-5/-6 job card
--     open in stage I / II / closed / proforma (unless p_active is Y), -8 pending PDI, -9 in stock,
--     -10 allotted or in transit;
--   B (GetTractorCustomerDetailsNew, GetTractorCustomerDetail): -2 billed to DealerCode, -4 job card
--     open (JobcardNo, at DealerCode when another dealer's), -5 closed, -7 proforma, -11 allotted,
--     -14 billed to you, -15/-16 received by you / DealerCode but PDI pending, -18/-19 in your /
--     DealerCode's stock, -20 not registered, -21 a machine's serial;
--   C (GetMachineryCustomerDetailsNew): -2 billed to DealerCode on BillingDate, -3 job card open,
--     -4 closed, -6 proforma, -10 allotted, -13 billed to you, -14/-15 received by you / DealerCode
--     but PDI pending, -17/-18 in your / DealerCode's stock, -19 not registered, -20 a tractor's chassis.
-- Result sets: 0 the tractor, 1 job cards, 2 their parts, 3 complaints, 4 observations,
-- 5 open appointments, 6 (none), 7 amount due on its service invoices.
DROP PROCEDURE IF EXISTS rcv_customer_details $$
CREATE PROCEDURE rcv_customer_details(IN p_mach INT, IN p_codes CHAR(1), IN p_user INT, IN p_branch INT, IN p_dealer INT,
  IN p_company INT, IN p_chasis VARCHAR(50), IN p_active VARCHAR(5))
BEGIN
  DECLARE v_res INT DEFAULT 1;
  DECLARE v_id, v_is_mach, v_open_jc, v_cdealer, v_jc_dealer INT;
  DECLARE v_status VARCHAR(20);
  DECLARE v_state VARCHAR(20) DEFAULT 'OK';
  DECLARE v_jc_status VARCHAR(2);
  DECLARE v_jc_no VARCHAR(40) DEFAULT '';
  DECLARE v_name VARCHAR(200) DEFAULT '';
  DECLARE v_bill_date VARCHAR(10) DEFAULT '';
  SELECT c.chassis_id, c.status, c.adm_dealer_id, IF(m.material_type = 'IMPLEMENT', 1, 0) INTO v_id, v_status, v_cdealer, v_is_mach
    FROM trn_chassis c LEFT JOIN mst_material m ON m.mst_material_id = c.mst_material_id
   WHERE c.chasis_no = TRIM(p_chasis) LIMIT 1;
  SELECT j.srv_jobcard_id, j.jobcard_status, j.jobcard_no, j.adm_dealer_id INTO v_open_jc, v_jc_status, v_jc_no, v_jc_dealer FROM srv_jobcard j
   WHERE j.chasis_no = TRIM(p_chasis) AND j.jobcard_status IN ('1', '2', 'C', 'P') ORDER BY j.srv_jobcard_id DESC LIMIT 1;
  IF fn_rcv_user_ok(p_user, p_dealer, p_company) = 0 THEN
    SET v_state = 'USER';
  ELSEIF v_id IS NULL THEN
    SET v_state = 'NOTFOUND';
  ELSEIF v_is_mach <> p_mach THEN
    SET v_state = 'KIND';
  ELSEIF v_status = 'IN_TRANSIT' THEN
    SET v_state = IF(v_cdealer = p_dealer, 'TRANSIT_MINE', 'TRANSIT_OTHER');
    SELECT fn_rcv_dmy(ob.excise_date) INTO v_bill_date FROM srv_oem_billing ob WHERE ob.chasis_no = TRIM(p_chasis);
  ELSEIF v_status = 'IN_STOCK' THEN
    SET v_state = CONCAT(IF(EXISTS (SELECT 1 FROM srv_pdi p WHERE p.chasis_no = TRIM(p_chasis) AND p.status = 'P'), 'PDI', 'STOCK'),
                         IF(v_cdealer = p_dealer, '_MINE', '_OTHER'));
  ELSEIF v_status <> 'SOLD' THEN
    SET v_state = 'ALLOTTED';
  ELSEIF v_open_jc IS NOT NULL AND UPPER(IFNULL(p_active, 'N')) <> 'Y' THEN
    SET v_state = CONCAT('JC', v_jc_status);
  END IF;
  IF v_state IN ('TRANSIT_OTHER', 'PDI_OTHER', 'STOCK_OTHER') OR (v_state IN ('JC1', 'JC2') AND v_jc_dealer <> p_dealer) THEN
    SELECT d.name INTO v_name FROM adm_dealer d WHERE d.adm_dealer_id = IF(v_state LIKE 'JC%', v_jc_dealer, v_cdealer);
  END IF;
  SET v_res = CASE
    WHEN v_state = 'OK' THEN 1
    WHEN v_state = 'USER' THEN -1
    WHEN p_codes = 'A' THEN CASE v_state WHEN 'NOTFOUND' THEN -2 WHEN 'KIND' THEN -2 WHEN 'JC1' THEN -3 WHEN 'JC2' THEN -4
      WHEN 'JCC' THEN -5 WHEN 'JCP' THEN -6 WHEN 'PDI_MINE' THEN -8 WHEN 'PDI_OTHER' THEN -8 WHEN 'STOCK_MINE' THEN -9
      WHEN 'STOCK_OTHER' THEN -9 ELSE -10 END
    WHEN p_codes = 'B' THEN CASE v_state WHEN 'NOTFOUND' THEN -20 WHEN 'KIND' THEN -21 WHEN 'TRANSIT_MINE' THEN -14
      WHEN 'TRANSIT_OTHER' THEN -2 WHEN 'PDI_MINE' THEN -15 WHEN 'PDI_OTHER' THEN -16 WHEN 'STOCK_MINE' THEN -18
      WHEN 'STOCK_OTHER' THEN -19 WHEN 'JC1' THEN -4 WHEN 'JC2' THEN -4 WHEN 'JCC' THEN -5 WHEN 'JCP' THEN -7 ELSE -11 END
    ELSE CASE v_state WHEN 'NOTFOUND' THEN -19 WHEN 'KIND' THEN -20 WHEN 'TRANSIT_MINE' THEN -13
      WHEN 'TRANSIT_OTHER' THEN -2 WHEN 'PDI_MINE' THEN -14 WHEN 'PDI_OTHER' THEN -15 WHEN 'STOCK_MINE' THEN -17
      WHEN 'STOCK_OTHER' THEN -18 WHEN 'JC1' THEN -3 WHEN 'JC2' THEN -3 WHEN 'JCC' THEN -4 WHEN 'JCP' THEN -6 ELSE -10 END
  END;
  IF v_res < 0 THEN
    SELECT v_res AS result, IFNULL(v_name, '') AS DealerCode, IFNULL(v_bill_date, '') AS BillingDate, IFNULL(v_jc_no, '') AS JobcardNo,
           '' AS InstallerName;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_rcv_jc;
    CREATE TEMPORARY TABLE tmp_rcv_jc AS
    SELECT j.srv_jobcard_id AS jobcard_id, j.jobcard_no, j.job_date, j.job_type_id, j.service_type_id, j.service_subtypes,
           j.hours_driven, j.failure_date, j.failure_hours, j.service_due_date, j.service_hours, j.jobcard_status
      FROM srv_jobcard j WHERE j.chasis_no = TRIM(p_chasis);
    SELECT v_res AS result, IFNULL(sd.code, '') AS DealerCode, fn_rcv_dmy(c.invoice_date) AS BillingDate,
           IFNULL((SELECT j.jobcard_no FROM tmp_rcv_jc j WHERE j.jobcard_id = v_open_jc), '') AS JobcardNo, '' AS InstallerName,
           IFNULL(cu.mst_customer_id, 0) AS customer_id, IFNULL(cu.customer_name, '') AS customer_name, IFNULL(cu.address1, '') AS customer_address,
           IFNULL(cu.father_name, '') AS fathername, IFNULL(ap.appointment_no, '') AS appointment_no, fn_rcv_dmy(ap.appointment_date) AS appointment_date,
           IFNULL(cu.mob_number, '') AS mob_number, c.chasis_no, IFNULL(c.engine_no, '') AS engine_no, IFNULL(c.reg_no, '') AS reg_no,
           fn_rcv_dmy(c.sale_date) AS sale_date, IFNULL(md.name, '') AS model_no, IFNULL(c.mst_model_id, 0) AS mst_model_id,
           IFNULL(col.name, '') AS vehicle_color, IFNULL(lj.hours_driven, 0) AS last_service_hours,
           IFNULL(st.name, '') AS state, IFNULL(di.name, '') AS district, IFNULL(te.name, '') AS tehsil, IFNULL(vi.name, '') AS village,
           '' AS block, IFNULL(pc.post, '') AS post, IFNULL(cu.pincode, '') AS pincode,
           fn_rcv_dmy(lj.job_date) AS last_service_date, IFNULL(lst.name, '') AS last_service_type, IFNULL(c.install_hours, 0) AS install_hours,
           IFNULL(m.material_code, '') AS material_code, IFNULL(c.mst_material_id, 0) AS material_id,
           fn_rcv_dmy(GREATEST(c.sale_date + INTERVAL 2 YEAR, IFNULL(wc.end_date, c.sale_date))) AS warranty_date,
           IFNULL(pj.hours_driven, 0) AS prev_service_hours, IFNULL(fj.failure_hours, 0) AS prev_failure_hours,
           fn_rcv_dmy(fj.failure_date) AS prev_failure_date, IFNULL(lj.hours_driven, 0) AS hours_driven,
           fn_rcv_dmy(lj.service_due_date) AS service_due_date, IFNULL(lj.service_hours, 0) AS service_hours,
           IFNULL(ap.appointment_no, '') AS Service_Booking_No,
           IFNULL(cu.mst_state_id, 0) AS mst_state_id, IFNULL(cu.mst_district_id, 0) AS mst_district_id,
           IFNULL(cu.mst_tehsil_id, 0) AS mst_tehsil_id, IFNULL(cu.mst_village_id, 0) AS mst_village_id,
           IFNULL(c.pdi_hours, 0) AS pdi_hours, IF(wc.end_date > c.sale_date + INTERVAL 2 YEAR, 1, 0) AS ExtendedWarranty,
           x.post_season AS PostSeasonServiceCount, x.free_services AS FreeServicesCount,
           IF(x.post_season = 0, 1, 0) AS isPostSeason, IF(x.free_services < 3 AND c.sale_date + INTERVAL 2 YEAR >= CURDATE(), 1, 0) AS isFreeServices,
           2000 AS WarrantyHours, fn_rcv_dmy(c.sale_date + INTERVAL 1 YEAR) AS PostSeasonWarrantyDate
      FROM trn_chassis c
      LEFT JOIN adm_dealer sd ON sd.adm_dealer_id = c.adm_dealer_id
      LEFT JOIN mst_customer cu ON cu.mst_customer_id = c.mst_customer_id
      LEFT JOIN mst_state st ON st.mst_state_id = cu.mst_state_id
      LEFT JOIN mst_district di ON di.mst_district_id = cu.mst_district_id
      LEFT JOIN mst_tehsil te ON te.mst_tehsil_id = cu.mst_tehsil_id
      LEFT JOIN mst_village vi ON vi.mst_village_id = cu.mst_village_id
      LEFT JOIN mst_pincode pc ON pc.pincode = cu.pincode AND pc.mst_tehsil_id = cu.mst_tehsil_id
      LEFT JOIN mst_material m ON m.mst_material_id = c.mst_material_id
      LEFT JOIN mst_model md ON md.mst_model_id = c.mst_model_id
      LEFT JOIN mst_color col ON col.mst_color_id = c.mst_color_id
      LEFT JOIN (SELECT w.vin, MAX(COALESCE(w.warranty_end_date, w.warranty_start_date + INTERVAL w.warranty_period_months MONTH)) AS end_date
                   FROM trn_warranty_coupon w WHERE w.vin = TRIM(p_chasis) GROUP BY w.vin) wc ON wc.vin = c.chasis_no
      LEFT JOIN srv_appointment ap ON ap.appointment_id = (SELECT a.appointment_id FROM srv_appointment a
                WHERE a.chasis_no = c.chasis_no AND a.adm_dealer_id = p_dealer AND a.status = 'O' ORDER BY a.appointment_date DESC LIMIT 1)
      LEFT JOIN tmp_rcv_jc lj ON lj.jobcard_id = (SELECT MAX(j.jobcard_id) FROM tmp_rcv_jc j WHERE j.jobcard_status NOT IN ('1', '2'))
      LEFT JOIN srv_mst_service_type lst ON lst.service_type_id = lj.service_type_id
      LEFT JOIN tmp_rcv_jc pj ON pj.jobcard_id = (SELECT MAX(j.jobcard_id) FROM tmp_rcv_jc j WHERE j.jobcard_status NOT IN ('1', '2') AND j.jobcard_id < lj.jobcard_id)
      LEFT JOIN tmp_rcv_jc fj ON fj.jobcard_id = (SELECT MAX(j.jobcard_id) FROM tmp_rcv_jc j WHERE j.failure_date IS NOT NULL)
      JOIN (SELECT IFNULL(SUM(s.name LIKE '%Post%Season%'), 0) AS post_season, IFNULL(SUM(s.name LIKE '%Free%'), 0) AS free_services
              FROM tmp_rcv_jc j JOIN srv_mst_service_type s ON s.service_type_id = j.service_type_id) x
     WHERE c.chassis_id = v_id;
    SELECT j.jobcard_id, CASE j.job_type_id WHEN 1 THEN 'Service' WHEN 2 THEN 'Repair' WHEN 3 THEN 'PDI' ELSE 'Other' END AS job_type,
           IFNULL(s.name, '') AS service_type, IFNULL((SELECT GROUP_CONCAT(sst.name ORDER BY FIND_IN_SET(sst.service_subtype_id, j.service_subtypes) SEPARATOR ', ') FROM srv_mst_service_subtype sst WHERE FIND_IN_SET(sst.service_subtype_id, j.service_subtypes)), '') AS service_subtype, fn_rcv_dmy(j.job_date) AS service_date,
           IFNULL(j.hours_driven, 0) AS service_hours, j.jobcard_no, IFNULL(i.invoice_no, '') AS invoice_no, fn_rcv_dmy(i.invoice_date) AS invoice_date,
           IFNULL(i.grand_total, 0) AS invoice_amount, IFNULL(j.service_type_id, 0) AS service_subtype_id
      FROM tmp_rcv_jc j
      LEFT JOIN srv_mst_service_type s ON s.service_type_id = j.service_type_id
      LEFT JOIN srv_invoice i ON i.srv_invoice_id = (SELECT MAX(i2.srv_invoice_id) FROM srv_invoice i2 WHERE i2.jobcard_id = j.jobcard_id AND i2.is_performa = 'N')
     ORDER BY j.job_date DESC, j.jobcard_id DESC;
    SELECT p.jobcard_id, IFNULL(m.material_code, '') AS part_no, IFNULL(m.name, '') AS part_desc, p.qty,
           CASE p.bill_to WHEN 1 THEN 'Paid' WHEN 2 THEN 'Warranty' WHEN 3 THEN 'Free' ELSE 'Redo' END AS bill_type, p.bill_to
      FROM tmp_rcv_jc j JOIN srv_jobcard_part_dtl p ON p.jobcard_id = j.jobcard_id
      LEFT JOIN mst_material m ON m.mst_material_id = p.part_id;
    SELECT k.jobcard_id, IFNULL(g.name, '') AS complaint_group, IFNULL(k.complaint_desc, '') AS complaint
      FROM tmp_rcv_jc j JOIN srv_jobcard_complaint k ON k.jobcard_id = j.jobcard_id AND k.is_active = 1
      LEFT JOIN srv_mst_complaint_group g ON g.complaint_group_id = k.complaint_group_id;
    SELECT o.jobcard_id, IFNULL(o.act_complaint_desc, '') AS actual_complaint, IFNULL(o.observation_desc, '') AS observation
      FROM tmp_rcv_jc j JOIN srv_jobcard_observation o ON o.jobcard_id = j.jobcard_id;
    SELECT IFNULL(a.jobcard_id, 0) AS jobcard_id, a.appointment_id, a.appointment_no, fn_rcv_dmy(a.appointment_date) AS appointment_date,
           fn_rcv_dmy(a.booking_date) AS booking_date
      FROM srv_appointment a WHERE a.chasis_no = TRIM(p_chasis) AND a.adm_dealer_id = p_dealer AND a.status = 'O'
     ORDER BY a.appointment_date;
    SELECT 0 AS none LIMIT 0;
    SELECT IFNULL(SUM(i.grand_total - i.paid_amount), 0) AS payable_amount
      FROM tmp_rcv_jc j JOIN srv_invoice i ON i.jobcard_id = j.jobcard_id AND i.is_performa = 'N';
    DROP TEMPORARY TABLE IF EXISTS tmp_rcv_jc;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_tractor_customer_details $$
CREATE PROCEDURE usp_api_service_get_tractor_customer_details(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN chasis_no VARCHAR(50), IN active_job VARCHAR(5))
BEGIN
  CALL rcv_customer_details(0, 'A', user_id, branch_id, dealer_id, company_id, chasis_no, active_job);
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_tractor_customer_details_new $$
CREATE PROCEDURE usp_api_service_get_tractor_customer_details_new(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN chasis_no VARCHAR(50), IN active_job VARCHAR(5))
BEGIN
  CALL rcv_customer_details(0, 'B', user_id, branch_id, dealer_id, company_id, chasis_no, active_job);
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_tractor_customer_detail $$
CREATE PROCEDURE usp_api_service_get_tractor_customer_detail(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN chasis_no VARCHAR(50), IN active_job VARCHAR(5))
BEGIN
  CALL rcv_customer_details(0, 'B', user_id, branch_id, dealer_id, company_id, chasis_no, active_job);
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_tractor_customer_details_new_machinery $$
CREATE PROCEDURE usp_api_service_get_tractor_customer_details_new_machinery(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN chasis_no VARCHAR(50), IN active_job VARCHAR(5))
BEGIN
  CALL rcv_customer_details(1, 'C', user_id, branch_id, dealer_id, company_id, chasis_no, active_job);
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_fm_customer_details_fm $$
CREATE PROCEDURE usp_api_service_get_fm_customer_details_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN chasis_no VARCHAR(50), IN active_job VARCHAR(5))
BEGIN
  CALL rcv_customer_details(1, 'A', user_id, branch_id, dealer_id, company_id, chasis_no, active_job);
END $$

-- Registers a tractor (p_mach 0) or machine (1) bought elsewhere, with its customer, for service.
-- A mobile number already registered stops the save unless p_proceed is S (save a new customer
-- anyway) or U (use that customer, updated with the details given). result: the customer id, or 0
-- with a message, -1 user.
DROP PROCEDURE IF EXISTS rcv_new_customer $$
CREATE PROCEDURE rcv_new_customer(IN p_mach INT, IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT,
  IN p_name VARCHAR(200), IN p_father VARCHAR(200), IN p_mobile VARCHAR(20), IN p_state INT, IN p_district INT, IN p_tehsil INT,
  IN p_village INT, IN p_address VARCHAR(300), IN p_pincode VARCHAR(10), IN p_material INT, IN p_chasis VARCHAR(50),
  IN p_engine VARCHAR(50), IN p_date VARCHAR(60), IN p_reg VARCHAR(30), IN p_proceed VARCHAR(5))
BEGIN
  DECLARE v_cust INT;
  DECLARE v_cname VARCHAR(200);
  DECLARE v_status VARCHAR(20);
  DECLARE v_owner VARCHAR(200);
  DECLARE v_model, v_variant, v_color INT;
  DECLARE v_date DATETIME;
  DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; SELECT -99 AS result, 'Error occurred' AS message; END;
  SET v_date = fn_psl_date(p_date);
  SELECT c.status, IFNULL(cu.customer_name, '') INTO v_status, v_owner
    FROM trn_chassis c LEFT JOIN mst_customer cu ON cu.mst_customer_id = c.mst_customer_id WHERE c.chasis_no = TRIM(p_chasis);
  SELECT m.mst_model_id, m.mst_variant_id, m.mst_color_id INTO v_model, v_variant, v_color
    FROM mst_material m WHERE m.mst_material_id = p_material AND m.material_type = IF(p_mach = 1, 'IMPLEMENT', 'TRACTOR') AND m.is_active = 1;
  SELECT cu.mst_customer_id, cu.customer_name INTO v_cust, v_cname
    FROM mst_customer cu WHERE cu.mob_number = TRIM(p_mobile) AND cu.is_active = 1 ORDER BY cu.mst_customer_id LIMIT 1;
  IF fn_rcv_user_ok(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result, 'Invalid User' AS message;
  ELSEIF v_model IS NULL THEN
    SELECT 0 AS result, IF(p_mach = 1, 'Invalid Machinery Model', 'Invalid Tractor Model') AS message;
  ELSEIF v_status IS NOT NULL THEN
    SELECT 0 AS result, IF(v_owner <> '', CONCAT('This Chassis Number is already registered with customer ', v_owner),
           'This Chassis Number is in dealer stock') AS message;
  ELSEIF v_date IS NULL OR DATE(v_date) > CURDATE() THEN
    SELECT 0 AS result, 'Invalid Purchase Date' AS message;
  ELSEIF v_cust IS NOT NULL AND UPPER(IFNULL(p_proceed, '')) NOT IN ('S', 'U') THEN
    SELECT 0 AS result, CONCAT('Mobile number already registered with customer ', v_cname, '. Save as a new customer or use this one?') AS message;
  ELSE
    START TRANSACTION;
    IF v_cust IS NOT NULL AND UPPER(p_proceed) = 'U' THEN
      UPDATE mst_customer cu SET cu.customer_name = TRIM(p_name), cu.father_name = IFNULL(p_father, cu.father_name), cu.address1 = IFNULL(p_address, cu.address1),
             cu.mst_state_id = p_state, cu.mst_district_id = p_district, cu.mst_tehsil_id = p_tehsil, cu.mst_village_id = p_village,
             cu.pincode = IFNULL(p_pincode, cu.pincode), cu.u_by = p_user, cu.u_time = NOW()
       WHERE cu.mst_customer_id = v_cust;
    ELSE
      INSERT INTO mst_customer (adm_company_id, adm_dealer_id, branch_id, customer_name, father_name, mob_number, address1,
        mst_state_id, mst_district_id, mst_tehsil_id, mst_village_id, pincode, c_by)
      VALUES (p_company, p_dealer, p_branch, TRIM(p_name), p_father, TRIM(p_mobile), p_address, p_state, p_district, p_tehsil, p_village, p_pincode, p_user);
      SET v_cust = LAST_INSERT_ID();
    END IF;
    INSERT INTO trn_chassis (adm_company_id, chasis_no, engine_no, mst_material_id, mst_model_id, mst_variant_id, mst_color_id,
      adm_dealer_id, branch_id, status, mst_customer_id, sale_date, reg_no, c_by)
    VALUES (p_company, TRIM(p_chasis), NULLIF(TRIM(p_engine), ''), p_material, v_model, v_variant, v_color,
      p_dealer, p_branch, 'SOLD', v_cust, v_date, NULLIF(TRIM(p_reg), ''), p_user);
    COMMIT;
    SELECT v_cust AS result, 'Customer saved' AS message;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_save_new_tractor_customer $$
CREATE PROCEDURE usp_api_save_new_tractor_customer(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN customer_name VARCHAR(200), IN father_name VARCHAR(200), IN mobile_no VARCHAR(20), IN state_id INT, IN district_id INT,
  IN tehsil_id INT, IN village_id INT, IN address VARCHAR(300), IN pincode VARCHAR(10), IN material_id INT, IN chasis_no VARCHAR(50),
  IN engine_no VARCHAR(50), IN purchase_date VARCHAR(60), IN reg_no VARCHAR(30), IN proceed VARCHAR(5))
BEGIN
  CALL rcv_new_customer(0, user_id, branch_id, dealer_id, company_id, customer_name, father_name, mobile_no, state_id, district_id,
    tehsil_id, village_id, address, pincode, material_id, chasis_no, engine_no, purchase_date, reg_no, proceed);
END $$

DROP PROCEDURE IF EXISTS usp_api_save_new_tractor_customer_machinery $$
CREATE PROCEDURE usp_api_save_new_tractor_customer_machinery(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN customer_name VARCHAR(200), IN father_name VARCHAR(200), IN mobile_no VARCHAR(20), IN state_id INT, IN district_id INT,
  IN tehsil_id INT, IN village_id INT, IN address VARCHAR(300), IN pincode VARCHAR(10), IN material_id INT, IN chasis_no VARCHAR(50),
  IN engine_no VARCHAR(50), IN purchase_date VARCHAR(60), IN reg_no VARCHAR(30), IN proceed VARCHAR(5))
BEGIN
  CALL rcv_new_customer(1, user_id, branch_id, dealer_id, company_id, customer_name, father_name, mobile_no, state_id, district_id,
    tehsil_id, village_id, address, pincode, material_id, chasis_no, engine_no, purchase_date, reg_no, proceed);
END $$

DROP PROCEDURE IF EXISTS usp_api_save_new_FM_customer $$
CREATE PROCEDURE usp_api_save_new_FM_customer(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN customer_name VARCHAR(200), IN father_name VARCHAR(200), IN mobile_no VARCHAR(20), IN state_id INT, IN district_id INT,
  IN tehsil_id INT, IN village_id INT, IN address VARCHAR(300), IN pincode VARCHAR(10), IN material_id INT, IN chasis_no VARCHAR(50),
  IN engine_no VARCHAR(50), IN purchase_date VARCHAR(60), IN reg_no VARCHAR(30), IN proceed VARCHAR(5))
BEGIN
  CALL rcv_new_customer(1, user_id, branch_id, dealer_id, company_id, customer_name, father_name, mobile_no, state_id, district_id,
    tehsil_id, village_id, address, pincode, material_id, chasis_no, engine_no, purchase_date, reg_no, proceed);
END $$

-- Updates the customer of a job card. result: the customer id, or -1 user, -2 customer type,
-- -3 loyalty, 0 with a message.
DROP PROCEDURE IF EXISTS usp_api_update_jobcard_customer $$
CREATE PROCEDURE usp_api_update_jobcard_customer(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN customer_id INT,
  IN customer_name VARCHAR(200), IN father_name VARCHAR(200), IN mobile_no VARCHAR(20), IN state_id INT, IN district_id INT,
  IN tehsil_id INT, IN village_id INT, IN customer_type_id INT, IN loyalty_id INT, IN GstIn VARCHAR(20))
BEGIN
  IF fn_rcv_user_ok(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result, '' AS message;
  ELSEIF IFNULL(customer_type_id, 0) > 0 AND NOT EXISTS (SELECT 1 FROM adm_reference_list r WHERE r.ref_list_id = customer_type_id AND r.ref_code = 'CUSTOMER_TYPE' AND r.is_active = 1) THEN
    SELECT -2 AS result, '' AS message;
  ELSEIF IFNULL(loyalty_id, 0) > 0 AND NOT EXISTS (SELECT 1 FROM adm_reference_list r WHERE r.ref_list_id = loyalty_id AND r.ref_code = 'CUSTOMER_LOYALTY' AND r.is_active = 1) THEN
    SELECT -3 AS result, '' AS message;
  ELSEIF NOT EXISTS (SELECT 1 FROM mst_customer cu WHERE cu.mst_customer_id = customer_id AND cu.is_active = 1) THEN
    SELECT 0 AS result, 'Invalid Customer' AS message;
  ELSEIF NOT EXISTS (SELECT 1 FROM mst_village v JOIN mst_tehsil t ON t.mst_tehsil_id = v.mst_tehsil_id JOIN mst_district d ON d.mst_district_id = t.mst_district_id
                      WHERE v.mst_village_id = village_id AND t.mst_tehsil_id = tehsil_id AND d.mst_district_id = district_id AND d.mst_state_id = state_id) THEN
    SELECT 0 AS result, 'Invalid Location' AS message;
  ELSEIF EXISTS (SELECT 1 FROM mst_customer cu WHERE cu.mob_number = TRIM(mobile_no) AND cu.mst_customer_id <> customer_id AND cu.is_active = 1) THEN
    SELECT 0 AS result, 'Mobile number already registered with another customer' AS message;
  ELSE
    UPDATE mst_customer cu SET cu.customer_name = TRIM(customer_name), cu.father_name = father_name, cu.mob_number = TRIM(mobile_no),
           cu.mst_state_id = state_id, cu.mst_district_id = district_id, cu.mst_tehsil_id = tehsil_id, cu.mst_village_id = village_id,
           cu.customer_type_id = IF(IFNULL(customer_type_id, 0) > 0, customer_type_id, cu.customer_type_id),
           cu.loyalty_id = IF(IFNULL(loyalty_id, 0) > 0, loyalty_id, cu.loyalty_id),
           cu.gstin_number = IFNULL(NULLIF(TRIM(GstIn), ''), cu.gstin_number), cu.u_by = user_id, cu.u_time = NOW()
     WHERE cu.mst_customer_id = customer_id;
    SELECT customer_id AS result, 'Customer updated' AS message;
  END IF;
END $$

-- Checks an appointment for a job card: Id the appointment id, or 0 with the reason
DROP PROCEDURE IF EXISTS usp_appointment_validate $$
CREATE PROCEDURE usp_appointment_validate(IN appointment_no VARCHAR(40), IN adm_dealer_id INT, IN jobcard_date VARCHAR(60))
BEGIN
  DECLARE v_id INT;
  DECLARE v_status CHAR(1);
  DECLARE v_date DATETIME;
  SELECT a.appointment_id, a.status, a.appointment_date INTO v_id, v_status, v_date
    FROM srv_appointment a WHERE a.appointment_no = TRIM(appointment_no) AND a.adm_dealer_id = adm_dealer_id;
  IF v_id IS NULL THEN
    SELECT 0 AS Id, 'Invalid Appointment Number' AS Message;
  ELSEIF v_status = 'X' THEN
    SELECT 0 AS Id, 'This Appointment is cancelled' AS Message;
  ELSEIF v_status = 'J' THEN
    SELECT 0 AS Id, 'A job card is already opened against this Appointment' AS Message;
  ELSEIF DATE(IFNULL(fn_psl_date(jobcard_date), NOW())) <> DATE(v_date) THEN
    SELECT 0 AS Id, CONCAT('This Appointment is for ', fn_rcv_dmy(v_date)) AS Message;
  ELSE
    SELECT v_id AS Id, 'Valid Appointment' AS Message;
  END IF;
END $$

-- Services (job cards closed or invoiced) of a tractor, at any dealer
DROP PROCEDURE IF EXISTS usp_api_service_get_tractor_past_services $$
CREATE PROCEDURE usp_api_service_get_tractor_past_services(IN user_id INT, IN adm_dealer_id INT, IN adm_company_id INT, IN chasis_no VARCHAR(50))
BEGIN
  SELECT j.srv_jobcard_id AS service_id, IFNULL(s.name, '') AS service_type, fn_rcv_dmy(j.job_date) AS date_of_service,
         IFNULL(j.hours_driven, 0) AS hours
    FROM srv_jobcard j LEFT JOIN srv_mst_service_type s ON s.service_type_id = j.service_type_id
   WHERE fn_rcv_user_ok(user_id, adm_dealer_id, adm_company_id) = 1 AND j.chasis_no = TRIM(chasis_no) AND j.jobcard_status NOT IN ('1', '2')
   ORDER BY j.job_date DESC, j.srv_jobcard_id DESC;
END $$

-- Job cards of a tractor (trn_chassis id) with their invoice amounts
DROP PROCEDURE IF EXISTS usp_api_service_get_followups_data_HISTORY $$
CREATE PROCEDURE usp_api_service_get_followups_data_HISTORY(IN vehicleid INT)
BEGIN
  SELECT CASE j.job_type_id WHEN 1 THEN 'Service' WHEN 2 THEN 'Repair' WHEN 3 THEN 'PDI' ELSE 'Other' END AS job_type,
         IFNULL(s.name, '') AS service_type, IFNULL((SELECT GROUP_CONCAT(sst.name ORDER BY FIND_IN_SET(sst.service_subtype_id, j.service_subtypes) SEPARATOR ', ') FROM srv_mst_service_subtype sst WHERE FIND_IN_SET(sst.service_subtype_id, j.service_subtypes)), '') AS service_subtype, j.jobcard_no,
         fn_rcv_dmy(j.job_date) AS service_date, IFNULL(j.hours_driven, 0) AS service_hours,
         IFNULL((SELECT SUM(i.grand_total) FROM srv_invoice i WHERE i.jobcard_id = j.srv_jobcard_id AND i.is_performa = 'N'), 0) AS invoice_amount,
         j.srv_jobcard_id AS jobcard_id
    FROM trn_chassis c
    JOIN srv_jobcard j ON j.chasis_no = c.chasis_no
    LEFT JOIN srv_mst_service_type s ON s.service_type_id = j.service_type_id
   WHERE c.chassis_id = vehicleid
   ORDER BY j.job_date DESC, j.srv_jobcard_id DESC;
END $$

-- Models serviced (of the company's own make and competitors'), with a material of each
DROP PROCEDURE IF EXISTS usp_api_service_get_model_master $$
CREATE PROCEDURE usp_api_service_get_model_master(IN dealer_id INT, IN company_id INT)
BEGIN
  SELECT md.mst_model_id AS id, md.code, md.name, IFNULL(md.short_name, '') AS short_name, IFNULL(md.image_name, '') AS model_image,
         md.is_competitor, IFNULL(md.mst_manufacturer_id, 0) AS mst_manufacturer_id,
         IFNULL((SELECT MIN(m.mst_material_id) FROM mst_material m WHERE m.mst_model_id = md.mst_model_id AND m.is_active = 1), 0) AS mst_material_id,
         md.is_active, md.is_service
    FROM mst_model md
   WHERE md.adm_company_id = company_id AND md.is_service = 1 AND EXISTS (SELECT 1 FROM adm_dealer d WHERE d.adm_dealer_id = dealer_id)
   ORDER BY md.name;
END $$

-- Help videos and documents by language, for warranty claims and for a role
DROP PROCEDURE IF EXISTS usp_en_claim_help $$
CREATE PROCEDURE usp_en_claim_help(IN ClaimId INT)
BEGIN
  SELECT l.name AS LanguageName, IFNULL(h.video_url, '') AS VideoURL, IFNULL(h.pdf_url, '') AS PdfURL, l.mst_language_id AS LanguageId
    FROM srv_help_media h JOIN mst_language l ON l.mst_language_id = h.mst_language_id
   WHERE h.context = 'CLAIM' AND h.claim_id = IFNULL(ClaimId, 0) AND h.is_active = 1 ORDER BY l.mst_language_id;
END $$

DROP PROCEDURE IF EXISTS usp_en_Regional_Lang $$
CREATE PROCEDURE usp_en_Regional_Lang(IN RoleCode VARCHAR(20))
BEGIN
  SELECT l.name AS LanguageName, IFNULL(h.video_url, '') AS VideoURL, IFNULL(h.pdf_url, '') AS PdfURL, l.mst_language_id AS LanguageId
    FROM srv_help_media h JOIN mst_language l ON l.mst_language_id = h.mst_language_id
   WHERE h.context = 'ROLE' AND h.role_code = RoleCode AND h.is_active = 1 ORDER BY l.mst_language_id;
END $$

DELIMITER ;

-- sp_GetCompanyIdByUserId and GetDealerLogoById, read by the receiving and PDI PDFs: salesorders.sql.
