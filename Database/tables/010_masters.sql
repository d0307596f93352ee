-- Chassis master: the chassis records the plant makes live in trn_chassis.
ALTER TABLE trn_chassis
  ADD COLUMN IF NOT EXISTS fuel_id INT,
  ADD COLUMN IF NOT EXISTS key_number VARCHAR(30),
  ADD COLUMN IF NOT EXISTS hsn_code VARCHAR(20);

-- Customer connect: tractor owners met in the field, with their tractors, and competitor-brand owners.
CREATE TABLE IF NOT EXISTS cc_customer_connect (
  customer_connect_id INT AUTO_INCREMENT PRIMARY KEY,
  mobile_number VARCHAR(15) NOT NULL, customer_name VARCHAR(150),
  mst_state_id INT, mst_district_id INT, mst_tehsil_id INT, mst_village_id INT,
  adm_dealer_id INT, dealer_code VARCHAR(30),
  user_role_id INT, user_role VARCHAR(50), user_name VARCHAR(100), user_mobile VARCHAR(15),
  remarks VARCHAR(500), alternate_mobile_number VARCHAR(15), number_of_tractor INT,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME,
  UNIQUE KEY (mobile_number)
);
CREATE TABLE IF NOT EXISTS cc_customer_connect_tractor (
  id INT AUTO_INCREMENT PRIMARY KEY,
  customer_connect_id INT NOT NULL, mst_model_id INT, manufacture_year INT, chassis_number VARCHAR(50),
  KEY (customer_connect_id)
);
CREATE TABLE IF NOT EXISTS mst_tractor_brand (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100) NOT NULL, is_competitor CHAR(1) NOT NULL DEFAULT 'Y', is_active CHAR(1) NOT NULL DEFAULT 'Y'
);
CREATE TABLE IF NOT EXISTS cc_customer_connect_competitor (
  customer_connect_competitor_id INT AUTO_INCREMENT PRIMARY KEY,
  mobile_number VARCHAR(15) NOT NULL, customer_name VARCHAR(150),
  user_role_id INT, user_role VARCHAR(50), user_name VARCHAR(100), user_mobile VARCHAR(15),
  remarks VARCHAR(500), alternate_mobile_number VARCHAR(15), number_of_tractor INT, have_zalbevan CHAR(1),
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_time DATETIME,
  UNIQUE KEY (mobile_number)
);
CREATE TABLE IF NOT EXISTS cc_customer_connect_competitor_brand (
  customer_connect_competitor_id INT NOT NULL, brand_id INT NOT NULL,
  PRIMARY KEY (customer_connect_competitor_id, brand_id)
);

-- E-invoice dealers: each dealer's login at the e-invoice portal and the company staff over it.
ALTER TABLE adm_dealer
  ADD COLUMN IF NOT EXISTS einvoice_username VARCHAR(100),
  ADD COLUMN IF NOT EXISTS einvoice_password VARCHAR(200),
  ADD COLUMN IF NOT EXISTS is_einvoice_eligible CHAR(1) NOT NULL DEFAULT 'N',
  ADD COLUMN IF NOT EXISTS sales_district VARCHAR(20),
  ADD COLUMN IF NOT EXISTS sales_district_description VARCHAR(100),
  ADD COLUMN IF NOT EXISTS area_manager_id INT,
  ADD COLUMN IF NOT EXISTS state_head_id INT,
  ADD COLUMN IF NOT EXISTS zonal_head_id INT;

-- Product details: the specification and state-wise price of each tractor variant.
CREATE TABLE IF NOT EXISTS mst_product_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  mst_state_id INT, model VARCHAR(100) NOT NULL, varient_code VARCHAR(30) NOT NULL,
  rear_tyre VARCHAR(50), front_tyre VARCHAR(50), brake VARCHAR(50), dic VARCHAR(50), speed_applicability VARCHAR(50),
  shifting_pattern VARCHAR(50), clutch VARCHAR(50), gear_box VARCHAR(50), msrpto VARCHAR(50), allindiasouthspeed VARCHAR(50),
  steering VARCHAR(50), dcv VARCHAR(50), liftcapacity VARCHAR(50), wd VARCHAR(10), price DECIMAL(18,2),
  is_active CHAR(1) NOT NULL DEFAULT 'Y',
  KEY (varient_code)
);

-- DigiSense: the tokens the telematics service issued.
CREATE TABLE IF NOT EXISTS digisense_token (
  id INT AUTO_INCREMENT PRIMARY KEY, token VARCHAR(500) NOT NULL,
  c_time DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP, e_time DATETIME NOT NULL
);

-- Customer consent count: which finance institutions are private banks.
ALTER TABLE mst_finance_institution ADD COLUMN IF NOT EXISTS is_private_bank TINYINT(1) NOT NULL DEFAULT 0;
