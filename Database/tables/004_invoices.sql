-- Invoices area tables (jobs J09-J13, J50): sales invoices and their lines, collections
-- (receipts against a sales order), vehicle stock transfers between branches with their
-- invoices, warranty registration coupons, financial years, dealer logos.
-- Sales orders, allotments and delivery challans (jobs J06-J08) belong to the sales-order area:
-- the tables an invoice is made from are created here IF NOT EXISTS, named as the code implies
-- (trn_sale_order*, trn_outward* for allotments, challans and transfers, trn_delivery_checklist).

-- Sales orders (J06), items (accessories and the tractor line), attachments. trn_sale_order and
-- trn_sale_invoice carry the columns the receipts (J14/J15) and spares (J26) areas use of them too.
CREATE TABLE IF NOT EXISTS trn_sale_order (
  trn_sale_order_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT,
  business VARCHAR(5) NOT NULL DEFAULT 'TR',             -- TR tractor, FM farm machinery
  order_no VARCHAR(50),
  order_date DATETIME,
  pre_enquiry_id INT,
  mst_customer_id INT,
  mst_material_id INT,
  payment_mode_id INT,
  exp_pay_date DATETIME,
  finance_scheme_id INT,
  finance_location VARCHAR(200),
  exchange_manufacturer_id INT,
  exchange_model_id INT,
  exchange_price DECIMAL(18,2) NOT NULL DEFAULT 0,
  purchase_year INT,
  total_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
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
  manufacturer_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  is_competitor CHAR(1) NOT NULL DEFAULT 'N',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME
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

-- Sales invoices (J09) and stock transfer invoices (J11): invoice_type SALE (tractor), FM (farm
-- machinery), ST (stock transfer); is_performa Y = proforma, N = final. The receipts area reads
-- business, status, is_credit, chasis_no, date_delivered; the spares area keeps its counter-sale
-- invoices here too (invoice_category ... paid_amount; invoice_type NULL).
CREATE TABLE IF NOT EXISTS trn_sale_invoice (
  trn_sale_invoice_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT,
  invoice_type VARCHAR(10),
  business VARCHAR(5) NOT NULL DEFAULT 'TR',
  invoice_no VARCHAR(50),
  invoice_date DATETIME,
  is_performa CHAR(1) NOT NULL DEFAULT 'N',
  status VARCHAR(20) NOT NULL DEFAULT 'INVOICED',        -- INVOICED, DELIVERED, RETURNED, CANCELLED
  is_credit TINYINT(1) NOT NULL DEFAULT 0,
  trn_sale_order_id INT,
  allotment_id INT,
  trn_outward_id INT,                                    -- delivery challan, or the stock transfer
  pre_enquiry_id INT,
  mst_customer_id INT,
  chasis_no VARCHAR(50),
  date_delivered DATETIME,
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
  pdf_name VARCHAR(300),
  certificate_pdf_name VARCHAR(300),
  -- spares counter-sale invoices
  invoice_category INT, invoice_pay_type INT, remarks VARCHAR(500), jobcard_id INT,
  to_dealer_id INT, to_branch_id INT, margin_percent DECIMAL(9,2), margin_amount DECIMAL(18,2),
  is_foc CHAR(1) NOT NULL DEFAULT 'N',
  misc_is_discount CHAR(1), misc_desc VARCHAR(200), misc_is_fixed CHAR(1), misc_entered DECIMAL(18,2), misc_calculated DECIMAL(18,2),
  total_lines INT NOT NULL DEFAULT 0, total_qty INT NOT NULL DEFAULT 0, taxable_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  round_off DECIMAL(18,2) NOT NULL DEFAULT 0, paid_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  KEY (invoice_no), KEY (adm_dealer_id, invoice_type), KEY (trn_outward_id), KEY (trn_sale_order_id), KEY (chasis_no),
  KEY (mst_customer_id)
);

CREATE TABLE IF NOT EXISTS trn_sale_invoice_item (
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

-- Receipts (the receipts area J14 writes them; the same tables as there): collections (J10) sum
-- what was received against a sales order (ref_kind SALE_ORDER) or its invoice (SALE_INVOICE).
CREATE TABLE IF NOT EXISTS rcp_reference_type (
  rcp_reference_type_id INT PRIMARY KEY,
  module_code VARCHAR(10) NOT NULL,
  ref_kind VARCHAR(20) NOT NULL,
  name VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS rcp_receipt_dncn_hdr (
  rcp_receipt_dncn_hdr_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT,
  business VARCHAR(5) NOT NULL DEFAULT 'TR',
  receipt_kind VARCHAR(10) NOT NULL DEFAULT 'RECEIPT',
  module_code VARCHAR(10) NOT NULL,
  document_no VARCHAR(50) NOT NULL,
  document_date DATETIME NOT NULL,
  reference_type_id INT NOT NULL,
  reference_id INT NOT NULL,
  srv_jobcard_id INT,
  receipt_type_id INT,
  mst_customer_id INT,
  invoice_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  total_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  payable_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  remarks VARCHAR(500),
  pdf_name VARCHAR(300),
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  UNIQUE KEY (document_no),
  KEY (reference_type_id, reference_id)
);

CREATE TABLE IF NOT EXISTS rcp_receipt_dncn_dtl (
  rcp_receipt_dncn_dtl_id INT AUTO_INCREMENT PRIMARY KEY,
  receipt_dncn_hdr_id INT NOT NULL,
  payment_mode_id INT,
  payment_no VARCHAR(100),
  payment_date DATETIME,
  bank_name VARCHAR(200),
  bank_location VARCHAR(200),
  received_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  remarks VARCHAR(500),
  KEY (receipt_dncn_hdr_id)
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
