-- Spares procedures: orders to the OEM (save, delete, list, lapse and back orders,
-- tracking, PDF data), counter-sale customers, job-card search, spare sales and their invoices,
-- credit bills, stock enquiry, stock transfers, purchase and sale returns.
-- Helpers are prefixed fn_spr_ / spr_. Column references are qualified: an unqualified name that
-- matches a parameter means the parameter. Dates go out as dd-mm-yyyy text (fn_rcv_dmy, receiving.sql);
-- financial years and the user check come from presales.sql (fn_psl_fin_year, fn_psl_valid_user).
-- Result codes follow what each caller maps: -99 error, -1 invalid user, -2.. the caller's own;
-- where a caller compares with Common.ResponseCode the enum's values are used (-1 error,
-- -2 invalid user, -3 invalid, -4 search text required, -5 invalid criteria).

DELIMITER $$

-- A date as Newtonsoft writes a DataTable DateTime ("2026-12-13T00:00:00") or as text
DROP FUNCTION IF EXISTS fn_spr_json_date $$
CREATE FUNCTION fn_spr_json_date(p VARCHAR(40)) RETURNS DATETIME DETERMINISTIC
BEGIN
  DECLARE s VARCHAR(40);
  SET s = REPLACE(TRIM(IFNULL(p, '')), 'T', ' ');
  IF s = '' THEN RETURN NULL; END IF;
  IF s REGEXP '^[0-9]{4}-[0-9]{2}-[0-9]{2} [0-9]{2}:[0-9]{2}:[0-9]{2}' THEN
    RETURN STR_TO_DATE(LEFT(s, 19), '%Y-%m-%d %H:%i:%s');
  ELSEIF s REGEXP '^[0-9]{4}-[0-9]{2}-[0-9]{2}' THEN
    RETURN STR_TO_DATE(LEFT(s, 10), '%Y-%m-%d');
  ELSEIF s REGEXP '^[0-9]{1,2}-[0-9]{1,2}-[0-9]{4}' THEN
    RETURN STR_TO_DATE(SUBSTRING_INDEX(s, ' ', 1), '%d-%m-%Y');
  END IF;
  RETURN NULL;
END $$

-- 1 when the user is active in the company, belongs to the dealer (or is company staff) and the
-- branch is one of the dealer's
DROP FUNCTION IF EXISTS fn_spr_valid_user $$
CREATE FUNCTION fn_spr_valid_user(p_user INT, p_branch INT, p_dealer INT, p_company INT) RETURNS INT READS SQL DATA
BEGIN
  RETURN IF(fn_psl_valid_user(p_user, p_dealer, p_company) = 1
            AND EXISTS (SELECT 1 FROM mst_vendor b
                         WHERE b.mst_vendor_id = p_branch AND b.adm_dealer_id = p_dealer AND b.adm_company_id = p_company), 1, 0);
END $$

-- Stock of a part at a branch
DROP FUNCTION IF EXISTS fn_spr_stock $$
CREATE FUNCTION fn_spr_stock(p_branch INT, p_material INT) RETURNS INT READS SQL DATA
BEGIN
  RETURN IFNULL((SELECT s.stock FROM trn_spare_stock s WHERE s.branch_id = p_branch AND s.mst_material_id = p_material), 0);
END $$

-- Next document number of a dealer: <dealer code>/<type>/<financial year>/<running number>
DROP PROCEDURE IF EXISTS spr_next_doc_no $$
CREATE PROCEDURE spr_next_doc_no(IN p_dealer INT, IN p_type VARCHAR(10), IN p_date DATETIME, OUT p_no VARCHAR(40))
BEGIN
  DECLARE v_fy VARCHAR(10);
  DECLARE v_n INT;
  SET v_fy = fn_psl_fin_year(IFNULL(p_date, NOW()));
  INSERT INTO spr_doc_sequence (adm_dealer_id, doc_type, fin_year, last_no) VALUES (p_dealer, p_type, v_fy, 1)
    ON DUPLICATE KEY UPDATE last_no = last_no + 1;
  SELECT q.last_no INTO v_n FROM spr_doc_sequence q WHERE q.adm_dealer_id = p_dealer AND q.doc_type = p_type AND q.fin_year = v_fy;
  SELECT CONCAT(d.code, '/', p_type, '/', v_fy, '/', LPAD(v_n, 4, '0')) INTO p_no FROM adm_dealer d WHERE d.adm_dealer_id = p_dealer;
END $$

-- Moves a part's stock at a branch by p_qty (negative takes out)
DROP PROCEDURE IF EXISTS spr_move_stock $$
CREATE PROCEDURE spr_move_stock(IN p_dealer INT, IN p_branch INT, IN p_material INT, IN p_qty INT)
BEGIN
  INSERT INTO trn_spare_stock (adm_dealer_id, branch_id, mst_material_id, stock, u_time)
  VALUES (p_dealer, p_branch, p_material, p_qty, NOW())
  ON DUPLICATE KEY UPDATE stock = stock + p_qty, u_time = NOW();
END $$

-- ---------------------------------------------------------------------------------------------
-- Stock enquiry
-- ---------------------------------------------------------------------------------------------

DROP PROCEDURE IF EXISTS usp_api_part_stock_get $$
CREATE PROCEDURE usp_api_part_stock_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN part_id INT)
BEGIN
  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result, 0 AS stock;
  ELSEIF NOT EXISTS (SELECT 1 FROM mst_material m WHERE m.mst_material_id = part_id AND m.material_type = 'SPARE'
                        AND m.adm_company_id = company_id AND m.is_active = 1) THEN
    SELECT -2 AS result, 0 AS stock;
  ELSE
    SELECT 1 AS result, fn_spr_stock(branch_id, part_id) AS stock;
  END IF;
END $$

-- supply_line_id: 1 tractor spares, 2 machinery spares; search matches part number, alternate
-- number or description
DROP PROCEDURE IF EXISTS usp_api_get_quick_stock_spares $$
CREATE PROCEDURE usp_api_get_quick_stock_spares(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN supply_line_id INT, IN search VARCHAR(200))
BEGIN
  DECLARE v_like VARCHAR(210);
  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSEIF IFNULL(supply_line_id, 0) NOT IN (1, 2) THEN
    SELECT -2 AS result;
  ELSEIF TRIM(IFNULL(search, '')) = '' THEN
    SELECT -3 AS result;
  ELSE
    SET v_like = CONCAT('%', TRIM(search), '%');
    DROP TEMPORARY TABLE IF EXISTS tmp_spr_qs;
    CREATE TEMPORARY TABLE tmp_spr_qs AS
      SELECT m.mst_material_id FROM mst_material m
       WHERE m.adm_company_id = company_id AND m.material_type = 'SPARE' AND m.is_active = 1
         AND m.is_machinery = IF(supply_line_id = 2, 'Y', 'N')
         AND (m.material_code LIKE v_like OR IFNULL(m.alt_part_no, '') LIKE v_like OR m.name LIKE v_like OR IFNULL(m.description, '') LIKE v_like);
    IF NOT EXISTS (SELECT 1 FROM tmp_spr_qs) THEN
      SELECT 0 AS result;
    ELSE
      SELECT 1 AS result, m.mst_material_id, m.material_code AS part_no, m.name AS part_description, m.mrp,
             m.sell_price AS selling_price, m.ndp,
             IFNULL(hs.stock, 0) AS showroom_stock,
             IFNULL((SELECT SUM(o.stock) FROM trn_spare_stock o WHERE o.adm_dealer_id = dealer_id
                      AND o.mst_material_id = m.mst_material_id AND o.branch_id <> branch_id), 0) AS branch_stock,
             IFNULL((SELECT SUM(o.stock) FROM trn_spare_stock o WHERE o.adm_dealer_id = dealer_id
                      AND o.mst_material_id = m.mst_material_id), 0) AS total_stock,
             hs.bin_no, hs.bin_location, m.alt_part_no, fn_rcv_dmy(m.last_effect_date) AS last_effect_date,
             IFNULL(hs.min_stock_qty, 0) AS min_stock_qty,
             ROUND(m.ndp * (1 + IFNULL(m.tax_percent, 0) / 100), 2) AS NdpAndTax, IFNULL(m.tax_percent, 0) AS tax_percent,
             IFNULL(hs.intransit_units, 0) AS Partintransit, m.hsn_code
        FROM tmp_spr_qs t
        JOIN mst_material m ON m.mst_material_id = t.mst_material_id
        LEFT JOIN trn_spare_stock hs ON hs.branch_id = branch_id AND hs.mst_material_id = m.mst_material_id
       ORDER BY m.material_code;
      -- stock at each of the dealer's branches
      SELECT t.mst_material_id AS material_id, IF(b.mst_vendor_id = branch_id, 'Y', 'N') AS is_showroom,
             b.name AS branch_name, IFNULL(s.stock, 0) AS stock, IFNULL(d.name, '') AS district, b.city_name AS city
        FROM tmp_spr_qs t
        JOIN mst_vendor b ON b.adm_dealer_id = dealer_id AND b.is_active = 1
        LEFT JOIN trn_spare_stock s ON s.branch_id = b.mst_vendor_id AND s.mst_material_id = t.mst_material_id
        LEFT JOIN mst_district d ON d.mst_district_id = b.mst_district_id
       ORDER BY t.mst_material_id, b.mst_vendor_id;
      -- recent receipts at this branch; balance = received less returned
      SELECT l.mst_material_id AS material_id, g.grn_type, g.grn_no, fn_rcv_dmy(g.grn_date) AS grn_date, l.invoice_qty AS grn_qty,
             l.invoice_qty - IFNULL((SELECT SUM(r.qty) FROM trn_purchase_return_order_line r WHERE r.inward_line_id = l.trn_inward_line_id), 0) AS balance_qty,
             IFNULL(l.sell_price, l.ndp) AS sell_price
        FROM tmp_spr_qs t
        JOIN trn_inward_line l ON l.mst_material_id = t.mst_material_id
        JOIN trn_inward g ON g.trn_inward_id = l.inward_id AND g.branch_id = branch_id
       ORDER BY g.grn_date DESC, g.trn_inward_id DESC;
      -- recent issues (sales and transfers) from this branch
      SELECT l.mst_material_id AS material_id, i.invoice_no, fn_rcv_dmy(i.invoice_date) AS invoice_date,
             IFNULL(c.ref_list_name, '') AS invoice_type, l.qty AS invoice_qty
        FROM tmp_spr_qs t
        JOIN trn_sale_invoice_line l ON l.mst_material_id = t.mst_material_id
        JOIN trn_sale_invoice i ON i.trn_sale_invoice_id = l.sale_invoice_id AND i.branch_id = branch_id AND i.is_performa = 'N'
        LEFT JOIN adm_reference_list c ON c.ref_list_id = i.invoice_category
       ORDER BY i.invoice_date DESC, i.trn_sale_invoice_id DESC;
    END IF;
    DROP TEMPORARY TABLE IF EXISTS tmp_spr_qs;
  END IF;
END $$

-- Older part lookup (Spares/GetSparePart): parts whose number, alternate number, name or
-- description matches spare_part_code, with prices, tax and the branch's stock. in_stock Y keeps
-- parts in stock at the branch; is_machinery Y/N keeps machinery or tractor parts (any when not
-- given); max_order_qty is the caller's max_ord_qty. Result: 1 (no rows when none match),
-- -1 invalid user, -2 part code/name missing. The repository maps every row whatever its result,
-- so a failure row carries all the columns.
DROP PROCEDURE IF EXISTS usp_api_spare_part_get $$
CREATE PROCEDURE usp_api_spare_part_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN spare_part_code VARCHAR(200), IN in_stock VARCHAR(10), IN is_machinery VARCHAR(10), IN max_ord_qty INT)
BEGIN
  DECLARE v_like VARCHAR(210);
  DECLARE v_result INT DEFAULT 1;
  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SET v_result = -1;
  ELSEIF TRIM(IFNULL(spare_part_code, '')) = '' THEN
    SET v_result = -2;
  END IF;
  IF v_result < 0 THEN
    SELECT v_result AS result, NULL AS spare_part_id, NULL AS supplier_name, NULL AS part_description, NULL AS part_no,
           NULL AS mrp, NULL AS selling_price, NULL AS ndp, NULL AS stock_units, NULL AS hsn_code, NULL AS tax_percent,
           NULL AS min_order_qty, NULL AS max_order_qty, NULL AS bin_no, NULL AS bin_location, NULL AS min_stock_qty, NULL AS NdpAndTax;
  ELSE
    SET v_like = CONCAT('%', TRIM(spare_part_code), '%');
    SELECT 1 AS result, m.mst_material_id AS spare_part_id, co.name AS supplier_name, m.name AS part_description,
           m.material_code AS part_no, m.mrp, m.sell_price AS selling_price, m.ndp, fn_spr_stock(branch_id, m.mst_material_id) AS stock_units,
           m.hsn_code, IFNULL(m.tax_percent, 0) AS tax_percent, m.min_order_qty,
           IFNULL(max_ord_qty, 0) AS max_order_qty, s.bin_no, s.bin_location, IFNULL(s.min_stock_qty, 0) AS min_stock_qty,
           ROUND(m.ndp * (1 + IFNULL(m.tax_percent, 0) / 100), 2) AS NdpAndTax
      FROM mst_material m
      LEFT JOIN adm_company co ON co.adm_company_id = m.adm_company_id
      LEFT JOIN trn_spare_stock s ON s.branch_id = branch_id AND s.mst_material_id = m.mst_material_id
     WHERE m.adm_company_id = company_id AND m.material_type = 'SPARE' AND m.is_active = 1
       AND (IFNULL(is_machinery, '') NOT IN ('Y', 'N') OR m.is_machinery = is_machinery)
       AND (IFNULL(in_stock, '') <> 'Y' OR fn_spr_stock(branch_id, m.mst_material_id) > 0)
       AND (m.material_code LIKE v_like OR IFNULL(m.alt_part_no, '') LIKE v_like OR m.name LIKE v_like OR IFNULL(m.description, '') LIKE v_like)
     ORDER BY m.material_code;
  END IF;
END $$

-- ---------------------------------------------------------------------------------------------
-- Counter-sale customers
-- ---------------------------------------------------------------------------------------------

DROP PROCEDURE IF EXISTS usp_api_search_customer $$
CREATE PROCEDURE usp_api_search_customer(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN search VARCHAR(200))
BEGIN
  DECLARE v_like VARCHAR(210);
  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSEIF TRIM(IFNULL(search, '')) = '' THEN
    SELECT -2 AS result;
  ELSE
    SET v_like = CONCAT('%', TRIM(search), '%');
    IF NOT EXISTS (SELECT 1 FROM mst_customer c WHERE c.adm_dealer_id = dealer_id AND c.is_active = 1
                     AND (c.customer_name LIKE v_like OR c.mob_number LIKE v_like)) THEN
      SELECT 0 AS result;
    ELSE
      SELECT 1 AS result, c.mst_customer_id, c.customer_name, c.father_name, c.mob_number,
             c.customer_type_id, IFNULL(ct.ref_list_name, '') AS customer_type,
             c.customer_loyalty_id, IFNULL(cl.ref_list_name, '') AS customer_loyalty,
             c.mst_state_id, IFNULL(s.name, '') AS state, c.mst_district_id, IFNULL(d.name, '') AS district,
             c.mst_tehsil_id, IFNULL(t.name, '') AS tehsil, c.mst_village_id, IFNULL(v.name, '') AS village,
             CONCAT(IFNULL(sa.cnt, 0), ' invoice(s) in ', fn_psl_fin_year(NOW())) AS sale_text,
             c.gstin_number AS GSTINNumber, IFNULL(sa.amt, 0) AS sale_amount
        FROM mst_customer c
        LEFT JOIN adm_reference_list ct ON ct.ref_list_id = c.customer_type_id
        LEFT JOIN adm_reference_list cl ON cl.ref_list_id = c.customer_loyalty_id
        LEFT JOIN mst_state s ON s.mst_state_id = c.mst_state_id
        LEFT JOIN mst_district d ON d.mst_district_id = c.mst_district_id
        LEFT JOIN mst_tehsil t ON t.mst_tehsil_id = c.mst_tehsil_id
        LEFT JOIN mst_village v ON v.mst_village_id = c.mst_village_id
        LEFT JOIN (SELECT i.mst_customer_id, COUNT(*) AS cnt, SUM(i.grand_total) AS amt
                     FROM trn_sale_invoice i
                    WHERE i.adm_dealer_id = dealer_id AND i.is_performa = 'N' AND i.invoice_category IS NOT NULL
                      AND fn_psl_fin_year(i.invoice_date) = fn_psl_fin_year(NOW())
                    GROUP BY i.mst_customer_id) sa ON sa.mst_customer_id = c.mst_customer_id
       WHERE c.adm_dealer_id = dealer_id AND c.is_active = 1
         AND (c.customer_name LIKE v_like OR c.mob_number LIKE v_like)
       ORDER BY c.customer_name, c.mst_customer_id;
    END IF;
  END IF;
END $$

-- Saves a new customer (customer_id 0) or updates one of the dealer's. Result: the customer id,
-- -1 invalid user, -2 invalid customer type, -3 invalid loyalty, 0 with a message otherwise.
DROP PROCEDURE IF EXISTS usp_api_save_spare_customer $$
CREATE PROCEDURE usp_api_save_spare_customer(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN customer_id INT, IN customer_name VARCHAR(200), IN father_name VARCHAR(200), IN mobile_no VARCHAR(20),
  IN state_id INT, IN district_id INT, IN tehsil_id INT, IN village_id INT, IN customer_type_id INT, IN loyalty_id INT,
  IN GstIn VARCHAR(20))
BEGIN
  DECLARE v_id INT;
  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result, 'Invalid user' AS message;
  ELSEIF NOT EXISTS (SELECT 1 FROM adm_reference_list r WHERE r.ref_list_id = customer_type_id AND r.ref_code = 'CUSTOMER_TYPE' AND r.is_active = 1) THEN
    SELECT -2 AS result, 'Invalid Customer Type' AS message;
  ELSEIF NOT EXISTS (SELECT 1 FROM adm_reference_list r WHERE r.ref_list_id = loyalty_id AND r.ref_code = 'CUSTOMER_LOYALTY' AND r.is_active = 1) THEN
    SELECT -3 AS result, 'Invalid Customer Loyalty' AS message;
  ELSEIF NOT EXISTS (SELECT 1 FROM mst_village v JOIN mst_tehsil t ON t.mst_tehsil_id = v.mst_tehsil_id
                       JOIN mst_district d ON d.mst_district_id = t.mst_district_id
                      WHERE v.mst_village_id = village_id AND t.mst_tehsil_id = tehsil_id
                        AND d.mst_district_id = district_id AND d.mst_state_id = state_id) THEN
    SELECT 0 AS result, 'Invalid State/District/Tehsil/Village' AS message;
  ELSEIF TRIM(mobile_no) NOT REGEXP '^[0-9]{10}$' THEN
    SELECT 0 AS result, 'Invalid Mobile Number' AS message;
  ELSEIF IFNULL(customer_id, 0) > 0 AND NOT EXISTS (SELECT 1 FROM mst_customer c WHERE c.mst_customer_id = customer_id AND c.adm_dealer_id = dealer_id) THEN
    SELECT 0 AS result, 'Invalid Customer' AS message;
  ELSEIF EXISTS (SELECT 1 FROM mst_customer c WHERE c.adm_dealer_id = dealer_id AND c.mob_number = TRIM(mobile_no)
                    AND c.is_active = 1 AND c.mst_customer_id <> IFNULL(customer_id, 0)) THEN
    SELECT 0 AS result, 'Customer with this Mobile Number already exists' AS message;
  ELSEIF IFNULL(customer_id, 0) > 0 THEN
    UPDATE mst_customer c
       SET c.customer_name = TRIM(customer_name), c.father_name = father_name, c.mob_number = TRIM(mobile_no),
           c.mst_state_id = state_id, c.mst_district_id = district_id, c.mst_tehsil_id = tehsil_id, c.mst_village_id = village_id,
           c.customer_type_id = customer_type_id, c.customer_loyalty_id = loyalty_id, c.gstin_number = NULLIF(TRIM(GstIn), ''),
           c.pincode = (SELECT v.pincode FROM mst_village v WHERE v.mst_village_id = village_id),
           c.u_by = user_id, c.u_time = NOW()
     WHERE c.mst_customer_id = customer_id;
    SELECT customer_id AS result, 'Customer updated' AS message;
  ELSE
    INSERT INTO mst_customer (adm_company_id, adm_dealer_id, branch_id, customer_name, father_name, mob_number, customer_type_id,
      customer_loyalty_id, mst_state_id, mst_district_id, mst_tehsil_id, mst_village_id, pincode, gstin_number, c_by)
    SELECT company_id, dealer_id, branch_id, TRIM(customer_name), father_name, TRIM(mobile_no), customer_type_id,
           loyalty_id, state_id, district_id, tehsil_id, village_id, v.pincode, NULLIF(TRIM(GstIn), ''), user_id
      FROM mst_village v WHERE v.mst_village_id = village_id;
    SET v_id = LAST_INSERT_ID();
    SELECT v_id AS result, 'Customer saved' AS message;
  END IF;
END $$

-- ---------------------------------------------------------------------------------------------
-- Job-card search (tractor and machinery job cards the spares desk bills against)
-- ---------------------------------------------------------------------------------------------

-- Finds the job cards into tmp_spr_jc. search_by: jn job card no, ch chassis, cn customer name,
-- mn mobile, jd job card date; none lists the branch's open job cards. p_code: 1 found or none,
-- 2 search text missing, 3 unknown criterion
DROP PROCEDURE IF EXISTS spr_find_jobcards $$
CREATE PROCEDURE spr_find_jobcards(IN p_branch INT, IN p_dealer INT, IN p_machinery CHAR(1), IN p_by VARCHAR(10),
  IN p_search VARCHAR(200), IN p_warranty VARCHAR(5), IN p_wtype INT, IN p_from VARCHAR(30), IN p_to VARCHAR(30), OUT p_code INT)
BEGIN
  DECLARE v_by VARCHAR(10);
  DECLARE v_s VARCHAR(200);
  SET v_by = LOWER(TRIM(IFNULL(p_by, '')));
  SET v_s = TRIM(IFNULL(p_search, ''));
  DROP TEMPORARY TABLE IF EXISTS tmp_spr_jc;
  CREATE TEMPORARY TABLE tmp_spr_jc (srv_jobcard_id INT PRIMARY KEY);
  IF v_by <> '' AND v_s = '' THEN
    SET p_code = 2;
  ELSEIF v_by NOT IN ('', 'jn', 'ch', 'cn', 'mn', 'jd') THEN
    SET p_code = 3;
  ELSE
    SET p_code = 1;
    INSERT INTO tmp_spr_jc (srv_jobcard_id)
    SELECT j.srv_jobcard_id
      FROM srv_jobcard j
      LEFT JOIN mst_customer c ON c.mst_customer_id = j.cust_id
     WHERE j.adm_dealer_id = p_dealer AND j.branch_id = p_branch AND j.is_machinery = IF(p_machinery = 'Y', 1, 0)
       AND (IFNULL(p_warranty, '') = '' OR j.is_warranty = p_warranty)
       AND (IFNULL(p_wtype, 0) = 0 OR j.warranty_type_id = p_wtype)
       AND (fn_spr_json_date(p_from) IS NULL OR j.job_date >= fn_spr_json_date(p_from))
       AND (fn_spr_json_date(p_to) IS NULL OR j.job_date < fn_spr_json_date(p_to) + INTERVAL 1 DAY)
       AND CASE v_by
             WHEN '' THEN j.jobcard_status NOT IN ('C', 'P', 'I')
             WHEN 'jn' THEN j.jobcard_no LIKE CONCAT('%', v_s, '%')
             WHEN 'ch' THEN j.chasis_no LIKE CONCAT('%', v_s, '%')
             WHEN 'cn' THEN c.customer_name LIKE CONCAT('%', v_s, '%')
             WHEN 'mn' THEN c.mob_number LIKE CONCAT('%', v_s, '%')
             WHEN 'jd' THEN DATE(j.job_date) = DATE(fn_spr_json_date(v_s))
           END;
  END IF;
END $$

-- The six result sets of a job-card search: job cards, parts, jobs, complaints, observations, photos
DROP PROCEDURE IF EXISTS spr_jobcard_sets $$
CREATE PROCEDURE spr_jobcard_sets(IN p_result INT, IN p_branch INT)
BEGIN
  SELECT p_result AS result, j.srv_jobcard_id, j.jobcard_no, IFNULL(c.customer_name, '') AS customer_name, j.chasis_no,
         IFNULL(mo.name, '') AS model, IFNULL(c.mob_number, '') AS mob_number, fn_rcv_dmy(j.job_date) AS jobcard_date,
         fn_rcv_dmy(ch.sale_date) AS awdd_date, IFNULL(d.name, '') AS customer_district, IFNULL(v.name, '') AS customer_village,
         IFNULL(j.opr_failure_time_id, 0) AS failure_operation_id, fn_rcv_dmy(j.failure_date) AS failure_date,
         IFNULL(j.failure_hours, 0) AS failure_hours, IFNULL(j.hours_driven, 0) AS hours_driven,
         IFNULL(j.service_type_id, 0) AS service_type_id, IFNULL(j.service_subtype_id, 0) AS service_subtype_id,
         IFNULL(j.defect_type, 0) AS defect_type, IF(ch.chassis_id IS NULL, 0, 1) AS isvalidChasisNo,
         fn_rcv_dmy(j.jobcard_close_date) AS jobcard_close_date, IF(j.is_warranty = 'Y', 1, 0) AS isClaimAllowed,
         IF(j.is_pdi = 'Y', 1, 0) AS isPDIJobCard
    FROM tmp_spr_jc t
    JOIN srv_jobcard j ON j.srv_jobcard_id = t.srv_jobcard_id
    LEFT JOIN mst_customer c ON c.mst_customer_id = j.cust_id
    LEFT JOIN mst_model mo ON mo.mst_model_id = j.mst_model_id
    LEFT JOIN trn_chassis ch ON ch.chasis_no = j.chasis_no
    LEFT JOIN mst_district d ON d.mst_district_id = c.mst_district_id
    LEFT JOIN mst_village v ON v.mst_village_id = c.mst_village_id
   ORDER BY j.job_date DESC, j.srv_jobcard_id DESC;

  SELECT p.jobcard_id AS jobcard_id, p.srv_jobcard_part_dtl_id, p.part_id AS part_id, co.name AS supplier_name,
         m.material_code AS part_no, m.name AS part_description, p.qty, IFNULL(p.mrp, m.mrp) AS mrp,
         IFNULL(p.sell_price, m.sell_price) AS sell_price, m.hsn_code, IFNULL(m.tax_percent, 0) AS tax_percent,
         s.bin_no, s.bin_location, IFNULL(s.stock, 0) AS stock_units,
         IFNULL(p.total_amount, p.qty * IFNULL(p.sell_price, m.sell_price)) AS total_amount
    FROM tmp_spr_jc t
    JOIN srv_jobcard_part_dtl p ON p.jobcard_id = t.srv_jobcard_id
    JOIN mst_material m ON m.mst_material_id = p.part_id
    LEFT JOIN adm_company co ON co.adm_company_id = m.adm_company_id
    LEFT JOIN trn_spare_stock s ON s.branch_id = p_branch AND s.mst_material_id = p.part_id;

  SELECT b.jobcard_id AS jobcard_id, b.srv_jobcard_job_dtl_id, b.operation_code_id, b.job_description_id, b.units,
         b.job_rate, b.is_fixed, b.disc_value, b.disc_amount, b.total_amount, b.tax_id, b.tax_amount, b.bill_to,
         b.tax_percent, b.is_fixed_rate, b.default_rate, b.hours, b.sac_code, b.default_bill_to
    FROM tmp_spr_jc t JOIN srv_jobcard_job_dtl b ON b.jobcard_id = t.srv_jobcard_id;

  SELECT k.jobcard_id AS jobcard_id, k.is_cust_complaint, k.jobcard_complaint_id AS jobcard_complaint_id,
         k.jobcard_complaint_id AS complaint_id, 0 AS complaint_group_id, IFNULL(g.name, '') AS compl_group,
         k.complaint_desc AS compl_description, k.repeat_compl AS repeat_compl,
         0 AS cust_complaint_group_id, k.jobcard_complaint_id AS cust_complaint_id,
         IFNULL(g.name, '') AS customer_complaint_group, k.complaint_desc AS customer_complaint,
         o.jobcard_observation_id AS jobcard_observation_id, o.jobcard_observation_id AS act_complaint_id,
         o.act_complaint_desc AS actual_complaint, o.jobcard_observation_id AS observation_id, o.observation_desc AS observation, o.remarks
    FROM tmp_spr_jc t
    JOIN srv_jobcard_complaint k ON k.jobcard_id = t.srv_jobcard_id
    LEFT JOIN srv_mst_complaint_group g ON g.complaint_group_id = k.complaint_group_id
    LEFT JOIN srv_jobcard_observation o ON o.jobcard_observation_id =
         (SELECT MIN(o2.jobcard_observation_id) FROM srv_jobcard_observation o2 WHERE o2.jobcard_complaint_id = k.jobcard_complaint_id);

  SELECT k.jobcard_id AS jobcard_id, k.jobcard_complaint_id AS jobcard_complaint_id,
         o.jobcard_observation_id AS jobcard_observation_id, o.jobcard_observation_id AS act_complaint_id,
         o.act_complaint_desc AS actual_complaint, o.jobcard_observation_id AS observation_id, o.observation_desc AS observation, o.remarks
    FROM tmp_spr_jc t
    JOIN srv_jobcard_complaint k ON k.jobcard_id = t.srv_jobcard_id
    JOIN srv_jobcard_observation o ON o.jobcard_complaint_id = k.jobcard_complaint_id;

  SELECT f.jobcard_id AS jobcard_id, IFNULL(f.jobcard_complaint_id, 0) AS jobcard_complaint_id,
         f.srv_jobcard_file_id, f.image_name
    FROM tmp_spr_jc t JOIN srv_jobcard_file f ON f.jobcard_id = t.srv_jobcard_id;
END $$

-- Tractor job cards. Result: 1 found, 0 none, -1 invalid user, -2 search text missing, -3 criterion
DROP PROCEDURE IF EXISTS usp_api_search_jobcard $$
CREATE PROCEDURE usp_api_search_jobcard(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN search_by VARCHAR(10), IN search VARCHAR(200), IN is_warranty VARCHAR(5), IN warranty_type INT,
  IN from_date VARCHAR(30), IN to_date VARCHAR(30))
BEGIN
  DECLARE v_code INT;
  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSE
    CALL spr_find_jobcards(branch_id, dealer_id, 'N', search_by, search, is_warranty, warranty_type, from_date, to_date, v_code);
    IF v_code = 2 THEN SELECT -2 AS result;
    ELSEIF v_code = 3 THEN SELECT -3 AS result;
    ELSEIF NOT EXISTS (SELECT 1 FROM tmp_spr_jc) THEN SELECT 0 AS result;
    ELSE CALL spr_jobcard_sets(1, branch_id);
    END IF;
    DROP TEMPORARY TABLE IF EXISTS tmp_spr_jc;
  END IF;
END $$

-- Machinery job cards; the caller compares with Common.ResponseCode (-2 invalid user, -4 search
-- text missing, -5 criterion)
DROP PROCEDURE IF EXISTS usp_api_search_jobcard_machinery $$
CREATE PROCEDURE usp_api_search_jobcard_machinery(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN search_by VARCHAR(10), IN search VARCHAR(200), IN is_warranty VARCHAR(5), IN warranty_type INT,
  IN from_date VARCHAR(30), IN to_date VARCHAR(30))
BEGIN
  DECLARE v_code INT;
  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SELECT -2 AS result;
  ELSE
    CALL spr_find_jobcards(branch_id, dealer_id, 'Y', search_by, search, is_warranty, warranty_type, from_date, to_date, v_code);
    IF v_code = 2 THEN SELECT -4 AS result;
    ELSEIF v_code = 3 THEN SELECT -5 AS result;
    ELSEIF NOT EXISTS (SELECT 1 FROM tmp_spr_jc) THEN SELECT 0 AS result;
    ELSE CALL spr_jobcard_sets(1, branch_id);
    END IF;
    DROP TEMPORARY TABLE IF EXISTS tmp_spr_jc;
  END IF;
END $$

DELIMITER ;

DELIMITER $$

-- ---------------------------------------------------------------------------------------------
-- Spare orders to the OEM
-- ---------------------------------------------------------------------------------------------

-- Lapsed quantity of an order line still open: what the OEM did not confirm on a lapsed line,
-- less what later orders (not deleted) ordered again against it
DROP FUNCTION IF EXISTS fn_spr_lapse_open $$
CREATE FUNCTION fn_spr_lapse_open(p_line INT) RETURNS INT READS SQL DATA
BEGIN
  DECLARE v INT;
  SELECT IF(l.is_lapsed = 'Y', l.qty - IFNULL(l.confirm_qty, 0), 0)
         - IFNULL((SELECT SUM(r.qty) FROM trn_purchase_order_line r JOIN trn_purchase_order ro ON ro.trn_purchase_order_id = r.purchase_order_id
                    WHERE r.lapse_id = l.trn_purchase_order_line_id AND ro.doc_status <> 'DL'), 0)
    INTO v FROM trn_purchase_order_line l WHERE l.trn_purchase_order_line_id = p_line;
  RETURN GREATEST(IFNULL(v, 0), 0);
END $$

-- Quantity of a material the OEM has invoiced against an order
DROP FUNCTION IF EXISTS fn_spr_oem_invoiced $$
CREATE FUNCTION fn_spr_oem_invoiced(p_order INT, p_material INT) RETURNS INT READS SQL DATA
BEGIN
  RETURN IFNULL((SELECT SUM(il.qty) FROM spr_oem_invoice i JOIN spr_oem_invoice_line il ON il.oem_invoice_id = i.spr_oem_invoice_id
                  WHERE i.purchase_order_id = p_order AND il.mst_material_id = p_material), 0);
END $$

-- Saves a batch of orders (tbl_order / tbl_order_line as JSON). New orders are numbered; an order
-- already synced (same sync_id for the dealer) or given by id is updated while it is a draft.
-- Result set 1: result (1, -1 invalid user, -55 part not orderable, -56 date after today, -99);
-- result set 2: one row per order.
DROP PROCEDURE IF EXISTS usp_api_spare_order_ins_upd_get_landing_fm $$
CREATE PROCEDURE usp_api_spare_order_ins_upd_get_landing_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_order LONGTEXT, IN tbl_order_line LONGTEXT, IN is_machinery VARCHAR(5))
proc: BEGIN
  DECLARE v_n, v_i, v_id, v_lines, v_qty INT;
  DECLARE v_sync BIGINT;
  DECLARE v_order_id INT;
  DECLARE v_type VARCHAR(10);
  DECLARE v_status VARCHAR(5);
  DECLARE v_date DATETIME;
  DECLARE v_no VARCHAR(40);
  DECLARE v_total DECIMAL(18,2);
  DECLARE v_row LONGTEXT;
  DECLARE v_msg VARCHAR(200);
  DECLARE v_ok INT;
  DECLARE EXIT HANDLER FOR SQLEXCEPTION
  BEGIN
    ROLLBACK;
    SELECT -99 AS result;
  END;

  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
    LEAVE proc;
  END IF;

  DROP TEMPORARY TABLE IF EXISTS tmp_spr_ol;
  CREATE TEMPORARY TABLE tmp_spr_ol AS
    SELECT * FROM JSON_TABLE(IFNULL(tbl_order_line, '[]'), '$[*]' COLUMNS (
      spare_order_id INT PATH '$.spare_order_id', sync_id BIGINT PATH '$.sync_id', lapse_id INT PATH '$.lapse_id',
      material_id INT PATH '$.material_id', qty INT PATH '$.qty', ndp DECIMAL(18,2) PATH '$.ndp',
      sellprice VARCHAR(40) PATH '$.sellprice', mrp DECIMAL(18,2) PATH '$.mrp', line_net_amount DECIMAL(18,2) PATH '$.line_net_amount')) j;

  -- every part must be an orderable spare of the company (machinery spares on machinery orders)
  IF EXISTS (SELECT 1 FROM tmp_spr_ol l LEFT JOIN mst_material m ON m.mst_material_id = l.material_id
              WHERE m.mst_material_id IS NULL OR m.material_type <> 'SPARE' OR m.is_active = 0 OR m.is_orderable = 0
                 OR m.adm_company_id <> company_id OR IFNULL(l.qty, 0) <= 0) THEN
    SELECT -55 AS result;
    LEAVE proc;
  END IF;
  IF EXISTS (SELECT 1 FROM JSON_TABLE(IFNULL(tbl_order, '[]'), '$[*]' COLUMNS (order_date VARCHAR(40) PATH '$.order_date')) o
              WHERE DATE(fn_spr_json_date(o.order_date)) > CURDATE()) THEN
    SELECT -56 AS result;
    LEAVE proc;
  END IF;

  DROP TEMPORARY TABLE IF EXISTS tmp_spr_or;
  CREATE TEMPORARY TABLE tmp_spr_or (seq INT, result INT, sync_id BIGINT, spare_order_id INT, spare_order_no VARCHAR(40),
    order_status VARCHAR(5), order_type VARCHAR(100), order_type_code VARCHAR(10), status INT, message VARCHAR(200),
    total_line INT, grand_total DECIMAL(18,2));

  START TRANSACTION;
  SET v_n = JSON_LENGTH(IFNULL(tbl_order, '[]'));
  SET v_i = 0;
  WHILE v_i < v_n DO
    SET v_row = JSON_EXTRACT(tbl_order, CONCAT('$[', v_i, ']'));
    SET v_id = IFNULL(CAST(JSON_VALUE(v_row, '$.spare_order_id') AS INT), 0);
    SET v_sync = IFNULL(CAST(JSON_VALUE(v_row, '$.sync_id') AS INT), 0);
    SET v_type = JSON_VALUE(v_row, '$.order_type');
    SET v_status = IF(UPPER(IFNULL(JSON_VALUE(v_row, '$.doc_status'), '')) = 'SU', 'SU', 'DR');
    SET v_date = fn_spr_json_date(JSON_VALUE(v_row, '$.order_date'));
    SET v_ok = 1; SET v_msg = 'Order saved'; SET v_order_id = NULL; SET v_no = NULL;

    IF v_id > 0 THEN
      SELECT o.trn_purchase_order_id INTO v_order_id FROM trn_purchase_order o
       WHERE o.trn_purchase_order_id = v_id AND o.adm_dealer_id = dealer_id LIMIT 1;
    ELSE
      SELECT o.trn_purchase_order_id INTO v_order_id FROM trn_purchase_order o
       WHERE o.sync_id = v_sync AND o.adm_dealer_id = dealer_id AND o.doc_status <> 'DL' LIMIT 1;
    END IF;

    IF NOT EXISTS (SELECT 1 FROM spr_order_type t WHERE t.code = v_type) THEN
      SET v_ok = 0; SET v_msg = 'Invalid Order Type';
    ELSEIF v_id > 0 AND v_order_id IS NULL THEN
      SET v_ok = 0; SET v_msg = 'Invalid Spare Order';
    ELSEIF v_order_id IS NOT NULL AND (SELECT o.doc_status FROM trn_purchase_order o WHERE o.trn_purchase_order_id = v_order_id) <> 'DR' THEN
      SET v_ok = 0; SET v_msg = 'Order already submitted';
    ELSEIF EXISTS (SELECT 1 FROM tmp_spr_ol l WHERE l.spare_order_id = v_id AND l.sync_id = v_sync AND IFNULL(l.lapse_id, 0) > 0
                      AND (l.qty > fn_spr_lapse_open(l.lapse_id) + IFNULL((SELECT SUM(r.qty) FROM trn_purchase_order_line r
                                                                            WHERE r.purchase_order_id = v_order_id AND r.lapse_id = l.lapse_id), 0)
                           OR NOT EXISTS (SELECT 1 FROM trn_purchase_order_line x JOIN trn_purchase_order xo ON xo.trn_purchase_order_id = x.purchase_order_id
                                           WHERE x.trn_purchase_order_line_id = l.lapse_id AND x.mst_material_id = l.material_id AND xo.adm_dealer_id = dealer_id))) THEN
      SET v_ok = 0; SET v_msg = 'Lapse quantity exceeded';
    END IF;

    IF v_ok = 1 THEN
      SELECT COUNT(*), IFNULL(SUM(l.qty), 0), IFNULL(SUM(IFNULL(l.line_net_amount, l.qty * l.ndp)), 0)
        INTO v_lines, v_qty, v_total
        FROM tmp_spr_ol l WHERE l.spare_order_id = v_id AND l.sync_id = v_sync;
      IF v_order_id IS NULL THEN
        CALL spr_next_doc_no(dealer_id, 'SO', v_date, v_no);
        INSERT INTO trn_purchase_order (adm_company_id, adm_dealer_id, branch_id, doc_no, order_type, order_date, vendor_id, plant_code,
          chasis_no, remarks, total_lines, total_qty, transport_type, grand_total, doc_status, sync_id, is_machinery, jobcard_id, c_by)
        VALUES (company_id, dealer_id, branch_id, v_no, v_type, v_date, NULLIF(CAST(JSON_VALUE(v_row, '$.vendor_id') AS INT), 0),
          JSON_VALUE(v_row, '$.plant_code'), JSON_VALUE(v_row, '$.chasis_no'), JSON_VALUE(v_row, '$.remarks'), v_lines, v_qty,
          CAST(JSON_VALUE(v_row, '$.transport_type') AS INT), v_total, v_status, v_sync, IF(UPPER(IFNULL(is_machinery, 'N')) = 'Y', 'Y', 'N'),
          NULLIF(CAST(JSON_VALUE(v_row, '$.jobcard_id') AS INT), 0), user_id);
        SET v_order_id = LAST_INSERT_ID();
      ELSE
        UPDATE trn_purchase_order o
           SET o.order_type = v_type, o.order_date = v_date, o.vendor_id = NULLIF(CAST(JSON_VALUE(v_row, '$.vendor_id') AS INT), 0),
               o.plant_code = JSON_VALUE(v_row, '$.plant_code'), o.chasis_no = JSON_VALUE(v_row, '$.chasis_no'),
               o.remarks = JSON_VALUE(v_row, '$.remarks'), o.total_lines = v_lines, o.total_qty = v_qty,
               o.transport_type = CAST(JSON_VALUE(v_row, '$.transport_type') AS INT), o.grand_total = v_total,
               o.doc_status = v_status, o.jobcard_id = NULLIF(CAST(JSON_VALUE(v_row, '$.jobcard_id') AS INT), 0),
               o.pdf_name = NULL, o.u_by = user_id, o.u_time = NOW()
         WHERE o.trn_purchase_order_id = v_order_id;
        DELETE FROM trn_purchase_order_line WHERE purchase_order_id = v_order_id;
        SET v_msg = 'Order updated';
      END IF;
      INSERT INTO trn_purchase_order_line (purchase_order_id, lapse_id, mst_material_id, qty, ndp, sellprice, mrp, line_net_amount)
      SELECT v_order_id, NULLIF(l.lapse_id, 0), l.material_id, l.qty, l.ndp, CAST(NULLIF(l.sellprice, '') AS DECIMAL(18,2)), l.mrp,
             IFNULL(l.line_net_amount, l.qty * l.ndp)
        FROM tmp_spr_ol l WHERE l.spare_order_id = v_id AND l.sync_id = v_sync;
      IF v_status = 'SU' THEN SET v_msg = 'Order submitted'; END IF;
    END IF;

    INSERT INTO tmp_spr_or (seq, result, sync_id, spare_order_id, spare_order_no, order_status, order_type, order_type_code, status, message, total_line, grand_total)
    SELECT v_i, IF(v_ok = 1, v_order_id, 0), v_sync, IFNULL(o.trn_purchase_order_id, 0), o.doc_no, IF(v_ok = 1, v_status, o.doc_status),
           IFNULL(t.name, ''), v_type, v_ok, v_msg, IFNULL(o.total_lines, 0), IFNULL(o.grand_total, 0)
      FROM (SELECT 1) x
      LEFT JOIN trn_purchase_order o ON o.trn_purchase_order_id = v_order_id
      LEFT JOIN spr_order_type t ON t.code = v_type;
    SET v_i = v_i + 1;
  END WHILE;
  COMMIT;

  SELECT 1 AS result;
  SELECT r.result, r.sync_id, r.spare_order_id, r.spare_order_no, r.order_status, r.order_type, r.order_type_code, r.status, r.message,
         d.code AS dealer_code, IFNULL(od.outstanding_amount, 0) AS dealer_final_outstanding_amount, r.total_line, r.grand_total
    FROM tmp_spr_or r
    JOIN adm_dealer d ON d.adm_dealer_id = dealer_id
    LEFT JOIN spr_dealer_outstanding od ON od.adm_dealer_id = dealer_id
   ORDER BY r.seq;
  DROP TEMPORARY TABLE IF EXISTS tmp_spr_or;
  DROP TEMPORARY TABLE IF EXISTS tmp_spr_ol;
END $$

-- Deletes a draft order (submitted orders stay). Result 1 and its number, -1 invalid user, -2 no
-- such draft.
DROP PROCEDURE IF EXISTS usp_api_delete_spare_order $$
CREATE PROCEDURE usp_api_delete_spare_order(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN spare_order_id INT)
BEGIN
  DECLARE v_no VARCHAR(40);
  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result, '' AS order_no;
  ELSE
    SELECT o.doc_no INTO v_no FROM trn_purchase_order o
     WHERE o.trn_purchase_order_id = spare_order_id AND o.adm_dealer_id = dealer_id AND o.doc_status = 'DR';
    IF v_no IS NULL THEN
      SELECT -2 AS result, '' AS order_no;
    ELSE
      UPDATE trn_purchase_order o SET o.doc_status = 'DL', o.u_by = user_id, o.u_time = NOW()
       WHERE o.trn_purchase_order_id = spare_order_id;
      SELECT 1 AS result, CONCAT('Spare Order ', v_no, ' deleted') AS order_no;
    END IF;
  END IF;
END $$

-- Orders of the dealer's branch, with their lines
DROP PROCEDURE IF EXISTS usp_api_get_spare_orders_fm $$
CREATE PROCEDURE usp_api_get_spare_orders_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date DATETIME, IN to_date DATETIME, IN order_type VARCHAR(10), IN order_date DATETIME, IN order_no VARCHAR(40),
  IN is_machinery VARCHAR(5))
BEGIN
  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 1 THEN
    DROP TEMPORARY TABLE IF EXISTS tmp_spr_po;
    CREATE TEMPORARY TABLE tmp_spr_po AS
      SELECT o.trn_purchase_order_id FROM trn_purchase_order o
       WHERE o.adm_dealer_id = dealer_id AND o.branch_id = branch_id AND o.doc_status <> 'DL'
         AND (is_machinery IS NULL OR is_machinery = '' OR o.is_machinery = UPPER(is_machinery))
         AND (from_date IS NULL OR o.order_date >= DATE(from_date))
         AND (to_date IS NULL OR o.order_date < DATE(to_date) + INTERVAL 1 DAY)
         AND (order_type IS NULL OR order_type = '' OR o.order_type = order_type)
         AND (order_date IS NULL OR DATE(o.order_date) = DATE(order_date))
         AND (order_no IS NULL OR order_no = '' OR o.doc_no LIKE CONCAT('%', order_no, '%'));
    IF EXISTS (SELECT 1 FROM tmp_spr_po) THEN
      SELECT o.trn_purchase_order_id, o.doc_no, o.order_type, IFNULL(t.name, '') AS order_type_name, fn_rcv_dmy(o.order_date) AS order_date,
             IFNULL(o.transport_type, 0) AS transport_type, IFNULL(tt.name, '') AS transport_type_name,
             IFNULL(o.vendor_id, 0) AS vendor_id, co.name AS vendor_name, o.doc_status AS order_status, o.grand_total,
             o.total_lines, o.total_qty, o.chasis_no, o.sap_order_no, IFNULL(o.jobcard_id, 0) AS jobcard_id,
             IFNULL(j.jobcard_no, '') AS jobcard_no, o.is_machinery
        FROM tmp_spr_po p JOIN trn_purchase_order o ON o.trn_purchase_order_id = p.trn_purchase_order_id
        LEFT JOIN srv_jobcard j ON j.srv_jobcard_id = o.jobcard_id
        LEFT JOIN spr_order_type t ON t.code = o.order_type
        LEFT JOIN spr_transport_type tt ON tt.spr_transport_type_id = o.transport_type
        LEFT JOIN adm_company co ON co.adm_company_id = o.adm_company_id
       ORDER BY o.order_date DESC, o.trn_purchase_order_id DESC;
      SELECT l.purchase_order_id, l.mst_material_id AS material_id, m.material_code, m.name AS material_name,
             m.description AS material_description, l.qty, l.ndp, l.sellprice, l.mrp, co.name AS vendor_name, l.line_net_amount,
             m.min_order_qty, fn_spr_stock(branch_id, l.mst_material_id) AS stock_units,
             ROUND(l.ndp * (1 + IFNULL(m.tax_percent, 0) / 100), 2) AS NdpAndTax
        FROM tmp_spr_po p JOIN trn_purchase_order_line l ON l.purchase_order_id = p.trn_purchase_order_id
        JOIN mst_material m ON m.mst_material_id = l.mst_material_id
        LEFT JOIN adm_company co ON co.adm_company_id = m.adm_company_id
       ORDER BY l.trn_purchase_order_line_id;
    END IF;
    DROP TEMPORARY TABLE IF EXISTS tmp_spr_po;
  END IF;
END $$

-- The older app's order save (SaveSpareOrder): the same batch save; its orders also name a job card
DROP PROCEDURE IF EXISTS usp_api_spare_order_ins_upd_get_landing $$
CREATE PROCEDURE usp_api_spare_order_ins_upd_get_landing(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_order LONGTEXT, IN tbl_order_line LONGTEXT, IN is_machinery VARCHAR(5))
BEGIN
  CALL usp_api_spare_order_ins_upd_get_landing_fm(user_id, branch_id, dealer_id, company_id, tbl_order, tbl_order_line, is_machinery);
END $$

-- The older app's order list (GetSpareOrders), under the name its repository calls
DROP PROCEDURE IF EXISTS cc $$
CREATE PROCEDURE cc(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date DATETIME, IN to_date DATETIME, IN order_type VARCHAR(10), IN order_date DATETIME, IN order_no VARCHAR(40),
  IN is_machinery VARCHAR(5))
BEGIN
  CALL usp_api_get_spare_orders_fm(user_id, branch_id, dealer_id, company_id, from_date, to_date, order_type, order_date, order_no, is_machinery);
END $$

-- Orders with lines still open for re-ordering (p_kind L, lapse) or confirmed by the OEM but
-- not yet invoiced (p_kind B, back order); open quantity in lapse_qty
DROP PROCEDURE IF EXISTS spr_open_orders $$
CREATE PROCEDURE spr_open_orders(IN p_kind CHAR(1), IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT,
  IN p_date DATETIME, IN p_no VARCHAR(40), IN p_machinery VARCHAR(5))
BEGIN
  IF fn_spr_valid_user(p_user, p_branch, p_dealer, p_company) = 1 THEN
    DROP TEMPORARY TABLE IF EXISTS tmp_spr_open;
    CREATE TEMPORARY TABLE tmp_spr_open AS
      SELECT l.trn_purchase_order_line_id, l.purchase_order_id,
             IF(p_kind = 'L', fn_spr_lapse_open(l.trn_purchase_order_line_id),
                GREATEST(IFNULL(l.confirm_qty, 0) - fn_spr_oem_invoiced(l.purchase_order_id, l.mst_material_id), 0)) AS open_qty,
             fn_spr_oem_invoiced(l.purchase_order_id, l.mst_material_id) AS received_qty
        FROM trn_purchase_order o JOIN trn_purchase_order_line l ON l.purchase_order_id = o.trn_purchase_order_id
       WHERE o.adm_dealer_id = p_dealer AND o.branch_id = p_branch AND o.doc_status = 'SU'
         AND (p_machinery IS NULL OR p_machinery = '' OR o.is_machinery = UPPER(p_machinery))
         AND (p_date IS NULL OR DATE(o.order_date) = DATE(p_date))
         AND (p_no IS NULL OR p_no = '' OR o.doc_no LIKE CONCAT('%', p_no, '%'));
    DELETE FROM tmp_spr_open WHERE open_qty <= 0;
    IF EXISTS (SELECT 1 FROM tmp_spr_open) THEN
      SELECT o.trn_purchase_order_id, o.doc_no, o.order_type, IFNULL(t.name, '') AS order_type_name, fn_rcv_dmy(o.order_date) AS order_date,
             IFNULL(o.transport_type, 0) AS transport_type, IFNULL(tt.name, '') AS transport_type_name,
             IFNULL(o.vendor_id, 0) AS vendor_id, co.name AS vendor_name, o.grand_total, o.total_lines, o.total_qty,
             o.chasis_no, o.sap_order_no, x.lapse_qty, x.received_qty, o.is_machinery
        FROM (SELECT s.purchase_order_id, SUM(s.open_qty) AS lapse_qty, SUM(s.received_qty) AS received_qty
                FROM tmp_spr_open s GROUP BY s.purchase_order_id) x
        JOIN trn_purchase_order o ON o.trn_purchase_order_id = x.purchase_order_id
        LEFT JOIN spr_order_type t ON t.code = o.order_type
        LEFT JOIN spr_transport_type tt ON tt.spr_transport_type_id = o.transport_type
        LEFT JOIN adm_company co ON co.adm_company_id = o.adm_company_id
       ORDER BY o.order_date DESC, o.trn_purchase_order_id DESC;
      SELECT l.purchase_order_id, l.trn_purchase_order_line_id AS lapse_id, l.mst_material_id AS material_id, m.material_code,
             m.name AS material_name, m.description AS material_description, l.qty, l.ndp, l.sellprice, l.mrp,
             co.name AS vendor_name, l.line_net_amount, m.min_order_qty, fn_spr_stock(p_branch, l.mst_material_id) AS stock_units,
             s.open_qty AS lapse_qty, ROUND(s.open_qty * l.ndp, 2) AS lapse_amount
        FROM tmp_spr_open s JOIN trn_purchase_order_line l ON l.trn_purchase_order_line_id = s.trn_purchase_order_line_id
        JOIN mst_material m ON m.mst_material_id = l.mst_material_id
        LEFT JOIN adm_company co ON co.adm_company_id = m.adm_company_id
       ORDER BY l.trn_purchase_order_line_id;
    END IF;
    DROP TEMPORARY TABLE IF EXISTS tmp_spr_open;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_spare_get_lapse_orders $$
CREATE PROCEDURE usp_api_spare_get_lapse_orders(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN order_date DATETIME, IN order_no VARCHAR(40), IN is_machinery VARCHAR(5))
BEGIN
  CALL spr_open_orders('L', user_id, branch_id, dealer_id, company_id, order_date, order_no, is_machinery);
END $$

DROP PROCEDURE IF EXISTS usp_api_spare_get_lapse_orders_fm $$
CREATE PROCEDURE usp_api_spare_get_lapse_orders_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN order_date DATETIME, IN order_no VARCHAR(40), IN is_machinery VARCHAR(5))
BEGIN
  CALL spr_open_orders('L', user_id, branch_id, dealer_id, company_id, order_date, order_no, is_machinery);
END $$

DROP PROCEDURE IF EXISTS usp_api_spare_get_back_orders $$
CREATE PROCEDURE usp_api_spare_get_back_orders(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN order_date DATETIME, IN order_no VARCHAR(40), IN is_machinery VARCHAR(5))
BEGIN
  CALL spr_open_orders('B', user_id, branch_id, dealer_id, company_id, order_date, order_no, is_machinery);
END $$

-- Tracking of an order: header with counts, confirmed and not confirmed lines, OEM invoices with
-- their parts, dispatches with their parts
DROP PROCEDURE IF EXISTS spr_order_track $$
CREATE PROCEDURE spr_order_track(IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT, IN p_order INT)
BEGIN
  IF fn_spr_valid_user(p_user, p_branch, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSEIF NOT EXISTS (SELECT 1 FROM trn_purchase_order o WHERE o.trn_purchase_order_id = p_order AND o.adm_dealer_id = p_dealer AND o.doc_status <> 'DL') THEN
    SELECT -2 AS result;
  ELSE
    SELECT 1 AS result, o.trn_purchase_order_id AS order_id, o.doc_no AS order_no, fn_rcv_dmy(o.order_date) AS order_date,
           CASE o.doc_status WHEN 'SU' THEN 'Submitted' ELSE 'Draft' END AS order_status, o.sap_order_no,
           o.total_qty, o.total_lines,
           (SELECT COUNT(*) FROM trn_purchase_order_line l WHERE l.purchase_order_id = o.trn_purchase_order_id AND IFNULL(l.confirm_qty, 0) > 0) AS confirm_items,
           (SELECT COUNT(*) FROM trn_purchase_order_line l WHERE l.purchase_order_id = o.trn_purchase_order_id AND l.confirm_qty IS NOT NULL AND l.confirm_qty < l.qty) AS not_confirm_items,
           (SELECT IFNULL(SUM(l.qty - l.confirm_qty), 0) FROM trn_purchase_order_line l WHERE l.purchase_order_id = o.trn_purchase_order_id AND l.confirm_qty IS NOT NULL AND l.confirm_qty < l.qty) AS not_confirm_qty,
           (SELECT COUNT(*) FROM spr_oem_invoice i JOIN spr_oem_invoice_line il ON il.oem_invoice_id = i.spr_oem_invoice_id WHERE i.purchase_order_id = o.trn_purchase_order_id) AS invoice_items,
           (SELECT IFNULL(SUM(il.qty), 0) FROM spr_oem_invoice i JOIN spr_oem_invoice_line il ON il.oem_invoice_id = i.spr_oem_invoice_id WHERE i.purchase_order_id = o.trn_purchase_order_id) AS invoice_qty,
           (SELECT COUNT(*) FROM spr_oem_invoice i JOIN spr_oem_invoice_line il ON il.oem_invoice_id = i.spr_oem_invoice_id WHERE i.purchase_order_id = o.trn_purchase_order_id AND i.dispatched_date IS NOT NULL) AS dispatch_items,
           (SELECT IFNULL(SUM(il.qty), 0) FROM spr_oem_invoice i JOIN spr_oem_invoice_line il ON il.oem_invoice_id = i.spr_oem_invoice_id WHERE i.purchase_order_id = o.trn_purchase_order_id AND i.dispatched_date IS NOT NULL) AS dispatch_qty,
           (SELECT IFNULL(SUM(l.confirm_qty), 0) FROM trn_purchase_order_line l WHERE l.purchase_order_id = o.trn_purchase_order_id) AS confirm_qty
      FROM trn_purchase_order o WHERE o.trn_purchase_order_id = p_order;
    SELECT m.material_code AS part_no, m.name AS part_desc, l.confirm_qty AS qty
      FROM trn_purchase_order_line l JOIN mst_material m ON m.mst_material_id = l.mst_material_id
     WHERE l.purchase_order_id = p_order AND IFNULL(l.confirm_qty, 0) > 0 ORDER BY l.trn_purchase_order_line_id;
    SELECT m.material_code AS part_no, m.name AS part_desc, l.qty - l.confirm_qty AS qty, IFNULL(l.not_confirm_reason, '') AS reason
      FROM trn_purchase_order_line l JOIN mst_material m ON m.mst_material_id = l.mst_material_id
     WHERE l.purchase_order_id = p_order AND l.confirm_qty IS NOT NULL AND l.confirm_qty < l.qty ORDER BY l.trn_purchase_order_line_id;
    SELECT i.invoice_no, fn_rcv_dmy(i.invoice_date) AS invoice_date, COUNT(il.spr_oem_invoice_line_id) AS items, IFNULL(SUM(il.qty), 0) AS qty
      FROM spr_oem_invoice i LEFT JOIN spr_oem_invoice_line il ON il.oem_invoice_id = i.spr_oem_invoice_id
     WHERE i.purchase_order_id = p_order GROUP BY i.spr_oem_invoice_id, i.invoice_no, i.invoice_date ORDER BY i.invoice_date;
    SELECT i.invoice_no, m.material_code AS part_no, m.name AS part_desc, il.qty
      FROM spr_oem_invoice i JOIN spr_oem_invoice_line il ON il.oem_invoice_id = i.spr_oem_invoice_id
      JOIN mst_material m ON m.mst_material_id = il.mst_material_id
     WHERE i.purchase_order_id = p_order;
    SELECT i.delivery_no, fn_rcv_dmy(i.delivery_date) AS delivery_date, i.invoice_no, fn_rcv_dmy(i.invoice_date) AS invoice_date,
           fn_rcv_dmy(i.dispatched_date) AS dispatched_date, i.transporter_name, i.lr_no, fn_rcv_dmy(i.lr_date) AS lr_date,
           COUNT(il.spr_oem_invoice_line_id) AS items, IFNULL(SUM(il.qty), 0) AS qty
      FROM spr_oem_invoice i LEFT JOIN spr_oem_invoice_line il ON il.oem_invoice_id = i.spr_oem_invoice_id
     WHERE i.purchase_order_id = p_order AND i.dispatched_date IS NOT NULL
     GROUP BY i.spr_oem_invoice_id, i.delivery_no, i.delivery_date, i.invoice_no, i.invoice_date, i.dispatched_date, i.transporter_name, i.lr_no, i.lr_date
     ORDER BY i.dispatched_date;
    SELECT i.invoice_no, m.material_code AS part_no, m.name AS part_desc, il.qty
      FROM spr_oem_invoice i JOIN spr_oem_invoice_line il ON il.oem_invoice_id = i.spr_oem_invoice_id
      JOIN mst_material m ON m.mst_material_id = il.mst_material_id
     WHERE i.purchase_order_id = p_order AND i.dispatched_date IS NOT NULL;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_spare_order_track $$
CREATE PROCEDURE usp_api_spare_order_track(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN order_id INT)
BEGIN
  CALL spr_order_track(user_id, branch_id, dealer_id, company_id, order_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_spare_order_track_fm $$
CREATE PROCEDURE usp_api_spare_order_track_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN order_id INT)
BEGIN
  CALL spr_order_track(user_id, branch_id, dealer_id, company_id, order_id);
END $$

-- Order data for its PDF. Result 1: make the PDF; 0: pdf_name is already made; -1 invalid user;
-- -2 no such order
DROP PROCEDURE IF EXISTS usp_api_get_spare_order_dtl $$
CREATE PROCEDURE usp_api_get_spare_order_dtl(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN order_id INT)
BEGIN
  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result, '' AS pdf_name, '' AS dealer_email;
  ELSEIF NOT EXISTS (SELECT 1 FROM trn_purchase_order o WHERE o.trn_purchase_order_id = order_id AND o.adm_dealer_id = dealer_id AND o.doc_status <> 'DL') THEN
    SELECT -2 AS result, '' AS pdf_name, '' AS dealer_email;
  ELSE
    SELECT IF(IFNULL(o.pdf_name, '') = '', 1, 0) AS result, IFNULL(o.pdf_name, '') AS pdf_name, d.email AS dealer_email,
           d.name AS dealer_name, d.code AS dealer_code, IFNULL(d.gstnumber, '') AS dealer_gst,
           CONCAT_WS(', ', b.address1, b.address2) AS dealer_address, b.city_name AS dealer_location, b.pincode AS dealer_pincode,
           b.phone AS dealer_phone, o.doc_no AS order_no, fn_rcv_dmy(o.order_date) AS order_date, IFNULL(t.name, o.order_type) AS order_type,
           IFNULL(tt.name, '') AS transport_type, co.name AS supplier, co.address1 AS supplier_address1,
           CONCAT_WS(' - ', co.city_name, co.pincode) AS supplier_address2, IFNULL(t.show_chasis, 0) AS show_chasis,
           IFNULL(o.chasis_no, '') AS chasis_no, o.grand_total, CONCAT_WS(' ', u.first_name, u.last_name) AS created_by,
           DATE_FORMAT(NOW(), '%d-%m-%Y') AS curr_date, DATE_FORMAT(NOW(), '%H:%i') AS curr_time,
           IFNULL(tc.tnc, '') AS tnc,
           (SELECT IFNULL(SUM(ROUND(l.qty * l.ndp * (1 + IFNULL(m.tax_percent, 0) / 100), 2)), 0)
              FROM trn_purchase_order_line l JOIN mst_material m ON m.mst_material_id = l.mst_material_id
             WHERE l.purchase_order_id = o.trn_purchase_order_id) AS NdpAndTax
      FROM trn_purchase_order o
      JOIN adm_dealer d ON d.adm_dealer_id = o.adm_dealer_id
      JOIN mst_vendor b ON b.mst_vendor_id = o.branch_id
      JOIN adm_company co ON co.adm_company_id = o.adm_company_id
      LEFT JOIN spr_order_type t ON t.code = o.order_type
      LEFT JOIN spr_transport_type tt ON tt.spr_transport_type_id = o.transport_type
      LEFT JOIN adm_user u ON u.adm_user_id = o.c_by
      LEFT JOIN spr_doc_terms tc ON tc.doc_kind = 'ORDER'
     WHERE o.trn_purchase_order_id = order_id;
    SELECT m.material_code AS part_no, m.hsn_code, m.name AS part_desc, l.qty, l.ndp, l.line_net_amount
      FROM trn_purchase_order_line l JOIN mst_material m ON m.mst_material_id = l.mst_material_id
     WHERE l.purchase_order_id = order_id ORDER BY l.trn_purchase_order_line_id;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_upd_spare_order_pdf $$
CREATE PROCEDURE usp_api_upd_spare_order_pdf(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN order_id INT, IN pdf_name VARCHAR(300))
BEGIN
  UPDATE trn_purchase_order o SET o.pdf_name = pdf_name
   WHERE o.trn_purchase_order_id = order_id AND o.adm_dealer_id = dealer_id;
  SELECT IF(ROW_COUNT() > 0, 1, -2) AS result;
END $$

-- Push devices of the OEM staff (CCM) looking after the dealer, with the spare-order message
DROP PROCEDURE IF EXISTS usp_en_get_device_key $$
CREATE PROCEDURE usp_en_get_device_key(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT)
BEGIN
  SELECT ud.device_key, n.mst_notification_content_id AS contentsId, n.contents, n.contents_type AS contentsType,
         ud.device_type, d.city_name AS dealerLocation
    FROM adm_dealer_role_map rm
    JOIN adm_dealer d ON d.adm_dealer_id = rm.adm_dealer_id
    JOIN adm_user u ON u.mst_employee_id = rm.mst_employee_id AND u.is_active = 1
    JOIN adm_user_device ud ON ud.adm_user_id = u.adm_user_id AND ud.is_active = 1
    JOIN mst_notification_content n ON n.code = 'SPARE_ORDER'
   WHERE rm.adm_dealer_id = dealer_id AND rm.role_code IN ('CCM', 'CADM_CSM')
   ORDER BY ud.adm_user_device_id;
END $$

DROP PROCEDURE IF EXISTS usp_save_notifications $$
CREATE PROCEDURE usp_save_notifications(IN CreatedBy INT, IN appType INT, IN notificationText VARCHAR(1000), IN notificationType INT,
  IN device_token VARCHAR(500), IN title VARCHAR(200), IN order_no VARCHAR(40), IN order_date VARCHAR(40), IN order_value VARCHAR(40),
  IN order_items INT)
BEGIN
  INSERT INTO spr_notification_history (device_token, app_type, notification_type, notification_text, title, order_no, order_date,
    order_value, order_items, c_by)
  VALUES (device_token, appType, notificationType, notificationText, title, order_no, order_date,
    CAST(NULLIF(order_value, '') AS DECIMAL(18,2)), order_items, CreatedBy);
  SELECT LAST_INSERT_ID() AS result;
END $$

-- The employee holding a role for a dealer
DROP PROCEDURE IF EXISTS usp_get_role_details_by_dealer_id $$
CREATE PROCEDURE usp_get_role_details_by_dealer_id(IN Role VARCHAR(20), IN DealerId INT)
BEGIN
  SELECT CONCAT_WS(' ', e.name, e.last_name) AS EmployeeName, e.email AS Email, e.phone AS Phone, rm.role_code AS Role
    FROM adm_dealer_role_map rm JOIN mst_employee e ON e.mst_employee_id = rm.mst_employee_id
   WHERE rm.adm_dealer_id = DealerId AND rm.role_code = Role AND e.is_active = 1
   ORDER BY rm.adm_dealer_role_map_id LIMIT 1;
END $$

DELIMITER ;

DELIMITER $$

-- ---------------------------------------------------------------------------------------------
-- Spare sales, stock transfers
-- ---------------------------------------------------------------------------------------------

-- Code of an invoice category (adm_reference_list SPARE_INVOICE_CATEGORY): CS counter sale,
-- WS workshop sale against a job card, SD sale to a dealer, STB transfer to a branch, STD
-- transfer to a dealer
DROP FUNCTION IF EXISTS fn_spr_category $$
CREATE FUNCTION fn_spr_category(p_id INT) RETURNS VARCHAR(50) READS SQL DATA
BEGIN
  RETURN (SELECT r.ref_list_code FROM adm_reference_list r WHERE r.ref_list_id = p_id AND r.ref_code = 'SPARE_INVOICE_CATEGORY');
END $$

-- 'IGST' when the buyer is in another state than the selling branch, else 'GST' (CGST + SGST)
DROP FUNCTION IF EXISTS fn_spr_tax_type $$
CREATE FUNCTION fn_spr_tax_type(p_invoice INT) RETURNS VARCHAR(10) READS SQL DATA
BEGIN
  DECLARE v_from, v_to INT;
  SELECT b.mst_state_id, COALESCE(tb.mst_state_id, td.mst_state_id, c.mst_state_id, b.mst_state_id)
    INTO v_from, v_to
    FROM trn_sale_invoice i
    JOIN mst_vendor b ON b.mst_vendor_id = i.branch_id
    LEFT JOIN mst_vendor tb ON tb.mst_vendor_id = i.to_branch_id
    LEFT JOIN adm_dealer td ON td.adm_dealer_id = i.to_dealer_id
    LEFT JOIN mst_customer c ON c.mst_customer_id = i.mst_customer_id
   WHERE i.trn_sale_invoice_id = p_invoice;
  RETURN IF(IFNULL(v_from, 0) <> IFNULL(v_to, 0), 'IGST', 'GST');
END $$

-- Saves spare sales (spares_sales / spares as JSON, joined by spares_sale_id). Each sale is
-- priced here from its lines (discount, tax, misc charge or discount, round off), numbered, and
-- takes its parts out of the branch's stock (a proforma moves no stock). A transfer (STB, STD)
-- also makes its stock transfer and puts the parts in transit at a receiving branch.
-- Set 1: result (1, -1 invalid user, -2 invalid input, -11 date before the last invoice, with
-- PrvInvoiceDate, -99); set 2: one row per sale (status 1 saved, 0 not saved with message);
-- set 3: the stock left of each part sold.
DROP PROCEDURE IF EXISTS usp_api_save_spares_sales_get_new $$
CREATE PROCEDURE usp_api_save_spares_sales_get_new(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN spares_sales LONGTEXT, IN spares LONGTEXT)
proc: BEGIN
  DECLARE v_n, v_i, v_seq, v_inv, v_cat, v_pay, v_cust, v_jc, v_to_dealer, v_to_branch, v_ok, v_tr INT;
  DECLARE v_row LONGTEXT;
  DECLARE v_code VARCHAR(10);
  DECLARE v_perf CHAR(1);
  DECLARE v_date, v_last DATETIME;
  DECLARE v_msg VARCHAR(300);
  DECLARE v_no, v_tno VARCHAR(40);
  DECLARE v_lines, v_qty INT;
  DECLARE v_taxable, v_tax, v_net, v_misc, v_total, v_round, v_mentered DECIMAL(18,2);
  DECLARE v_misc_disc, v_misc_fixed CHAR(1);
  DECLARE EXIT HANDLER FOR SQLEXCEPTION
  BEGIN
    GET DIAGNOSTICS CONDITION 1 @spr_err = MESSAGE_TEXT;
    ROLLBACK;
    SELECT -99 AS result, '' AS PrvInvoiceDate;
  END;

  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result, '' AS PrvInvoiceDate;
    LEAVE proc;
  END IF;
  SET v_n = JSON_LENGTH(IFNULL(spares_sales, '[]'));
  IF v_n = 0 THEN
    SELECT -2 AS result, '' AS PrvInvoiceDate;
    LEAVE proc;
  END IF;

  DROP TEMPORARY TABLE IF EXISTS tmp_spr_sl;
  CREATE TEMPORARY TABLE tmp_spr_sl AS
    SELECT * FROM JSON_TABLE(IFNULL(spares, '[]'), '$[*]' COLUMNS (
      spares_sale_id INT PATH '$.spares_sale_id', spare_part_id INT PATH '$.spare_part_id',
      selling_price DECIMAL(18,2) PATH '$.selling_price', mrp DECIMAL(18,2) PATH '$.mrp', is_local VARCHAR(5) PATH '$.is_local',
      is_fixed VARCHAR(5) PATH '$.is_fixed', disc_entered DECIMAL(18,2) PATH '$.disc_entered', qty INT PATH '$.qty',
      ex_mrp DECIMAL(18,2) PATH '$.ex_mrp')) j;

  -- an invoice date before the branch's last invoice is refused
  SELECT MAX(i.invoice_date) INTO v_last FROM trn_sale_invoice i
   WHERE i.branch_id = branch_id AND i.is_performa = 'N' AND i.invoice_category IS NOT NULL;
  IF v_last IS NOT NULL AND EXISTS (SELECT 1 FROM JSON_TABLE(spares_sales, '$[*]' COLUMNS (d VARCHAR(40) PATH '$.invoice_date', p VARCHAR(5) PATH '$.is_invoice_performa')) x
                                     WHERE DATE(fn_spr_json_date(x.d)) < DATE(v_last) AND UPPER(IFNULL(x.p, 'N')) <> 'Y') THEN
    SELECT -11 AS result, fn_rcv_dmy(v_last) AS PrvInvoiceDate;
    LEAVE proc;
  END IF;

  DROP TEMPORARY TABLE IF EXISTS tmp_spr_sr;
  CREATE TEMPORARY TABLE tmp_spr_sr (seq INT, sale_id INT, transfer_id INT, invoice_category_id INT, invoice_type_id INT, customer_id INT,
    message VARCHAR(300), status INT);

  START TRANSACTION;
  SET v_i = 0;
  WHILE v_i < v_n DO
    SET v_row = JSON_EXTRACT(spares_sales, CONCAT('$[', v_i, ']'));
    SET v_seq = CAST(JSON_VALUE(v_row, '$.spares_sale_id') AS INT);
    SET v_inv = IFNULL(CAST(JSON_VALUE(v_row, '$.invoice_id') AS INT), 0);
    SET v_cat = IFNULL(CAST(JSON_VALUE(v_row, '$.invoice_category') AS INT), 0);
    SET v_pay = NULLIF(CAST(JSON_VALUE(v_row, '$.invoice_pay_type') AS INT), 0);
    SET v_perf = IF(UPPER(IFNULL(JSON_VALUE(v_row, '$.is_invoice_performa'), 'N')) = 'Y', 'Y', 'N');
    SET v_date = IFNULL(fn_spr_json_date(JSON_VALUE(v_row, '$.invoice_date')), NOW());
    SET v_cust = NULLIF(CAST(JSON_VALUE(v_row, '$.customer_id') AS INT), 0);
    SET v_jc = NULLIF(CAST(JSON_VALUE(v_row, '$.jobcard_id') AS INT), 0);
    SET v_to_dealer = NULLIF(CAST(JSON_VALUE(v_row, '$.to_dealer_id') AS INT), 0);
    SET v_to_branch = NULLIF(CAST(JSON_VALUE(v_row, '$.to_branch_id') AS INT), 0);
    SET v_code = fn_spr_category(v_cat);
    SET v_ok = 1; SET v_msg = 'Invoice saved'; SET v_tr = 0;

    IF v_code IS NULL THEN
      SET v_ok = 0; SET v_msg = 'Invalid Invoice Category';
    ELSEIF v_pay IS NOT NULL AND NOT EXISTS (SELECT 1 FROM adm_reference_list r WHERE r.ref_list_id = v_pay AND r.ref_code = 'SPARE_PAY_TYPE') THEN
      SET v_ok = 0; SET v_msg = 'Invalid Payment Type';
    ELSEIF v_code IN ('CS', 'WS') AND NOT EXISTS (SELECT 1 FROM mst_customer c WHERE c.mst_customer_id = v_cust AND c.adm_dealer_id = dealer_id) THEN
      SET v_ok = 0; SET v_msg = 'Invalid Customer';
    ELSEIF v_code = 'WS' AND NOT EXISTS (SELECT 1 FROM srv_jobcard j WHERE j.srv_jobcard_id = v_jc AND j.adm_dealer_id = dealer_id) THEN
      SET v_ok = 0; SET v_msg = 'Invalid Jobcard';
    ELSEIF v_code = 'STB' AND NOT EXISTS (SELECT 1 FROM mst_vendor b WHERE b.mst_vendor_id = v_to_branch AND b.adm_dealer_id = dealer_id AND b.mst_vendor_id <> branch_id) THEN
      SET v_ok = 0; SET v_msg = 'Invalid Branch to transfer';
    ELSEIF v_code IN ('SD', 'STD') AND NOT EXISTS (SELECT 1 FROM adm_dealer d WHERE d.adm_dealer_id = v_to_dealer AND d.adm_company_id = company_id AND d.adm_dealer_id <> dealer_id) THEN
      SET v_ok = 0; SET v_msg = 'Invalid Dealer to transfer';
    ELSEIF NOT EXISTS (SELECT 1 FROM tmp_spr_sl l WHERE l.spares_sale_id = v_seq) THEN
      SET v_ok = 0; SET v_msg = 'No spare in the invoice';
    ELSEIF EXISTS (SELECT 1 FROM tmp_spr_sl l LEFT JOIN mst_material m ON m.mst_material_id = l.spare_part_id
                    WHERE l.spares_sale_id = v_seq AND (m.mst_material_id IS NULL OR m.material_type <> 'SPARE' OR IFNULL(l.qty, 0) <= 0)) THEN
      SET v_ok = 0; SET v_msg = 'Invalid Spare Part';
    ELSEIF v_inv > 0 AND NOT EXISTS (SELECT 1 FROM trn_sale_invoice i WHERE i.trn_sale_invoice_id = v_inv AND i.branch_id = branch_id AND i.is_performa = 'Y') THEN
      SET v_ok = 0; SET v_msg = 'Invoice already saved';
    ELSEIF v_perf = 'N' AND EXISTS (SELECT 1 FROM (SELECT l.spare_part_id, SUM(l.qty) AS q FROM tmp_spr_sl l WHERE l.spares_sale_id = v_seq GROUP BY l.spare_part_id) x
                                     WHERE x.q > fn_spr_stock(branch_id, x.spare_part_id)) THEN
      SELECT CONCAT('Insufficient stock for ', GROUP_CONCAT(m.material_code)) INTO v_msg
        FROM (SELECT l.spare_part_id, SUM(l.qty) AS q FROM tmp_spr_sl l WHERE l.spares_sale_id = v_seq GROUP BY l.spare_part_id) x
        JOIN mst_material m ON m.mst_material_id = x.spare_part_id
       WHERE x.q > fn_spr_stock(branch_id, x.spare_part_id);
      SET v_ok = 0;
    END IF;

    IF v_ok = 1 THEN
      IF v_inv > 0 THEN
        DELETE FROM trn_sale_invoice_line WHERE sale_invoice_id = v_inv;
        SELECT i.invoice_no INTO v_no FROM trn_sale_invoice i WHERE i.trn_sale_invoice_id = v_inv;
        IF v_perf = 'N' THEN
          CALL spr_next_doc_no(dealer_id, IF(v_code IN ('STB', 'STD'), 'ST', 'SI'), v_date, v_no);
        END IF;
        UPDATE trn_sale_invoice i SET i.invoice_no = v_no, i.u_by = user_id, i.u_time = NOW() WHERE i.trn_sale_invoice_id = v_inv;
      ELSE
        CALL spr_next_doc_no(dealer_id, IF(v_perf = 'Y', 'PI', IF(v_code IN ('STB', 'STD'), 'ST', 'SI')), v_date, v_no);
        INSERT INTO trn_sale_invoice (adm_company_id, adm_dealer_id, branch_id, invoice_no, invoice_date, invoice_category, c_by)
        VALUES (company_id, dealer_id, branch_id, v_no, v_date, v_cat, user_id);
        SET v_inv = LAST_INSERT_ID();
      END IF;
      -- lines: discount (percent when is_fixed is N), taxable, tax, net
      INSERT INTO trn_sale_invoice_line (sale_invoice_id, mst_material_id, qty, mrp, ex_mrp, sell_price, is_local, is_fixed, discount_value,
        discount_amount, taxable, tax_percent, tax_amount, line_net_amount)
      SELECT v_inv, x.spare_part_id, x.qty, x.mrp, x.ex_mrp, x.selling_price, x.is_local, x.is_fixed, x.disc_entered, x.disc,
             x.gross - x.disc, x.tax_percent, ROUND((x.gross - x.disc) * x.tax_percent / 100, 2),
             x.gross - x.disc + ROUND((x.gross - x.disc) * x.tax_percent / 100, 2)
        FROM (SELECT l.spare_part_id, l.qty, IFNULL(l.mrp, m.mrp) AS mrp, l.ex_mrp, IFNULL(l.selling_price, m.sell_price) AS selling_price,
                     IFNULL(l.is_local, 'N') AS is_local, IFNULL(NULLIF(l.is_fixed, ''), 'Y') AS is_fixed, IFNULL(l.disc_entered, 0) AS disc_entered,
                     ROUND(l.qty * IFNULL(l.selling_price, m.sell_price), 2) AS gross,
                     LEAST(ROUND(IF(IFNULL(l.is_fixed, 'Y') = 'N', l.qty * IFNULL(l.selling_price, m.sell_price) * IFNULL(l.disc_entered, 0) / 100,
                                    IFNULL(l.disc_entered, 0)), 2), ROUND(l.qty * IFNULL(l.selling_price, m.sell_price), 2)) AS disc,
                     IFNULL(m.tax_percent, 0) AS tax_percent
                FROM tmp_spr_sl l JOIN mst_material m ON m.mst_material_id = l.spare_part_id
               WHERE l.spares_sale_id = v_seq) x;
      SELECT COUNT(*), SUM(l.qty), SUM(l.taxable), SUM(l.tax_amount), SUM(l.line_net_amount)
        INTO v_lines, v_qty, v_taxable, v_tax, v_net
        FROM trn_sale_invoice_line l WHERE l.sale_invoice_id = v_inv;
      -- misc charge, or discount when misc_is_discount is Y (percent of the lines when misc_is_fixed is N)
      SET v_misc_disc = IF(UPPER(IFNULL(JSON_VALUE(v_row, '$.misc_is_discount'), 'N')) = 'Y', 'Y', 'N');
      SET v_misc_fixed = IF(UPPER(IFNULL(NULLIF(JSON_VALUE(v_row, '$.misc_is_fixed'), ''), 'Y')) = 'N', 'N', 'Y');
      SET v_mentered = IFNULL(CAST(JSON_VALUE(v_row, '$.misc_entered') AS DECIMAL(18,2)), 0);
      SET v_misc = ROUND(IF(v_misc_fixed = 'N', v_net * v_mentered / 100, v_mentered), 2);
      SET v_total = v_net + IF(v_misc_disc = 'Y', -v_misc, v_misc);
      SET v_round = ROUND(v_total, 0) - v_total;
      UPDATE trn_sale_invoice i
         SET i.invoice_date = v_date, i.invoice_category = v_cat, i.invoice_pay_type = v_pay, i.is_performa = v_perf,
             i.chasis_no = JSON_VALUE(v_row, '$.chasis_no'), i.remarks = JSON_VALUE(v_row, '$.remarks'),
             i.mst_customer_id = IF(v_code IN ('CS', 'WS'), v_cust, NULL), i.jobcard_id = v_jc,
             i.to_dealer_id = IF(v_code IN ('SD', 'STD'), v_to_dealer, NULL), i.to_branch_id = IF(v_code = 'STB', v_to_branch, NULL),
             i.margin_percent = CAST(JSON_VALUE(v_row, '$.margin_percent') AS DECIMAL(9,2)),
             i.margin_amount = CAST(JSON_VALUE(v_row, '$.margin_amount') AS DECIMAL(18,2)),
             i.is_foc = IF(UPPER(IFNULL(JSON_VALUE(v_row, '$.is_foc'), 'N')) = 'Y', 'Y', 'N'),
             i.misc_is_discount = v_misc_disc, i.misc_desc = JSON_VALUE(v_row, '$.misc_desc'), i.misc_is_fixed = v_misc_fixed,
             i.misc_entered = v_mentered, i.misc_calculated = v_misc,
             i.total_lines = v_lines, i.total_qty = v_qty, i.taxable_amount = v_taxable, i.tax_amount = v_tax,
             i.round_off = v_round, i.grand_total = v_total + v_round, i.pdf_name = NULL,
             i.is_credit = IF(EXISTS (SELECT 1 FROM adm_reference_list pt WHERE pt.ref_list_id = v_pay AND pt.ref_list_code = 'CREDIT'), 1, 0)
       WHERE i.trn_sale_invoice_id = v_inv;
      IF v_perf = 'N' THEN
        -- stock out of the branch, less what the sale's job card has taken out already
        UPDATE trn_spare_stock s
          JOIN (SELECT l.mst_material_id, SUM(l.qty) AS q FROM trn_sale_invoice_line l WHERE l.sale_invoice_id = v_inv GROUP BY l.mst_material_id) x
            ON x.mst_material_id = s.mst_material_id
           SET s.stock = s.stock - GREATEST(x.q - IFNULL((SELECT SUM(d.qty) FROM srv_jobcard_part_dtl d WHERE d.jobcard_id = v_jc
                                                           AND d.part_id = x.mst_material_id AND d.stock_issued = 1), 0), 0), s.u_time = NOW()
         WHERE s.branch_id = branch_id;
        IF v_code IN ('STB', 'STD') THEN
          CALL spr_next_doc_no(dealer_id, 'TR', v_date, v_tno);
          INSERT INTO trn_stock_transfer (sale_invoice_id, from_dealer_id, from_branch_id, transfer_type_id, transfer_no, transfer_date,
            to_dealer_id, to_branch_id, c_by)
          VALUES (v_inv, dealer_id, branch_id, IF(v_code = 'STB', 1, 2), v_tno, v_date, IF(v_code = 'STD', v_to_dealer, dealer_id),
            IF(v_code = 'STB', v_to_branch, (SELECT MIN(b.mst_vendor_id) FROM mst_vendor b WHERE b.adm_dealer_id = v_to_dealer AND b.branch_type = 'MAIN')), user_id);
          SET v_tr = LAST_INSERT_ID();
          -- the parts are in transit at the receiving branch until it takes them in
          INSERT INTO trn_spare_stock (adm_dealer_id, branch_id, mst_material_id, intransit_units, u_time)
          SELECT t.to_dealer_id, t.to_branch_id, l.mst_material_id, l.qty, NOW()
            FROM trn_sale_invoice_line l JOIN trn_stock_transfer t ON t.transfer_id = v_tr
           WHERE l.sale_invoice_id = v_inv AND t.to_branch_id IS NOT NULL
          ON DUPLICATE KEY UPDATE intransit_units = intransit_units + VALUES(intransit_units), u_time = NOW();
        END IF;
      END IF;
    END IF;
    INSERT INTO tmp_spr_sr VALUES (v_i, IF(v_ok = 1, v_inv, 0), v_tr, v_cat, v_pay, v_cust, v_msg, v_ok);
    SET v_i = v_i + 1;
  END WHILE;
  COMMIT;

  SELECT 1 AS result, '' AS PrvInvoiceDate;
  SELECT r.sale_id, r.transfer_id, r.invoice_category_id, IFNULL(r.invoice_type_id, 0) AS invoice_type_id, IFNULL(r.customer_id, 0) AS customer_id,
         COALESCE(c.customer_name, tb.name, td.name, '') AS customer_name, IFNULL(i.invoice_no, '') AS invoice_no,
         fn_rcv_dmy(i.invoice_date) AS invoice_date, IFNULL(i.grand_total, 0) AS invoice_amount, IFNULL(i.is_performa, '') AS is_performa,
         r.message, r.status
    FROM tmp_spr_sr r
    LEFT JOIN trn_sale_invoice i ON i.trn_sale_invoice_id = r.sale_id
    LEFT JOIN mst_customer c ON c.mst_customer_id = i.mst_customer_id
    LEFT JOIN mst_vendor tb ON tb.mst_vendor_id = i.to_branch_id
    LEFT JOIN adm_dealer td ON td.adm_dealer_id = i.to_dealer_id
   ORDER BY r.seq;
  SELECT l.sale_invoice_id, l.mst_material_id AS material_id, fn_spr_stock(branch_id, l.mst_material_id) AS stock
    FROM tmp_spr_sr r JOIN trn_sale_invoice_line l ON l.sale_invoice_id = r.sale_id
   WHERE r.status = 1
   GROUP BY l.sale_invoice_id, l.mst_material_id;
  DROP TEMPORARY TABLE IF EXISTS tmp_spr_sr;
  DROP TEMPORARY TABLE IF EXISTS tmp_spr_sl;
END $$

-- Sales list (credit bills): the invoices in tmp_spr_inv, with their lines
DROP PROCEDURE IF EXISTS spr_sales_sets $$
CREATE PROCEDURE spr_sales_sets(IN p_branch INT)
BEGIN
  SELECT 1 AS result, i.trn_sale_invoice_id AS sale_id, IFNULL(t.transfer_id, 0) AS transfer_id,
         i.invoice_category AS invoice_category_id, fn_spr_category(i.invoice_category) AS invoice_category_code,
         IFNULL(i.invoice_pay_type, 0) AS invoice_type_id, IFNULL(i.mst_customer_id, 0) AS customer_id,
         COALESCE(c.customer_name, tb.name, td.name, '') AS customer_name, IFNULL(c.customer_type_id, 0) AS customer_type_id,
         IFNULL(ct.ref_list_name, '') AS customer_type, i.invoice_no, fn_rcv_dmy(i.invoice_date) AS invoice_date,
         i.grand_total AS invoice_amount, i.is_performa, c.address1, IFNULL(c.mst_state_id, 0) AS state_id, IFNULL(s.name, '') AS state,
         IFNULL(c.mst_district_id, 0) AS district_id, IFNULL(d.name, '') AS district, IFNULL(c.mst_tehsil_id, 0) AS tehsil_id,
         IFNULL(c.mst_village_id, 0) AS village_id, IFNULL(v.name, '') AS village, 0 AS block_id, 0 AS post_id, i.remarks,
         c.mob_number AS phone, c.pincode, i.chasis_no, i.misc_is_discount AS is_discount, IF(i.misc_is_fixed = 'N', 'Y', 'N') AS is_percent,
         i.misc_desc AS charge_desc, i.misc_entered AS charge_value, i.misc_calculated AS charge_amount, i.total_lines, i.total_qty,
         IFNULL(i.to_dealer_id, 0) AS to_dealer_id, IFNULL(td.name, '') AS to_dealer_name, IFNULL(td.city_name, '') AS to_dealer_location,
         IFNULL(i.to_branch_id, 0) AS to_branch_id, IFNULL(tb.name, '') AS to_branch_name, IFNULL(tb.city_name, '') AS to_branch_location,
         IFNULL(i.margin_percent, 0) AS margin_percent, IFNULL(i.margin_amount, 0) AS margin_amount, IF(i.is_foc = 'Y', 1, 0) AS is_foc,
         i.grand_total - i.paid_amount AS BalanceAmount
    FROM tmp_spr_inv x
    JOIN trn_sale_invoice i ON i.trn_sale_invoice_id = x.trn_sale_invoice_id
    LEFT JOIN trn_stock_transfer t ON t.sale_invoice_id = i.trn_sale_invoice_id
    LEFT JOIN mst_customer c ON c.mst_customer_id = i.mst_customer_id
    LEFT JOIN adm_reference_list ct ON ct.ref_list_id = c.customer_type_id
    LEFT JOIN mst_state s ON s.mst_state_id = c.mst_state_id
    LEFT JOIN mst_district d ON d.mst_district_id = c.mst_district_id
    LEFT JOIN mst_village v ON v.mst_village_id = c.mst_village_id
    LEFT JOIN mst_vendor tb ON tb.mst_vendor_id = i.to_branch_id
    LEFT JOIN adm_dealer td ON td.adm_dealer_id = i.to_dealer_id
   ORDER BY i.invoice_date DESC, i.trn_sale_invoice_id DESC;
  SELECT l.sale_invoice_id AS sale_id, l.mst_material_id AS material_id, m.material_code AS material_no, m.name AS material_desc,
         l.qty, l.mrp, l.sell_price, IF(l.is_fixed = 'N', 'Y', 'N') AS is_percent, l.discount_value, l.discount_amount AS discount,
         l.line_net_amount, l.is_local, m.hsn_code, l.tax_percent, fn_spr_stock(p_branch, l.mst_material_id) AS stock
    FROM tmp_spr_inv x JOIN trn_sale_invoice_line l ON l.sale_invoice_id = x.trn_sale_invoice_id
    JOIN mst_material m ON m.mst_material_id = l.mst_material_id
   ORDER BY l.trn_sale_invoice_line_id;
END $$

-- Credit-bill sales of the branch. search_by: in invoice no, cn customer name, mn mobile;
-- tran_type A lists all credit bills, otherwise those with a balance. p_machinery Y keeps
-- invoices with machinery parts, N the others; NULL lists all the branch's spare invoices (cash
-- and credit, proforma too) and takes tran_type as an invoice category code (CS, WS, SD, STB,
-- STD), empty or A for all. Result: 1, 0 none, -1 user, -2 dates, -3 criterion
DROP PROCEDURE IF EXISTS spr_credit_sales $$
CREATE PROCEDURE spr_credit_sales(IN p_machinery CHAR(1), IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT,
  IN p_by VARCHAR(10), IN p_search VARCHAR(200), IN p_from DATETIME, IN p_to DATETIME, IN p_tran VARCHAR(10))
BEGIN
  DECLARE v_by VARCHAR(10);
  SET v_by = LOWER(TRIM(IFNULL(p_by, '')));
  IF fn_spr_valid_user(p_user, p_branch, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSEIF p_from IS NOT NULL AND p_to IS NOT NULL AND p_from > p_to THEN
    SELECT -2 AS result;
  ELSEIF v_by NOT IN ('', 'in', 'cn', 'mn') OR (v_by <> '' AND TRIM(IFNULL(p_search, '')) = '') THEN
    SELECT -3 AS result;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_spr_inv;
    CREATE TEMPORARY TABLE tmp_spr_inv AS
      SELECT i.trn_sale_invoice_id FROM trn_sale_invoice i
        LEFT JOIN adm_reference_list pt ON pt.ref_list_id = i.invoice_pay_type
        LEFT JOIN mst_customer c ON c.mst_customer_id = i.mst_customer_id
       WHERE i.adm_dealer_id = p_dealer AND i.branch_id = p_branch
         AND IF(p_machinery IS NULL,
                i.invoice_category IS NOT NULL AND (UPPER(TRIM(IFNULL(p_tran, ''))) IN ('', 'A') OR fn_spr_category(i.invoice_category) = UPPER(TRIM(p_tran))),
                pt.ref_list_code = 'CREDIT' AND i.is_performa = 'N' AND (UPPER(IFNULL(p_tran, '')) = 'A' OR i.grand_total - i.paid_amount > 0)
                AND IF(EXISTS (SELECT 1 FROM trn_sale_invoice_line l JOIN mst_material m ON m.mst_material_id = l.mst_material_id
                                WHERE l.sale_invoice_id = i.trn_sale_invoice_id AND m.is_machinery = 'Y'), 'Y', 'N') = p_machinery)
         AND (p_from IS NULL OR i.invoice_date >= DATE(p_from))
         AND (p_to IS NULL OR i.invoice_date < DATE(p_to) + INTERVAL 1 DAY)
         AND CASE v_by WHEN '' THEN 1
                       WHEN 'in' THEN i.invoice_no LIKE CONCAT('%', TRIM(p_search), '%')
                       WHEN 'cn' THEN c.customer_name LIKE CONCAT('%', TRIM(p_search), '%')
                       WHEN 'mn' THEN c.mob_number LIKE CONCAT('%', TRIM(p_search), '%') END;
    IF EXISTS (SELECT 1 FROM tmp_spr_inv) THEN
      CALL spr_sales_sets(p_branch);
    ELSE
      SELECT 0 AS result;
    END IF;
    DROP TEMPORARY TABLE IF EXISTS tmp_spr_inv;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_enhance_api_spares_sales_Credit_get $$
CREATE PROCEDURE usp_enhance_api_spares_sales_Credit_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN search_by VARCHAR(10), IN search VARCHAR(200), IN from_date DATETIME, IN to_date DATETIME, IN tran_type VARCHAR(10))
BEGIN
  CALL spr_credit_sales('N', user_id, branch_id, dealer_id, company_id, search_by, search, from_date, to_date, tran_type);
END $$

DROP PROCEDURE IF EXISTS usp_enhance_api_spares_sales_Credit_get_fm $$
CREATE PROCEDURE usp_enhance_api_spares_sales_Credit_get_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN search_by VARCHAR(10), IN search VARCHAR(200), IN from_date DATETIME, IN to_date DATETIME, IN tran_type VARCHAR(10))
BEGIN
  CALL spr_credit_sales('Y', user_id, branch_id, dealer_id, company_id, search_by, search, from_date, to_date, tran_type);
END $$

-- Older save of spare sales (SaveSparesSales): the same as usp_api_save_spares_sales_get_new
DROP PROCEDURE IF EXISTS usp_api_save_spares_sales_get $$
CREATE PROCEDURE usp_api_save_spares_sales_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN spares_sales LONGTEXT, IN spares LONGTEXT)
BEGIN
  CALL usp_api_save_spares_sales_get_new(user_id, branch_id, dealer_id, company_id, spares_sales, spares);
END $$

-- Older sales list (GetSparesSales): the branch's spare invoices with their lines (spr_credit_sales)
DROP PROCEDURE IF EXISTS usp_api_spares_sales_get $$
CREATE PROCEDURE usp_api_spares_sales_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN search_by VARCHAR(10), IN search VARCHAR(200), IN from_date DATETIME, IN to_date DATETIME, IN tran_type VARCHAR(10))
BEGIN
  CALL spr_credit_sales(NULL, user_id, branch_id, dealer_id, company_id, search_by, search, from_date, to_date, tran_type);
END $$

-- Invoices of a category (invoice_type: the category id) to pick for a sale return, with what is
-- left to return on each line. search_by: in invoice no, id invoice date, jn job card no,
-- jd job card date, cn customer name, mn mobile, ch chassis. Result: 1, 0 none, -1, -2 criterion
DROP PROCEDURE IF EXISTS usp_api_spare_search_invoice_list $$
CREATE PROCEDURE usp_api_spare_search_invoice_list(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN invoice_type INT, IN search_by VARCHAR(10), IN search_str VARCHAR(200))
BEGIN
  DECLARE v_by VARCHAR(10);
  DECLARE v_s VARCHAR(200);
  SET v_by = LOWER(TRIM(IFNULL(search_by, '')));
  SET v_s = TRIM(IFNULL(search_str, ''));
  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSEIF v_by NOT IN ('in', 'id', 'jn', 'jd', 'cn', 'mn', 'ch') OR v_s = '' OR fn_spr_category(invoice_type) IS NULL THEN
    SELECT -2 AS result;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_spr_inv;
    CREATE TEMPORARY TABLE tmp_spr_inv AS
      SELECT i.trn_sale_invoice_id FROM trn_sale_invoice i
        LEFT JOIN mst_customer c ON c.mst_customer_id = i.mst_customer_id
        LEFT JOIN srv_jobcard j ON j.srv_jobcard_id = i.jobcard_id
       WHERE i.adm_dealer_id = dealer_id AND i.branch_id = branch_id AND i.is_performa = 'N' AND i.invoice_category = invoice_type
         AND CASE v_by WHEN 'in' THEN i.invoice_no LIKE CONCAT('%', v_s, '%')
                       WHEN 'id' THEN DATE(i.invoice_date) = DATE(fn_spr_json_date(v_s))
                       WHEN 'jn' THEN j.jobcard_no LIKE CONCAT('%', v_s, '%')
                       WHEN 'jd' THEN DATE(j.job_date) = DATE(fn_spr_json_date(v_s))
                       WHEN 'cn' THEN c.customer_name LIKE CONCAT('%', v_s, '%')
                       WHEN 'mn' THEN c.mob_number LIKE CONCAT('%', v_s, '%')
                       WHEN 'ch' THEN i.chasis_no LIKE CONCAT('%', v_s, '%') END;
    IF NOT EXISTS (SELECT 1 FROM tmp_spr_inv) THEN
      SELECT 0 AS result;
    ELSE
      SELECT 1 AS result, i.trn_sale_invoice_id, i.invoice_no, fn_rcv_dmy(i.invoice_date) AS invoice_date,
             COALESCE(c.customer_name, tb.name, td.name, '') AS customer_name, COALESCE(c.city_name, d.name, tb.city_name, td.city_name, '') AS customer_city,
             IFNULL(v.name, '') AS customer_village, IFNULL(j.jobcard_no, '') AS jobcard_no, fn_rcv_dmy(j.job_date) AS jobcard_date,
             IFNULL(i.chasis_no, '') AS chasis_no, i.total_lines, i.total_qty, i.grand_total
        FROM tmp_spr_inv x JOIN trn_sale_invoice i ON i.trn_sale_invoice_id = x.trn_sale_invoice_id
        LEFT JOIN mst_customer c ON c.mst_customer_id = i.mst_customer_id
        LEFT JOIN mst_district d ON d.mst_district_id = c.mst_district_id
        LEFT JOIN mst_village v ON v.mst_village_id = c.mst_village_id
        LEFT JOIN srv_jobcard j ON j.srv_jobcard_id = i.jobcard_id
        LEFT JOIN mst_vendor tb ON tb.mst_vendor_id = i.to_branch_id
        LEFT JOIN adm_dealer td ON td.adm_dealer_id = i.to_dealer_id
       ORDER BY i.invoice_date DESC, i.trn_sale_invoice_id DESC;
      SELECT y.*, y.invoice_qty - y.previous_return_qty AS balance_qty
        FROM (SELECT l.sale_invoice_id, l.trn_sale_invoice_line_id, l.mst_material_id AS material_id, m.material_code,
                     m.name AS material_desc, l.mrp, l.sell_price, l.is_fixed, l.discount_value, l.discount_amount,
                     0 AS tax_id, l.tax_percent, l.tax_amount, l.qty AS invoice_qty, fn_spr_stock(branch_id, l.mst_material_id) AS stock,
                     IFNULL((SELECT SUM(r.qty) FROM trn_sale_return_invoice_line r WHERE r.sale_invoice_line_id = l.trn_sale_invoice_line_id), 0) AS previous_return_qty,
                     l.line_net_amount AS net_amount
                FROM tmp_spr_inv x JOIN trn_sale_invoice_line l ON l.sale_invoice_id = x.trn_sale_invoice_id
                JOIN mst_material m ON m.mst_material_id = l.mst_material_id) y
       ORDER BY y.trn_sale_invoice_line_id;
    END IF;
    DROP TEMPORARY TABLE IF EXISTS tmp_spr_inv;
  END IF;
END $$

DELIMITER ;

DELIMITER $$

-- Invoice data for its PDF: header, parts, HSN summary, tax rates, misc discount/charge, tax
-- slabs. Result 1: make the PDF; 0: pdf_name is made; -1 invalid user; -2 no such invoice.
-- With IGST the tax goes in the cust_igst columns, as the PDF prints it.
DROP PROCEDURE IF EXISTS usp_api_get_spare_invoice_dtl $$
CREATE PROCEDURE usp_api_get_spare_invoice_dtl(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN invoice_id INT)
BEGIN
  DECLARE v_tax VARCHAR(10);
  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result, '' AS pdf_name, '' AS dealer_email, '' AS invocie_category, '' AS tax_type;
  ELSEIF NOT EXISTS (SELECT 1 FROM trn_sale_invoice i WHERE i.trn_sale_invoice_id = invoice_id AND i.adm_dealer_id = dealer_id
                       AND i.invoice_category IS NOT NULL) THEN
    SELECT -2 AS result, '' AS pdf_name, '' AS dealer_email, '' AS invocie_category, '' AS tax_type;
  ELSE
    SET v_tax = fn_spr_tax_type(invoice_id);
    SELECT IF(IFNULL(i.pdf_name, '') = '', 1, 0) AS result, IFNULL(i.pdf_name, '') AS pdf_name, d.email AS dealer_email,
           fn_spr_category(i.invoice_category) AS invocie_category, v_tax AS tax_type,
           d.name AS dealer_name, IFNULL(d.description, '') AS dealer_description, d.code AS dealer_code, IFNULL(d.gstnumber, '') AS dealer_gst,
           CONCAT_WS(', ', b.address1, b.address2) AS dealer_address, d.city_name AS dealer_location, b.city_name AS branch_location,
           b.pincode AS dealer_pincode, b.phone AS dealer_phone, i.invoice_no, fn_rcv_dmy(i.invoice_date) AS invoice_date,
           CONCAT(IFNULL(cat.ref_list_name, ''), IF(pt.ref_list_name IS NULL, '', CONCAT(' - ', pt.ref_list_name)), IF(i.is_performa = 'Y', ' (Proforma)', '')) AS invoice_type,
           IFNULL(c.customer_name, '') AS customer_name, IFNULL(c.father_name, '') AS father_name, IFNULL(c.mob_number, '') AS customer_phone,
           IFNULL(c.address1, '') AS customer_address1, IFNULL(c.pincode, '') AS customer_address2, IFNULL(v.name, '') AS customer_village,
           IFNULL(t.name, '') AS customer_tehsil, IFNULL(di.name, '') AS customer_district,
           COALESCE(tb.name, td.name, '') AS vendor_name, COALESCE(tb.address1, td.address1, '') AS vendor_address,
           COALESCE(tb.city_name, td.city_name, '') AS vendor_city, COALESCE(tb.gst_no, td.gstnumber, '') AS vendor_gst,
           IFNULL(i.chasis_no, '') AS chasis_no, IFNULL(ch.reg_no, '') AS reg_no, i.grand_total, i.round_off, IFNULL(i.margin_amount, 0) AS margin_amount,
           IFNULL(i.remarks, '') AS remarks, CONCAT_WS(' ', u.first_name, u.last_name) AS created_by,
           DATE_FORMAT(NOW(), '%d-%m-%Y') AS curr_date, DATE_FORMAT(NOW(), '%H:%i') AS curr_time, IFNULL(tc.tnc, '') AS tnc,
           IFNULL(c.gstin_number, '') AS CustomerGstIn
      FROM trn_sale_invoice i
      JOIN adm_dealer d ON d.adm_dealer_id = i.adm_dealer_id
      JOIN mst_vendor b ON b.mst_vendor_id = i.branch_id
      LEFT JOIN adm_reference_list cat ON cat.ref_list_id = i.invoice_category
      LEFT JOIN adm_reference_list pt ON pt.ref_list_id = i.invoice_pay_type
      LEFT JOIN mst_customer c ON c.mst_customer_id = i.mst_customer_id
      LEFT JOIN mst_village v ON v.mst_village_id = c.mst_village_id
      LEFT JOIN mst_tehsil t ON t.mst_tehsil_id = c.mst_tehsil_id
      LEFT JOIN mst_district di ON di.mst_district_id = c.mst_district_id
      LEFT JOIN mst_vendor tb ON tb.mst_vendor_id = i.to_branch_id
      LEFT JOIN adm_dealer td ON td.adm_dealer_id = i.to_dealer_id
      LEFT JOIN trn_chassis ch ON ch.chasis_no = i.chasis_no
      LEFT JOIN adm_user u ON u.adm_user_id = i.c_by
      LEFT JOIN spr_doc_terms tc ON tc.doc_kind = 'INVOICE'
     WHERE i.trn_sale_invoice_id = invoice_id;
    SELECT m.material_code AS part_no, m.hsn_code, m.name AS part_desc, l.qty, l.sell_price, l.discount_amount AS discount, l.taxable,
           IF(v_tax = 'IGST', 0, l.tax_percent / 2) AS cgst_rate, IF(v_tax = 'IGST', 0, l.tax_percent / 2) AS sgst_rate,
           0 AS igst_rate, IF(v_tax = 'IGST', l.tax_percent, 0) AS cust_igst_rate,
           IF(v_tax = 'IGST', 0, ROUND(l.tax_amount / 2, 2)) AS cgst_amt, IF(v_tax = 'IGST', 0, l.tax_amount - ROUND(l.tax_amount / 2, 2)) AS sgst_amt,
           0 AS igst_amt, IF(v_tax = 'IGST', l.tax_amount, 0) AS cust_igst_amt, l.line_net_amount AS total
      FROM trn_sale_invoice_line l JOIN mst_material m ON m.mst_material_id = l.mst_material_id
     WHERE l.sale_invoice_id = invoice_id ORDER BY l.trn_sale_invoice_line_id;
    SELECT m.hsn_code AS hsn_sac, SUM(l.taxable) AS taxable_amount,
           IF(v_tax = 'IGST', 0, l.tax_percent / 2) AS cgst_rate, IF(v_tax = 'IGST', 0, l.tax_percent / 2) AS sgst_rate,
           0 AS igst_rate, IF(v_tax = 'IGST', l.tax_percent, 0) AS cust_igst_rate,
           IF(v_tax = 'IGST', 0, ROUND(SUM(l.tax_amount) / 2, 2)) AS cgst_amount, IF(v_tax = 'IGST', 0, SUM(l.tax_amount) - ROUND(SUM(l.tax_amount) / 2, 2)) AS sgst_amount,
           0 AS igst_amount, IF(v_tax = 'IGST', SUM(l.tax_amount), 0) AS cust_igst_amount,
           SUM(l.tax_amount) AS tax_amount, SUM(l.line_net_amount) AS total_amount
      FROM trn_sale_invoice_line l JOIN mst_material m ON m.mst_material_id = l.mst_material_id
     WHERE l.sale_invoice_id = invoice_id GROUP BY m.hsn_code, l.tax_percent ORDER BY m.hsn_code;
    SELECT IF(v_tax = 'IGST', l.tax_percent, l.tax_percent / 2) AS tax_percent,
           IF(v_tax = 'IGST', SUM(l.tax_amount), ROUND(SUM(l.tax_amount) / 2, 2)) AS tax_amount
      FROM trn_sale_invoice_line l WHERE l.sale_invoice_id = invoice_id GROUP BY l.tax_percent ORDER BY l.tax_percent;
    SELECT i.misc_is_discount AS is_discount, i.misc_calculated AS misc_amount
      FROM trn_sale_invoice i WHERE i.trn_sale_invoice_id = invoice_id AND IFNULL(i.misc_calculated, 0) <> 0;
    SELECT l.tax_percent, SUM(l.taxable) AS tax_amount
      FROM trn_sale_invoice_line l WHERE l.sale_invoice_id = invoice_id GROUP BY l.tax_percent ORDER BY l.tax_percent;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_upd_spare_invoice_pdf $$
CREATE PROCEDURE usp_api_upd_spare_invoice_pdf(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN invoice_id INT, IN pdf_name VARCHAR(300))
BEGIN
  UPDATE trn_sale_invoice i SET i.pdf_name = pdf_name WHERE i.trn_sale_invoice_id = invoice_id AND i.adm_dealer_id = dealer_id;
  SELECT IF(ROW_COUNT() > 0, 1, -2) AS result;
END $$

-- Stock transfers out of the branch. transfer_type_id 1 to a branch, 2 to a dealer. search_by:
-- tn transfer or invoice no, to receiver name. p_intransit Y only those not yet received, N only
-- received ones. Result: 1, 0 none, -1 user, -2 dates, -3 transfer type, -4 criterion
DROP PROCEDURE IF EXISTS spr_stock_transfers $$
CREATE PROCEDURE spr_stock_transfers(IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT, IN p_type INT,
  IN p_by VARCHAR(10), IN p_search VARCHAR(200), IN p_from DATETIME, IN p_to DATETIME, IN p_intransit VARCHAR(5))
BEGIN
  DECLARE v_by VARCHAR(10);
  SET v_by = LOWER(TRIM(IFNULL(p_by, '')));
  IF fn_spr_valid_user(p_user, p_branch, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSEIF p_from IS NOT NULL AND p_to IS NOT NULL AND p_from > p_to THEN
    SELECT -2 AS result;
  ELSEIF IFNULL(p_type, 0) NOT IN (1, 2) THEN
    SELECT -3 AS result;
  ELSEIF v_by NOT IN ('', 'tn', 'to') OR (v_by <> '' AND TRIM(IFNULL(p_search, '')) = '') THEN
    SELECT -4 AS result;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_spr_st;
    CREATE TEMPORARY TABLE tmp_spr_st AS
      SELECT t.transfer_id, t.sale_invoice_id FROM trn_stock_transfer t
        JOIN trn_sale_invoice i ON i.trn_sale_invoice_id = t.sale_invoice_id
        LEFT JOIN mst_vendor tb ON tb.mst_vendor_id = t.to_branch_id
        LEFT JOIN adm_dealer td ON td.adm_dealer_id = t.to_dealer_id
       WHERE t.from_dealer_id = p_dealer AND t.from_branch_id = p_branch AND t.transfer_type_id = p_type
         AND (p_from IS NULL OR t.transfer_date >= DATE(p_from))
         AND (p_to IS NULL OR t.transfer_date < DATE(p_to) + INTERVAL 1 DAY)
         AND (IFNULL(p_intransit, '') = '' OR t.is_received = IF(UPPER(p_intransit) = 'Y', 'N', 'Y'))
         AND CASE v_by WHEN '' THEN 1
                       WHEN 'tn' THEN t.transfer_no LIKE CONCAT('%', TRIM(p_search), '%') OR i.invoice_no LIKE CONCAT('%', TRIM(p_search), '%')
                       WHEN 'to' THEN IF(p_type = 1, tb.name, td.name) LIKE CONCAT('%', TRIM(p_search), '%') END;
    IF NOT EXISTS (SELECT 1 FROM tmp_spr_st) THEN
      SELECT 0 AS result;
    ELSE
      SELECT 1 AS result, t.transfer_id AS transfer_id,
             IF(t.transfer_type_id = 1, tb.name, td.name) AS to_name, IF(t.transfer_type_id = 1, tb.city_name, td.city_name) AS to_location,
             IF(t.transfer_type_id = 1, tb.code, td.code) AS to_code, IF(t.transfer_type_id = 1, tb.mobile, td.mobile) AS to_mobile,
             IF(t.transfer_type_id = 1, tb.gst_no, td.gstnumber) AS to_gst, i.trn_sale_invoice_id AS invoice_id, i.invoice_no,
             fn_rcv_dmy(i.invoice_date) AS invoice_date, IFNULL(cat.ref_list_name, '') AS invoice_type, i.total_qty,
             i.grand_total AS invoice_amount, IFNULL(i.margin_amount, 0) AS margin_amount, IF(t.is_received = 'Y', 'N', 'Y') AS Intransit
        FROM tmp_spr_st x JOIN trn_stock_transfer t ON t.transfer_id = x.transfer_id
        JOIN trn_sale_invoice i ON i.trn_sale_invoice_id = t.sale_invoice_id
        LEFT JOIN adm_reference_list cat ON cat.ref_list_id = i.invoice_category
        LEFT JOIN mst_vendor tb ON tb.mst_vendor_id = t.to_branch_id
        LEFT JOIN adm_dealer td ON td.adm_dealer_id = t.to_dealer_id
       ORDER BY t.transfer_date DESC, t.transfer_id DESC;
      SELECT l.sale_invoice_id, l.mst_material_id AS material_id, m.material_code, m.name AS material_name, m.hsn_code, l.qty,
             IFNULL(l.mrp, m.ndp) AS mrp_ndp, l.sell_price, l.tax_percent, l.tax_amount, l.discount_amount AS discount, l.line_net_amount
        FROM tmp_spr_st x JOIN trn_sale_invoice_line l ON l.sale_invoice_id = x.sale_invoice_id
        JOIN mst_material m ON m.mst_material_id = l.mst_material_id
       ORDER BY l.trn_sale_invoice_line_id;
    END IF;
    DROP TEMPORARY TABLE IF EXISTS tmp_spr_st;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_spare_stock_transfers_get $$
CREATE PROCEDURE usp_api_spare_stock_transfers_get(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN transfer_type_id INT, IN search_by VARCHAR(10), IN search VARCHAR(200), IN from_date DATETIME, IN to_date DATETIME)
BEGIN
  CALL spr_stock_transfers(user_id, branch_id, dealer_id, company_id, transfer_type_id, search_by, search, from_date, to_date, NULL);
END $$

DROP PROCEDURE IF EXISTS usp_api_spare_stock_transfers_get_new $$
CREATE PROCEDURE usp_api_spare_stock_transfers_get_new(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN transfer_type_id INT, IN search_by VARCHAR(10), IN search VARCHAR(200), IN from_date DATETIME, IN to_date DATETIME,
  IN intransit VARCHAR(5))
BEGIN
  CALL spr_stock_transfers(user_id, branch_id, dealer_id, company_id, transfer_type_id, search_by, search, from_date, to_date, intransit);
END $$

-- Transfer data for its PDF; the mail goes to the receiving branch or dealer. Result 1 make, 0
-- made, -1 user, -2 no such transfer
DROP PROCEDURE IF EXISTS spr_stock_transfer_dtl $$
CREATE PROCEDURE spr_stock_transfer_dtl(IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT, IN p_transfer INT)
BEGIN
  IF fn_spr_valid_user(p_user, p_branch, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result, '' AS pdf_name, '' AS dealer_email;
  ELSEIF NOT EXISTS (SELECT 1 FROM trn_stock_transfer t WHERE t.transfer_id = p_transfer AND t.from_dealer_id = p_dealer) THEN
    SELECT -2 AS result, '' AS pdf_name, '' AS dealer_email;
  ELSE
    SELECT IF(IFNULL(t.pdf_name, '') = '', 1, 0) AS result, IFNULL(t.pdf_name, '') AS pdf_name,
           IF(t.transfer_type_id = 1, tb.email, td.email) AS dealer_email, d.name AS dealer_name, IFNULL(d.gstnumber, '') AS dealer_gst,
           CONCAT_WS(', ', b.address1, b.address2) AS dealer_address, d.city_name AS dealer_location, b.pincode AS dealer_pincode,
           b.phone AS dealer_phone, b.name AS branch_name, b.address1 AS branch_address, b.city_name AS branch_location,
           IF(t.transfer_type_id = 1, 'Branch Transfer', 'Dealer Transfer') AS transfer_type, t.transfer_no,
           fn_rcv_dmy(t.transfer_date) AS transfer_date,
           IF(t.transfer_type_id = 1, tb.name, td.name) AS st_vendor_name, IF(t.transfer_type_id = 1, tb.gst_no, td.gstnumber) AS st_vendor_gst,
           IF(t.transfer_type_id = 1, tb.address1, td.address1) AS st_vendor_address, IF(t.transfer_type_id = 1, tb.city_name, td.city_name) AS st_vendor_city,
           IFNULL(tc.tnc, '') AS tnc, CONCAT_WS(' ', u.first_name, u.last_name) AS created_by,
           DATE_FORMAT(NOW(), '%d-%m-%Y') AS curr_date, DATE_FORMAT(NOW(), '%H:%i') AS curr_time, i.grand_total,
           IFNULL(g.grn_no, '') AS grn_no, fn_rcv_dmy(g.grn_date) AS grn_date
      FROM trn_stock_transfer t
      JOIN trn_sale_invoice i ON i.trn_sale_invoice_id = t.sale_invoice_id
      JOIN adm_dealer d ON d.adm_dealer_id = t.from_dealer_id
      JOIN mst_vendor b ON b.mst_vendor_id = t.from_branch_id
      LEFT JOIN mst_vendor tb ON tb.mst_vendor_id = t.to_branch_id
      LEFT JOIN adm_dealer td ON td.adm_dealer_id = t.to_dealer_id
      LEFT JOIN trn_inward g ON g.trn_inward_id = t.grn_id
      LEFT JOIN adm_user u ON u.adm_user_id = t.c_by
      LEFT JOIN spr_doc_terms tc ON tc.doc_kind = 'TRANSFER'
     WHERE t.transfer_id = p_transfer;
    SELECT m.material_code, m.name AS material_name, m.hsn_code, l.qty, l.sell_price, l.line_net_amount
      FROM trn_stock_transfer t JOIN trn_sale_invoice_line l ON l.sale_invoice_id = t.sale_invoice_id
      JOIN mst_material m ON m.mst_material_id = l.mst_material_id
     WHERE t.transfer_id = p_transfer ORDER BY l.trn_sale_invoice_line_id;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_get_spare_stock_transfer_dtl $$
CREATE PROCEDURE usp_api_get_spare_stock_transfer_dtl(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN transfer_id INT)
BEGIN
  CALL spr_stock_transfer_dtl(user_id, branch_id, dealer_id, company_id, transfer_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_get_spare_stock_transfer_dtl_new $$
CREATE PROCEDURE usp_api_get_spare_stock_transfer_dtl_new(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN transfer_id INT)
BEGIN
  CALL spr_stock_transfer_dtl(user_id, branch_id, dealer_id, company_id, transfer_id);
END $$

DROP PROCEDURE IF EXISTS usp_api_upd_spare_stock_transfer_pdf $$
CREATE PROCEDURE usp_api_upd_spare_stock_transfer_pdf(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN transfer_id INT, IN pdf_name VARCHAR(300))
BEGIN
  UPDATE trn_stock_transfer t SET t.pdf_name = pdf_name WHERE t.transfer_id = transfer_id AND t.from_dealer_id = dealer_id;
  SELECT IF(ROW_COUNT() > 0, 1, -2) AS result;
END $$

DELIMITER ;

DELIMITER $$

-- ---------------------------------------------------------------------------------------------
-- Purchase returns and sale returns
-- ---------------------------------------------------------------------------------------------

-- Receipts (GRN) of the branch by supplier invoice no or supplier, with what is left to return.
-- Set 1: result (1, -1 user, -2 nothing to search by); set 2: receipts; set 3: their lines
DROP PROCEDURE IF EXISTS usp_api_spare_search_received_list $$
CREATE PROCEDURE usp_api_spare_search_received_list(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN invoice_no VARCHAR(40), IN supplier VARCHAR(200))
BEGIN
  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSEIF TRIM(IFNULL(invoice_no, '')) = '' AND TRIM(IFNULL(supplier, '')) = '' THEN
    SELECT -2 AS result;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_spr_grn;
    CREATE TEMPORARY TABLE tmp_spr_grn AS
      SELECT g.trn_inward_id FROM trn_inward g
       WHERE g.adm_dealer_id = dealer_id AND g.branch_id = branch_id
         AND (TRIM(IFNULL(invoice_no, '')) = '' OR g.invoice_no LIKE CONCAT('%', TRIM(invoice_no), '%'))
         AND (TRIM(IFNULL(supplier, '')) = '' OR g.supplier LIKE CONCAT('%', TRIM(supplier), '%'));
    SELECT 1 AS result;
    SELECT g.trn_inward_id, g.grn_no, fn_rcv_dmy(g.grn_date) AS grn_date, g.invoice_no, fn_rcv_dmy(g.invoice_date) AS invoice_date, g.supplier
      FROM tmp_spr_grn x JOIN trn_inward g ON g.trn_inward_id = x.trn_inward_id
     ORDER BY g.grn_date DESC, g.trn_inward_id DESC;
    SELECT y.*, y.invoice_qty - y.previous_return_qty AS balance_qty
      FROM (SELECT l.inward_id, l.trn_inward_line_id, l.mst_material_id AS material_id, m.material_code, m.name AS material_desc,
                   fn_spr_stock(branch_id, l.mst_material_id) AS stock, l.invoice_qty,
                   IFNULL((SELECT SUM(r.qty) FROM trn_purchase_return_order_line r WHERE r.inward_line_id = l.trn_inward_line_id), 0) AS previous_return_qty,
                   l.ndp
              FROM tmp_spr_grn x JOIN trn_inward_line l ON l.inward_id = x.trn_inward_id
              JOIN mst_material m ON m.mst_material_id = l.mst_material_id) y
     ORDER BY y.trn_inward_line_id;
    DROP TEMPORARY TABLE IF EXISTS tmp_spr_grn;
  END IF;
END $$

-- Saves a return to the supplier of a GRN and takes the parts out of stock. Result: the return
-- id, -1 user, -2 GRN, -3 return type, -4 item count/quantity, -5 items, -6 stock, -7 more than
-- received less returned, -99 error
DROP PROCEDURE IF EXISTS usp_api_spare_save_purchase_return $$
CREATE PROCEDURE usp_api_spare_save_purchase_return(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN grn_id INT, IN return_type INT, IN return_date DATETIME, IN total_items INT, IN total_qty INT, IN grand_total DECIMAL(18,2),
  IN tbl_purchase_return_line LONGTEXT)
proc: BEGIN
  DECLARE v_id INT;
  DECLARE v_no VARCHAR(40);
  DECLARE v_date DATETIME;
  DECLARE EXIT HANDLER FOR SQLEXCEPTION
  BEGIN
    ROLLBACK;
    SELECT -99 AS result, '' AS return_no;
  END;
  DROP TEMPORARY TABLE IF EXISTS tmp_spr_prl;
  CREATE TEMPORARY TABLE tmp_spr_prl AS
    SELECT j.grn_line_id, j.material_id, SUM(j.qty) AS qty FROM JSON_TABLE(IFNULL(tbl_purchase_return_line, '[]'), '$[*]' COLUMNS (
      grn_line_id INT PATH '$.grn_line_id', material_id INT PATH '$.material_id', qty INT PATH '$.qty')) j
     GROUP BY j.grn_line_id, j.material_id;

  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result, '' AS return_no; LEAVE proc;
  END IF;
  IF NOT EXISTS (SELECT 1 FROM trn_inward g WHERE g.trn_inward_id = grn_id AND g.branch_id = branch_id AND g.adm_dealer_id = dealer_id) THEN
    SELECT -2 AS result, '' AS return_no; LEAVE proc;
  END IF;
  IF NOT EXISTS (SELECT 1 FROM adm_reference_list r WHERE r.ref_list_id = return_type AND r.ref_code = 'SPARE_PURCHASE_RETURN_TYPE') THEN
    SELECT -3 AS result, '' AS return_no; LEAVE proc;
  END IF;
  IF (SELECT COUNT(*) FROM tmp_spr_prl) <> total_items OR (SELECT IFNULL(SUM(p.qty), 0) FROM tmp_spr_prl p) <> total_qty
     OR EXISTS (SELECT 1 FROM tmp_spr_prl p WHERE IFNULL(p.qty, 0) <= 0) THEN
    SELECT -4 AS result, '' AS return_no; LEAVE proc;
  END IF;
  IF EXISTS (SELECT 1 FROM tmp_spr_prl p LEFT JOIN trn_inward_line l ON l.trn_inward_line_id = p.grn_line_id AND l.inward_id = grn_id
              WHERE l.trn_inward_line_id IS NULL OR l.mst_material_id <> p.material_id) THEN
    SELECT -5 AS result, '' AS return_no; LEAVE proc;
  END IF;
  IF EXISTS (SELECT 1 FROM (SELECT p.material_id, SUM(p.qty) AS q FROM tmp_spr_prl p GROUP BY p.material_id) x
              WHERE x.q > fn_spr_stock(branch_id, x.material_id)) THEN
    SELECT -6 AS result, '' AS return_no; LEAVE proc;
  END IF;
  IF EXISTS (SELECT 1 FROM tmp_spr_prl p JOIN trn_inward_line l ON l.trn_inward_line_id = p.grn_line_id
              WHERE p.qty > l.invoice_qty - IFNULL((SELECT SUM(r.qty) FROM trn_purchase_return_order_line r WHERE r.inward_line_id = l.trn_inward_line_id), 0)) THEN
    SELECT -7 AS result, '' AS return_no; LEAVE proc;
  END IF;

  SET v_date = IFNULL(return_date, NOW());
  START TRANSACTION;
  CALL spr_next_doc_no(dealer_id, 'PR', v_date, v_no);
  INSERT INTO trn_purchase_return_order (adm_company_id, adm_dealer_id, branch_id, inward_id, return_type, return_no, return_date,
    total_lines, total_qty, grand_total, c_by)
  VALUES (company_id, dealer_id, branch_id, grn_id, return_type, v_no, v_date, total_items, total_qty, 0, user_id);
  SET v_id = LAST_INSERT_ID();
  INSERT INTO trn_purchase_return_order_line (purchase_return_order_id, inward_line_id, mst_material_id, qty, ndp, line_net_amount)
  SELECT v_id, l.trn_inward_line_id, l.mst_material_id, p.qty, l.ndp, ROUND(p.qty * l.ndp, 2)
    FROM tmp_spr_prl p JOIN trn_inward_line l ON l.trn_inward_line_id = p.grn_line_id;
  UPDATE trn_purchase_return_order r
     SET r.grand_total = (SELECT SUM(x.line_net_amount) FROM trn_purchase_return_order_line x WHERE x.purchase_return_order_id = v_id)
   WHERE r.trn_purchase_return_order_id = v_id;
  UPDATE trn_spare_stock s
    JOIN (SELECT p.material_id, SUM(p.qty) AS q FROM tmp_spr_prl p GROUP BY p.material_id) x ON x.material_id = s.mst_material_id
     SET s.stock = s.stock - x.q, s.u_time = NOW()
   WHERE s.branch_id = branch_id;
  COMMIT;
  DROP TEMPORARY TABLE IF EXISTS tmp_spr_prl;
  SELECT v_id AS result, v_no AS return_no;
END $$

-- Purchase returns of the branch between two dates (both or neither). Result 1 with rows, 0 none
DROP PROCEDURE IF EXISTS usp_api_spare_get_purchase_returns $$
CREATE PROCEDURE usp_api_spare_get_purchase_returns(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date DATE, IN to_date DATE)
BEGIN
  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSEIF NOT EXISTS (SELECT 1 FROM trn_purchase_return_order r WHERE r.adm_dealer_id = dealer_id AND r.branch_id = branch_id
                        AND (from_date IS NULL OR DATE(r.return_date) >= from_date) AND (to_date IS NULL OR DATE(r.return_date) <= to_date)) THEN
    SELECT 0 AS result;
  ELSE
    SELECT 1 AS result, r.trn_purchase_return_order_id, IFNULL(rt.ref_list_name, '') AS return_type, r.return_no,
           fn_rcv_dmy(r.return_date) AS return_date, g.grn_no, fn_rcv_dmy(g.grn_date) AS grn_date, g.invoice_no,
           fn_rcv_dmy(g.invoice_date) AS invoice_date, g.supplier, r.total_lines, r.total_qty, r.grand_total
      FROM trn_purchase_return_order r
      JOIN trn_inward g ON g.trn_inward_id = r.inward_id
      LEFT JOIN adm_reference_list rt ON rt.ref_list_id = r.return_type
     WHERE r.adm_dealer_id = dealer_id AND r.branch_id = branch_id
       AND (from_date IS NULL OR DATE(r.return_date) >= from_date) AND (to_date IS NULL OR DATE(r.return_date) <= to_date)
     ORDER BY r.return_date DESC, r.trn_purchase_return_order_id DESC;
    SELECT x.purchase_return_order_id, x.trn_purchase_return_order_line_id, x.mst_material_id AS material_id, m.material_code,
           m.name AS material_desc, x.ndp, l.invoice_qty AS grn_qty, x.qty, x.line_net_amount
      FROM trn_purchase_return_order r
      JOIN trn_purchase_return_order_line x ON x.purchase_return_order_id = r.trn_purchase_return_order_id
      JOIN trn_inward_line l ON l.trn_inward_line_id = x.inward_line_id
      JOIN mst_material m ON m.mst_material_id = x.mst_material_id
     WHERE r.adm_dealer_id = dealer_id AND r.branch_id = branch_id
       AND (from_date IS NULL OR DATE(r.return_date) >= from_date) AND (to_date IS NULL OR DATE(r.return_date) <= to_date)
     ORDER BY x.trn_purchase_return_order_line_id;
  END IF;
END $$

-- Saves a return of parts from a sale invoice and puts them back in stock; amounts follow the
-- invoice line for the quantity returned. Result: the return id, -1 user, -2 return type,
-- -3 invoice, -4 item/quantity, -5 more than invoiced less returned, -99 error
DROP PROCEDURE IF EXISTS usp_api_spare_save_sale_return $$
CREATE PROCEDURE usp_api_spare_save_sale_return(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN invoice_id INT, IN return_type INT, IN return_date DATETIME, IN total_lines INT, IN total_qty INT, IN grand_total DECIMAL(18,2),
  IN tbl_spare_sale_return_line LONGTEXT)
proc: BEGIN
  DECLARE v_id INT;
  DECLARE v_no VARCHAR(40);
  DECLARE v_date DATETIME;
  DECLARE EXIT HANDLER FOR SQLEXCEPTION
  BEGIN
    ROLLBACK;
    SELECT -99 AS result, '' AS return_no;
  END;
  DROP TEMPORARY TABLE IF EXISTS tmp_spr_srl;
  CREATE TEMPORARY TABLE tmp_spr_srl AS
    SELECT j.invoice_line_id, j.material_id, SUM(j.qty) AS qty FROM JSON_TABLE(IFNULL(tbl_spare_sale_return_line, '[]'), '$[*]' COLUMNS (
      invoice_line_id INT PATH '$.invoice_line_id', material_id INT PATH '$.material_id', qty INT PATH '$.qty')) j
     GROUP BY j.invoice_line_id, j.material_id;

  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result, '' AS return_no; LEAVE proc;
  END IF;
  IF NOT EXISTS (SELECT 1 FROM adm_reference_list r WHERE r.ref_list_id = return_type AND r.ref_code = 'SPARE_SALE_RETURN_TYPE') THEN
    SELECT -2 AS result, '' AS return_no; LEAVE proc;
  END IF;
  IF NOT EXISTS (SELECT 1 FROM trn_sale_invoice i WHERE i.trn_sale_invoice_id = invoice_id AND i.branch_id = branch_id
                    AND i.adm_dealer_id = dealer_id AND i.is_performa = 'N' AND i.invoice_category IS NOT NULL) THEN
    SELECT -3 AS result, '' AS return_no; LEAVE proc;
  END IF;
  IF (SELECT COUNT(*) FROM tmp_spr_srl) <> total_lines OR (SELECT IFNULL(SUM(p.qty), 0) FROM tmp_spr_srl p) <> total_qty
     OR EXISTS (SELECT 1 FROM tmp_spr_srl p LEFT JOIN trn_sale_invoice_line l ON l.trn_sale_invoice_line_id = p.invoice_line_id AND l.sale_invoice_id = invoice_id
                 WHERE l.trn_sale_invoice_line_id IS NULL OR l.mst_material_id <> p.material_id OR IFNULL(p.qty, 0) <= 0) THEN
    SELECT -4 AS result, '' AS return_no; LEAVE proc;
  END IF;
  IF EXISTS (SELECT 1 FROM tmp_spr_srl p JOIN trn_sale_invoice_line l ON l.trn_sale_invoice_line_id = p.invoice_line_id
              WHERE p.qty > l.qty - IFNULL((SELECT SUM(r.qty) FROM trn_sale_return_invoice_line r WHERE r.sale_invoice_line_id = l.trn_sale_invoice_line_id), 0)) THEN
    SELECT -5 AS result, '' AS return_no; LEAVE proc;
  END IF;

  SET v_date = IFNULL(return_date, NOW());
  START TRANSACTION;
  CALL spr_next_doc_no(dealer_id, 'SR', v_date, v_no);
  INSERT INTO trn_sale_return_invoice (adm_company_id, adm_dealer_id, branch_id, sale_invoice_id, return_type, return_no, return_date,
    total_lines, total_qty, grand_total, c_by)
  VALUES (company_id, dealer_id, branch_id, invoice_id, return_type, v_no, v_date, total_lines, total_qty, 0, user_id);
  SET v_id = LAST_INSERT_ID();
  INSERT INTO trn_sale_return_invoice_line (sale_return_invoice_id, sale_invoice_line_id, mst_material_id, qty, mrp, sell_price,
    tax_percent, tax_amount, line_net_amount)
  SELECT v_id, l.trn_sale_invoice_line_id, l.mst_material_id, p.qty, l.mrp, l.sell_price, l.tax_percent,
         ROUND(l.tax_amount * p.qty / l.qty, 2), ROUND(l.line_net_amount * p.qty / l.qty, 2)
    FROM tmp_spr_srl p JOIN trn_sale_invoice_line l ON l.trn_sale_invoice_line_id = p.invoice_line_id;
  UPDATE trn_sale_return_invoice r
     SET r.grand_total = (SELECT SUM(x.line_net_amount) FROM trn_sale_return_invoice_line x WHERE x.sale_return_invoice_id = v_id)
   WHERE r.trn_sale_return_invoice_id = v_id;
  INSERT INTO trn_spare_stock (adm_dealer_id, branch_id, mst_material_id, stock, u_time)
  SELECT dealer_id, branch_id, p.material_id, SUM(p.qty), NOW() FROM tmp_spr_srl p GROUP BY p.material_id
  ON DUPLICATE KEY UPDATE stock = stock + VALUES(stock), u_time = NOW();
  COMMIT;
  DROP TEMPORARY TABLE IF EXISTS tmp_spr_srl;
  SELECT v_id AS result, v_no AS return_no;
END $$

-- Sale returns of the branch (of one return type when given) between two dates
DROP PROCEDURE IF EXISTS usp_api_spare_get_sale_returns $$
CREATE PROCEDURE usp_api_spare_get_sale_returns(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN return_type INT, IN from_date DATE, IN to_date DATE)
BEGIN
  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_spr_sret;
    CREATE TEMPORARY TABLE tmp_spr_sret AS
      SELECT r.trn_sale_return_invoice_id FROM trn_sale_return_invoice r
       WHERE r.adm_dealer_id = dealer_id AND r.branch_id = branch_id
         AND (IFNULL(return_type, 0) = 0 OR r.return_type = return_type)
         AND (from_date IS NULL OR DATE(r.return_date) >= from_date) AND (to_date IS NULL OR DATE(r.return_date) <= to_date);
    IF NOT EXISTS (SELECT 1 FROM tmp_spr_sret) THEN
      SELECT 0 AS result;
    ELSE
      SELECT 1 AS result, r.trn_sale_return_invoice_id, IFNULL(rt.ref_list_name, '') AS return_type, r.return_no,
             fn_rcv_dmy(r.return_date) AS return_date, i.invoice_no, fn_rcv_dmy(i.invoice_date) AS invoice_date,
             COALESCE(c.customer_name, tb.name, td.name, '') AS customer_name, COALESCE(c.city_name, d.name, '') AS customer_city,
             IFNULL(v.name, '') AS customer_village, IFNULL(j.jobcard_no, '') AS jobcard_no, fn_rcv_dmy(j.job_date) AS jobcard_date,
             IFNULL(i.chasis_no, '') AS chasis_no, r.total_lines, r.total_qty, r.grand_total
        FROM tmp_spr_sret x JOIN trn_sale_return_invoice r ON r.trn_sale_return_invoice_id = x.trn_sale_return_invoice_id
        JOIN trn_sale_invoice i ON i.trn_sale_invoice_id = r.sale_invoice_id
        LEFT JOIN adm_reference_list rt ON rt.ref_list_id = r.return_type
        LEFT JOIN mst_customer c ON c.mst_customer_id = i.mst_customer_id
        LEFT JOIN mst_district d ON d.mst_district_id = c.mst_district_id
        LEFT JOIN mst_village v ON v.mst_village_id = c.mst_village_id
        LEFT JOIN srv_jobcard j ON j.srv_jobcard_id = i.jobcard_id
        LEFT JOIN mst_vendor tb ON tb.mst_vendor_id = i.to_branch_id
        LEFT JOIN adm_dealer td ON td.adm_dealer_id = i.to_dealer_id
       ORDER BY r.return_date DESC, r.trn_sale_return_invoice_id DESC;
      SELECT l.sale_return_invoice_id, l.trn_sale_return_invoice_line_id, l.mst_material_id AS material_id, m.material_code,
             m.name AS material_desc, l.mrp, l.sell_price, l.tax_percent, l.tax_amount, il.qty AS invoice_qty, l.qty, l.line_net_amount
        FROM tmp_spr_sret x JOIN trn_sale_return_invoice_line l ON l.sale_return_invoice_id = x.trn_sale_return_invoice_id
        JOIN trn_sale_invoice_line il ON il.trn_sale_invoice_line_id = l.sale_invoice_line_id
        JOIN mst_material m ON m.mst_material_id = l.mst_material_id
       ORDER BY l.trn_sale_return_invoice_line_id;
    END IF;
    DROP TEMPORARY TABLE IF EXISTS tmp_spr_sret;
  END IF;
END $$

-- Return invoice data for its PDF (return_type_id: the type the return was saved with). The
-- caller compares with Common.ResponseCode: 1 make, 0 made, -2 invalid user, -3 invalid invoice.
-- The PDF's grand total is the sum of the lines' total_amount (the repository adds them), so no round-off goes beside it.
DROP PROCEDURE IF EXISTS usp_api_get_spare_return_invoice_dtl $$
CREATE PROCEDURE usp_api_get_spare_return_invoice_dtl(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN return_type_id INT, IN return_id INT)
BEGIN
  DECLARE v_tax VARCHAR(10);
  DECLARE v_inv INT;
  IF fn_spr_valid_user(user_id, branch_id, dealer_id, company_id) = 0 THEN
    SELECT -2 AS result, '' AS pdf_name, '' AS dealer_email, '' AS invoice_category;
  ELSEIF NOT EXISTS (SELECT 1 FROM trn_sale_return_invoice r WHERE r.trn_sale_return_invoice_id = return_id
                        AND r.adm_dealer_id = dealer_id AND r.return_type = return_type_id) THEN
    SELECT -3 AS result, '' AS pdf_name, '' AS dealer_email, '' AS invoice_category;
  ELSE
    SELECT r.sale_invoice_id INTO v_inv FROM trn_sale_return_invoice r WHERE r.trn_sale_return_invoice_id = return_id;
    SET v_tax = fn_spr_tax_type(v_inv);
    SELECT IF(IFNULL(r.pdf_name, '') = '', 1, 0) AS result, IFNULL(r.pdf_name, '') AS pdf_name, d.email AS dealer_email,
           fn_spr_category(i.invoice_category) AS invoice_category, d.name AS dealer_name, IFNULL(d.description, '') AS dealer_description,
           d.code AS dealer_code, IFNULL(d.gstnumber, '') AS dealer_gst, CONCAT_WS(', ', b.address1, b.address2) AS dealer_address,
           d.city_name AS dealer_location, b.city_name AS branch_location, b.pincode AS dealer_pincode, b.phone AS dealer_phone,
           IFNULL(j.jobcard_no, '') AS jobcard_no, fn_rcv_dmy(j.job_date) AS jobcard_date, r.return_no AS return_invoice_no,
           fn_rcv_dmy(r.return_date) AS return_invoice_date, CONCAT('Return - ', IFNULL(rt.ref_list_name, '')) AS invoice_type,
           COALESCE(c.customer_name, tb.name, td.name, '') AS customer_name, IFNULL(c.father_name, '') AS father_name,
           COALESCE(c.address1, tb.address1, td.address1, '') AS customer_address1, IFNULL(c.pincode, '') AS customer_address2,
           IFNULL(v.name, '') AS customer_village, IFNULL(t.name, '') AS customer_tehsil, IFNULL(di.name, '') AS customer_district,
           COALESCE(c.mob_number, tb.mobile, td.mobile, '') AS customer_phone, IFNULL(i.chasis_no, '') AS chasis_no,
           IFNULL(ch.engine_no, '') AS engine_no, IFNULL(mo.name, '') AS model, IFNULL(ch.reg_no, '') AS reg_no,
           fn_rcv_dmy(ch.sale_date) AS delivery_date, IFNULL(j.hours_driven, 0) AS hmr, '' AS job_type, '' AS service_type,
           '' AS service_subtype, r.grand_total, 0 AS round_off, IFNULL(i.remarks, '') AS remarks,
           CONCAT_WS(' ', u.first_name, u.last_name) AS created_by, DATE_FORMAT(NOW(), '%d-%m-%Y') AS curr_date,
           DATE_FORMAT(NOW(), '%H:%i') AS curr_time, IFNULL(tc.tnc, '') AS tnc, '' AS next_due_date, '' AS next_due_hours,
           IFNULL(c.gstin_number, '') AS CustomerGstIn, COALESCE(c.city_name, tb.city_name, td.city_name, '') AS city_name,
           0 AS misc_amount, i.invoice_no, fn_rcv_dmy(i.invoice_date) AS date_invoiced
      FROM trn_sale_return_invoice r
      JOIN trn_sale_invoice i ON i.trn_sale_invoice_id = r.sale_invoice_id
      JOIN adm_dealer d ON d.adm_dealer_id = r.adm_dealer_id
      JOIN mst_vendor b ON b.mst_vendor_id = r.branch_id
      LEFT JOIN adm_reference_list rt ON rt.ref_list_id = r.return_type
      LEFT JOIN mst_customer c ON c.mst_customer_id = i.mst_customer_id
      LEFT JOIN mst_village v ON v.mst_village_id = c.mst_village_id
      LEFT JOIN mst_tehsil t ON t.mst_tehsil_id = c.mst_tehsil_id
      LEFT JOIN mst_district di ON di.mst_district_id = c.mst_district_id
      LEFT JOIN mst_vendor tb ON tb.mst_vendor_id = i.to_branch_id
      LEFT JOIN adm_dealer td ON td.adm_dealer_id = i.to_dealer_id
      LEFT JOIN srv_jobcard j ON j.srv_jobcard_id = i.jobcard_id
      LEFT JOIN trn_chassis ch ON ch.chasis_no = i.chasis_no
      LEFT JOIN mst_model mo ON mo.mst_model_id = ch.mst_model_id
      LEFT JOIN adm_user u ON u.adm_user_id = r.c_by
      LEFT JOIN spr_doc_terms tc ON tc.doc_kind = 'RETURN'
     WHERE r.trn_sale_return_invoice_id = return_id;
    SELECT m.material_code AS part_no, m.hsn_code, m.name AS part_desc, l.qty, l.sell_price,
           ROUND(il.discount_amount * l.qty / il.qty, 2) AS disc_amount, l.line_net_amount - l.tax_amount AS taxable,
           IF(v_tax = 'IGST', 0, l.tax_percent / 2) AS cgst_rate, IF(v_tax = 'IGST', 0, l.tax_percent / 2) AS sgst_rate,
           IF(v_tax = 'IGST', l.tax_percent, 0) AS igst_rate,
           IF(v_tax = 'IGST', 0, ROUND(l.tax_amount / 2, 2)) AS cgst_amt, IF(v_tax = 'IGST', 0, l.tax_amount - ROUND(l.tax_amount / 2, 2)) AS sgst_amt,
           IF(v_tax = 'IGST', l.tax_amount, 0) AS igst_amt, l.line_net_amount AS total_amount
      FROM trn_sale_return_invoice_line l
      JOIN trn_sale_invoice_line il ON il.trn_sale_invoice_line_id = l.sale_invoice_line_id
      JOIN mst_material m ON m.mst_material_id = l.mst_material_id
     WHERE l.sale_return_invoice_id = return_id ORDER BY l.trn_sale_return_invoice_line_id;
    SELECT SUM(l.line_net_amount) AS parts_total, SUM(l.line_net_amount - l.tax_amount) AS total_tax_amount, SUM(l.qty) AS qty
      FROM trn_sale_return_invoice_line l WHERE l.sale_return_invoice_id = return_id;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_upd_spare_return_invoice_pdf $$
CREATE PROCEDURE usp_api_upd_spare_return_invoice_pdf(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN invoice_id INT, IN pdf_name VARCHAR(300))
BEGIN
  UPDATE trn_sale_return_invoice r SET r.pdf_name = pdf_name WHERE r.trn_sale_return_invoice_id = invoice_id AND r.adm_dealer_id = dealer_id;
  SELECT IF(ROW_COUNT() > 0, 1, -2) AS result;
END $$

DELIMITER ;
