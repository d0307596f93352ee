-- Pre-sales tables: prospects/leads (pre_enquiry), their attachments, fleet rows,
-- follow-up discussions, employee targets, notifications, customer consent, SMS templates/logs
-- and the Vymo lead service records.
-- Tables are created IF NOT EXISTS (other areas may share some, e.g. the SMS templates and logs).

-- Core additions: an employee's device key (push notifications) and the manager he reports to.
ALTER TABLE mst_employee
  ADD COLUMN IF NOT EXISTS device_key VARCHAR(500),
  ADD COLUMN IF NOT EXISTS reporting_employee_id INT;

-- Lead sources (NewLeadMasters); code is numeric as the app reads it.
CREATE TABLE IF NOT EXISTS mst_cc_lead_source (
  cc_lead_source_id INT AUTO_INCREMENT PRIMARY KEY,
  code INT NOT NULL,
  name VARCHAR(100) NOT NULL,
  is_mobile TINYINT(1) NOT NULL DEFAULT 1,     -- offered to the mobile app
  sort_order INT NOT NULL DEFAULT 0,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

-- End result decisions and reasons (SaveEndResult). closes_as becomes the lead's current_status.
CREATE TABLE IF NOT EXISTS mst_enquiry_decision (
  decision_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(30) NOT NULL,
  name VARCHAR(100) NOT NULL,
  closes_as VARCHAR(10) NOT NULL,             -- WON, LOST, DROPPED
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

CREATE TABLE IF NOT EXISTS mst_enquiry_reason (
  reason_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(30) NOT NULL,
  name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

-- Document numbers per dealer, document type and financial year (psl_next_no): ENQ, FUD, OEM;
-- the invoices area's INV, PINV, STN, STI.
CREATE TABLE IF NOT EXISTS pre_doc_sequence (
  adm_dealer_id INT NOT NULL,
  doc_type VARCHAR(10) NOT NULL,
  fin_year VARCHAR(10) NOT NULL,
  last_no INT NOT NULL DEFAULT 0,
  PRIMARY KEY (adm_dealer_id, doc_type, fin_year)
);

-- Prospects / leads. current_status: H+ (hot plus), H (hot), W (warm), C (cold) while open,
-- WON / LOST / DROPPED once closed. current_stage: ENQUIRY, FOLLOWUP, CLOSED.
CREATE TABLE IF NOT EXISTS pre_enquiry (
  pre_enquiry_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT,
  enquiry_no VARCHAR(40) NOT NULL,
  enquiry_date DATETIME NOT NULL,
  enquiry_type VARCHAR(10) NOT NULL DEFAULT 'TRACTOR',   -- TRACTOR, FM (farm machinery)
  mst_customer_id INT,
  firstname VARCHAR(100),
  lastname VARCHAR(100),
  fathername VARCHAR(200),
  mob_number VARCHAR(20) NOT NULL,
  whatsapp_number VARCHAR(20),
  alt_number VARCHAR(20),
  aadhar_number VARCHAR(20),
  email VARCHAR(200),
  telephone VARCHAR(20),
  mst_language_id INT,
  mst_model_id INT,
  mst_material_id INT,
  exp_delivery_date DATETIME,
  city VARCHAR(100),
  address1 VARCHAR(300),
  mst_state_id INT, mst_district_id INT, mst_tehsil_id INT, mst_village_id INT,
  post_id INT, block_id INT,
  pincode VARCHAR(10),
  next_visit_date DATETIME,
  followup_flag INT NOT NULL DEFAULT 0,
  mst_employee_id INT,                 -- salesman
  is_assigned CHAR(1) NOT NULL DEFAULT 'N',
  assigned_by INT,                     -- adm_user_id that assigned the salesman
  finance_mode_id INT,
  lat VARCHAR(30), lng VARCHAR(30),
  sync_id BIGINT,
  cc_lead_source_id INT,
  current_status VARCHAR(10) NOT NULL DEFAULT 'W',
  current_stage VARCHAR(20) NOT NULL DEFAULT 'ENQUIRY',
  -- consent variant
  consent_image VARCHAR(300),
  is_web VARCHAR(5),
  exchange_model_id INT, exchange_variant_id INT, exchange_amount DECIMAL(18,2), exchange_model_year VARCHAR(10),
  sale_type_id INT, vehicle_color_id INT, quantity INT,
  customer_type_id INT, company_name VARCHAR(200), contact_name VARCHAR(200), title_id INT,
  pan_card_number VARCHAR(20), gstin VARCHAR(20), customer_photo VARCHAR(300),
  followup_action_id INT, followup_purpose_id INT, followup_remark VARCHAR(500),
  -- call centre
  call_center_status VARCHAR(30), agent_contact_date DATETIME, is_further_information CHAR(1),
  remarks VARCHAR(500), reject_reason VARCHAR(300),
  -- end result
  end_decision_id INT, end_model_id INT, end_manufacturer_id INT, end_chasis_no VARCHAR(50),
  purchase_date DATETIME, close_date DATETIME,
  end_reason_id INT, end_reason1_id INT, end_reason2_id INT, end_remarks VARCHAR(500),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  UNIQUE KEY (enquiry_no),
  KEY (adm_dealer_id, current_stage), KEY (mst_employee_id), KEY (mob_number), KEY (sync_id)
);

CREATE TABLE IF NOT EXISTS pre_enquiry_fleet (
  pre_enquiry_fleet_id INT AUTO_INCREMENT PRIMARY KEY,
  pre_enquiry_id INT NOT NULL,
  fleet_id INT, fleet_make INT, fleet_model INT, fleet_quantity INT,
  KEY (pre_enquiry_id)
);

-- Attachments (recorded audio of the prospect talk)
CREATE TABLE IF NOT EXISTS pre_enquiry_file (
  pre_enquiry_file_id INT AUTO_INCREMENT PRIMARY KEY,
  pre_enquiry_id INT NOT NULL,
  adm_company_id INT NOT NULL, adm_dealer_id INT NOT NULL, branch_id INT,
  file_name VARCHAR(300) NOT NULL,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  KEY (pre_enquiry_id)
);

CREATE TABLE IF NOT EXISTS pre_enquiry_followup_diary (
  pre_enquiry_followup_diary_id INT AUTO_INCREMENT PRIMARY KEY,
  diary_code VARCHAR(40) NOT NULL,
  pre_enquiry_id INT NOT NULL,
  visit_date DATETIME,
  next_followup_date DATETIME,
  exp_delivery_date DATETIME,
  discussion VARCHAR(2000),
  sync_id BIGINT,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  KEY (pre_enquiry_id)
);

-- Monthly targets per employee
CREATE TABLE IF NOT EXISTS pre_employee_target (
  pre_employee_target_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL, adm_dealer_id INT NOT NULL,
  mst_employee_id INT NOT NULL,
  target_year INT NOT NULL, target_month INT NOT NULL,
  enquiry_target INT NOT NULL, delivery_target INT NOT NULL,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  UNIQUE KEY (mst_employee_id, target_year, target_month)
);

-- Push notifications made by pre-sales and sales saves (nc_type: 1 new prospect, 2 follow-up,
-- 3 end result, 4 target, 5 manager alert, 11 allotment, 12 installation), listed and read through Sync
CREATE TABLE IF NOT EXISTS pre_notification (
  notify_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT, adm_dealer_id INT,
  mst_employee_id INT,
  pre_enquiry_id INT,
  nc_type INT NOT NULL,
  nc_content VARCHAR(1000) NOT NULL,
  device_key VARCHAR(500),
  is_read TINYINT(1) NOT NULL DEFAULT 0,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  KEY (mst_employee_id)
);

-- Customer consent (is_consent Y/N); a consent image counts as consent given.
CREATE TABLE IF NOT EXISTS mst_customer_consent (
  mst_customer_id INT PRIMARY KEY,
  mob_number VARCHAR(20),
  is_consent CHAR(1) NOT NULL DEFAULT 'N',
  consent_image VARCHAR(300),
  consent_date DATETIME,
  link_sent_count INT NOT NULL DEFAULT 0,
  last_link_sent DATETIME,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

-- SMS templates (DLT) and logs
CREATE TABLE IF NOT EXISTS mst_sms_template (
  sms_template_row_id INT AUTO_INCREMENT PRIMARY KEY,
  template_id VARCHAR(50) NOT NULL,
  template_name VARCHAR(200) NOT NULL,
  sms_text VARCHAR(1000) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

CREATE TABLE IF NOT EXISTS adm_sms_log (
  sms_log_id INT AUTO_INCREMENT PRIMARY KEY,
  phone_number VARCHAR(200),
  template_id VARCHAR(50),
  template_name VARCHAR(200),
  source VARCHAR(100),
  module VARCHAR(100),
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS consent_link_log (
  consent_link_log_id INT AUTO_INCREMENT PRIMARY KEY,
  mobile VARCHAR(20),
  url VARCHAR(1000),
  language VARCHAR(50),
  apptype VARCHAR(100),
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP
);

-- Vymo lead service: mappings, token, pushed leads and their status, push log
CREATE TABLE IF NOT EXISTS vymo_dealer_mapping (
  adm_dealer_id INT PRIMARY KEY,
  vymo_dealer_id VARCHAR(50) NOT NULL
);

CREATE TABLE IF NOT EXISTS vymo_model_mapping (
  mst_model_id INT PRIMARY KEY,
  vymo_model_id VARCHAR(50) NOT NULL
);

CREATE TABLE IF NOT EXISTS vymo_token (
  vymo_token_id INT AUTO_INCREMENT PRIMARY KEY,
  token VARCHAR(2000) NOT NULL,
  expires_at DATETIME NOT NULL,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS trn_vymo_lead (
  trn_vymo_lead_id INT AUTO_INCREMENT PRIMARY KEY,
  pre_enquiry_id INT,
  enquiry_no VARCHAR(40),
  vymo_lead_id VARCHAR(100),
  track_record_id VARCHAR(100),    -- field1
  success VARCHAR(20),             -- field2
  status VARCHAR(50),
  status_date VARCHAR(30),
  executive_name VARCHAR(200),
  executive_sap_code VARCHAR(50),
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME,
  KEY (pre_enquiry_id), KEY (vymo_lead_id)
);

CREATE TABLE IF NOT EXISTS trn_vymo_push_log (
  trn_vymo_push_log_id INT AUTO_INCREMENT PRIMARY KEY,
  cust_mobile VARCHAR(20),
  adm_dealer_id INT,
  tractor_model_id INT,
  pre_enquiry_id INT,
  is_success VARCHAR(1000),
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP
);
