-- Invoices area tables: sales invoice lines, vehicle stock transfers between
-- branches, warranty registration coupons, financial years. A dealer's logo file: 003_salesorders.sql.
-- An invoice is made from the sales-order area's documents (tables/003_salesorders.sql):
-- sal_sales_order, sal_allotment, sal_delivery_challan (and their _file, _accessory tables).
-- Sale invoices themselves: trn_sale_invoice (tables/008_spares.sql, shared with spares' part
-- invoices; tractor, machinery and transfer invoices carry invoice_type, spares' invoice_category).
-- Receipts (rcp_*): tables/005_receipts.sql.

-- Vehicle stock transfers between branches or to another dealer: outward_type ST (tractor),
-- STFM (farm machinery). Allotments and challans are the sales-order area's (sal_allotment,
-- sal_delivery_challan).
CREATE TABLE IF NOT EXISTS trn_outward (
  trn_outward_id INT AUTO_INCREMENT PRIMARY KEY,
  outward_type VARCHAR(10) NOT NULL,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT,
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
  is_cancelled TINYINT(1) NOT NULL DEFAULT 0,
  pdf_name VARCHAR(300),
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  KEY (adm_dealer_id, outward_type), KEY (chasis_no)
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

-- Masters the sales documents name (finance schemes). mst_manufacturer: tables/009_sync.sql;
-- OE lookups (mst_oe_make_group, mst_oe_make, mst_tyre_type): tables/003_salesorders.sql.
CREATE TABLE IF NOT EXISTS mst_finance_scheme (
  finance_scheme_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(200) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

-- Document numbers of this area (INV, PINV, STN, STI) are counted in pre_doc_sequence (psl_next_no).

-- Lines of a sales invoice or stock transfer invoice; the invoice: trn_sale_invoice
-- (tables/008_spares.sql).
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

-- Warranty registration coupons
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
