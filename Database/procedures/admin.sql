-- Admin area procedures: login and the user/password/lock procedures it calls.
-- Column references inside procedures are always qualified: an unqualified name that matches a
-- parameter (email, password) would mean the parameter.

DELIMITER $$

-- AdminRepository.CheckLogin: @email, @password.
-- Table 0: the active user with this e-mail (password checked by the caller, plain or PBKDF2; a
-- territory manager (TMGR) is not checked by the caller, so here his row comes back only when the
-- given password matches the stored one). Table 1: the menu permissions of the user's role.
DROP PROCEDURE IF EXISTS usp_adm_user_check_login $$
CREATE PROCEDURE usp_adm_user_check_login(IN email VARCHAR(200), IN password VARCHAR(512))
BEGIN
  DECLARE v_user_id INT DEFAULT NULL;

  SELECT u.adm_user_id INTO v_user_id
    FROM adm_user u
    JOIN adm_role r ON r.adm_role_id = u.adm_role_id
   WHERE u.email = email AND u.is_active = 1
     AND (r.code <> 'TMGR' OR u.password = password)
   ORDER BY u.adm_user_id
   LIMIT 1;

  SELECT u.adm_user_id, u.username, u.email, u.password,
         u.adm_role_id, r.name AS rolename, r.code AS rolecode,
         IFNULL(u.adm_dealer_id, 0) AS adm_dealer_id, d.code AS dealercode, d.name AS dealername,
         u.adm_company_id, c.name AS companyname,
         u.is_temp_pwd, IFNULL(u.branch_id, 0) AS branch_id,
         u.login_attempt_count, u.login_count AS LoginCount,
         (SELECT GROUP_CONCAT(m.code ORDER BY m.sort_order, m.adm_menu_id SEPARATOR ',')
            FROM adm_role_menu rm JOIN adm_menu m ON m.adm_menu_id = rm.adm_menu_id
           WHERE rm.adm_role_id = u.adm_role_id AND rm.can_view = 'Y' AND m.is_active = 1) AS AllowedMenus,
         GREATEST(u.is_deactivated, IFNULL(d.is_deactivated, 0)) AS is_deactivated,
         DATE_FORMAT(IFNULL(u.deactivation_date, d.deactivation_date), '%Y-%m-%d') AS deactivation_date,
         d.dealer_type
    FROM adm_user u
    JOIN adm_role r ON r.adm_role_id = u.adm_role_id
    JOIN adm_company c ON c.adm_company_id = u.adm_company_id
    LEFT JOIN adm_dealer d ON d.adm_dealer_id = u.adm_dealer_id
   WHERE u.adm_user_id = v_user_id;

  SELECT m.adm_menu_id AS MenuId, m.code AS MenuCode, m.name AS MenuName, m.parent_id AS MenuParentLevel,
         rm.can_add AS CanAdd, rm.can_delete AS CanDelete, rm.can_print AS CanPrint,
         rm.can_update AS CanUpdate, rm.can_view AS CanView
    FROM adm_user u
    JOIN adm_role_menu rm ON rm.adm_role_id = u.adm_role_id
    JOIN adm_menu m ON m.adm_menu_id = rm.adm_menu_id AND m.is_active = 1
   WHERE u.adm_user_id = v_user_id
   ORDER BY m.sort_order, m.adm_menu_id;
END $$

-- AdminRepository.UpdateUseLockColumn: a failed login adds one to the attempt count;
-- returns the new count.
DROP PROCEDURE IF EXISTS usp_en_adm_user_upd_lock_column $$
CREATE PROCEDURE usp_en_adm_user_upd_lock_column(IN user_id INT, IN company_id INT)
BEGIN
  UPDATE adm_user u
     SET u.login_attempt_count = u.login_attempt_count + 1
   WHERE u.adm_user_id = user_id AND u.adm_company_id = company_id;

  SELECT IFNULL((SELECT u.login_attempt_count FROM adm_user u
                  WHERE u.adm_user_id = user_id AND u.adm_company_id = company_id), 0) AS login_attempt_count;
END $$

-- AdminRepository.SetZeroUseLockColumn: a good login clears the attempt count and is counted.
DROP PROCEDURE IF EXISTS usp_en_adm_user_upd_lock_column_zero $$
CREATE PROCEDURE usp_en_adm_user_upd_lock_column_zero(IN user_id INT, IN company_id INT)
BEGIN
  UPDATE adm_user u
     SET u.login_attempt_count = 0, u.login_count = u.login_count + 1, u.last_login = NOW()
   WHERE u.adm_user_id = user_id AND u.adm_company_id = company_id;

  SELECT ROW_COUNT() AS result;
END $$

-- AdminRepository.UpdateUserPassword: stores the new password (the PBKDF2 hash of the plain one
-- after a first plain login); returns the user id, 0 when no such user.
DROP PROCEDURE IF EXISTS usp_adm_user_upd_pwd $$
CREATE PROCEDURE usp_adm_user_upd_pwd(IN user_id INT, IN company_id INT, IN pwd VARCHAR(512))
BEGIN
  UPDATE adm_user u
     SET u.password = pwd, u.u_by = user_id, u.u_time = NOW()
   WHERE u.adm_user_id = user_id AND u.adm_company_id = company_id;

  SELECT IF(ROW_COUNT() > 0, user_id, 0) AS result;
END $$

-- AdminRepository.CheckLogin, for a Dealer: @UserId, @new_otp (already encrypted by the caller).
-- Stores the new OTP for the user (earlier unused ones are spent) and returns it with the
-- e-mail to send (@OTP@ in EmailBody is replaced by the caller).
DROP PROCEDURE IF EXISTS usp_api_get_login_otp_for_dlr $$
CREATE PROCEDURE usp_api_get_login_otp_for_dlr(IN UserId INT, IN new_otp VARCHAR(200))
BEGIN
  DECLARE v_otp_id INT DEFAULT NULL;

  IF EXISTS (SELECT 1 FROM adm_user u WHERE u.adm_user_id = UserId AND u.is_active = 1) THEN
    UPDATE adm_user_otp o SET o.is_used = 1 WHERE o.adm_user_id = UserId AND o.is_used = 0;
    INSERT INTO adm_user_otp (adm_user_id, otp, mob_number)
      SELECT u.adm_user_id, new_otp, u.mob_number FROM adm_user u WHERE u.adm_user_id = UserId;
    SET v_otp_id = LAST_INSERT_ID();
  END IF;

  SELECT o.otp_id, o.otp,
         IFNULL(u.email, d.dealer_email) AS Email,
         t.email_cc AS EmailCC, t.email_bcc AS EmailBCC,
         t.subject_heading AS SubjectHeading, t.email_body AS EmailBody, t.display_name AS DisplayName
    FROM adm_user_otp o
    JOIN adm_user u ON u.adm_user_id = o.adm_user_id
    LEFT JOIN adm_dealer d ON d.adm_dealer_id = u.adm_dealer_id
    LEFT JOIN mst_email_template t ON t.code = 'DLR_LOGIN_OTP' AND t.is_active = 1
   WHERE o.otp_id = v_otp_id;
END $$

DELIMITER ;
