-- Core tables every area shares (MariaDB standing in for the SQL Server database).
-- Audit columns c_by/c_time/u_by/u_time as the repositories read them.

CREATE TABLE adm_company (
  adm_company_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20) NOT NULL,
  name VARCHAR(200) NOT NULL,
  short_name VARCHAR(50),
  description VARCHAR(500),
  address1 VARCHAR(300),
  city_name VARCHAR(100),
  mst_state_id INT,
  pincode VARCHAR(10),
  phone VARCHAR(20),
  email VARCHAR(200),
  gstnumber VARCHAR(20),
  pannumber VARCHAR(20),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME
);

-- Locations
CREATE TABLE mst_zone (
  mst_zone_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20), name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

CREATE TABLE mst_state (
  mst_state_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(10), name VARCHAR(100) NOT NULL,
  gst_state_code VARCHAR(5),
  mst_zone_id INT,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

CREATE TABLE mst_district (
  mst_district_id INT AUTO_INCREMENT PRIMARY KEY,
  mst_state_id INT NOT NULL,
  code VARCHAR(20), name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  KEY (mst_state_id)
);

CREATE TABLE mst_tehsil (
  mst_tehsil_id INT AUTO_INCREMENT PRIMARY KEY,
  mst_district_id INT NOT NULL,
  code VARCHAR(20), name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  KEY (mst_district_id)
);

CREATE TABLE mst_village (
  mst_village_id INT AUTO_INCREMENT PRIMARY KEY,
  mst_tehsil_id INT NOT NULL,
  code VARCHAR(20), name VARCHAR(100) NOT NULL,
  pincode VARCHAR(10),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  KEY (mst_tehsil_id)
);

CREATE TABLE mst_pincode (
  mst_pincode_id INT AUTO_INCREMENT PRIMARY KEY,
  pincode VARCHAR(10) NOT NULL,
  post VARCHAR(100),
  mst_state_id INT, mst_district_id INT, mst_tehsil_id INT,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  KEY (pincode)
);

-- Dealers and their branches (a branch is an mst_vendor row; branch_id elsewhere is mst_vendor_id)
CREATE TABLE adm_dealer_type (
  adm_dealer_type_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20), name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

CREATE TABLE adm_dealer (
  adm_dealer_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  code VARCHAR(20) NOT NULL,
  oem_dealer_code VARCHAR(20),
  name VARCHAR(200) NOT NULL,
  short_name VARCHAR(50),
  description VARCHAR(500),
  owner_name VARCHAR(200),
  house_number VARCHAR(50),
  address1 VARCHAR(300), address2 VARCHAR(300), address3 VARCHAR(300),
  city_name VARCHAR(100),
  mst_state_id INT, mst_district_id INT, mst_tehsil_id INT,
  pincode VARCHAR(10),
  phone VARCHAR(20), mobile VARCHAR(20), fax VARCHAR(20), email VARCHAR(200),
  dealer_mobile VARCHAR(20), dealer_email VARCHAR(200),
  gstnumber VARCHAR(20), pannumber VARCHAR(20), tinnumber VARCHAR(20), vatnumber VARCHAR(20), cinnumber VARCHAR(30),
  territory_manager INT,
  area_office_code VARCHAR(20), area_office_name VARCHAR(100), zonal_office VARCHAR(100),
  mst_zone_id INT,
  branch_suffix VARCHAR(10),
  firmtype_id INT,
  dealer_type VARCHAR(50),
  appoint_date DATE,
  language_id INT,
  rate_per_hour DECIMAL(18,2),
  is_cdms TINYINT(1) NOT NULL DEFAULT 1,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  is_deactivated TINYINT(1) NOT NULL DEFAULT 0,
  deactivation_date DATETIME,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  UNIQUE KEY (adm_company_id, code)
);

CREATE TABLE mst_vendor (
  mst_vendor_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT NOT NULL,
  code VARCHAR(20) NOT NULL,
  name VARCHAR(200) NOT NULL,
  branch_type VARCHAR(20) NOT NULL DEFAULT 'BRANCH',   -- MAIN or BRANCH
  address1 VARCHAR(300), address2 VARCHAR(300),
  city_name VARCHAR(100),
  mst_state_id INT, mst_district_id INT, mst_tehsil_id INT,
  pincode VARCHAR(10),
  phone VARCHAR(20), mobile VARCHAR(20), email VARCHAR(200),
  gst_no VARCHAR(20),
  contact_person VARCHAR(200),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  KEY (adm_dealer_id)
);

-- Roles, menus and permissions
CREATE TABLE adm_role (
  adm_role_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  code VARCHAR(20) NOT NULL,
  name VARCHAR(100) NOT NULL,
  description VARCHAR(300),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME
);

CREATE TABLE adm_menu (
  adm_menu_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(50) NOT NULL,
  name VARCHAR(100) NOT NULL,
  parent_id INT NOT NULL DEFAULT 0,
  sort_order INT NOT NULL DEFAULT 0,
  url VARCHAR(300),
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

-- Flags 'Y'/'N' as the callers compare them (CanView == "Y")
CREATE TABLE adm_role_menu (
  adm_role_menu_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_role_id INT NOT NULL,
  adm_menu_id INT NOT NULL,
  can_view CHAR(1) NOT NULL DEFAULT 'Y',
  can_add CHAR(1) NOT NULL DEFAULT 'N',
  can_update CHAR(1) NOT NULL DEFAULT 'N',
  can_delete CHAR(1) NOT NULL DEFAULT 'N',
  can_print CHAR(1) NOT NULL DEFAULT 'N',
  UNIQUE KEY (adm_role_id, adm_menu_id)
);

CREATE TABLE mst_language (
  mst_language_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(10), name VARCHAR(50) NOT NULL, description VARCHAR(100),
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

-- Employees (dealer staff and OEM staff)
CREATE TABLE mst_employee (
  mst_employee_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT,
  branch_id INT,
  code VARCHAR(20),
  name VARCHAR(100) NOT NULL,
  last_name VARCHAR(100),
  father_name VARCHAR(100),
  designation VARCHAR(100),
  joindate DATE, birthdate DATE,
  phone VARCHAR(20), email VARCHAR(200),
  aadhar_no VARCHAR(20),
  mst_language_id INT,
  photo VARCHAR(300),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  KEY (adm_dealer_id)
);

CREATE TABLE mst_employee_language (
  mst_employee_id INT NOT NULL,
  mst_language_id INT NOT NULL,
  PRIMARY KEY (mst_employee_id, mst_language_id)
);

-- Users. password holds the plain text at first; the code stores a PBKDF2 hash after a first plain login.
CREATE TABLE adm_user (
  adm_user_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT,
  branch_id INT,
  adm_role_id INT NOT NULL,
  mst_employee_id INT,
  username VARCHAR(100) NOT NULL,
  first_name VARCHAR(100), last_name VARCHAR(100),
  email VARCHAR(200) NOT NULL,
  password VARCHAR(512) NOT NULL,
  mob_number VARCHAR(20),
  usertype VARCHAR(10),
  is_temp_pwd CHAR(1) NOT NULL DEFAULT 'N',
  login_attempt_count INT NOT NULL DEFAULT 0,
  login_count INT NOT NULL DEFAULT 0,
  last_login DATETIME,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  is_deactivated TINYINT(1) NOT NULL DEFAULT 0,
  deactivation_date DATETIME,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  KEY (email), KEY (adm_dealer_id)
);

CREATE TABLE adm_user_otp (
  otp_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_user_id INT NOT NULL,
  otp VARCHAR(200) NOT NULL,
  mob_number VARCHAR(20),
  is_used TINYINT(1) NOT NULL DEFAULT 0,
  c_time DATETIME DEFAULT CURRENT_TIMESTAMP,
  KEY (adm_user_id)
);

CREATE TABLE mst_email_template (
  mst_email_template_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(50) NOT NULL UNIQUE,
  subject_heading VARCHAR(300),
  email_body TEXT,
  email_cc VARCHAR(500), email_bcc VARCHAR(500),
  display_name VARCHAR(100),
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

-- Products, models, variants, colours, materials
CREATE TABLE mst_product (
  mst_product_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20), name VARCHAR(100) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

CREATE TABLE mst_fuel (
  fuel_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20), name VARCHAR(50) NOT NULL
);

CREATE TABLE mst_model (
  mst_model_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  mst_product_id INT,
  code VARCHAR(30) NOT NULL,
  name VARCHAR(100) NOT NULL,
  short_name VARCHAR(50),
  description VARCHAR(300),
  hp VARCHAR(20),
  image_name VARCHAR(300),
  is_competitor TINYINT(1) NOT NULL DEFAULT 0,
  is_service TINYINT(1) NOT NULL DEFAULT 1,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME
);

CREATE TABLE mst_variant (
  mst_variant_id INT AUTO_INCREMENT PRIMARY KEY,
  mst_model_id INT NOT NULL,
  code VARCHAR(30) NOT NULL,
  name VARCHAR(100) NOT NULL,
  description VARCHAR(300),
  fuel_id INT,
  bs_level VARCHAR(20),
  wd VARCHAR(10),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  KEY (mst_model_id)
);

CREATE TABLE mst_color (
  mst_color_id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(20), name VARCHAR(50) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

CREATE TABLE mst_variant_color_price (
  mst_variant_color_price_id INT AUTO_INCREMENT PRIMARY KEY,
  mst_variant_id INT NOT NULL,
  mst_color_id INT NOT NULL,
  mst_state_id INT,
  price DECIMAL(18,2) NOT NULL,
  is_active TINYINT(1) NOT NULL DEFAULT 1
);

-- A material is a sellable item: a tractor (variant + colour) or a spare part
CREATE TABLE mst_material (
  mst_material_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  material_code VARCHAR(40) NOT NULL,
  name VARCHAR(200) NOT NULL,
  description VARCHAR(500),
  material_type VARCHAR(20) NOT NULL DEFAULT 'TRACTOR',  -- TRACTOR, IMPLEMENT, SPARE
  mst_model_id INT, mst_variant_id INT, mst_color_id INT,
  hsn_code VARCHAR(20),
  uom VARCHAR(10) DEFAULT 'NOS',
  mrp DECIMAL(18,2), ndp DECIMAL(18,2), gndp DECIMAL(18,2), sell_price DECIMAL(18,2),
  tax_percent DECIMAL(5,2),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  UNIQUE KEY (material_code)
);

-- Tractors by chassis number, with their status and the branch holding them
CREATE TABLE trn_chassis (
  chassis_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  chasis_no VARCHAR(50) NOT NULL,
  engine_no VARCHAR(50),
  mst_material_id INT,
  mst_model_id INT, mst_variant_id INT, mst_color_id INT,
  plant_code VARCHAR(20),
  manufacturing_month INT, manufacturing_year INT,
  adm_dealer_id INT,
  branch_id INT,
  status VARCHAR(20) NOT NULL DEFAULT 'IN_STOCK',  -- IN_TRANSIT, IN_STOCK, ALLOTTED, SOLD, RETURNED
  grn_date DATETIME,
  invoice_no VARCHAR(50), invoice_date DATETIME,
  mst_customer_id INT,
  sale_date DATETIME,
  reg_no VARCHAR(30),
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  UNIQUE KEY (chasis_no), KEY (adm_dealer_id, branch_id, status)
);

-- Customers
CREATE TABLE mst_customer (
  mst_customer_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT NOT NULL,
  adm_dealer_id INT,
  branch_id INT,
  customer_name VARCHAR(200) NOT NULL,
  father_name VARCHAR(200),
  mob_number VARCHAR(20),
  whatsapp_number VARCHAR(20),
  email VARCHAR(200),
  customer_type_id INT,
  address1 VARCHAR(300),
  mst_state_id INT, mst_district_id INT, mst_tehsil_id INT, mst_village_id INT,
  pincode VARCHAR(10),
  aadhar_number VARCHAR(20),
  gstin_number VARCHAR(20),
  device_key VARCHAR(500),
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  c_by INT, c_time DATETIME DEFAULT CURRENT_TIMESTAMP, u_by INT, u_time DATETIME,
  KEY (mob_number), KEY (adm_dealer_id)
);

-- Common lookups: reference lists grouped by ref_code (customer types, payment modes, id types, ...)
CREATE TABLE adm_reference_list (
  ref_list_id INT AUTO_INCREMENT PRIMARY KEY,
  adm_company_id INT,
  ref_code VARCHAR(50) NOT NULL,
  ref_list_code VARCHAR(50) NOT NULL,
  ref_list_name VARCHAR(200) NOT NULL,
  description VARCHAR(300),
  sort_order INT NOT NULL DEFAULT 0,
  is_active TINYINT(1) NOT NULL DEFAULT 1,
  KEY (ref_code)
);
