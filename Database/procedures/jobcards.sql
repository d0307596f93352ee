-- Service job cards and service invoices with receipts
-- Views the job card and invoice lists read (one per result-set kind; each list picks its columns)
CREATE OR REPLACE VIEW v_srv_jc_hdr AS
SELECT j.srv_jobcard_id, j.jobcard_no, j.is_inside, j.jobcard_status, j.cust_id,
       c.customer_name, c.father_name AS fathername, c.father_name,
       c.mst_state_id AS state_id, c.mst_district_id AS district_id, c.mst_tehsil_id AS tehsil_id, c.mst_village_id AS village_id,
       st.name AS state, d.name AS district, t.name AS tehsil, v.name AS village, c.address1 AS address,
       st.mst_state_id AS StateId, st.name AS StateName,
       d.name AS customer_district, t.name AS customer_tehsil, v.name AS customer_village, v.name AS location,
       DATE_FORMAT(j.job_date, '%d-%m-%Y') AS job_date, DATE_FORMAT(j.job_date, '%d-%m-%Y') AS jobcard_date,
       DATE_FORMAT(j.exp_del_date, '%d-%m-%Y') AS exp_del_date,
       DATE_FORMAT(j.jobcard_close_date, '%d-%m-%Y') AS jobcard_close_date,
       j.chasis_no, j.engine_no, j.veh_reg_no, m.code AS model_code, j.hours_driven, m.name AS name, m.image_name AS model_image,
       j.mst_model_id, j.mst_model_id AS model_id, m.name AS model_name,
       COALESCE(NULLIF(j.customer_phone, ''), c.mob_number) AS mob_number,
       DATE_FORMAT(j.failure_date, '%d-%m-%Y') AS failure_date, j.failure_hours, j.opr_failure_time_id,
       j.mechanic_id, j.mechanic2_id, j.bay_id,
       j.fr_lh_pressure, j.fr_rh_pressure, j.rr_lh_pressure, j.rr_rh_pressure, j.fuel_level, j.battery_voltage,
       j.cell_gravity_1, j.cell_gravity_2, j.cell_gravity_3, j.cell_gravity_4, j.cell_gravity_5, j.cell_gravity_6,
       DATE_FORMAT(p.job_date, '%d-%m-%Y') AS last_svc_date, COALESCE(j.last_svc_hours, p.hours_driven) AS last_svc_hours,
       DATE_FORMAT(j.service_due_date, '%d-%m-%Y') AS next_due_date, j.service_hours AS next_due_hours,
       j.est_amount, j.stand_by, j.delay_reason_id, j.other_delay_reason, j.additional_comments,
       j.brought_by, j.brought_by_phone,
       DATE_FORMAT(ch.sale_date, '%d-%m-%Y') AS purchase_date, DATE_FORMAT(ch.sale_date, '%d-%m-%Y') AS sales_date,
       j.job_type_id, j.service_type_id, CAST(SUBSTRING_INDEX(NULLIF(j.service_subtypes, ''), ',', 1) AS INT) AS service_subtype_id,
       j.service_class_id, j.branch_id, ch.install_hours, NULL AS pdi_hours,
       DATE_FORMAT(j.service_due_date, '%d-%m-%Y') AS service_due_date, j.service_hours,
       j.isRepairAlongService, j.appointment_no, j.warranty_type_id,
       DATE_FORMAT(GREATEST(DATE_ADD(ch.sale_date, INTERVAL 2 YEAR), IFNULL(wc.end_date, ch.sale_date)), '%d-%m-%Y') AS warranty_date,
       p.hours_driven AS prev_service_hours, DATE_FORMAT(p.failure_date, '%d-%m-%Y') AS prev_failure_date, p.failure_hours AS prev_failure_hours,
       IF(wc.end_date > DATE_ADD(ch.sale_date, INTERVAL 2 YEAR), 1, 0) AS ExtendedWarranty,
       (SELECT COUNT(*) FROM srv_jobcard x WHERE x.chasis_no = j.chasis_no AND x.srv_jobcard_id < j.srv_jobcard_id AND x.job_type_id = 2) AS PostSeasonServiceCount,
       (SELECT COUNT(*) FROM srv_jobcard x WHERE x.chasis_no = j.chasis_no AND x.srv_jobcard_id < j.srv_jobcard_id AND x.service_type_id = 1) AS FreeServicesCount,
       IF(j.job_type_id = 2, 'Y', 'N') AS isPostSeason, IF(j.service_type_id = 1, 'Y', 'N') AS isFreeServices,
       2000 AS WarrantyHours, DATE_FORMAT(DATE_ADD(ch.sale_date, INTERVAL 2 YEAR), '%d-%m-%Y') AS PostSeasonWarrantyDate,
       j.service_type_id AS ServiceType,
       j.adm_company_id, j.adm_dealer_id, j.is_machinery, j.job_date AS job_datetime, j.jobcard_close_date AS close_datetime
  FROM srv_jobcard j
  LEFT JOIN mst_customer c ON c.mst_customer_id = j.cust_id
  LEFT JOIN mst_state st ON st.mst_state_id = c.mst_state_id
  LEFT JOIN mst_district d ON d.mst_district_id = c.mst_district_id
  LEFT JOIN mst_tehsil t ON t.mst_tehsil_id = c.mst_tehsil_id
  LEFT JOIN mst_village v ON v.mst_village_id = c.mst_village_id
  LEFT JOIN mst_model m ON m.mst_model_id = j.mst_model_id
  LEFT JOIN trn_chassis ch ON ch.chasis_no = j.chasis_no
  LEFT JOIN (SELECT w.vin, MAX(COALESCE(w.warranty_end_date, w.warranty_start_date + INTERVAL w.warranty_period_months MONTH)) AS end_date
               FROM trn_warranty_coupon w GROUP BY w.vin) wc ON wc.vin = j.chasis_no
  LEFT JOIN srv_jobcard p ON p.srv_jobcard_id = (SELECT MAX(y.srv_jobcard_id) FROM srv_jobcard y
                                                  WHERE y.chasis_no = j.chasis_no AND y.srv_jobcard_id < j.srv_jobcard_id);

CREATE OR REPLACE VIEW v_srv_jc_complaint AS
SELECT k.jobcard_id, k.is_cust_complaint, k.jobcard_complaint_id, k.complaint_group_id, k.complaint_id,
       g.name AS compl_group, COALESCE(NULLIF(k.complaint_desc, ''), cm.name) AS compl_description, k.repeat_compl, k.created_stage
  FROM srv_jobcard_complaint k
  LEFT JOIN srv_mst_complaint_group g ON g.complaint_group_id = k.complaint_group_id
  LEFT JOIN srv_mst_complaint cm ON cm.complaint_id = k.complaint_id
 WHERE k.is_active = 1;

CREATE OR REPLACE VIEW v_srv_jc_job AS
SELECT jd.jobcard_id, jd.jobcard_complaint_id, jd.srv_jobcard_job_dtl_id, jd.operation_code_id, jd.job_description_id,
       jd.sublet, jd.sublet_id, jd.units, jd.job_rate, jd.is_fixed, jd.disc_value, jd.disc_amount, jd.total_amount,
       jd.tax_id, jd.tax_amount, jd.bill_to, jd.tax_percent, o.is_fixed_rate, o.default_rate, o.hours, o.sac_code, o.default_bill_to,
       o.code AS operation_code, o.name AS operation_name,
       sd.bill_no, DATE_FORMAT(sd.bill_date, '%d-%m-%Y') AS bill_date, sd.bill_amount, sd.charge_amount AS bill_charge, sd.total_amount AS bill_total
  FROM srv_jobcard_job_dtl jd
  LEFT JOIN srv_mst_operation o ON o.operation_code_id = jd.operation_code_id
  LEFT JOIN srv_jobcard_sublet_dtl sd ON sd.jobcard_job_dtl_id = jd.srv_jobcard_job_dtl_id
 WHERE jd.is_active = 1;

CREATE OR REPLACE VIEW v_srv_jc_oe AS
SELECT jd.jobcard_id, jd.srv_jobcard_job_dtl_id, IF(jd.oe_related = 'T', jd.oe_item_type_id, NULL) AS tyre_type_id,
       IF(jd.oe_related = 'T', NULL, jd.oe_item_type_id) AS make_group_id, jd.oe_make_id AS make_id,
       jd.oe_description AS labour_description, jd.oe_serialno AS serial_no
  FROM srv_jobcard_job_dtl jd
 WHERE jd.is_active = 1 AND jd.oe_related IN ('Y', 'T');

CREATE OR REPLACE VIEW v_srv_jc_sublet AS
SELECT sd.srv_jobcard_sublet_dtl_id, sd.jobcard_id, jd.operation_code_id, jd.job_description_id, jd.sublet_id,
       sd.jobcard_job_dtl_id, sd.bill_no, sd.bill_amount, DATE_FORMAT(sd.bill_date, '%d-%m-%Y') AS bill_date,
       sd.charge_amount, sd.total_amount, sd.bill_to
  FROM srv_jobcard_sublet_dtl sd
  JOIN srv_jobcard_job_dtl jd ON jd.srv_jobcard_job_dtl_id = sd.jobcard_job_dtl_id AND jd.is_active = 1;

CREATE OR REPLACE VIEW v_srv_jc_part AS
SELECT pd.jobcard_id, pd.srv_jobcard_part_dtl_id, pd.part_id AS srv_jobcard_part_id, pd.qty, pd.is_local,
       mt.material_code AS code, mt.name, COALESCE(NULLIF(pd.part_description, ''), mt.description) AS description,
       pd.sell_price, pd.mrp, pd.tax_id, pd.tax_amount, pd.disc_value, pd.disc_amount, pd.is_fixed, pd.total_amount,
       pd.tax_percent, pd.bill_to, 1 AS default_bill_to, mt.hsn_code, IF(pd.is_local = 'Y', 'N', 'Y') AS is_zalbevan,
       COALESCE(s.min_order_qty, 1) AS min_order_qty, COALESCE(s.stock, 0) AS stock_units
  FROM srv_jobcard_part_dtl pd
  JOIN srv_jobcard j ON j.srv_jobcard_id = pd.jobcard_id
  LEFT JOIN mst_material mt ON mt.mst_material_id = pd.part_id
  LEFT JOIN trn_spare_stock s ON s.branch_id = j.branch_id AND s.mst_material_id = pd.part_id;

CREATE OR REPLACE VIEW v_srv_jc_observation AS
SELECT ob.jobcard_id, ob.jobcard_complaint_id, ob.jobcard_observation_id, ob.act_complaint_id,
       COALESCE(NULLIF(ob.act_complaint_desc, ''), ac.name) AS actual_complaint, ob.observation_id,
       COALESCE(NULLIF(ob.observation_desc, ''), mo.name) AS observation, ob.remarks,
       COALESCE(k.is_cust_complaint, 'N') AS is_cust_complaint, k.complaint_group_id AS cust_complaint_group_id,
       k.complaint_id AS cust_complaint_id, g.name AS customer_complaint_group,
       COALESCE(NULLIF(k.complaint_desc, ''), cm.name) AS customer_complaint, COALESCE(k.repeat_compl, 'N') AS repeat_compl
  FROM srv_jobcard_observation ob
  LEFT JOIN srv_jobcard_complaint k ON k.jobcard_complaint_id = ob.jobcard_complaint_id AND k.is_active = 1
  LEFT JOIN srv_mst_complaint_group g ON g.complaint_group_id = k.complaint_group_id
  LEFT JOIN srv_mst_complaint cm ON cm.complaint_id = k.complaint_id
  LEFT JOIN srv_mst_complaint ac ON ac.complaint_id = ob.act_complaint_id
  LEFT JOIN srv_mst_observation mo ON mo.observation_id = ob.observation_id;

CREATE OR REPLACE VIEW v_srv_jc_accessory AS
SELECT a.jobcard_id, a.srv_jobcard_accessories_id, a.material_id, mt.material_code, mt.name AS material_name, a.qty
  FROM srv_jobcard_accessories a
  LEFT JOIN mst_material mt ON mt.mst_material_id = a.material_id
 WHERE a.is_active = 1;

CREATE OR REPLACE VIEW v_srv_jc_file AS
SELECT f.jobcard_id, f.jobcard_complaint_id, f.image_name, f.srv_jobcard_file_id, f.jobcard_accessories_id, f.context
  FROM srv_jobcard_file f
 WHERE f.is_active = 1;

CREATE OR REPLACE VIEW v_srv_jc_history AS
SELECT h.srv_jobcard_id AS jobcard_id, h.chasis_no, h.job_type_id AS job_type, st.name AS service_type, sst.name AS service_subtype,
       DATE_FORMAT(h.job_date, '%d-%m-%Y') AS service_date, h.hours_driven AS service_hours, h.jobcard_no,
       i.invoice_no, DATE_FORMAT(i.invoice_date, '%d-%m-%Y') AS invoice_date, i.grand_total AS invoice_amount
  FROM srv_jobcard h
  LEFT JOIN srv_mst_service_type st ON st.service_type_id = h.service_type_id
  LEFT JOIN srv_mst_service_subtype sst ON sst.service_subtype_id = CAST(SUBSTRING_INDEX(NULLIF(h.service_subtypes, ''), ',', 1) AS INT)
  LEFT JOIN srv_invoice i ON i.jobcard_id = h.srv_jobcard_id AND i.is_performa = 'N'
 WHERE h.jobcard_status IN ('C', 'P', 'I');

CREATE OR REPLACE VIEW v_srv_jc_invoice AS
SELECT i.jobcard_id, i.srv_invoice_id AS trn_sale_invoice_id, i.invoice_no, DATE_FORMAT(i.invoice_date, '%d-%m-%Y') AS invoice_date,
       i.is_performa, i.is_discount, i.charge_desc, i.is_fixed, i.charge_value, i.charge_amount,
       i.labr_reg_bill, i.parts_reg_bill, i.labr_sublet_bill, i.parts_sublet_bill, i.labr_tax_bill, i.parts_tax_bill,
       i.labr_discount_bill, i.parts_discount_bill, i.labr_wrnty_nonbill, i.parts_wrnty_nonbill, i.labr_free_nonbill,
       i.parts_free_nonbill, i.labr_redo_nonbill, i.parts_redo_nonbill, i.labr_tax_nonbill, i.parts_tax_nonbill,
       i.labr_discount_nonbill, i.parts_discount_nonbill, i.grand_total
  FROM srv_invoice i;
-- ---------------------------------------------------------------------------------------------
-- Helpers (the user check is presales.sql's fn_psl_valid_user)
-- Next job card number of a dealer: JC-<dealer code>-<serial>
DROP FUNCTION IF EXISTS srv_next_jobcard_no;
DELIMITER $$
CREATE FUNCTION srv_next_jobcard_no(p_dealer INT) RETURNS VARCHAR(40) READS SQL DATA
BEGIN
  RETURN CONCAT('JC-', (SELECT code FROM adm_dealer WHERE adm_dealer_id = p_dealer), '-',
                LPAD((SELECT COUNT(*) + 1 FROM srv_jobcard WHERE adm_dealer_id = p_dealer), 5, '0'));
END$$
DELIMITER ;

-- Stage I: open (or edit while in stage I) job cards; each complaint of the batch goes to its own job card (jobcard_n: the card's place in the batch).
-- A chassis the dealer never sold (not in trn_chassis) needs the customer id sent with it.
DROP PROCEDURE IF EXISTS srv_jobcard_stage1_save;
DELIMITER $$
CREATE PROCEDURE srv_jobcard_stage1_save(IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT,
  IN p_cards LONGTEXT, IN p_complaints LONGTEXT, IN p_repair TINYINT, IN p_appointment_no VARCHAR(40),
  IN p_warranty_type INT, IN p_custom_subtype VARCHAR(100), IN p_machinery TINYINT)
BEGIN
  DECLARE done INT DEFAULT 0;
  DECLARE v_n, v_jc, v_cust, v_existing, v_new INT;
  DECLARE v_chasis VARCHAR(50);
  DECLARE v_status VARCHAR(2);
  DECLARE cur CURSOR FOR SELECT n FROM tmp_s1 ORDER BY n;
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET done = 1;
  DROP TEMPORARY TABLE IF EXISTS tmp_s1;
  CREATE TEMPORARY TABLE tmp_s1 AS
  SELECT * FROM JSON_TABLE(COALESCE(p_cards, '[]'), '$[*]' COLUMNS (
    n FOR ORDINALITY,
    jobcard_id INT PATH '$.jobcard_id', customer_id INT PATH '$.customer_id', customer_phone VARCHAR(20) PATH '$.customer_phone',
    appointment_id INT PATH '$.appointment_id', appointment_date DATETIME PATH '$.appointment_date', model_id INT PATH '$.model_id',
    chasis_no VARCHAR(50) PATH '$.chasis_no', engine_no VARCHAR(50) PATH '$.engine_no', registration_no VARCHAR(30) PATH '$.registration_no',
    jobcard_date DATETIME PATH '$.jobcard_date', hours_driven INT PATH '$.hours_driven', failure_date DATETIME PATH '$.failure_date',
    failure_hours INT PATH '$.failure_hours', jobtype_id INT PATH '$.jobtype_id', service_type_id INT PATH '$.service_type_id',
    service_subtypes VARCHAR(100) PATH '$.service_subtypes', operation_at_fialure INT PATH '$.operation_at_fialure',
    is_inside_workshop VARCHAR(1) PATH '$.is_inside_workshop', is_normal_service VARCHAR(1) PATH '$.is_normal_service',
    workshop_branch_id INT PATH '$.workshop_branch_id', est_cost DECIMAL(18,2) PATH '$.est_cost', exp_del_date DATETIME PATH '$.exp_del_date',
    is_standby_tractor VARCHAR(1) PATH '$.is_standby_tractor', sync_id BIGINT PATH '$.sync_id', class_id INT PATH '$.class_id',
    brought_by VARCHAR(100) PATH '$.brought_by', brought_by_phone VARCHAR(20) PATH '$.brought_by_phone', advisor_id INT PATH '$.advisor_id',
    fuel_level INT PATH '$.fuel_level', service_due_date DATETIME PATH '$.service_due_date', service_due_hours INT PATH '$.service_due_hours',
    front_right_tyre_pressure DECIMAL(10,2) PATH '$.front_right_tyre_pressure', front_left_tyre_pressure DECIMAL(10,2) PATH '$.front_left_tyre_pressure',
    rear_right_tyre_pressure DECIMAL(10,2) PATH '$.rear_right_tyre_pressure', rear_left_tyre_pressure DECIMAL(10,2) PATH '$.rear_left_tyre_pressure',
    battery_voltage DECIMAL(10,2) PATH '$.battery_voltage',
    g1 DECIMAL(10,3) PATH '$.battery_celgravity1', g2 DECIMAL(10,3) PATH '$.battery_celgravity2', g3 DECIMAL(10,3) PATH '$.battery_celgravity3',
    g4 DECIMAL(10,3) PATH '$.battery_celgravity4', g5 DECIMAL(10,3) PATH '$.battery_celgravity5', g6 DECIMAL(10,3) PATH '$.battery_celgravity6',
    last_svc_hours INT PATH '$.last_svc_hours', is_web VARCHAR(1) PATH '$.is_web')) t;
  DROP TEMPORARY TABLE IF EXISTS tmp_s1_res;
  CREATE TEMPORARY TABLE tmp_s1_res (n INT, jobcard_id INT, status INT, code VARCHAR(40), message VARCHAR(300), sync_id BIGINT);

  OPEN cur;
  rd: LOOP
    FETCH cur INTO v_n;
    IF done = 1 THEN LEAVE rd; END IF;
    SELECT COALESCE(jobcard_id, 0), chasis_no INTO v_jc, v_chasis FROM tmp_s1 WHERE n = v_n;
    IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
      INSERT INTO tmp_s1_res SELECT v_n, v_jc, -1, NULL, 'Invalid user', sync_id FROM tmp_s1 WHERE n = v_n;
    ELSEIF v_jc > 0 THEN
      SELECT jobcard_status INTO v_status FROM srv_jobcard WHERE srv_jobcard_id = v_jc AND adm_dealer_id = p_dealer;
      IF v_status IS NULL THEN
        INSERT INTO tmp_s1_res SELECT v_n, v_jc, -2, NULL, 'Invalid Jobcard', sync_id FROM tmp_s1 WHERE n = v_n;
      ELSEIF v_status <> '1' THEN
        INSERT INTO tmp_s1_res SELECT v_n, v_jc, -3, NULL, 'Jobcard is no longer in Stage I', sync_id FROM tmp_s1 WHERE n = v_n;
      ELSE
        UPDATE srv_jobcard j JOIN tmp_s1 t ON t.n = v_n
           SET j.hours_driven = t.hours_driven, j.failure_date = t.failure_date, j.failure_hours = t.failure_hours,
               j.job_type_id = t.jobtype_id, j.service_type_id = t.service_type_id, j.service_subtypes = t.service_subtypes,
               j.opr_failure_time_id = t.operation_at_fialure, j.is_inside = t.is_inside_workshop, j.est_amount = t.est_cost,
               j.exp_del_date = t.exp_del_date, j.stand_by = t.is_standby_tractor, j.brought_by = t.brought_by,
               j.brought_by_phone = t.brought_by_phone, j.fuel_level = t.fuel_level, j.veh_reg_no = t.registration_no,
               j.service_due_date = t.service_due_date, j.service_hours = t.service_due_hours,
               j.u_by = p_user, j.u_time = NOW()
         WHERE j.srv_jobcard_id = v_jc;
        INSERT INTO tmp_s1_res SELECT v_n, v_jc, 1, jobcard_no, 'Jobcard updated', (SELECT sync_id FROM tmp_s1 WHERE n = v_n)
          FROM srv_jobcard WHERE srv_jobcard_id = v_jc;
      END IF;
    ELSEIF EXISTS (SELECT 1 FROM srv_jobcard j JOIN tmp_s1 t ON t.n = v_n AND t.sync_id <> 0 AND j.sync_id = t.sync_id WHERE j.adm_dealer_id = p_dealer) THEN
      -- a sync id already saved means the app sends the same job card again: the saved one is returned
      INSERT INTO tmp_s1_res SELECT v_n, j.srv_jobcard_id, 1, j.jobcard_no, 'Jobcard already saved', j.sync_id
        FROM srv_jobcard j JOIN tmp_s1 t ON t.n = v_n AND j.sync_id = t.sync_id WHERE j.adm_dealer_id = p_dealer ORDER BY j.srv_jobcard_id LIMIT 1;
    ELSE
      SELECT COUNT(*) INTO v_existing FROM srv_jobcard WHERE chasis_no = v_chasis AND jobcard_status IN ('1', '2', 'C', 'P');
      SELECT MAX(mst_customer_id) INTO v_cust FROM trn_chassis WHERE chasis_no = v_chasis;
      IF v_chasis IS NULL OR v_chasis = ''
         OR (NOT EXISTS (SELECT 1 FROM trn_chassis WHERE chasis_no = v_chasis) AND COALESCE((SELECT customer_id FROM tmp_s1 WHERE n = v_n), 0) = 0) THEN
        INSERT INTO tmp_s1_res SELECT v_n, 0, -2, NULL, 'Invalid Chassis Number', sync_id FROM tmp_s1 WHERE n = v_n;
      ELSEIF v_existing > 0 THEN
        INSERT INTO tmp_s1_res SELECT v_n, 0, -3, NULL, 'A jobcard is already open for this chassis number', sync_id FROM tmp_s1 WHERE n = v_n;
      ELSE
        INSERT INTO srv_jobcard (adm_company_id, adm_dealer_id, branch_id, workshop_branch_id, is_machinery, jobcard_no, jobcard_status,
            is_inside, is_normal_service, is_web, cust_id, customer_phone, appointment_id, appointment_date, appointment_no, mst_model_id,
            chasis_no, engine_no, veh_reg_no, job_date, exp_del_date, hours_driven, failure_date, failure_hours, opr_failure_time_id,
            job_type_id, service_type_id, service_subtypes, custom_service_subtype, service_class_id, warranty_type_id, isRepairAlongService,
            est_amount, stand_by, brought_by, brought_by_phone, advisor_id, fuel_level,
            fr_lh_pressure, fr_rh_pressure, rr_lh_pressure, rr_rh_pressure, battery_voltage,
            cell_gravity_1, cell_gravity_2, cell_gravity_3, cell_gravity_4, cell_gravity_5, cell_gravity_6,
            last_svc_hours, service_due_date, service_hours, sync_id, c_by)
        SELECT p_company, p_dealer, p_branch, NULLIF(t.workshop_branch_id, 0), p_machinery, srv_next_jobcard_no(p_dealer), '1',
            t.is_inside_workshop, t.is_normal_service, t.is_web, COALESCE(NULLIF(t.customer_id, 0), v_cust), t.customer_phone,
            NULLIF(t.appointment_id, 0), IF(YEAR(t.appointment_date) < 1901, NULL, t.appointment_date), p_appointment_no,
            COALESCE(NULLIF(t.model_id, 0), (SELECT mst_model_id FROM trn_chassis WHERE chasis_no = v_chasis)),
            t.chasis_no, t.engine_no, t.registration_no, IF(t.jobcard_date IS NULL OR YEAR(t.jobcard_date) < 1901, NOW(), t.jobcard_date),
            IF(YEAR(t.exp_del_date) < 1901, NULL, t.exp_del_date), t.hours_driven, IF(YEAR(t.failure_date) < 1901, NULL, t.failure_date), t.failure_hours, t.operation_at_fialure,
            t.jobtype_id, t.service_type_id, t.service_subtypes, p_custom_subtype, t.class_id, p_warranty_type, COALESCE(p_repair, 0),
            t.est_cost, t.is_standby_tractor, t.brought_by, t.brought_by_phone, t.advisor_id, t.fuel_level,
            t.front_left_tyre_pressure, t.front_right_tyre_pressure, t.rear_left_tyre_pressure, t.rear_right_tyre_pressure, t.battery_voltage,
            t.g1, t.g2, t.g3, t.g4, t.g5, t.g6, t.last_svc_hours, t.service_due_date, t.service_due_hours, t.sync_id, p_user
          FROM tmp_s1 t WHERE t.n = v_n;
        SET v_new = LAST_INSERT_ID();
        INSERT INTO tmp_s1_res SELECT v_n, v_new, 1, jobcard_no, 'Jobcard saved', sync_id FROM srv_jobcard WHERE srv_jobcard_id = v_new;
      END IF;
    END IF;
  END LOOP;
  CLOSE cur;

  -- complaints: a new one goes to its saved job card of the batch, an existing one is updated
  SELECT MIN(jobcard_id) INTO v_jc FROM tmp_s1_res WHERE status > 0 AND message <> 'Jobcard already saved';
  IF v_jc IS NOT NULL AND p_complaints IS NOT NULL THEN
    INSERT INTO srv_jobcard_complaint (jobcard_id, is_cust_complaint, complaint_group_id, complaint_id, complaint_desc, repeat_compl, created_stage, c_by)
    SELECT r.jobcard_id, 'Y', c.grp, c.cmp, c.descr, COALESCE(c.rep, 'N'), 1, p_user
      FROM JSON_TABLE(p_complaints, '$[*]' COLUMNS (id INT PATH '$.JobCardComplaintId', grp INT PATH '$.CustComplaintGroupId',
             cmp INT PATH '$.CustComplaints', descr VARCHAR(500) PATH '$.CustComplaintDecp', rep VARCHAR(1) PATH '$.IsRepeatComplaint',
             n INT PATH '$.jobcard_n')) c
      JOIN tmp_s1_res r ON r.n = c.n AND r.status > 0 AND r.message <> 'Jobcard already saved'
     WHERE COALESCE(c.id, 0) = 0;
    UPDATE srv_jobcard_complaint k
      JOIN JSON_TABLE(p_complaints, '$[*]' COLUMNS (id INT PATH '$.JobCardComplaintId', grp INT PATH '$.CustComplaintGroupId',
             cmp INT PATH '$.CustComplaints', descr VARCHAR(500) PATH '$.CustComplaintDecp', rep VARCHAR(1) PATH '$.IsRepeatComplaint')) c
        ON c.id = k.jobcard_complaint_id
       SET k.complaint_group_id = c.grp, k.complaint_id = c.cmp, k.complaint_desc = c.descr, k.repeat_compl = COALESCE(c.rep, 'N')
     WHERE c.id > 0;
  END IF;
  SELECT jobcard_id, status, code, message, sync_id FROM tmp_s1_res ORDER BY n;
  DROP TEMPORARY TABLE tmp_s1;
  DROP TEMPORARY TABLE tmp_s1_res;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_api_save_jobcard_stage1_get_new;
DELIMITER $$
CREATE PROCEDURE usp_api_save_jobcard_stage1_get_new(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_new_jobcard LONGTEXT, IN tbl_jobcard_complaint LONGTEXT, IN isRepairAlongService TINYINT, IN appointment_no VARCHAR(40), IN warranty_type_id INT)
BEGIN
  CALL srv_jobcard_stage1_save(user_id, branch_id, dealer_id, company_id, tbl_new_jobcard, tbl_jobcard_complaint, isRepairAlongService,
                               appointment_no, warranty_type_id, NULL, 0);
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_api_save_jobcard_stage1_get_new_machinery;
DELIMITER $$
CREATE PROCEDURE usp_api_save_jobcard_stage1_get_new_machinery(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_new_jobcard LONGTEXT, IN tbl_jobcard_complaint LONGTEXT, IN isRepairAlongService TINYINT, IN CustomServiceSubtype VARCHAR(100))
BEGIN
  CALL srv_jobcard_stage1_save(user_id, branch_id, dealer_id, company_id, tbl_new_jobcard, tbl_jobcard_complaint, isRepairAlongService,
                               NULL, NULL, CustomServiceSubtype, 1);
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_api_save_jobcard_stage1_get;
DELIMITER $$
CREATE PROCEDURE usp_api_save_jobcard_stage1_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN tbl_new_jobcard LONGTEXT)
BEGIN
  CALL srv_jobcard_stage1_save(user_id, branch_id, dealer_id, company_id, tbl_new_jobcard, NULL, 0, NULL, NULL, NULL, 0);
END$$
DELIMITER ;

-- ---------------------------------------------------------------------------------------------
-- Stage II and close: header work details, actual complaints/observations, jobs (priced from the
-- operation master) and parts (priced from the material, issued from the branch's spares stock).
-- p_status: '2' keeps the card in stage II, 'C' closes it. p_mode picks the shape of the answer:
-- 1 = retval set then (jobcard_id, status, message); 2 = (jobcard_id, result, message); 3 = (jobcard_id, status, message).
DROP PROCEDURE IF EXISTS srv_jobcard_work_save;
DELIMITER $$
CREATE PROCEDURE srv_jobcard_work_save(IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT,
  IN p_hdr LONGTEXT, IN p_obs LONGTEXT, IN p_parts LONGTEXT, IN p_jobs LONGTEXT, IN p_mechanics VARCHAR(300),
  IN p_status VARCHAR(2), IN p_mode INT)
BEGIN
  DECLARE v_ok INT DEFAULT fn_psl_valid_user(p_user, p_dealer, p_company);
  DROP TEMPORARY TABLE IF EXISTS tmp_w_hdr;
  CREATE TEMPORARY TABLE tmp_w_hdr AS SELECT * FROM JSON_TABLE(COALESCE(p_hdr, '[]'), '$[*]' COLUMNS (
    jobcard_id INT PATH '$.jobcard_id', mechanic1_id INT PATH '$.mechanic1_id', mechanic2_id INT PATH '$.mechanic2_id',
    bay_id INT PATH '$.bay_id', fuel_level INT PATH '$.fuel_level', general_checklists VARCHAR(300) PATH '$.general_checklists',
    frp DECIMAL(10,2) PATH '$.front_right_tyre_pressure', flp DECIMAL(10,2) PATH '$.front_left_tyre_pressure',
    rrp DECIMAL(10,2) PATH '$.rear_right_tyre_pressure', rlp DECIMAL(10,2) PATH '$.rear_left_tyre_pressure',
    bv DECIMAL(10,2) PATH '$.battery_voltage', g1 DECIMAL(10,3) PATH '$.battery_celgravity1', g2 DECIMAL(10,3) PATH '$.battery_celgravity2',
    g3 DECIMAL(10,3) PATH '$.battery_celgravity3', g4 DECIMAL(10,3) PATH '$.battery_celgravity4', g5 DECIMAL(10,3) PATH '$.battery_celgravity5',
    g6 DECIMAL(10,3) PATH '$.battery_celgravity6', start_time DATETIME PATH '$.start_time', service_due_date DATETIME PATH '$.service_due_date',
    service_due_hours INT PATH '$.service_due_hours', close_date DATETIME PATH '$.close_date', delay_reason_id INT PATH '$.delay_reason_id',
    other_delay_reason VARCHAR(300) PATH '$.other_delay_reason', comments VARCHAR(500) PATH '$.comments',
    workshop_branch_id INT PATH '$.workshop_branch_id')) t;
  DROP TEMPORARY TABLE IF EXISTS tmp_w_res;
  CREATE TEMPORARY TABLE tmp_w_res (jobcard_id INT PRIMARY KEY, status INT, message VARCHAR(300));
  INSERT INTO tmp_w_res
  SELECT h.jobcard_id,
         CASE WHEN v_ok = 0 THEN -1 WHEN j.srv_jobcard_id IS NULL THEN -2 WHEN j.jobcard_status NOT IN ('1', '2') THEN -3 ELSE 1 END,
         CASE WHEN v_ok = 0 THEN 'Invalid user' WHEN j.srv_jobcard_id IS NULL THEN 'Invalid Jobcard'
              WHEN j.jobcard_status NOT IN ('1', '2') THEN 'Jobcard should be in Stage I or II' ELSE NULL END
    FROM tmp_w_hdr h LEFT JOIN srv_jobcard j ON j.srv_jobcard_id = h.jobcard_id AND j.adm_dealer_id = p_dealer
   GROUP BY h.jobcard_id;

  DROP TEMPORARY TABLE IF EXISTS tmp_w_parts;
  CREATE TEMPORARY TABLE tmp_w_parts AS SELECT p.jobcard_id, p.part_id, MAX(p.part_description) AS part_description,
         COALESCE(MAX(p.is_local), 'N') AS is_local, SUM(p.qty) AS qty
    FROM JSON_TABLE(COALESCE(p_parts, '[]'), '$[*]' COLUMNS (jobcard_id INT PATH '$.jobcard_id', part_id INT PATH '$.part_id',
         part_description VARCHAR(300) PATH '$.part_description', is_local VARCHAR(1) PATH '$.is_local', qty INT PATH '$.qty')) p
   GROUP BY p.jobcard_id, p.part_id;
  -- a non-local part needs the branch's stock (what the card already holds counts back in)
  UPDATE tmp_w_res r
     SET r.status = 0, r.message = (SELECT CONCAT('Insufficient stock for part ', COALESCE(m.material_code, p.part_id))
            FROM tmp_w_parts p JOIN srv_jobcard j ON j.srv_jobcard_id = p.jobcard_id
            LEFT JOIN mst_material m ON m.mst_material_id = p.part_id
            LEFT JOIN trn_spare_stock s ON s.branch_id = j.branch_id AND s.mst_material_id = p.part_id
           WHERE p.jobcard_id = r.jobcard_id AND p.is_local <> 'Y'
             AND p.qty > COALESCE(s.stock, 0) + COALESCE((SELECT SUM(o.qty) FROM srv_jobcard_part_dtl o
                   WHERE o.jobcard_id = p.jobcard_id AND o.part_id = p.part_id AND o.stock_issued = 1), 0)
           LIMIT 1)
   WHERE r.status = 1 AND EXISTS (SELECT 1 FROM tmp_w_parts p JOIN srv_jobcard j ON j.srv_jobcard_id = p.jobcard_id
            LEFT JOIN trn_spare_stock s ON s.branch_id = j.branch_id AND s.mst_material_id = p.part_id
           WHERE p.jobcard_id = r.jobcard_id AND p.is_local <> 'Y'
             AND p.qty > COALESCE(s.stock, 0) + COALESCE((SELECT SUM(o.qty) FROM srv_jobcard_part_dtl o
                   WHERE o.jobcard_id = p.jobcard_id AND o.part_id = p.part_id AND o.stock_issued = 1), 0));

  UPDATE srv_jobcard j JOIN tmp_w_hdr h ON h.jobcard_id = j.srv_jobcard_id JOIN tmp_w_res r ON r.jobcard_id = j.srv_jobcard_id AND r.status = 1
     SET j.mechanic_id = COALESCE(NULLIF(h.mechanic1_id, 0), j.mechanic_id), j.mechanic2_id = COALESCE(NULLIF(h.mechanic2_id, 0), j.mechanic2_id),
         j.bay_id = COALESCE(NULLIF(h.bay_id, 0), j.bay_id), j.fuel_level = COALESCE(h.fuel_level, j.fuel_level),
         j.general_checklists = COALESCE(h.general_checklists, j.general_checklists),
         j.fr_rh_pressure = COALESCE(h.frp, j.fr_rh_pressure), j.fr_lh_pressure = COALESCE(h.flp, j.fr_lh_pressure),
         j.rr_rh_pressure = COALESCE(h.rrp, j.rr_rh_pressure), j.rr_lh_pressure = COALESCE(h.rlp, j.rr_lh_pressure),
         j.battery_voltage = COALESCE(h.bv, j.battery_voltage),
         j.cell_gravity_1 = COALESCE(h.g1, j.cell_gravity_1), j.cell_gravity_2 = COALESCE(h.g2, j.cell_gravity_2),
         j.cell_gravity_3 = COALESCE(h.g3, j.cell_gravity_3), j.cell_gravity_4 = COALESCE(h.g4, j.cell_gravity_4),
         j.cell_gravity_5 = COALESCE(h.g5, j.cell_gravity_5), j.cell_gravity_6 = COALESCE(h.g6, j.cell_gravity_6),
         j.start_time = COALESCE(h.start_time, j.start_time),
         j.service_due_date = COALESCE(h.service_due_date, j.service_due_date), j.service_hours = COALESCE(NULLIF(h.service_due_hours, 0), j.service_hours),
         j.delay_reason_id = COALESCE(NULLIF(h.delay_reason_id, 0), j.delay_reason_id), j.other_delay_reason = COALESCE(h.other_delay_reason, j.other_delay_reason),
         j.additional_comments = COALESCE(h.comments, j.additional_comments),
         j.workshop_branch_id = COALESCE(NULLIF(h.workshop_branch_id, 0), j.workshop_branch_id),
         j.jobcard_status = p_status,
         j.jobcard_close_date = IF(p_status = 'C', IF(h.close_date IS NULL OR YEAR(h.close_date) < 1901, NOW(), h.close_date), j.jobcard_close_date),
         j.u_by = p_user, j.u_time = NOW();

  -- general checklist items and mechanics
  DELETE c FROM srv_jobcard_checklist c JOIN tmp_w_res r ON r.jobcard_id = c.jobcard_id AND r.status = 1
   WHERE EXISTS (SELECT 1 FROM tmp_w_hdr h WHERE h.jobcard_id = c.jobcard_id AND h.general_checklists IS NOT NULL);
  INSERT IGNORE INTO srv_jobcard_checklist (jobcard_id, gen_chklst_id)
  SELECT h.jobcard_id, CAST(x.v AS INT) FROM tmp_w_hdr h JOIN tmp_w_res r ON r.jobcard_id = h.jobcard_id AND r.status = 1
    JOIN JSON_TABLE(CONCAT('["', REPLACE(COALESCE(h.general_checklists, ''), ',', '","'), '"]'), '$[*]' COLUMNS (v VARCHAR(20) PATH '$')) x
   WHERE x.v <> '';
  IF p_mechanics IS NOT NULL AND p_mechanics <> '' THEN
    DELETE m FROM srv_jobcard_mechanic m JOIN tmp_w_res r ON r.jobcard_id = m.jobcard_id AND r.status = 1;
    INSERT IGNORE INTO srv_jobcard_mechanic (jobcard_id, mechanic_id)
    SELECT r.jobcard_id, CAST(x.v AS INT) FROM tmp_w_res r
      JOIN JSON_TABLE(CONCAT('["', REPLACE(p_mechanics, ',', '","'), '"]'), '$[*]' COLUMNS (v VARCHAR(20) PATH '$')) x
     WHERE r.status = 1 AND x.v <> '';
  END IF;

  -- actual complaints and observations: new rows added, known ones updated
  DROP TEMPORARY TABLE IF EXISTS tmp_w_obs;
  CREATE TEMPORARY TABLE tmp_w_obs AS SELECT * FROM JSON_TABLE(COALESCE(p_obs, '[]'), '$[*]' COLUMNS (
    jobcard_id INT PATH '$.jobcard_id', jobcard_observation_id INT PATH '$.jobcard_observation_id', jobcard_complaint_id INT PATH '$.jobcard_complaint_id',
    complaint_group_id INT PATH '$.complaint_group_id', complaint_id INT PATH '$.complaint_id', act_complaint_id INT PATH '$.act_complaint_id',
    observation_id INT PATH '$.observation_id', complaint_desc VARCHAR(500) PATH '$.complaint_desc', act_complaint_desc VARCHAR(500) PATH '$.act_complaint_desc',
    observation_desc VARCHAR(500) PATH '$.observation_desc', remarks VARCHAR(500) PATH '$.remarks', batchId INT PATH '$.batchId')) t;
  UPDATE srv_jobcard_observation o JOIN tmp_w_obs t ON t.jobcard_observation_id = o.jobcard_observation_id AND t.jobcard_id = o.jobcard_id
    JOIN tmp_w_res r ON r.jobcard_id = o.jobcard_id AND r.status = 1
     SET o.act_complaint_id = t.act_complaint_id, o.act_complaint_desc = t.act_complaint_desc, o.observation_id = t.observation_id,
         o.observation_desc = t.observation_desc, o.remarks = t.remarks;
  INSERT INTO srv_jobcard_observation (jobcard_id, jobcard_complaint_id, act_complaint_id, act_complaint_desc, observation_id, observation_desc, remarks)
  SELECT t.jobcard_id, COALESCE(t.jobcard_complaint_id, 0), t.act_complaint_id, t.act_complaint_desc, t.observation_id, t.observation_desc, t.remarks
    FROM tmp_w_obs t JOIN tmp_w_res r ON r.jobcard_id = t.jobcard_id AND r.status = 1
   WHERE COALESCE(t.jobcard_observation_id, 0) = 0;

  -- jobs: the sent list replaces the card's jobs
  IF p_jobs IS NOT NULL THEN
    UPDATE srv_jobcard_job_dtl d JOIN tmp_w_res r ON r.jobcard_id = d.jobcard_id AND r.status = 1 SET d.is_active = 0;
    INSERT INTO srv_jobcard_job_dtl (jobcard_id, jobcard_complaint_id, operation_code_id, job_description_id, sublet, sublet_id,
        oe_related, oe_item_type_id, oe_make_id, oe_description, oe_serialno, units, job_rate, is_fixed, tax_id, tax_percent, tax_amount, total_amount, bill_to)
    SELECT x.jobcard_id, COALESCE(x.jobcard_complaint_id, 0), x.operation_code_id, x.job_description_id, COALESCE(NULLIF(x.sublet, ''), 'N'), NULLIF(x.sublet_id, 0),
           NULLIF(x.oe_related, ''), NULLIF(x.oe_item_type_id, 0), NULLIF(x.oe_make_id, 0), x.oe_description, x.oe_serialno,
           COALESCE(o.hours, 1), COALESCE(o.default_rate, 0), COALESCE(o.is_fixed_rate, 'Y'), o.tax_id, COALESCE(o.tax_percent, 0),
           ROUND(COALESCE(o.hours, 1) * COALESCE(o.default_rate, 0) * COALESCE(o.tax_percent, 0) / 100, 2),
           ROUND(COALESCE(o.hours, 1) * COALESCE(o.default_rate, 0) * (1 + COALESCE(o.tax_percent, 0) / 100), 2), COALESCE(o.default_bill_to, 1)
      FROM JSON_TABLE(p_jobs, '$[*]' COLUMNS (jobcard_id INT PATH '$.jobcard_id', operation_code_id INT PATH '$.operation_code_id',
             job_description_id INT PATH '$.job_description_id', sublet VARCHAR(1) PATH '$.sublet', sublet_id INT PATH '$.sublet_id',
             oe_related VARCHAR(1) PATH '$.oe_related', oe_item_type_id INT PATH '$.oe_item_type_id', oe_make_id INT PATH '$.oe_make_id',
             oe_description VARCHAR(300) PATH '$.oe_description', oe_serialno VARCHAR(100) PATH '$.oe_serialno',
             jobcard_complaint_id INT PATH '$.jobcard_complaint_id')) x
      JOIN tmp_w_res r ON r.jobcard_id = x.jobcard_id AND r.status = 1
      LEFT JOIN srv_mst_operation o ON o.operation_code_id = x.operation_code_id;
  END IF;

  -- parts: the sent list replaces the card's parts; stock goes back for the old ones and out for the new ones
  IF p_parts IS NOT NULL THEN
    UPDATE trn_spare_stock s JOIN (SELECT j.branch_id, d.part_id, SUM(d.qty) AS qty FROM srv_jobcard_part_dtl d
             JOIN srv_jobcard j ON j.srv_jobcard_id = d.jobcard_id JOIN tmp_w_res r ON r.jobcard_id = d.jobcard_id AND r.status = 1
            WHERE d.stock_issued = 1 GROUP BY j.branch_id, d.part_id) b ON b.branch_id = s.branch_id AND b.part_id = s.mst_material_id
       SET s.stock = s.stock + b.qty;
    DELETE d FROM srv_jobcard_part_dtl d JOIN tmp_w_res r ON r.jobcard_id = d.jobcard_id AND r.status = 1;
    INSERT INTO srv_jobcard_part_dtl (jobcard_id, part_id, part_description, is_local, qty, mrp, sell_price, tax_percent, tax_amount, total_amount, bill_to, stock_issued)
    SELECT p.jobcard_id, p.part_id, p.part_description, p.is_local, p.qty, COALESCE(m.mrp, 0), COALESCE(m.sell_price, 0), COALESCE(m.tax_percent, 0),
           ROUND(p.qty * COALESCE(m.sell_price, 0) * COALESCE(m.tax_percent, 0) / 100, 2),
           ROUND(p.qty * COALESCE(m.sell_price, 0) * (1 + COALESCE(m.tax_percent, 0) / 100), 2), 1, IF(p.is_local = 'Y', 0, 1)
      FROM tmp_w_parts p JOIN tmp_w_res r ON r.jobcard_id = p.jobcard_id AND r.status = 1
      LEFT JOIN mst_material m ON m.mst_material_id = p.part_id;
    UPDATE trn_spare_stock s JOIN (SELECT j.branch_id, d.part_id, SUM(d.qty) AS qty FROM srv_jobcard_part_dtl d
             JOIN srv_jobcard j ON j.srv_jobcard_id = d.jobcard_id JOIN tmp_w_res r ON r.jobcard_id = d.jobcard_id AND r.status = 1
            WHERE d.stock_issued = 1 GROUP BY j.branch_id, d.part_id) b ON b.branch_id = s.branch_id AND b.part_id = s.mst_material_id
       SET s.stock = s.stock - b.qty;
  END IF;

  UPDATE tmp_w_res SET message = IF(p_status = 'C', 'Jobcard closed', 'Jobcard stage II saved') WHERE status = 1;
  IF p_mode = 1 THEN
    SELECT IF(v_ok = 0, -1, 1) AS retval;
    SELECT jobcard_id, status, message FROM tmp_w_res;
  ELSEIF p_mode = 2 THEN
    SELECT jobcard_id, status AS result, message FROM tmp_w_res;
  ELSE
    SELECT jobcard_id, status, message FROM tmp_w_res;
  END IF;
  DROP TEMPORARY TABLE tmp_w_hdr; DROP TEMPORARY TABLE tmp_w_res; DROP TEMPORARY TABLE tmp_w_parts; DROP TEMPORARY TABLE tmp_w_obs;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_api_service_save_jobcard_stage2_close_new;
DELIMITER $$
CREATE PROCEDURE usp_api_service_save_jobcard_stage2_close_new(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_jobcard_stage2 LONGTEXT, IN tbl_jobcard_stage2_complaint LONGTEXT, IN tbl_jobcard_stage2_part LONGTEXT, IN tbl_jobcard_close_job LONGTEXT, IN mechanic_ids VARCHAR(300))
BEGIN
  CALL srv_jobcard_work_save(user_id, branch_id, dealer_id, company_id, tbl_jobcard_stage2, tbl_jobcard_stage2_complaint,
                             tbl_jobcard_stage2_part, tbl_jobcard_close_job, mechanic_ids, 'C', 1);
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_service_save_jobcard_stage2_close_new_Machinery;
DELIMITER $$
CREATE PROCEDURE usp_api_service_save_jobcard_stage2_close_new_Machinery(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_jobcard_stage2 LONGTEXT, IN tbl_jobcard_stage2_complaint LONGTEXT, IN tbl_jobcard_stage2_part LONGTEXT, IN tbl_jobcard_close_job LONGTEXT, IN mechanic_ids VARCHAR(300))
BEGIN
  CALL srv_jobcard_work_save(user_id, branch_id, dealer_id, company_id, tbl_jobcard_stage2, tbl_jobcard_stage2_complaint,
                             tbl_jobcard_stage2_part, tbl_jobcard_close_job, mechanic_ids, 'C', 1);
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_service_save_jobcard_stage2;
DELIMITER $$
CREATE PROCEDURE usp_api_service_save_jobcard_stage2(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_jobcard_stage2 LONGTEXT, IN tbl_jobcard_stage2_complaint LONGTEXT, IN tbl_jobcard_stage2_part LONGTEXT)
BEGIN
  CALL srv_jobcard_work_save(user_id, branch_id, dealer_id, company_id, tbl_jobcard_stage2, tbl_jobcard_stage2_complaint,
                             tbl_jobcard_stage2_part, NULL, NULL, '2', 1);
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_service_save_jobcard_close;
DELIMITER $$
CREATE PROCEDURE usp_api_service_save_jobcard_close(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_jobcard_close LONGTEXT, IN tbl_jobcard_close_job LONGTEXT)
BEGIN
  CALL srv_jobcard_work_save(user_id, branch_id, dealer_id, company_id, tbl_jobcard_close, NULL, NULL, tbl_jobcard_close_job, NULL, 'C', 1);
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_save_jobcard_stage2_get;
DELIMITER $$
CREATE PROCEDURE usp_api_save_jobcard_stage2_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_jobcard_stage2 LONGTEXT, IN tbl_jobcard_stage2_jobs LONGTEXT, IN tbl_jobcard_stage2_parts LONGTEXT)
BEGIN
  CALL srv_jobcard_work_save(user_id, branch_id, dealer_id, company_id, tbl_jobcard_stage2, NULL, tbl_jobcard_stage2_parts,
                             tbl_jobcard_stage2_jobs, NULL, '2', 2);
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_close_jobcard_stage2_get;
DELIMITER $$
CREATE PROCEDURE usp_api_close_jobcard_stage2_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_close_jobcard_stage2 LONGTEXT, IN tbl_jobcard_act_complaint LONGTEXT)
BEGIN
  CALL srv_jobcard_work_save(user_id, branch_id, dealer_id, company_id, tbl_close_jobcard_stage2, tbl_jobcard_act_complaint, NULL, NULL, NULL, 'C', 3);
END$$
DELIMITER ;

-- ---------------------------------------------------------------------------------------------
-- A customer complaint added to a job card (stage I, or stage II/closed with created_stage 2), with its pictures.
-- result: the complaint id, or -1 user, -2 job card, -3 stage, -4 complaint, -5 same complaint already there
DROP PROCEDURE IF EXISTS srv_jobcard_complaint_add;
DELIMITER $$
CREATE PROCEDURE srv_jobcard_complaint_add(IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_jc INT, IN p_grp INT, IN p_cmp INT,
  IN p_desc VARCHAR(500), IN p_repeat VARCHAR(1), IN p_files VARCHAR(2000), IN p_id INT, IN p_stage INT)
BEGIN
  DECLARE v_status VARCHAR(2);
  DECLARE v_id INT DEFAULT COALESCE(p_id, 0);
  SELECT jobcard_status INTO v_status FROM srv_jobcard WHERE srv_jobcard_id = p_jc AND adm_dealer_id = p_dealer;
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN SELECT -1 AS result;
  ELSEIF v_status IS NULL THEN SELECT -2 AS result;
  ELSEIF (p_stage = 1 AND v_status NOT IN ('1', '2', 'C')) OR (p_stage = 2 AND v_status NOT IN ('1', '2', 'C')) THEN SELECT -3 AS result;
  ELSEIF NOT EXISTS (SELECT 1 FROM srv_mst_complaint WHERE complaint_id = p_cmp AND complaint_group_id = p_grp) THEN SELECT -4 AS result;
  ELSEIF EXISTS (SELECT 1 FROM srv_jobcard_complaint WHERE jobcard_id = p_jc AND complaint_id = p_cmp AND is_active = 1
                   AND jobcard_complaint_id <> v_id) THEN SELECT -5 AS result;
  ELSE
    IF v_id > 0 THEN
      UPDATE srv_jobcard_complaint SET complaint_group_id = p_grp, complaint_id = p_cmp, complaint_desc = p_desc, repeat_compl = COALESCE(p_repeat, 'N')
       WHERE jobcard_complaint_id = v_id AND jobcard_id = p_jc;
    ELSE
      INSERT INTO srv_jobcard_complaint (jobcard_id, is_cust_complaint, complaint_group_id, complaint_id, complaint_desc, repeat_compl, created_stage, c_by)
      VALUES (p_jc, 'Y', p_grp, p_cmp, p_desc, COALESCE(p_repeat, 'N'), p_stage, p_user);
      SET v_id = LAST_INSERT_ID();
    END IF;
    INSERT INTO srv_jobcard_file (jobcard_id, jobcard_complaint_id, context, image_name, c_by)
    SELECT p_jc, v_id, 'C', f.v, p_user
      FROM JSON_TABLE(CONCAT('["', REPLACE(COALESCE(p_files, ''), '|', '","'), '"]'), '$[*]' COLUMNS (v VARCHAR(300) PATH '$')) f WHERE f.v <> '';
    SELECT v_id AS result;
  END IF;
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_save_jobcard_stage1_complaint_get;
DELIMITER $$
CREATE PROCEDURE usp_api_save_jobcard_stage1_complaint_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN jobcard_id INT,
  IN cust_complaint_group_id INT, IN cust_complaint_id INT, IN cust_complaint_decp VARCHAR(500), IN cust_complaint_is_repeat VARCHAR(1),
  IN complaint_files VARCHAR(2000), IN jobcard_complaint_id INT)
BEGIN
  CALL srv_jobcard_complaint_add(user_id, dealer_id, company_id, jobcard_id, cust_complaint_group_id, cust_complaint_id, cust_complaint_decp,
                                 cust_complaint_is_repeat, complaint_files, jobcard_complaint_id, 1);
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_save_jobcard_stage2_complaint_get;
DELIMITER $$
CREATE PROCEDURE usp_api_save_jobcard_stage2_complaint_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN jobcard_id INT,
  IN cust_complaint_group_id INT, IN cust_complaint_id INT, IN cust_complaint_decp VARCHAR(500), IN cust_complaint_is_repeat VARCHAR(1),
  IN complaint_files VARCHAR(2000), IN jobcard_complaint_id INT)
BEGIN
  CALL srv_jobcard_complaint_add(user_id, dealer_id, company_id, jobcard_id, cust_complaint_group_id, cust_complaint_id, cust_complaint_decp,
                                 cust_complaint_is_repeat, complaint_files, jobcard_complaint_id, 2);
END$$
DELIMITER ;

-- An accessory (checklist item: a material) on a stage I job card, with its pictures; result: the accessory row id,
-- -4 an accessory row not on the job card, -5 an unknown material, -6 the material already on the job card
DROP PROCEDURE IF EXISTS usp_api_save_jobcard_stage1_accessory_get;
DELIMITER $$
CREATE PROCEDURE usp_api_save_jobcard_stage1_accessory_get(IN user_id INT, IN dealer_id INT, IN company_id INT, IN jobcard_id INT,
  IN checklist_id INT, IN checklist_qty INT, IN checklist_files VARCHAR(2000), IN checklist_context VARCHAR(30), IN branch_id INT, IN jobcard_accessory_id INT)
BEGIN
  DECLARE v_status VARCHAR(2);
  DECLARE v_id INT DEFAULT COALESCE(jobcard_accessory_id, 0);
  SELECT j.jobcard_status INTO v_status FROM srv_jobcard j WHERE j.srv_jobcard_id = jobcard_id AND j.adm_dealer_id = dealer_id;
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN SELECT -1 AS result;
  ELSEIF v_status IS NULL THEN SELECT -2 AS result;
  ELSEIF v_status <> '1' THEN SELECT -3 AS result;
  ELSEIF v_id > 0 AND NOT EXISTS (SELECT 1 FROM srv_jobcard_accessories a WHERE a.srv_jobcard_accessories_id = v_id AND a.jobcard_id = jobcard_id) THEN SELECT -4 AS result;
  ELSEIF NOT EXISTS (SELECT 1 FROM mst_material m WHERE m.mst_material_id = checklist_id) THEN SELECT -5 AS result;
  ELSEIF EXISTS (SELECT 1 FROM srv_jobcard_accessories a WHERE a.jobcard_id = jobcard_id AND a.material_id = checklist_id AND a.is_active = 1 AND a.srv_jobcard_accessories_id <> v_id) THEN SELECT -6 AS result;
  ELSE
    IF v_id > 0 THEN
      UPDATE srv_jobcard_accessories a SET a.material_id = checklist_id, a.qty = COALESCE(checklist_qty, 1), a.context = checklist_context
       WHERE a.srv_jobcard_accessories_id = v_id AND a.jobcard_id = jobcard_id;
    ELSE
      INSERT INTO srv_jobcard_accessories (jobcard_id, material_id, qty, context) VALUES (jobcard_id, checklist_id, COALESCE(checklist_qty, 1), checklist_context);
      SET v_id = LAST_INSERT_ID();
    END IF;
    INSERT INTO srv_jobcard_file (jobcard_id, jobcard_accessories_id, context, image_name, c_by)
    SELECT jobcard_id, v_id, COALESCE(NULLIF(checklist_context, ''), 'A'), f.v, user_id
      FROM JSON_TABLE(CONCAT('["', REPLACE(COALESCE(checklist_files, ''), '|', '","'), '"]'), '$[*]' COLUMNS (v VARCHAR(300) PATH '$')) f WHERE f.v <> '';
    SELECT v_id AS result;
  END IF;
END$$
DELIMITER ;

-- Files of a job card taken off; context_id is the id the files hang on, as uploaded and listed: the job card complaint
-- (context C), the accessory row (A) or else the job card (F, the fuel pictures); answers the number of files removed
DROP PROCEDURE IF EXISTS usp_api_service_delete_files;
DELIMITER $$
CREATE PROCEDURE usp_api_service_delete_files(IN company_id INT, IN dealer_id INT, IN branch_id INT, IN user_id INT, IN context VARCHAR(30),
  IN context_id INT, IN context_file_ids VARCHAR(2000), IN is_img VARCHAR(1))
BEGIN
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSE
    UPDATE srv_jobcard_file f JOIN srv_jobcard j ON j.srv_jobcard_id = f.jobcard_id AND j.adm_dealer_id = dealer_id
       SET f.is_active = 0
     WHERE context_id = CASE context WHEN 'C' THEN f.jobcard_complaint_id WHEN 'A' THEN f.jobcard_accessories_id ELSE f.jobcard_id END
       AND f.is_active = 1 AND FIND_IN_SET(f.srv_jobcard_file_id, context_file_ids) > 0;
    SELECT ROW_COUNT() AS result;
  END IF;
END$$
DELIMITER ;

-- Jobs added to a closed job card at invoice time; answers the card's jobs, OE details and sublets
-- (the machinery one is named by its first 64 characters, the longest name MariaDB takes; Db cuts the called name alike)
DROP PROCEDURE IF EXISTS srv_jobs_at_invoice_save;
DELIMITER $$
CREATE PROCEDURE srv_jobs_at_invoice_save(IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_jc INT, IN p_jobs LONGTEXT)
BEGIN
  IF fn_psl_valid_user(p_user, p_dealer, p_company) > 0
     AND EXISTS (SELECT 1 FROM srv_jobcard WHERE srv_jobcard_id = p_jc AND adm_dealer_id = p_dealer AND jobcard_status IN ('C', 'P')) THEN
    INSERT INTO srv_jobcard_job_dtl (jobcard_id, jobcard_complaint_id, operation_code_id, job_description_id, sublet, sublet_id,
        oe_related, oe_item_type_id, oe_make_id, oe_description, oe_serialno, units, job_rate, is_fixed, tax_id, tax_percent, tax_amount, total_amount, bill_to)
    SELECT p_jc, COALESCE(x.jobcard_complaint_id, 0), x.operation_code_id, x.job_description_id, COALESCE(NULLIF(x.sublet, ''), 'N'), NULLIF(x.sublet_id, 0),
           NULLIF(x.oe_related, ''), NULLIF(x.oe_item_type_id, 0), NULLIF(x.oe_make_id, 0), x.oe_description, x.oe_serialno,
           COALESCE(o.hours, 1), COALESCE(o.default_rate, 0), COALESCE(o.is_fixed_rate, 'Y'), o.tax_id, COALESCE(o.tax_percent, 0),
           ROUND(COALESCE(o.hours, 1) * COALESCE(o.default_rate, 0) * COALESCE(o.tax_percent, 0) / 100, 2),
           ROUND(COALESCE(o.hours, 1) * COALESCE(o.default_rate, 0) * (1 + COALESCE(o.tax_percent, 0) / 100), 2), COALESCE(o.default_bill_to, 1)
      FROM JSON_TABLE(COALESCE(p_jobs, '[]'), '$[*]' COLUMNS (jobcard_id INT PATH '$.jobcard_id', operation_code_id INT PATH '$.operation_code_id',
             job_description_id INT PATH '$.job_description_id', sublet VARCHAR(1) PATH '$.sublet', sublet_id INT PATH '$.sublet_id',
             oe_related VARCHAR(1) PATH '$.oe_related', oe_item_type_id INT PATH '$.oe_item_type_id', oe_make_id INT PATH '$.oe_make_id',
             oe_description VARCHAR(300) PATH '$.oe_description', oe_serialno VARCHAR(100) PATH '$.oe_serialno',
             jobcard_complaint_id INT PATH '$.jobcard_complaint_id')) x
      LEFT JOIN srv_mst_operation o ON o.operation_code_id = x.operation_code_id
     WHERE NOT EXISTS (SELECT 1 FROM srv_jobcard_job_dtl d WHERE d.jobcard_id = p_jc AND d.is_active = 1 AND d.operation_code_id = x.operation_code_id);
    SELECT jobcard_id, srv_jobcard_job_dtl_id, operation_code_id, job_description_id, sublet, sublet_id, units, job_rate, is_fixed, disc_value,
           disc_amount, total_amount, tax_id, tax_amount, bill_to, tax_percent, is_fixed_rate, default_rate, hours, sac_code, default_bill_to
      FROM v_srv_jc_job WHERE jobcard_id = p_jc;
    SELECT jobcard_id, tyre_type_id, make_group_id, make_id, labour_description, serial_no, srv_jobcard_job_dtl_id FROM v_srv_jc_oe WHERE jobcard_id = p_jc;
    SELECT srv_jobcard_sublet_dtl_id, jobcard_id, operation_code_id, job_description_id, sublet_id, jobcard_job_dtl_id, bill_no, bill_amount,
           bill_date, charge_amount, total_amount, bill_to FROM v_srv_jc_sublet WHERE jobcard_id = p_jc;
  END IF;
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_service_save_jobcard_jobs_complaint_at_invoice_new;
DELIMITER $$
CREATE PROCEDURE usp_api_service_save_jobcard_jobs_complaint_at_invoice_new(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN batch_id INT,
  IN jobcard_id INT, IN company_id INT, IN jobcard_complaint_new_id INT, IN tbl_jobcard_close_job LONGTEXT)
BEGIN
  CALL srv_jobs_at_invoice_save(user_id, dealer_id, company_id, jobcard_id, tbl_jobcard_close_job);
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_service_save_jobcard_jobs_complaint_at_invoice_new_machi;
DELIMITER $$
CREATE PROCEDURE usp_api_service_save_jobcard_jobs_complaint_at_invoice_new_machi(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN batch_id INT,
  IN jobcard_id INT, IN company_id INT, IN jobcard_complaint_new_id INT, IN tbl_jobcard_close_job LONGTEXT)
BEGIN
  CALL srv_jobs_at_invoice_save(user_id, dealer_id, company_id, jobcard_id, tbl_jobcard_close_job);
END$$
DELIMITER ;

-- A job taken off a job card before invoicing; result 1 (detail_no: the operation code) or -1 user, -2 job card/job
DROP PROCEDURE IF EXISTS srv_job_at_invoice_delete;
DELIMITER $$
CREATE PROCEDURE srv_job_at_invoice_delete(IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_jc INT, IN p_job INT, IN p_operation INT)
BEGIN
  DECLARE v_job INT;
  SELECT d.srv_jobcard_job_dtl_id INTO v_job FROM srv_jobcard_job_dtl d JOIN srv_jobcard j ON j.srv_jobcard_id = d.jobcard_id
   WHERE d.jobcard_id = p_jc AND j.adm_dealer_id = p_dealer AND j.jobcard_status IN ('2', 'C', 'P') AND d.is_active = 1
     AND (d.srv_jobcard_job_dtl_id = p_job OR (COALESCE(p_job, 0) = 0 AND d.operation_code_id = p_operation)) LIMIT 1;
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN SELECT -1 AS result, '' AS detail_no;
  ELSEIF v_job IS NULL THEN SELECT -2 AS result, '' AS detail_no;
  ELSE
    UPDATE srv_jobcard_job_dtl SET is_active = 0 WHERE srv_jobcard_job_dtl_id = v_job;
    DELETE FROM srv_jobcard_sublet_dtl WHERE jobcard_job_dtl_id = v_job;
    SELECT 1 AS result, (SELECT o.code FROM srv_jobcard_job_dtl d LEFT JOIN srv_mst_operation o ON o.operation_code_id = d.operation_code_id
                          WHERE d.srv_jobcard_job_dtl_id = v_job) AS detail_no;
  END IF;
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_delete_jobs_at_invoice;
DELIMITER $$
CREATE PROCEDURE usp_api_delete_jobs_at_invoice(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN operation_id INT, IN jobcard_id INT,
  IN company_id INT, IN description_id INT, IN job_id INT)
BEGIN
  CALL srv_job_at_invoice_delete(user_id, dealer_id, company_id, jobcard_id, job_id, operation_id);
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_delete_jobs_at_invoice_machinery;
DELIMITER $$
CREATE PROCEDURE usp_api_delete_jobs_at_invoice_machinery(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN operation_id INT, IN jobcard_id INT,
  IN company_id INT, IN description_id INT, IN job_id INT)
BEGIN
  CALL srv_job_at_invoice_delete(user_id, dealer_id, company_id, jobcard_id, job_id, operation_id);
END$$
DELIMITER ;

-- ---------------------------------------------------------------------------------------------
-- Service invoice of a closed job card: the job, part and sublet lines take the invoiced rates and
-- discounts, the invoice gets its number (INV-<dealer code>-<serial>; a proforma gets PRF-...), and the
-- card moves to 'I' (or 'P' for a proforma). An existing invoice_id re-saves that invoice.
-- Answers (jobcard_id, invoice_id, status, message): status -1 user, -2 job card (or an invoice not of this card), -3 stage.
DROP PROCEDURE IF EXISTS srv_invoice_save;
DELIMITER $$
CREATE PROCEDURE srv_invoice_save(IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT, IN p_jc INT, IN p_inv INT,
  IN p_date DATETIME, IN p_performa VARCHAR(1), IN p_misc_disc VARCHAR(1), IN p_misc_desc VARCHAR(200), IN p_misc_fixed VARCHAR(1),
  IN p_misc_value DECIMAL(18,2), IN p_misc_amount DECIMAL(18,2),
  IN p_brl DECIMAL(18,2), IN p_brp DECIMAL(18,2), IN p_bsl DECIMAL(18,2), IN p_bsp DECIMAL(18,2), IN p_btl DECIMAL(18,2), IN p_btp DECIMAL(18,2),
  IN p_bdl DECIMAL(18,2), IN p_bdp DECIMAL(18,2), IN p_nwl DECIMAL(18,2), IN p_nwp DECIMAL(18,2), IN p_nfl DECIMAL(18,2), IN p_nfp DECIMAL(18,2),
  IN p_nrl DECIMAL(18,2), IN p_nrp DECIMAL(18,2), IN p_ntl DECIMAL(18,2), IN p_ntp DECIMAL(18,2), IN p_ndl DECIMAL(18,2), IN p_ndp DECIMAL(18,2),
  IN p_total DECIMAL(18,2), IN p_final DECIMAL(18,2), IN p_jobs LONGTEXT, IN p_parts LONGTEXT, IN p_sublets LONGTEXT, IN p_paymode INT)
BEGIN
  DECLARE v_status VARCHAR(2);
  DECLARE v_inv INT DEFAULT COALESCE(p_inv, 0);
  DECLARE v_perf VARCHAR(1) DEFAULT IF(p_performa = 'Y', 'Y', 'N');
  DECLARE v_code VARCHAR(20);
  SELECT j.jobcard_status, d.code INTO v_status, v_code FROM srv_jobcard j JOIN adm_dealer d ON d.adm_dealer_id = j.adm_dealer_id
   WHERE j.srv_jobcard_id = p_jc AND j.adm_dealer_id = p_dealer;
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT p_jc AS jobcard_id, 0 AS invoice_id, -1 AS status, 'Invalid user' AS message;
  ELSEIF v_status IS NULL THEN
    SELECT p_jc AS jobcard_id, 0 AS invoice_id, -2 AS status, 'Invalid Jobcard' AS message;
  ELSEIF v_status NOT IN ('C', 'P') THEN
    SELECT p_jc AS jobcard_id, 0 AS invoice_id, -3 AS status, 'Jobcard should be closed before invoicing' AS message;
  ELSEIF v_inv > 0 AND NOT EXISTS (SELECT 1 FROM srv_invoice i WHERE i.srv_invoice_id = v_inv AND i.jobcard_id = p_jc) THEN
    SELECT p_jc AS jobcard_id, 0 AS invoice_id, -2 AS status, 'Invalid Invoice' AS message;
  ELSE
    -- job lines
    UPDATE srv_jobcard_job_dtl d
      JOIN JSON_TABLE(COALESCE(p_jobs, '[]'), '$[*]' COLUMNS (job_id INT PATH '$.job_id', units DECIMAL(18,2) PATH '$.units', rate DECIMAL(18,2) PATH '$.rate',
             tax_id INT PATH '$.tax_id', tax_percent DECIMAL(5,2) PATH '$.tax_percent', tax_amount DECIMAL(18,2) PATH '$.tax_amount',
             discount_value DECIMAL(18,2) PATH '$.discount_value', discount DECIMAL(18,2) PATH '$.discount', is_fixed VARCHAR(1) PATH '$.is_fixed',
             net_amount DECIMAL(18,2) PATH '$.net_amount', billto_id INT PATH '$.billto_id')) x ON x.job_id = d.srv_jobcard_job_dtl_id
       SET d.units = x.units, d.job_rate = x.rate, d.tax_id = x.tax_id, d.tax_percent = x.tax_percent, d.tax_amount = x.tax_amount,
           d.disc_value = x.discount_value, d.disc_amount = x.discount, d.is_fixed = x.is_fixed, d.total_amount = x.net_amount, d.bill_to = x.billto_id
     WHERE d.jobcard_id = p_jc;
    -- part lines
    UPDATE srv_jobcard_part_dtl d
      JOIN JSON_TABLE(COALESCE(p_parts, '[]'), '$[*]' COLUMNS (part_id INT PATH '$.part_id', mrp DECIMAL(18,2) PATH '$.mrp',
             selling_price DECIMAL(18,2) PATH '$.selling_price', qty INT PATH '$.qty', tax_id INT PATH '$.tax_id', tax_percent DECIMAL(5,2) PATH '$.tax_percent',
             tax_amount DECIMAL(18,2) PATH '$.tax_amount', discount_value DECIMAL(18,2) PATH '$.discount_value', discount DECIMAL(18,2) PATH '$.discount',
             is_fixed VARCHAR(1) PATH '$.is_fixed', net_amount DECIMAL(18,2) PATH '$.net_amount', billto_id INT PATH '$.billto_id')) x ON x.part_id = d.part_id
       SET d.mrp = x.mrp, d.sell_price = x.selling_price, d.tax_id = x.tax_id, d.tax_percent = x.tax_percent, d.tax_amount = x.tax_amount,
           d.disc_value = x.discount_value, d.disc_amount = x.discount, d.is_fixed = x.is_fixed, d.total_amount = x.net_amount, d.bill_to = x.billto_id
     WHERE d.jobcard_id = p_jc;
    -- sublet bills
    DELETE s FROM srv_jobcard_sublet_dtl s
     WHERE s.jobcard_id = p_jc AND s.jobcard_job_dtl_id IN (SELECT x.job_id FROM JSON_TABLE(COALESCE(p_sublets, '[]'), '$[*]' COLUMNS (job_id INT PATH '$.job_id')) x);
    INSERT INTO srv_jobcard_sublet_dtl (jobcard_id, jobcard_job_dtl_id, bill_no, bill_date, bill_amount, charge_amount, total_amount, bill_to)
    SELECT p_jc, x.job_id, x.bill_no, x.bill_date, x.bill_amount, x.charge, x.total_value, x.billto_id
      FROM JSON_TABLE(COALESCE(p_sublets, '[]'), '$[*]' COLUMNS (job_id INT PATH '$.job_id', bill_no VARCHAR(50) PATH '$.bill_no',
             bill_date DATETIME PATH '$.bill_date', bill_amount DECIMAL(18,2) PATH '$.bill_amount', charge DECIMAL(18,2) PATH '$.charge',
             total_value DECIMAL(18,2) PATH '$.total_value', billto_id INT PATH '$.billto_id')) x
      JOIN srv_jobcard_job_dtl d ON d.srv_jobcard_job_dtl_id = x.job_id AND d.jobcard_id = p_jc;

    IF v_inv = 0 THEN
      SELECT i.srv_invoice_id INTO v_inv FROM srv_invoice i WHERE i.jobcard_id = p_jc AND i.is_performa = 'Y' LIMIT 1;
    END IF;
    IF COALESCE(v_inv, 0) = 0 THEN
      INSERT INTO srv_invoice (adm_company_id, adm_dealer_id, branch_id, business, mst_customer_id, jobcard_id, invoice_date, is_performa, c_by)
      SELECT p_company, p_dealer, p_branch, IF(j.is_machinery = 1, 'FM', 'TR'), j.cust_id, p_jc, COALESCE(p_date, NOW()), v_perf, p_user
        FROM srv_jobcard j WHERE j.srv_jobcard_id = p_jc;
      SET v_inv = LAST_INSERT_ID();
    END IF;
    UPDATE srv_invoice i
       SET i.invoice_date = IF(p_date IS NULL OR YEAR(p_date) < 1901, i.invoice_date, p_date), i.is_performa = v_perf,
           i.invoice_no = CASE WHEN v_perf = 'Y' THEN CONCAT('PRF-', v_code, '-', LPAD(i.srv_invoice_id, 5, '0'))
                               WHEN i.invoice_no IS NULL OR i.invoice_no LIKE 'PRF-%' THEN CONCAT('INV-', v_code, '-',
                                    LPAD((SELECT COUNT(*) + 1 FROM srv_invoice x WHERE x.adm_dealer_id = p_dealer AND x.invoice_no LIKE 'INV-%'), 5, '0'))
                               ELSE i.invoice_no END,
           i.is_discount = p_misc_disc, i.charge_desc = p_misc_desc, i.is_fixed = p_misc_fixed,
           i.charge_value = COALESCE(p_misc_value, 0), i.charge_amount = COALESCE(p_misc_amount, 0),
           i.labr_reg_bill = COALESCE(p_brl, 0), i.parts_reg_bill = COALESCE(p_brp, 0), i.labr_sublet_bill = COALESCE(p_bsl, 0), i.parts_sublet_bill = COALESCE(p_bsp, 0),
           i.labr_tax_bill = COALESCE(p_btl, 0), i.parts_tax_bill = COALESCE(p_btp, 0), i.labr_discount_bill = COALESCE(p_bdl, 0), i.parts_discount_bill = COALESCE(p_bdp, 0),
           i.labr_wrnty_nonbill = COALESCE(p_nwl, 0), i.parts_wrnty_nonbill = COALESCE(p_nwp, 0), i.labr_free_nonbill = COALESCE(p_nfl, 0), i.parts_free_nonbill = COALESCE(p_nfp, 0),
           i.labr_redo_nonbill = COALESCE(p_nrl, 0), i.parts_redo_nonbill = COALESCE(p_nrp, 0), i.labr_tax_nonbill = COALESCE(p_ntl, 0), i.parts_tax_nonbill = COALESCE(p_ntp, 0),
           i.labr_discount_nonbill = COALESCE(p_ndl, 0), i.parts_discount_nonbill = COALESCE(p_ndp, 0),
           i.grand_total = COALESCE(NULLIF(p_final, 0), p_total, 0), i.pay_type = p_paymode, i.u_by = p_user, i.u_time = NOW()
     WHERE i.srv_invoice_id = v_inv AND i.jobcard_id = p_jc;
    UPDATE srv_jobcard SET jobcard_status = IF(v_perf = 'Y', 'P', 'I'), u_by = p_user, u_time = NOW() WHERE srv_jobcard_id = p_jc;
    SELECT p_jc AS jobcard_id, v_inv AS invoice_id, 1 AS status,
           CONCAT(IF(v_perf = 'Y', 'Proforma invoice ', 'Invoice '), (SELECT invoice_no FROM srv_invoice WHERE srv_invoice_id = v_inv), ' saved') AS message;
  END IF;
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_service_save_jobcard_invoice_get;
DELIMITER $$
CREATE PROCEDURE usp_api_service_save_jobcard_invoice_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN jobcard_id INT, IN invoice_id INT,
  IN invoice_date DATETIME, IN is_performa VARCHAR(1), IN misc_is_discount VARCHAR(1), IN misc_description VARCHAR(200), IN misc_is_fixed VARCHAR(1),
  IN misc_value DECIMAL(18,2), IN misc_amount DECIMAL(18,2), IN bill_reg_lab DECIMAL(18,2), IN bill_reg_parts DECIMAL(18,2), IN bill_sub_lab DECIMAL(18,2),
  IN bill_sub_parts DECIMAL(18,2), IN bill_tax_lab DECIMAL(18,2), IN bill_tax_parts DECIMAL(18,2), IN bill_disc_lab DECIMAL(18,2), IN bill_disc_parts DECIMAL(18,2),
  IN non_bill_wrty_lab DECIMAL(18,2), IN non_bill_wrty_parts DECIMAL(18,2), IN non_bill_free_lab DECIMAL(18,2), IN non_bill_free_parts DECIMAL(18,2),
  IN non_bill_redo_lab DECIMAL(18,2), IN non_bill_redo_parts DECIMAL(18,2), IN non_bill_tax_lab DECIMAL(18,2), IN non_bill_tax_parts DECIMAL(18,2),
  IN non_bill_disc_lab DECIMAL(18,2), IN non_bill_disc_parts DECIMAL(18,2), IN total_value DECIMAL(18,2), IN final_invoice DECIMAL(18,2),
  IN tbl_invoice_jobs LONGTEXT, IN tbl_invoice_parts LONGTEXT, IN tbl_invoice_sublets LONGTEXT, IN modeofpayment_id INT)
BEGIN
  CALL srv_invoice_save(user_id, branch_id, dealer_id, company_id, jobcard_id, invoice_id, invoice_date, is_performa, misc_is_discount, misc_description,
    misc_is_fixed, misc_value, misc_amount, bill_reg_lab, bill_reg_parts, bill_sub_lab, bill_sub_parts, bill_tax_lab, bill_tax_parts, bill_disc_lab,
    bill_disc_parts, non_bill_wrty_lab, non_bill_wrty_parts, non_bill_free_lab, non_bill_free_parts, non_bill_redo_lab, non_bill_redo_parts,
    non_bill_tax_lab, non_bill_tax_parts, non_bill_disc_lab, non_bill_disc_parts, total_value, final_invoice, tbl_invoice_jobs, tbl_invoice_parts,
    tbl_invoice_sublets, modeofpayment_id);
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_service_save_jobcard_invoice_get_new;
DELIMITER $$
CREATE PROCEDURE usp_api_service_save_jobcard_invoice_get_new(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN jobcard_id INT, IN invoice_id INT,
  IN invoice_date DATETIME, IN is_performa VARCHAR(1), IN misc_is_discount VARCHAR(1), IN misc_description VARCHAR(200), IN misc_is_fixed VARCHAR(1),
  IN misc_value DECIMAL(18,2), IN misc_amount DECIMAL(18,2), IN bill_reg_lab DECIMAL(18,2), IN bill_reg_parts DECIMAL(18,2), IN bill_sub_lab DECIMAL(18,2),
  IN bill_sub_parts DECIMAL(18,2), IN bill_tax_lab DECIMAL(18,2), IN bill_tax_parts DECIMAL(18,2), IN bill_disc_lab DECIMAL(18,2), IN bill_disc_parts DECIMAL(18,2),
  IN non_bill_wrty_lab DECIMAL(18,2), IN non_bill_wrty_parts DECIMAL(18,2), IN non_bill_free_lab DECIMAL(18,2), IN non_bill_free_parts DECIMAL(18,2),
  IN non_bill_redo_lab DECIMAL(18,2), IN non_bill_redo_parts DECIMAL(18,2), IN non_bill_tax_lab DECIMAL(18,2), IN non_bill_tax_parts DECIMAL(18,2),
  IN non_bill_disc_lab DECIMAL(18,2), IN non_bill_disc_parts DECIMAL(18,2), IN total_value DECIMAL(18,2), IN final_invoice DECIMAL(18,2),
  IN tbl_invoice_jobs LONGTEXT, IN tbl_invoice_parts LONGTEXT, IN tbl_invoice_sublets LONGTEXT, IN modeofpayment_id INT)
BEGIN
  CALL srv_invoice_save(user_id, branch_id, dealer_id, company_id, jobcard_id, invoice_id, invoice_date, is_performa, misc_is_discount, misc_description,
    misc_is_fixed, misc_value, misc_amount, bill_reg_lab, bill_reg_parts, bill_sub_lab, bill_sub_parts, bill_tax_lab, bill_tax_parts, bill_disc_lab,
    bill_disc_parts, non_bill_wrty_lab, non_bill_wrty_parts, non_bill_free_lab, non_bill_free_parts, non_bill_redo_lab, non_bill_redo_parts,
    non_bill_tax_lab, non_bill_tax_parts, non_bill_disc_lab, non_bill_disc_parts, total_value, final_invoice, tbl_invoice_jobs, tbl_invoice_parts,
    tbl_invoice_sublets, modeofpayment_id);
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_service_save_jobcard_invoice_get_machinery;
DELIMITER $$
CREATE PROCEDURE usp_api_service_save_jobcard_invoice_get_machinery(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN jobcard_id INT, IN invoice_id INT,
  IN invoice_date DATETIME, IN is_performa VARCHAR(1), IN misc_is_discount VARCHAR(1), IN misc_description VARCHAR(200), IN misc_is_fixed VARCHAR(1),
  IN misc_value DECIMAL(18,2), IN misc_amount DECIMAL(18,2), IN bill_reg_lab DECIMAL(18,2), IN bill_reg_parts DECIMAL(18,2), IN bill_sub_lab DECIMAL(18,2),
  IN bill_sub_parts DECIMAL(18,2), IN bill_tax_lab DECIMAL(18,2), IN bill_tax_parts DECIMAL(18,2), IN bill_disc_lab DECIMAL(18,2), IN bill_disc_parts DECIMAL(18,2),
  IN non_bill_wrty_lab DECIMAL(18,2), IN non_bill_wrty_parts DECIMAL(18,2), IN non_bill_free_lab DECIMAL(18,2), IN non_bill_free_parts DECIMAL(18,2),
  IN non_bill_redo_lab DECIMAL(18,2), IN non_bill_redo_parts DECIMAL(18,2), IN non_bill_tax_lab DECIMAL(18,2), IN non_bill_tax_parts DECIMAL(18,2),
  IN non_bill_disc_lab DECIMAL(18,2), IN non_bill_disc_parts DECIMAL(18,2), IN total_value DECIMAL(18,2), IN final_invoice DECIMAL(18,2),
  IN tbl_invoice_jobs LONGTEXT, IN tbl_invoice_parts LONGTEXT, IN tbl_invoice_sublets LONGTEXT, IN modeofpayment_id INT)
BEGIN
  CALL srv_invoice_save(user_id, branch_id, dealer_id, company_id, jobcard_id, invoice_id, invoice_date, is_performa, misc_is_discount, misc_description,
    misc_is_fixed, misc_value, misc_amount, bill_reg_lab, bill_reg_parts, bill_sub_lab, bill_sub_parts, bill_tax_lab, bill_tax_parts, bill_disc_lab,
    bill_disc_parts, non_bill_wrty_lab, non_bill_wrty_parts, non_bill_free_lab, non_bill_free_parts, non_bill_redo_lab, non_bill_redo_parts,
    non_bill_tax_lab, non_bill_tax_parts, non_bill_disc_lab, non_bill_disc_parts, total_value, final_invoice, tbl_invoice_jobs, tbl_invoice_parts,
    tbl_invoice_sublets, modeofpayment_id);
END$$
DELIMITER ;

-- Final service invoices of the branch in the date range that are not fully paid yet (for receipts)
DROP PROCEDURE IF EXISTS srv_invoice_for_receipt;
DELIMITER $$
CREATE PROCEDURE srv_invoice_for_receipt(IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT, IN p_from DATETIME, IN p_to DATETIME, IN p_machinery TINYINT)
BEGIN
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSE
    SELECT 1 AS result, i.srv_invoice_id AS invoice_id, i.invoice_no, DATE_FORMAT(i.invoice_date, '%d-%m-%Y') AS invoice_date,
           h.srv_jobcard_id AS jobcard_id, h.jobcard_no, h.job_date, h.customer_name, h.mob_number, h.village, h.district,
           h.model_id, h.model_name, st.name AS service_type, sst.name AS service_subtype,
           TRIM(CONCAT(COALESCE(e.name, ''), ' ', COALESCE(e.last_name, ''))) AS mechanic_name, h.chasis_no,
           COALESCE(i.pay_type, 0) AS pay_type, i.grand_total AS invoice_amount, i.paid_amount, h.model_image
      FROM srv_invoice i
      JOIN v_srv_jc_hdr h ON h.srv_jobcard_id = i.jobcard_id
      LEFT JOIN srv_mst_service_type st ON st.service_type_id = h.service_type_id
      LEFT JOIN srv_mst_service_subtype sst ON sst.service_subtype_id = h.service_subtype_id
      LEFT JOIN mst_employee e ON e.mst_employee_id = h.mechanic_id
     WHERE i.adm_company_id = p_company AND i.adm_dealer_id = p_dealer AND i.branch_id = p_branch AND i.is_performa = 'N'
       AND h.is_machinery = p_machinery AND i.paid_amount < i.grand_total
       AND DATE(i.invoice_date) BETWEEN DATE(COALESCE(p_from, '1900-01-01')) AND DATE(COALESCE(p_to, NOW()))
     ORDER BY i.srv_invoice_id DESC;
  END IF;
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_service_get_invoice_for_receipt;
DELIMITER $$
CREATE PROCEDURE usp_api_service_get_invoice_for_receipt(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN from_date DATETIME, IN to_date DATETIME)
BEGIN
  CALL srv_invoice_for_receipt(user_id, branch_id, dealer_id, company_id, from_date, to_date, 0);
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_service_get_invoice_for_receipt_fm;
DELIMITER $$
CREATE PROCEDURE usp_api_service_get_invoice_for_receipt_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN from_date DATETIME, IN to_date DATETIME)
BEGIN
  CALL srv_invoice_for_receipt(user_id, branch_id, dealer_id, company_id, from_date, to_date, 1);
END$$
DELIMITER ;

-- Spares of the branch with their stock
DROP PROCEDURE IF EXISTS usp_api_service_get_spares_stock;
DELIMITER $$
CREATE PROCEDURE usp_api_service_get_spares_stock(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT)
BEGIN
  SELECT m.mst_material_id, 0 AS mst_materialtype_id, m.mst_model_id, NULL AS group_id, m.material_code AS code, m.name, m.description,
         IF(m.is_active = 1, 'Y', 'N') AS is_active, NULL AS supply_line_id, m.ndp, m.sell_price AS sellprice, m.mrp, s.stock,
         c.name AS supplier_name, m.hsn_code, m.tax_percent, s.min_order_qty, s.min_stock_qty
    FROM trn_spare_stock s
    JOIN mst_material m ON m.mst_material_id = s.mst_material_id
    LEFT JOIN adm_company c ON c.adm_company_id = m.adm_company_id
   WHERE s.adm_dealer_id = dealer_id AND s.branch_id = branch_id AND m.adm_company_id = company_id
     AND fn_psl_valid_user(user_id, dealer_id, company_id) > 0
   ORDER BY m.material_code;
END$$
DELIMITER ;

-- Receiving a spare parts transfer (Spares/SaveSparesSalesNew, STB/STD; trn_stock_transfer, id as Spares/GetStockTransfers
-- lists it) at the branch it was sent to: its lines move from in transit to stock there, the receipt is a GRN (trn_inward).
-- result: the transfer id, -1 user, -2 not sent to this branch, -3 already received, -4 no such transfer to this dealer
DROP PROCEDURE IF EXISTS usp_api_save_spare_receiving_get_new;
DELIMITER $$
CREATE PROCEDURE usp_api_save_spare_receiving_get_new(IN user_id INT, IN dealer_id INT, IN company_id INT, IN branch_id INT, IN to_branch_id INT,
  IN trn_outward_id INT, IN grn_category_id INT, IN grn_category_code VARCHAR(20), IN grn_date DATETIME, IN grn_transport_no VARCHAR(50),
  IN grn_transaport_id INT, IN grn_transaport_reg_no VARCHAR(30), IN grn_address VARCHAR(300), IN purchase_amount DECIMAL(18,2),
  IN tax_id INT, IN tax_amount DECIMAL(18,2), IN total_amount DECIMAL(18,2))
BEGIN
  DECLARE v_received CHAR(1);
  DECLARE v_to INT;
  DECLARE v_type INT;
  DECLARE v_inv INT;
  DECLARE v_no VARCHAR(40);
  SELECT t.is_received, t.to_branch_id, t.transfer_type_id, t.sale_invoice_id INTO v_received, v_to, v_type, v_inv FROM trn_stock_transfer t
   WHERE t.transfer_id = trn_outward_id AND t.to_dealer_id = dealer_id;
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN SELECT -1 AS result;
  ELSEIF v_received IS NULL THEN SELECT -4 AS result;
  ELSEIF v_to <> COALESCE(NULLIF(to_branch_id, 0), branch_id) THEN SELECT -2 AS result;
  ELSEIF v_received = 'Y' THEN SELECT -3 AS result;
  ELSE
    INSERT INTO trn_spare_stock (adm_dealer_id, branch_id, mst_material_id, stock, u_time)
    SELECT dealer_id, v_to, l.mst_material_id, SUM(l.qty), NOW() FROM trn_sale_invoice_line l WHERE l.sale_invoice_id = v_inv GROUP BY l.mst_material_id
    ON DUPLICATE KEY UPDATE stock = stock + VALUES(stock), intransit_units = intransit_units - VALUES(stock), u_time = NOW();
    CALL spr_next_doc_no(dealer_id, 'GRN', COALESCE(grn_date, NOW()), v_no);
    INSERT INTO trn_inward (adm_company_id, adm_dealer_id, branch_id, grn_type, grn_no, grn_date, invoice_no, invoice_date, supplier, transfer_id, c_by)
    SELECT company_id, dealer_id, v_to, COALESCE(NULLIF(grn_category_code, ''), IF(v_type = 1, 'OB', 'OD')), v_no, COALESCE(grn_date, NOW()),
           i.invoice_no, i.invoice_date, IF(v_type = 1, b.name, d.name), trn_outward_id, user_id
      FROM trn_sale_invoice i JOIN adm_dealer d ON d.adm_dealer_id = i.adm_dealer_id JOIN mst_vendor b ON b.mst_vendor_id = i.branch_id
     WHERE i.trn_sale_invoice_id = v_inv;
    UPDATE trn_stock_transfer t SET t.is_received = 'Y', t.grn_id = LAST_INSERT_ID(), t.pdf_name = NULL, t.u_by = user_id, t.u_time = NOW()
     WHERE t.transfer_id = trn_outward_id;
    SELECT trn_outward_id AS result;
  END IF;
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_service_get_job_cards;
DELIMITER $$
CREATE PROCEDURE usp_api_service_get_job_cards(IN user_id INT, IN dealer_id INT, IN company_id INT, IN branch_id INT, IN search VARCHAR(200))
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tmp_jc;
  CREATE TEMPORARY TABLE tmp_jc (jobcard_id INT PRIMARY KEY, chasis_no VARCHAR(50));
  INSERT INTO tmp_jc SELECT h.srv_jobcard_id, h.chasis_no FROM v_srv_jc_hdr h
   WHERE fn_psl_valid_user(user_id, dealer_id, company_id) = 1 AND h.adm_company_id = company_id AND h.adm_dealer_id = dealer_id AND h.branch_id = branch_id AND h.is_machinery = 0 AND h.jobcard_status IN ('1','2','C','P')
     AND (search IS NULL OR search = '' OR h.jobcard_no LIKE CONCAT('%',search,'%') OR h.chasis_no LIKE CONCAT('%',search,'%') OR h.customer_name LIKE CONCAT('%',search,'%') OR h.mob_number LIKE CONCAT('%',search,'%'));
  SELECT h.`srv_jobcard_id`, h.`jobcard_no`, h.`is_inside`, h.`jobcard_status`, h.`cust_id`, h.`customer_name`, h.`fathername`, h.`state_id`, h.`district_id`, h.`tehsil_id`, h.`village_id`, h.`state`, h.`district`, h.`tehsil`, h.`village`, h.`address`, h.`job_date`, h.`exp_del_date`, h.`jobcard_close_date`, h.`chasis_no`, h.`engine_no`, h.`veh_reg_no`, h.`model_code`, h.`hours_driven`, h.`name`, h.`model_image`, h.`mob_number`, h.`failure_date`, h.`failure_hours`, h.`opr_failure_time_id`, h.`mechanic_id`, h.`mechanic2_id`, h.`bay_id`, h.`fr_lh_pressure`, h.`fr_rh_pressure`, h.`rr_lh_pressure`, h.`rr_rh_pressure`, h.`fuel_level`, h.`battery_voltage`, h.`cell_gravity_1`, h.`cell_gravity_2`, h.`cell_gravity_3`, h.`cell_gravity_4`, h.`cell_gravity_5`, h.`cell_gravity_6`, h.`last_svc_date`, h.`last_svc_hours`, h.`next_due_date`, h.`next_due_hours`, h.`est_amount`, h.`stand_by`, h.`delay_reason_id`, h.`other_delay_reason`, h.`additional_comments`, h.`brought_by`, h.`brought_by_phone`, h.`purchase_date`, h.`job_type_id`, h.`service_type_id`, h.`service_subtype_id`, h.`service_class_id`, h.`branch_id`, h.`install_hours`
    FROM v_srv_jc_hdr h JOIN tmp_jc s ON s.jobcard_id = h.srv_jobcard_id ORDER BY h.srv_jobcard_id DESC;
  SELECT x.`jobcard_id`, x.`is_cust_complaint`, x.`jobcard_complaint_id`, x.`complaint_group_id`, x.`complaint_id`, x.`compl_group`, x.`compl_description`, x.`repeat_compl`
    FROM v_srv_jc_complaint x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`srv_jobcard_job_dtl_id`, x.`operation_code_id`, x.`job_description_id`, x.`sublet`, x.`sublet_id`, x.`units`, x.`job_rate`, x.`is_fixed`, x.`disc_value`, x.`disc_amount`, x.`total_amount`, x.`tax_id`, x.`tax_amount`, x.`bill_to`, x.`tax_percent`, x.`is_fixed_rate`, x.`default_rate`, x.`hours`, x.`sac_code`, x.`default_bill_to`, x.`bill_no`, x.`bill_date`, x.`bill_amount`, x.`bill_charge`, x.`bill_total`
    FROM v_srv_jc_job x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`tyre_type_id`, x.`make_group_id`, x.`make_id`, x.`labour_description`, x.`serial_no`, x.`srv_jobcard_job_dtl_id`
    FROM v_srv_jc_oe x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`srv_jobcard_part_dtl_id`, x.`srv_jobcard_part_id`, x.`qty`, x.`is_local`, x.`code`, x.`name`, x.`description`, x.`sell_price`, x.`mrp`, x.`tax_id`, x.`tax_amount`, x.`disc_value`, x.`disc_amount`, x.`is_fixed`, x.`total_amount`, x.`tax_percent`, x.`bill_to`, x.`default_bill_to`, x.`hsn_code`, x.`is_zalbevan`
    FROM v_srv_jc_part x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`gen_chklst_id`
    FROM srv_jobcard_checklist x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`jobcard_complaint_id`, x.`jobcard_observation_id`, x.`act_complaint_id`, x.`actual_complaint`, x.`observation_id`, x.`observation`, x.`remarks`, x.`is_cust_complaint`, x.`cust_complaint_group_id`, x.`cust_complaint_id`, x.`customer_complaint_group`, x.`customer_complaint`, x.`repeat_compl`
    FROM v_srv_jc_observation x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`srv_jobcard_accessories_id`, x.`material_id`, x.`material_code`, x.`material_name`
    FROM v_srv_jc_accessory x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`jobcard_complaint_id`, x.`image_name`, x.`srv_jobcard_file_id`, x.`jobcard_accessories_id`, x.`context`
    FROM v_srv_jc_file x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`job_type`, x.`service_type`, x.`service_subtype`, x.`service_date`, x.`service_hours`, x.`jobcard_no`, x.`invoice_no`, x.`invoice_date`, x.`invoice_amount`, x.`chasis_no`
    FROM v_srv_jc_history x WHERE x.chasis_no IN (SELECT chasis_no FROM tmp_jc) ORDER BY x.jobcard_id;
  DROP TEMPORARY TABLE tmp_jc;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_api_service_get_job_cards_new;
DELIMITER $$
CREATE PROCEDURE usp_api_service_get_job_cards_new(IN user_id INT, IN dealer_id INT, IN company_id INT, IN branch_id INT, IN search VARCHAR(200))
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tmp_jc;
  CREATE TEMPORARY TABLE tmp_jc (jobcard_id INT PRIMARY KEY, chasis_no VARCHAR(50));
  INSERT INTO tmp_jc SELECT h.srv_jobcard_id, h.chasis_no FROM v_srv_jc_hdr h
   WHERE fn_psl_valid_user(user_id, dealer_id, company_id) = 1 AND h.adm_company_id = company_id AND h.adm_dealer_id = dealer_id AND h.branch_id = branch_id AND h.is_machinery = 0 AND h.jobcard_status IN ('1','2','C','P')
     AND (search IS NULL OR search = '' OR h.jobcard_no LIKE CONCAT('%',search,'%') OR h.chasis_no LIKE CONCAT('%',search,'%') OR h.customer_name LIKE CONCAT('%',search,'%') OR h.mob_number LIKE CONCAT('%',search,'%'));
  SELECT h.`srv_jobcard_id`, h.`jobcard_no`, h.`is_inside`, h.`jobcard_status`, h.`cust_id`, h.`customer_name`, h.`fathername`, h.`state_id`, h.`district_id`, h.`tehsil_id`, h.`village_id`, h.`state`, h.`district`, h.`tehsil`, h.`village`, h.`address`, h.`job_date`, h.`exp_del_date`, h.`jobcard_close_date`, h.`chasis_no`, h.`engine_no`, h.`veh_reg_no`, h.`model_code`, h.`hours_driven`, h.`name`, h.`model_image`, h.`mob_number`, h.`failure_date`, h.`failure_hours`, h.`opr_failure_time_id`, h.`mechanic_id`, h.`mechanic2_id`, h.`bay_id`, h.`fr_lh_pressure`, h.`fr_rh_pressure`, h.`rr_lh_pressure`, h.`rr_rh_pressure`, h.`fuel_level`, h.`battery_voltage`, h.`cell_gravity_1`, h.`cell_gravity_2`, h.`cell_gravity_3`, h.`cell_gravity_4`, h.`cell_gravity_5`, h.`cell_gravity_6`, h.`last_svc_date`, h.`last_svc_hours`, h.`next_due_date`, h.`est_amount`, h.`stand_by`, h.`delay_reason_id`, h.`other_delay_reason`, h.`additional_comments`, h.`brought_by`, h.`brought_by_phone`, h.`purchase_date`, h.`job_type_id`, h.`service_type_id`, h.`service_subtype_id`, h.`service_class_id`, h.`branch_id`, h.`install_hours`, h.`service_due_date`, h.`service_hours`, h.`isRepairAlongService`
    FROM v_srv_jc_hdr h JOIN tmp_jc s ON s.jobcard_id = h.srv_jobcard_id ORDER BY h.srv_jobcard_id DESC;
  SELECT x.`jobcard_id`, x.`is_cust_complaint`, x.`jobcard_complaint_id`, x.`complaint_group_id`, x.`complaint_id`, x.`compl_group`, x.`compl_description`, x.`repeat_compl`, x.`created_stage`
    FROM v_srv_jc_complaint x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`jobcard_complaint_id`, x.`srv_jobcard_job_dtl_id`, x.`operation_code_id`, x.`job_description_id`, x.`sublet`, x.`sublet_id`, x.`units`, x.`job_rate`, x.`is_fixed`, x.`disc_value`, x.`disc_amount`, x.`total_amount`, x.`tax_id`, x.`tax_amount`, x.`bill_to`, x.`tax_percent`, x.`is_fixed_rate`, x.`default_rate`, x.`hours`, x.`sac_code`, x.`default_bill_to`, x.`bill_no`, x.`bill_date`, x.`bill_amount`, x.`bill_charge`, x.`bill_total`
    FROM v_srv_jc_job x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`tyre_type_id`, x.`make_group_id`, x.`make_id`, x.`labour_description`, x.`serial_no`, x.`srv_jobcard_job_dtl_id`
    FROM v_srv_jc_oe x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`srv_jobcard_part_dtl_id`, x.`srv_jobcard_part_id`, x.`qty`, x.`is_local`, x.`code`, x.`name`, x.`description`, x.`sell_price`, x.`mrp`, x.`tax_id`, x.`tax_amount`, x.`disc_value`, x.`disc_amount`, x.`is_fixed`, x.`total_amount`, x.`tax_percent`, x.`bill_to`, x.`default_bill_to`, x.`hsn_code`, x.`is_zalbevan`, x.`min_order_qty`, x.`stock_units`
    FROM v_srv_jc_part x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`gen_chklst_id`
    FROM srv_jobcard_checklist x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`jobcard_complaint_id`, x.`jobcard_observation_id`, x.`act_complaint_id`, x.`actual_complaint`, x.`observation_id`, x.`observation`, x.`remarks`, x.`is_cust_complaint`, x.`cust_complaint_group_id`, x.`cust_complaint_id`, x.`customer_complaint_group`, x.`customer_complaint`, x.`repeat_compl`
    FROM v_srv_jc_observation x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`srv_jobcard_accessories_id`, x.`material_id`, x.`material_code`, x.`material_name`
    FROM v_srv_jc_accessory x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`jobcard_complaint_id`, x.`image_name`, x.`srv_jobcard_file_id`, x.`jobcard_accessories_id`, x.`context`
    FROM v_srv_jc_file x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`chasis_no`, x.`jobcard_id`, x.`job_type`, x.`service_type`, x.`service_subtype`, x.`service_date`, x.`service_hours`, x.`jobcard_no`, x.`invoice_no`, x.`invoice_date`, x.`invoice_amount`
    FROM v_srv_jc_history x WHERE x.chasis_no IN (SELECT chasis_no FROM tmp_jc) ORDER BY x.jobcard_id;
  SELECT x.`jobcard_id`, x.`mechanic_id`
    FROM srv_jobcard_mechanic x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  DROP TEMPORARY TABLE tmp_jc;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_api_service_get_job_cards_new_machinery;
DELIMITER $$
CREATE PROCEDURE usp_api_service_get_job_cards_new_machinery(IN user_id INT, IN dealer_id INT, IN company_id INT, IN branch_id INT, IN search VARCHAR(200))
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tmp_jc;
  CREATE TEMPORARY TABLE tmp_jc (jobcard_id INT PRIMARY KEY, chasis_no VARCHAR(50));
  INSERT INTO tmp_jc SELECT h.srv_jobcard_id, h.chasis_no FROM v_srv_jc_hdr h
   WHERE fn_psl_valid_user(user_id, dealer_id, company_id) = 1 AND h.adm_company_id = company_id AND h.adm_dealer_id = dealer_id AND h.branch_id = branch_id AND h.is_machinery = 1 AND h.jobcard_status IN ('1','2','C','P')
     AND (search IS NULL OR search = '' OR h.jobcard_no LIKE CONCAT('%',search,'%') OR h.chasis_no LIKE CONCAT('%',search,'%') OR h.customer_name LIKE CONCAT('%',search,'%') OR h.mob_number LIKE CONCAT('%',search,'%'));
  SELECT h.`srv_jobcard_id`, h.`jobcard_no`, h.`is_inside`, h.`jobcard_status`, h.`cust_id`, h.`customer_name`, h.`fathername`, h.`state_id`, h.`district_id`, h.`tehsil_id`, h.`village_id`, h.`state`, h.`district`, h.`tehsil`, h.`village`, h.`address`, h.`job_date`, h.`exp_del_date`, h.`jobcard_close_date`, h.`chasis_no`, h.`engine_no`, h.`veh_reg_no`, h.`model_code`, h.`hours_driven`, h.`name`, h.`model_image`, h.`mob_number`, h.`failure_date`, h.`failure_hours`, h.`opr_failure_time_id`, h.`mechanic_id`, h.`mechanic2_id`, h.`bay_id`, h.`fr_lh_pressure`, h.`fr_rh_pressure`, h.`rr_lh_pressure`, h.`rr_rh_pressure`, h.`fuel_level`, h.`battery_voltage`, h.`cell_gravity_1`, h.`cell_gravity_2`, h.`cell_gravity_3`, h.`cell_gravity_4`, h.`cell_gravity_5`, h.`cell_gravity_6`, h.`last_svc_date`, h.`last_svc_hours`, h.`next_due_date`, h.`est_amount`, h.`stand_by`, h.`delay_reason_id`, h.`other_delay_reason`, h.`additional_comments`, h.`brought_by`, h.`brought_by_phone`, h.`purchase_date`, h.`job_type_id`, h.`service_type_id`, h.`service_subtype_id`, h.`service_class_id`, h.`branch_id`, h.`install_hours`, h.`service_due_date`, h.`service_hours`, h.`isRepairAlongService`
    FROM v_srv_jc_hdr h JOIN tmp_jc s ON s.jobcard_id = h.srv_jobcard_id ORDER BY h.srv_jobcard_id DESC;
  SELECT x.`jobcard_id`, x.`is_cust_complaint`, x.`jobcard_complaint_id`, x.`complaint_group_id`, x.`complaint_id`, x.`compl_group`, x.`compl_description`, x.`repeat_compl`, x.`created_stage`
    FROM v_srv_jc_complaint x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`jobcard_complaint_id`, x.`srv_jobcard_job_dtl_id`, x.`operation_code_id`, x.`job_description_id`, x.`sublet`, x.`sublet_id`, x.`units`, x.`job_rate`, x.`is_fixed`, x.`disc_value`, x.`disc_amount`, x.`total_amount`, x.`tax_id`, x.`tax_amount`, x.`bill_to`, x.`tax_percent`, x.`is_fixed_rate`, x.`default_rate`, x.`hours`, x.`sac_code`, x.`default_bill_to`, x.`bill_no`, x.`bill_date`, x.`bill_amount`, x.`bill_charge`, x.`bill_total`
    FROM v_srv_jc_job x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`tyre_type_id`, x.`make_group_id`, x.`make_id`, x.`labour_description`, x.`serial_no`, x.`srv_jobcard_job_dtl_id`
    FROM v_srv_jc_oe x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`srv_jobcard_part_dtl_id`, x.`srv_jobcard_part_id`, x.`qty`, x.`is_local`, x.`code`, x.`name`, x.`description`, x.`sell_price`, x.`mrp`, x.`tax_id`, x.`tax_amount`, x.`disc_value`, x.`disc_amount`, x.`is_fixed`, x.`total_amount`, x.`tax_percent`, x.`bill_to`, x.`default_bill_to`, x.`hsn_code`, x.`is_zalbevan`, x.`min_order_qty`, x.`stock_units`
    FROM v_srv_jc_part x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`gen_chklst_id`
    FROM srv_jobcard_checklist x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`jobcard_complaint_id`, x.`jobcard_observation_id`, x.`act_complaint_id`, x.`actual_complaint`, x.`observation_id`, x.`observation`, x.`remarks`, x.`is_cust_complaint`, x.`cust_complaint_group_id`, x.`cust_complaint_id`, x.`customer_complaint_group`, x.`customer_complaint`, x.`repeat_compl`
    FROM v_srv_jc_observation x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`srv_jobcard_accessories_id`, x.`material_id`, x.`material_code`, x.`material_name`
    FROM v_srv_jc_accessory x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`jobcard_complaint_id`, x.`image_name`, x.`srv_jobcard_file_id`, x.`jobcard_accessories_id`, x.`context`
    FROM v_srv_jc_file x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`chasis_no`, x.`jobcard_id`, x.`job_type`, x.`service_type`, x.`service_subtype`, x.`service_date`, x.`service_hours`, x.`jobcard_no`, x.`invoice_no`, x.`invoice_date`, x.`invoice_amount`
    FROM v_srv_jc_history x WHERE x.chasis_no IN (SELECT chasis_no FROM tmp_jc) ORDER BY x.jobcard_id;
  SELECT x.`jobcard_id`, x.`mechanic_id`
    FROM srv_jobcard_mechanic x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  DROP TEMPORARY TABLE tmp_jc;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_api_service_get_job_cards_lst;
DELIMITER $$
CREATE PROCEDURE usp_api_service_get_job_cards_lst(IN user_id INT, IN dealer_id INT, IN company_id INT, IN branch_id INT, IN search VARCHAR(200), IN isTofOrderPlaced VARCHAR(10))
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tmp_jc;
  CREATE TEMPORARY TABLE tmp_jc (jobcard_id INT PRIMARY KEY, chasis_no VARCHAR(50));
  INSERT INTO tmp_jc SELECT h.srv_jobcard_id, h.chasis_no FROM v_srv_jc_hdr h
   WHERE fn_psl_valid_user(user_id, dealer_id, company_id) = 1 AND h.adm_company_id = company_id AND h.adm_dealer_id = dealer_id AND h.branch_id = branch_id AND h.is_machinery = 0 AND h.jobcard_status IN ('1','2','C','P')
     AND (search IS NULL OR search = '' OR h.jobcard_no LIKE CONCAT('%',search,'%') OR h.chasis_no LIKE CONCAT('%',search,'%') OR h.customer_name LIKE CONCAT('%',search,'%') OR h.mob_number LIKE CONCAT('%',search,'%'));
  SELECT h.`srv_jobcard_id`, h.`jobcard_no`, h.`is_inside`, h.`jobcard_status`, h.`cust_id`, h.`customer_name`, h.`fathername`, h.`state_id`, h.`district_id`, h.`tehsil_id`, h.`village_id`, h.`state`, h.`district`, h.`tehsil`, h.`village`, h.`address`, h.`job_date`, h.`exp_del_date`, h.`jobcard_close_date`, h.`chasis_no`, h.`engine_no`, h.`veh_reg_no`, h.`model_code`, h.`name`, h.`model_image`, h.`mob_number`, h.`isRepairAlongService`, h.`pdi_hours`, h.`job_type_id`
    FROM v_srv_jc_hdr h JOIN tmp_jc s ON s.jobcard_id = h.srv_jobcard_id ORDER BY h.srv_jobcard_id DESC;
  DROP TEMPORARY TABLE tmp_jc;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_api_service_get_job_cards_lst_machinery;
DELIMITER $$
CREATE PROCEDURE usp_api_service_get_job_cards_lst_machinery(IN user_id INT, IN dealer_id INT, IN company_id INT, IN branch_id INT, IN search VARCHAR(200))
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tmp_jc;
  CREATE TEMPORARY TABLE tmp_jc (jobcard_id INT PRIMARY KEY, chasis_no VARCHAR(50));
  INSERT INTO tmp_jc SELECT h.srv_jobcard_id, h.chasis_no FROM v_srv_jc_hdr h
   WHERE fn_psl_valid_user(user_id, dealer_id, company_id) = 1 AND h.adm_company_id = company_id AND h.adm_dealer_id = dealer_id AND h.branch_id = branch_id AND h.is_machinery = 1 AND h.jobcard_status IN ('1','2','C','P')
     AND (search IS NULL OR search = '' OR h.jobcard_no LIKE CONCAT('%',search,'%') OR h.chasis_no LIKE CONCAT('%',search,'%') OR h.customer_name LIKE CONCAT('%',search,'%') OR h.mob_number LIKE CONCAT('%',search,'%'));
  SELECT h.`srv_jobcard_id`, h.`jobcard_no`, h.`is_inside`, h.`jobcard_status`, h.`cust_id`, h.`customer_name`, h.`fathername`, h.`state_id`, h.`district_id`, h.`tehsil_id`, h.`village_id`, h.`state`, h.`district`, h.`tehsil`, h.`village`, h.`address`, h.`job_date`, h.`exp_del_date`, h.`jobcard_close_date`, h.`chasis_no`, h.`engine_no`, h.`veh_reg_no`, h.`model_code`, h.`name`, h.`model_image`, h.`mob_number`, h.`isRepairAlongService`
    FROM v_srv_jc_hdr h JOIN tmp_jc s ON s.jobcard_id = h.srv_jobcard_id ORDER BY h.srv_jobcard_id DESC;
  DROP TEMPORARY TABLE tmp_jc;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_api_service_get_job_cards_by_id;
DELIMITER $$
CREATE PROCEDURE usp_api_service_get_job_cards_by_id(IN user_id INT, IN dealer_id INT, IN company_id INT, IN branch_id INT, IN jobcard_id INT)
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tmp_jc;
  CREATE TEMPORARY TABLE tmp_jc (jobcard_id INT PRIMARY KEY, chasis_no VARCHAR(50));
  INSERT INTO tmp_jc SELECT h.srv_jobcard_id, h.chasis_no FROM v_srv_jc_hdr h
   WHERE fn_psl_valid_user(user_id, dealer_id, company_id) = 1 AND h.adm_company_id = company_id AND h.adm_dealer_id = dealer_id AND h.srv_jobcard_id = jobcard_id AND h.is_machinery = 0;
  SELECT h.`srv_jobcard_id`, h.`jobcard_no`, h.`is_inside`, h.`jobcard_status`, h.`cust_id`, h.`customer_name`, h.`fathername`, h.`state_id`, h.`district_id`, h.`tehsil_id`, h.`village_id`, h.`state`, h.`district`, h.`tehsil`, h.`village`, h.`address`, h.`job_date`, h.`exp_del_date`, h.`jobcard_close_date`, h.`chasis_no`, h.`engine_no`, h.`veh_reg_no`, h.`model_code`, h.`hours_driven`, h.`name`, h.`mst_model_id`, h.`model_image`, h.`mob_number`, h.`failure_date`, h.`failure_hours`, h.`opr_failure_time_id`, h.`mechanic_id`, h.`mechanic2_id`, h.`bay_id`, h.`fr_lh_pressure`, h.`fr_rh_pressure`, h.`rr_lh_pressure`, h.`rr_rh_pressure`, h.`fuel_level`, h.`battery_voltage`, h.`cell_gravity_1`, h.`cell_gravity_2`, h.`cell_gravity_3`, h.`cell_gravity_4`, h.`cell_gravity_5`, h.`cell_gravity_6`, h.`last_svc_date`, h.`last_svc_hours`, h.`next_due_date`, h.`next_due_hours`, h.`est_amount`, h.`stand_by`, h.`delay_reason_id`, h.`other_delay_reason`, h.`additional_comments`, h.`brought_by`, h.`brought_by_phone`, h.`purchase_date`, h.`job_type_id`, h.`service_type_id`, h.`service_subtype_id`, h.`service_class_id`, h.`branch_id`, h.`install_hours`, h.`service_due_date`, h.`service_hours`, h.`isRepairAlongService`, h.`warranty_date`, h.`prev_service_hours`, h.`prev_failure_date`, h.`prev_failure_hours`, h.`appointment_no`, h.`pdi_hours`, h.`ExtendedWarranty`, h.`warranty_type_id`
    FROM v_srv_jc_hdr h JOIN tmp_jc s ON s.jobcard_id = h.srv_jobcard_id ORDER BY h.srv_jobcard_id DESC;
  SELECT x.`jobcard_id`, x.`is_cust_complaint`, x.`jobcard_complaint_id`, x.`complaint_group_id`, x.`complaint_id`, x.`compl_group`, x.`compl_description`, x.`repeat_compl`, x.`created_stage`
    FROM v_srv_jc_complaint x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`jobcard_complaint_id`, x.`srv_jobcard_job_dtl_id`, x.`operation_code_id`, x.`job_description_id`, x.`sublet`, x.`sublet_id`, x.`units`, x.`job_rate`, x.`is_fixed`, x.`disc_value`, x.`disc_amount`, x.`total_amount`, x.`tax_id`, x.`tax_amount`, x.`bill_to`, x.`tax_percent`, x.`is_fixed_rate`, x.`default_rate`, x.`hours`, x.`sac_code`, x.`default_bill_to`, x.`bill_no`, x.`bill_date`, x.`bill_amount`, x.`bill_charge`, x.`bill_total`
    FROM v_srv_jc_job x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`tyre_type_id`, x.`make_group_id`, x.`make_id`, x.`labour_description`, x.`serial_no`, x.`srv_jobcard_job_dtl_id`
    FROM v_srv_jc_oe x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`srv_jobcard_part_dtl_id`, x.`srv_jobcard_part_id`, x.`qty`, x.`is_local`, x.`code`, x.`name`, x.`description`, x.`sell_price`, x.`mrp`, x.`tax_id`, x.`tax_amount`, x.`disc_value`, x.`disc_amount`, x.`is_fixed`, x.`total_amount`, x.`tax_percent`, x.`bill_to`, x.`default_bill_to`, x.`hsn_code`, x.`is_zalbevan`, x.`min_order_qty`, x.`stock_units`
    FROM v_srv_jc_part x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`gen_chklst_id`
    FROM srv_jobcard_checklist x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`jobcard_complaint_id`, x.`jobcard_observation_id`, x.`act_complaint_id`, x.`actual_complaint`, x.`observation_id`, x.`observation`, x.`remarks`, x.`is_cust_complaint`, x.`cust_complaint_group_id`, x.`cust_complaint_id`, x.`customer_complaint_group`, x.`customer_complaint`, x.`repeat_compl`
    FROM v_srv_jc_observation x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`srv_jobcard_accessories_id`, x.`material_id`, x.`material_code`, x.`material_name`
    FROM v_srv_jc_accessory x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`jobcard_complaint_id`, x.`image_name`, x.`srv_jobcard_file_id`, x.`jobcard_accessories_id`, x.`context`
    FROM v_srv_jc_file x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`chasis_no`, x.`jobcard_id`, x.`job_type`, x.`service_type`, x.`service_subtype`, x.`service_date`, x.`service_hours`, x.`jobcard_no`, x.`invoice_no`, x.`invoice_date`, x.`invoice_amount`
    FROM v_srv_jc_history x WHERE x.chasis_no IN (SELECT chasis_no FROM tmp_jc) ORDER BY x.jobcard_id;
  SELECT x.`jobcard_id`, x.`mechanic_id`
    FROM srv_jobcard_mechanic x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT COALESCE((SELECT SUM(x.total_amount) FROM srv_jobcard_job_dtl x WHERE x.jobcard_id = jobcard_id AND x.is_active = 1 AND x.bill_to = 1), 0)
         + COALESCE((SELECT SUM(x.total_amount) FROM srv_jobcard_part_dtl x WHERE x.jobcard_id = jobcard_id AND x.bill_to = 1), 0) AS payable_amount;
  SELECT ref_list_id AS Id, ref_list_name AS Name FROM adm_reference_list WHERE ref_code = 'WARRANTY_TYPE' AND is_active = 1 ORDER BY sort_order;
  DROP TEMPORARY TABLE tmp_jc;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_api_service_get_job_cards_by_id_machinery;
DELIMITER $$
CREATE PROCEDURE usp_api_service_get_job_cards_by_id_machinery(IN user_id INT, IN dealer_id INT, IN company_id INT, IN branch_id INT, IN jobcard_id INT)
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tmp_jc;
  CREATE TEMPORARY TABLE tmp_jc (jobcard_id INT PRIMARY KEY, chasis_no VARCHAR(50));
  INSERT INTO tmp_jc SELECT h.srv_jobcard_id, h.chasis_no FROM v_srv_jc_hdr h
   WHERE fn_psl_valid_user(user_id, dealer_id, company_id) = 1 AND h.adm_company_id = company_id AND h.adm_dealer_id = dealer_id AND h.srv_jobcard_id = jobcard_id AND h.is_machinery = 1;
  SELECT h.`srv_jobcard_id`, h.`jobcard_no`, h.`is_inside`, h.`jobcard_status`, h.`cust_id`, h.`customer_name`, h.`fathername`, h.`state_id`, h.`district_id`, h.`tehsil_id`, h.`village_id`, h.`state`, h.`district`, h.`tehsil`, h.`village`, h.`address`, h.`job_date`, h.`exp_del_date`, h.`jobcard_close_date`, h.`chasis_no`, h.`engine_no`, h.`veh_reg_no`, h.`model_code`, h.`hours_driven`, h.`name`, h.`model_image`, h.`mob_number`, h.`failure_date`, h.`failure_hours`, h.`opr_failure_time_id`, h.`mechanic_id`, h.`mechanic2_id`, h.`bay_id`, h.`fr_lh_pressure`, h.`fr_rh_pressure`, h.`rr_lh_pressure`, h.`rr_rh_pressure`, h.`fuel_level`, h.`battery_voltage`, h.`cell_gravity_1`, h.`cell_gravity_2`, h.`cell_gravity_3`, h.`cell_gravity_4`, h.`cell_gravity_5`, h.`cell_gravity_6`, h.`last_svc_date`, h.`last_svc_hours`, h.`next_due_date`, h.`next_due_hours`, h.`est_amount`, h.`stand_by`, h.`delay_reason_id`, h.`other_delay_reason`, h.`additional_comments`, h.`brought_by`, h.`brought_by_phone`, h.`purchase_date`, h.`job_type_id`, h.`service_type_id`, h.`service_subtype_id`, h.`service_class_id`, h.`branch_id`, h.`install_hours`, h.`service_due_date`, h.`service_hours`, h.`isRepairAlongService`, h.`warranty_date`, h.`prev_service_hours`, h.`prev_failure_date`, h.`prev_failure_hours`, h.`PostSeasonServiceCount`, h.`FreeServicesCount`, h.`isPostSeason`, h.`isFreeServices`, h.`WarrantyHours`, h.`PostSeasonWarrantyDate`
    FROM v_srv_jc_hdr h JOIN tmp_jc s ON s.jobcard_id = h.srv_jobcard_id ORDER BY h.srv_jobcard_id DESC;
  SELECT x.`jobcard_id`, x.`is_cust_complaint`, x.`jobcard_complaint_id`, x.`complaint_group_id`, x.`complaint_id`, x.`compl_group`, x.`compl_description`, x.`repeat_compl`, x.`created_stage`
    FROM v_srv_jc_complaint x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`jobcard_complaint_id`, x.`srv_jobcard_job_dtl_id`, x.`operation_code_id`, x.`job_description_id`, x.`sublet`, x.`sublet_id`, x.`units`, x.`job_rate`, x.`is_fixed`, x.`disc_value`, x.`disc_amount`, x.`total_amount`, x.`tax_id`, x.`tax_amount`, x.`bill_to`, x.`tax_percent`, x.`is_fixed_rate`, x.`default_rate`, x.`hours`, x.`sac_code`, x.`default_bill_to`, x.`bill_no`, x.`bill_date`, x.`bill_amount`, x.`bill_charge`, x.`bill_total`
    FROM v_srv_jc_job x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`tyre_type_id`, x.`make_group_id`, x.`make_id`, x.`labour_description`, x.`serial_no`, x.`srv_jobcard_job_dtl_id`
    FROM v_srv_jc_oe x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`srv_jobcard_part_dtl_id`, x.`srv_jobcard_part_id`, x.`qty`, x.`is_local`, x.`code`, x.`name`, x.`description`, x.`sell_price`, x.`mrp`, x.`tax_id`, x.`tax_amount`, x.`disc_value`, x.`disc_amount`, x.`is_fixed`, x.`total_amount`, x.`tax_percent`, x.`bill_to`, x.`default_bill_to`, x.`hsn_code`, x.`is_zalbevan`, x.`min_order_qty`, x.`stock_units`
    FROM v_srv_jc_part x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`gen_chklst_id`
    FROM srv_jobcard_checklist x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`jobcard_complaint_id`, x.`jobcard_observation_id`, x.`act_complaint_id`, x.`actual_complaint`, x.`observation_id`, x.`observation`, x.`remarks`, x.`is_cust_complaint`, x.`cust_complaint_group_id`, x.`cust_complaint_id`, x.`customer_complaint_group`, x.`customer_complaint`, x.`repeat_compl`
    FROM v_srv_jc_observation x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`srv_jobcard_accessories_id`, x.`material_id`, x.`material_code`, x.`material_name`
    FROM v_srv_jc_accessory x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`jobcard_complaint_id`, x.`image_name`, x.`srv_jobcard_file_id`, x.`jobcard_accessories_id`, x.`context`
    FROM v_srv_jc_file x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`chasis_no`, x.`jobcard_id`, x.`job_type`, x.`service_type`, x.`service_subtype`, x.`service_date`, x.`service_hours`, x.`jobcard_no`, x.`invoice_no`, x.`invoice_date`, x.`invoice_amount`
    FROM v_srv_jc_history x WHERE x.chasis_no IN (SELECT chasis_no FROM tmp_jc) ORDER BY x.jobcard_id;
  SELECT x.`jobcard_id`, x.`mechanic_id`
    FROM srv_jobcard_mechanic x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT COALESCE((SELECT SUM(x.total_amount) FROM srv_jobcard_job_dtl x WHERE x.jobcard_id = jobcard_id AND x.is_active = 1 AND x.bill_to = 1), 0)
         + COALESCE((SELECT SUM(x.total_amount) FROM srv_jobcard_part_dtl x WHERE x.jobcard_id = jobcard_id AND x.bill_to = 1), 0) AS payable_amount;
  DROP TEMPORARY TABLE tmp_jc;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_api_service_get_service_invoices_new;
DELIMITER $$
CREATE PROCEDURE usp_api_service_get_service_invoices_new(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN from_date DATETIME, IN to_date DATETIME)
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tmp_jc;
  CREATE TEMPORARY TABLE tmp_jc (jobcard_id INT PRIMARY KEY, chasis_no VARCHAR(50));
  INSERT INTO tmp_jc SELECT h.srv_jobcard_id, h.chasis_no FROM v_srv_jc_hdr h
   WHERE fn_psl_valid_user(user_id, dealer_id, company_id) = 1 AND h.adm_company_id = company_id AND h.adm_dealer_id = dealer_id AND h.branch_id = branch_id AND h.is_machinery = 0
     AND h.jobcard_status IN ('C','P','I') AND DATE(COALESCE(h.close_datetime, h.job_datetime)) BETWEEN DATE(from_date) AND DATE(to_date);
  SELECT h.`service_type_id`, COALESCE((SELECT MAX(i.srv_invoice_id) FROM srv_invoice i WHERE i.jobcard_id = h.srv_jobcard_id), 0) AS srv_invoice_id, h.`jobcard_status`, h.`srv_jobcard_id`, h.`jobcard_no`, h.`jobcard_date`, h.`jobcard_close_date`, h.`cust_id`, h.`customer_name`, h.`mob_number`, h.`customer_district`, h.`customer_tehsil`, h.`customer_village`, h.`location`, h.`chasis_no`, h.`veh_reg_no`, h.`model_code`, h.`name`, h.`model_image`, (SELECT i.pay_type FROM srv_invoice i WHERE i.jobcard_id = h.srv_jobcard_id ORDER BY i.srv_invoice_id DESC LIMIT 1) AS invoice_pay_type, h.`exp_del_date`, h.`next_due_date`, h.`next_due_hours`, h.`delay_reason_id`, h.`other_delay_reason`, h.`additional_comments`, h.`hours_driven`, h.`StateId`, h.`StateName`, h.`ServiceType`, h.`fr_lh_pressure`, h.`fr_rh_pressure`, h.`rr_lh_pressure`, h.`rr_rh_pressure`, h.`fuel_level`, h.`battery_voltage`, h.`cell_gravity_1`, h.`cell_gravity_2`, h.`cell_gravity_3`, h.`cell_gravity_4`, h.`cell_gravity_5`, h.`cell_gravity_6`, h.`sales_date`, h.`job_type_id`, h.`isRepairAlongService`, h.`father_name`, h.`engine_no`
    FROM v_srv_jc_hdr h JOIN tmp_jc s ON s.jobcard_id = h.srv_jobcard_id ORDER BY h.srv_jobcard_id DESC;
  SELECT x.`jobcard_id`, x.`srv_jobcard_job_dtl_id`, x.`operation_code_id`, x.`job_description_id`, x.`sublet`, x.`sublet_id`, x.`units`, x.`job_rate`, x.`is_fixed`, x.`disc_value`, x.`disc_amount`, x.`total_amount`, x.`tax_id`, x.`tax_amount`, x.`bill_to`, x.`tax_percent`, x.`is_fixed_rate`, x.`default_rate`, x.`hours`, x.`sac_code`, x.`default_bill_to`
    FROM v_srv_jc_job x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`srv_jobcard_part_dtl_id`, x.`srv_jobcard_part_id`, x.`qty`, x.`code`, x.`name`, x.`description`, x.`is_local`, x.`sell_price`, x.`mrp`, x.`tax_id`, x.`tax_amount`, x.`disc_value`, x.`disc_amount`, x.`is_fixed`, x.`total_amount`, x.`tax_percent`, x.`bill_to`, x.`default_bill_to`, x.`hsn_code`, x.`is_zalbevan`, x.`stock_units`, x.`min_order_qty`
    FROM v_srv_jc_part x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`tyre_type_id`, x.`make_group_id`, x.`make_id`, x.`labour_description`, x.`serial_no`, x.`srv_jobcard_job_dtl_id`
    FROM v_srv_jc_oe x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`srv_jobcard_sublet_dtl_id`, x.`operation_code_id`, x.`job_description_id`, x.`sublet_id`, x.`jobcard_job_dtl_id`, x.`bill_no`, x.`bill_amount`, x.`bill_date`, x.`charge_amount`, x.`total_amount`, x.`bill_to`
    FROM v_srv_jc_sublet x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`trn_sale_invoice_id`, x.`invoice_no`, x.`invoice_date`, x.`is_performa`, x.`is_discount`, x.`charge_desc`, x.`is_fixed`, x.`charge_value`, x.`charge_amount`, x.`labr_reg_bill`, x.`parts_reg_bill`, x.`labr_sublet_bill`, x.`parts_sublet_bill`, x.`labr_tax_bill`, x.`parts_tax_bill`, x.`labr_discount_bill`, x.`parts_discount_bill`, x.`labr_wrnty_nonbill`, x.`parts_wrnty_nonbill`, x.`labr_free_nonbill`, x.`parts_free_nonbill`, x.`labr_redo_nonbill`, x.`parts_redo_nonbill`, x.`labr_tax_nonbill`, x.`parts_tax_nonbill`, x.`labr_discount_nonbill`, x.`parts_discount_nonbill`, x.`grand_total`
    FROM v_srv_jc_invoice x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`gen_chklst_id`
    FROM srv_jobcard_checklist x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`is_cust_complaint`, x.`jobcard_complaint_id`, x.`complaint_group_id`, x.`complaint_id`, x.`compl_group`, x.`compl_description`, x.`repeat_compl`, x.`created_stage`
    FROM v_srv_jc_complaint x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`jobcard_complaint_id`, x.`jobcard_observation_id`, x.`act_complaint_id`, x.`actual_complaint`, x.`observation_id`, x.`observation`, x.`remarks`
    FROM v_srv_jc_observation x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`mechanic_id`
    FROM srv_jobcard_mechanic x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT DATE_FORMAT(NOW(), '%d-%m-%Y') AS InvoiceDate;
  DROP TEMPORARY TABLE tmp_jc;
END$$
DELIMITER ;

DROP PROCEDURE IF EXISTS usp_api_service_get_service_invoices_new_machinery;
DELIMITER $$
CREATE PROCEDURE usp_api_service_get_service_invoices_new_machinery(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN from_date DATETIME, IN to_date DATETIME)
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tmp_jc;
  CREATE TEMPORARY TABLE tmp_jc (jobcard_id INT PRIMARY KEY, chasis_no VARCHAR(50));
  INSERT INTO tmp_jc SELECT h.srv_jobcard_id, h.chasis_no FROM v_srv_jc_hdr h
   WHERE fn_psl_valid_user(user_id, dealer_id, company_id) = 1 AND h.adm_company_id = company_id AND h.adm_dealer_id = dealer_id AND h.branch_id = branch_id AND h.is_machinery = 1
     AND h.jobcard_status IN ('C','P','I') AND DATE(COALESCE(h.close_datetime, h.job_datetime)) BETWEEN DATE(from_date) AND DATE(to_date);
  SELECT h.`service_type_id`, COALESCE((SELECT MAX(i.srv_invoice_id) FROM srv_invoice i WHERE i.jobcard_id = h.srv_jobcard_id), 0) AS srv_invoice_id, h.`jobcard_status`, h.`srv_jobcard_id`, h.`jobcard_no`, h.`jobcard_date`, h.`jobcard_close_date`, h.`cust_id`, h.`customer_name`, h.`mob_number`, h.`customer_district`, h.`customer_tehsil`, h.`customer_village`, h.`location`, h.`chasis_no`, h.`veh_reg_no`, h.`model_code`, h.`name`, h.`model_image`, (SELECT i.pay_type FROM srv_invoice i WHERE i.jobcard_id = h.srv_jobcard_id ORDER BY i.srv_invoice_id DESC LIMIT 1) AS invoice_pay_type, h.`exp_del_date`, h.`next_due_date`, h.`next_due_hours`, h.`delay_reason_id`, h.`other_delay_reason`, h.`additional_comments`, h.`hours_driven`, h.`fr_lh_pressure`, h.`fr_rh_pressure`, h.`rr_lh_pressure`, h.`rr_rh_pressure`, h.`fuel_level`, h.`battery_voltage`, h.`cell_gravity_1`, h.`cell_gravity_2`, h.`cell_gravity_3`, h.`cell_gravity_4`, h.`cell_gravity_5`, h.`cell_gravity_6`, h.`sales_date`, h.`job_type_id`, h.`StateId`, h.`StateName`
    FROM v_srv_jc_hdr h JOIN tmp_jc s ON s.jobcard_id = h.srv_jobcard_id ORDER BY h.srv_jobcard_id DESC;
  SELECT x.`jobcard_id`, x.`srv_jobcard_job_dtl_id`, x.`operation_code_id`, x.`job_description_id`, x.`sublet`, x.`sublet_id`, x.`units`, x.`job_rate`, x.`is_fixed`, x.`disc_value`, x.`disc_amount`, x.`total_amount`, x.`tax_id`, x.`tax_amount`, x.`bill_to`, x.`tax_percent`, x.`is_fixed_rate`, x.`default_rate`, x.`hours`, x.`sac_code`, x.`default_bill_to`
    FROM v_srv_jc_job x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`srv_jobcard_part_dtl_id`, x.`srv_jobcard_part_id`, x.`qty`, x.`code`, x.`name`, x.`description`, x.`is_local`, x.`sell_price`, x.`mrp`, x.`tax_id`, x.`tax_amount`, x.`disc_value`, x.`disc_amount`, x.`is_fixed`, x.`total_amount`, x.`tax_percent`, x.`bill_to`, x.`default_bill_to`, x.`hsn_code`, x.`is_zalbevan`, x.`min_order_qty`, x.`stock_units`
    FROM v_srv_jc_part x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`tyre_type_id`, x.`make_group_id`, x.`make_id`, x.`labour_description`, x.`serial_no`, x.`srv_jobcard_job_dtl_id`
    FROM v_srv_jc_oe x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`srv_jobcard_sublet_dtl_id`, x.`operation_code_id`, x.`job_description_id`, x.`sublet_id`, x.`jobcard_job_dtl_id`, x.`bill_no`, x.`bill_amount`, x.`bill_date`, x.`charge_amount`, x.`total_amount`, x.`bill_to`
    FROM v_srv_jc_sublet x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`trn_sale_invoice_id`, x.`invoice_no`, x.`invoice_date`, x.`is_performa`, x.`is_discount`, x.`charge_desc`, x.`is_fixed`, x.`charge_value`, x.`charge_amount`, x.`labr_reg_bill`, x.`parts_reg_bill`, x.`labr_sublet_bill`, x.`parts_sublet_bill`, x.`labr_tax_bill`, x.`parts_tax_bill`, x.`labr_discount_bill`, x.`parts_discount_bill`, x.`labr_wrnty_nonbill`, x.`parts_wrnty_nonbill`, x.`labr_free_nonbill`, x.`parts_free_nonbill`, x.`labr_redo_nonbill`, x.`parts_redo_nonbill`, x.`labr_tax_nonbill`, x.`parts_tax_nonbill`, x.`labr_discount_nonbill`, x.`parts_discount_nonbill`, x.`grand_total`
    FROM v_srv_jc_invoice x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`gen_chklst_id`
    FROM srv_jobcard_checklist x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`is_cust_complaint`, x.`jobcard_complaint_id`, x.`complaint_group_id`, x.`complaint_id`, x.`compl_group`, x.`compl_description`, x.`repeat_compl`, x.`created_stage`
    FROM v_srv_jc_complaint x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`jobcard_complaint_id`, x.`jobcard_observation_id`, x.`act_complaint_id`, x.`actual_complaint`, x.`observation_id`, x.`observation`, x.`remarks`
    FROM v_srv_jc_observation x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  SELECT x.`jobcard_id`, x.`mechanic_id`
    FROM srv_jobcard_mechanic x JOIN tmp_jc s ON s.jobcard_id = x.jobcard_id;
  DROP TEMPORARY TABLE tmp_jc;
END$$
DELIMITER ;

-- ---------------------------------------------------------------------------------------------
-- Job card PDF: the card with its dealer, customer, service history, complaints, checklist,
-- readings, labour, previous service and parts. result 1 (make the PDF), -1 user, -2 job card.
DROP PROCEDURE IF EXISTS srv_jobcard_pdf_dtl;
DELIMITER $$
CREATE PROCEDURE srv_jobcard_pdf_dtl(IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_jc INT, IN p_machinery TINYINT)
BEGIN
  DECLARE v_chasis VARCHAR(50);
  DECLARE v_prev INT;
  SELECT chasis_no INTO v_chasis FROM srv_jobcard WHERE srv_jobcard_id = p_jc AND adm_dealer_id = p_dealer AND is_machinery = p_machinery;
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN SELECT -1 AS result, '' AS pdf_name, '' AS dealer_email;
  ELSEIF v_chasis IS NULL THEN SELECT -2 AS result, '' AS pdf_name, '' AS dealer_email;
  ELSE
    SELECT MAX(srv_jobcard_id) INTO v_prev FROM srv_jobcard WHERE chasis_no = v_chasis AND srv_jobcard_id < p_jc;
    SELECT 1 AS result, j.pdf_name, COALESCE(NULLIF(d.dealer_email, ''), d.email) AS dealer_email, d.name AS dealer_name, d.code AS dealer_code,
           d.gstnumber AS dealer_gst, CONCAT_WS(', ', d.address1, d.city_name) AS dealer_address, b.name AS dealer_location, d.pincode AS dealer_pincode,
           d.phone AS dealer_phone, IF(j.is_inside = 'Y', 'Workshop', 'Field') AS jc_location, j.jobcard_no AS jc_no,
           DATE_FORMAT(j.job_date, '%d-%m-%Y') AS jc_date, DATE_FORMAT(j.job_date, '%H:%i') AS jc_time, j.stand_by, j.chasis_no, j.engine_no,
           COALESCE(mt.name, h.name) AS material, j.veh_reg_no, h.customer_name, h.father_name, h.village AS customer_village, h.mob_number AS customer_phone,
           h.purchase_date AS awdd_date, j.hours_driven AS meter_reading,
           IF(j.service_type_id = 1, '&#10004;', '') AS is_free, IF(j.service_type_id = 2, '&#10004;', '') AS is_paid,
           IF(j.job_type_id = 3, '&#10004;', '') AS is_accident, IF(j.is_inside = 'N', '&#10004;', '') AS is_doorstep,
           h.failure_date, j.failure_hours, TRIM(CONCAT(COALESCE(a.name, ''), ' ', COALESCE(a.last_name, ''))) AS service_advisor,
           COALESCE(j.est_amount, 0) AS est_cost, DATE_FORMAT(j.exp_del_date, '%d-%m-%Y') AS est_date, DATE_FORMAT(j.exp_del_date, '%H:%i') AS est_time,
           CAST(j.bay_id AS CHAR) AS bay_name, TRIM(CONCAT(COALESCE(m.name, ''), ' ', COALESCE(m.last_name, ''))) AS mechanic,
           DATE_FORMAT(j.job_date, '%H:%i') AS in_time, DATE_FORMAT(j.start_time, '%d-%m-%Y') AS job_start_date, DATE_FORMAT(j.start_time, '%H:%i') AS job_start_time,
           COALESCE((SELECT SUM(x.total_amount) FROM srv_jobcard_job_dtl x WHERE x.jobcard_id = j.srv_jobcard_id AND x.is_active = 1), 0) AS labour_total_amt,
           DATE_FORMAT(j.jobcard_close_date, '%d-%m-%Y') AS job_finish_date, DATE_FORMAT(j.jobcard_close_date, '%H:%i') AS job_finish_time,
           h.next_due_date AS next_srv_date, j.service_hours AS next_srv_hours
      FROM srv_jobcard j JOIN v_srv_jc_hdr h ON h.srv_jobcard_id = j.srv_jobcard_id
      JOIN adm_dealer d ON d.adm_dealer_id = j.adm_dealer_id
      LEFT JOIN mst_vendor b ON b.mst_vendor_id = j.branch_id
      LEFT JOIN trn_chassis c ON c.chasis_no = j.chasis_no
      LEFT JOIN mst_material mt ON mt.mst_material_id = c.mst_material_id
      LEFT JOIN adm_user au ON au.adm_user_id = j.advisor_id LEFT JOIN mst_employee a ON a.mst_employee_id = au.mst_employee_id
      LEFT JOIN adm_user mu ON mu.adm_user_id = j.mechanic_id LEFT JOIN mst_employee m ON m.mst_employee_id = mu.mst_employee_id
     WHERE j.srv_jobcard_id = p_jc;
    SELECT service_date, service_hours FROM v_srv_jc_history WHERE chasis_no = v_chasis AND jobcard_id < p_jc ORDER BY jobcard_id LIMIT 8;
    SELECT compl_description AS complaint, IF(repeat_compl = 'Y', 'Yes', 'No') AS is_repeat, '' AS remarks
      FROM v_srv_jc_complaint WHERE jobcard_id = p_jc ORDER BY jobcard_complaint_id;
    SELECT k.name AS checklist_name, IF(c.jobcard_id IS NULL, 'No', 'Yes') AS remarks
      FROM srv_mst_checklist k LEFT JOIN srv_jobcard_checklist c ON c.gen_chklst_id = k.gen_chklst_id AND c.jobcard_id = p_jc ORDER BY k.gen_chklst_id;
    SELECT battery_voltage, IF(fuel_level = 0, '&#10004;', '') AS fuel_empty, IF(fuel_level = 1, '&#10004;', '') AS fuel_qrtr,
           IF(fuel_level = 2, '&#10004;', '') AS fuel_half, IF(fuel_level = 3, '&#10004;', '') AS fuel_34th, IF(fuel_level = 4, '&#10004;', '') AS fuel_full,
           fr_lh_pressure AS fr_lh, fr_rh_pressure AS fr_rh, rr_lh_pressure AS rr_lh, rr_rh_pressure AS rr_rh,
           cell_gravity_1 AS gravity_1, cell_gravity_2 AS gravity_2, cell_gravity_3 AS gravity_3, cell_gravity_4 AS gravity_4,
           cell_gravity_5 AS gravity_5, cell_gravity_6 AS gravity_6
      FROM srv_jobcard WHERE srv_jobcard_id = p_jc;
    SELECT operation_code AS labour_code, operation_name AS job_description, units AS hours, total_amount AS amount, IF(sublet = 'Y', 'Sublet', '') AS remarks
      FROM v_srv_jc_job WHERE jobcard_id = p_jc ORDER BY srv_jobcard_job_dtl_id;
    SELECT p.jobcard_no AS jc_no, DATE_FORMAT(p.job_date, '%d-%m-%Y') AS jc_date, p.hours_driven AS meter_reading, st.name AS service_type,
           sst.name AS service_subtype, TRIM(CONCAT(COALESCE(a.name, ''), ' ', COALESCE(a.last_name, ''))) AS service_advisor,
           TRIM(CONCAT(COALESCE(m.name, ''), ' ', COALESCE(m.last_name, ''))) AS mechanic,
           COALESCE((SELECT SUM(x.total_amount) FROM srv_jobcard_job_dtl x WHERE x.jobcard_id = p.srv_jobcard_id AND x.is_active = 1), 0) AS labour_amt,
           COALESCE((SELECT SUM(x.total_amount) FROM srv_jobcard_part_dtl x WHERE x.jobcard_id = p.srv_jobcard_id), 0) AS parts_amt,
           COALESCE((SELECT SUM(x.total_amount) FROM srv_jobcard_job_dtl x WHERE x.jobcard_id = p.srv_jobcard_id AND x.is_active = 1), 0)
           + COALESCE((SELECT SUM(x.total_amount) FROM srv_jobcard_part_dtl x WHERE x.jobcard_id = p.srv_jobcard_id), 0) AS total_amt
      FROM srv_jobcard p
      LEFT JOIN srv_mst_service_type st ON st.service_type_id = p.service_type_id
      LEFT JOIN srv_mst_service_subtype sst ON sst.service_subtype_id = CAST(SUBSTRING_INDEX(NULLIF(p.service_subtypes, ''), ',', 1) AS INT)
      LEFT JOIN adm_user au ON au.adm_user_id = p.advisor_id LEFT JOIN mst_employee a ON a.mst_employee_id = au.mst_employee_id
      LEFT JOIN adm_user mu ON mu.adm_user_id = p.mechanic_id LEFT JOIN mst_employee m ON m.mst_employee_id = mu.mst_employee_id
     WHERE p.srv_jobcard_id = v_prev;
    SELECT compl_description AS complaint FROM v_srv_jc_complaint WHERE jobcard_id = v_prev;
    SELECT code AS part_no, hsn_code, COALESCE(description, name) AS part_desc, qty, sell_price, disc_amount,
           ROUND(qty * sell_price - disc_amount, 2) AS taxable, tax_percent / 2 AS cgst_rate, tax_percent / 2 AS sgst_rate, 0 AS igst_rate,
           ROUND(tax_amount / 2, 2) AS cgst_amt, ROUND(tax_amount / 2, 2) AS sgst_amt, 0 AS igst_amt, total_amount
      FROM v_srv_jc_part WHERE jobcard_id = p_jc ORDER BY srv_jobcard_part_dtl_id;
  END IF;
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_get_jobcard_dtl;
DELIMITER $$
CREATE PROCEDURE usp_api_get_jobcard_dtl(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN jobcard_id INT, IN stage VARCHAR(2))
BEGIN
  CALL srv_jobcard_pdf_dtl(user_id, dealer_id, company_id, jobcard_id, 0);
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_get_jobcard_dtl_machinery;
DELIMITER $$
CREATE PROCEDURE usp_api_get_jobcard_dtl_machinery(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN jobcard_id INT, IN stage VARCHAR(2))
BEGIN
  CALL srv_jobcard_pdf_dtl(user_id, dealer_id, company_id, jobcard_id, 1);
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_get_jobcard_dtl_fm;
DELIMITER $$
CREATE PROCEDURE usp_api_get_jobcard_dtl_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN jobcard_id INT, IN stage VARCHAR(2))
BEGIN
  CALL srv_jobcard_pdf_dtl(user_id, dealer_id, company_id, jobcard_id, 1);
END$$
DELIMITER ;
-- The PDF made for a job card is kept against it; answers rows changed
DROP PROCEDURE IF EXISTS usp_api_upd_jobcard_pdf;
DELIMITER $$
CREATE PROCEDURE usp_api_upd_jobcard_pdf(IN user_id INT, IN dealer_id INT, IN company_id INT, IN jobcard_id INT, IN stage VARCHAR(2), IN pdf_name VARCHAR(300))
BEGIN
  UPDATE srv_jobcard j SET j.pdf_name = pdf_name, j.u_by = user_id, j.u_time = NOW()
   WHERE j.srv_jobcard_id = jobcard_id AND j.adm_dealer_id = dealer_id;
  SELECT ROW_COUNT() AS result;
END$$
DELIMITER ;

-- Service invoice PDF: the invoice with dealer and customer, parts, labour, sublets, misc charge, HSN/SAC summary,
-- tax summaries, gate pass and complaints. result 1, -1 user, -2 invoice.
DROP PROCEDURE IF EXISTS srv_invoice_pdf_dtl;
DELIMITER $$
CREATE PROCEDURE srv_invoice_pdf_dtl(IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_jc INT, IN p_inv INT)
BEGIN
  DECLARE v_inv INT;
  SELECT i.srv_invoice_id INTO v_inv FROM srv_invoice i
   WHERE i.jobcard_id = p_jc AND i.adm_dealer_id = p_dealer AND (i.srv_invoice_id = p_inv OR COALESCE(p_inv, 0) = 0)
   ORDER BY i.srv_invoice_id DESC LIMIT 1;
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN SELECT -1 AS result, '' AS pdf_name, '' AS dealer_email;
  ELSEIF v_inv IS NULL THEN SELECT -2 AS result, '' AS pdf_name, '' AS dealer_email;
  ELSE
    SELECT 1 AS result, i.pdf_name, COALESCE(NULLIF(d.dealer_email, ''), d.email) AS dealer_email, d.name AS dealer_name, d.description AS dealer_description,
           d.code AS dealer_code, d.gstnumber AS dealer_gst, CONCAT_WS(', ', d.address1, d.city_name) AS dealer_address, d.city_name AS dealer_location,
           b.name AS branch_location, d.pincode AS dealer_pincode, d.phone AS dealer_phone, h.jobcard_no, h.job_date AS jobcard_date,
           i.invoice_no, DATE_FORMAT(i.invoice_date, '%d-%m-%Y') AS invoice_date, IF(i.is_performa = 'Y', 'Proforma Invoice', 'Tax Invoice') AS invoice_type,
           h.customer_name, h.father_name, c.address1 AS customer_address1, '' AS customer_address2, h.village AS customer_village,
           h.tehsil AS customer_tehsil, h.district AS customer_district, h.mob_number AS customer_phone, h.chasis_no, h.engine_no,
           h.name AS model, h.veh_reg_no AS reg_no, h.purchase_date AS delivery_date, h.hours_driven AS hmr, CAST(h.job_type_id AS CHAR) AS job_type,
           st.name AS service_type, sst.name AS service_subtype, i.grand_total,
           ROUND(i.grand_total - ROUND(i.grand_total), 2) AS round_off, h.additional_comments AS remarks,
           TRIM(CONCAT(COALESCE(u.first_name, ''), ' ', COALESCE(u.last_name, ''))) AS created_by,
           DATE_FORMAT(NOW(), '%d-%m-%Y') AS curr_date, DATE_FORMAT(NOW(), '%H:%i') AS curr_time,
           'Goods once sold will not be taken back. Subject to local jurisdiction.' AS tnc, h.next_due_date, h.next_due_hours,
           c.gstin_number AS CustomerGstIn
      FROM srv_invoice i JOIN v_srv_jc_hdr h ON h.srv_jobcard_id = i.jobcard_id
      JOIN adm_dealer d ON d.adm_dealer_id = i.adm_dealer_id
      LEFT JOIN mst_vendor b ON b.mst_vendor_id = i.branch_id
      LEFT JOIN mst_customer c ON c.mst_customer_id = h.cust_id
      LEFT JOIN srv_mst_service_type st ON st.service_type_id = h.service_type_id
      LEFT JOIN srv_mst_service_subtype sst ON sst.service_subtype_id = h.service_subtype_id
      LEFT JOIN adm_user u ON u.adm_user_id = i.c_by
     WHERE i.srv_invoice_id = v_inv;
    SELECT code AS part_no, hsn_code, COALESCE(description, name) AS part_desc, qty, sell_price, disc_amount,
           ROUND(qty * sell_price - disc_amount, 2) AS taxable, tax_percent / 2 AS cgst_rate, tax_percent / 2 AS sgst_rate, 0 AS igst_rate,
           ROUND(tax_amount / 2, 2) AS cgst_amt, ROUND(tax_amount / 2, 2) AS sgst_amt, 0 AS igst_amt, total_amount, IF(bill_to = 1, 0, 1) AS is_free
      FROM v_srv_jc_part WHERE jobcard_id = p_jc ORDER BY srv_jobcard_part_dtl_id;
    SELECT sac_code, operation_name AS job_desc, job_rate, disc_amount, ROUND(units * job_rate - disc_amount, 2) AS taxable,
           tax_percent / 2 AS cgst_rate, tax_percent / 2 AS sgst_rate, 0 AS igst_rate, ROUND(tax_amount / 2, 2) AS cgst_amt,
           ROUND(tax_amount / 2, 2) AS sgst_amt, 0 AS igst_amt, total_amount, IF(bill_to = 1, 0, 1) AS is_free
      FROM v_srv_jc_job WHERE jobcard_id = p_jc AND sublet <> 'Y' ORDER BY srv_jobcard_job_dtl_id;
    SELECT o.name AS sublet_name, s.bill_date, s.bill_no, s.bill_amount, s.charge_amount, s.total_amount
      FROM v_srv_jc_sublet s LEFT JOIN srv_mst_operation o ON o.operation_code_id = s.operation_code_id WHERE s.jobcard_id = p_jc;
    SELECT charge_desc AS misc_name, is_discount, charge_amount, charge_amount AS taxable, 9 AS cgst_rate, 9 AS sgst_rate, 0 AS igst_rate,
           ROUND(charge_amount * 0.09, 2) AS cgst_amt, ROUND(charge_amount * 0.09, 2) AS sgst_amt, 0 AS igst_amt,
           ROUND(charge_amount * 1.18, 2) AS net_amount
      FROM srv_invoice WHERE srv_invoice_id = v_inv AND charge_amount <> 0;
    SELECT x.hsn_sac, SUM(x.taxable) AS taxable, x.rate / 2 AS cgst_rate, x.rate / 2 AS sgst_rate, 0 AS igst_rate,
           ROUND(SUM(x.tax) / 2, 2) AS cgst_amt, ROUND(SUM(x.tax) / 2, 2) AS sgst_amt, 0 AS igst_amt, SUM(x.total) AS total_amount
      FROM (SELECT hsn_code AS hsn_sac, qty * sell_price - disc_amount AS taxable, tax_percent AS rate, tax_amount AS tax, total_amount AS total
              FROM v_srv_jc_part WHERE jobcard_id = p_jc AND bill_to = 1
            UNION ALL
            SELECT sac_code, units * job_rate - disc_amount, tax_percent, tax_amount, total_amount FROM v_srv_jc_job WHERE jobcard_id = p_jc AND sublet <> 'Y' AND bill_to = 1) x
     GROUP BY x.hsn_sac, x.rate;
    SELECT x.tax_percent, SUM(x.tax_amount) AS tax_amount, x.is_hsn
      FROM (SELECT tax_percent, tax_amount, 1 AS is_hsn FROM v_srv_jc_part WHERE jobcard_id = p_jc AND bill_to = 1
            UNION ALL SELECT tax_percent, tax_amount, 0 FROM v_srv_jc_job WHERE jobcard_id = p_jc AND sublet <> 'Y' AND bill_to = 1) x
     GROUP BY x.tax_percent, x.is_hsn;
    SELECT TRIM(CONCAT(COALESCE(m.name, ''), ' ', COALESCE(m.last_name, ''))) AS Mechanic, h.customer_name AS CustomerName, i.invoice_no AS BillNo,
           DATE_FORMAT(i.invoice_date, '%d-%m-%Y') AS BillDate, h.jobcard_no AS JobCardNo, CONCAT('GP-', i.invoice_no) AS GpNumber,
           DATE_FORMAT(i.invoice_date, '%d-%m-%Y') AS GatePassDate, h.name AS Model, h.veh_reg_no AS RegNo
      FROM srv_invoice i JOIN v_srv_jc_hdr h ON h.srv_jobcard_id = i.jobcard_id
      LEFT JOIN adm_user mu ON mu.adm_user_id = h.mechanic_id LEFT JOIN mst_employee m ON m.mst_employee_id = mu.mst_employee_id
     WHERE i.srv_invoice_id = v_inv;
    -- parts' value before discount per tax rate (the PDF adds it, takes the parts' discount off and adds the part taxes)
    SELECT tax_percent, SUM(qty * sell_price) AS tax_amount FROM v_srv_jc_part WHERE jobcard_id = p_jc AND bill_to = 1 GROUP BY tax_percent;
    SELECT compl_description FROM v_srv_jc_complaint WHERE jobcard_id = p_jc;
  END IF;
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_get_jobcard_invoice_dtl;
DELIMITER $$
CREATE PROCEDURE usp_api_get_jobcard_invoice_dtl(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN jobcard_id INT, IN invoice_id INT)
BEGIN
  CALL srv_invoice_pdf_dtl(user_id, dealer_id, company_id, jobcard_id, invoice_id);
END$$
DELIMITER ;
DROP PROCEDURE IF EXISTS usp_api_get_jobcard_invoice_dtl_machinery;
DELIMITER $$
CREATE PROCEDURE usp_api_get_jobcard_invoice_dtl_machinery(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN jobcard_id INT, IN invoice_id INT)
BEGIN
  CALL srv_invoice_pdf_dtl(user_id, dealer_id, company_id, jobcard_id, invoice_id);
END$$
DELIMITER ;
-- The PDF made for an invoice is kept against it; answers rows changed
DROP PROCEDURE IF EXISTS usp_api_upd_service_invoice_pdf;
DELIMITER $$
CREATE PROCEDURE usp_api_upd_service_invoice_pdf(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN invoice_id INT, IN jobcard_id INT, IN pdf_name VARCHAR(300))
BEGIN
  UPDATE srv_invoice i SET i.pdf_name = pdf_name, i.u_by = user_id, i.u_time = NOW()
   WHERE i.srv_invoice_id = invoice_id AND i.jobcard_id = jobcard_id AND i.adm_dealer_id = dealer_id;
  SELECT ROW_COUNT() AS result;
END$$
DELIMITER ;

-- sp_GetCompanyIdByUserId and GetDealerLogoById, read by the PDFs: salesorders.sql.

-- ---------------------------------------------------------------------------------------------
-- Service monthly dealer report (Service/ServiceMonthlyReport)
-- The dealer's figures for the days StartDate..EndDate (of one branch when Branch_ID is given; Duration and
-- Role are not used): job cards by their date, split into service and repair (service type 3) within and past
-- the tractor's warranty date (v_srv_jc_hdr), door-step (outside the workshop), closed the same day, with a
-- stand-by tractor, with a repeat complaint, with an engine overhaul job; warranty claims; spare sales (not
-- proforma, no transfers: all of them, and to customers as retail); the oil supplier's invoices (amount and KL);
-- branches opened. No plans, SFS, SC@5+ or FDFL camps are kept here: they answer 0.
-- One row; none for a user not of the dealer.
DROP PROCEDURE IF EXISTS usp_Monthly_Dealer_Report_for_Srv_Mgr;
DELIMITER $$
CREATE PROCEDURE usp_Monthly_Dealer_Report_for_Srv_Mgr(IN DealerID INT, IN StartDate DATETIME, IN EndDate DATETIME, IN Duration VARCHAR(20),
  IN User_ID INT, IN Role VARCHAR(50), IN Branch_ID INT)
BEGIN
  SELECT 0 AS Spares_Plan, s.Spares_Actual, s.Spares_Retail_Amount, 0 AS Oil_Plan, o.XM_Oil_actual, o.XM_Oil_Retail_Unit,
         j.Free_Services, j.Under_Warranty_Repair, j.Total_Jobs, j.Door_Steps, j.Same_Day_Service, j.Engine_OverHaul_Billing,
         j.No_Engine_OverHaul, 0 AS No_SfS_Count, j.Repeat_Jobs,
         0 AS Sfs_Spare_Retail, 0 AS SFS_XM_Oil_Retail, 0 AS No_SfS_Cust,
         0 AS `No_SC@5_Count`, 0 AS `No_SC@5_Cust`, 0 AS `SC@5_Spares_Retail`, 0 AS `SC@5_XMOil_Retail`, 0 AS FDFL,
         j.PW_Service, j.PW_Repair, j.No_Transaction, b.BranchCount, b.BranchLocation, w.Warranty
    FROM adm_dealer d
    JOIN (SELECT IFNULL(SUM(i.grand_total), 0) AS Spares_Actual,
                 IFNULL(SUM(IF(fn_spr_category(i.invoice_category) IN ('CS', 'WS'), i.grand_total, 0)), 0) AS Spares_Retail_Amount
            FROM trn_sale_invoice i
           WHERE i.adm_dealer_id = DealerID AND (IFNULL(Branch_ID, 0) = 0 OR i.branch_id = Branch_ID) AND i.is_performa = 'N'
             AND i.status <> 'CANCELLED' AND fn_spr_category(i.invoice_category) IN ('CS', 'WS', 'SD')
             AND DATE(i.invoice_date) BETWEEN DATE(StartDate) AND DATE(EndDate)) s
    JOIN (SELECT IFNULL(SUM(IF(l.is_return = 1, -1, 1) * l.line_net_amount), 0) AS XM_Oil_actual,
                 IFNULL(SUM(IF(l.is_return = 1, -1, 1) * l.qty_invoiced * l.capacity), 0) / 1000 AS XM_Oil_Retail_Unit
            FROM trn_xml_oil_invoice_line l
           WHERE l.adm_dealer_id = DealerID AND (IFNULL(Branch_ID, 0) = 0 OR l.branch_id = Branch_ID)
             AND l.order_invoice_date BETWEEN DATE(StartDate) AND DATE(EndDate)) o
    JOIN (SELECT COUNT(*) AS BranchCount, IFNULL(GROUP_CONCAT(v.city_name ORDER BY v.mst_vendor_id SEPARATOR ', '), '') AS BranchLocation
            FROM mst_vendor v
           WHERE v.adm_dealer_id = DealerID AND v.branch_type = 'BRANCH' AND DATE(v.c_time) BETWEEN DATE(StartDate) AND DATE(EndDate)) b
    JOIN (SELECT COUNT(*) AS Warranty FROM srv_warranty_claim_hdr c
           WHERE c.adm_dealer_id = DealerID AND (IFNULL(Branch_ID, 0) = 0 OR c.branch_id = Branch_ID)
             AND DATE(c.claim_date) BETWEEN DATE(StartDate) AND DATE(EndDate)) w
    JOIN (SELECT IFNULL(SUM(h.is_repair = 0 AND h.in_warranty = 1), 0) AS Free_Services,
                 IFNULL(SUM(h.is_repair = 1 AND h.in_warranty = 1), 0) AS Under_Warranty_Repair,
                 COUNT(*) AS Total_Jobs,
                 IFNULL(SUM(h.is_inside = 'N'), 0) AS Door_Steps,
                 IFNULL(SUM(DATE(h.close_datetime) = DATE(h.job_datetime)), 0) AS Same_Day_Service,
                 IFNULL(SUM(h.overhaul_amount), 0) AS Engine_OverHaul_Billing,
                 COUNT(h.overhaul_amount) AS No_Engine_OverHaul,
                 IFNULL(SUM(h.is_repeat), 0) AS Repeat_Jobs,
                 IFNULL(SUM(h.is_repair = 0 AND h.in_warranty = 0), 0) AS PW_Service,
                 IFNULL(SUM(h.is_repair = 1 AND h.in_warranty = 0), 0) AS PW_Repair,
                 IFNULL(SUM(h.stand_by = 'Y'), 0) AS No_Transaction
            FROM (SELECT h.srv_jobcard_id, h.is_inside, h.stand_by, h.job_datetime, h.close_datetime,
                         IF(IFNULL(h.service_type_id, 0) = 3, 1, 0) AS is_repair,
                         IFNULL(STR_TO_DATE(h.warranty_date, '%d-%m-%Y') >= DATE(h.job_datetime), 0) AS in_warranty,
                         EXISTS (SELECT 1 FROM srv_jobcard_complaint k WHERE k.jobcard_id = h.srv_jobcard_id AND k.repeat_compl = 'Y' AND k.is_active = 1) AS is_repeat,
                         (SELECT SUM(jd.total_amount) FROM srv_jobcard_job_dtl jd JOIN srv_mst_operation op ON op.operation_code_id = jd.operation_code_id
                           WHERE jd.jobcard_id = h.srv_jobcard_id AND jd.is_active = 1 AND op.name LIKE '%overhaul%') AS overhaul_amount
                    FROM v_srv_jc_hdr h
                   WHERE h.adm_dealer_id = DealerID AND (IFNULL(Branch_ID, 0) = 0 OR h.branch_id = Branch_ID)
                     AND DATE(h.job_datetime) BETWEEN DATE(StartDate) AND DATE(EndDate)) h) j
   WHERE d.adm_dealer_id = DealerID AND fn_psl_valid_user(User_ID, DealerID, d.adm_company_id) = 1;
END$$
DELIMITER ;
-- A dealer's code, location, name, e-mail and phone (the report's heading and its mail; Admin reads it too)
DROP PROCEDURE IF EXISTS usp_report_dealer_information;
DELIMITER $$
CREATE PROCEDURE usp_report_dealer_information(IN DealerID INT)
BEGIN
  SELECT d.code AS DealerCode, d.city_name AS Location, d.name AS Name, COALESCE(NULLIF(d.dealer_email, ''), d.email) AS Email, d.phone AS Phone
    FROM adm_dealer d WHERE d.adm_dealer_id = DealerID;
END$$
DELIMITER ;
-- An active e-mail template by its id: subject and body
DROP PROCEDURE IF EXISTS usp_get_email_template;
DELIMITER $$
CREATE PROCEDURE usp_get_email_template(IN EmailId INT)
BEGIN
  SELECT t.subject_heading AS Subject, t.email_body AS Body FROM mst_email_template t WHERE t.mst_email_template_id = EmailId AND t.is_active = 1;
END$$
DELIMITER ;
