-- Spares tables: orders to the OEM with the OEM's confirmations, invoices and
-- dispatches, spare stock by branch, spare receipts (GRN), counter sales and their invoices,
-- stock transfers, purchase and sale returns. Job cards (read by the job-card search) belong to
-- the service area (007_jobcards.sql); stock transfers to the receiving area (006_receiving.sql).
-- trn_sale_invoice (here) also holds the vehicle invoices of the invoices area (see there).

-- Columns the counter-sale customer needs on the core customer table
ALTER TABLE mst_customer ADD COLUMN IF NOT EXISTS customer_loyalty_id INT;
ALTER TABLE mst_customer ADD COLUMN IF NOT EXISTS city_name VARCHAR(100);
-- Spare part master data on the core material table
ALTER TABLE mst_material ADD COLUMN IF NOT EXISTS alt_part_no VARCHAR(40);
ALTER TABLE mst_material ADD COLUMN IF NOT EXISTS min_order_qty INT NOT NULL DEFAULT 1;
ALTER TABLE mst_material ADD COLUMN IF NOT EXISTS is_orderable TINYINT(1) NOT NULL DEFAULT 1;
ALTER TABLE mst_material ADD COLUMN IF NOT EXISTS is_machinery CHAR(1) NOT NULL DEFAULT 'N';
ALTER TABLE mst_material ADD COLUMN IF NOT EXISTS last_effect_date DATE;

-- Document numbers: one running number per dealer, document type and financial year
CREATE TABLE IF NOT EXISTS spr_doc_sequence (
  adm_dealer_id INT NOT NULL,
  doc_type VARCHAR(10) NOT NULL,
  fin_year VARCHAR(10) NOT NULL,
  last_no INT NOT NULL DEFAULT 0,
  PRIMARY KEY (adm_dealer_id, doc_type, fin_year)
);

-- Spare orders to the OEM (doc_status DR draft, SU submitted, DL deleted)
CREATE TABLE IF NOT EXISTS trn_purchase_order (
  trn_purchase_order_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT NOT NULL,
  doc_no VARCHAR(40),
  order_type VARCHAR(10) NOT NULL,
  order_date DATETIME NOT NULL,
  vendor_id INT,
  plant_code VARCHAR(20),
  chasis_no VARCHAR(50),
  remarks VARCHAR(500),
  total_lines INT NOT NULL DEFAULT 0,
  total_qty INT NOT NULL DEFAULT 0,
  transport_type INT,
  grand_total DECIMAL(18,2) NOT NULL DEFAULT 0,
  doc_status VARCHAR(5) NOT NULL DEFAULT 'DR',
  sync_id BIGINT,
  sap_order_no VARCHAR(40),
  is_machinery CHAR(1) NOT NULL DEFAULT 'N',
  jobcard_id INT,
  pdf_name VARCHAR(300),
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  KEY (adm_dealer_id, branch_id)
);

-- Order lines with what the OEM confirmed (confirm_qty; the rest is not confirmed for
-- not_confirm_reason). lapse_id on a line names the lapsed line it orders again.
CREATE TABLE IF NOT EXISTS trn_purchase_order_line (
  trn_purchase_order_line_id INT AUTO_INCREMENT PRIMARY KEY,
  purchase_order_id INT NOT NULL,
  lapse_id INT,
  mst_material_id INT NOT NULL,
  qty INT NOT NULL,
  ndp DECIMAL(18,2), sellprice DECIMAL(18,2), mrp DECIMAL(18,2),
  line_net_amount DECIMAL(18,2),
  confirm_qty INT,
  not_confirm_reason VARCHAR(200),
  is_lapsed CHAR(1) NOT NULL DEFAULT 'N',
  KEY (purchase_order_id), KEY (lapse_id)
);

-- Order types and transport modes (code as the app sends it)
CREATE TABLE IF NOT EXISTS spr_order_type (
  spr_order_type_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(10) NOT NULL UNIQUE,
  name VARCHAR(100) NOT NULL,
  show_chasis TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS spr_transport_type (
  spr_transport_type_id INT PRIMARY KEY,
  name VARCHAR(100) NOT NULL
);

-- OEM invoices against an order, with their dispatch (delivery, transporter, LR)
CREATE TABLE IF NOT EXISTS spr_oem_invoice (
  spr_oem_invoice_id INT AUTO_INCREMENT PRIMARY KEY,
  purchase_order_id INT NOT NULL,
  invoice_no VARCHAR(40) NOT NULL,
  invoice_date DATETIME,
  delivery_no VARCHAR(40), delivery_date DATETIME, dispatched_date DATETIME,
  transporter_name VARCHAR(100), lr_no VARCHAR(40), lr_date DATETIME,
  KEY (purchase_order_id)
);
CREATE TABLE IF NOT EXISTS spr_oem_invoice_line (
  spr_oem_invoice_line_id INT AUTO_INCREMENT PRIMARY KEY,
  oem_invoice_id INT NOT NULL,
  mst_material_id INT NOT NULL,
  qty INT NOT NULL,
  KEY (oem_invoice_id)
);

-- The dealer's outstanding with the OEM; an order submitted while it is above zero is not
-- synced and the dealer's CCM is told by mail
CREATE TABLE IF NOT EXISTS spr_dealer_outstanding (
  adm_dealer_id INT PRIMARY KEY,
  outstanding_amount DECIMAL(18,2) NOT NULL DEFAULT 0
);

-- OEM staff holding a role for a dealer (CCM, ...) and the users' devices for push
CREATE TABLE IF NOT EXISTS adm_dealer_role_map (
  adm_dealer_role_map_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_dealer_id INT NOT NULL,
  role_code VARCHAR(20) NOT NULL,
  mst_employee_id INT NOT NULL,
  KEY (adm_dealer_id, role_code)
);
CREATE TABLE IF NOT EXISTS adm_user_device (
  adm_user_device_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_user_id INT NOT NULL,
  device_key VARCHAR(500) NOT NULL,
  device_type INT NOT NULL DEFAULT 1,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS mst_notification_content (
  mst_notification_content_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(30) NOT NULL,
  contents VARCHAR(500) NOT NULL,
  contents_type INT NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS spr_notification_history (
  spr_notification_history_id INT AUTO_INCREMENT PRIMARY KEY,
  device_token VARCHAR(500), app_type INT, notification_type INT,
  notification_text VARCHAR(1000), title VARCHAR(200),
  order_no VARCHAR(40), order_date VARCHAR(40), order_value DECIMAL(18,2), order_items INT,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP
);

-- Spare receipts (GRN) from a supplier invoice
CREATE TABLE IF NOT EXISTS trn_inward (
  trn_inward_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT NOT NULL,
  grn_type VARCHAR(20) NOT NULL DEFAULT 'OEM',
  grn_no VARCHAR(40) NOT NULL,
  grn_date DATETIME NOT NULL,
  invoice_no VARCHAR(40),
  invoice_date DATETIME,
  supplier VARCHAR(200),
  transfer_id INT,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  KEY (adm_dealer_id, branch_id)
);
CREATE TABLE IF NOT EXISTS trn_inward_line (
  trn_inward_line_id INT AUTO_INCREMENT PRIMARY KEY,
  inward_id INT NOT NULL,
  mst_material_id INT NOT NULL,
  invoice_qty INT NOT NULL,
  ndp DECIMAL(18,2),
  sell_price DECIMAL(18,2),
  KEY (inward_id)
);

-- Sale invoices, one table for two kinds kept apart by their columns:
-- * spare part invoices (this area): counter sales, sales to dealers (SD) and stock transfers to a
--   branch (STB) or a dealer (STD); invoice_category and invoice_pay_type are adm_reference_list
--   ids (invoice_category never NULL), invoice_type NULL, lines in trn_sale_invoice_line;
-- * vehicle invoices (invoices area): invoice_type SALE (tractor), FM (farm machinery) or
--   ST (stock transfer), invoice_category NULL, lines in trn_sale_invoice_item. A sale invoice
--   points at the sales-order area's sal_sales_order, sal_allotment and sal_delivery_challan; a
--   stock transfer invoice at its transfer (trn_outward). The receipts area reads
--   business, status, is_credit, chasis_no and date_delivered of the vehicle invoices.
CREATE TABLE IF NOT EXISTS trn_sale_invoice (
  trn_sale_invoice_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT NOT NULL,
  business VARCHAR(5) NOT NULL DEFAULT 'TR',          -- TR (tractor) or FM (farm machinery)
  invoice_type VARCHAR(10),                           -- vehicle invoices: SALE, FM, ST
  sal_sales_order_id INT, sal_allotment_id INT, sal_delivery_challan_id INT,
  trn_outward_id INT,                                 -- ST: the stock transfer
  pre_enquiry_id INT,
  invoice_no VARCHAR(40) NOT NULL,
  invoice_date DATETIME NOT NULL,
  invoice_category INT,
  invoice_pay_type INT,
  is_performa CHAR(1) NOT NULL DEFAULT 'N',
  chasis_no VARCHAR(50),
  remarks VARCHAR(500),
  mst_customer_id INT,
  jobcard_id INT,
  to_dealer_id INT, to_branch_id INT,
  margin_percent DECIMAL(9,2), margin_amount DECIMAL(18,2),
  is_foc CHAR(1) NOT NULL DEFAULT 'N',
  misc_is_discount CHAR(1), misc_desc VARCHAR(200), misc_is_fixed CHAR(1),
  misc_entered DECIMAL(18,2), misc_calculated DECIMAL(18,2),
  total_lines INT NOT NULL DEFAULT 0,
  total_qty INT NOT NULL DEFAULT 0,
  taxable_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  tax_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  round_off DECIMAL(18,2) NOT NULL DEFAULT 0,
  grand_total DECIMAL(18,2) NOT NULL DEFAULT 0,
  paid_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  is_credit TINYINT(1) NOT NULL DEFAULT 0,            -- a credit bill (paid later by credit-bill receipts)
  date_delivered DATETIME,
  status VARCHAR(20) NOT NULL DEFAULT 'INVOICED',     -- INVOICED, DELIVERED, RETURNED, CANCELLED
  pdf_name VARCHAR(300),
  -- vehicle invoices: payment, tax, discount, the buyer as printed, finance, PDFs
  payment_mode_id INT, tax_id INT,
  discount_value DECIMAL(18,2) NOT NULL DEFAULT 0, discount DECIMAL(18,2) NOT NULL DEFAULT 0, discount_type VARCHAR(10),
  net_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  customer_name VARCHAR(200), father_name VARCHAR(200), address VARCHAR(300),
  district_id INT, tehsil_id INT, village_id INT, pincode VARCHAR(10), aadhar_number VARCHAR(20),
  finance_scheme_id INT, finance_location VARCHAR(200),
  is_web VARCHAR(5),
  is_cancelled TINYINT(1) NOT NULL DEFAULT 0,
  certificate_pdf_name VARCHAR(300),
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  KEY (adm_dealer_id, branch_id), KEY (mst_customer_id), KEY (chasis_no), KEY (invoice_no),
  KEY (adm_dealer_id, invoice_type), KEY (sal_sales_order_id), KEY (sal_delivery_challan_id), KEY (trn_outward_id)
);
CREATE TABLE IF NOT EXISTS trn_sale_invoice_line (
  trn_sale_invoice_line_id INT AUTO_INCREMENT PRIMARY KEY,
  sale_invoice_id INT NOT NULL,
  mst_material_id INT NOT NULL,
  qty INT NOT NULL,
  mrp DECIMAL(18,2), ex_mrp DECIMAL(18,2), sell_price DECIMAL(18,2),
  is_local CHAR(1), is_fixed CHAR(1),
  discount_value DECIMAL(18,2) NOT NULL DEFAULT 0,
  discount_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  taxable DECIMAL(18,2) NOT NULL DEFAULT 0,
  tax_percent DECIMAL(5,2) NOT NULL DEFAULT 0,
  tax_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  line_net_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  KEY (sale_invoice_id)
);

-- Returns to the supplier against a GRN
CREATE TABLE IF NOT EXISTS trn_purchase_return_order (
  trn_purchase_return_order_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT NOT NULL,
  inward_id INT NOT NULL,
  return_type INT NOT NULL,
  return_no VARCHAR(40) NOT NULL,
  return_date DATETIME NOT NULL,
  total_lines INT NOT NULL, total_qty INT NOT NULL,
  grand_total DECIMAL(18,2) NOT NULL DEFAULT 0,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  KEY (adm_dealer_id, branch_id)
);
CREATE TABLE IF NOT EXISTS trn_purchase_return_order_line (
  trn_purchase_return_order_line_id INT AUTO_INCREMENT PRIMARY KEY,
  purchase_return_order_id INT NOT NULL,
  inward_line_id INT NOT NULL,
  mst_material_id INT NOT NULL,
  qty INT NOT NULL,
  ndp DECIMAL(18,2), line_net_amount DECIMAL(18,2),
  KEY (purchase_return_order_id), KEY (inward_line_id)
);

-- Returns from the buyer against a spare sale invoice
CREATE TABLE IF NOT EXISTS trn_sale_return_invoice (
  trn_sale_return_invoice_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT NOT NULL,
  sale_invoice_id INT NOT NULL,
  return_type INT NOT NULL,
  return_no VARCHAR(40) NOT NULL,
  return_date DATETIME NOT NULL,
  total_lines INT NOT NULL, total_qty INT NOT NULL,
  grand_total DECIMAL(18,2) NOT NULL DEFAULT 0,
  pdf_name VARCHAR(300),
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  KEY (adm_dealer_id, branch_id), KEY (sale_invoice_id)
);
CREATE TABLE IF NOT EXISTS trn_sale_return_invoice_line (
  trn_sale_return_invoice_line_id INT AUTO_INCREMENT PRIMARY KEY,
  sale_return_invoice_id INT NOT NULL,
  sale_invoice_line_id INT NOT NULL,
  mst_material_id INT NOT NULL,
  qty INT NOT NULL,
  mrp DECIMAL(18,2), sell_price DECIMAL(18,2),
  tax_percent DECIMAL(5,2) NOT NULL DEFAULT 0,
  tax_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  line_net_amount DECIMAL(18,2),
  KEY (sale_return_invoice_id), KEY (sale_invoice_line_id)
);

-- Terms printed on spare documents, by document kind
CREATE TABLE IF NOT EXISTS spr_doc_terms (
  doc_kind VARCHAR(20) PRIMARY KEY,
  tnc TEXT
);
