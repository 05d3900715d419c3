/*
 * Drives HostSettingService end to end through its string-in, string-out JSON methods against the
 * test database. It covers pages and their role links, roles with pages and accounts, the member
 * lifecycle, and CommonController's page permission check. Each test starts from the rows seeded
 * by InitAccount. Call serializes an anonymous request, and Result and Data read the reply. Seeded
 * ids are never hard-coded: Role, HostUserId and the parent-page lookup find them by name, so the
 * tests depend on the seeded names "Host", "User", "Admin", "Administrator" and "工程師設定".
 */
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sylavel.Domin.Controller;
using Sylavel.WebService;
using Xunit;

namespace Sylavel.Tests
{
    public class HostSettingServiceTests : TestDatabase
    {
        private readonly HostSettingService service = new HostSettingService();

        /// <summary>
        /// xUnit builds a new instance for each Fact, so InitAccount reseeds accounts and roles
        /// before every test and the lookups below can find them.
        /// </summary>
        public HostSettingServiceTests()
        {
            new AccountService().InitAccount();
        }

        /// <summary>
        /// The anonymous object's property names become the JSON keys the service reads, so they
        /// must match its request model exactly, including case.
        /// </summary>
        private string Call(System.Func<string, string> method, object request)
        {
            return method(JsonConvert.SerializeObject(request));
        }

        private JToken Role(string name)
        {
            // GetRoles is filtered by name, and First then keeps only the row whose Name matches
            // exactly; it throws if no such row came back.
            return Data(Call(service.GetRoles, new { Name = name, PageIndex = "1", PageSize = "10" })).First(r => (string)r["Name"] == name);
        }

        private string HostUserId()
        {
            // Takes the first row of the "Host" name search as the seeded host account.
            return (string)Data(Call(service.GetMember, new { Name = "Host", PageIndex = "1", PageSize = "10" }))[0]["UserId"];
        }

        [Fact]
        public void PageIsCreatedUnderItsParentBoundToARoleAndDeleted()
        {
            // The new page hangs under the seeded parent page found by its display name, and later
            // lookups go through this parent's sub-page list.
            string parent = (string)Data(service.GetParentPage()).First(p => (string)p["Name"] == "工程師設定")["Id"];
            Assert.True((bool)Result(Call(service.CreatePage, new { Name = "訂單", Kind = "2", Icon = "", Url = "/Sylavel/Order/OrderList", ParentId = parent, Sort = "2", Remark = "", Mode = "Append" }))["Status"]);
            // GetSubPages is the only way shown to learn the generated Id of the page just
            // created, so it is found by name under its parent.
            string page = (string)Data(Call(service.GetSubPages, new { ParentId = parent })).First(p => (string)p["Name"] == "訂單")["Id"];
            Assert.Equal("/Sylavel/Order/OrderList", (string)Data(Call(service.GetPageData, new { ID = page }))["Url"]);

            string user = (string)Role("User")["Id"];
            Assert.True((bool)Result(Call(service.CreatePageRole, new { PageId = page, RoleId = user }))["Status"]);
            Assert.Contains(Data(Call(service.GetRoleByPage, new { PageID = page })), r => (string)r["RoleID"] == user);
            // Linking the same page and role a second time must fail with the duplicate message
            // rather than add a second link.
            var twice = Result(Call(service.CreatePageRole, new { PageId = page, RoleId = user }));
            Assert.False((bool)twice["Status"]);
            Assert.Contains("已有此筆資料", (string)twice["Message"]);
            Assert.True((bool)Result(Call(service.DeletePageRole, new { PageId = page, RoleId = user }))["Status"]);
            Assert.DoesNotContain(Data(Call(service.GetRoleByPage, new { PageID = page })), r => (string)r["RoleID"] == user);

            // Deleting the page must also take it out of its parent's sub-page list.
            Assert.True((bool)Result(Call(service.DeletePage, new { ID = page, UserName = "host" }))["Status"]);
            Assert.DoesNotContain(Data(Call(service.GetSubPages, new { ParentId = parent })), p => (string)p["Id"] == page);
            // An unknown id is answered with Code "1001" rather than an exception.
            Assert.Equal("1001", (string)Result(Call(service.DeletePage, new { ID = "PIDnone" }))["Code"]);
            // The JSON text "null" deserializes to a null request, and CreatePage must answer with
            // Message "失敗" instead of throwing.
            Assert.Equal("失敗", (string)Result(service.CreatePage("null"))["Message"]);
        }

        [Fact]
        public void RoleGetsPagesAndAnAccountThatIsTakenOffAgain()
        {
            Assert.True((bool)Result(Call(service.CreateRole, new { Name = "Supplier", DisplayName = "供應商", Mode = "Append" }))["Status"]);
            string role = (string)Role("Supplier")["Id"];
            string page = (string)Data(service.GetParentPage())[0]["Id"];
            // CreateRolePage takes the role id and also a list of role and page pairs; here the
            // list has one pair linking the first parent page.
            Assert.True((bool)Result(Call(service.CreateRolePage, new { RoleID = role, RolePageList = new[] { new { RoleID = role, PageID = page } } }))["Status"]);
            Assert.Equal(page, (string)Data(Call(service.GetRolePages, new { RoleID = role, PageIndex = "1", PageSize = "10" })).Single()["Id"]);

            string host = HostUserId();
            Assert.True((bool)Result(Call(service.CreateRoleAccount, new { RoleID = role, UserID = host }))["Status"]);
            Assert.Equal(host, (string)Data(Call(service.GetRoleAccount, new { RoleID = role, PageIndex = "1", PageSize = "10" })).Single()["UserId"]);
            // GetRoleByMember puts the role id itself in Data, not a row.
            Assert.Equal(role, (string)Data(Call(service.GetRoleByMember, new { UserId = host })));
            // The reply is not checked here; the member test covers CreateMember.
            Call(service.CreateMember, new { Account = "bob", Password = "pw1", Name = "Bob" });
            string bob = (string)Data(Call(service.GetMember, new { Name = "Bob", PageIndex = "1", PageSize = "10" })).Single()["UserId"];
            Assert.True((bool)Result(Call(service.CreateRoleAccount, new { RoleID = role, UserID = bob }))["Status"]);
            // After both accounts are linked, the role lists two accounts.
            Assert.Equal(2, Data(Call(service.GetRoleAccount, new { RoleID = role, PageIndex = "1", PageSize = "10" })).Count());
            Assert.True((bool)Result(Call(service.DeleteRoleAccount, new { RoleID = role, UserID = host }))["Status"]);
            Assert.Equal(bob, (string)Data(Call(service.GetRoleAccount, new { RoleID = role, PageIndex = "1", PageSize = "10" })).Single()["UserId"]);
            // Once the host is unlinked, the lookup still reports success; only Status is checked.
            Assert.True((bool)Result(Call(service.GetRoleByMember, new { UserId = host }))["Status"]);

            Assert.True((bool)Result(Call(service.DeleteRole, new { ID = role, UserName = "host" }))["Status"]);
            // GetRoles with no Name filter must no longer list the deleted role.
            Assert.DoesNotContain(Data(Call(service.GetRoles, new { PageIndex = "1", PageSize = "10" })), r => (string)r["Id"] == role);
            Assert.Equal("1001", (string)Result(Call(service.DeleteRole, new { ID = "RIDnone" }))["Code"]);
        }

        [Fact]
        public void MemberIsCreatedUpdatedGivenAPasswordDisabledMovedAndDeleted()
        {
            Assert.True((bool)Result(Call(service.CreateMember, new { Account = "bob", Password = "pw1", Name = "Bob" }))["Status"]);
            string bob = (string)Data(Call(service.GetMember, new { Name = "Bob", PageIndex = "1", PageSize = "10" })).Single()["UserId"];

            var taipei = Data(new CommonService().GetCity()).First(c => (string)c["Name"] == "臺北市");
            // GetArea takes hand-built JSON holding the city id, and the area is then picked by
            // name.
            var area = Data(new CommonService().GetArea("{\"CityID\":\"" + taipei["Id"] + "\"}")).First(a => (string)a["Name"] == "大安區");
            Assert.True((bool)Result(Call(service.UpdateMember, new { UserId = bob, Name = "Bob Lin", CityId = (string)taipei["Id"], AreaId = (string)area["Id"], Address = "復興南路一段1號", Birthday = "1990-01-02", UserName = "host" }))["Status"]);
            var data = Data(Call(service.GetMemberData, new { UserId = bob }));
            // GetMemberData composes AddressLine as city name, area name and street, e.g. 臺北市 +
            // 大安區 + 復興南路一段1號.
            Assert.Equal("臺北市大安區復興南路一段1號", (string)data["AddressLine"]);
            // ZipCode is expected to be 106 for the chosen area.
            Assert.Equal("106", (string)data["ZipCode"]);

            Assert.True((bool)Result(Call(service.ChangePassword, new { UserId = bob, Password = "pw2", UserName = "host" }))["Status"]);
            // Login runs inside AsRequest, and code "0000" is expected once the new password is in
            // place.
            Assert.Equal("0000", (string)Result(AsRequest(() => new AccountService().Login("{\"Account\":\"bob\",\"Password\":\"pw2\"}")))["Code"]);

            Assert.True((bool)Result(Call(service.ChangeMemberEnabled, new { UserId = bob, Status = "0", UserName = "host" }))["Status"]);
            // Status "0" set through ChangeMemberEnabled comes back as the bare value "0" in Data.
            Assert.Equal("0", (string)Data(Call(service.GetStatusByMember, new { UserId = bob })));
            string admin = (string)Role("Admin")["Id"];
            Assert.True((bool)Result(Call(service.ChangeRole, new { UserId = bob, RoleID = admin, UserName = "host" }))["Status"]);
            Assert.Equal(admin, (string)Data(Call(service.GetRoleByMember, new { UserId = bob })));

            Assert.True((bool)Result(Call(service.DeleteMember, new { UserId = bob, UserName = "host" }))["Status"]);
            // After deletion the name search returns an empty list, not an error.
            Assert.Empty(Data(Call(service.GetMember, new { Name = "Bob", PageIndex = "1", PageSize = "10" })));
        }

        [Fact]
        public void CheckPagePermissionFindsOnlyTheRolesPages()
        {
            var common = new CommonController();
            string administrator = (string)Role("Administrator")["Id"];
            string user = (string)Role("User")["Id"];
            // CheckPagePermission returns the page (here named 高級設定) when the role is linked to
            // that URL, and null when it is not.
            Assert.Equal("高級設定", common.CheckPagePermission("/Sylavel/Host/Setting", administrator).Name);
            Assert.Null(common.CheckPagePermission("/Sylavel/Host/Setting", user));
        }
    }
}
