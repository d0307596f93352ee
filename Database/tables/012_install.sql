-- Install area: machinery installations (the installations a delivery challan opens in
-- sal_install_process, extended here), their checklists and files; call-centre digital leads (pre_enquiry),
-- customer complaints and their remarks, the supplier's oil invoice feed (XML oil data); OEM complaints.

-- Installations: an installation row is tractor (is_machinery N) or the implement of the challan
-- (is_machinery Y); status PENDING until the installer saves it, then DONE with what he recorded.
ALTER TABLE sal_install_process
  ADD COLUMN IF NOT EXISTS is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  ADD COLUMN IF NOT EXISTS next_service_due_date DATETIME,
  ADD COLUMN IF NOT EXISTS hours_reading VARCHAR(50),
  ADD COLUMN IF NOT EXISTS e_install CHAR(1),
  ADD COLUMN IF NOT EXISTS farmer_kit CHAR(1),
  ADD COLUMN IF NOT EXISTS check_list VARCHAR(500),
  ADD COLUMN IF NOT EXISTS done_time DATETIME,
  ADD COLUMN IF NOT EXISTS u_by INT,
  ADD COLUMN IF NOT EXISTS u_time DATETIME;

-- Installation checklist points; a NULL material applies to every material of its kind
CREATE TABLE IF NOT EXISTS mst_install_checklist (
  mst_install_checklist_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  mst_material_id INT,
  is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  checklist_name VARCHAR(200) NOT NULL,
  sequence INT NOT NULL DEFAULT 0,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);

-- Photos and documents of an installation (file stored under InstallSavePath)
CREATE TABLE IF NOT EXISTS sal_install_process_file (
  sal_install_process_file_id INT AUTO_INCREMENT PRIMARY KEY,
  sal_install_process_id INT NOT NULL,
  adm_company_id INT NOT NULL, adm_dealer_id INT NOT NULL,
  file_name VARCHAR(300) NOT NULL,
  is_fm TINYINT(1) NOT NULL DEFAULT 0,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  KEY (sal_install_process_id)
);

-- Services a customer can be referred for (CCLeads/GetReferenceServices)
CREATE TABLE IF NOT EXISTS adm_referfriend (
  id INT AUTO_INCREMENT PRIMARY KEY,
  reference_id INT NOT NULL,
  adm_company_id INT, adm_dealer_id INT,
  code VARCHAR(20), name VARCHAR(100) NOT NULL, short_name VARCHAR(50), description VARCHAR(300),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME
);

-- Customer complaints the call centre registers (is_fm Y: farm machinery). status OPEN, WORK IN PROGRESS,
-- CLOSED; role: the side that answered (CDMS dealer app, MGMT company).
CREATE TABLE IF NOT EXISTS cc_cust_complaint (
  cc_cust_complaint_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL, adm_dealer_id INT NOT NULL, branch_id INT,
  complaint_no VARCHAR(40) NOT NULL,
  complaint_date DATETIME NOT NULL,
  is_fm CHAR(1) NOT NULL DEFAULT 'N',
  is_sales TINYINT(1) NOT NULL DEFAULT 0,
  mst_customer_id INT,
  customer_name VARCHAR(200), mobile VARCHAR(20),
  mst_state_id INT, mst_district_id INT, mst_tehsil_id INT, mst_village_id INT,
  chasis_no VARCHAR(50), mst_model_id INT, purchase_date DATETIME, hours_run INT,
  complaint VARCHAR(1000) NOT NULL,
  complaint_dept VARCHAR(50),
  mst_complaint_type_id INT,
  complaint_received VARCHAR(50),
  status VARCHAR(30) NOT NULL DEFAULT 'OPEN',
  response VARCHAR(1000), resolution VARCHAR(1000), remarks VARCHAR(1000), tm_ccm_remarks VARCHAR(1000),
  image_name VARCHAR(500), role VARCHAR(10),
  response_time DATETIME, resolution_time DATETIME,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  UNIQUE KEY (complaint_no), KEY (adm_dealer_id)
);

-- Remarks a dealer may pick when answering a complaint
CREATE TABLE IF NOT EXISTS cc_mst_complaint_remark (
  cc_mst_complaint_remark_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(200) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

-- The oil supplier's invoices to dealers (CCLeads/SaveXmlOilData): one row per invoice line,
-- keyed by the supplier's invoice reference and line.
ALTER TABLE mst_material
  ADD COLUMN IF NOT EXISTS oil_code VARCHAR(40);
CREATE TABLE IF NOT EXISTS trn_xml_oil_invoice_line (
  trn_xml_oil_invoice_line_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT, adm_dealer_id INT NOT NULL, branch_id INT, adm_user_id INT,
  order_invoice_reference BIGINT NOT NULL, order_invoice_date DATE,
  total_lines INT, grand_total DECIMAL(18,2), invoice_amount DECIMAL(18,2), tax_amount DECIMAL(18,2), misc_amount DECIMAL(18,2),
  total_qty INT, supply_line_id INT, mst_material_id INT NOT NULL, mst_materialtype_id INT,
  qty_invoiced INT, purchase_price DECIMAL(18,2), tax_id INT, qty_accepted INT, discount_percent DECIMAL(9,2),
  line_net_amount DECIMAL(18,2), tax_percent INT, capacity DECIMAL(18,3), dealer_code VARCHAR(20),
  doc_id INT, doc_code VARCHAR(20), line_amount DECIMAL(18,2), line_tax_amount DECIMAL(18,2),
  material_name VARCHAR(200), is_return TINYINT(1) NOT NULL DEFAULT 0, gulf_dealer_code VARCHAR(20), customer_name VARCHAR(200),
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY (order_invoice_reference, mst_material_id, is_return)
);

-- OEM (supplier part) complaints a dealer raises on a sold tractor; complaint_no numbered per dealer
CREATE TABLE IF NOT EXISTS srv_oem_complaint (
  srv_oem_complaint_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL, adm_dealer_id INT NOT NULL, branch_id INT,
  complaint_no VARCHAR(40) NOT NULL,
  complaint_date DATETIME NOT NULL,
  chassis_id INT, chasis_no VARCHAR(50) NOT NULL,
  hour_meter_reading DECIMAL(18,2),
  oem_part_id INT, oem_supplier_id INT, oem_part_serial_number VARCHAR(100),
  oem_service_center_details VARCHAR(500),
  customer_complaint_id INT, dealer_observation_id INT, any_other_reason VARCHAR(500),
  tyre_specs VARCHAR(100),
  customer_name VARCHAR(200), mobile VARCHAR(20), date_of_sale DATETIME,
  photos VARCHAR(2000),
  status VARCHAR(20) NOT NULL DEFAULT 'OPEN',
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  UNIQUE KEY (complaint_no), KEY (adm_dealer_id)
);

-- The reference service a call-centre digital lead came for (adm_referfriend.id)
ALTER TABLE pre_enquiry
  ADD COLUMN IF NOT EXISTS cc_reference_id INT;
