-- Tractor purchase: the catalogue tree the app browses and the SAP order data.

INSERT INTO mst_tractor_model_en (mst_tractor_model_en_id, mst_model_name, mst_parent_id, mst_model_id, image_name, sort_order) VALUES
 (1, 'Up to 40 HP', 0, NULL, 'range-40.png', 1),
 (2, '41 to 50 HP', 0, NULL, 'range-50.png', 2),
 (3, 'Above 50 HP', 0, NULL, 'range-75.png', 3),
 (11, 'ZT 30', 1, 1, 'zt30.png', 1),
 (12, 'ZT 45', 2, 2, 'zt45.png', 1),
 (13, 'ZT 55', 3, 3, 'zt55.png', 1),
 (14, 'ZT 75', 3, 4, 'zt75.png', 2);

INSERT INTO sap_tractor_order_config (adm_company_id, sales_org, distribution_channel, division, order_type, plant_code, product_type)
VALUES (1, 'ZT01', '10', '20', 'ZDOR', 'P100', 'TRACTOR');

INSERT INTO adm_reference_list (ref_list_id, adm_company_id, ref_code, ref_list_code, ref_list_name, sort_order) VALUES
 (11001, 1, 'TRACTOR_PO_STATUS', 'PENDING', 'Pending Approval', 1),
 (11002, 1, 'TRACTOR_PO_STATUS', 'APPROVED', 'Approved', 2),
 (11003, 1, 'TRACTOR_PO_STATUS', 'REJECTED', 'Rejected', 3),
 (11004, 1, 'TRACTOR_PO_STATUS', 'SAP_CONFIRMED', 'Confirmed by SAP', 4),
 (11005, 1, 'TRACTOR_PO_STATUS', 'DISPATCHED', 'Dispatched', 5);
