INSERT INTO mst_tractor_brand (name, is_competitor) VALUES ('Zalbevan', 'N'), ('Northfield', 'Y'), ('Ridgeway', 'Y'), ('Agrolux', 'Y');
INSERT INTO adm_role (adm_company_id, code, name, description) VALUES
 (1, 'AM', 'Area Manager', 'Company area manager'), (1, 'SH', 'State Head', 'Company state head'), (1, 'ZH', 'Zonal Head', 'Company zonal head');
INSERT INTO mst_employee (mst_employee_id, adm_company_id, code, name, last_name, designation, phone, email) VALUES
 (10001, 1, 'E0101', 'Harish', 'Bansal', 'Area Manager', '9876500101', 'am1@zalbevan.test'),
 (10002, 1, 'E0102', 'Kavita', 'Rao', 'State Head', '9876500102', 'sh1@zalbevan.test'),
 (10003, 1, 'E0103', 'Prakash', 'Menon', 'Zonal Head', '9876500103', 'zh1@zalbevan.test');
INSERT INTO adm_user (adm_user_id, adm_company_id, adm_role_id, mst_employee_id, username, first_name, last_name, email, password, usertype)
SELECT 10000 + r.n, 1, ro.adm_role_id, 10000 + r.n, LOWER(ro.code), e.name, e.last_name, e.email, CONCAT('Mgmt', r.n, '@123'), 'EMP'
FROM (SELECT 1 AS n, 'AM' AS code UNION SELECT 2, 'SH' UNION SELECT 3, 'ZH') r
JOIN adm_role ro ON ro.code = r.code JOIN mst_employee e ON e.mst_employee_id = 10000 + r.n;
UPDATE adm_dealer SET einvoice_username = CONCAT(LOWER(code), '_einv'), einvoice_password = CONCAT('Einv#', code),
  is_einvoice_eligible = IF(adm_dealer_id = 1, 'Y', 'N'), sales_district = CONCAT('SD', LPAD(adm_dealer_id, 2, '0')),
  sales_district_description = city_name, territory_manager = 4, area_manager_id = 10001, state_head_id = 10002, zonal_head_id = 10003;
INSERT INTO mst_product_details (mst_state_id, model, varient_code, rear_tyre, front_tyre, brake, dic, speed_applicability, shifting_pattern,
  clutch, gear_box, msrpto, allindiasouthspeed, steering, dcv, liftcapacity, wd, price)
SELECT s.mst_state_id, m.name, v.code, IF(m.hp > 40, '14.9x28', '12.4x28'), IF(v.wd = '4WD', '8.3x20', '6.0x16'), 'Oil immersed', 'Yes',
  IF(m.hp > 40, '12F+3R', '8F+2R'), 'Side shift', IF(m.hp > 40, 'Dual', 'Single'), IF(m.hp > 40, 'Synchromesh', 'Constant mesh'),
  'MSPTO', 'All India', 'Power', IF(m.hp > 40, 'Yes', 'No'), IF(m.hp > 40, '1800 kg', '1200 kg'), v.wd,
  550000 + m.hp * 5000 + IF(v.wd = '4WD', 60000, 0) + s.mst_state_id * 1000
FROM mst_variant v JOIN mst_model m ON m.mst_model_id = v.mst_model_id CROSS JOIN mst_state s;
INSERT INTO mst_finance_institution (mst_finance_institution_id, mst_finance_mode_id, code, name, description, is_private_bank) VALUES
 (10001, 8, 'NPB', 'Northern Private Bank', 'Private bank tractor loans', 1);
-- May 2025, for the consent count: a link sent, a consent given, and two deliveries of dealer 1 (one to a
-- customer who consented, financed by the private bank).
INSERT INTO consent_link_log (mobile, url, language, apptype, c_time) VALUES ('9800010001', 'http://127.0.0.1/consent', 'en', 'APP', '2025-05-10 10:00:00');
INSERT INTO mst_customer_consent (mst_customer_id, mob_number, is_consent, consent_date) VALUES (10001, '9800010001', 'Y', '2025-05-20 11:00:00');
INSERT INTO sal_sales_order (sal_sales_order_id, adm_company_id, adm_dealer_id, branch_id, sale_order_no, sale_order_date, pre_enquiry_id, mst_customer_id, amount, finance_institution_id, status) VALUES
 (10001, 1, 1, 1, 'D1001/SO/25-26/10001', '2025-05-02', 10001, 10001, 650000, 10001, 'DELIVERED'),
 (10002, 1, 1, 1, 'D1001/SO/25-26/10002', '2025-05-03', 10002, 10002, 700000, NULL, 'DELIVERED');
INSERT INTO sal_delivery_challan (sal_delivery_challan_id, adm_company_id, adm_dealer_id, branch_id, delivery_no, delivery_date, sal_allotment_id, sal_sales_order_id, mst_customer_id) VALUES
 (10001, 1, 1, 1, 'D1001/DC/25-26/10001', '2025-05-12', 10001, 10001, 10001),
 (10002, 1, 1, 1, 'D1001/DC/25-26/10002', '2025-05-13', 10002, 10002, 10002);
