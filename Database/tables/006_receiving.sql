-- Tractor and machinery receiving, pre-delivery inspection, service customers,
-- appointments and service masters.
-- A tractor or machine (trn_chassis) billed by the OEM to a dealer waits IN_TRANSIT with its OEM
-- invoice (srv_oem_billing); receiving it (srv_grn) puts it IN_STOCK at the branch and opens its
-- PDI (srv_pdi, pending). An inbound stock transfer (a trn_outward row of type ST/STFM, seen through
-- v_rcv_stock_transfer) from another dealer (OD) or branch (OB) is received the same way. A PDI done with a defect (pdi_status 0) waits for a PDI
-- job card (srv_pdi_jobcard). Machinery is told apart by is_machinery (material_type IMPLEMENT).

-- OEM invoices (the OEM's billing of a chassis to a dealer)
CREATE TABLE IF NOT EXISTS srv_oem_billing (
  srv_oem_billing_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  chasis_no VARCHAR(50) NOT NULL,
  excise_gatepass_no VARCHAR(50) NOT NULL,
  excise_date DATETIME NOT NULL,
  plant_name VARCHAR(200), plant_city VARCHAR(100),
  purchase_cost DECIMAL(18,2) NOT NULL DEFAULT 0,
  tax_percent DECIMAL(5,2) NOT NULL DEFAULT 0,
  is_machinery TINYINT(1) NOT NULL DEFAULT 0,
  UNIQUE KEY (chasis_no)
);

CREATE TABLE IF NOT EXISTS srv_mst_transporter (
  transport_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(200) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

-- Stock transfers of spare parts (spares area), made with their sale invoice (sale_invoice_id), typed by
-- transfer_type_id (1 to a branch, 2 to a dealer) and received when is_received = 'Y'. Tractor and
-- machine transfers are trn_outward rows (see v_rcv_stock_transfer).
CREATE TABLE IF NOT EXISTS trn_stock_transfer (
  transfer_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT,
  transfer_no VARCHAR(40) NOT NULL,
  transfer_date DATETIME NOT NULL,
  transfer_type_id INT,                              -- spares: 1 to a branch (STB), 2 to a dealer (STD)
  sale_invoice_id INT,
  from_dealer_id INT NOT NULL, from_branch_id INT NOT NULL,
  to_dealer_id INT, to_branch_id INT,
  is_received CHAR(1) NOT NULL DEFAULT 'N',
  grn_id INT,
  pdf_name VARCHAR(300),
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  UNIQUE KEY (transfer_no), KEY (to_dealer_id), KEY (sale_invoice_id), KEY (from_dealer_id, from_branch_id)
);

-- Goods received notes of tractors and machines
CREATE TABLE IF NOT EXISTS srv_grn (
  grn_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT NOT NULL,
  is_machinery TINYINT(1) NOT NULL DEFAULT 0,
  grn_no VARCHAR(40) NOT NULL,
  grn_date DATETIME NOT NULL,
  grn_category_id INT, grn_category_code VARCHAR(5) NOT NULL,
  chasis_no VARCHAR(50) NOT NULL,
  engine_no VARCHAR(50),
  mst_material_id INT,
  transfer_id INT,
  supplier_name VARCHAR(200), supplier_city VARCHAR(100),
  invoice_no VARCHAR(50), invoice_date DATETIME,
  transport_grn_no VARCHAR(50), transport_id INT, transport_reg_no VARCHAR(30),
  address VARCHAR(300),
  purchase_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  tax_id INT, tax_percent DECIMAL(7,2) NOT NULL DEFAULT 0,
  tax_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  total_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  pdf_name VARCHAR(300),
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY (grn_no), KEY (adm_dealer_id, branch_id), KEY (chasis_no)
);

-- Service masters read by PDI and job cards
CREATE TABLE IF NOT EXISTS srv_mst_bay (
  bay_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_dealer_id INT NOT NULL,
  branch_id INT NOT NULL,
  name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS srv_mst_pdi_checklist (
  checklist_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(200) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS srv_mst_machinery_pdi_checklist (
  mst_machinery_pdi_checklist_id INT AUTO_INCREMENT PRIMARY KEY,
  mst_model_id INT NOT NULL,
  code VARCHAR(30) NOT NULL,
  name VARCHAR(200) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS srv_mst_pdi_type (
  pdi_type_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

-- Pre-delivery inspections: one row per receiving (grn) or inbound transfer; status P pending,
-- D done. pdi_status 1 passed, 0 failed (waits for a PDI job card).
CREATE TABLE IF NOT EXISTS srv_pdi (
  pdi_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT NOT NULL,
  is_machinery TINYINT(1) NOT NULL DEFAULT 0,
  chasis_no VARCHAR(50) NOT NULL,
  grn_id INT NOT NULL,
  transfer_id INT NOT NULL DEFAULT 0,
  status CHAR(1) NOT NULL DEFAULT 'P',
  pdi_no VARCHAR(40),
  pdi_date DATETIME, last_pdi_date DATETIME,
  pdi_count INT NOT NULL DEFAULT 0,
  pdi_status INT,
  hours_used INT, remarks VARCHAR(1000), driver_name VARCHAR(100),
  mechanic_id INT, bay_id INT, pdi_type_id INT,
  jobcard_id INT,
  pdf_name VARCHAR(300),
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  KEY (adm_dealer_id, branch_id, status), KEY (chasis_no)
);
CREATE TABLE IF NOT EXISTS srv_pdi_oe_item (
  srv_pdi_oe_item_id INT AUTO_INCREMENT PRIMARY KEY,
  pdi_id INT NOT NULL,
  make_group_id INT, make_id INT, tyre_type_id INT,
  serial_no VARCHAR(100), specification VARCHAR(200),
  KEY (pdi_id)
);
CREATE TABLE IF NOT EXISTS srv_pdi_checklist (
  srv_pdi_checklist_id INT AUTO_INCREMENT PRIMARY KEY,
  pdi_id INT NOT NULL,
  checklist_id INT NOT NULL,
  remarks VARCHAR(500),
  KEY (pdi_id)
);

-- PDI job cards: the repair of a tractor that failed its PDI
CREATE TABLE IF NOT EXISTS srv_pdi_jobcard (
  jobcard_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT NOT NULL,
  is_machinery TINYINT(1) NOT NULL DEFAULT 0,
  jobcard_no VARCHAR(40) NOT NULL,
  pdi_id INT NOT NULL,
  chasis_no VARCHAR(50) NOT NULL,
  service_start_date DATETIME NOT NULL,
  hours_used INT, bay_id INT, mechanic_id INT, defect_type INT,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY (jobcard_no), KEY (adm_dealer_id, branch_id)
);
CREATE TABLE IF NOT EXISTS srv_pdi_jobcard_job (
  id INT AUTO_INCREMENT PRIMARY KEY,
  jobcard_id INT NOT NULL,
  operation_code_id INT, job_description_id INT, sublet VARCHAR(5), sublet_id INT,
  oe_related VARCHAR(5), oe_item_type_id INT, oe_make_id INT, oe_description VARCHAR(300), oe_serialno VARCHAR(100),
  aggregate_id VARCHAR(50), customer_complaint_id VARCHAR(50), observations VARCHAR(500),
  labour_code VARCHAR(50), observations_id VARCHAR(50),
  KEY (jobcard_id)
);
CREATE TABLE IF NOT EXISTS srv_pdi_jobcard_part (
  id INT AUTO_INCREMENT PRIMARY KEY,
  jobcard_id INT NOT NULL,
  part_id INT NOT NULL, part_description VARCHAR(300), is_local VARCHAR(5), qty INT NOT NULL,
  KEY (jobcard_id)
);
CREATE TABLE IF NOT EXISTS srv_pdi_jobcard_file (
  id INT AUTO_INCREMENT PRIMARY KEY,
  jobcard_id INT NOT NULL,
  labour_id INT NOT NULL DEFAULT 0,
  file_name VARCHAR(300) NOT NULL,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  KEY (jobcard_id)
);

-- Service appointments (bookings); a job card opened against one marks it used
CREATE TABLE IF NOT EXISTS srv_appointment (
  appointment_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT,
  appointment_no VARCHAR(40) NOT NULL,
  booking_date DATETIME NOT NULL,
  appointment_date DATETIME NOT NULL,
  chasis_no VARCHAR(50),
  mst_customer_id INT,
  status CHAR(1) NOT NULL DEFAULT 'O',              -- O open, J job card opened, X cancelled
  jobcard_id INT,
  UNIQUE KEY (appointment_no)
);

-- Help videos and documents by language: for warranty claims (claim_id) and for roles (role_code)
CREATE TABLE IF NOT EXISTS srv_help_media (
  id INT AUTO_INCREMENT PRIMARY KEY,
  context VARCHAR(20) NOT NULL,                     -- CLAIM, ROLE
  claim_id INT NOT NULL DEFAULT 0,
  role_code VARCHAR(20),
  mst_language_id INT NOT NULL,
  video_url VARCHAR(300), pdf_url VARCHAR(300),
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

-- Service facts of a tractor not kept elsewhere
ALTER TABLE trn_chassis
  ADD COLUMN IF NOT EXISTS install_hours INT,
  ADD COLUMN IF NOT EXISTS pdi_hours INT;
ALTER TABLE mst_customer
  ADD COLUMN IF NOT EXISTS loyalty_id INT;
ALTER TABLE mst_model
  ADD COLUMN IF NOT EXISTS mst_manufacturer_id INT;
