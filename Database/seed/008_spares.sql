-- Spares seed rows. Ids in tables other areas share are 8000 and up.

-- Lookups
INSERT INTO adm_reference_list (ref_list_id, adm_company_id, ref_code, ref_list_code, ref_list_name, sort_order) VALUES
 (8001, 1, 'SPARE_INVOICE_CATEGORY', 'CS', 'Counter Sale', 1),
 (8002, 1, 'SPARE_INVOICE_CATEGORY', 'WS', 'Workshop Sale', 2),
 (8003, 1, 'SPARE_INVOICE_CATEGORY', 'SD', 'Sale to Dealer', 3),
 (8004, 1, 'SPARE_INVOICE_CATEGORY', 'STB', 'Branch Transfer', 4),
 (8005, 1, 'SPARE_INVOICE_CATEGORY', 'STD', 'Dealer Transfer', 5),
 (8011, 1, 'SPARE_PAY_TYPE', 'CASH', 'Cash', 1),
 (8012, 1, 'SPARE_PAY_TYPE', 'CREDIT', 'Credit', 2),
 (8021, 1, 'CUSTOMER_LOYALTY', 'REGULAR', 'Regular', 1),
 (8022, 1, 'CUSTOMER_LOYALTY', 'SILVER', 'Silver', 2),
 (8023, 1, 'CUSTOMER_LOYALTY', 'GOLD', 'Gold', 3),
 (8031, 1, 'SPARE_PURCHASE_RETURN_TYPE', 'DAMAGED', 'Damaged in Transit', 1),
 (8032, 1, 'SPARE_PURCHASE_RETURN_TYPE', 'EXCESS', 'Excess Supply', 2),
 (8041, 1, 'SPARE_SALE_RETURN_TYPE', 'DEFECTIVE', 'Defective Part', 1),
 (8042, 1, 'SPARE_SALE_RETURN_TYPE', 'WRONG', 'Wrong Part Issued', 2);

INSERT INTO spr_order_type (code, name, show_chasis) VALUES
 ('STK', 'Stock Order', 0), ('VOR', 'Vehicle Off Road Order', 1), ('EMR', 'Emergency Order', 0);
INSERT INTO spr_transport_type (spr_transport_type_id, name) VALUES (1, 'By Road'), (2, 'By Courier'), (3, 'By Air');

INSERT INTO spr_doc_terms (doc_kind, tnc) VALUES
 ('ORDER', 'Prices as per the NDP list on the day of invoicing.\nPart numbers not supplied within 30 days lapse.'),
 ('INVOICE', 'Goods once sold are exchanged only against this invoice within 7 days.\nSubject to local jurisdiction.'),
 ('TRANSFER', 'Stock transferred between own locations, not a sale.'),
 ('RETURN', 'Credit is given against the original invoice only.');

-- More spare parts: two tractor parts, a machinery part and one the OEM no longer supplies
INSERT INTO mst_material (mst_material_id, adm_company_id, material_code, name, description, material_type, hsn_code, mrp, ndp, gndp,
  sell_price, tax_percent, alt_part_no, min_order_qty, is_orderable, is_machinery, last_effect_date) VALUES
 (8001, 1, 'SP-FB-004', 'Fan Belt', 'Fan belt, ZT 45/55', 'SPARE', '40103999', 520.00, 430.00, 410.00, 520.00, 18.00, 'ALT-FB-004', 2, 1, 'N', '2026-04-01'),
 (8002, 1, 'SP-HL-005', 'Head Lamp Assembly', 'Head lamp assembly, all ZT models', 'SPARE', '85122010', 1450.00, 1200.00, 1150.00, 1450.00, 28.00, NULL, 1, 1, 'N', '2026-04-01'),
 (8003, 1, 'SP-RB-006', 'Rotavator Blade', 'Rotavator L-blade, machinery', 'SPARE', '84329010', 240.00, 190.00, 180.00, 240.00, 12.00, NULL, 6, 1, 'Y', '2026-04-01'),
 (8004, 1, 'SP-OS-007', 'Old Seal Kit', 'Seal kit, superseded', 'SPARE', '40169320', 300.00, 250.00, 240.00, 300.00, 18.00, NULL, 1, 0, 'N', '2025-04-01');
UPDATE mst_material SET alt_part_no = 'ALT-OF-001', min_order_qty = 5 WHERE material_code = 'SP-OF-001';

-- Stock at the branches (branch 1, 2 of dealer 1; 3, 4 of dealer 2), in the one stock the job cards also move
INSERT INTO trn_spare_stock (adm_dealer_id, branch_id, mst_material_id, stock, bin_no, bin_location, min_stock_qty)
SELECT b.adm_dealer_id, b.mst_vendor_id, m.mst_material_id,
       CASE m.material_code WHEN 'SP-OF-001' THEN 200 WHEN 'SP-AF-002' THEN 120 WHEN 'SP-CP-003' THEN 40 WHEN 'SP-FB-004' THEN 150
                            WHEN 'SP-HL-005' THEN 60 WHEN 'SP-RB-006' THEN 300 ELSE 5 END * IF(b.branch_type = 'MAIN', 1, 0.5),
       CONCAT('B', LPAD(m.mst_material_id MOD 100, 2, '0')), CONCAT('Rack ', b.mst_vendor_id), 5
  FROM mst_vendor b CROSS JOIN mst_material m
 WHERE m.material_type = 'SPARE' AND b.mst_vendor_id IN (1, 2, 3, 4)
ON DUPLICATE KEY UPDATE stock = VALUES(stock), bin_no = VALUES(bin_no), bin_location = VALUES(bin_location), min_stock_qty = VALUES(min_stock_qty);

-- Submitted orders with the OEM's confirmation, invoices and dispatch
INSERT INTO trn_purchase_order (trn_purchase_order_id, adm_company_id, adm_dealer_id, branch_id, doc_no, order_type, order_date, vendor_id,
  total_lines, total_qty, transport_type, grand_total, doc_status, sync_id, sap_order_no, is_machinery, c_by) VALUES
 (8001, 1, 1, 1, 'D1001/SO/26-27/0901', 'STK', '2026-10-05', 1, 3, 19, 1, 10180.00, 'SU', 880001, 'SAP4500901', 'N', 2),
 (8002, 1, 2, 3, 'D2001/SO/26-27/0902', 'STK', '2026-10-08', 1, 1, 12, 1, 2280.00, 'SU', 880002, 'SAP4500902', 'Y', 3);
INSERT INTO trn_purchase_order_line (trn_purchase_order_line_id, purchase_order_id, mst_material_id, qty, ndp, sellprice, mrp, line_net_amount,
  confirm_qty, not_confirm_reason, is_lapsed) VALUES
 (8001, 8001, (SELECT mst_material_id FROM mst_material WHERE material_code = 'SP-OF-001'), 10, 380.00, 450.00, 450.00, 3800.00, 6, 'Stock not available at the OEM', 'Y'),
 (8002, 8001, (SELECT mst_material_id FROM mst_material WHERE material_code = 'SP-AF-002'), 5, 820.00, 980.00, 980.00, 4100.00, 5, NULL, 'N'),
 (8003, 8001, 8001, 4, 430.00, 520.00, 520.00, 1720.00, NULL, NULL, 'N'),
 (8004, 8002, 8003, 12, 190.00, 240.00, 240.00, 2280.00, 12, NULL, 'N');
INSERT INTO spr_oem_invoice (spr_oem_invoice_id, purchase_order_id, invoice_no, invoice_date, delivery_no, delivery_date, dispatched_date,
  transporter_name, lr_no, lr_date) VALUES
 (8001, 8001, 'ZTL/INV/88001', '2026-10-12', 'DLV-77001', '2026-10-12', '2026-10-13', 'Punjab Roadways Cargo', 'LR-55001', '2026-10-13'),
 (8002, 8002, 'ZTL/INV/88002', '2026-10-15', NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO spr_oem_invoice_line (oem_invoice_id, mst_material_id, qty) VALUES
 (8001, (SELECT mst_material_id FROM mst_material WHERE material_code = 'SP-OF-001'), 6), (8001, (SELECT mst_material_id FROM mst_material WHERE material_code = 'SP-AF-002'), 3), (8002, 8003, 12);

INSERT INTO spr_dealer_outstanding (adm_dealer_id, outstanding_amount) VALUES (1, 0), (2, 125000.50);
INSERT INTO adm_dealer_role_map (adm_dealer_id, role_code, mst_employee_id) VALUES (1, 'CADM_CSM', 4), (2, 'CADM_CSM', 4);
INSERT INTO adm_user_device (adm_user_id, device_key, device_type) VALUES (4, 'tm1-device-key-0001', 1);
INSERT INTO mst_notification_content (code, contents, contents_type) VALUES
 ('SPARE_ORDER', 'New spare order from dealer @dealercode, @dealerlocation', 5);

-- Receipts (GRN) at the branches
INSERT INTO trn_inward (trn_inward_id, adm_company_id, adm_dealer_id, branch_id, grn_type, grn_no, grn_date, invoice_no, invoice_date, supplier, c_by) VALUES
 (8001, 1, 1, 1, 'OEM', 'D1001/GRN/26-27/0801', '2026-10-16', 'ZTL/INV/88001', '2026-10-12', 'Zalbevan Tractors Ltd', 2),
 (8002, 1, 1, 1, 'LOCAL', 'D1001/GRN/26-27/0802', '2026-11-02', 'LPC-778', '2026-11-01', 'Ludhiana Parts Company', 2),
 (8003, 1, 2, 3, 'OEM', 'D2001/GRN/26-27/0803', '2026-10-18', 'ZTL/INV/88002', '2026-10-15', 'Zalbevan Tractors Ltd', 3);
INSERT INTO trn_inward_line (trn_inward_line_id, inward_id, mst_material_id, invoice_qty, ndp, sell_price) VALUES
 (8001, 8001, (SELECT mst_material_id FROM mst_material WHERE material_code = 'SP-OF-001'), 6, 380.00, 450.00),
 (8002, 8001, (SELECT mst_material_id FROM mst_material WHERE material_code = 'SP-AF-002'), 3, 820.00, 980.00),
 (8003, 8002, 8001, 20, 430.00, 520.00),
 (8004, 8002, 8002, 4, 1200.00, 1450.00),
 (8005, 8003, 8003, 12, 190.00, 240.00);

-- Job cards the spares desk bills against (tractor and machinery)
INSERT INTO srv_jobcard (srv_jobcard_id, adm_company_id, adm_dealer_id, branch_id, jobcard_no, job_date, cust_id, chasis_no,
  mst_model_id, is_machinery, hours_driven, service_type_id, jobcard_status) VALUES
 (8001, 1, 1, 1, 'D1001/JC/26-27/0801', '2026-11-20 10:30:00', 1, 'ZTC9000001', 2, 0, 410, 1, '1'),
 (8002, 1, 1, 1, 'D1001/JC/26-27/0802', '2026-11-22 09:00:00', 3, NULL, NULL, 1, 55, 1, '1'),
 (8003, 1, 2, 3, 'D2001/JC/26-27/0803', '2026-11-25 11:15:00', 4, 'ZTC9000002', 3, 0, 220, 1, '1');
INSERT INTO srv_jobcard_part_dtl (jobcard_id, part_id, qty, mrp, sell_price, total_amount) VALUES
 (8001, (SELECT mst_material_id FROM mst_material WHERE material_code = 'SP-OF-001'), 1, 450.00, 450.00, 450.00), (8001, 8001, 1, 520.00, 520.00, 520.00), (8002, 8003, 6, 240.00, 240.00, 1440.00),
 (8003, (SELECT mst_material_id FROM mst_material WHERE material_code = 'SP-AF-002'), 1, 980.00, 980.00, 980.00);
INSERT INTO srv_jobcard_job_dtl (jobcard_id, operation_code_id, job_description_id, units, job_rate, is_fixed, disc_value, disc_amount,
  total_amount, tax_id, tax_percent, tax_amount, bill_to, is_fixed_rate, default_rate, hours, sac_code, default_bill_to) VALUES
 (8001, 1, 1, 1.00, 450.00, 'Y', 0, 0, 450.00, 1, 18.00, 81.00, 1, 'Y', 450.00, 1, '998729', 1);
-- complaint groups of the service masters (007_jobcards seed): 7001 Engine, 7003 Electrical
INSERT INTO srv_jobcard_complaint (jobcard_complaint_id, jobcard_id, is_cust_complaint, complaint_group_id, complaint_desc, repeat_compl) VALUES
 (8001, 8001, 'Y', 7001, 'Engine oil leakage', 'N'),
 (8002, 8001, 'N', 7003, 'Head lamp not working', 'N');
INSERT INTO srv_jobcard_observation (jobcard_id, jobcard_complaint_id, act_complaint_desc, observation_desc, remarks) VALUES
 (8001, 8001, 'Oil filter gasket worn', 'Replace oil filter', 'Filter replaced'),
 (8001, 8002, 'Bulb fused', 'Replace head lamp', '');
INSERT INTO srv_jobcard_file (jobcard_id, jobcard_complaint_id, context, image_name) VALUES (8001, 8001, 'C', 'jc8001_leak.jpg');
