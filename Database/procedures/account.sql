-- Account area: the mobile app's login OTP (Account/GetOTP). Its dealer is what Sync/GetModelVariants reads.
DELIMITER $$

-- Account/GetOTP: a new OTP, stored encrypted, for the active user with that mobile number (his earlier unused
-- OTPs spent); returns it with the user's dealer, no row when the number matches no active user
DROP PROCEDURE IF EXISTS usp_api_get_login_otp $$
CREATE PROCEDURE usp_api_get_login_otp(IN phno VARCHAR(20), IN new_otp VARCHAR(200), IN encrypted_otp VARCHAR(200))
BEGIN
  DECLARE v_user_id INT DEFAULT NULL;
  DECLARE v_otp_id INT DEFAULT NULL;

  SELECT u.adm_user_id INTO v_user_id FROM adm_user u
   WHERE u.mob_number = phno AND u.is_active = 1 ORDER BY u.adm_user_id LIMIT 1;

  IF v_user_id IS NOT NULL THEN
    UPDATE adm_user_otp o SET o.is_used = 1 WHERE o.adm_user_id = v_user_id AND o.is_used = 0;
    INSERT INTO adm_user_otp (adm_user_id, otp, mob_number) VALUES (v_user_id, encrypted_otp, phno);
    SET v_otp_id = LAST_INSERT_ID();
  END IF;

  SELECT o.otp_id, o.otp, u.adm_dealer_id AS dealer_id
    FROM adm_user_otp o
    JOIN adm_user u ON u.adm_user_id = o.adm_user_id
   WHERE o.otp_id = v_otp_id;
END $$

DELIMITER ;
