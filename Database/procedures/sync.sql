-- Sync area procedures: the mobile app's master and transaction sync, search, salesman
-- enquiries, my leads (list and Excel), lead score, user activity, notification read, SMS to dealers,
-- dealer login reset, product fabs, locations, product details and model variants.
-- Helpers are prefixed fn_sync_ / sync_. Column references are qualified: an unqualified name that matches
-- a parameter means the parameter. Dates go out as dd-mm-yyyy (times dd-mm-yyyy hh:mm:ss).
-- Leads come from the pre-sales tables and view (v_pre_enquiry_detail, procedures/presales.sql).

DELIMITER $$

-- 1 when the user sees all the leads of his dealer (any role but the sales executive, who sees his own)
DROP FUNCTION IF EXISTS fn_sync_sees_all $$
CREATE FUNCTION fn_sync_sees_all(p_user INT) RETURNS INT READS SQL DATA
BEGIN
  RETURN IF(EXISTS (SELECT 1 FROM adm_user u JOIN adm_role r ON r.adm_role_id = u.adm_role_id
                     WHERE u.adm_user_id = p_user AND r.code = 'DSE'), 0, 1);
END $$

DELIMITER ;

-- A lead with every column the sync repositories read (the pre-sales detail and the sync additions)
CREATE OR REPLACE VIEW v_sync_prospect AS
SELECT v.pre_enquiry_id, v.adm_dealer_id, v.adm_company_id, v.branch_id, v.mst_employee_id, v.enquiry_no,
       v.customer_name, v.fathername, v.mob_number, v.current_status, v.village_id, v.district_id, v.tehsil_id,
       v.block_id, v.post_id, v.village, v.city, v.tehsil, IFNULL(blk.name, '') AS block, IFNULL(pst.name, v.post) AS post,
       v.address1, v.pincode, v.enquiry_date, v.exp_delivery_date,
       DATE_FORMAT(IFNULL((SELECT MAX(f.next_followup_date) FROM pre_enquiry_followup_diary f
                            WHERE f.pre_enquiry_id = e.pre_enquiry_id), e.next_visit_date), '%d-%m-%Y') AS next_followup_date,
       v.model_name, v.model_image,
       v.is_assigned, v.assigned_by, TRIM(CONCAT_WS(' ', cu.first_name, cu.last_name)) AS assigned_by_user,
       cr.name AS role_name, v.salesman_id, v.salesman_name,
       v.mst_model_id, v.mst_language_id, v.whatsapp_number,
       v.current_stage, v.aadhar_number, v.next_visit_date, v.followup_flag, v.finance_mode_id, v.finance_mode_name,
       e.sync_id, v.call_center_status, v.agent_contact_date, v.is_further_information, v.remarks, v.reject_reason,
       v.file_name, v.cc_lead_source_id, v.lead_type_name,
       IF(e.enquiry_type = 'FM', v.model_name, '') AS machinery_model_name,
       IF(e.enquiry_type = 'FM', v.model_image, '') AS machinery_model_image,
       IF(e.enquiry_type = 'FM', v.mst_model_id, NULL) AS machinery_mst_model_id,
       CAST(NULL AS DECIMAL(18,2)) AS macinery_price_entered,
       IFNULL(cc.is_consent, 'N') AS is_consent, IFNULL(cc.is_consent, 'N') AS is_enquiry,
       IFNULL(e.consent_image, cc.consent_image) AS consent_image,
       DATE_FORMAT(GREATEST(e.enquiry_date, IFNULL((SELECT MAX(f.visit_date) FROM pre_enquiry_followup_diary f
                            WHERE f.pre_enquiry_id = e.pre_enquiry_id), e.enquiry_date)), '%d-%m-%Y') AS last_interaction_date,
       xmf.name AS exchange_vehicle_brand, xm.name AS exchange_vehicle_model,
       e.exchange_model_year AS exchange_vehicle_year_of_purchase,
       (SELECT COUNT(*) FROM pre_enquiry_followup_diary f WHERE f.pre_enquiry_id = e.pre_enquiry_id) AS follow_up_calls_made,
       (SELECT ft.name FROM mst_followup_type ft
         WHERE DATEDIFF(e.exp_delivery_date, CURDATE()) BETWEEN ft.purchase_from_day AND ft.purchase_to_day
         ORDER BY ft.purchase_from_day LIMIT 1) AS Decision_Timeline,
       st.name AS state_name,
       CASE WHEN e.lead_score IS NULL THEN '' WHEN e.lead_score >= 70 THEN 'High'
            WHEN e.lead_score >= 40 THEN 'Medium' ELSE 'Low' END AS lead_priority,
       e.lead_score, e.lead_status, e.enquiry_type, e.c_by, e.is_active, v.enquiry_dt,
       GREATEST(COALESCE(e.u_time, e.c_time),
                IFNULL((SELECT MAX(f.c_time) FROM pre_enquiry_followup_diary f WHERE f.pre_enquiry_id = e.pre_enquiry_id),
                       '1900-01-01')) AS chg_time
  FROM v_pre_enquiry_detail v
  JOIN pre_enquiry e ON e.pre_enquiry_id = v.pre_enquiry_id
  LEFT JOIN mst_block blk ON blk.mst_block_id = e.block_id
  LEFT JOIN mst_post pst ON pst.mst_post_id = e.post_id
  LEFT JOIN adm_user cu ON cu.adm_user_id = e.c_by
  LEFT JOIN adm_role cr ON cr.adm_role_id = cu.adm_role_id
  LEFT JOIN mst_customer_consent cc ON cc.mst_customer_id = e.mst_customer_id
  LEFT JOIN mst_model xm ON xm.mst_model_id = e.exchange_model_id
  LEFT JOIN mst_manufacturer xmf ON xmf.manufacturer_id = xm.mst_manufacturer_id
  LEFT JOIN mst_state st ON st.mst_state_id = e.mst_state_id;

DELIMITER $$
-- The master lists of Sync/Masters (result sets 0-82) and Sync/Masters_New (0-113), in the order the
-- repositories read them. Location lists are those of the dealer's state; lists with a change time give the
-- rows changed since p_since.
DROP PROCEDURE IF EXISTS sync_master_sets $$
CREATE PROCEDURE sync_master_sets(IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT,
  IN p_since DATETIME, IN p_sets INT)
BEGIN
  DECLARE v_state INT;
  DECLARE v_emp INT;
  DECLARE v_all INT;
  DECLARE v_now DATETIME;
  SET v_now = NOW();
  SET p_since = IFNULL(p_since, '1900-01-01');
  SET v_state = (SELECT d.mst_state_id FROM adm_dealer d WHERE d.adm_dealer_id = p_dealer);
  SET v_emp = (SELECT u.mst_employee_id FROM adm_user u WHERE u.adm_user_id = p_user);
  SET v_all = fn_sync_sees_all(p_user);

  -- 0: Models
  SELECT m.mst_model_id, (SELECT MIN(x.mst_material_id) FROM mst_material x WHERE x.mst_model_id = m.mst_model_id) AS mst_material_id, m.code, m.name, m.image_name AS model_image, m.mst_manufacturer_id, IF(m.is_competitor = 1, 'Y', 'N') AS is_competitor, IF(m.is_active = 1, 'Y', 'N') AS is_active FROM mst_model m WHERE m.adm_company_id = p_company AND m.mst_product_id = 1 AND COALESCE(m.u_time, m.c_time) >= p_since ORDER BY m.mst_model_id;
  -- 1: Languages
  SELECT l.mst_language_id, l.name, IF(l.is_active = 1, 'Y', 'N') AS is_active FROM mst_language l ORDER BY l.mst_language_id;
  -- 2: Roles
  SELECT r.adm_role_id, r.code, r.name, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_role r WHERE r.adm_company_id = p_company AND COALESCE(r.u_time, r.c_time) >= p_since ORDER BY r.adm_role_id;
  -- 3: Cities
  SELECT t.mst_city_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_city t WHERE (t.mst_state_id = v_state) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.name;
  -- 4: Villages
  SELECT v.mst_village_id, v.code, v.name, d.mst_district_id, t.mst_tehsil_id, v.mst_block_id, v.mst_post_id, d.name AS district_name, t.name AS tehsil_name, b.name AS block_name, p.name AS post_name, IF(v.is_active = 1, 'Y', 'N') AS is_active FROM mst_village v JOIN mst_tehsil t ON t.mst_tehsil_id = v.mst_tehsil_id JOIN mst_district d ON d.mst_district_id = t.mst_district_id LEFT JOIN mst_block b ON b.mst_block_id = v.mst_block_id LEFT JOIN mst_post p ON p.mst_post_id = v.mst_post_id WHERE d.mst_state_id = v_state ORDER BY v.name;
  -- 5: Districts
  SELECT d.mst_district_id, d.mst_state_id, d.code, d.name, IF(d.is_active = 1, 'Y', 'N') AS is_active FROM mst_district d WHERE d.mst_state_id = v_state ORDER BY d.name;
  -- 6: Tehsils
  SELECT t.mst_tehsil_id, t.mst_district_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_tehsil t JOIN mst_district d ON d.mst_district_id = t.mst_district_id WHERE d.mst_state_id = v_state ORDER BY t.name;
  -- 7: Blocks
  SELECT t.mst_block_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_block t WHERE (t.mst_district_id IN (SELECT d.mst_district_id FROM mst_district d WHERE d.mst_state_id = v_state)) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.name;
  -- 8: Posts
  SELECT t.mst_post_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_post t WHERE (t.mst_district_id IN (SELECT d.mst_district_id FROM mst_district d WHERE d.mst_state_id = v_state)) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.name;
  -- 9: Follow up
  SELECT t.mst_followup_type_id, t.code, t.name, t.purchase_from_day, t.purchase_to_day, t.followup_first, t.followup_next, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_followup_type t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.purchase_from_day;
  -- 10: Decisions
  SELECT d.decision_id AS mst_decision_id, d.code, d.name, d.closes_as, IF(d.is_active = 1, 'Y', 'N') AS is_active FROM mst_enquiry_decision d ORDER BY d.decision_id;
  -- 11: Decision reasons (lost and dropped decisions)
  SELECT d.decision_id AS mst_decision_id, r.reason_id AS mst_decision_reason_id, r.code, r.name, d.closes_as AS reason_type, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM mst_enquiry_decision d JOIN mst_enquiry_reason r WHERE d.closes_as <> 'WON' ORDER BY d.decision_id, r.reason_id;
  -- 12: Manufacturers
  SELECT t.manufacturer_id, t.code, t.name, t.is_competitor, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_manufacturer t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.manufacturer_id;
  -- 13: Employees (the dealer's users)
  SELECT u.adm_user_id, e.mst_employee_id AS employee_id, e.code, TRIM(CONCAT_WS(' ', e.name, e.last_name)) AS name, e.phone, u.adm_role_id AS designation_id, IFNULL(e.photo, '') AS image_name, IF(u.is_active = 1 AND e.is_active = 1, 'Y', 'N') AS is_active FROM adm_user u JOIN mst_employee e ON e.mst_employee_id = u.mst_employee_id WHERE u.adm_dealer_id = p_dealer AND u.adm_company_id = p_company AND GREATEST(COALESCE(u.u_time, u.c_time), COALESCE(e.u_time, e.c_time)) >= p_since ORDER BY e.name;
  -- 14: Finance modes
  SELECT r.ref_list_id AS mst_finance_mode_id, r.ref_list_code AS code, r.ref_list_name AS name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'PAYMENT_MODE' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 15: Finance institutions
  SELECT t.mst_finance_institution_id, t.mst_finance_mode_id, t.code, t.name, t.description, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_finance_institution t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.name;
  -- 16: Finance schemes
  SELECT t.mst_financial_scheme_id, t.mst_finance_institution_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_financial_scheme t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.name;
  -- 17: Finance scheme villages
  SELECT t.mst_financial_scheme_village_id, t.mst_village_id, t.mst_financial_scheme_id, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_financial_scheme_village t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_financial_scheme_village_id;
  -- 18: ID types
  SELECT r.ref_list_id AS mst_id_type_id, r.ref_list_code AS code, r.ref_list_name AS name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'ID_TYPE' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 19: Item classifications
  SELECT t.mst_item_classification_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_item_classification t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.code;
  -- 20: Materials (tractor stock: chassis in stock at the dealer)
  SELECT m.mst_material_id, mt.mst_materialtype_id, m.mst_model_id, m.mst_variant_id AS group_id, m.material_code AS code, m.name, m.description, IF(m.is_active = 1, 'Y', 'N') AS is_active, m.supply_line_id, m.ndp, m.sell_price AS sellprice, m.mrp, (SELECT COUNT(*) FROM trn_chassis c WHERE c.mst_material_id = m.mst_material_id AND c.adm_dealer_id = p_dealer AND c.status = 'IN_STOCK') AS stock, sl.name AS supplier_name, m.hsn_code, m.tax_percent, m.min_order_qty, m.min_stock_qty FROM mst_material m LEFT JOIN mst_materialtype mt ON mt.code = m.material_type LEFT JOIN mst_supply_line sl ON sl.mst_supply_line_id = m.supply_line_id WHERE m.adm_company_id = p_company AND COALESCE(m.u_time, m.c_time) >= p_since ORDER BY m.mst_material_id;
  -- 21: Item types
  SELECT t.mst_materialtype_id, t.code, t.name, t.description, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_materialtype t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_materialtype_id;
  -- 22: Documents
  SELECT t.adm_document_id, t.doc_code, t.doc_name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM adm_document t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.adm_document_id;
  -- 23: Installers (the dealer's employees)
  SELECT e.mst_employee_id AS employee_id, (SELECT MIN(u.adm_role_id) FROM adm_user u WHERE u.mst_employee_id = e.mst_employee_id) AS designation_id, e.code, TRIM(CONCAT_WS(' ', e.name, e.last_name)) AS name, IF(e.is_active = 1, 'Y', 'N') AS is_active FROM mst_employee e WHERE e.adm_dealer_id = p_dealer AND COALESCE(e.u_time, e.c_time) >= p_since ORDER BY e.name;
  -- 24: Delivery checklist
  SELECT t.mst_delivery_checklist_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_delivery_checklist t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_delivery_checklist_id;
  -- 25: Taxes
  SELECT t.tax_id, t.pa_type, t.pa_value, t.description, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_tax t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.pa_value;
  -- 26: Dealers
  SELECT d.adm_dealer_id, d.code, d.name, d.owner_name, d.city_name AS villagename, di.name AS districtname, IFNULL(d.dealer_mobile, d.mobile) AS contact_no, d.tinnumber, d.gstnumber, IF(d.is_active = 1, 'Y', 'N') AS is_active FROM adm_dealer d LEFT JOIN mst_district di ON di.mst_district_id = d.mst_district_id WHERE d.adm_company_id = p_company AND COALESCE(d.u_time, d.c_time) >= p_since ORDER BY d.name;
  -- 27: Sales reference types
  SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'SALES_REFERENCE_TYPE' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 28: Sales receipt types
  SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'SALES_RECEIPT_TYPE' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 29: Sales payment modes
  SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'PAYMENT_MODE' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 30: Modules (top menus the user's role may view)
  SELECT m.adm_menu_id AS adm_module_id, m.code, m.name, IF(m.is_active = 1, 'Y', 'N') AS is_active FROM adm_menu m JOIN adm_role_menu rm ON rm.adm_menu_id = m.adm_menu_id AND rm.can_view = 'Y' JOIN adm_user u ON u.adm_role_id = rm.adm_role_id WHERE u.adm_user_id = p_user AND m.parent_id = 0 ORDER BY m.sort_order;
  -- 31: Spare invoice categories
  SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'SPARE_INVOICE_CATEGORY' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 32: Spare invoice types
  SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'SPARE_INVOICE_TYPE' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 33: Job types
  SELECT t.mst_job_type_id, t.code, t.description, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_job_type t WHERE (t.is_machinery = 'N') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_job_type_id;
  -- 34: Job descriptions
  SELECT t.mst_job_description_id, t.mst_complaint_group_id, t.code, t.description, t.minutes, t.scheduleamount, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_job_description t WHERE (t.is_machinery = 'N') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.code;
  -- 35: Service types
  SELECT t.mst_service_type_id, t.job_type_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_service_type t WHERE (t.is_machinery = 'N') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_service_type_id;
  -- 36: Service sub types
  SELECT t.mst_service_subtype_id, t.mst_service_type_id, t.model_id, t.from_hours, t.to_hours, t.code, t.description, t.WarrantyType, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_service_subtype t WHERE (t.is_machinery = 'N') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_service_subtype_id;
  -- 37: Dealer branches
  SELECT b.mst_vendor_id AS adm_dealer_branch_id, b.code, b.name, IF(b.branch_type = 'MAIN', 1, 2) AS branch_type_id, b.branch_type AS branch_type_name, di.name AS district, b.city_name AS city, IF(b.is_active = 1, 'Y', 'N') AS is_active FROM mst_vendor b LEFT JOIN mst_district di ON di.mst_district_id = b.mst_district_id WHERE b.adm_dealer_id = p_dealer AND COALESCE(b.u_time, b.c_time) >= p_since ORDER BY b.mst_vendor_id;
  -- 38: Fuel tank levels
  SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'FUEL_TANK_LEVEL' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 39: Operation at time of failure
  SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'OPERATION_TIME_FAILURE' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 40: Complaint groups
  SELECT t.mst_cust_complaint_group_id, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_cust_complaint_group t WHERE (t.is_machinery = 'N') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.name;
  -- 41: Complaints
  SELECT t.mst_cust_complaint_id, t.cust_complaint_group_id, t.compl_description, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_cust_complaint t WHERE (t.is_machinery = 'N') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_cust_complaint_id;
  -- 42: Job status
  SELECT t.mst_general_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_general t WHERE (t.general_type = 'JOB_STATUS') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_general_id;
  -- 43: Sales term payment modes
  SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'SALES_TERM_PAYMENT_MODE' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 44: Dynamic count: the user's open leads and this month's deliveries, and the time of this sync
  SELECT (SELECT COUNT(*) FROM pre_enquiry e WHERE e.adm_dealer_id = p_dealer AND e.is_active = 1 AND e.current_stage <> 'CLOSED' AND (v_all = 1 OR e.mst_employee_id = v_emp OR e.c_by = p_user)) AS enquiry_count, (SELECT COUNT(*) FROM pre_enquiry e WHERE e.adm_dealer_id = p_dealer AND e.current_status = 'WON' AND e.close_date >= DATE_FORMAT(NOW(), '%Y-%m-01') AND (v_all = 1 OR e.mst_employee_id = v_emp OR e.c_by = p_user)) AS delivery_count, DATE_FORMAT(v_now, '%d-%m-%Y %H:%i:%s') AS last_sync_time;
  -- 45: OE groups
  SELECT t.make_group_id AS mst_oe_make_group_id, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_oe_make_group t WHERE (t.is_machinery = 'N') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.name;
  -- 46: OE makes
  SELECT t.make_id AS mst_oe_make_id, t.name, t.make_group_id AS group_id, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_oe_make t WHERE (t.is_machinery = 'N') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.name;
  -- 47: Tyre types
  SELECT t.tyre_type_id AS mst_tyre_type_id, t.name AS tyre_type, t.tyre_position, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_tyre_type t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.tyre_type_id;
  -- 48: Tyre sizes
  SELECT t.mst_tyre_size_id, t.tyre_size, t.tyre_position, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_tyre_size t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_tyre_size_id;
  -- 49: Transports
  SELECT t.mst_transport_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_transport t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_transport_id;
  -- 50: GRN categories
  SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'GRN_CATEGORY' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 51: Spare order types
  SELECT t.mst_general_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_general t WHERE (t.general_type = 'SPARE_ORDER_TYPE') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_general_id;
  -- 52: Spare supply lines
  SELECT t.mst_supply_line_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_supply_line t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.code;
  -- 53: Spare transport options
  SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'SPARE_TRANSPORT_OPTION' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 54: PDI checklist
  SELECT t.mst_pdi_checklist_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_pdi_checklist t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_pdi_checklist_id;
  -- 55: Service classifications
  SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active, r.is_outside FROM adm_reference_list r WHERE r.ref_code = 'SERVICE_CLASSIFICATION' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 56: Spare suppliers
  SELECT t.mst_vendor_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_spare_supplier t WHERE (t.is_machinery = 'N') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.name;
  -- 57: Readiness checklist
  SELECT t.mst_readiness_checklist_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_readiness_checklist t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_readiness_checklist_id;
  -- 58: Bays of the dealer
  SELECT t.mst_bay_id, t.code, t.name, t.short_name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_bay t WHERE (t.adm_dealer_id = p_dealer) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.code;
  -- 59: Mechanics (the dealer's employees designated mechanic)
  SELECT e.mst_employee_id AS employee_id, e.code, TRIM(CONCAT_WS(' ', e.name, e.last_name)) AS name, (SELECT MIN(u.adm_role_id) FROM adm_user u WHERE u.mst_employee_id = e.mst_employee_id) AS designation_id, e.phone, IFNULL(e.photo, '') AS image_name, IF(e.is_active = 1, 'Y', 'N') AS is_active FROM mst_employee e WHERE e.adm_dealer_id = p_dealer AND e.designation LIKE '%Mechanic%' AND COALESCE(e.u_time, e.c_time) >= p_since ORDER BY e.name;
  -- 60: General checklist
  SELECT t.mst_general_checklist_id, t.code, t.name, t.sequence, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_general_checklist t WHERE (t.is_machinery = 'N') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.sequence;
  -- 61: Sublets of the dealer
  SELECT t.mst_sublet_id, t.code, t.name, t.is_oe, t.type, t.address1, t.mst_village_id, t.pincode, t.phone, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_sublet t WHERE (t.adm_dealer_id = p_dealer AND t.is_machinery = 'N') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.name;
  -- 62: Labour
  SELECT t.mst_labour_id, t.code, t.name, t.hours, t.sac_code, t.tax_percent, t.local_flag, t.is_fixed, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_labour t WHERE (t.is_machinery = 'N') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.code;
  -- 63: Delay reasons
  SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'DELAY_REASON' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 64: Bill types
  SELECT t.mst_bill_to_id, t.code, t.name, t.bill_type_name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_bill_to t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_bill_to_id;
  -- 65: Service charge categories
  SELECT t.ref_id, t.ref_code, t.ref_name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_charge_category t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.ref_id;
  -- 66: Service charge sub categories
  SELECT t.mst_other_charges_id, t.ref_id, t.subcategory_id, t.code, t.name, t.is_negative, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_other_charges t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_other_charges_id;
  -- 67: Service invoice types
  SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'SERVICE_INVOICE_TYPE' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 68: Settings of the company
  SELECT s.spare_mrp_pwd, s.service_due_days, s.service_due_hours FROM mst_sync_setting s WHERE s.adm_company_id = p_company;
  -- 69: Actual complaints
  SELECT t.mst_actual_complaint_id, t.cust_complaint_group_id, t.actual_complaint, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_actual_complaint t WHERE (t.is_machinery = 'N') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_actual_complaint_id;
  -- 70: Observations
  SELECT t.mst_observation_id, t.actual_complaint_id, t.observation, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_observation t WHERE (t.is_machinery = 'N') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_observation_id;
  -- 71: Customer types
  SELECT r.ref_list_id AS mst_customer_type_id, r.ref_list_code AS code, r.ref_list_name AS name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'CUSTOMER_TYPE' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 72: Dealer loyalty
  SELECT t.mst_dealer_loyalty_id, t.code, t.name, t.min_value, t.max_value, t.discount_type, t.discount_value, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_dealer_loyalty t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.min_value;
  -- 73: Defect types
  SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'DEFECT_TYPE' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 74: Spare purchase return types
  SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'SPARE_PURCHASE_RETURN_TYPE' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 75: Spare sale return types
  SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'SPARE_SALE_RETURN_TYPE' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 76: Warranty types
  SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'WARRANTY_TYPE' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 77: Goodwill reasons
  SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'GOODWILL_REASON' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
  -- 78: Goodwill mappings
  SELECT t.mst_warranty_mapping_id, t.failure_type_id, t.good_will_type, t.good_will_percent, t.claim_code, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_warranty_mapping t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_warranty_mapping_id;
  -- 79: Defect codes
  SELECT t.mst_cause_code_id, t.cause_code, t.cause_description, t.group_code, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_cause_code t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.cause_code;
  -- 80: Identification codes
  SELECT t.mst_make_code_id, t.code, t.description, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_make_code t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.code;
  -- 81: Packing types
  SELECT t.mst_packingslip_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_packingslip t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_packingslip_id;
  -- 82: Subsidy dealers: the user's dealer when it is a subsidy dealer
  SELECT d.adm_dealer_id AS DealerId, d.name AS DealerName, d.code AS DealerCode, d.city_name AS Location, s.is_subsidy AS isSubsidy, s.is_gram_panchayat AS isGramPanchayat, u.mst_employee_id AS EmployeeId, IFNULL(NULLIF(p_branch, 0), u.branch_id) AS BranchId, s.context_id AS ContextID FROM mst_subsidy_dealer s JOIN adm_dealer d ON d.adm_dealer_id = s.adm_dealer_id JOIN adm_user u ON u.adm_user_id = p_user WHERE s.adm_dealer_id = p_dealer AND s.is_active = 1;
  IF p_sets > 83 THEN
    -- 83: Machinery models (implements)
    SELECT m.mst_model_id, (SELECT MIN(x.mst_material_id) FROM mst_material x WHERE x.mst_model_id = m.mst_model_id) AS mst_material_id, m.code, m.name, m.image_name AS model_image, m.mst_manufacturer_id, IF(m.is_competitor = 1, 'Y', 'N') AS is_competitor, IF(m.is_active = 1, 'Y', 'N') AS is_active, m.fm_cust_complaint_product_id, g.complaint_product FROM mst_model m JOIN mst_product p ON p.mst_product_id = m.mst_product_id LEFT JOIN mst_cust_complaint_group g ON g.mst_cust_complaint_group_id = m.fm_cust_complaint_product_id WHERE m.adm_company_id = p_company AND p.code = 'IMPLEMENT' AND COALESCE(m.u_time, m.c_time) >= p_since ORDER BY m.mst_model_id;
    -- 84: Service models
    SELECT m.mst_model_id, m.code, m.name, m.short_name, m.image_name AS model_image, IF(m.is_competitor = 1, 'Y', 'N') AS is_competitor, m.mst_manufacturer_id, (SELECT MIN(x.mst_material_id) FROM mst_material x WHERE x.mst_model_id = m.mst_model_id) AS mst_material_id, IF(m.is_active = 1, 'Y', 'N') AS is_active, IF(m.is_service = 1, 'Y', 'N') AS is_service, IF(p.code = 'IMPLEMENT', 'Y', 'N') AS Is_Machinery FROM mst_model m LEFT JOIN mst_product p ON p.mst_product_id = m.mst_product_id WHERE m.adm_company_id = p_company AND m.is_service = 1 AND COALESCE(m.u_time, m.c_time) >= p_since ORDER BY m.mst_model_id;
    -- 85: Machinery job types
    SELECT t.mst_job_type_id, t.code, t.description, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_job_type t WHERE (t.is_machinery = 'Y') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_job_type_id;
    -- 86: Machinery service types
    SELECT t.mst_service_type_id, t.job_type_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_service_type t WHERE (t.is_machinery = 'Y') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_service_type_id;
    -- 87: Machinery service sub types
    SELECT t.mst_service_subtype_id, t.mst_service_type_id, t.model_id, t.from_hours, t.to_hours, t.code, t.description, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_service_subtype t WHERE (t.is_machinery = 'Y') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_service_subtype_id;
    -- 88: Operation at time of failure (machinery)
    SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'OPERATION_TIME_FAILURE_FM' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
    -- 89: Machinery complaint groups
    SELECT t.mst_cust_complaint_group_id, t.name, t.fm_cust_complaint_product_id, t.complaint_product, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_cust_complaint_group t WHERE (t.is_machinery = 'Y') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.name;
    -- 90: Machinery complaints
    SELECT t.mst_cust_complaint_id, t.cust_complaint_group_id, t.compl_description, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_cust_complaint t WHERE (t.is_machinery = 'Y') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_cust_complaint_id;
    -- 91: Machinery actual complaints
    SELECT t.mst_actual_complaint_id, t.cust_complaint_group_id, t.actual_complaint, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_actual_complaint t WHERE (t.is_machinery = 'Y') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_actual_complaint_id;
    -- 92: Machinery observations
    SELECT t.mst_observation_id, t.actual_complaint_id, t.observation, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_observation t WHERE (t.is_machinery = 'Y') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_observation_id;
    -- 93: Machinery general checklist
    SELECT t.mst_general_checklist_id, t.code, t.name, t.sequence, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_general_checklist t WHERE (t.is_machinery = 'Y') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.sequence;
    -- 94: Machinery labour
    SELECT t.mst_labour_id, t.code, t.name, t.hours, t.sac_code, t.tax_percent, t.local_flag, t.is_fixed, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_labour t WHERE (t.is_machinery = 'Y') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.code;
    -- 95: Job descriptions (all)
    SELECT t.mst_job_description_id, t.mst_complaint_group_id, t.code, t.description, t.minutes, t.scheduleamount, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_job_description t WHERE (1=1) AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.code;
    -- 96: Machinery sublets of the dealer
    SELECT t.mst_sublet_id, t.code, t.name, t.is_oe, t.type, t.address1, t.mst_village_id, t.pincode, t.phone, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_sublet t WHERE (t.adm_dealer_id = p_dealer AND t.is_machinery = 'Y') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.name;
    -- 97: Machinery OE groups
    SELECT t.make_group_id AS mst_oe_make_group_id, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_oe_make_group t WHERE (t.is_machinery = 'Y') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.name;
    -- 98: Machinery OE makes
    SELECT t.make_id AS mst_oe_make_id, t.name, t.make_group_id AS group_id, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_oe_make t WHERE (t.is_machinery = 'Y') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.name;
    -- 99: Machinery service classifications
    SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active, r.is_outside FROM adm_reference_list r WHERE r.ref_code = 'SERVICE_CLASSIFICATION_FM' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
    -- 100: Machinery job descriptions
    SELECT t.mst_job_description_id, t.mst_complaint_group_id, t.code, t.description, t.minutes, t.scheduleamount, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_job_description t WHERE (t.is_machinery = 'Y') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.code;
    -- 101: Complaint types
    SELECT t.mst_complaint_type_id AS Id, t.name AS Name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_complaint_type t WHERE (t.is_fm = 'N') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_complaint_type_id;
    -- 102: Spare order types (machinery)
    SELECT t.mst_general_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_general t WHERE (t.general_type = 'SPARE_ORDER_TYPE_FM') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_general_id;
    -- 103: Spare transport options (machinery)
    SELECT r.ref_list_id AS ref_list_id, r.ref_list_code AS ref_list_code, r.ref_list_name AS ref_list_name, r.description, IF(r.is_active = 1, 'Y', 'N') AS is_active FROM adm_reference_list r WHERE r.ref_code = 'SPARE_TRANSPORT_OPTION_FM' AND (r.adm_company_id = p_company OR r.adm_company_id IS NULL) ORDER BY r.sort_order, r.ref_list_id;
    -- 104: Spare suppliers (machinery)
    SELECT t.mst_vendor_id, t.code, t.name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_spare_supplier t WHERE (t.is_machinery = 'Y') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.name;
    -- 105: Complaint types (machinery)
    SELECT t.mst_complaint_type_id AS Id, t.name AS Name, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_complaint_type t WHERE (t.is_fm = 'Y') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_complaint_type_id;
    -- 106: Competitor brands
    SELECT t.manufacturer_id AS Id, t.name AS Name, t.is_competitor, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_manufacturer t WHERE (t.is_competitor = 'Y') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.name;
    -- 107: Labour (FM)
    SELECT t.mst_labour_id, t.code, t.name, t.hours, t.sac_code, t.tax_percent, t.local_flag, t.is_fixed, IF(t.is_active = 1, 'Y', 'N') AS is_active FROM mst_labour t WHERE (t.is_fm = 'Y') AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.code;
    -- 108: OEM suppliers
    SELECT t.supplier_id AS SupplierId, t.supplier_name AS SupplierName, IF(t.is_active = 1, 'Y', 'N') AS IsActive FROM mst_oem_supplier t WHERE COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.supplier_name;
    -- 109: OEM complaint parts
    SELECT t.complaint_part_id AS ComplaintPartId, t.complaint_part_name AS ComplaintPartName, IF(t.is_active = 1, 'Y', 'N') AS IsActive FROM mst_oem_complaint_part t WHERE COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.complaint_part_name;
    -- 110: OEM supplier parts mapping
    SELECT t.supplier_parts_mapping_id AS SupplierPartsMappingId, t.supplier_id AS SupplierId, t.complaint_part_id AS ComplaintPartId FROM mst_oem_supplier_part t WHERE t.is_active = 1 AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.supplier_parts_mapping_id;
    -- 111: OEM customer complaints
    SELECT t.customer_complaint_id AS CustomerComplaintId, t.customer_complaint_name AS CustomerComplaintName, IF(t.is_active = 1, 'Y', 'N') AS IsActive, t.customer_complaint_group_id AS CustomerComplaintGroupId FROM mst_oem_customer_complaint t WHERE COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.customer_complaint_id;
    -- 112: OEM dealer observations
    SELECT t.dealer_observation_id AS DealerObservationId, t.dealer_observation_name AS DealerObservationName, t.customer_complaint_id AS CustomerComplaintId, t.observation_code AS ObservationCode, IF(t.is_active = 1, 'Y', 'N') AS IsActive FROM mst_oem_dealer_observation t WHERE COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.dealer_observation_id;
    -- 113: OEM tyre and tube specifications
    SELECT t.mst_oem_tyre_tube_spec_id AS Id, t.specification AS Specification, t.type AS Type FROM mst_oem_tyre_tube_spec t WHERE t.is_active = 1 AND COALESCE(t.u_time, t.c_time) >= p_since ORDER BY t.mst_oem_tyre_tube_spec_id;
  END IF;
END $$

-- Sync/Masters: result sets 0-82 for the user's dealer, changed since last_sync_time
DROP PROCEDURE IF EXISTS usp_api_sync_master_list $$
CREATE PROCEDURE usp_api_sync_master_list(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN last_sync_time DATETIME)
BEGIN
  CALL sync_master_sets(user_id, branch_id, dealer_id, company_id, last_sync_time, 83);
END $$

-- Sync/Masters_New: result sets 0-113; GetUpdates 1 gives the rows changed since last_sync_time, else all
DROP PROCEDURE IF EXISTS usp_api_sync_master_list_Upgrade $$
CREATE PROCEDURE usp_api_sync_master_list_Upgrade(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN last_sync_time DATETIME, IN GetUpdates TINYINT)
BEGIN
  CALL sync_master_sets(user_id, branch_id, dealer_id, company_id,
                        IF(IFNULL(GetUpdates, 0) = 1, last_sync_time, '1900-01-01'), 114);
END $$

-- The leads a transaction list returns, into tmp_sync_lead: those of the user's dealer he may see
-- (all for a dealer or manager, his own for a sales executive), of the kind asked (ALL, FM),
-- changed since p_since (the lead, its follow-ups, or its orders, allotments, challans, invoices and receipts), made in p_from..p_to, matching p_search; none for an invalid user.
DROP PROCEDURE IF EXISTS sync_pick_leads $$
CREATE PROCEDURE sync_pick_leads(IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_kind VARCHAR(10),
  IN p_since DATETIME, IN p_from DATETIME, IN p_to DATETIME, IN p_search VARCHAR(200))
BEGIN
  DECLARE v_emp INT;
  DECLARE v_all INT;
  SET v_emp = (SELECT u.mst_employee_id FROM adm_user u WHERE u.adm_user_id = p_user);
  SET v_all = fn_sync_sees_all(p_user);
  DROP TEMPORARY TABLE IF EXISTS tmp_sync_lead;
  CREATE TEMPORARY TABLE tmp_sync_lead (pre_enquiry_id INT PRIMARY KEY);
  INSERT INTO tmp_sync_lead (pre_enquiry_id)
  SELECT e.pre_enquiry_id
    FROM pre_enquiry e
   WHERE fn_psl_valid_user(p_user, p_dealer, p_company) = 1
     AND e.adm_dealer_id = p_dealer AND e.adm_company_id = p_company AND e.is_active = 1
     AND (v_all = 1 OR e.mst_employee_id = v_emp OR e.c_by = p_user)
     AND (p_kind = 'ALL' OR e.enquiry_type = p_kind)
     AND (p_since IS NULL OR GREATEST(COALESCE(e.u_time, e.c_time),
            IFNULL((SELECT MAX(f.c_time) FROM pre_enquiry_followup_diary f WHERE f.pre_enquiry_id = e.pre_enquiry_id),
                   '1900-01-01')) >= p_since
          OR EXISTS (SELECT 1 FROM sal_sales_order so WHERE so.pre_enquiry_id = e.pre_enquiry_id
                      AND (IFNULL(so.u_time, so.c_time) >= p_since
                           OR EXISTS (SELECT 1 FROM sal_allotment x WHERE x.sal_sales_order_id = so.sal_sales_order_id AND IFNULL(x.u_time, x.c_time) >= p_since)
                           OR EXISTS (SELECT 1 FROM sal_delivery_challan x WHERE x.sal_sales_order_id = so.sal_sales_order_id AND IFNULL(x.u_time, x.c_time) >= p_since)
                           OR EXISTS (SELECT 1 FROM trn_sale_invoice x WHERE x.sal_sales_order_id = so.sal_sales_order_id AND IFNULL(x.u_time, x.c_time) >= p_since)
                           OR EXISTS (SELECT 1 FROM rcp_receipt_dncn_hdr rh JOIN rcp_reference_type rt ON rt.rcp_reference_type_id = rh.reference_type_id
                                       WHERE IFNULL(rh.u_time, rh.c_time) >= p_since
                                         AND ((rt.ref_kind = 'SALE_ORDER' AND rh.reference_id = so.sal_sales_order_id)
                                              OR (rt.ref_kind = 'SALE_INVOICE' AND rh.reference_id IN (SELECT x.trn_sale_invoice_id FROM trn_sale_invoice x
                                                    WHERE x.sal_sales_order_id = so.sal_sales_order_id)))))))
     AND (p_from IS NULL OR e.enquiry_date >= DATE(p_from))
     AND (p_to IS NULL OR e.enquiry_date < DATE(p_to) + INTERVAL 1 DAY)
     AND (IFNULL(p_search, '') = ''
          OR e.enquiry_no LIKE CONCAT('%', p_search, '%')
          OR CONCAT_WS(' ', e.firstname, e.lastname) LIKE CONCAT('%', p_search, '%')
          OR e.mob_number LIKE CONCAT('%', p_search, '%')
          OR EXISTS (SELECT 1 FROM mst_village vv WHERE vv.mst_village_id = e.mst_village_id
                      AND vv.name LIKE CONCAT('%', p_search, '%')));
END $$

-- Result sets 0-10 of a transaction list for the leads in tmp_sync_lead: 0 the leads; 1 sales orders,
-- 2 allotments, 3 delivery challans, 4 invoices, 5 sales order accessories, 6 invoice lines, 7 sales order
-- files, 8 delivery challan files, 9 delivery checklist, 10 allotment files. Sets 1-10 hold the latest
-- sales order (not cancelled) of each lead with its allotment, challan and invoice: the sales-order area's
-- sal_* tables and trn_sale_invoice, read through the invoices area's v_inv_sale_doc and inv_emit_set
-- (procedures/invoices.sql). paid_amt: in set 1 the receipts against the sales order, in set 4 those against
-- its invoices (the repository adds the two).
DROP PROCEDURE IF EXISTS sync_transaction_sets $$
CREATE PROCEDURE sync_transaction_sets()
BEGIN
  SELECT p.* FROM v_sync_prospect p JOIN tmp_sync_lead t ON t.pre_enquiry_id = p.pre_enquiry_id
   ORDER BY p.enquiry_dt DESC, p.pre_enquiry_id DESC;

  CALL inv_prepare_tmp();
  INSERT INTO tmp_inv_so (grp, so_id)
  SELECT 0, MAX(so.sal_sales_order_id) FROM sal_sales_order so JOIN tmp_sync_lead t ON t.pre_enquiry_id = so.pre_enquiry_id
   WHERE so.status <> 'CANCELLED'
   GROUP BY so.pre_enquiry_id;

  SELECT s.so_enquiry_id AS en_id, s.SalesOrderId AS so_id, s.so_doc_no AS so_code, s.so_time,
         s.so_grand_total AS total_amt, s.margin_amount AS margin_amt, s.exchange_price AS exchange_amt,
         IFNULL((SELECT SUM(rd.received_amount) FROM rcp_receipt_dncn_hdr rh
           JOIN rcp_reference_type rt ON rt.rcp_reference_type_id = rh.reference_type_id AND rt.ref_kind = 'SALE_ORDER'
           JOIN rcp_receipt_dncn_dtl rd ON rd.receipt_dncn_hdr_id = rh.rcp_receipt_dncn_hdr_id
          WHERE rh.adm_dealer_id = s.so_dealer_id AND rh.reference_id = s.SalesOrderId), 0) AS paid_amt,
         IFNULL(s.payment_mode_id, 0) AS payment_mode_id, IFNULL(s.payment_mode_name, '') AS payment_mode_name,
         IFNULL(s.exp_pay_date, '') AS exp_pay_date, IFNULL(s.finance_scheme_id, 0) AS finance_scheme_id,
         IFNULL(s.finance_scheme_name, '') AS finance_scheme_name, IFNULL(s.finance_location, '') AS finance_location,
         IFNULL(s.exchange_manufacturer_name, '') AS exchange_manufacturer_name, IFNULL(s.exchange_model_name, '') AS exchange_model_name,
         IFNULL(s.exchange_manufacturer_id, 0) AS exchange_manufacturer_id, IFNULL(s.exchange_model_id, 0) AS exchange_model_id,
         IFNULL(s.purchase_year, '') AS purchase_year, IFNULL(so.sync_id, 0) AS sync_id,
         IFNULL(s.exchange_model_id, 0) AS exchangedTractorModelID, IFNULL(so.exchanged_tractor_model_name, '') AS exchangedTractorModelName,
         IFNULL(so.exchanged_tractor_model_other, '') AS exchangedTractorModelOther,
         IFNULL(so.machinery_exch_model_name, '') AS machinery_exchange_model_name, '' AS machinery_exchange_manufacturer_name,
         IFNULL(so.machinery_exchange_model_id, 0) AS machinery_exchange_model_id, 0 AS machinery_exchange_manufacturer_id,
         IFNULL(so.machinery_exchange_model_year, '') AS machinery_purchase_year, IFNULL(so.machinery_exchange_amount, 0) AS machinery_exchange_amt
    FROM tmp_inv_so t JOIN v_inv_sale_doc s ON s.SalesOrderId = t.so_id
    JOIN sal_sales_order so ON so.sal_sales_order_id = t.so_id;

  SELECT s.so_enquiry_id AS enquiry_id, a.sal_allotment_id AS trn_outward_id, a.allotment_no AS doc_no,
         DATE_FORMAT(a.c_time, '%d-%m-%Y %H:%i') AS c_time, a.chasis_no, IFNULL(a.engine_no, '') AS eng_no, IFNULL(a.colour, '') AS colour,
         IFNULL(s.model, '') AS model, IF(s.so_type = 'FM', IFNULL(a.engine_no, ''), '') AS machinery_eng_no,
         IF(s.so_type = 'FM', IFNULL(a.colour, ''), '') AS machinery_colour, IF(s.so_type = 'FM', IFNULL(s.model, ''), '') AS machinery_model,
         IFNULL(a.machinery_chasis_no, IF(s.so_type = 'FM', a.chasis_no, '')) AS machinery_chasis_no
    FROM tmp_inv_so t JOIN v_inv_sale_doc s ON s.SalesOrderId = t.so_id
    JOIN sal_allotment a ON a.sal_allotment_id = s.AllotmentId;

  SELECT s.so_enquiry_id AS enquiry_id, dc.sal_delivery_challan_id AS trn_outward_id, dc.delivery_no AS doc_no,
         DATE_FORMAT(dc.c_time, '%d-%m-%Y %H:%i') AS c_time, IFNULL(dc.is_trade_plate, 'N') AS is_trade_plate,
         IFNULL(dc.installer_id, 0) AS installer_id, IFNULL(s.installer_name, '') AS installer_name, IFNULL(s.install_date, '') AS install_date,
         IFNULL(dc.deliverytype_id, 0) AS mst_decision_id, IFNULL(dc.commreason_id, 0) AS comm_reason_id,
         IFNULL(dc.noncommreason_id1, 0) AS non_comm_reason1_id, IFNULL(dc.noncommreason_id2, 0) AS non_comm_reason2_id,
         IFNULL(dc.sync_id, 0) AS sync_id, IFNULL(dc.machinery_installer_id, 0) AS machinery_installer_id,
         IFNULL(TRIM(CONCAT_WS(' ', mi.name, mi.last_name)), '') AS machinery_installer_name,
         IFNULL(DATE_FORMAT(dc.machinery_install_date, '%d-%m-%Y'), '') AS machinery_install_date
    FROM tmp_inv_so t JOIN v_inv_sale_doc s ON s.SalesOrderId = t.so_id
    JOIN sal_delivery_challan dc ON dc.sal_delivery_challan_id = s.DeliverytId
    LEFT JOIN mst_employee mi ON mi.mst_employee_id = dc.machinery_installer_id;

  SELECT s.so_enquiry_id AS enquiry_id, i.trn_sale_invoice_id AS invoice_id, i.invoice_no AS doc_no,
         DATE_FORMAT(i.c_time, '%d-%m-%Y %H:%i') AS c_time, IFNULL(i.payment_mode_id, 0) AS payment_mode_id,
         IFNULL(pm.ref_list_name, '') AS payment_mode_name, IFNULL(i.finance_scheme_id, 0) AS finance_scheme_id,
         IFNULL(fs.name, '') AS finance_scheme_name, IFNULL(i.finance_location, '') AS finance_location, IFNULL(i.tax_id, 0) AS tax_id,
         i.tax_amount, i.is_performa, s.paid_amt - IFNULL((SELECT SUM(rd.received_amount) FROM rcp_receipt_dncn_hdr rh
           JOIN rcp_reference_type rt ON rt.rcp_reference_type_id = rh.reference_type_id AND rt.ref_kind = 'SALE_ORDER'
           JOIN rcp_receipt_dncn_dtl rd ON rd.receipt_dncn_hdr_id = rh.rcp_receipt_dncn_hdr_id
          WHERE rh.adm_dealer_id = s.so_dealer_id AND rh.reference_id = s.SalesOrderId), 0) AS paid_amt, i.grand_total
    FROM tmp_inv_so t JOIN v_inv_sale_doc s ON s.SalesOrderId = t.so_id
    JOIN trn_sale_invoice i ON i.trn_sale_invoice_id = s.invoice_id
    LEFT JOIN adm_reference_list pm ON pm.ref_list_id = i.payment_mode_id
    LEFT JOIN mst_finance_scheme fs ON fs.finance_scheme_id = i.finance_scheme_id;

  CALL inv_emit_set('SOI');
  CALL inv_emit_set('INVI');
  CALL inv_emit_set('SOF');
  CALL inv_emit_set('DCF');
  CALL inv_emit_set('CHK');
  CALL inv_emit_set('ALF');
  DROP TEMPORARY TABLE IF EXISTS tmp_inv_so;
END $$

-- Sync/Transactions: the user's leads changed since last_sync_time (sets 0-10), 11 his notifications
-- made or read since then, 12 this month's target statistics (pre-sales)
DROP PROCEDURE IF EXISTS usp_api_sync_transaction_list $$
CREATE PROCEDURE usp_api_sync_transaction_list(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN last_sync_time DATETIME)
BEGIN
  DECLARE v_emp INT;
  SET v_emp = (SELECT u.mst_employee_id FROM adm_user u WHERE u.adm_user_id = user_id);
  CALL sync_pick_leads(user_id, dealer_id, company_id, 'ALL', last_sync_time, NULL, NULL, NULL);
  CALL sync_transaction_sets();
  SELECT n.notify_id AS trn_notification_log_id, n.nc_type AS type, n.pre_enquiry_id AS enquiry_id,
         n.nc_content AS content, DATE_FORMAT(n.c_time, '%d-%m-%Y %H:%i:%s') AS c_time,
         IF(n.is_read = 1, 'Y', 'N') AS is_read, DATE_FORMAT(n.u_time, '%d-%m-%Y %H:%i:%s') AS u_time
    FROM pre_notification n
   WHERE n.mst_employee_id = v_emp AND fn_psl_valid_user(user_id, dealer_id, company_id) = 1
     AND (last_sync_time IS NULL OR n.c_time >= last_sync_time OR n.u_time >= last_sync_time)
   ORDER BY n.c_time DESC, n.notify_id DESC;
  CALL usp_api_get_employee_target_stats(user_id, branch_id, dealer_id, company_id, 0, 0);
END $$

-- Sync/TransactionsFM: the user's farm machinery leads changed since last_sync_time (sets 0-10)
DROP PROCEDURE IF EXISTS usp_api_sync_transaction_list_fm $$
CREATE PROCEDURE usp_api_sync_transaction_list_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN last_sync_time DATETIME)
BEGIN
  CALL sync_pick_leads(user_id, dealer_id, company_id, 'FM', last_sync_time, NULL, NULL, NULL);
  CALL sync_transaction_sets();
END $$

-- Sync/MyLeads and Sync/MyLeadsExcelDownload: the user's leads made from_date..to_date (days included;
-- either may be missing) (sets 0-10)
DROP PROCEDURE IF EXISTS usp_api_sync_transaction_list_NEW $$
CREATE PROCEDURE usp_api_sync_transaction_list_NEW(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date DATETIME, IN to_date DATETIME)
BEGIN
  CALL sync_pick_leads(user_id, dealer_id, company_id, 'ALL', NULL, from_date, to_date, NULL);
  CALL sync_transaction_sets();
END $$

-- Sync/Search: the user's leads whose number, customer name, mobile or village contains search (sets 0-10)
DROP PROCEDURE IF EXISTS usp_api_search_prospect $$
CREATE PROCEDURE usp_api_search_prospect(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN search VARCHAR(200))
BEGIN
  CALL sync_pick_leads(user_id, dealer_id, company_id, 'ALL', NULL, NULL, NULL, TRIM(IFNULL(search, '')));
  CALL sync_transaction_sets();
END $$

-- Sync/GetSalesManEnquiries: the open leads of the salesmen under the user (all the dealer's salesmen for a
-- dealer or manager; for a sales executive himself and those reporting to him) made from_date..to_date
DROP PROCEDURE IF EXISTS usp_api_get_salesman_enquiries $$
CREATE PROCEDURE usp_api_get_salesman_enquiries(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date DATETIME, IN to_date DATETIME)
BEGIN
  DECLARE v_emp INT;
  DECLARE v_all INT;
  SET v_emp = (SELECT u.mst_employee_id FROM adm_user u WHERE u.adm_user_id = user_id);
  SET v_all = fn_sync_sees_all(user_id);
  SELECT p.*
    FROM v_sync_prospect p
    JOIN pre_enquiry e ON e.pre_enquiry_id = p.pre_enquiry_id
    LEFT JOIN mst_employee s ON s.mst_employee_id = e.mst_employee_id
   WHERE fn_psl_valid_user(user_id, dealer_id, company_id) = 1
     AND e.adm_company_id = company_id AND e.is_active = 1 AND e.current_stage <> 'CLOSED'
     AND (e.adm_dealer_id = dealer_id OR (IFNULL(dealer_id, 0) = 0 AND v_all = 1))
     AND e.mst_employee_id IS NOT NULL
     AND (v_all = 1 OR e.mst_employee_id = v_emp OR s.reporting_employee_id = v_emp)
     AND (from_date IS NULL OR e.enquiry_date >= from_date)
     AND (to_date IS NULL OR e.enquiry_date <= to_date)
   ORDER BY p.salesman_name, e.enquiry_date DESC, e.pre_enquiry_id DESC;
END $$

-- Sync/UserActiveUpdate: records that the user is active now. result 1, or -1 for an invalid user.
DROP PROCEDURE IF EXISTS usp_api_user_active_log_upd $$
CREATE PROCEDURE usp_api_user_active_log_upd(IN company_id INT, IN dealer_id INT, IN user_id INT)
BEGIN
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSE
    INSERT INTO adm_user_active_log (adm_user_id, adm_company_id, adm_dealer_id, last_active_time, active_count)
    VALUES (user_id, company_id, dealer_id, NOW(), 1)
    ON DUPLICATE KEY UPDATE last_active_time = NOW(), adm_dealer_id = VALUES(adm_dealer_id),
                            active_count = adm_user_active_log.active_count + 1;
    SELECT 1 AS result;
  END IF;
END $$

-- Sync/UpdateNotificationRead: marks the user's notification log_id read. result 1; -1 invalid user;
-- -2 no such notification of his.
DROP PROCEDURE IF EXISTS usp_api_notifcation_log_upd $$
CREATE PROCEDURE usp_api_notifcation_log_upd(IN company_id INT, IN dealer_id INT, IN user_id INT, IN log_id INT)
BEGIN
  DECLARE v_emp INT;
  SET v_emp = (SELECT u.mst_employee_id FROM adm_user u
                WHERE u.adm_user_id = user_id AND u.adm_company_id = company_id AND u.is_active = 1
                  AND (IFNULL(dealer_id, 0) = 0 OR u.adm_dealer_id = dealer_id OR u.adm_dealer_id IS NULL));
  IF v_emp IS NULL THEN
    SELECT -1 AS result;
  ELSEIF NOT EXISTS (SELECT 1 FROM pre_notification n WHERE n.notify_id = log_id AND n.mst_employee_id = v_emp) THEN
    SELECT -2 AS result;
  ELSE
    UPDATE pre_notification n SET n.is_read = 1, n.u_time = NOW()
     WHERE n.notify_id = log_id AND n.mst_employee_id = v_emp;
    SELECT 1 AS result;
  END IF;
END $$

-- Sync/SendSMS: the mobile numbers an SMS to all dealers goes to (active dealer principals)
DROP PROCEDURE IF EXISTS usp_tmp_get_sms_users $$
CREATE PROCEDURE usp_tmp_get_sms_users()
BEGIN
  SELECT DISTINCT u.mob_number
    FROM adm_user u
    JOIN adm_role r ON r.adm_role_id = u.adm_role_id AND r.code = 'DLR'
    JOIN adm_dealer d ON d.adm_dealer_id = u.adm_dealer_id AND d.is_active = 1
   WHERE u.is_active = 1 AND IFNULL(u.mob_number, '') <> ''
   ORDER BY u.mob_number;
END $$

-- Sync/ResetPwd: the dealer logins to reset (active dealer principals with their dealer's OEM code)
DROP PROCEDURE IF EXISTS usp_tmp_get_dealer_login_user $$
CREATE PROCEDURE usp_tmp_get_dealer_login_user()
BEGIN
  SELECT u.adm_user_id, d.oem_dealer_code
    FROM adm_user u
    JOIN adm_role r ON r.adm_role_id = u.adm_role_id AND r.code = 'DLR'
    JOIN adm_dealer d ON d.adm_dealer_id = u.adm_dealer_id AND d.is_active = 1
   WHERE u.is_active = 1 AND IFNULL(d.oem_dealer_code, '') <> ''
   ORDER BY u.adm_user_id;
END $$

-- Sync/ResetPwd: the dealer login takes the user name and password (hash) given, as a temporary password
DROP PROCEDURE IF EXISTS usp_tmp_upd_dealer_login_pwd $$
CREATE PROCEDURE usp_tmp_upd_dealer_login_pwd(IN user_id INT, IN username VARCHAR(100), IN pwd VARCHAR(512))
BEGIN
  UPDATE adm_user u
     SET u.username = username, u.password = pwd, u.is_temp_pwd = 'Y', u.login_attempt_count = 0,
         u.u_by = user_id, u.u_time = NOW()
   WHERE u.adm_user_id = user_id;
  SELECT ROW_COUNT() AS result;
END $$

-- Sync/ProductFab: the models with brochures (fab_type B) or videos (V), and their files by language.
-- Table 0: result (1 with one row per model; 0 none; -1 invalid user; -2 invalid type), model columns.
-- Table 1: model_id, language, azure_container, azure_blob_url.
DROP PROCEDURE IF EXISTS usp_api_get_product_fab_list $$
CREATE PROCEDURE usp_api_get_product_fab_list(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN fab_type VARCHAR(5))
BEGIN
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSEIF UPPER(IFNULL(fab_type, '')) NOT IN ('B', 'V') THEN
    SELECT -2 AS result;
  ELSEIF NOT EXISTS (SELECT 1 FROM mst_product_fab f JOIN mst_model m ON m.mst_model_id = f.mst_model_id
                      WHERE f.fab_type = UPPER(fab_type) AND f.is_active = 1 AND m.is_active = 1
                        AND m.adm_company_id = company_id) THEN
    SELECT 0 AS result;
  ELSE
    SELECT 1 AS result, m.mst_model_id, m.name, m.image_name AS model_image
      FROM mst_model m
     WHERE m.adm_company_id = company_id AND m.is_active = 1
       AND EXISTS (SELECT 1 FROM mst_product_fab f WHERE f.mst_model_id = m.mst_model_id
                     AND f.fab_type = UPPER(fab_type) AND f.is_active = 1)
     ORDER BY m.name;
    SELECT f.mst_model_id AS model_id, IFNULL(l.name, '') AS language, f.azure_container, f.azure_blob_url
      FROM mst_product_fab f
      LEFT JOIN mst_language l ON l.mst_language_id = f.mst_language_id
     WHERE f.fab_type = UPPER(fab_type) AND f.is_active = 1
     ORDER BY f.mst_model_id, l.mst_language_id;
  END IF;
END $$

-- Sync/GetLocations: the locations of a level (type STATE, DISTRICT, TEHSIL, VILLAGE, CITY, BLOCK, POST)
-- under parent_id (a state for DISTRICT and CITY, a district for TEHSIL, BLOCK and POST, a tehsil for VILLAGE).
-- Table 0: result (1; -1 invalid user; -2 invalid type). Table 1: id, name.
DROP PROCEDURE IF EXISTS usp_api_get_locations_by_type $$
CREATE PROCEDURE usp_api_get_locations_by_type(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN type VARCHAR(20), IN parent_id INT)
BEGIN
  DECLARE v_type VARCHAR(20);
  SET v_type = UPPER(TRIM(IFNULL(type, '')));
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSEIF v_type NOT IN ('STATE', 'DISTRICT', 'TEHSIL', 'VILLAGE', 'CITY', 'BLOCK', 'POST') THEN
    SELECT -2 AS result;
  ELSE
    SELECT 1 AS result;
    SELECT x.id, x.name FROM (
      SELECT s.mst_state_id AS id, s.name FROM mst_state s WHERE v_type = 'STATE' AND s.is_active = 1
      UNION ALL SELECT d.mst_district_id, d.name FROM mst_district d
       WHERE v_type = 'DISTRICT' AND d.mst_state_id = parent_id AND d.is_active = 1
      UNION ALL SELECT t.mst_tehsil_id, t.name FROM mst_tehsil t
       WHERE v_type = 'TEHSIL' AND t.mst_district_id = parent_id AND t.is_active = 1
      UNION ALL SELECT v.mst_village_id, v.name FROM mst_village v
       WHERE v_type = 'VILLAGE' AND v.mst_tehsil_id = parent_id AND v.is_active = 1
      UNION ALL SELECT c.mst_city_id, c.name FROM mst_city c
       WHERE v_type = 'CITY' AND c.mst_state_id = parent_id AND c.is_active = 1
      UNION ALL SELECT b.mst_block_id, b.name FROM mst_block b
       WHERE v_type = 'BLOCK' AND b.mst_district_id = parent_id AND b.is_active = 1
      UNION ALL SELECT p.mst_post_id, p.name FROM mst_post p
       WHERE v_type = 'POST' AND p.mst_district_id = parent_id AND p.is_active = 1
    ) x ORDER BY x.name;
  END IF;
END $$

-- Sync/Masters_ProductDetils: the option lists of a model (modelid 0: of all models). Tables: 0 models,
-- 1 variants, 2 speed applicability, 3 rear tyres, 4 clutches, 5 wheel drives.
DROP PROCEDURE IF EXISTS usp_Get_Product_Details_Master $$
CREATE PROCEDURE usp_Get_Product_Details_Master(IN result INT, IN message VARCHAR(200), IN modelid INT)
BEGIN
  DECLARE v_model INT;
  SET v_model = IFNULL(modelid, 0);
  SELECT m.mst_model_id AS id, m.name AS Model, IF(m.is_active = 1, 'Y', 'N') AS is_active
    FROM mst_model m JOIN mst_product p ON p.mst_product_id = m.mst_product_id AND p.code = 'TRACTOR'
   WHERE m.is_competitor = 0 AND (v_model = 0 OR m.mst_model_id = v_model)
   ORDER BY m.mst_model_id;
  SELECT v.code AS Varient, IF(v.is_active = 1, 'Y', 'N') AS is_active
    FROM mst_variant v WHERE v_model = 0 OR v.mst_model_id = v_model ORDER BY v.mst_variant_id;
  SELECT MIN(d.mst_product_detail_id) AS id, d.detail_value AS SpeedApplicability, 'Y' AS is_active
    FROM mst_product_detail d WHERE d.detail_type = 'SPEED' AND d.is_active = 1 AND (v_model = 0 OR d.mst_model_id = v_model)
   GROUP BY d.detail_value ORDER BY id;
  SELECT MIN(d.mst_product_detail_id) AS id, d.detail_value AS RearTyre, 'Y' AS is_active
    FROM mst_product_detail d WHERE d.detail_type = 'REAR_TYRE' AND d.is_active = 1 AND (v_model = 0 OR d.mst_model_id = v_model)
   GROUP BY d.detail_value ORDER BY id;
  SELECT MIN(d.mst_product_detail_id) AS id, d.detail_value AS Clutch, 'Y' AS is_active
    FROM mst_product_detail d WHERE d.detail_type = 'CLUTCH' AND d.is_active = 1 AND (v_model = 0 OR d.mst_model_id = v_model)
   GROUP BY d.detail_value ORDER BY id;
  SELECT MIN(v.mst_variant_id) AS id, v.wd AS WD, 'Y' AS is_active
    FROM mst_variant v WHERE v.is_active = 1 AND IFNULL(v.wd, '') <> '' AND (v_model = 0 OR v.mst_model_id = v_model)
   GROUP BY v.wd ORDER BY id;
END $$

-- Sync/GetModelVariants: the active tractor materials (variant and colour) of a model; with material_id,
-- those of that material's variant. The ones the dealer has in stock come first.
DROP PROCEDURE IF EXISTS usp_model_variants $$
CREATE PROCEDURE usp_model_variants(IN dealer_id INT, IN model_id INT, IN material_id INT)
BEGIN
  SELECT m.mst_material_id, m.name
    FROM mst_material m
   WHERE m.mst_model_id = model_id AND m.material_type = 'TRACTOR' AND m.is_active = 1
     AND (IFNULL(material_id, 0) = 0
          OR m.mst_variant_id = (SELECT x.mst_variant_id FROM mst_material x WHERE x.mst_material_id = material_id))
   ORDER BY (SELECT COUNT(*) FROM trn_chassis c WHERE c.mst_material_id = m.mst_material_id
              AND c.adm_dealer_id = dealer_id AND c.status = 'IN_STOCK') DESC, m.mst_material_id;
END $$

-- Sync/UpdateLeadScore: stores the lead's score and status (MyLeads gives its priority from the score:
-- 70 and up High, 40 and up Medium, else Low)
DROP PROCEDURE IF EXISTS usp_lead_score_and_status $$
CREATE PROCEDURE usp_lead_score_and_status(IN lead_id INT, IN lead_score DECIMAL(9,2), IN lead_status VARCHAR(20))
BEGIN
  UPDATE pre_enquiry e
     SET e.lead_score = lead_score, e.lead_status = lead_status, e.lead_score_time = NOW(), e.u_time = NOW()
   WHERE e.pre_enquiry_id = lead_id;
  SELECT ROW_COUNT() AS result;
END $$

DELIMITER ;
