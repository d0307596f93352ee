-- Warranty area seed rows, ids 13001 and up: warranty types, identifications and goodwill
-- reasons; job cards of sold tractors (with job and part lines) to claim warranty on, one of farm machinery;
-- sold tractors to follow up, one with a missed appointment; allotments (tractor and implement) awaiting
-- delivery readiness; dealer 1 is e-invoice eligible.
INSERT INTO adm_reference_list (ref_list_id, adm_company_id, ref_code, ref_list_code, ref_list_name, sort_order, is_outside) VALUES
 (13001, 1, 'WARRANTY_TYPE', 'WAR', 'Warranty', 1, 'N'),
 (13002, 1, 'WARRANTY_TYPE', 'GW', 'Goodwill', 2, 'N'),
 (13003, 1, 'WARRANTY_TYPE', 'PDI', 'P.D.I', 3, 'N'),
 (13011, 1, 'WARRANTY_IDENTIFICATION', 'CUST', 'Reported by customer', 1, 'N'),
 (13012, 1, 'WARRANTY_IDENTIFICATION', 'MECH', 'Found by mechanic', 2, 'N'),
 (13021, 1, 'GW_REASON', 'LOYAL', 'Loyal customer', 1, 'N'),
 (13022, 1, 'GW_REASON', 'REPEAT', 'Repeat failure', 2, 'N');

UPDATE adm_dealer SET einvoice_eligible = 1 WHERE adm_dealer_id = 1;

-- Sold tractors of dealer 1, branch 1 (besides ZTC9000001 of the core seed)
INSERT INTO trn_chassis (chassis_id, adm_company_id, chasis_no, engine_no, mst_material_id, mst_model_id, mst_variant_id, mst_color_id,
  plant_code, manufacturing_month, manufacturing_year, adm_dealer_id, branch_id, status, grn_date, invoice_no, invoice_date, mst_customer_id, sale_date)
SELECT x.id, 1, x.chasis, x.engine, m.mst_material_id, m.mst_model_id, m.mst_variant_id, m.mst_color_id, 'P100', 1, 2026, 1, 1, 'SOLD',
       '2026-01-10', x.inv, x.dt, x.cust, x.dt
  FROM (SELECT 13001 AS id, 'ZTC1300001' AS chasis, 'ZTE1300001' AS engine, 'ZT30-2WD-RED' AS mat, 'PAM/25-26/1301' AS inv, '2026-02-01' AS dt, 2 AS cust
        UNION ALL SELECT 13002, 'ZTC1300002', 'ZTE1300002', 'ZT45-2WD-RED', 'PAM/25-26/1302', '2026-03-01', 1) x
  JOIN mst_material m ON m.material_code = x.mat;

-- Job cards to claim warranty on (13001, 13002 tractor; 13003 farm machinery)
INSERT INTO srv_jobcard (srv_jobcard_id, adm_company_id, adm_dealer_id, branch_id, is_machinery, jobcard_no, jobcard_status, cust_id,
  mst_model_id, chasis_no, engine_no, job_date, jobcard_close_date, hours_driven, job_type_id, service_type_id, service_due_date, service_hours, is_warranty)
SELECT x.id, 1, 1, 1, x.mach, x.no, '3', c.mst_customer_id, c.mst_model_id, c.chasis_no, c.engine_no, x.dt, x.dt, x.hrs, 1, NULL, NULL, NULL, 'Y'
  FROM (SELECT 13001 AS id, 0 AS mach, 'D1001/JC/13001' AS no, 'ZTC9000001' AS chasis, '2026-11-20' AS dt, 410 AS hrs
        UNION ALL SELECT 13002, 0, 'D1001/JC/13002', 'ZTC1300002', '2026-11-25', 220
        UNION ALL SELECT 13003, 1, 'D1001/JC/13003', 'ZTC1300001', '2026-11-28', 90) x
  JOIN trn_chassis c ON c.chasis_no = x.chasis;
INSERT INTO srv_jobcard_job_dtl (srv_jobcard_job_dtl_id, jobcard_id, job_description_id, units, job_rate, total_amount, bill_to) VALUES
 (13001, 13001, 2, 1, 1200, 1200, 2), (13002, 13002, 1, 1, 400, 400, 2), (13003, 13003, 3, 1, 600, 600, 2);
INSERT INTO srv_jobcard_part_dtl (srv_jobcard_part_dtl_id, jobcard_id, part_id, part_description, qty, mrp, sell_price, tax_percent, total_amount, bill_to)
SELECT x.id, x.jc, m.mst_material_id, m.name, x.qty, m.mrp, m.sell_price, m.tax_percent, x.qty * m.sell_price, 2
  FROM (SELECT 13001 AS id, 13001 AS jc, 'SP-CP-003' AS mat, 1 AS qty UNION ALL SELECT 13002, 13001, 'SP-OF-001', 2
        UNION ALL SELECT 13003, 13002, 'SP-AF-002', 1 UNION ALL SELECT 13004, 13003, 'SP-OF-001', 1) x
  JOIN mst_material m ON m.material_code = x.mat;

-- An appointment of ZTC1300001 that passed without a job card (a no-show)
INSERT INTO srv_appointment (appointment_id, adm_company_id, adm_dealer_id, branch_id, appointment_no, booking_date, appointment_date, chasis_no, mst_customer_id, status)
VALUES (13001, 1, 1, 1, 'D1001/APT/13001', '2026-10-01', '2026-10-05', 'ZTC1300001', 2, 'O');

-- Allotments awaiting delivery (readiness): two tractors and one implement of dealer 1, branch 1
INSERT INTO sal_sales_order (sal_sales_order_id, adm_company_id, adm_dealer_id, branch_id, sale_order_no, sale_order_date, pre_enquiry_id,
  mst_customer_id, customer_name, amount, status, delivery_date) VALUES
 (13001, 1, 1, 1, 'D1001/SO/26-27/13001', '2026-12-01', 0, 1, 'Harpal Singh', 650000, 'ALLOTTED', '2026-12-20'),
 (13002, 1, 1, 1, 'D1001/SO/26-27/13002', '2026-12-02', 0, 2, 'Jagdeep Gill', 700000, 'ALLOTTED', '2026-12-22'),
 (13003, 1, 1, 1, 'D1001/SO/26-27/13003', '2026-12-03', 0, 1, 'Harpal Singh', 90000, 'ALLOTTED', '2026-12-23');
INSERT INTO sal_sales_order_accessory (sal_sales_order_id, mst_material_id, qty)
SELECT 13001, m.mst_material_id, 1 FROM mst_material m WHERE m.material_code = 'SP-OF-001';
INSERT INTO sal_allotment (sal_allotment_id, adm_company_id, adm_dealer_id, branch_id, allotment_type, allotment_no, allotment_date,
  sal_sales_order_id, chasis_no, mst_material_id, status)
SELECT x.id, 1, 1, 1, x.typ, x.no, x.dt, x.so, x.chasis, m.mst_material_id, 'ALLOTTED'
  FROM (SELECT 13001 AS id, 'TRACTOR' AS typ, 'D1001/AL/13001' AS no, '2026-12-05 10:30:00' AS dt, 13001 AS so, 'ZTC0000001' AS chasis, 'ZT30-2WD-RED' AS mat
        UNION ALL SELECT 13002, 'TRACTOR', 'D1001/AL/13002', '2026-12-06 11:00:00', 13002, 'ZTC0000002', 'ZT45-2WD-RED'
        UNION ALL SELECT 13003, 'FM', 'D1001/AL/13003', '2026-12-07 12:00:00', 13003, 'IMP1300001', 'ZR150-STD') x
  JOIN mst_material m ON m.material_code = x.mat;
