-- Sales order, allotment and delivery challan seed rows: OE lookups, finance
-- institutions, the documents' terms, the delivery SMS template, an installer, a dealer logo, and
-- leads and tractors (ids 3001 and up) that the sales order tests and curl runs use.

INSERT INTO mst_oe_make_group (make_group_id, name) VALUES (1, 'Front Tyre'), (2, 'Rear Tyre'), (3, 'Battery');
INSERT INTO mst_oe_make (make_id, make_group_id, name) VALUES
 (1, 1, 'MRF'), (2, 1, 'Apollo'), (3, 2, 'MRF'), (4, 2, 'Birla'), (5, 3, 'Exide'), (6, 3, 'Amaron');
INSERT INTO mst_tyre_type (tyre_type_id, name, size) VALUES
 (1, 'Front 6.00-16', '6.00-16'), (2, 'Rear 13.6-28', '13.6-28'), (3, 'Rear 14.9-28', '14.9-28');

INSERT INTO adm_reference_list (ref_list_id, adm_company_id, ref_code, ref_list_code, ref_list_name, sort_order) VALUES
 (3001, 1, 'FINANCE_INSTITUTION', 'SBI', 'State Bank of India', 1),
 (3002, 1, 'FINANCE_INSTITUTION', 'PNB', 'Punjab National Bank', 2),
 (3003, 1, 'FINANCE_SCHEME', 'KCC', 'Kisan Credit Card', 1);

INSERT INTO sal_terms_conditions (adm_company_id, doc_type, tnc) VALUES
 (1, 'SO', '1. Prices are ex-showroom and subject to change at delivery.\n2. Booking amount is not refundable after allotment.'),
 (1, 'DC', '1. The tractor was received in good condition with the items listed.\n2. Registration and insurance are the customer''s responsibility.');

INSERT INTO mst_sms_template (template_id, template_name, sms_text) VALUES
 ('1107000000000003001', 'DCSMS_APP', 'Dear {0}, congratulations on your new Zalbevan tractor. Get the customer app: Android {1} iOS {2}');

UPDATE adm_dealer d SET d.logo_file_name = 'pam_logo.png' WHERE d.adm_dealer_id = 1;

INSERT INTO mst_employee (mst_employee_id, adm_company_id, adm_dealer_id, branch_id, code, name, last_name, designation,
  phone, email, mst_language_id) VALUES
 (3001, 1, 1, 1, 'E1901', 'Kuldeep', 'Brar', 'Installer', '9814003001', 'installer1@zalbevan.test', 3);
UPDATE mst_employee em SET em.device_key = 'device-installer-3001' WHERE em.mst_employee_id = 3001;
UPDATE mst_employee em SET em.device_key = IFNULL(em.device_key, 'device-dse-5') WHERE em.mst_employee_id = 5;

-- Leads of dealer 1 (salesman 5) in follow-up, ready for a sales order
INSERT INTO pre_enquiry (pre_enquiry_id, adm_company_id, adm_dealer_id, branch_id, enquiry_no, enquiry_date, enquiry_type,
  firstname, lastname, fathername, mob_number, aadhar_number, mst_model_id, exp_delivery_date, address1,
  mst_state_id, mst_district_id, mst_tehsil_id, mst_village_id, pincode, mst_employee_id, is_assigned,
  current_status, current_stage, c_by)
SELECT x.id, 1, 1, 1, CONCAT('D1001/ENQ/SO/', x.id), CURDATE() - INTERVAL 20 DAY, x.typ,
       x.fname, 'Sidhu', 'Mohinder Sidhu', CONCAT('98880', x.id), CONCAT('9000', x.id, '00000'), x.model,
       CURDATE() + INTERVAL 10 DAY, 'Village Road', 1, 1, 1, 1, '141120', 5, 'Y', 'H', 'FOLLOWUP', 2
  FROM (SELECT 3001 AS id, 'TRACTOR' AS typ, 'Amrik' AS fname, 2 AS model UNION ALL SELECT 3002, 'TRACTOR', 'Balvir', 1
        UNION ALL SELECT 3003, 'TRACTOR', 'Charan', 3 UNION ALL SELECT 3004, 'TRACTOR', 'Darshan', 2
        UNION ALL SELECT 3005, 'TRACTOR', 'Ekam', 1 UNION ALL SELECT 3006, 'TRACTOR', 'Fateh', 2
        UNION ALL SELECT 3007, 'TRACTOR', 'Gurdev', 3 UNION ALL SELECT 3008, 'TRACTOR', 'Hardeep', 2
        UNION ALL SELECT 3009, 'FM', 'Inder', 1 UNION ALL SELECT 3010, 'TRACTOR', 'Jasbir', 2
        UNION ALL SELECT 3011, 'TRACTOR', 'Karam', 2 UNION ALL SELECT 3012, 'TRACTOR', 'Lakhbir', 2
        UNION ALL SELECT 3013, 'TRACTOR', 'Manjit', 2 UNION ALL SELECT 3014, 'TRACTOR', 'Navtej', 2) x;
-- a lead already closed as lost
UPDATE pre_enquiry e SET e.current_status = 'LOST', e.current_stage = 'CLOSED', e.end_decision_id = 2,
       e.close_date = CURDATE() - INTERVAL 1 DAY WHERE e.pre_enquiry_id = 3012;

-- Tractors of dealer 1 in stock (received a month ago), one in transit, with their OE items
INSERT INTO trn_chassis (chassis_id, adm_company_id, chasis_no, engine_no, mst_material_id, mst_model_id, mst_variant_id,
  mst_color_id, plant_code, manufacturing_month, manufacturing_year, adm_dealer_id, branch_id, status, grn_date)
SELECT x.id, 1, CONCAT('ZTS', x.id), CONCAT('ZES', x.id), m.mst_material_id, m.mst_model_id, m.mst_variant_id, m.mst_color_id,
       'P100', 10, 2026, 1, x.branch, x.st, CURDATE() - INTERVAL 30 DAY
  FROM (SELECT 3001 AS id, 'ZT45-2WD-RED' AS mat, 1 AS branch, 'IN_STOCK' AS st UNION ALL SELECT 3002, 'ZT45-2WD-RED', 1, 'IN_STOCK'
        UNION ALL SELECT 3003, 'ZT30-2WD-RED', 1, 'IN_STOCK' UNION ALL SELECT 3004, 'ZT55-4WD-BLU', 2, 'IN_STOCK'
        UNION ALL SELECT 3005, 'ZT45-4WD-BLU', 1, 'IN_STOCK' UNION ALL SELECT 3006, 'ZT45-2WD-RED', 1, 'IN_STOCK'
        UNION ALL SELECT 3007, 'ZT30-2WD-BLU', 1, 'IN_STOCK' UNION ALL SELECT 3008, 'ZT45-2WD-RED', 1, 'IN_STOCK'
        UNION ALL SELECT 3009, 'ZT30-4WD-RED', 1, 'IN_STOCK' UNION ALL SELECT 3010, 'ZT45-2WD-BLU', 1, 'IN_STOCK'
        UNION ALL SELECT 3011, 'ZT45-2WD-RED', 1, 'IN_STOCK' UNION ALL SELECT 3012, 'ZT45-2WD-RED', 1, 'IN_TRANSIT'
        UNION ALL SELECT 3013, 'ZT45-2WD-RED', 1, 'IN_STOCK' UNION ALL SELECT 3014, 'ZT45-2WD-RED', 1, 'IN_STOCK') x
  JOIN mst_material m ON m.material_code = x.mat;
-- Their PDIs (the rest came as opening stock, without one): ZTS3001 passed two days after receiving, ZTS3013
-- waits for its PDI, ZTS3014 failed it and had its PDI job card: it waits for the re-PDI
INSERT INTO srv_pdi (adm_company_id, adm_dealer_id, branch_id, chasis_no, grn_id, status, pdi_no, pdi_date, pdi_count, pdi_status, c_by)
VALUES (1, 1, 1, 'ZTS3001', 0, 'D', 'PDI/D1001/03001', CURDATE() - INTERVAL 28 DAY, 0, 1, 2),
       (1, 1, 1, 'ZTS3013', 0, 'P', NULL, NULL, 0, NULL, 2),
       (1, 1, 1, 'ZTS3014', 0, 'P', 'PDI/D1001/03014', CURDATE() - INTERVAL 28 DAY, 1, 0, 2);
INSERT INTO trn_chassis_oe_item (chassis_id, make_group_id, make_id, tyre_type_id, serial_no, specification)
SELECT c.chassis_id, g.grp, g.mk, g.tt, CONCAT(g.pfx, c.chassis_id), g.spec
  FROM trn_chassis c
  CROSS JOIN (SELECT 1 AS grp, 1 AS mk, 1 AS tt, 'FT' AS pfx, '6.00-16 8PR' AS spec UNION ALL SELECT 2, 3, 2, 'RT', '13.6-28 12PR'
              UNION ALL SELECT 3, 5, NULL, 'BT', '12V 88Ah') g
 WHERE c.chassis_id BETWEEN 3001 AND 3012;
