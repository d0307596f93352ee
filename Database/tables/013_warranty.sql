-- Warranty area: warranty claims of job cards (tractor and farm machinery) with their labour,
-- parts and files, the claim's tax invoice; packing slips of claimed parts; process LR (lorry receipt)
-- dispatches of claims and their files; service follow-ups (due, no-show, missed) and their counts;
-- delivery readiness of allotted tractors and implements; the dealer's e-invoice eligibility.
-- Masters read from tables of other areas: failure types, identifications and goodwill reasons in
-- adm_reference_list (WARRANTY_TYPE, WARRANTY_IDENTIFICATION, GW_REASON), defects in mst_cause_code,
-- goodwill shares in mst_warranty_mapping, operations in adm_reference_list (OPERATION_TIME_FAILURE).

-- Claim status_code: SUB submitted, PKD packed (its parts on a packing slip), DSP dispatched (on a process LR)
CREATE TABLE IF NOT EXISTS srv_warranty_claim_hdr (
  warranty_claim_hdr_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL, adm_dealer_id INT NOT NULL, branch_id INT NOT NULL,
  is_machinery TINYINT(1) NOT NULL DEFAULT 0, is_pdi_jobcard TINYINT(1) NOT NULL DEFAULT 0,
  claim_no VARCHAR(40) NOT NULL,
  jobcard_id INT NOT NULL,
  claim_date DATETIME NOT NULL,
  failure_type_id INT NOT NULL, failure_operation_id INT,
  complaint_date DATETIME, repair_date DATETIME, hours INT,
  service_subtype_id INT,
  complaint VARCHAR(500), observation VARCHAR(500), comments VARCHAR(500),
  gw_reason_id INT, gw_share_id INT,
  status_code VARCHAR(5) NOT NULL DEFAULT 'SUB',
  tax_invoice_no VARCHAR(40), tax_invoice_date DATETIME,
  pdf_name VARCHAR(300), tax_pdf_name VARCHAR(300),
  sync_id BIGINT,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  UNIQUE KEY (claim_no), KEY (adm_dealer_id, branch_id), KEY (jobcard_id)
);
CREATE TABLE IF NOT EXISTS srv_warranty_claim_labour (
  warranty_claim_labour_id INT AUTO_INCREMENT PRIMARY KEY,
  warranty_claim_hdr_id INT NOT NULL,
  jobcard_job_id INT, labour_id INT NOT NULL,
  labour_amt DECIMAL(18,2) NOT NULL DEFAULT 0, charges DECIMAL(18,2) NOT NULL DEFAULT 0,
  defect_id INT, identification_id INT,
  KEY (warranty_claim_hdr_id)
);
CREATE TABLE IF NOT EXISTS srv_warranty_claim_part (
  warranty_claim_part_id INT AUTO_INCREMENT PRIMARY KEY,
  warranty_claim_hdr_id INT NOT NULL,
  jobcard_part_id INT, part_id INT NOT NULL,
  qty INT NOT NULL, unit_price DECIMAL(18,2) NOT NULL DEFAULT 0, tax_percent DECIMAL(5,2) NOT NULL DEFAULT 0,
  defect_id INT, identification_id INT, is_foc CHAR(1) NOT NULL DEFAULT 'N',
  packed_qty INT NOT NULL DEFAULT 0,
  KEY (warranty_claim_hdr_id)
);
CREATE TABLE IF NOT EXISTS srv_warranty_claim_file (
  warranty_claim_file_id INT AUTO_INCREMENT PRIMARY KEY,
  claim_id INT NOT NULL,
  adm_company_id INT, adm_dealer_id INT,
  image_name VARCHAR(300) NOT NULL,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  KEY (claim_id)
);

CREATE TABLE IF NOT EXISTS srv_packing_slip_hdr (
  packing_slip_hdr_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL, adm_dealer_id INT NOT NULL, branch_id INT NOT NULL,
  packing_slip_no VARCHAR(40) NOT NULL, packing_slip_date DATETIME NOT NULL,
  packing_type INT, packing_no INT,
  sync_id BIGINT,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY (packing_slip_no), KEY (adm_dealer_id, branch_id)
);
CREATE TABLE IF NOT EXISTS srv_packing_slip_dtl (
  packing_slip_dtl_id INT AUTO_INCREMENT PRIMARY KEY,
  packing_slip_hdr_id INT NOT NULL,
  claim_part_id INT NOT NULL, part_id INT NOT NULL,
  qty INT NOT NULL, unit_price DECIMAL(18,2) NOT NULL DEFAULT 0, total DECIMAL(18,2) NOT NULL DEFAULT 0,
  packing_no INT, packing_type INT,
  KEY (packing_slip_hdr_id), KEY (claim_part_id)
);

CREATE TABLE IF NOT EXISTS srv_process_lr_hdr (
  process_lr_hdr_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL, adm_dealer_id INT NOT NULL, branch_id INT NOT NULL,
  process_lr_code VARCHAR(40) NOT NULL, process_lr_date DATETIME NOT NULL, cases_no INT NOT NULL DEFAULT 0,
  lr_no VARCHAR(50), lr_date DATETIME, transporter VARCHAR(200),
  pdf_name VARCHAR(300), sync_id BIGINT,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY (process_lr_code), KEY (adm_dealer_id, branch_id)
);
CREATE TABLE IF NOT EXISTS srv_process_lr_dtl (
  process_lr_dtl_id INT AUTO_INCREMENT PRIMARY KEY,
  process_lr_hdr_id INT NOT NULL,
  claim_id INT NOT NULL,
  lr_no VARCHAR(50), lr_date DATETIME, transporter VARCHAR(200),
  KEY (process_lr_hdr_id), KEY (claim_id)
);
CREATE TABLE IF NOT EXISTS srv_process_lr_file (
  process_lr_file_id INT AUTO_INCREMENT PRIMARY KEY,
  process_lr_id INT NOT NULL,
  adm_company_id INT, adm_dealer_id INT,
  image_name VARCHAR(300) NOT NULL,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  KEY (process_lr_id)
);

-- Follow-ups of a sold tractor (trn_chassis): followup_type S service due, N no-show, M missed service
CREATE TABLE IF NOT EXISTS srv_service_followup (
  srv_service_followup_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT, adm_dealer_id INT, branch_id INT,
  chassis_id INT NOT NULL, chasis_no VARCHAR(50),
  followup_type CHAR(1) NOT NULL DEFAULT 'S',
  service_due_date DATETIME, service_type_id INT, next_due_hours INT,
  comments VARCHAR(500), is_active CHAR(1) NOT NULL DEFAULT 'Y',
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  KEY (chassis_id)
);
-- Calls made to a tractor's owner (SaveFollowUpCount)
CREATE TABLE IF NOT EXISTS srv_followup_count (
  chassis_id INT PRIMARY KEY,
  follow_up_count INT NOT NULL DEFAULT 0,
  u_time DATETIME
);

-- Delivery readiness of an allotment (sal_allotment: tractor or implement)
CREATE TABLE IF NOT EXISTS srv_readiness (
  srv_readiness_id INT AUTO_INCREMENT PRIMARY KEY,
  sal_allotment_id INT NOT NULL,
  is_fm TINYINT(1) NOT NULL DEFAULT 0,
  adm_company_id INT, adm_dealer_id INT, branch_id INT,
  is_accessories_fit VARCHAR(5), accessories_list VARCHAR(1000),
  readiness_date DATETIME,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  UNIQUE KEY (sal_allotment_id)
);
CREATE TABLE IF NOT EXISTS srv_readiness_checklist (
  sal_allotment_id INT NOT NULL,
  checklist_id INT NOT NULL,
  PRIMARY KEY (sal_allotment_id, checklist_id)
);

-- The dealer's e-invoice eligibility (GST e-invoicing applies to him): 1 eligible
ALTER TABLE adm_dealer ADD COLUMN IF NOT EXISTS einvoice_eligible TINYINT(1) NOT NULL DEFAULT 0;
