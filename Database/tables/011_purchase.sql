-- Tractor purchase by dealers from the company: the catalogue tree, the dealer's cart,
-- purchase orders with their lines, the SAP order exchange and the chassis sequence.

-- The catalogue as the app browses it: groups (parent 0), then models (linked to mst_model), whose
-- variants are the tractor materials of that model.
CREATE TABLE IF NOT EXISTS mst_tractor_model_en (
  mst_tractor_model_en_id INT AUTO_INCREMENT PRIMARY KEY,
  mst_model_name VARCHAR(100) NOT NULL,
  mst_parent_id INT NOT NULL DEFAULT 0,
  mst_model_id INT,
  image_name VARCHAR(300),
  sort_order INT NOT NULL DEFAULT 0,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

-- A dealer's cart: one line per tractor material (sap id = mst_material_id)
CREATE TABLE IF NOT EXISTS trn_tractor_cart (
  trn_tractor_cart_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_dealer_id INT NOT NULL,
  mst_material_id INT NOT NULL,
  model_code VARCHAR(60),
  mst_model_code VARCHAR(100),
  quantity INT NOT NULL,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME,
  UNIQUE KEY (adm_dealer_id, mst_material_id)
);

-- Purchase orders of tractors. status: PENDING, APPROVED, REJECTED, SAP_CONFIRMED, DISPATCHED
CREATE TABLE IF NOT EXISTS trn_purchase_order_tractor (
  trn_Purchase_order_tractor_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT,
  doc_no VARCHAR(40) NOT NULL,
  order_date DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  status VARCHAR(20) NOT NULL DEFAULT 'PENDING',
  amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  remark VARCHAR(500),
  approved_by INT, approved_time DATETIME,
  sap_order_no VARCHAR(40), sap_status VARCHAR(10), sap_message VARCHAR(500), sap_message_id VARCHAR(100), sap_response_time DATETIME,
  dispatch_date DATETIME,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  UNIQUE KEY (doc_no), KEY (adm_dealer_id, status)
);

CREATE TABLE IF NOT EXISTS trn_purchase_order_tractor_details (
  trn_Purchase_order_tractor_details_id INT AUTO_INCREMENT PRIMARY KEY,
  trn_Purchase_order_tractor_id INT NOT NULL,
  mst_material_id INT NOT NULL,
  model_code VARCHAR(60),
  mst_model_code VARCHAR(100),
  quantity INT NOT NULL,
  unit_price DECIMAL(18,2) NOT NULL DEFAULT 0,
  amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  invoice_no VARCHAR(50), invoice_date DATETIME,
  KEY (trn_Purchase_order_tractor_id)
);

-- Order numbers per company and financial year
CREATE TABLE IF NOT EXISTS trn_purchase_order_tractor_sequence (
  adm_company_id INT NOT NULL,
  fin_year VARCHAR(10) NOT NULL,
  last_no INT NOT NULL DEFAULT 0,
  PRIMARY KEY (adm_company_id, fin_year)
);

-- Chassis numbers per plant and manufacturing month
CREATE TABLE IF NOT EXISTS trn_chassis_sequence (
  plant_code VARCHAR(20) NOT NULL,
  manufacturing_year INT NOT NULL,
  manufacturing_month INT NOT NULL,
  last_no INT NOT NULL DEFAULT 0,
  PRIMARY KEY (plant_code, manufacturing_year, manufacturing_month)
);

-- Chassis generated for a purchase order line
ALTER TABLE trn_chassis ADD COLUMN IF NOT EXISTS trn_Purchase_order_tractor_details_id INT;

-- SAP sales organisation data sent with each order line
CREATE TABLE IF NOT EXISTS sap_tractor_order_config (
  adm_company_id INT PRIMARY KEY,
  sales_org VARCHAR(10) NOT NULL,
  distribution_channel VARCHAR(10) NOT NULL,
  division VARCHAR(10) NOT NULL,
  order_type VARCHAR(10) NOT NULL,
  plant_code VARCHAR(20) NOT NULL,
  product_type VARCHAR(20) NOT NULL
);
