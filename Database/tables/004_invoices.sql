-- Invoices area tables (jobs J09-J13, J50): sales invoices and their lines, collections
-- (receipts against a sales order), vehicle stock transfers between branches with their
-- invoices, warranty registration coupons, financial years, dealer logos.
-- Sales orders, allotments and delivery challans (jobs J06-J08) belong to the sales-order area:
-- the tables an invoice is made from are created here IF NOT EXISTS, named as the code implies
-- (trn_sale_order*, trn_outward* for allotments, challans and transfers, trn_delivery_checklist).

-- Sales orders (J06), items (accessories and the tractor line), attachments
CREATE TABLE IF NOT EXISTS trn_sale_order (
  trn_sale_order_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT,
  pre_enquiry_id INT NOT NULL,
  doc_no VARCHAR(40) NOT NULL,
  so_date DATETIME NOT NULL,
  so_type VARCHAR(10) NOT NULL DEFAULT 'TRACTOR',        -- TRACTOR, FM
  mst_material_id INT,
  payment_mode_id INT,
  exp_pay_date DATETIME,
  finance_scheme_id INT,
  finance_location VARCHAR(200),
  exchange_manufacturer_id INT,
  exchange_model_id INT,
  exchange_price DECIMAL(18,2) NOT NULL DEFAULT 0,
  purchase_year INT,
  grand_total DECIMAL(18,2) NOT NULL DEFAULT 0,
  margin_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  status VARCHAR(20) NOT NULL DEFAULT 'OPEN',            -- OPEN, ALLOTTED, DELIVERED, INVOICED, CANCELLED
  pdf_name VARCHAR(300),
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  KEY (adm_dealer_id), KEY (pre_enquiry_id)
);

CREATE TABLE IF NOT EXISTS trn_sale_order_item (
  trn_sale_order_item_id INT AUTO_INCREMENT PRIMARY KEY,
  trn_sale_order_id INT NOT NULL,
  material_id INT NOT NULL,
  qty_ordered INT NOT NULL DEFAULT 1,
  amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  discount_type VARCHAR(10),
  discount DECIMAL(18,2) NOT NULL DEFAULT 0,
  line_net_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  tax_id INT,
  tax_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  tax_percent DECIMAL(5,2) NOT NULL DEFAULT 0,
  is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  KEY (trn_sale_order_id)
);

CREATE TABLE IF NOT EXISTS trn_sale_order_file (
  trn_sale_order_file_id INT AUTO_INCREMENT PRIMARY KEY,
  so_id INT NOT NULL,
  id_type_id INT,
  image_name VARCHAR(300) NOT NULL,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  KEY (so_id)
);

-- Outward documents: allotments (ALLOT, J07), delivery challans (DC, J08) and vehicle stock
-- transfers between branches (ST, J11). A challan points at its allotment (allotment_id).
CREATE TABLE IF NOT EXISTS trn_outward (
  trn_outward_id INT AUTO_INCREMENT PRIMARY KEY,
  outward_type VARCHAR(10) NOT NULL,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT,
  trn_sale_order_id INT,
  allotment_id INT,
  pre_enquiry_id INT,
  doc_no VARCHAR(40) NOT NULL,
  doc_date DATETIME NOT NULL,
  chassis_id INT,
  chasis_no VARCHAR(50),
  eng_no VARCHAR(50),
  colour VARCHAR(50),
  mst_material_id INT,
  to_dealer_id INT,
  to_branch_id INT,
  date_delivered DATETIME,
  delivery_status VARCHAR(20),                           -- ST: IN_TRANSIT, RECEIVED
  brought_by VARCHAR(200),
  installer_id INT,
  install_date DATETIME,
  is_trade_plate CHAR(1) NOT NULL DEFAULT 'N',
  comm_reason_id INT, non_comm_reason1_id INT, non_comm_reason2_id INT,
  is_cancelled TINYINT(1) NOT NULL DEFAULT 0,
  pdf_name VARCHAR(300),
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  KEY (adm_dealer_id, outward_type), KEY (trn_sale_order_id), KEY (chasis_no)
);

CREATE TABLE IF NOT EXISTS trn_outward_file (
  trn_outward_file_id INT AUTO_INCREMENT PRIMARY KEY,
  trn_outward_id INT NOT NULL,
  id_type_id INT,
  image_name VARCHAR(300) NOT NULL,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  KEY (trn_outward_id)
);

CREATE TABLE IF NOT EXISTS trn_delivery_checklist (
  trn_delivery_checklist_id INT AUTO_INCREMENT PRIMARY KEY,
  trn_outward_id INT NOT NULL,
  delivery_checklist_id INT NOT NULL,
  KEY (trn_outward_id)
);

-- OE (original equipment: tyres, battery) rows sent with an outward tractor
CREATE TABLE IF NOT EXISTS trn_outward_oe_item (
  trn_outward_oe_item_id INT AUTO_INCREMENT PRIMARY KEY,
  trn_outward_id INT NOT NULL,
  make_group_id INT, make_id INT, tyre_type_id INT,
  serial_no VARCHAR(100),
  specification VARCHAR(200),
  KEY (trn_outward_id)
);

-- Masters the sales documents name (finance schemes, makes of exchanged tractors, OE makes)
CREATE TABLE IF NOT EXISTS mst_finance_scheme (
  finance_scheme_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(200) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

CREATE TABLE IF NOT EXISTS mst_manufacturer (
  mst_manufacturer_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

-- OE lookups (as the sales-order area makes them): groups (tyres, battery), makes, tyre types
CREATE TABLE IF NOT EXISTS mst_oe_make_group (
  make_group_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS mst_oe_make (
  make_id INT AUTO_INCREMENT PRIMARY KEY,
  make_group_id INT NOT NULL,
  name VARCHAR(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS mst_tyre_type (
  tyre_type_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100) NOT NULL,
  size VARCHAR(50)
);

-- Document numbers of this area per dealer, type and financial year (INV, PINV, STN, STI)
CREATE TABLE inv_doc_sequence (
  adm_dealer_id INT NOT NULL,
  doc_type VARCHAR(10) NOT NULL,
  fin_year VARCHAR(10) NOT NULL,
  last_no INT NOT NULL DEFAULT 0,
  PRIMARY KEY (adm_dealer_id, doc_type, fin_year)
);

-- Sales invoices (J09) and stock transfer invoices (J11). invoice_type: SALE (tractor),
-- FM (farm machinery), ST (stock transfer). is_performa Y = proforma, N = final.
CREATE TABLE trn_sale_invoice (
  trn_sale_invoice_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT,
  invoice_type VARCHAR(10) NOT NULL DEFAULT 'SALE',
  doc_no VARCHAR(40) NOT NULL,
  invoice_date DATETIME NOT NULL,
  is_performa CHAR(1) NOT NULL DEFAULT 'N',
  trn_sale_order_id INT,
  allotment_id INT,
  trn_outward_id INT,                                    -- delivery challan, or the stock transfer
  pre_enquiry_id INT,
  mst_customer_id INT,
  payment_mode_id INT,
  tax_id INT,
  tax_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  discount_value DECIMAL(18,2) NOT NULL DEFAULT 0,
  discount DECIMAL(18,2) NOT NULL DEFAULT 0,
  discount_type VARCHAR(10),
  net_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  grand_total DECIMAL(18,2) NOT NULL DEFAULT 0,
  customer_name VARCHAR(200), father_name VARCHAR(200), address VARCHAR(300),
  district_id INT, tehsil_id INT, village_id INT, pincode VARCHAR(10),
  aadhar_number VARCHAR(20),
  finance_scheme_id INT, finance_location VARCHAR(200),
  is_web VARCHAR(5),
  is_cancelled TINYINT(1) NOT NULL DEFAULT 0,
  is_returned TINYINT(1) NOT NULL DEFAULT 0,
  return_doc_no VARCHAR(40), return_date DATETIME,
  pdf_name VARCHAR(300),
  certificate_pdf_name VARCHAR(300),
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  UNIQUE KEY (doc_no), KEY (adm_dealer_id, invoice_type), KEY (trn_outward_id), KEY (trn_sale_order_id)
);

CREATE TABLE trn_sale_invoice_item (
  trn_sale_invoice_item_id INT AUTO_INCREMENT PRIMARY KEY,
  trn_sale_invoice_id INT NOT NULL,
  material_id INT NOT NULL,
  qty INT NOT NULL DEFAULT 1,
  amount DECIMAL(18,2) NOT NULL DEFAULT 0,               -- unit price
  tax_id INT,
  tax_percent DECIMAL(5,2) NOT NULL DEFAULT 0,
  tax_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  discount_type VARCHAR(10),
  discount_value DECIMAL(18,2) NOT NULL DEFAULT 0,
  discount DECIMAL(18,2) NOT NULL DEFAULT 0,             -- discount in rupees
  net_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  chasis_no VARCHAR(50), eng_no VARCHAR(50),
  KEY (trn_sale_invoice_id)
);

-- Receipts against a sales order (collections, J10; the receipts area J14 writes them too)
CREATE TABLE IF NOT EXISTS trn_sale_receipt (
  trn_sale_receipt_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT,
  trn_sale_order_id INT NOT NULL,
  receipt_no VARCHAR(40) NOT NULL,
  receipt_date DATETIME NOT NULL,
  payment_mode_id INT,
  amount DECIMAL(18,2) NOT NULL,
  is_cancelled TINYINT(1) NOT NULL DEFAULT 0,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  KEY (trn_sale_order_id)
);

-- Warranty registration coupons (J50)
CREATE TABLE trn_warranty_coupon (
  trn_warranty_coupon_id INT AUTO_INCREMENT PRIMARY KEY,
  coupon_no VARCHAR(50) NOT NULL,
  vin VARCHAR(50) NOT NULL,
  issue_date DATETIME,
  warranty_period_months INT,
  warranty_start_date DATETIME,
  warranty_end_date DATETIME,
  warranty_type VARCHAR(100),
  warranty_coverage VARCHAR(500),
  service_network VARCHAR(300),
  remarks VARCHAR(500),
  qr_code_image LONGBLOB,
  is_used TINYINT(1) NOT NULL DEFAULT 0,
  adm_dealer_id INT, adm_company_id INT,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  UNIQUE KEY (coupon_no), KEY (vin)
);

-- Financial years (pre-sales dashboard filter)
CREATE TABLE IF NOT EXISTS mst_financial_year (
  mst_financial_year_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20) NOT NULL,
  start_date DATE NOT NULL,
  end_date DATE NOT NULL
);

-- Core addition: a dealer's logo file (PDF headers), as the sales-order area adds it
ALTER TABLE adm_dealer ADD COLUMN IF NOT EXISTS logo_file_name VARCHAR(300);

-- Core additions: the registration data a sale certificate (Form 21) prints for a variant
ALTER TABLE mst_variant
  ADD COLUMN IF NOT EXISTS vehicle_class VARCHAR(100),
  ADD COLUMN IF NOT EXISTS cubic_capacity VARCHAR(20),
  ADD COLUMN IF NOT EXISTS cylinders VARCHAR(10),
  ADD COLUMN IF NOT EXISTS seat_capacity VARCHAR(10),
  ADD COLUMN IF NOT EXISTS unladen_weight VARCHAR(20),
  ADD COLUMN IF NOT EXISTS gross_weight VARCHAR(20),
  ADD COLUMN IF NOT EXISTS front_axle VARCHAR(20),
  ADD COLUMN IF NOT EXISTS rear_axle VARCHAR(20),
  ADD COLUMN IF NOT EXISTS body_type VARCHAR(50);
