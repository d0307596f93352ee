-- Service job cards and invoices: service masters, spares stock, sold tractors that come for service
INSERT INTO srv_mst_complaint_group (complaint_group_id, name) VALUES (7001, 'Engine'), (7002, 'Hydraulics'), (7003, 'Electrical');
INSERT INTO srv_mst_complaint (complaint_id, complaint_group_id, name) VALUES
 (7001, 7001, 'Engine overheating'), (7002, 7001, 'Black smoke'), (7003, 7002, 'Lift not holding load'),
 (7004, 7003, 'Battery not charging');
INSERT INTO srv_mst_observation (observation_id, name) VALUES (7001, 'Radiator clogged'), (7002, 'Injector worn'), (7003, 'Seal leaking');
INSERT INTO srv_mst_operation (operation_code_id, code, name, hours, default_rate, is_fixed_rate, sac_code, tax_id, tax_percent, default_bill_to) VALUES
 (7001, 'OP-RAD-CLN', 'Radiator cleaning', 1, 450.00, 'Y', '998729', 1, 18.00, 1),
 (7002, 'OP-INJ-CAL', 'Injector calibration', 2, 900.00, 'Y', '998729', 1, 18.00, 1),
 (7003, 'OP-HYD-SEAL', 'Hydraulic seal replacement', 3, 1350.00, 'Y', '998729', 1, 18.00, 2),
 (7004, 'OP-FREE-SRV', 'Free service labour', 2, 0.00, 'Y', '998729', 1, 18.00, 3);
INSERT INTO srv_mst_service_type (service_type_id, job_type_id, name) VALUES (1, 1, 'Free Service'), (2, 1, 'Paid Service'), (3, 2, 'Repair');
INSERT INTO srv_mst_service_subtype (service_subtype_id, service_type_id, name, due_hours, due_days) VALUES
 (1, 1, '1st Free Service', 50, 30), (2, 1, '2nd Free Service', 250, 180), (3, 2, 'Periodic Service', 500, 365), (4, 3, 'Breakdown', NULL, NULL);
INSERT INTO srv_mst_checklist (gen_chklst_id, name) VALUES (7001, 'Toolkit'), (7002, 'Owner manual'), (7003, 'Top link');
INSERT INTO adm_reference_list (ref_list_id, adm_company_id, ref_code, ref_list_code, ref_list_name, sort_order) VALUES
 (7001, 1, 'WARRANTY_TYPE', 'STD', 'Standard Warranty', 1), (7002, 1, 'WARRANTY_TYPE', 'EXT', 'Extended Warranty', 2);

-- Spares (seeded in core: SP-OF-001, SP-AF-002, SP-CP-003) in stock at the branches
INSERT INTO trn_spare_stock (adm_dealer_id, branch_id, mst_material_id, stock, min_stock_qty, min_order_qty)
SELECT b.adm_dealer_id, b.mst_vendor_id, m.mst_material_id, 20, 5, 2
  FROM mst_material m CROSS JOIN mst_vendor b WHERE m.material_type = 'SPARE';

-- Sold tractors of the first dealer's customers that come in for service
INSERT INTO trn_chassis (adm_company_id, chasis_no, engine_no, mst_material_id, mst_model_id, mst_variant_id, mst_color_id,
  plant_code, manufacturing_month, manufacturing_year, adm_dealer_id, branch_id, status, grn_date, invoice_no, invoice_date, mst_customer_id, sale_date, reg_no)
SELECT 1, x.chasis, x.engine, m.mst_material_id, m.mst_model_id, m.mst_variant_id, m.mst_color_id,
       'P100', 3, 2026, 1, 1, 'SOLD', '2026-04-01', x.inv, x.dt, x.cust, x.dt, x.reg
  FROM (SELECT 'ZTC7000001' AS chasis, 'ZTE7000001' AS engine, 'ZT45-2WD-RED' AS mat, 'PAM/26-27/7001' AS inv, '2026-05-10' AS dt, 1 AS cust, 'PB10AB7001' AS reg
        UNION ALL SELECT 'ZTC7000002', 'ZTE7000002', 'ZT30-2WD-RED', 'PAM/26-27/7002', '2026-06-15', 3, 'PB10AB7002'
        UNION ALL SELECT 'ZTC7000003', 'ZTE7000003', 'ZT55-4WD-BLU', 'PAM/26-27/7003', '2026-07-20', 1, 'PB10AB7003'
        UNION ALL SELECT 'ZTC7000004', 'ZTE7000004', 'ZT45-2WD-RED', 'PAM/26-27/7004', '2026-08-25', 3, 'PB10AB7004') x
  JOIN mst_material m ON m.material_code = x.mat;
