-- Data feeds and billing data: read-only reports over what other areas store, and the
-- customer-profile feedback rows fetched from the feedback service. Helpers are prefixed feeds_.
-- Periods: "previous month n" is the calendar month n months before the current one; a from/to pair is
-- the half-open range [from_date, to_date); the parameterless billing feeds cover yesterday.
-- Column references are qualified: an unqualified name that matches a parameter means the parameter.

DELIMITER $$

-- First day of the month that lies p_months calendar months before the current one.
DROP FUNCTION IF EXISTS feeds_month_start $$
CREATE FUNCTION feeds_month_start(p_months INT) RETURNS DATE NOT DETERMINISTIC
  RETURN DATE_FORMAT(CURDATE() - INTERVAL IFNULL(p_months, 0) MONTH, '%Y-%m-01') $$

-- HP band of a model's horse power ('45' gives '41-50 HP').
DROP FUNCTION IF EXISTS feeds_hp_category $$
CREATE FUNCTION feeds_hp_category(p_hp VARCHAR(20)) RETURNS VARCHAR(20) DETERMINISTIC
BEGIN
  DECLARE v INT;
  IF p_hp IS NULL OR TRIM(p_hp) NOT REGEXP '^[0-9]+' THEN RETURN NULL; END IF;
  SET v = CAST(TRIM(p_hp) AS UNSIGNED);
  RETURN CASE WHEN v <= 30 THEN 'Upto 30 HP' WHEN v <= 40 THEN '31-40 HP' WHEN v <= 50 THEN '41-50 HP' ELSE 'Above 50 HP' END;
END $$

-- ---------------------------------------------------------------- customer profiles (tractors delivered)
DROP PROCEDURE IF EXISTS feeds_customer_profile $$
CREATE PROCEDURE feeds_customer_profile(IN p_from DATETIME, IN p_to DATETIME)
  SELECT c.mst_customer_id, z.name AS Zone_name, s.name AS state_name, d.name AS district, t.name AS tehsil,
         v.name AS village, dl.code AS dealer_code, dl.city_name AS dealer_location, dc.chasis_no AS Tractor_sr_no,
         c.crop_name AS Crop_name, c.land_size
    FROM sal_delivery_challan dc
    JOIN mst_customer c ON c.mst_customer_id = dc.mst_customer_id
    JOIN adm_dealer dl ON dl.adm_dealer_id = dc.adm_dealer_id
    LEFT JOIN mst_state s ON s.mst_state_id = c.mst_state_id
    LEFT JOIN mst_zone z ON z.mst_zone_id = s.mst_zone_id
    LEFT JOIN mst_district d ON d.mst_district_id = c.mst_district_id
    LEFT JOIN mst_tehsil t ON t.mst_tehsil_id = c.mst_tehsil_id
    LEFT JOIN mst_village v ON v.mst_village_id = c.mst_village_id
   WHERE dc.status <> 'CANCELLED' AND dc.delivery_date >= p_from AND dc.delivery_date < p_to
   ORDER BY dc.delivery_date, dc.sal_delivery_challan_id $$

DROP PROCEDURE IF EXISTS usp_get_customer_profile_data_LM $$
CREATE PROCEDURE usp_get_customer_profile_data_LM()
  CALL feeds_customer_profile(feeds_month_start(1), feeds_month_start(0)) $$

DROP PROCEDURE IF EXISTS usp_get_customer_profile_data $$
CREATE PROCEDURE usp_get_customer_profile_data(IN from_date DATETIME, IN to_date DATETIME)
  CALL feeds_customer_profile(from_date, to_date) $$

-- ---------------------------------------------------------------- deliveries
DROP PROCEDURE IF EXISTS feeds_delivery_report $$
CREATE PROCEDURE feeds_delivery_report(IN p_from DATETIME, IN p_to DATETIME)
  SELECT IFNULL(dc.mst_customer_id, so.mst_customer_id) AS mst_customer_id, z.name AS Zone_name, s.name AS state_name,
         dl.code AS dealer_code, dl.city_name AS dealer_location, dc.chasis_no AS Tractor_sr_no,
         m.name AS model_name, feeds_hp_category(m.hp) AS HP_Category, dc.delivery_date AS date_delivered,
         pm.ref_list_name AS payment_mode, ct.ref_list_name AS Customer_type,
         IFNULL(c.customer_name, dc.customer_name) AS customer_name
    FROM sal_delivery_challan dc
    JOIN adm_dealer dl ON dl.adm_dealer_id = dc.adm_dealer_id
    LEFT JOIN sal_sales_order so ON so.sal_sales_order_id = dc.sal_sales_order_id
    LEFT JOIN mst_customer c ON c.mst_customer_id = IFNULL(dc.mst_customer_id, so.mst_customer_id)
    LEFT JOIN mst_state s ON s.mst_state_id = dl.mst_state_id
    LEFT JOIN mst_zone z ON z.mst_zone_id = IFNULL(dl.mst_zone_id, s.mst_zone_id)
    LEFT JOIN trn_chassis ch ON ch.chasis_no = dc.chasis_no
    LEFT JOIN mst_model m ON m.mst_model_id = IFNULL(ch.mst_model_id, so.mst_model_id)
    LEFT JOIN adm_reference_list pm ON pm.ref_list_id = so.payment_mode_id
    LEFT JOIN adm_reference_list ct ON ct.ref_list_id = c.customer_type_id
   WHERE dc.status <> 'CANCELLED' AND dc.delivery_date >= p_from AND dc.delivery_date < p_to
     AND IFNULL(dc.mst_customer_id, so.mst_customer_id) IS NOT NULL
   ORDER BY dc.delivery_date, dc.sal_delivery_challan_id $$

DROP PROCEDURE IF EXISTS usp_get_delivery_report_data_M $$
CREATE PROCEDURE usp_get_delivery_report_data_M(IN previousMonth INT)
  CALL feeds_delivery_report(feeds_month_start(previousMonth), feeds_month_start(previousMonth) + INTERVAL 1 MONTH) $$

DROP PROCEDURE IF EXISTS usp_get_delivery_report_data $$
CREATE PROCEDURE usp_get_delivery_report_data(IN from_date DATETIME, IN to_date DATETIME)
  CALL feeds_delivery_report(from_date, to_date) $$

-- ---------------------------------------------------------------- job cards (closed and invoiced)
-- One row per job card closed in the range that has a (non-proforma) invoice; a page of p_limit rows from
-- row p_offset when p_limit > 0 (else all), then the number of all such job cards.
DROP PROCEDURE IF EXISTS feeds_jobcard_report $$
CREATE PROCEDURE feeds_jobcard_report(IN p_from DATETIME, IN p_to DATETIME, IN p_offset INT, IN p_limit INT, IN p_total TINYINT)
BEGIN
  DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_offset, 0), 0);
  DECLARE v_limit INT DEFAULT IF(IFNULL(p_limit, 0) > 0, p_limit, 2147483647);
  SELECT IFNULL(j.cust_id, i.mst_customer_id) AS mst_customer_id, j.srv_jobcard_id, j.chasis_no,
         j.job_date AS jobcard_creation_Date, j.jobcard_close_date AS Job_Card_Close_Date,
         IFNULL(j.hours_driven, 0) AS Service_Hrs, j.est_amount AS Estimated_Cost,
         i.parts_reg_bill AS Spares_Amount, i.grand_total AS Total_Invoiced_to_Customer, i.invoice_date AS date_invoiced
    FROM srv_jobcard j
    JOIN srv_invoice i ON i.srv_invoice_id = (SELECT MAX(i2.srv_invoice_id) FROM srv_invoice i2
                                               WHERE i2.jobcard_id = j.srv_jobcard_id AND i2.is_performa = 'N')
   WHERE j.jobcard_close_date >= p_from AND j.jobcard_close_date < p_to
     AND IFNULL(j.cust_id, i.mst_customer_id) IS NOT NULL
   ORDER BY j.jobcard_close_date, j.srv_jobcard_id
   LIMIT v_limit OFFSET v_offset;
  IF p_total THEN
    SELECT COUNT(*) AS total_records
      FROM srv_jobcard j
      JOIN srv_invoice i ON i.srv_invoice_id = (SELECT MAX(i2.srv_invoice_id) FROM srv_invoice i2
                                                 WHERE i2.jobcard_id = j.srv_jobcard_id AND i2.is_performa = 'N')
     WHERE j.jobcard_close_date >= p_from AND j.jobcard_close_date < p_to
       AND IFNULL(j.cust_id, i.mst_customer_id) IS NOT NULL;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_get_jobcard_report_data_LM $$
CREATE PROCEDURE usp_get_jobcard_report_data_LM()
  CALL feeds_jobcard_report(feeds_month_start(1), feeds_month_start(0), NULL, NULL, 0) $$

DROP PROCEDURE IF EXISTS usp_get_jobcard_report_data_LMF $$
CREATE PROCEDURE usp_get_jobcard_report_data_LMF(IN `offset` INT, IN `limit` INT, IN previousMonth INT)
  CALL feeds_jobcard_report(feeds_month_start(previousMonth), feeds_month_start(previousMonth) + INTERVAL 1 MONTH, `offset`, `limit`, 1) $$

-- Callers: the month overload (from/to only, one list) and JobcardDataMonthly (with offset/limit, page and total).
DROP PROCEDURE IF EXISTS usp_get_jobcard_report_data $$
CREATE PROCEDURE usp_get_jobcard_report_data(IN from_date DATETIME, IN to_date DATETIME, IN `offset` INT, IN `limit` INT)
  CALL feeds_jobcard_report(from_date, to_date, `offset`, `limit`, 1) $$

-- ---------------------------------------------------------------- customer-profile feedback
-- Feedback rows of customers whose latest purchase fell in the previous month.
DROP PROCEDURE IF EXISTS usp_get_customer_profile_feedback_LM $$
CREATE PROCEDURE usp_get_customer_profile_feedback_LM()
  SELECT f.Customer_profile_summary_id, f.exe_tenure, f.mst_customer_id, f.customer_name, f.Zone_name AS zone,
         f.district, f.tehsil, f.village, f.state_name, f.TM_name,
         CAST(IFNULL(NULLIF(REGEXP_REPLACE(IFNULL(f.TM_employee_code, ''), '[^0-9]', ''), ''), '0') AS UNSIGNED) AS TM_employee_no,
         f.TM_email, f.Dealer_AO, f.dealer_location, f.dealer_code, f.latest_buy_date, f.feedback_status
    FROM customer_profile_summary f
   WHERE f.latest_buy_date >= feeds_month_start(1) AND f.latest_buy_date < feeds_month_start(0)
   ORDER BY f.latest_buy_date, f.Customer_profile_summary_id $$

-- Stores the rows fetched from the feedback service: a customer's row for the same latest purchase is
-- updated, others are added. Answers the number of rows taken.
DROP PROCEDURE IF EXISTS usp_insert_customer_profile_summary_detail $$
CREATE PROCEDURE usp_insert_customer_profile_summary_detail(IN tbl_customer_profile_summary_type LONGTEXT)
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tmp_feeds_feedback;
  CREATE TEMPORARY TABLE tmp_feeds_feedback AS
  SELECT t.exe_tenure, t.mst_customer_id, t.customer_name, t.Phone_number, t.district, t.tehsil, t.village, t.state_name,
         t.Dealer_AO, t.TM_name, t.TM_employee_code, t.TM_email, t.dealer_code, t.dealer_location,
         CAST(REPLACE(LEFT(t.latest_buy_date, 19), 'T', ' ') AS DATETIME) AS latest_buy_date, t.feedback_status, t.Zone_name
    FROM JSON_TABLE(IFNULL(tbl_customer_profile_summary_type, '[]'), '$[*]' COLUMNS (
      exe_tenure VARCHAR(50) PATH '$.exe_tenure', mst_customer_id INT PATH '$.mst_customer_id',
      customer_name VARCHAR(200) PATH '$.customer_name', Phone_number VARCHAR(20) PATH '$.Phone_number',
      district VARCHAR(100) PATH '$.district', tehsil VARCHAR(100) PATH '$.tehsil', village VARCHAR(100) PATH '$.village',
      state_name VARCHAR(100) PATH '$.state_name', Dealer_AO VARCHAR(100) PATH '$.Dealer_AO', TM_name VARCHAR(200) PATH '$.TM_name',
      TM_employee_code VARCHAR(20) PATH '$.TM_employee_code', TM_email VARCHAR(200) PATH '$.TM_email',
      dealer_code VARCHAR(20) PATH '$.dealer_code', dealer_location VARCHAR(100) PATH '$.dealer_location',
      latest_buy_date VARCHAR(40) PATH '$.latest_buy_date', feedback_status VARCHAR(50) PATH '$.feedback_status',
      Zone_name VARCHAR(100) PATH '$.Zone_name')) t
   WHERE t.mst_customer_id IS NOT NULL;
  INSERT INTO customer_profile_summary (exe_tenure, mst_customer_id, customer_name, Phone_number, district, tehsil, village, state_name,
      Dealer_AO, TM_name, TM_employee_code, TM_email, dealer_code, dealer_location, latest_buy_date, feedback_status, Zone_name)
  SELECT t.exe_tenure, t.mst_customer_id, t.customer_name, t.Phone_number, t.district, t.tehsil, t.village, t.state_name,
         t.Dealer_AO, t.TM_name, t.TM_employee_code, t.TM_email, t.dealer_code, t.dealer_location, t.latest_buy_date, t.feedback_status, t.Zone_name
    FROM tmp_feeds_feedback t
  ON DUPLICATE KEY UPDATE exe_tenure = VALUES(exe_tenure), customer_name = VALUES(customer_name), Phone_number = VALUES(Phone_number),
      district = VALUES(district), tehsil = VALUES(tehsil), village = VALUES(village), state_name = VALUES(state_name),
      Dealer_AO = VALUES(Dealer_AO), TM_name = VALUES(TM_name), TM_employee_code = VALUES(TM_employee_code), TM_email = VALUES(TM_email),
      dealer_code = VALUES(dealer_code), dealer_location = VALUES(dealer_location), feedback_status = VALUES(feedback_status),
      Zone_name = VALUES(Zone_name), u_time = NOW();
  SELECT COUNT(*) AS result FROM tmp_feeds_feedback;
  DROP TEMPORARY TABLE IF EXISTS tmp_feeds_feedback;
END $$

-- ---------------------------------------------------------------- billing (tractor sale invoices)
-- Tractor (and farm-machine) sale invoices: invoice_category NULL, not proforma, not cancelled. A returned
-- invoice was still billed; its return is reported by the return feeds.
DROP PROCEDURE IF EXISTS usp_get_billing_data_sw_dw_vw $$
CREATE PROCEDURE usp_get_billing_data_sw_dw_vw()
  SELECT s.name, dl.code AS dealer_code, mt.material_code AS veh_part_no, COUNT(*) AS billing_count,
         DATE_FORMAT(DATE(i.invoice_date), '%d/%m/%Y') AS billing_date
    FROM trn_sale_invoice i
    JOIN adm_dealer dl ON dl.adm_dealer_id = i.adm_dealer_id
    LEFT JOIN mst_state s ON s.mst_state_id = dl.mst_state_id
    LEFT JOIN trn_chassis ch ON ch.chasis_no = i.chasis_no
    LEFT JOIN mst_material mt ON mt.mst_material_id = ch.mst_material_id
   WHERE i.invoice_category IS NULL AND i.is_performa = 'N' AND i.status <> 'CANCELLED' AND i.chasis_no IS NOT NULL
     AND i.invoice_date >= CURDATE() - INTERVAL 1 DAY AND i.invoice_date < CURDATE()
   GROUP BY s.name, dl.code, mt.material_code, DATE(i.invoice_date)
   ORDER BY s.name, dl.code, mt.material_code $$

DROP PROCEDURE IF EXISTS usp_get_dealer_billing_data $$
CREATE PROCEDURE usp_get_dealer_billing_data()
  SELECT dl.code AS dealer_code, mt.name AS material_name, i.chasis_no, i.invoice_no,
         DATE_FORMAT(i.invoice_date, '%d/%m/%Y') AS invoice_date, 1 AS quantity, i.business AS bill_type
    FROM trn_sale_invoice i
    JOIN adm_dealer dl ON dl.adm_dealer_id = i.adm_dealer_id
    LEFT JOIN trn_chassis ch ON ch.chasis_no = i.chasis_no
    LEFT JOIN mst_material mt ON mt.mst_material_id = ch.mst_material_id
   WHERE i.invoice_category IS NULL AND i.is_performa = 'N' AND i.status <> 'CANCELLED' AND i.chasis_no IS NOT NULL
     AND i.invoice_date >= CURDATE() - INTERVAL 1 DAY AND i.invoice_date < CURDATE()
   ORDER BY dl.code, i.invoice_date, i.trn_sale_invoice_id $$

-- Customer sale returns approved yesterday: the return document against the tractor's invoice.
DROP PROCEDURE IF EXISTS usp_get_dealer_billing_return_data $$
CREATE PROCEDURE usp_get_dealer_billing_return_data()
  SELECT dl.code AS dealer_code, mt.name AS material_name, r.chasis_no, r.doc_no AS invoice_no,
         DATE_FORMAT(r.action_time, '%d/%m/%Y') AS invoice_date, 1 AS quantity, r.business AS bill_type, r.return_type
    FROM trn_vehicle_return_customer r
    JOIN adm_dealer dl ON dl.adm_dealer_id = r.adm_dealer_id
    LEFT JOIN trn_chassis ch ON ch.chasis_no = r.chasis_no
    LEFT JOIN mst_material mt ON mt.mst_material_id = ch.mst_material_id
   WHERE r.status = 'APPROVED' AND r.action_time >= CURDATE() - INTERVAL 1 DAY AND r.action_time < CURDATE()
   ORDER BY dl.code, r.action_time, r.vehicle_return_customer_id $$

DROP PROCEDURE IF EXISTS usp_get_sale_return_data $$
CREATE PROCEDURE usp_get_sale_return_data()
  SELECT s.name, dl.code AS dealer_code, mt.material_code AS model_code, COUNT(*) AS sale_return_count,
         DATE_FORMAT(DATE(r.action_time), '%d/%m/%Y') AS sale_return_date
    FROM trn_vehicle_return_customer r
    JOIN adm_dealer dl ON dl.adm_dealer_id = r.adm_dealer_id
    LEFT JOIN mst_state s ON s.mst_state_id = dl.mst_state_id
    LEFT JOIN trn_chassis ch ON ch.chasis_no = r.chasis_no
    LEFT JOIN mst_material mt ON mt.mst_material_id = ch.mst_material_id
   WHERE r.status = 'APPROVED' AND r.action_time >= CURDATE() - INTERVAL 1 DAY AND r.action_time < CURDATE()
   GROUP BY s.name, dl.code, mt.material_code, DATE(r.action_time)
   ORDER BY s.name, dl.code, mt.material_code $$

-- ---------------------------------------------------------------- tractor counts per dealer
-- Per active dealer: tractors billed and delivered in [p_from, p_to) and tractors held at p_to (received
-- before it and not sold before it).
DROP PROCEDURE IF EXISTS feeds_dealer_tractor_count $$
CREATE PROCEDURE feeds_dealer_tractor_count(IN p_from DATETIME, IN p_to DATETIME)
  SELECT dl.code AS dealer_code, s.name AS state, TRIM(CONCAT(IFNULL(tm.name, ''), ' ', IFNULL(tm.last_name, ''))) AS tm_name,
         (SELECT COUNT(*) FROM trn_sale_invoice i
           WHERE i.adm_dealer_id = dl.adm_dealer_id AND i.invoice_category IS NULL AND i.is_performa = 'N'
             AND i.status <> 'CANCELLED' AND i.chasis_no IS NOT NULL
             AND i.invoice_date >= p_from AND i.invoice_date < p_to) AS billing_count,
         (SELECT COUNT(*) FROM sal_delivery_challan dc
           WHERE dc.adm_dealer_id = dl.adm_dealer_id AND dc.status <> 'CANCELLED'
             AND dc.delivery_date >= p_from AND dc.delivery_date < p_to) AS delivery_count,
         (SELECT COUNT(*) FROM trn_chassis ch
           WHERE ch.adm_dealer_id = dl.adm_dealer_id AND ch.status NOT IN ('IN_TRANSIT')
             AND IFNULL(ch.grn_date, ch.c_time) < p_to
             AND ((ch.sale_date IS NULL AND ch.status <> 'SOLD') OR ch.sale_date >= p_to)) AS tractor_inventory,
         p_to - INTERVAL 1 DAY AS closure_date
    FROM adm_dealer dl
    LEFT JOIN mst_state s ON s.mst_state_id = dl.mst_state_id
    LEFT JOIN mst_employee tm ON tm.mst_employee_id = dl.territory_manager
   WHERE dl.is_active = 1 AND dl.is_deactivated = 0
   ORDER BY dl.code $$

DROP PROCEDURE IF EXISTS usp_get_dealer_tractor_report $$
CREATE PROCEDURE usp_get_dealer_tractor_report()
  CALL feeds_dealer_tractor_count(CURDATE() - INTERVAL 1 DAY, CURDATE()) $$

DROP PROCEDURE IF EXISTS usp_get_dealer_tractor_report_monthly $$
CREATE PROCEDURE usp_get_dealer_tractor_report_monthly()
  CALL feeds_dealer_tractor_count(feeds_month_start(1), feeds_month_start(0)) $$

DELIMITER ;
