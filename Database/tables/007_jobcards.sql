-- Service job cards and service invoices with their receipts.
-- Job card stages (jobcard_status): '1' stage I (opened), '2' stage II (jobs/parts), 'C' closed,
-- 'P' proforma invoice, 'I' invoiced.

-- Service masters the job cards point at
CREATE TABLE IF NOT EXISTS srv_mst_complaint_group (
  complaint_group_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS srv_mst_complaint (
  complaint_id INT AUTO_INCREMENT PRIMARY KEY,
  complaint_group_id INT NOT NULL,
  name VARCHAR(200) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS srv_mst_observation (
  observation_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(200) NOT NULL
);
-- Labour operations: an operation code with its description, standard hours, rate and tax
CREATE TABLE IF NOT EXISTS srv_mst_operation (
  operation_code_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(30) NOT NULL,
  name VARCHAR(200) NOT NULL,
  hours INT NOT NULL DEFAULT 1,
  default_rate DECIMAL(18,2) NOT NULL DEFAULT 0,
  is_fixed_rate CHAR(1) NOT NULL DEFAULT 'Y',
  sac_code VARCHAR(20),
  tax_id INT, tax_percent DECIMAL(5,2) NOT NULL DEFAULT 18,
  default_bill_to INT NOT NULL DEFAULT 1,      -- 1 customer, 2 warranty, 3 free, 4 redo
  is_active TINYINT(1) NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS srv_mst_service_type (
  service_type_id INT AUTO_INCREMENT PRIMARY KEY,
  job_type_id INT NOT NULL DEFAULT 1,
  name VARCHAR(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS srv_mst_service_subtype (
  service_subtype_id INT AUTO_INCREMENT PRIMARY KEY,
  service_type_id INT NOT NULL,
  name VARCHAR(100) NOT NULL,
  due_hours INT, due_days INT
);
CREATE TABLE IF NOT EXISTS srv_mst_checklist (
  gen_chklst_id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(200) NOT NULL
);

-- The one spares stock of each part at each branch (moves with job card parts, spare receiving and the spares counter)
CREATE TABLE IF NOT EXISTS trn_spare_stock (
  adm_dealer_id INT NOT NULL,
  branch_id INT NOT NULL,
  mst_material_id INT NOT NULL,
  stock INT NOT NULL DEFAULT 0,
  intransit_units INT NOT NULL DEFAULT 0,
  bin_no VARCHAR(30), bin_location VARCHAR(100),
  min_stock_qty INT NOT NULL DEFAULT 0,
  min_order_qty INT NOT NULL DEFAULT 1,
  u_time DATETIME,
  PRIMARY KEY (branch_id, mst_material_id), KEY (adm_dealer_id)
);

CREATE TABLE IF NOT EXISTS srv_jobcard (
  srv_jobcard_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  branch_id INT NOT NULL,
  workshop_branch_id INT,
  is_machinery TINYINT(1) NOT NULL DEFAULT 0,
  jobcard_no VARCHAR(40) NOT NULL,
  jobcard_status VARCHAR(2) NOT NULL DEFAULT '1',
  is_inside CHAR(1), is_normal_service CHAR(1), is_web CHAR(1),
  cust_id INT, customer_phone VARCHAR(20),
  appointment_id INT, appointment_date DATETIME, appointment_no VARCHAR(40),
  mst_model_id INT,
  chasis_no VARCHAR(50), engine_no VARCHAR(50), veh_reg_no VARCHAR(30),
  job_date DATETIME NOT NULL,
  exp_del_date DATETIME, jobcard_close_date DATETIME, start_time DATETIME,
  hours_driven INT, failure_date DATETIME, failure_hours INT, opr_failure_time_id INT,
  job_type_id INT, service_type_id INT, service_subtypes VARCHAR(100), custom_service_subtype VARCHAR(100),
  service_class_id INT, warranty_type_id INT, isRepairAlongService TINYINT(1) NOT NULL DEFAULT 0,
  est_amount DECIMAL(18,2), stand_by CHAR(1),
  brought_by VARCHAR(100), brought_by_phone VARCHAR(20), advisor_id INT,
  mechanic_id INT, mechanic2_id INT, bay_id INT, general_checklists VARCHAR(300),
  fuel_level INT,
  fr_lh_pressure DECIMAL(10,2), fr_rh_pressure DECIMAL(10,2), rr_lh_pressure DECIMAL(10,2), rr_rh_pressure DECIMAL(10,2),
  battery_voltage DECIMAL(10,2),
  cell_gravity_1 DECIMAL(10,3), cell_gravity_2 DECIMAL(10,3), cell_gravity_3 DECIMAL(10,3),
  cell_gravity_4 DECIMAL(10,3), cell_gravity_5 DECIMAL(10,3), cell_gravity_6 DECIMAL(10,3),
  last_svc_hours INT, service_due_date DATETIME, service_hours INT,
  delay_reason_id INT, other_delay_reason VARCHAR(300), additional_comments VARCHAR(500),
  service_subtype_id INT, defect_type INT, is_warranty CHAR(1) NOT NULL DEFAULT 'N', is_pdi CHAR(1) NOT NULL DEFAULT 'N',
  sync_id BIGINT, pdf_name VARCHAR(300),
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  UNIQUE KEY (jobcard_no), KEY (adm_dealer_id, branch_id), KEY (chasis_no)
);
CREATE TABLE IF NOT EXISTS srv_jobcard_complaint (
  jobcard_complaint_id INT AUTO_INCREMENT PRIMARY KEY,
  jobcard_id INT NOT NULL,
  is_cust_complaint CHAR(1) NOT NULL DEFAULT 'Y',
  complaint_group_id INT, complaint_id INT, complaint_desc VARCHAR(500),
  repeat_compl CHAR(1) NOT NULL DEFAULT 'N',
  created_stage INT NOT NULL DEFAULT 1,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  KEY (jobcard_id)
);
CREATE TABLE IF NOT EXISTS srv_jobcard_observation (
  jobcard_observation_id INT AUTO_INCREMENT PRIMARY KEY,
  jobcard_id INT NOT NULL,
  jobcard_complaint_id INT NOT NULL DEFAULT 0,
  act_complaint_id INT, act_complaint_desc VARCHAR(500),
  observation_id INT, observation_desc VARCHAR(500),
  remarks VARCHAR(500),
  KEY (jobcard_id)
);
CREATE TABLE IF NOT EXISTS srv_jobcard_job_dtl (
  srv_jobcard_job_dtl_id INT AUTO_INCREMENT PRIMARY KEY,
  jobcard_id INT NOT NULL,
  jobcard_complaint_id INT NOT NULL DEFAULT 0,
  operation_code_id INT, job_description_id INT,
  sublet CHAR(1) NOT NULL DEFAULT 'N', sublet_id INT,
  oe_related CHAR(1), oe_item_type_id INT, oe_make_id INT, oe_description VARCHAR(300), oe_serialno VARCHAR(100),
  units DECIMAL(18,2) NOT NULL DEFAULT 1, job_rate DECIMAL(18,2) NOT NULL DEFAULT 0,
  is_fixed CHAR(1) NOT NULL DEFAULT 'Y', disc_value DECIMAL(18,2) NOT NULL DEFAULT 0, disc_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  tax_id INT, tax_percent DECIMAL(5,2) NOT NULL DEFAULT 0, tax_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  total_amount DECIMAL(18,2) NOT NULL DEFAULT 0, bill_to INT,
  is_fixed_rate CHAR(1), default_rate DECIMAL(18,2), hours INT, sac_code VARCHAR(20), default_bill_to INT,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  KEY (jobcard_id)
);
CREATE TABLE IF NOT EXISTS srv_jobcard_part_dtl (
  srv_jobcard_part_dtl_id INT AUTO_INCREMENT PRIMARY KEY,
  jobcard_id INT NOT NULL,
  part_id INT NOT NULL,
  part_description VARCHAR(300),
  is_local CHAR(1) NOT NULL DEFAULT 'N',
  qty INT NOT NULL,
  mrp DECIMAL(18,2) NOT NULL DEFAULT 0, sell_price DECIMAL(18,2) NOT NULL DEFAULT 0,
  is_fixed CHAR(1) NOT NULL DEFAULT 'Y', disc_value DECIMAL(18,2) NOT NULL DEFAULT 0, disc_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  tax_id INT, tax_percent DECIMAL(5,2) NOT NULL DEFAULT 0, tax_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  total_amount DECIMAL(18,2) NOT NULL DEFAULT 0, bill_to INT NOT NULL DEFAULT 1,
  stock_issued TINYINT(1) NOT NULL DEFAULT 0,
  KEY (jobcard_id)
);
CREATE TABLE IF NOT EXISTS srv_jobcard_sublet_dtl (
  srv_jobcard_sublet_dtl_id INT AUTO_INCREMENT PRIMARY KEY,
  jobcard_id INT NOT NULL,
  jobcard_job_dtl_id INT NOT NULL,
  bill_no VARCHAR(50), bill_date DATETIME,
  bill_amount DECIMAL(18,2) NOT NULL DEFAULT 0, charge_amount DECIMAL(18,2) NOT NULL DEFAULT 0, total_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  bill_to INT,
  KEY (jobcard_id)
);
CREATE TABLE IF NOT EXISTS srv_jobcard_accessories (
  srv_jobcard_accessories_id INT AUTO_INCREMENT PRIMARY KEY,
  jobcard_id INT NOT NULL,
  material_id INT NOT NULL,
  qty INT NOT NULL DEFAULT 1,
  context VARCHAR(30),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  KEY (jobcard_id)
);
-- Pictures and documents of a job card: of a complaint, of an accessory, or of the card itself (context)
CREATE TABLE IF NOT EXISTS srv_jobcard_file (
  srv_jobcard_file_id INT AUTO_INCREMENT PRIMARY KEY,
  jobcard_id INT NOT NULL,
  jobcard_complaint_id INT NOT NULL DEFAULT 0,
  jobcard_accessories_id INT NOT NULL DEFAULT 0,
  context VARCHAR(30) NOT NULL,
  image_name VARCHAR(300) NOT NULL,
  is_img CHAR(1) NOT NULL DEFAULT 'Y',
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  KEY (jobcard_id)
);
CREATE TABLE IF NOT EXISTS srv_jobcard_checklist (
  jobcard_id INT NOT NULL,
  gen_chklst_id INT NOT NULL,
  PRIMARY KEY (jobcard_id, gen_chklst_id)
);
CREATE TABLE IF NOT EXISTS srv_jobcard_mechanic (
  jobcard_id INT NOT NULL,
  mechanic_id INT NOT NULL,
  PRIMARY KEY (jobcard_id, mechanic_id)
);
CREATE TABLE IF NOT EXISTS srv_invoice (
  srv_invoice_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL, adm_dealer_id INT NOT NULL, branch_id INT NOT NULL,
  jobcard_id INT NOT NULL,
  business VARCHAR(5) NOT NULL DEFAULT 'TR',          -- TR (tractor) or FM (farm machinery)
  invoice_no VARCHAR(40), invoice_date DATETIME NOT NULL,
  mst_customer_id INT,
  is_performa CHAR(1) NOT NULL DEFAULT 'N',
  is_discount CHAR(1), charge_desc VARCHAR(200), is_fixed CHAR(1), charge_value DECIMAL(18,2) NOT NULL DEFAULT 0, charge_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  labr_reg_bill DECIMAL(18,2) NOT NULL DEFAULT 0, parts_reg_bill DECIMAL(18,2) NOT NULL DEFAULT 0,
  labr_sublet_bill DECIMAL(18,2) NOT NULL DEFAULT 0, parts_sublet_bill DECIMAL(18,2) NOT NULL DEFAULT 0,
  labr_tax_bill DECIMAL(18,2) NOT NULL DEFAULT 0, parts_tax_bill DECIMAL(18,2) NOT NULL DEFAULT 0,
  labr_discount_bill DECIMAL(18,2) NOT NULL DEFAULT 0, parts_discount_bill DECIMAL(18,2) NOT NULL DEFAULT 0,
  labr_wrnty_nonbill DECIMAL(18,2) NOT NULL DEFAULT 0, parts_wrnty_nonbill DECIMAL(18,2) NOT NULL DEFAULT 0,
  labr_free_nonbill DECIMAL(18,2) NOT NULL DEFAULT 0, parts_free_nonbill DECIMAL(18,2) NOT NULL DEFAULT 0,
  labr_redo_nonbill DECIMAL(18,2) NOT NULL DEFAULT 0, parts_redo_nonbill DECIMAL(18,2) NOT NULL DEFAULT 0,
  labr_tax_nonbill DECIMAL(18,2) NOT NULL DEFAULT 0, parts_tax_nonbill DECIMAL(18,2) NOT NULL DEFAULT 0,
  labr_discount_nonbill DECIMAL(18,2) NOT NULL DEFAULT 0, parts_discount_nonbill DECIMAL(18,2) NOT NULL DEFAULT 0,
  grand_total DECIMAL(18,2) NOT NULL DEFAULT 0,
  paid_amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  is_credit TINYINT(1) NOT NULL DEFAULT 0,            -- a credit bill (paid later by credit-bill receipts)
  pay_type INT, pdf_name VARCHAR(300),
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  KEY (adm_dealer_id, branch_id), KEY (jobcard_id)
);

-- The dealer's logo on the job card and invoice PDFs (the same column the sales order and invoice areas add)
ALTER TABLE adm_dealer ADD COLUMN IF NOT EXISTS logo_file_name VARCHAR(300);
