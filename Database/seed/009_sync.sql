-- Sync area seed rows: the masters of tables/009_sync.sql, new reference lists (ids 9001 up),
-- a mechanic, product fabs and product details.

INSERT INTO mst_city (mst_city_id, mst_state_id, code, name) VALUES
 (1, 1, 'LDH', 'Ludhiana'),
 (2, 1, 'KHN', 'Khanna'),
 (3, 2, 'KNL', 'Karnal'),
 (4, 2, 'PNP', 'Panipat'),
 (5, 3, 'MRT', 'Meerut');
INSERT INTO mst_block (mst_block_id, mst_district_id, code, name) VALUES
 (1, 1, 'B-LDH1', 'Ludhiana-I'),
 (2, 1, 'B-KHN', 'Khanna'),
 (3, 3, 'B-KNL', 'Karnal'),
 (4, 4, 'B-PNP', 'Panipat');
INSERT INTO mst_post (mst_post_id, mst_district_id, code, name) VALUES
 (1, 1, '141120', 'Sahnewal SO'),
 (2, 1, '141401', 'Khanna HO'),
 (3, 3, '132114', 'Gharaunda SO'),
 (4, 4, '132107', 'Israna SO');
INSERT INTO mst_followup_type (mst_followup_type_id, code, name, purchase_from_day, purchase_to_day, followup_first, followup_next) VALUES
 (1, 'H+', 'Hot Plus', 0, 7, 1, 2),
 (2, 'H', 'Hot', 8, 15, 2, 3),
 (3, 'W', 'Warm', 16, 30, 3, 7),
 (4, 'C', 'Cold', 31, 365, 7, 15);
INSERT INTO mst_manufacturer (manufacturer_id, code, name, is_competitor) VALUES
 (1, 'ZALBEVAN', 'Zalbevan', 'N'),
 (2, 'FIELDKING', 'Fieldking Tractors', 'Y'),
 (3, 'AGROSTAR', 'Agrostar Motors', 'Y');
INSERT INTO mst_finance_institution (mst_finance_institution_id, mst_finance_mode_id, code, name, description) VALUES
 (1, 8, 'KCB', 'Kisan Cooperative Bank', 'Tractor loans up to 90%'),
 (2, 8, 'ZFS', 'Zalbevan Finance Services', 'Captive finance');
INSERT INTO mst_financial_scheme (mst_financial_scheme_id, mst_finance_institution_id, code, name) VALUES
 (1, 1, 'KCB-5Y', 'KCB 5 year loan'),
 (2, 2, 'ZFS-ZERO', 'ZFS zero down payment'),
 (3, 2, 'ZFS-HARV', 'ZFS harvest instalments');
INSERT INTO mst_financial_scheme_village (mst_financial_scheme_village_id, mst_village_id, mst_financial_scheme_id) VALUES
 (1, 1, 1),
 (2, 3, 1),
 (3, 5, 3);
INSERT INTO mst_item_classification (mst_item_classification_id, code, name) VALUES
 (1, 'A', 'Fast moving'),
 (2, 'B', 'Medium moving'),
 (3, 'C', 'Slow moving');
INSERT INTO mst_materialtype (mst_materialtype_id, code, name, description) VALUES
 (1, 'TRACTOR', 'Tractor', 'Complete tractor'),
 (2, 'IMPLEMENT', 'Implement', 'Farm machinery'),
 (3, 'SPARE', 'Spare part', 'Spare parts and accessories');
INSERT INTO adm_document (adm_document_id, doc_code, doc_name) VALUES
 (1, 'SO', 'Sales Order'),
 (2, 'ALT', 'Allotment'),
 (3, 'DC', 'Delivery Challan'),
 (4, 'INV', 'Invoice');
INSERT INTO mst_delivery_checklist (mst_delivery_checklist_id, code, name) VALUES
 (1, 'TOOLKIT', 'Tool kit handed over'),
 (2, 'MANUAL', 'Owner manual handed over'),
 (3, 'DEMO', 'Operation demo given');
INSERT INTO mst_tax (tax_id, pa_type, pa_value, description) VALUES
 (1, 'P', 12.0, 'GST 12%'),
 (2, 'P', 18.0, 'GST 18%'),
 (3, 'P', 28.0, 'GST 28%');
INSERT INTO mst_job_type (mst_job_type_id, code, name, description, is_machinery) VALUES
 (1, 'FREE', 'Free Service', 'Free service in warranty', 'N'),
 (2, 'PAID', 'Paid Service', 'Paid service', 'N'),
 (3, 'FM-SRV', 'Implement Service', 'Farm machinery service', 'Y');
INSERT INTO mst_job_description (mst_job_description_id, mst_complaint_group_id, code, description, minutes, scheduleamount, is_machinery) VALUES
 (1, 1, 'JD-OIL', 'Engine oil change', 45, 650.0, 'N'),
 (2, 2, 'JD-CLT', 'Clutch adjustment', 60, 800.0, 'N'),
 (3, 3, 'JD-BLD', 'Rotavator blade change', 90, 1200.0, 'Y');
INSERT INTO mst_service_type (mst_service_type_id, job_type_id, code, name, is_machinery) VALUES
 (1, 1, 'FS1', 'First Free Service', 'N'),
 (2, 2, 'PS', 'Periodic Service', 'N'),
 (3, 3, 'FMS', 'Implement Periodic Service', 'Y');
INSERT INTO mst_service_subtype (mst_service_subtype_id, mst_service_type_id, model_id, from_hours, to_hours, code, description, WarrantyType, is_machinery) VALUES
 (1, 1, 2, 0, 50, 'FS1-ZT45', 'ZT 45 first service 0-50 h', 'STANDARD', 'N'),
 (2, 2, 2, 51, 500, 'PS-ZT45', 'ZT 45 periodic 51-500 h', 'NONE', 'N'),
 (3, 3, NULL, 0, 100, 'FMS-100', 'Implement 0-100 h', 'STANDARD', 'Y');
INSERT INTO mst_cust_complaint_group (mst_cust_complaint_group_id, name, fm_cust_complaint_product_id, complaint_product, is_machinery) VALUES
 (1, 'Engine', NULL, NULL, 'N'),
 (2, 'Transmission', NULL, NULL, 'N'),
 (3, 'Rotavator', 1, 'Rotavator', 'Y');
INSERT INTO mst_cust_complaint (mst_cust_complaint_id, cust_complaint_group_id, compl_description, is_machinery) VALUES
 (1, 1, 'Engine not starting', 'N'),
 (2, 2, 'Gear slipping', 'N'),
 (3, 3, 'Blades vibrating', 'Y');
INSERT INTO mst_actual_complaint (mst_actual_complaint_id, cust_complaint_group_id, actual_complaint, is_machinery) VALUES
 (1, 1, 'Fuel filter choked', 'N'),
 (2, 2, 'Clutch plate worn', 'N'),
 (3, 3, 'Blade bolts loose', 'Y');
INSERT INTO mst_observation (mst_observation_id, actual_complaint_id, observation, is_machinery) VALUES
 (1, 1, 'Filter replaced', 'N'),
 (2, 2, 'Plate replaced', 'N'),
 (3, 3, 'Bolts tightened', 'Y');
INSERT INTO mst_general (mst_general_id, general_type, code, name) VALUES
 (1, 'JOB_STATUS', 'OPEN', 'Open'),
 (2, 'JOB_STATUS', 'WIP', 'Work in progress'),
 (3, 'JOB_STATUS', 'CLOSED', 'Closed'),
 (4, 'SPARE_ORDER_TYPE', 'STOCK', 'Stock order'),
 (5, 'SPARE_ORDER_TYPE', 'VOR', 'Vehicle off road'),
 (6, 'SPARE_ORDER_TYPE_FM', 'FM-STOCK', 'Implement stock order');
INSERT INTO mst_oe_make_group (make_group_id, name, is_machinery) VALUES
 (9001, 'Tyres', 'N'),
 (9002, 'Batteries', 'N'),
 (9003, 'Gearboxes', 'Y');
INSERT INTO mst_oe_make (make_id, name, make_group_id, is_machinery) VALUES
 (9001, 'Roadmaster Tyres', 9001, 'N'),
 (9002, 'Voltex Batteries', 9002, 'N'),
 (9003, 'Geartek', 9003, 'Y');
INSERT INTO mst_tyre_type (tyre_type_id, name, tyre_position) VALUES
 (9001, 'Bias', 'FRONT'),
 (9002, 'Radial', 'REAR');
INSERT INTO mst_tyre_size (mst_tyre_size_id, tyre_size, tyre_position) VALUES
 (1, '6.00-16', 'FRONT'),
 (2, '13.6-28', 'REAR'),
 (3, '14.9-28', 'REAR');
INSERT INTO mst_transport (mst_transport_id, code, name) VALUES
 (1, 'ROAD', 'By road'),
 (2, 'RAIL', 'By rail'),
 (3, 'SELF', 'Self drive');
INSERT INTO mst_supply_line (mst_supply_line_id, code, name) VALUES
 (1, 'SL-ENG', 'Engine parts'),
 (2, 'SL-TRN', 'Transmission parts');
INSERT INTO mst_pdi_checklist (mst_pdi_checklist_id, code, name) VALUES
 (1, 'PDI-OIL', 'Engine oil level'),
 (2, 'PDI-TYRE', 'Tyre pressure'),
 (3, 'PDI-BRK', 'Brake function');
INSERT INTO mst_spare_supplier (mst_vendor_id, code, name, is_machinery) VALUES
 (1, 'SUP-ZT', 'Zalbevan Spares Depot', 'N'),
 (2, 'SUP-LOC', 'Local Auto Parts', 'N'),
 (3, 'SUP-FM', 'Zalbevan Implements Depot', 'Y');
INSERT INTO mst_readiness_checklist (mst_readiness_checklist_id, code, name) VALUES
 (1, 'RD-WASH', 'Tractor washed'),
 (2, 'RD-ROAD', 'Road test done');
INSERT INTO mst_bay (mst_bay_id, adm_dealer_id, code, name, short_name) VALUES
 (1, 1, 'BAY1', 'Service Bay 1', 'B1'),
 (2, 1, 'BAY2', 'Service Bay 2', 'B2'),
 (3, 2, 'BAY1', 'Service Bay 1', 'B1'),
 (4, 9001, 'BAY1', 'Service Bay 1', 'B1'),
 (5, 9001, 'BAY2', 'Washing Bay', 'W1');
INSERT INTO mst_general_checklist (mst_general_checklist_id, code, name, sequence, is_machinery) VALUES
 (1, 'GC-LIGHT', 'Lights working', 1, 'N'),
 (2, 'GC-HORN', 'Horn working', 2, 'N'),
 (3, 'GC-GREASE', 'Greasing done', 1, 'Y');
INSERT INTO mst_sublet (mst_sublet_id, adm_dealer_id, code, name, is_oe, type, address1, mst_village_id, pincode, phone, is_machinery) VALUES
 (1, 1, 'SUB-RAD', 'Sharma Radiator Works', 'N', 'LOCAL', 'GT Road', 1, '141120', '9814100001', 'N'),
 (2, 2, 'SUB-PUMP', 'Karnal Fuel Pump Centre', 'Y', 'OE', 'Kunjpura Road', 5, '132114', '9416100002', 'N'),
 (3, 1, 'SUB-WELD', 'Ludhiana Welding Shop', 'N', 'LOCAL', 'Focal Point', 1, '141120', '9814100003', 'Y'),
 (4, 9001, 'SUB-ELEC', 'Khanna Auto Electricals', 'N', 'LOCAL', 'GT Road', 3, '141401', '9815100004', 'N'),
 (5, 9001, 'SUB-FAB', 'Khanna Fabricators', 'N', 'LOCAL', 'Focal Point', 3, '141401', '9815100005', 'Y');
INSERT INTO mst_labour (mst_labour_id, code, name, hours, sac_code, tax_percent, local_flag, is_fixed, is_machinery, is_fm) VALUES
 (1, 'LB-OIL', 'Oil change labour', 0.75, '998714', 18.0, 'N', 'Y', 'N', 'N'),
 (2, 'LB-CLT', 'Clutch overhaul labour', 3.5, '998714', 18.0, 'N', 'N', 'N', 'N'),
 (3, 'LB-FM', 'Implement service labour', 1.5, '998714', 18.0, 'N', 'Y', 'Y', 'Y');
INSERT INTO mst_bill_to (mst_bill_to_id, code, name, bill_type_name) VALUES
 (1, 'CUST', 'Customer', 'Customer paid'),
 (2, 'WARR', 'Warranty', 'Company paid'),
 (3, 'INT', 'Internal', 'Dealer paid');
INSERT INTO mst_charge_category (ref_id, ref_code, ref_name) VALUES
 (1, 'OUTSIDE', 'Outside work'),
 (2, 'MISC', 'Miscellaneous');
INSERT INTO mst_other_charges (mst_other_charges_id, ref_id, subcategory_id, code, name, is_negative) VALUES
 (1, 1, 1, 'OC-TOW', 'Towing charges', 'N'),
 (2, 2, 2, 'OC-DISC', 'Special discount', 'Y');
INSERT INTO mst_sync_setting (adm_company_id, spare_mrp_pwd, service_due_days, service_due_hours) VALUES
 (1, 'MRP@2026', 180, 250);
INSERT INTO mst_dealer_loyalty (mst_dealer_loyalty_id, code, name, min_value, max_value, discount_type, discount_value) VALUES
 (1, 'SILVER', 'Silver', 0, 50000, 'P', 2.0),
 (2, 'GOLD', 'Gold', 50000.01, 200000, 'P', 5.0);
INSERT INTO mst_warranty_mapping (mst_warranty_mapping_id, failure_type_id, good_will_type, good_will_percent, claim_code) VALUES
 (1, 1, 'FULL', 100.0, 'GW100'),
 (2, 2, 'PARTIAL', 50.0, 'GW50');
INSERT INTO mst_cause_code (mst_cause_code_id, cause_code, cause_description, group_code) VALUES
 (1, 'C01', 'Manufacturing defect', 'ENG'),
 (2, 'C02', 'Material defect', 'TRN');
INSERT INTO mst_make_code (mst_make_code_id, code, description) VALUES
 (1, 'M01', 'Zalbevan genuine part'),
 (2, 'M02', 'Supplier part');
INSERT INTO mst_packingslip (mst_packingslip_id, code, name) VALUES
 (1, 'BOX', 'Carton box'),
 (2, 'CRATE', 'Wooden crate');
INSERT INTO mst_subsidy_dealer (mst_subsidy_dealer_id, adm_dealer_id, is_subsidy, is_gram_panchayat, context_id) VALUES
 (1, 1, 1, 0, 101),
 (2, 2, 1, 1, 102);
INSERT INTO mst_complaint_type (mst_complaint_type_id, name, is_fm) VALUES
 (1, 'Product quality', 'N'),
 (2, 'Service delay', 'N'),
 (3, 'Implement quality', 'Y');
INSERT INTO mst_oem_supplier (supplier_id, supplier_name) VALUES
 (1, 'Precision Castings Ltd'),
 (2, 'Northern Bearings');
INSERT INTO mst_oem_complaint_part (complaint_part_id, complaint_part_name) VALUES
 (1, 'Cylinder head'),
 (2, 'Wheel bearing');
INSERT INTO mst_oem_supplier_part (supplier_parts_mapping_id, supplier_id, complaint_part_id) VALUES
 (1, 1, 1),
 (2, 2, 2);
INSERT INTO mst_oem_customer_complaint (customer_complaint_id, customer_complaint_name, customer_complaint_group_id) VALUES
 (1, 'Oil leakage from head', 1),
 (2, 'Noise from wheel', 2);
INSERT INTO mst_oem_dealer_observation (dealer_observation_id, dealer_observation_name, customer_complaint_id, observation_code) VALUES
 (1, 'Gasket damaged', 1, 'OB01'),
 (2, 'Bearing worn out', 2, 'OB02');
INSERT INTO mst_oem_tyre_tube_spec (mst_oem_tyre_tube_spec_id, specification, type) VALUES
 (1, '13.6-28 8PR', 'TYRE'),
 (2, '13.6-28 TUBE', 'TUBE');

INSERT INTO adm_reference_list (ref_list_id, adm_company_id, ref_code, ref_list_code, ref_list_name, sort_order, is_outside) VALUES
 (9001, 1, 'SALES_REFERENCE_TYPE', 'WALKIN', 'Walk-in', 1, 'N'),
 (9002, 1, 'SALES_REFERENCE_TYPE', 'REFERRAL', 'Customer referral', 2, 'N'),
 (9003, 1, 'SALES_REFERENCE_TYPE', 'CAMPAIGN', 'Campaign', 3, 'N'),
 (9004, 1, 'SPARE_INVOICE_CATEGORY', 'COUNTER', 'Counter sale', 1, 'N'),
 (9005, 1, 'SPARE_INVOICE_CATEGORY', 'WORKSHOP', 'Workshop sale', 2, 'N'),
 (9006, 1, 'SPARE_INVOICE_TYPE', 'CASH', 'Cash invoice', 1, 'N'),
 (9007, 1, 'SPARE_INVOICE_TYPE', 'CREDIT', 'Credit invoice', 2, 'N'),
 (9008, 1, 'FUEL_TANK_LEVEL', 'E', 'Empty', 1, 'N'),
 (9009, 1, 'FUEL_TANK_LEVEL', 'H', 'Half', 2, 'N'),
 (9010, 1, 'FUEL_TANK_LEVEL', 'F', 'Full', 3, 'N'),
 (9011, 1, 'OPERATION_TIME_FAILURE', 'PLOUGH', 'Ploughing', 1, 'N'),
 (9012, 1, 'OPERATION_TIME_FAILURE', 'HAULAGE', 'Haulage', 2, 'N'),
 (9013, 1, 'OPERATION_TIME_FAILURE', 'PUDDLING', 'Puddling', 3, 'N'),
 (9014, 1, 'OPERATION_TIME_FAILURE_FM', 'TILLING', 'Tilling', 1, 'N'),
 (9015, 1, 'OPERATION_TIME_FAILURE_FM', 'SOWING', 'Sowing', 2, 'N'),
 (9016, 1, 'SALES_TERM_PAYMENT_MODE', 'ADVANCE', 'Advance', 1, 'N'),
 (9017, 1, 'SALES_TERM_PAYMENT_MODE', 'ON_DELIVERY', 'On delivery', 2, 'N'),
 (9018, 1, 'GRN_CATEGORY', 'NORMAL', 'Normal', 1, 'N'),
 (9019, 1, 'GRN_CATEGORY', 'DAMAGED', 'Damaged', 2, 'N'),
 (9020, 1, 'SPARE_TRANSPORT_OPTION', 'COURIER', 'Courier', 1, 'N'),
 (9021, 1, 'SPARE_TRANSPORT_OPTION', 'TRUCK', 'Truck', 2, 'N'),
 (9022, 1, 'SPARE_TRANSPORT_OPTION_FM', 'FM-TRUCK', 'Truck (implements)', 1, 'N'),
 (9023, 1, 'SERVICE_CLASSIFICATION', 'WORKSHOP', 'Workshop', 1, 'N'),
 (9024, 1, 'SERVICE_CLASSIFICATION', 'FIELD', 'Field visit', 2, 'Y'),
 (9025, 1, 'SERVICE_CLASSIFICATION_FM', 'FM-WORKSHOP', 'Implement workshop', 1, 'N'),
 (9026, 1, 'SERVICE_CLASSIFICATION_FM', 'FM-FIELD', 'Implement field visit', 2, 'Y'),
 (9027, 1, 'DELAY_REASON', 'PARTS', 'Parts not available', 1, 'N'),
 (9028, 1, 'DELAY_REASON', 'CUSTOMER', 'Customer not available', 2, 'N'),
 (9029, 1, 'SERVICE_INVOICE_TYPE', 'PAID', 'Paid', 1, 'N'),
 (9030, 1, 'SERVICE_INVOICE_TYPE', 'WARRANTY', 'Warranty', 2, 'N'),
 (9031, 1, 'DEFECT_TYPE', 'MFG', 'Manufacturing', 1, 'N'),
 (9032, 1, 'DEFECT_TYPE', 'TRANSIT', 'Transit damage', 2, 'N'),
 (9033, 1, 'SPARE_PURCHASE_RETURN_TYPE', 'DAMAGED', 'Damaged', 1, 'N'),
 (9034, 1, 'SPARE_PURCHASE_RETURN_TYPE', 'EXCESS', 'Excess supply', 2, 'N'),
 (9035, 1, 'SPARE_SALE_RETURN_TYPE', 'WRONG', 'Wrong part', 1, 'N'),
 (9036, 1, 'SPARE_SALE_RETURN_TYPE', 'UNUSED', 'Unused', 2, 'N'),
 (9037, 1, 'WARRANTY_TYPE', 'STANDARD', 'Standard', 1, 'N'),
 (9038, 1, 'WARRANTY_TYPE', 'EXTENDED', 'Extended', 2, 'N'),
 (9039, 1, 'GOODWILL_REASON', 'OLDCUST', 'Old customer', 1, 'N'),
 (9040, 1, 'GOODWILL_REASON', 'FLEET', 'Fleet owner', 2, 'N');

-- Villages in their blocks and post offices
UPDATE mst_village SET mst_block_id = 1, mst_post_id = 1 WHERE mst_village_id IN (1, 2);
UPDATE mst_village SET mst_block_id = 2, mst_post_id = 2 WHERE mst_village_id = 3;
UPDATE mst_village SET mst_block_id = 3, mst_post_id = 3 WHERE mst_village_id IN (5, 6);
UPDATE mst_village SET mst_block_id = 4, mst_post_id = 4 WHERE mst_village_id = 7;

-- Spare parts in their supply lines
UPDATE mst_material SET supply_line_id = 1, min_order_qty = 5, min_stock_qty = 10 WHERE material_code IN ('SP-OF-001', 'SP-AF-002');
UPDATE mst_material SET supply_line_id = 2, min_order_qty = 2, min_stock_qty = 4 WHERE material_code = 'SP-CP-003';

-- An implement model (farm machinery) with its material
INSERT INTO mst_model (mst_model_id, adm_company_id, mst_product_id, code, name, short_name, description, hp, image_name,
  is_service, fm_cust_complaint_product_id)
VALUES (9001, 1, 2, 'ZR7', 'ZR 7 Rotavator', 'ZR7', 'Zalbevan rotavator, 7 feet', NULL, 'zr7.png', 1, 3);
INSERT INTO mst_material (adm_company_id, material_code, name, description, material_type, mst_model_id, mst_color_id, hsn_code,
  mrp, ndp, gndp, sell_price, tax_percent)
VALUES (1, 'ZR7-STD', 'ZR 7 Rotavator', 'ZR 7 rotavator, 42 blades', 'IMPLEMENT', 9001, 1, '84323100', 125000.00, 115000.00, 112000.00, 125000.00, 12.00);

-- Mechanics at dealers 1 and 9001
INSERT INTO mst_employee (mst_employee_id, adm_company_id, adm_dealer_id, branch_id, code, name, last_name, designation,
  joindate, phone, mst_language_id)
VALUES (9001, 1, 1, 1, 'E1091', 'Kuldeep', 'Saini', 'Mechanic', '2021-06-01', '9814000091', 3),
       (9002, 1, 9001, 9001, 'E9091', 'Pawan', 'Kumar', 'Mechanic', '2022-01-10', '9815009091', 3);

-- Brochures and videos of the models
INSERT INTO mst_product_fab (mst_model_id, fab_type, mst_language_id, azure_container, azure_blob_url) VALUES
 (2, 'B', 1, 'brochures', 'zt45/zt45-en.pdf'),
 (2, 'B', 2, 'brochures', 'zt45/zt45-hi.pdf'),
 (3, 'B', 1, 'brochures', 'zt55/zt55-en.pdf'),
 (2, 'V', 1, 'videos', 'zt45/zt45-walkaround.mp4'),
 (9001, 'V', 3, 'videos', 'zr7/zr7-field-demo.mp4');

-- Option values of the models
INSERT INTO mst_product_detail (mst_model_id, detail_type, detail_value) VALUES
 (1, 'SPEED', '8F + 2R'), (1, 'REAR_TYRE', '12.4-28'), (1, 'CLUTCH', 'Single'),
 (2, 'SPEED', '8F + 2R'), (2, 'SPEED', '12F + 3R'), (2, 'REAR_TYRE', '13.6-28'), (2, 'CLUTCH', 'Dual'),
 (3, 'SPEED', '12F + 3R'), (3, 'REAR_TYRE', '14.9-28'), (3, 'CLUTCH', 'Dual'),
 (4, 'SPEED', '16F + 4R'), (4, 'REAR_TYRE', '16.9-30'), (4, 'CLUTCH', 'Dual');

-- A dealer of the sync area's own (ids 9001 up), so its leads leave the other areas' counts alone:
-- its principal (user 9001) and a sales executive (user 9002) reporting to him
INSERT INTO adm_dealer (adm_dealer_id, adm_company_id, code, oem_dealer_code, name, short_name, owner_name, address1,
  city_name, mst_state_id, mst_district_id, mst_tehsil_id, pincode, phone, mobile, email, dealer_mobile, dealer_email,
  gstnumber, pannumber, territory_manager, mst_zone_id, branch_suffix, firmtype_id, dealer_type, appoint_date, language_id)
VALUES (9001, 1, 'D9001', '5009001', 'Doaba Kisan Motors', 'DKM', 'Amarjit Dhillon', 'Phagwara Road', 'Khanna', 1, 1, 2,
  '141401', '01628209001', '9815009001', 'dkm@dealer.test', '9815009001', 'dkm@dealer.test', '03AABCD9001D1Z9',
  'AABCD9001D', 4, 1, 'DK', 1, 'Tractor', '2019-04-01', 3);
INSERT INTO mst_vendor (mst_vendor_id, adm_company_id, adm_dealer_id, code, name, branch_type, address1, city_name,
  mst_state_id, mst_district_id, mst_tehsil_id, pincode, phone, mobile, email, gst_no, contact_person)
VALUES (9001, 1, 9001, 'D9001-01', 'Doaba Kisan Motors - Khanna', 'MAIN', 'Phagwara Road', 'Khanna', 1, 1, 2, '141401',
  '01628209001', '9815009001', 'dkm@dealer.test', '03AABCD9001D1Z9', 'Amarjit Dhillon');
INSERT INTO mst_employee (mst_employee_id, adm_company_id, adm_dealer_id, branch_id, code, name, last_name, designation,
  joindate, phone, email, mst_language_id, device_key, reporting_employee_id)
VALUES (9003, 1, 9001, 9001, 'E9001', 'Amarjit', 'Dhillon', 'Dealer Principal', '2019-04-01', '9815009001', 'dealer9@zalbevan.test', 3, 'dev-dealer9-0001', NULL),
       (9004, 1, 9001, 9001, 'E9002', 'Navdeep', 'Brar', 'Sales Executive', '2023-02-01', '9815009021', 'dse9@zalbevan.test', 3, 'dev-dse9-0001', 9003);
INSERT INTO adm_user (adm_user_id, adm_company_id, adm_dealer_id, branch_id, adm_role_id, mst_employee_id, username,
  first_name, last_name, email, password, mob_number, usertype)
VALUES (9001, 1, 9001, 9001, 2, 9003, 'dealer9', 'Amarjit', 'Dhillon', 'dealer9@zalbevan.test', 'Dealer9@123', '9815009001', 'DLR'),
       (9002, 1, 9001, 9001, 4, 9004, 'dse9', 'Navdeep', 'Brar', 'dse9@zalbevan.test', 'Dse9@123', '9815009021', 'EMP');

-- Leads of dealer 9001's sales executive: a tractor lead made by the principal and assigned to him, and a farm
-- machinery lead of his own; numbered like the pre-sales leads
INSERT INTO pre_enquiry (pre_enquiry_id, adm_company_id, adm_dealer_id, branch_id, enquiry_no, enquiry_date, enquiry_type,
  firstname, lastname, fathername, mob_number, whatsapp_number, mst_language_id, mst_model_id,
  exp_delivery_date, city, address1, mst_state_id, mst_district_id, mst_tehsil_id, mst_village_id, block_id, post_id, pincode,
  next_visit_date, followup_flag, mst_employee_id, is_assigned, assigned_by, finance_mode_id, sync_id, cc_lead_source_id,
  current_status, current_stage, c_by)
SELECT 9001, 1, 9001, 9001, CONCAT('D9001/ENQ/', fn_psl_fin_year(CURDATE() - INTERVAL 6 DAY), '/00001'),
       CURDATE() - INTERVAL 6 DAY, 'TRACTOR', 'Gurnam', 'Sidhu', 'Bachan Sidhu', '9888009001', '9888009001', 3, 3,
       CURDATE() + INTERVAL 10 DAY, 'Khanna', 'Ward 2', 1, 1, 2, 3, 2, 2, '141401', CURDATE() + INTERVAL 1 DAY, 1, 9004,
       'Y', 9001, 8, 1700000009001, 2, 'H', 'FOLLOWUP', 9001
UNION ALL
SELECT 9002, 1, 9001, 9001, CONCAT('D9001/ENQ/', fn_psl_fin_year(CURDATE() - INTERVAL 2 DAY), '/00002'),
       CURDATE() - INTERVAL 2 DAY, 'FM', 'Sukhwinder', 'Mann', 'Joginder Mann', '9888009002', NULL, 3, 9001,
       CURDATE() + INTERVAL 40 DAY, 'Khanna', 'Near Mandi', 1, 1, 2, 3, 2, 2, '141401', NULL, 0, 9004,
       'N', NULL, 4, 1700000009002, 6, 'C', 'ENQUIRY', 9002;
-- and a tractor lead of his won and invoiced: 20,000 received against its sales order, 5,000 against its invoice
INSERT INTO pre_enquiry (pre_enquiry_id, adm_company_id, adm_dealer_id, branch_id, enquiry_no, enquiry_date, enquiry_type,
  firstname, lastname, fathername, mob_number, mst_language_id, mst_model_id, address1, mst_state_id, mst_district_id,
  mst_tehsil_id, mst_village_id, pincode, mst_employee_id, current_status, current_stage, c_by)
SELECT 9003, 1, 9001, 9001, CONCAT('D9001/ENQ/', fn_psl_fin_year(CURDATE() - INTERVAL 20 DAY), '/00003'), CURDATE() - INTERVAL 20 DAY,
       'TRACTOR', 'Paramjit', 'Grewal', 'Ajit Grewal', '9888009003', 3, 3, 'Ward 7', 1, 1, 2, 3, '141401', 9004, 'WON', 'CLOSED', 9002;
INSERT INTO pre_doc_sequence (adm_dealer_id, doc_type, fin_year, last_no)
SELECT 9001, 'ENQ', fn_psl_fin_year(CURDATE()), 3;
INSERT INTO sal_sales_order (sal_sales_order_id, adm_company_id, adm_dealer_id, branch_id, order_type, sale_order_no, sale_order_date,
  pre_enquiry_id, mst_model_id, amount, customer_name, status, c_by)
VALUES (9001, 1, 9001, 9001, 'TRACTOR', 'D9001/SO/00001', CURDATE() - INTERVAL 15 DAY, 9003, 3, 700000, 'Paramjit Grewal', 'INVOICED', 9002);
INSERT INTO trn_sale_invoice (trn_sale_invoice_id, adm_company_id, adm_dealer_id, branch_id, invoice_type, sal_sales_order_id,
  pre_enquiry_id, invoice_no, invoice_date, grand_total, customer_name, c_by)
VALUES (9001, 1, 9001, 9001, 'SALE', 9001, 9003, 'D9001/INV/00001', CURDATE() - INTERVAL 5 DAY, 700000, 'Paramjit Grewal', 9002);
INSERT INTO rcp_receipt_dncn_hdr (rcp_receipt_dncn_hdr_id, adm_company_id, adm_dealer_id, branch_id, module_code, document_no,
  document_date, reference_type_id, reference_id, invoice_amount, total_amount, payable_amount, c_by)
VALUES (9001, 1, 9001, 9001, 'SAL', 'D9001/REC/00001', CURDATE() - INTERVAL 15 DAY, 1, 9001, 700000, 20000, 680000, 9002),
       (9002, 1, 9001, 9001, 'SAL', 'D9001/REC/00002', CURDATE() - INTERVAL 5 DAY, 2, 9001, 700000, 5000, 675000, 9002);
INSERT INTO rcp_receipt_dncn_dtl (receipt_dncn_hdr_id, payment_mode_id, payment_date, received_amount) VALUES
 (9001, 4, CURDATE() - INTERVAL 15 DAY, 20000), (9002, 4, CURDATE() - INTERVAL 5 DAY, 5000);

-- Notifications of the sales executive: one unread, one read
INSERT INTO pre_notification (notify_id, adm_company_id, adm_dealer_id, mst_employee_id, pre_enquiry_id, nc_type, nc_content,
  device_key, is_read, c_by, c_time, u_time)
VALUES (9001, 1, 9001, 9004, 9001, 1, 'New prospect Gurnam Sidhu (ZT 55) assigned to you by Amarjit Dhillon', 'dev-dse9-0001', 0, 9001, NOW() - INTERVAL 6 DAY, NULL),
       (9002, 1, 9001, 9004, 9002, 2, 'Follow up Sukhwinder Mann today', 'dev-dse9-0001', 1, 9002, NOW() - INTERVAL 2 DAY, NOW() - INTERVAL 1 DAY);

-- Dealer 9001 gives subsidy
INSERT INTO mst_subsidy_dealer (adm_dealer_id, is_subsidy, is_gram_panchayat, context_id) VALUES (9001, 1, 0, 109);
