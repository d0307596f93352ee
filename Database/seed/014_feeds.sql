-- Seed rows for the data feeds and billing data: two dealers of their own (FD14001, FD14002)
-- with customers, tractors, sales orders, allotments, delivery challans, tractor sale invoices, a customer
-- sale return, job cards with invoices and customer-profile feedback rows. Ids 14001 and up.
-- Dates are relative to the day of loading: yesterday (the billing feeds), the 10th of last month (the
-- last-month feeds) and of the month before (the second-last-month feeds).

SET @yday = CURDATE() - INTERVAL 1 DAY;
SET @lm = DATE_FORMAT(CURDATE() - INTERVAL 1 MONTH, '%Y-%m-10');
SET @lm2 = DATE_FORMAT(CURDATE() - INTERVAL 2 MONTH, '%Y-%m-10');
SET @grn = DATE_FORMAT(CURDATE() - INTERVAL 3 MONTH, '%Y-%m-05');
SET @mat45 = (SELECT mst_material_id FROM mst_material WHERE material_code = 'ZT45-2WD-RED');
SET @mat55 = (SELECT mst_material_id FROM mst_material WHERE material_code = 'ZT55-4WD-BLU');

INSERT INTO adm_dealer (adm_dealer_id, adm_company_id, code, oem_dealer_code, name, short_name, owner_name, address1, city_name,
  mst_state_id, mst_district_id, mst_tehsil_id, pincode, mobile, email, territory_manager, area_office_code, area_office_name,
  zonal_office, mst_zone_id, dealer_type, appoint_date) VALUES
 (14001, 1, 'FD14001', '5014001', 'Feeds Agro Sirsa', 'FAS', 'Harpal Singh', 'Hisar Road', 'Sirsa', 2, 3, 4, '132001', '9416014001',
  'fas@dealer.test', 4, 'AO-SRS', 'Sirsa Area Office', 'North Zone', 1, 'Tractor', '2019-04-01'),
 (14002, 1, 'FD14002', '5014002', 'Feeds Tractors Meerut', 'FTM', 'Vikas Tyagi', 'Delhi Road', 'Meerut', 3, 5, 7, '250104', '9412014002',
  'ftm@dealer.test', 4, 'AO-MRT', 'Meerut Area Office', 'Central Zone', 2, 'Tractor', '2020-06-01');

INSERT INTO mst_customer (mst_customer_id, adm_company_id, adm_dealer_id, branch_id, customer_name, father_name, mob_number, customer_type_id,
  address1, mst_state_id, mst_district_id, mst_tehsil_id, mst_village_id, pincode, crop_name, land_size) VALUES
 (14001, 1, 14001, NULL, 'Baldev Feeds', 'Gurnam Singh', '9814014001', 1, 'Main Street', 2, 3, 4, 5, '132114', 'Wheat', 12.50),
 (14002, 1, 14001, NULL, 'Sukhdev Feeds', 'Jagir Singh', '9814014002', 2, 'Canal Road', 2, 3, 5, 6, '132046', 'Paddy', 8.00),
 (14003, 1, 14002, NULL, 'Ramesh Feeds', 'Shyam Lal', '9814014003', 1, 'Mandi Road', 3, 5, 7, 8, '250104', 'Sugarcane', 5.25),
 (14004, 1, 14002, NULL, 'Naresh Feeds', 'Hari Ram', '9814014004', 3, 'Station Road', 3, 5, 7, 8, '250104', 'Potato', 3.00);

-- Tractors: sold and delivered yesterday (14001, 14003), last month (14002, 14007), the month before (14008);
-- 14004 billed yesterday and returned (back in stock); 14005, 14006 in stock.
INSERT INTO trn_chassis (chassis_id, adm_company_id, chasis_no, engine_no, mst_material_id, mst_model_id, mst_variant_id, mst_color_id,
  adm_dealer_id, status, grn_date, invoice_no, invoice_date, mst_customer_id, sale_date) VALUES
 (14001, 1, 'FDCH14001', 'FDEN14001', @mat45, 2, 3, 1, 14001, 'SOLD', @grn, 'FDINV14001', @yday, 14001, @yday),
 (14002, 1, 'FDCH14002', 'FDEN14002', @mat45, 2, 3, 1, 14001, 'SOLD', @grn, 'FDINV14002', @lm, 14002, @lm),
 (14003, 1, 'FDCH14003', 'FDEN14003', @mat55, 3, 6, 2, 14002, 'SOLD', @grn, 'FDINV14003', @yday, 14003, @yday),
 (14004, 1, 'FDCH14004', 'FDEN14004', @mat45, 2, 3, 1, 14001, 'IN_STOCK', @grn, NULL, NULL, NULL, NULL),
 (14005, 1, 'FDCH14005', 'FDEN14005', @mat55, 3, 6, 2, 14001, 'IN_STOCK', @grn, NULL, NULL, NULL, NULL),
 (14006, 1, 'FDCH14006', 'FDEN14006', @mat55, 3, 6, 2, 14002, 'IN_STOCK', @grn, NULL, NULL, NULL, NULL),
 (14007, 1, 'FDCH14007', 'FDEN14007', @mat45, 2, 3, 1, 14002, 'SOLD', @grn, 'FDINV14007', @lm, 14004, @lm),
 (14008, 1, 'FDCH14008', 'FDEN14008', @mat45, 2, 3, 1, 14001, 'SOLD', @grn, 'FDINV14008', @lm2, 14001, @lm2);

-- payment_mode_id: adm_reference_list PAYMENT_MODE (4 Cash, 8 Finance)
INSERT INTO sal_sales_order (sal_sales_order_id, adm_company_id, adm_dealer_id, sale_order_no, sale_order_date, pre_enquiry_id,
  mst_customer_id, mst_model_id, mst_variant_id, mst_material_id, amount, payment_mode_id, customer_name, status) VALUES
 (14001, 1, 14001, 'FDSO14001', @yday - INTERVAL 5 DAY, 0, 14001, 2, 3, @mat45, 585000, 4, 'Baldev Feeds', 'DELIVERED'),
 (14002, 1, 14001, 'FDSO14002', @lm - INTERVAL 5 DAY, 0, 14002, 2, 3, @mat45, 585000, 8, 'Sukhdev Feeds', 'DELIVERED'),
 (14003, 1, 14002, 'FDSO14003', @yday - INTERVAL 5 DAY, 0, 14003, 3, 6, @mat55, 695000, 8, 'Ramesh Feeds', 'DELIVERED'),
 (14007, 1, 14002, 'FDSO14007', @lm - INTERVAL 5 DAY, 0, 14004, 2, 3, @mat45, 585000, 4, 'Naresh Feeds', 'DELIVERED'),
 (14008, 1, 14001, 'FDSO14008', @lm2 - INTERVAL 5 DAY, 0, 14001, 2, 3, @mat45, 585000, 4, 'Baldev Feeds', 'DELIVERED');

INSERT INTO sal_allotment (sal_allotment_id, adm_company_id, adm_dealer_id, allotment_no, allotment_date, sal_sales_order_id, chasis_no, status)
SELECT so.sal_sales_order_id, 1, so.adm_dealer_id, CONCAT('FDAL', so.sal_sales_order_id), so.sale_order_date + INTERVAL 2 DAY,
       so.sal_sales_order_id, CONCAT('FDCH', so.sal_sales_order_id), 'DELIVERED'
  FROM sal_sales_order so WHERE so.sal_sales_order_id BETWEEN 14001 AND 14999;

INSERT INTO sal_delivery_challan (sal_delivery_challan_id, adm_company_id, adm_dealer_id, delivery_no, delivery_date, sal_allotment_id,
  sal_sales_order_id, mst_customer_id, chassis_id, chasis_no, customer_name, status)
SELECT so.sal_sales_order_id, 1, so.adm_dealer_id, CONCAT('FDDC', so.sal_sales_order_id), ch.sale_date + INTERVAL 11 HOUR,
       so.sal_sales_order_id, so.sal_sales_order_id, so.mst_customer_id, ch.chassis_id, ch.chasis_no, so.customer_name, 'DELIVERED'
  FROM sal_sales_order so JOIN trn_chassis ch ON ch.chassis_id = so.sal_sales_order_id
 WHERE so.sal_sales_order_id BETWEEN 14001 AND 14999;

-- Tractor sale invoices (invoice_category NULL); 14004 was returned.
INSERT INTO trn_sale_invoice (trn_sale_invoice_id, adm_company_id, adm_dealer_id, branch_id, business, invoice_no, invoice_date,
  chasis_no, mst_customer_id, total_lines, total_qty, taxable_amount, tax_amount, grand_total, status) VALUES
 (14001, 1, 14001, 14001, 'TR', 'FDINV14001', @yday + INTERVAL 10 HOUR, 'FDCH14001', 14001, 1, 1, 522321.43, 62678.57, 585000, 'DELIVERED'),
 (14002, 1, 14001, 14001, 'TR', 'FDINV14002', @lm + INTERVAL 10 HOUR, 'FDCH14002', 14002, 1, 1, 522321.43, 62678.57, 585000, 'DELIVERED'),
 (14003, 1, 14002, 14002, 'TR', 'FDINV14003', @yday + INTERVAL 9 HOUR, 'FDCH14003', 14003, 1, 1, 620535.71, 74464.29, 695000, 'DELIVERED'),
 (14004, 1, 14001, 14001, 'TR', 'FDINV14004', @yday + INTERVAL 9 HOUR, 'FDCH14004', 14002, 1, 1, 522321.43, 62678.57, 585000, 'RETURNED'),
 (14007, 1, 14002, 14002, 'TR', 'FDINV14007', @lm + INTERVAL 10 HOUR, 'FDCH14007', 14004, 1, 1, 522321.43, 62678.57, 585000, 'DELIVERED'),
 (14008, 1, 14001, 14001, 'TR', 'FDINV14008', @lm2 + INTERVAL 10 HOUR, 'FDCH14008', 14001, 1, 1, 522321.43, 62678.57, 585000, 'DELIVERED'),
 (14009, 1, 14001, 14001, 'TR', 'FDINV14009', @yday + INTERVAL 12 HOUR, 'FDCH14005', 14001, 1, 1, 620535.71, 74464.29, 695000, 'CANCELLED');

INSERT INTO trn_vehicle_return_customer (vehicle_return_customer_id, adm_company_id, adm_dealer_id, branch_id, business, doc_no, chasis_no,
  trn_sale_invoice_id, mst_customer_id, return_type, return_date, srv_remarks, status, action_by, action_time, action_remark) VALUES
 (14001, 1, 14001, 14001, 'TR', 'FDSRR14001', 'FDCH14004', 14004, 14002, 'SR', @yday, 'Customer cancelled the purchase', 'APPROVED', 1,
  @yday + INTERVAL 15 HOUR, 'Approved');

-- Job cards: closed last month with invoices (14001, 14002), closed last month with only a proforma (14003),
-- closed the month before (14004).
INSERT INTO srv_jobcard (srv_jobcard_id, adm_company_id, adm_dealer_id, branch_id, jobcard_no, jobcard_status, cust_id, customer_phone,
  mst_model_id, chasis_no, job_date, jobcard_close_date, hours_driven, est_amount) VALUES
 (14001, 1, 14001, 14001, 'FDJC14001', 'I', 14001, '9814014001', 2, 'FDCH14008', @lm - INTERVAL 2 DAY, @lm + INTERVAL 16 HOUR, 250, 5000),
 (14002, 1, 14001, 14001, 'FDJC14002', 'I', 14002, '9814014002', 2, 'FDCH14002', @lm, @lm + INTERVAL 1 DAY + INTERVAL 12 HOUR, 40, 1500),
 (14003, 1, 14002, 14002, 'FDJC14003', 'P', 14004, '9814014004', 2, 'FDCH14007', @lm, @lm + INTERVAL 2 DAY, 60, 2500),
 (14004, 1, 14001, 14001, 'FDJC14004', 'I', 14001, '9814014001', 2, 'FDCH14008', @lm2, @lm2 + INTERVAL 14 HOUR, 20, 800);

INSERT INTO srv_invoice (srv_invoice_id, adm_company_id, adm_dealer_id, branch_id, jobcard_id, invoice_no, invoice_date, mst_customer_id,
  is_performa, labr_reg_bill, parts_reg_bill, labr_tax_bill, parts_tax_bill, grand_total) VALUES
 (14001, 1, 14001, 14001, 14001, 'FDSI14001', @lm + INTERVAL 17 HOUR, 14001, 'N', 1800, 3000, 324, 540, 5664),
 (14002, 1, 14001, 14001, 14002, 'FDSI14002', @lm + INTERVAL 2 DAY, 14002, 'N', 600, 750, 108, 135, 1593),
 (14003, 1, 14002, 14002, 14003, 'FDSP14003', @lm + INTERVAL 2 DAY, 14004, 'Y', 1000, 1200, 180, 216, 2596),
 (14004, 1, 14001, 14001, 14004, 'FDSI14004', @lm2 + INTERVAL 15 HOUR, 14001, 'N', 500, 200, 90, 36, 826);

-- Customer-profile feedback as fetched from the feedback service.
INSERT INTO customer_profile_summary (Customer_profile_summary_id, exe_tenure, mst_customer_id, customer_name, Phone_number, district, tehsil,
  village, state_name, Dealer_AO, TM_name, TM_employee_code, TM_email, dealer_code, dealer_location, latest_buy_date, feedback_status, Zone_name) VALUES
 (14001, '0-1 year', 14002, 'Sukhdev Feeds', '9814014002', 'Karnal', 'Assandh', 'Salwan', 'Haryana', 'Sirsa Area Office', 'Vikram Chauhan',
  'E0002', 'tm1@zalbevan.test', 'FD14001', 'Sirsa', @lm, 'Satisfied', 'North'),
 (14002, '0-1 year', 14004, 'Naresh Feeds', '9814014004', 'Meerut', 'Mawana', 'Kithore', 'Uttar Pradesh', 'Meerut Area Office', 'Vikram Chauhan',
  'E0002', 'tm1@zalbevan.test', 'FD14002', 'Meerut', @lm, 'Pending', 'Central'),
 (14003, '1-2 years', 14001, 'Baldev Feeds', '9814014001', 'Karnal', 'Karnal', 'Gharaunda', 'Haryana', 'Sirsa Area Office', 'Vikram Chauhan',
  'E0002', 'tm1@zalbevan.test', 'FD14001', 'Sirsa', @lm2, 'Satisfied', 'North');
