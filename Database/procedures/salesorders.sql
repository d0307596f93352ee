-- Sales order, allotment and delivery challan procedures. Helpers are prefixed
-- fn_sal_ / sal_. Column references are qualified: an unqualified name that matches a parameter
-- means the parameter. Dates go out as dd-mm-yyyy text; dates coming in (JSON rows, DateTime or
-- string parameters) are read as text by fn_sal_date. The user check is presales.sql's fn_psl_valid_user.
-- Result codes as the controllers read them: -1 invalid user, -2 document not found, others
-- per procedure (see the controllers' messages).

-- fn_sal_date is made without strict mode so a date that does not exist reads as NULL.
SET @sal_sql_mode = @@SESSION.sql_mode;
SET SESSION sql_mode = 'NO_ENGINE_SUBSTITUTION';

DELIMITER $$

DROP FUNCTION IF EXISTS fn_sal_date $$
CREATE FUNCTION fn_sal_date(v VARCHAR(60)) RETURNS DATETIME DETERMINISTIC
BEGIN
  DECLARE s VARCHAR(60);
  DECLARE d DATETIME DEFAULT NULL;
  SET s = REPLACE(TRIM(IFNULL(v, '')), 'T', ' ');
  IF s REGEXP '^[0-9]{4}-[0-9]{2}-[0-9]{2} [0-9]{2}:[0-9]{2}:[0-9]{2}' THEN
    SET d = STR_TO_DATE(LEFT(s, 19), '%Y-%m-%d %H:%i:%s');
  ELSEIF s REGEXP '^[0-9]{4}-[0-9]{2}-[0-9]{2}' THEN
    SET d = STR_TO_DATE(LEFT(s, 10), '%Y-%m-%d');
  ELSEIF s REGEXP '^[0-9]{1,2}-[0-9]{1,2}-[0-9]{4} [0-9]{1,2}:[0-9]{2}' THEN
    SET d = STR_TO_DATE(s, '%d-%m-%Y %H:%i:%s');
  ELSEIF s REGEXP '^[0-9]{1,2}-[0-9]{1,2}-[0-9]{4}' THEN
    SET d = STR_TO_DATE(SUBSTRING_INDEX(s, ' ', 1), '%d-%m-%Y');
  ELSEIF s REGEXP '^[0-9]{1,2}/[0-9]{1,2}/[0-9]{4}' THEN
    SET d = STR_TO_DATE(SUBSTRING_INDEX(s, ' ', 1), '%d/%m/%Y');
  END IF;
  -- DateTime.MinValue and other placeholder dates mean "not given"
  IF d IS NOT NULL AND YEAR(d) < 1901 THEN SET d = NULL; END IF;
  RETURN d;
END $$

DELIMITER ;
SET SESSION sql_mode = @sal_sql_mode;
DELIMITER $$

-- Next document number <dealer code>/<doc type>/<financial year (fn_psl_fin_year, presales.sql)>/nnnnn
DROP PROCEDURE IF EXISTS sal_next_no $$
CREATE PROCEDURE sal_next_no(IN p_dealer INT, IN p_doc VARCHAR(10), IN p_date DATETIME, OUT p_no VARCHAR(40))
BEGIN
  DECLARE v_fy VARCHAR(10);
  DECLARE v_n INT;
  SET v_fy = fn_psl_fin_year(p_date);
  INSERT INTO sal_doc_sequence (adm_dealer_id, doc_type, fin_year, last_no) VALUES (p_dealer, p_doc, v_fy, 1)
    ON DUPLICATE KEY UPDATE last_no = last_no + 1;
  SELECT q.last_no INTO v_n FROM sal_doc_sequence q
   WHERE q.adm_dealer_id = p_dealer AND q.doc_type = p_doc AND q.fin_year = v_fy;
  SELECT CONCAT(IFNULL(d.code, p_dealer), '/', p_doc, '/', v_fy, '/', LPAD(v_n, 5, '0')) INTO p_no
    FROM (SELECT 1) x LEFT JOIN adm_dealer d ON d.adm_dealer_id = p_dealer;
END $$

-- ---------------------------------------------------------------------------------------------
-- Shared document header lookups (company configuration, dealer logo) the PDF builders read.
-- ---------------------------------------------------------------------------------------------
DROP PROCEDURE IF EXISTS sp_GetCompanyIdByUserId $$
CREATE PROCEDURE sp_GetCompanyIdByUserId(IN UserId INT, IN ModuleFlag VARCHAR(20))
BEGIN
  SELECT c.adm_company_id AS ID, c.name AS CompanyName, 'Content/Images/background.png' AS BackgroundImgSrc,
         'Content/Images/logo.png' AS LogoSrc, 'Content/Images/favicon.png' AS FavIconSrc,
         CONCAT(IFNULL(c.short_name, c.name), ' ', IFNULL(ModuleFlag, 'DMS')) AS AppName,
         'Content/Images/login.png' AS LoginFrontImage, 'Tractor' AS ProductType, c.code AS UniqueIdentifier,
         c.phone AS HelpdeskNumber, c.email AS OEMEmail, 90 AS deactivation_days, c.code AS CompanyCode,
         'N' AS IsERP, '' AS ERPName
    FROM adm_company c
   WHERE c.adm_company_id = IFNULL((SELECT u.adm_company_id FROM adm_user u WHERE u.adm_user_id = UserId), 1);
END $$

DROP PROCEDURE IF EXISTS GetDealerLogoById $$
CREATE PROCEDURE GetDealerLogoById(IN DealerId INT)
BEGIN
  SELECT d.logo_file_name AS file_name FROM adm_dealer d
   WHERE d.adm_dealer_id = DealerId AND d.logo_file_name IS NOT NULL AND d.logo_file_name <> '';
END $$

-- ---------------------------------------------------------------------------------------------
-- Sales orders
-- ---------------------------------------------------------------------------------------------

-- Saves a batch of sales orders (tbl_order rows, accessories in tbl_order_accessory joined by
-- sale_order_id and prospect_id). A row with sale_order_id 0 (or a sync id already saved) makes a
-- new order with the next number; otherwise the open order is updated. Result set 1: result 1
-- (user valid) or -1; result set 2: one row per order with its status and message.
DROP PROCEDURE IF EXISTS sal_save_sales_orders $$
CREATE PROCEDURE sal_save_sales_orders(IN p_type VARCHAR(10), IN p_user INT, IN p_branch INT, IN p_dealer INT,
  IN p_company INT, IN p_orders LONGTEXT, IN p_acc LONGTEXT, IN p_is_web VARCHAR(5), IN p_vc INT)
BEGIN
  DECLARE n INT DEFAULT 0;
  DECLARE i INT DEFAULT 0;
  DECLARE v_so, v_enq, v_found, v_mat, v_var, v_model, v_key_so, v_key_enq, v_cust INT;
  DECLARE v_sync BIGINT;
  DECLARE v_date DATETIME;
  DECLARE v_status VARCHAR(20);
  DECLARE v_no VARCHAR(40);
  DECLARE v_msg VARCHAR(200);

  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_sal_so;
    CREATE TEMPORARY TABLE tmp_sal_so AS
      SELECT * FROM JSON_TABLE(IFNULL(p_orders, '[]'), '$[*]' COLUMNS (
        rn FOR ORDINALITY,
        sale_order_id INT PATH '$.sale_order_id', sale_order_date VARCHAR(60) PATH '$.sale_order_date',
        prospect_id INT PATH '$.prospect_id', model_id INT PATH '$.model_id', material_id INT PATH '$.material_id',
        amount DECIMAL(18,2) PATH '$.amount', delvery_date VARCHAR(60) PATH '$.delvery_date',
        expected_payment_date VARCHAR(60) PATH '$.expected_payment_date', margin_amount DECIMAL(18,2) PATH '$.margin_amount',
        payment_mode_id INT PATH '$.payment_mode_id', finance_scheme_id INT PATH '$.finance_scheme_id',
        finance_institution_id INT PATH '$.finance_institution_id', finance_institution_village VARCHAR(200) PATH '$.finance_institution_village',
        exchange_model_id INT PATH '$.exchange_model_id', exchange_amount DECIMAL(18,2) PATH '$.exchange_amount',
        exchange_model_year INT PATH '$.exchange_model_year', customer_name VARCHAR(200) PATH '$.customer_name',
        father_name VARCHAR(200) PATH '$.father_name', customer_address VARCHAR(300) PATH '$.customer_address',
        district_id INT PATH '$.district_id', tehsil_id INT PATH '$.tehsil_id', village_id INT PATH '$.village_id',
        block_id INT PATH '$.block_id', post_id INT PATH '$.post_id', aadhar_number VARCHAR(20) PATH '$.aadhar_number',
        pincode VARCHAR(10) PATH '$.pincode', sync_id BIGINT PATH '$.sync_id',
        x_model_ref VARCHAR(50) PATH '$.exchangedTractorModelID', x_model_name VARCHAR(200) PATH '$.exchangedTractorModelName',
        x_model_other VARCHAR(200) PATH '$.exchangedTractorModelOther',
        machinery_model_id INT PATH '$.machinery_model_id', machinery_amount DECIMAL(18,2) PATH '$.machinery_amount',
        mx_model_ref VARCHAR(50) PATH '$.machineryexchangedTractorModelID', mx_model_name VARCHAR(200) PATH '$.machineryexchangedTractorModelName',
        mx_model_other VARCHAR(200) PATH '$.machineryexchangedTractorModelOther',
        machinery_exchange_model_id INT PATH '$.machinery_exchange_model_id',
        machinery_exchange_amount DECIMAL(18,2) PATH '$.machinery_exchange_amount',
        machinery_exchange_model_year INT PATH '$.machinery_exchange_model_year')) jt;
    DROP TEMPORARY TABLE IF EXISTS tmp_sal_so_acc;
    CREATE TEMPORARY TABLE tmp_sal_so_acc AS
      SELECT * FROM JSON_TABLE(IFNULL(p_acc, '[]'), '$[*]' COLUMNS (
        sale_order_id INT PATH '$.sale_order_id', prospect_id INT PATH '$.prospect_id',
        material_id INT PATH '$.material_id', qty INT PATH '$.qty', amount DECIMAL(18,2) PATH '$.amount',
        discount_type VARCHAR(10) PATH '$.discount_type', discount_value DECIMAL(18,2) PATH '$.discount_value',
        net_amount DECIMAL(18,2) PATH '$.net_amount', tax_id INT PATH '$.tax_id', tax_amount DECIMAL(18,2) PATH '$.tax_amount')) jt;
    DROP TEMPORARY TABLE IF EXISTS tmp_sal_so_res;
    CREATE TEMPORARY TABLE tmp_sal_so_res (rn INT, result INT, sync_id BIGINT, prospect_id INT, sale_order_id INT,
      status INT, message VARCHAR(200), sale_order_no VARCHAR(40));

    START TRANSACTION;
    SELECT COUNT(*) INTO n FROM tmp_sal_so;
    WHILE i < n DO
      SET i = i + 1;
      SET v_msg = NULL, v_no = NULL, v_mat = NULL;
      SELECT IFNULL(t.sale_order_id, 0), IFNULL(t.sale_order_id, 0), t.prospect_id, t.sync_id,
             IFNULL(fn_sal_date(t.sale_order_date), NOW()), t.model_id, t.material_id
        INTO v_so, v_key_so, v_enq, v_sync, v_date, v_model, v_var
        FROM tmp_sal_so t WHERE t.rn = i;
      SET v_key_enq = v_enq;
      SELECT COUNT(*), MAX(e.mst_customer_id) INTO v_found, v_cust FROM pre_enquiry e
       WHERE e.pre_enquiry_id = v_enq AND e.adm_dealer_id = p_dealer;
      IF v_found = 0 THEN
        SET v_msg = 'Invalid Lead';
      ELSEIF EXISTS (SELECT 1 FROM tmp_sal_so_acc a LEFT JOIN mst_material m ON m.mst_material_id = a.material_id
                      WHERE IFNULL(a.sale_order_id, 0) = v_key_so AND a.prospect_id = v_key_enq AND m.mst_material_id IS NULL) THEN
        SET v_msg = 'Invalid Accessory';
      ELSE
        -- a sync id already saved means the app sends the same order again
        IF v_so = 0 AND IFNULL(v_sync, 0) <> 0 THEN
          SELECT IFNULL(MAX(s.sal_sales_order_id), 0) INTO v_so FROM sal_sales_order s
           WHERE s.adm_dealer_id = p_dealer AND s.sync_id = v_sync AND s.order_type = p_type;
        END IF;
        -- the tractor (material) sold: the variant colour chosen (p_vc, the first order's), else the variant, else the model
        IF IFNULL(p_vc, 0) > 0 AND i = 1 THEN
          SELECT MIN(m.mst_material_id) INTO v_mat FROM mst_variant_color_price vc
            JOIN mst_material m ON m.mst_variant_id = vc.mst_variant_id AND m.mst_color_id = vc.mst_color_id
           WHERE vc.mst_variant_color_price_id = p_vc;
        END IF;
        IF v_mat IS NULL AND IFNULL(v_var, 0) > 0 THEN
          SELECT MIN(m.mst_material_id) INTO v_mat FROM mst_material m WHERE m.mst_variant_id = v_var;
        END IF;
        IF v_mat IS NULL AND IFNULL(v_model, 0) > 0 THEN
          SELECT MIN(m.mst_material_id) INTO v_mat FROM mst_material m WHERE m.mst_model_id = v_model;
        END IF;
        IF v_so > 0 THEN
          SELECT COUNT(*), MAX(s.status), MAX(s.sale_order_no) INTO v_found, v_status, v_no FROM sal_sales_order s
           WHERE s.sal_sales_order_id = v_so AND s.adm_dealer_id = p_dealer AND s.order_type = p_type;
          IF v_found = 0 THEN
            SET v_msg = 'Invalid Sales Term';
          ELSEIF v_status <> 'OPEN' THEN
            SET v_msg = CONCAT('Sales Term is ', LOWER(v_status), ' and cannot be changed');
          ELSE
            UPDATE sal_sales_order s JOIN tmp_sal_so t ON t.rn = i
               SET s.sale_order_date = v_date, s.pre_enquiry_id = v_enq, s.mst_model_id = t.model_id,
                   s.mst_variant_id = IF(p_vc IS NULL, s.mst_variant_id, t.material_id), s.variant_color_id = IFNULL(IF(i = 1, p_vc, NULL), s.variant_color_id),
                   s.mst_material_id = IFNULL(v_mat, s.mst_material_id), s.amount = t.amount,
                   s.delivery_date = fn_sal_date(t.delvery_date), s.expected_payment_date = fn_sal_date(t.expected_payment_date),
                   s.margin_amount = t.margin_amount, s.payment_mode_id = t.payment_mode_id, s.finance_scheme_id = t.finance_scheme_id,
                   s.finance_institution_id = t.finance_institution_id, s.finance_institution_village = t.finance_institution_village,
                   s.exchange_model_id = t.exchange_model_id, s.exchange_amount = t.exchange_amount, s.exchange_model_year = t.exchange_model_year,
                   s.exchanged_tractor_model_id = t.x_model_ref, s.exchanged_tractor_model_name = t.x_model_name,
                   s.exchanged_tractor_model_other = t.x_model_other,
                   s.machinery_model_id = t.machinery_model_id, s.machinery_amount = t.machinery_amount,
                   s.machinery_exch_model_ref = t.mx_model_ref, s.machinery_exch_model_name = t.mx_model_name,
                   s.machinery_exch_model_other = t.mx_model_other, s.machinery_exchange_model_id = t.machinery_exchange_model_id,
                   s.machinery_exchange_amount = t.machinery_exchange_amount, s.machinery_exchange_model_year = t.machinery_exchange_model_year,
                   s.customer_name = IFNULL(t.customer_name, s.customer_name), s.father_name = IFNULL(t.father_name, s.father_name),
                   s.customer_address = IFNULL(t.customer_address, s.customer_address),
                   s.district_id = IFNULL(t.district_id, s.district_id), s.tehsil_id = IFNULL(t.tehsil_id, s.tehsil_id),
                   s.village_id = IFNULL(t.village_id, s.village_id), s.block_id = IFNULL(t.block_id, s.block_id),
                   s.post_id = IFNULL(t.post_id, s.post_id), s.aadhar_number = IFNULL(t.aadhar_number, s.aadhar_number),
                   s.pincode = IFNULL(t.pincode, s.pincode), s.is_web = IFNULL(p_is_web, s.is_web),
                   s.pdf_name = NULL, s.u_by = p_user, s.u_time = NOW()
             WHERE s.sal_sales_order_id = v_so;
            DELETE FROM sal_sales_order_accessory WHERE sal_sales_order_id = v_so;
          END IF;
        ELSEIF EXISTS (SELECT 1 FROM sal_sales_order s WHERE s.pre_enquiry_id = v_enq AND s.order_type = p_type
                          AND s.status <> 'CANCELLED') THEN
          SET v_msg = 'Sales Term already exists for this Lead';
        ELSE
          CALL sal_next_no(p_dealer, IF(p_type = 'FM', 'FSO', 'SO'), v_date, v_no);
          INSERT INTO sal_sales_order (adm_company_id, adm_dealer_id, branch_id, order_type, sale_order_no, sale_order_date,
            pre_enquiry_id, mst_customer_id, mst_model_id, mst_variant_id, variant_color_id, mst_material_id, amount, delivery_date,
            expected_payment_date, margin_amount, payment_mode_id, finance_scheme_id, finance_institution_id,
            finance_institution_village, exchange_model_id, exchange_amount, exchange_model_year, exchanged_tractor_model_id,
            exchanged_tractor_model_name, exchanged_tractor_model_other, machinery_model_id, machinery_amount,
            machinery_exch_model_ref, machinery_exch_model_name, machinery_exch_model_other, machinery_exchange_model_id,
            machinery_exchange_amount, machinery_exchange_model_year, customer_name, father_name, customer_address,
            district_id, tehsil_id, village_id, block_id, post_id, aadhar_number, pincode, sync_id, is_web, status, c_by)
          SELECT p_company, p_dealer, IFNULL(p_branch, e.branch_id), p_type, v_no, v_date,
                 v_enq, v_cust, IFNULL(t.model_id, e.mst_model_id), IF(p_vc IS NULL, NULL, t.material_id), IF(i = 1, p_vc, NULL), v_mat, t.amount,
                 fn_sal_date(t.delvery_date), fn_sal_date(t.expected_payment_date), t.margin_amount, t.payment_mode_id,
                 t.finance_scheme_id, t.finance_institution_id, t.finance_institution_village, t.exchange_model_id,
                 t.exchange_amount, t.exchange_model_year, t.x_model_ref, t.x_model_name, t.x_model_other,
                 t.machinery_model_id, t.machinery_amount, t.mx_model_ref, t.mx_model_name, t.mx_model_other,
                 t.machinery_exchange_model_id, t.machinery_exchange_amount, t.machinery_exchange_model_year,
                 IFNULL(t.customer_name, TRIM(CONCAT(IFNULL(e.firstname, ''), ' ', IFNULL(e.lastname, '')))),
                 IFNULL(t.father_name, e.fathername), IFNULL(t.customer_address, e.address1),
                 IFNULL(t.district_id, e.mst_district_id), IFNULL(t.tehsil_id, e.mst_tehsil_id),
                 IFNULL(t.village_id, e.mst_village_id), IFNULL(t.block_id, e.block_id), IFNULL(t.post_id, e.post_id),
                 IFNULL(t.aadhar_number, e.aadhar_number), IFNULL(t.pincode, e.pincode), t.sync_id, p_is_web, 'OPEN', p_user
            FROM tmp_sal_so t JOIN pre_enquiry e ON e.pre_enquiry_id = v_enq
           WHERE t.rn = i;
          SET v_so = LAST_INSERT_ID();
        END IF;
        IF v_msg IS NULL THEN
          INSERT INTO sal_sales_order_accessory (sal_sales_order_id, mst_material_id, qty, amount, discount_type,
            discount_value, net_amount, tax_id, tax_amount)
          SELECT v_so, a.material_id, IFNULL(a.qty, 1), a.amount, a.discount_type, a.discount_value, a.net_amount, a.tax_id, a.tax_amount
            FROM tmp_sal_so_acc a WHERE IFNULL(a.sale_order_id, 0) = v_key_so AND a.prospect_id = v_key_enq;
        END IF;
      END IF;
      INSERT INTO tmp_sal_so_res VALUES (i, IF(v_msg IS NULL, v_so, 0), v_sync, v_enq, IF(v_msg IS NULL, v_so, v_key_so),
        IF(v_msg IS NULL, 1, 0), IFNULL(v_msg, 'Sales Term saved'), v_no);
    END WHILE;
    COMMIT;
    SELECT 1 AS result;
    SELECT r.result, r.sync_id, r.prospect_id, r.sale_order_id, r.status, r.message, r.sale_order_no
      FROM tmp_sal_so_res r ORDER BY r.rn;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_sales_order_ins_upd_get $$
CREATE PROCEDURE usp_api_sales_order_ins_upd_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_order LONGTEXT, IN tbl_order_accessory LONGTEXT)
BEGIN
  CALL sal_save_sales_orders('TRACTOR', user_id, branch_id, dealer_id, company_id, tbl_order, tbl_order_accessory, NULL, NULL);
END $$

DROP PROCEDURE IF EXISTS usp_api_sales_order_ins_upd_get_new $$
CREATE PROCEDURE usp_api_sales_order_ins_upd_get_new(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_order LONGTEXT, IN tbl_order_accessory LONGTEXT, IN is_web VARCHAR(5), IN variant_color_id INT)
BEGIN
  CALL sal_save_sales_orders('TRACTOR', user_id, branch_id, dealer_id, company_id, tbl_order, tbl_order_accessory,
    is_web, IFNULL(variant_color_id, 0));
END $$

DROP PROCEDURE IF EXISTS usp_api_sales_order_ins_upd_get_fm $$
CREATE PROCEDURE usp_api_sales_order_ins_upd_get_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_order LONGTEXT, IN tbl_order_accessory LONGTEXT)
BEGIN
  CALL sal_save_sales_orders('FM', user_id, branch_id, dealer_id, company_id, tbl_order, tbl_order_accessory, NULL, NULL);
END $$

-- Attachment of a sales order: the new file id, -1 invalid user, -2 invalid sales term.
DROP PROCEDURE IF EXISTS sal_save_so_file $$
CREATE PROCEDURE sal_save_so_file(IN p_fm INT, IN p_so INT, IN p_dealer INT, IN p_company INT, IN p_user INT,
  IN p_file VARCHAR(300), IN p_no INT, IN p_idtype INT)
BEGIN
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSEIF NOT EXISTS (SELECT 1 FROM sal_sales_order s WHERE s.sal_sales_order_id = p_so AND s.adm_dealer_id = p_dealer
                        AND s.order_type = IF(p_fm = 1, 'FM', 'TRACTOR')) THEN
    SELECT -2 AS result;
  ELSE
    INSERT INTO sal_sales_order_file (sal_sales_order_id, adm_company_id, adm_dealer_id, file_name, file_no, idtype_id, is_fm, c_by)
    VALUES (p_so, p_company, p_dealer, p_file, p_no, p_idtype, p_fm, p_user);
    SELECT LAST_INSERT_ID() AS result;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_sales_order_file_ins $$
CREATE PROCEDURE usp_api_sales_order_file_ins(IN sales_order_id INT, IN adm_dealer_id INT, IN adm_company_id INT,
  IN c_by INT, IN file_name VARCHAR(300), IN file_no INT, IN idtype_id INT)
BEGIN
  CALL sal_save_so_file(0, sales_order_id, adm_dealer_id, adm_company_id, c_by, file_name, file_no, idtype_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_sales_order_file_ins_fm $$
CREATE PROCEDURE usp_api_sales_order_file_ins_fm(IN sales_order_id INT, IN adm_dealer_id INT, IN adm_company_id INT,
  IN c_by INT, IN file_name VARCHAR(300), IN file_no INT, IN idtype_id INT)
BEGIN
  CALL sal_save_so_file(1, sales_order_id, adm_dealer_id, adm_company_id, c_by, file_name, file_no, idtype_id);
END $$

-- Deletes (deactivates) attachments of a sales order, allotment or delivery challan (context SO,
-- ALLOTMENT, DC or their long names). Result: files deleted, -1 invalid user, -2 invalid context,
-- -3 a file id not among the record's active files.
DROP PROCEDURE IF EXISTS usp_api_delete_files $$
CREATE PROCEDURE usp_api_delete_files(IN company_id INT, IN dealer_id INT, IN user_id INT, IN context VARCHAR(50),
  IN context_id INT, IN context_file_ids VARCHAR(4000))
BEGIN
  DECLARE v_ctx VARCHAR(50);
  DECLARE v_ids VARCHAR(4000);
  DECLARE v_n INT;
  DECLARE v_found INT;
  SET v_ctx = UPPER(REPLACE(REPLACE(TRIM(IFNULL(context, '')), '_', ''), ' ', ''));
  SET v_ids = CONCAT(',', REPLACE(IFNULL(context_file_ids, ''), ' ', ''), ',');
  SET v_n = LENGTH(v_ids) - LENGTH(REPLACE(v_ids, ',', '')) - 1;
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSEIF v_ctx IN ('SO', 'SALESORDER', 'SALETERM', 'SALESTERM') THEN
    SELECT COUNT(*) INTO v_found FROM sal_sales_order_file f
     WHERE f.sal_sales_order_id = context_id AND f.adm_dealer_id = dealer_id AND f.is_active = 1
       AND LOCATE(CONCAT(',', f.sal_sales_order_file_id, ','), v_ids) > 0;
    IF v_n <= 0 OR v_found <> v_n THEN SELECT -3 AS result;
    ELSE
      UPDATE sal_sales_order_file f SET f.is_active = 0, f.u_by = user_id, f.u_time = NOW()
       WHERE f.sal_sales_order_id = context_id AND LOCATE(CONCAT(',', f.sal_sales_order_file_id, ','), v_ids) > 0;
      SELECT v_found AS result;
    END IF;
  ELSEIF v_ctx IN ('ALLOTMENT', 'ALT') THEN
    SELECT COUNT(*) INTO v_found FROM sal_allotment_file f
     WHERE f.sal_allotment_id = context_id AND f.adm_dealer_id = dealer_id AND f.is_active = 1
       AND LOCATE(CONCAT(',', f.sal_allotment_file_id, ','), v_ids) > 0;
    IF v_n <= 0 OR v_found <> v_n THEN SELECT -3 AS result;
    ELSE
      UPDATE sal_allotment_file f SET f.is_active = 0, f.u_by = user_id, f.u_time = NOW()
       WHERE f.sal_allotment_id = context_id AND LOCATE(CONCAT(',', f.sal_allotment_file_id, ','), v_ids) > 0;
      SELECT v_found AS result;
    END IF;
  ELSEIF v_ctx IN ('DC', 'DELIVERYCHALLAN', 'DELIVERY') THEN
    SELECT COUNT(*) INTO v_found FROM sal_delivery_challan_file f
     WHERE f.sal_delivery_challan_id = context_id AND f.adm_dealer_id = dealer_id AND f.is_active = 1
       AND LOCATE(CONCAT(',', f.sal_delivery_challan_file_id, ','), v_ids) > 0;
    IF v_n <= 0 OR v_found <> v_n THEN SELECT -3 AS result;
    ELSE
      UPDATE sal_delivery_challan_file f SET f.is_active = 0, f.u_by = user_id, f.u_time = NOW()
       WHERE f.sal_delivery_challan_id = context_id AND LOCATE(CONCAT(',', f.sal_delivery_challan_file_id, ','), v_ids) > 0;
      SELECT v_found AS result;
    END IF;
  ELSE
    SELECT -2 AS result;
  END IF;
END $$

-- Sale term document of a tractor or FM order (SendSaleOrderEmailFM renders FM orders with the
-- tractor layout): header (result 1, -1 invalid user, -2 not found), material lines (the tractor,
-- the machinery, the accessories, the exchange as is_exchange 1) and insurance lines (none sold here).
DROP PROCEDURE IF EXISTS sal_sale_term_dtl $$
CREATE PROCEDURE sal_sale_term_dtl(IN p_type VARCHAR(10), IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_so INT)
BEGIN
  DECLARE v_res INT DEFAULT 1;
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SET v_res = -1;
  ELSEIF NOT EXISTS (SELECT 1 FROM sal_sales_order s WHERE s.sal_sales_order_id = p_so AND s.adm_dealer_id = p_dealer) THEN
    SET v_res = -2;
  END IF;
  SELECT v_res AS result, s.pdf_name, IFNULL(d.dealer_email, d.email) AS dealer_email, d.name AS dealer_name,
         d.gstnumber AS dealer_gst, CONCAT_WS(', ', d.address1, d.address2, d.address3) AS dealer_address,
         d.city_name AS dealer_location, b.city_name AS branch_location, d.pincode AS dealer_pincode,
         d.phone AS dealer_phone, e.enquiry_no, DATE_FORMAT(e.enquiry_date, '%d-%m-%Y') AS enquiry_date,
         s.sale_order_no AS doc_no, DATE_FORMAT(s.sale_order_date, '%d-%m-%Y') AS doc_date,
         s.customer_name AS cust_name, s.father_name, e.mob_number AS cust_phno, s.customer_address AS cust_address,
         s.pincode AS cust_address_2, v.name AS cust_village, t.name AS cust_tehsil, di.name AS cust_district,
         pm.ref_list_name AS pay_mode, IF(IFNULL(s.finance_institution_id, 0) > 0, 'Finance', 'Cash') AS sale_mode,
         TRIM(CONCAT(IFNULL(u.first_name, ''), ' ', IFNULL(u.last_name, ''))) AS created_by,
         fi.ref_list_name AS hypothecated_to, TRIM(CONCAT(IFNULL(em.name, ''), ' ', IFNULL(em.last_name, ''))) AS sman_name,
         b.name AS branch, DATE_FORMAT(s.expected_payment_date, '%d-%m-%Y') AS exp_pay_date,
         s.amount + IFNULL((SELECT SUM(a.net_amount) FROM sal_sales_order_accessory a WHERE a.sal_sales_order_id = s.sal_sales_order_id), 0)
           + IFNULL(s.machinery_amount, 0) AS grand_total,
         s.margin_amount, DATE_FORMAT(NOW(), '%d-%m-%Y') AS curr_date, DATE_FORMAT(NOW(), '%H:%i') AS curr_time,
         (SELECT tc.tnc FROM sal_terms_conditions tc WHERE tc.adm_company_id = s.adm_company_id AND tc.doc_type = 'SO'
           AND tc.is_active = 1 ORDER BY tc.sal_terms_conditions_id LIMIT 1) AS tnc
    FROM (SELECT 1) x
    LEFT JOIN sal_sales_order s ON s.sal_sales_order_id = p_so AND s.adm_dealer_id = p_dealer
    LEFT JOIN adm_dealer d ON d.adm_dealer_id = p_dealer
    LEFT JOIN mst_vendor b ON b.mst_vendor_id = s.branch_id
    LEFT JOIN pre_enquiry e ON e.pre_enquiry_id = s.pre_enquiry_id
    LEFT JOIN mst_village v ON v.mst_village_id = s.village_id
    LEFT JOIN mst_tehsil t ON t.mst_tehsil_id = s.tehsil_id
    LEFT JOIN mst_district di ON di.mst_district_id = s.district_id
    LEFT JOIN adm_reference_list pm ON pm.ref_list_id = s.payment_mode_id
    LEFT JOIN adm_reference_list fi ON fi.ref_list_id = s.finance_institution_id
    LEFT JOIN adm_user u ON u.adm_user_id = s.c_by
    LEFT JOIN mst_employee em ON em.mst_employee_id = e.mst_employee_id;

  SELECT * FROM (
    SELECT 1 AS line_order, IFNULL(m.material_code, mo.code) AS material_code, IFNULL(m.name, mo.name) AS material_name,
           1 AS qty, s.amount AS price_entered, 0 AS discount, s.amount AS line_net_amount, 0 AS is_exchange
      FROM sal_sales_order s
      LEFT JOIN mst_material m ON m.mst_material_id = s.mst_material_id
      LEFT JOIN mst_model mo ON mo.mst_model_id = s.mst_model_id
     WHERE s.sal_sales_order_id = p_so AND v_res > 0
    UNION ALL
    SELECT 2, mm.code, mm.name, 1, s.machinery_amount, 0, s.machinery_amount, 0
      FROM sal_sales_order s JOIN mst_model mm ON mm.mst_model_id = s.machinery_model_id
     WHERE s.sal_sales_order_id = p_so AND v_res > 0 AND IFNULL(s.machinery_amount, 0) > 0
    UNION ALL
    SELECT 3, m.material_code, m.name, a.qty, a.amount,
           CASE WHEN UPPER(a.discount_type) IN ('P', '%', 'PERCENT', 'PERCENTAGE')
                THEN ROUND(a.amount * a.qty * IFNULL(a.discount_value, 0) / 100, 2) ELSE IFNULL(a.discount_value, 0) END,
           a.net_amount, 0
      FROM sal_sales_order_accessory a JOIN mst_material m ON m.mst_material_id = a.mst_material_id
     WHERE a.sal_sales_order_id = p_so AND v_res > 0
    UNION ALL
    SELECT 4, 'EXCHANGE', CONCAT('Exchange: ', COALESCE(NULLIF(s.exchanged_tractor_model_name, ''), NULLIF(s.exchanged_tractor_model_other, ''),
             xm.name, 'Old tractor'), IF(s.exchange_model_year IS NULL, '', CONCAT(' (', s.exchange_model_year, ')'))),
           1, s.exchange_amount, 0, s.exchange_amount, 1
      FROM sal_sales_order s LEFT JOIN mst_model xm ON xm.mst_model_id = s.exchange_model_id
     WHERE s.sal_sales_order_id = p_so AND v_res > 0 AND IFNULL(s.exchange_amount, 0) > 0
  ) l ORDER BY l.line_order;

  SELECT 'N' AS is_external_insurance, '' AS external_policy_code, '' AS insurer_name, '' AS product_name,
         '' AS dealer_policy_code, '' AS coverage_type, 0 AS premium_flat_fee, 0 AS premium_rate_percent,
         0 AS service_tax_percent, 0 AS total_price
    FROM (SELECT 1) x WHERE 1 = 0;
END $$

DROP PROCEDURE IF EXISTS usp_api_get_sale_term_dtl $$
CREATE PROCEDURE usp_api_get_sale_term_dtl(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN sale_term_id INT)
BEGIN
  CALL sal_sale_term_dtl('TRACTOR', user_id, dealer_id, company_id, sale_term_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_get_sale_term_dtl_fm $$
CREATE PROCEDURE usp_api_get_sale_term_dtl_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN sale_term_id INT)
BEGIN
  CALL sal_sale_term_dtl('FM', user_id, dealer_id, company_id, sale_term_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_upd_sale_term_pdf $$
CREATE PROCEDURE usp_api_upd_sale_term_pdf(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN sale_term_id INT, IN pdf_name VARCHAR(300))
BEGIN
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSE
    UPDATE sal_sales_order s SET s.pdf_name = pdf_name, s.u_by = user_id, s.u_time = NOW()
     WHERE s.sal_sales_order_id = sale_term_id AND s.adm_dealer_id = dealer_id;
    SELECT IF(ROW_COUNT() > 0, sale_term_id, -2) AS result;
  END IF;
END $$

DELIMITER ;
DELIMITER $$

-- ---------------------------------------------------------------------------------------------
-- Allotment of tractors to sales orders
-- ---------------------------------------------------------------------------------------------

-- Tractor (chassis) details for allotment to a sales order. Result: 1 found and free for this
-- order; -1 invalid user; -2 invalid sales term; -3 in another dealer's stock (dealercode names
-- it); -5 allotted to another customer (customerName); -7 delivered to a customer; -9 wrong
-- chassis number; -15 transferred to the dealer, not yet received; -4 received, its PDI pending;
-- -12 its PDI failed (srv_pdi pdi_status 0): waits for the PDI job card or the re-PDI after it. A chassis
-- with no PDI (opening stock) is free. pdi_date: its last PDI's. Result set 2: its OE items;
-- result set 3 (p_with_mach): the machinery chassis.
CREATE OR REPLACE VIEW v_sal_last_pdi AS
SELECT p.* FROM srv_pdi p WHERE p.pdi_id = (SELECT MAX(x.pdi_id) FROM srv_pdi x WHERE x.chasis_no = p.chasis_no) $$

DROP PROCEDURE IF EXISTS sal_tractor_details $$
CREATE PROCEDURE sal_tractor_details(IN p_type VARCHAR(10), IN p_user INT, IN p_dealer INT, IN p_company INT,
  IN p_so INT, IN p_chasis VARCHAR(50), IN p_with_mach INT, IN p_mach_chasis VARCHAR(50))
BEGIN
  DECLARE v_res INT DEFAULT 1;
  DECLARE v_chassis INT;
  DECLARE v_ch_dealer INT;
  DECLARE v_ch_status VARCHAR(20);
  DECLARE v_cust VARCHAR(200) DEFAULT '';
  DECLARE v_store VARCHAR(200) DEFAULT '';
  DECLARE v_alt_so INT;
  DECLARE v_pdi_st CHAR(1);
  DECLARE v_pdi_ok, v_pdi_cnt INT;
  DECLARE v_pdi_date DATETIME;

  SELECT MAX(c.chassis_id), MAX(c.adm_dealer_id), MAX(c.status) INTO v_chassis, v_ch_dealer, v_ch_status
    FROM trn_chassis c WHERE c.chasis_no = TRIM(p_chasis);
  SELECT MAX(p.status), MAX(p.pdi_status), MAX(p.pdi_count), MAX(p.pdi_date) INTO v_pdi_st, v_pdi_ok, v_pdi_cnt, v_pdi_date
    FROM v_sal_last_pdi p WHERE p.chasis_no = TRIM(p_chasis);
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SET v_res = -1;
  ELSEIF NOT EXISTS (SELECT 1 FROM sal_sales_order s WHERE s.sal_sales_order_id = p_so AND s.adm_dealer_id = p_dealer
                        AND s.order_type = p_type AND s.status IN ('OPEN', 'ALLOTTED')) THEN
    SET v_res = -2;
  ELSEIF v_chassis IS NULL THEN
    SET v_res = -9;
  ELSEIF IFNULL(v_ch_dealer, 0) <> p_dealer THEN
    SET v_res = -3;
    SELECT IFNULL(d.name, '') INTO v_store FROM adm_dealer d WHERE d.adm_dealer_id = v_ch_dealer;
  ELSEIF v_ch_status = 'IN_TRANSIT' THEN
    SET v_res = -15;
  ELSEIF v_ch_status = 'SOLD' THEN
    SET v_res = -7;
    SELECT IFNULL(MAX(cu.customer_name), '') INTO v_cust FROM trn_chassis c
      JOIN mst_customer cu ON cu.mst_customer_id = c.mst_customer_id WHERE c.chassis_id = v_chassis;
  ELSEIF v_ch_status = 'ALLOTTED' THEN
    SELECT MAX(a.sal_sales_order_id), MAX(s.customer_name) INTO v_alt_so, v_cust FROM sal_allotment a
      JOIN sal_sales_order s ON s.sal_sales_order_id = a.sal_sales_order_id
     WHERE a.chassis_id = v_chassis AND a.status = 'ALLOTTED';
    IF IFNULL(v_alt_so, 0) <> p_so THEN SET v_res = -5; END IF;
  ELSEIF v_ch_status <> 'IN_STOCK' THEN
    SET v_res = -9;
  ELSEIF v_pdi_st = 'P' AND v_pdi_cnt = 0 THEN
    SET v_res = -4;
  ELSEIF v_pdi_st = 'P' OR v_pdi_ok = 0 THEN
    SET v_res = -12;
  END IF;

  SELECT v_res AS result, IFNULL(v_cust, '') AS customerName, IFNULL(v_store, '') AS dealercode,
         c.chasis_no, c.engine_no AS eng_no, mo.name, c.mst_model_id, c.mst_material_id, m.material_code,
         co.name AS colour, DATE_FORMAT(v_pdi_date, '%d-%m-%Y') AS pdi_date,
         DATE_FORMAT(c.grn_date, '%d-%m-%Y') AS ReceivingDate, DATE_FORMAT(s.sale_order_date, '%d-%m-%Y') AS sale_term_date
    FROM (SELECT 1) x
    LEFT JOIN trn_chassis c ON c.chassis_id = v_chassis AND v_res > 0
    LEFT JOIN mst_model mo ON mo.mst_model_id = c.mst_model_id
    LEFT JOIN mst_material m ON m.mst_material_id = c.mst_material_id
    LEFT JOIN mst_color co ON co.mst_color_id = c.mst_color_id
    LEFT JOIN sal_sales_order s ON s.sal_sales_order_id = p_so;

  SELECT o.make_group_id, o.make_id, o.tyre_type_id, mk.name AS OEMake, o.serial_no AS OESerialNo,
         o.specification AS OESpecification, g.name AS OEType
    FROM trn_chassis_oe_item o
    LEFT JOIN mst_oe_make mk ON mk.make_id = o.make_id
    LEFT JOIN mst_oe_make_group g ON g.make_group_id = o.make_group_id
   WHERE o.chassis_id = v_chassis AND v_res > 0
   ORDER BY o.trn_chassis_oe_item_id;

  IF p_with_mach = 1 THEN
    SELECT c.chasis_no, c.engine_no AS eng_no, mo.name, c.mst_model_id, c.mst_material_id, m.material_code,
           co.name AS colour, DATE_FORMAT((SELECT p.pdi_date FROM v_sal_last_pdi p WHERE p.chasis_no = c.chasis_no), '%d-%m-%Y') AS pdi_date
      FROM trn_chassis c
      LEFT JOIN mst_model mo ON mo.mst_model_id = c.mst_model_id
      LEFT JOIN mst_material m ON m.mst_material_id = c.mst_material_id
      LEFT JOIN mst_color co ON co.mst_color_id = c.mst_color_id
     WHERE c.chasis_no = TRIM(p_mach_chasis) AND c.adm_dealer_id = p_dealer AND v_res > 0;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_tractor_details_get $$
CREATE PROCEDURE usp_api_tractor_details_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN salesorder_id INT, IN chasis_no VARCHAR(50))
BEGIN
  CALL sal_tractor_details('TRACTOR', user_id, dealer_id, company_id, salesorder_id, chasis_no, 0, NULL);
END $$

DROP PROCEDURE IF EXISTS usp_api_tractor_details_get_New $$
CREATE PROCEDURE usp_api_tractor_details_get_New(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN salesorder_id INT, IN chasis_no VARCHAR(50), IN machinerychasis_no VARCHAR(50))
BEGIN
  CALL sal_tractor_details('TRACTOR', user_id, dealer_id, company_id, salesorder_id, chasis_no, 1, machinerychasis_no);
END $$

DROP PROCEDURE IF EXISTS usp_api_fm_details_get_New $$
CREATE PROCEDURE usp_api_fm_details_get_New(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN salesorder_id INT, IN chasis_no VARCHAR(50))
BEGIN
  CALL sal_tractor_details('FM', user_id, dealer_id, company_id, salesorder_id, chasis_no, 0, NULL);
END $$

-- Allots a chassis to a sales order (allotment_id 0: new; else edits that allotment) with its OE
-- items: the chassis moves to ALLOTTED (an edited-away chassis back to IN_STOCK), the order to
-- ALLOTTED, and the lead's salesman gets a notification. Result: the allotment id; -1 invalid
-- user; -2 invalid sales term or allotment; -3 delivery challan already done; -4 chassis allotted
-- elsewhere; -5 unknown chassis; -6 chassis not in this dealer's stock; -8 the order already has
-- an allotment; -7 its last PDI pending or failed (srv_pdi); -10 allotment date before the sales
-- term date or the tractor's receiving date.
DROP PROCEDURE IF EXISTS sal_save_allotment $$
CREATE PROCEDURE sal_save_allotment(IN p_type VARCHAR(10), IN p_user INT, IN p_branch INT, IN p_dealer INT,
  IN p_company INT, IN p_so INT, IN p_chasis VARCHAR(50), IN p_colour VARCHAR(50), IN p_engine VARCHAR(50),
  IN p_material VARCHAR(40), IN p_oe LONGTEXT, IN p_alt INT, IN p_date VARCHAR(60), IN p_mach VARCHAR(50), IN p_is_web VARCHAR(5))
BEGIN
  DECLARE v_res INT DEFAULT 0;
  DECLARE v_date DATETIME;
  DECLARE v_so_date DATETIME;
  DECLARE v_grn DATETIME;
  DECLARE v_chassis INT;
  DECLARE v_ch_dealer INT;
  DECLARE v_ch_status VARCHAR(20);
  DECLARE v_old_chassis INT;
  DECLARE v_no VARCHAR(40);
  DECLARE v_emp INT;
  DECLARE v_key VARCHAR(500);
  DECLARE v_notify INT DEFAULT 0;
  DECLARE v_content VARCHAR(1000) DEFAULT '';

  SET v_date = IFNULL(fn_sal_date(p_date), NOW());
  SET p_alt = IFNULL(p_alt, 0);
  SELECT MAX(s.sale_order_date) INTO v_so_date FROM sal_sales_order s
   WHERE s.sal_sales_order_id = p_so AND s.adm_dealer_id = p_dealer AND s.order_type = p_type AND s.status IN ('OPEN', 'ALLOTTED');
  SELECT MAX(c.chassis_id), MAX(c.adm_dealer_id), MAX(c.status), MAX(c.grn_date) INTO v_chassis, v_ch_dealer, v_ch_status, v_grn
    FROM trn_chassis c WHERE c.chasis_no = TRIM(p_chasis);
  SELECT MAX(a.chassis_id) INTO v_old_chassis FROM sal_allotment a
   WHERE a.sal_allotment_id = p_alt AND a.sal_sales_order_id = p_so AND a.status = 'ALLOTTED';

  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SET v_res = -1;
  ELSEIF v_so_date IS NULL THEN
    SET v_res = -2;
  ELSEIF p_alt > 0 AND EXISTS (SELECT 1 FROM sal_delivery_challan dc WHERE dc.sal_allotment_id = p_alt AND dc.status <> 'CANCELLED') THEN
    SET v_res = -3;
  ELSEIF p_alt > 0 AND v_old_chassis IS NULL THEN
    SET v_res = -2;
  ELSEIF p_alt = 0 AND EXISTS (SELECT 1 FROM sal_allotment a WHERE a.sal_sales_order_id = p_so AND a.status IN ('ALLOTTED', 'DELIVERED')) THEN
    SET v_res = -8;
  ELSEIF v_chassis IS NULL THEN
    SET v_res = -5;
  ELSEIF EXISTS (SELECT 1 FROM sal_allotment a WHERE a.chassis_id = v_chassis AND a.status IN ('ALLOTTED', 'DELIVERED')
                    AND a.sal_allotment_id <> p_alt) THEN
    SET v_res = -4;
  ELSEIF IFNULL(v_ch_dealer, 0) <> p_dealer OR (v_ch_status <> 'IN_STOCK' AND v_chassis <> IFNULL(v_old_chassis, 0)) THEN
    SET v_res = -6;
  ELSEIF EXISTS (SELECT 1 FROM v_sal_last_pdi p WHERE p.chasis_no = TRIM(p_chasis) AND (p.status = 'P' OR p.pdi_status = 0)) THEN
    SET v_res = -7;
  ELSEIF DATE(v_date) < DATE(v_so_date) OR (v_grn IS NOT NULL AND DATE(v_date) < DATE(v_grn)) THEN
    SET v_res = -10;
  END IF;

  IF v_res = 0 THEN
    START TRANSACTION;
    IF p_alt > 0 THEN
      UPDATE sal_allotment a SET a.allotment_date = v_date, a.chassis_id = v_chassis, a.chasis_no = TRIM(p_chasis),
             a.engine_no = p_engine, a.colour = p_colour, a.material_code = p_material,
             a.mst_material_id = (SELECT c.mst_material_id FROM trn_chassis c WHERE c.chassis_id = v_chassis),
             a.machinery_chasis_no = p_mach, a.is_web = IFNULL(p_is_web, a.is_web), a.u_by = p_user, a.u_time = NOW()
       WHERE a.sal_allotment_id = p_alt;
      IF v_old_chassis <> v_chassis THEN
        UPDATE trn_chassis c SET c.status = 'IN_STOCK', c.u_by = p_user, c.u_time = NOW() WHERE c.chassis_id = v_old_chassis;
      END IF;
      DELETE FROM sal_allotment_oe_item WHERE sal_allotment_id = p_alt;
      SET v_res = p_alt;
    ELSE
      CALL sal_next_no(p_dealer, IF(p_type = 'FM', 'FAL', 'AL'), v_date, v_no);
      INSERT INTO sal_allotment (adm_company_id, adm_dealer_id, branch_id, allotment_type, allotment_no, allotment_date,
        sal_sales_order_id, chassis_id, chasis_no, engine_no, colour, material_code, mst_material_id, machinery_chasis_no,
        is_web, status, c_by)
      SELECT p_company, p_dealer, IFNULL(p_branch, c.branch_id), p_type, v_no, v_date, p_so, v_chassis, TRIM(p_chasis),
             p_engine, p_colour, p_material, c.mst_material_id, p_mach, p_is_web, 'ALLOTTED', p_user
        FROM trn_chassis c WHERE c.chassis_id = v_chassis;
      SET v_res = LAST_INSERT_ID();
    END IF;
    INSERT INTO sal_allotment_oe_item (sal_allotment_id, make_group_id, make_id, tyre_type_id, serial_no, specification)
    SELECT v_res, jt.make_group_id, jt.make_id, jt.tyre_type_id, jt.serial_no, jt.specification
      FROM JSON_TABLE(IFNULL(p_oe, '[]'), '$[*]' COLUMNS (make_group_id INT PATH '$.make_group_id', make_id INT PATH '$.make_id',
             tyre_type_id INT PATH '$.tyre_type_id', serial_no VARCHAR(100) PATH '$.serial_no',
             specification VARCHAR(200) PATH '$.specification')) jt;
    UPDATE trn_chassis c SET c.status = 'ALLOTTED', c.u_by = p_user, c.u_time = NOW() WHERE c.chassis_id = v_chassis;
    UPDATE sal_sales_order s SET s.status = 'ALLOTTED', s.u_by = p_user, s.u_time = NOW() WHERE s.sal_sales_order_id = p_so;

    SELECT e.mst_employee_id, em.device_key,
           CONCAT('Tractor ', TRIM(p_chasis), ' allotted to ', IFNULL(s.customer_name, ''), ' against sales term ', s.sale_order_no)
      INTO v_emp, v_key, v_content
      FROM sal_sales_order s JOIN pre_enquiry e ON e.pre_enquiry_id = s.pre_enquiry_id
      LEFT JOIN mst_employee em ON em.mst_employee_id = e.mst_employee_id
     WHERE s.sal_sales_order_id = p_so;
    INSERT INTO pre_notification (adm_company_id, adm_dealer_id, mst_employee_id, pre_enquiry_id, nc_type, nc_content, device_key, c_by)
    VALUES (p_company, p_dealer, v_emp, (SELECT s.pre_enquiry_id FROM sal_sales_order s WHERE s.sal_sales_order_id = p_so), 11, v_content, v_key, p_user);
    SET v_notify = LAST_INSERT_ID();
    COMMIT;
  END IF;

  SELECT v_res AS result, DATE_FORMAT(v_grn, '%d-%m-%Y') AS recieved_date, DATE_FORMAT(v_so_date, '%d-%m-%Y') AS sales_term_date,
         v_notify AS notify_id, IFNULL(v_content, '') AS nc_content, IF(v_notify > 0, 11, 0) AS nc_type, IFNULL(v_key, '') AS device_key;
END $$

DROP PROCEDURE IF EXISTS usp_api_save_allotment_with_oe_get $$
CREATE PROCEDURE usp_api_save_allotment_with_oe_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN salesorder_id INT, IN chasis_no VARCHAR(50), IN colour VARCHAR(50), IN engine_no VARCHAR(50), IN material_code VARCHAR(40),
  IN oe_items LONGTEXT, IN allotment_id INT, IN allotment_date VARCHAR(60))
BEGIN
  CALL sal_save_allotment('TRACTOR', user_id, branch_id, dealer_id, company_id, salesorder_id, chasis_no, colour, engine_no,
    material_code, oe_items, allotment_id, allotment_date, NULL, NULL);
END $$

DROP PROCEDURE IF EXISTS usp_api_save_allotment_with_oe_get_new $$
CREATE PROCEDURE usp_api_save_allotment_with_oe_get_new(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN salesorder_id INT, IN chasis_no VARCHAR(50), IN colour VARCHAR(50), IN engine_no VARCHAR(50), IN material_code VARCHAR(40),
  IN oe_items LONGTEXT, IN allotment_id INT, IN allotment_date VARCHAR(60), IN machineryChasisNo VARCHAR(50), IN is_web VARCHAR(5))
BEGIN
  CALL sal_save_allotment('TRACTOR', user_id, branch_id, dealer_id, company_id, salesorder_id, chasis_no, colour, engine_no,
    material_code, oe_items, allotment_id, allotment_date, machineryChasisNo, is_web);
END $$

DROP PROCEDURE IF EXISTS usp_api_save_allotment_fm $$
CREATE PROCEDURE usp_api_save_allotment_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN salesorder_id INT, IN chasis_no VARCHAR(50), IN colour VARCHAR(50), IN engine_no VARCHAR(50), IN material_code VARCHAR(40),
  IN oe_items LONGTEXT, IN allotment_id INT, IN allotment_date VARCHAR(60), IN machineryChasisNo VARCHAR(50))
BEGIN
  CALL sal_save_allotment('FM', user_id, branch_id, dealer_id, company_id, salesorder_id, chasis_no, colour, engine_no,
    material_code, oe_items, allotment_id, allotment_date, machineryChasisNo, NULL);
END $$

-- Cancels the active allotment of a sales order: chassis back IN_STOCK, order back OPEN.
-- Result: the allotment id; -1 invalid user; -2 no active allotment; -3 already delivered.
DROP PROCEDURE IF EXISTS sal_cancel_allotment $$
CREATE PROCEDURE sal_cancel_allotment(IN p_type VARCHAR(10), IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_so INT)
BEGIN
  DECLARE v_alt INT;
  DECLARE v_chassis INT;
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSEIF EXISTS (SELECT 1 FROM sal_allotment a WHERE a.sal_sales_order_id = p_so AND a.adm_dealer_id = p_dealer
                    AND a.allotment_type = p_type AND a.status = 'DELIVERED') THEN
    SELECT -3 AS result;
  ELSE
    SELECT MAX(a.sal_allotment_id), MAX(a.chassis_id) INTO v_alt, v_chassis FROM sal_allotment a
     WHERE a.sal_sales_order_id = p_so AND a.adm_dealer_id = p_dealer AND a.allotment_type = p_type AND a.status = 'ALLOTTED';
    IF v_alt IS NULL THEN
      SELECT -2 AS result;
    ELSE
      START TRANSACTION;
      UPDATE sal_allotment a SET a.status = 'CANCELLED', a.cancel_date = NOW(), a.u_by = p_user, a.u_time = NOW()
       WHERE a.sal_allotment_id = v_alt;
      UPDATE trn_chassis c SET c.status = 'IN_STOCK', c.u_by = p_user, c.u_time = NOW() WHERE c.chassis_id = v_chassis;
      UPDATE sal_sales_order s SET s.status = 'OPEN', s.u_by = p_user, s.u_time = NOW() WHERE s.sal_sales_order_id = p_so;
      COMMIT;
      SELECT v_alt AS result;
    END IF;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_cancel_allotment $$
CREATE PROCEDURE usp_api_cancel_allotment(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN sale_order_id INT)
BEGIN
  CALL sal_cancel_allotment('TRACTOR', user_id, dealer_id, company_id, sale_order_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_cancel_allotment_new $$
CREATE PROCEDURE usp_api_cancel_allotment_new(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN sale_order_id INT)
BEGIN
  CALL sal_cancel_allotment('TRACTOR', user_id, dealer_id, company_id, sale_order_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_cancel_allotment_fm $$
CREATE PROCEDURE usp_api_cancel_allotment_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN sale_order_id INT)
BEGIN
  CALL sal_cancel_allotment('FM', user_id, dealer_id, company_id, sale_order_id);
END $$

-- Attachment of an allotment: the new file id, -1 invalid user, -2 invalid allotment.
DROP PROCEDURE IF EXISTS sal_save_allotment_file $$
CREATE PROCEDURE sal_save_allotment_file(IN p_fm INT, IN p_alt INT, IN p_dealer INT, IN p_company INT, IN p_user INT,
  IN p_file VARCHAR(300), IN p_no INT)
BEGIN
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSEIF NOT EXISTS (SELECT 1 FROM sal_allotment a WHERE a.sal_allotment_id = p_alt AND a.adm_dealer_id = p_dealer
                        AND a.allotment_type = IF(p_fm = 1, 'FM', 'TRACTOR') AND a.status <> 'CANCELLED') THEN
    SELECT -2 AS result;
  ELSE
    INSERT INTO sal_allotment_file (sal_allotment_id, adm_company_id, adm_dealer_id, file_name, file_no, is_fm, c_by)
    VALUES (p_alt, p_company, p_dealer, p_file, p_no, p_fm, p_user);
    SELECT LAST_INSERT_ID() AS result;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_allotment_file_ins $$
CREATE PROCEDURE usp_api_allotment_file_ins(IN allotment_id INT, IN adm_dealer_id INT, IN adm_company_id INT, IN c_by INT,
  IN file_name VARCHAR(300), IN fileno INT)
BEGIN
  CALL sal_save_allotment_file(0, allotment_id, adm_dealer_id, adm_company_id, c_by, file_name, fileno);
END $$

DROP PROCEDURE IF EXISTS usp_api_allotment_file_ins_fm $$
CREATE PROCEDURE usp_api_allotment_file_ins_fm(IN allotment_id INT, IN adm_dealer_id INT, IN adm_company_id INT, IN c_by INT,
  IN file_name VARCHAR(300), IN fileno INT)
BEGIN
  CALL sal_save_allotment_file(1, allotment_id, adm_dealer_id, adm_company_id, c_by, file_name, fileno);
END $$

DELIMITER ;
DELIMITER $$

-- ---------------------------------------------------------------------------------------------
-- Delivery challans
-- ---------------------------------------------------------------------------------------------

-- Saves a batch of delivery challans (tbl_delivery_challan rows) in one transaction: each hands
-- the allotted chassis over to the customer (chassis SOLD to the customer, allotment and sales
-- order DELIVERED, the lead closed as won) and, with an installer, opens an installation and
-- notifies him. A row with deliverychallan_id > 0 updates that challan's installation, address
-- and checklist. The first failing row undoes the batch; result set 1 then carries its code:
-- -1 invalid user; -2 challan not found; -3 allotment not found; -4 no "won" lead decision; -5
-- invalid lead; -6 invalid sales term; -7 allotment not of this sales term; -8 invalid
-- installer; -9 chassis already delivered; -10 chassis not the allotted one; -11 lead already
-- closed otherwise; -12 challan update changes its allotment; -13 new challan without readiness
-- (srv_readiness); -15 challan date before the
-- allotment date (allotment_date). Result sets 2-5: the challans, their accessories
-- (outward_id), their installations (delivery_challan_id), the warranty coupons of their
-- chassis (delivery_challan_id).
DROP PROCEDURE IF EXISTS sal_save_challans $$
CREATE PROCEDURE sal_save_challans(IN p_type VARCHAR(10), IN p_user INT, IN p_branch INT, IN p_dealer INT,
  IN p_company INT, IN p_rows LONGTEXT, IN p_is_web VARCHAR(5))
BEGIN
  DECLARE n INT DEFAULT 0;
  DECLARE i INT DEFAULT 0;
  DECLARE v_res INT DEFAULT 0;
  DECLARE v_dc, v_alt, v_so, v_enq, v_inst, v_chassis, v_found, v_cust, v_decision, v_alt_so, v_old_alt INT;
  DECLARE v_alt_chasis, v_chasis, v_no VARCHAR(50);
  DECLARE v_alt_status, v_so_status, v_lead_stage, v_lead_status VARCHAR(20);
  DECLARE v_date, v_alt_date DATETIME;
  DECLARE v_alt_date_txt VARCHAR(20) DEFAULT '';
  DECLARE v_ret_date_txt VARCHAR(20) DEFAULT '';
  DECLARE v_ret_date DATETIME;

  DROP TEMPORARY TABLE IF EXISTS tmp_sal_dc;
  CREATE TEMPORARY TABLE tmp_sal_dc AS
    SELECT * FROM JSON_TABLE(IFNULL(p_rows, '[]'), '$[*]' COLUMNS (
      rn FOR ORDINALITY,
      deliverychallan_id INT PATH '$.deliverychallan_id', allotment_id INT PATH '$.allotment_id',
      salesorder_id INT PATH '$.salesorder_id', deliverytype_id INT PATH '$.deliverytype_id',
      commreason_id INT PATH '$.commreason_id', noncommreason_id1 INT PATH '$.noncommreason_id1',
      noncommreason_id2 INT PATH '$.noncommreason_id2', chasis_no VARCHAR(50) PATH '$.chasis_no',
      deliverydate VARCHAR(60) PATH '$.deliverydate', installer_id INT PATH '$.installer_id',
      installdate VARCHAR(60) PATH '$.installdate', checklist VARCHAR(500) PATH '$.checklist',
      customer_name VARCHAR(200) PATH '$.customer_name', customer_address VARCHAR(300) PATH '$.customer_address',
      district_id INT PATH '$.district_id', tehsil_id INT PATH '$.tehsil_id', village_id INT PATH '$.village_id',
      block_id INT PATH '$.block_id', post_id INT PATH '$.post_id', aadhar_number VARCHAR(20) PATH '$.aadhar_number',
      is_trade_plate VARCHAR(5) PATH '$.is_trade_plate', pincode VARCHAR(10) PATH '$.pincode', sync_id BIGINT PATH '$.sync_id',
      machinery_chasis_no VARCHAR(50) PATH '$.machinery_chasis_no', machinery_installer_id INT PATH '$.machinery_installer_id',
      machinery_installdate VARCHAR(60) PATH '$.machinery_installdate')) jt;
  DROP TEMPORARY TABLE IF EXISTS tmp_sal_dc_res;
  CREATE TEMPORARY TABLE tmp_sal_dc_res (rn INT, dc_id INT, sync_id BIGINT, notify_id INT);

  SELECT MIN(x.decision_id) INTO v_decision FROM mst_enquiry_decision x WHERE x.closes_as = 'WON' AND x.is_active = 1;
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SET v_res = -1;
  END IF;
  SELECT COUNT(*) INTO n FROM tmp_sal_dc;
  START TRANSACTION;
  WHILE v_res = 0 AND i < n DO
    SET i = i + 1;
    SELECT IFNULL(t.deliverychallan_id, 0), t.allotment_id, t.salesorder_id, IFNULL(t.installer_id, 0), TRIM(t.chasis_no),
           IFNULL(fn_sal_date(t.deliverydate), NOW())
      INTO v_dc, v_alt, v_so, v_inst, v_chasis, v_date
      FROM tmp_sal_dc t WHERE t.rn = i;
    SET v_alt_so = NULL, v_alt_status = NULL, v_alt_chasis = NULL, v_alt_date = NULL, v_chassis = NULL,
        v_so_status = NULL, v_enq = NULL, v_lead_stage = NULL, v_lead_status = NULL, v_cust = NULL, v_old_alt = NULL;
    SELECT MAX(a.sal_sales_order_id), MAX(a.status), MAX(a.chasis_no), MAX(a.allotment_date), MAX(a.chassis_id)
      INTO v_alt_so, v_alt_status, v_alt_chasis, v_alt_date, v_chassis
      FROM sal_allotment a WHERE a.sal_allotment_id = v_alt AND a.adm_dealer_id = p_dealer AND a.allotment_type = p_type;
    SELECT MAX(r.return_date) INTO v_ret_date FROM trn_vehicle_return_customer r WHERE r.chasis_no = v_alt_chasis AND r.status = 'APPROVED';
    SELECT MAX(s.status), MAX(s.pre_enquiry_id) INTO v_so_status, v_enq
      FROM sal_sales_order s WHERE s.sal_sales_order_id = v_so AND s.adm_dealer_id = p_dealer AND s.order_type = p_type;
    SELECT MAX(e.current_stage), MAX(e.current_status), MAX(e.mst_customer_id) INTO v_lead_stage, v_lead_status, v_cust
      FROM pre_enquiry e WHERE e.pre_enquiry_id = v_enq;
    IF v_dc > 0 THEN
      SELECT MAX(dc.sal_allotment_id) INTO v_old_alt FROM sal_delivery_challan dc
       WHERE dc.sal_delivery_challan_id = v_dc AND dc.adm_dealer_id = p_dealer AND dc.challan_type = p_type;
    END IF;

    IF v_dc > 0 AND v_old_alt IS NULL THEN SET v_res = -2;
    ELSEIF v_dc > 0 AND v_old_alt <> v_alt THEN SET v_res = -12;
    ELSEIF v_alt_so IS NULL OR v_alt_status = 'CANCELLED' THEN SET v_res = -3;
    ELSEIF v_so_status IS NULL OR v_so_status = 'CANCELLED' THEN SET v_res = -6;
    ELSEIF v_alt_so <> v_so THEN SET v_res = -7;
    ELSEIF v_lead_stage IS NULL THEN SET v_res = -5;
    ELSEIF v_decision IS NULL THEN SET v_res = -4;
    ELSEIF v_dc = 0 AND v_lead_stage = 'CLOSED' AND v_lead_status <> 'WON' THEN SET v_res = -11;
    ELSEIF v_inst > 0 AND NOT EXISTS (SELECT 1 FROM mst_employee em WHERE em.mst_employee_id = v_inst
                                         AND em.adm_dealer_id = p_dealer AND em.is_active = 1) THEN SET v_res = -8;
    ELSEIF v_chasis IS NOT NULL AND v_chasis <> '' AND v_chasis <> v_alt_chasis THEN SET v_res = -10;
    ELSEIF v_dc = 0 AND (v_alt_status = 'DELIVERED' OR EXISTS (SELECT 1 FROM sal_delivery_challan dc
                           WHERE dc.chassis_id = v_chassis AND dc.status <> 'CANCELLED')) THEN SET v_res = -9;
    ELSEIF v_dc = 0 AND NOT EXISTS (SELECT 1 FROM srv_readiness r WHERE r.sal_allotment_id = v_alt) THEN SET v_res = -13;
    ELSEIF DATE(v_date) < DATE(v_alt_date) THEN
      SET v_res = -15, v_alt_date_txt = DATE_FORMAT(v_alt_date, '%d-%m-%Y');
    ELSEIF v_dc = 0 AND DATE(v_date) < DATE(v_ret_date) THEN
      SET v_res = -16, v_ret_date_txt = DATE_FORMAT(v_ret_date, '%d-%m-%Y');
    END IF;

    IF v_res = 0 THEN
      IF v_dc > 0 THEN
        UPDATE sal_delivery_challan dc JOIN tmp_sal_dc t ON t.rn = i
           SET dc.delivery_date = v_date, dc.deliverytype_id = t.deliverytype_id, dc.commreason_id = t.commreason_id,
               dc.noncommreason_id1 = t.noncommreason_id1, dc.noncommreason_id2 = t.noncommreason_id2,
               dc.installer_id = NULLIF(v_inst, 0), dc.install_date = fn_sal_date(t.installdate), dc.checklist = t.checklist,
               dc.customer_name = IFNULL(t.customer_name, dc.customer_name), dc.customer_address = IFNULL(t.customer_address, dc.customer_address),
               dc.district_id = IFNULL(t.district_id, dc.district_id), dc.tehsil_id = IFNULL(t.tehsil_id, dc.tehsil_id),
               dc.village_id = IFNULL(t.village_id, dc.village_id), dc.block_id = IFNULL(t.block_id, dc.block_id),
               dc.post_id = IFNULL(t.post_id, dc.post_id), dc.aadhar_number = IFNULL(t.aadhar_number, dc.aadhar_number),
               dc.pincode = IFNULL(t.pincode, dc.pincode), dc.is_trade_plate = t.is_trade_plate,
               dc.machinery_chasis_no = t.machinery_chasis_no, dc.machinery_installer_id = t.machinery_installer_id,
               dc.machinery_install_date = fn_sal_date(t.machinery_installdate), dc.pdf_name = NULL,
               dc.u_by = p_user, dc.u_time = NOW()
         WHERE dc.sal_delivery_challan_id = v_dc;
        DELETE FROM sal_install_process WHERE sal_delivery_challan_id = v_dc AND status = 'PENDING';
      ELSE
        -- the lead's customer, made from the sales order when the lead has none yet
        IF v_cust IS NULL THEN
          INSERT INTO mst_customer (adm_company_id, adm_dealer_id, branch_id, customer_name, father_name, mob_number,
            whatsapp_number, email, address1, mst_state_id, mst_district_id, mst_tehsil_id, mst_village_id, pincode, aadhar_number, c_by)
          SELECT p_company, p_dealer, s.branch_id, IFNULL(t.customer_name, s.customer_name), s.father_name, e.mob_number,
                 e.whatsapp_number, e.email, IFNULL(t.customer_address, s.customer_address), e.mst_state_id,
                 IFNULL(t.district_id, s.district_id), IFNULL(t.tehsil_id, s.tehsil_id), IFNULL(t.village_id, s.village_id),
                 IFNULL(t.pincode, s.pincode), IFNULL(t.aadhar_number, s.aadhar_number), p_user
            FROM sal_sales_order s JOIN pre_enquiry e ON e.pre_enquiry_id = s.pre_enquiry_id JOIN tmp_sal_dc t ON t.rn = i
           WHERE s.sal_sales_order_id = v_so;
          SET v_cust = LAST_INSERT_ID();
        END IF;
        CALL sal_next_no(p_dealer, IF(p_type = 'FM', 'FDC', 'DC'), v_date, v_no);
        INSERT INTO sal_delivery_challan (adm_company_id, adm_dealer_id, branch_id, challan_type, delivery_no, delivery_date,
          sal_allotment_id, sal_sales_order_id, pre_enquiry_id, mst_customer_id, chassis_id, chasis_no, deliverytype_id,
          commreason_id, noncommreason_id1, noncommreason_id2, installer_id, install_date, checklist, customer_name,
          customer_address, district_id, tehsil_id, village_id, block_id, post_id, aadhar_number, pincode, is_trade_plate,
          sync_id, machinery_chasis_no, machinery_installer_id, machinery_install_date, is_web, status, c_by)
        SELECT p_company, p_dealer, IFNULL(p_branch, s.branch_id), p_type, v_no, v_date, v_alt, v_so, v_enq, v_cust, v_chassis,
               v_alt_chasis, t.deliverytype_id, t.commreason_id, t.noncommreason_id1, t.noncommreason_id2, NULLIF(v_inst, 0),
               fn_sal_date(t.installdate), t.checklist, IFNULL(t.customer_name, s.customer_name),
               IFNULL(t.customer_address, s.customer_address), IFNULL(t.district_id, s.district_id),
               IFNULL(t.tehsil_id, s.tehsil_id), IFNULL(t.village_id, s.village_id), IFNULL(t.block_id, s.block_id),
               IFNULL(t.post_id, s.post_id), IFNULL(t.aadhar_number, s.aadhar_number), IFNULL(t.pincode, s.pincode),
               t.is_trade_plate, t.sync_id, t.machinery_chasis_no, t.machinery_installer_id, fn_sal_date(t.machinery_installdate),
               p_is_web, 'DELIVERED', p_user
          FROM tmp_sal_dc t JOIN sal_sales_order s ON s.sal_sales_order_id = v_so
         WHERE t.rn = i;
        SET v_dc = LAST_INSERT_ID();
        UPDATE trn_chassis c SET c.status = 'SOLD', c.mst_customer_id = v_cust, c.sale_date = v_date, c.u_by = p_user, c.u_time = NOW()
         WHERE c.chassis_id = v_chassis;
        UPDATE sal_allotment a SET a.status = 'DELIVERED', a.u_by = p_user, a.u_time = NOW() WHERE a.sal_allotment_id = v_alt;
        UPDATE sal_sales_order s SET s.status = 'DELIVERED', s.mst_customer_id = v_cust, s.u_by = p_user, s.u_time = NOW()
         WHERE s.sal_sales_order_id = v_so;
        UPDATE pre_enquiry e JOIN sal_allotment a ON a.sal_allotment_id = v_alt
           SET e.mst_customer_id = v_cust, e.end_decision_id = v_decision, e.end_model_id = (SELECT c.mst_model_id FROM trn_chassis c WHERE c.chassis_id = v_chassis),
               e.end_chasis_no = a.chasis_no, e.purchase_date = v_date, e.close_date = NOW(),
               e.current_status = 'WON', e.current_stage = 'CLOSED', e.u_by = p_user, e.u_time = NOW()
         WHERE e.pre_enquiry_id = v_enq;
      END IF;
      INSERT INTO tmp_sal_dc_res (rn, dc_id, sync_id, notify_id) SELECT i, v_dc, t.sync_id, 0 FROM tmp_sal_dc t WHERE t.rn = i;
      IF v_inst > 0 THEN
        INSERT INTO sal_install_process (sal_delivery_challan_id, installer_id, installation_date, status, c_by)
        SELECT v_dc, v_inst, fn_sal_date(t.installdate), 'PENDING', p_user FROM tmp_sal_dc t WHERE t.rn = i;
        INSERT INTO pre_notification (adm_company_id, adm_dealer_id, mst_employee_id, pre_enquiry_id, nc_type, nc_content, device_key, c_by)
        SELECT p_company, p_dealer, v_inst, dc.pre_enquiry_id, 12,
               CONCAT('Install tractor ', dc.chasis_no, ' for ', IFNULL(dc.customer_name, ''), ' on ',
                      IFNULL(DATE_FORMAT(dc.install_date, '%d-%m-%Y'), '')), em.device_key, p_user
          FROM sal_delivery_challan dc JOIN mst_employee em ON em.mst_employee_id = v_inst
         WHERE dc.sal_delivery_challan_id = v_dc;
        UPDATE tmp_sal_dc_res r SET r.notify_id = LAST_INSERT_ID() WHERE r.rn = i;
      END IF;
    END IF;
  END WHILE;

  IF v_res < 0 THEN
    ROLLBACK;
    SELECT v_res AS result, v_alt_date_txt AS allotment_date, v_ret_date_txt AS return_date;
  ELSE
    COMMIT;
    SELECT IF(n > 0, n, -2) AS result, '' AS allotment_date, '' AS return_date;
    SELECT r.sync_id, dc.sal_delivery_challan_id AS result, 1 AS status, 'Delivery Challan saved' AS message,
           dc.delivery_no, DATE_FORMAT(dc.delivery_date, '%d-%m-%Y') AS delivery_date, dc.customer_name,
           e.mob_number AS customer_phone, dc.customer_address, mo.name AS model_no, co.name AS colour, dc.chasis_no,
           c.engine_no AS eng_no, dc.aadhar_number,
           s.amount + IFNULL((SELECT SUM(a.net_amount) FROM sal_sales_order_accessory a WHERE a.sal_sales_order_id = s.sal_sales_order_id), 0)
             + IFNULL(s.machinery_amount, 0) AS grand_total,
           mmo.name AS machinery_model_no, mco.name AS machinery_colour, dc.machinery_chasis_no, mc.engine_no AS machinery_eng_no,
           dc.chasis_no AS VIN, dc.mst_customer_id AS customer_id, dc.pre_enquiry_id, 'No' AS IsPrivateBank, '0' AS sendVymo,
           '' AS VymoDealerID
      FROM tmp_sal_dc_res r
      JOIN sal_delivery_challan dc ON dc.sal_delivery_challan_id = r.dc_id
      JOIN sal_sales_order s ON s.sal_sales_order_id = dc.sal_sales_order_id
      LEFT JOIN pre_enquiry e ON e.pre_enquiry_id = dc.pre_enquiry_id
      LEFT JOIN trn_chassis c ON c.chassis_id = dc.chassis_id
      LEFT JOIN mst_model mo ON mo.mst_model_id = c.mst_model_id
      LEFT JOIN mst_color co ON co.mst_color_id = c.mst_color_id
      LEFT JOIN trn_chassis mc ON mc.chasis_no = dc.machinery_chasis_no
      LEFT JOIN mst_model mmo ON mmo.mst_model_id = mc.mst_model_id
      LEFT JOIN mst_color mco ON mco.mst_color_id = mc.mst_color_id
     ORDER BY r.rn;
    SELECT r.dc_id AS outward_id, a.mst_material_id AS material_id, m.name AS material_name, a.qty,
           IF(m.material_type = 'IMPLEMENT', 'Y', 'N') AS IsMachinery
      FROM tmp_sal_dc_res r
      JOIN sal_delivery_challan dc ON dc.sal_delivery_challan_id = r.dc_id
      JOIN sal_sales_order_accessory a ON a.sal_sales_order_id = dc.sal_sales_order_id
      JOIN mst_material m ON m.mst_material_id = a.mst_material_id
     ORDER BY r.rn, a.sal_sales_order_accessory_id;
    SELECT r.dc_id AS delivery_challan_id, ip.sal_install_process_id, DATE_FORMAT(ip.installation_date, '%d-%m-%Y') AS installation_date,
           DATE_FORMAT(dc.delivery_date, '%d-%m-%Y') AS delivery_date, dc.customer_name, e.mob_number AS phone,
           c.mst_material_id AS material_id, mo.name AS model_name, v.name AS village, di.name AS district,
           dc.pre_enquiry_id AS npcc_id, e.enquiry_no AS npcc_no, e.current_status AS npcc_status, dc.chasis_no,
           mo.image_name AS model_image, n.nc_content AS message, n.notify_id, IFNULL(n.device_key, '') AS device_key,
           n.nc_type, dc.adm_dealer_id, c.mst_model_id,
           IF(dc.machinery_chasis_no IS NULL OR dc.machinery_chasis_no = '', '',
              CONCAT_WS('|', IFNULL(DATE_FORMAT(dc.machinery_install_date, '%d-%m-%Y'), ''), IFNULL(mc.mst_material_id, 0),
                        IFNULL(mmo.name, ''), dc.machinery_chasis_no, IFNULL(mmo.image_name, ''))) AS allMachineryData,
           DATE_FORMAT(dc.machinery_install_date, '%d-%m-%Y') AS machinery_installation_date, mc.mst_material_id AS machinery_material_id,
           mmo.name AS machinery_model_name, dc.machinery_chasis_no, mmo.image_name AS machinery_model_image
      FROM tmp_sal_dc_res r
      JOIN sal_delivery_challan dc ON dc.sal_delivery_challan_id = r.dc_id
      JOIN sal_install_process ip ON ip.sal_delivery_challan_id = dc.sal_delivery_challan_id AND ip.status = 'PENDING'
      LEFT JOIN pre_notification n ON n.notify_id = r.notify_id
      LEFT JOIN pre_enquiry e ON e.pre_enquiry_id = dc.pre_enquiry_id
      LEFT JOIN trn_chassis c ON c.chassis_id = dc.chassis_id
      LEFT JOIN mst_model mo ON mo.mst_model_id = c.mst_model_id
      LEFT JOIN mst_village v ON v.mst_village_id = dc.village_id
      LEFT JOIN mst_district di ON di.mst_district_id = dc.district_id
      LEFT JOIN trn_chassis mc ON mc.chasis_no = dc.machinery_chasis_no
      LEFT JOIN mst_model mmo ON mmo.mst_model_id = mc.mst_model_id
     ORDER BY r.rn;
    SELECT r.dc_id AS delivery_challan_id, IFNULL(w.warranty_start_date, dc.delivery_date) AS sales_date,
           w.warranty_end_date AS warranty_date, w.coupon_no
      FROM tmp_sal_dc_res r
      JOIN sal_delivery_challan dc ON dc.sal_delivery_challan_id = r.dc_id
      JOIN trn_warranty_coupon w ON w.vin = dc.chasis_no
     ORDER BY r.rn, w.trn_warranty_coupon_id;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_save_delevery_challan_get $$
CREATE PROCEDURE usp_api_save_delevery_challan_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_delivery_challan LONGTEXT)
BEGIN
  CALL sal_save_challans('TRACTOR', user_id, branch_id, dealer_id, company_id, tbl_delivery_challan, NULL);
END $$

DROP PROCEDURE IF EXISTS usp_api_save_delevery_challan_get_new $$
CREATE PROCEDURE usp_api_save_delevery_challan_get_new(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_delivery_challan LONGTEXT)
BEGIN
  CALL sal_save_challans('TRACTOR', user_id, branch_id, dealer_id, company_id, tbl_delivery_challan, NULL);
END $$

DROP PROCEDURE IF EXISTS usp_api_save_delevery_challan_get_new_consent $$
CREATE PROCEDURE usp_api_save_delevery_challan_get_new_consent(IN user_id INT, IN branch_id INT, IN dealer_id INT,
  IN company_id INT, IN tbl_delivery_challan LONGTEXT, IN is_web VARCHAR(5))
BEGIN
  CALL sal_save_challans('TRACTOR', user_id, branch_id, dealer_id, company_id, tbl_delivery_challan, is_web);
END $$

DROP PROCEDURE IF EXISTS usp_api_save_delevery_challan_get_FM $$
CREATE PROCEDURE usp_api_save_delevery_challan_get_FM(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_delivery_challan LONGTEXT)
BEGIN
  CALL sal_save_challans('FM', user_id, branch_id, dealer_id, company_id, tbl_delivery_challan, NULL);
END $$

-- Attachment of a delivery challan: the new file id, -1 invalid user, -2 invalid challan.
DROP PROCEDURE IF EXISTS sal_save_dc_file $$
CREATE PROCEDURE sal_save_dc_file(IN p_fm INT, IN p_dc INT, IN p_dealer INT, IN p_company INT, IN p_user INT,
  IN p_file VARCHAR(300), IN p_no INT)
BEGIN
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSEIF NOT EXISTS (SELECT 1 FROM sal_delivery_challan dc WHERE dc.sal_delivery_challan_id = p_dc AND dc.adm_dealer_id = p_dealer
                        AND dc.challan_type = IF(p_fm = 1, 'FM', 'TRACTOR')) THEN
    SELECT -2 AS result;
  ELSE
    INSERT INTO sal_delivery_challan_file (sal_delivery_challan_id, adm_company_id, adm_dealer_id, file_name, file_no, is_fm, c_by)
    VALUES (p_dc, p_company, p_dealer, p_file, p_no, p_fm, p_user);
    SELECT LAST_INSERT_ID() AS result;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_delivery_challan_file_ins $$
CREATE PROCEDURE usp_api_delivery_challan_file_ins(IN deliverychallan_id INT, IN adm_dealer_id INT, IN adm_company_id INT,
  IN c_by INT, IN file_name VARCHAR(300), IN fileno INT)
BEGIN
  CALL sal_save_dc_file(0, deliverychallan_id, adm_dealer_id, adm_company_id, c_by, file_name, fileno);
END $$

DROP PROCEDURE IF EXISTS usp_api_delivery_challan_file_ins_fm $$
CREATE PROCEDURE usp_api_delivery_challan_file_ins_fm(IN deliverychallan_id INT, IN adm_dealer_id INT, IN adm_company_id INT,
  IN c_by INT, IN file_name VARCHAR(300), IN fileno INT)
BEGIN
  CALL sal_save_dc_file(1, deliverychallan_id, adm_dealer_id, adm_company_id, c_by, file_name, fileno);
END $$

-- Delivery challan document: header (result 1, -1 invalid user, -2 not found), materials (the
-- tractor with chassis and engine, the accessories), the OE items fitted at allotment, insurance.
DROP PROCEDURE IF EXISTS usp_api_get_delevery_challan_dtl $$
CREATE PROCEDURE usp_api_get_delevery_challan_dtl(IN user_id INT, IN dealer_id INT, IN company_id INT, IN delivery_challan_id INT)
BEGIN
  DECLARE v_res INT DEFAULT 1;
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SET v_res = -1;
  ELSEIF NOT EXISTS (SELECT 1 FROM sal_delivery_challan dc WHERE dc.sal_delivery_challan_id = delivery_challan_id
                        AND dc.adm_dealer_id = dealer_id) THEN
    SET v_res = -2;
  END IF;
  SELECT v_res AS result, dc.pdf_name, IFNULL(d.dealer_email, d.email) AS dealer_email, d.name AS dealer_name,
         d.gstnumber AS dealer_gst, CONCAT_WS(', ', d.address1, d.address2, d.address3) AS dealer_address,
         d.city_name AS dealer_location, b.city_name AS branch_location, d.pincode AS dealer_pincode, d.phone AS dealer_phone,
         dc.delivery_no AS doc_no, DATE_FORMAT(dc.delivery_date, '%d-%m-%Y') AS doc_date, dc.customer_name AS cust_name,
         s.father_name, e.mob_number AS cust_phno, CONCAT_WS(', ', dc.customer_address, dc.pincode) AS cust_address,
         v.name AS cust_village, IF(IFNULL(s.finance_institution_id, 0) > 0, 'Finance', 'Cash') AS sale_mode,
         TRIM(CONCAT(IFNULL(u.first_name, ''), ' ', IFNULL(u.last_name, ''))) AS created_by,
         fi.ref_list_name AS hypothecated_to, s.finance_institution_village AS finance_location,
         DATE_FORMAT(NOW(), '%d-%m-%Y') AS curr_date, DATE_FORMAT(NOW(), '%H:%i') AS curr_time,
         (SELECT tc.tnc FROM sal_terms_conditions tc WHERE tc.adm_company_id = dc.adm_company_id AND tc.doc_type = 'DC'
           AND tc.is_active = 1 ORDER BY tc.sal_terms_conditions_id LIMIT 1) AS tnc
    FROM (SELECT 1) x
    LEFT JOIN sal_delivery_challan dc ON dc.sal_delivery_challan_id = delivery_challan_id AND dc.adm_dealer_id = dealer_id
    LEFT JOIN sal_sales_order s ON s.sal_sales_order_id = dc.sal_sales_order_id
    LEFT JOIN adm_dealer d ON d.adm_dealer_id = dealer_id
    LEFT JOIN mst_vendor b ON b.mst_vendor_id = dc.branch_id
    LEFT JOIN pre_enquiry e ON e.pre_enquiry_id = dc.pre_enquiry_id
    LEFT JOIN mst_village v ON v.mst_village_id = dc.village_id
    LEFT JOIN adm_reference_list fi ON fi.ref_list_id = s.finance_institution_id
    LEFT JOIN adm_user u ON u.adm_user_id = dc.c_by;

  SELECT m.material_code, m.name AS material_name, c.chasis_no, c.engine_no AS eng_no, co.name AS colour, 1 AS qty
    FROM sal_delivery_challan dc JOIN trn_chassis c ON c.chassis_id = dc.chassis_id
    LEFT JOIN mst_material m ON m.mst_material_id = c.mst_material_id
    LEFT JOIN mst_color co ON co.mst_color_id = c.mst_color_id
   WHERE dc.sal_delivery_challan_id = delivery_challan_id AND v_res > 0
  UNION ALL
  SELECT m.material_code, m.name, '', '', '', a.qty
    FROM sal_delivery_challan dc JOIN sal_sales_order_accessory a ON a.sal_sales_order_id = dc.sal_sales_order_id
    JOIN mst_material m ON m.mst_material_id = a.mst_material_id
   WHERE dc.sal_delivery_challan_id = delivery_challan_id AND v_res > 0;

  SELECT g.name AS oe_item, mk.name AS oe_make, tt.name AS tyre_type, IFNULL(tt.size, o.specification) AS size, o.serial_no
    FROM sal_delivery_challan dc JOIN sal_allotment_oe_item o ON o.sal_allotment_id = dc.sal_allotment_id
    LEFT JOIN mst_oe_make_group g ON g.make_group_id = o.make_group_id
    LEFT JOIN mst_oe_make mk ON mk.make_id = o.make_id
    LEFT JOIN mst_tyre_type tt ON tt.tyre_type_id = o.tyre_type_id
   WHERE dc.sal_delivery_challan_id = delivery_challan_id AND v_res > 0
   ORDER BY o.sal_allotment_oe_item_id;

  SELECT 'N' AS is_external_insurance, '' AS external_policy_code, '' AS insurer_name, '' AS product_name,
         '' AS dealer_policy_code, '' AS coverage_type, 0 AS premium_flat_fee, 0 AS premium_rate_percent,
         0 AS service_tax_percent, 0 AS total_price
    FROM (SELECT 1) x WHERE 1 = 0;
END $$

DROP PROCEDURE IF EXISTS usp_api_upd_delevery_challan_pdf $$
CREATE PROCEDURE usp_api_upd_delevery_challan_pdf(IN user_id INT, IN dealer_id INT, IN company_id INT,
  IN delivery_challan_id INT, IN pdf_name VARCHAR(300))
BEGIN
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSE
    UPDATE sal_delivery_challan dc SET dc.pdf_name = pdf_name, dc.u_by = user_id, dc.u_time = NOW()
     WHERE dc.sal_delivery_challan_id = delivery_challan_id AND dc.adm_dealer_id = dealer_id;
    SELECT IF(ROW_COUNT() > 0, delivery_challan_id, -2) AS result;
  END IF;
END $$

DELIMITER ;
