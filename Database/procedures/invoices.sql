-- Invoices area procedures: sales invoices (save, lists, PDF data, sale
-- certificate, return), collections and the final payment receipt, vehicle stock transfers and
-- their invoices, sales leads/transactions lists, the pre-sales dashboard, warranty coupons.
-- Helpers are prefixed fn_inv_ / inv_. Column references are qualified: an unqualified name that
-- matches a parameter means the parameter.
-- Reused from the pre-sales area (Database/procedures/presales.sql, resolved when called):
-- fn_psl_date (dates coming in as text), fn_psl_fin_year, fn_psl_valid_user, psl_next_no (document
-- numbers), v_pre_enquiry_detail.
-- Dates go out as dd-mm-yyyy text.

DELIMITER $$

-- 1 when the dealer's state differs from the state of the party (inter-state supply: IGST)
DROP FUNCTION IF EXISTS fn_inv_is_igst $$
CREATE FUNCTION fn_inv_is_igst(p_dealer INT, p_state INT) RETURNS INT READS SQL DATA
BEGIN
  RETURN IF(p_state IS NOT NULL AND p_state <> IFNULL((SELECT d.mst_state_id FROM adm_dealer d WHERE d.adm_dealer_id = p_dealer), p_state), 1, 0);
END $$

DELIMITER ;

-- One row per sales order (the sales-order area's sal_sales_order) with its latest allotment
-- (sal_allotment) and delivery challan (sal_delivery_challan) not cancelled, its latest sale
-- invoice not cancelled and the amount received against it. so_type: TRACTOR or FM.
-- so_grand_total: the order's price with its accessories and machinery, as its PDF prints it.
CREATE OR REPLACE VIEW v_inv_sale_doc AS
SELECT so.sal_sales_order_id AS SalesOrderId, so.pre_enquiry_id AS so_enquiry_id, so.adm_company_id AS so_company_id,
       so.adm_dealer_id AS so_dealer_id, so.branch_id AS so_branch_id, IF(so.order_type = 'FM', 'FM', 'TRACTOR') AS so_type, so.status AS so_status,
       so.sale_order_no AS so_doc_no, so.sale_order_date AS so_dt, DATE_FORMAT(so.sale_order_date, '%d-%m-%Y %H:%i') AS so_time,
       DATE_FORMAT(so.expected_payment_date, '%d-%m-%Y') AS exp_pay_date, so.payment_mode_id, pm.ref_list_name AS payment_mode_name,
       so.finance_scheme_id, fs.name AS finance_scheme_name, so.finance_institution_village AS finance_location,
       so.exchange_model_id, IFNULL(em.name, so.exchanged_tractor_model_name) AS exchange_model_name,
       em.mst_manufacturer_id AS exchange_manufacturer_id, mf.name AS exchange_manufacturer_name,
       IFNULL(so.exchange_amount, 0) AS exchange_price, so.exchange_model_year AS purchase_year,
       so.amount + IFNULL((SELECT SUM(x.net_amount) FROM sal_sales_order_accessory x WHERE x.sal_sales_order_id = so.sal_sales_order_id), 0)
         + IFNULL(so.machinery_amount, 0) AS so_grand_total, IFNULL(so.margin_amount, 0) AS margin_amount,
       al.sal_allotment_id AS AllotmentId, al.allotment_no AS AllotmentCode, DATE_FORMAT(al.allotment_date, '%d-%m-%Y') AS allotmentDate,
       al.chasis_no, al.engine_no AS eng_no, al.colour, am.name AS model, al.mst_material_id AS allot_material_id,
       dc.sal_delivery_challan_id AS DeliverytId, dc.delivery_no AS DeliveryCode, DATE_FORMAT(dc.delivery_date, '%d-%m-%Y') AS DeliveryDate,
       dc.delivery_date AS dc_dt, dc.installer_id, TRIM(CONCAT_WS(' ', ie.name, ie.last_name)) AS installer_name,
       DATE_FORMAT(dc.install_date, '%d-%m-%Y') AS install_date, IFNULL(dc.is_trade_plate, 'N') AS is_trade_plate,
       dc.commreason_id AS comm_reason_id, dc.noncommreason_id1 AS non_comm_reason1_id, dc.noncommreason_id2 AS non_comm_reason2_id,
       inv.trn_sale_invoice_id AS invoice_id, inv.invoice_no AS inv_doc_no, DATE_FORMAT(inv.invoice_date, '%d-%m-%Y') AS invoicedate,
       inv.invoice_date AS inv_dt, inv.tax_id, inv.tax_amount, inv.is_performa, inv.grand_total AS inv_grand_total,
       IFNULL((SELECT SUM(rd.received_amount) FROM rcp_receipt_dncn_hdr rh
                 JOIN rcp_reference_type rt ON rt.rcp_reference_type_id = rh.reference_type_id
                 JOIN rcp_receipt_dncn_dtl rd ON rd.receipt_dncn_hdr_id = rh.rcp_receipt_dncn_hdr_id
                WHERE rh.adm_dealer_id = so.adm_dealer_id
                  AND ((rt.ref_kind = 'SALE_ORDER' AND rh.reference_id = so.sal_sales_order_id)
                       OR (rt.ref_kind = 'SALE_INVOICE' AND rh.reference_id IN (SELECT x.trn_sale_invoice_id FROM trn_sale_invoice x
                             WHERE x.sal_sales_order_id = so.sal_sales_order_id AND x.invoice_type IN ('SALE', 'FM'))))), 0) AS paid_amt
  FROM sal_sales_order so
  LEFT JOIN sal_allotment al ON al.sal_allotment_id = (SELECT MAX(x.sal_allotment_id) FROM sal_allotment x
              WHERE x.sal_sales_order_id = so.sal_sales_order_id AND x.status <> 'CANCELLED')
  LEFT JOIN sal_delivery_challan dc ON dc.sal_delivery_challan_id = (SELECT MAX(x.sal_delivery_challan_id) FROM sal_delivery_challan x
              WHERE x.sal_sales_order_id = so.sal_sales_order_id AND x.status <> 'CANCELLED')
  LEFT JOIN trn_sale_invoice inv ON inv.trn_sale_invoice_id = (SELECT MAX(x.trn_sale_invoice_id) FROM trn_sale_invoice x
              WHERE x.sal_sales_order_id = so.sal_sales_order_id AND x.invoice_type IN ('SALE', 'FM') AND x.is_cancelled = 0)
  LEFT JOIN adm_reference_list pm ON pm.ref_list_id = so.payment_mode_id
  LEFT JOIN mst_finance_scheme fs ON fs.finance_scheme_id = so.finance_scheme_id
  LEFT JOIN mst_model em ON em.mst_model_id = so.exchange_model_id
  LEFT JOIN mst_manufacturer mf ON mf.manufacturer_id = em.mst_manufacturer_id
  LEFT JOIN mst_material amat ON amat.mst_material_id = al.mst_material_id
  LEFT JOIN mst_model am ON am.mst_model_id = amat.mst_model_id
  LEFT JOIN mst_employee ie ON ie.mst_employee_id = dc.installer_id;

DELIMITER $$

-- ============================================================================================
-- Sales invoices: save (tractor, new, farm machinery)
-- ============================================================================================

-- Saves an invoice made from a delivered sales order: checks user, sales order, lead, allotment,
-- challan, proforma flag, lines, dates; numbers it (PINV proforma, INV final); a final invoice
-- marks the tractor SOLD to the lead's customer and the sales order INVOICED.
-- result: the invoice id, or -1 user, -2 lead, -3 sales order, -4 allotment, -5 challan,
-- -6 document (no line / unknown invoice), -7 proforma flag, -8 final invoice not editable,
-- -9 date before the challan, -10 challan already invoiced, -11 date before the last final
-- invoice (PrvInvoiceDate), -99 error.
DROP PROCEDURE IF EXISTS inv_save_invoice $$
CREATE PROCEDURE inv_save_invoice(IN p_type VARCHAR(10), IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN allotment_id INT, IN deliverychallan_id INT, IN enquiry_id INT, IN salesorder_id INT, IN modeofpayment_id INT,
  IN tax_id INT, IN taxamount DECIMAL(18,2), IN grandtotal DECIMAL(18,2), IN is_performa VARCHAR(5), IN tbl_items LONGTEXT,
  IN invoice_id INT, IN invoice_date VARCHAR(60), IN customer_name VARCHAR(200), IN father_name VARCHAR(200),
  IN address VARCHAR(300), IN district_id INT, IN tehsil_id INT, IN village_id INT, IN pincode VARCHAR(10),
  IN finance_scheme_id INT, IN finance_location VARCHAR(200), IN is_web VARCHAR(5))
proc: BEGIN
  DECLARE v_result INT DEFAULT 0;
  DECLARE v_doc VARCHAR(40) DEFAULT '';
  DECLARE v_prev_txt VARCHAR(20) DEFAULT '';
  DECLARE v_enq, v_so_branch, v_cust, v_state, v_inv_id, v_n INT;
  DECLARE v_dc_date, v_date, v_prev DATETIME;
  DECLARE v_chasis VARCHAR(50);
  DECLARE v_eng VARCHAR(50);
  DECLARE v_old_perf CHAR(1);
  DECLARE v_perf CHAR(1);
  DECLARE v_total DECIMAL(18,2);
  DECLARE EXIT HANDLER FOR SQLEXCEPTION
  BEGIN
    ROLLBACK;
    SELECT -99 AS result, '' AS doc_code, '' AS PrvInvoiceDate;
  END;

  SET v_perf = UPPER(TRIM(IFNULL(is_performa, 'N')));
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN SET v_result = -1;
  ELSE
    SELECT so.pre_enquiry_id, so.branch_id INTO v_enq, v_so_branch FROM sal_sales_order so
     WHERE so.sal_sales_order_id = salesorder_id AND so.adm_dealer_id = dealer_id AND so.adm_company_id = company_id
       AND so.status <> 'CANCELLED';
    IF v_enq IS NULL THEN SET v_result = -3;
    ELSEIF IFNULL(enquiry_id, 0) > 0 AND enquiry_id <> v_enq THEN SET v_result = -2;
    ELSEIF NOT EXISTS (SELECT 1 FROM sal_allotment a WHERE a.sal_allotment_id = allotment_id
                        AND a.sal_sales_order_id = salesorder_id AND a.status <> 'CANCELLED') THEN SET v_result = -4;
    ELSE
      SELECT d.delivery_date, d.chasis_no, a.engine_no INTO v_dc_date, v_chasis, v_eng
        FROM sal_delivery_challan d JOIN sal_allotment a ON a.sal_allotment_id = d.sal_allotment_id
       WHERE d.sal_delivery_challan_id = deliverychallan_id AND d.sal_sales_order_id = salesorder_id
         AND d.status <> 'CANCELLED';
      IF v_dc_date IS NULL THEN SET v_result = -5;
      ELSEIF v_perf NOT IN ('Y', 'N') THEN SET v_result = -7;
      END IF;
    END IF;
  END IF;
  IF v_result < 0 THEN
    SELECT v_result AS result, '' AS doc_code, '' AS PrvInvoiceDate;
    LEAVE proc;
  END IF;

  SELECT COUNT(*) INTO v_n FROM JSON_TABLE(IFNULL(tbl_items, '[]'), '$[*]' COLUMNS (material_id INT PATH '$.material_id')) jt
   WHERE jt.material_id > 0;
  SET v_date = IFNULL(fn_psl_date(invoice_date), NOW());
  IF IFNULL(invoice_id, 0) > 0 THEN
    SELECT i.is_performa INTO v_old_perf FROM trn_sale_invoice i
     WHERE i.trn_sale_invoice_id = invoice_id AND i.adm_dealer_id = dealer_id AND i.sal_delivery_challan_id = deliverychallan_id
       AND i.invoice_type IN ('SALE', 'FM') AND i.is_cancelled = 0;
  END IF;
  IF v_n = 0 OR (IFNULL(invoice_id, 0) > 0 AND v_old_perf IS NULL) THEN SET v_result = -6;
  ELSEIF v_old_perf = 'N' THEN SET v_result = -8;
  ELSEIF DATE(v_date) < DATE(v_dc_date) THEN SET v_result = -9;
  ELSEIF IFNULL(invoice_id, 0) = 0 AND EXISTS (SELECT 1 FROM trn_sale_invoice i WHERE i.sal_delivery_challan_id = deliverychallan_id
           AND i.invoice_type IN ('SALE', 'FM') AND i.is_cancelled = 0) THEN SET v_result = -10;
  ELSEIF v_perf = 'N' THEN
    SELECT MAX(i.invoice_date) INTO v_prev FROM trn_sale_invoice i
     WHERE i.adm_dealer_id = dealer_id AND i.is_performa = 'N' AND i.is_cancelled = 0 AND i.invoice_type IN ('SALE', 'FM');
    IF v_prev IS NOT NULL AND DATE(v_date) < DATE(v_prev) THEN
      SET v_result = -11;
      SET v_prev_txt = DATE_FORMAT(v_prev, '%d-%m-%Y');
    END IF;
  END IF;
  IF v_result < 0 THEN
    SELECT v_result AS result, '' AS doc_code, v_prev_txt AS PrvInvoiceDate;
    LEAVE proc;
  END IF;

  SELECT e.mst_customer_id, IFNULL(c.mst_state_id, e.mst_state_id) INTO v_cust, v_state
    FROM pre_enquiry e LEFT JOIN mst_customer c ON c.mst_customer_id = e.mst_customer_id
   WHERE e.pre_enquiry_id = v_enq;

  START TRANSACTION;
  IF IFNULL(invoice_id, 0) = 0 OR v_perf = 'N' THEN
    CALL psl_next_no(dealer_id, IF(v_perf = 'Y', 'PINV', 'INV'), v_date, v_doc);
  ELSE
    SELECT i.invoice_no INTO v_doc FROM trn_sale_invoice i WHERE i.trn_sale_invoice_id = invoice_id;
  END IF;
  IF IFNULL(invoice_id, 0) > 0 THEN
    SET v_inv_id = invoice_id;
    UPDATE trn_sale_invoice i
       SET i.invoice_no = v_doc, i.invoice_date = v_date, i.is_performa = v_perf, i.payment_mode_id = modeofpayment_id,
           i.tax_id = tax_id, i.tax_amount = IFNULL(taxamount, 0), i.customer_name = customer_name, i.father_name = father_name,
           i.address = address, i.district_id = district_id, i.tehsil_id = tehsil_id, i.village_id = village_id,
           i.pincode = pincode, i.finance_scheme_id = finance_scheme_id, i.finance_location = finance_location,
           i.is_web = is_web, i.pdf_name = NULL, i.certificate_pdf_name = NULL, i.u_by = user_id, i.u_time = NOW()
     WHERE i.trn_sale_invoice_id = v_inv_id;
    DELETE FROM trn_sale_invoice_item WHERE trn_sale_invoice_id = v_inv_id;
  ELSE
    INSERT INTO trn_sale_invoice (adm_company_id, adm_dealer_id, branch_id, invoice_type, business, invoice_no, invoice_date,
      is_performa, status, sal_sales_order_id, sal_allotment_id, sal_delivery_challan_id, pre_enquiry_id, mst_customer_id, chasis_no,
      date_delivered, payment_mode_id, tax_id, tax_amount, customer_name, father_name, address, district_id, tehsil_id,
      village_id, pincode, finance_scheme_id, finance_location, is_web, c_by)
    VALUES (company_id, dealer_id, IF(IFNULL(branch_id, 0) > 0, branch_id, v_so_branch), p_type, IF(p_type = 'FM', 'FM', 'TR'),
      v_doc, v_date, v_perf, 'INVOICED', salesorder_id, allotment_id, deliverychallan_id, v_enq, v_cust, v_chasis, v_dc_date,
      modeofpayment_id, tax_id, IFNULL(taxamount, 0), customer_name, father_name, address, district_id, tehsil_id, village_id,
      pincode, finance_scheme_id, finance_location, is_web, user_id);
    SET v_inv_id = LAST_INSERT_ID();
  END IF;

  -- Lines: discount in rupees from its type (P percent, else fixed); tax at the material's rate
  -- unless the app sent the tax amount; net = taxable + tax unless sent. The tractor line
  -- carries the challan's chassis.
  INSERT INTO trn_sale_invoice_item (trn_sale_invoice_id, material_id, qty, amount, tax_id, tax_percent, tax_amount,
    discount_type, discount_value, discount, net_amount, is_machinery, chasis_no, eng_no)
  SELECT v_inv_id, x.material_id, x.qty, x.amount, x.tax_id, x.pct,
         IF(x.tax_amount > 0, x.tax_amount, ROUND((x.amount * x.qty - x.disc) * x.pct / 100, 2)),
         x.discount_type, x.discount_value, x.disc,
         IF(x.net_amount > 0, x.net_amount,
            (x.amount * x.qty - x.disc) + IF(x.tax_amount > 0, x.tax_amount, ROUND((x.amount * x.qty - x.disc) * x.pct / 100, 2))),
         x.is_machinery, IF(x.material_type IN ('TRACTOR', 'IMPLEMENT') AND x.rn = 1, v_chasis, NULL),
         IF(x.material_type IN ('TRACTOR', 'IMPLEMENT') AND x.rn = 1, v_eng, NULL)
    FROM (SELECT jt.material_id, GREATEST(IFNULL(jt.qty, 1), 1) AS qty, IFNULL(jt.amount, IFNULL(m.sell_price, 0)) AS amount,
                 jt.tax_id, IFNULL(jt.tax_amount, 0) AS tax_amount, jt.discount_type, IFNULL(jt.discount_value, 0) AS discount_value,
                 IFNULL(jt.net_amount, 0) AS net_amount, IF(UPPER(IFNULL(jt.is_machinery, 'N')) = 'Y', 'Y', 'N') AS is_machinery,
                 IFNULL(m.tax_percent, 0) AS pct, m.material_type,
                 IF(UPPER(IFNULL(jt.discount_type, '')) IN ('P', 'PERCENT', '%'),
                    ROUND(IFNULL(jt.amount, 0) * GREATEST(IFNULL(jt.qty, 1), 1) * IFNULL(jt.discount_value, 0) / 100, 2),
                    IFNULL(jt.discount_value, 0)) AS disc,
                 ROW_NUMBER() OVER (PARTITION BY m.material_type ORDER BY jt.ord) AS rn
            FROM JSON_TABLE(IFNULL(tbl_items, '[]'), '$[*]' COLUMNS (
                   ord FOR ORDINALITY,
                   material_id INT PATH '$.material_id', qty INT PATH '$.qty', amount DECIMAL(18,2) PATH '$.amount',
                   tax_id INT PATH '$.tax_id', tax_amount DECIMAL(18,2) PATH '$.tax_amount',
                   discount_type VARCHAR(10) PATH '$.discount_type', discount_value DECIMAL(18,2) PATH '$.discount_value',
                   net_amount DECIMAL(18,2) PATH '$.net_amount', is_machinery VARCHAR(5) PATH '$.IsMachinery')) jt
            LEFT JOIN mst_material m ON m.mst_material_id = jt.material_id
           WHERE jt.material_id > 0) x;

  SELECT SUM(it.net_amount) INTO v_total FROM trn_sale_invoice_item it WHERE it.trn_sale_invoice_id = v_inv_id;
  UPDATE trn_sale_invoice i
     SET i.net_amount = IFNULL(v_total, 0),
         i.grand_total = IF(IFNULL(grandtotal, 0) > 0, grandtotal, ROUND(IFNULL(v_total, 0), 0)),
         i.tax_amount = IF(IFNULL(taxamount, 0) > 0, taxamount,
                           (SELECT IFNULL(SUM(it.tax_amount), 0) FROM trn_sale_invoice_item it WHERE it.trn_sale_invoice_id = v_inv_id))
   WHERE i.trn_sale_invoice_id = v_inv_id;

  IF v_perf = 'N' THEN
    UPDATE trn_chassis ch
       SET ch.status = 'SOLD', ch.invoice_no = v_doc, ch.invoice_date = v_date, ch.mst_customer_id = v_cust,
           ch.sale_date = v_date, ch.u_by = user_id, ch.u_time = NOW()
     WHERE ch.chasis_no = v_chasis;
    UPDATE sal_sales_order so SET so.status = 'INVOICED', so.u_by = user_id, so.u_time = NOW()
     WHERE so.sal_sales_order_id = salesorder_id;
  END IF;
  COMMIT;
  SELECT v_inv_id AS result, v_doc AS doc_code, '' AS PrvInvoiceDate;
END $$

DROP PROCEDURE IF EXISTS usp_api_save_invoice_get $$
CREATE PROCEDURE usp_api_save_invoice_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN allotment_id INT, IN deliverychallan_id INT, IN enquiry_id INT, IN salesorder_id INT, IN modeofpayment_id INT,
  IN tax_id INT, IN taxamount DECIMAL(18,2), IN grandtotal DECIMAL(18,2), IN is_performa VARCHAR(5), IN tbl_items LONGTEXT,
  IN invoice_id INT, IN invoice_date VARCHAR(60), IN customer_name VARCHAR(200), IN father_name VARCHAR(200),
  IN address VARCHAR(300), IN district_id INT, IN tehsil_id INT, IN village_id INT, IN pincode VARCHAR(10),
  IN finance_scheme_id INT, IN finance_location VARCHAR(200))
BEGIN
  CALL inv_save_invoice('SALE', user_id, branch_id, dealer_id, company_id, allotment_id, deliverychallan_id, enquiry_id,
    salesorder_id, modeofpayment_id, tax_id, taxamount, grandtotal, is_performa, tbl_items, invoice_id, invoice_date,
    customer_name, father_name, address, district_id, tehsil_id, village_id, pincode, finance_scheme_id, finance_location, NULL);
END $$

DROP PROCEDURE IF EXISTS usp_api_save_invoice_get_new $$
CREATE PROCEDURE usp_api_save_invoice_get_new(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN allotment_id INT, IN deliverychallan_id INT, IN enquiry_id INT, IN salesorder_id INT, IN modeofpayment_id INT,
  IN tax_id INT, IN taxamount DECIMAL(18,2), IN grandtotal DECIMAL(18,2), IN is_performa VARCHAR(5), IN tbl_items LONGTEXT,
  IN invoice_id INT, IN invoice_date VARCHAR(60), IN customer_name VARCHAR(200), IN father_name VARCHAR(200),
  IN address VARCHAR(300), IN district_id INT, IN tehsil_id INT, IN village_id INT, IN pincode VARCHAR(10),
  IN finance_scheme_id INT, IN finance_location VARCHAR(200), IN is_web VARCHAR(5))
BEGIN
  CALL inv_save_invoice('SALE', user_id, branch_id, dealer_id, company_id, allotment_id, deliverychallan_id, enquiry_id,
    salesorder_id, modeofpayment_id, tax_id, taxamount, grandtotal, is_performa, tbl_items, invoice_id, invoice_date,
    customer_name, father_name, address, district_id, tehsil_id, village_id, pincode, finance_scheme_id, finance_location, is_web);
END $$

DROP PROCEDURE IF EXISTS usp_api_save_invoice_get_fm $$
CREATE PROCEDURE usp_api_save_invoice_get_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN allotment_id INT, IN deliverychallan_id INT, IN enquiry_id INT, IN salesorder_id INT, IN modeofpayment_id INT,
  IN tax_id INT, IN taxamount DECIMAL(18,2), IN grandtotal DECIMAL(18,2), IN is_performa VARCHAR(5), IN tbl_items LONGTEXT,
  IN invoice_id INT, IN invoice_date VARCHAR(60), IN customer_name VARCHAR(200), IN father_name VARCHAR(200),
  IN address VARCHAR(300), IN district_id INT, IN tehsil_id INT, IN village_id INT, IN pincode VARCHAR(10),
  IN finance_scheme_id INT, IN finance_location VARCHAR(200))
BEGIN
  CALL inv_save_invoice('FM', user_id, branch_id, dealer_id, company_id, allotment_id, deliverychallan_id, enquiry_id,
    salesorder_id, modeofpayment_id, tax_id, taxamount, grandtotal, is_performa, tbl_items, invoice_id, invoice_date,
    customer_name, father_name, address, district_id, tehsil_id, village_id, pincode, finance_scheme_id, finance_location, NULL);
END $$

DELIMITER ;

DELIMITER $$

-- ============================================================================================
-- Lists of sales documents (invoices, collections, transactions): the caller fills
-- the temporary table tmp_inv_so (grp, so_id) and inv_emit_* return the result sets.
-- ============================================================================================

DROP PROCEDURE IF EXISTS inv_prepare_tmp $$
CREATE PROCEDURE inv_prepare_tmp()
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tmp_inv_so;
  CREATE TEMPORARY TABLE tmp_inv_so (grp INT NOT NULL, so_id INT NOT NULL, PRIMARY KEY (grp, so_id));
END $$

-- The sales orders of a dealer (and branch when given) of one type, with their document state
DROP PROCEDURE IF EXISTS inv_fill_tmp $$
CREATE PROCEDURE inv_fill_tmp(IN p_grp INT, IN p_state VARCHAR(20), IN p_type VARCHAR(10), IN p_dealer INT, IN p_branch INT,
  IN p_company INT, IN p_from VARCHAR(60), IN p_to VARCHAR(60))
BEGIN
  DECLARE v_from, v_to DATETIME;
  SET v_from = fn_psl_date(p_from);
  SET v_to = fn_psl_date(p_to);
  INSERT IGNORE INTO tmp_inv_so (grp, so_id)
  SELECT p_grp, s.SalesOrderId FROM v_inv_sale_doc s
   WHERE s.so_dealer_id = p_dealer AND s.so_company_id = p_company
     AND (IFNULL(p_branch, 0) = 0 OR s.so_branch_id = p_branch)
     AND (p_type IS NULL OR s.so_type = p_type) AND s.so_status <> 'CANCELLED'
     AND CASE p_state
           WHEN 'ORDERED' THEN s.AllotmentId IS NULL
           WHEN 'ALLOTTED' THEN s.AllotmentId IS NOT NULL AND s.DeliverytId IS NULL
           WHEN 'DELIVERED' THEN s.DeliverytId IS NOT NULL
           WHEN 'PENDING' THEN s.DeliverytId IS NOT NULL AND s.invoice_id IS NULL
           WHEN 'INVOICED' THEN s.invoice_id IS NOT NULL
           WHEN 'DUE' THEN s.invoice_id IS NOT NULL AND s.is_performa = 'N' AND s.paid_amt < s.inv_grand_total
           WHEN 'DUE_PENDING' THEN s.DeliverytId IS NOT NULL AND s.invoice_id IS NULL AND s.paid_amt < s.so_grand_total
           ELSE 0 END
     AND (v_from IS NULL OR DATE(CASE WHEN p_state IN ('INVOICED', 'DUE') THEN s.inv_dt
                                      WHEN p_state IN ('PENDING', 'DELIVERED', 'DUE_PENDING') THEN s.dc_dt ELSE s.so_dt END) >= DATE(v_from))
     AND (v_to IS NULL OR DATE(CASE WHEN p_state IN ('INVOICED', 'DUE') THEN s.inv_dt
                                    WHEN p_state IN ('PENDING', 'DELIVERED', 'DUE_PENDING') THEN s.dc_dt ELSE s.so_dt END) <= DATE(v_to));
END $$

-- Rows of one group: the lead with its sales order, allotment, challan and invoice.
-- p_doc: which number doc_no and grand_total carry (INV invoice, SO sales order).
DROP PROCEDURE IF EXISTS inv_emit_rows $$
CREATE PROCEDURE inv_emit_rows(IN p_grp INT, IN p_doc VARCHAR(5))
BEGIN
  SELECT d.*, d.lead_sync_id AS sync_id, s.*,
         IF(p_doc = 'INV', s.inv_doc_no, s.so_doc_no) AS doc_no,
         IF(p_doc = 'INV', s.inv_grand_total, s.so_grand_total) AS grand_total,
         s.inv_doc_no AS invoice_doc_no, s.invoicedate AS invoice_date_text, s.tax_id AS invoice_tax_id,
         s.tax_amount AS invoice_tax_amount, s.is_performa AS invoice_is_performa, s.inv_grand_total AS invoice_grand_total,
         IFNULL(cc.is_consent, 'N') AS Is_Consent, IFNULL(cc.consent_image, '') AS Consent_Image
    FROM tmp_inv_so t
    JOIN v_inv_sale_doc s ON s.SalesOrderId = t.so_id
    JOIN v_pre_enquiry_detail d ON d.pre_enquiry_id = s.so_enquiry_id
    LEFT JOIN mst_customer_consent cc ON cc.mst_customer_id = d.customer_id
   WHERE t.grp = p_grp
   ORDER BY s.SalesOrderId DESC;
END $$

-- Detail sets of the listed sales orders, in the order p_sets names them (comma separated):
-- CHK challan checklist (the ids the challan keeps, comma separated, one row each), SOI sales
-- order lines (accessories), INVI invoice lines, SOF sales order files, DCF challan files, ALF
-- allotment files (files not deleted).
DROP PROCEDURE IF EXISTS inv_emit_set $$
CREATE PROCEDURE inv_emit_set(IN p_set VARCHAR(10))
BEGIN
  IF p_set = 'CHK' THEN
    SELECT dc.sal_delivery_challan_id * 100 + j.ord AS trn_delivery_checklist_id, j.id AS delivery_checklist_id,
           dc.sal_delivery_challan_id AS trn_outward_id
      FROM sal_delivery_challan dc
      JOIN JSON_TABLE(CONCAT('["', REPLACE(REPLACE(IFNULL(dc.checklist, ''), ' ', ''), ',', '","'), '"]'), '$[*]'
             COLUMNS (ord FOR ORDINALITY, id VARCHAR(20) PATH '$')) j
     WHERE dc.sal_delivery_challan_id IN (SELECT s.DeliverytId FROM tmp_inv_so t JOIN v_inv_sale_doc s ON s.SalesOrderId = t.so_id)
       AND j.id REGEXP '^[0-9]+$'
     ORDER BY dc.sal_delivery_challan_id, j.ord;
  ELSEIF p_set = 'SOI' THEN
    SELECT so.pre_enquiry_id AS enquiry_id, i.mst_material_id AS material_id, m.name, i.qty AS qty_ordered, i.amount,
           i.discount_type, IFNULL(i.discount_value, 0) AS discount, IFNULL(i.net_amount, 0) AS line_net_amount, i.tax_id,
           IFNULL(i.tax_amount, 0) AS tax_amount, IFNULL(m.tax_percent, 0) AS tax_percent,
           IF(m.material_type = 'IMPLEMENT', 'Y', 'N') AS IsMachinery
      FROM sal_sales_order_accessory i JOIN sal_sales_order so ON so.sal_sales_order_id = i.sal_sales_order_id
      LEFT JOIN mst_material m ON m.mst_material_id = i.mst_material_id
     WHERE i.sal_sales_order_id IN (SELECT t.so_id FROM tmp_inv_so t);
  ELSEIF p_set = 'INVI' THEN
    SELECT inv.pre_enquiry_id AS enquiry_id, i.material_id, m.name, i.qty AS qty_ordered, i.amount, i.discount_type,
           i.discount, i.net_amount AS line_net_amount, i.tax_id, i.tax_amount, i.tax_percent, i.is_machinery AS IsMachinery
      FROM trn_sale_invoice_item i JOIN trn_sale_invoice inv ON inv.trn_sale_invoice_id = i.trn_sale_invoice_id
      LEFT JOIN mst_material m ON m.mst_material_id = i.material_id
     WHERE inv.trn_sale_invoice_id IN (SELECT s.invoice_id FROM tmp_inv_so t JOIN v_inv_sale_doc s ON s.SalesOrderId = t.so_id);
  ELSEIF p_set = 'SOF' THEN
    SELECT f.sal_sales_order_file_id AS trn_sale_order_file_id, f.sal_sales_order_id AS so_id, f.idtype_id AS id_type_id,
           r.ref_list_name AS id_type_name, f.file_name AS image_name
      FROM sal_sales_order_file f LEFT JOIN adm_reference_list r ON r.ref_list_id = f.idtype_id
     WHERE f.is_active = 1 AND f.sal_sales_order_id IN (SELECT t.so_id FROM tmp_inv_so t);
  ELSEIF p_set = 'DCF' THEN
    SELECT f.sal_delivery_challan_file_id AS trn_outward_file_id, f.sal_delivery_challan_id AS trn_outward_id,
           0 AS id_type_id, '' AS id_type_name, f.file_name AS image_name
      FROM sal_delivery_challan_file f
     WHERE f.is_active = 1
       AND f.sal_delivery_challan_id IN (SELECT s.DeliverytId FROM tmp_inv_so t JOIN v_inv_sale_doc s ON s.SalesOrderId = t.so_id);
  ELSEIF p_set = 'ALF' THEN
    SELECT f.sal_allotment_file_id AS trn_outward_file_id, f.sal_allotment_id AS trn_outward_id,
           0 AS id_type_id, '' AS id_type_name, f.file_name AS image_name
      FROM sal_allotment_file f
     WHERE f.is_active = 1
       AND f.sal_allotment_id IN (SELECT s.AllotmentId FROM tmp_inv_so t JOIN v_inv_sale_doc s ON s.SalesOrderId = t.so_id);
  END IF;
END $$

-- Invoice lists: 0 invoiced (p_state0), 1 delivered without invoice (p_state1), 2 checklist,
-- 3 sales order lines, 4 invoice lines, 5 sales order files, 6 challan files, 7 allotment files
DROP PROCEDURE IF EXISTS inv_invoice_lists $$
CREATE PROCEDURE inv_invoice_lists(IN p_state0 VARCHAR(20), IN p_state1 VARCHAR(20), IN p_type VARCHAR(10), IN p_user INT,
  IN p_dealer INT, IN p_branch INT, IN p_company INT, IN p_from VARCHAR(60), IN p_to VARCHAR(60))
BEGIN
  CALL inv_prepare_tmp();
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 1 THEN
    CALL inv_fill_tmp(0, p_state0, p_type, p_dealer, p_branch, p_company, p_from, p_to);
    CALL inv_fill_tmp(1, p_state1, p_type, p_dealer, p_branch, p_company, p_from, p_to);
  END IF;
  CALL inv_emit_rows(0, 'INV');
  CALL inv_emit_rows(1, 'SO');
  CALL inv_emit_set('CHK');
  CALL inv_emit_set('SOI');
  CALL inv_emit_set('INVI');
  CALL inv_emit_set('SOF');
  CALL inv_emit_set('DCF');
  CALL inv_emit_set('ALF');
  DROP TEMPORARY TABLE IF EXISTS tmp_inv_so;
END $$

-- Tractor invoices of a dealer in a date range (invoice date; challan date for pending)
DROP PROCEDURE IF EXISTS usp_api_invoice_list $$
CREATE PROCEDURE usp_api_invoice_list(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(60), IN to_date VARCHAR(60))
BEGIN
  CALL inv_invoice_lists('INVOICED', 'PENDING', 'TRACTOR', user_id, dealer_id, branch_id, company_id, from_date, to_date);
END $$

-- Farm machinery invoices of a dealer
DROP PROCEDURE IF EXISTS usp_api_fm_invoice_list $$
CREATE PROCEDURE usp_api_fm_invoice_list(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT)
BEGIN
  CALL inv_invoice_lists('INVOICED', 'PENDING', 'FM', user_id, dealer_id, branch_id, company_id, NULL, NULL);
END $$

-- Collections: final invoices not yet fully paid (0) and delivered, not invoiced sales
-- orders not yet fully paid (1); paid_amt is what was received against the sales order.
DROP PROCEDURE IF EXISTS usp_api_fm_collection_list $$
CREATE PROCEDURE usp_api_fm_collection_list(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(60), IN to_date VARCHAR(60))
BEGIN
  CALL inv_invoice_lists('DUE', 'DUE_PENDING', 'TRACTOR', user_id, dealer_id, branch_id, company_id, from_date, to_date);
END $$

DROP PROCEDURE IF EXISTS usp_api_fm_collection_list_fm $$
CREATE PROCEDURE usp_api_fm_collection_list_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(60), IN to_date VARCHAR(60))
BEGIN
  CALL inv_invoice_lists('DUE', 'DUE_PENDING', 'FM', user_id, dealer_id, branch_id, company_id, from_date, to_date);
END $$

-- Collections of all sales (tractor and farm machinery)
DROP PROCEDURE IF EXISTS usp_api_fm_collection_list_NEW $$
CREATE PROCEDURE usp_api_fm_collection_list_NEW(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(60), IN to_date VARCHAR(60))
BEGIN
  CALL inv_invoice_lists('DUE', 'DUE_PENDING', NULL, user_id, dealer_id, branch_id, company_id, from_date, to_date);
END $$

-- Transaction lists: 0 ordered, 1 allotted, 2 delivered, 3 checklist, 4 sales order
-- lines, 5 invoice lines, 6 sales order files, 7 challan files, 8 allotment files
DROP PROCEDURE IF EXISTS inv_transaction_lists $$
CREATE PROCEDURE inv_transaction_lists(IN p_type VARCHAR(10), IN p_user INT, IN p_dealer INT, IN p_branch INT,
  IN p_company INT, IN p_from VARCHAR(60), IN p_to VARCHAR(60))
BEGIN
  CALL inv_prepare_tmp();
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 1 THEN
    CALL inv_fill_tmp(0, 'ORDERED', p_type, p_dealer, p_branch, p_company, p_from, p_to);
    CALL inv_fill_tmp(1, 'ALLOTTED', p_type, p_dealer, p_branch, p_company, p_from, p_to);
    CALL inv_fill_tmp(2, 'DELIVERED', p_type, p_dealer, p_branch, p_company, p_from, p_to);
  END IF;
  CALL inv_emit_rows(0, 'SO');
  CALL inv_emit_rows(1, 'SO');
  CALL inv_emit_rows(2, 'SO');
  CALL inv_emit_set('CHK');
  CALL inv_emit_set('SOI');
  CALL inv_emit_set('INVI');
  CALL inv_emit_set('SOF');
  CALL inv_emit_set('DCF');
  CALL inv_emit_set('ALF');
  DROP TEMPORARY TABLE IF EXISTS tmp_inv_so;
END $$

DROP PROCEDURE IF EXISTS usp_api_new_fm_transations_list $$
CREATE PROCEDURE usp_api_new_fm_transations_list(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT)
BEGIN
  CALL inv_transaction_lists('FM', user_id, dealer_id, branch_id, company_id, NULL, NULL);
END $$

DROP PROCEDURE IF EXISTS usp_api_transations_list $$
CREATE PROCEDURE usp_api_transations_list(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(60), IN to_date VARCHAR(60))
BEGIN
  CALL inv_transaction_lists('TRACTOR', user_id, dealer_id, branch_id, company_id, from_date, to_date);
END $$

-- Leads: open leads of a dealer (branch when given) by enquiry date; FM leads for machinery
DROP PROCEDURE IF EXISTS inv_lead_list $$
CREATE PROCEDURE inv_lead_list(IN p_type VARCHAR(10), IN p_user INT, IN p_dealer INT, IN p_branch INT, IN p_company INT,
  IN p_from VARCHAR(60), IN p_to VARCHAR(60))
BEGIN
  DECLARE v_from, v_to DATETIME;
  SET v_from = fn_psl_date(p_from);
  SET v_to = fn_psl_date(p_to);
  SELECT d.*, d.lead_sync_id AS sync_id, IFNULL(cc.is_consent, 'N') AS Is_Consent, IFNULL(cc.consent_image, '') AS Consent_Image
    FROM v_pre_enquiry_detail d
    JOIN pre_enquiry e ON e.pre_enquiry_id = d.pre_enquiry_id
    LEFT JOIN mst_customer_consent cc ON cc.mst_customer_id = d.customer_id
   WHERE fn_psl_valid_user(p_user, p_dealer, p_company) = 1
     AND e.adm_dealer_id = p_dealer AND e.adm_company_id = p_company AND e.is_active = 1
     AND (IFNULL(p_branch, 0) = 0 OR e.branch_id = p_branch)
     AND (p_type IS NULL OR e.enquiry_type = p_type)
     AND e.current_stage <> 'CLOSED'
     AND NOT EXISTS (SELECT 1 FROM sal_sales_order so WHERE so.pre_enquiry_id = e.pre_enquiry_id AND so.status <> 'CANCELLED')
     AND (v_from IS NULL OR DATE(e.enquiry_date) >= DATE(v_from))
     AND (v_to IS NULL OR DATE(e.enquiry_date) <= DATE(v_to))
   ORDER BY e.enquiry_date DESC, e.pre_enquiry_id DESC;
END $$

DROP PROCEDURE IF EXISTS usp_api_new_fm_lead_list $$
CREATE PROCEDURE usp_api_new_fm_lead_list(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(60), IN to_date VARCHAR(60))
BEGIN
  CALL inv_lead_list('FM', user_id, dealer_id, branch_id, company_id, from_date, to_date);
END $$

DROP PROCEDURE IF EXISTS usp_api_lead_list $$
CREATE PROCEDURE usp_api_lead_list(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(60), IN to_date VARCHAR(60))
BEGIN
  CALL inv_lead_list('TRACTOR', user_id, dealer_id, branch_id, company_id, from_date, to_date);
END $$

-- Closed sales: final invoices of a dealer in a date range; mst_customer_id of the first
-- row is read as the status (-1 invalid user).
DROP PROCEDURE IF EXISTS usp_api_closed_enquiry $$
CREATE PROCEDURE usp_api_closed_enquiry(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(60), IN to_date VARCHAR(60))
BEGIN
  DECLARE v_from, v_to DATETIME;
  SET v_from = fn_psl_date(from_date);
  SET v_to = fn_psl_date(to_date);
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS mst_customer_id;
  ELSE
    SELECT c.mst_customer_id, IFNULL(NULLIF(i.customer_name, ''), c.customer_name) AS firstname,
           CONCAT_WS(', ', vil.name, dis.name) AS CustomerLocation, dc.chasis_no, e.enquiry_no,
           dc.delivery_no AS DeliveryNo, dc.sal_delivery_challan_id AS trn_outward_id, DATE_FORMAT(dc.delivery_date, '%d-%m-%Y') AS date_delivered,
           i.invoice_no AS InvoiceNo, so.sal_sales_order_id AS trn_sale_order_id, i.trn_sale_invoice_id,
           DATE_FORMAT(i.invoice_date, '%d-%m-%Y') AS date_invoiced, so.sale_order_no AS SaleOrderNo,
           m.image_name AS model_image, dis.name AS City, vil.name AS Village
      FROM trn_sale_invoice i
      JOIN sal_sales_order so ON so.sal_sales_order_id = i.sal_sales_order_id
      JOIN sal_delivery_challan dc ON dc.sal_delivery_challan_id = i.sal_delivery_challan_id
      JOIN sal_allotment al ON al.sal_allotment_id = dc.sal_allotment_id
      JOIN pre_enquiry e ON e.pre_enquiry_id = i.pre_enquiry_id
      JOIN mst_customer c ON c.mst_customer_id = i.mst_customer_id
      LEFT JOIN mst_village vil ON vil.mst_village_id = c.mst_village_id
      LEFT JOIN mst_district dis ON dis.mst_district_id = c.mst_district_id
      LEFT JOIN mst_material mat ON mat.mst_material_id = al.mst_material_id
      LEFT JOIN mst_model m ON m.mst_model_id = mat.mst_model_id
     WHERE i.adm_dealer_id = dealer_id AND i.adm_company_id = company_id AND i.is_performa = 'N' AND i.is_cancelled = 0
       AND i.invoice_type IN ('SALE', 'FM')
       AND (IFNULL(branch_id, 0) = 0 OR i.branch_id = branch_id)
       AND (v_from IS NULL OR DATE(i.invoice_date) >= DATE(v_from))
       AND (v_to IS NULL OR DATE(i.invoice_date) <= DATE(v_to))
     ORDER BY i.invoice_date DESC, i.trn_sale_invoice_id DESC;
  END IF;
END $$

DELIMITER ;

DELIMITER $$

-- ============================================================================================
-- Invoice PDF data, sale certificate, PDF names
-- ============================================================================================

-- Header and lines of a sales invoice for its PDF. result: 1 build the PDF, 0 the PDF exists
-- (pdf_name), -1 invalid user, -2 invalid invoice. A returned invoice is asked for its return invoice,
-- whose PDF name is not stored: always 1, never the sale invoice's PDF. p_main: the line type of the
-- main item (TR tractor invoice, IM farm machinery invoice); other lines are ACC.
DROP PROCEDURE IF EXISTS inv_invoice_dtl $$
CREATE PROCEDURE inv_invoice_dtl(IN p_main VARCHAR(5), IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_invoice INT)
BEGIN
  DECLARE v_result INT DEFAULT 1;
  DECLARE v_pdf VARCHAR(300);
  DECLARE v_igst INT DEFAULT 0;
  DECLARE v_state INT;
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN SET v_result = -1;
  ELSEIF NOT EXISTS (SELECT 1 FROM trn_sale_invoice i WHERE i.trn_sale_invoice_id = p_invoice AND i.adm_dealer_id = p_dealer
                      AND i.adm_company_id = p_company AND i.is_cancelled = 0 AND i.invoice_type IN ('SALE', 'FM')) THEN
    SET v_result = -2;
  ELSE
    SELECT IF(i.status = 'RETURNED', NULL, i.pdf_name), IFNULL(c.mst_state_id, dis.mst_state_id) INTO v_pdf, v_state
      FROM trn_sale_invoice i
      LEFT JOIN mst_customer c ON c.mst_customer_id = i.mst_customer_id
      LEFT JOIN mst_district dis ON dis.mst_district_id = i.district_id
     WHERE i.trn_sale_invoice_id = p_invoice;
    IF IFNULL(v_pdf, '') <> '' THEN SET v_result = 0; END IF;
    SET v_igst = fn_inv_is_igst(p_dealer, v_state);
  END IF;

  IF v_result < 0 THEN
    SELECT v_result AS result, '' AS pdf_name, '' AS dealer_email;
  ELSE
    SELECT v_result AS result, IFNULL(v_pdf, '') AS pdf_name,
           d.name AS dealer_name, IFNULL(d.description, d.short_name) AS dealer_description, IFNULL(d.gstnumber, '') AS dealer_gst,
           CONCAT_WS(', ', d.address1, d.address2) AS dealer_address, d.city_name AS dealer_location,
           IFNULL(b.name, '') AS branch_location, d.pincode AS dealer_pincode, d.phone AS dealer_phone,
           IFNULL(d.email, d.dealer_email) AS dealer_email,
           i.invoice_no AS doc_no, DATE_FORMAT(i.invoice_date, '%d-%m-%Y') AS doc_date,
           IFNULL(NULLIF(i.customer_name, ''), c.customer_name) AS cust_name, IFNULL(NULLIF(i.father_name, ''), c.father_name) AS father_name,
           c.mob_number AS cust_phno, IFNULL(NULLIF(i.address, ''), c.address1) AS cust_address,
           dis.name AS cust_district, teh.name AS cust_tehsil, vil.name AS cust_village,
           IFNULL(pm.ref_list_name, '') AS mop, IFNULL(i.finance_location, '') AS finanace_location,
           IFNULL(fs.name, '') AS hypothecated_to,
           ROUND(i.grand_total - i.net_amount, 2) AS round_off, i.grand_total,
           TRIM(CONCAT_WS(' ', u.first_name, u.last_name)) AS created_by,
           DATE_FORMAT(NOW(), '%d-%m-%Y') AS curr_date, DATE_FORMAT(NOW(), '%H:%i') AS curr_time,
           IFNULL((SELECT GROUP_CONCAT(t.ref_list_name ORDER BY t.sort_order SEPARATOR '\n') FROM adm_reference_list t
                    WHERE t.ref_code = 'SALE_INVOICE_TNC' AND t.is_active = 1), '') AS tnc,
           IFNULL(c.gstin_number, '') AS CustomerGstIn
      FROM trn_sale_invoice i
      JOIN adm_dealer d ON d.adm_dealer_id = i.adm_dealer_id
      LEFT JOIN mst_vendor b ON b.mst_vendor_id = i.branch_id
      LEFT JOIN mst_customer c ON c.mst_customer_id = i.mst_customer_id
      LEFT JOIN mst_district dis ON dis.mst_district_id = IFNULL(i.district_id, c.mst_district_id)
      LEFT JOIN mst_tehsil teh ON teh.mst_tehsil_id = IFNULL(i.tehsil_id, c.mst_tehsil_id)
      LEFT JOIN mst_village vil ON vil.mst_village_id = IFNULL(i.village_id, c.mst_village_id)
      LEFT JOIN adm_reference_list pm ON pm.ref_list_id = i.payment_mode_id
      LEFT JOIN mst_finance_scheme fs ON fs.finance_scheme_id = i.finance_scheme_id
      LEFT JOIN adm_user u ON u.adm_user_id = i.c_by
     WHERE i.trn_sale_invoice_id = p_invoice;

    SELECT CASE WHEN m.material_type IN ('TRACTOR', 'IMPLEMENT') OR it.is_machinery = 'Y' THEN p_main ELSE 'ACC' END AS material_type,
           IFNULL(md.code, '') AS model_code, m.material_code, m.name AS material_name,
           IFNULL(it.chasis_no, '') AS chasis_no, IFNULL(it.eng_no, '') AS eng_no, IFNULL(it.chasis_no, '') AS serial_no,
           IFNULL(m.hsn_code, '') AS hsn_code, it.qty, it.amount AS sale_price, it.net_amount, it.discount,
           ROUND(it.amount * it.qty - it.discount, 2) AS taxable_amount,
           IF(v_igst = 1, 0, it.tax_percent / 2) AS cgst_rate, IF(v_igst = 1, 0, it.tax_percent / 2) AS sgst_rate,
           IF(v_igst = 1, it.tax_percent, 0) AS igst_rate,
           IF(v_igst = 1, 0, ROUND(it.tax_amount / 2, 2)) AS cgst_amount, IF(v_igst = 1, 0, it.tax_amount - ROUND(it.tax_amount / 2, 2)) AS sgst_amount,
           IF(v_igst = 1, it.tax_amount, 0) AS igst_amount
      FROM trn_sale_invoice_item it
      JOIN mst_material m ON m.mst_material_id = it.material_id
      LEFT JOIN mst_model md ON md.mst_model_id = m.mst_model_id
     WHERE it.trn_sale_invoice_id = p_invoice
     ORDER BY it.trn_sale_invoice_item_id;

    -- No miscellaneous charges are kept on sales invoices: an empty set with its columns
    SELECT '' AS misc_name, 0.00 AS chargable_amount, 0.00 AS charge_amount, 0.00 AS cgst_rate, 0.00 AS sgst_rate,
           0.00 AS igst_rate, 0.00 AS cgst_amount, 0.00 AS sgst_amount, 0.00 AS igst_amount, 0.00 AS net_amount
      FROM DUAL WHERE 1 = 0;

    SELECT IFNULL(m.hsn_code, '') AS hsn_sac, ROUND(SUM(it.amount * it.qty - it.discount), 2) AS taxable_amount,
           IF(v_igst = 1, 0, it.tax_percent / 2) AS cgst_rate, IF(v_igst = 1, 0, it.tax_percent / 2) AS sgst_rate,
           IF(v_igst = 1, 0, ROUND(SUM(it.tax_amount) / 2, 2)) AS cgst_amount,
           IF(v_igst = 1, 0, SUM(it.tax_amount) - ROUND(SUM(it.tax_amount) / 2, 2)) AS sgst_amount,
           SUM(it.tax_amount) AS tax_amount
      FROM trn_sale_invoice_item it JOIN mst_material m ON m.mst_material_id = it.material_id
     WHERE it.trn_sale_invoice_id = p_invoice
     GROUP BY m.hsn_code, it.tax_percent;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_get_invoice_dtl $$
CREATE PROCEDURE usp_api_get_invoice_dtl(IN user_id INT, IN dealer_id INT, IN company_id INT, IN invoice_id INT)
BEGIN
  CALL inv_invoice_dtl('TR', user_id, dealer_id, company_id, invoice_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_get_invoice_dtl_fm $$
CREATE PROCEDURE usp_api_get_invoice_dtl_fm(IN user_id INT, IN dealer_id INT, IN company_id INT, IN invoice_id INT)
BEGIN
  CALL inv_invoice_dtl('IM', user_id, dealer_id, company_id, invoice_id);
END $$

-- Records the PDF made for an invoice (1 saved, -1 invalid user, -2 invalid invoice)
DROP PROCEDURE IF EXISTS usp_api_upd_sale_invoice_pdf $$
CREATE PROCEDURE usp_api_upd_sale_invoice_pdf(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN invoice_id INT, IN pdf_name VARCHAR(300))
BEGIN
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSE
    UPDATE trn_sale_invoice i SET i.pdf_name = pdf_name, i.u_by = user_id, i.u_time = NOW()
     WHERE i.trn_sale_invoice_id = invoice_id AND i.adm_dealer_id = dealer_id AND i.adm_company_id = company_id;
    SELECT IF(ROW_COUNT() > 0, 1, -2) AS result;
  END IF;
END $$

-- Sale certificate (Form 21) of a final invoice: result 1 build, 0 exists, -1 user, -2 invoice
DROP PROCEDURE IF EXISTS usp_api_get_sale_certificate_dtl $$
CREATE PROCEDURE usp_api_get_sale_certificate_dtl(IN user_id INT, IN dealer_id INT, IN company_id INT, IN invoice_id INT)
BEGIN
  DECLARE v_result INT DEFAULT 1;
  DECLARE v_pdf VARCHAR(300);
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN SET v_result = -1;
  ELSE
    SELECT IFNULL(i.certificate_pdf_name, '') INTO v_pdf FROM trn_sale_invoice i
     WHERE i.trn_sale_invoice_id = invoice_id AND i.adm_dealer_id = dealer_id AND i.adm_company_id = company_id
       AND i.is_performa = 'N' AND i.is_cancelled = 0 AND i.invoice_type IN ('SALE', 'FM');
    IF v_pdf IS NULL THEN SET v_result = -2; ELSEIF v_pdf <> '' THEN SET v_result = 0; END IF;
  END IF;
  IF v_result < 0 THEN
    SELECT v_result AS result, '' AS pdf_name, '' AS dealer_email;
  ELSE
    SELECT v_result AS result, IFNULL(i.certificate_pdf_name, '') AS pdf_name,
           d.name AS dealer_name, IFNULL(d.description, d.short_name) AS dealer_description, IFNULL(d.gstnumber, '') AS dealer_gst,
           CONCAT_WS(', ', d.address1, d.address2) AS dealer_address, d.city_name AS dealer_location,
           d.pincode AS dealer_pincode, d.phone AS dealer_phone, IFNULL(d.email, d.dealer_email) AS dealer_email,
           i.invoice_no AS doc_no, DATE_FORMAT(i.invoice_date, '%d-%m-%Y') AS doc_date,
           IFNULL(NULLIF(i.customer_name, ''), c.customer_name) AS cust_name, IFNULL(NULLIF(i.father_name, ''), c.father_name) AS father_name,
           c.mob_number AS cust_phno, IFNULL(NULLIF(i.address, ''), c.address1) AS cust_address,
           dis.name AS cust_district, teh.name AS cust_tehsil, vil.name AS cust_village,
           CONCAT_WS(', ', IFNULL(NULLIF(i.address, ''), c.address1), vil.name, teh.name, dis.name) AS cust_temp,
           IFNULL(fs.name, '') AS hypothecated_to, IFNULL(i.finance_location, '') AS finanace_location,
           IFNULL(v.vehicle_class, 'Agricultural Tractor') AS vehicle_class, co.name AS make_name,
           ch.chasis_no, ch.engine_no AS eng_no, m.description, CONCAT_WS(' / ', md.hp, v.cubic_capacity) AS hp_cubic_capacity,
           IFNULL(fu.name, '') AS fuel_used, IFNULL(v.cylinders, '') AS cylinders,
           IFNULL(ch.manufacturing_year, '') AS mfg_year, IFNULL(ch.manufacturing_month, '') AS mfg_mon,
           IFNULL(v.seat_capacity, '') AS seat_capacity, IFNULL(v.unladen_weight, '') AS unladen_weight,
           IFNULL(v.front_axle, '') AS front_axle, IFNULL(v.rear_axle, '') AS rear_axle, '' AS other_axle, '' AS tandem_axle,
           IFNULL(col.name, '') AS body_color, IFNULL(v.gross_weight, '') AS gross_weight, IFNULL(v.body_type, '') AS body_type,
           DATE_FORMAT(NOW(), '%d-%m-%Y') AS curr_date, DATE_FORMAT(NOW(), '%H:%i') AS curr_time,
           TRIM(CONCAT_WS(' ', u.first_name, u.last_name)) AS created_by
      FROM trn_sale_invoice i
      JOIN adm_dealer d ON d.adm_dealer_id = i.adm_dealer_id
      JOIN adm_company co ON co.adm_company_id = i.adm_company_id
      JOIN sal_delivery_challan dc ON dc.sal_delivery_challan_id = i.sal_delivery_challan_id
      JOIN sal_allotment al ON al.sal_allotment_id = dc.sal_allotment_id
      LEFT JOIN trn_chassis ch ON ch.chasis_no = dc.chasis_no
      LEFT JOIN mst_material m ON m.mst_material_id = IFNULL(ch.mst_material_id, al.mst_material_id)
      LEFT JOIN mst_model md ON md.mst_model_id = m.mst_model_id
      LEFT JOIN mst_variant v ON v.mst_variant_id = m.mst_variant_id
      LEFT JOIN mst_fuel fu ON fu.fuel_id = v.fuel_id
      LEFT JOIN mst_color col ON col.mst_color_id = m.mst_color_id
      LEFT JOIN mst_customer c ON c.mst_customer_id = i.mst_customer_id
      LEFT JOIN mst_district dis ON dis.mst_district_id = IFNULL(i.district_id, c.mst_district_id)
      LEFT JOIN mst_tehsil teh ON teh.mst_tehsil_id = IFNULL(i.tehsil_id, c.mst_tehsil_id)
      LEFT JOIN mst_village vil ON vil.mst_village_id = IFNULL(i.village_id, c.mst_village_id)
      LEFT JOIN mst_finance_scheme fs ON fs.finance_scheme_id = i.finance_scheme_id
      LEFT JOIN adm_user u ON u.adm_user_id = i.c_by
     WHERE i.trn_sale_invoice_id = invoice_id;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_upd_sale_certificate_pdf $$
CREATE PROCEDURE usp_api_upd_sale_certificate_pdf(IN user_id INT, IN dealer_id INT, IN company_id INT, IN invoice_id INT,
  IN pdf_name VARCHAR(300))
BEGIN
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSE
    UPDATE trn_sale_invoice i SET i.certificate_pdf_name = pdf_name, i.u_by = user_id, i.u_time = NOW()
     WHERE i.trn_sale_invoice_id = invoice_id AND i.adm_dealer_id = dealer_id AND i.adm_company_id = company_id;
    SELECT IF(ROW_COUNT() > 0, 1, -2) AS result;
  END IF;
END $$

-- The dealer logo (GetDealerLogoById) and company branding (sp_GetCompanyIdByUserId) the PDFs print:
-- procedures/salesorders.sql.

DELIMITER ;

DELIMITER $$

-- ============================================================================================
-- Final payment receipt: the sale of a chassis to a customer with what was received
-- ============================================================================================

-- The delivered sales order of the chassis (for the customer when given): invoice price (the
-- final invoice, else the sales order), all received (AmtPaid), still to pay (YettoPay) and the
-- last receipt (number, amount, mode) taken against the sales order or its invoice. No row when the chassis was not sold through a sales order.
DROP PROCEDURE IF EXISTS get_sales_final_payment_receipt $$
CREATE PROCEDURE get_sales_final_payment_receipt(IN customer_id INT, IN chasis_no VARCHAR(50))
BEGIN
  DECLARE v_so INT;
  SELECT MAX(dc.sal_sales_order_id) INTO v_so
    FROM sal_delivery_challan dc JOIN sal_sales_order so ON so.sal_sales_order_id = dc.sal_sales_order_id
    JOIN pre_enquiry e ON e.pre_enquiry_id = so.pre_enquiry_id
   WHERE dc.status <> 'CANCELLED' AND dc.chasis_no = chasis_no
     AND (IFNULL(customer_id, 0) = 0 OR e.mst_customer_id = customer_id);
  SELECT d.code AS DealerCode, d.name AS DealerName, d.city_name AS DealerLocation, s.chasis_no AS SerialNo,
         m.name AS Material, md.code AS ModelCode, d.name AS Agency,
         IFNULL(s.inv_grand_total, s.so_grand_total) AS InvPrice, s.paid_amt AS AmtPaid,
         GREATEST(IFNULL(s.inv_grand_total, s.so_grand_total) - s.paid_amt, 0) AS YettoPay,
         s.colour, c.customer_name AS CustomerName, c.mob_number AS MobileNo, st.name AS State, b.name AS Branch,
         TRIM(CONCAT_WS(' ', emp.name, emp.last_name)) AS Salesman, emp.phone AS Salesman_Mobile,
         s.SalesOrderId AS trn_sale_order_id, IFNULL(r.document_no, '') AS receipt_no, s.so_doc_no AS SaleOrderNo, s.eng_no,
         s.so_dt AS SaleOrderDate, e.enquiry_date,
         IFNULL((SELECT SUM(d.received_amount) FROM rcp_receipt_dncn_dtl d WHERE d.receipt_dncn_hdr_id = r.rcp_receipt_dncn_hdr_id), 0) AS last_received_amount,
         IFNULL(pm.ref_list_name, '') AS last_payment_mode, IFNULL(d.email, d.dealer_email) AS email
    FROM v_inv_sale_doc s
    JOIN pre_enquiry e ON e.pre_enquiry_id = s.so_enquiry_id
    JOIN adm_dealer d ON d.adm_dealer_id = s.so_dealer_id
    LEFT JOIN mst_customer c ON c.mst_customer_id = e.mst_customer_id
    LEFT JOIN mst_state st ON st.mst_state_id = d.mst_state_id
    LEFT JOIN mst_vendor b ON b.mst_vendor_id = s.so_branch_id
    LEFT JOIN mst_employee emp ON emp.mst_employee_id = e.mst_employee_id
    LEFT JOIN mst_material m ON m.mst_material_id = s.allot_material_id
    LEFT JOIN mst_model md ON md.mst_model_id = m.mst_model_id
    LEFT JOIN rcp_receipt_dncn_hdr r ON r.rcp_receipt_dncn_hdr_id = (SELECT MAX(h.rcp_receipt_dncn_hdr_id) FROM rcp_receipt_dncn_hdr h
              JOIN rcp_reference_type rt ON rt.rcp_reference_type_id = h.reference_type_id
             WHERE h.adm_dealer_id = s.so_dealer_id
               AND ((rt.ref_kind = 'SALE_ORDER' AND h.reference_id = s.SalesOrderId)
                    OR (rt.ref_kind = 'SALE_INVOICE' AND h.reference_id = s.invoice_id)))
    LEFT JOIN adm_reference_list pm ON pm.ref_list_id = (SELECT MIN(d.payment_mode_id) FROM rcp_receipt_dncn_dtl d
                                                          WHERE d.receipt_dncn_hdr_id = r.rcp_receipt_dncn_hdr_id)
   WHERE s.SalesOrderId = v_so;
END $$

DELIMITER ;

DELIMITER $$

-- ============================================================================================
-- Vehicle stock transfers (outward_type ST tractors, STFM farm machinery) and their invoices
-- ============================================================================================

-- Sends a chassis in stock at a branch of the dealer to another branch of the dealer or to another
-- dealer: numbers the transfer (STN), keeps its OE items, puts the chassis IN_TRANSIT.
-- result: transfer id, or -1 user, -2 chassis not in stock at the branch, -3 its PDI pending,
-- -4 from branch, -5 to dealer, -6 chassis in another open transaction, -7 to branch, -8 date
-- before the receiving date, -9 date after today, -99 error.
DROP PROCEDURE IF EXISTS inv_save_stock_transfer $$
CREATE PROCEDURE inv_save_stock_transfer(IN p_type VARCHAR(10), IN user_id INT, IN branch_id INT, IN dealer_id INT,
  IN company_id INT, IN to_dealer_id INT, IN from_branch_id INT, IN to_branch_id INT, IN deliverydate VARCHAR(60),
  IN chasis_no VARCHAR(50), IN colour VARCHAR(50), IN engine_no VARCHAR(50), IN material_code VARCHAR(40), IN oe_items LONGTEXT)
proc: BEGIN
  DECLARE v_result INT DEFAULT 0;
  DECLARE v_chassis, v_material, v_id INT;
  DECLARE v_grn, v_date DATETIME;
  DECLARE v_doc VARCHAR(40);
  DECLARE EXIT HANDLER FOR SQLEXCEPTION
  BEGIN
    ROLLBACK;
    SELECT -99 AS result;
  END;
  SET v_date = IFNULL(fn_psl_date(deliverydate), NOW());
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN SET v_result = -1;
  ELSEIF NOT EXISTS (SELECT 1 FROM mst_vendor b WHERE b.mst_vendor_id = from_branch_id AND b.adm_dealer_id = dealer_id AND b.is_active = 1) THEN
    SET v_result = -4;
  ELSEIF NOT EXISTS (SELECT 1 FROM adm_dealer d WHERE d.adm_dealer_id = to_dealer_id AND d.adm_company_id = company_id AND d.is_active = 1) THEN
    SET v_result = -5;
  ELSEIF IFNULL(to_branch_id, 0) > 0 AND NOT EXISTS (SELECT 1 FROM mst_vendor b WHERE b.mst_vendor_id = to_branch_id
           AND b.adm_dealer_id = to_dealer_id AND b.is_active = 1) THEN
    SET v_result = -7;
  ELSE
    SELECT ch.chassis_id, ch.mst_material_id, ch.grn_date INTO v_chassis, v_material, v_grn FROM trn_chassis ch
     WHERE ch.chasis_no = chasis_no AND ch.adm_dealer_id = dealer_id AND ch.branch_id = from_branch_id AND ch.status = 'IN_STOCK';
    IF v_chassis IS NULL THEN SET v_result = -2;
    ELSEIF EXISTS (SELECT 1 FROM v_sal_last_pdi p WHERE p.chasis_no = chasis_no AND p.status = 'P') THEN SET v_result = -3;
    ELSEIF EXISTS (SELECT 1 FROM trn_outward o WHERE o.chasis_no = chasis_no AND o.is_cancelled = 0
                     AND o.outward_type IN ('ST', 'STFM') AND o.delivery_status = 'IN_TRANSIT')
        OR EXISTS (SELECT 1 FROM sal_allotment a WHERE a.chasis_no = chasis_no AND a.status = 'ALLOTTED') THEN
      SET v_result = -6;
    ELSEIF v_grn IS NOT NULL AND DATE(v_date) < DATE(v_grn) THEN SET v_result = -8;
    ELSEIF DATE(v_date) > CURDATE() THEN SET v_result = -9;
    END IF;
  END IF;
  IF v_result < 0 THEN
    SELECT v_result AS result;
    LEAVE proc;
  END IF;

  START TRANSACTION;
  CALL psl_next_no(dealer_id, 'STN', v_date, v_doc);
  INSERT INTO trn_outward (outward_type, adm_company_id, adm_dealer_id, branch_id, doc_no, doc_date, chassis_id, chasis_no, eng_no,
    colour, mst_material_id, to_dealer_id, to_branch_id, date_delivered, delivery_status, c_by)
  SELECT p_type, company_id, dealer_id, from_branch_id, v_doc, v_date, v_chassis, chasis_no, IFNULL(NULLIF(engine_no, ''), ch.engine_no),
         IFNULL(NULLIF(colour, ''), col.name), IFNULL((SELECT m.mst_material_id FROM mst_material m WHERE m.material_code = material_code), v_material),
         to_dealer_id, NULLIF(to_branch_id, 0), v_date, 'IN_TRANSIT', user_id
    FROM trn_chassis ch LEFT JOIN mst_color col ON col.mst_color_id = ch.mst_color_id
   WHERE ch.chassis_id = v_chassis;
  SET v_id = LAST_INSERT_ID();
  INSERT INTO trn_outward_oe_item (trn_outward_id, make_group_id, make_id, tyre_type_id, serial_no, specification)
  SELECT v_id, jt.make_group_id, jt.make_id, jt.tyre_type_id, jt.serial_no, jt.specification
    FROM JSON_TABLE(IFNULL(oe_items, '[]'), '$[*]' COLUMNS (make_group_id INT PATH '$.make_group_id', make_id INT PATH '$.make_id',
           tyre_type_id INT PATH '$.tyre_type_id', serial_no VARCHAR(100) PATH '$.serial_no',
           specification VARCHAR(200) PATH '$.specification')) jt;
  UPDATE trn_chassis ch SET ch.status = 'IN_TRANSIT', ch.u_by = user_id, ch.u_time = NOW() WHERE ch.chassis_id = v_chassis;
  COMMIT;
  SELECT v_id AS result;
END $$

DROP PROCEDURE IF EXISTS usp_api_save_stock_transfer_with_oe_get $$
CREATE PROCEDURE usp_api_save_stock_transfer_with_oe_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN to_dealer_id INT, IN from_branch_id INT, IN to_branch_id INT, IN deliverydate VARCHAR(60), IN chasis_no VARCHAR(50),
  IN colour VARCHAR(50), IN engine_no VARCHAR(50), IN material_code VARCHAR(40), IN oe_items LONGTEXT)
BEGIN
  CALL inv_save_stock_transfer('ST', user_id, branch_id, dealer_id, company_id, to_dealer_id, from_branch_id, to_branch_id,
    deliverydate, chasis_no, colour, engine_no, material_code, oe_items);
END $$

DROP PROCEDURE IF EXISTS usp_api_save_stock_transfer_with_oe_get_fm $$
CREATE PROCEDURE usp_api_save_stock_transfer_with_oe_get_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN to_dealer_id INT, IN from_branch_id INT, IN to_branch_id INT, IN deliverydate VARCHAR(60), IN chasis_no VARCHAR(50),
  IN colour VARCHAR(50), IN engine_no VARCHAR(50), IN material_code VARCHAR(40), IN oe_items LONGTEXT)
BEGIN
  CALL inv_save_stock_transfer('STFM', user_id, branch_id, dealer_id, company_id, to_dealer_id, from_branch_id, to_branch_id,
    deliverydate, chasis_no, colour, engine_no, material_code, oe_items);
END $$

-- Transfers sent by a dealer (branch when given) in a date range, with their latest invoice
DROP PROCEDURE IF EXISTS inv_stock_transfers $$
CREATE PROCEDURE inv_stock_transfers(IN p_type VARCHAR(10), IN p_user INT, IN p_dealer INT, IN p_branch INT, IN p_company INT,
  IN p_from VARCHAR(60), IN p_to VARCHAR(60))
BEGIN
  DECLARE v_from, v_to DATETIME;
  SET v_from = fn_psl_date(p_from);
  SET v_to = fn_psl_date(p_to);
  SELECT o.trn_outward_id, IF(o.to_branch_id IS NULL, IFNULL(td.owner_name, td.name), tb.name) AS owner_name,
         IFNULL(tb.city_name, td.city_name) AS villagename, dis.name AS districtname,
         IF(o.to_branch_id IS NULL, td.code, tb.code) AS dealer_code, IF(o.to_branch_id IS NULL, td.mobile, tb.mobile) AS contact_no,
         o.doc_no AS delivery_number, DATE_FORMAT(o.date_delivered, '%d-%m-%Y') AS date_delivered, o.delivery_status,
         md.name AS model_name, o.colour, o.chasis_no, o.eng_no, IFNULL(td.tinnumber, '') AS tin_no,
         IFNULL(IF(o.to_branch_id IS NULL, td.gstnumber, tb.gst_no), '') AS gst_no, md.image_name AS model_image,
         IFNULL(i.invoice_no, '') AS invoice_no, IFNULL(i.is_performa, '') AS is_performa,
         IFNULL(DATE_FORMAT(i.invoice_date, '%d-%m-%Y'), '') AS invoice_date, IFNULL(i.tax_id, 0) AS tax_id,
         IFNULL(i.tax_amount, 0) AS tax_amount, IFNULL(i.discount_value, 0) AS discount_value, IFNULL(i.discount, 0) AS discount,
         IFNULL(i.discount_type, '') AS discount_type, IFNULL(i.net_amount, 0) AS line_net_amount,
         IFNULL(i.aadhar_number, '') AS aadhar_number, IFNULL(i.trn_sale_invoice_id, 0) AS trn_sale_invoice_id
    FROM trn_outward o
    JOIN adm_dealer td ON td.adm_dealer_id = o.to_dealer_id
    LEFT JOIN mst_vendor tb ON tb.mst_vendor_id = o.to_branch_id
    LEFT JOIN mst_district dis ON dis.mst_district_id = IFNULL(tb.mst_district_id, td.mst_district_id)
    LEFT JOIN mst_material m ON m.mst_material_id = o.mst_material_id
    LEFT JOIN mst_model md ON md.mst_model_id = m.mst_model_id
    LEFT JOIN trn_sale_invoice i ON i.trn_sale_invoice_id = (SELECT MAX(x.trn_sale_invoice_id) FROM trn_sale_invoice x
                                     WHERE x.trn_outward_id = o.trn_outward_id AND x.invoice_type = 'ST' AND x.is_cancelled = 0)
   WHERE fn_psl_valid_user(p_user, p_dealer, p_company) = 1
     AND o.outward_type = p_type AND o.adm_dealer_id = p_dealer AND o.adm_company_id = p_company AND o.is_cancelled = 0
     AND (IFNULL(p_branch, 0) = 0 OR o.branch_id = p_branch)
     AND (v_from IS NULL OR DATE(o.doc_date) >= DATE(v_from))
     AND (v_to IS NULL OR DATE(o.doc_date) <= DATE(v_to))
   ORDER BY o.doc_date DESC, o.trn_outward_id DESC;
END $$

DROP PROCEDURE IF EXISTS usp_api_get_stock_transfers $$
CREATE PROCEDURE usp_api_get_stock_transfers(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(60), IN to_date VARCHAR(60))
BEGIN
  CALL inv_stock_transfers('ST', user_id, dealer_id, branch_id, company_id, from_date, to_date);
END $$

DROP PROCEDURE IF EXISTS usp_api_get_stock_transfers_fm $$
CREATE PROCEDURE usp_api_get_stock_transfers_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(60), IN to_date VARCHAR(60))
BEGIN
  CALL inv_stock_transfers('STFM', user_id, dealer_id, branch_id, company_id, from_date, to_date);
END $$

-- Header (sender dealer and branch, receiver), tractor and OE items of a transfer for its PDF.
-- result: 1 build, 0 the PDF exists, -1 user, -2 transfer.
DROP PROCEDURE IF EXISTS inv_transfer_dtl $$
CREATE PROCEDURE inv_transfer_dtl(IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_transfer INT)
BEGIN
  DECLARE v_result INT DEFAULT 1;
  DECLARE v_pdf VARCHAR(300);
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN SET v_result = -1;
  ELSE
    SELECT IFNULL(o.pdf_name, '') INTO v_pdf FROM trn_outward o
     WHERE o.trn_outward_id = p_transfer AND o.outward_type IN ('ST', 'STFM') AND o.adm_dealer_id = p_dealer AND o.is_cancelled = 0;
    IF v_pdf IS NULL THEN SET v_result = -2; ELSEIF v_pdf <> '' THEN SET v_result = 0; END IF;
  END IF;
  IF v_result < 0 THEN
    SELECT v_result AS result, '' AS pdf_name, '' AS dealer_email;
  ELSE
    SELECT v_result AS result, IFNULL(o.pdf_name, '') AS pdf_name, IFNULL(d.email, d.dealer_email) AS dealer_email,
           d.name AS dealer_name, IFNULL(d.gstnumber, '') AS dealer_gst, CONCAT_WS(', ', d.address1, d.address2) AS dealer_address,
           d.city_name AS dealer_location, d.pincode AS dealer_pincode, d.phone AS dealer_phone,
           b.name AS branch_name, b.address1 AS branch_address, b.city_name AS branch_location,
           o.doc_no AS transfer_no, DATE_FORMAT(o.doc_date, '%d-%m-%Y') AS transfer_date,
           IF(o.to_branch_id IS NULL, td.name, tb.name) AS st_dealer_name,
           IFNULL(IF(o.to_branch_id IS NULL, td.gstnumber, tb.gst_no), '') AS st_dealer_gst,
           IF(o.to_branch_id IS NULL, CONCAT_WS(', ', td.address1, td.address2), tb.address1) AS st_dealer_address,
           IF(o.to_branch_id IS NULL, td.city_name, tb.city_name) AS st_dealer_location,
           IF(o.to_branch_id IS NULL, td.city_name, tb.city_name) AS st_dealer_city,
           IFNULL(o.brought_by, '') AS brought_by,
           IFNULL((SELECT GROUP_CONCAT(t.ref_list_name ORDER BY t.sort_order SEPARATOR '\n') FROM adm_reference_list t
                    WHERE t.ref_code = 'SALE_INVOICE_TNC' AND t.is_active = 1), '') AS tnc,
           TRIM(CONCAT_WS(' ', u.first_name, u.last_name)) AS created_by,
           DATE_FORMAT(NOW(), '%d-%m-%Y') AS curr_date, DATE_FORMAT(NOW(), '%H:%i') AS curr_time
      FROM trn_outward o
      JOIN adm_dealer d ON d.adm_dealer_id = o.adm_dealer_id
      LEFT JOIN mst_vendor b ON b.mst_vendor_id = o.branch_id
      JOIN adm_dealer td ON td.adm_dealer_id = o.to_dealer_id
      LEFT JOIN mst_vendor tb ON tb.mst_vendor_id = o.to_branch_id
      LEFT JOIN adm_user u ON u.adm_user_id = o.c_by
     WHERE o.trn_outward_id = p_transfer;
    SELECT m.material_code, m.name AS material_name, md.name AS model_name, o.chasis_no AS serial_no, o.eng_no, o.chasis_no,
           o.colour AS color
      FROM trn_outward o LEFT JOIN mst_material m ON m.mst_material_id = o.mst_material_id
      LEFT JOIN mst_model md ON md.mst_model_id = m.mst_model_id
     WHERE o.trn_outward_id = p_transfer;
    SELECT IFNULL(g.name, '') AS oe_item, IFNULL(mk.name, '') AS make, IFNULL(tt.name, '') AS tyre_type,
           IFNULL(NULLIF(oe.specification, ''), IFNULL(tt.size, '')) AS size, IFNULL(oe.serial_no, '') AS serial_no
      FROM trn_outward_oe_item oe
      LEFT JOIN mst_oe_make_group g ON g.make_group_id = oe.make_group_id
      LEFT JOIN mst_oe_make mk ON mk.make_id = oe.make_id
      LEFT JOIN mst_tyre_type tt ON tt.tyre_type_id = oe.tyre_type_id
     WHERE oe.trn_outward_id = p_transfer
     ORDER BY oe.trn_outward_oe_item_id;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_get_tractor_transfer_dtl $$
CREATE PROCEDURE usp_api_get_tractor_transfer_dtl(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN transfer_id INT)
BEGIN
  CALL inv_transfer_dtl(user_id, dealer_id, company_id, transfer_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_get_tractor_transfer_dtl_fm $$
CREATE PROCEDURE usp_api_get_tractor_transfer_dtl_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN transfer_id INT)
BEGIN
  CALL inv_transfer_dtl(user_id, dealer_id, company_id, transfer_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_upd_tractor_transfer_pdf $$
CREATE PROCEDURE usp_api_upd_tractor_transfer_pdf(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN transfer_id INT, IN pdf_name VARCHAR(300))
BEGIN
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSE
    UPDATE trn_outward o SET o.pdf_name = pdf_name, o.u_by = user_id, o.u_time = NOW()
     WHERE o.trn_outward_id = transfer_id AND o.adm_dealer_id = dealer_id AND o.outward_type IN ('ST', 'STFM');
    SELECT IF(ROW_COUNT() > 0, 1, -2) AS result;
  END IF;
END $$

-- Invoices a transfer (ST invoice, numbered PSTI proforma / STI final): the chassis line at the
-- material's dealer price unless the net amount is sent, less the discount, with its tax.
-- result: invoice id, or -1 user, -2 transfer, -3 invoice, -4 final invoice not editable,
-- -11 date before the dealer's last final transfer invoice (PrvInvoiceDate), -99 error.
DROP PROCEDURE IF EXISTS inv_save_transfer_invoice $$
CREATE PROCEDURE inv_save_transfer_invoice(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN stock_transfer_id INT, IN invoice_date VARCHAR(60), IN is_performa VARCHAR(5), IN tax_id INT, IN tax_amount DECIMAL(18,2),
  IN discount_value DECIMAL(18,2), IN discount DECIMAL(18,2), IN discount_type VARCHAR(10), IN net_amount DECIMAL(18,2),
  IN aadhar_number VARCHAR(20), IN invoice_id INT)
proc: BEGIN
  DECLARE v_result INT DEFAULT 0;
  DECLARE v_prev_txt VARCHAR(20) DEFAULT '';
  DECLARE v_date, v_prev DATETIME;
  DECLARE v_perf CHAR(1);
  DECLARE v_old_perf CHAR(1);
  DECLARE v_doc VARCHAR(40);
  DECLARE v_material, v_branch, v_id INT;
  DECLARE v_pct, v_price, v_disc, v_taxable, v_tax, v_net DECIMAL(18,2);
  DECLARE v_chasis, v_eng VARCHAR(50);
  DECLARE EXIT HANDLER FOR SQLEXCEPTION
  BEGIN
    ROLLBACK;
    SELECT -99 AS result, '' AS PrvInvoiceDate;
  END;
  SET v_perf = IF(UPPER(TRIM(IFNULL(is_performa, 'N'))) = 'Y', 'Y', 'N');
  SET v_date = IFNULL(fn_psl_date(invoice_date), NOW());
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN SET v_result = -1;
  ELSE
    SELECT o.mst_material_id, o.branch_id, o.chasis_no, o.eng_no INTO v_material, v_branch, v_chasis, v_eng FROM trn_outward o
     WHERE o.trn_outward_id = stock_transfer_id AND o.outward_type IN ('ST', 'STFM') AND o.adm_dealer_id = dealer_id
       AND o.adm_company_id = company_id AND o.is_cancelled = 0;
    IF v_branch IS NULL THEN SET v_result = -2;
    ELSEIF IFNULL(invoice_id, 0) > 0 THEN
      SELECT i.is_performa INTO v_old_perf FROM trn_sale_invoice i
       WHERE i.trn_sale_invoice_id = invoice_id AND i.trn_outward_id = stock_transfer_id AND i.invoice_type = 'ST' AND i.is_cancelled = 0;
      IF v_old_perf IS NULL THEN SET v_result = -3; ELSEIF v_old_perf = 'N' THEN SET v_result = -4; END IF;
    ELSEIF EXISTS (SELECT 1 FROM trn_sale_invoice i WHERE i.trn_outward_id = stock_transfer_id AND i.invoice_type = 'ST' AND i.is_cancelled = 0) THEN
      SET v_result = -3;
    END IF;
    IF v_result = 0 AND v_perf = 'N' THEN
      SELECT MAX(i.invoice_date) INTO v_prev FROM trn_sale_invoice i
       WHERE i.adm_dealer_id = dealer_id AND i.invoice_type = 'ST' AND i.is_performa = 'N' AND i.is_cancelled = 0;
      IF v_prev IS NOT NULL AND DATE(v_date) < DATE(v_prev) THEN
        SET v_result = -11;
        SET v_prev_txt = DATE_FORMAT(v_prev, '%d-%m-%Y');
      END IF;
    END IF;
  END IF;
  IF v_result < 0 THEN
    SELECT v_result AS result, v_prev_txt AS PrvInvoiceDate;
    LEAVE proc;
  END IF;

  SELECT IFNULL(m.tax_percent, 0), IFNULL(m.ndp, IFNULL(m.sell_price, 0)) INTO v_pct, v_price
    FROM mst_material m WHERE m.mst_material_id = v_material;
  SET v_disc = IFNULL(discount, 0);
  IF IFNULL(net_amount, 0) > 0 THEN
    SET v_tax = IF(IFNULL(tax_amount, 0) > 0, tax_amount, ROUND(net_amount * v_pct / (100 + v_pct), 2));
    SET v_net = net_amount;
    SET v_taxable = v_net - v_tax;
    SET v_price = v_taxable + v_disc;
  ELSE
    SET v_taxable = v_price - v_disc;
    SET v_tax = IF(IFNULL(tax_amount, 0) > 0, tax_amount, ROUND(v_taxable * v_pct / 100, 2));
    SET v_net = v_taxable + v_tax;
  END IF;

  START TRANSACTION;
  IF IFNULL(invoice_id, 0) = 0 OR v_perf = 'N' THEN
    CALL psl_next_no(dealer_id, IF(v_perf = 'Y', 'PSTI', 'STI'), v_date, v_doc);
  ELSE
    SELECT i.invoice_no INTO v_doc FROM trn_sale_invoice i WHERE i.trn_sale_invoice_id = invoice_id;
  END IF;
  IF IFNULL(invoice_id, 0) > 0 THEN
    SET v_id = invoice_id;
    UPDATE trn_sale_invoice i
       SET i.invoice_no = v_doc, i.invoice_date = v_date, i.is_performa = v_perf, i.tax_id = tax_id, i.tax_amount = v_tax,
           i.discount_value = IFNULL(discount_value, 0), i.discount = v_disc, i.discount_type = discount_type,
           i.net_amount = v_net, i.grand_total = ROUND(v_net, 0), i.aadhar_number = aadhar_number, i.pdf_name = NULL,
           i.u_by = user_id, i.u_time = NOW()
     WHERE i.trn_sale_invoice_id = v_id;
    DELETE FROM trn_sale_invoice_item WHERE trn_sale_invoice_id = v_id;
  ELSE
    INSERT INTO trn_sale_invoice (adm_company_id, adm_dealer_id, branch_id, invoice_type, invoice_no, invoice_date, is_performa,
      trn_outward_id, chasis_no, tax_id, tax_amount, discount_value, discount, discount_type, net_amount, grand_total, aadhar_number, c_by)
    VALUES (company_id, dealer_id, v_branch, 'ST', v_doc, v_date, v_perf, stock_transfer_id, v_chasis, tax_id, v_tax,
      IFNULL(discount_value, 0), v_disc, discount_type, v_net, ROUND(v_net, 0), aadhar_number, user_id);
    SET v_id = LAST_INSERT_ID();
  END IF;
  INSERT INTO trn_sale_invoice_item (trn_sale_invoice_id, material_id, qty, amount, tax_id, tax_percent, tax_amount, discount_type,
    discount_value, discount, net_amount, is_machinery, chasis_no, eng_no)
  VALUES (v_id, v_material, 1, v_price, tax_id, v_pct, v_tax, discount_type, IFNULL(discount_value, 0), v_disc, v_net, 'N', v_chasis, v_eng);
  COMMIT;
  SELECT v_id AS result, '' AS PrvInvoiceDate;
END $$

DROP PROCEDURE IF EXISTS usp_api_save_stock_transfer_invoice_get $$
CREATE PROCEDURE usp_api_save_stock_transfer_invoice_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN stock_transfer_id INT, IN invoice_date VARCHAR(60), IN is_performa VARCHAR(5), IN tax_id INT, IN tax_amount DECIMAL(18,2),
  IN discount_value DECIMAL(18,2), IN discount DECIMAL(18,2), IN discount_type VARCHAR(10), IN net_amount DECIMAL(18,2),
  IN aadhar_number VARCHAR(20), IN invoice_id INT)
BEGIN
  CALL inv_save_transfer_invoice(user_id, branch_id, dealer_id, company_id, stock_transfer_id, invoice_date, is_performa, tax_id,
    tax_amount, discount_value, discount, discount_type, net_amount, aadhar_number, invoice_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_save_stock_transfer_invoice_get_fm $$
CREATE PROCEDURE usp_api_save_stock_transfer_invoice_get_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN stock_transfer_id INT, IN invoice_date VARCHAR(60), IN is_performa VARCHAR(5), IN tax_id INT, IN tax_amount DECIMAL(18,2),
  IN discount_value DECIMAL(18,2), IN discount DECIMAL(18,2), IN discount_type VARCHAR(10), IN net_amount DECIMAL(18,2),
  IN aadhar_number VARCHAR(20), IN invoice_id INT)
BEGIN
  CALL inv_save_transfer_invoice(user_id, branch_id, dealer_id, company_id, stock_transfer_id, invoice_date, is_performa, tax_id,
    tax_amount, discount_value, discount, discount_type, net_amount, aadhar_number, invoice_id);
END $$

-- Transfer invoice for its PDF: result 1 build, 0 exists, -1 user, -2 transfer or invoice.
-- IGST when the receiving dealer is in another state.
DROP PROCEDURE IF EXISTS inv_transfer_invoice_dtl $$
CREATE PROCEDURE inv_transfer_invoice_dtl(IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_transfer INT, IN p_invoice INT)
BEGIN
  DECLARE v_result INT DEFAULT 1;
  DECLARE v_pdf VARCHAR(300);
  DECLARE v_inv, v_state INT;
  DECLARE v_igst INT DEFAULT 0;
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN SET v_result = -1;
  ELSE
    SELECT i.trn_sale_invoice_id, IFNULL(i.pdf_name, ''), IFNULL(tb.mst_state_id, td.mst_state_id) INTO v_inv, v_pdf, v_state
      FROM trn_sale_invoice i JOIN trn_outward o ON o.trn_outward_id = i.trn_outward_id
      JOIN adm_dealer td ON td.adm_dealer_id = o.to_dealer_id LEFT JOIN mst_vendor tb ON tb.mst_vendor_id = o.to_branch_id
     WHERE i.trn_outward_id = p_transfer AND i.invoice_type = 'ST' AND i.adm_dealer_id = p_dealer AND i.is_cancelled = 0
       AND (IFNULL(p_invoice, 0) = 0 OR i.trn_sale_invoice_id = p_invoice)
     ORDER BY i.trn_sale_invoice_id DESC LIMIT 1;
    IF v_inv IS NULL THEN SET v_result = -2; ELSEIF v_pdf <> '' THEN SET v_result = 0; END IF;
    SET v_igst = fn_inv_is_igst(p_dealer, v_state);
  END IF;
  IF v_result < 0 THEN
    SELECT v_result AS result, '' AS pdf_name, '' AS dealer_email;
  ELSE
    SELECT v_result AS result, IFNULL(i.pdf_name, '') AS pdf_name, IFNULL(d.email, d.dealer_email) AS dealer_email,
           d.name AS dealer_name, IFNULL(d.gstnumber, '') AS dealer_gst, CONCAT_WS(', ', d.address1, d.address2) AS dealer_address,
           d.city_name AS dealer_location, d.pincode AS dealer_pincode, d.phone AS dealer_phone,
           b.name AS branch_name, b.address1 AS branch_address, b.city_name AS branch_location,
           o.doc_no AS transfer_no, DATE_FORMAT(o.doc_date, '%d-%m-%Y') AS transfer_date,
           i.invoice_no AS invoice_no, DATE_FORMAT(i.invoice_date, '%d-%m-%Y') AS invoice_date,
           IF(o.to_branch_id IS NULL, td.name, tb.name) AS st_dealer_name,
           IFNULL(IF(o.to_branch_id IS NULL, td.gstnumber, tb.gst_no), '') AS st_dealer_gst,
           IF(o.to_branch_id IS NULL, CONCAT_WS(', ', td.address1, td.address2), tb.address1) AS st_dealer_address,
           IF(o.to_branch_id IS NULL, td.city_name, tb.city_name) AS st_dealer_location,
           IF(o.to_branch_id IS NULL, td.city_name, tb.city_name) AS st_dealer_city,
           IFNULL(o.brought_by, '') AS brought_by, TRIM(CONCAT_WS(' ', u.first_name, u.last_name)) AS created_by,
           DATE_FORMAT(NOW(), '%d-%m-%Y') AS curr_date, DATE_FORMAT(NOW(), '%H:%i') AS curr_time,
           IFNULL((SELECT GROUP_CONCAT(t.ref_list_name ORDER BY t.sort_order SEPARATOR '\n') FROM adm_reference_list t
                    WHERE t.ref_code = 'SALE_INVOICE_TNC' AND t.is_active = 1), '') AS tnc,
           i.grand_total, ROUND(i.grand_total - i.net_amount, 2) AS round_off
      FROM trn_sale_invoice i
      JOIN trn_outward o ON o.trn_outward_id = i.trn_outward_id
      JOIN adm_dealer d ON d.adm_dealer_id = o.adm_dealer_id
      LEFT JOIN mst_vendor b ON b.mst_vendor_id = o.branch_id
      JOIN adm_dealer td ON td.adm_dealer_id = o.to_dealer_id
      LEFT JOIN mst_vendor tb ON tb.mst_vendor_id = o.to_branch_id
      LEFT JOIN adm_user u ON u.adm_user_id = i.c_by
     WHERE i.trn_sale_invoice_id = v_inv;
    SELECT md.name AS model, m.material_code, m.name AS material_name, it.chasis_no, it.eng_no, IFNULL(m.hsn_code, '') AS hsn_code,
           it.qty, it.amount AS sale_price, it.net_amount, it.discount, ROUND(it.amount * it.qty - it.discount, 2) AS taxable_amount,
           IF(v_igst = 1, 0, it.tax_percent / 2) AS cgst_rate, IF(v_igst = 1, 0, it.tax_percent / 2) AS sgst_rate,
           IF(v_igst = 1, it.tax_percent, 0) AS igst_rate,
           IF(v_igst = 1, 0, ROUND(it.tax_amount / 2, 2)) AS cgst_amount, IF(v_igst = 1, 0, it.tax_amount - ROUND(it.tax_amount / 2, 2)) AS sgst_amount,
           IF(v_igst = 1, it.tax_amount, 0) AS igst_amount
      FROM trn_sale_invoice_item it JOIN mst_material m ON m.mst_material_id = it.material_id
      LEFT JOIN mst_model md ON md.mst_model_id = m.mst_model_id
     WHERE it.trn_sale_invoice_id = v_inv;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_get_tractor_transfer_invoice_dtl $$
CREATE PROCEDURE usp_api_get_tractor_transfer_invoice_dtl(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN transfer_id INT, IN invoice_id INT)
BEGIN
  CALL inv_transfer_invoice_dtl(user_id, dealer_id, company_id, transfer_id, invoice_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_get_tractor_transfer_invoice_dtl_fm $$
CREATE PROCEDURE usp_api_get_tractor_transfer_invoice_dtl_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN transfer_id INT, IN invoice_id INT)
BEGIN
  CALL inv_transfer_invoice_dtl(user_id, dealer_id, company_id, transfer_id, invoice_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_upd_tractor_transfer_invoice_pdf $$
CREATE PROCEDURE usp_api_upd_tractor_transfer_invoice_pdf(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN transfer_id INT, IN invoice_id INT, IN pdf_name VARCHAR(300))
BEGIN
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSE
    UPDATE trn_sale_invoice i SET i.pdf_name = pdf_name, i.u_by = user_id, i.u_time = NOW()
     WHERE i.trn_outward_id = transfer_id AND i.invoice_type = 'ST' AND i.adm_dealer_id = dealer_id
       AND (IFNULL(invoice_id, 0) = 0 OR i.trn_sale_invoice_id = invoice_id) AND i.is_cancelled = 0;
    SELECT IF(ROW_COUNT() > 0, 1, -2) AS result;
  END IF;
END $$

DELIMITER ;

DELIMITER $$

-- ============================================================================================
-- Sale term data (follow-up sync): open leads (0), their sales orders not yet allotted (1)
-- and their allotments not yet delivered (2), changed since the last sync, in a date range
-- ============================================================================================
DROP PROCEDURE IF EXISTS usp_api_sync_transaction_list_FOLLOW_UP $$
CREATE PROCEDURE usp_api_sync_transaction_list_FOLLOW_UP(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN last_sync_time VARCHAR(60), IN from_date VARCHAR(60), IN to_date VARCHAR(60))
BEGIN
  DECLARE v_sync, v_from, v_to DATETIME;
  SET v_sync = fn_psl_date(last_sync_time);
  SET v_from = fn_psl_date(from_date);
  SET v_to = fn_psl_date(to_date);
  DROP TEMPORARY TABLE IF EXISTS tmp_inv_lead;
  CREATE TEMPORARY TABLE tmp_inv_lead (pre_enquiry_id INT PRIMARY KEY);
  INSERT INTO tmp_inv_lead (pre_enquiry_id)
  SELECT e.pre_enquiry_id FROM pre_enquiry e
   WHERE fn_psl_valid_user(user_id, dealer_id, company_id) = 1
     AND e.adm_dealer_id = dealer_id AND e.adm_company_id = company_id AND e.is_active = 1 AND e.current_stage <> 'CLOSED'
     AND (IFNULL(branch_id, 0) = 0 OR e.branch_id = branch_id)
     AND (v_sync IS NULL OR IFNULL(e.u_time, e.c_time) >= v_sync
          OR EXISTS (SELECT 1 FROM sal_sales_order so WHERE so.pre_enquiry_id = e.pre_enquiry_id AND IFNULL(so.u_time, so.c_time) >= v_sync))
     AND (v_from IS NULL OR DATE(e.enquiry_date) >= DATE(v_from))
     AND (v_to IS NULL OR DATE(e.enquiry_date) <= DATE(v_to));

  SELECT d.*, d.lead_sync_id AS sync_id,
         IF(e.enquiry_type = 'FM', d.model_name, '') AS machinery_model_name, IF(e.enquiry_type = 'FM', d.model_image, '') AS machinery_model_image,
         IF(e.enquiry_type = 'FM', d.mst_model_id, 0) AS machinery_mst_model_id,
         IF(e.enquiry_type = 'FM', IFNULL(s.so_grand_total, 0), 0) AS macinery_price_entered,
         IFNULL(cc.is_consent, 'N') AS is_enquiry, IFNULL(cc.consent_image, '') AS consent_image,
         IFNULL(s.SalesOrderId, 0) AS salesorderid
    FROM tmp_inv_lead t
    JOIN v_pre_enquiry_detail d ON d.pre_enquiry_id = t.pre_enquiry_id
    JOIN pre_enquiry e ON e.pre_enquiry_id = t.pre_enquiry_id
    LEFT JOIN v_inv_sale_doc s ON s.SalesOrderId = (SELECT MAX(x.sal_sales_order_id) FROM sal_sales_order x
                                   WHERE x.pre_enquiry_id = t.pre_enquiry_id AND x.status <> 'CANCELLED')
    LEFT JOIN mst_customer_consent cc ON cc.mst_customer_id = d.customer_id
   ORDER BY d.pre_enquiry_id DESC;

  SELECT s.so_enquiry_id AS en_id, d.*, d.lead_sync_id AS sync_id,
         IF(s.so_type = 'FM', d.model_name, '') AS machinery_model_name, IF(s.so_type = 'FM', d.model_image, '') AS machinery_model_image,
         IF(s.so_type = 'FM', d.mst_model_id, 0) AS machinery_mst_model_id, IF(s.so_type = 'FM', s.so_grand_total, 0) AS macinery_price_entered,
         IFNULL(cc.is_consent, 'N') AS is_enquiry, IFNULL(cc.consent_image, '') AS consent_image, s.SalesOrderId AS salesorderid,
         s.SalesOrderId AS so_id, s.so_doc_no AS so_code, s.so_time, s.so_grand_total AS total_amt, s.margin_amount AS margin_amt,
         s.exchange_price AS exchange_amt, s.paid_amt, s.payment_mode_id, s.payment_mode_name, s.exp_pay_date, s.finance_scheme_id,
         s.finance_scheme_name, s.finance_location, s.exchange_manufacturer_name, s.exchange_model_name, s.exchange_manufacturer_id,
         s.exchange_model_id, s.purchase_year, s.exchange_model_id AS exchangedTractorModelID,
         s.exchange_model_name AS exchangedTractorModelName, '' AS exchangedTractorModelOther,
         IF(s.so_type = 'FM', s.exchange_model_name, '') AS machinery_exchange_model_name,
         IF(s.so_type = 'FM', s.exchange_manufacturer_name, '') AS machinery_exchange_manufacturer_name,
         IF(s.so_type = 'FM', s.exchange_model_id, 0) AS machinery_exchange_model_id,
         IF(s.so_type = 'FM', s.exchange_manufacturer_id, 0) AS machinery_exchange_manufacturer_id,
         IF(s.so_type = 'FM', s.purchase_year, 0) AS machinery_purchase_year, IF(s.so_type = 'FM', s.exchange_price, 0) AS machinery_exchange_amt
    FROM v_inv_sale_doc s
    JOIN tmp_inv_lead t ON t.pre_enquiry_id = s.so_enquiry_id
    JOIN v_pre_enquiry_detail d ON d.pre_enquiry_id = s.so_enquiry_id
    LEFT JOIN mst_customer_consent cc ON cc.mst_customer_id = d.customer_id
   WHERE s.so_status <> 'CANCELLED' AND s.AllotmentId IS NULL
   ORDER BY s.SalesOrderId DESC;

  SELECT s.so_enquiry_id AS enquiry_id, d.*, d.lead_sync_id AS sync_id,
         IF(s.so_type = 'FM', d.model_name, '') AS machinery_model_name, IF(s.so_type = 'FM', d.model_image, '') AS machinery_model_image,
         IF(s.so_type = 'FM', d.mst_model_id, 0) AS machinery_mst_model_id, IF(s.so_type = 'FM', s.so_grand_total, 0) AS macinery_price_entered,
         IFNULL(cc.is_consent, 'N') AS is_enquiry, IFNULL(cc.consent_image, '') AS consent_image, s.SalesOrderId AS salesorderid,
         a.sal_allotment_id AS trn_outward_id, a.allotment_no AS doc_no, a.c_time, a.chasis_no, a.engine_no AS eng_no, a.colour, s.model,
         IF(s.so_type = 'FM', a.engine_no, '') AS machinery_eng_no, IF(s.so_type = 'FM', a.colour, '') AS machinery_colour,
         IF(s.so_type = 'FM', s.model, '') AS machinery_model, IF(s.so_type = 'FM', a.chasis_no, '') AS machinery_chasis_no
    FROM v_inv_sale_doc s
    JOIN sal_allotment a ON a.sal_allotment_id = s.AllotmentId
    JOIN tmp_inv_lead t ON t.pre_enquiry_id = s.so_enquiry_id
    JOIN v_pre_enquiry_detail d ON d.pre_enquiry_id = s.so_enquiry_id
    LEFT JOIN mst_customer_consent cc ON cc.mst_customer_id = d.customer_id
   WHERE s.so_status <> 'CANCELLED' AND s.DeliverytId IS NULL
   ORDER BY a.sal_allotment_id DESC;
  DROP TEMPORARY TABLE IF EXISTS tmp_inv_lead;
END $$

-- ============================================================================================
-- Pre-sales dashboard: filter lists, financial years, counts
-- ============================================================================================

-- The dealers a user sees: his dealer, or every dealer of the company for company staff
DROP FUNCTION IF EXISTS fn_inv_user_sees_dealer $$
CREATE FUNCTION fn_inv_user_sees_dealer(p_user INT, p_dealer INT) RETURNS INT READS SQL DATA
BEGIN
  RETURN IF(EXISTS (SELECT 1 FROM adm_user u JOIN adm_dealer d ON d.adm_company_id = u.adm_company_id
                     WHERE u.adm_user_id = p_user AND u.is_active = 1 AND d.adm_dealer_id = p_dealer
                       AND (u.adm_dealer_id IS NULL OR u.adm_dealer_id = p_dealer)), 1, 0);
END $$

-- Filter lists of the dashboard (dd_type Zone, Dealer, Branch, Model) limited to what the user sees
DROP PROCEDURE IF EXISTS get_presales_dropdown $$
CREATE PROCEDURE get_presales_dropdown(IN userId INT)
BEGIN
  SELECT 'Zone' AS dd_type, z.name, z.mst_zone_id AS id, 'Zone' AS dd_name
    FROM mst_zone z
   WHERE z.is_active = 1 AND EXISTS (SELECT 1 FROM adm_dealer d WHERE d.mst_zone_id = z.mst_zone_id AND fn_inv_user_sees_dealer(userId, d.adm_dealer_id) = 1)
  UNION ALL
  SELECT 'Dealer', d.name, d.adm_dealer_id, CONCAT(d.code, ' - ', d.name)
    FROM adm_dealer d WHERE d.is_active = 1 AND fn_inv_user_sees_dealer(userId, d.adm_dealer_id) = 1
  UNION ALL
  SELECT 'Branch', b.name, b.mst_vendor_id, CONCAT(b.code, ' - ', b.name)
    FROM mst_vendor b WHERE b.is_active = 1 AND fn_inv_user_sees_dealer(userId, b.adm_dealer_id) = 1
  UNION ALL
  SELECT 'Model', m.name, m.mst_model_id, m.code
    FROM mst_model m JOIN adm_user u ON u.adm_user_id = userId AND u.adm_company_id = m.adm_company_id
   WHERE m.is_active = 1 AND m.is_competitor = 0;
END $$

-- Financial years, the current one selected
DROP PROCEDURE IF EXISTS get_list_financial_year_list $$
CREATE PROCEDURE get_list_financial_year_list(IN userId INT)
BEGIN
  SELECT f.mst_financial_year_id, f.code, IF(CURDATE() BETWEEN f.start_date AND f.end_date, 1, 0) AS is_selected
    FROM mst_financial_year f
   WHERE EXISTS (SELECT 1 FROM adm_user u WHERE u.adm_user_id = userId AND u.is_active = 1)
   ORDER BY f.start_date DESC;
END $$

-- Counts of the financial year (year_id; the current one when 0) for the dealers the user sees,
-- narrowed by zone, dealer and branch (0 or empty: all). Pre-sales (0): open leads by
-- temperature (search_by 'Model': by model) and closed leads by result; sales (1): sales
-- orders, allotments, deliveries, final invoices.
DROP PROCEDURE IF EXISTS get_filter_presale_dashboard $$
CREATE PROCEDURE get_filter_presale_dashboard(IN user_id INT, IN year_id INT, IN search_by VARCHAR(50), IN page_name VARCHAR(50),
  IN zone_id VARCHAR(20), IN area_office_id VARCHAR(20), IN dealer_id VARCHAR(20), IN branch_id VARCHAR(20))
BEGIN
  DECLARE v_start, v_end DATE;
  SELECT f.start_date, f.end_date INTO v_start, v_end FROM mst_financial_year f
   WHERE (IFNULL(year_id, 0) > 0 AND f.mst_financial_year_id = year_id)
      OR (IFNULL(year_id, 0) = 0 AND CURDATE() BETWEEN f.start_date AND f.end_date)
   LIMIT 1;
  DROP TEMPORARY TABLE IF EXISTS tmp_inv_dash_dealer;
  CREATE TEMPORARY TABLE tmp_inv_dash_dealer (adm_dealer_id INT PRIMARY KEY);
  INSERT INTO tmp_inv_dash_dealer (adm_dealer_id)
  SELECT d.adm_dealer_id FROM adm_dealer d
   WHERE fn_inv_user_sees_dealer(user_id, d.adm_dealer_id) = 1
     AND (IFNULL(NULLIF(zone_id, ''), '0') = '0' OR d.mst_zone_id = CAST(zone_id AS INT))
     AND (IFNULL(NULLIF(dealer_id, ''), '0') = '0' OR d.adm_dealer_id = CAST(dealer_id AS INT));

  IF UPPER(IFNULL(search_by, '')) = 'MODEL' THEN
    SELECT IFNULL(m.name, 'Not given') AS name, COUNT(*) AS counts
      FROM pre_enquiry e JOIN tmp_inv_dash_dealer t ON t.adm_dealer_id = e.adm_dealer_id
      LEFT JOIN mst_model m ON m.mst_model_id = e.mst_model_id
     WHERE e.is_active = 1 AND DATE(e.enquiry_date) BETWEEN v_start AND v_end
       AND (IFNULL(NULLIF(branch_id, ''), '0') = '0' OR e.branch_id = CAST(branch_id AS INT))
     GROUP BY m.name ORDER BY counts DESC, name;
  ELSE
    SELECT x.name, COUNT(e.pre_enquiry_id) AS counts
      FROM (SELECT 'H+' AS st, 'Hot Plus' AS name, 1 AS ord UNION ALL SELECT 'H', 'Hot', 2 UNION ALL SELECT 'W', 'Warm', 3
            UNION ALL SELECT 'C', 'Cold', 4 UNION ALL SELECT 'WON', 'Won', 5 UNION ALL SELECT 'LOST', 'Lost', 6
            UNION ALL SELECT 'DROPPED', 'Dropped', 7) x
      LEFT JOIN pre_enquiry e ON e.current_status = x.st AND e.is_active = 1 AND DATE(e.enquiry_date) BETWEEN v_start AND v_end
            AND e.adm_dealer_id IN (SELECT t.adm_dealer_id FROM tmp_inv_dash_dealer t)
            AND (IFNULL(NULLIF(branch_id, ''), '0') = '0' OR e.branch_id = CAST(branch_id AS INT))
     GROUP BY x.name, x.ord ORDER BY x.ord;
  END IF;

  SELECT 'Sales Orders' AS name, COUNT(*) AS counts FROM sal_sales_order so JOIN tmp_inv_dash_dealer t ON t.adm_dealer_id = so.adm_dealer_id
   WHERE so.status <> 'CANCELLED' AND DATE(so.sale_order_date) BETWEEN v_start AND v_end
     AND (IFNULL(NULLIF(branch_id, ''), '0') = '0' OR so.branch_id = CAST(branch_id AS INT))
  UNION ALL
  SELECT 'Allotments', COUNT(*) FROM sal_allotment a JOIN tmp_inv_dash_dealer t ON t.adm_dealer_id = a.adm_dealer_id
   WHERE a.status <> 'CANCELLED' AND DATE(a.allotment_date) BETWEEN v_start AND v_end
     AND (IFNULL(NULLIF(branch_id, ''), '0') = '0' OR a.branch_id = CAST(branch_id AS INT))
  UNION ALL
  SELECT 'Deliveries', COUNT(*) FROM sal_delivery_challan dc JOIN tmp_inv_dash_dealer t ON t.adm_dealer_id = dc.adm_dealer_id
   WHERE dc.status <> 'CANCELLED' AND DATE(dc.delivery_date) BETWEEN v_start AND v_end
     AND (IFNULL(NULLIF(branch_id, ''), '0') = '0' OR dc.branch_id = CAST(branch_id AS INT))
  UNION ALL
  SELECT 'Invoices', COUNT(*) FROM trn_sale_invoice i JOIN tmp_inv_dash_dealer t ON t.adm_dealer_id = i.adm_dealer_id
   WHERE i.invoice_type IN ('SALE', 'FM') AND i.is_performa = 'N' AND i.is_cancelled = 0 AND DATE(i.invoice_date) BETWEEN v_start AND v_end
     AND (IFNULL(NULLIF(branch_id, ''), '0') = '0' OR i.branch_id = CAST(branch_id AS INT));
  DROP TEMPORARY TABLE IF EXISTS tmp_inv_dash_dealer;
END $$

DELIMITER ;

DELIMITER $$

-- ============================================================================================
-- Warranty registration coupons
-- ============================================================================================

-- Saves a coupon (a new number, or the details of an existing one)
DROP PROCEDURE IF EXISTS usp_InsertUpdateWarrantyCoupon $$
CREATE PROCEDURE usp_InsertUpdateWarrantyCoupon(IN vin VARCHAR(50), IN coupon_no VARCHAR(50), IN issue_date DATETIME,
  IN warranty_period_months INT, IN warranty_start_date DATETIME, IN warranty_end_date DATETIME, IN warranty_type VARCHAR(100),
  IN warranty_coverage VARCHAR(500), IN service_network VARCHAR(300), IN remarks VARCHAR(500), IN c_by INT, IN adm_dealer_id INT,
  IN adm_company_id INT, IN isUsed TINYINT, IN u_by INT, IN qr_code_image LONGBLOB)
BEGIN
  INSERT INTO trn_warranty_coupon (coupon_no, vin, issue_date, warranty_period_months, warranty_start_date, warranty_end_date,
    warranty_type, warranty_coverage, service_network, remarks, qr_code_image, is_used, adm_dealer_id, adm_company_id, c_by)
  VALUES (coupon_no, vin, IFNULL(issue_date, NOW()), warranty_period_months, warranty_start_date, warranty_end_date, warranty_type,
    warranty_coverage, service_network, remarks, qr_code_image, IFNULL(isUsed, 0), adm_dealer_id, adm_company_id, c_by)
  ON DUPLICATE KEY UPDATE vin = VALUES(vin), warranty_period_months = VALUES(warranty_period_months),
    warranty_start_date = VALUES(warranty_start_date), warranty_end_date = VALUES(warranty_end_date),
    warranty_type = VALUES(warranty_type), warranty_coverage = VALUES(warranty_coverage),
    service_network = VALUES(service_network), remarks = VALUES(remarks),
    qr_code_image = IFNULL(VALUES(qr_code_image), trn_warranty_coupon.qr_code_image), is_used = VALUES(is_used),
    u_by = IFNULL(u_by, c_by), u_time = NOW();
  SELECT t.trn_warranty_coupon_id AS result FROM trn_warranty_coupon t WHERE t.coupon_no = coupon_no;
END $$

-- A coupon with its tractor (make, model, year, engine, colour) and the tractor's customer
DROP PROCEDURE IF EXISTS usp_GetWarrantyCouponForPdf $$
CREATE PROCEDURE usp_GetWarrantyCouponForPdf(IN coupon_no VARCHAR(50))
BEGIN
  SELECT w.issue_date, w.coupon_no, w.qr_code_image, w.vin, IFNULL(co.name, '') AS make, IFNULL(md.name, '') AS model,
         IFNULL(ch.manufacturing_year, '') AS year, IFNULL(ch.engine_no, '') AS engine, IFNULL(col.name, '') AS color,
         '' AS mileage, IFNULL(c.customer_name, '') AS customer_name, IFNULL(c.mob_number, '') AS customer_phone,
         IFNULL(c.email, '') AS customer_email,
         CONCAT_WS(', ', c.address1, vil.name, dis.name, c.pincode) AS customer_address,
         w.warranty_period_months, w.warranty_start_date, w.warranty_end_date, w.warranty_type, w.warranty_coverage, w.service_network
    FROM trn_warranty_coupon w
    LEFT JOIN trn_chassis ch ON ch.chasis_no = w.vin
    LEFT JOIN adm_company co ON co.adm_company_id = IFNULL(ch.adm_company_id, w.adm_company_id)
    LEFT JOIN mst_model md ON md.mst_model_id = ch.mst_model_id
    LEFT JOIN mst_color col ON col.mst_color_id = ch.mst_color_id
    LEFT JOIN mst_customer c ON c.mst_customer_id = ch.mst_customer_id
    LEFT JOIN mst_village vil ON vil.mst_village_id = c.mst_village_id
    LEFT JOIN mst_district dis ON dis.mst_district_id = c.mst_district_id
   WHERE w.coupon_no = coupon_no;
END $$

DELIMITER ;
