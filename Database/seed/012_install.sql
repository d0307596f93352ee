-- Install area seed rows, ids 12001 and up: an installer's login (employee 3001 of the sales
-- seed), installation checklists, delivered tractors and implements with their pending installations,
-- reference services, complaints the call centre registered, complaint remarks, the oil supplier's
-- material codes and document.

INSERT INTO adm_role (adm_role_id, adm_company_id, code, name, description) VALUES
 (12001, 1, 'INST', 'Installer', 'Dealer installer');
INSERT INTO adm_user (adm_user_id, adm_company_id, adm_dealer_id, branch_id, adm_role_id, mst_employee_id, username,
  first_name, last_name, email, password, mob_number, usertype) VALUES
 (12001, 1, 1, 1, 12001, 3001, 'installer1', 'Kuldeep', 'Brar', 'installer1@zalbevan.test', 'Installer1@123', '9814003001', 'EMP');
INSERT INTO mst_employee (mst_employee_id, adm_company_id, adm_dealer_id, branch_id, code, name, last_name, designation, phone) VALUES
 (12002, 1, 1, 1, 'E1902', 'Jaswant', 'Gill', 'Installer', '9814012002');

INSERT INTO mst_install_checklist (mst_install_checklist_id, adm_company_id, mst_material_id, is_machinery, checklist_name, sequence) VALUES
 (12001, 1, NULL, 'N', 'Engine oil, coolant and battery checked', 1),
 (12002, 1, NULL, 'N', 'Operator manual and warranty card handed over', 2),
 (12003, 1, NULL, 'N', 'Customer shown daily maintenance points', 3),
 (12004, 1, NULL, 'Y', 'Implement hitched and levelled', 1),
 (12005, 1, NULL, 'Y', 'Blades and gearbox oil checked', 2),
 (12006, 1, 5001, 'Y', 'Rotavator PTO shaft length set', 3);

-- Sold tractors (dealer 1, branch 1) and implements, their leads and challans
INSERT INTO trn_chassis (chassis_id, adm_company_id, chasis_no, engine_no, mst_material_id, mst_model_id, mst_variant_id,
  mst_color_id, plant_code, manufacturing_month, manufacturing_year, adm_dealer_id, branch_id, status, grn_date, mst_customer_id, sale_date)
SELECT x.id, 1, x.chasis, CONCAT('ZEI', x.id), m.mst_material_id, m.mst_model_id, m.mst_variant_id, m.mst_color_id,
       'P100', 9, 2026, x.dealer, x.branch, 'SOLD', CURDATE() - INTERVAL 40 DAY, x.cust, CURDATE() - INTERVAL 5 DAY
  FROM (SELECT 12001 AS id, 'ZTI12001' AS chasis, 'ZT45-2WD-RED' AS mat, 1 AS dealer, 1 AS branch, 1 AS cust
        UNION ALL SELECT 12002, 'ZTI12002', 'ZT30-2WD-RED', 1, 1, 1 UNION ALL SELECT 12003, 'ZTI12003', 'ZT55-4WD-BLU', 1, 1, 1
        UNION ALL SELECT 12004, 'ZTI12004', 'ZT30-4WD-RED', 1, 1, 1 UNION ALL SELECT 12005, 'ZTI12005', 'ZT45-2WD-RED', 2, 3, 4
        UNION ALL SELECT 12006, 'ZTI12006', 'ZT45-2WD-RED', 1, 1, 1
        UNION ALL SELECT 12101, 'ZRI12101', 'FM-ROT-6', 1, 1, 1 UNION ALL SELECT 12102, 'ZRI12102', 'FM-ROT-6', 1, 1, 1
        UNION ALL SELECT 12103, 'ZRI12103', 'FM-ROT-6', 1, 1, 1) x
  JOIN mst_material m ON m.material_code = x.mat;
UPDATE trn_chassis SET pdi_hours = 3 WHERE chassis_id = 12001;

INSERT INTO pre_enquiry (pre_enquiry_id, adm_company_id, adm_dealer_id, branch_id, enquiry_no, enquiry_date, enquiry_type,
  firstname, lastname, mob_number, mst_model_id, mst_state_id, mst_district_id, mst_tehsil_id, mst_village_id, mst_employee_id,
  is_assigned, current_status, current_stage, mst_customer_id, c_by)
SELECT x.id, 1, x.dealer, x.branch, CONCAT('D1001/ENQ/IN/', x.id), CURDATE() - INTERVAL 30 DAY, x.typ, x.fname, 'Dhillon',
       CONCAT('97790', x.id), 2, 1, 1, 1, 1, 5, 'Y', 'WON', 'CLOSED', 1, 2
  FROM (SELECT 12001 AS id, 1 AS dealer, 1 AS branch, 'TRACTOR' AS typ, 'Gurdev' AS fname UNION ALL SELECT 12002, 1, 1, 'TRACTOR', 'Hakam'
        UNION ALL SELECT 12003, 1, 1, 'TRACTOR', 'Inderjit' UNION ALL SELECT 12004, 1, 1, 'FM', 'Jagtar'
        UNION ALL SELECT 12005, 1, 1, 'TRACTOR', 'Kashmir' UNION ALL SELECT 12006, 2, 3, 'TRACTOR', 'Lakhbir'
        UNION ALL SELECT 12007, 1, 1, 'TRACTOR', 'Mohan') x;

INSERT INTO sal_delivery_challan (sal_delivery_challan_id, adm_company_id, adm_dealer_id, branch_id, challan_type, delivery_no,
  delivery_date, sal_allotment_id, sal_sales_order_id, pre_enquiry_id, mst_customer_id, chassis_id, chasis_no, installer_id,
  install_date, customer_name, customer_address, district_id, village_id, machinery_chasis_no, machinery_installer_id,
  machinery_install_date, status, c_by)
SELECT x.id, 1, x.dealer, x.branch, x.typ, CONCAT(IF(x.dealer = 1, 'D1001', 'D2001'), '/', IF(x.typ = 'FM', 'FDC', 'DC'), '/IN/', x.id),
       CURDATE() - INTERVAL 5 DAY, 0, 0, x.id, 1, c.chassis_id, c.chasis_no, x.inst, CURDATE() + INTERVAL 1 DAY,
       CONCAT(e.firstname, ' Dhillon'), 'Ward 7', 1, 1, x.mach, IF(x.mach IS NULL, NULL, x.inst),
       IF(x.mach IS NULL, NULL, CURDATE() + INTERVAL 2 DAY), 'DELIVERED', 2
  FROM (SELECT 12001 AS id, 1 AS dealer, 1 AS branch, 'TRACTOR' AS typ, 'ZTI12001' AS chasis, 'ZRI12101' AS mach, 3001 AS inst
        UNION ALL SELECT 12002, 1, 1, 'TRACTOR', 'ZTI12002', NULL, 3001
        UNION ALL SELECT 12003, 1, 1, 'TRACTOR', 'ZTI12003', NULL, 3001
        UNION ALL SELECT 12004, 1, 1, 'FM', 'ZRI12102', NULL, 3001
        UNION ALL SELECT 12005, 1, 1, 'TRACTOR', 'ZTI12004', NULL, 3001
        UNION ALL SELECT 12006, 2, 3, 'TRACTOR', 'ZTI12005', NULL, NULL
        UNION ALL SELECT 12007, 1, 1, 'TRACTOR', 'ZTI12006', 'ZRI12103', 12002) x
  JOIN trn_chassis c ON c.chasis_no = x.chasis
  JOIN pre_enquiry e ON e.pre_enquiry_id = x.id;

-- Pending installations: 12001 tractor and 12002 its rotavator, 12003-12005 tractors, 12006 the FM challan's
-- implement, 12007/12008 another installer's
INSERT INTO sal_install_process (sal_install_process_id, sal_delivery_challan_id, installer_id, installation_date, status, is_machinery, c_by) VALUES
 (12001, 12001, 3001, CURDATE() + INTERVAL 1 DAY, 'PENDING', 'N', 2),
 (12002, 12001, 3001, CURDATE() + INTERVAL 2 DAY, 'PENDING', 'Y', 2),
 (12003, 12002, 3001, CURDATE() + INTERVAL 1 DAY, 'PENDING', 'N', 2),
 (12004, 12003, 3001, CURDATE() + INTERVAL 1 DAY, 'PENDING', 'N', 2),
 (12005, 12005, 3001, CURDATE() + INTERVAL 1 DAY, 'PENDING', 'N', 2),
 (12006, 12004, 3001, CURDATE() + INTERVAL 1 DAY, 'PENDING', 'Y', 2),
 (12007, 12007, 12002, CURDATE() + INTERVAL 1 DAY, 'PENDING', 'N', 2),
 (12008, 12007, 12002, CURDATE() + INTERVAL 2 DAY, 'PENDING', 'Y', 2);

-- Services a customer can be referred for
INSERT INTO adm_referfriend (id, reference_id, adm_company_id, code, name, short_name, description) VALUES
 (12001, 1, 1, 'NEWTR', 'New Tractor', 'Tractor', 'Purchase of a new tractor'),
 (12002, 1, 1, 'IMPL', 'Implements', 'Implement', 'Purchase of an implement'),
 (12003, 1, 1, 'SERV', 'Service', 'Service', 'Tractor service and repair'),
 (12004, 2, 1, 'OLD', 'Old Tractor', 'Old', 'Exchange of an old tractor');

INSERT INTO cc_mst_complaint_remark (cc_mst_complaint_remark_id, name) VALUES
 (12001, 'Customer contacted'), (12002, 'Mechanic sent to site'), (12003, 'Part replaced under warranty');

-- Complaints the call centre registered against dealer 1 (and one of dealer 2)
INSERT INTO cc_cust_complaint (cc_cust_complaint_id, adm_company_id, adm_dealer_id, branch_id, complaint_no, complaint_date, is_fm,
  is_sales, mst_customer_id, customer_name, mobile, mst_state_id, mst_district_id, mst_tehsil_id, mst_village_id, chasis_no,
  mst_model_id, purchase_date, hours_run, complaint, complaint_dept, mst_complaint_type_id, complaint_received, status, response,
  response_time, image_name, role) VALUES
 (12001, 1, 1, 1, 'CC/12001', NOW() - INTERVAL 3 HOUR, 'N', 0, 1, 'Harpal Singh', '9888000001', 1, 1, 1, 1, 'ZTC9000001', 2,
  '2026-08-12', 120, 'Hydraulic lift not holding the implement', 'Service', 1, 'Call', 'OPEN', NULL, NULL, NULL, NULL),
 (12002, 1, 1, 1, 'CC/12002', NOW() - INTERVAL 30 HOUR, 'N', 0, 1, 'Harpal Singh', '9888000001', 1, 1, 1, 1, 'ZTC9000001', 2,
  '2026-08-12', 130, 'Service visit not done on time', 'Service', 2, 'Call', 'WORK IN PROGRESS', 'Mechanic assigned',
  NOW() - INTERVAL 20 HOUR, 'cc12002.jpg', 'CDMS'),
 (12003, 1, 1, 1, 'CC/12003', NOW() - INTERVAL 4 DAY, 'N', 0, 1, 'Harpal Singh', '9888000001', 1, 1, 1, 1, 'ZTC9000001', 2,
  '2026-08-12', 90, 'Engine overheating', 'Service', 1, 'Whatsapp', 'OPEN', NULL, NULL, NULL, NULL),
 (12004, 1, 1, 1, 'CC/12004', NOW() - INTERVAL 2 DAY, 'N', 1, 1, 'Harpal Singh', '9888000001', 1, 1, 1, 1, NULL, 2,
  NULL, NULL, 'Quoted price differs from invoice', 'Sales', 2, 'Call', 'OPEN', NULL, NULL, NULL, NULL),
 (12005, 1, 1, 1, 'CC/12005', NOW() - INTERVAL 5 HOUR, 'Y', 0, 1, 'Harpal Singh', '9888000001', 1, 1, 1, 1, 'ZRI12101', NULL,
  NULL, 10, 'Rotavator blades loose', 'Service', 3, 'Call', 'OPEN', NULL, NULL, NULL, NULL),
 (12006, 1, 1, 1, 'CC/12006', NOW() - INTERVAL 60 HOUR, 'Y', 0, 1, 'Harpal Singh', '9888000001', 1, 1, 1, 1, 'ZRI12101', NULL,
  NULL, 12, 'Gearbox oil leaking', 'Service', 3, 'Call', 'OPEN', NULL, NULL, NULL, NULL),
 (12007, 1, 2, 3, 'CC/12007', NOW() - INTERVAL 3 HOUR, 'N', 0, 4, 'Other Dealer Customer', '9416000099', 2, 3, 4, NULL, NULL, 2,
  NULL, 40, 'Clutch hard', 'Service', 1, 'Call', 'OPEN', NULL, NULL, NULL, NULL),
 (12008, 1, 1, 1, 'CC/12008', NOW() - INTERVAL 6 HOUR, 'N', 0, 1, 'Harpal Singh', '9888000001', 1, 1, 1, 1, 'ZTC9000001', 2,
  '2026-08-12', 140, 'Brake noise', 'Service', 1, 'Call', 'OPEN', NULL, NULL, NULL, NULL);

-- The oil supplier's materials (its codes) and the document its invoices are booked under
INSERT INTO mst_material (mst_material_id, adm_company_id, material_code, name, description, material_type, hsn_code, mrp, ndp, gndp,
  sell_price, tax_percent, oil_code) VALUES
 (12001, 1, 'OIL-15W40-5L', 'Engine Oil 15W40 5 L', 'Engine oil 15W40, 5 litre can', 'SPARE', '27101980', 2150.00, 1800.00, 1750.00, 2150.00, 18.00, 'SAV-15W40-5'),
 (12002, 1, 'OIL-GEAR-10L', 'Gear Oil 90 10 L', 'Transmission gear oil 90, 10 litre can', 'SPARE', '27101980', 3400.00, 2900.00, 2800.00, 3400.00, 18.00, 'SAV-GEAR90-10');
INSERT INTO adm_reference_list (ref_list_id, adm_company_id, ref_code, ref_list_code, ref_list_name, sort_order) VALUES
 (12001, 1, 'XML_OIL_DOC', 'SPI', 'Spares purchase invoice (oil supplier)', 1);

-- An OEM complaint raised a week ago on ZTI12003 (dealer 1)
INSERT INTO srv_oem_complaint (srv_oem_complaint_id, adm_company_id, adm_dealer_id, branch_id, complaint_no, complaint_date, chassis_id,
  chasis_no, hour_meter_reading, oem_part_id, oem_supplier_id, oem_part_serial_number, oem_service_center_details, customer_complaint_id,
  dealer_observation_id, tyre_specs, customer_name, mobile, date_of_sale, photos, c_by) VALUES
 (12001, 1, 1, 1, 'D1001/OEM/IN/12001', CURDATE() - INTERVAL 7 DAY, 12003, 'ZTI12003', 42.00, 2, 2, 'NB-12001', 'Northern Bearings, Khanna',
  2, 2, '2', 'Harpal Singh', '9888000001', CURDATE() - INTERVAL 5 DAY, 'oem12001a.jpg|oem12001b.jpg', 2);
