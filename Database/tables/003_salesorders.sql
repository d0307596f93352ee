-- Sales order, allotment and delivery challan tables, beside the core tables.
-- The one record of these documents: invoices (procedures/invoices.sql), receipts and
-- the sync lists read them here.
-- sal_sales_order (the sale term, status OPEN/ALLOTTED/DELIVERED/INVOICED (a final invoice)/CANCELLED),
-- sal_allotment (tractor chassis given to a sales order, status ALLOTTED/DELIVERED/CANCELLED) and
-- sal_delivery_challan (the tractor handed over; trn_chassis moves to SOLD with the customer).
-- order_type / allotment_type / challan_type: TRACTOR (app) or FM (farm machinery screens).

-- Core additions: an employee's device key (installer push), a dealer's logo file.
ALTER TABLE mst_employee ADD COLUMN IF NOT EXISTS device_key VARCHAR(500);
ALTER TABLE adm_dealer ADD COLUMN IF NOT EXISTS logo_file_name VARCHAR(300);

-- Document numbers per dealer, document type (SO, ALT, DC) and financial year.
CREATE TABLE IF NOT EXISTS sal_doc_sequence (
  adm_dealer_id INT NOT NULL,
  doc_type VARCHAR(10) NOT NULL,
  fin_year VARCHAR(10) NOT NULL,
  last_no INT NOT NULL DEFAULT 0,
  PRIMARY KEY (adm_dealer_id, doc_type, fin_year)
);

-- Terms and conditions printed on the documents (doc_type SO, DC).
CREATE TABLE IF NOT EXISTS sal_terms_conditions (
  sal_terms_conditions_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  doc_type VARCHAR(10) NOT NULL,
  tnc TEXT NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

-- Sales order (sale term) of a lead: the model bought, price, payment and exchange.
CREATE TABLE IF NOT EXISTS sal_sales_order (
  sal_sales_order_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT,
  order_type VARCHAR(10) NOT NULL DEFAULT 'TRACTOR',
  sale_order_no VARCHAR(40) NOT NULL,
  sale_order_date DATETIME NOT NULL,
  pre_enquiry_id INT NOT NULL,
  mst_customer_id INT,
  mst_model_id INT,
  mst_variant_id INT,
  variant_color_id INT,
  mst_material_id INT,
  amount DECIMAL(18,2) NOT NULL,
  delivery_date DATETIME,
  expected_payment_date DATETIME,
  margin_amount DECIMAL(18,2),
  payment_mode_id INT,
  finance_scheme_id INT,
  finance_institution_id INT,
  finance_institution_village VARCHAR(200),
  exchange_model_id INT,
  exchange_amount DECIMAL(18,2),
  exchange_model_year INT,
  exchanged_tractor_model_id VARCHAR(50),
  exchanged_tractor_model_name VARCHAR(200),
  exchanged_tractor_model_other VARCHAR(200),
  machinery_model_id INT,
  machinery_amount DECIMAL(18,2),
  machinery_exch_model_ref VARCHAR(50),
  machinery_exch_model_name VARCHAR(200),
  machinery_exch_model_other VARCHAR(200),
  machinery_exchange_model_id INT,
  machinery_exchange_amount DECIMAL(18,2),
  machinery_exchange_model_year INT,
  customer_name VARCHAR(200),
  father_name VARCHAR(200),
  customer_address VARCHAR(300),
  district_id INT, tehsil_id INT, village_id INT, block_id INT, post_id INT,
  aadhar_number VARCHAR(20),
  pincode VARCHAR(10),
  sync_id BIGINT,
  is_web VARCHAR(5),
  status VARCHAR(20) NOT NULL DEFAULT 'OPEN',
  pdf_name VARCHAR(300),
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  UNIQUE KEY (sale_order_no),
  KEY (adm_dealer_id, status), KEY (pre_enquiry_id)
);

CREATE TABLE IF NOT EXISTS sal_sales_order_accessory (
  sal_sales_order_accessory_id INT AUTO_INCREMENT PRIMARY KEY,
  sal_sales_order_id INT NOT NULL,
  mst_material_id INT NOT NULL,
  qty INT NOT NULL DEFAULT 1,
  amount DECIMAL(18,2),
  discount_type VARCHAR(10),
  discount_value DECIMAL(18,2),
  net_amount DECIMAL(18,2),
  tax_id INT,
  tax_amount DECIMAL(18,2),
  KEY (sal_sales_order_id)
);

-- Uploaded files (sales order, allotment, delivery challan); is_active 0 once deleted.
CREATE TABLE IF NOT EXISTS sal_sales_order_file (
  sal_sales_order_file_id INT AUTO_INCREMENT PRIMARY KEY,
  sal_sales_order_id INT NOT NULL,
  adm_company_id INT NOT NULL, adm_dealer_id INT NOT NULL,
  file_name VARCHAR(300) NOT NULL,
  file_no INT, idtype_id INT,
  is_fm TINYINT(1) NOT NULL DEFAULT 0,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  KEY (sal_sales_order_id)
);

-- Allotment of a tractor (by chassis) to a sales order, with the OE items fitted on it.
CREATE TABLE IF NOT EXISTS sal_allotment (
  sal_allotment_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT,
  allotment_type VARCHAR(10) NOT NULL DEFAULT 'TRACTOR',
  allotment_no VARCHAR(40) NOT NULL,
  allotment_date DATETIME NOT NULL,
  sal_sales_order_id INT NOT NULL,
  chassis_id INT,
  chasis_no VARCHAR(50) NOT NULL,
  engine_no VARCHAR(50),
  colour VARCHAR(50),
  material_code VARCHAR(40),
  mst_material_id INT,
  machinery_chasis_no VARCHAR(50),
  is_web VARCHAR(5),
  status VARCHAR(20) NOT NULL DEFAULT 'ALLOTTED',
  cancel_date DATETIME,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  KEY (sal_sales_order_id, status), KEY (chasis_no, status)
);

CREATE TABLE IF NOT EXISTS sal_allotment_oe_item (
  sal_allotment_oe_item_id INT AUTO_INCREMENT PRIMARY KEY,
  sal_allotment_id INT NOT NULL,
  make_group_id INT, make_id INT, tyre_type_id INT,
  serial_no VARCHAR(100), specification VARCHAR(200),
  KEY (sal_allotment_id)
);

CREATE TABLE IF NOT EXISTS sal_allotment_file (
  sal_allotment_file_id INT AUTO_INCREMENT PRIMARY KEY,
  sal_allotment_id INT NOT NULL,
  adm_company_id INT NOT NULL, adm_dealer_id INT NOT NULL,
  file_name VARCHAR(300) NOT NULL,
  file_no INT,
  is_fm TINYINT(1) NOT NULL DEFAULT 0,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  KEY (sal_allotment_id)
);

-- OE (original equipment) lookups: groups (tyres, battery), makes, tyre types; and the OE items
-- a chassis left the plant with.
CREATE TABLE IF NOT EXISTS mst_oe_make_group (
  make_group_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100) NOT NULL,
  is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);
CREATE TABLE IF NOT EXISTS mst_oe_make (
  make_id INT AUTO_INCREMENT PRIMARY KEY,
  make_group_id INT NOT NULL,
  name VARCHAR(100) NOT NULL,
  is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);
CREATE TABLE IF NOT EXISTS mst_tyre_type (
  tyre_type_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100) NOT NULL,
  size VARCHAR(50),
  tyre_position VARCHAR(20),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
);
CREATE TABLE IF NOT EXISTS trn_chassis_oe_item (
  trn_chassis_oe_item_id INT AUTO_INCREMENT PRIMARY KEY,
  chassis_id INT NOT NULL,
  make_group_id INT, make_id INT, tyre_type_id INT,
  serial_no VARCHAR(100), specification VARCHAR(200),
  KEY (chassis_id)
);

-- Delivery challan: the allotted tractor handed over to the customer; closes the lead as won.
CREATE TABLE IF NOT EXISTS sal_delivery_challan (
  sal_delivery_challan_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT,
  challan_type VARCHAR(10) NOT NULL DEFAULT 'TRACTOR',
  delivery_no VARCHAR(40) NOT NULL,
  delivery_date DATETIME NOT NULL,
  sal_allotment_id INT NOT NULL,
  sal_sales_order_id INT NOT NULL,
  pre_enquiry_id INT,
  mst_customer_id INT,
  chassis_id INT,
  chasis_no VARCHAR(50),
  deliverytype_id INT, commreason_id INT, noncommreason_id1 INT, noncommreason_id2 INT,
  installer_id INT,
  install_date DATETIME,
  checklist VARCHAR(500),
  customer_name VARCHAR(200),
  customer_address VARCHAR(300),
  district_id INT, tehsil_id INT, village_id INT, block_id INT, post_id INT,
  aadhar_number VARCHAR(20),
  pincode VARCHAR(10),
  is_trade_plate VARCHAR(5),
  sync_id BIGINT,
  machinery_chasis_no VARCHAR(50),
  machinery_installer_id INT,
  machinery_install_date DATETIME,
  consent_image VARCHAR(300),
  is_web VARCHAR(5),
  status VARCHAR(20) NOT NULL DEFAULT 'DELIVERED',
  pdf_name VARCHAR(300),
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  UNIQUE KEY (delivery_no), KEY (sal_allotment_id), KEY (chasis_no)
);

CREATE TABLE IF NOT EXISTS sal_delivery_challan_file (
  sal_delivery_challan_file_id INT AUTO_INCREMENT PRIMARY KEY,
  sal_delivery_challan_id INT NOT NULL,
  adm_company_id INT NOT NULL, adm_dealer_id INT NOT NULL,
  file_name VARCHAR(300) NOT NULL,
  file_no INT,
  is_fm TINYINT(1) NOT NULL DEFAULT 0,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  KEY (sal_delivery_challan_id)
);

-- Installation of a delivered tractor, assigned to the installer named on the challan.
CREATE TABLE IF NOT EXISTS sal_install_process (
  sal_install_process_id INT AUTO_INCREMENT PRIMARY KEY,
  sal_delivery_challan_id INT NOT NULL,
  installer_id INT NOT NULL,
  installation_date DATETIME,
  status VARCHAR(20) NOT NULL DEFAULT 'PENDING',
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  KEY (sal_delivery_challan_id), KEY (installer_id)
);

