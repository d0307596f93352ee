-- Seed rows for receipts and sales returns. Ids in rows of tables other areas own: 5000 and up.
-- Dates are relative to the day of loading, so the return-date and receipt-date rules hold on any day.

INSERT INTO rcp_module (module_code, name, receipt_type_ref_code) VALUES
 ('SAL', 'Sales', 'SALES_RECEIPT_TYPE'),
 ('SRV', 'Service', 'SERVICE_RECEIPT_TYPE');

INSERT INTO rcp_reference_type (rcp_reference_type_id, module_code, ref_kind, name) VALUES
 (1, 'SAL', 'SALE_ORDER', 'Sale Term'),
 (2, 'SAL', 'SALE_INVOICE', 'Sale Invoice'),
 (3, 'SRV', 'JOBCARD_INVOICE', 'Jobcard Invoice');

INSERT INTO adm_reference_list (ref_list_id, adm_company_id, ref_code, ref_list_code, ref_list_name, sort_order) VALUES
 (5001, 1, 'SERVICE_RECEIPT_TYPE', 'ADVANCE', 'Service Advance', 1),
 (5002, 1, 'SERVICE_RECEIPT_TYPE', 'FINAL', 'Service Bill Payment', 2),
 (5003, 1, 'SALES_RETURN_TYPE', 'SR', 'Sales Return', 1),
 (5004, 1, 'SALES_RETURN_TYPE', 'IC', 'Invoice Cancellation', 2);

INSERT INTO rcp_receipt_tnc (adm_company_id, tnc) VALUES
 (1, 'Subject to realisation of cheque/draft.\nThis receipt is valid only with the dealer''s signature and seal.');

-- Farm machinery (implements) sold by serial number
INSERT INTO mst_material (mst_material_id, adm_company_id, material_code, name, description, material_type, mst_color_id, hsn_code, mrp, ndp, gndp, sell_price, tax_percent) VALUES
 (5001, 1, 'FM-ROT-6', 'Rotavator 6 ft', 'Rotavator, 6 feet, 42 blades', 'IMPLEMENT', 1, '84328020', 118000.00, 108000.00, 105000.00, 118000.00, 12.00),
 (5002, 1, 'FM-CUL-9', 'Cultivator 9 tyne', 'Spring cultivator, 9 tynes', 'IMPLEMENT', 1, '84322990', 42000.00, 38500.00, 37500.00, 42000.00, 12.00);

-- Sold tractors and machines: a sale order and an invoice each (dealer 1 unless said otherwise)
INSERT INTO trn_chassis (chassis_id, adm_company_id, chasis_no, engine_no, mst_material_id, mst_model_id, mst_variant_id, mst_color_id,
  plant_code, manufacturing_month, manufacturing_year, adm_dealer_id, branch_id, status, grn_date, invoice_no, invoice_date, mst_customer_id, sale_date)
SELECT x.id, 1, x.chasis, x.engine, m.mst_material_id, m.mst_model_id, m.mst_variant_id, m.mst_color_id,
       'P100', 9, 2026, b.adm_dealer_id, b.mst_vendor_id, 'SOLD', CURDATE() - INTERVAL 60 DAY,
       x.inv, CURDATE() - INTERVAL 20 DAY, x.cust, CURDATE() - INTERVAL 18 DAY
  FROM (SELECT 5001 AS id, 'ZTR5000001' AS chasis, 'ZTE5000001' AS engine, 1 AS branch, 'ZT45-2WD-RED' AS mat, 'PAM/INV/5001' AS inv, 1 AS cust
        UNION ALL SELECT 5002, 'ZTR5000002', 'ZTE5000002', 1, 'ZT30-2WD-RED', 'PAM/INV/5002', 2
        UNION ALL SELECT 5003, 'ZTR5000003', 'ZTE5000003', 1, 'ZT55-4WD-BLU', 'PAM/INV/5003', 3
        UNION ALL SELECT 5004, 'ZTR5000004', 'ZTE5000004', 2, 'ZT45-4WD-RED', 'PAM/INV/5004', 2
        UNION ALL SELECT 5005, 'ZTR5000005', 'ZTE5000005', 1, 'ZT30-4WD-BLU', 'PAM/INV/5005', 1
        UNION ALL SELECT 5006, 'ZTR5000006', 'ZTE5000006', 1, 'ZT75-4WD-RED', 'PAM/INV/5006', 3
        UNION ALL SELECT 5007, 'ZTR5000007', 'ZTE5000007', 1, 'ZT45-2WD-BLU', 'PAM/INV/5007', 1
        UNION ALL SELECT 5008, 'ZTR5000008', 'ZTE5000008', 1, 'ZT55-2WD-RED', 'PAM/INV/5008', 2
        UNION ALL SELECT 5009, 'ZTR5000009', 'ZTE5000009', 1, 'ZT30-2WD-BLU', 'PAM/INV/5009', 3
        UNION ALL SELECT 5011, 'ZFM5000011', NULL, 1, 'FM-ROT-6', 'PAM/INV/5011', 1
        UNION ALL SELECT 5012, 'ZFM5000012', NULL, 1, 'FM-CUL-9', 'PAM/INV/5012', 2
        UNION ALL SELECT 5013, 'ZFM5000013', NULL, 1, 'FM-ROT-6', 'PAM/INV/5013', 3
        UNION ALL SELECT 5021, 'ZTR5000021', 'ZTE5000021', 3, 'ZT45-2WD-RED', 'HTH/INV/5021', 4) x
  JOIN mst_material m ON m.material_code = x.mat
  JOIN mst_vendor b ON b.mst_vendor_id = x.branch;

-- Their sale orders (the sales-order area's sal_sales_order; no lead behind them here), invoiced
INSERT INTO sal_sales_order (sal_sales_order_id, adm_company_id, adm_dealer_id, branch_id, order_type, sale_order_no, sale_order_date,
  pre_enquiry_id, mst_customer_id, mst_material_id, amount, status)
SELECT c.chassis_id, 1, c.adm_dealer_id, c.branch_id, IF(m.material_type = 'IMPLEMENT', 'FM', 'TRACTOR'),
       CONCAT('SO/', c.chassis_id), CURDATE() - INTERVAL 30 DAY, 0, c.mst_customer_id, c.mst_material_id,
       ROUND(m.sell_price * (1 + m.tax_percent / 100), 2), 'INVOICED'
  FROM trn_chassis c JOIN mst_material m ON m.mst_material_id = c.mst_material_id
 WHERE c.chassis_id >= 5000;

-- Two open sale orders (sale terms) not yet invoiced: a tractor and a machine
INSERT INTO sal_sales_order (sal_sales_order_id, adm_company_id, adm_dealer_id, branch_id, order_type, sale_order_no, sale_order_date,
  pre_enquiry_id, mst_customer_id, mst_material_id, amount, status) VALUES
 (5031, 1, 1, 1, 'TRACTOR', 'SO/5031', CURDATE() - INTERVAL 10 DAY, 0, 2, 3, 772800.00, 'OPEN'),
 (5032, 1, 1, 1, 'FM', 'SO/5032', CURDATE() - INTERVAL 10 DAY, 0, 3, 5002, 47040.00, 'OPEN');

-- ZTR5000007 went out on an allotment and a delivery challan of its order; order 5033 can take it once returned
INSERT INTO sal_allotment (sal_allotment_id, adm_company_id, adm_dealer_id, branch_id, allotment_no, allotment_date, sal_sales_order_id,
  chassis_id, chasis_no, engine_no, mst_material_id, status)
SELECT c.chassis_id, 1, c.adm_dealer_id, c.branch_id, 'AL/5007', CURDATE() - INTERVAL 25 DAY, c.chassis_id, c.chassis_id, c.chasis_no,
       c.engine_no, c.mst_material_id, 'DELIVERED' FROM trn_chassis c WHERE c.chassis_id = 5007;
INSERT INTO sal_delivery_challan (sal_delivery_challan_id, adm_company_id, adm_dealer_id, branch_id, delivery_no, delivery_date,
  sal_allotment_id, sal_sales_order_id, mst_customer_id, chassis_id, chasis_no)
SELECT c.chassis_id, 1, c.adm_dealer_id, c.branch_id, 'DC/5007', c.sale_date, c.chassis_id, c.chassis_id, c.mst_customer_id,
       c.chassis_id, c.chasis_no FROM trn_chassis c WHERE c.chassis_id = 5007;
INSERT INTO sal_sales_order (sal_sales_order_id, adm_company_id, adm_dealer_id, branch_id, order_type, sale_order_no, sale_order_date,
  pre_enquiry_id, mst_customer_id, mst_material_id, amount, status) VALUES
 (5033, 1, 1, 1, 'TRACTOR', 'SO/5033', CURDATE() - INTERVAL 2 DAY, 0, 2, 3, 772800.00, 'OPEN');

-- Invoices (vehicle sale invoices: invoice_type SALE / FM); 5008 and 5013 are credit bills
INSERT INTO trn_sale_invoice (trn_sale_invoice_id, adm_company_id, adm_dealer_id, branch_id, business, invoice_type, sal_sales_order_id,
  invoice_no, invoice_date, mst_customer_id, chasis_no, grand_total, is_credit, date_delivered, status)
SELECT c.chassis_id, 1, c.adm_dealer_id, c.branch_id, IF(o.order_type = 'FM', 'FM', 'TR'), IF(o.order_type = 'FM', 'FM', 'SALE'),
       o.sal_sales_order_id, c.invoice_no, c.invoice_date, c.mst_customer_id, c.chasis_no, o.amount, IF(c.chassis_id IN (5008, 5013), 1, 0),
       c.sale_date, 'DELIVERED'
  FROM trn_chassis c JOIN sal_sales_order o ON o.sal_sales_order_id = c.chassis_id
 WHERE c.chassis_id >= 5000;

-- Job card invoices; 5002 is a credit bill, 5003 a machine's
INSERT INTO srv_invoice (srv_invoice_id, jobcard_id, adm_company_id, adm_dealer_id, branch_id, business, invoice_no, invoice_date,
  mst_customer_id, grand_total, is_credit) VALUES
 (5001, 5001, 1, 1, 1, 'TR', 'PAM/SRV/5001', CURDATE() - INTERVAL 5 DAY, 1, 8500.00, 0),
 (5002, 5002, 1, 1, 1, 'TR', 'PAM/SRV/5002', CURDATE() - INTERVAL 4 DAY, 2, 12400.00, 1),
 (5003, 5003, 1, 1, 1, 'FM', 'PAM/SRV/5003', CURDATE() - INTERVAL 3 DAY, 3, 3200.00, 0);

-- Vehicles dealers send back to the OEM: tractors in stock, kept apart from other areas' stock
INSERT INTO trn_chassis (chassis_id, adm_company_id, chasis_no, engine_no, mst_material_id, mst_model_id, mst_variant_id, mst_color_id,
  plant_code, manufacturing_month, manufacturing_year, adm_dealer_id, branch_id, status, grn_date)
SELECT x.id, 1, x.chasis, REPLACE(x.chasis, 'ZTS', 'ZTE'), m.mst_material_id, m.mst_model_id, m.mst_variant_id, m.mst_color_id,
       'P100', 10, 2026, b.adm_dealer_id, b.mst_vendor_id, 'IN_STOCK', CURDATE() - INTERVAL 15 DAY
  FROM (SELECT 5041 AS id, 'ZTS5000041' AS chasis, 1 AS branch, 'ZT45-2WD-RED' AS mat UNION ALL SELECT 5042, 'ZTS5000042', 1, 'ZT55-4WD-BLU'
        UNION ALL SELECT 5043, 'ZTS5000043', 3, 'ZT30-2WD-BLU' UNION ALL SELECT 5044, 'ZTS5000044', 2, 'ZT30-4WD-RED') x
  JOIN mst_material m ON m.material_code = x.mat
  JOIN mst_vendor b ON b.mst_vendor_id = x.branch;

INSERT INTO mst_vehicle_return_reason (mst_vehicle_return_reason_id, name, description) VALUES
 (1, 'Transit Damage', 'Damaged on the way from the plant'),
 (2, 'Manufacturing Defect', 'Defect found at pre-delivery inspection'),
 (3, 'Excess Stock', 'More stock than the dealer can sell');

INSERT INTO trn_vehicle_return (vehicle_return_id, adm_company_id, adm_dealer_id, branch_id, trn_inward_id, return_no, return_date,
  mst_vehicle_return_reason_id, remarks, status, remark_by_ho, adm_user_id) VALUES
 (5001, 1, 1, 1, 5001, 'VR/PAM/5001', CURDATE() - INTERVAL 3 DAY, 1, 'Bonnet dented', 'PENDING', NULL, 2),
 (5002, 1, 1, 1, 5001, 'VR/PAM/5002', CURDATE() - INTERVAL 2 DAY, 2, 'Hydraulic lift leaks', 'PENDING', NULL, 2),
 (5003, 1, 2, 3, 5002, 'VR/HTH/5003', CURDATE() - INTERVAL 2 DAY, 3, 'Slow moving model', 'PENDING', NULL, 3),
 (5004, 1, 1, 2, 5003, 'VR/PAM/5004', CURDATE() - INTERVAL 40 DAY, 1, 'Cracked rim', 'REJECTED', 'Rim found fine on survey', 2);

INSERT INTO trn_vehicle_return_line (vehicle_return_id, chasis_no, mst_material_id, `condition`)
SELECT x.id, c.chasis_no, c.mst_material_id, x.cond
  FROM (SELECT 5001 AS id, 'ZTS5000041' AS chasis, 'Damaged' AS cond UNION ALL SELECT 5002, 'ZTS5000042', 'Defective'
        UNION ALL SELECT 5003, 'ZTS5000043', 'New' UNION ALL SELECT 5004, 'ZTS5000044', 'Damaged') x
  JOIN trn_chassis c ON c.chasis_no = x.chasis;
