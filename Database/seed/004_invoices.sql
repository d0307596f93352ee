-- Seed rows of the invoices area (ids 4000 and up in tables other areas share):
-- masters the sales documents name, leads with sales orders at each stage (ordered, allotted,
-- delivered) for dealer 1 (and one for dealer 2), their own tractors, a farm machinery item,
-- a receipt, invoice terms, financial years, a warranty coupon.

INSERT INTO mst_finance_scheme (finance_scheme_id, name) VALUES
 (4001, 'State Bank of India - Tractor Loan'), (4002, 'Punjab National Bank - Kisan Loan');

INSERT INTO mst_manufacturer (manufacturer_id, code, name, is_competitor) VALUES (4001, 'MAH', 'Mahindra', 'Y'), (4002, 'SON', 'Sonalika', 'Y');

INSERT INTO mst_oe_make_group (make_group_id, name) VALUES (4001, 'Rear Tyre'), (4002, 'Battery');
INSERT INTO mst_oe_make (make_id, make_group_id, name) VALUES (4001, 4001, 'MRF'), (4002, 4001, 'Apollo'), (4003, 4002, 'Exide');
INSERT INTO mst_tyre_type (tyre_type_id, name, size) VALUES (4001, 'Rear Tyre 13.6-28', '13.6-28');

INSERT INTO mst_financial_year (mst_financial_year_id, code, start_date, end_date) VALUES
 (4001, '2025-26', '2025-04-01', '2026-03-31'), (4002, '2026-27', '2026-04-01', '2027-03-31');

INSERT INTO adm_reference_list (adm_company_id, ref_code, ref_list_code, ref_list_name, sort_order) VALUES
 (1, 'SALE_INVOICE_TNC', 'TNC1', 'Goods once sold will not be taken back.', 1),
 (1, 'SALE_INVOICE_TNC', 'TNC2', 'Subject to local jurisdiction only.', 2);

-- Registration data of the variants (sale certificate)
UPDATE mst_variant SET vehicle_class = 'Agricultural Tractor', cubic_capacity = '2200 cc', cylinders = '3', seat_capacity = '1',
  unladen_weight = '1850 kg', gross_weight = '2600 kg', front_axle = '750 kg', rear_axle = '1850 kg', body_type = 'Open'
 WHERE vehicle_class IS NULL;

-- A farm machinery item
INSERT INTO mst_material (adm_company_id, material_code, name, description, material_type, mst_color_id, hsn_code, uom, mrp, ndp, gndp, sell_price, tax_percent)
VALUES (1, 'FM-RTV-001', 'Rotavator 7 ft', 'Rotavator 7 feet, 42 blades', 'IMPLEMENT', 1, '84322990', 'NOS', 118000.00, 104000.00, 100000.00, 118000.00, 12.00),
       (1, 'ACC-TOP-001', 'Tractor Canopy', 'Sun canopy for ZT models', 'SPARE', NULL, '87089900', 'NOS', 8500.00, 7200.00, 7000.00, 8500.00, 28.00);

-- Tractors of this area: allotted to the sales orders below, and two in stock for transfers
INSERT INTO trn_chassis (adm_company_id, chasis_no, engine_no, mst_material_id, mst_model_id, mst_variant_id, mst_color_id,
  plant_code, manufacturing_month, manufacturing_year, adm_dealer_id, branch_id, status, grn_date)
SELECT 1, x.chasis, REPLACE(x.chasis, 'ZTI', 'ZEI'), m.mst_material_id, m.mst_model_id, m.mst_variant_id, m.mst_color_id,
       'P100', 9, 2026, x.dealer, x.branch, x.status, '2026-10-01'
  FROM (SELECT 'ZTI4000001' AS chasis, 'ZT45-2WD-RED' AS mat, 1 AS dealer, 1 AS branch, 'ALLOTTED' AS status
        UNION ALL SELECT 'ZTI4000002', 'ZT55-2WD-RED', 1, 1, 'ALLOTTED'
        UNION ALL SELECT 'ZTI4000003', 'ZT30-2WD-RED', 1, 2, 'ALLOTTED'
        UNION ALL SELECT 'ZTI4000004', 'ZT45-4WD-RED', 1, 1, 'ALLOTTED'
        UNION ALL SELECT 'ZTI4000005', 'ZT45-2WD-RED', 2, 3, 'ALLOTTED'
        UNION ALL SELECT 'ZTI4000006', 'ZT30-4WD-BLU', 1, 1, 'IN_STOCK'
        UNION ALL SELECT 'ZTI4000007', 'ZT55-4WD-RED', 1, 1, 'IN_STOCK'
        UNION ALL SELECT 'ZTI4000008', 'ZT45-2WD-RED', 1, 1, 'ALLOTTED'
        UNION ALL SELECT 'ZTI4000009', 'ZT30-2WD-RED', 1, 2, 'IN_STOCK'
        UNION ALL SELECT 'ZTI4000021', 'ZT45-2WD-RED', 1, 1, 'IN_STOCK'
        UNION ALL SELECT 'ZTI4000022', 'ZT45-2WD-RED', 1, 1, 'IN_STOCK') x
  JOIN mst_material m ON m.material_code = x.mat;

-- Leads (pre-sales) that reached a sales order; 4021 (test) and 4022 (curl) with tractors ZTI4000021/22 in
-- stock go the whole chain: sales order, allotment, challan, invoice, receipt
INSERT INTO pre_enquiry (pre_enquiry_id, adm_company_id, adm_dealer_id, branch_id, enquiry_no, enquiry_date, enquiry_type,
  mst_customer_id, firstname, lastname, fathername, mob_number, mst_model_id, mst_state_id, mst_district_id, mst_tehsil_id,
  mst_village_id, pincode, address1, mst_employee_id, current_status, current_stage, exp_delivery_date) VALUES
 (4001, 1, 1, 1, 'D1001/ENQ/26-27/04001', '2026-11-02', 'TRACTOR', 1, 'Harpal', 'Singh', 'Kartar Singh', '9888000001', 2, 1, 1, 1, 1, '141120', 'Ward 4', 5, 'H', 'FOLLOWUP', '2026-11-20'),
 (4002, 1, 1, 1, 'D1001/ENQ/26-27/04002', '2026-11-03', 'TRACTOR', 3, 'Baldev', 'Sandhu', 'Nirmal Sandhu', '9888000003', 3, 1, 1, 1, 2, '141107', 'Main Road', 5, 'H', 'FOLLOWUP', '2026-11-22'),
 (4003, 1, 1, 2, 'D1001/ENQ/26-27/04003', '2026-11-04', 'FM', 2, 'Jagdeep', 'Gill', 'Sukhdev Gill', '9888000002', 1, 1, 1, 2, 3, '141401', 'Near Gurdwara', 5, 'W', 'FOLLOWUP', '2026-11-25'),
 (4004, 1, 1, 1, 'D1001/ENQ/26-27/04004', '2026-11-05', 'TRACTOR', 1, 'Harpal', 'Singh', 'Kartar Singh', '9888000001', 2, 1, 1, 1, 1, '141120', 'Ward 4', 5, 'H', 'FOLLOWUP', '2026-12-01'),
 (4005, 1, 2, 3, 'D2001/ENQ/26-27/04005', '2026-11-06', 'TRACTOR', 4, 'Ramesh', 'Kumar', 'Hari Ram', '9896000004', 2, 2, 3, 4, 5, '132114', 'Village Chaupal', NULL, 'H', 'FOLLOWUP', '2026-11-28'),
 (4006, 1, 1, 1, 'D1001/ENQ/26-27/04006', '2026-11-07', 'TRACTOR', 3, 'Baldev', 'Sandhu', 'Nirmal Sandhu', '9888000003', 1, 1, 1, 1, 2, '141107', 'Main Road', 5, 'W', 'FOLLOWUP', '2026-12-10'),
 (4007, 1, 1, 1, 'D1001/ENQ/26-27/04007', '2026-11-08', 'TRACTOR', 1, 'Harpal', 'Singh', 'Kartar Singh', '9888000001', 2, 1, 1, 1, 1, '141120', 'Ward 4', 5, 'H', 'FOLLOWUP', '2026-11-30'),
 (4008, 1, 1, 1, 'D1001/ENQ/26-27/04008', '2026-11-09', 'FM', 2, 'Jagdeep', 'Gill', 'Sukhdev Gill', '9888000002', 1, 1, 1, 2, 3, '141401', 'Near Gurdwara', 5, 'W', 'ENQUIRY', '2026-12-30'),
 (4009, 1, 1, 1, 'D1001/ENQ/26-27/04009', '2026-11-10', 'TRACTOR', 3, 'Baldev', 'Sandhu', 'Nirmal Sandhu', '9888000003', 2, 1, 1, 1, 2, '141107', 'Main Road', 5, 'H', 'FOLLOWUP', '2026-11-30'),
 (4021, 1, 1, 1, 'D1001/ENQ/26-27/04021', '2026-11-12', 'TRACTOR', 1, 'Harpal', 'Singh', 'Kartar Singh', '9888000001', 2, 1, 1, 1, 1, '141120', 'Ward 4', 5, 'H', 'FOLLOWUP', '2026-12-20'),
 (4022, 1, 1, 1, 'D1001/ENQ/26-27/04022', '2026-11-12', 'TRACTOR', 3, 'Baldev', 'Sandhu', 'Nirmal Sandhu', '9888000003', 2, 1, 1, 1, 2, '141107', 'Main Road', 5, 'H', 'FOLLOWUP', '2026-12-20');

-- Sales orders (the sales-order area's tables): 4001, 4002, 4005, 4007, 4009 delivered; 4003 farm
-- machinery delivered; 4004 allotted; 4006 ordered. The price with the accessories (4001: a canopy).
INSERT INTO sal_sales_order (sal_sales_order_id, adm_company_id, adm_dealer_id, branch_id, order_type, sale_order_no, sale_order_date,
  pre_enquiry_id, mst_customer_id, mst_model_id, mst_material_id, amount, expected_payment_date, margin_amount, payment_mode_id,
  finance_scheme_id, finance_institution_village, customer_name, father_name, customer_address, district_id, tehsil_id, village_id,
  pincode, status, c_by)
SELECT x.id, 1, x.dealer, x.branch, x.typ, CONCAT(d.code, '/SO/26-27/0', x.id), x.dt, x.id, e.mst_customer_id, m.mst_model_id,
       m.mst_material_id, x.total - x.acc, '2026-11-30', x.margin, x.pm, x.fs, x.fl,
       TRIM(CONCAT(e.firstname, ' ', e.lastname)), e.fathername, e.address1, e.mst_district_id, e.mst_tehsil_id, e.mst_village_id,
       e.pincode, x.status, 2
  FROM (SELECT 4001 AS id, 1 AS dealer, 1 AS branch, '2026-11-05' AS dt, 'TRACTOR' AS typ, 'ZT45-2WD-RED' AS mat, 4 AS pm, NULL AS fs, NULL AS fl, 690000 AS total, 10240 AS acc, 50000 AS margin, 'DELIVERED' AS status
        UNION ALL SELECT 4002, 1, 1, '2026-11-06', 'TRACTOR', 'ZT55-2WD-RED', 8, 4001, 'Ludhiana', 830000, 0, 100000, 'DELIVERED'
        UNION ALL SELECT 4003, 1, 2, '2026-11-07', 'FM', 'FM-RTV-001', 4, NULL, NULL, 118000, 0, 20000, 'DELIVERED'
        UNION ALL SELECT 4004, 1, 1, '2026-11-08', 'TRACTOR', 'ZT45-4WD-RED', 4, NULL, NULL, 760000, 0, 60000, 'ALLOTTED'
        UNION ALL SELECT 4005, 2, 3, '2026-11-08', 'TRACTOR', 'ZT45-2WD-RED', 4, NULL, NULL, 690000, 0, 40000, 'DELIVERED'
        UNION ALL SELECT 4006, 1, 1, '2026-11-09', 'TRACTOR', 'ZT30-2WD-RED', 5, NULL, NULL, 520000, 0, 30000, 'OPEN'
        UNION ALL SELECT 4007, 1, 1, '2026-11-10', 'TRACTOR', 'ZT30-2WD-RED', 4, NULL, NULL, 520000, 0, 30000, 'DELIVERED'
        UNION ALL SELECT 4009, 1, 1, '2026-11-11', 'TRACTOR', 'ZT45-2WD-RED', 4, NULL, NULL, 690000, 0, 30000, 'DELIVERED') x
  JOIN adm_dealer d ON d.adm_dealer_id = x.dealer
  JOIN pre_enquiry e ON e.pre_enquiry_id = x.id
  JOIN mst_material m ON m.material_code = x.mat;

INSERT INTO sal_sales_order_accessory (sal_sales_order_id, mst_material_id, qty, amount, discount_type, discount_value, net_amount, tax_id, tax_amount)
SELECT 4001, m.mst_material_id, 1, 8500, 'F', 500, 10240, 1, 2240 FROM mst_material m WHERE m.material_code = 'ACC-TOP-001';

INSERT INTO sal_sales_order_file (sal_sales_order_id, adm_company_id, adm_dealer_id, file_name, idtype_id, c_by) VALUES (4001, 1, 1, 'so4001_aadhar.jpg', 12, 2);

-- Allotments (id of the sales order) and delivery challans (id + 10), dealer numbering ALT / DC
INSERT INTO sal_allotment (sal_allotment_id, adm_company_id, adm_dealer_id, branch_id, allotment_type, allotment_no, allotment_date,
  sal_sales_order_id, chassis_id, chasis_no, engine_no, colour, material_code, mst_material_id, status, c_by)
SELECT x.id, 1, so.adm_dealer_id, so.branch_id, so.order_type, CONCAT(d.code, '/ALT/26-27/0', x.id), x.dt, so.sal_sales_order_id,
       ch.chassis_id, IFNULL(ch.chasis_no, ''), ch.engine_no, col.name, m.material_code, m.mst_material_id,
       IF(so.status = 'ALLOTTED', 'ALLOTTED', 'DELIVERED'), 2
  FROM (SELECT 4001 AS id, '2026-11-06' AS dt, 'ZTI4000001' AS chasis
        UNION ALL SELECT 4002, '2026-11-07', 'ZTI4000002'
        UNION ALL SELECT 4003, '2026-11-08', NULL
        UNION ALL SELECT 4004, '2026-11-09', 'ZTI4000004'
        UNION ALL SELECT 4005, '2026-11-09', 'ZTI4000005'
        UNION ALL SELECT 4007, '2026-11-10', 'ZTI4000003'
        UNION ALL SELECT 4009, '2026-11-11', 'ZTI4000008') x
  JOIN sal_sales_order so ON so.sal_sales_order_id = x.id
  JOIN adm_dealer d ON d.adm_dealer_id = so.adm_dealer_id
  LEFT JOIN trn_chassis ch ON ch.chasis_no = x.chasis
  LEFT JOIN mst_color col ON col.mst_color_id = ch.mst_color_id
  JOIN mst_material m ON m.mst_material_id = IFNULL(ch.mst_material_id, so.mst_material_id);

INSERT INTO sal_delivery_challan (sal_delivery_challan_id, adm_company_id, adm_dealer_id, branch_id, challan_type, delivery_no,
  delivery_date, sal_allotment_id, sal_sales_order_id, pre_enquiry_id, mst_customer_id, chassis_id, chasis_no, checklist,
  customer_name, customer_address, status, c_by)
SELECT a.sal_allotment_id + 10, 1, a.adm_dealer_id, a.branch_id, a.allotment_type, CONCAT(d.code, '/DC/26-27/0', a.sal_allotment_id + 10),
       x.dt, a.sal_allotment_id, a.sal_sales_order_id, so.pre_enquiry_id, so.mst_customer_id, a.chassis_id, a.chasis_no, x.checklist,
       so.customer_name, so.customer_address, 'DELIVERED', 2
  FROM (SELECT 4001 AS alt, '2026-11-10' AS dt, '1,2' AS checklist
        UNION ALL SELECT 4002, '2026-11-11', '1'
        UNION ALL SELECT 4003, '2026-11-11', NULL
        UNION ALL SELECT 4005, '2026-11-12', NULL
        UNION ALL SELECT 4007, '2026-11-12', NULL
        UNION ALL SELECT 4009, '2026-11-12', NULL) x
  JOIN sal_allotment a ON a.sal_allotment_id = x.alt
  JOIN sal_sales_order so ON so.sal_sales_order_id = a.sal_sales_order_id
  JOIN adm_dealer d ON d.adm_dealer_id = a.adm_dealer_id;

INSERT INTO sal_delivery_challan_file (sal_delivery_challan_id, adm_company_id, adm_dealer_id, file_name, c_by) VALUES (4011, 1, 1, 'dc4011_photo.jpg', 2);
INSERT INTO sal_allotment_file (sal_allotment_id, adm_company_id, adm_dealer_id, file_name, c_by) VALUES (4001, 1, 1, 'allot4001_pan.jpg', 2);

-- Receipts (as the receipts area takes them) against sales order 4001 (booking) and 4002 (margin)
INSERT INTO rcp_reference_type (rcp_reference_type_id, module_code, ref_kind, name) VALUES
 (4001, 'SAL', 'SALE_ORDER', 'Sale Term'), (4002, 'SAL', 'SALE_INVOICE', 'Sale Invoice');

INSERT INTO rcp_receipt_dncn_hdr (rcp_receipt_dncn_hdr_id, adm_company_id, adm_dealer_id, branch_id, business, receipt_kind, module_code,
  document_no, document_date, reference_type_id, reference_id, receipt_type_id, mst_customer_id, invoice_amount, total_amount,
  payable_amount, c_by) VALUES
 (4001, 1, 1, 1, 'TR', 'RECEIPT', 'SAL', 'D1001/REC/26-27/04001', '2026-11-05', 4001, 4001, 9, 1, 690000, 50000, 640000, 2),
 (4002, 1, 1, 1, 'TR', 'RECEIPT', 'SAL', 'D1001/REC/26-27/04002', '2026-11-06', 4001, 4002, 10, 3, 830000, 100000, 730000, 2);

INSERT INTO rcp_receipt_dncn_dtl (receipt_dncn_hdr_id, payment_mode_id, payment_no, payment_date, received_amount) VALUES
 (4001, 4, NULL, '2026-11-05', 50000), (4002, 6, 'UPI-4002', '2026-11-06', 60000), (4002, 5, 'CHQ-4002', '2026-11-06', 40000);

-- A customer with an e-mail, his tractor sold by dealer 1, and its warranty registration coupon
INSERT INTO mst_customer (adm_company_id, adm_dealer_id, branch_id, customer_name, father_name, mob_number, email, customer_type_id,
  address1, mst_state_id, mst_district_id, mst_tehsil_id, mst_village_id, pincode)
VALUES (1, 1, 1, 'Gurdev Brar', 'Mohan Brar', '9888004010', 'gurdev.brar@mail.test', 1, 'Canal Road', 1, 1, 1, 1, '141120');

INSERT INTO trn_chassis (adm_company_id, chasis_no, engine_no, mst_material_id, mst_model_id, mst_variant_id, mst_color_id,
  plant_code, manufacturing_month, manufacturing_year, adm_dealer_id, branch_id, status, grn_date, invoice_no, invoice_date, mst_customer_id, sale_date)
SELECT 1, 'ZTI4000010', 'ZEI4000010', m.mst_material_id, m.mst_model_id, m.mst_variant_id, m.mst_color_id, 'P100', 7, 2026, 1, 1, 'SOLD',
       '2026-08-01', 'PAM/26-27/4010', '2026-09-15', c.mst_customer_id, '2026-09-15'
  FROM mst_material m JOIN mst_customer c ON c.mob_number = '9888004010'
 WHERE m.material_code = 'ZT45-4WD-BLU';

INSERT INTO trn_warranty_coupon (coupon_no, vin, issue_date, warranty_period_months, warranty_start_date, warranty_end_date,
  warranty_type, warranty_coverage, service_network, remarks, adm_dealer_id, adm_company_id, c_by) VALUES
 ('WRC-4000001', 'ZTI4000010', '2026-09-15', 24, '2026-09-15', '2028-09-14', 'Standard', 'Engine, transmission and hydraulics',
  'All authorised Zalbevan dealers', 'Issued at delivery', 1, 1, 2);
