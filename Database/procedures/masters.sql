-- Chassis master, customer connect, consent count, e-invoice dealers, product variants.
DELIMITER //

-- One page of chassis, filtered; then the total; then status and message.
DROP PROCEDURE IF EXISTS sp_ChassisMaster_List //
CREATE PROCEDURE sp_ChassisMaster_List(IN PlantCode VARCHAR(20), IN Status VARCHAR(20), IN ModelId INT, IN VariantId INT,
  IN ColorId INT, IN FuelId INT, IN FromDate DATE, IN ToDate DATE, IN PageNo INT, IN PageSize INT,
  OUT StatusCode INT, OUT Message VARCHAR(200))
BEGIN
  DECLARE total INT;
  DECLARE skipped INT DEFAULT (PageNo - 1) * PageSize;
  DROP TEMPORARY TABLE IF EXISTS tmp_chassis;
  CREATE TEMPORARY TABLE tmp_chassis AS
    SELECT c.chassis_id, c.chasis_no AS chassis_no, c.engine_no, m.name AS model_name, v.name AS variant_name,
           f.name AS fuel_name, cl.name AS colour, c.plant_code, c.status, c.manufacturing_month, c.manufacturing_year
    FROM trn_chassis c
    LEFT JOIN mst_model m ON m.mst_model_id = c.mst_model_id
    LEFT JOIN mst_variant v ON v.mst_variant_id = c.mst_variant_id
    LEFT JOIN mst_fuel f ON f.fuel_id = COALESCE(c.fuel_id, v.fuel_id)
    LEFT JOIN mst_color cl ON cl.mst_color_id = c.mst_color_id
    WHERE (PlantCode IS NULL OR c.plant_code = PlantCode)
      AND (Status IS NULL OR c.status = Status)
      AND (ModelId IS NULL OR c.mst_model_id = ModelId)
      AND (VariantId IS NULL OR c.mst_variant_id = VariantId)
      AND (ColorId IS NULL OR c.mst_color_id = ColorId)
      AND (FuelId IS NULL OR COALESCE(c.fuel_id, v.fuel_id) = FuelId)
      AND (FromDate IS NULL OR LAST_DAY(MAKEDATE(c.manufacturing_year, 1) + INTERVAL (c.manufacturing_month - 1) MONTH) >= FromDate)
      AND (ToDate IS NULL OR MAKEDATE(c.manufacturing_year, 1) + INTERVAL (c.manufacturing_month - 1) MONTH <= ToDate);
  SELECT COUNT(*) INTO total FROM tmp_chassis;
  SELECT * FROM tmp_chassis ORDER BY chassis_id LIMIT PageSize OFFSET skipped;
  SELECT total AS TotalCount;
  SET StatusCode = IF(total > 0, 1, 0), Message = IF(total > 0, 'Success', 'No data found.');
  SELECT StatusCode, Message;
  DROP TEMPORARY TABLE tmp_chassis;
END //

-- A chassis_id updates that chassis (StatusCode 2); none makes `quantity` new chassis numbered
-- <plant><yy><mm><serial of 5> (StatusCode 1, the first new id).
DROP PROCEDURE IF EXISTS sp_UpsertChassisMaster //
CREATE PROCEDURE sp_UpsertChassisMaster(IN chassis_id BIGINT, IN model_id INT, IN material_id INT, IN mst_fuel_id INT,
  IN plant_code VARCHAR(20), IN manufacturing_year INT, IN manufacturing_month INT, IN variant_color_id INT,
  IN key_number VARCHAR(30), IN hsn_code VARCHAR(20), IN status VARCHAR(20), IN user_id BIGINT, IN quantity INT,
  OUT result_chassis_id BIGINT, OUT StatusCode INT, OUT Message VARCHAR(200), IN ColorMapId INT, IN FuelMappingId INT)
proc: BEGIN
  DECLARE v_company, v_model, v_variant, v_color, v_serial, i INT;
  DECLARE v_prefix VARCHAR(30);
  -- ChassisStatus arrives as its number: 0 is AVAILABLE
  SET status = CASE WHEN status IS NULL OR status = '0' THEN 'AVAILABLE' ELSE status END;
  SELECT adm_company_id, mst_model_id, mst_variant_id, mst_color_id INTO v_company, v_model, v_variant, v_color
  FROM mst_material WHERE mst_material_id = material_id;
  SET v_color = COALESCE((SELECT mst_color_id FROM mst_variant_color_price WHERE mst_variant_color_price_id = ColorMapId), v_color);
  IF v_company IS NULL OR COALESCE(manufacturing_month, 0) NOT BETWEEN 1 AND 12 OR COALESCE(plant_code, '') = '' THEN
    SELECT 0 AS ChassisId, 0 AS StatusCode, 'Invalid material, plant or manufacturing month.' AS Message;
    LEAVE proc;
  END IF;
  IF COALESCE(chassis_id, 0) > 0 THEN
    UPDATE trn_chassis c SET c.mst_material_id = material_id, c.mst_model_id = COALESCE(model_id, v_model),
      c.mst_variant_id = v_variant, c.mst_color_id = v_color, c.fuel_id = mst_fuel_id, c.plant_code = plant_code,
      c.manufacturing_year = manufacturing_year, c.manufacturing_month = manufacturing_month,
      c.key_number = key_number, c.hsn_code = hsn_code, c.status = status, c.u_by = user_id, c.u_time = NOW()
    WHERE c.chassis_id = chassis_id;
    IF ROW_COUNT() = 0 AND NOT EXISTS (SELECT 1 FROM trn_chassis c WHERE c.chassis_id = chassis_id) THEN
      SELECT 0 AS ChassisId, 0 AS StatusCode, 'Chassis not found.' AS Message;
    ELSE
      SELECT chassis_id AS ChassisId, 2 AS StatusCode, 'Chassis updated.' AS Message;
    END IF;
    LEAVE proc;
  END IF;
  SET v_prefix = CONCAT(plant_code, LPAD(manufacturing_year MOD 100, 2, '0'), LPAD(manufacturing_month, 2, '0'));
  SELECT COALESCE(MAX(CAST(SUBSTRING(chasis_no, LENGTH(v_prefix) + 1) AS UNSIGNED)), 0) INTO v_serial
  FROM trn_chassis WHERE chasis_no LIKE CONCAT(v_prefix, '%') AND LENGTH(chasis_no) = LENGTH(v_prefix) + 5;
  SET i = 0;
  WHILE i < GREATEST(COALESCE(quantity, 1), 1) DO
    SET i = i + 1;
    INSERT INTO trn_chassis (adm_company_id, chasis_no, mst_material_id, mst_model_id, mst_variant_id, mst_color_id, fuel_id,
      plant_code, manufacturing_month, manufacturing_year, status, key_number, hsn_code, c_by)
    VALUES (v_company, CONCAT(v_prefix, LPAD(v_serial + i, 5, '0')), material_id, COALESCE(model_id, v_model), v_variant, v_color,
      mst_fuel_id, plant_code, manufacturing_month, manufacturing_year, status, key_number, hsn_code, user_id);
    IF i = 1 THEN SET result_chassis_id = LAST_INSERT_ID(); END IF;
  END WHILE;
  SELECT result_chassis_id AS ChassisId, 1 AS StatusCode, CONCAT(i, ' chassis created.') AS Message;
END //

DROP PROCEDURE IF EXISTS sp_DeleteChassisMaster //
CREATE PROCEDURE sp_DeleteChassisMaster(IN chassis_id BIGINT, IN user_id BIGINT, OUT StatusCode INT, OUT Message VARCHAR(200))
BEGIN
  DELETE c FROM trn_chassis c WHERE c.chassis_id = chassis_id;
  SET StatusCode = IF(ROW_COUNT() > 0, 1, 0), Message = IF(StatusCode = 1, 'Chassis deleted.', 'Chassis not found.');
  SELECT StatusCode, Message;
END //

-- Saves (or, for a known mobile number, updates) a customer met in the field with his tractors.
-- retval: the customer connect id; -1 a mobile number that isn't 10 digits; -2 a chassis already
-- recorded for another customer.
DROP PROCEDURE IF EXISTS usp_api_save_customer_connect //
CREATE PROCEDURE usp_api_save_customer_connect(IN CustomerMobileNumber VARCHAR(15), IN CustomerName VARCHAR(150),
  IN Stateid INT, IN DistrictId INT, IN Tehsilid INT, IN VillageId INT, IN DealerId INT, IN DealerCode VARCHAR(30),
  IN UserRoleid INT, IN UserRole VARCHAR(50), IN UserName VARCHAR(100), IN UserMobile VARCHAR(15),
  IN Remarks VARCHAR(500), IN AlternateMobileNumber VARCHAR(15), IN NumberOfTractor VARCHAR(10), IN tbl_TractorModel LONGTEXT)
proc: BEGIN
  DECLARE v_id INT;
  IF CustomerMobileNumber IS NULL OR CustomerMobileNumber NOT REGEXP '^[0-9]{10}$' THEN
    SELECT -1 AS retval, 'Customer mobile number must have 10 digits.' AS ErrorMessage; LEAVE proc;
  END IF;
  SELECT customer_connect_id INTO v_id FROM cc_customer_connect WHERE mobile_number = CustomerMobileNumber;
  IF EXISTS (SELECT 1 FROM JSON_TABLE(COALESCE(tbl_TractorModel, '[]'), '$[*]' COLUMNS (ChassisNumber VARCHAR(50) PATH '$.ChassisNumber')) t
             JOIN cc_customer_connect_tractor c ON c.chassis_number = t.ChassisNumber
             WHERE COALESCE(t.ChassisNumber, '') <> '' AND c.customer_connect_id <> COALESCE(v_id, 0)) THEN
    SELECT -2 AS retval, 'A chassis number is already recorded for another customer.' AS ErrorMessage; LEAVE proc;
  END IF;
  IF v_id IS NULL THEN
    INSERT INTO cc_customer_connect (mobile_number) VALUES (CustomerMobileNumber);
    SET v_id = LAST_INSERT_ID();
  END IF;
  UPDATE cc_customer_connect SET customer_name = CustomerName, mst_state_id = Stateid, mst_district_id = DistrictId,
    mst_tehsil_id = Tehsilid, mst_village_id = VillageId, adm_dealer_id = DealerId, dealer_code = DealerCode,
    user_role_id = UserRoleid, user_role = UserRole, user_name = UserName, user_mobile = UserMobile, remarks = Remarks,
    alternate_mobile_number = AlternateMobileNumber, number_of_tractor = NumberOfTractor, u_time = NOW()
  WHERE customer_connect_id = v_id;
  UPDATE cc_customer_connect_tractor c
    JOIN JSON_TABLE(COALESCE(tbl_TractorModel, '[]'), '$[*]' COLUMNS (Id INT PATH '$.Id', ModelId INT PATH '$.ModelId',
      ManufactureYear INT PATH '$.ManufactureYear', ChassisNumber VARCHAR(50) PATH '$.ChassisNumber')) t ON t.Id = c.id
  SET c.mst_model_id = t.ModelId, c.manufacture_year = t.ManufactureYear, c.chassis_number = t.ChassisNumber
  WHERE c.customer_connect_id = v_id;
  INSERT INTO cc_customer_connect_tractor (customer_connect_id, mst_model_id, manufacture_year, chassis_number)
  SELECT v_id, t.ModelId, t.ManufactureYear, t.ChassisNumber
  FROM JSON_TABLE(COALESCE(tbl_TractorModel, '[]'), '$[*]' COLUMNS (Id INT PATH '$.Id', ModelId INT PATH '$.ModelId',
      ManufactureYear INT PATH '$.ManufactureYear', ChassisNumber VARCHAR(50) PATH '$.ChassisNumber')) t
  WHERE COALESCE(t.Id, 0) = 0;
  SELECT v_id AS retval, '' AS ErrorMessage;
END //

DROP PROCEDURE IF EXISTS usp_api_get_customer_connect //
CREATE PROCEDURE usp_api_get_customer_connect(IN CustomerMobileNumber VARCHAR(15))
BEGIN
  SELECT customer_connect_id AS CustomerConnectId, mobile_number AS CustomerMobileNumber, customer_name AS CustomerName,
    COALESCE(mst_state_id, 0) AS StateId, COALESCE(mst_district_id, 0) AS DistrictId, COALESCE(mst_tehsil_id, 0) AS TehsilId,
    COALESCE(mst_village_id, 0) AS VillageId, COALESCE(number_of_tractor, 0) AS NumberOfTractor,
    COALESCE(remarks, '') AS Remarks, COALESCE(alternate_mobile_number, '') AS AlternateMobileNumber
  FROM cc_customer_connect WHERE mobile_number = CustomerMobileNumber;
  SELECT t.id AS Id, t.customer_connect_id AS CustomerConnectId, t.mst_model_id AS Modelid, t.manufacture_year AS ManufactureYear,
    COALESCE(t.chassis_number, '') AS ChassisNumber
  FROM cc_customer_connect_tractor t JOIN cc_customer_connect c ON c.customer_connect_id = t.customer_connect_id
  WHERE c.mobile_number = CustomerMobileNumber ORDER BY t.id;
END //

-- A competitor-brand owner: saved (retval 1), or updated for a known mobile number (retval 2), with the brands he owns.
DROP PROCEDURE IF EXISTS usp_api_save_customer_connect_competitor //
CREATE PROCEDURE usp_api_save_customer_connect_competitor(IN CustomerMobileNumber VARCHAR(15), IN CustomerName VARCHAR(150),
  IN UserRoleid INT, IN UserRole VARCHAR(50), IN UserName VARCHAR(100), IN UserMobile VARCHAR(15), IN Remarks VARCHAR(500),
  IN AlternateMobileNumber VARCHAR(15), IN NumberOfTractor VARCHAR(10), IN HaveZalbevan VARCHAR(1), IN tbl_TractorBrand LONGTEXT)
proc: BEGIN
  DECLARE v_id INT;
  DECLARE v_ret INT DEFAULT 2;
  IF CustomerMobileNumber IS NULL OR CustomerMobileNumber NOT REGEXP '^[0-9]{10}$' THEN
    SELECT -1 AS retval, 'Customer mobile number must have 10 digits.' AS ErrorMessage; LEAVE proc;
  END IF;
  SELECT customer_connect_competitor_id INTO v_id FROM cc_customer_connect_competitor WHERE mobile_number = CustomerMobileNumber;
  IF v_id IS NULL THEN
    INSERT INTO cc_customer_connect_competitor (mobile_number) VALUES (CustomerMobileNumber);
    SET v_id = LAST_INSERT_ID(), v_ret = 1;
  END IF;
  UPDATE cc_customer_connect_competitor SET customer_name = CustomerName, user_role_id = UserRoleid, user_role = UserRole,
    user_name = UserName, user_mobile = UserMobile, remarks = Remarks, alternate_mobile_number = AlternateMobileNumber,
    number_of_tractor = NumberOfTractor, have_zalbevan = HaveZalbevan, u_time = NOW()
  WHERE customer_connect_competitor_id = v_id;
  DELETE FROM cc_customer_connect_competitor_brand WHERE customer_connect_competitor_id = v_id;
  INSERT IGNORE INTO cc_customer_connect_competitor_brand (customer_connect_competitor_id, brand_id)
  SELECT v_id, b.id FROM JSON_TABLE(COALESCE(tbl_TractorBrand, '[]'), '$[*]' COLUMNS (BrandId INT PATH '$.BrandId')) t
  JOIN mst_tractor_brand b ON b.id = t.BrandId;
  SELECT v_ret AS retval, '' AS ErrorMessage;
END //

DROP PROCEDURE IF EXISTS usp_api_get_customer_connect_competitor //
CREATE PROCEDURE usp_api_get_customer_connect_competitor(IN CustomerMobileNumber VARCHAR(15))
BEGIN
  SELECT customer_connect_competitor_id AS CustomerConnectCompetitorId, mobile_number AS CustomerMobileNumber,
    customer_name AS CustomerName, COALESCE(number_of_tractor, 0) AS NumberOfTractor, COALESCE(remarks, '') AS Remarks,
    COALESCE(alternate_mobile_number, '') AS AlternateMobileNumber, have_zalbevan AS HaveZalbevan
  FROM cc_customer_connect_competitor WHERE mobile_number = CustomerMobileNumber;
  SELECT b.brand_id AS BrandId FROM cc_customer_connect_competitor_brand b
  JOIN cc_customer_connect_competitor c ON c.customer_connect_competitor_id = b.customer_connect_competitor_id
  WHERE c.mobile_number = CustomerMobileNumber;
  SELECT id AS Id, name AS Name, is_competitor, is_active FROM mst_tractor_brand WHERE is_active = 'Y' ORDER BY id;
END //

-- The competitor-brand owners that users of the role saved, with the brands they own.
DROP PROCEDURE IF EXISTS usp_api_get_all_customer_connect_competitors //
CREATE PROCEDURE usp_api_get_all_customer_connect_competitors(IN UserRoleId INT)
BEGIN
  SELECT c.customer_connect_competitor_id AS CustomerConnectCompetitorId, c.mobile_number AS CustomerMobileNumber,
    c.customer_name AS CustomerName, COALESCE(c.number_of_tractor, 0) AS NumberOfTractor, COALESCE(c.remarks, '') AS Remarks,
    COALESCE(c.alternate_mobile_number, '') AS AlternateMobileNumber, c.have_zalbevan AS HaveZalbevan,
    COALESCE(GROUP_CONCAT(b.name ORDER BY b.name SEPARATOR ', '), '') AS Brands
  FROM cc_customer_connect_competitor c
  LEFT JOIN cc_customer_connect_competitor_brand cb ON cb.customer_connect_competitor_id = c.customer_connect_competitor_id
  LEFT JOIN mst_tractor_brand b ON b.id = cb.brand_id
  WHERE c.user_role_id = UserRoleId
  GROUP BY c.customer_connect_competitor_id ORDER BY c.customer_connect_competitor_id DESC;
END //

-- Dealers with the company staff over them: territory manager, area manager, state and zonal head.
DROP VIEW IF EXISTS v_dealer_hierarchy //
CREATE VIEW v_dealer_hierarchy AS
SELECT d.*, s.name AS state_name,
  CONCAT_WS(' ', tm.name, tm.last_name) AS tm_name, tm.code AS tm_code, CONCAT_WS(' ', am.name, am.last_name) AS am_name, am.code AS am_code,
  CONCAT_WS(' ', sh.name, sh.last_name) AS sh_name, sh.code AS sh_code, CONCAT_WS(' ', zh.name, zh.last_name) AS zh_name, zh.code AS zh_code
FROM adm_dealer d
LEFT JOIN mst_state s ON s.mst_state_id = d.mst_state_id
LEFT JOIN mst_employee tm ON tm.mst_employee_id = d.territory_manager
LEFT JOIN mst_employee am ON am.mst_employee_id = d.area_manager_id
LEFT JOIN mst_employee sh ON sh.mst_employee_id = d.state_head_id
LEFT JOIN mst_employee zh ON zh.mst_employee_id = d.zonal_head_id //

DROP PROCEDURE IF EXISTS usp_api_get_all_einvoice_dealers //
CREATE PROCEDURE usp_api_get_all_einvoice_dealers()
BEGIN
  SELECT adm_dealer_id AS dealer_id, code AS dealer_code, name AS dealer_name, dealer_mobile, dealer_email, address1, address2,
    city_name, state_name, pincode AS pin_code, gstnumber AS gst_number, pannumber AS pan_number, einvoice_username AS user_name,
    am_name AS area_manager, am_code AS area_manager_code, sh_name AS state_head, sh_code AS state_head_code,
    zh_name AS zonal_head, zh_code AS zonal_head_code, tm_name AS territory_manager, tm_code AS territory_manager_code,
    einvoice_password AS password, is_einvoice_eligible AS is_eligible, sales_district, sales_district_description AS Sales_District_Description
  FROM v_dealer_hierarchy WHERE einvoice_username IS NOT NULL AND is_active = 1 ORDER BY code;
END //

DROP PROCEDURE IF EXISTS usp_api_get_all_dealers //
CREATE PROCEDURE usp_api_get_all_dealers()
BEGIN
  SELECT adm_dealer_id AS dealer_id, code AS dealer_code, name AS dealer_name, dealer_mobile, dealer_email, address1, address2,
    city_name, state_name, am_name AS area_manager, am_code AS area_manager_code, sh_name AS state_head, sh_code AS state_head_code,
    zh_name AS zonal_head, zh_code AS zonal_head_code, tm_name AS territory_manager, tm_code AS territory_manager_code,
    IF(is_active = 1, 'Y', 'N') AS is_active, sales_district, sales_district_description AS Sales_District_Description,
    DATE_FORMAT(appoint_date, '%d-%m-%Y') AS DateOfAppointment
  FROM v_dealer_hierarchy ORDER BY code;
END //

-- The company's own staff (no dealer) who have a login, with their role.
DROP PROCEDURE IF EXISTS usp_get_management_employee //
CREATE PROCEDURE usp_get_management_employee()
BEGIN
  SELECT e.mst_employee_id, e.code AS Employee_Code, CONCAT_WS(' ', e.name, e.last_name) AS employee_name, r.name AS role, r.code,
    IF(e.is_active = 1, 'Y', 'N') AS is_active, e.email
  FROM mst_employee e JOIN adm_user u ON u.mst_employee_id = e.mst_employee_id JOIN adm_role r ON r.adm_role_id = u.adm_role_id
  WHERE e.adm_dealer_id IS NULL ORDER BY e.code;
END //

-- A variant's specification, priced for the dealer's state (any state's row where his has none).
DROP PROCEDURE IF EXISTS usp_api_get_variant_details //
CREATE PROCEDURE usp_api_get_variant_details(IN variantcode VARCHAR(30), IN result INT, IN message VARCHAR(200), IN dealerid INT)
BEGIN
  SELECT p.rear_tyre AS RareType, p.steering AS Steering, p.clutch AS Clutch, p.gear_box AS GearBox, p.shifting_pattern AS Shiftingpattern,
    p.wd AS WD, p.front_tyre AS FrontType, p.speed_applicability AS Speedapplicability, p.price AS Price
  FROM mst_product_details p
  WHERE p.varient_code = variantcode AND p.is_active = 'Y'
  ORDER BY p.mst_state_id = (SELECT mst_state_id FROM adm_dealer WHERE adm_dealer_id = dealerid) DESC, p.mst_state_id
  LIMIT 1;
END //

-- The variant codes that fit the filters given (each filter left empty matches all); then the result (1 found, 200 none).
DROP PROCEDURE IF EXISTS usp_api_get_variant //
CREATE PROCEDURE usp_api_get_variant(IN model VARCHAR(100), IN speed VARCHAR(50), IN raretyresize VARCHAR(50), IN clutch VARCHAR(50),
  IN wd VARCHAR(10), IN result INT, IN message VARCHAR(200))
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tmp_variant;
  CREATE TEMPORARY TABLE tmp_variant AS
    SELECT DISTINCT p.varient_code AS VariantCode FROM mst_product_details p
    WHERE p.is_active = 'Y' AND (COALESCE(model, '') = '' OR p.model = model)
      AND (COALESCE(speed, '') = '' OR p.speed_applicability = speed) AND (COALESCE(raretyresize, '') = '' OR p.rear_tyre = raretyresize)
      AND (COALESCE(clutch, '') = '' OR p.clutch = clutch) AND (COALESCE(wd, '') = '' OR p.wd = wd);
  SELECT VariantCode FROM tmp_variant ORDER BY VariantCode;
  SELECT IF(COUNT(*) > 0, 1, 200) AS result FROM tmp_variant;
  DROP TEMPORARY TABLE tmp_variant;
END //

-- DigiSense tokens: a token lives 55 minutes (appSettings TokenExpiryTime) from when it is stored.
DROP PROCEDURE IF EXISTS usp_digisense_add_token //
CREATE PROCEDURE usp_digisense_add_token(IN Token VARCHAR(500))
BEGIN
  INSERT INTO digisense_token (token, c_time, e_time) VALUES (Token, UTC_TIMESTAMP(), UTC_TIMESTAMP() + INTERVAL 55 MINUTE);
  SELECT LAST_INSERT_ID() AS id;
END //

DROP PROCEDURE IF EXISTS usp_digisense_get_token //
CREATE PROCEDURE usp_digisense_get_token()
BEGIN
  SELECT token AS Token, c_time, e_time FROM digisense_token WHERE e_time > UTC_TIMESTAMP() ORDER BY id DESC LIMIT 1;
END //

DROP PROCEDURE IF EXISTS usp_digisense_get_utc_time //
CREATE PROCEDURE usp_digisense_get_utc_time()
BEGIN
  SELECT UTC_TIMESTAMP() AS curr_time;
END //

-- Consent links sent and consents given in the range; deliveries in the range (all, with the customer's
-- consent, financed by a private bank, both), then the same by state, then for the financial year of to_date.
DROP PROCEDURE IF EXISTS usp_get_customer_consent_count //
CREATE PROCEDURE usp_get_customer_consent_count(IN from_date DATETIME, IN to_date DATETIME)
BEGIN
  DECLARE fy_start DATE DEFAULT MAKEDATE(YEAR(to_date) - IF(MONTH(to_date) < 4, 1, 0), 1) + INTERVAL 3 MONTH;
  DROP TEMPORARY TABLE IF EXISTS tmp_delivery;
  CREATE TEMPORARY TABLE tmp_delivery AS
    SELECT dc.delivery_date, d.mst_state_id, IF(cc.is_consent = 'Y', 1, 0) AS consent_yes, COALESCE(fi.is_private_bank, 0) AS private_bank
    FROM sal_delivery_challan dc
    JOIN adm_dealer d ON d.adm_dealer_id = dc.adm_dealer_id
    LEFT JOIN sal_sales_order so ON so.sal_sales_order_id = dc.sal_sales_order_id
    LEFT JOIN mst_finance_institution fi ON fi.mst_finance_institution_id = so.finance_institution_id
    LEFT JOIN mst_customer_consent cc ON cc.mst_customer_id = dc.mst_customer_id
    WHERE dc.status <> 'CANCELLED' AND dc.delivery_date >= LEAST(from_date, fy_start) AND dc.delivery_date < DATE(to_date) + INTERVAL 1 DAY;
  SELECT (SELECT COUNT(*) FROM consent_link_log WHERE c_time >= from_date AND c_time < DATE(to_date) + INTERVAL 1 DAY) AS total_consent_sent,
         (SELECT COUNT(*) FROM mst_customer_consent WHERE is_consent = 'Y' AND consent_date >= from_date AND consent_date < DATE(to_date) + INTERVAL 1 DAY) AS consented;
  SELECT COUNT(*) AS total_delivery, COALESCE(SUM(consent_yes), 0) AS consent_yes, COALESCE(SUM(private_bank), 0) AS private_bank,
         COALESCE(SUM(consent_yes * private_bank), 0) AS consent_yes_with_private_bank
  FROM tmp_delivery WHERE delivery_date >= from_date;
  SELECT ROW_NUMBER() OVER (ORDER BY s.name) AS serial_number, s.name AS state_name, COUNT(*) AS total_delivery, SUM(t.consent_yes) AS consent_yes,
         SUM(t.private_bank) AS private_bank, SUM(t.consent_yes * t.private_bank) AS consent_yes_with_private_bank
  FROM tmp_delivery t JOIN mst_state s ON s.mst_state_id = t.mst_state_id
  WHERE t.delivery_date >= from_date GROUP BY s.mst_state_id, s.name;
  SELECT COUNT(*) AS total_delivery_financial_year, COALESCE(SUM(consent_yes * private_bank), 0) AS consent_yes_with_private_bank_financial_year
  FROM tmp_delivery WHERE delivery_date >= fy_start;
  DROP TEMPORARY TABLE tmp_delivery;
END //

DELIMITER ;
