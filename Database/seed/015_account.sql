-- Account area seed rows: the SMS that carries the mobile app's login OTP (Account/GetOTP).
INSERT INTO mst_sms_template (template_id, template_name, sms_text) VALUES
 ('1107000000000015001', 'LOGIN_OTP', '{0} is your OTP for Zalbevan CDMS login. Do not share it with anyone.');
