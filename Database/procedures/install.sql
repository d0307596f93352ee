-- Install area procedures. Uses the sales area's fn_sal_date and the pre-sales
-- fn_psl_valid_user (user check) and psl_next_no (document numbers).
-- Installations: the installer is the user's employee (sal_install_process.installer_id); a dealer
-- principal (role DLR) sees and saves all of his dealer's installations. Tractor challans (challan_type
-- TRACTOR) go through the plain procedures, farm machinery challans (FM) through the _fm ones.

DELIMITER $$

-- 1 when the user may act on installation p_ip (his own, or any of his dealer's as dealer principal)
DROP FUNCTION IF EXISTS fn_ins_installer_ok $$
CREATE FUNCTION fn_ins_installer_ok(p_user INT, p_installer INT) RETURNS INT READS SQL DATA
BEGIN
  RETURN (SELECT COUNT(*) FROM adm_user u LEFT JOIN adm_role r ON r.adm_role_id = u.adm_role_id
           WHERE u.adm_user_id = p_user AND (u.mst_employee_id = p_installer OR r.code = 'DLR')) > 0;
END $$

-- Pending installations of the user (p_kind T tractor, M machinery, A both) on challans of p_type; an
-- installation is of the challan's implement (machinery) or, on an FM challan, of its own chassis.
-- Result 1: result (1, or 0 none, -1 invalid user) and the installations; result 2: their checklist.
DROP PROCEDURE IF EXISTS ins_pending_list $$
CREATE PROCEDURE ins_pending_list(IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT,
  IN p_type VARCHAR(10), IN p_kind CHAR(1))
BEGIN
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_ins_list;
    CREATE TEMPORARY TABLE tmp_ins_list AS
      SELECT ip.sal_install_process_id, DATE_FORMAT(ip.installation_date, '%d-%m-%Y') AS installation_date,
             DATE_FORMAT(dc.delivery_date, '%d-%m-%Y') AS delivery_date, dc.customer_name, e.mob_number AS phone,
             c.mst_material_id AS material_id, IFNULL(mo.name, m.name) AS model_name, v.name AS village, di.name AS district,
             dc.pre_enquiry_id AS npcc_id, e.enquiry_no AS npcc_no, e.current_status AS npcc_status,
             c.chasis_no, c.pdi_hours, IFNULL(mo.image_name, '') AS model_image,
             IF(m.material_type = 'IMPLEMENT', 'Y', 'N') AS IsMachinery, ip.installation_date AS sort_date
        FROM sal_install_process ip
        JOIN sal_delivery_challan dc ON dc.sal_delivery_challan_id = ip.sal_delivery_challan_id
        LEFT JOIN trn_chassis c ON c.chasis_no = IF(ip.is_machinery = 'Y', IFNULL(dc.machinery_chasis_no, dc.chasis_no), dc.chasis_no)
        LEFT JOIN mst_material m ON m.mst_material_id = c.mst_material_id
        LEFT JOIN mst_model mo ON mo.mst_model_id = c.mst_model_id
        LEFT JOIN pre_enquiry e ON e.pre_enquiry_id = dc.pre_enquiry_id
        LEFT JOIN mst_village v ON v.mst_village_id = dc.village_id
        LEFT JOIN mst_district di ON di.mst_district_id = dc.district_id
       WHERE ip.status = 'PENDING' AND dc.adm_dealer_id = p_dealer AND dc.challan_type = p_type
         AND dc.status <> 'CANCELLED' AND fn_ins_installer_ok(p_user, ip.installer_id) = 1
         AND (IFNULL(p_branch, 0) = 0 OR dc.branch_id = p_branch)
         AND (p_kind = 'A' OR ip.is_machinery = IF(p_kind = 'M', 'Y', 'N'));
    IF NOT EXISTS (SELECT 1 FROM tmp_ins_list) THEN
      SELECT 0 AS result;
    ELSE
      SELECT 1 AS result, t.sal_install_process_id, t.installation_date, t.delivery_date, t.customer_name, t.phone,
             t.material_id, t.model_name, t.village, t.district, t.npcc_id, t.npcc_no, t.npcc_status, t.chasis_no,
             t.pdi_hours, t.model_image, t.IsMachinery
        FROM tmp_ins_list t ORDER BY t.sort_date, t.sal_install_process_id;
      SELECT ck.mst_install_checklist_id, ck.checklist_name, ck.sequence
        FROM mst_install_checklist ck
       WHERE ck.is_active = 1 AND ck.adm_company_id = p_company
         AND EXISTS (SELECT 1 FROM tmp_ins_list t WHERE ck.mst_material_id = t.material_id
                        OR (ck.mst_material_id IS NULL AND ck.is_machinery = t.IsMachinery))
       ORDER BY ck.is_machinery, ck.sequence, ck.mst_install_checklist_id;
    END IF;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_get_pending_install_list_by_installer $$
CREATE PROCEDURE usp_api_get_pending_install_list_by_installer(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT)
BEGIN
  CALL ins_pending_list(user_id, branch_id, dealer_id, company_id, 'TRACTOR', 'T');
END $$

DROP PROCEDURE IF EXISTS usp_api_get_pending_install_list_by_installer_machinery $$
CREATE PROCEDURE usp_api_get_pending_install_list_by_installer_machinery(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT)
BEGIN
  CALL ins_pending_list(user_id, branch_id, dealer_id, company_id, 'TRACTOR', 'M');
END $$

DROP PROCEDURE IF EXISTS usp_api_get_pending_install_list_by_installer_new $$
CREATE PROCEDURE usp_api_get_pending_install_list_by_installer_new(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT)
BEGIN
  CALL ins_pending_list(user_id, branch_id, dealer_id, company_id, 'TRACTOR', 'A');
END $$

DROP PROCEDURE IF EXISTS usp_api_get_pending_install_list_by_installer_new_fm $$
CREATE PROCEDURE usp_api_get_pending_install_list_by_installer_new_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT)
BEGIN
  CALL ins_pending_list(user_id, branch_id, dealer_id, company_id, 'FM', 'A');
END $$

-- Checklist of a material: its own points and those of every material of its kind (tractor/implement).
-- result 1 on each row; one row result 0 when there are none, -1 for an invalid user.
DROP PROCEDURE IF EXISTS usp_api_install_checklist_by_material $$
CREATE PROCEDURE usp_api_install_checklist_by_material(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN material_id INT)
BEGIN
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSEIF NOT EXISTS (SELECT 1 FROM mst_install_checklist ck JOIN mst_material m ON m.mst_material_id = material_id
                      WHERE ck.is_active = 1 AND ck.adm_company_id = company_id
                        AND (ck.mst_material_id = m.mst_material_id
                             OR (ck.mst_material_id IS NULL AND ck.is_machinery = IF(m.material_type = 'IMPLEMENT', 'Y', 'N')))) THEN
    SELECT 0 AS result;
  ELSE
    SELECT 1 AS result, ck.mst_install_checklist_id, ck.checklist_name, ck.sequence
      FROM mst_install_checklist ck JOIN mst_material m ON m.mst_material_id = material_id
     WHERE ck.is_active = 1 AND ck.adm_company_id = company_id
       AND (ck.mst_material_id = m.mst_material_id
            OR (ck.mst_material_id IS NULL AND ck.is_machinery = IF(m.material_type = 'IMPLEMENT', 'Y', 'N')))
     ORDER BY ck.sequence, ck.mst_install_checklist_id;
  END IF;
END $$

-- Saves a list of installations (install_list rows: install_id, install_date, hours_reading,
-- next_service_due_date, e_install, farmer_kit, check_list). Each row is checked on its own: a valid
-- pending installation of the user is marked DONE with what he recorded (status 1); otherwise status 0
-- and the reason. One row per input: result (number saved; -1 invalid user), install_id, status,
-- message, pre_enquiry_id (the lead of the challan, for the consent request).
DROP PROCEDURE IF EXISTS ins_save $$
CREATE PROCEDURE ins_save(IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_list LONGTEXT, IN p_type VARCHAR(10))
BEGIN
  DECLARE n, i, v_saved, v_ip, v_inst, v_enq, v_status INT DEFAULT 0;
  DECLARE v_ip_status VARCHAR(20);
  DECLARE v_msg VARCHAR(200);
  DECLARE v_date, v_due, v_delivery DATETIME;

  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result, 0 AS install_id, 0 AS status, 'Invalid Installer' AS message, 0 AS pre_enquiry_id;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_ins_save;
    CREATE TEMPORARY TABLE tmp_ins_save AS
      SELECT * FROM JSON_TABLE(IFNULL(p_list, '[]'), '$[*]' COLUMNS (
        rn FOR ORDINALITY, install_id INT PATH '$.install_id', install_date VARCHAR(60) PATH '$.install_date',
        hours_reading VARCHAR(50) PATH '$.hours_reading', next_service_due_date VARCHAR(60) PATH '$.next_service_due_date',
        e_install VARCHAR(5) PATH '$.e_install', farmer_kit VARCHAR(5) PATH '$.farmer_kit',
        check_list VARCHAR(500) PATH '$.check_list')) jt;
    DROP TEMPORARY TABLE IF EXISTS tmp_ins_res;
    CREATE TEMPORARY TABLE tmp_ins_res (rn INT, install_id INT, status INT, message VARCHAR(200), pre_enquiry_id INT);
    SELECT COUNT(*) INTO n FROM tmp_ins_save;
    WHILE i < n DO
      SET i = i + 1, v_ip = NULL, v_inst = NULL, v_ip_status = NULL, v_enq = NULL, v_delivery = NULL;
      SELECT t.install_id, fn_sal_date(t.install_date), fn_sal_date(t.next_service_due_date)
        INTO v_ip, v_date, v_due FROM tmp_ins_save t WHERE t.rn = i;
      SELECT MAX(ip.installer_id), MAX(ip.status), MAX(dc.pre_enquiry_id), MAX(dc.delivery_date)
        INTO v_inst, v_ip_status, v_enq, v_delivery
        FROM sal_install_process ip JOIN sal_delivery_challan dc ON dc.sal_delivery_challan_id = ip.sal_delivery_challan_id
       WHERE ip.sal_install_process_id = v_ip AND dc.adm_dealer_id = p_dealer AND dc.challan_type = p_type
         AND dc.status <> 'CANCELLED';
      SET v_status = 0;
      IF v_ip_status IS NULL OR fn_ins_installer_ok(p_user, v_inst) = 0 THEN SET v_msg = 'Invalid Installation';
      ELSEIF v_ip_status <> 'PENDING' THEN SET v_msg = 'Installation already done';
      ELSEIF v_date IS NULL OR v_due IS NULL THEN SET v_msg = 'Invalid Installation date';
      ELSEIF DATE(v_date) < DATE(v_delivery) THEN SET v_msg = 'Installation date should be greater than or equal to Delivery date';
      ELSEIF DATE(v_date) > CURDATE() THEN SET v_msg = 'Installation date cannot be a future date';
      ELSEIF DATE(v_due) <= DATE(v_date) THEN SET v_msg = 'Next Service date should be greater than Installation date';
      ELSE
        UPDATE sal_install_process ip JOIN tmp_ins_save t ON t.rn = i
           SET ip.status = 'DONE', ip.installation_date = v_date, ip.next_service_due_date = v_due,
               ip.hours_reading = t.hours_reading, ip.e_install = NULLIF(LEFT(t.e_install, 1), CHAR(0)),
               ip.farmer_kit = NULLIF(LEFT(t.farmer_kit, 1), CHAR(0)), ip.check_list = t.check_list,
               ip.done_time = NOW(), ip.u_by = p_user, ip.u_time = NOW()
         WHERE ip.sal_install_process_id = v_ip;
        -- the service side reads the install hours off the chassis
        UPDATE sal_install_process ip JOIN sal_delivery_challan dc ON dc.sal_delivery_challan_id = ip.sal_delivery_challan_id
          JOIN trn_chassis c ON c.chasis_no = IF(ip.is_machinery = 'Y', COALESCE(dc.machinery_chasis_no, dc.chasis_no), dc.chasis_no)
           SET c.install_hours = IF(ip.hours_reading REGEXP '^[0-9]+([.][0-9]+)?$', ROUND(ip.hours_reading), c.install_hours)
         WHERE ip.sal_install_process_id = v_ip;
        SET v_status = 1, v_msg = 'Installation saved', v_saved = v_saved + 1;
      END IF;
      INSERT INTO tmp_ins_res VALUES (i, IFNULL(v_ip, 0), v_status, v_msg, v_enq);
    END WHILE;
    SELECT v_saved AS result, r.install_id, r.status, r.message, r.pre_enquiry_id FROM tmp_ins_res r ORDER BY r.rn;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_save_install_checklist_new $$
CREATE PROCEDURE usp_api_save_install_checklist_new(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN install_list LONGTEXT)
BEGIN
  CALL ins_save(user_id, dealer_id, company_id, install_list, 'TRACTOR');
END $$

DROP PROCEDURE IF EXISTS usp_api_save_install_checklist_new_with_consent $$
CREATE PROCEDURE usp_api_save_install_checklist_new_with_consent(IN user_id INT, IN branch_id INT, IN dealer_id INT,
  IN company_id INT, IN install_list LONGTEXT)
BEGIN
  CALL ins_save(user_id, dealer_id, company_id, install_list, 'TRACTOR');
END $$

DROP PROCEDURE IF EXISTS usp_api_save_install_checklist_new_fm $$
CREATE PROCEDURE usp_api_save_install_checklist_new_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN install_list LONGTEXT)
BEGIN
  CALL ins_save(user_id, dealer_id, company_id, install_list, 'FM');
END $$

-- Records a file of an installation: -1 invalid user, -2 installation not the dealer's (or not of p_type),
-- else the new file row id.
DROP PROCEDURE IF EXISTS ins_file $$
CREATE PROCEDURE ins_file(IN p_ip INT, IN p_dealer INT, IN p_company INT, IN p_user INT, IN p_file VARCHAR(300), IN p_type VARCHAR(10))
BEGIN
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSEIF NOT EXISTS (SELECT 1 FROM sal_install_process ip JOIN sal_delivery_challan dc ON dc.sal_delivery_challan_id = ip.sal_delivery_challan_id
                      WHERE ip.sal_install_process_id = p_ip AND dc.adm_dealer_id = p_dealer AND dc.challan_type = p_type) THEN
    SELECT -2 AS result;
  ELSE
    INSERT INTO sal_install_process_file (sal_install_process_id, adm_company_id, adm_dealer_id, file_name, is_fm, c_by)
    VALUES (p_ip, p_company, p_dealer, p_file, p_type = 'FM', p_user);
    SELECT LAST_INSERT_ID() AS result;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_install_process_file_ins $$
CREATE PROCEDURE usp_api_install_process_file_ins(IN install_process_id INT, IN adm_dealer_id INT, IN adm_company_id INT,
  IN user_id INT, IN file_name VARCHAR(300))
BEGIN
  CALL ins_file(install_process_id, adm_dealer_id, adm_company_id, user_id, file_name, 'TRACTOR');
END $$

DROP PROCEDURE IF EXISTS usp_api_install_process_file_ins_new $$
CREATE PROCEDURE usp_api_install_process_file_ins_new(IN install_process_id INT, IN adm_dealer_id INT, IN adm_company_id INT,
  IN user_id INT, IN file_name VARCHAR(300))
BEGIN
  CALL ins_file(install_process_id, adm_dealer_id, adm_company_id, user_id, file_name, 'TRACTOR');
END $$

DROP PROCEDURE IF EXISTS usp_api_install_process_file_ins_new_fm $$
CREATE PROCEDURE usp_api_install_process_file_ins_new_fm(IN install_process_id INT, IN adm_dealer_id INT, IN adm_company_id INT,
  IN user_id INT, IN file_name VARCHAR(300))
BEGIN
  CALL ins_file(install_process_id, adm_dealer_id, adm_company_id, user_id, file_name, 'FM');
END $$

-- Moves a pending installation to another date, with its next service due date (the challan's planned
-- date moves with it): -1 invalid user, -2 not the user's installation, -3 already done, -4 date not
-- before the service due date, -5 date before today; else the installation id.
DROP PROCEDURE IF EXISTS ins_upd_date $$
CREATE PROCEDURE ins_upd_date(IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_ip INT, IN p_date DATETIME,
  IN p_due DATETIME, IN p_type VARCHAR(10), IN p_kind CHAR(1))
BEGIN
  DECLARE v_inst, v_dc INT;
  DECLARE v_status VARCHAR(20);
  DECLARE v_mach CHAR(1);
  SELECT MAX(ip.installer_id), MAX(ip.status), MAX(ip.is_machinery), MAX(dc.sal_delivery_challan_id)
    INTO v_inst, v_status, v_mach, v_dc
    FROM sal_install_process ip JOIN sal_delivery_challan dc ON dc.sal_delivery_challan_id = ip.sal_delivery_challan_id
   WHERE ip.sal_install_process_id = p_ip AND dc.adm_dealer_id = p_dealer AND dc.challan_type = p_type
     AND (p_kind = 'A' OR ip.is_machinery = IF(p_kind = 'M', 'Y', 'N'));
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN SELECT -1 AS result;
  ELSEIF v_status IS NULL OR fn_ins_installer_ok(p_user, v_inst) = 0 THEN SELECT -2 AS result;
  ELSEIF v_status <> 'PENDING' THEN SELECT -3 AS result;
  ELSEIF DATE(p_date) >= DATE(p_due) THEN SELECT -4 AS result;
  ELSEIF DATE(p_date) < CURDATE() THEN SELECT -5 AS result;
  ELSE
    UPDATE sal_install_process ip SET ip.installation_date = p_date, ip.next_service_due_date = p_due, ip.u_by = p_user, ip.u_time = NOW()
     WHERE ip.sal_install_process_id = p_ip;
    UPDATE sal_delivery_challan dc
       SET dc.install_date = IF(v_mach = 'Y', dc.install_date, p_date),
           dc.machinery_install_date = IF(v_mach = 'Y', p_date, dc.machinery_install_date), dc.u_by = p_user, dc.u_time = NOW()
     WHERE dc.sal_delivery_challan_id = v_dc;
    SELECT p_ip AS result;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_upd_install_date $$
CREATE PROCEDURE usp_api_upd_install_date(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN install_id INT,
  IN install_date DATETIME, IN service_due_date DATETIME)
BEGIN
  CALL ins_upd_date(user_id, dealer_id, company_id, install_id, install_date, service_due_date, 'TRACTOR', 'T');
END $$

DROP PROCEDURE IF EXISTS usp_api_upd_install_date_new $$
CREATE PROCEDURE usp_api_upd_install_date_new(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN install_id INT,
  IN install_date DATETIME, IN service_due_date DATETIME)
BEGIN
  CALL ins_upd_date(user_id, dealer_id, company_id, install_id, install_date, service_due_date, 'TRACTOR', 'A');
END $$

DROP PROCEDURE IF EXISTS usp_api_upd_install_date_new_fm $$
CREATE PROCEDURE usp_api_upd_install_date_new_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN install_id INT,
  IN install_date DATETIME, IN service_due_date DATETIME)
BEGIN
  CALL ins_upd_date(user_id, dealer_id, company_id, install_id, install_date, service_due_date, 'FM', 'A');
END $$

-- ---------------------------------------------------------------------------------------------
-- Call-centre digital leads, complaints, XML oil data
-- ---------------------------------------------------------------------------------------------

-- A digital lead the call centre passes to a dealer: a new pre_enquiry (numbered ENQ) unless the dealer
-- already has an open lead for the mobile number. ResultStatus 'true'/'false' and the message.
DROP PROCEDURE IF EXISTS usp_cc_add_reference_digital_enquiry $$
CREATE PROCEDURE usp_cc_add_reference_digital_enquiry(IN PreferredModel VARCHAR(100), IN CustomerName VARCHAR(200),
  IN MobileNumber VARCHAR(20), IN LeadSource VARCHAR(100), IN StateID INT, IN TehsilID INT, IN DistrictID INT, IN VillageID INT,
  IN DealerID INT, IN CreatedBy INT, IN Remarks VARCHAR(500), IN ReferenceTypeId INT)
BEGIN
  DECLARE v_company, v_branch, v_model, v_source, v_id INT;
  DECLARE v_no, v_open VARCHAR(40);
  SELECT MAX(d.adm_company_id) INTO v_company FROM adm_dealer d WHERE d.adm_dealer_id = DealerID AND d.is_active = 1;
  SELECT MIN(b.mst_vendor_id) INTO v_branch FROM mst_vendor b WHERE b.adm_dealer_id = DealerID AND b.is_active = 1;
  SELECT MAX(e.enquiry_no) INTO v_open FROM pre_enquiry e
   WHERE e.adm_dealer_id = DealerID AND e.mob_number = TRIM(MobileNumber) AND e.current_stage <> 'CLOSED';
  SELECT MIN(m.mst_model_id) INTO v_model FROM mst_model m
   WHERE m.is_active = 1 AND (m.name = TRIM(PreferredModel) OR m.code = TRIM(PreferredModel));
  SELECT MIN(s.cc_lead_source_id) INTO v_source FROM mst_cc_lead_source s
   WHERE s.is_active = 1 AND (s.name = TRIM(LeadSource) OR CAST(s.code AS CHAR) = TRIM(LeadSource));
  IF v_company IS NULL THEN
    SELECT 'false' AS ResultStatus, 'Invalid Dealer' AS ResultMessage;
  ELSEIF TRIM(IFNULL(CustomerName, '')) = '' THEN
    SELECT 'false' AS ResultStatus, 'Customer Name is required' AS ResultMessage;
  ELSEIF IFNULL(TRIM(MobileNumber), '') NOT REGEXP '^[6-9][0-9]{9}$' THEN
    SELECT 'false' AS ResultStatus, 'Invalid Mobile Number' AS ResultMessage;
  ELSEIF v_open IS NOT NULL THEN
    SELECT 'false' AS ResultStatus, CONCAT('Lead already exists for this Mobile Number: ', v_open) AS ResultMessage;
  ELSEIF IFNULL(StateID, 0) > 0 AND NOT EXISTS (SELECT 1 FROM mst_state s WHERE s.mst_state_id = StateID) THEN
    SELECT 'false' AS ResultStatus, 'Invalid State' AS ResultMessage;
  ELSEIF IFNULL(ReferenceTypeId, 0) > 0 AND NOT EXISTS (SELECT 1 FROM adm_referfriend r WHERE r.id = ReferenceTypeId AND r.is_active = 1) THEN
    SELECT 'false' AS ResultStatus, 'Invalid Reference Service' AS ResultMessage;
  ELSE
    CALL psl_next_no(DealerID, 'ENQ', NOW(), v_no);
    INSERT INTO pre_enquiry (adm_company_id, adm_dealer_id, branch_id, enquiry_no, enquiry_date, enquiry_type, firstname,
      mob_number, mst_model_id, mst_state_id, mst_district_id, mst_tehsil_id, mst_village_id, cc_lead_source_id,
      cc_reference_id, call_center_status, remarks, is_assigned, current_status, current_stage, c_by)
    VALUES (v_company, DealerID, v_branch, v_no, NOW(), 'TRACTOR', TRIM(CustomerName), TRIM(MobileNumber), v_model,
      NULLIF(StateID, 0), NULLIF(DistrictID, 0), NULLIF(TehsilID, 0), NULLIF(VillageID, 0),
      IFNULL(v_source, (SELECT MIN(s.cc_lead_source_id) FROM mst_cc_lead_source s WHERE s.name = 'Call Centre')),
      NULLIF(ReferenceTypeId, 0), 'NEW', Remarks, 'N', 'W', 'ENQUIRY', CreatedBy);
    SET v_id = LAST_INSERT_ID();
    SELECT 'true' AS ResultStatus, CONCAT('Lead created: ', v_no) AS ResultMessage;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_adm_referfriend_list $$
CREATE PROCEDURE usp_adm_referfriend_list(IN reference_id INT)
BEGIN
  SELECT r.id AS Id, r.reference_id, r.code, r.name, r.short_name, r.description, r.adm_dealer_id, r.adm_company_id,
         r.c_by, r.c_time, IF(r.is_active = 1, 'Y', 'N') AS is_active, r.u_by, r.u_time
    FROM adm_referfriend r
   WHERE r.reference_id = reference_id AND r.is_active = 1
   ORDER BY r.id;
END $$

-- States (of the dealer's company; only the dealer's own state when a dealer is given)
DROP PROCEDURE IF EXISTS usp_mst_state_list $$
CREATE PROCEDURE usp_mst_state_list(IN adm_dealer_id INT, IN adm_company_id INT, IN adm_user_id INT, IN flag TINYINT)
BEGIN
  SELECT s.mst_state_id, s.code, s.name, adm_dealer_id AS adm_dealer_id, adm_company_id AS adm_company_id,
         NULL AS c_by, NULL AS c_time, IF(s.is_active = 1, 'Y', 'N') AS is_active, NULL AS u_by, NULL AS u_time
    FROM mst_state s
   WHERE s.is_active = 1
     AND (IFNULL(adm_dealer_id, 0) = 0 OR s.mst_state_id IN (SELECT d.mst_state_id FROM adm_dealer d WHERE d.adm_dealer_id = adm_dealer_id))
   ORDER BY s.name;
END $$

-- Complaints of a dealer (is_fm N or Y), in the date range of the complaint date, sales (IsSales 1) or
-- service (0) complaints, of a branch when given. Colour by the hours the complaint has been (or was)
-- open: GREEN under 24, YELLOW under 48, RED after.
DROP PROCEDURE IF EXISTS cc_complaint_list $$
CREATE PROCEDURE cc_complaint_list(IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_start VARCHAR(60), IN p_end VARCHAR(60),
  IN p_sales INT, IN p_fm CHAR(1))
BEGIN
  SELECT k.cc_cust_complaint_id AS Id, k.customer_name AS customerName, k.mobile, k.complaint_no AS complaintNo,
         DATE_FORMAT(k.complaint_date, '%d-%m-%Y %H:%i') AS complaintDate, DATE_FORMAT(k.purchase_date, '%d-%m-%Y') AS purchaseDate,
         st.name AS state, di.name AS district, te.name AS tehsil, vi.name AS village, k.complaint,
         k.complaint_dept AS complaintdept, ct.name AS complainttype, k.mst_complaint_type_id AS complainttypeId,
         mo.name AS model, k.hours_run AS hoursRun, k.adm_dealer_id AS dealerId, d.city_name AS dealerCity,
         IF(k.response IS NULL AND k.resolution IS NULL, 1, 0) AS isnew,
         TIMESTAMPDIFF(HOUR, k.complaint_date, IFNULL(k.resolution_time, NOW())) AS Complainthours,
         k.status AS ComplaintStatus,
         CASE WHEN TIMESTAMPDIFF(HOUR, k.complaint_date, IFNULL(k.resolution_time, NOW())) < 24 THEN 'GREEN'
              WHEN TIMESTAMPDIFF(HOUR, k.complaint_date, IFNULL(k.resolution_time, NOW())) < 48 THEN 'YELLOW'
              ELSE 'RED' END AS Color,
         k.complaint_received AS ComplaintReceived, k.response AS Response, k.resolution AS Resolution, k.remarks AS Remarks,
         k.tm_ccm_remarks AS TmCcmRemarks, DATE_FORMAT(k.resolution_time, '%d-%m-%Y %H:%i') AS resolutionDateTime,
         DATE_FORMAT(k.response_time, '%d-%m-%Y %H:%i') AS responseDateTime, k.image_name AS imageName, k.role AS Role
    FROM cc_cust_complaint k
    JOIN adm_dealer d ON d.adm_dealer_id = k.adm_dealer_id
    LEFT JOIN mst_state st ON st.mst_state_id = k.mst_state_id
    LEFT JOIN mst_district di ON di.mst_district_id = k.mst_district_id
    LEFT JOIN mst_tehsil te ON te.mst_tehsil_id = k.mst_tehsil_id
    LEFT JOIN mst_village vi ON vi.mst_village_id = k.mst_village_id
    LEFT JOIN mst_model mo ON mo.mst_model_id = k.mst_model_id
    LEFT JOIN mst_complaint_type ct ON ct.mst_complaint_type_id = k.mst_complaint_type_id
   WHERE k.adm_dealer_id = p_dealer AND k.is_fm = p_fm AND k.is_sales = IFNULL(p_sales, 0)
     AND (IFNULL(p_branch, 0) = 0 OR k.branch_id = p_branch)
     AND (fn_sal_date(p_start) IS NULL OR DATE(k.complaint_date) >= DATE(fn_sal_date(p_start)))
     AND (fn_sal_date(p_end) IS NULL OR DATE(k.complaint_date) <= DATE(fn_sal_date(p_end)))
     AND EXISTS (SELECT 1 FROM adm_user u WHERE u.adm_user_id = p_user AND u.is_active = 1
                    AND (u.adm_dealer_id IS NULL OR u.adm_dealer_id = p_dealer))
   ORDER BY k.complaint_date DESC, k.cc_cust_complaint_id DESC;
END $$

DROP PROCEDURE IF EXISTS usp_cc_custcomplaints_get $$
CREATE PROCEDURE usp_cc_custcomplaints_get(IN UserId INT, IN BranchId INT, IN DealerId INT, IN startDate VARCHAR(60),
  IN endDate VARCHAR(60), IN IsSales INT, IN Role VARCHAR(20), IN dealershipType INT)
BEGIN
  CALL cc_complaint_list(UserId, BranchId, DealerId, startDate, endDate, IsSales, 'N');
END $$

DROP PROCEDURE IF EXISTS usp_cc_custcomplaintsfm_get $$
CREATE PROCEDURE usp_cc_custcomplaintsfm_get(IN UserId INT, IN BranchId INT, IN DealerId INT, IN startDate VARCHAR(60),
  IN endDate VARCHAR(60), IN IsSales INT, IN Role VARCHAR(20), IN dealershipType INT)
BEGIN
  CALL cc_complaint_list(UserId, BranchId, DealerId, startDate, endDate, IsSales, 'Y');
END $$

-- The dealer's (or the company's, Role MGMT) answer to a complaint: a response moves it to WORK IN
-- PROGRESS, a resolution closes it. Times default to now.
DROP PROCEDURE IF EXISTS cc_complaint_answer $$
CREATE PROCEDURE cc_complaint_answer(IN p_id INT, IN p_response VARCHAR(1000), IN p_type INT, IN p_resolution VARCHAR(1000),
  IN p_remarks VARCHAR(1000), IN p_files VARCHAR(500), IN p_tm VARCHAR(1000), IN p_role VARCHAR(10), IN p_resp_time VARCHAR(60),
  IN p_resol_time VARCHAR(60), IN p_fm CHAR(1))
BEGIN
  DECLARE v_status VARCHAR(30);
  DECLARE v_date, v_resp, v_resol DATETIME;
  SELECT MAX(k.status), MAX(k.complaint_date), MAX(IFNULL(fn_sal_date(p_resp_time), IFNULL(k.response_time, NOW())))
    INTO v_status, v_date, v_resp FROM cc_cust_complaint k WHERE k.cc_cust_complaint_id = p_id AND k.is_fm = p_fm;
  SET v_resol = IFNULL(fn_sal_date(p_resol_time), NOW());
  IF v_status IS NULL THEN
    SELECT 'false' AS ResultStatus, 'Invalid Complaint' AS ResultMessage;
  ELSEIF v_status = 'CLOSED' THEN
    SELECT 'false' AS ResultStatus, 'Complaint already closed' AS ResultMessage;
  ELSEIF IFNULL(TRIM(p_response), '') = '' AND IFNULL(TRIM(p_resolution), '') = '' THEN
    SELECT 'false' AS ResultStatus, 'Response or Resolution is required' AS ResultMessage;
  ELSEIF IFNULL(p_type, 0) > 0 AND NOT EXISTS (SELECT 1 FROM mst_complaint_type t WHERE t.mst_complaint_type_id = p_type AND t.is_active = 1) THEN
    SELECT 'false' AS ResultStatus, 'Invalid Complaint Type' AS ResultMessage;
  ELSEIF v_resp < v_date OR (IFNULL(TRIM(p_resolution), '') <> '' AND v_resol < v_resp) THEN
    SELECT 'false' AS ResultStatus, 'Response and Resolution time should be after the Complaint time' AS ResultMessage;
  ELSE
    UPDATE cc_cust_complaint k
       SET k.response = IFNULL(NULLIF(TRIM(p_response), ''), k.response), k.response_time = v_resp,
           k.mst_complaint_type_id = IFNULL(NULLIF(p_type, 0), k.mst_complaint_type_id),
           k.resolution = IFNULL(NULLIF(TRIM(p_resolution), ''), k.resolution),
           k.resolution_time = IF(IFNULL(TRIM(p_resolution), '') = '', k.resolution_time, v_resol),
           k.remarks = IFNULL(NULLIF(p_remarks, ''), k.remarks), k.tm_ccm_remarks = IFNULL(NULLIF(p_tm, ''), k.tm_ccm_remarks),
           k.image_name = IFNULL(NULLIF(p_files, ''), k.image_name), k.role = IFNULL(NULLIF(p_role, ''), k.role),
           k.status = IF(IFNULL(TRIM(p_resolution), '') = '', 'WORK IN PROGRESS', 'CLOSED'), k.u_time = NOW()
     WHERE k.cc_cust_complaint_id = p_id;
    SELECT 'true' AS ResultStatus,
           IF(IFNULL(TRIM(p_resolution), '') = '', 'Complaint updated', 'Complaint closed') AS ResultMessage;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_cc_add_cust_complaints $$
CREATE PROCEDURE usp_cc_add_cust_complaints(IN ComplaintId INT, IN Response VARCHAR(1000), IN complaintType INT,
  IN complaintResolution VARCHAR(1000), IN Remarks VARCHAR(1000), IN attachments VARCHAR(500), IN TmCcmRemarks VARCHAR(1000),
  IN Role VARCHAR(10), IN responseDateTime VARCHAR(60), IN resolutionDateTime VARCHAR(60))
BEGIN
  CALL cc_complaint_answer(ComplaintId, Response, complaintType, complaintResolution, Remarks, attachments, TmCcmRemarks, Role,
    responseDateTime, resolutionDateTime, 'N');
END $$

DROP PROCEDURE IF EXISTS usp_cc_add_fm_cust_complaints $$
CREATE PROCEDURE usp_cc_add_fm_cust_complaints(IN ComplaintId INT, IN Response VARCHAR(1000), IN complaintType INT,
  IN complaintResolution VARCHAR(1000), IN Remarks VARCHAR(1000), IN attachments VARCHAR(500), IN TmCcmRemarks VARCHAR(1000),
  IN Role VARCHAR(10), IN responseDateTime VARCHAR(60), IN resolutionDateTime VARCHAR(60))
BEGIN
  CALL cc_complaint_answer(ComplaintId, Response, complaintType, complaintResolution, Remarks, attachments, TmCcmRemarks, Role,
    responseDateTime, resolutionDateTime, 'Y');
END $$

DROP PROCEDURE IF EXISTS usp_cc_complaintmaster_get_NEW_v2 $$
CREATE PROCEDURE usp_cc_complaintmaster_get_NEW_v2()
BEGIN
  SELECT t.mst_complaint_type_id AS Id, t.name AS Name FROM mst_complaint_type t WHERE t.is_active = 1 ORDER BY t.mst_complaint_type_id;
END $$

DROP PROCEDURE IF EXISTS usp_cc_complaint_remarks $$
CREATE PROCEDURE usp_cc_complaint_remarks()
BEGIN
  SELECT r.cc_mst_complaint_remark_id AS Id, r.name FROM cc_mst_complaint_remark r WHERE r.is_active = 1 ORDER BY r.cc_mst_complaint_remark_id;
END $$

-- The supplier's codes of an oil invoice line: 1 the dealer (by code or OEM code) with its main branch and
-- principal's user, 2 the tax (by rate, "18 @ GST"), 3 the material (by oil code or material code),
-- 4 the document the lines are booked under.
DROP PROCEDURE IF EXISTS usp_get_dealerId_by_dealerCode $$
CREATE PROCEDURE usp_get_dealerId_by_dealerCode(IN dealerCode VARCHAR(40), IN tax_id VARCHAR(40), IN material_id VARCHAR(40))
BEGIN
  SELECT d.adm_dealer_id, d.adm_company_id,
         (SELECT MIN(b.mst_vendor_id) FROM mst_vendor b WHERE b.adm_dealer_id = d.adm_dealer_id) AS branch_id,
         (SELECT MIN(u.adm_user_id) FROM adm_user u JOIN adm_role r ON r.adm_role_id = u.adm_role_id
           WHERE u.adm_dealer_id = d.adm_dealer_id AND r.code = 'DLR' AND u.is_active = 1) AS adm_user_id
    FROM adm_dealer d WHERE (d.code = dealerCode OR d.oem_dealer_code = dealerCode) AND d.is_active = 1;
  SELECT t.tax_id AS mst_tax_Id FROM mst_tax t
   WHERE t.is_active = 1 AND TRIM(SUBSTRING_INDEX(tax_id, '@', 1)) REGEXP '^[0-9]+(\\.[0-9]+)?$'
     AND t.pa_value = CAST(TRIM(SUBSTRING_INDEX(tax_id, '@', 1)) AS DECIMAL(9,2));
  SELECT m.mst_material_id AS mst_material_Id FROM mst_material m
   WHERE m.is_active = 1 AND (m.oil_code = material_id OR m.material_code = material_id);
  SELECT r.ref_list_id AS doc_Id, r.ref_list_code AS doc_code FROM adm_reference_list r
   WHERE r.ref_code = 'XML_OIL_DOC' AND r.is_active = 1;
END $$

-- Books the oil invoice lines (tbl_trn_spares_invoice_line); a line sent again is updated, not doubled.
-- retval: the number of lines sent.
DROP PROCEDURE IF EXISTS trn_sale_invoice_SaveXmlOil $$
CREATE PROCEDURE trn_sale_invoice_SaveXmlOil(IN tbl_trn_spares_invoice_line LONGTEXT)
BEGIN
  INSERT INTO trn_xml_oil_invoice_line (adm_company_id, adm_dealer_id, branch_id, adm_user_id, order_invoice_reference,
    order_invoice_date, total_lines, grand_total, invoice_amount, tax_amount, misc_amount, total_qty, supply_line_id,
    mst_material_id, mst_materialtype_id, qty_invoiced, purchase_price, tax_id, qty_accepted, discount_percent,
    line_net_amount, tax_percent, capacity, dealer_code, doc_id, doc_code, line_amount, line_tax_amount, material_name,
    is_return, gulf_dealer_code, customer_name)
  SELECT j.adm_company_id, j.adm_dealer_id, j.branch_id, j.adm_user_id, j.order_invoice_reference, DATE(fn_sal_date(j.order_invoice_date)),
         j.total_lines, j.grand_total, j.invoice_amount, j.tax_amount, j.misc_amount, j.total_qty, j.supply_line_id,
         CAST(j.material_id AS SIGNED), j.mst_materialtype_id, j.qty_invoiced, j.purchase_price, NULLIF(j.tax_id, ''), j.qty_accepted,
         j.discount_percent, j.line_net_amount, j.tax_percent, j.capacity, j.dealer_code, j.doc_Id, j.doc_code, j.line_amount,
         j.line_tax_amount, j.material_name, IF(j.is_return IN ('true', '1'), 1, 0), j.GulfDealerCode, j.CustomerName
    FROM JSON_TABLE(IFNULL(tbl_trn_spares_invoice_line, '[]'), '$[*]' COLUMNS (
      total_lines INT PATH '$.total_lines', grand_total DECIMAL(18,2) PATH '$.grand_total',
      order_invoice_reference BIGINT PATH '$.order_invoice_reference', order_invoice_date VARCHAR(30) PATH '$.order_invoice_date',
      invoice_amount DECIMAL(18,2) PATH '$.invoice_amount', tax_amount DECIMAL(18,2) PATH '$.tax_amount',
      misc_amount DECIMAL(18,2) PATH '$.misc_amount', total_qty INT PATH '$.total_qty', supply_line_id INT PATH '$.supply_line_id',
      material_id VARCHAR(40) PATH '$.material_id', mst_materialtype_id INT PATH '$.mst_materialtype_id',
      qty_invoiced INT PATH '$.qty_invoiced', purchase_price DECIMAL(18,2) PATH '$.purchase_price', tax_id VARCHAR(20) PATH '$.tax_id',
      qty_accepted INT PATH '$.qty_accepted', discount_percent DECIMAL(9,2) PATH '$.discount_percent',
      line_net_amount DECIMAL(18,2) PATH '$.line_net_amount', tax_percent INT PATH '$.tax_percent', capacity DECIMAL(18,3) PATH '$.capacity',
      dealer_code VARCHAR(20) PATH '$.dealer_code', adm_dealer_id INT PATH '$.adm_dealer_id', adm_company_id INT PATH '$.adm_company_id',
      branch_id INT PATH '$.branch_id', adm_user_id INT PATH '$.adm_user_id', doc_Id INT PATH '$.doc_Id', doc_code VARCHAR(20) PATH '$.doc_code',
      line_amount DECIMAL(18,2) PATH '$.line_amount', line_tax_amount DECIMAL(18,2) PATH '$.line_tax_amount',
      material_name VARCHAR(200) PATH '$.material_name', is_return VARCHAR(5) PATH '$.is_return',
      GulfDealerCode VARCHAR(20) PATH '$.GulfDealerCode', CustomerName VARCHAR(200) PATH '$.CustomerName')) j
   WHERE j.adm_dealer_id > 0 AND IFNULL(j.material_id, '') <> ''
  ON DUPLICATE KEY UPDATE order_invoice_date = VALUES(order_invoice_date), qty_invoiced = VALUES(qty_invoiced),
    qty_accepted = VALUES(qty_accepted), purchase_price = VALUES(purchase_price), line_amount = VALUES(line_amount),
    line_tax_amount = VALUES(line_tax_amount), line_net_amount = VALUES(line_net_amount), grand_total = VALUES(grand_total);
  SELECT JSON_LENGTH(IFNULL(tbl_trn_spares_invoice_line, '[]')) AS retval;
END $$

-- ---------------------------------------------------------------------------------------------
-- OEM complaints
-- ---------------------------------------------------------------------------------------------

-- Saves (mst_OEM_Complaint_id 0: raises, numbered OEM) an OEM part complaint on a tractor of the dealer:
-- result 1 and id; -1 invalid user; -2 complaint, chassis, part of the supplier, complaint or observation
-- not valid.
DROP PROCEDURE IF EXISTS ups_OEM_Complaint_ins_upd $$
CREATE PROCEDURE ups_OEM_Complaint_ins_upd(IN ChassisNumber VARCHAR(50), IN HourMeterReading DECIMAL(18,2), IN OEMPartId INT,
  IN OEMSupplierId INT, IN OEMServiceCenterDetails VARCHAR(500), IN DealerObservationId INT, IN UploadDefectPhoto VARCHAR(2000),
  IN status INT, IN message VARCHAR(500), IN mst_OEM_Complaint_id INT, IN OEMPartSerialNumber VARCHAR(100),
  IN CustomerComplaintId INT, IN DealerId INT, IN CompanyId INT, IN UserId INT, IN BranchId INT, IN CustomerName VARCHAR(200),
  IN Mobile VARCHAR(20), IN DateOfSale VARCHAR(60), IN AnyOtherReason VARCHAR(500), IN TyreSpecs VARCHAR(100))
BEGIN
  DECLARE v_chassis, v_cust INT;
  DECLARE v_no VARCHAR(40);
  SELECT MAX(c.chassis_id), MAX(c.mst_customer_id) INTO v_chassis, v_cust FROM trn_chassis c
   WHERE c.chasis_no = TRIM(ChassisNumber) AND c.adm_dealer_id = DealerId;
  IF fn_psl_valid_user(UserId, DealerId, CompanyId) = 0 THEN
    SELECT -1 AS result, 0 AS id;
  ELSEIF IFNULL(mst_OEM_Complaint_id, 0) > 0 AND NOT EXISTS (SELECT 1 FROM srv_oem_complaint o
           WHERE o.srv_oem_complaint_id = mst_OEM_Complaint_id AND o.adm_dealer_id = DealerId) THEN
    SELECT -2 AS result, 0 AS id;
  ELSEIF v_chassis IS NULL
      OR NOT EXISTS (SELECT 1 FROM mst_oem_supplier_part p WHERE p.supplier_id = OEMSupplierId AND p.complaint_part_id = OEMPartId AND p.is_active = 1)
      OR NOT EXISTS (SELECT 1 FROM mst_oem_customer_complaint cc WHERE cc.customer_complaint_id = CustomerComplaintId AND cc.is_active = 1)
      OR (IFNULL(DealerObservationId, 0) > 0 AND NOT EXISTS (SELECT 1 FROM mst_oem_dealer_observation ob
            WHERE ob.dealer_observation_id = DealerObservationId AND ob.customer_complaint_id = CustomerComplaintId)) THEN
    SELECT -2 AS result, 0 AS id;
  ELSEIF IFNULL(mst_OEM_Complaint_id, 0) > 0 THEN
    UPDATE srv_oem_complaint o
       SET o.chassis_id = v_chassis, o.chasis_no = TRIM(ChassisNumber), o.hour_meter_reading = HourMeterReading,
           o.oem_part_id = OEMPartId, o.oem_supplier_id = OEMSupplierId, o.oem_part_serial_number = OEMPartSerialNumber,
           o.oem_service_center_details = OEMServiceCenterDetails, o.customer_complaint_id = CustomerComplaintId,
           o.dealer_observation_id = NULLIF(DealerObservationId, 0), o.any_other_reason = AnyOtherReason, o.tyre_specs = TyreSpecs,
           o.customer_name = IFNULL(NULLIF(CustomerName, ''), o.customer_name), o.mobile = IFNULL(NULLIF(Mobile, ''), o.mobile),
           o.date_of_sale = IFNULL(fn_sal_date(DateOfSale), o.date_of_sale), o.photos = IFNULL(NULLIF(UploadDefectPhoto, ''), o.photos),
           o.u_by = UserId, o.u_time = NOW()
     WHERE o.srv_oem_complaint_id = mst_OEM_Complaint_id;
    SELECT 1 AS result, mst_OEM_Complaint_id AS id;
  ELSE
    CALL psl_next_no(DealerId, 'OEM', NOW(), v_no);
    INSERT INTO srv_oem_complaint (adm_company_id, adm_dealer_id, branch_id, complaint_no, complaint_date, chassis_id, chasis_no,
      hour_meter_reading, oem_part_id, oem_supplier_id, oem_part_serial_number, oem_service_center_details, customer_complaint_id,
      dealer_observation_id, any_other_reason, tyre_specs, customer_name, mobile, date_of_sale, photos, c_by)
    SELECT CompanyId, DealerId, NULLIF(BranchId, 0), v_no, NOW(), v_chassis, TRIM(ChassisNumber), HourMeterReading, OEMPartId,
           OEMSupplierId, OEMPartSerialNumber, OEMServiceCenterDetails, CustomerComplaintId, NULLIF(DealerObservationId, 0),
           AnyOtherReason, TyreSpecs, IFNULL(NULLIF(CustomerName, ''), cu.customer_name), IFNULL(NULLIF(Mobile, ''), cu.mob_number),
           IFNULL(fn_sal_date(DateOfSale), c.sale_date), NULLIF(UploadDefectPhoto, ''), UserId
      FROM trn_chassis c LEFT JOIN mst_customer cu ON cu.mst_customer_id = c.mst_customer_id
     WHERE c.chassis_id = v_chassis;
    SELECT 1 AS result, LAST_INSERT_ID() AS id;
  END IF;
END $$

-- OEM complaints of a dealer: by id, chassis, complaint date range and branch when given.
-- Result 1 the complaints; result 2 result 200 (-1 invalid user).
DROP PROCEDURE IF EXISTS usp_api_service_get_oem_complaint $$
CREATE PROCEDURE usp_api_service_get_oem_complaint(IN DealerId INT, IN CompanyId INT, IN UserId INT, IN BranchId INT,
  IN FromDate VARCHAR(60), IN EndDate VARCHAR(60), IN ComplaintId INT, IN ChassisNumber VARCHAR(50), IN Status VARCHAR(20))
BEGIN
  DECLARE v_ok INT DEFAULT fn_psl_valid_user(UserId, DealerId, CompanyId);
  SELECT o.srv_oem_complaint_id AS ComplaintNumber, DATE_FORMAT(o.complaint_date, '%d-%m-%Y') AS ComplaintDate,
         o.customer_name AS CustomerName, o.mobile AS CustomerMobileNumber, o.chasis_no AS ChassisNumber,
         DATE_FORMAT(o.date_of_sale, '%d-%m-%Y') AS DateOfTheSale, p.complaint_part_name AS OEMPart, s.supplier_name AS OEMMakes,
         o.oem_part_serial_number AS OEMSerialNumber, o.oem_service_center_details AS OEMServiceCenterDetails,
         o.complaint_no AS ComplaintNo, ob.dealer_observation_name AS DealerObservation, o.any_other_reason AS AnyOtherReason,
         mo.name AS TractorModel, st.name AS StateName, te.name AS TehsilName, vi.name AS VillageName, di.name AS DistrictName,
         o.oem_part_id AS OEMPartId, o.oem_supplier_id AS OEMMakeId, o.dealer_observation_id AS DealerObservationId,
         cc.customer_complaint_name AS CustomerComplaint, o.customer_complaint_id AS CustomerComplaintId,
         o.hour_meter_reading AS HourMeterReading, IFNULL(o.photos, '') AS Photos, d.email AS DealerEmail,
         IFNULL(ts.specification, o.tyre_specs) AS Specification, ts.mst_oem_tyre_tube_spec_id AS TyreSpecsId
    FROM srv_oem_complaint o
    JOIN adm_dealer d ON d.adm_dealer_id = o.adm_dealer_id
    LEFT JOIN mst_oem_complaint_part p ON p.complaint_part_id = o.oem_part_id
    LEFT JOIN mst_oem_supplier s ON s.supplier_id = o.oem_supplier_id
    LEFT JOIN mst_oem_dealer_observation ob ON ob.dealer_observation_id = o.dealer_observation_id
    LEFT JOIN mst_oem_customer_complaint cc ON cc.customer_complaint_id = o.customer_complaint_id
    LEFT JOIN mst_oem_tyre_tube_spec ts ON CAST(ts.mst_oem_tyre_tube_spec_id AS CHAR) = o.tyre_specs
    LEFT JOIN trn_chassis c ON c.chassis_id = o.chassis_id
    LEFT JOIN mst_model mo ON mo.mst_model_id = c.mst_model_id
    LEFT JOIN mst_customer cu ON cu.mst_customer_id = c.mst_customer_id
    LEFT JOIN mst_state st ON st.mst_state_id = cu.mst_state_id
    LEFT JOIN mst_district di ON di.mst_district_id = cu.mst_district_id
    LEFT JOIN mst_tehsil te ON te.mst_tehsil_id = cu.mst_tehsil_id
    LEFT JOIN mst_village vi ON vi.mst_village_id = cu.mst_village_id
   WHERE v_ok = 1 AND o.adm_dealer_id = DealerId
     AND (IFNULL(BranchId, 0) = 0 OR o.branch_id IS NULL OR o.branch_id = BranchId)
     AND (IFNULL(ComplaintId, 0) = 0 OR o.srv_oem_complaint_id = ComplaintId)
     AND (IFNULL(ChassisNumber, '') = '' OR o.chasis_no = ChassisNumber)
     AND (IFNULL(Status, '') = '' OR o.status = Status)
     AND (fn_sal_date(FromDate) IS NULL OR DATE(o.complaint_date) >= DATE(fn_sal_date(FromDate)))
     AND (fn_sal_date(EndDate) IS NULL OR DATE(o.complaint_date) <= DATE(fn_sal_date(EndDate)))
   ORDER BY o.complaint_date DESC, o.srv_oem_complaint_id DESC;
  SELECT IF(v_ok = 1, 200, -1) AS result;
END $$

-- One OEM complaint with what its PDF shows. Result 2: 200, or -2 when there is no such complaint.
DROP PROCEDURE IF EXISTS usp_api_service_get_oem_PDF_Report $$
CREATE PROCEDURE usp_api_service_get_oem_PDF_Report(IN ComplaintNo INT, IN Status INT, IN Message VARCHAR(500))
BEGIN
  SELECT o.customer_name AS CustomerName, CONCAT_WS(', ', cu.address1, vi.name, di.name, st.name) AS CustAddress,
         o.mobile AS CustomerContact, o.chasis_no AS ChassisNumber, DATE_FORMAT(o.date_of_sale, '%d-%m-%Y') AS DateOfSale,
         p.complaint_part_name AS OEMPart, s.supplier_name AS OEMMakes, o.oem_part_serial_number AS SerialNumber,
         o.oem_service_center_details AS ServiceCentreDetails, o.complaint_no AS ComplaintNo,
         ob.dealer_observation_name AS DealerObservation, o.any_other_reason AS AnyOtherReason, mo.name AS TractorModel,
         cc.customer_complaint_name AS CustomerComplaint, o.hour_meter_reading AS HourMeterReading, IFNULL(o.photos, '') AS Photos,
         d.email AS DealerEmail, d.name AS DealerName, CONCAT_WS(', ', d.address1, d.city_name, d.pincode) AS DealerAddress,
         u.mob_number AS SAMobile, d.code AS DealerCode, c.engine_no AS EnginNo, d.city_name AS Location, dst.name AS State,
         o.adm_dealer_id AS DealerId, IFNULL(ts.specification, o.tyre_specs) AS Tyre_specs
    FROM srv_oem_complaint o
    JOIN adm_dealer d ON d.adm_dealer_id = o.adm_dealer_id
    LEFT JOIN mst_state dst ON dst.mst_state_id = d.mst_state_id
    LEFT JOIN adm_user u ON u.adm_user_id = o.c_by
    LEFT JOIN mst_oem_complaint_part p ON p.complaint_part_id = o.oem_part_id
    LEFT JOIN mst_oem_supplier s ON s.supplier_id = o.oem_supplier_id
    LEFT JOIN mst_oem_dealer_observation ob ON ob.dealer_observation_id = o.dealer_observation_id
    LEFT JOIN mst_oem_customer_complaint cc ON cc.customer_complaint_id = o.customer_complaint_id
    LEFT JOIN mst_oem_tyre_tube_spec ts ON CAST(ts.mst_oem_tyre_tube_spec_id AS CHAR) = o.tyre_specs
    LEFT JOIN trn_chassis c ON c.chassis_id = o.chassis_id
    LEFT JOIN mst_model mo ON mo.mst_model_id = c.mst_model_id
    LEFT JOIN mst_customer cu ON cu.mst_customer_id = c.mst_customer_id
    LEFT JOIN mst_state st ON st.mst_state_id = cu.mst_state_id
    LEFT JOIN mst_district di ON di.mst_district_id = cu.mst_district_id
    LEFT JOIN mst_village vi ON vi.mst_village_id = cu.mst_village_id
   WHERE o.srv_oem_complaint_id = ComplaintNo;
  SELECT IF(EXISTS (SELECT 1 FROM srv_oem_complaint o WHERE o.srv_oem_complaint_id = ComplaintNo), 200, -2) AS result;
END $$

DELIMITER ;
