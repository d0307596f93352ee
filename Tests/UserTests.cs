/*
 * Tests the login endpoint over HTTP. Each case posts a JSON body through one helper that requires
 * a 200 OK status and reads a boolean from the reply, so a refused login must still answer OK with
 * false rather than with an error status. One test also reads the stored password column directly,
 * to show the plain text sent is not what is kept.
 */
using System.Net;
using MySqlConnector;
using Xunit;

namespace Zalbevan.CDMS.Tests
{
    public class UserTests
    {
        static bool CheckLogin(object body)
        {
            var response = Api.Post("API/CDMS/User/CheckLogin", body);
            // The status is asserted before reading, so a failing or erroring call stops the test
            // here instead of being read as false.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return Api.Read<bool>(response);
        }

        [Fact]
        public void CheckLogin_accepts_the_right_password_and_hashes_it()
        {
            Assert.True(CheckLogin(new { Email = "dse1@zalbevan.test", Password = "Dse1@123" }));
            // The second login below only passes if the check matches against what is stored, now
            // shown to differ from the plain password.
            var stored = (string)Api.Scalar("SELECT password FROM adm_user WHERE email = @e", new MySqlParameter("@e", "dse1@zalbevan.test"));
            Assert.NotEqual("Dse1@123", stored);
            Assert.True(CheckLogin(new { Email = "dse1@zalbevan.test", Password = "Dse1@123" }));
        }

        [Fact]
        public void CheckLogin_refuses_a_wrong_password_an_unknown_email_and_an_empty_body()
        {
            Assert.False(CheckLogin(new { Email = "service2@zalbevan.test", Password = "wrong" }));
            Assert.False(CheckLogin(new { Email = "nobody@zalbevan.test", Password = "Dse1@123" }));
            // An empty object carries neither Email nor Password, and it still has to come back as
            // OK with false.
            Assert.False(CheckLogin(new { }));
        }
    }
}
