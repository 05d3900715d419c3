using Newtonsoft.Json;
using Sylavel.WebService;
using Xunit;

namespace Sylavel.Tests
{
    public class AccountServiceTests : TestDatabase
    {
        private readonly AccountService service = new AccountService();

        private string Login(string account, string password)
        {
            // Every login in these tests goes through AsRequest.
            return AsRequest(() => service.Login(JsonConvert.SerializeObject(new { Account = account, Password = password })));
        }

        [Fact]
        public void InitAccountThenHostLogsInAndTheLoginIsLogged()
        {
            Assert.True((bool)Result(service.InitAccount())["Status"]);
            // InitAccount seeds the host account, whose login answers code 0000 together with its
            // permission display name.
            var login = Result(Login("host", "<default-host-password>"));
            Assert.Equal("0000", (string)login["Code"]);
            Assert.Equal("開發管理員", (string)Data(login.ToString())["PermissionsDisplayName"]);

            var log = Result(service.GetLoginLog("{\"Account\":\"host\",\"PageIndex\":\"1\",\"PageSize\":\"10\"}"));
            // One login leaves exactly one log row. The logged name is "Host", although the
            // account typed was "host".
            Assert.Equal(1, (int)log["ResultCount"]);
            Assert.Equal("Host", (string)Data(log.ToString())[0]["UserName"]);
        }

        [Fact]
        public void InitAccountRunsOnlyOnAnEmptySystem()
        {
            service.InitAccount();
            // A second InitAccount must add nothing, so there is still one member after two calls.
            service.InitAccount();
            var members = new global::Sylavel.Domin.Controller.HostSettingController().GetMember(new global::Sylavel.Domin.Models.HostSettingModel.GetMember { PageIndex = "1", PageSize = "10" });
            Assert.Equal(1, members.ResultCount);
        }

        [Fact]
        public void RegisterAwaitsApprovalAndLoginErrorsCarryTheirCodes()
        {
            service.InitAccount();
            Assert.True((bool)Result(service.Register("{\"Account\":\"amy\",\"Password\":\"pw1\",\"Name\":\"Amy\"}"))["Status"]);
            string publicKey = (string)new global::Sylavel.Domin.Models.SqlCommonHelper().Query("SELECT PublicKey FROM _sys_Account WHERE Account = 'amy'", new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()).Rows[0][0];
            // The stored RSA modulus for the new account is 256 bytes, which is a 2048-bit key.
            Assert.Equal(256, System.Convert.FromBase64String(System.Xml.Linq.XElement.Parse(publicKey).Element("Modulus").Value).Length);
            var found = Result(service.CheckHaveAccount("{\"Account\":\"amy\"}"));
            // Status "2" marks a registered account that has not yet been approved.
            Assert.Equal("2", (string)Data(found.ToString())["Status"]);
            Assert.False((bool)Result(service.CheckHaveAccount("{\"Account\":\"nobody\"}"))["Status"]);

            // Login codes are L002 for an account awaiting approval, L001 for an unknown account,
            // and C999 for a wrong password, with the account named in the message.
            Assert.Equal("L002", (string)Result(Login("amy", "pw1"))["Code"]);
            Assert.Equal("L001", (string)Result(Login("nobody", "x"))["Code"]);
            var wrong = Result(Login("host", "wrong"));
            Assert.Equal("C999", (string)wrong["Code"]);
            Assert.Equal("登入失敗，帳號：host", (string)wrong["Message"]);
        }

        [Fact]
        public void UpdateUserImageReplacesTheImage()
        {
            service.InitAccount();
            string userId = (string)Data(Login("host", "<default-host-password>"))["UserId"];
            service.UpdateUserImage(JsonConvert.SerializeObject(new { UserID = userId, ImagePath = "a.png", ImageUrl = "/TempImages/UserImage/a.png" }));
            // The second upload replaces the first, so login data then shows only the newer URL.
            Assert.True((bool)Result(service.UpdateUserImage(JsonConvert.SerializeObject(new { UserID = userId, ImagePath = "b.png", ImageUrl = "/TempImages/UserImage/b.png" })))["Status"]);
            Assert.Equal("/TempImages/UserImage/b.png", (string)Data(Login("host", "<default-host-password>"))["ImageUrl"]);
        }
    }
}
