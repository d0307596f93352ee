-- Seed rows for receiving, PDI and service customers. Ids of rows in tables of other
-- areas are in 6000-6999 or left to AUTO_INCREMENT.

-- GRN categories (read by Sync as GRNCategories)
INSERT INTO adm_reference_list (ref_list_id, adm_company_id, ref_code, ref_list_code, ref_list_name, sort_order) VALUES
 (6001, 1, 'GRN_CATEGORY', 'B', 'Billing from OEM', 1),
 (6002, 1, 'GRN_CATEGORY', 'OD', 'Transfer from other Dealer', 2),
 (6003, 1, 'GRN_CATEGORY', 'OB', 'Transfer from other Branch', 3),
 (6011, 1, 'CUSTOMER_LOYALTY', 'SILVER', 'Silver', 1),
 (6012, 1, 'CUSTOMER_LOYALTY', 'GOLD', 'Gold', 2);

INSERT INTO srv_mst_transporter (transport_id, name) VALUES (1, 'Punjab Roadways Carriers'), (2, 'North India Tractor Movers');

-- A machinery model (implement) with its material
INSERT INTO mst_model (mst_model_id, adm_company_id, mst_product_id, code, name, short_name, description, hp, image_name) VALUES
 (6001, 1, 2, 'ZR150', 'ZR 150 Rotavator', 'ZR150', 'Zalbevan rotavator 1.5 m', '', 'zr150.png');
INSERT INTO mst_material (adm_company_id, material_code, name, description, material_type, mst_model_id, mst_color_id, hsn_code, mrp, ndp, gndp, sell_price, tax_percent) VALUES
 (1, 'ZR150-STD', 'ZR 150 Rotavator', 'ZR 150 rotavator, 42 blades', 'IMPLEMENT', 6001, 1, '84323100', 118000.00, 108000.00, 105000.00, 118000.00, 12.00);

-- Tractors and machines the OEM billed to the dealers, in transit
INSERT INTO trn_chassis (adm_company_id, chasis_no, engine_no, mst_material_id, mst_model_id, mst_variant_id, mst_color_id,
  plant_code, manufacturing_month, manufacturing_year, adm_dealer_id, branch_id, status)
SELECT 1, x.chasis, x.engine, m.mst_material_id, m.mst_model_id, m.mst_variant_id, m.mst_color_id, 'P100', 11, 2026, x.dealer, NULL, 'IN_TRANSIT'
  FROM (SELECT 'ZTC6000001' AS chasis, 'ZTE6000001' AS engine, 'ZT45-2WD-RED' AS mat, 1 AS dealer
        UNION ALL SELECT 'ZTC6000002', 'ZTE6000002', 'ZT55-4WD-BLU', 1
        UNION ALL SELECT 'ZTC6000003', 'ZTE6000003', 'ZT30-2WD-RED', 1
        UNION ALL SELECT 'ZTC6000004', 'ZTE6000004', 'ZT75-4WD-RED', 1
        UNION ALL SELECT 'ZTC6000005', 'ZTE6000005', 'ZT45-4WD-BLU', 2
        UNION ALL SELECT 'ZTC6000006', 'ZTE6000006', 'ZT55-2WD-RED', 2
        UNION ALL SELECT 'ZTC6000007', 'ZTE6000007', 'ZT30-4WD-RED', 1
        UNION ALL SELECT 'ZMC6000001', '', 'ZR150-STD', 1
        UNION ALL SELECT 'ZMC6000002', '', 'ZR150-STD', 1
        UNION ALL SELECT 'ZMC6000003', '', 'ZR150-STD', 2
        UNION ALL SELECT 'ZMC6000004', '', 'ZR150-STD', 1
        UNION ALL SELECT 'ZMC6000005', '', 'ZR150-STD', 1) x
  JOIN mst_material m ON m.material_code = x.mat;

INSERT INTO srv_oem_billing (adm_company_id, adm_dealer_id, chasis_no, excise_gatepass_no, excise_date, plant_name, plant_city, purchase_cost, tax_percent, is_machinery) VALUES
 (1, 1, 'ZTC6000001', 'ZTL/INV/26/6001', '2026-12-01', 'Zalbevan Tractors Ltd - Mohali Plant', 'Mohali', 690000.00, 12, 0),
 (1, 1, 'ZTC6000002', 'ZTL/INV/26/6002', '2026-12-01', 'Zalbevan Tractors Ltd - Mohali Plant', 'Mohali', 842000.00, 12, 0),
 (1, 1, 'ZTC6000003', 'ZTL/INV/26/6003', '2026-12-02', 'Zalbevan Tractors Ltd - Mohali Plant', 'Mohali', 478000.00, 12, 0),
 (1, 1, 'ZTC6000004', 'ZTL/INV/26/6004', '2026-12-03', 'Zalbevan Tractors Ltd - Mohali Plant', 'Mohali', 1150000.00, 12, 0),
 (1, 2, 'ZTC6000005', 'ZTL/INV/26/6005', '2026-12-03', 'Zalbevan Tractors Ltd - Mohali Plant', 'Mohali', 704000.00, 12, 0),
 (1, 1, 'ZMC6000001', 'ZTL/INV/26/6101', '2026-12-02', 'Zalbevan Tractors Ltd - Implements', 'Mohali', 105000.00, 12, 1),
 (1, 1, 'ZMC6000002', 'ZTL/INV/26/6102', '2026-12-02', 'Zalbevan Tractors Ltd - Implements', 'Mohali', 105000.00, 12, 1),
 (1, 2, 'ZMC6000003', 'ZTL/INV/26/6103', '2026-12-04', 'Zalbevan Tractors Ltd - Implements', 'Mohali', 105000.00, 12, 1),
 (1, 1, 'ZMC6000005', 'ZTL/INV/26/6105', '2026-12-04', 'Zalbevan Tractors Ltd - Implements', 'Mohali', 105000.00, 12, 1);

-- ZTC6000006 in stock at the other dealer's Karnal branch (the receiving test transfers it to Ludhiana);
-- ZTC6000007 sent to Punjab Agro Motors - Ludhiana from its Khanna branch
UPDATE trn_chassis SET branch_id = 3, status = 'IN_STOCK' WHERE chasis_no = 'ZTC6000006';
-- ZMC6000004 in stock at Ludhiana (the sales order tests allot it to a machinery sales order)
UPDATE trn_chassis SET branch_id = 1, status = 'IN_STOCK' WHERE chasis_no = 'ZMC6000004';
INSERT INTO trn_outward (outward_type, adm_company_id, adm_dealer_id, branch_id, doc_no, doc_date, chassis_id, chasis_no, eng_no,
  mst_material_id, to_dealer_id, to_branch_id, date_delivered, delivery_status, c_by)
SELECT 'ST', 1, 1, 2, 'STR/D1001/06002', '2026-12-06', c.chassis_id, c.chasis_no, c.engine_no, c.mst_material_id, 1, 1, '2026-12-06', 'IN_TRANSIT', 2
  FROM trn_chassis c WHERE c.chasis_no = 'ZTC6000007';

-- Service masters
INSERT INTO srv_mst_bay (bay_id, adm_dealer_id, branch_id, name) VALUES
 (1, 1, 1, 'Bay 1'), (2, 1, 1, 'Bay 2'), (3, 1, 2, 'Bay 1'), (4, 2, 3, 'Bay 1'), (5, 2, 4, 'Bay 1');
INSERT INTO srv_mst_pdi_type (pdi_type_id, name) VALUES (1, 'Dealer PDI'), (2, 'Re-PDI'), (3, 'Transfer PDI');
INSERT INTO srv_mst_pdi_checklist (checklist_id, name) VALUES
 (1, 'Engine oil level'), (2, 'Coolant level'), (3, 'Battery terminals and charge'), (4, 'Tyre pressure'),
 (5, 'Hydraulic lift operation'), (6, 'Brakes and clutch free play'), (7, 'Lights and horn');
INSERT INTO srv_mst_machinery_pdi_checklist (mst_model_id, code, name) VALUES
 (6001, 'BLD', 'Blades tight and undamaged'), (6001, 'GBX', 'Gearbox oil level'), (6001, 'PTO', 'PTO shaft and guard'),
 (6001, 'SKD', 'Skid depth adjustment');

-- OE lookups (tyres, battery, fuel injection pump), where the sales area has not seeded them
INSERT INTO mst_oe_make_group (name) SELECT x.n FROM (SELECT 'TYRE' AS n UNION ALL SELECT 'BATTERY' UNION ALL SELECT 'INJECT_PUMP') x
 WHERE NOT EXISTS (SELECT 1 FROM mst_oe_make_group g WHERE g.name = x.n);
INSERT INTO mst_oe_make (make_group_id, name)
SELECT g.make_group_id, x.n FROM (SELECT 'TYRE' AS g, 'Apollo' AS n UNION ALL SELECT 'TYRE', 'MRF' UNION ALL SELECT 'BATTERY', 'Exide'
       UNION ALL SELECT 'BATTERY', 'Amaron' UNION ALL SELECT 'INJECT_PUMP', 'Bosch') x
  JOIN mst_oe_make_group g ON g.name = x.g
 WHERE NOT EXISTS (SELECT 1 FROM mst_oe_make m WHERE m.make_group_id = g.make_group_id AND m.name = x.n);
INSERT INTO mst_tyre_type (name, size) SELECT x.n, x.s FROM (SELECT 'LF' AS n, '6.00-16' AS s UNION ALL SELECT 'RF', '6.00-16'
       UNION ALL SELECT 'LR', '13.6-28' UNION ALL SELECT 'RR', '13.6-28') x
 WHERE NOT EXISTS (SELECT 1 FROM mst_tyre_type t WHERE t.name = x.n);

-- Service appointments
INSERT INTO srv_appointment (adm_company_id, adm_dealer_id, branch_id, appointment_no, booking_date, appointment_date, chasis_no, mst_customer_id, status) VALUES
 (1, 1, 1, 'APT/D1001/06001', '2026-12-01', CURDATE(), 'ZTC9000001', 1, 'O'),
 (1, 1, 1, 'APT/D1001/06002', '2026-11-01', '2026-11-10', 'ZTC9000001', 1, 'O'),
 (1, 2, 3, 'APT/D2001/06003', '2026-12-01', CURDATE(), 'ZTC9000002', 4, 'O'),
 (1, 1, 1, 'APT/D1001/06004', '2026-12-01', CURDATE(), 'ZTC9000001', 1, 'X');

-- Help videos and documents
INSERT INTO srv_help_media (context, claim_id, role_code, mst_language_id, video_url, pdf_url)
SELECT 'CLAIM', 0, NULL, l.mst_language_id, CONCAT('Content/Help/Warranty/claim_', LOWER(l.code), '.mp4'), CONCAT('Content/Help/Warranty/claim_', LOWER(l.code), '.pdf')
  FROM mst_language l;
INSERT INTO srv_help_media (context, claim_id, role_code, mst_language_id, video_url, pdf_url)
SELECT 'ROLE', 0, r.code, l.mst_language_id, CONCAT(LOWER(r.code), '_', LOWER(l.code), '.mp4'), NULL
  FROM adm_role r CROSS JOIN mst_language l;

