-- Tractor purchase procedures: catalogue, cart, purchase orders, approval, chassis
-- generation and the SAP order exchange. Column references are qualified where a parameter shares
-- the name.

DELIMITER $$

-- A date the app sends as text: dd-MM-yyyy, dd/MM/yyyy or yyyy-MM-dd; NULL when empty or unreadable.
DROP FUNCTION IF EXISTS fn_purchase_text_date $$
CREATE FUNCTION fn_purchase_text_date(s VARCHAR(30)) RETURNS DATE DETERMINISTIC
BEGIN
  SET s = TRIM(IFNULL(s, ''));
  IF s REGEXP '^[0-9]{1,2}-[0-9]{1,2}-[0-9]{4}' THEN RETURN STR_TO_DATE(LEFT(s, 10), '%d-%m-%Y'); END IF;
  IF s REGEXP '^[0-9]{1,2}/[0-9]{1,2}/[0-9]{4}' THEN RETURN STR_TO_DATE(LEFT(s, 10), '%d/%m/%Y'); END IF;
  IF s REGEXP '^[0-9]{4}-[0-9]{1,2}-[0-9]{1,2}' THEN RETURN STR_TO_DATE(LEFT(s, 10), '%Y-%m-%d'); END IF;
  RETURN NULL;
END $$

-- The display name of a purchase order status.
DROP FUNCTION IF EXISTS fn_purchase_status_name $$
CREATE FUNCTION fn_purchase_status_name(code VARCHAR(20)) RETURNS VARCHAR(200) READS SQL DATA
BEGIN
  RETURN IFNULL((SELECT r.ref_list_name FROM adm_reference_list r
                  WHERE r.ref_code = 'TRACTOR_PO_STATUS' AND r.ref_list_code = code LIMIT 1), code);
END $$

-- AdminRepository.GetTractorMasterList: the catalogue tree (groups have parent 0).
DROP PROCEDURE IF EXISTS usp_GetTractorMasterList $$
CREATE PROCEDURE usp_GetTractorMasterList()
BEGIN
  SELECT t.mst_tractor_model_en_id, t.mst_model_name, t.mst_parent_id, IFNULL(t.image_name, '') AS image_name
    FROM mst_tractor_model_en t
   WHERE t.is_active = 1
   ORDER BY t.mst_parent_id, t.sort_order, t.mst_tractor_model_en_id;
END $$

-- AdminRepository.GetTractorVariants: the tractor materials (sap id = mst_material_id) of one
-- catalogue model, or of all models for modelId 0.
DROP PROCEDURE IF EXISTS usp_GetTractorVariants $$
CREATE PROCEDURE usp_GetTractorVariants(IN modelId INT)
BEGIN
  SELECT ROW_NUMBER() OVER (ORDER BY mo.mst_model_id, m.mst_variant_id, m.mst_color_id) AS SNo,
         m.mst_material_id AS SapId, mo.name AS MstModelName, m.material_code AS ModelCode, m.name AS ModelName
    FROM mst_material m
    JOIN mst_model mo ON mo.mst_model_id = m.mst_model_id
   WHERE m.material_type = 'TRACTOR' AND m.is_active = 1 AND mo.is_active = 1
     AND (IFNULL(modelId, 0) = 0
          OR EXISTS (SELECT 1 FROM mst_tractor_model_en t
                      WHERE t.mst_tractor_model_en_id = modelId AND t.mst_model_id = m.mst_model_id AND t.is_active = 1))
   ORDER BY SNo;
END $$

-- AdminRepository.GetCartDetails
DROP PROCEDURE IF EXISTS usp_GetCartDetails $$
CREATE PROCEDURE usp_GetCartDetails(IN dealerID INT)
BEGIN
  SELECT ROW_NUMBER() OVER (ORDER BY c.trn_tractor_cart_id) AS SNo,
         c.model_code AS ModelCode, m.name AS ModelName, c.quantity AS Quantity,
         c.mst_model_code AS ModelMstCode, c.mst_material_id AS SapId
    FROM trn_tractor_cart c
    JOIN mst_material m ON m.mst_material_id = c.mst_material_id
   WHERE c.adm_dealer_id = dealerID
   ORDER BY SNo;
END $$

-- AdminRepository.AddProductToCart: adds the quantity to the dealer's cart line of this tractor
-- material (a new line when there is none). result: the cart line id; 0 when the dealer or the
-- tractor material is unknown or the quantity is not positive.
DROP PROCEDURE IF EXISTS usp_AddToCartItems $$
CREATE PROCEDURE usp_AddToCartItems(IN dealerID INT, IN SapId INT, IN quantity INT, IN modelCode VARCHAR(60), IN mstModelCode VARCHAR(100))
proc: BEGIN
  IF IFNULL(quantity, 0) <= 0
     OR NOT EXISTS (SELECT 1 FROM adm_dealer d WHERE d.adm_dealer_id = dealerID AND d.is_active = 1)
     OR NOT EXISTS (SELECT 1 FROM mst_material m WHERE m.mst_material_id = SapId AND m.material_type = 'TRACTOR' AND m.is_active = 1) THEN
    SELECT 0 AS result;
    LEAVE proc;
  END IF;
  INSERT INTO trn_tractor_cart (adm_dealer_id, mst_material_id, model_code, mst_model_code, quantity)
  VALUES (dealerID, SapId, modelCode, mstModelCode, quantity)
  ON DUPLICATE KEY UPDATE quantity = trn_tractor_cart.quantity + VALUES(quantity),
    model_code = VALUES(model_code), mst_model_code = VALUES(mst_model_code), u_time = NOW();
  SELECT c.trn_tractor_cart_id AS result FROM trn_tractor_cart c
   WHERE c.adm_dealer_id = dealerID AND c.mst_material_id = SapId;
END $$

-- AdminRepository.GetCartCount: the number of lines in the dealer's cart.
DROP PROCEDURE IF EXISTS sp_GetCartItemsCount $$
CREATE PROCEDURE sp_GetCartItemsCount(IN dealerID INT)
BEGIN
  SELECT COUNT(*) AS itemCount FROM trn_tractor_cart c WHERE c.adm_dealer_id = dealerID;
END $$

-- AdminRepository.DeleteItem: removes the cart lines of the given sap ids (comma separated).
-- result 1 when a line was removed, else 0.
DROP PROCEDURE IF EXISTS sp_DeleteCartItem $$
CREATE PROCEDURE sp_DeleteCartItem(IN dealerID INT, IN sapId VARCHAR(4000))
BEGIN
  DELETE FROM trn_tractor_cart
   WHERE adm_dealer_id = dealerID AND FIND_IN_SET(mst_material_id, REPLACE(IFNULL(sapId, ''), ' ', '')) > 0;
  SELECT IF(ROW_COUNT() > 0, 1, 0) AS result;
END $$

-- AdminRepository.SubmitOrder: orders the dealer's cart lines of the given sap ids (comma
-- separated) for the branch: one purchase order numbered TPO/<financial year>/<n>, priced at the
-- dealer price (ndp), waiting for approval; the ordered lines leave the cart. Result 1 when an order
-- was made; 0 when none of the ids is in the cart or the branch is not the dealer's.
DROP PROCEDURE IF EXISTS sp_SubmitPurchaseOrder $$
CREATE PROCEDURE sp_SubmitPurchaseOrder(IN dealerID INT, IN branchId INT, IN companyId INT, IN userId INT, IN productDetails VARCHAR(4000))
proc: BEGIN
  DECLARE v_company INT;
  DECLARE v_order INT;
  DECLARE v_fy VARCHAR(10);
  DECLARE v_no INT;
  DECLARE v_list VARCHAR(4000) DEFAULT REPLACE(IFNULL(productDetails, ''), ' ', '');

  SELECT d.adm_company_id INTO v_company FROM adm_dealer d WHERE d.adm_dealer_id = dealerID AND d.is_active = 1;
  IF v_company IS NULL
     OR NOT EXISTS (SELECT 1 FROM mst_vendor b WHERE b.mst_vendor_id = branchId AND b.adm_dealer_id = dealerID)
     OR NOT EXISTS (SELECT 1 FROM trn_tractor_cart c WHERE c.adm_dealer_id = dealerID AND FIND_IN_SET(c.mst_material_id, v_list) > 0) THEN
    SELECT 0 AS Result, '' AS DocNo;
    LEAVE proc;
  END IF;
  IF IFNULL(companyId, 0) > 0 THEN SET v_company = companyId; END IF;

  SET v_fy = fn_psl_fin_year(NOW());
  INSERT INTO trn_purchase_order_tractor_sequence (adm_company_id, fin_year, last_no) VALUES (v_company, v_fy, LAST_INSERT_ID(1))
  ON DUPLICATE KEY UPDATE last_no = LAST_INSERT_ID(last_no + 1);
  SET v_no = LAST_INSERT_ID();

  INSERT INTO trn_purchase_order_tractor (adm_company_id, adm_dealer_id, branch_id, doc_no, order_date, status, c_by)
  VALUES (v_company, dealerID, branchId, CONCAT('TPO/', v_fy, '/', LPAD(v_no, 5, '0')), NOW(), 'PENDING', NULLIF(userId, 0));
  SET v_order = LAST_INSERT_ID();

  INSERT INTO trn_purchase_order_tractor_details (trn_Purchase_order_tractor_id, mst_material_id, model_code, mst_model_code, quantity, unit_price, amount)
  SELECT v_order, c.mst_material_id, c.model_code, c.mst_model_code, c.quantity, IFNULL(m.ndp, 0), IFNULL(m.ndp, 0) * c.quantity
    FROM trn_tractor_cart c JOIN mst_material m ON m.mst_material_id = c.mst_material_id
   WHERE c.adm_dealer_id = dealerID AND FIND_IN_SET(c.mst_material_id, v_list) > 0
   ORDER BY c.trn_tractor_cart_id;
  UPDATE trn_purchase_order_tractor o
     SET o.amount = (SELECT SUM(l.amount) FROM trn_purchase_order_tractor_details l WHERE l.trn_Purchase_order_tractor_id = v_order)
   WHERE o.trn_Purchase_order_tractor_id = v_order;
  DELETE FROM trn_tractor_cart WHERE adm_dealer_id = dealerID AND FIND_IN_SET(mst_material_id, v_list) > 0;

  SELECT 1 AS Result, o.doc_no AS DocNo FROM trn_purchase_order_tractor o WHERE o.trn_Purchase_order_tractor_id = v_order;
END $$

-- AdminRepository.GetPastOrderdetails: the purchase order lines of a dealer (all dealers for
-- dealerID 0), filtered by order number, model, order date range (text dates), status (code or
-- name). One row per line; the app groups them by order.
DROP PROCEDURE IF EXISTS usp_get_my_purchase_orders $$
CREATE PROCEDURE usp_get_my_purchase_orders(IN dealerID INT, IN orderNo VARCHAR(40), IN modelName VARCHAR(200),
  IN fromDate VARCHAR(30), IN toDate VARCHAR(30), IN status VARCHAR(50), IN LoginRole VARCHAR(20), IN ColumName VARCHAR(100))
BEGIN
  DECLARE v_from DATE DEFAULT fn_purchase_text_date(fromDate);
  DECLARE v_to DATE DEFAULT fn_purchase_text_date(toDate);
  SELECT o.doc_no AS orderId,
         DATE_FORMAT(o.order_date, '%d-%m-%Y') AS OrderDate,
         fn_purchase_status_name(o.status) AS OrderStatus,
         IFNULL(DATE_FORMAT(o.dispatch_date, '%d-%m-%Y'), '') AS DispatchDate,
         m.name AS Model, l.quantity AS quantity,
         IFNULL(mo.image_name, '') AS Image,
         DATE_FORMAT(IFNULL(o.u_time, o.c_time), '%d-%m-%Y %H:%i:%s') AS UpdateDate,
         d.code AS DealerCode, o.adm_dealer_id AS DealerId,
         IFNULL(o.sap_order_no, '') AS SapId,
         IFNULL(IF(o.status = 'REJECTED', o.remark, IFNULL(o.sap_message, o.remark)), '') AS Reason,
         IFNULL(l.invoice_no, '') AS InvoiceNumber,
         m.material_code AS VariantCode,
         IFNULL((SELECT GROUP_CONCAT(ch.chasis_no ORDER BY ch.chassis_id SEPARATOR ',') FROM trn_chassis ch
                  WHERE ch.trn_Purchase_order_tractor_details_id = l.trn_Purchase_order_tractor_details_id), '') AS ChassisNumber,
         IFNULL(DATE_FORMAT(l.invoice_date, '%d-%m-%Y'), '') AS InvoiceDate,
         IFNULL(c.name, '') AS Color
    FROM trn_purchase_order_tractor o
    JOIN trn_purchase_order_tractor_details l ON l.trn_Purchase_order_tractor_id = o.trn_Purchase_order_tractor_id
    JOIN adm_dealer d ON d.adm_dealer_id = o.adm_dealer_id
    JOIN mst_material m ON m.mst_material_id = l.mst_material_id
    LEFT JOIN mst_model mo ON mo.mst_model_id = m.mst_model_id
    LEFT JOIN mst_color c ON c.mst_color_id = m.mst_color_id
   WHERE (IFNULL(dealerID, 0) = 0 OR o.adm_dealer_id = dealerID)
     AND (IFNULL(orderNo, '') = '' OR o.doc_no LIKE CONCAT('%', orderNo, '%'))
     AND (IFNULL(modelName, '') = '' OR m.name LIKE CONCAT('%', modelName, '%') OR m.material_code LIKE CONCAT('%', modelName, '%')
          OR mo.name LIKE CONCAT('%', modelName, '%'))
     AND (v_from IS NULL OR o.order_date >= v_from)
     AND (v_to IS NULL OR o.order_date < v_to + INTERVAL 1 DAY)
     AND (IFNULL(status, '') = '' OR o.status = status OR fn_purchase_status_name(o.status) = status)
   ORDER BY o.order_date DESC, o.trn_Purchase_order_tractor_id DESC, l.trn_Purchase_order_tractor_details_id;
END $$

-- AdminRepository.ApproveOrRejectOrder: a company user (no dealer) approves or rejects a pending
-- order. StatusCode 1 when done, 0 with the reason otherwise (StatusCode and Message come in as
-- NULL and go back in the result set).
DROP PROCEDURE IF EXISTS usp_approve_reject_order $$
CREATE PROCEDURE usp_approve_reject_order(IN OrderId INT, IN ManagerId INT, IN IsApproved TINYINT, IN Remarks VARCHAR(500),
  IN StatusCode INT, IN Message VARCHAR(500))
proc: BEGIN
  DECLARE v_status VARCHAR(20);
  SELECT o.status INTO v_status FROM trn_purchase_order_tractor o WHERE o.trn_Purchase_order_tractor_id = OrderId;
  IF v_status IS NULL THEN
    SELECT 0 AS StatusCode, 'Purchase order not found.' AS Message; LEAVE proc;
  END IF;
  IF NOT EXISTS (SELECT 1 FROM adm_user u WHERE u.adm_user_id = ManagerId AND u.is_active = 1 AND u.adm_dealer_id IS NULL) THEN
    SELECT 0 AS StatusCode, 'The approver is not an active company user.' AS Message; LEAVE proc;
  END IF;
  IF v_status <> 'PENDING' THEN
    SELECT 0 AS StatusCode, CONCAT('The order is already ', fn_purchase_status_name(v_status), '.') AS Message; LEAVE proc;
  END IF;
  UPDATE trn_purchase_order_tractor o
     SET o.status = IF(IsApproved, 'APPROVED', 'REJECTED'), o.remark = Remarks,
         o.approved_by = ManagerId, o.approved_time = NOW(), o.u_by = ManagerId, o.u_time = NOW()
   WHERE o.trn_Purchase_order_tractor_id = OrderId;
  SELECT 1 AS StatusCode, IF(IsApproved, 'Order approved.', 'Order rejected.') AS Message;
END $$

-- AdminRepository.GetPurchaseOrderTractorList: purchase order lines filtered by dealer and company
-- (0: all), text search, order date range and status (code or name); page_index -1 for all rows.
-- Table 1: TotalCount.
DROP PROCEDURE IF EXISTS usp_purchase_order_tractor_list_paging $$
CREATE PROCEDURE usp_purchase_order_tractor_list_paging(IN page_index INT, IN page_size INT, IN search_string VARCHAR(200),
  IN dealer_id INT, IN company_id INT, IN from_date DATETIME, IN to_date DATETIME, IN status VARCHAR(50), IN role VARCHAR(20))
BEGIN
  DECLARE v_offset INT;
  DROP TEMPORARY TABLE IF EXISTS tmp_po_list;
  CREATE TEMPORARY TABLE tmp_po_list AS
  SELECT o.trn_Purchase_order_tractor_id, l.amount, o.order_date AS order_Date,
         IFNULL(DATE_FORMAT(o.dispatch_date, '%d/%m/%Y'), '') AS dispatch_date,
         m.material_code AS model_Code, l.quantity, fn_purchase_status_name(o.status) AS status_name,
         d.name AS dealer_name, v.name AS variant_name, v.description AS variant_description,
         mo.name AS model_name, mo.short_name AS model_short_name, IFNULL(c.name, '') AS color,
         d.name AS party_name, d.code AS party_code, CAST(NULL AS CHAR(100)) AS bank_name, CAST(NULL AS CHAR(50)) AS payment_mode,
         o.doc_no,
         CONCAT_WS(', ', d.name, d.address1, d.city_name, d.pincode) AS bill_to,
         CONCAT_WS(', ', b.name, b.address1, b.city_name, b.pincode) AS ship_to,
         IFNULL(o.remark, '') AS Remark,
         l.trn_Purchase_order_tractor_details_id
    FROM trn_purchase_order_tractor o
    JOIN trn_purchase_order_tractor_details l ON l.trn_Purchase_order_tractor_id = o.trn_Purchase_order_tractor_id
    JOIN adm_dealer d ON d.adm_dealer_id = o.adm_dealer_id
    LEFT JOIN mst_vendor b ON b.mst_vendor_id = o.branch_id
    JOIN mst_material m ON m.mst_material_id = l.mst_material_id
    LEFT JOIN mst_variant v ON v.mst_variant_id = m.mst_variant_id
    LEFT JOIN mst_model mo ON mo.mst_model_id = m.mst_model_id
    LEFT JOIN mst_color c ON c.mst_color_id = m.mst_color_id
   WHERE (IFNULL(dealer_id, 0) = 0 OR o.adm_dealer_id = dealer_id)
     AND (IFNULL(company_id, 0) = 0 OR o.adm_company_id = company_id)
     AND (IFNULL(search_string, '') = '' OR o.doc_no LIKE CONCAT('%', search_string, '%') OR d.name LIKE CONCAT('%', search_string, '%')
          OR m.name LIKE CONCAT('%', search_string, '%') OR m.material_code LIKE CONCAT('%', search_string, '%'))
     AND (from_date IS NULL OR o.order_date >= DATE(from_date))
     AND (to_date IS NULL OR o.order_date < DATE(to_date) + INTERVAL 1 DAY)
     AND (IFNULL(status, '') = '' OR o.status = status OR fn_purchase_status_name(o.status) = status);

  IF IFNULL(page_index, -1) < 1 OR IFNULL(page_size, 0) <= 0 THEN
    SELECT * FROM tmp_po_list ORDER BY order_Date DESC, trn_Purchase_order_tractor_id DESC, trn_Purchase_order_tractor_details_id;
  ELSE
    SET v_offset = (page_index - 1) * page_size;
    SELECT * FROM tmp_po_list ORDER BY order_Date DESC, trn_Purchase_order_tractor_id DESC, trn_Purchase_order_tractor_details_id
     LIMIT page_size OFFSET v_offset;
  END IF;
  SELECT COUNT(*) AS TotalCount FROM tmp_po_list;
  DROP TEMPORARY TABLE IF EXISTS tmp_po_list;
END $$

-- AdminRepository.GenerateChassisForPO: one chassis (and engine) number for every tractor of an
-- approved order of the dealer, numbered per plant and manufacturing month
-- (ZT<plant><yy><mm><nnnn>), put in trn_chassis in transit to the dealer's branch; the order is
-- then dispatched. Returns the chassis made. A wrong order, dealer, plant or month raises an error.
DROP PROCEDURE IF EXISTS usp_Generate_Chassis_For_PO $$
CREATE PROCEDURE usp_Generate_Chassis_For_PO(IN PurchaseOrderTractorId INT, IN PlantCode VARCHAR(20), IN MfgYear INT, IN MfgMon INT,
  IN CreatedBy INT, IN dealer_id INT, IN adm_company_id INT, IN adm_branch_id INT)
BEGIN
  DECLARE v_status VARCHAR(20);
  DECLARE v_dealer INT;
  DECLARE v_company INT;
  DECLARE v_branch INT;
  DECLARE v_count INT;
  DECLARE v_start INT;

  SELECT o.status, o.adm_dealer_id, o.adm_company_id, o.branch_id INTO v_status, v_dealer, v_company, v_branch
    FROM trn_purchase_order_tractor o WHERE o.trn_Purchase_order_tractor_id = PurchaseOrderTractorId;
  IF v_status IS NULL THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Purchase order not found.';
  END IF;
  IF v_dealer <> IFNULL(dealer_id, 0) THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The purchase order belongs to another dealer.';
  END IF;
  IF v_status NOT IN ('APPROVED', 'SAP_CONFIRMED') THEN
    SET @purchase_msg = CONCAT('Chassis can be generated only for an approved order; this one is ', fn_purchase_status_name(v_status), '.');
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = @purchase_msg;
  END IF;
  IF IFNULL(TRIM(PlantCode), '') = '' OR IFNULL(MfgMon, 0) NOT BETWEEN 1 AND 12 OR IFNULL(MfgYear, 0) NOT BETWEEN 2000 AND 2099 THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'A plant code, a manufacturing month (1-12) and year are required.';
  END IF;
  IF IFNULL(adm_company_id, 0) > 0 THEN SET v_company = adm_company_id; END IF;
  IF EXISTS (SELECT 1 FROM mst_vendor b WHERE b.mst_vendor_id = adm_branch_id AND b.adm_dealer_id = v_dealer) THEN
    SET v_branch = adm_branch_id;
  END IF;

  SELECT SUM(l.quantity) INTO v_count FROM trn_purchase_order_tractor_details l
   WHERE l.trn_Purchase_order_tractor_id = PurchaseOrderTractorId;
  INSERT INTO trn_chassis_sequence (plant_code, manufacturing_year, manufacturing_month, last_no)
  VALUES (TRIM(PlantCode), MfgYear, MfgMon, LAST_INSERT_ID(v_count))
  ON DUPLICATE KEY UPDATE last_no = LAST_INSERT_ID(last_no + v_count);
  SET v_start = LAST_INSERT_ID() - v_count;

  INSERT INTO trn_chassis (adm_company_id, chasis_no, engine_no, mst_material_id, mst_model_id, mst_variant_id, mst_color_id,
    plant_code, manufacturing_month, manufacturing_year, adm_dealer_id, branch_id, status, c_by, trn_Purchase_order_tractor_details_id)
  WITH RECURSIVE n AS (SELECT 1 AS k UNION ALL SELECT k + 1 FROM n WHERE k < v_count)
  SELECT v_company,
         CONCAT('ZT', TRIM(PlantCode), LPAD(MfgYear % 100, 2, '0'), LPAD(MfgMon, 2, '0'), LPAD(v_start + x.r, 4, '0')),
         CONCAT('ZE', TRIM(PlantCode), LPAD(MfgYear % 100, 2, '0'), LPAD(MfgMon, 2, '0'), LPAD(v_start + x.r, 4, '0')),
         x.mst_material_id, m.mst_model_id, m.mst_variant_id, m.mst_color_id,
         TRIM(PlantCode), MfgMon, MfgYear, v_dealer, v_branch, 'IN_TRANSIT', NULLIF(CreatedBy, 0), x.trn_Purchase_order_tractor_details_id
    FROM (SELECT l.trn_Purchase_order_tractor_details_id, l.mst_material_id,
                 ROW_NUMBER() OVER (ORDER BY l.trn_Purchase_order_tractor_details_id, n.k) AS r
            FROM trn_purchase_order_tractor_details l JOIN n ON n.k <= l.quantity
           WHERE l.trn_Purchase_order_tractor_id = PurchaseOrderTractorId) x
    JOIN mst_material m ON m.mst_material_id = x.mst_material_id
   ORDER BY x.r;

  UPDATE trn_purchase_order_tractor o
     SET o.status = 'DISPATCHED', o.dispatch_date = NOW(), o.u_by = NULLIF(CreatedBy, 0), o.u_time = NOW()
   WHERE o.trn_Purchase_order_tractor_id = PurchaseOrderTractorId;

  SELECT ch.chassis_id AS sap_tractor_mst_id, ch.chasis_no, ch.mst_variant_id AS VariantId, IFNULL(c.name, '') AS Color,
         ch.adm_dealer_id AS dealer_id, l.trn_Purchase_order_tractor_id AS purchase_order_tractor_id,
         ch.manufacturing_year AS year_id, ch.status, ch.c_time
    FROM trn_chassis ch
    JOIN trn_purchase_order_tractor_details l ON l.trn_Purchase_order_tractor_details_id = ch.trn_Purchase_order_tractor_details_id
    LEFT JOIN mst_color c ON c.mst_color_id = ch.mst_color_id
   WHERE l.trn_Purchase_order_tractor_id = PurchaseOrderTractorId
   ORDER BY ch.chassis_id;
END $$

-- AdminRepository.PushTractorOrderToSAP: the lines of approved orders that SAP has not yet
-- confirmed, with the company's SAP sales organisation data.
DROP PROCEDURE IF EXISTS usp_spr_get_tractor_orders_for_sap $$
CREATE PROCEDURE usp_spr_get_tractor_orders_for_sap()
BEGIN
  SELECT o.trn_Purchase_order_tractor_id, l.trn_Purchase_order_tractor_details_id,
         IFNULL(d.oem_dealer_code, d.code) AS dealer_code, IFNULL(d.dealer_type, '') AS dealer_type,
         DATE_FORMAT(o.order_date, '%Y%m%d') AS order_date, s.order_type, o.doc_no AS order_no,
         m.material_code AS part_no, s.plant_code, s.product_type, CAST(l.quantity AS CHAR) AS qty, s.sales_org,
         IFNULL(b.code, '') AS field_1, CAST(l.trn_Purchase_order_tractor_details_id AS CHAR) AS field_2, IFNULL(l.mst_model_code, '') AS field_3,
         s.distribution_channel AS distriburtion_ch, s.division
    FROM trn_purchase_order_tractor o
    JOIN trn_purchase_order_tractor_details l ON l.trn_Purchase_order_tractor_id = o.trn_Purchase_order_tractor_id
    JOIN adm_dealer d ON d.adm_dealer_id = o.adm_dealer_id
    JOIN mst_material m ON m.mst_material_id = l.mst_material_id
    JOIN sap_tractor_order_config s ON s.adm_company_id = o.adm_company_id
    LEFT JOIN mst_vendor b ON b.mst_vendor_id = o.branch_id
   WHERE o.status = 'APPROVED' AND o.sap_order_no IS NULL
   ORDER BY o.trn_Purchase_order_tractor_id, l.trn_Purchase_order_tractor_details_id;
END $$

-- AdminRepository.SaveTractorOrderUpload: SAP's answers to pushed orders (JSON rows MessageID,
-- DealerCode, OrderNo, SAP_Sales_Order_No, Message, Status). An answer with Status S and a sales
-- order number confirms the approved order; any other keeps it approved (pushed again) with SAP's
-- message. result: the number of orders updated.
DROP PROCEDURE IF EXISTS usp_Purchase_order_tractor_push_upd $$
CREATE PROCEDURE usp_Purchase_order_tractor_push_upd(IN tbl_tractor_order LONGTEXT)
BEGIN
  UPDATE trn_purchase_order_tractor o
    JOIN adm_dealer d ON d.adm_dealer_id = o.adm_dealer_id
    JOIN JSON_TABLE(COALESCE(tbl_tractor_order, '[]'), '$[*]' COLUMNS (
           MessageID VARCHAR(100) PATH '$.MessageID', DealerCode VARCHAR(20) PATH '$.DealerCode',
           OrderNo VARCHAR(40) PATH '$.OrderNo', SapOrderNo VARCHAR(40) PATH '$.SAP_Sales_Order_No',
           Message VARCHAR(500) PATH '$.Message', Status VARCHAR(10) PATH '$.Status')) r
      ON r.OrderNo = o.doc_no AND (IFNULL(r.DealerCode, '') = '' OR r.DealerCode IN (d.oem_dealer_code, d.code))
     SET o.sap_status = r.Status, o.sap_message = r.Message, o.sap_message_id = r.MessageID, o.sap_response_time = NOW(),
         o.sap_order_no = IF(UPPER(r.Status) IN ('S', 'SUCCESS') AND IFNULL(r.SapOrderNo, '') <> '', r.SapOrderNo, NULL),
         o.status = IF(UPPER(r.Status) IN ('S', 'SUCCESS') AND IFNULL(r.SapOrderNo, '') <> '', 'SAP_CONFIRMED', o.status),
         o.u_time = NOW()
   WHERE o.status = 'APPROVED' AND o.sap_order_no IS NULL;
  SELECT ROW_COUNT() AS result;
END $$

DELIMITER ;
