-- Sync area: the masters the mobile app syncs (Sync/Masters, Sync/Masters_New) that no other
-- area has, product fabs (brochures and videos), product details, user activity, lead scores.
-- Every master carries is_active and c_time/u_time: a sync returns the rows changed since the app's last sync.

-- Core and pre-sales additions
ALTER TABLE mst_model
  ADD COLUMN IF NOT EXISTS mst_manufacturer_id INT NOT NULL DEFAULT 1,
  ADD COLUMN IF NOT EXISTS fm_cust_complaint_product_id INT;
ALTER TABLE mst_village
  ADD COLUMN IF NOT EXISTS mst_block_id INT,
  ADD COLUMN IF NOT EXISTS mst_post_id INT;
ALTER TABLE mst_material
  ADD COLUMN IF NOT EXISTS supply_line_id INT,
  ADD COLUMN IF NOT EXISTS min_order_qty INT NOT NULL DEFAULT 1,
  ADD COLUMN IF NOT EXISTS min_stock_qty INT NOT NULL DEFAULT 0;
ALTER TABLE adm_reference_list
  ADD COLUMN IF NOT EXISTS is_outside CHAR(1) NOT NULL DEFAULT 'N';
ALTER TABLE pre_notification
  ADD COLUMN IF NOT EXISTS u_time DATETIME;
-- Lead score and conversion status from the app's scoring (Sync/UpdateLeadScore)
ALTER TABLE pre_enquiry
  ADD COLUMN IF NOT EXISTS lead_score DECIMAL(9,2),
  ADD COLUMN IF NOT EXISTS lead_status VARCHAR(20),
  ADD COLUMN IF NOT EXISTS lead_score_time DATETIME;

-- Last time each user was active in the app (Sync/UserActiveUpdate)
CREATE TABLE IF NOT EXISTS adm_user_active_log (
  adm_user_id INT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT,
  last_active_time DATETIME NOT NULL,
  active_count INT NOT NULL DEFAULT 0,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP
);

-- Product fabs: brochures (B) and videos (V) of a model per language, kept in blob storage
CREATE TABLE IF NOT EXISTS mst_product_fab (
  mst_product_fab_id INT AUTO_INCREMENT PRIMARY KEY,
  mst_model_id INT NOT NULL,
  fab_type CHAR(1) NOT NULL,
  mst_language_id INT,
  azure_container VARCHAR(100) NOT NULL,
  azure_blob_url VARCHAR(500) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME,
  KEY (mst_model_id, fab_type)
);

-- Product details of a model (Sync/Masters_ProductDetils): its option values by kind
-- (SPEED speed applicability, REAR_TYRE, CLUTCH, WD)
CREATE TABLE IF NOT EXISTS mst_product_detail (
  mst_product_detail_id INT AUTO_INCREMENT PRIMARY KEY,
  mst_model_id INT NOT NULL,
  detail_type VARCHAR(20) NOT NULL,
  detail_value VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  KEY (mst_model_id, detail_type)
);

CREATE TABLE IF NOT EXISTS mst_city (
  mst_city_id INT AUTO_INCREMENT PRIMARY KEY,
  mst_state_id INT,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_block (
  mst_block_id INT AUTO_INCREMENT PRIMARY KEY,
  mst_district_id INT,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_post (
  mst_post_id INT AUTO_INCREMENT PRIMARY KEY,
  mst_district_id INT,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_followup_type (
  mst_followup_type_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  purchase_from_day INT,
  purchase_to_day INT,
  followup_first INT,
  followup_next INT,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_manufacturer (
  manufacturer_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  is_competitor CHAR(1) NOT NULL DEFAULT 'N',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_finance_institution (
  mst_finance_institution_id INT AUTO_INCREMENT PRIMARY KEY,
  mst_finance_mode_id INT,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  description VARCHAR(300),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_financial_scheme (
  mst_financial_scheme_id INT AUTO_INCREMENT PRIMARY KEY,
  mst_finance_institution_id INT,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_financial_scheme_village (
  mst_financial_scheme_village_id INT AUTO_INCREMENT PRIMARY KEY,
  mst_village_id INT,
  mst_financial_scheme_id INT,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_item_classification (
  mst_item_classification_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_materialtype (
  mst_materialtype_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  description VARCHAR(300),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS adm_document (
  adm_document_id INT AUTO_INCREMENT PRIMARY KEY,
  doc_code VARCHAR(20),
  doc_name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_delivery_checklist (
  mst_delivery_checklist_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_tax (
  tax_id INT AUTO_INCREMENT PRIMARY KEY,
  pa_type VARCHAR(10),
  pa_value DECIMAL(9,2),
  description VARCHAR(100),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_job_type (
  mst_job_type_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  description VARCHAR(300),
  is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_job_description (
  mst_job_description_id INT AUTO_INCREMENT PRIMARY KEY,
  mst_complaint_group_id INT,
  code VARCHAR(20),
  description VARCHAR(300),
  minutes INT,
  scheduleamount DECIMAL(18,2),
  is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_service_type (
  mst_service_type_id INT AUTO_INCREMENT PRIMARY KEY,
  job_type_id INT,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_service_subtype (
  mst_service_subtype_id INT AUTO_INCREMENT PRIMARY KEY,
  mst_service_type_id INT,
  model_id INT,
  from_hours INT,
  to_hours INT,
  code VARCHAR(20),
  description VARCHAR(300),
  WarrantyType VARCHAR(20),
  is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_cust_complaint_group (
  mst_cust_complaint_group_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100) NOT NULL,
  fm_cust_complaint_product_id INT,
  complaint_product VARCHAR(100),
  is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_cust_complaint (
  mst_cust_complaint_id INT AUTO_INCREMENT PRIMARY KEY,
  cust_complaint_group_id INT,
  compl_description VARCHAR(300) NOT NULL,
  is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_actual_complaint (
  mst_actual_complaint_id INT AUTO_INCREMENT PRIMARY KEY,
  cust_complaint_group_id INT,
  actual_complaint VARCHAR(300) NOT NULL,
  is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_observation (
  mst_observation_id INT AUTO_INCREMENT PRIMARY KEY,
  actual_complaint_id INT,
  observation VARCHAR(300) NOT NULL,
  is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_general (
  mst_general_id INT AUTO_INCREMENT PRIMARY KEY,
  general_type VARCHAR(30) NOT NULL,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

-- OE groups, OE makes and tyre types (mst_oe_make_group, mst_oe_make, mst_tyre_type): 003_salesorders.sql

CREATE TABLE IF NOT EXISTS mst_tyre_size (
  mst_tyre_size_id INT AUTO_INCREMENT PRIMARY KEY,
  tyre_size VARCHAR(50) NOT NULL,
  tyre_position VARCHAR(20),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_transport (
  mst_transport_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_supply_line (
  mst_supply_line_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_pdi_checklist (
  mst_pdi_checklist_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_spare_supplier (
  mst_vendor_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_readiness_checklist (
  mst_readiness_checklist_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_bay (
  mst_bay_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_dealer_id INT,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  short_name VARCHAR(20),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_general_checklist (
  mst_general_checklist_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  sequence INT,
  is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_sublet (
  mst_sublet_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_dealer_id INT,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  is_oe CHAR(1) DEFAULT 'N',
  type VARCHAR(20),
  address1 VARCHAR(300),
  mst_village_id INT,
  pincode VARCHAR(10),
  phone VARCHAR(20),
  is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_labour (
  mst_labour_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  hours DECIMAL(9,2),
  sac_code VARCHAR(20),
  tax_percent DECIMAL(5,2),
  local_flag CHAR(1) DEFAULT 'N',
  is_fixed CHAR(1) DEFAULT 'N',
  is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  is_fm CHAR(1) NOT NULL DEFAULT 'N',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_bill_to (
  mst_bill_to_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  bill_type_name VARCHAR(100),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_charge_category (
  ref_id INT AUTO_INCREMENT PRIMARY KEY,
  ref_code VARCHAR(20),
  ref_name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_other_charges (
  mst_other_charges_id INT AUTO_INCREMENT PRIMARY KEY,
  ref_id INT,
  subcategory_id INT,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  is_negative CHAR(1) DEFAULT 'N',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_sync_setting (
  adm_company_id INT PRIMARY KEY,
  spare_mrp_pwd VARCHAR(50),
  service_due_days INT,
  service_due_hours INT,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_dealer_loyalty (
  mst_dealer_loyalty_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  min_value DECIMAL(18,2),
  max_value DECIMAL(18,2),
  discount_type VARCHAR(10),
  discount_value DECIMAL(18,2),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_warranty_mapping (
  mst_warranty_mapping_id INT AUTO_INCREMENT PRIMARY KEY,
  failure_type_id INT,
  good_will_type VARCHAR(20),
  good_will_percent DECIMAL(5,2),
  claim_code VARCHAR(20),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_cause_code (
  mst_cause_code_id INT AUTO_INCREMENT PRIMARY KEY,
  cause_code VARCHAR(20),
  cause_description VARCHAR(300),
  group_code VARCHAR(20),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_make_code (
  mst_make_code_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20),
  description VARCHAR(300),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_packingslip (
  mst_packingslip_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_subsidy_dealer (
  mst_subsidy_dealer_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_dealer_id INT NOT NULL,
  is_subsidy TINYINT(1) NOT NULL DEFAULT 1,
  is_gram_panchayat TINYINT(1) NOT NULL DEFAULT 0,
  context_id INT,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_complaint_type (
  mst_complaint_type_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100) NOT NULL,
  is_fm CHAR(1) NOT NULL DEFAULT 'N',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_oem_supplier (
  supplier_id INT AUTO_INCREMENT PRIMARY KEY,
  supplier_name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_oem_complaint_part (
  complaint_part_id INT AUTO_INCREMENT PRIMARY KEY,
  complaint_part_name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_oem_supplier_part (
  supplier_parts_mapping_id INT AUTO_INCREMENT PRIMARY KEY,
  supplier_id INT,
  complaint_part_id INT,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_oem_customer_complaint (
  customer_complaint_id INT AUTO_INCREMENT PRIMARY KEY,
  customer_complaint_name VARCHAR(200) NOT NULL,
  customer_complaint_group_id INT,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_oem_dealer_observation (
  dealer_observation_id INT AUTO_INCREMENT PRIMARY KEY,
  dealer_observation_name VARCHAR(200) NOT NULL,
  customer_complaint_id INT,
  observation_code VARCHAR(20),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

CREATE TABLE IF NOT EXISTS mst_oem_tyre_tube_spec (
  mst_oem_tyre_tube_spec_id INT AUTO_INCREMENT PRIMARY KEY,
  specification VARCHAR(100) NOT NULL,
  type VARCHAR(20),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);
