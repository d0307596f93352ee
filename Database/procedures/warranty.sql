-- Warranty area procedures. Uses the pre-sales fn_psl_valid_user, the pre-sales psl_next_no
-- (document numbers WC claim, PS packing slip, LR process LR), the spares fn_spr_json_date and the receiving fn_rcv_dmy.
-- Tractor claims are on srv_jobcard (or srv_pdi_jobcard for a PDI job card), farm machinery claims
-- (is_machinery 1) on srv_jobcard rows of machinery. A claim moves SUB (submitted) -> PKD (all its parts
-- packed on packing slips) -> DSP (dispatched on a process LR).

DELIMITER $$

DROP FUNCTION IF EXISTS fn_wty_ref $$
CREATE FUNCTION fn_wty_ref(p_id INT) RETURNS VARCHAR(200) READS SQL DATA
BEGIN
  RETURN (SELECT ref_list_name FROM adm_reference_list WHERE ref_list_id = p_id);
END $$

DROP FUNCTION IF EXISTS fn_wty_status $$
CREATE FUNCTION fn_wty_status(p_code VARCHAR(5)) RETURNS VARCHAR(30) DETERMINISTIC
BEGIN
  RETURN CASE p_code WHEN 'SUB' THEN 'Submitted' WHEN 'PKD' THEN 'Packed' WHEN 'DSP' THEN 'Dispatched' ELSE p_code END;
END $$

-- Saves warranty claims of job cards: new ones (claim_id 0) are numbered, existing ones are rewritten
-- while still submitted. Result 1: retval (1 saved, 0 none saved, -1 invalid user); result 2: per claim
-- sync_id, claim_id, jobcard_id, claim_no, status (1 saved, 0 refused), message.
DROP PROCEDURE IF EXISTS wty_save_claim $$
CREATE PROCEDURE wty_save_claim(IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT,
  IN p_claims LONGTEXT, IN p_labours LONGTEXT, IN p_parts LONGTEXT, IN p_pdi TINYINT, IN p_machinery TINYINT)
BEGIN
  DECLARE v_done INT DEFAULT 0;
  DECLARE v_sync BIGINT; DECLARE v_claim INT; DECLARE v_job INT; DECLARE v_date DATETIME; DECLARE v_type INT;
  DECLARE v_no VARCHAR(40); DECLARE v_status VARCHAR(5); DECLARE v_ok INT; DECLARE v_msg VARCHAR(200);
  DECLARE cur CURSOR FOR SELECT sync_id, claim_id, jobcard_id, fn_spr_json_date(claim_date), failure_type_id FROM tmp_wty_claim;
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_done = 1;

  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS retval;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_wty_claim;
    CREATE TEMPORARY TABLE tmp_wty_claim AS
      SELECT * FROM JSON_TABLE(IFNULL(p_claims, '[]'), '$[*]' COLUMNS (
        sync_id BIGINT PATH '$.sync_id', claim_id INT PATH '$.claim_id', claim_no VARCHAR(40) PATH '$.claim_no',
        jobcard_id INT PATH '$.jobcard_id', claim_date VARCHAR(40) PATH '$.claim_date',
        failure_type_id INT PATH '$.failure_type_id', failure_operation_id INT PATH '$.failure_operation_id',
        complaint_date VARCHAR(40) PATH '$.complaint_date', repair_date VARCHAR(40) PATH '$.repair_date',
        hours INT PATH '$.hours', service_subtype_id INT PATH '$.service_subtype_id',
        complaint VARCHAR(500) PATH '$.complaint', observation VARCHAR(500) PATH '$.observation',
        comments VARCHAR(500) PATH '$.comments', gw_reason_id INT PATH '$.gw_reason_id', gw_share_id INT PATH '$.gw_share_id')) j;
    DROP TEMPORARY TABLE IF EXISTS tmp_wty_labour;
    CREATE TEMPORARY TABLE tmp_wty_labour AS
      SELECT * FROM JSON_TABLE(IFNULL(p_labours, '[]'), '$[*]' COLUMNS (
        sync_id BIGINT PATH '$.sync_id', jobcard_job_id INT PATH '$.jobcard_job_id', labour_id INT PATH '$.labour_id',
        labour_amt DECIMAL(18,2) PATH '$.labour_amt', defect_id INT PATH '$.defect_id',
        identification_id INT PATH '$.identification_id', charges DECIMAL(18,2) PATH '$.charges')) j;
    DROP TEMPORARY TABLE IF EXISTS tmp_wty_part;
    CREATE TEMPORARY TABLE tmp_wty_part AS
      SELECT * FROM JSON_TABLE(IFNULL(p_parts, '[]'), '$[*]' COLUMNS (
        sync_id BIGINT PATH '$.sync_id', jobcard_part_id INT PATH '$.jobcard_part_id', part_id INT PATH '$.part_id',
        qty INT PATH '$.qty', defect_id INT PATH '$.defect_id', identification_id INT PATH '$.identification_id',
        is_foc VARCHAR(5) PATH '$.is_foc')) j;
    DROP TEMPORARY TABLE IF EXISTS tmp_wty_res;
    CREATE TEMPORARY TABLE tmp_wty_res (sync_id BIGINT, claim_id INT, jobcard_id INT, claim_no VARCHAR(40), status INT, message VARCHAR(200));

    OPEN cur;
    rd: LOOP
      FETCH cur INTO v_sync, v_claim, v_job, v_date, v_type;
      IF v_done = 1 THEN LEAVE rd; END IF;
      SET v_ok = 1, v_msg = 'Claim saved', v_no = NULL;
      IF IFNULL(p_pdi, 0) = 1 THEN
        IF NOT EXISTS (SELECT 1 FROM srv_pdi_jobcard WHERE jobcard_id = v_job AND adm_dealer_id = p_dealer) THEN
          SET v_ok = 0, v_msg = 'Invalid job card';
        END IF;
      ELSEIF NOT EXISTS (SELECT 1 FROM srv_jobcard WHERE srv_jobcard_id = v_job AND adm_dealer_id = p_dealer
                          AND is_machinery = IFNULL(p_machinery, 0)) THEN
        SET v_ok = 0, v_msg = 'Invalid job card';
      END IF;
      IF v_ok = 1 AND NOT EXISTS (SELECT 1 FROM adm_reference_list WHERE ref_list_id = v_type AND ref_code = 'WARRANTY_TYPE') THEN
        SET v_ok = 0, v_msg = 'Invalid warranty type';
      END IF;
      IF v_ok = 1 AND IFNULL(v_claim, 0) = 0 THEN
        IF EXISTS (SELECT 1 FROM srv_warranty_claim_hdr WHERE jobcard_id = v_job AND is_pdi_jobcard = IFNULL(p_pdi, 0)
                    AND failure_type_id = v_type AND adm_dealer_id = p_dealer) THEN
          SET v_ok = 0, v_msg = 'A claim of this warranty type is already raised for the job card';
        ELSE
          CALL psl_next_no(p_dealer, 'WC', v_date, v_no);
          INSERT INTO srv_warranty_claim_hdr (adm_company_id, adm_dealer_id, branch_id, is_machinery, is_pdi_jobcard, claim_no,
            jobcard_id, claim_date, failure_type_id, failure_operation_id, complaint_date, repair_date, hours, service_subtype_id,
            complaint, observation, comments, gw_reason_id, gw_share_id, sync_id, c_by)
          SELECT p_company, p_dealer, p_branch, IFNULL(p_machinery, 0), IFNULL(p_pdi, 0), v_no, jobcard_id, v_date, failure_type_id,
                 NULLIF(failure_operation_id, 0), fn_spr_json_date(complaint_date), fn_spr_json_date(repair_date), hours,
                 NULLIF(service_subtype_id, 0), complaint, observation, comments, NULLIF(gw_reason_id, 0), NULLIF(gw_share_id, 0), sync_id, p_user
            FROM tmp_wty_claim WHERE sync_id = v_sync LIMIT 1;
          SET v_claim = LAST_INSERT_ID();
        END IF;
      ELSEIF v_ok = 1 THEN
        SELECT claim_no, status_code INTO v_no, v_status FROM srv_warranty_claim_hdr
         WHERE warranty_claim_hdr_id = v_claim AND adm_dealer_id = p_dealer;
        IF v_no IS NULL THEN
          SET v_ok = 0, v_msg = 'Invalid claim';
        ELSEIF v_status <> 'SUB' THEN
          SET v_ok = 0, v_msg = 'Claim is already packed or dispatched';
        ELSE
          UPDATE srv_warranty_claim_hdr h JOIN tmp_wty_claim t ON t.sync_id = v_sync
             SET h.jobcard_id = t.jobcard_id, h.claim_date = v_date, h.failure_type_id = t.failure_type_id,
                 h.failure_operation_id = NULLIF(t.failure_operation_id, 0), h.complaint_date = fn_spr_json_date(t.complaint_date),
                 h.repair_date = fn_spr_json_date(t.repair_date), h.hours = t.hours, h.service_subtype_id = NULLIF(t.service_subtype_id, 0),
                 h.complaint = t.complaint, h.observation = t.observation, h.comments = t.comments,
                 h.gw_reason_id = NULLIF(t.gw_reason_id, 0), h.gw_share_id = NULLIF(t.gw_share_id, 0), h.u_by = p_user, h.u_time = NOW()
           WHERE h.warranty_claim_hdr_id = v_claim;
          DELETE FROM srv_warranty_claim_labour WHERE warranty_claim_hdr_id = v_claim;
          DELETE FROM srv_warranty_claim_part WHERE warranty_claim_hdr_id = v_claim;
        END IF;
      END IF;
      IF v_ok = 1 THEN
        INSERT INTO srv_warranty_claim_labour (warranty_claim_hdr_id, jobcard_job_id, labour_id, labour_amt, charges, defect_id, identification_id)
        SELECT v_claim, jobcard_job_id, labour_id, IFNULL(labour_amt, 0), IFNULL(charges, 0), defect_id, identification_id
          FROM tmp_wty_labour WHERE sync_id = v_sync;
        INSERT INTO srv_warranty_claim_part (warranty_claim_hdr_id, jobcard_part_id, part_id, qty, unit_price, tax_percent, defect_id, identification_id, is_foc)
        SELECT v_claim, t.jobcard_part_id, t.part_id, t.qty, COALESCE(NULLIF(jp.sell_price, 0), m.ndp, 0), IFNULL(m.tax_percent, 0),
               t.defect_id, t.identification_id, IF(t.is_foc = 'Y', 'Y', 'N')
          FROM tmp_wty_part t
          LEFT JOIN srv_jobcard_part_dtl jp ON jp.srv_jobcard_part_dtl_id = t.jobcard_part_id
          LEFT JOIN mst_material m ON m.mst_material_id = t.part_id
         WHERE t.sync_id = v_sync;
      END IF;
      INSERT INTO tmp_wty_res VALUES (v_sync, IF(v_ok = 1, v_claim, IFNULL(v_claim, 0)), v_job, IF(v_ok = 1, v_no, ''), v_ok, v_msg);
    END LOOP;
    CLOSE cur;
    SELECT IF(EXISTS (SELECT 1 FROM tmp_wty_res WHERE status = 1), 1, 0) AS retval;
    SELECT sync_id, claim_id, jobcard_id, claim_no, status, message FROM tmp_wty_res;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_service_save_warranty_claim $$
CREATE PROCEDURE usp_api_service_save_warranty_claim(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_warranty_claim LONGTEXT, IN tbl_warranty_claim_labour LONGTEXT, IN tbl_warranty_claim_part LONGTEXT, IN isPDIJobCard TINYINT)
BEGIN
  CALL wty_save_claim(user_id, branch_id, dealer_id, company_id, tbl_warranty_claim, tbl_warranty_claim_labour, tbl_warranty_claim_part, isPDIJobCard, 0);
END $$

DROP PROCEDURE IF EXISTS usp_api_service_save_warranty_claim_machinery $$
CREATE PROCEDURE usp_api_service_save_warranty_claim_machinery(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_warranty_claim LONGTEXT, IN tbl_warranty_claim_labour LONGTEXT, IN tbl_warranty_claim_part LONGTEXT)
BEGIN
  CALL wty_save_claim(user_id, branch_id, dealer_id, company_id, tbl_warranty_claim, tbl_warranty_claim_labour, tbl_warranty_claim_part, 0, 1);
END $$

-- Claims of the branch, by warranty type (0 all) and search: jn job card no, cn claim no, ch chassis,
-- jd job card date, wcd claim date between StartDate and EndDate. Result 1: result (rows, 0 none, -1 invalid
-- user, -2 invalid warranty type, -3 invalid search) and the claims; 2: labour; 3: parts; 4: files.
DROP PROCEDURE IF EXISTS wty_claim_history $$
CREATE PROCEDURE wty_claim_history(IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT, IN p_type INT,
  IN p_by VARCHAR(10), IN p_search VARCHAR(200), IN p_start VARCHAR(40), IN p_end VARCHAR(40), IN p_reason VARCHAR(50), IN p_machinery TINYINT)
BEGIN
  DECLARE v_by VARCHAR(10) DEFAULT LOWER(IFNULL(p_by, ''));
  DECLARE v_n INT;
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSEIF IFNULL(p_type, 0) > 0 AND NOT EXISTS (SELECT 1 FROM adm_reference_list WHERE ref_list_id = p_type AND ref_code = 'WARRANTY_TYPE') THEN
    SELECT -2 AS result;
  ELSEIF v_by NOT IN ('', 'jn', 'cn', 'ch', 'jd', 'wcd') THEN
    SELECT -3 AS result;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_wty_hist;
    CREATE TEMPORARY TABLE tmp_wty_hist AS
      SELECT h.warranty_claim_hdr_id AS claim_id FROM srv_warranty_claim_hdr h
        LEFT JOIN srv_jobcard j ON j.srv_jobcard_id = h.jobcard_id AND h.is_pdi_jobcard = 0
        LEFT JOIN srv_pdi_jobcard pj ON pj.jobcard_id = h.jobcard_id AND h.is_pdi_jobcard = 1
        LEFT JOIN adm_reference_list gr ON gr.ref_list_id = h.gw_reason_id
       WHERE h.adm_dealer_id = p_dealer AND h.branch_id = p_branch AND h.is_machinery = IFNULL(p_machinery, 0)
         AND (IFNULL(p_type, 0) = 0 OR h.failure_type_id = p_type)
         AND (IFNULL(p_reason, '') = '' OR gr.ref_list_code = p_reason)
         AND (v_by = '' OR (v_by = 'jn' AND COALESCE(j.jobcard_no, pj.jobcard_no) LIKE CONCAT('%', p_search, '%'))
              OR (v_by = 'cn' AND h.claim_no LIKE CONCAT('%', p_search, '%'))
              OR (v_by = 'ch' AND COALESCE(j.chasis_no, pj.chasis_no) LIKE CONCAT('%', p_search, '%'))
              OR (v_by = 'jd' AND DATE(COALESCE(j.job_date, pj.service_start_date)) = DATE(fn_spr_json_date(p_search)))
              OR (v_by = 'wcd' AND DATE(h.claim_date) BETWEEN DATE(fn_spr_json_date(p_start)) AND DATE(fn_spr_json_date(p_end))));
    SELECT COUNT(*) INTO v_n FROM tmp_wty_hist;
    SELECT v_n AS result, h.warranty_claim_hdr_id AS claim_id, h.claim_no, COALESCE(j.chasis_no, pj.chasis_no) AS chasis_no,
           fn_rcv_dmy(h.claim_date) AS claim_date, fn_rcv_dmy(h.complaint_date) AS complaint_date, fn_rcv_dmy(h.repair_date) AS repair_date,
           fn_rcv_dmy(c.sale_date) AS awdd_date, h.hours, h.status_code, fn_wty_status(h.status_code) AS status_name,
           COALESCE(j.jobcard_no, pj.jobcard_no) AS jobcard_no, fn_rcv_dmy(COALESCE(j.job_date, pj.service_start_date)) AS jobcard_date,
           cu.customer_name, d.name AS customer_district, v.name AS customer_village, mo.name AS model, mo.image_name AS model_image,
           h.failure_type_id, fn_wty_ref(h.failure_type_id) AS failure_type, h.failure_operation_id, fn_wty_ref(h.failure_operation_id) AS failure_operation,
           h.service_subtype_id, st.name AS service_subtype, h.complaint, h.observation, h.comments,
           h.gw_reason_id, fn_wty_ref(h.gw_reason_id) AS gw_reason, h.gw_share_id, wm.good_will_percent AS gw_share,
           'N' AS IsShowDebitNote, 'N' AS IsShowCreditNote, 'N' AS IsShowMM
      FROM tmp_wty_hist t JOIN srv_warranty_claim_hdr h ON h.warranty_claim_hdr_id = t.claim_id
      LEFT JOIN srv_jobcard j ON j.srv_jobcard_id = h.jobcard_id AND h.is_pdi_jobcard = 0
      LEFT JOIN srv_pdi_jobcard pj ON pj.jobcard_id = h.jobcard_id AND h.is_pdi_jobcard = 1
      LEFT JOIN trn_chassis c ON c.chasis_no = COALESCE(j.chasis_no, pj.chasis_no)
      LEFT JOIN mst_customer cu ON cu.mst_customer_id = COALESCE(j.cust_id, c.mst_customer_id)
      LEFT JOIN mst_district d ON d.mst_district_id = cu.mst_district_id
      LEFT JOIN mst_village v ON v.mst_village_id = cu.mst_village_id
      LEFT JOIN mst_model mo ON mo.mst_model_id = COALESCE(j.mst_model_id, c.mst_model_id)
      LEFT JOIN srv_mst_service_subtype st ON st.service_subtype_id = h.service_subtype_id
      LEFT JOIN mst_warranty_mapping wm ON wm.mst_warranty_mapping_id = h.gw_share_id
     ORDER BY h.warranty_claim_hdr_id DESC;
    SELECT l.warranty_claim_hdr_id, l.labour_id, lb.name AS labour_desc, l.labour_amt AS labour_amount, l.charges,
           l.defect_id, cc.cause_code AS defect_code, cc.cause_description AS defect_name,
           l.identification_id, fn_wty_ref(l.identification_id) AS identification_name
      FROM srv_warranty_claim_labour l JOIN tmp_wty_hist t ON t.claim_id = l.warranty_claim_hdr_id
      LEFT JOIN mst_labour lb ON lb.mst_labour_id = l.labour_id
      LEFT JOIN mst_cause_code cc ON cc.mst_cause_code_id = l.defect_id;
    SELECT p.warranty_claim_hdr_id, p.part_id, m.material_code AS part_no, m.name AS part_desc, p.qty, m.hsn_code, p.tax_percent,
           p.defect_id, cc.cause_code AS defect_code, cc.cause_description AS defect_name,
           p.identification_id, fn_wty_ref(p.identification_id) AS identification_name, p.is_foc
      FROM srv_warranty_claim_part p JOIN tmp_wty_hist t ON t.claim_id = p.warranty_claim_hdr_id
      LEFT JOIN mst_material m ON m.mst_material_id = p.part_id
      LEFT JOIN mst_cause_code cc ON cc.mst_cause_code_id = p.defect_id;
    SELECT f.claim_id, f.image_name FROM srv_warranty_claim_file f JOIN tmp_wty_hist t ON t.claim_id = f.claim_id;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_service_warranty_claim_history $$
CREATE PROCEDURE usp_api_service_warranty_claim_history(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN failure_type_id INT, IN search_by VARCHAR(10), IN search VARCHAR(200), IN StartDate VARCHAR(40), IN EndDate VARCHAR(40), IN ReasonCode VARCHAR(50))
BEGIN
  CALL wty_claim_history(user_id, branch_id, dealer_id, company_id, failure_type_id, search_by, search, StartDate, EndDate, ReasonCode, 0);
END $$

DROP PROCEDURE IF EXISTS usp_api_service_warranty_claim_history_machinery $$
CREATE PROCEDURE usp_api_service_warranty_claim_history_machinery(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN failure_type_id INT, IN search_by VARCHAR(10), IN search VARCHAR(200), IN StartDate VARCHAR(40), IN EndDate VARCHAR(40), IN ReasonCode VARCHAR(50))
BEGIN
  CALL wty_claim_history(user_id, branch_id, dealer_id, company_id, failure_type_id, search_by, search, StartDate, EndDate, ReasonCode, 1);
END $$

-- A claim's file (picture): 1 stored, -1 invalid user, -2 not a claim of the dealer
DROP PROCEDURE IF EXISTS wty_claim_file_ins $$
CREATE PROCEDURE wty_claim_file_ins(IN p_claim INT, IN p_dealer INT, IN p_company INT, IN p_user INT, IN p_file VARCHAR(300), IN p_machinery TINYINT)
BEGIN
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSEIF EXISTS (SELECT 1 FROM srv_warranty_claim_hdr WHERE warranty_claim_hdr_id = p_claim AND adm_dealer_id = p_dealer
              AND is_machinery = p_machinery) AND IFNULL(p_file, '') <> '' THEN
    INSERT INTO srv_warranty_claim_file (claim_id, adm_company_id, adm_dealer_id, image_name, c_by) VALUES (p_claim, p_company, p_dealer, p_file, p_user);
    SELECT 1 AS result;
  ELSE
    SELECT -2 AS result;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_claim_file_ins $$
CREATE PROCEDURE usp_api_claim_file_ins(IN claim_id INT, IN adm_dealer_id INT, IN adm_company_id INT, IN user_id INT, IN file_name VARCHAR(300))
BEGIN
  CALL wty_claim_file_ins(claim_id, adm_dealer_id, adm_company_id, user_id, file_name, 0);
END $$

DROP PROCEDURE IF EXISTS fm_usp_api_claim_file_ins $$
CREATE PROCEDURE fm_usp_api_claim_file_ins(IN claim_id INT, IN adm_dealer_id INT, IN adm_company_id INT, IN user_id INT, IN file_name VARCHAR(300))
BEGIN
  CALL wty_claim_file_ins(claim_id, adm_dealer_id, adm_company_id, user_id, file_name, 1);
END $$

-- Claimed parts still to pack (qty beyond what packing slips hold), of submitted claims of the branch up to
-- as_on_date, by claim no (part of it) and claim date range. Result: result (rows, 0 none, -1 invalid user) and the parts.
DROP PROCEDURE IF EXISTS usp_api_service_search_claim_with_parts $$
CREATE PROCEDURE usp_api_service_search_claim_with_parts(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN as_on_date VARCHAR(40), IN claim_no VARCHAR(40), IN ClaimFrom VARCHAR(40), IN ClaimTo VARCHAR(40))
BEGIN
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_wty_ps;
    CREATE TEMPORARY TABLE tmp_wty_ps AS
      SELECT h.warranty_claim_hdr_id AS claim_id, p.warranty_claim_part_id AS claim_part_id, h.claim_no, fn_rcv_dmy(h.claim_date) AS claim_date,
             p.part_id, m.material_code AS part_no, m.name AS part_desc, p.qty - p.packed_qty AS qty, p.unit_price,
             ROUND((p.qty - p.packed_qty) * p.unit_price, 2) AS total_price, h.claim_date AS sort_date
        FROM srv_warranty_claim_hdr h JOIN srv_warranty_claim_part p ON p.warranty_claim_hdr_id = h.warranty_claim_hdr_id
        LEFT JOIN mst_material m ON m.mst_material_id = p.part_id
       WHERE h.adm_dealer_id = dealer_id AND h.branch_id = branch_id AND h.status_code = 'SUB' AND p.qty > p.packed_qty
         AND (fn_spr_json_date(as_on_date) IS NULL OR DATE(h.claim_date) <= DATE(fn_spr_json_date(as_on_date)))
         AND (IFNULL(claim_no, '') = '' OR h.claim_no LIKE CONCAT('%', claim_no, '%'))
         AND (fn_spr_json_date(ClaimFrom) IS NULL OR DATE(h.claim_date) >= DATE(fn_spr_json_date(ClaimFrom)))
         AND (fn_spr_json_date(ClaimTo) IS NULL OR DATE(h.claim_date) <= DATE(fn_spr_json_date(ClaimTo)));
    SELECT (SELECT COUNT(*) FROM tmp_wty_ps) AS result, t.claim_id, t.claim_part_id, t.claim_no, t.claim_date, t.part_id, t.part_no,
           t.part_desc, t.qty, t.unit_price, t.total_price
      FROM tmp_wty_ps t ORDER BY t.sort_date, t.claim_id, t.claim_part_id;
  END IF;
END $$

-- Packing slips of claimed parts: a new slip (packing_slip_id 0) is numbered, its parts are packed off their
-- claims (not beyond what is left to pack), and a claim all of whose parts are packed moves to PKD.
-- Result 1: retval (1 saved, 0 none, -1 invalid user); 2: sync_id, packing_slip_id, packing_slip_no, status, message.
DROP PROCEDURE IF EXISTS usp_api_service_save_packing_slip $$
CREATE PROCEDURE usp_api_service_save_packing_slip(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_ps_hdr LONGTEXT, IN tbl_ps_dtl LONGTEXT, IN packing_type_main INT, IN packing_no_main INT)
BEGIN
  DECLARE v_done INT DEFAULT 0;
  DECLARE v_sync BIGINT; DECLARE v_id INT; DECLARE v_date DATETIME; DECLARE v_no VARCHAR(40);
  DECLARE v_ok INT; DECLARE v_msg VARCHAR(200);
  DECLARE cur CURSOR FOR SELECT sync_id, packing_slip_id, fn_spr_json_date(packing_slip_date) FROM tmp_wty_ps_hdr;
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_done = 1;
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS retval;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_wty_ps_hdr;
    CREATE TEMPORARY TABLE tmp_wty_ps_hdr AS SELECT * FROM JSON_TABLE(IFNULL(tbl_ps_hdr, '[]'), '$[*]' COLUMNS (
      sync_id BIGINT PATH '$.sync_id', packing_slip_id INT PATH '$.packing_slip_id', packing_slip_date VARCHAR(40) PATH '$.packing_slip_date')) j;
    DROP TEMPORARY TABLE IF EXISTS tmp_wty_ps_dtl;
    CREATE TEMPORARY TABLE tmp_wty_ps_dtl AS SELECT * FROM JSON_TABLE(IFNULL(tbl_ps_dtl, '[]'), '$[*]' COLUMNS (
      sync_id BIGINT PATH '$.sync_id', claim_part_id INT PATH '$.claim_part_id', part_id INT PATH '$.part_id', qty INT PATH '$.qty',
      unit_price DECIMAL(18,2) PATH '$.unit_price', total DECIMAL(18,2) PATH '$.total', packing_no INT PATH '$.packing_no',
      packing_type INT PATH '$.packing_type')) j;
    DROP TEMPORARY TABLE IF EXISTS tmp_wty_res;
    CREATE TEMPORARY TABLE tmp_wty_res (sync_id BIGINT, packing_slip_id INT, packing_slip_no VARCHAR(40), status INT, message VARCHAR(200));
    OPEN cur;
    rd: LOOP
      FETCH cur INTO v_sync, v_id, v_date;
      IF v_done = 1 THEN LEAVE rd; END IF;
      SET v_ok = 1, v_msg = 'Packing slip saved', v_no = '';
      IF IFNULL(v_id, 0) <> 0 THEN
        SET v_ok = 0, v_msg = 'A saved packing slip cannot be changed';
      ELSEIF NOT EXISTS (SELECT 1 FROM tmp_wty_ps_dtl WHERE sync_id = v_sync) THEN
        SET v_ok = 0, v_msg = 'No parts to pack';
      ELSEIF EXISTS (SELECT 1 FROM tmp_wty_ps_dtl t
                       LEFT JOIN srv_warranty_claim_part p ON p.warranty_claim_part_id = t.claim_part_id AND p.part_id = t.part_id
                       LEFT JOIN srv_warranty_claim_hdr h ON h.warranty_claim_hdr_id = p.warranty_claim_hdr_id
                      WHERE t.sync_id = v_sync AND (h.warranty_claim_hdr_id IS NULL OR h.adm_dealer_id <> dealer_id OR h.status_code <> 'SUB'
                            OR IFNULL(t.qty, 0) <= 0 OR t.qty > p.qty - p.packed_qty)) THEN
        SET v_ok = 0, v_msg = 'Invalid claim part or quantity beyond the claimed quantity left to pack';
      ELSE
        CALL psl_next_no(dealer_id, 'PS', v_date, v_no);
        INSERT INTO srv_packing_slip_hdr (adm_company_id, adm_dealer_id, branch_id, packing_slip_no, packing_slip_date, packing_type, packing_no, sync_id, c_by)
        VALUES (company_id, dealer_id, branch_id, v_no, IFNULL(v_date, NOW()), packing_type_main, packing_no_main, v_sync, user_id);
        SET v_id = LAST_INSERT_ID();
        INSERT INTO srv_packing_slip_dtl (packing_slip_hdr_id, claim_part_id, part_id, qty, unit_price, total, packing_no, packing_type)
        SELECT v_id, t.claim_part_id, t.part_id, t.qty, p.unit_price, ROUND(t.qty * p.unit_price, 2),
               COALESCE(NULLIF(t.packing_no, 0), packing_no_main), COALESCE(NULLIF(t.packing_type, 0), packing_type_main)
          FROM tmp_wty_ps_dtl t JOIN srv_warranty_claim_part p ON p.warranty_claim_part_id = t.claim_part_id WHERE t.sync_id = v_sync;
        UPDATE srv_warranty_claim_part p
          JOIN (SELECT claim_part_id, SUM(qty) AS q FROM tmp_wty_ps_dtl WHERE sync_id = v_sync GROUP BY claim_part_id) t
            ON t.claim_part_id = p.warranty_claim_part_id
           SET p.packed_qty = p.packed_qty + t.q;
        UPDATE srv_warranty_claim_hdr h SET h.status_code = 'PKD', h.u_by = user_id, h.u_time = NOW()
         WHERE h.status_code = 'SUB' AND h.warranty_claim_hdr_id IN
               (SELECT p.warranty_claim_hdr_id FROM srv_warranty_claim_part p JOIN tmp_wty_ps_dtl t ON t.claim_part_id = p.warranty_claim_part_id WHERE t.sync_id = v_sync)
           AND NOT EXISTS (SELECT 1 FROM srv_warranty_claim_part p2 WHERE p2.warranty_claim_hdr_id = h.warranty_claim_hdr_id AND p2.packed_qty < p2.qty);
      END IF;
      INSERT INTO tmp_wty_res VALUES (v_sync, IF(v_ok = 1, v_id, IFNULL(v_id, 0)), v_no, v_ok, v_msg);
    END LOOP;
    CLOSE cur;
    SELECT IF(EXISTS (SELECT 1 FROM tmp_wty_res WHERE status = 1), 1, 0) AS retval;
    SELECT sync_id, packing_slip_id, packing_slip_no, status, message FROM tmp_wty_res;
  END IF;
END $$

-- Packing slips of the branch. Result 1: result (rows, 0 none, -1 invalid user) and slips; 2: their parts.
DROP PROCEDURE IF EXISTS usp_api_service_packing_slip_history $$
CREATE PROCEDURE usp_api_service_packing_slip_history(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT)
BEGIN
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSE
    SELECT (SELECT COUNT(*) FROM srv_packing_slip_hdr x WHERE x.adm_dealer_id = dealer_id AND x.branch_id = branch_id) AS result,
           s.packing_slip_hdr_id AS packing_slip_id, s.packing_slip_no, fn_rcv_dmy(s.packing_slip_date) AS packing_slip_date
      FROM srv_packing_slip_hdr s WHERE s.adm_dealer_id = dealer_id AND s.branch_id = branch_id
     ORDER BY s.packing_slip_hdr_id DESC;
    SELECT d.packing_slip_hdr_id, h.claim_no, d.claim_part_id, d.part_id, m.material_code AS part_no, m.name AS part_desc, d.qty,
           d.unit_price, d.total, mp.name AS packing_type, d.packing_no AS pack_no
      FROM srv_packing_slip_dtl d JOIN srv_packing_slip_hdr s ON s.packing_slip_hdr_id = d.packing_slip_hdr_id
      JOIN srv_warranty_claim_part p ON p.warranty_claim_part_id = d.claim_part_id
      JOIN srv_warranty_claim_hdr h ON h.warranty_claim_hdr_id = p.warranty_claim_hdr_id
      LEFT JOIN mst_material m ON m.mst_material_id = d.part_id
      LEFT JOIN mst_packingslip mp ON mp.mst_packingslip_id = d.packing_type
     WHERE s.adm_dealer_id = dealer_id AND s.branch_id = branch_id;
  END IF;
END $$

-- Claims ready to dispatch: packed (or with no parts to pack), not yet on a process LR, up to as_on_date.
DROP PROCEDURE IF EXISTS usp_api_service_search_claim_for_process_lr $$
CREATE PROCEDURE usp_api_service_search_claim_for_process_lr(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN as_on_date VARCHAR(40))
BEGIN
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_wty_lr;
    CREATE TEMPORARY TABLE tmp_wty_lr AS
      SELECT h.warranty_claim_hdr_id AS claim_id, h.claim_no, fn_rcv_dmy(h.claim_date) AS claim_date, fn_wty_ref(h.failure_type_id) AS claim_type
        FROM srv_warranty_claim_hdr h
       WHERE h.adm_dealer_id = dealer_id AND h.branch_id = branch_id
         AND (h.status_code = 'PKD' OR (h.status_code = 'SUB' AND NOT EXISTS (SELECT 1 FROM srv_warranty_claim_part p WHERE p.warranty_claim_hdr_id = h.warranty_claim_hdr_id)))
         AND (fn_spr_json_date(as_on_date) IS NULL OR DATE(h.claim_date) <= DATE(fn_spr_json_date(as_on_date)))
       ORDER BY h.claim_date, h.warranty_claim_hdr_id;
    SELECT (SELECT COUNT(*) FROM tmp_wty_lr) AS result, t.* FROM tmp_wty_lr t;
  END IF;
END $$

-- Process LR: a new dispatch (process_lr_id 0) of ready claims under one LR (lorry receipt) is numbered and
-- its claims move to DSP. Result 1: retval; 2: sync_id, process_lr_id, process_lr_no, status, message.
DROP PROCEDURE IF EXISTS usp_api_service_save_process_lr $$
CREATE PROCEDURE usp_api_service_save_process_lr(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN tbl_plr_hdr LONGTEXT, IN tbl_plr_dtl LONGTEXT, IN lr_no_new VARCHAR(50), IN lr_date_new VARCHAR(40), IN transporter_new VARCHAR(200))
BEGIN
  DECLARE v_done INT DEFAULT 0;
  DECLARE v_sync BIGINT; DECLARE v_id INT; DECLARE v_date DATETIME; DECLARE v_cases INT; DECLARE v_no VARCHAR(40);
  DECLARE v_ok INT; DECLARE v_msg VARCHAR(200);
  DECLARE cur CURSOR FOR SELECT sync_id, process_lr_id, fn_spr_json_date(dispatch_date), no_of_cases FROM tmp_wty_lr_hdr;
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_done = 1;
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS retval;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_wty_lr_hdr;
    CREATE TEMPORARY TABLE tmp_wty_lr_hdr AS SELECT * FROM JSON_TABLE(IFNULL(tbl_plr_hdr, '[]'), '$[*]' COLUMNS (
      sync_id BIGINT PATH '$.sync_id', process_lr_id INT PATH '$.process_lr_id', dispatch_date VARCHAR(40) PATH '$.dispatch_date',
      no_of_cases INT PATH '$.no_of_cases')) j;
    DROP TEMPORARY TABLE IF EXISTS tmp_wty_lr_dtl;
    CREATE TEMPORARY TABLE tmp_wty_lr_dtl AS SELECT * FROM JSON_TABLE(IFNULL(tbl_plr_dtl, '[]'), '$[*]' COLUMNS (
      sync_id BIGINT PATH '$.sync_id', claim_id INT PATH '$.claim_id')) j;
    DROP TEMPORARY TABLE IF EXISTS tmp_wty_res;
    CREATE TEMPORARY TABLE tmp_wty_res (sync_id BIGINT, process_lr_id INT, process_lr_no VARCHAR(40), status INT, message VARCHAR(200));
    OPEN cur;
    rd: LOOP
      FETCH cur INTO v_sync, v_id, v_date, v_cases;
      IF v_done = 1 THEN LEAVE rd; END IF;
      SET v_ok = 1, v_msg = 'Process LR saved', v_no = '';
      IF IFNULL(v_id, 0) <> 0 THEN
        SET v_ok = 0, v_msg = 'A saved process LR cannot be changed';
      ELSEIF NOT EXISTS (SELECT 1 FROM tmp_wty_lr_dtl WHERE sync_id = v_sync) THEN
        SET v_ok = 0, v_msg = 'No claims to dispatch';
      ELSEIF EXISTS (SELECT 1 FROM tmp_wty_lr_dtl t LEFT JOIN srv_warranty_claim_hdr h ON h.warranty_claim_hdr_id = t.claim_id
                      WHERE t.sync_id = v_sync AND (h.warranty_claim_hdr_id IS NULL OR h.adm_dealer_id <> dealer_id
                            OR NOT (h.status_code = 'PKD' OR (h.status_code = 'SUB' AND NOT EXISTS
                                    (SELECT 1 FROM srv_warranty_claim_part p WHERE p.warranty_claim_hdr_id = h.warranty_claim_hdr_id))))) THEN
        SET v_ok = 0, v_msg = 'Claim not ready for dispatch';
      ELSE
        CALL psl_next_no(dealer_id, 'LR', v_date, v_no);
        INSERT INTO srv_process_lr_hdr (adm_company_id, adm_dealer_id, branch_id, process_lr_code, process_lr_date, cases_no, lr_no, lr_date, transporter, sync_id, c_by)
        VALUES (company_id, dealer_id, branch_id, v_no, IFNULL(v_date, NOW()), IFNULL(v_cases, 0), lr_no_new, fn_spr_json_date(lr_date_new), transporter_new, v_sync, user_id);
        SET v_id = LAST_INSERT_ID();
        INSERT INTO srv_process_lr_dtl (process_lr_hdr_id, claim_id, lr_no, lr_date, transporter)
        SELECT DISTINCT v_id, t.claim_id, lr_no_new, fn_spr_json_date(lr_date_new), transporter_new FROM tmp_wty_lr_dtl t WHERE t.sync_id = v_sync;
        UPDATE srv_warranty_claim_hdr SET status_code = 'DSP', u_by = user_id, u_time = NOW()
         WHERE warranty_claim_hdr_id IN (SELECT claim_id FROM tmp_wty_lr_dtl WHERE sync_id = v_sync);
      END IF;
      INSERT INTO tmp_wty_res VALUES (v_sync, IF(v_ok = 1, v_id, IFNULL(v_id, 0)), v_no, v_ok, v_msg);
    END LOOP;
    CLOSE cur;
    SELECT IF(EXISTS (SELECT 1 FROM tmp_wty_res WHERE status = 1), 1, 0) AS retval;
    SELECT sync_id, process_lr_id, process_lr_no, status, message FROM tmp_wty_res;
  END IF;
END $$

-- Process LRs of the branch. Result 1: result and the LRs (with their first file); 2: their claims; 3: their files.
DROP PROCEDURE IF EXISTS usp_api_service_process_lr_history $$
CREATE PROCEDURE usp_api_service_process_lr_history(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT)
BEGIN
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result;
  ELSE
    SELECT (SELECT COUNT(*) FROM srv_process_lr_hdr x WHERE x.adm_dealer_id = dealer_id AND x.branch_id = branch_id) AS result,
           l.process_lr_hdr_id AS process_lr_id, l.process_lr_code, fn_rcv_dmy(l.process_lr_date) AS process_lr_date, l.cases_no,
           (SELECT f.image_name FROM srv_process_lr_file f WHERE f.process_lr_id = l.process_lr_hdr_id ORDER BY f.process_lr_file_id LIMIT 1) AS Image_name
      FROM srv_process_lr_hdr l WHERE l.adm_dealer_id = dealer_id AND l.branch_id = branch_id
     ORDER BY l.process_lr_hdr_id DESC;
    SELECT d.process_lr_hdr_id, d.claim_id, h.claim_no, fn_rcv_dmy(h.claim_date) AS claim_date, fn_wty_ref(h.failure_type_id) AS claim_type,
           d.lr_no, fn_rcv_dmy(d.lr_date) AS lr_date, d.transporter
      FROM srv_process_lr_dtl d JOIN srv_process_lr_hdr l ON l.process_lr_hdr_id = d.process_lr_hdr_id
      JOIN srv_warranty_claim_hdr h ON h.warranty_claim_hdr_id = d.claim_id
     WHERE l.adm_dealer_id = dealer_id AND l.branch_id = branch_id;
    SELECT f.process_lr_id, f.image_name FROM srv_process_lr_file f JOIN srv_process_lr_hdr l ON l.process_lr_hdr_id = f.process_lr_id
     WHERE l.adm_dealer_id = dealer_id AND l.branch_id = branch_id;
  END IF;
END $$

-- A process LR's file: 1 stored, -1 invalid user, -2 not a process LR of the dealer
DROP PROCEDURE IF EXISTS usp_api_process_lr_file_ins $$
CREATE PROCEDURE usp_api_process_lr_file_ins(IN srv_process_lr_hdr_id INT, IN adm_dealer_id INT, IN adm_company_id INT, IN user_id INT, IN file_name VARCHAR(300))
BEGIN
  IF fn_psl_valid_user(user_id, adm_dealer_id, adm_company_id) = 0 THEN
    SELECT -1 AS result;
  ELSEIF EXISTS (SELECT 1 FROM srv_process_lr_hdr l WHERE l.process_lr_hdr_id = srv_process_lr_hdr_id AND l.adm_dealer_id = adm_dealer_id)
     AND IFNULL(file_name, '') <> '' THEN
    INSERT INTO srv_process_lr_file (process_lr_id, adm_company_id, adm_dealer_id, image_name, c_by)
    VALUES (srv_process_lr_hdr_id, adm_company_id, adm_dealer_id, file_name, user_id);
    SELECT 1 AS result;
  ELSE
    SELECT -2 AS result;
  END IF;
END $$

-- ---------------------------------------------------------------- follow-ups
-- The dealer's sold tractors with their service state: the last job card, the next service due (the latest
-- follow-up's date, else the last job card's due date, else the last service or the sale plus the company's
-- service_due_days) and the follow-up count. Kept in tmp_wty_fu for the lists below.
DROP PROCEDURE IF EXISTS wty_followup_base $$
CREATE PROCEDURE wty_followup_base(IN p_branch INT, IN p_dealer INT, IN p_company INT, IN p_search VARCHAR(200))
BEGIN
  DECLARE v_days INT; DECLARE v_hours INT;
  SELECT IFNULL(MAX(service_due_days), 180), IFNULL(MAX(service_due_hours), 250) INTO v_days, v_hours FROM mst_sync_setting WHERE adm_company_id = p_company;
  DROP TEMPORARY TABLE IF EXISTS tmp_wty_fu;
  CREATE TEMPORARY TABLE tmp_wty_fu AS
    SELECT c.chassis_id, c.chasis_no, c.sale_date, c.mst_customer_id, c.mst_model_id,
           (SELECT j.srv_jobcard_id FROM srv_jobcard j WHERE j.chasis_no = c.chasis_no ORDER BY j.job_date DESC, j.srv_jobcard_id DESC LIMIT 1) AS last_job_id,
           (SELECT f.srv_service_followup_id FROM srv_service_followup f WHERE f.chassis_id = c.chassis_id AND f.is_active = 'Y'
             ORDER BY f.c_time DESC, f.srv_service_followup_id DESC LIMIT 1) AS last_fu_id,
           (SELECT MAX(ip.next_service_due_date) FROM sal_install_process ip JOIN sal_delivery_challan dc ON dc.sal_delivery_challan_id = ip.sal_delivery_challan_id
             WHERE ip.status = 'DONE' AND c.chasis_no IN (dc.chasis_no, dc.machinery_chasis_no)) AS install_due
      FROM trn_chassis c LEFT JOIN mst_customer cu ON cu.mst_customer_id = c.mst_customer_id
     WHERE c.adm_dealer_id = p_dealer AND c.branch_id = p_branch AND c.status = 'SOLD' AND c.mst_customer_id IS NOT NULL
       AND (IFNULL(p_search, '') = '' OR c.chasis_no LIKE CONCAT('%', p_search, '%') OR cu.customer_name LIKE CONCAT('%', p_search, '%')
            OR cu.mob_number LIKE CONCAT('%', p_search, '%'));
  DROP TEMPORARY TABLE IF EXISTS tmp_wty_fu2;
  CREATE TEMPORARY TABLE tmp_wty_fu2 AS
    SELECT t.chassis_id AS mst_vehicle_id, cu.customer_name, v.name AS village_name, d.name AS district_name,
           COALESCE(IF(f.c_time >= IFNULL(j.job_date, '1900-01-01'), f.service_due_date, NULL), j.service_due_date,
                    IF(j.job_date IS NULL, t.install_due, NULL), DATE_ADD(COALESCE(j.job_date, t.sale_date), INTERVAL v_days DAY)) AS due_date,
           cu.mob_number, mo.name AS model_name, mo.image_name, fn_rcv_dmy(t.sale_date) AS sales_date,
           fn_rcv_dmy(j.job_date) AS jobcard_date, j.hours_driven AS service_hours,
           COALESCE(IF(f.c_time >= IFNULL(j.job_date, '1900-01-01'), f.next_due_hours, NULL), j.service_hours, IFNULL(j.hours_driven, 0) + v_hours) AS next_service_hours,
           j.last_svc_hours AS last_service_hours, fn_rcv_dmy(j.job_date) AS last_service_date,
           COALESCE(IF(f.c_time >= IFNULL(j.job_date, '1900-01-01'), f.service_type_id, NULL), j.service_type_id) AS service_type_id,
           fn_rcv_dmy(f.c_time) AS last_followup_date, f.comments, t.chasis_no, IFNULL(fc.follow_up_count, 0) AS follow_up_count,
           f.followup_type, j.job_date AS last_job_date
      FROM tmp_wty_fu t
      LEFT JOIN srv_jobcard j ON j.srv_jobcard_id = t.last_job_id
      LEFT JOIN srv_service_followup f ON f.srv_service_followup_id = t.last_fu_id
      LEFT JOIN srv_followup_count fc ON fc.chassis_id = t.chassis_id
      LEFT JOIN mst_customer cu ON cu.mst_customer_id = t.mst_customer_id
      LEFT JOIN mst_village v ON v.mst_village_id = cu.mst_village_id
      LEFT JOIN mst_district d ON d.mst_district_id = cu.mst_district_id
      LEFT JOIN mst_model mo ON mo.mst_model_id = t.mst_model_id;
END $$

-- One list of follow-ups, tractors whose next service falls between from and to: p_kind S service due from
-- today, N no-show (an appointment of it passed without a job card), M missed (due date passed, no job card since).
-- Result 1: the tractors; 2: their service history (job cards).
DROP PROCEDURE IF EXISTS wty_followup_list $$
CREATE PROCEDURE wty_followup_list(IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT,
  IN p_from VARCHAR(40), IN p_to VARCHAR(40), IN p_search VARCHAR(200), IN p_kind CHAR(1))
BEGIN
  DECLARE v_from DATETIME DEFAULT fn_spr_json_date(p_from);
  DECLARE v_to DATETIME DEFAULT fn_spr_json_date(p_to);
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSE
    CALL wty_followup_base(p_branch, p_dealer, p_company, p_search);
    DROP TEMPORARY TABLE IF EXISTS tmp_wty_fu3;
    CREATE TEMPORARY TABLE tmp_wty_fu3 AS
      SELECT f.* FROM tmp_wty_fu2 f
       WHERE (v_from IS NULL OR DATE(f.due_date) >= DATE(v_from)) AND (v_to IS NULL OR DATE(f.due_date) <= DATE(v_to))
         AND CASE p_kind
               WHEN 'S' THEN DATE(f.due_date) >= CURDATE()
               WHEN 'N' THEN EXISTS (SELECT 1 FROM srv_appointment a WHERE a.chasis_no = f.chasis_no AND a.adm_dealer_id = p_dealer
                                        AND a.status = 'O' AND DATE(a.appointment_date) < CURDATE())
               WHEN 'M' THEN DATE(f.due_date) < CURDATE()
             END;
    SELECT f.mst_vehicle_id, f.customer_name, f.village_name, f.district_name, fn_rcv_dmy(f.due_date) AS next_service_date, f.mob_number,
           f.model_name, f.image_name, f.sales_date, f.jobcard_date, f.service_hours, f.next_service_hours, f.last_service_hours,
           f.last_service_date, st.name AS service_type, f.last_followup_date, f.comments, f.chasis_no, f.service_type_id, f.follow_up_count
      FROM tmp_wty_fu3 f LEFT JOIN srv_mst_service_type st ON st.service_type_id = f.service_type_id
     ORDER BY f.due_date, f.mst_vehicle_id;
    SELECT f.mst_vehicle_id AS veh_id, jt.name AS job_type, st.name AS service_type, sst.name AS service_subtype,
           fn_rcv_dmy(j.job_date) AS service_date, j.hours_driven AS service_hours
      FROM tmp_wty_fu3 f JOIN srv_jobcard j ON j.chasis_no = f.chasis_no
      LEFT JOIN mst_job_type jt ON jt.mst_job_type_id = j.job_type_id
      LEFT JOIN srv_mst_service_type st ON st.service_type_id = j.service_type_id
      LEFT JOIN srv_mst_service_subtype sst ON sst.service_subtype_id = j.service_subtype_id
     ORDER BY j.job_date DESC;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_followups_data $$
CREATE PROCEDURE usp_api_service_get_followups_data(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(40), IN to_date VARCHAR(40), IN search_string VARCHAR(200), IN followup_type VARCHAR(5))
BEGIN
  CALL wty_followup_list(user_id, branch_id, dealer_id, company_id, from_date, to_date, search_string, UPPER(followup_type));
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_followups_data_S $$
CREATE PROCEDURE usp_api_service_get_followups_data_S(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(40), IN to_date VARCHAR(40), IN search_string VARCHAR(200))
BEGIN
  CALL wty_followup_list(user_id, branch_id, dealer_id, company_id, from_date, to_date, search_string, 'S');
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_followups_data_N $$
CREATE PROCEDURE usp_api_service_get_followups_data_N(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(40), IN to_date VARCHAR(40), IN search_string VARCHAR(200))
BEGIN
  CALL wty_followup_list(user_id, branch_id, dealer_id, company_id, from_date, to_date, search_string, 'N');
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_followups_data_M $$
CREATE PROCEDURE usp_api_service_get_followups_data_M(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT,
  IN from_date VARCHAR(40), IN to_date VARCHAR(40), IN search_string VARCHAR(200))
BEGIN
  CALL wty_followup_list(user_id, branch_id, dealer_id, company_id, from_date, to_date, search_string, 'M');
END $$

-- A follow-up of a sold tractor of the dealer: result 1 saved, -1 invalid user, -2 not the dealer's tractor
DROP PROCEDURE IF EXISTS wty_save_followup $$
CREATE PROCEDURE wty_save_followup(IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_branch INT, IN p_vehicle INT, IN p_chasis VARCHAR(50),
  IN p_due VARCHAR(40), IN p_service_type INT, IN p_hours INT, IN p_comments VARCHAR(500), IN p_type CHAR(1))
BEGIN
  DECLARE v_chassis INT;
  SELECT c.chassis_id INTO v_chassis FROM trn_chassis c
   WHERE c.adm_dealer_id = p_dealer AND c.status = 'SOLD' AND (c.chassis_id = p_vehicle OR (IFNULL(p_vehicle, 0) = 0 AND c.chasis_no = p_chasis)) LIMIT 1;
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSEIF v_chassis IS NULL THEN
    SELECT -2 AS result;
  ELSE
    INSERT INTO srv_service_followup (adm_company_id, adm_dealer_id, branch_id, chassis_id, chasis_no, followup_type, service_due_date,
      service_type_id, next_due_hours, comments, c_by)
    SELECT p_company, p_dealer, p_branch, c.chassis_id, c.chasis_no, p_type, fn_spr_json_date(p_due), NULLIF(p_service_type, 0), NULLIF(p_hours, 0), p_comments, p_user
      FROM trn_chassis c WHERE c.chassis_id = v_chassis;
    SELECT 1 AS result;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_service_save_followup_details $$
CREATE PROCEDURE usp_api_service_save_followup_details(IN user_id INT, IN dealer_id INT, IN company_id INT, IN branch_id INT, IN vehicle_id INT,
  IN chasisno VARCHAR(50), IN service_due_date VARCHAR(40), IN service_type INT, IN next_due_hours INT, IN comments VARCHAR(500))
BEGIN
  CALL wty_save_followup(user_id, dealer_id, company_id, branch_id, vehicle_id, chasisno, service_due_date, service_type, next_due_hours, comments, 'S');
END $$

DROP PROCEDURE IF EXISTS usp_enh_api_service_save_noshow_followup_details $$
CREATE PROCEDURE usp_enh_api_service_save_noshow_followup_details(IN user_id INT, IN dealer_id INT, IN company_id INT, IN branch_id INT,
  IN vehicle_id INT, IN chasis_no VARCHAR(50), IN service_due_date VARCHAR(40), IN comments VARCHAR(500), IN is_active VARCHAR(5))
BEGIN
  CALL wty_save_followup(user_id, dealer_id, company_id, branch_id, vehicle_id, chasis_no, service_due_date, NULL, NULL, comments, 'N');
END $$

-- One more call made to a tractor's owner: result the new count, 0 for no such sold tractor
DROP PROCEDURE IF EXISTS usp_save_follow_up_count $$
CREATE PROCEDURE usp_save_follow_up_count(IN tractor_id INT)
BEGIN
  IF EXISTS (SELECT 1 FROM trn_chassis WHERE chassis_id = tractor_id AND status = 'SOLD') THEN
    INSERT INTO srv_followup_count (chassis_id, follow_up_count, u_time) VALUES (tractor_id, 1, NOW())
      ON DUPLICATE KEY UPDATE follow_up_count = follow_up_count + 1, u_time = NOW();
    SELECT follow_up_count AS result FROM srv_followup_count WHERE chassis_id = tractor_id;
  ELSE
    SELECT 0 AS result;
  END IF;
END $$

-- ---------------------------------------------------------------- readiness
-- Allotments (tractor, or FM implement) of the branch not yet delivered, allotted between from and to,
-- is_done Y those with readiness saved, N those without. 1: allotments; 2: their accessories; 3: checklist.
DROP PROCEDURE IF EXISTS wty_readiness_list $$
CREATE PROCEDURE wty_readiness_list(IN p_user INT, IN p_dealer INT, IN p_branch INT, IN p_company INT,
  IN p_from VARCHAR(40), IN p_to VARCHAR(40), IN p_done VARCHAR(5), IN p_fm TINYINT)
BEGIN
  DECLARE v_from DATETIME DEFAULT fn_spr_json_date(p_from);
  DECLARE v_to DATETIME DEFAULT fn_spr_json_date(p_to);
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 1 THEN
    DROP TEMPORARY TABLE IF EXISTS tmp_wty_rd;
    CREATE TEMPORARY TABLE tmp_wty_rd AS
      SELECT a.sal_allotment_id AS trn_outward_id, a.sal_sales_order_id, COALESCE(cu.customer_name, so.customer_name) AS customer_name, cu.mob_number,
             e.enquiry_no, a.chasis_no, fn_rcv_dmy(so.delivery_date) AS date_delivered, fn_rcv_dmy(a.allotment_date) AS date_allotment,
             DATE_FORMAT(a.allotment_date, '%H:%i') AS time_allotment, fn_rcv_dmy(r.readiness_date) AS readiness_date,
             mo.image_name, COALESCE(mo.name, m.name) AS name, v.name AS village, d.name AS district
        FROM sal_allotment a JOIN sal_sales_order so ON so.sal_sales_order_id = a.sal_sales_order_id
        LEFT JOIN mst_customer cu ON cu.mst_customer_id = so.mst_customer_id
        LEFT JOIN pre_enquiry e ON e.pre_enquiry_id = so.pre_enquiry_id
        LEFT JOIN srv_readiness r ON r.sal_allotment_id = a.sal_allotment_id
        LEFT JOIN mst_material m ON m.mst_material_id = a.mst_material_id
        LEFT JOIN mst_model mo ON mo.mst_model_id = m.mst_model_id
        LEFT JOIN mst_village v ON v.mst_village_id = cu.mst_village_id
        LEFT JOIN mst_district d ON d.mst_district_id = cu.mst_district_id
       WHERE a.adm_dealer_id = p_dealer AND a.branch_id = p_branch AND a.status = 'ALLOTTED'
         AND a.allotment_type = IF(IFNULL(p_fm, 0) = 1, 'FM', 'TRACTOR')
         AND (v_from IS NULL OR DATE(a.allotment_date) >= DATE(v_from)) AND (v_to IS NULL OR DATE(a.allotment_date) <= DATE(v_to))
         AND (IFNULL(p_done, '') = '' OR (p_done = 'Y' AND r.srv_readiness_id IS NOT NULL) OR (p_done = 'N' AND r.srv_readiness_id IS NULL));
    SELECT t.trn_outward_id, t.customer_name, t.mob_number, t.enquiry_no, t.chasis_no, t.date_delivered, t.date_allotment, t.time_allotment,
           t.readiness_date, t.image_name, t.name, t.village, t.district
      FROM tmp_wty_rd t ORDER BY t.trn_outward_id;
    SELECT t.trn_outward_id, m.mst_material_id, m.material_code AS code, m.name, x.qty AS qty_ordered
      FROM tmp_wty_rd t JOIN sal_sales_order_accessory x ON x.sal_sales_order_id = t.sal_sales_order_id
      JOIN mst_material m ON m.mst_material_id = x.mst_material_id;
    SELECT c.sal_allotment_id AS trn_outward_id, c.checklist_id FROM srv_readiness_checklist c JOIN tmp_wty_rd t ON t.trn_outward_id = c.sal_allotment_id;
  ELSE
    SELECT NULL AS trn_outward_id LIMIT 0;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_readiness_data $$
CREATE PROCEDURE usp_api_service_get_readiness_data(IN user_id INT, IN dealer_id INT, IN branch_id INT, IN company_id INT,
  IN from_date VARCHAR(40), IN to_date VARCHAR(40), IN is_done VARCHAR(5))
BEGIN
  CALL wty_readiness_list(user_id, dealer_id, branch_id, company_id, from_date, to_date, is_done, 0);
END $$

DROP PROCEDURE IF EXISTS usp_api_service_get_readiness_data_fm $$
CREATE PROCEDURE usp_api_service_get_readiness_data_fm(IN user_id INT, IN dealer_id INT, IN branch_id INT, IN company_id INT,
  IN from_date VARCHAR(40), IN to_date VARCHAR(40), IN is_done VARCHAR(5))
BEGIN
  CALL wty_readiness_list(user_id, dealer_id, branch_id, company_id, from_date, to_date, is_done, 1);
END $$

-- Readiness of an allotment (check_list: comma separated mst_readiness_checklist ids): result 1 saved,
-- -1 invalid user, -2 no such pending allotment of the dealer, -99 an unknown checklist id (the controllers'
-- "Error occurred": they map no other code)
DROP PROCEDURE IF EXISTS wty_save_readiness $$
CREATE PROCEDURE wty_save_readiness(IN p_user INT, IN p_dealer INT, IN p_company INT, IN p_branch INT, IN p_outward INT,
  IN p_fit VARCHAR(5), IN p_check VARCHAR(1000), IN p_acc VARCHAR(1000), IN p_date VARCHAR(40), IN p_fm TINYINT)
BEGIN
  DECLARE v_list VARCHAR(1000) DEFAULT REPLACE(IFNULL(p_check, ''), ' ', '');
  DECLARE v_item VARCHAR(20);
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT -1 AS result;
  ELSEIF NOT EXISTS (SELECT 1 FROM sal_allotment a WHERE a.sal_allotment_id = p_outward AND a.adm_dealer_id = p_dealer AND a.status = 'ALLOTTED'
                      AND a.allotment_type = IF(IFNULL(p_fm, 0) = 1, 'FM', 'TRACTOR')) THEN
    SELECT -2 AS result;
  ELSE
    DROP TEMPORARY TABLE IF EXISTS tmp_wty_chk;
    CREATE TEMPORARY TABLE tmp_wty_chk (checklist_id INT PRIMARY KEY);
    WHILE v_list <> '' DO
      SET v_item = SUBSTRING_INDEX(v_list, ',', 1);
      SET v_list = IF(LOCATE(',', v_list) > 0, SUBSTRING(v_list, LOCATE(',', v_list) + 1), '');
      IF v_item <> '' THEN INSERT IGNORE INTO tmp_wty_chk VALUES (CAST(v_item AS UNSIGNED)); END IF;
    END WHILE;
    IF EXISTS (SELECT 1 FROM tmp_wty_chk t LEFT JOIN mst_readiness_checklist m ON m.mst_readiness_checklist_id = t.checklist_id
                WHERE m.mst_readiness_checklist_id IS NULL) THEN
      SELECT -99 AS result;
    ELSE
      INSERT INTO srv_readiness (sal_allotment_id, is_fm, adm_company_id, adm_dealer_id, branch_id, is_accessories_fit, accessories_list, readiness_date, c_by)
      VALUES (p_outward, IFNULL(p_fm, 0), p_company, p_dealer, p_branch, p_fit, p_acc, IFNULL(fn_spr_json_date(p_date), NOW()), p_user)
      ON DUPLICATE KEY UPDATE is_accessories_fit = p_fit, accessories_list = p_acc, readiness_date = IFNULL(fn_spr_json_date(p_date), NOW()),
                              u_by = p_user, u_time = NOW();
      DELETE FROM srv_readiness_checklist WHERE sal_allotment_id = p_outward;
      INSERT INTO srv_readiness_checklist (sal_allotment_id, checklist_id) SELECT p_outward, checklist_id FROM tmp_wty_chk;
      SELECT 1 AS result;
    END IF;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_save_readiness_details $$
CREATE PROCEDURE usp_api_save_readiness_details(IN user_id INT, IN dealer_id INT, IN company_id INT, IN branch_id INT, IN outward_id INT,
  IN is_accessories_fit VARCHAR(5), IN check_list VARCHAR(1000), IN accessories_list VARCHAR(1000), IN readiness_date VARCHAR(40))
BEGIN
  CALL wty_save_readiness(user_id, dealer_id, company_id, branch_id, outward_id, is_accessories_fit, check_list, accessories_list, readiness_date, 0);
END $$

DROP PROCEDURE IF EXISTS usp_api_save_readiness_details_fm $$
CREATE PROCEDURE usp_api_save_readiness_details_fm(IN user_id INT, IN dealer_id INT, IN company_id INT, IN branch_id INT, IN outward_id INT,
  IN is_accessories_fit VARCHAR(5), IN check_list VARCHAR(1000), IN accessories_list VARCHAR(1000), IN readiness_date VARCHAR(40))
BEGIN
  CALL wty_save_readiness(user_id, dealer_id, company_id, branch_id, outward_id, is_accessories_fit, check_list, accessories_list, readiness_date, 1);
END $$

-- ---------------------------------------------------------------- dealer report and e-invoice
-- The dealer's (by code) figures for the financial year so far and, *_Current, for the current month
DROP PROCEDURE IF EXISTS usp_SummaryReportDetails_By_DealerCode $$
CREATE PROCEDURE usp_SummaryReportDetails_By_DealerCode(IN user_id INT, IN dealer_id INT, IN company_id INT, IN branch_id INT, IN DealerCode VARCHAR(20))
BEGIN
  DECLARE v_dealer INT;
  DECLARE v_fy DATE DEFAULT IF(MONTH(CURDATE()) >= 4, MAKEDATE(YEAR(CURDATE()), 1) + INTERVAL 3 MONTH, MAKEDATE(YEAR(CURDATE()) - 1, 1) + INTERVAL 3 MONTH);
  DECLARE v_month DATE DEFAULT DATE_FORMAT(CURDATE(), '%Y-%m-01');
  SELECT d.adm_dealer_id INTO v_dealer FROM adm_dealer d WHERE d.code = DealerCode OR d.oem_dealer_code = DealerCode LIMIT 1;
  IF v_dealer IS NOT NULL THEN
    SELECT
      (SELECT IFNULL(SUM(i.grand_total), 0) FROM trn_sale_invoice i WHERE i.adm_dealer_id = v_dealer AND i.chasis_no IS NOT NULL AND i.status <> 'CANCELLED' AND i.invoice_date >= v_fy) AS Tractor_Billing,
      (SELECT COUNT(*) FROM sal_install_process p JOIN sal_delivery_challan dc ON dc.sal_delivery_challan_id = p.sal_delivery_challan_id WHERE dc.adm_dealer_id = v_dealer AND p.status = 'DONE' AND p.installation_date >= v_fy) AS Tractor_Installation,
      (SELECT COUNT(*) FROM pre_enquiry e WHERE e.adm_dealer_id = v_dealer AND e.current_status = 'C' AND e.enquiry_date >= v_fy) AS Enquiry_Cold,
      (SELECT COUNT(*) FROM pre_enquiry e WHERE e.adm_dealer_id = v_dealer AND e.current_status = 'W' AND e.enquiry_date >= v_fy) AS Enquiry_Warm,
      (SELECT COUNT(*) FROM pre_enquiry e WHERE e.adm_dealer_id = v_dealer AND e.current_status IN ('WON', 'LOST', 'DROPPED') AND e.enquiry_date >= v_fy) AS Enquiry_Closed,
      (SELECT COUNT(*) FROM pre_enquiry e WHERE e.adm_dealer_id = v_dealer AND e.current_status IN ('H', 'H+') AND e.enquiry_date >= v_fy) AS Enquiry_Hot,
      (SELECT IFNULL(SUM(i.grand_total), 0) FROM trn_sale_invoice i WHERE i.adm_dealer_id = v_dealer AND i.chasis_no IS NULL AND i.status <> 'CANCELLED' AND i.invoice_date >= v_fy) AS Spares_Billing,
      (SELECT IFNULL(SUM(o.line_net_amount), 0) FROM trn_xml_oil_invoice_line o WHERE o.adm_dealer_id = v_dealer AND o.order_invoice_date >= v_fy) AS XM_Oil_Billing,
      (SELECT COUNT(*) FROM trn_chassis c WHERE c.adm_dealer_id = v_dealer AND c.status = 'IN_STOCK') AS Tractor_InStock,
      (SELECT IFNULL(SUM(i.grand_total), 0) FROM trn_sale_invoice i WHERE i.adm_dealer_id = v_dealer AND i.chasis_no IS NOT NULL AND i.status <> 'CANCELLED' AND i.invoice_date >= v_month) AS Tractor_Billing_Current,
      (SELECT COUNT(*) FROM sal_install_process p JOIN sal_delivery_challan dc ON dc.sal_delivery_challan_id = p.sal_delivery_challan_id WHERE dc.adm_dealer_id = v_dealer AND p.status = 'DONE' AND p.installation_date >= v_month) AS Tractor_Installation_Current,
      (SELECT COUNT(*) FROM pre_enquiry e WHERE e.adm_dealer_id = v_dealer AND e.current_status = 'C' AND e.enquiry_date >= v_month) AS Enquiry_Cold_Current,
      (SELECT COUNT(*) FROM pre_enquiry e WHERE e.adm_dealer_id = v_dealer AND e.current_status = 'W' AND e.enquiry_date >= v_month) AS Enquiry_Warm_Current,
      (SELECT COUNT(*) FROM pre_enquiry e WHERE e.adm_dealer_id = v_dealer AND e.current_status IN ('WON', 'LOST', 'DROPPED') AND e.enquiry_date >= v_month) AS Enquiry_Closed_Current,
      (SELECT COUNT(*) FROM pre_enquiry e WHERE e.adm_dealer_id = v_dealer AND e.current_status IN ('H', 'H+') AND e.enquiry_date >= v_month) AS Enquiry_Hot_Current,
      (SELECT IFNULL(SUM(i.grand_total), 0) FROM trn_sale_invoice i WHERE i.adm_dealer_id = v_dealer AND i.chasis_no IS NULL AND i.status <> 'CANCELLED' AND i.invoice_date >= v_month) AS Spares_Billing_Current,
      (SELECT IFNULL(SUM(o.line_net_amount), 0) FROM trn_xml_oil_invoice_line o WHERE o.adm_dealer_id = v_dealer AND o.order_invoice_date >= v_month) AS XM_Oil_Billing_Current,
      (SELECT COUNT(*) FROM trn_chassis c WHERE c.adm_dealer_id = v_dealer AND c.status = 'IN_STOCK' AND c.grn_date >= v_month) AS Tractor_InStock_Current;
  END IF;
END $$

-- 1 when e-invoicing applies to the dealer (an active dealer with a GSTIN and einvoice_eligible set)
DROP PROCEDURE IF EXISTS usp_dealer_eligibility_check $$
CREATE PROCEDURE usp_dealer_eligibility_check(IN adm_dealer_id INT)
BEGIN
  SELECT IF(EXISTS (SELECT 1 FROM adm_dealer d WHERE d.adm_dealer_id = adm_dealer_id AND d.is_active = 1 AND d.einvoice_eligible = 1
                     AND IFNULL(d.gstnumber, '') <> ''), 1, 0) AS result;
END $$

-- ---------------------------------------------------------------- claim, tax invoice and process LR PDFs
-- A claim of the dealer for its PDF: result 1 (a PDF is made anew); invalid user -2 (tractor) / -1 (farm
-- machinery), no such claim -3 / -2, as their callers read them.
-- 1: the claim with the dealer and its dispatch; 2: parts; 3: labour; 4: credit/debit notes and 5: SAP
-- rejections (the maker's answers, none kept here).
DROP PROCEDURE IF EXISTS wty_claim_dtl $$
CREATE PROCEDURE wty_claim_dtl(IN p_user INT, IN p_branch INT, IN p_dealer INT, IN p_company INT, IN p_claim INT, IN p_machinery TINYINT)
BEGIN
  IF fn_psl_valid_user(p_user, p_dealer, p_company) = 0 THEN
    SELECT IF(p_machinery = 1, -1, -2) AS result, '' AS pdf_name, '' AS dealer_email;
  ELSEIF NOT EXISTS (SELECT 1 FROM srv_warranty_claim_hdr h WHERE h.warranty_claim_hdr_id = p_claim AND h.adm_dealer_id = p_dealer
                      AND h.is_machinery = IFNULL(p_machinery, 0)) THEN
    SELECT IF(p_machinery = 1, -2, -3) AS result, '' AS pdf_name, '' AS dealer_email;
  ELSE
    SELECT 1 AS result, h.pdf_name, COALESCE(NULLIF(d.dealer_email, ''), d.email) AS dealer_email,
           d.name AS dealer_name, d.description AS dealer_description, d.code AS dealer_code, d.gstnumber AS dealer_gst,
           d.address1 AS dealer_address, d.city_name AS dealer_location, d.pincode AS dealer_pincode, d.phone AS dealer_phone,
           h.claim_no, fn_rcv_dmy(h.claim_date) AS claim_date, c.invoice_no, fn_rcv_dmy(c.invoice_date) AS invoice_date,
           h.tax_invoice_no, fn_rcv_dmy(h.tax_invoice_date) AS tax_invoice_date, '' AS new_tax_invoice_no, '' AS new_tax_invoice_date,
           d.area_office_name AS ao_name, fn_wty_ref(h.failure_type_id) AS failure_type,
           COALESCE(j.chasis_no, pj.chasis_no) AS chasis_no, COALESCE(j.engine_no, c.engine_no) AS engine_no, mo.name AS model,
           cu.customer_name, fn_rcv_dmy(c.sale_date) AS awdd_date, h.hours, fn_wty_ref(h.failure_operation_id) AS failure_operation,
           COALESCE(j.jobcard_no, pj.jobcard_no) AS jobcard_no, fn_rcv_dmy(h.repair_date) AS repair_date,
           fn_rcv_dmy(h.complaint_date) AS complaint_date, cu.mob_number AS customer_phone, h.complaint, h.observation, h.comments,
           lr.lr_no, fn_rcv_dmy(lr.lr_date) AS lr_date, lr.transporter, '' AS receipt_date, IFNULL(lr.cases_no, 0) AS no_of_cases,
           fn_wty_status(h.status_code) AS claim_status, '' AS rejection_desc, '' AS appr_by, '' AS appr_name, '' AS appr_remarks,
           '' AS appr_date, '' AS appr_by_2, '' AS appr_name_2, '' AS appr_remarks_2, '' AS appr_date_2,
           fn_wty_ref(h.gw_reason_id) AS gw_reason, wm.good_will_percent AS gw_share, '' AS CreditNo, '' AS CreditDate, '' AS AddField2,
           IF(h.is_machinery = 1, 'Y', 'N') AS is_machinery
      FROM srv_warranty_claim_hdr h JOIN adm_dealer d ON d.adm_dealer_id = h.adm_dealer_id
      LEFT JOIN srv_jobcard j ON j.srv_jobcard_id = h.jobcard_id AND h.is_pdi_jobcard = 0
      LEFT JOIN srv_pdi_jobcard pj ON pj.jobcard_id = h.jobcard_id AND h.is_pdi_jobcard = 1
      LEFT JOIN trn_chassis c ON c.chasis_no = COALESCE(j.chasis_no, pj.chasis_no)
      LEFT JOIN mst_customer cu ON cu.mst_customer_id = COALESCE(j.cust_id, c.mst_customer_id)
      LEFT JOIN mst_model mo ON mo.mst_model_id = COALESCE(j.mst_model_id, c.mst_model_id)
      LEFT JOIN mst_warranty_mapping wm ON wm.mst_warranty_mapping_id = h.gw_share_id
      LEFT JOIN (SELECT x.claim_id, x.lr_no, x.lr_date, x.transporter, l.cases_no FROM srv_process_lr_dtl x
                   JOIN srv_process_lr_hdr l ON l.process_lr_hdr_id = x.process_lr_hdr_id WHERE x.claim_id = p_claim
                  ORDER BY x.process_lr_dtl_id DESC LIMIT 1) lr ON lr.claim_id = h.warranty_claim_hdr_id
     WHERE h.warranty_claim_hdr_id = p_claim;
    SELECT m.material_code AS part_no, m.name AS part_desc, p.qty, ROUND(p.qty * p.unit_price, 2) AS amount, mk.code AS make_code,
           cc.cause_code AS defect_code, p.is_foc AS foc
      FROM srv_warranty_claim_part p LEFT JOIN mst_material m ON m.mst_material_id = p.part_id
      LEFT JOIN mst_cause_code cc ON cc.mst_cause_code_id = p.defect_id
      LEFT JOIN mst_make_code mk ON mk.mst_make_code_id = 1
     WHERE p.warranty_claim_hdr_id = p_claim ORDER BY p.warranty_claim_part_id;
    SELECT lb.code AS labour_code, lb.name AS labour_desc, l.labour_amt + l.charges AS amount, cc.cause_code AS defect_code, mk.code AS make_code
      FROM srv_warranty_claim_labour l LEFT JOIN mst_labour lb ON lb.mst_labour_id = l.labour_id
      LEFT JOIN mst_cause_code cc ON cc.mst_cause_code_id = l.defect_id
      LEFT JOIN mst_make_code mk ON mk.mst_make_code_id = 1
     WHERE l.warranty_claim_hdr_id = p_claim ORDER BY l.warranty_claim_labour_id;
    SELECT '' AS CredtDebitNo, '' AS CredtDebitDate, 0 AS Amount, 0 AS Qty, '' AS ClaimNo, '' AS ClaimDate, '' AS Part, '' AS PartDescription,
           '' AS PartialRejectionTaxInvoice LIMIT 0;
    SELECT '' AS DebitNote, '' AS DebitDate, 0 AS Amount, 0 AS Qty, '' AS ClaimNo, '' AS ClaimDate, '' AS Part, '' AS PartDescription,
           '' AS RejectedCode, '' AS RejectedReason LIMIT 0;
  END IF;
END $$

DROP PROCEDURE IF EXISTS usp_api_get_warranty_claim_dtl $$
CREATE PROCEDURE usp_api_get_warranty_claim_dtl(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN claim_id INT, IN PdfType INT)
BEGIN
  CALL wty_claim_dtl(user_id, branch_id, dealer_id, company_id, claim_id, 0);
END $$

DROP PROCEDURE IF EXISTS usp_api_get_warranty_claim_dtl_fm $$
CREATE PROCEDURE usp_api_get_warranty_claim_dtl_fm(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN claim_id INT, IN PdfType INT)
BEGIN
  CALL wty_claim_dtl(user_id, branch_id, dealer_id, company_id, claim_id, 1);
END $$

-- The dealer's tax invoice to the maker for a claim (numbered WTI on first request): result 1, -1 invalid
-- user, -2 no such claim. Tax is CGST+SGST when the dealer is in the company's state, else IGST.
-- 1: the invoice; 2: parts; 3: labour.
DROP PROCEDURE IF EXISTS usp_api_get_warranty_tax_invoice_dtl $$
CREATE PROCEDURE usp_api_get_warranty_tax_invoice_dtl(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN claim_id INT, IN PdfType INT)
BEGIN
  DECLARE v_no VARCHAR(40);
  DECLARE v_intra INT DEFAULT 0;
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result, '' AS pdf_name, '' AS dealer_email;
  ELSEIF NOT EXISTS (SELECT 1 FROM srv_warranty_claim_hdr h WHERE h.warranty_claim_hdr_id = claim_id AND h.adm_dealer_id = dealer_id) THEN
    SELECT -2 AS result, '' AS pdf_name, '' AS dealer_email;
  ELSE
    IF (SELECT h.tax_invoice_no FROM srv_warranty_claim_hdr h WHERE h.warranty_claim_hdr_id = claim_id) IS NULL THEN
      CALL psl_next_no(dealer_id, 'WTI', NOW(), v_no);
      UPDATE srv_warranty_claim_hdr h SET h.tax_invoice_no = v_no, h.tax_invoice_date = NOW() WHERE h.warranty_claim_hdr_id = claim_id;
    END IF;
    SELECT IF(d.mst_state_id = co.mst_state_id, 1, 0) INTO v_intra
      FROM srv_warranty_claim_hdr h JOIN adm_dealer d ON d.adm_dealer_id = h.adm_dealer_id JOIN adm_company co ON co.adm_company_id = h.adm_company_id
     WHERE h.warranty_claim_hdr_id = claim_id;
    DROP TEMPORARY TABLE IF EXISTS tmp_wty_ti_part;
    CREATE TEMPORARY TABLE tmp_wty_ti_part AS
      SELECT p.warranty_claim_part_id AS id, m.material_code AS part_no, m.name AS part_desc, m.hsn_code, p.qty, p.unit_price AS rate,
             ROUND(p.qty * p.unit_price, 2) AS taxable, p.tax_percent
        FROM srv_warranty_claim_part p LEFT JOIN mst_material m ON m.mst_material_id = p.part_id
       WHERE p.warranty_claim_hdr_id = claim_id AND p.is_foc <> 'Y';
    DROP TEMPORARY TABLE IF EXISTS tmp_wty_ti_lbr;
    CREATE TEMPORARY TABLE tmp_wty_ti_lbr AS
      SELECT l.warranty_claim_labour_id AS id, lb.code AS labour_code, lb.name AS labour_desc, lb.sac_code, IFNULL(lb.hours, 0) AS hours,
             l.labour_amt + l.charges AS amount, IFNULL(lb.tax_percent, 0) AS tax_percent
        FROM srv_warranty_claim_labour l LEFT JOIN mst_labour lb ON lb.mst_labour_id = l.labour_id
       WHERE l.warranty_claim_hdr_id = claim_id;
    SELECT 1 AS result, h.tax_pdf_name AS pdf_name, COALESCE(NULLIF(d.dealer_email, ''), d.email) AS dealer_email,
           d.name AS dealer_name, d.description AS dealer_description, d.code AS dealer_code, d.gstnumber AS dealer_gst,
           d.address1 AS dealer_address, d.city_name AS dealer_location, d.pincode AS dealer_pincode, d.phone AS dealer_phone,
           h.claim_no, fn_rcv_dmy(h.claim_date) AS claim_date, h.tax_invoice_no, fn_rcv_dmy(h.tax_invoice_date) AS tax_invoice_date,
           fn_wty_ref(h.failure_type_id) AS failure_type, COALESCE(j.chasis_no, pj.chasis_no) AS chasis_no, co.gstnumber AS party_gst,
           ds.name AS dealer_state, cs.name AS claim_plant_state, co.name AS claim_plant, fn_rcv_dmy(h.complaint_date) AS complaint_date,
           ROUND((SELECT IFNULL(SUM(taxable * (1 + tax_percent / 100)), 0) FROM tmp_wty_ti_part)
               + (SELECT IFNULL(SUM(amount * (1 + tax_percent / 100)), 0) FROM tmp_wty_ti_lbr), 2) AS grand_total,
           '' AS CreditNo, '' AS CreditDate, co.name AS ShipToPartyName, co.gstnumber AS ShipToPartyGST,
           IF(h.is_machinery = 1, 'Y', 'N') AS is_machinery, 'NA' AS IRN, '' AS AckNo, '' AS AckDate, '' AS SignedQRCode, co.name AS BillToParty
      FROM srv_warranty_claim_hdr h JOIN adm_dealer d ON d.adm_dealer_id = h.adm_dealer_id
      JOIN adm_company co ON co.adm_company_id = h.adm_company_id
      LEFT JOIN mst_state ds ON ds.mst_state_id = d.mst_state_id
      LEFT JOIN mst_state cs ON cs.mst_state_id = co.mst_state_id
      LEFT JOIN srv_jobcard j ON j.srv_jobcard_id = h.jobcard_id AND h.is_pdi_jobcard = 0
      LEFT JOIN srv_pdi_jobcard pj ON pj.jobcard_id = h.jobcard_id AND h.is_pdi_jobcard = 1
     WHERE h.warranty_claim_hdr_id = claim_id;
    SELECT t.part_no, t.part_desc, t.hsn_code, t.qty, t.rate, t.taxable,
           IF(v_intra = 1, t.tax_percent / 2, 0) AS cgst_rate, IF(v_intra = 1, ROUND(t.taxable * t.tax_percent / 200, 2), 0) AS cgst_amt,
           IF(v_intra = 1, t.tax_percent / 2, 0) AS sgst_rate, IF(v_intra = 1, ROUND(t.taxable * t.tax_percent / 200, 2), 0) AS sgst_amt,
           IF(v_intra = 1, 0, t.tax_percent) AS igst_rate, IF(v_intra = 1, 0, ROUND(t.taxable * t.tax_percent / 100, 2)) AS igst_amt,
           ROUND(t.taxable * t.tax_percent / 100, 2) AS tax_amount, ROUND(t.taxable * (1 + t.tax_percent / 100), 2) AS total
      FROM tmp_wty_ti_part t ORDER BY t.id;
    SELECT t.labour_code, t.labour_desc, t.sac_code, t.hours, t.amount,
           IF(v_intra = 1, t.tax_percent / 2, 0) AS cgst_rate, IF(v_intra = 1, ROUND(t.amount * t.tax_percent / 200, 2), 0) AS cgst_amt,
           IF(v_intra = 1, t.tax_percent / 2, 0) AS sgst_rate, IF(v_intra = 1, ROUND(t.amount * t.tax_percent / 200, 2), 0) AS sgst_amt,
           IF(v_intra = 1, 0, t.tax_percent) AS igst_rate, IF(v_intra = 1, 0, ROUND(t.amount * t.tax_percent / 100, 2)) AS igst_amt,
           ROUND(t.amount * t.tax_percent / 100, 2) AS tax_amount, ROUND(t.amount * (1 + t.tax_percent / 100), 2) AS total
      FROM tmp_wty_ti_lbr t ORDER BY t.id;
  END IF;
END $$

-- A process LR of the dealer for its PDF: result 1, -1 invalid user, -2 no such LR.
-- 1: the LR; 2: its claims' details; 3: their parts.
DROP PROCEDURE IF EXISTS usp_api_get_warranty_claim_processLR_dtl $$
CREATE PROCEDURE usp_api_get_warranty_claim_processLR_dtl(IN user_id INT, IN branch_id INT, IN dealer_id INT, IN company_id INT, IN lr_id INT)
BEGIN
  IF fn_psl_valid_user(user_id, dealer_id, company_id) = 0 THEN
    SELECT -1 AS result, '' AS pdf_name, '' AS dealer_email;
  ELSEIF NOT EXISTS (SELECT 1 FROM srv_process_lr_hdr l WHERE l.process_lr_hdr_id = lr_id AND l.adm_dealer_id = dealer_id) THEN
    SELECT -2 AS result, '' AS pdf_name, '' AS dealer_email;
  ELSE
    SELECT 1 AS result, l.pdf_name, COALESCE(NULLIF(d.dealer_email, ''), d.email) AS dealer_email, l.lr_no AS LrNo,
           fn_rcv_dmy(l.lr_date) AS lrdate, l.cases_no AS CasesNo, l.transporter AS Transport,
           (SELECT MIN(x.claim_id) FROM srv_process_lr_dtl x WHERE x.process_lr_hdr_id = l.process_lr_hdr_id) AS claimId
      FROM srv_process_lr_hdr l JOIN adm_dealer d ON d.adm_dealer_id = l.adm_dealer_id
     WHERE l.process_lr_hdr_id = lr_id;
    SELECT h.pdf_name, COALESCE(NULLIF(d.dealer_email, ''), d.email) AS dealer_email,
           d.name AS dealer_name, d.description AS dealer_description, d.code AS dealer_code, d.gstnumber AS dealer_gst,
           d.address1 AS dealer_address, d.city_name AS dealer_location, d.pincode AS dealer_pincode, d.phone AS dealer_phone,
           h.claim_no, fn_rcv_dmy(h.claim_date) AS claim_date, c.invoice_no, fn_rcv_dmy(c.invoice_date) AS invoice_date,
           h.tax_invoice_no, fn_rcv_dmy(h.tax_invoice_date) AS tax_invoice_date, '' AS new_tax_invoice_no, '' AS new_tax_invoice_date,
           d.area_office_name AS ao_name, fn_wty_ref(h.failure_type_id) AS failure_type, COALESCE(j.chasis_no, pj.chasis_no) AS chasis_no,
           COALESCE(j.engine_no, c.engine_no) AS engine_no, mo.name AS model, cu.customer_name, fn_rcv_dmy(c.sale_date) AS awdd_date, h.hours,
           fn_wty_ref(h.failure_operation_id) AS failure_operation, COALESCE(j.jobcard_no, pj.jobcard_no) AS jobcard_no,
           fn_rcv_dmy(h.repair_date) AS repair_date, fn_rcv_dmy(h.complaint_date) AS complaint_date, cu.mob_number AS customer_phone,
           h.complaint, h.observation, h.comments, x.lr_no, fn_rcv_dmy(x.lr_date) AS lr_date, x.transporter, '' AS receipt_date,
           l.cases_no AS no_of_cases, fn_wty_status(h.status_code) AS claim_status, '' AS rejection_desc, '' AS appr_by, '' AS appr_name,
           '' AS appr_remarks, '' AS appr_date, '' AS appr_by_2, '' AS appr_name_2, '' AS appr_remarks_2, '' AS appr_date_2,
           fn_wty_ref(h.gw_reason_id) AS gw_reason, wm.good_will_percent AS gw_share, h.warranty_claim_hdr_id AS claimId
      FROM srv_process_lr_dtl x JOIN srv_process_lr_hdr l ON l.process_lr_hdr_id = x.process_lr_hdr_id
      JOIN srv_warranty_claim_hdr h ON h.warranty_claim_hdr_id = x.claim_id
      JOIN adm_dealer d ON d.adm_dealer_id = h.adm_dealer_id
      LEFT JOIN srv_jobcard j ON j.srv_jobcard_id = h.jobcard_id AND h.is_pdi_jobcard = 0
      LEFT JOIN srv_pdi_jobcard pj ON pj.jobcard_id = h.jobcard_id AND h.is_pdi_jobcard = 1
      LEFT JOIN trn_chassis c ON c.chasis_no = COALESCE(j.chasis_no, pj.chasis_no)
      LEFT JOIN mst_customer cu ON cu.mst_customer_id = COALESCE(j.cust_id, c.mst_customer_id)
      LEFT JOIN mst_model mo ON mo.mst_model_id = COALESCE(j.mst_model_id, c.mst_model_id)
      LEFT JOIN mst_warranty_mapping wm ON wm.mst_warranty_mapping_id = h.gw_share_id
     WHERE l.process_lr_hdr_id = lr_id ORDER BY x.process_lr_dtl_id;
    SELECT m.material_code AS part_no, m.name AS part_desc, p.qty, ROUND(p.qty * p.unit_price, 2) AS amount, mk.code AS make_code,
           cc.cause_code AS defect_code, p.is_foc AS foc, p.warranty_claim_hdr_id AS claimId, p.unit_price AS untiPrice
      FROM srv_process_lr_dtl x JOIN srv_warranty_claim_part p ON p.warranty_claim_hdr_id = x.claim_id
      LEFT JOIN mst_material m ON m.mst_material_id = p.part_id
      LEFT JOIN mst_cause_code cc ON cc.mst_cause_code_id = p.defect_id
      LEFT JOIN mst_make_code mk ON mk.mst_make_code_id = 1
     WHERE x.process_lr_hdr_id = lr_id ORDER BY p.warranty_claim_part_id;
  END IF;
END $$

DELIMITER ;
