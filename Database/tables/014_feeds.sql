-- Data feeds and billing data. The feeds read what other areas store: customers and tractors
-- (001_core.sql), sales orders and delivery challans (003_salesorders.sql), sale invoices (008_spares.sql,
-- tractor invoices have invoice_category NULL), customer sale returns (005_receipts.sql), job cards and their
-- invoices (007_jobcards.sql). Only the customer-profile feedback, fetched from the feedback service, is kept here.

-- A customer's crop and land holding, reported in the customer-profile feed.
ALTER TABLE mst_customer ADD COLUMN IF NOT EXISTS crop_name VARCHAR(100);
ALTER TABLE mst_customer ADD COLUMN IF NOT EXISTS land_size DECIMAL(10,2);

-- Customer-profile feedback rows as the feedback service gives them (one per customer and latest purchase).
CREATE TABLE IF NOT EXISTS customer_profile_summary (
  Customer_profile_summary_id INT AUTO_INCREMENT PRIMARY KEY,
  exe_tenure VARCHAR(50),
  mst_customer_id INT NOT NULL,
  customer_name VARCHAR(200),
  Phone_number VARCHAR(20),
  district VARCHAR(100), tehsil VARCHAR(100), village VARCHAR(100), state_name VARCHAR(100),
  Dealer_AO VARCHAR(100),
  TM_name VARCHAR(200), TM_employee_code VARCHAR(20), TM_email VARCHAR(200),
  dealer_code VARCHAR(20), dealer_location VARCHAR(100),
  latest_buy_date DATETIME,
  feedback_status VARCHAR(50),
  Zone_name VARCHAR(100),
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME,
  UNIQUE KEY (mst_customer_id, latest_buy_date)
);
