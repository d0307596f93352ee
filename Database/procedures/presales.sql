-- Pre-sales procedures: prospects/leads, attachments, end results, closable leads,
-- follow-up discussions, employee targets and statistics, employee photo, customer consent and
-- its SMS, Vymo lead push. Helpers are prefixed fn_psl_ / psl_.
-- Column references are qualified: an unqualified name that matches a parameter means the parameter.
-- Dates go out as dd-mm-yyyy text; dates coming in (JSON rows, DateTime or string parameters)
-- are read as text by fn_psl_date (ISO, yyyy-mm-dd hh:mm:ss, dd-mm-yyyy, MM/dd/yyyy).

-- fn_psl_date is made without strict mode (a routine keeps the mode it was made in), so a date
-- that does not exist (31-02-2026) reads as NULL instead of failing the caller.
SET @psl_sql_mode = @@SESSION.sql_mode;
SET SESSION sql_mode = 'NO_ENGINE_SUBSTITUTION';

DELIMITER $$

DROP FUNCTION IF EXISTS fn_psl_date $$
CREATE FUNCTION fn_psl_date(v VARCHAR(60)) RETURNS DATETIME DETERMINISTIC
BEGIN
  DECLARE s VARCHAR(60);
  DECLARE d DATETIME DEFAULT NULL;
  SET s = TRIM(IFNULL(v, ''));
  IF s REGEXP '^[0-9]{4}-[0-9]{2}-[0-9]{2}' THEN
    SET s = REPLACE(s, 'T', ' ');
    IF s REGEXP '^[0-9]{4}-[0-9]{2}-[0-9]{2} [0-9]{2}:[0-9]{2}:[0-9]{2}' THEN
      SET d = STR_TO_DATE(LEFT(s, 19), '%Y-%m-%d %H:%i:%s');
    ELSE
      SET d = STR_TO_DATE(LEFT(s, 10), '%Y-%m-%d');
    END IF;
  ELSEIF s REGEXP '^[0-9]{1,2}-[0-9]{1,2}-[0-9]{4}' THEN
    IF s REGEXP '^[0-9]{1,2}-[0-9]{1,2}-[0-9]{4} [0-9]{1,2}:[0-9]{2}:[0-9]{2}' THEN
      SET d = STR_TO_DATE(s, '%d-%m-%Y %H:%i:%s');
    ELSE
      SET d = STR_TO_DATE(SUBSTRING_INDEX(s, ' ', 1), '%d-%m-%Y');
    END IF;
  ELSEIF s REGEXP '^[0-9]{1,2}/[0-9]{1,2}/[0-9]{4}' THEN
    -- .NET invariant form MM/dd/yyyy, unless the first part can only be a day
    IF CAST(SUBSTRING_INDEX(s, '/', 1) AS UNSIGNED) > 12 THEN
      SET d = STR_TO_DATE(SUBSTRING_INDEX(s, ' ', 1), '%d/%m/%Y');
    ELSE
      SET d = STR_TO_DATE(SUBSTRING_INDEX(s, ' ', 1), '%m/%d/%Y');
    END IF;
    IF d IS NOT NULL AND s REGEXP ' [0-9]{1,2}:[0-9]{2}:[0-9]{2}' THEN
      SET d = d + INTERVAL TIME_TO_SEC(STR_TO_DATE(SUBSTRING_INDEX(SUBSTRING_INDEX(s, ' ', 2), ' ', -1), '%H:%i:%s')) SECOND;
      IF s REGEXP 'PM$' AND HOUR(d) < 12 THEN SET d = d + INTERVAL 12 HOUR; END IF;
      IF s REGEXP 'AM$' AND HOUR(d) = 12 THEN SET d = d - INTERVAL 12 HOUR; END IF;
    END IF;
  END IF;
  -- DateTime.MinValue and other placeholder dates mean "not given"
  IF d IS NOT NULL AND YEAR(d) < 1901 THEN SET d = NULL; END IF;
  RETURN d;
END $$

DELIMITER ;
SET SESSION sql_mode = @psl_sql_mode;
DELIMITER $$

-- Lead temperature from the expected delivery date: within 7 days hot plus, 15 hot, 30 warm, else cold.
DROP FUNCTION IF EXISTS fn_psl_status $$
CREATE FUNCTION fn_psl_status(p_exp DATETIME, p_ref DATETIME) RETURNS VARCHAR(10) DETERMINISTIC
BEGIN
  DECLARE n INT;
  IF p_exp IS NULL THEN RETURN 'W'; END IF;
  SET n = DATEDIFF(p_exp, IFNULL(p_ref, NOW()));
  RETURN CASE WHEN n <= 7 THEN 'H+' WHEN n <= 15 THEN 'H' WHEN n <= 30 THEN 'W' ELSE 'C' END;
END $$

-- Indian financial year (April-March) as 'yy-yy'; shared by every area's document numbers
DROP FUNCTION IF EXISTS fn_psl_fin_year $$
CREATE FUNCTION fn_psl_fin_year(p_date DATETIME) RETURNS VARCHAR(10) DETERMINISTIC
BEGIN
  DECLARE y INT;
  SET y = YEAR(p_date) - IF(MONTH(p_date) < 4, 1, 0);
  RETURN CONCAT(LPAD(y MOD 100, 2, '0'), '-', LPAD((y + 1) MOD 100, 2, '0'));
END $$

-- 1 when the user is active and belongs to the company and dealer (or is company staff); the user
-- check of the invoices, jobcards, receipts, spares and sync areas too
DROP FUNCTION IF EXISTS fn_psl_valid_user $$
CREATE FUNCTION fn_psl_valid_user(p_user INT, p_dealer INT, p_company INT) RETURNS INT READS SQL DATA
BEGIN
  RETURN IF(EXISTS (SELECT 1 FROM adm_user u
                     WHERE u.adm_user_id = p_user AND u.is_active = 1 AND u.adm_company_id = p_company
                       AND (u.adm_dealer_id = p_dealer OR u.adm_dealer_id IS NULL)), 1, 0);
END $$

-- The manager of an employee: the one he reports to, else the dealer principal of his dealer
DROP FUNCTION IF EXISTS fn_psl_manager $$
CREATE FUNCTION fn_psl_manager(p_emp INT) RETURNS INT READS SQL DATA
BEGIN
  DECLARE v INT;
  SET v = (SELECT e.reporting_employee_id FROM mst_employee e WHERE e.mst_employee_id = p_emp);
  IF v IS NULL THEN
    SET v = (SELECT u.mst_employee_id
               FROM mst_employee e
               JOIN adm_user u ON u.adm_dealer_id = e.adm_dealer_id AND u.is_active = 1
               JOIN adm_role r ON r.adm_role_id = u.adm_role_id AND r.code = 'DLR'
              WHERE e.mst_employee_id = p_emp AND u.mst_employee_id <> p_emp
              ORDER BY u.adm_user_id LIMIT 1);
  END IF;
  RETURN v;
END $$

-- Next number of a document type for a dealer in the financial year of p_date: DEALERCODE/TYPE/yy-yy/00001
-- (pre-sales and install ENQ, FUD, OEM; invoices INV, PINV, STN, STI)
DROP PROCEDURE IF EXISTS psl_next_no $$
CREATE PROCEDURE psl_next_no(IN p_dealer INT, IN p_type VARCHAR(10), IN p_date DATETIME, OUT p_no VARCHAR(40))
BEGIN
  DECLARE v_fy VARCHAR(10);
  DECLARE v_n INT;
  SET v_fy = fn_psl_fin_year(IFNULL(p_date, NOW()));
  INSERT INTO pre_doc_sequence (adm_dealer_id, doc_type, fin_year, last_no) VALUES (p_dealer, p_type, v_fy, 1)
    ON DUPLICATE KEY UPDATE last_no = last_no + 1;
  SELECT s.last_no INTO v_n FROM pre_doc_sequence s
   WHERE s.adm_dealer_id = p_dealer AND s.doc_type = p_type AND s.fin_year = v_fy;
  SELECT CONCAT(d.code, '/', p_type, '/', v_fy, '/', LPAD(v_n, 5, '0')) INTO p_no
    FROM adm_dealer d WHERE d.adm_dealer_id = p_dealer;
END $$

DELIMITER ;

-- One lead with everything the lists and push messages show
CREATE OR REPLACE VIEW v_pre_enquiry_detail AS
SELECT e.pre_enquiry_id, e.adm_dealer_id, e.adm_company_id, e.branch_id, e.mst_employee_id, e.sync_id AS lead_sync_id,
       e.enquiry_no, TRIM(CONCAT_WS(' ', e.firstname, e.lastname)) AS customer_name,
       IFNULL(e.fathername, c.father_name) AS fathername, e.mob_number, e.current_status,
       e.mst_village_id AS village_id, e.mst_tehsil_id AS tehsil_id, e.mst_district_id AS district_id,
       e.block_id, e.post_id, vil.name AS village, IFNULL(NULLIF(e.city, ''), dis.name) AS city,
       teh.name AS tehsil, '' AS block, pin.post AS post, e.address1, e.pincode,
       DATE_FORMAT(e.enquiry_date, '%d-%m-%Y') AS enquiry_date,
       DATE_FORMAT(e.exp_delivery_date, '%d-%m-%Y') AS exp_delivery_date,
       m.name AS model_name, m.image_name AS model_image, e.is_assigned,
       IF(e.is_assigned = 'Y', TRIM(CONCAT_WS(' ', au.first_name, au.last_name)), '') AS assigned_by,
       e.mst_employee_id AS salesman_id, TRIM(CONCAT_WS(' ', s.name, s.last_name)) AS salesman_name,
       e.mst_model_id, e.mst_material_id, e.mst_language_id, e.whatsapp_number, e.current_stage, e.aadhar_number,
       DATE_FORMAT(e.next_visit_date, '%d-%m-%Y') AS next_visit_date, e.followup_flag,
       (SELECT f.file_name FROM pre_enquiry_file f WHERE f.pre_enquiry_id = e.pre_enquiry_id
         ORDER BY f.pre_enquiry_file_id DESC LIMIT 1) AS file_name,
       e.call_center_status, DATE_FORMAT(e.agent_contact_date, '%d-%m-%Y') AS agent_contact_date,
       e.is_further_information, e.remarks, e.reject_reason,
       e.cc_lead_source_id, ls.name AS lead_type_name, mgr.phone AS smgr_phone, e.mst_customer_id AS customer_id,
       e.finance_mode_id, fm.ref_list_name AS finance_mode_name, s.device_key AS emp_device_key,
       e.enquiry_date AS enquiry_dt, e.exp_delivery_date AS exp_delivery_dt, e.close_date AS close_dt
  FROM pre_enquiry e
  LEFT JOIN mst_customer c ON c.mst_customer_id = e.mst_customer_id
  LEFT JOIN mst_village vil ON vil.mst_village_id = e.mst_village_id
  LEFT JOIN mst_tehsil teh ON teh.mst_tehsil_id = e.mst_tehsil_id
  LEFT JOIN mst_district dis ON dis.mst_district_id = e.mst_district_id
  LEFT JOIN mst_pincode pin ON pin.mst_pincode_id = e.post_id
  LEFT JOIN mst_model m ON m.mst_model_id = e.mst_model_id
  LEFT JOIN adm_user au ON au.adm_user_id = e.assigned_by
  LEFT JOIN mst_employee s ON s.mst_employee_id = e.mst_employee_id
  LEFT JOIN mst_employee mgr ON mgr.mst_employee_id = fn_psl_manager(e.mst_employee_id)
  LEFT JOIN mst_cc_lead_source ls ON ls.cc_lead_source_id = e.cc_lead_source_id
  LEFT JOIN adm_reference_list fm ON fm.ref_list_id = e.finance_mode_id;

DELIMITER $$

-- Saves a batch of prospects (NewProspect, NewProspectFM, NewProspectConsentImage).
-- p_kind: NP, FM or CONSENT. A row with pre_enquiry_id updates that open lead; a row whose
-- sync_id this user already saved returns the saved lead; any other row makes a new lead
-- (numbered D.../ENQ/yy-yy/nnnnn, customer found or made by mobile, salesman = employeeid or the
-- user's employee, temperature from the expected delivery date, a notification to the salesman).
-- Table 0: one row per input row (result, PropId, ... status, message). Table 1: the saved leads
-- with their push message. An invalid user gets one row, result -1.
DROP PROCEDURE IF EXISTS psl_save_prospects $$
CREATE PROCEDURE psl_save_prospects(IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT,
  IN p_rows LONGTEXT, IN p_fleet LONGTEXT, IN p_is_web VARCHAR(10), IN p_kind VARCHAR(10))
BEGIN
  DECLARE v_n INT DEFAULT 0;
  DECLARE i INT DEFAULT 1;
  DECLARE v_user_emp INT;
  DECLARE v_branch INT;
  DECLARE v_pid INT; DECLARE v_mob VARCHAR(20); DECLARE v_first VARCHAR(100); DECLARE v_model INT;
  DECLARE v_sync BIGINT; DECLARE v_emp_in INT; DECLARE v_lead_type VARCHAR(100); DECLARE v_enqdate DATETIME;
  DECLARE v_id INT; DECLARE v_cust INT; DECLARE v_emp INT; DECLARE v_ls INT; DECLARE v_no VARCHAR(40);
  DECLARE v_stage VARCHAR(20); DECLARE v_status INT; DECLARE v_msg VARCHAR(200);
  DECLARE v_new INT; DECLARE v_mod INT; DECLARE v_notify INT;
  DECLARE v_sms VARCHAR(1000); DECLARE v_sms_tid VARCHAR(50);

  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSE
    SET v_user_emp = (SELECT u.mst_employee_id FROM adm_user u WHERE u.adm_user_id = p_user);
    SET v_branch = IF(IFNULL(p_branch, 0) > 0, p_branch, (SELECT u.branch_id FROM adm_user u WHERE u.adm_user_id = p_user));

    DROP TEMPORARY TABLE IF EXISTS tmp_psl_in;
    CREATE TEMPORARY TABLE tmp_psl_in (
      rn INT AUTO_INCREMENT PRIMARY KEY,
      pre_enquiry_id INT, first_name VARCHAR(100), last_name VARCHAR(100), mobile_number VARCHAR(20),
      whatsapp_number VARCHAR(20), language_id INT, model_id INT, material_id INT, exp_delivery_date DATETIME,
      village_id INT, city VARCHAR(100), address VARCHAR(300), state INT, district INT, tehsil INT,
      post INT, block INT, pincode VARCHAR(10), followupdate DATETIME, employeeid INT, financemodeid INT,
      enquirydate DATETIME, aadhar_no VARCHAR(20), lat VARCHAR(30), lng VARCHAR(30), sync_id BIGINT,
      lead_type VARCHAR(100), consent_image VARCHAR(300),
      exchange_vehicle_model_id INT, exchange_vehicle_modelvariant_id INT, exchange_amount VARCHAR(30),
      exchange_model_year VARCHAR(10), sale_type_id INT, vehicle_color_id INT, quantity INT,
      mst_customer_type_id INT, company_name VARCHAR(200), contact_name VARCHAR(200), title_id INT,
      pan_card_number VARCHAR(20), email VARCHAR(200), telephone VARCHAR(20), customer_photo VARCHAR(300),
      action_id INT, purpose_id INT, follow_up_remark VARCHAR(500), gstin VARCHAR(20),
      enq_id INT, status INT NOT NULL DEFAULT 0, message VARCHAR(200), is_new INT NOT NULL DEFAULT 0,
      is_modified INT NOT NULL DEFAULT 0, notify_id INT, sms VARCHAR(1000), sms_template_id VARCHAR(50)
    );

    INSERT INTO tmp_psl_in (pre_enquiry_id, first_name, last_name, mobile_number, whatsapp_number, language_id,
      model_id, material_id, exp_delivery_date, village_id, city, address, state, district, tehsil, post, block,
      pincode, followupdate, employeeid, financemodeid, enquirydate, aadhar_no, lat, lng, sync_id, lead_type,
      consent_image, exchange_vehicle_model_id, exchange_vehicle_modelvariant_id, exchange_amount,
      exchange_model_year, sale_type_id, vehicle_color_id, quantity, mst_customer_type_id, company_name,
      contact_name, title_id, pan_card_number, email, telephone, customer_photo, action_id, purpose_id,
      follow_up_remark, gstin)
    SELECT jt.pre_enquiry_id, TRIM(jt.first_name), TRIM(jt.last_name), TRIM(jt.mobile_number), jt.whatsapp_number,
           jt.language_id, jt.model_id, jt.material_id, fn_psl_date(jt.exp_delivery_date), jt.village_id, jt.city,
           jt.address, jt.state, jt.district, jt.tehsil, jt.post, jt.block, jt.pincode, fn_psl_date(jt.followupdate),
           jt.employeeid, jt.financemodeid, fn_psl_date(jt.enquirydate), jt.aadhar_no, jt.lat, jt.lng, jt.sync_id,
           jt.lead_type, jt.consent_image, jt.exchange_vehicle_model_id, jt.exchange_vehicle_modelvariant_id,
           jt.exchange_amount, jt.exchange_model_year, jt.sale_type_id, jt.vehicle_color_id, jt.quantity,
           jt.mst_customer_type_id, jt.company_name, jt.contact_name, jt.title_id, jt.pan_card_number, jt.email,
           jt.telephone, jt.customer_photo, jt.action_id, jt.purpose_id, jt.follow_up_remark, jt.gstin
      FROM JSON_TABLE(IFNULL(p_rows, '[]'), '$[*]' COLUMNS (
             pre_enquiry_id INT PATH '$.pre_enquiry_id', first_name VARCHAR(100) PATH '$.first_name',
             last_name VARCHAR(100) PATH '$.last_name', mobile_number VARCHAR(20) PATH '$.mobile_number',
             whatsapp_number VARCHAR(20) PATH '$.whatsapp_number', language_id INT PATH '$.language_id',
             model_id INT PATH '$.model_id', material_id INT PATH '$.material_id',
             exp_delivery_date VARCHAR(60) PATH '$.exp_delivery_date', village_id INT PATH '$.village_id',
             city VARCHAR(100) PATH '$.city', address VARCHAR(300) PATH '$.address', state INT PATH '$.state',
             district INT PATH '$.district', tehsil INT PATH '$.tehsil', post INT PATH '$.post',
             block INT PATH '$.block', pincode VARCHAR(10) PATH '$.pincode',
             followupdate VARCHAR(60) PATH '$.followupdate', employeeid INT PATH '$.employeeid',
             financemodeid INT PATH '$.financemodeid', enquirydate VARCHAR(60) PATH '$.enquirydate',
             aadhar_no VARCHAR(20) PATH '$.aadhar_no', lat VARCHAR(30) PATH '$.lat', lng VARCHAR(30) PATH '$.lng',
             sync_id BIGINT PATH '$.sync_id', lead_type VARCHAR(100) PATH '$.lead_type',
             consent_image VARCHAR(300) PATH '$.consent_image',
             exchange_vehicle_model_id INT PATH '$.exchange_vehicle_Model_id',
             exchange_vehicle_modelvariant_id INT PATH '$.exchange_vehicle_modelVariant_id',
             exchange_amount VARCHAR(30) PATH '$.exchange_amount', exchange_model_year VARCHAR(10) PATH '$.exchange_model_year',
             sale_type_id INT PATH '$.sale_type_id', vehicle_color_id INT PATH '$.vehicle_color_id',
             quantity INT PATH '$.quantity', mst_customer_type_id INT PATH '$.mst_customer_type_id',
             company_name VARCHAR(200) PATH '$.company_name', contact_name VARCHAR(200) PATH '$.contact_name',
             title_id INT PATH '$.title_id', pan_card_number VARCHAR(20) PATH '$.pan_card_number',
             email VARCHAR(200) PATH '$.email', telephone VARCHAR(20) PATH '$.telephone',
             customer_photo VARCHAR(300) PATH '$.customer_photo', action_id INT PATH '$.action_id',
             purpose_id INT PATH '$.purpose_id', follow_up_remark VARCHAR(500) PATH '$.follow_up_remark',
             gstin VARCHAR(20) PATH '$.GSTIN')) jt;

    SET v_n = (SELECT COUNT(*) FROM tmp_psl_in);
    WHILE i <= v_n DO
      SELECT t.pre_enquiry_id, t.mobile_number, t.first_name, t.model_id, t.sync_id, t.employeeid, t.lead_type,
             IFNULL(t.enquirydate, NOW())
        INTO v_pid, v_mob, v_first, v_model, v_sync, v_emp_in, v_lead_type, v_enqdate
        FROM tmp_psl_in t WHERE t.rn = i;
      SET v_id = NULL, v_status = 0, v_new = 0, v_mod = 0, v_notify = NULL, v_sms = NULL, v_sms_tid = NULL;
      SET v_emp = IF(IFNULL(v_emp_in, 0) > 0 AND EXISTS (SELECT 1 FROM mst_employee em WHERE em.mst_employee_id = v_emp_in
                       AND em.adm_dealer_id = p_dealer AND em.is_active = 1), v_emp_in, v_user_emp);
      SET v_ls = (SELECT s.cc_lead_source_id FROM mst_cc_lead_source s
                   WHERE (v_lead_type REGEXP '^[0-9]+$' AND s.cc_lead_source_id = CAST(v_lead_type AS UNSIGNED))
                      OR s.name = v_lead_type ORDER BY s.cc_lead_source_id LIMIT 1);

      IF IFNULL(v_mob, '') NOT REGEXP '^[0-9]{10}$' THEN
        SET v_msg = 'Invalid mobile number';
      ELSEIF IFNULL(v_first, '') = '' THEN
        SET v_msg = 'First name is required';
      ELSEIF NOT EXISTS (SELECT 1 FROM mst_model m WHERE m.mst_model_id = v_model AND m.is_active = 1) THEN
        SET v_msg = 'Invalid model';
      ELSEIF IFNULL(v_pid, 0) > 0 THEN
        SET v_stage = (SELECT e.current_stage FROM pre_enquiry e WHERE e.pre_enquiry_id = v_pid
                         AND e.adm_dealer_id = p_dealer AND e.adm_company_id = p_company);
        IF v_stage IS NULL THEN
          SET v_msg = 'Invalid prospect';
        ELSEIF v_stage = 'CLOSED' THEN
          SET v_msg = 'Prospect already closed';
        ELSE
          -- SET runs left to right: is_assigned/assigned_by compare with the salesman before he changes
          UPDATE pre_enquiry e JOIN tmp_psl_in t ON t.rn = i
             SET e.firstname = t.first_name, e.lastname = t.last_name, e.mob_number = t.mobile_number,
                 e.whatsapp_number = t.whatsapp_number, e.mst_language_id = NULLIF(t.language_id, 0),
                 e.mst_model_id = t.model_id, e.mst_material_id = IFNULL(NULLIF(t.material_id, 0), e.mst_material_id),
                 e.exp_delivery_date = IFNULL(t.exp_delivery_date, e.exp_delivery_date),
                 e.mst_village_id = NULLIF(t.village_id, 0), e.city = t.city, e.address1 = t.address,
                 e.mst_state_id = NULLIF(t.state, 0), e.mst_district_id = NULLIF(t.district, 0),
                 e.mst_tehsil_id = NULLIF(t.tehsil, 0), e.post_id = NULLIF(t.post, 0), e.block_id = NULLIF(t.block, 0),
                 e.pincode = t.pincode, e.next_visit_date = IFNULL(t.followupdate, e.next_visit_date),
                 e.is_assigned = IF(v_emp <=> e.mst_employee_id, e.is_assigned, IF(v_emp <=> v_user_emp, 'N', 'Y')),
                 e.assigned_by = IF(v_emp <=> e.mst_employee_id, e.assigned_by, IF(v_emp <=> v_user_emp, NULL, p_user)),
                 e.mst_employee_id = v_emp,
                 e.finance_mode_id = NULLIF(t.financemodeid, 0), e.aadhar_number = t.aadhar_no,
                 e.lat = t.lat, e.lng = t.lng, e.sync_id = IFNULL(t.sync_id, e.sync_id),
                 e.cc_lead_source_id = IFNULL(v_ls, e.cc_lead_source_id),
                 e.current_status = fn_psl_status(IFNULL(t.exp_delivery_date, e.exp_delivery_date), NOW()),
                 e.consent_image = IFNULL(NULLIF(t.consent_image, ''), e.consent_image),
                 e.u_by = p_user, e.u_time = NOW()
           WHERE e.pre_enquiry_id = v_pid;
          SET v_id = v_pid, v_status = 1, v_mod = 1, v_msg = 'Prospect updated';
        END IF;
      ELSE
        SET v_id = (SELECT e.pre_enquiry_id FROM pre_enquiry e WHERE IFNULL(v_sync, 0) > 0 AND e.sync_id = v_sync
                       AND e.c_by = p_user AND e.adm_dealer_id = p_dealer ORDER BY e.pre_enquiry_id LIMIT 1);
        IF v_id IS NOT NULL THEN
          SET v_status = 1, v_msg = 'Prospect already saved';
        ELSE
          SET v_cust = (SELECT c.mst_customer_id FROM mst_customer c WHERE c.mob_number = v_mob
                          AND c.adm_dealer_id = p_dealer AND c.adm_company_id = p_company
                        ORDER BY c.mst_customer_id LIMIT 1);
          IF v_cust IS NULL THEN
            INSERT INTO mst_customer (adm_company_id, adm_dealer_id, branch_id, customer_name, mob_number,
              whatsapp_number, email, customer_type_id, address1, mst_state_id, mst_district_id, mst_tehsil_id,
              mst_village_id, pincode, aadhar_number, gstin_number, c_by)
            SELECT p_company, p_dealer, v_branch, TRIM(CONCAT_WS(' ', t.first_name, t.last_name)), t.mobile_number,
                   t.whatsapp_number, t.email, NULLIF(t.mst_customer_type_id, 0), t.address, NULLIF(t.state, 0),
                   NULLIF(t.district, 0), NULLIF(t.tehsil, 0), NULLIF(t.village_id, 0), t.pincode, t.aadhar_no,
                   t.gstin, p_user
              FROM tmp_psl_in t WHERE t.rn = i;
            SET v_cust = LAST_INSERT_ID();
          END IF;
          CALL psl_next_no(p_dealer, 'ENQ', v_enqdate, v_no);
          INSERT INTO pre_enquiry (adm_company_id, adm_dealer_id, branch_id, enquiry_no, enquiry_date, enquiry_type,
            mst_customer_id, firstname, lastname, mob_number, whatsapp_number, aadhar_number, email, telephone,
            mst_language_id, mst_model_id, mst_material_id, exp_delivery_date, city, address1, mst_state_id,
            mst_district_id, mst_tehsil_id, mst_village_id, post_id, block_id, pincode, next_visit_date,
            followup_flag, mst_employee_id, is_assigned, assigned_by, finance_mode_id, lat, lng, sync_id,
            cc_lead_source_id, current_status, current_stage, consent_image, is_web, exchange_model_id,
            exchange_variant_id, exchange_amount, exchange_model_year, sale_type_id, vehicle_color_id, quantity,
            customer_type_id, company_name, contact_name, title_id, pan_card_number, gstin, customer_photo,
            followup_action_id, followup_purpose_id, followup_remark, c_by)
          SELECT p_company, p_dealer, v_branch, v_no, v_enqdate, IF(p_kind = 'FM', 'FM', 'TRACTOR'),
                 v_cust, t.first_name, t.last_name, t.mobile_number, t.whatsapp_number, t.aadhar_no, t.email, t.telephone,
                 NULLIF(t.language_id, 0), t.model_id, NULLIF(t.material_id, 0), t.exp_delivery_date, t.city, t.address,
                 NULLIF(t.state, 0), NULLIF(t.district, 0), NULLIF(t.tehsil, 0), NULLIF(t.village_id, 0),
                 NULLIF(t.post, 0), NULLIF(t.block, 0), t.pincode, t.followupdate, IF(t.followupdate IS NULL, 0, 1),
                 v_emp, IF(v_emp <=> v_user_emp, 'N', 'Y'), IF(v_emp <=> v_user_emp, NULL, p_user),
                 NULLIF(t.financemodeid, 0), t.lat, t.lng, t.sync_id, v_ls,
                 fn_psl_status(t.exp_delivery_date, v_enqdate), 'ENQUIRY', NULLIF(t.consent_image, ''), p_is_web,
                 NULLIF(t.exchange_vehicle_model_id, 0), NULLIF(t.exchange_vehicle_modelvariant_id, 0),
                 IF(t.exchange_amount REGEXP '^[0-9]+(\\.[0-9]+)?$', CAST(t.exchange_amount AS DECIMAL(18,2)), NULL),
                 t.exchange_model_year, NULLIF(t.sale_type_id, 0), NULLIF(t.vehicle_color_id, 0), NULLIF(t.quantity, 0),
                 NULLIF(t.mst_customer_type_id, 0), t.company_name, t.contact_name, t.title_id, t.pan_card_number,
                 t.gstin, t.customer_photo, NULLIF(t.action_id, 0), NULLIF(t.purpose_id, 0), t.follow_up_remark, p_user
            FROM tmp_psl_in t WHERE t.rn = i;
          SET v_id = LAST_INSERT_ID();
          SET v_status = 1, v_new = 1, v_msg = 'Prospect saved';

          IF v_emp IS NOT NULL THEN
            INSERT INTO pre_notification (adm_company_id, adm_dealer_id, mst_employee_id, pre_enquiry_id, nc_type,
              nc_content, device_key, c_by)
            SELECT p_company, p_dealer, v_emp, v_id, 1,
                   CONCAT('New prospect ', TRIM(CONCAT_WS(' ', e.firstname, e.lastname)), ' (', e.mob_number, ') for ',
                          IFNULL(m.name, ''), ', ', e.enquiry_no,
                          IFNULL(CONCAT('. Follow up on ', DATE_FORMAT(e.next_visit_date, '%d-%m-%Y')), '')),
                   em.device_key, p_user
              FROM pre_enquiry e
              LEFT JOIN mst_model m ON m.mst_model_id = e.mst_model_id
              LEFT JOIN mst_employee em ON em.mst_employee_id = v_emp
             WHERE e.pre_enquiry_id = v_id;
            SET v_notify = LAST_INSERT_ID();
          END IF;
        END IF;

        IF p_kind = 'CONSENT' AND v_new = 1 THEN
          INSERT INTO pre_enquiry_fleet (pre_enquiry_id, fleet_id, fleet_make, fleet_model, fleet_quantity)
          SELECT v_id, f.fleet_id, f.fleet_make, f.fleet_model, f.fleet_quantity
            FROM JSON_TABLE(IFNULL(p_fleet, '[]'), '$[*]' COLUMNS (
                   pre_enquiry_id INT PATH '$.pre_enquiry_id', fleet_make INT PATH '$.fleet_make',
                   fleet_model INT PATH '$.fleet_model', fleet_quantity INT PATH '$.fleet_quantity',
                   fleet_id INT PATH '$.fleet_id')) f
           WHERE IFNULL(f.pre_enquiry_id, 0) = IFNULL(v_pid, 0);
        END IF;
      END IF;

      IF v_status = 1 AND v_new = 1 THEN
        SELECT st.template_id,
               REPLACE(REPLACE(REPLACE(st.sms_text, '{name}', TRIM(CONCAT_WS(' ', e.firstname, e.lastname))),
                       '{model}', IFNULL(m.name, '')), '{enquiry}', e.enquiry_no)
          INTO v_sms_tid, v_sms
          FROM pre_enquiry e
          LEFT JOIN mst_model m ON m.mst_model_id = e.mst_model_id
          JOIN mst_sms_template st ON st.template_name = 'New Prospect' AND st.is_active = 1
         WHERE e.pre_enquiry_id = v_id
         LIMIT 1;
      END IF;

      UPDATE tmp_psl_in t
         SET t.enq_id = v_id, t.status = v_status, t.message = v_msg, t.is_new = v_new, t.is_modified = v_mod,
             t.notify_id = v_notify, t.sms = v_sms, t.sms_template_id = v_sms_tid
       WHERE t.rn = i;
      SET i = i + 1;
    END WHILE;

    SELECT 1 AS result, IFNULL(t.enq_id, 0) AS PropId, t.mobile_number AS mob_number, t.whatsapp_number,
           e.enquiry_no AS PropCode, t.status, t.message, t.sms, t.first_name, t.last_name, t.is_new, t.is_modified,
           t.sync_id, d.name AS dealer_name, t.sms_template_id, m.image_name AS model_image
      FROM tmp_psl_in t
      LEFT JOIN pre_enquiry e ON e.pre_enquiry_id = t.enq_id
      LEFT JOIN adm_dealer d ON d.adm_dealer_id = p_dealer
      LEFT JOIN mst_model m ON m.mst_model_id = t.model_id
     ORDER BY t.rn;

    SELECT v.*, t.sync_id, n.notify_id, IFNULL(n.device_key, '') AS device_key, n.nc_content AS message, n.nc_type
      FROM tmp_psl_in t
      JOIN v_pre_enquiry_detail v ON v.pre_enquiry_id = t.enq_id
      LEFT JOIN pre_notification n ON n.notify_id = t.notify_id
     WHERE t.status = 1
     ORDER BY t.rn;

    DROP TEMPORARY TABLE IF EXISTS tmp_psl_in;
  END IF;
END $$

-- EnquiryManagementRepository.NewProspect
DROP PROCEDURE IF EXISTS usp_api_new_prospect_ins $$
CREATE PROCEDURE usp_api_new_prospect_ins(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_new_prospect LONGTEXT)
BEGIN
  CALL psl_save_prospects(user_id, branch_id, dealer_id, company_id, tbl_new_prospect, NULL, NULL, 'NP');
END $$

-- EnquiryManagementRepository.NewProspectFM (farm machinery leads)
DROP PROCEDURE IF EXISTS usp_api_new_prospect_ins_fm_new $$
CREATE PROCEDURE usp_api_new_prospect_ins_fm_new(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_new_prospect LONGTEXT)
BEGIN
  CALL psl_save_prospects(user_id, branch_id, dealer_id, company_id, tbl_new_prospect, NULL, NULL, 'FM');
END $$

-- EnquiryManagementRepository.NewProspectConsentImage: also variant, exchange, fleet, customer type,
-- consent image and follow-up fields.
DROP PROCEDURE IF EXISTS usp_api_new_prospect_ins_consent $$
CREATE PROCEDURE usp_api_new_prospect_ins_consent(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_new_prospect LONGTEXT, IN FleetDetails LONGTEXT, IN is_web VARCHAR(10))
BEGIN
  CALL psl_save_prospects(user_id, branch_id, dealer_id, company_id, tbl_new_prospect, FleetDetails, is_web, 'CONSENT');
END $$

-- NewLeadMasters: @user_role 'MobileLeadMasters' gives the sources offered to the app, any other
-- role all active ones. Table 0: id, code, name. Table 1: result (1 when any).
DROP PROCEDURE IF EXISTS usp_cc_get_all_lead_source $$
CREATE PROCEDURE usp_cc_get_all_lead_source(IN user_role VARCHAR(100))
BEGIN
  DECLARE v_n INT;
  SELECT COUNT(*) INTO v_n FROM mst_cc_lead_source s
   WHERE s.is_active = 1 AND (IFNULL(user_role, '') <> 'MobileLeadMasters' OR s.is_mobile = 1);
  SELECT s.cc_lead_source_id AS id, s.code, s.name FROM mst_cc_lead_source s
   WHERE s.is_active = 1 AND (IFNULL(user_role, '') <> 'MobileLeadMasters' OR s.is_mobile = 1)
   ORDER BY s.sort_order, s.cc_lead_source_id;
  SELECT IF(v_n > 0, 1, 0) AS result;
END $$

-- SaveProspectAttachment: stores the file name against the dealer's prospect.
-- Returns the attachment id; -1 invalid user, 0 no such prospect of this dealer.
DROP PROCEDURE IF EXISTS usp_api_prospect_file_ins $$
CREATE PROCEDURE usp_api_prospect_file_ins(IN prospect_id INT, IN dealer_id INT, IN company_id INT, IN user_id INT,
  IN branch_id INT, IN file_name VARCHAR(300))
BEGIN
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSEIF IFNULL(file_name, '') = '' OR NOT EXISTS (SELECT 1 FROM pre_enquiry e WHERE e.pre_enquiry_id = prospect_id
                    AND e.adm_dealer_id = dealer_id AND e.adm_company_id = company_id) THEN
    SELECT 0 AS result;
  ELSE
    INSERT INTO pre_enquiry_file (pre_enquiry_id, adm_company_id, adm_dealer_id, branch_id, file_name, c_by)
    VALUES (prospect_id, company_id, dealer_id, NULLIF(branch_id, 0), file_name, user_id);
    SELECT LAST_INSERT_ID() AS result;
  END IF;
END $$

-- SaveEmployeePhoto: the user's employee gets the photo file name.
-- Returns the employee id; -1 invalid user (or no employee), -2 no file name.
DROP PROCEDURE IF EXISTS usp_api_employee_photo_ins_upd $$
CREATE PROCEDURE usp_api_employee_photo_ins_upd(IN user_id INT, IN adm_dealer_id INT, IN adm_company_id INT,
  IN file_name VARCHAR(300))
BEGIN
  DECLARE v_emp INT;
  SET v_emp = (SELECT u.mst_employee_id FROM adm_user u WHERE u.adm_user_id = user_id);
  IF fn_psl_valid_user(user_id, adm_dealer_id, adm_company_id) = 0 OR v_emp IS NULL THEN
    SELECT -1 AS result;
  ELSEIF IFNULL(file_name, '') = '' THEN
    SELECT -2 AS result;
  ELSE
    UPDATE mst_employee em SET em.photo = file_name, em.u_by = user_id, em.u_time = NOW()
     WHERE em.mst_employee_id = v_emp;
    SELECT v_emp AS result;
  END IF;
END $$

-- SaveEndResult: closes open leads of the dealer with the decision (its closes_as becomes the
-- status), the purchase and the reasons, and tells the salesman.
-- Table 0: result, EnquiryId, status, message, device_key, nc_content, notify_id, nc_type.
DROP PROCEDURE IF EXISTS usp_api_end_result_ins $$
CREATE PROCEDURE usp_api_end_result_ins(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_end_result LONGTEXT)
BEGIN
  DECLARE v_n INT DEFAULT 0;
  DECLARE i INT DEFAULT 1;
  DECLARE v_enq INT; DECLARE v_dec INT; DECLARE v_stage VARCHAR(20); DECLARE v_closes VARCHAR(10);
  DECLARE v_status INT; DECLARE v_msg VARCHAR(200); DECLARE v_notify INT;

  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_psl_end;
    CREATE TEMPORARY TABLE tmp_psl_end (
      rn INT AUTO_INCREMENT PRIMARY KEY, enquiry_id INT, decision_id INT, model_id INT, manfacturer_id INT,
      chasis_number VARCHAR(50), purchase_date DATETIME, close_date DATETIME, reason_id INT, reason1_id INT,
      reason2_id INT, remarks VARCHAR(500), status INT NOT NULL DEFAULT 0, message VARCHAR(200), notify_id INT
    );
    INSERT INTO tmp_psl_end (enquiry_id, decision_id, model_id, manfacturer_id, chasis_number, purchase_date,
      close_date, reason_id, reason1_id, reason2_id, remarks)
    SELECT jt.enquiry_id, jt.decision_id, jt.model_id, jt.manfacturer_id, jt.chasis_number,
           fn_psl_date(jt.purchase_date), fn_psl_date(jt.close_date), jt.reason_id, jt.reason1_id, jt.reason2_id, jt.remarks
      FROM JSON_TABLE(IFNULL(tbl_end_result, '[]'), '$[*]' COLUMNS (
             enquiry_id INT PATH '$.enquiry_id', decision_id INT PATH '$.decision_id', model_id INT PATH '$.model_id',
             manfacturer_id INT PATH '$.manfacturer_id', chasis_number VARCHAR(50) PATH '$.chasis_number',
             purchase_date VARCHAR(60) PATH '$.purchase_date', close_date VARCHAR(60) PATH '$.close_date',
             reason_id INT PATH '$.reason_id', reason1_id INT PATH '$.reason1_id', reason2_id INT PATH '$.reason2_id',
             remarks VARCHAR(500) PATH '$.remarks')) jt;

    SET v_n = (SELECT COUNT(*) FROM tmp_psl_end);
    WHILE i <= v_n DO
      SELECT t.enquiry_id, t.decision_id INTO v_enq, v_dec FROM tmp_psl_end t WHERE t.rn = i;
      SET v_status = 0, v_notify = NULL;
      SET v_stage = (SELECT e.current_stage FROM pre_enquiry e WHERE e.pre_enquiry_id = v_enq
                       AND e.adm_dealer_id = dealer_id AND e.adm_company_id = company_id);
      SET v_closes = (SELECT d.closes_as FROM mst_enquiry_decision d WHERE d.decision_id = v_dec AND d.is_active = 1);
      IF v_stage IS NULL THEN
        SET v_msg = 'Invalid enquiry';
      ELSEIF v_stage = 'CLOSED' THEN
        SET v_msg = 'Enquiry already closed';
      ELSEIF v_closes IS NULL THEN
        SET v_msg = 'Invalid decision';
      ELSE
        UPDATE pre_enquiry e JOIN tmp_psl_end t ON t.rn = i
           SET e.end_decision_id = t.decision_id, e.end_model_id = NULLIF(t.model_id, 0),
               e.end_manufacturer_id = NULLIF(t.manfacturer_id, 0), e.end_chasis_no = NULLIF(t.chasis_number, ''),
               e.purchase_date = t.purchase_date, e.close_date = IFNULL(t.close_date, NOW()),
               e.end_reason_id = NULLIF(t.reason_id, 0), e.end_reason1_id = NULLIF(t.reason1_id, 0),
               e.end_reason2_id = NULLIF(t.reason2_id, 0), e.end_remarks = t.remarks,
               e.current_status = v_closes, e.current_stage = 'CLOSED', e.followup_flag = 0,
               e.u_by = user_id, e.u_time = NOW()
         WHERE e.pre_enquiry_id = v_enq;
        INSERT INTO pre_notification (adm_company_id, adm_dealer_id, mst_employee_id, pre_enquiry_id, nc_type,
          nc_content, device_key, c_by)
        SELECT company_id, dealer_id, e.mst_employee_id, e.pre_enquiry_id, 3,
               CONCAT('Prospect ', TRIM(CONCAT_WS(' ', e.firstname, e.lastname)), ', ', e.enquiry_no, ' closed: ', d.name),
               em.device_key, user_id
          FROM pre_enquiry e
          JOIN mst_enquiry_decision d ON d.decision_id = v_dec
          LEFT JOIN mst_employee em ON em.mst_employee_id = e.mst_employee_id
         WHERE e.pre_enquiry_id = v_enq;
        SET v_notify = LAST_INSERT_ID(), v_status = 1, v_msg = 'End result saved';
      END IF;
      UPDATE tmp_psl_end t SET t.status = v_status, t.message = v_msg, t.notify_id = v_notify WHERE t.rn = i;
      SET i = i + 1;
    END WHILE;

    SELECT 1 AS result, t.enquiry_id AS EnquiryId, t.status, t.message, IFNULL(n.device_key, '') AS device_key,
           n.nc_content, n.notify_id, n.nc_type
      FROM tmp_psl_end t
      LEFT JOIN pre_notification n ON n.notify_id = t.notify_id
     ORDER BY t.rn;
    DROP TEMPORARY TABLE IF EXISTS tmp_psl_end;
  END IF;
END $$

-- GetMyClosableLeads: the user's open leads (his employee's, or made by him) of the dealer whose
-- expected delivery falls in from_date..to_date; without dates, those whose expected delivery is due.
DROP PROCEDURE IF EXISTS usp_api_get_my_closable_lead_list $$
CREATE PROCEDURE usp_api_get_my_closable_lead_list(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(60), IN to_date VARCHAR(60))
BEGIN
  DECLARE v_emp INT;
  DECLARE v_from DATETIME;
  DECLARE v_to DATETIME;
  SET v_emp = (SELECT u.mst_employee_id FROM adm_user u WHERE u.adm_user_id = user_id);
  SET v_from = fn_psl_date(from_date);
  SET v_to = fn_psl_date(to_date);
  SET v_to = IF(v_to IS NULL, IF(v_from IS NULL, CURDATE() + INTERVAL 1 DAY, NULL), DATE(v_to) + INTERVAL 1 DAY);

  SELECT v.*, v.lead_sync_id AS sync_id
    FROM v_pre_enquiry_detail v
    JOIN pre_enquiry e ON e.pre_enquiry_id = v.pre_enquiry_id
   WHERE fn_psl_valid_user(user_id, dealer_id, company_id) = 1
     AND e.adm_dealer_id = dealer_id AND e.adm_company_id = company_id
     AND e.current_stage <> 'CLOSED' AND e.is_active = 1
     AND (e.mst_employee_id = v_emp OR e.c_by = user_id)
     AND (v_from IS NULL OR e.exp_delivery_date >= v_from)
     AND (v_to IS NULL OR e.exp_delivery_date < v_to)
   ORDER BY e.exp_delivery_date, e.pre_enquiry_id;
END $$

-- Sales manager of the user's employee. Columns: name, phone, device_key, salesmen.
DROP PROCEDURE IF EXISTS usp_enh_get_sales_mgr_by_salesmen $$
CREATE PROCEDURE usp_enh_get_sales_mgr_by_salesmen(IN userId INT)
BEGIN
  SELECT TRIM(CONCAT_WS(' ', m.name, m.last_name)) AS name, m.phone, m.device_key,
         TRIM(CONCAT_WS(' ', s.name, s.last_name)) AS salesmen
    FROM adm_user u
    JOIN mst_employee s ON s.mst_employee_id = u.mst_employee_id
    JOIN mst_employee m ON m.mst_employee_id = fn_psl_manager(s.mst_employee_id)
   WHERE u.adm_user_id = userId;
END $$

-- SaveFollowupDiscussion: one diary entry per row (numbered D.../FUD/yy-yy/nnnnn); the lead gets the
-- next follow-up date, the expected delivery date and its temperature again. A later expected
-- delivery tells the manager (notify_mgr 1), else the salesman is reminded of the next follow-up.
-- Table 0: result (1, or -1 invalid user). Table 1: one row per input row; result is the new diary
-- id (0 when nothing new was saved, so no push goes out).
DROP PROCEDURE IF EXISTS usp_api_save_followup_discussion $$
CREATE PROCEDURE usp_api_save_followup_discussion(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_followup LONGTEXT)
BEGIN
  DECLARE v_n INT DEFAULT 0;
  DECLARE i INT DEFAULT 1;
  DECLARE v_enq INT; DECLARE v_sync BIGINT; DECLARE v_visit DATETIME; DECLARE v_next DATETIME; DECLARE v_exp DATETIME;
  DECLARE v_stage VARCHAR(20); DECLARE v_old_exp DATETIME; DECLARE v_emp INT; DECLARE v_mgr INT;
  DECLARE v_diary INT; DECLARE v_status INT; DECLARE v_msg VARCHAR(200); DECLARE v_notify INT;
  DECLARE v_notify_mgr VARCHAR(1); DECLARE v_code VARCHAR(40);

  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_psl_fu;
    CREATE TEMPORARY TABLE tmp_psl_fu (
      rn INT AUTO_INCREMENT PRIMARY KEY, enquiry_id INT, visit_date DATETIME, next_followup_date DATETIME,
      exp_delivery_date DATETIME, discussion VARCHAR(2000), sync_id BIGINT,
      diary_id INT NOT NULL DEFAULT 0, status INT NOT NULL DEFAULT 0, message VARCHAR(200), notify_id INT,
      notify_mgr VARCHAR(1) NOT NULL DEFAULT '0', device_key VARCHAR(500)
    );
    INSERT INTO tmp_psl_fu (enquiry_id, visit_date, next_followup_date, exp_delivery_date, discussion, sync_id)
    SELECT jt.enquiry_id, fn_psl_date(jt.visit_date), fn_psl_date(jt.next_followup_date),
           fn_psl_date(jt.exp_delivery_date), jt.discussion, jt.sync_id
      FROM JSON_TABLE(IFNULL(tbl_followup, '[]'), '$[*]' COLUMNS (
             enquiry_id INT PATH '$.enquiry_id', visit_date VARCHAR(60) PATH '$.visit_date',
             next_followup_date VARCHAR(60) PATH '$.next_followup_date',
             exp_delivery_date VARCHAR(60) PATH '$.exp_delivery_date',
             discussion VARCHAR(2000) PATH '$.discussion', sync_id BIGINT PATH '$.sync_id')) jt;

    SET v_n = (SELECT COUNT(*) FROM tmp_psl_fu);
    WHILE i <= v_n DO
      SELECT t.enquiry_id, t.sync_id, IFNULL(t.visit_date, NOW()), t.next_followup_date, t.exp_delivery_date
        INTO v_enq, v_sync, v_visit, v_next, v_exp
        FROM tmp_psl_fu t WHERE t.rn = i;
      SET v_status = 0, v_diary = 0, v_notify = NULL, v_notify_mgr = '0', v_stage = NULL, v_old_exp = NULL, v_emp = NULL;
      SELECT e.current_stage, e.exp_delivery_date, e.mst_employee_id INTO v_stage, v_old_exp, v_emp
        FROM pre_enquiry e
       WHERE e.pre_enquiry_id = v_enq AND e.adm_dealer_id = dealer_id AND e.adm_company_id = company_id;
      SET v_diary = IFNULL((SELECT d.pre_enquiry_followup_diary_id FROM pre_enquiry_followup_diary d
                             WHERE d.pre_enquiry_id = v_enq AND IFNULL(v_sync, 0) > 0 AND d.sync_id = v_sync
                             LIMIT 1), 0);
      IF v_stage IS NULL THEN
        SET v_msg = 'Invalid enquiry';
      ELSEIF v_diary > 0 THEN
        SET v_status = 1, v_msg = 'Follow-up already saved';
      ELSEIF v_stage = 'CLOSED' THEN
        SET v_msg = 'Enquiry already closed';
      ELSE
        CALL psl_next_no(dealer_id, 'FUD', v_visit, v_code);
        INSERT INTO pre_enquiry_followup_diary (diary_code, pre_enquiry_id, visit_date, next_followup_date,
          exp_delivery_date, discussion, sync_id, c_by)
        SELECT v_code, t.enquiry_id, v_visit, t.next_followup_date, t.exp_delivery_date, t.discussion, t.sync_id, user_id
          FROM tmp_psl_fu t WHERE t.rn = i;
        SET v_diary = LAST_INSERT_ID();
        UPDATE pre_enquiry e
           SET e.next_visit_date = IFNULL(v_next, e.next_visit_date),
               e.exp_delivery_date = IFNULL(v_exp, e.exp_delivery_date),
               e.current_status = fn_psl_status(IFNULL(v_exp, e.exp_delivery_date), NOW()),
               e.current_stage = 'FOLLOWUP', e.followup_flag = IF(IFNULL(v_next, e.next_visit_date) IS NULL, 0, 1),
               e.u_by = user_id, e.u_time = NOW()
         WHERE e.pre_enquiry_id = v_enq;
        SET v_mgr = fn_psl_manager(v_emp);
        IF v_exp IS NOT NULL AND v_old_exp IS NOT NULL AND DATE(v_exp) > DATE(v_old_exp) AND v_mgr IS NOT NULL THEN
          SET v_notify_mgr = '1';
          INSERT INTO pre_notification (adm_company_id, adm_dealer_id, mst_employee_id, pre_enquiry_id, nc_type,
            nc_content, device_key, c_by)
          SELECT company_id, dealer_id, v_mgr, e.pre_enquiry_id, 5,
                 CONCAT('Expected delivery of ', TRIM(CONCAT_WS(' ', e.firstname, e.lastname)), ', ', e.enquiry_no,
                        ' moved from ', DATE_FORMAT(v_old_exp, '%d-%m-%Y'), ' to ', DATE_FORMAT(v_exp, '%d-%m-%Y')),
                 mg.device_key, user_id
            FROM pre_enquiry e LEFT JOIN mst_employee mg ON mg.mst_employee_id = v_mgr
           WHERE e.pre_enquiry_id = v_enq;
        ELSE
          INSERT INTO pre_notification (adm_company_id, adm_dealer_id, mst_employee_id, pre_enquiry_id, nc_type,
            nc_content, device_key, c_by)
          SELECT company_id, dealer_id, e.mst_employee_id, e.pre_enquiry_id, 2,
                 CONCAT('Follow up with ', TRIM(CONCAT_WS(' ', e.firstname, e.lastname)), ', ', e.enquiry_no,
                        IFNULL(CONCAT(' on ', DATE_FORMAT(e.next_visit_date, '%d-%m-%Y')), '')),
                 em.device_key, user_id
            FROM pre_enquiry e LEFT JOIN mst_employee em ON em.mst_employee_id = e.mst_employee_id
           WHERE e.pre_enquiry_id = v_enq;
        END IF;
        SET v_notify = LAST_INSERT_ID(), v_status = 1, v_msg = 'Follow-up saved';
      END IF;
      UPDATE tmp_psl_fu t SET t.diary_id = IF(v_notify IS NULL, 0, v_diary), t.status = v_status, t.message = v_msg, t.notify_id = v_notify,
             t.notify_mgr = v_notify_mgr
       WHERE t.rn = i;
      SET i = i + 1;
    END WHILE;

    SELECT 1 AS result;
    SELECT t.diary_id AS result, t.status, t.message, t.sync_id, v.*, n.notify_id, t.notify_mgr,
           n.nc_content, n.nc_type
      FROM tmp_psl_fu t
      LEFT JOIN v_pre_enquiry_detail v ON v.pre_enquiry_id = t.enquiry_id AND t.status = 1
      LEFT JOIN pre_notification n ON n.notify_id = t.notify_id
     ORDER BY t.rn;
    DROP TEMPORARY TABLE IF EXISTS tmp_psl_fu;
  END IF;
END $$

-- GetFollowupDiscussions: the diary of one lead of the dealer, newest first.
-- Columns: result, pre_enquiry_followup_diary_id, diary_code, followup_date, discussion. Invalid user: result -1.
DROP PROCEDURE IF EXISTS usp_api_get_followup_discussions $$
CREATE PROCEDURE usp_api_get_followup_discussions(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN enquiry_id INT)
BEGIN
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSE
    SELECT 1 AS result, d.pre_enquiry_followup_diary_id, d.diary_code,
           DATE_FORMAT(d.visit_date, '%d-%m-%Y') AS followup_date, d.discussion
      FROM pre_enquiry_followup_diary d
      JOIN pre_enquiry e ON e.pre_enquiry_id = d.pre_enquiry_id
     WHERE d.pre_enquiry_id = enquiry_id AND e.adm_dealer_id = dealer_id AND e.adm_company_id = company_id
     ORDER BY d.visit_date DESC, d.pre_enquiry_followup_diary_id DESC;
  END IF;
END $$

-- SaveEmployeeTarget: this month's enquiry and delivery target of a dealer employee (saved again
-- replaces it), and a notification to him. One row: result (target id; -1 invalid user,
-- -2 invalid employee, -3 enquiry count, -4 delivery count), notify_id, nc_type, device_key, nc_content.
DROP PROCEDURE IF EXISTS usp_api_save_employee_target $$
CREATE PROCEDURE usp_api_save_employee_target(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN employee_id INT, IN enquiry_count INT, IN delivery_count INT)
BEGIN
  DECLARE v_id INT;
  DECLARE v_y INT DEFAULT YEAR(NOW());
  DECLARE v_m INT DEFAULT MONTH(NOW());
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSEIF NOT EXISTS (SELECT 1 FROM mst_employee em WHERE em.mst_employee_id = employee_id
                       AND em.adm_dealer_id = dealer_id AND em.adm_company_id = company_id AND em.is_active = 1) THEN
    SELECT -2 AS result;
  ELSEIF IFNULL(enquiry_count, 0) <= 0 THEN
    SELECT -3 AS result;
  ELSEIF IFNULL(delivery_count, 0) <= 0 OR delivery_count > enquiry_count THEN
    SELECT -4 AS result;
  ELSE
    INSERT INTO pre_employee_target (adm_company_id, adm_dealer_id, mst_employee_id, target_year, target_month,
      enquiry_target, delivery_target, c_by)
    VALUES (company_id, dealer_id, employee_id, v_y, v_m, enquiry_count, delivery_count, user_id)
    ON DUPLICATE KEY UPDATE enquiry_target = VALUES(enquiry_target), delivery_target = VALUES(delivery_target),
                            u_by = VALUES(c_by), u_time = NOW();
    SET v_id = (SELECT t.pre_employee_target_id FROM pre_employee_target t
                 WHERE t.mst_employee_id = employee_id AND t.target_year = v_y AND t.target_month = v_m);
    INSERT INTO pre_notification (adm_company_id, adm_dealer_id, mst_employee_id, nc_type, nc_content, device_key, c_by)
    SELECT company_id, dealer_id, em.mst_employee_id, 4,
           CONCAT('Your target for ', DATE_FORMAT(NOW(), '%b-%Y'), ': ', enquiry_count, ' enquiries, ',
                  delivery_count, ' deliveries'), em.device_key, user_id
      FROM mst_employee em WHERE em.mst_employee_id = employee_id;
    SELECT v_id AS result, n.notify_id, n.nc_type, IFNULL(n.device_key, '') AS device_key, n.nc_content
      FROM pre_notification n WHERE n.notify_id = LAST_INSERT_ID();
  END IF;
END $$

-- Target statistics of the dealer's sales employees (a sales executive sees only himself) for
-- p_from <= date < p_to: enquiries made by temperature, deliveries (leads won), open hot leads,
-- ratios to the targets of the months in the period, shortfall and (p_weekly) the month's four weeks.
DROP PROCEDURE IF EXISTS psl_target_stats $$
CREATE PROCEDURE psl_target_stats(IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_from DATETIME,
  IN p_to DATETIME, IN p_label VARCHAR(60))
BEGIN
  DECLARE v_emp INT;
  DECLARE v_role VARCHAR(20);
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSE
    SELECT u.mst_employee_id, r.code INTO v_emp, v_role
      FROM adm_user u JOIN adm_role r ON r.adm_role_id = u.adm_role_id WHERE u.adm_user_id = p_user;
    SELECT 1 AS result, p_label AS target_month, x.mst_employee_id, x.name, x.phone, x.city, x.tehsil, x.village,
           IFNULL(ROUND(x.enquiries * 100 / NULLIF(x.enquiry_target, 0)), 0) AS enquiry_ratio,
           IFNULL(ROUND(x.delivery * 100 / NULLIF(x.delivery_target, 0)), 0) AS delivery_ratio,
           x.enquiry_target, x.delivery_target, x.hot_plus, x.hot, x.warm, x.cold, x.open_hot, x.delivery,
           GREATEST(x.delivery_target - x.delivery, 0) AS `short`,
           x.w1_hot_plus, x.w1_hot, x.w1_warm, x.w1_cold, x.w1_delivery,
           x.w2_hot_plus, x.w2_hot, x.w2_warm, x.w2_cold, x.w2_delivery,
           x.w3_hot_plus, x.w3_hot, x.w3_warm, x.w3_cold, x.w3_delivery,
           x.w4_hot_plus, x.w4_hot, x.w4_warm, x.w4_cold, x.w4_delivery
      FROM (
        SELECT em.mst_employee_id, TRIM(CONCAT_WS(' ', em.name, em.last_name)) AS name, em.phone,
               b.city_name AS city, teh.name AS tehsil, '' AS village,
               IFNULL((SELECT SUM(t.enquiry_target) FROM pre_employee_target t WHERE t.mst_employee_id = em.mst_employee_id
                        AND t.target_year * 100 + t.target_month BETWEEN YEAR(p_from) * 100 + MONTH(p_from)
                        AND YEAR(p_to - INTERVAL 1 SECOND) * 100 + MONTH(p_to - INTERVAL 1 SECOND)), 0) AS enquiry_target,
               IFNULL((SELECT SUM(t.delivery_target) FROM pre_employee_target t WHERE t.mst_employee_id = em.mst_employee_id
                        AND t.target_year * 100 + t.target_month BETWEEN YEAR(p_from) * 100 + MONTH(p_from)
                        AND YEAR(p_to - INTERVAL 1 SECOND) * 100 + MONTH(p_to - INTERVAL 1 SECOND)), 0) AS delivery_target,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to), 0) AS enquiries,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND e.current_status = 'H+'), 0) AS hot_plus,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND e.current_status = 'H'), 0) AS hot,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND e.current_status = 'W'), 0) AS warm,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND e.current_status = 'C'), 0) AS cold,
               IFNULL(SUM(e.current_stage <> 'CLOSED' AND e.current_status IN ('H+', 'H')), 0) AS open_hot,
               IFNULL(SUM(e.close_date >= p_from AND e.close_date < p_to AND e.current_status = 'WON'), 0) AS delivery,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND DAY(e.enquiry_date) <= 7 AND e.current_status = 'H+'), 0) AS w1_hot_plus,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND DAY(e.enquiry_date) <= 7 AND e.current_status = 'H'), 0) AS w1_hot,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND DAY(e.enquiry_date) <= 7 AND e.current_status = 'W'), 0) AS w1_warm,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND DAY(e.enquiry_date) <= 7 AND e.current_status = 'C'), 0) AS w1_cold,
               IFNULL(SUM(e.close_date >= p_from AND e.close_date < p_to AND DAY(e.close_date) <= 7 AND e.current_status = 'WON'), 0) AS w1_delivery,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND DAY(e.enquiry_date) BETWEEN 8 AND 14 AND e.current_status = 'H+'), 0) AS w2_hot_plus,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND DAY(e.enquiry_date) BETWEEN 8 AND 14 AND e.current_status = 'H'), 0) AS w2_hot,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND DAY(e.enquiry_date) BETWEEN 8 AND 14 AND e.current_status = 'W'), 0) AS w2_warm,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND DAY(e.enquiry_date) BETWEEN 8 AND 14 AND e.current_status = 'C'), 0) AS w2_cold,
               IFNULL(SUM(e.close_date >= p_from AND e.close_date < p_to AND DAY(e.close_date) BETWEEN 8 AND 14 AND e.current_status = 'WON'), 0) AS w2_delivery,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND DAY(e.enquiry_date) BETWEEN 15 AND 21 AND e.current_status = 'H+'), 0) AS w3_hot_plus,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND DAY(e.enquiry_date) BETWEEN 15 AND 21 AND e.current_status = 'H'), 0) AS w3_hot,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND DAY(e.enquiry_date) BETWEEN 15 AND 21 AND e.current_status = 'W'), 0) AS w3_warm,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND DAY(e.enquiry_date) BETWEEN 15 AND 21 AND e.current_status = 'C'), 0) AS w3_cold,
               IFNULL(SUM(e.close_date >= p_from AND e.close_date < p_to AND DAY(e.close_date) BETWEEN 15 AND 21 AND e.current_status = 'WON'), 0) AS w3_delivery,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND DAY(e.enquiry_date) >= 22 AND e.current_status = 'H+'), 0) AS w4_hot_plus,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND DAY(e.enquiry_date) >= 22 AND e.current_status = 'H'), 0) AS w4_hot,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND DAY(e.enquiry_date) >= 22 AND e.current_status = 'W'), 0) AS w4_warm,
               IFNULL(SUM(e.enquiry_date >= p_from AND e.enquiry_date < p_to AND DAY(e.enquiry_date) >= 22 AND e.current_status = 'C'), 0) AS w4_cold,
               IFNULL(SUM(e.close_date >= p_from AND e.close_date < p_to AND DAY(e.close_date) >= 22 AND e.current_status = 'WON'), 0) AS w4_delivery
          FROM mst_employee em
          LEFT JOIN mst_vendor b ON b.mst_vendor_id = em.branch_id
          LEFT JOIN mst_tehsil teh ON teh.mst_tehsil_id = b.mst_tehsil_id
          LEFT JOIN pre_enquiry e ON e.mst_employee_id = em.mst_employee_id AND e.adm_dealer_id = p_dealer
         WHERE em.adm_dealer_id = p_dealer AND em.adm_company_id = p_company AND em.is_active = 1
           AND (v_role <> 'DSE' OR em.mst_employee_id = v_emp)
           AND (EXISTS (SELECT 1 FROM adm_user su JOIN adm_role sr ON sr.adm_role_id = su.adm_role_id
                         WHERE su.mst_employee_id = em.mst_employee_id AND sr.code = 'DSE' AND su.is_active = 1)
                OR EXISTS (SELECT 1 FROM pre_employee_target t WHERE t.mst_employee_id = em.mst_employee_id)
                OR EXISTS (SELECT 1 FROM pre_enquiry pe WHERE pe.mst_employee_id = em.mst_employee_id))
         GROUP BY em.mst_employee_id, em.name, em.last_name, em.phone, b.city_name, teh.name
      ) x
     ORDER BY x.name;
  END IF;
END $$

-- GetEmployeeTargetStatistics: a month (year/month; 0 means the current one)
DROP PROCEDURE IF EXISTS usp_api_get_employee_target_stats $$
CREATE PROCEDURE usp_api_get_employee_target_stats(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN year INT, IN month INT)
BEGIN
  DECLARE v_from DATETIME;
  SET v_from = STR_TO_DATE(CONCAT(IF(IFNULL(year, 0) > 0, year, YEAR(NOW())), '-',
                                  IF(IFNULL(month, 0) BETWEEN 1 AND 12, month, MONTH(NOW())), '-01'), '%Y-%m-%d');
  CALL psl_target_stats(user_id, dealer_id, company_id, v_from, v_from + INTERVAL 1 MONTH, DATE_FORMAT(v_from, '%b-%Y'));
END $$

-- GetEmployeeTargetStatisticsDateRangeWise: from_date..to_date, both days included (none: this month)
DROP PROCEDURE IF EXISTS usp_api_get_employee_target_stats_DateRangeWise $$
CREATE PROCEDURE usp_api_get_employee_target_stats_DateRangeWise(IN user_id INT, IN branch_id INT, IN dealer_id INT,
  IN company_id INT, IN from_date VARCHAR(60), IN to_date VARCHAR(60))
BEGIN
  DECLARE v_from DATETIME;
  DECLARE v_to DATETIME;
  SET v_from = DATE(IFNULL(fn_psl_date(from_date), DATE_FORMAT(NOW(), '%Y-%m-01')));
  SET v_to = DATE(IFNULL(fn_psl_date(to_date), LAST_DAY(v_from)));
  CALL psl_target_stats(user_id, dealer_id, company_id, v_from, v_to + INTERVAL 1 DAY,
                        CONCAT(DATE_FORMAT(v_from, '%d-%m-%Y'), ' to ', DATE_FORMAT(v_to, '%d-%m-%Y')));
END $$

-- ---------------------------------------------------------------- consent and SMS

-- SMS templates: all, or the one named
DROP PROCEDURE IF EXISTS usp_fetch_sms_text $$
CREATE PROCEDURE usp_fetch_sms_text(IN Template_name VARCHAR(200))
BEGIN
  SELECT t.template_id, t.template_name, t.sms_text
    FROM mst_sms_template t
   WHERE t.is_active = 1 AND (Template_name IS NULL OR t.template_name = Template_name)
   ORDER BY t.sms_template_row_id;
END $$

DROP PROCEDURE IF EXISTS adm_Insert_SMS_Log $$
CREATE PROCEDURE adm_Insert_SMS_Log(IN PhoneNumber VARCHAR(200), IN Templateid VARCHAR(50), IN TemplateName VARCHAR(200),
  IN Source VARCHAR(100), IN Module VARCHAR(100))
BEGIN
  INSERT INTO adm_sms_log (phone_number, template_id, template_name, source, module)
  VALUES (PhoneNumber, Templateid, TemplateName, Source, Module);
  SELECT LAST_INSERT_ID() AS result;
END $$

-- A consent link went to this mobile: counted on the consent row of the customer of the latest
-- lead with that mobile (made when missing).
DROP PROCEDURE IF EXISTS psl_consent_link_sent $$
CREATE PROCEDURE psl_consent_link_sent(IN p_mobile VARCHAR(20))
BEGIN
  DECLARE v_cust INT;
  SET v_cust = IFNULL((SELECT e.mst_customer_id FROM pre_enquiry e WHERE e.mob_number = p_mobile
                         AND e.mst_customer_id IS NOT NULL ORDER BY e.pre_enquiry_id DESC LIMIT 1),
                      (SELECT c.mst_customer_id FROM mst_customer c WHERE c.mob_number = p_mobile
                        ORDER BY c.mst_customer_id DESC LIMIT 1));
  IF v_cust IS NOT NULL THEN
    INSERT INTO mst_customer_consent (mst_customer_id, mob_number, is_consent, link_sent_count, last_link_sent)
    VALUES (v_cust, p_mobile, 'N', 1, NOW())
    ON DUPLICATE KEY UPDATE link_sent_count = link_sent_count + 1, last_link_sent = NOW();
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_save_consent_link_log $$
CREATE PROCEDURE usp_save_consent_link_log(IN mobile VARCHAR(20), IN url VARCHAR(1000))
BEGIN
  DECLARE v_id INT;
  INSERT INTO consent_link_log (mobile, url) VALUES (mobile, url);
  SET v_id = LAST_INSERT_ID();
  CALL psl_consent_link_sent(mobile);
  SELECT v_id AS result;
END $$

DROP PROCEDURE IF EXISTS usp_save_consent_link_log_api $$
CREATE PROCEDURE usp_save_consent_link_log_api(IN mobile VARCHAR(20), IN url VARCHAR(1000), IN language VARCHAR(50),
  IN apptype VARCHAR(100))
BEGIN
  DECLARE v_id INT;
  INSERT INTO consent_link_log (mobile, url, language, apptype) VALUES (mobile, url, language, apptype);
  SET v_id = LAST_INSERT_ID();
  CALL psl_consent_link_sent(mobile);
  SELECT v_id AS result;
END $$

-- Consent of a customer (custId, else the latest customer with mobile PhNum): a consent image
-- records consent given. Columns: isconsent (Y/N), consent_image.
DROP PROCEDURE IF EXISTS usp_customer_consent_table $$
CREATE PROCEDURE usp_customer_consent_table(IN PhNum VARCHAR(20), IN consent_image VARCHAR(300), IN custId INT)
BEGIN
  DECLARE v_cust INT;
  DECLARE v_img VARCHAR(300);
  SET v_img = NULLIF(TRIM(IFNULL(consent_image, '')), '');
  SET v_cust = IF(IFNULL(custId, 0) > 0, (SELECT c.mst_customer_id FROM mst_customer c WHERE c.mst_customer_id = custId),
                  (SELECT c.mst_customer_id FROM mst_customer c WHERE c.mob_number = PhNum
                    ORDER BY c.mst_customer_id DESC LIMIT 1));
  IF v_cust IS NOT NULL THEN
    INSERT INTO mst_customer_consent (mst_customer_id, mob_number, is_consent, consent_image, consent_date)
    VALUES (v_cust, IFNULL(PhNum, (SELECT c.mob_number FROM mst_customer c WHERE c.mst_customer_id = v_cust)),
            IF(v_img IS NULL, 'N', 'Y'), v_img, IF(v_img IS NULL, NULL, NOW()))
    ON DUPLICATE KEY UPDATE
      is_consent = IF(v_img IS NULL, is_consent, 'Y'),
      consent_date = IF(v_img IS NULL, consent_date, NOW()),
      consent_image = IFNULL(v_img, mst_customer_consent.consent_image),
      mob_number = IFNULL(VALUES(mob_number), mob_number),
      u_time = NOW();
  END IF;
  SELECT cc.is_consent AS isconsent, cc.consent_image FROM mst_customer_consent cc WHERE cc.mst_customer_id = v_cust;
END $$

-- Customers of the given leads (tbltype: [{"Ids": pre_enquiry_id}]) to text: @consent 1 those who
-- consented, 0 those who have not; @MFSL 1 gives them a consent row (links about to go out, counted
-- by the link log); @revert 1 keeps only
-- customers already sent a link (a reminder). Table 0: customerid, mst_customer_id, mobile,
-- LanguageType, LanguageId, pre_enquiry_id, customer_name. Table 1: the number of rows.
DROP PROCEDURE IF EXISTS usp_Get_MFSL_Consent_Records $$
CREATE PROCEDURE usp_Get_MFSL_Consent_Records(IN tbltype LONGTEXT, IN MFSL INT, IN consent INT, IN revert INT)
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tmp_psl_consent;
  CREATE TEMPORARY TABLE tmp_psl_consent AS
  SELECT CAST(c.mst_customer_id AS CHAR) AS customerid, c.mst_customer_id, MAX(e.mob_number) AS mobile,
         IFNULL(MAX(l.name), 'English') AS LanguageType, IFNULL(MAX(e.mst_language_id), 1) AS LanguageId,
         MAX(e.pre_enquiry_id) AS pre_enquiry_id, MAX(c.customer_name) AS customer_name
    FROM JSON_TABLE(IFNULL(tbltype, '[]'), '$[*]' COLUMNS (id INT PATH '$.Ids')) ids
    JOIN pre_enquiry e ON e.pre_enquiry_id = ids.id
    JOIN mst_customer c ON c.mst_customer_id = e.mst_customer_id
    LEFT JOIN mst_customer_consent cc ON cc.mst_customer_id = c.mst_customer_id
    LEFT JOIN mst_language l ON l.mst_language_id = e.mst_language_id
   WHERE IF(IFNULL(consent, 0) = 1, IFNULL(cc.is_consent, 'N') = 'Y', IFNULL(cc.is_consent, 'N') <> 'Y')
     AND (IFNULL(revert, 0) = 0 OR IFNULL(cc.link_sent_count, 0) > 0)
   GROUP BY c.mst_customer_id;

  IF IFNULL(MFSL, 0) = 1 THEN
    INSERT IGNORE INTO mst_customer_consent (mst_customer_id, mob_number, is_consent)
    SELECT t.mst_customer_id, t.mobile, 'N' FROM tmp_psl_consent t;
  END IF;

  SELECT t.* FROM tmp_psl_consent t ORDER BY t.mst_customer_id;
  SELECT COUNT(*) AS record_count FROM tmp_psl_consent;
  DROP TEMPORARY TABLE IF EXISTS tmp_psl_consent;
END $$

-- SendMessageOfConsent: the customer of the latest lead with this mobile number.
-- Columns: customerid, mst_customer_id, mobile, LanguageType, LanguageId (no row: unknown number).
DROP PROCEDURE IF EXISTS usp_validate_user_to_send_consent_msg $$
CREATE PROCEDURE usp_validate_user_to_send_consent_msg(IN mobilenumber VARCHAR(20))
BEGIN
  SELECT CAST(c.mst_customer_id AS CHAR) AS customerid, c.mst_customer_id, e.mob_number AS mobile,
         IFNULL(l.name, 'English') AS LanguageType, IFNULL(e.mst_language_id, 1) AS LanguageId
    FROM pre_enquiry e
    JOIN mst_customer c ON c.mst_customer_id = e.mst_customer_id
    LEFT JOIN mst_language l ON l.mst_language_id = e.mst_language_id
   WHERE e.mob_number = mobilenumber AND e.is_active = 1
   ORDER BY e.pre_enquiry_id DESC
   LIMIT 1;
END $$

-- GetConsentEnquiryStatus: consent state of the customer of the latest lead with this mobile.
-- Columns: customerid, enquirystatus, mobilenumber.
DROP PROCEDURE IF EXISTS usp_get_consent_enquiry_status $$
CREATE PROCEDURE usp_get_consent_enquiry_status(IN mobilenumber VARCHAR(20))
BEGIN
  SELECT c.mst_customer_id AS customerid,
         CASE WHEN cc.is_consent = 'Y' THEN 'Consent Received'
              WHEN IFNULL(cc.link_sent_count, 0) > 0 THEN 'Consent Link Sent'
              ELSE 'Consent Pending' END AS enquirystatus,
         e.mob_number AS mobilenumber
    FROM pre_enquiry e
    JOIN mst_customer c ON c.mst_customer_id = e.mst_customer_id
    LEFT JOIN mst_customer_consent cc ON cc.mst_customer_id = c.mst_customer_id
   WHERE e.mob_number = mobilenumber AND e.is_active = 1
   ORDER BY e.pre_enquiry_id DESC
   LIMIT 1;
END $$

-- ---------------------------------------------------------------- Vymo lead service

-- The stored token; IsTokenExpired Y once past its expiry. No row: no token yet.
DROP PROCEDURE IF EXISTS usp_vymo_token_details $$
CREATE PROCEDURE usp_vymo_token_details()
BEGIN
  SELECT t.token AS Token, IF(t.expires_at <= NOW(), 'Y', 'N') AS IsTokenExpired
    FROM vymo_token t ORDER BY t.vymo_token_id DESC LIMIT 1;
END $$

-- A new token, valid for an hour
DROP PROCEDURE IF EXISTS usp_vymo_token_update $$
CREATE PROCEDURE usp_vymo_token_update(IN token VARCHAR(2000))
BEGIN
  INSERT INTO vymo_token (token, expires_at) VALUES (token, NOW() + INTERVAL 1 HOUR);
  SELECT LAST_INSERT_ID() AS result;
END $$

-- GenerateVyomLead: the lead to push (its dealer must be mapped to a Vymo dealer; model_id, when
-- given, replaces the lead's model). Columns: customerName, MobileNo, VymoDealerID, VymoModelID,
-- CdmsModel, enquiry_no.
DROP PROCEDURE IF EXISTS usp_get_vymo_lead $$
CREATE PROCEDURE usp_get_vymo_lead(IN pre_enquiry_id INT, IN model_id INT, IN adm_dealer_id INT)
BEGIN
  SELECT TRIM(CONCAT_WS(' ', e.firstname, e.lastname)) AS customerName, e.mob_number AS MobileNo,
         vd.vymo_dealer_id AS VymoDealerID, vm.vymo_model_id AS VymoModelID, m.name AS CdmsModel, e.enquiry_no
    FROM pre_enquiry e
    JOIN vymo_dealer_mapping vd ON vd.adm_dealer_id = e.adm_dealer_id
    LEFT JOIN mst_model m ON m.mst_model_id = IF(IFNULL(model_id, 0) > 0, model_id, e.mst_model_id)
    LEFT JOIN vymo_model_mapping vm ON vm.mst_model_id = m.mst_model_id
   WHERE e.pre_enquiry_id = pre_enquiry_id
     AND (IFNULL(adm_dealer_id, 0) = 0 OR e.adm_dealer_id = adm_dealer_id);
END $$

-- GenerateVyomLeadInBulk: open leads of mapped dealers not yet given a Vymo lead id (100 a run).
DROP PROCEDURE IF EXISTS usp_get_vymo_lead_Temp $$
CREATE PROCEDURE usp_get_vymo_lead_Temp()
BEGIN
  SELECT TRIM(CONCAT_WS(' ', e.firstname, e.lastname)) AS customerName, e.mob_number AS MobileNo,
         vd.vymo_dealer_id AS VymoDealerID, vm.vymo_model_id AS VymoModelID, m.name AS CdmsModel, e.enquiry_no
    FROM pre_enquiry e
    JOIN vymo_dealer_mapping vd ON vd.adm_dealer_id = e.adm_dealer_id
    LEFT JOIN mst_model m ON m.mst_model_id = e.mst_model_id
    LEFT JOIN vymo_model_mapping vm ON vm.mst_model_id = e.mst_model_id
   WHERE e.current_stage <> 'CLOSED' AND e.is_active = 1
     AND NOT EXISTS (SELECT 1 FROM trn_vymo_lead vl WHERE vl.pre_enquiry_id = e.pre_enquiry_id
                       AND IFNULL(vl.vymo_lead_id, '') <> '')
   ORDER BY e.pre_enquiry_id
   LIMIT 100;
END $$

-- CDMSEnquiry (SaveCDMSEnquiryStatus, and after a push): the Vymo record of a lead, found by the
-- lead (enquiry_id, else enquiry number in field3) when known, else by vymo_lead_id (leads of one
-- phone share it); given values replace stored ones. Returns the record id; 0 when neither the
-- Vymo lead nor the enquiry is known.
DROP PROCEDURE IF EXISTS usp_Vymo_lead $$
CREATE PROCEDURE usp_Vymo_lead(IN vymo_lead_id VARCHAR(100), IN status VARCHAR(50), IN status_date VARCHAR(30),
  IN executive_name VARCHAR(200), IN executive_sap_code VARCHAR(50), IN enquiry_id BIGINT, IN field1 VARCHAR(100),
  IN field2 VARCHAR(20), IN field3 VARCHAR(40))
BEGIN
  DECLARE v_enq INT;
  DECLARE v_row INT;
  SET v_enq = (SELECT e.pre_enquiry_id FROM pre_enquiry e WHERE IFNULL(enquiry_id, 0) > 0 AND e.pre_enquiry_id = enquiry_id);
  IF v_enq IS NULL AND IFNULL(field3, '') <> '' THEN
    SET v_enq = (SELECT e.pre_enquiry_id FROM pre_enquiry e WHERE e.enquiry_no = field3);
  END IF;
  SET v_row = (SELECT vl.trn_vymo_lead_id FROM trn_vymo_lead vl
                WHERE v_enq IS NULL AND IFNULL(vymo_lead_id, '') <> '' AND vl.vymo_lead_id = vymo_lead_id
                ORDER BY vl.trn_vymo_lead_id DESC LIMIT 1);
  IF v_enq IS NOT NULL THEN
    SET v_row = (SELECT vl.trn_vymo_lead_id FROM trn_vymo_lead vl WHERE vl.pre_enquiry_id = v_enq
                  ORDER BY vl.trn_vymo_lead_id DESC LIMIT 1);
  END IF;

  IF v_row IS NOT NULL THEN
    UPDATE trn_vymo_lead vl
       SET vl.pre_enquiry_id = IFNULL(v_enq, vl.pre_enquiry_id),
           vl.enquiry_no = IFNULL((SELECT e.enquiry_no FROM pre_enquiry e WHERE e.pre_enquiry_id = v_enq), vl.enquiry_no),
           vl.vymo_lead_id = IFNULL(NULLIF(vymo_lead_id, ''), vl.vymo_lead_id),
           vl.track_record_id = IFNULL(NULLIF(field1, ''), vl.track_record_id),
           vl.success = IFNULL(NULLIF(field2, ''), vl.success),
           vl.status = IFNULL(NULLIF(status, ''), vl.status),
           vl.status_date = IFNULL(NULLIF(status_date, ''), vl.status_date),
           vl.executive_name = IFNULL(NULLIF(executive_name, ''), vl.executive_name),
           vl.executive_sap_code = IFNULL(NULLIF(executive_sap_code, ''), vl.executive_sap_code),
           vl.u_time = NOW()
     WHERE vl.trn_vymo_lead_id = v_row;
    SELECT v_row AS result;
  ELSEIF v_enq IS NOT NULL THEN
    INSERT INTO trn_vymo_lead (pre_enquiry_id, enquiry_no, vymo_lead_id, track_record_id, success, status, status_date,
      executive_name, executive_sap_code)
    SELECT v_enq, e.enquiry_no, NULLIF(vymo_lead_id, ''), NULLIF(field1, ''), NULLIF(field2, ''), NULLIF(status, ''),
           NULLIF(status_date, ''), NULLIF(executive_name, ''), NULLIF(executive_sap_code, '')
      FROM pre_enquiry e WHERE e.pre_enquiry_id = v_enq;
    SELECT LAST_INSERT_ID() AS result;
  ELSE
    SELECT 0 AS result;
  END IF;
END $$

-- Log of each push to the lead service (is_success 'Y' or the error)
DROP PROCEDURE IF EXISTS usp_save_MMFSL_Log $$
CREATE PROCEDURE usp_save_MMFSL_Log(IN cust_mobile VARCHAR(20), IN dealer_id INT, IN tractor_model_id INT,
  IN pre_enquiry_id INT, IN is_success VARCHAR(1000))
BEGIN
  INSERT INTO trn_vymo_push_log (cust_mobile, adm_dealer_id, tractor_model_id, pre_enquiry_id, is_success)
  VALUES (cust_mobile, dealer_id, tractor_model_id, pre_enquiry_id, is_success);
  SELECT LAST_INSERT_ID() AS result;
END $$

DELIMITER ;
