-- Pre-sales seed rows: lead sources, end-result decisions and reasons, SMS templates,
-- a sales executive of dealer 2 for the tests, employees' device keys and managers, Vymo mappings,
-- leads of both dealers (open, due and won), a follow-up discussion, this month's targets and one consent.
-- Lead dates are relative to the load day so the month's statistics have data.

INSERT INTO mst_cc_lead_source (cc_lead_source_id, code, name, is_mobile, sort_order) VALUES
 (1, 101, 'Walk-in', 1, 1),
 (2, 102, 'Field Visit', 1, 2),
 (3, 103, 'Customer Referral', 1, 3),
 (4, 104, 'Call Centre', 0, 4),
 (5, 105, 'Digital Campaign', 1, 5),
 (6, 106, 'Kisan Mela', 1, 6);

INSERT INTO mst_enquiry_decision (decision_id, code, name, closes_as) VALUES
 (1, 'PURCHASED_ZALBEVAN', 'Purchased Zalbevan tractor', 'WON'),
 (2, 'PURCHASED_COMPETITOR', 'Purchased competitor tractor', 'LOST'),
 (3, 'PLAN_DROPPED', 'Dropped the purchase plan', 'DROPPED');

INSERT INTO mst_enquiry_reason (reason_id, code, name) VALUES
 (1, 'PRICE', 'Price'), (2, 'FINANCE', 'Finance not available'), (3, 'BRAND', 'Brand preference'),
 (4, 'DELIVERY', 'Delivery time'), (5, 'RESALE', 'Resale value'), (6, 'OTHER', 'Other');

INSERT INTO mst_sms_template (template_id, template_name, sms_text) VALUES
 ('1107100000000000101', 'New Prospect', 'Dear {name}, thank you for your interest in Zalbevan {model}. Your enquiry number is {enquiry}.'),
 ('1107100000000000102', 'Customer Consent English', 'Dear customer, please give your consent to Zalbevan Tractors to contact you: {0}'),
 ('1107100000000000103', 'Customer Consent Hindi', 'Priya grahak, Zalbevan Tractors ko sampark ki anumati dein: {0}'),
 ('1107100000000000104', 'Customer Consent Punjabi', 'Pyare grahak, Zalbevan Tractors nu sampark di ijazat deo: {0}'),
 ('1107100000000000105', 'Zalbevan Custom Customer SMS', 'Dear customer, thank you for your consent. Zalbevan finance partner will contact you shortly.');

-- A sales executive of dealer 2 (ids in this area's range) for the presales tests: dse2@zalbevan.test / Dse2@123
INSERT INTO mst_employee (mst_employee_id, adm_company_id, adm_dealer_id, branch_id, code, name, last_name, father_name,
  designation, joindate, birthdate, phone, email, aadhar_no, mst_language_id) VALUES
 (2001, 1, 2, 3, 'E2901', 'Pawan', 'Saini', 'Raj Kumar Saini', 'Sales Executive', '2021-05-03', '1995-04-11', '9416000031', 'dse2@zalbevan.test', '777788889999', 2);
INSERT INTO mst_employee_language (mst_employee_id, mst_language_id) VALUES (2001, 1), (2001, 2);
INSERT INTO adm_user (adm_user_id, adm_company_id, adm_dealer_id, branch_id, adm_role_id, mst_employee_id, username,
  first_name, last_name, email, password, mob_number, usertype) VALUES
 (2001, 1, 2, 3, 4, 2001, 'dse2', 'Pawan', 'Saini', 'dse2@zalbevan.test', 'Dse2@123', '9416000031', 'EMP');

-- Device keys for push messages; the sales executives report to their dealer principals
UPDATE mst_employee SET device_key = 'dev-dse2-0001', reporting_employee_id = 3 WHERE mst_employee_id = 2001;
UPDATE mst_employee SET device_key = 'dev-dealer1-0001' WHERE mst_employee_id = 2;
UPDATE mst_employee SET device_key = 'dev-dealer2-0001' WHERE mst_employee_id = 3;
UPDATE mst_employee SET device_key = 'dev-dse1-0001', reporting_employee_id = 2 WHERE mst_employee_id = 5;

INSERT INTO vymo_dealer_mapping (adm_dealer_id, vymo_dealer_id) VALUES (1, 'VYD1001'), (2, 'VYD2001');
INSERT INTO vymo_model_mapping (mst_model_id, vymo_model_id) VALUES (1, 'VYM-ZT30'), (2, 'VYM-ZT45'), (3, 'VYM-ZT55'), (4, 'VYM-ZT75');

-- Leads. 1-3: open leads of the sales executive (dealer 1; 3 is due), 4: won (the sold tractor
-- ZTC9000001), 5-6: open leads of dealer 2's principal.
INSERT INTO pre_enquiry (pre_enquiry_id, adm_company_id, adm_dealer_id, branch_id, enquiry_no, enquiry_date, enquiry_type,
  mst_customer_id, firstname, lastname, mob_number, whatsapp_number, aadhar_number, mst_language_id, mst_model_id,
  exp_delivery_date, city, address1, mst_state_id, mst_district_id, mst_tehsil_id, mst_village_id, pincode,
  next_visit_date, followup_flag, mst_employee_id, is_assigned, assigned_by, finance_mode_id, sync_id,
  cc_lead_source_id, current_status, current_stage, c_by)
VALUES
 (1, 1, 1, 2, 'TMP-1', CURDATE() - INTERVAL 10 DAY, 'TRACTOR', 1, 'Harpal', 'Singh', '9888000001', '9888000001', '900011112222', 3, 2,
  CURDATE() + INTERVAL 5 DAY, 'Ludhiana', 'Ward 4', 1, 1, 1, 1, '141120', CURDATE() + INTERVAL 2 DAY, 1, 5, 'N', NULL, 8,
  1700000000001, 1, 'H+', 'FOLLOWUP', 5),
 (2, 1, 1, 2, 'TMP-2', CURDATE() - INTERVAL 5 DAY, 'TRACTOR', 2, 'Jagdeep', 'Gill', '9888000002', '9888000002', '900022223333', 3, 3,
  CURDATE() + INTERVAL 25 DAY, 'Khanna', 'Near Gurdwara', 1, 1, 2, 3, '141401', CURDATE() + INTERVAL 4 DAY, 1, 5, 'Y', 2, 4,
  1700000000002, 2, 'W', 'ENQUIRY', 2),
 (3, 1, 1, 2, 'TMP-3', CURDATE() - INTERVAL 20 DAY, 'TRACTOR', 3, 'Baldev', 'Sandhu', '9888000003', NULL, '900033334444', 3, 1,
  CURDATE() - INTERVAL 2 DAY, 'Ludhiana', 'Main Road', 1, 1, 1, 2, '141107', NULL, 0, 5, 'N', NULL, 4,
  1700000000003, 6, 'H+', 'ENQUIRY', 5),
 (4, 1, 1, 1, 'TMP-4', '2026-07-20 11:00:00', 'TRACTOR', 1, 'Harpal', 'Singh', '9888000001', '9888000001', '900011112222', 3, 2,
  '2026-08-15', 'Ludhiana', 'Ward 4', 1, 1, 1, 1, '141120', NULL, 0, 5, 'N', NULL, 8,
  1690000000004, 1, 'WON', 'CLOSED', 5),
 (5, 1, 2, 3, 'TMP-5', CURDATE() - INTERVAL 3 DAY, 'TRACTOR', 4, 'Ramesh', 'Kumar', '9896000004', '9896000004', '900044445555', 2, 3,
  CURDATE() + INTERVAL 12 DAY, 'Karnal', 'Village Chaupal', 2, 3, 4, 5, '132114', CURDATE() + INTERVAL 1 DAY, 1, 3, 'N', NULL, 8,
  1700000000005, 2, 'H', 'ENQUIRY', 3),
 (6, 1, 2, 3, 'TMP-6', CURDATE() - INTERVAL 8 DAY, 'TRACTOR', 6, 'Mohit', 'Rana', '9896000006', '9896000006', '900066667777', 2, 4,
  CURDATE() + INTERVAL 60 DAY, 'Karnal', 'Salwan Road', 2, 3, 5, 6, '132046', NULL, 0, 3, 'N', NULL, 4,
  1700000000006, 5, 'C', 'ENQUIRY', 3);

UPDATE pre_enquiry e SET e.end_decision_id = 1, e.end_model_id = 2, e.end_chasis_no = 'ZTC9000001',
       e.purchase_date = '2026-08-12', e.close_date = '2026-08-12 16:00:00', e.end_remarks = 'Delivered ZT 45'
 WHERE e.pre_enquiry_id = 4;

-- Enquiry numbers D..../ENQ/<financial year>/nnnnn in date order per dealer, and the sequences after them
UPDATE pre_enquiry e
  JOIN (SELECT x.pre_enquiry_id,
               ROW_NUMBER() OVER (PARTITION BY x.adm_dealer_id, fn_psl_fin_year(x.enquiry_date)
                                  ORDER BY x.enquiry_date, x.pre_enquiry_id) AS n
          FROM pre_enquiry x) r ON r.pre_enquiry_id = e.pre_enquiry_id
  JOIN adm_dealer d ON d.adm_dealer_id = e.adm_dealer_id
   SET e.enquiry_no = CONCAT(d.code, '/ENQ/', fn_psl_fin_year(e.enquiry_date), '/', LPAD(r.n, 5, '0'));

INSERT INTO pre_doc_sequence (adm_dealer_id, doc_type, fin_year, last_no)
SELECT e.adm_dealer_id, 'ENQ', fn_psl_fin_year(e.enquiry_date), COUNT(*)
  FROM pre_enquiry e GROUP BY e.adm_dealer_id, fn_psl_fin_year(e.enquiry_date);

-- One discussion on lead 1
INSERT INTO pre_enquiry_followup_diary (pre_enquiry_followup_diary_id, diary_code, pre_enquiry_id, visit_date,
  next_followup_date, exp_delivery_date, discussion, sync_id, c_by)
SELECT 1, CONCAT('D1001/FUD/', fn_psl_fin_year(CURDATE() - INTERVAL 3 DAY), '/00001'), 1, CURDATE() - INTERVAL 3 DAY,
       CURDATE() + INTERVAL 2 DAY, CURDATE() + INTERVAL 5 DAY, 'Demo of ZT 45 given at the farm; asked for finance options.',
       1700000000101, 5;
INSERT INTO pre_doc_sequence (adm_dealer_id, doc_type, fin_year, last_no)
VALUES (1, 'FUD', fn_psl_fin_year(CURDATE() - INTERVAL 3 DAY), 1);

-- This month's targets
INSERT INTO pre_employee_target (adm_company_id, adm_dealer_id, mst_employee_id, target_year, target_month,
  enquiry_target, delivery_target, c_by) VALUES
 (1, 1, 5, YEAR(CURDATE()), MONTH(CURDATE()), 10, 3, 2),
 (1, 2, 3, YEAR(CURDATE()), MONTH(CURDATE()), 8, 2, 3);

-- Harpal Singh has consented
INSERT INTO mst_customer_consent (mst_customer_id, mob_number, is_consent, consent_image, consent_date, link_sent_count, last_link_sent)
VALUES (1, '9888000001', 'Y', NULL, '2026-07-21 10:00:00', 1, '2026-07-20 12:00:00');
