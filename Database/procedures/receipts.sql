-- Receipts and credit-bill receipts, sales returns. Helpers are prefixed fn_rcp_ / rcp_.
-- Column references are qualified: an unqualified name that matches a parameter means the parameter.
-- Dates go out as dd-mm-yyyy text. business: TR (tractor) or FM (farm machinery).
-- Dates coming in as text, financial years and the user check come from presales.sql (fn_psl_date,
-- fn_psl_fin_year, fn_psl_valid_user).

DELIMITER $$

-- The dealers an OEM user looks after: all of them for an administrator, else those whose territory
-- manager he is. A dealer user: his own dealer.
DROP FUNCTION IF EXISTS fn_rcp_user_sees_dealer $$
CREATE FUNCTION fn_rcp_user_sees_dealer(p_user INT, p_dealer INT) RETURNS INT READS SQL DATA
BEGIN
  DECLARE n INT;
  SELECT COUNT(*) INTO n
    FROM adm_user u JOIN adm_role r ON r.adm_role_id = u.adm_role_id
    JOIN adm_dealer d ON d.adm_dealer_id = p_dealer AND d.adm_company_id = u.adm_company_id
   WHERE u.adm_user_id = p_user AND u.is_active = 1
     AND (u.adm_dealer_id = d.adm_dealer_id
          OR (u.adm_dealer_id IS NULL AND (r.code = 'ADMIN' OR d.territory_manager = u.mst_employee_id)));
  RETURN IF(n > 0, 1, 0);
END $$

-- Next document number of a dealer: PREFIX/DEALERCODE/yy-yy/00001
DROP PROCEDURE IF EXISTS rcp_next_doc_no $$
CREATE PROCEDURE rcp_next_doc_no(IN p_dealer INT, IN p_type VARCHAR(10), IN p_date DATETIME, OUT p_no VARCHAR(50))
BEGIN
  DECLARE v_fy VARCHAR(10);
  DECLARE v_n INT;
  SET v_fy = fn_psl_fin_year(IFNULL(p_date, NOW()));
  INSERT INTO rcp_doc_sequence (adm_dealer_id, doc_type, fin_year, last_no) VALUES (p_dealer, p_type, v_fy, 1)
    ON DUPLICATE KEY UPDATE last_no = last_no + 1;
  SELECT s.last_no INTO v_n FROM rcp_doc_sequence s
   WHERE s.adm_dealer_id = p_dealer AND s.doc_type = p_type AND s.fin_year = v_fy;
  SELECT CONCAT(p_type, '/', IFNULL(d.code, p_dealer), '/', v_fy, '/', LPAD(v_n, 5, '0')) INTO p_no
    FROM adm_dealer d WHERE d.adm_dealer_id = p_dealer;
END $$

-- ===================================================================================== receipts

-- Saves a receipt (p_kind RECEIPT) or a credit-bill receipt (CREDIT) with its payment lines.
-- p_business TR or FM: the reference must be of it; NULL: taken from the reference.
-- result: the new receipt id, or -1 user, -2 module, -3 reference type, -4 receipt type, -5 sale term,
-- -6 sale invoice, -7 jobcard invoice, -8 date before the reference's or last receipt's (PrvInvoiceDate),
-- -9 the tractor is in a sales return.
DROP PROCEDURE IF EXISTS rcp_save $$
CREATE PROCEDURE rcp_save(IN p_kind VARCHAR(10), IN p_business VARCHAR(5), IN p_user INT, IN p_branch INT, IN p_dealer INT,
  IN p_company INT, IN p_module VARCHAR(10), IN p_date DATETIME, IN p_ref_id INT, IN p_ref_type INT, IN p_receipt_type INT,
  IN p_total DECIMAL(18,2), IN p_remarks VARCHAR(500), IN p_jobcard INT, IN p_rows LONGTEXT)
proc: BEGIN
  DECLARE v_rt_code VARCHAR(50);
  DECLARE v_kind VARCHAR(20);
  DECLARE v_found INT DEFAULT 0;
  DECLARE v_ref_date DATETIME;
  DECLARE v_amount DECIMAL(18,2) DEFAULT 0;
  DECLARE v_cust INT;
  DECLARE v_credit INT DEFAULT 0;
  DECLARE v_business VARCHAR(5);
  DECLARE v_jobcard INT;
  DECLARE v_prev DATETIME;
  DECLARE v_paid DECIMAL(18,2);
  DECLARE v_no VARCHAR(50);
  DECLARE v_id INT;
  DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;

  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result, NULL AS PrvInvoiceDate; LEAVE proc;
  END IF;
  SELECT m.receipt_type_ref_code INTO v_rt_code FROM rcp_module m WHERE m.module_code = TRIM(p_module);
  IF v_rt_code IS NULL THEN
    SELECT -2 AS result, NULL AS PrvInvoiceDate; LEAVE proc;
  END IF;
  SELECT t.ref_kind INTO v_kind FROM rcp_reference_type t
   WHERE t.rcp_reference_type_id = p_ref_type AND t.module_code = TRIM(p_module);
  IF v_kind IS NULL OR (p_kind = 'CREDIT' AND v_kind = 'SALE_ORDER') THEN
    SELECT -3 AS result, NULL AS PrvInvoiceDate; LEAVE proc;
  END IF;
  IF NOT EXISTS (SELECT 1 FROM adm_reference_list l WHERE l.ref_list_id = p_receipt_type AND l.ref_code = v_rt_code AND l.is_active = 1) THEN
    SELECT -4 AS result, NULL AS PrvInvoiceDate; LEAVE proc;
  END IF;

  IF v_kind = 'SALE_ORDER' THEN
    -- the order's price with its accessories and machinery (as its PDF and the invoices area total it)
    SELECT COUNT(*), MAX(o.sale_order_date),
           MAX(o.amount + IFNULL((SELECT SUM(x.net_amount) FROM sal_sales_order_accessory x WHERE x.sal_sales_order_id = o.sal_sales_order_id), 0)
               + IFNULL(o.machinery_amount, 0)),
           MAX(o.mst_customer_id), MAX(IF(o.order_type = 'FM', 'FM', 'TR'))
      INTO v_found, v_ref_date, v_amount, v_cust, v_business
      FROM sal_sales_order o
     WHERE o.sal_sales_order_id = p_ref_id AND o.adm_dealer_id = p_dealer AND o.adm_company_id = p_company
       AND o.status <> 'CANCELLED' AND (p_business IS NULL OR IF(o.order_type = 'FM', 'FM', 'TR') = p_business);
    IF v_found = 0 THEN SELECT -5 AS result, NULL AS PrvInvoiceDate; LEAVE proc; END IF;
  ELSEIF v_kind = 'SALE_INVOICE' THEN
    SELECT COUNT(*), MAX(i.invoice_date), MAX(i.grand_total), MAX(i.mst_customer_id), MAX(i.business), MAX(i.is_credit)
      INTO v_found, v_ref_date, v_amount, v_cust, v_business, v_credit
      FROM trn_sale_invoice i
     WHERE i.trn_sale_invoice_id = p_ref_id AND i.adm_dealer_id = p_dealer AND i.adm_company_id = p_company
       AND i.status NOT IN ('CANCELLED', 'RETURNED') AND (p_business IS NULL OR i.business = p_business);
    IF v_found = 0 OR (p_kind = 'CREDIT' AND v_credit = 0) THEN SELECT -6 AS result, NULL AS PrvInvoiceDate; LEAVE proc; END IF;
  ELSE
    SELECT COUNT(*), MAX(s.invoice_date), MAX(s.grand_total), MAX(s.mst_customer_id), MAX(s.business), MAX(s.is_credit), MAX(s.jobcard_id)
      INTO v_found, v_ref_date, v_amount, v_cust, v_business, v_credit, v_jobcard
      FROM srv_invoice s
     WHERE s.srv_invoice_id = p_ref_id AND s.adm_dealer_id = p_dealer AND s.adm_company_id = p_company
       AND (IFNULL(p_jobcard, 0) = 0 OR s.jobcard_id = p_jobcard) AND (p_business IS NULL OR s.business = p_business);
    IF v_found = 0 OR (p_kind = 'CREDIT' AND v_credit = 0) THEN SELECT -7 AS result, NULL AS PrvInvoiceDate; LEAVE proc; END IF;
  END IF;

  IF v_kind <> 'JOBCARD_INVOICE' AND EXISTS (
       SELECT 1 FROM trn_vehicle_return_customer r JOIN trn_sale_invoice i ON i.trn_sale_invoice_id = r.trn_sale_invoice_id
        WHERE r.status IN ('PENDING', 'APPROVED')
          AND ((v_kind = 'SALE_INVOICE' AND i.trn_sale_invoice_id = p_ref_id) OR (v_kind = 'SALE_ORDER' AND i.sal_sales_order_id = p_ref_id))) THEN
    SELECT -9 AS result, NULL AS PrvInvoiceDate; LEAVE proc;
  END IF;

  SELECT MAX(h.document_date) INTO v_prev FROM rcp_receipt_dncn_hdr h
   WHERE h.reference_type_id = p_ref_type AND h.reference_id = p_ref_id;
  SET v_prev = GREATEST(IFNULL(DATE(v_ref_date), '1900-01-01'), IFNULL(DATE(v_prev), '1900-01-01'));
  IF DATE(p_date) < v_prev THEN
    SELECT -8 AS result, DATE_FORMAT(v_prev, '%d-%m-%Y') AS PrvInvoiceDate; LEAVE proc;
  END IF;

  START TRANSACTION;
  SELECT IFNULL(SUM(h.total_amount), 0) INTO v_paid FROM rcp_receipt_dncn_hdr h
   WHERE h.reference_type_id = p_ref_type AND h.reference_id = p_ref_id;
  CALL rcp_next_doc_no(p_dealer, CONCAT(IF(p_kind = 'CREDIT', 'CBR', 'RCP'), IF(v_business = 'FM', 'F', '')), p_date, v_no);
  INSERT INTO rcp_receipt_dncn_hdr (adm_company_id, adm_dealer_id, branch_id, business, receipt_kind, module_code, document_no,
      document_date, reference_type_id, reference_id, srv_jobcard_id, receipt_type_id, mst_customer_id, invoice_amount,
      total_amount, payable_amount, remarks, c_by)
    VALUES (p_company, p_dealer, p_branch, v_business, p_kind, TRIM(p_module), v_no, DATE(p_date), p_ref_type, p_ref_id,
      IFNULL(v_jobcard, NULLIF(p_jobcard, 0)), p_receipt_type, v_cust, v_amount, p_total, v_amount - v_paid - p_total, p_remarks, p_user);
  SET v_id = LAST_INSERT_ID();
  INSERT INTO rcp_receipt_dncn_dtl (receipt_dncn_hdr_id, payment_mode_id, payment_no, payment_date, bank_name, bank_location,
      received_amount, remarks)
    SELECT v_id, j.payment_type_id, j.payment_no, fn_psl_date(j.payment_date), j.bank_name, j.bank_location,
           IFNULL(j.amount_received, 0), j.remarks
      FROM JSON_TABLE(IFNULL(p_rows, '[]'), '$[*]' COLUMNS (
             payment_type_id INT PATH '$.payment_type_id', payment_no VARCHAR(100) PATH '$.payment_no',
             payment_date VARCHAR(60) PATH '$.payment_date', bank_name VARCHAR(200) PATH '$.bank_name',
             bank_location VARCHAR(200) PATH '$.bank_location', amount_received DECIMAL(18,2) PATH '$.amount_received',
             remarks VARCHAR(500) PATH '$.remarks')) j;
  -- the invoice keeps what has been paid against it
  UPDATE trn_sale_invoice i SET i.paid_amount = i.paid_amount + p_total WHERE v_kind = 'SALE_INVOICE' AND i.trn_sale_invoice_id = p_ref_id;
  UPDATE srv_invoice s SET s.paid_amount = s.paid_amount + p_total WHERE v_kind = 'JOBCARD_INVOICE' AND s.srv_invoice_id = p_ref_id;
  COMMIT;
  SELECT v_id AS result, NULL AS PrvInvoiceDate;
END $$

-- Receipts of one reference (headers, then their payment lines). result 1 on each header row, or one row
-- -1 user, -2 module, -3 sale term, -4 sale invoice, -5 jobcard invoice.
DROP PROCEDURE IF EXISTS rcp_list $$
CREATE PROCEDURE rcp_list(IN p_kind VARCHAR(10), IN p_business VARCHAR(5), IN p_user INT, IN p_branch INT, IN p_dealer INT,
  IN p_company INT, IN p_ref_type INT, IN p_ref_id INT, IN p_module VARCHAR(10), IN p_from DATETIME, IN p_to DATETIME, IN p_jobcard INT)
proc: BEGIN
  DECLARE v_kind VARCHAR(20);
  SET p_module = NULLIF(TRIM(p_module), '');
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result; LEAVE proc;
  END IF;
  IF p_module IS NOT NULL AND NOT EXISTS (SELECT 1 FROM rcp_module m WHERE m.module_code = p_module) THEN
    SELECT -2 AS result; LEAVE proc;
  END IF;
  SELECT t.ref_kind INTO v_kind FROM rcp_reference_type t WHERE t.rcp_reference_type_id = p_ref_type;
  IF v_kind = 'SALE_ORDER' AND NOT EXISTS (SELECT 1 FROM sal_sales_order o WHERE o.sal_sales_order_id = p_ref_id
       AND o.adm_dealer_id = p_dealer AND o.adm_company_id = p_company) THEN
    SELECT -3 AS result; LEAVE proc;
  END IF;
  IF v_kind = 'SALE_INVOICE' AND NOT EXISTS (SELECT 1 FROM trn_sale_invoice i WHERE i.trn_sale_invoice_id = p_ref_id
       AND i.adm_dealer_id = p_dealer AND i.adm_company_id = p_company) THEN
    SELECT -4 AS result; LEAVE proc;
  END IF;
  IF v_kind = 'JOBCARD_INVOICE' AND NOT EXISTS (SELECT 1 FROM srv_invoice s WHERE s.srv_invoice_id = p_ref_id
       AND s.adm_dealer_id = p_dealer AND s.adm_company_id = p_company) THEN
    SELECT -5 AS result; LEAVE proc;
  END IF;

  DROP TEMPORARY TABLE IF EXISTS tmp_rcp_list;
  CREATE TEMPORARY TABLE tmp_rcp_list AS
    SELECT h.rcp_receipt_dncn_hdr_id FROM rcp_receipt_dncn_hdr h
     WHERE h.receipt_kind = p_kind AND (p_business IS NULL OR h.business = p_business)
       AND h.adm_dealer_id = p_dealer AND h.adm_company_id = p_company
       AND (IFNULL(p_branch, 0) = 0 OR h.branch_id = p_branch)
       AND h.reference_type_id = p_ref_type AND h.reference_id = p_ref_id
       AND (p_module IS NULL OR h.module_code = p_module)
       AND (p_from IS NULL OR h.document_date >= DATE(p_from)) AND (p_to IS NULL OR h.document_date <= p_to)
       AND (IFNULL(p_jobcard, 0) = 0 OR h.srv_jobcard_id = p_jobcard);

  SELECT 1 AS result, h.rcp_receipt_dncn_hdr_id, h.receipt_type_id, h.document_no,
         DATE_FORMAT(h.document_date, '%d-%m-%Y') AS document_date, h.total_amount, h.payable_amount, h.remarks
    FROM rcp_receipt_dncn_hdr h JOIN tmp_rcp_list t ON t.rcp_receipt_dncn_hdr_id = h.rcp_receipt_dncn_hdr_id
   ORDER BY h.document_date DESC, h.rcp_receipt_dncn_hdr_id DESC;
  SELECT d.rcp_receipt_dncn_dtl_id, d.receipt_dncn_hdr_id, d.payment_mode_id, d.payment_no,
         DATE_FORMAT(d.payment_date, '%d-%m-%Y') AS payment_date, d.bank_name, d.bank_location, d.received_amount, d.remarks
    FROM rcp_receipt_dncn_dtl d JOIN tmp_rcp_list t ON t.rcp_receipt_dncn_hdr_id = d.receipt_dncn_hdr_id
   ORDER BY d.rcp_receipt_dncn_dtl_id;
  DROP TEMPORARY TABLE IF EXISTS tmp_rcp_list;
END $$

-- One receipt for its PDF: result the receipt id (PDF to make), 0 (PDF made already: pdf_name),
-- -1 user, -2 receipt. Then its payment lines.
DROP PROCEDURE IF EXISTS rcp_detail $$
CREATE PROCEDURE rcp_detail(IN p_business VARCHAR(5), IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_receipt INT)
proc: BEGIN
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result, NULL AS pdf_name, NULL AS dealer_email; LEAVE proc;
  END IF;
  IF NOT EXISTS (SELECT 1 FROM rcp_receipt_dncn_hdr h WHERE h.rcp_receipt_dncn_hdr_id = p_receipt
       AND h.adm_dealer_id = p_dealer AND h.adm_company_id = p_company AND h.business = p_business) THEN
    SELECT -2 AS result, NULL AS pdf_name, NULL AS dealer_email; LEAVE proc;
  END IF;

  SELECT IF(IFNULL(h.pdf_name, '') = '', h.rcp_receipt_dncn_hdr_id, 0) AS result, h.pdf_name,
         IFNULL(NULLIF(d.dealer_email, ''), IFNULL(d.email, '')) AS dealer_email,
         CASE WHEN h.receipt_kind = 'CREDIT' THEN 'CREDIT BILL RECEIPT' WHEN h.module_code = 'SRV' THEN 'SERVICE RECEIPT'
              ELSE 'SALE RECEIPT' END AS receipt_head,
         d.name AS dealer_name, IFNULL(d.gstnumber, '') AS dealer_gst,
         CONCAT_WS(', ', d.address1, d.city_name) AS dealer_address, IFNULL(d.city_name, '') AS dealer_location,
         IFNULL(b.name, '') AS branch_location, IFNULL(d.pincode, '') AS dealer_pincode, IFNULL(d.phone, '') AS dealer_phone,
         IFNULL(CASE t.ref_kind WHEN 'SALE_ORDER' THEN (SELECT o.sale_order_no FROM sal_sales_order o WHERE o.sal_sales_order_id = h.reference_id)
                                WHEN 'SALE_INVOICE' THEN (SELECT i.invoice_no FROM trn_sale_invoice i WHERE i.trn_sale_invoice_id = h.reference_id)
                                ELSE (SELECT s.invoice_no FROM srv_invoice s WHERE s.srv_invoice_id = h.reference_id) END, '') AS reference_no,
         IFNULL(l.ref_list_name, '') AS receipt_type, h.document_no AS doc_no,
         DATE_FORMAT(h.document_date, '%d-%m-%Y') AS doc_date,
         IFNULL(c.customer_name, '') AS cust_name, IFNULL(c.father_name, '') AS father_name, IFNULL(c.mob_number, '') AS cust_phno,
         IFNULL(c.address1, '') AS cust_address, '' AS cust_address_2, IFNULL(v.name, '') AS cust_village,
         IFNULL(te.name, '') AS cust_tehsil, IFNULL(di.name, '') AS cust_district, IFNULL(c.pincode, '') AS cust_pincode,
         h.total_amount, IFNULL(h.remarks, '') AS remarks,
         DATE_FORMAT(NOW(), '%d-%m-%Y') AS curr_date, DATE_FORMAT(NOW(), '%h:%i %p') AS curr_time,
         IFNULL(TRIM(CONCAT_WS(' ', u.first_name, u.last_name)), '') AS created_by, IFNULL(tc.tnc, '') AS tnc
    FROM rcp_receipt_dncn_hdr h
    JOIN adm_dealer d ON d.adm_dealer_id = h.adm_dealer_id
    LEFT JOIN mst_vendor b ON b.mst_vendor_id = h.branch_id
    LEFT JOIN rcp_reference_type t ON t.rcp_reference_type_id = h.reference_type_id
    LEFT JOIN adm_reference_list l ON l.ref_list_id = h.receipt_type_id
    LEFT JOIN mst_customer c ON c.mst_customer_id = h.mst_customer_id
    LEFT JOIN mst_village v ON v.mst_village_id = c.mst_village_id
    LEFT JOIN mst_tehsil te ON te.mst_tehsil_id = c.mst_tehsil_id
    LEFT JOIN mst_district di ON di.mst_district_id = c.mst_district_id
    LEFT JOIN adm_user u ON u.adm_user_id = h.c_by
    LEFT JOIN rcp_receipt_tnc tc ON tc.adm_company_id = h.adm_company_id
   WHERE h.rcp_receipt_dncn_hdr_id = p_receipt;

  SELECT IFNULL(pm.ref_list_name, '') AS payment_mode, IFNULL(x.payment_no, '') AS payment_no,
         IFNULL(DATE_FORMAT(x.payment_date, '%d-%m-%Y'), '') AS payment_date, IFNULL(x.bank_name, '') AS bank_name,
         IFNULL(x.bank_location, '') AS bank_location, IFNULL(x.remarks, '') AS remarks, x.received_amount AS amt
    FROM rcp_receipt_dncn_dtl x LEFT JOIN adm_reference_list pm ON pm.ref_list_id = x.payment_mode_id
   WHERE x.receipt_dncn_hdr_id = p_receipt
   ORDER BY x.rcp_receipt_dncn_dtl_id;
END $$

DROP PROCEDURE IF EXISTS usp_api_save_receipt $$
CREATE PROCEDURE usp_api_save_receipt(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN module_code VARCHAR(10),
  IN receipt_date DATETIME, IN reference_id INT, IN reference_type_id INT, IN receipt_type_id INT, IN total_amount DECIMAL(18,2),
  IN balance_amount DECIMAL(18,2), IN invoice_amount DECIMAL(18,2), IN remarks VARCHAR(500), IN jobcard_id INT, IN tbl_receipt LONGTEXT)
BEGIN
  CALL rcp_save('RECEIPT', 'TR', user_id, branch_id, dealer_id, company_id, module_code, receipt_date, reference_id,
                reference_type_id, receipt_type_id, total_amount, remarks, jobcard_id, tbl_receipt);
END $$

DROP PROCEDURE IF EXISTS usp_api_save_receipt_fm $$
CREATE PROCEDURE usp_api_save_receipt_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN module_code VARCHAR(10),
  IN receipt_date DATETIME, IN reference_id INT, IN reference_type_id INT, IN receipt_type_id INT, IN total_amount DECIMAL(18,2),
  IN balance_amount DECIMAL(18,2), IN invoice_amount DECIMAL(18,2), IN remarks VARCHAR(500), IN jobcard_id INT, IN tbl_receipt LONGTEXT)
BEGIN
  CALL rcp_save('RECEIPT', 'FM', user_id, branch_id, dealer_id, company_id, module_code, receipt_date, reference_id,
                reference_type_id, receipt_type_id, total_amount, remarks, jobcard_id, tbl_receipt);
END $$

DROP PROCEDURE IF EXISTS usp_enhance_api_save_creditBill_receipt $$
CREATE PROCEDURE usp_enhance_api_save_creditBill_receipt(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN module_code VARCHAR(10), IN receipt_date DATETIME, IN reference_id INT, IN reference_type_id INT, IN receipt_type_id INT,
  IN total_amount DECIMAL(18,2), IN balance_amount DECIMAL(18,2), IN invoice_amount DECIMAL(18,2), IN remarks VARCHAR(500),
  IN jobcard_id INT, IN tbl_receipt LONGTEXT)
BEGIN
  CALL rcp_save('CREDIT', NULL, user_id, branch_id, dealer_id, company_id, module_code, receipt_date, reference_id,
                reference_type_id, receipt_type_id, total_amount, remarks, jobcard_id, tbl_receipt);
END $$

DROP PROCEDURE IF EXISTS usp_api_get_receipts_by_reference_type $$
CREATE PROCEDURE usp_api_get_receipts_by_reference_type(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN reference_type_id INT, IN reference_id INT, IN module_code VARCHAR(10), IN from_date DATETIME, IN to_date DATETIME, IN jobcard_id INT)
BEGIN
  CALL rcp_list('RECEIPT', 'TR', user_id, branch_id, dealer_id, company_id, reference_type_id, reference_id, module_code, from_date, to_date, jobcard_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_get_receipts_by_reference_type_fm $$
CREATE PROCEDURE usp_api_get_receipts_by_reference_type_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN reference_type_id INT, IN reference_id INT, IN module_code VARCHAR(10), IN from_date DATETIME, IN to_date DATETIME, IN jobcard_id INT)
BEGIN
  CALL rcp_list('RECEIPT', 'FM', user_id, branch_id, dealer_id, company_id, reference_type_id, reference_id, module_code, from_date, to_date, jobcard_id);
END $$

DROP PROCEDURE IF EXISTS usp_enhance_api_get_receipts_by_reference_type $$
CREATE PROCEDURE usp_enhance_api_get_receipts_by_reference_type(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN reference_type_id INT, IN reference_id INT, IN module_code VARCHAR(10), IN from_date DATETIME, IN to_date DATETIME, IN jobcard_id INT)
BEGIN
  CALL rcp_list('CREDIT', 'TR', user_id, branch_id, dealer_id, company_id, reference_type_id, reference_id, module_code, from_date, to_date, jobcard_id);
END $$

DROP PROCEDURE IF EXISTS usp_enhance_api_get_receipts_by_reference_type_fm $$
CREATE PROCEDURE usp_enhance_api_get_receipts_by_reference_type_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN reference_type_id INT, IN reference_id INT, IN module_code VARCHAR(10), IN from_date DATETIME, IN to_date DATETIME, IN jobcard_id INT)
BEGIN
  CALL rcp_list('CREDIT', 'FM', user_id, branch_id, dealer_id, company_id, reference_type_id, reference_id, module_code, from_date, to_date, jobcard_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_get_sale_receipt_dtl $$
CREATE PROCEDURE usp_api_get_sale_receipt_dtl(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN receipt_id INT)
BEGIN
  CALL rcp_detail('TR', user_id, dealer_id, company_id, receipt_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_get_sale_receipt_dtl_fm $$
CREATE PROCEDURE usp_api_get_sale_receipt_dtl_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN receipt_id INT)
BEGIN
  CALL rcp_detail('FM', user_id, dealer_id, company_id, receipt_id);
END $$

-- Keeps the PDF file made for a receipt: result the receipt id, -1 user, -2 receipt
DROP PROCEDURE IF EXISTS usp_api_upd_sale_receipt_pdf $$
CREATE PROCEDURE usp_api_upd_sale_receipt_pdf(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN receipt_id INT,
  IN pdf_name VARCHAR(300))
proc: BEGIN
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result; LEAVE proc;
  END IF;
  UPDATE rcp_receipt_dncn_hdr h SET h.pdf_name = pdf_name, h.u_by = user_id, h.u_time = NOW()
   WHERE h.rcp_receipt_dncn_hdr_id = receipt_id AND h.adm_dealer_id = dealer_id AND h.adm_company_id = company_id;
  SELECT IF(ROW_COUNT() > 0, receipt_id, -2) AS result;
END $$

-- ================================================================================ sales returns

-- Sold tractors (TR) or machines (FM) of the dealer (their final vehicle invoices; spares' part invoices, which
-- carry invoice_category, are not sales of a vehicle) with their latest return request.
-- p_type: 1 those a return can be asked for (none pending), 2 those with a request, else all.
DROP PROCEDURE IF EXISTS rcp_salertr_chasis $$
CREATE PROCEDURE rcp_salertr_chasis(IN p_business VARCHAR(5), IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT,
  IN p_search VARCHAR(100), IN p_type INT, IN p_return_type VARCHAR(20))
proc: BEGIN
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result; LEAVE proc;
  END IF;
  SET p_search = NULLIF(TRIM(p_search), ''), p_return_type = NULLIF(TRIM(p_return_type), '');
  SELECT 1 AS result, i.chasis_no, c.customer_name, c.father_name, c.mob_number, ch.engine_no AS eng_no,
         IFNULL(col.name, '') AS colour, IFNULL(mo.name, m.name) AS name, IFNULL(v.name, '') AS village,
         i.mst_customer_id AS customer_id, IFNULL(r.status, i.status) AS current_status,
         IFNULL(DATE_FORMAT(r.return_date, '%d-%m-%Y'), '') AS sales_return_date,
         IF(r.vehicle_return_customer_id IS NULL, 0, 1) AS status_code,
         IFNULL(DATE_FORMAT(i.date_delivered, '%d-%m-%Y'), '') AS date_delivered,
         IFNULL(r.return_type, '') AS return_Type, i.trn_sale_invoice_id AS invoice_id,
         CASE r.status WHEN 'APPROVED' THEN 1 WHEN 'REJECTED' THEN 2 ELSE 0 END AS TM_Status_Code
    FROM trn_sale_invoice i
    JOIN trn_chassis ch ON ch.chasis_no = i.chasis_no
    JOIN mst_material m ON m.mst_material_id = ch.mst_material_id
    LEFT JOIN mst_model mo ON mo.mst_model_id = ch.mst_model_id
    LEFT JOIN mst_color col ON col.mst_color_id = ch.mst_color_id
    LEFT JOIN mst_customer c ON c.mst_customer_id = i.mst_customer_id
    LEFT JOIN mst_village v ON v.mst_village_id = c.mst_village_id
    LEFT JOIN trn_vehicle_return_customer r ON r.vehicle_return_customer_id =
         (SELECT MAX(r2.vehicle_return_customer_id) FROM trn_vehicle_return_customer r2 WHERE r2.trn_sale_invoice_id = i.trn_sale_invoice_id)
   WHERE i.adm_dealer_id = p_dealer AND i.adm_company_id = p_company AND i.business = p_business
     AND i.invoice_category IS NULL AND i.is_performa = 'N'
     AND (IFNULL(p_branch, 0) = 0 OR i.branch_id = p_branch)
     AND i.status <> 'CANCELLED'
     AND (p_search IS NULL OR i.chasis_no LIKE CONCAT('%', p_search, '%') OR c.customer_name LIKE CONCAT('%', p_search, '%')
          OR c.mob_number LIKE CONCAT('%', p_search, '%'))
     AND (IFNULL(p_type, 0) <> 1 OR (i.status NOT IN ('RETURNED') AND IFNULL(r.status, '') <> 'PENDING'))
     AND (IFNULL(p_type, 0) <> 2 OR r.vehicle_return_customer_id IS NOT NULL)
     AND (p_return_type IS NULL OR IFNULL(r.return_type, p_return_type) = p_return_type)
   ORDER BY i.invoice_date DESC, i.trn_sale_invoice_id DESC;
END $$

-- Asks for the return of a sold tractor or machine (a pending request is updated). result: the request id,
-- -1 user, -2 chassis not sold by the dealer, -3 not the invoice's customer, -5 date before this month or the
-- delivery, -6 date before last month (first days of a month) or the delivery, -7 date after today.
DROP PROCEDURE IF EXISTS rcp_salertr_save $$
CREATE PROCEDURE rcp_salertr_save(IN p_business VARCHAR(5), IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT,
  IN p_customer INT, IN p_chasis VARCHAR(50), IN p_remarks VARCHAR(500), IN p_date DATETIME, IN p_return_type VARCHAR(20))
proc: BEGIN
  DECLARE v_inv INT;
  DECLARE v_cust INT;
  DECLARE v_branch INT;
  DECLARE v_delivered DATE;
  DECLARE v_date DATE;
  DECLARE v_grace INT;
  DECLARE v_floor DATE;
  DECLARE v_id INT;
  DECLARE v_no VARCHAR(50);
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result; LEAVE proc;
  END IF;
  SELECT i.trn_sale_invoice_id, i.mst_customer_id, i.branch_id, DATE(IFNULL(i.date_delivered, i.invoice_date))
    INTO v_inv, v_cust, v_branch, v_delivered
    FROM trn_sale_invoice i
   WHERE i.chasis_no = TRIM(p_chasis) AND i.adm_dealer_id = p_dealer AND i.adm_company_id = p_company
     AND i.business = p_business AND i.status NOT IN ('CANCELLED', 'RETURNED')
     AND i.invoice_category IS NULL AND i.is_performa = 'N'
   ORDER BY i.trn_sale_invoice_id DESC LIMIT 1;
  IF v_inv IS NULL THEN
    SELECT -2 AS result; LEAVE proc;
  END IF;
  IF IFNULL(p_customer, 0) <> IFNULL(v_cust, 0) THEN
    SELECT -3 AS result; LEAVE proc;
  END IF;
  SET v_date = DATE(IFNULL(p_date, NOW()));
  IF v_date > CURDATE() THEN
    SELECT -7 AS result; LEAVE proc;
  END IF;
  -- In the first five days of a month the previous month is still open for returns.
  SET v_grace = DAY(CURDATE()) <= 5;
  SET v_floor = IF(v_grace, DATE_FORMAT(CURDATE() - INTERVAL 1 MONTH, '%Y-%m-01'), DATE_FORMAT(CURDATE(), '%Y-%m-01'));
  IF v_date < v_floor OR v_date < v_delivered THEN
    SELECT IF(v_grace, -6, -5) AS result; LEAVE proc;
  END IF;

  SELECT r.vehicle_return_customer_id INTO v_id FROM trn_vehicle_return_customer r
   WHERE r.trn_sale_invoice_id = v_inv AND r.status = 'PENDING' LIMIT 1;
  IF v_id IS NOT NULL THEN
    UPDATE trn_vehicle_return_customer r
       SET r.return_date = v_date, r.srv_remarks = p_remarks, r.return_type = IFNULL(NULLIF(TRIM(p_return_type), ''), r.return_type),
           r.u_by = p_user, r.u_time = NOW()
     WHERE r.vehicle_return_customer_id = v_id;
  ELSE
    CALL rcp_next_doc_no(p_dealer, IF(p_business = 'FM', 'SRRF', 'SRR'), v_date, v_no);
    INSERT INTO trn_vehicle_return_customer (adm_company_id, adm_dealer_id, branch_id, business, doc_no, chasis_no, trn_sale_invoice_id,
        mst_customer_id, return_type, return_date, srv_remarks, status, c_by)
      VALUES (p_company, p_dealer, IFNULL(NULLIF(p_branch, 0), v_branch), p_business, v_no, TRIM(p_chasis), v_inv,
        v_cust, IFNULL(NULLIF(TRIM(p_return_type), ''), 'SR'), v_date, p_remarks, 'PENDING', p_user);
    SET v_id = LAST_INSERT_ID();
  END IF;
  SELECT v_id AS result;
END $$

-- Return requests of the dealer (branch) asked between the dates
DROP PROCEDURE IF EXISTS rcp_salertr_list $$
CREATE PROCEDURE rcp_salertr_list(IN p_business VARCHAR(5), IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT,
  IN p_start DATETIME, IN p_end DATETIME)
proc: BEGIN
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result; LEAVE proc;
  END IF;
  SELECT 1 AS result, r.chasis_no, c.customer_name, c.father_name, c.mob_number, ch.engine_no AS eng_no,
         IFNULL(col.name, '') AS colour, IFNULL(mo.name, m.name) AS name, IFNULL(v.name, '') AS village,
         r.mst_customer_id AS customer_id, r.status AS current_status,
         DATE_FORMAT(r.return_date, '%d-%m-%Y') AS sales_return_date,
         CASE r.status WHEN 'PENDING' THEN 1 WHEN 'APPROVED' THEN 2 ELSE 3 END AS status_code,
         IFNULL(ro.name, '') AS role, IFNULL(r.srv_remarks, '') AS srv_remarks, IFNULL(r.return_type, '') AS return_Type,
         r.trn_sale_invoice_id AS invoice_id, IFNULL(mo.image_name, '') AS model_image
    FROM trn_vehicle_return_customer r
    LEFT JOIN trn_chassis ch ON ch.chasis_no = r.chasis_no
    LEFT JOIN mst_material m ON m.mst_material_id = ch.mst_material_id
    LEFT JOIN mst_model mo ON mo.mst_model_id = ch.mst_model_id
    LEFT JOIN mst_color col ON col.mst_color_id = ch.mst_color_id
    LEFT JOIN mst_customer c ON c.mst_customer_id = r.mst_customer_id
    LEFT JOIN mst_village v ON v.mst_village_id = c.mst_village_id
    LEFT JOIN adm_user u ON u.adm_user_id = r.c_by
    LEFT JOIN adm_role ro ON ro.adm_role_id = u.adm_role_id
   WHERE r.adm_dealer_id = p_dealer AND r.adm_company_id = p_company AND r.business = p_business
     AND (IFNULL(p_branch, 0) = 0 OR r.branch_id = p_branch)
     AND (p_start IS NULL OR r.return_date >= DATE(p_start)) AND (p_end IS NULL OR r.return_date <= p_end)
   ORDER BY r.return_date DESC, r.vehicle_return_customer_id DESC;
END $$

DROP PROCEDURE IF EXISTS usp_api_salertr_get_chasis_for_return $$
CREATE PROCEDURE usp_api_salertr_get_chasis_for_return(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN search_String VARCHAR(100), IN type INT, IN return_type VARCHAR(20))
BEGIN
  CALL rcp_salertr_chasis('TR', user_id, branch_id, dealer_id, company_id, search_String, type, return_type);
END $$

DROP PROCEDURE IF EXISTS usp_api_salertr_get_chasis_for_return_fm $$
CREATE PROCEDURE usp_api_salertr_get_chasis_for_return_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN search_String VARCHAR(100), IN type INT, IN return_type VARCHAR(20))
BEGIN
  CALL rcp_salertr_chasis('FM', user_id, branch_id, dealer_id, company_id, search_String, type, return_type);
END $$

DROP PROCEDURE IF EXISTS usp_api_salertr_Save_chasis_for_return $$
CREATE PROCEDURE usp_api_salertr_Save_chasis_for_return(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN customer_id INT, IN chasis_no VARCHAR(50), IN srv_remarks VARCHAR(500), IN sale_return_date DATETIME, IN return_type VARCHAR(20))
BEGIN
  CALL rcp_salertr_save('TR', user_id, branch_id, dealer_id, company_id, customer_id, chasis_no, srv_remarks, sale_return_date, return_type);
END $$

DROP PROCEDURE IF EXISTS usp_api_salertr_Save_chasis_for_return_fm $$
CREATE PROCEDURE usp_api_salertr_Save_chasis_for_return_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN customer_id INT, IN chasis_no VARCHAR(50), IN srv_remarks VARCHAR(500), IN sale_return_date DATETIME, IN return_type VARCHAR(20))
BEGIN
  CALL rcp_salertr_save('FM', user_id, branch_id, dealer_id, company_id, customer_id, chasis_no, srv_remarks, sale_return_date, return_type);
END $$

DROP PROCEDURE IF EXISTS usp_api_salertr_chasis_for_return_List $$
CREATE PROCEDURE usp_api_salertr_chasis_for_return_List(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN start_date DATETIME, IN end_date DATETIME)
BEGIN
  CALL rcp_salertr_list('TR', user_id, branch_id, dealer_id, company_id, start_date, end_date);
END $$

DROP PROCEDURE IF EXISTS usp_api_salertr_fm_for_return_List $$
CREATE PROCEDURE usp_api_salertr_fm_for_return_List(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN start_date DATETIME, IN end_date DATETIME)
BEGIN
  CALL rcp_salertr_list('FM', user_id, branch_id, dealer_id, company_id, start_date, end_date);
END $$

-- Return requests of the dealers an area manager looks after, by return date and status (empty: all)
DROP PROCEDURE IF EXISTS sp_Get_SalesReturnRequests $$
CREATE PROCEDURE sp_Get_SalesReturnRequests(IN AreaManagerId INT, IN FromDate DATE, IN ToDate DATE, IN Status VARCHAR(20))
BEGIN
  SET Status = NULLIF(NULLIF(TRIM(Status), ''), 'ALL');
  SELECT r.vehicle_return_customer_id, r.doc_no, IFNULL(r.srv_remarks, '') AS return_reason, r.trn_sale_invoice_id,
         i.invoice_no, c.customer_name, c.father_name AS fathername,
         IFNULL(TRIM(CONCAT_WS(' ', u.first_name, u.last_name)), '') AS sales_rep, r.chasis_no AS chassis_no,
         IFNULL(mo.name, '') AS vehicle_model_name, IF(r.business = 'FM', m.name, '') AS accessory_name,
         IF(r.business = 'FM', 'Implement', '') AS accessory_type_name, d.name AS dealer_name, r.status,
         IFNULL(col.name, '') AS color_name, r.c_time, IFNULL(r.action_remark, '') AS remarks
    FROM trn_vehicle_return_customer r
    JOIN adm_dealer d ON d.adm_dealer_id = r.adm_dealer_id
    LEFT JOIN trn_sale_invoice i ON i.trn_sale_invoice_id = r.trn_sale_invoice_id
    LEFT JOIN mst_customer c ON c.mst_customer_id = r.mst_customer_id
    LEFT JOIN adm_user u ON u.adm_user_id = r.c_by
    LEFT JOIN trn_chassis ch ON ch.chasis_no = r.chasis_no
    LEFT JOIN mst_material m ON m.mst_material_id = ch.mst_material_id
    LEFT JOIN mst_model mo ON mo.mst_model_id = ch.mst_model_id
    LEFT JOIN mst_color col ON col.mst_color_id = ch.mst_color_id
   WHERE fn_rcp_user_sees_dealer(AreaManagerId, r.adm_dealer_id) = 1
     AND (FromDate IS NULL OR r.return_date >= FromDate) AND (ToDate IS NULL OR DATE(r.return_date) <= ToDate)
     AND (Status IS NULL OR r.status = Status)
   ORDER BY r.c_time DESC, r.vehicle_return_customer_id DESC;
END $$

-- The area manager's decision. Approved: the invoice is returned, the tractor back in the dealer's stock,
-- its sales order, allotment and challan cancelled so the chassis can be allotted and delivered anew.
DROP PROCEDURE IF EXISTS sp_ApproveReject_SalesReturn $$
CREATE PROCEDURE sp_ApproveReject_SalesReturn(IN VehicleReturnCustomerId INT, IN Action VARCHAR(20), IN UserId INT, IN Remark VARCHAR(500))
proc: BEGIN
  DECLARE v_status VARCHAR(20);
  DECLARE v_dealer INT;
  DECLARE v_inv INT;
  DECLARE v_chasis VARCHAR(50);
  DECLARE v_new VARCHAR(20);
  DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
  SELECT r.status, r.adm_dealer_id, r.trn_sale_invoice_id, r.chasis_no INTO v_status, v_dealer, v_inv, v_chasis
    FROM trn_vehicle_return_customer r WHERE r.vehicle_return_customer_id = VehicleReturnCustomerId;
  IF v_status IS NULL THEN
    SELECT 'Invalid Sales Return Request' AS Result; LEAVE proc;
  END IF;
  SET v_new = CASE WHEN UPPER(TRIM(Action)) IN ('APPROVE', 'APPROVED', 'A') THEN 'APPROVED'
                   WHEN UPPER(TRIM(Action)) IN ('REJECT', 'REJECTED', 'R') THEN 'REJECTED' END;
  IF v_new IS NULL THEN
    SELECT 'Invalid Action' AS Result; LEAVE proc;
  END IF;
  IF fn_rcp_user_sees_dealer(UserId, v_dealer) = 0 OR EXISTS (SELECT 1 FROM adm_user u WHERE u.adm_user_id = UserId AND u.adm_dealer_id IS NOT NULL) THEN
    SELECT 'Not Authorized' AS Result; LEAVE proc;
  END IF;
  IF v_status <> 'PENDING' THEN
    SELECT CONCAT('Sales Return already ', LOWER(v_status)) AS Result; LEAVE proc;
  END IF;
  START TRANSACTION;
  UPDATE trn_vehicle_return_customer r
     SET r.status = v_new, r.action_by = UserId, r.action_time = NOW(), r.action_remark = Remark
   WHERE r.vehicle_return_customer_id = VehicleReturnCustomerId;
  IF v_new = 'APPROVED' THEN
    UPDATE trn_sale_invoice i SET i.status = 'RETURNED', i.u_by = UserId, i.u_time = NOW() WHERE i.trn_sale_invoice_id = v_inv;
    UPDATE sal_allotment a JOIN trn_sale_invoice i ON i.trn_sale_invoice_id = v_inv
       SET a.status = 'CANCELLED', a.cancel_date = NOW(), a.u_by = UserId, a.u_time = NOW()
     WHERE a.sal_sales_order_id = i.sal_sales_order_id AND a.chasis_no = v_chasis AND a.status <> 'CANCELLED';
    UPDATE sal_delivery_challan dc JOIN trn_sale_invoice i ON i.trn_sale_invoice_id = v_inv
       SET dc.status = 'CANCELLED', dc.u_by = UserId, dc.u_time = NOW()
     WHERE dc.sal_sales_order_id = i.sal_sales_order_id AND dc.chasis_no = v_chasis AND dc.status <> 'CANCELLED';
    UPDATE sal_sales_order s JOIN trn_sale_invoice i ON i.trn_sale_invoice_id = v_inv
       SET s.status = 'CANCELLED', s.u_by = UserId, s.u_time = NOW() WHERE s.sal_sales_order_id = i.sal_sales_order_id;
    UPDATE trn_chassis ch
       SET ch.status = 'IN_STOCK', ch.mst_customer_id = NULL, ch.sale_date = NULL, ch.invoice_no = NULL, ch.invoice_date = NULL,
           ch.u_by = UserId, ch.u_time = NOW()
     WHERE ch.chasis_no = v_chasis;
  END IF;
  COMMIT;
  SELECT IF(v_new = 'APPROVED', 'Approved', 'Rejected') AS Result;
END $$

-- Vehicles dealers send back to the OEM, one row a vehicle, for the dealers the user looks after
DROP PROCEDURE IF EXISTS sp_VehicleReturn_ListDealerToOEM $$
CREATE PROCEDURE sp_VehicleReturn_ListDealerToOEM(IN UserId INT, IN FromDate DATE, IN ToDate DATE, IN Status VARCHAR(20), IN CompanyId INT)
BEGIN
  SET Status = NULLIF(NULLIF(TRIM(Status), ''), 'ALL');
  SELECT vr.vehicle_return_id AS VehicleReturnId, vr.trn_inward_id, IFNULL(mo.name, '') AS ModelName, IFNULL(m.name, '') AS MaterialName,
         vr.return_date, vr.status, IFNULL(rr.name, '') AS ReasonName, IFNULL(rr.description, '') AS ReasonDescription,
         IFNULL(vr.remarks, '') AS remarks, IFNULL(vr.remark_by_ho, '') AS remark_by_ho, IFNULL(l.`condition`, '') AS `condition`,
         vr.adm_user_id, vr.adm_dealer_id, d.name AS dealer_name
    FROM trn_vehicle_return vr
    JOIN adm_dealer d ON d.adm_dealer_id = vr.adm_dealer_id
    LEFT JOIN trn_vehicle_return_line l ON l.vehicle_return_id = vr.vehicle_return_id
    LEFT JOIN mst_material m ON m.mst_material_id = l.mst_material_id
    LEFT JOIN mst_model mo ON mo.mst_model_id = m.mst_model_id
    LEFT JOIN mst_vehicle_return_reason rr ON rr.mst_vehicle_return_reason_id = vr.mst_vehicle_return_reason_id
   WHERE vr.adm_company_id = CompanyId AND fn_rcp_user_sees_dealer(UserId, vr.adm_dealer_id) = 1
     AND (FromDate IS NULL OR vr.return_date >= FromDate) AND (ToDate IS NULL OR DATE(vr.return_date) <= ToDate)
     AND (Status IS NULL OR vr.status = Status)
   ORDER BY vr.return_date DESC, vr.vehicle_return_id DESC, l.trn_vehicle_return_line_id;
END $$

-- Head office's decision on a vehicle a dealer sends back. Approved: the vehicles leave the dealer's stock.
DROP PROCEDURE IF EXISTS sp_ApproveRejectVehicleReturnFromDealerToOEM $$
CREATE PROCEDURE sp_ApproveRejectVehicleReturnFromDealerToOEM(IN VehicleReturnId INT, IN Action VARCHAR(10), IN UserId INT, IN Remark VARCHAR(500))
proc: BEGIN
  DECLARE v_status VARCHAR(20);
  DECLARE v_dealer INT;
  DECLARE v_new VARCHAR(20);
  DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
  SELECT vr.status, vr.adm_dealer_id INTO v_status, v_dealer FROM trn_vehicle_return vr WHERE vr.vehicle_return_id = VehicleReturnId;
  IF v_status IS NULL THEN
    SELECT 0 AS RetVal, 'Vehicle return not found' AS RetMessage; LEAVE proc;
  END IF;
  SET v_new = CASE WHEN UPPER(TRIM(Action)) IN ('APPROVE', 'APPROVED', 'A') THEN 'APPROVED'
                   WHEN UPPER(TRIM(Action)) IN ('REJECT', 'REJECTED', 'R') THEN 'REJECTED' END;
  IF v_new IS NULL THEN
    SELECT 0 AS RetVal, 'Invalid action' AS RetMessage; LEAVE proc;
  END IF;
  IF fn_rcp_user_sees_dealer(UserId, v_dealer) = 0 OR EXISTS (SELECT 1 FROM adm_user u WHERE u.adm_user_id = UserId AND u.adm_dealer_id IS NOT NULL) THEN
    SELECT 0 AS RetVal, 'User not authorised' AS RetMessage; LEAVE proc;
  END IF;
  IF v_status <> 'PENDING' THEN
    SELECT 0 AS RetVal, CONCAT('Vehicle return already ', LOWER(v_status)) AS RetMessage; LEAVE proc;
  END IF;
  START TRANSACTION;
  UPDATE trn_vehicle_return vr
     SET vr.status = v_new, vr.remark_by_ho = Remark, vr.action_by = UserId, vr.action_time = NOW()
   WHERE vr.vehicle_return_id = VehicleReturnId;
  IF v_new = 'APPROVED' THEN
    UPDATE trn_chassis ch JOIN trn_vehicle_return_line l ON l.chasis_no = ch.chasis_no
       SET ch.status = 'RETURNED', ch.u_by = UserId, ch.u_time = NOW()
     WHERE l.vehicle_return_id = VehicleReturnId;
  END IF;
  COMMIT;
  SELECT 1 AS RetVal, IF(v_new = 'APPROVED', 'Vehicle return approved', 'Vehicle return rejected') AS RetMessage;
END $$

DELIMITER ;
