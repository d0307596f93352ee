-- Seed rows: one company, two dealers with two branches each, users of several roles,
-- models/variants/materials, tractors in stock at each branch, customers, common lookups.
-- Passwords are plain here; the code stores their PBKDF2 hash after a first plain login.

INSERT INTO adm_company (adm_company_id, code, name, short_name, address1, city_name, mst_state_id, pincode, phone, email, gstnumber, pannumber)
VALUES (1, 'ZTL', 'Zalbevan Tractors Ltd', 'Zalbevan', 'Plot 12, Industrial Area Phase 2', 'Mohali', 1, '160055', '01722000000', 'info@zalbevan.test', '03AAACZ1234A1Z5', 'AAACZ1234A');

INSERT INTO mst_zone (mst_zone_id, code, name) VALUES (1, 'NORTH', 'North'), (2, 'CENTRAL', 'Central');

INSERT INTO mst_state (mst_state_id, code, name, gst_state_code, mst_zone_id) VALUES
 (1, 'PB', 'Punjab', '03', 1),
 (2, 'HR', 'Haryana', '06', 1),
 (3, 'UP', 'Uttar Pradesh', '09', 2);

INSERT INTO mst_district (mst_district_id, mst_state_id, code, name) VALUES
 (1, 1, 'LDH', 'Ludhiana'),
 (2, 1, 'PTA', 'Patiala'),
 (3, 2, 'KNL', 'Karnal'),
 (4, 2, 'PNP', 'Panipat'),
 (5, 3, 'MRT', 'Meerut');

INSERT INTO mst_tehsil (mst_tehsil_id, mst_district_id, code, name) VALUES
 (1, 1, 'LDHE', 'Ludhiana East'),
 (2, 1, 'KHN', 'Khanna'),
 (3, 2, 'RJP', 'Rajpura'),
 (4, 3, 'KNL', 'Karnal'),
 (5, 3, 'ASD', 'Assandh'),
 (6, 4, 'PNP', 'Panipat'),
 (7, 5, 'MWN', 'Mawana');

INSERT INTO mst_village (mst_village_id, mst_tehsil_id, code, name, pincode) VALUES
 (1, 1, 'V001', 'Sahnewal', '141120'),
 (2, 1, 'V002', 'Dehlon', '141107'),
 (3, 2, 'V003', 'Ikolaha', '141401'),
 (4, 3, 'V004', 'Banur', '140601'),
 (5, 4, 'V005', 'Gharaunda', '132114'),
 (6, 5, 'V006', 'Salwan', '132046'),
 (7, 6, 'V007', 'Israna', '132107'),
 (8, 7, 'V008', 'Kithore', '250104');

INSERT INTO mst_pincode (pincode, post, mst_state_id, mst_district_id, mst_tehsil_id) VALUES
 ('141001', 'Ludhiana GPO', 1, 1, 1),
 ('141120', 'Sahnewal', 1, 1, 1),
 ('141107', 'Dehlon', 1, 1, 1),
 ('141401', 'Khanna', 1, 1, 2),
 ('140601', 'Banur', 1, 2, 3),
 ('132001', 'Karnal HO', 2, 3, 4),
 ('132114', 'Gharaunda', 2, 3, 4),
 ('132046', 'Salwan', 2, 3, 5),
 ('132103', 'Panipat HO', 2, 4, 6),
 ('132107', 'Israna', 2, 4, 6),
 ('250104', 'Kithore', 3, 5, 7);

INSERT INTO mst_language (mst_language_id, code, name, description) VALUES
 (1, 'EN', 'English', 'English'), (2, 'HI', 'Hindi', 'Hindi'), (3, 'PA', 'Punjabi', 'Punjabi');

INSERT INTO adm_dealer_type (adm_dealer_type_id, code, name) VALUES
 (1, 'TRACTOR', 'Tractor'), (2, 'FM', 'Farm Machinery');

INSERT INTO adm_dealer (adm_dealer_id, adm_company_id, code, oem_dealer_code, name, short_name, owner_name,
  address1, city_name, mst_state_id, mst_district_id, mst_tehsil_id, pincode, phone, mobile, email,
  dealer_mobile, dealer_email, gstnumber, pannumber, territory_manager, area_office_code, area_office_name,
  zonal_office, mst_zone_id, branch_suffix, firmtype_id, dealer_type, appoint_date, language_id, rate_per_hour)
VALUES
 (1, 1, 'D1001', '5001001', 'Punjab Agro Motors', 'PAM', 'Gurpreet Singh',
  'GT Road, Near Jalandhar Bypass', 'Ludhiana', 1, 1, 1, '141001', '01612400001', '9814000001', 'pam@dealer.test',
  '9814000001', 'pam@dealer.test', '03AABCP1111A1Z1', 'AABCP1111A', 4, 'AO-LDH', 'Ludhiana Area Office',
  'North Zone', 1, 'PA', 1, 'Tractor', '2015-04-01', 3, 450.00),
 (2, 1, 'D2001', '5002001', 'Haryana Tractor House', 'HTH', 'Rajesh Malik',
  'Kunjpura Road', 'Karnal', 2, 3, 4, '132001', '01842200002', '9416000002', 'hth@dealer.test',
  '9416000002', 'hth@dealer.test', '06AABCH2222B1Z2', 'AABCH2222B', 4, 'AO-KNL', 'Karnal Area Office',
  'North Zone', 1, 'HT', 1, 'Tractor', '2017-07-15', 2, 400.00);

-- Branches (mst_vendor): two per dealer
INSERT INTO mst_vendor (mst_vendor_id, adm_company_id, adm_dealer_id, code, name, branch_type, address1, city_name,
  mst_state_id, mst_district_id, mst_tehsil_id, pincode, phone, mobile, email, gst_no, contact_person) VALUES
 (1, 1, 1, 'D1001-01', 'Punjab Agro Motors - Ludhiana', 'MAIN', 'GT Road, Near Jalandhar Bypass', 'Ludhiana', 1, 1, 1, '141001', '01612400001', '9814000001', 'pam@dealer.test', '03AABCP1111A1Z1', 'Gurpreet Singh'),
 (2, 1, 1, 'D1001-02', 'Punjab Agro Motors - Khanna', 'BRANCH', 'Main Bazar, Khanna', 'Khanna', 1, 1, 2, '141401', '01628200011', '9814000011', 'pam.khanna@dealer.test', '03AABCP1111A1Z1', 'Harjit Kaur'),
 (3, 1, 2, 'D2001-01', 'Haryana Tractor House - Karnal', 'MAIN', 'Kunjpura Road', 'Karnal', 2, 3, 4, '132001', '01842200002', '9416000002', 'hth@dealer.test', '06AABCH2222B1Z2', 'Rajesh Malik'),
 (4, 1, 2, 'D2001-02', 'Haryana Tractor House - Panipat', 'BRANCH', 'GT Road, Panipat', 'Panipat', 2, 4, 6, '132103', '01802600012', '9416000012', 'hth.panipat@dealer.test', '06AABCH2222B1Z2', 'Sunil Kumar');

-- Roles
INSERT INTO adm_role (adm_role_id, adm_company_id, code, name, description) VALUES
 (1, 1, 'ADMIN', 'Administrator', 'Company administrator'),
 (2, 1, 'DLR', 'Dealer', 'Dealer principal'),
 (3, 1, 'TMGR', 'Territory Manager', 'Company territory manager'),
 (4, 1, 'DSE', 'Sales Executive', 'Dealer sales executive'),
 (5, 1, 'SADV', 'Service Advisor', 'Dealer service advisor');

INSERT INTO adm_menu (adm_menu_id, code, name, parent_id, sort_order, url) VALUES
 (1, 'DASHBOARD', 'Dashboard', 0, 1, 'Dashboard'),
 (2, 'PRESALES', 'Pre-Sales', 0, 2, NULL),
 (3, 'PRESALES_ENQUIRY', 'Enquiries', 2, 3, 'Presales/Enquiry'),
 (4, 'PRESALES_FOLLOWUP', 'Follow-ups', 2, 4, 'Presales/Followup'),
 (5, 'SALES', 'Sales', 0, 5, NULL),
 (6, 'SALES_ORDER', 'Sales Orders', 5, 6, 'Sales/Order'),
 (7, 'SALES_INVOICE', 'Sales Invoices', 5, 7, 'Sales/Invoice'),
 (8, 'SERVICE', 'Service', 0, 8, NULL),
 (9, 'SERVICE_JOBCARD', 'Job Cards', 8, 9, 'Service/Jobcard'),
 (10, 'SPARES', 'Spares', 0, 10, 'Spares'),
 (11, 'ADMIN', 'Administration', 0, 11, NULL),
 (12, 'ADMIN_USERS', 'Users', 11, 12, 'Admin/Users'),
 (13, 'ADMIN_DEALERS', 'Dealers', 11, 13, 'Admin/Dealers');

-- Administrator: everything
INSERT INTO adm_role_menu (adm_role_id, adm_menu_id, can_view, can_add, can_update, can_delete, can_print)
 SELECT 1, adm_menu_id, 'Y', 'Y', 'Y', 'Y', 'Y' FROM adm_menu;
-- Dealer: all but administration
INSERT INTO adm_role_menu (adm_role_id, adm_menu_id, can_view, can_add, can_update, can_delete, can_print)
 SELECT 2, adm_menu_id, 'Y', 'Y', 'Y', 'N', 'Y' FROM adm_menu WHERE adm_menu_id <= 10;
-- Territory manager: view and print
INSERT INTO adm_role_menu (adm_role_id, adm_menu_id, can_view, can_add, can_update, can_delete, can_print)
 SELECT 3, adm_menu_id, 'Y', 'N', 'N', 'N', 'Y' FROM adm_menu WHERE adm_menu_id IN (1, 2, 3, 4, 5, 6, 7, 8, 9, 13);
-- Sales executive: pre-sales and sales
INSERT INTO adm_role_menu (adm_role_id, adm_menu_id, can_view, can_add, can_update, can_delete, can_print)
 SELECT 4, adm_menu_id, 'Y', 'Y', 'Y', 'N', 'Y' FROM adm_menu WHERE adm_menu_id IN (1, 2, 3, 4, 5, 6);
-- Service advisor: service and spares
INSERT INTO adm_role_menu (adm_role_id, adm_menu_id, can_view, can_add, can_update, can_delete, can_print)
 SELECT 5, adm_menu_id, 'Y', 'Y', 'Y', 'N', 'Y' FROM adm_menu WHERE adm_menu_id IN (1, 8, 9, 10);

-- Employees
INSERT INTO mst_employee (mst_employee_id, adm_company_id, adm_dealer_id, branch_id, code, name, last_name, father_name,
  designation, joindate, birthdate, phone, email, aadhar_no, mst_language_id) VALUES
 (1, 1, NULL, NULL, 'E0001', 'Anil', 'Sharma', 'Ramesh Sharma', 'System Administrator', '2014-01-06', '1984-03-12', '9876500001', 'admin@zalbevan.test', '111122223333', 1),
 (2, 1, 1, 1, 'E1001', 'Gurpreet', 'Singh', 'Balwant Singh', 'Dealer Principal', '2015-04-01', '1975-08-20', '9814000001', 'dealer1@zalbevan.test', '222233334444', 3),
 (3, 1, 2, 3, 'E2001', 'Rajesh', 'Malik', 'Om Prakash Malik', 'Dealer Principal', '2017-07-15', '1978-11-02', '9416000002', 'dealer2@zalbevan.test', '333344445555', 2),
 (4, 1, NULL, NULL, 'E0002', 'Vikram', 'Chauhan', 'Mahesh Chauhan', 'Territory Manager', '2016-02-01', '1986-06-25', '9876500004', 'tm1@zalbevan.test', '444455556666', 2),
 (5, 1, 1, 2, 'E1002', 'Manpreet', 'Kaur', 'Jaswinder Singh', 'Sales Executive', '2019-09-10', '1993-01-14', '9814000021', 'dse1@zalbevan.test', '555566667777', 3),
 (6, 1, 2, 4, 'E2002', 'Sandeep', 'Yadav', 'Krishan Yadav', 'Service Advisor', '2020-03-02', '1990-12-05', '9416000022', 'service2@zalbevan.test', '666677778888', 2);

INSERT INTO mst_employee_language (mst_employee_id, mst_language_id) VALUES
 (1, 2), (2, 1), (2, 2), (3, 1), (4, 1), (5, 1), (5, 2), (6, 1);

-- Users (plain passwords at first)
INSERT INTO adm_user (adm_user_id, adm_company_id, adm_dealer_id, branch_id, adm_role_id, mst_employee_id, username,
  first_name, last_name, email, password, mob_number, usertype) VALUES
 (1, 1, NULL, NULL, 1, 1, 'admin', 'Anil', 'Sharma', 'admin@zalbevan.test', 'Admin@123', '9876500001', 'EMP'),
 (2, 1, 1, 1, 2, 2, 'dealer1', 'Gurpreet', 'Singh', 'dealer1@zalbevan.test', 'Dealer1@123', '9814000001', 'DLR'),
 (3, 1, 2, 3, 2, 3, 'dealer2', 'Rajesh', 'Malik', 'dealer2@zalbevan.test', 'Dealer2@123', '9416000002', 'DLR'),
 (4, 1, NULL, NULL, 3, 4, 'tm1', 'Vikram', 'Chauhan', 'tm1@zalbevan.test', 'Tm1@123', '9876500004', 'EMP'),
 (5, 1, 1, 2, 4, 5, 'dse1', 'Manpreet', 'Kaur', 'dse1@zalbevan.test', 'Dse1@123', '9814000021', 'EMP'),
 (6, 1, 2, 4, 5, 6, 'service2', 'Sandeep', 'Yadav', 'service2@zalbevan.test', 'Service2@123', '9416000022', 'EMP');

INSERT INTO mst_email_template (code, subject_heading, email_body, email_cc, email_bcc, display_name) VALUES
 ('DLR_LOGIN_OTP', 'CDMS login OTP', 'Dear Dealer,<br/>Your one-time password for CDMS login is <b>@OTP@</b>. It is valid for 10 minutes.', '', '', 'Zalbevan CDMS');
-- The monthly dealer report mail, id 2 as the report asks; [DealerName], [ReportName] and [Date] are filled in when it is sent
INSERT INTO mst_email_template (mst_email_template_id, code, subject_heading, email_body, email_cc, email_bcc, display_name) VALUES
 (2, 'DLR_MONTHLY_REPORT', 'Monthly Dealer Report', 'Dear [DealerName],<br/>Please find attached the [ReportName] sent on [Date].<br/><br/>Regards,<br/>Zalbevan CDMS', '', '', 'Zalbevan CDMS');

-- Products, models, variants, colours, materials
INSERT INTO mst_product (mst_product_id, code, name) VALUES (1, 'TRACTOR', 'Tractor'), (2, 'IMPLEMENT', 'Implement');

INSERT INTO mst_fuel (fuel_id, code, name) VALUES (1, 'DSL', 'Diesel'), (2, 'CNG', 'CNG');

INSERT INTO mst_model (mst_model_id, adm_company_id, mst_product_id, code, name, short_name, description, hp, image_name) VALUES
 (1, 1, 1, 'ZT30', 'ZT 30', 'ZT30', 'Zalbevan ZT 30 HP', '30', 'zt30.png'),
 (2, 1, 1, 'ZT45', 'ZT 45', 'ZT45', 'Zalbevan ZT 45 HP', '45', 'zt45.png'),
 (3, 1, 1, 'ZT55', 'ZT 55', 'ZT55', 'Zalbevan ZT 55 HP', '55', 'zt55.png'),
 (4, 1, 1, 'ZT75', 'ZT 75', 'ZT75', 'Zalbevan ZT 75 HP', '75', 'zt75.png');

INSERT INTO mst_variant (mst_variant_id, mst_model_id, code, name, description, fuel_id, bs_level, wd) VALUES
 (1, 1, 'ZT30-2WD', 'ZT 30 2WD', 'ZT 30 two-wheel drive', 1, 'TREM IV', '2WD'),
 (2, 1, 'ZT30-4WD', 'ZT 30 4WD', 'ZT 30 four-wheel drive', 1, 'TREM IV', '4WD'),
 (3, 2, 'ZT45-2WD', 'ZT 45 2WD', 'ZT 45 two-wheel drive', 1, 'TREM IV', '2WD'),
 (4, 2, 'ZT45-4WD', 'ZT 45 4WD', 'ZT 45 four-wheel drive', 1, 'TREM IV', '4WD'),
 (5, 3, 'ZT55-2WD', 'ZT 55 2WD', 'ZT 55 two-wheel drive', 1, 'TREM IV', '2WD'),
 (6, 3, 'ZT55-4WD', 'ZT 55 4WD', 'ZT 55 four-wheel drive', 1, 'TREM IV', '4WD'),
 (7, 4, 'ZT75-4WD', 'ZT 75 4WD', 'ZT 75 four-wheel drive', 1, 'TREM V', '4WD');

INSERT INTO mst_color (mst_color_id, code, name) VALUES (1, 'RED', 'Red'), (2, 'BLU', 'Blue');

-- One tractor material per variant and colour; price = variant base (+ 5000 for blue)
INSERT INTO mst_material (adm_company_id, material_code, name, description, material_type, mst_model_id, mst_variant_id, mst_color_id,
  hsn_code, mrp, ndp, gndp, sell_price, tax_percent)
SELECT 1, CONCAT(v.code, '-', c.code), CONCAT(v.name, ' ', c.name), CONCAT(v.description, ', ', c.name),
       'TRACTOR', v.mst_model_id, v.mst_variant_id, c.mst_color_id, '87019200',
       b.price + IF(c.code = 'BLU', 5000, 0),
       ROUND((b.price + IF(c.code = 'BLU', 5000, 0)) * 0.92, 2),
       ROUND((b.price + IF(c.code = 'BLU', 5000, 0)) * 0.90, 2),
       b.price + IF(c.code = 'BLU', 5000, 0), 12.00
  FROM mst_variant v
  JOIN (SELECT 1 AS id, 520000 AS price UNION ALL SELECT 2, 585000 UNION ALL SELECT 3, 690000 UNION ALL SELECT 4, 760000
        UNION ALL SELECT 5, 830000 UNION ALL SELECT 6, 915000 UNION ALL SELECT 7, 1250000) b ON b.id = v.mst_variant_id
  CROSS JOIN mst_color c
 ORDER BY v.mst_variant_id, c.mst_color_id;

INSERT INTO mst_variant_color_price (mst_variant_id, mst_color_id, mst_state_id, price)
SELECT m.mst_variant_id, m.mst_color_id, s.mst_state_id, m.sell_price
  FROM mst_material m CROSS JOIN mst_state s WHERE m.material_type = 'TRACTOR';

-- A few spare parts
INSERT INTO mst_material (adm_company_id, material_code, name, description, material_type, hsn_code, mrp, ndp, gndp, sell_price, tax_percent) VALUES
 (1, 'SP-OF-001', 'Engine Oil Filter', 'Engine oil filter, all ZT models', 'SPARE', '84212300', 450.00, 380.00, 360.00, 450.00, 18.00),
 (1, 'SP-AF-002', 'Air Filter Element', 'Air filter element, ZT 30/45', 'SPARE', '84213100', 980.00, 820.00, 790.00, 980.00, 18.00),
 (1, 'SP-CP-003', 'Clutch Plate', 'Clutch plate 11 inch', 'SPARE', '87089300', 3650.00, 3100.00, 2980.00, 3650.00, 28.00);

-- Customers (customer_type_id: adm_reference_list CUSTOMER_TYPE)
INSERT INTO mst_customer (mst_customer_id, adm_company_id, adm_dealer_id, branch_id, customer_name, father_name, mob_number,
  whatsapp_number, email, customer_type_id, address1, mst_state_id, mst_district_id, mst_tehsil_id, mst_village_id, pincode, aadhar_number) VALUES
 (1, 1, 1, 1, 'Harpal Singh', 'Kartar Singh', '9888000001', '9888000001', NULL, 1, 'Ward 4', 1, 1, 1, 1, '141120', '900011112222'),
 (2, 1, 1, 2, 'Jagdeep Gill', 'Sukhdev Gill', '9888000002', '9888000002', NULL, 1, 'Near Gurdwara', 1, 1, 2, 3, '141401', '900022223333'),
 (3, 1, 1, 1, 'Baldev Sandhu', 'Nirmal Sandhu', '9888000003', NULL, NULL, 2, 'Main Road', 1, 1, 1, 2, '141107', '900033334444'),
 (4, 1, 2, 3, 'Ramesh Kumar', 'Hari Ram', '9896000004', '9896000004', NULL, 1, 'Village Chaupal', 2, 3, 4, 5, '132114', '900044445555'),
 (5, 1, 2, 4, 'Suresh Jaglan', 'Dharam Singh', '9896000005', NULL, NULL, 1, 'Israna Mandi', 2, 4, 6, 7, '132107', '900055556666'),
 (6, 1, 2, 3, 'Mohit Rana', 'Satbir Rana', '9896000006', '9896000006', 'mohit.rana@mail.test', 2, 'Salwan Road', 2, 3, 5, 6, '132046', '900066667777');

-- Tractors: three in stock at each branch, one sold per dealer
INSERT INTO trn_chassis (adm_company_id, chasis_no, engine_no, mst_material_id, mst_model_id, mst_variant_id, mst_color_id,
  plant_code, manufacturing_month, manufacturing_year, adm_dealer_id, branch_id, status, grn_date)
SELECT 1, CONCAT('ZTC', LPAD(x.n, 7, '0')), CONCAT('ZTE', LPAD(x.n, 7, '0')), m.mst_material_id, m.mst_model_id, m.mst_variant_id, m.mst_color_id,
       'P100', 10, 2026, b.adm_dealer_id, b.mst_vendor_id, 'IN_STOCK', '2026-11-05'
  FROM (SELECT 1 AS n, 1 AS branch, 'ZT30-2WD-RED' AS mat UNION ALL SELECT 2, 1, 'ZT45-2WD-RED' UNION ALL SELECT 3, 1, 'ZT55-4WD-BLU'
        UNION ALL SELECT 4, 2, 'ZT30-4WD-RED' UNION ALL SELECT 5, 2, 'ZT45-4WD-BLU' UNION ALL SELECT 6, 2, 'ZT75-4WD-RED'
        UNION ALL SELECT 7, 3, 'ZT30-2WD-BLU' UNION ALL SELECT 8, 3, 'ZT45-2WD-RED' UNION ALL SELECT 9, 3, 'ZT55-2WD-RED'
        UNION ALL SELECT 10, 4, 'ZT45-4WD-RED' UNION ALL SELECT 11, 4, 'ZT55-4WD-RED' UNION ALL SELECT 12, 4, 'ZT75-4WD-BLU') x
  JOIN mst_material m ON m.material_code = x.mat
  JOIN mst_vendor b ON b.mst_vendor_id = x.branch
 ORDER BY x.n;

INSERT INTO trn_chassis (adm_company_id, chasis_no, engine_no, mst_material_id, mst_model_id, mst_variant_id, mst_color_id,
  plant_code, manufacturing_month, manufacturing_year, adm_dealer_id, branch_id, status, grn_date, invoice_no, invoice_date, mst_customer_id, sale_date)
SELECT 1, x.chasis, x.engine, m.mst_material_id, m.mst_model_id, m.mst_variant_id, m.mst_color_id,
       'P100', 6, 2026, b.adm_dealer_id, b.mst_vendor_id, 'SOLD', '2026-07-01', x.inv, x.dt, x.cust, x.dt
  FROM (SELECT 'ZTC9000001' AS chasis, 'ZTE9000001' AS engine, 1 AS branch, 'ZT45-2WD-RED' AS mat, 'PAM/25-26/0001' AS inv, '2026-08-12' AS dt, 1 AS cust
        UNION ALL SELECT 'ZTC9000002', 'ZTE9000002', 3, 'ZT55-2WD-RED', 'HTH/25-26/0001', '2026-09-03', 4) x
  JOIN mst_material m ON m.material_code = x.mat
  JOIN mst_vendor b ON b.mst_vendor_id = x.branch;

-- Reference lists
INSERT INTO adm_reference_list (ref_list_id, adm_company_id, ref_code, ref_list_code, ref_list_name, sort_order) VALUES
 (1, 1, 'CUSTOMER_TYPE', 'FARMER', 'Farmer', 1),
 (2, 1, 'CUSTOMER_TYPE', 'COMMERCIAL', 'Commercial', 2),
 (3, 1, 'CUSTOMER_TYPE', 'GOVT', 'Government', 3),
 (4, 1, 'PAYMENT_MODE', 'CASH', 'Cash', 1),
 (5, 1, 'PAYMENT_MODE', 'CHEQUE', 'Cheque', 2),
 (6, 1, 'PAYMENT_MODE', 'UPI', 'UPI', 3),
 (7, 1, 'PAYMENT_MODE', 'NEFT', 'NEFT/RTGS', 4),
 (8, 1, 'PAYMENT_MODE', 'FINANCE', 'Finance', 5),
 (9, 1, 'SALES_RECEIPT_TYPE', 'BOOKING', 'Booking Amount', 1),
 (10, 1, 'SALES_RECEIPT_TYPE', 'MARGIN', 'Margin Money', 2),
 (11, 1, 'SALES_RECEIPT_TYPE', 'FULL', 'Full Payment', 3),
 (12, 1, 'ID_TYPE', 'AADHAR', 'Aadhaar Card', 1),
 (13, 1, 'ID_TYPE', 'PAN', 'PAN Card', 2),
 (14, 1, 'ID_TYPE', 'VOTER', 'Voter ID', 3),
 (15, 1, 'ID_TYPE', 'DL', 'Driving Licence', 4);
