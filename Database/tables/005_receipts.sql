-- Receipts and credit-bill receipts, sales returns.

-- Receipts are taken against sales orders (the sales-order area's sal_sales_order, tables/003_salesorders.sql),
-- sale invoices (trn_sale_invoice: 008_spares.sql) and job card invoices (srv_invoice: 007_jobcards.sql).
-- business: TR (tractor) or FM (farm machinery); is_credit: a credit bill (paid later by credit-bill receipts).

-- Receipt modules (module_code the app sends) and the references a receipt is taken against.
CREATE TABLE IF NOT EXISTS rcp_module (
  module_code VARCHAR(10) PRIMARY KEY,
  name VARCHAR(100) NOT NULL,
  receipt_type_ref_code VARCHAR(50) NOT NULL   -- adm_reference_list.ref_code of its receipt types
);

-- ref_kind: SALE_ORDER (sale term), SALE_INVOICE, JOBCARD_INVOICE
CREATE TABLE IF NOT EXISTS rcp_reference_type (
  rcp_reference_type_id INT PRIMARY KEY,
  module_code VARCHAR(10) NOT NULL,
  ref_kind VARCHAR(20) NOT NULL,
  name VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS rcp_doc_sequence (
  adm_dealer_id INT NOT NULL,
  doc_type VARCHAR(10) NOT NULL,
  fin_year VARCHAR(10) NOT NULL,
  last_no INT NOT NULL DEFAULT 0,
  PRIMARY KEY (adm_dealer_id, doc_type, fin_year)
);

-- Terms printed on the receipt PDF
CREATE TABLE IF NOT EXISTS rcp_receipt_tnc (
  adm_company_id INT PRIMARY KEY,
  tnc TEXT
);

-- Receipts: receipt_kind RECEIPT or CREDIT (credit-bill receipt); payable_amount: what is still due on the
-- reference after this receipt.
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

-- Sales returns asked by the dealer for a sold (invoiced) tractor or machine, decided by the area manager.
-- status: PENDING, APPROVED, REJECTED.
CREATE TABLE IF NOT EXISTS trn_vehicle_return_customer (
  vehicle_return_customer_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT,
  business VARCHAR(5) NOT NULL DEFAULT 'TR',
  doc_no VARCHAR(50) NOT NULL,
  chasis_no VARCHAR(50) NOT NULL,
  trn_sale_invoice_id INT NOT NULL,
  mst_customer_id INT,
  return_type VARCHAR(20),
  return_date DATETIME NOT NULL,
  srv_remarks VARCHAR(500),
  status VARCHAR(20) NOT NULL DEFAULT 'PENDING',
  action_by INT, action_time DATETIME, action_remark VARCHAR(500),
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  KEY (chasis_no)
);

-- Vehicles a dealer sends back to the OEM (goods received on trn_inward_id), decided at head office.
CREATE TABLE IF NOT EXISTS mst_vehicle_return_reason (
  mst_vehicle_return_reason_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100) NOT NULL,
  description VARCHAR(300)
);

CREATE TABLE IF NOT EXISTS trn_vehicle_return (
  vehicle_return_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT,
  trn_inward_id INT,
  return_no VARCHAR(50),
  return_date DATETIME NOT NULL,
  mst_vehicle_return_reason_id INT,
  remarks VARCHAR(500),
  status VARCHAR(20) NOT NULL DEFAULT 'PENDING',   -- PENDING, APPROVED, REJECTED
  remark_by_ho VARCHAR(500),
  adm_user_id INT,
  action_by INT, action_time DATETIME,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS trn_vehicle_return_line (
  trn_vehicle_return_line_id INT AUTO_INCREMENT PRIMARY KEY,
  vehicle_return_id INT NOT NULL,
  chasis_no VARCHAR(50),
  mst_material_id INT,
  `condition` VARCHAR(100),
  KEY (vehicle_return_id)
);
