/*
 * Tests MemberService registration with referrer codes, member lookups and paging, detail and
 * password edits, body-measurement filters and point distribution. They also test
 * MemberController's direct insert, update and delete, and its rank-up check. The constructor
 * reseeds accounts and adds a MEMBER role before each test. Register and Points read Member and
 * MemberPointsTable straight through SqlCommonHelper, so each test can check what the service
 * wrote without relying on another service call. Service replies are read through Result and Data
 * and checked on their Status, Message and Code fields.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sylavel.Domin.Controllers;
using Sylavel.Domin.Models;
using Sylavel.WebService;
using Xunit;

namespace Sylavel.Tests
{
    public class MemberServiceTests : TestDatabase
    {
        private readonly MemberService service = new MemberService();
        private readonly SqlCommonHelper sql = new SqlCommonHelper();

        /// <summary>
        /// xUnit creates a new instance per test, so each test gets a fresh seed plus the MEMBER
        /// role, added before any registration.
        /// </summary>
        public MemberServiceTests()
        {
            new AccountService().InitAccount();
            new HostSettingService().CreateRole("{\"Name\":\"MEMBER\",\"DisplayName\":\"會員\",\"Mode\":\"Append\"}");
        }

        private string Call(System.Func<string, string> method, object request)
        {
            return method(JsonConvert.SerializeObject(request));
        }

        /// <summary>Registers through App_Register and answers the new member's row.</summary>
        private JToken Register(string account, string referrerCode = "")
        {
            // The referrer's RecommendCode is sent in the field RegerrerUserID; with the default
            // empty string the account registers with no referrer.
            Assert.True((bool)Result(Call(service.App_Register, new { Account = account, Password = "pw", Name = account + " Name", RegerrerUserID = referrerCode }))["Status"]);
            // Member is joined to _sys_Account on UserId so the new row can be found by login
            // account. JArray.FromObject turns the DataTable into rows whose fields are read by
            // column name.
            var row = sql.Query("SELECT M.* FROM Member M JOIN _sys_Account A ON A.UserId = M.UserId WHERE A.Account = @A", new List<SqlParameter> { new SqlParameter("@A", account) });
            return JArray.FromObject(row)[0];
        }

        private decimal Points(string userId)
        {
            // Reads Bonus from the first row for that user; Rows[0] throws
            // IndexOutOfRangeException when the user has no points row.
            return (decimal)sql.Query("SELECT Bonus FROM MemberPointsTable WHERE UserId = @U", new List<SqlParameter> { new SqlParameter("@U", userId) }).Rows[0]["Bonus"];
        }

        [Fact]
        public void AppRegisterLinksTheReferrerAndRefusesAnUnknownCode()
        {
            var amy = Register("amy");
            // A member registered with no referrer gets this exact rank id; the rank-up test below
            // expects the same literal before promotion.
            Assert.Equal("RIDW01gaXv5VYP5mHZ", (string)amy["RankID"]);
            // The second account registers with the first one's RecommendCode, so its
            // ReferrerUserID must be the first account's UserId. It also gets its own distinct
            // code and starts at 0 points.
            var ben = Register("ben", (string)amy["RecommendCode"]);
            Assert.Equal((string)amy["UserId"], (string)ben["ReferrerUserID"]);
            Assert.NotEqual((string)amy["RecommendCode"], (string)ben["RecommendCode"]);
            Assert.Equal(0m, Points((string)ben["UserId"]));

            // For an unknown referrer code, registration fails and the message text "查無此推薦碼"
            // arrives in Code, not in Message.
            var unknown = Result(Call(service.App_Register, new { Account = "cat", Password = "pw", Name = "Cat", RegerrerUserID = "RIDnone" }));
            Assert.False((bool)unknown["Status"]);
            Assert.Equal("查無此推薦碼", (string)unknown["Code"]);
            Assert.Equal("失敗", (string)Result(service.App_Register("null"))["Message"]);

            Assert.True((bool)Result(Call(service.SetCreateMemberList, new { Name = "Dan", Account = "dan", Password = "pw", RecommendCode = (string)amy["RecommendCode"] }))["Status"]);
            // With an empty name, GetMemberByNameId under the first account lists that account
            // itself as well as the two it referred. The names are sorted before comparing because
            // the reply's order is not pinned.
            var dan = Data(Call(service.GetMemberByNameId, new { ID = (string)amy["UserId"], name = "" }));
            Assert.Equal(new[] { "amy Name", "ben Name", "Dan" }, dan.Select(m => (string)m["Name"]).OrderBy(n => n));
            // Called directly, the controller answers 0 for an unknown recommend code instead of
            // creating the member.
            Assert.Equal(0, new MemberController().SetCreateMemberList(new MemberModel.SetCreateMemberList { Name = "Eve", Account = "eve", Password = "pw", RecommendCode = "RIDnone" }, "1"));
        }

        [Fact]
        public void LookUpsFindTheMembers()
        {
            var amy = Register("amy");
            var ben = Register("ben", (string)amy["RecommendCode"]);
            string a = (string)amy["UserId"], b = (string)ben["UserId"];

            foreach (string id in new[] { a, b })
                Assert.True((bool)Result(Call(service.ChangeMemberEnabled, new { ID = id, Status = "1", Rank = "一般會員" }))["Status"]);
            var page1 = Result(Call(service.GetMember, new { PageIndex = "1", PageSize = "1" }));
            var page2 = Data(Call(service.GetMember, new { PageIndex = "2", PageSize = "1" }));
            // With PageSize 1, ResultCount is still the total of 2 and each page holds one row.
            // Concatenating pages 1 and 2 must give both ids exactly once.
            Assert.Equal(2, (int)page1["ResultCount"]);
            Assert.Equal(new[] { a, b }.OrderBy(i => i), Data(page1.ToString()).Concat(page2).Select(m => (string)m["UserId"]).OrderBy(i => i));
            // GetAuth reports the rank under the key "self", while GetStatus reports it under
            // "Rank".
            Assert.Equal("一般會員", (string)Data(Call(service.GetAuth, new { ID = a }))["self"]);
            Assert.Equal("一般會員", (string)Data(Call(service.GetStatus, new { ID = a }))["Rank"]);

            Assert.Equal("amy Name", (string)Data(Call(service.GetMemberData, new { ID = a }))["Name"]);
            Assert.True((bool)Result(Call(service.CheckMemberID, new { UserID = b }))["Status"]);
            // An unknown UserID is answered with Message 查無此人.
            Assert.Equal("查無此人", (string)Result(Call(service.CheckMemberID, new { UserID = "UIDnone" }))["Message"]);
            Assert.True((bool)Result(Call(new HostSettingService().CreateMember, new { Account = "eve", Password = "pw", Name = "Eve" }))["Status"]);
            string e = (string)sql.Query("SELECT UserId FROM _sys_Account WHERE Account = 'eve'", new List<SqlParameter>()).Rows[0][0];
            // M001 is tied to the new account's UserId. M002 is tied to no account, and its
            // RecommendID holds that UserId, not the member id M001.
            new MemberController().Insert_Member(new Member { ID = "M001", UserID = e, Name = "Eve" });
            new MemberController().Insert_Member(new Member { ID = "M002", Name = "Fay", RecommendID = e });
            Assert.Equal("Eve", (string)Data(Call(service.GetMemberData_ID, new { ID = "M001" }))["Name"]);
            // Looking up by M001 is expected to return M001 itself as well as M002, which names
            // M001's user as recommender.
            Assert.Equal(new[] { "M001", "M002" }, Data(Call(service.GetMemberbyRecommonID, new { ID = "M001" })).Select(m => (string)m["ID"]).OrderBy(i => i));
            Assert.Equal("amy Name", (string)Data(Call(service.GetMemberRecommendUser, new { ID = b }))["Name"]);
            Assert.True((bool)Result(Call(service.ChkParentUserId, new { ID = a }))["Status"]);

            // The online lookup for the referred member gives the referrer's id as pid and two
            // rows in dt.
            var online = Data(Call(service.GetMemberByNameIdWithOnline, new { ID = b, name = "ben" }));
            Assert.Equal(a, (string)online["pid"]);
            Assert.Equal(2, online["dt"].Count());
            var detail = Result(Call(service.GetMemberDetailByNameId, new { Name = "ben", PageIndex = "1", PageSize = "10" }));
            Assert.Equal(b, (string)Data(detail.ToString()).Single()["UserId"]);

            Assert.True((bool)Result(Call(service.ChangeMemberLvnParent, new { ID = b, RankID = "LV1", ParentUserId = a }))["Status"]);
            // GetPromoter writes its answer to the response rather than returning it, so Written
            // captures the text. The value is a JSON string, quotes included.
            Assert.Equal("\"amy Name\"", Written(() => service.GetPromoter(JsonConvert.SerializeObject(b))));
            // An unknown parent id is refused with the message 上線UserID不存在.
            Assert.Equal("上線UserID不存在", (string)Result(Call(service.ChangeMemberLvnParent, new { ID = b, RankID = "LV1", ParentUserId = "UIDnone" }))["Message"]);
        }

        [Fact]
        public void MemberDetailPasswordAndDeletion()
        {
            string a = (string)Register("amy")["UserId"];
            Assert.True((bool)Result(Call(service.UpdateMemberDetail, new { ID = a, Name = "Amy Wu", Phone = "0912345678", Email = "amy@example.com" }))["Status"]);
            Assert.Equal("0912345678", (string)Data(Call(service.GetMemberData, new { ID = a }))["Phone"]);

            Assert.True((bool)Result(Call(service.ChangePwd, new { ID = a, Pwd = "new-pw", UserName = "host" }))["Status"]);
            // Logging in with the new password answers code "0000", which proves ChangePwd stored
            // a password that Login accepts.
            Assert.Equal("0000", (string)Result(AsRequest(() => new AccountService().Login("{\"Account\":\"amy\",\"Password\":\"new-pw\"}")))["Code"]);

            Assert.True((bool)Result(Call(service.ChangeMemberEnabled, new { ID = a, Status = "2", Rank = "會員" }))["Status"]);
            // Status "2" makes Login answer L002, and once the member is deleted Login answers
            // L001.
            Assert.Equal("L002", (string)Result(AsRequest(() => new AccountService().Login("{\"Account\":\"amy\",\"Password\":\"new-pw\"}")))["Code"]);
            Assert.True((bool)Result(Call(service.DeleteMember, new { ID = a, UserName = "host" }))["Status"]);
            Assert.Equal("L001", (string)Result(AsRequest(() => new AccountService().Login("{\"Account\":\"amy\",\"Password\":\"new-pw\"}")))["Code"]);
        }

        [Fact]
        public void BodyDataIsFilteredByYearQuarterMonthAndDay()
        {
            string a = (string)Register("amy")["UserId"];
            // Two measurement readings go in through UploadTestData and one meridian entry through
            // CreateMeridianData, giving three records dated now.
            Assert.True((bool)Result(Call(service.UploadTestData, new[] { new { UserId = a, Type = "Fat", Value = "21.5" }, new { UserId = a, Type = "Water", Value = "55" } }))["Status"]);
            Assert.True((bool)Result(Call(service.CreateMeridianData, new { UserId = a, Category = "Meridian", DataList = new Dictionary<string, string> { { "Lung", "3" } } }))["Status"]);
            var now = System.DateTime.Now;
            // The quarter uses integer division padded with "0": May gives (5 + 2) / 3 = 2, so
            // "02", and December gives 14 / 3 = 4, so "04".
            string year = now.ToString("yyyy"), month = now.ToString("MM"), day = now.ToString("dd"), quarter = "0" + ((now.Month + 2) / 3);

            // A year-only filter returns all three records.
            Assert.Equal(3, Data(Call(service.GetPersonalSurvey, new { ID = a, SurveyYear = year })).Count());
            // Adding quarter and SurveyType BodyFat narrows the result to the two uploaded
            // readings, leaving out the meridian entry.
            Assert.Equal(2, Data(Call(service.GetPersonalSurvey, new { ID = a, SurveyYear = year, SurveyQuarter = quarter, SurveyType = "BodyFat" })).Count());
            Assert.Empty(Data(Call(service.GetPersonalSurvey, new { ID = a, SurveyYear = (now.Year - 1).ToString() })));
            // Filtering by month, day and TypeList ["Fat"] leaves the single reading, with its
            // Value returned as decimal 21.5.
            Assert.Equal(21.5m, (decimal)Data(Call(service.GetPersonalSurvey, new { ID = a, SurveyMonth = month, SurveyDay = day, TypeList = new[] { "Fat" } })).Single()["Value"]);
            // Picks a quarter that is surely not the current one: "01", unless the current quarter
            // is "01", in which case "02".
            Assert.Empty(Data(Call(service.GetPersonalSurvey, new { ID = a, SurveyQuarter = quarter == "01" ? "02" : "01" })));
            Assert.Single(Data(Call(service.GetPersonalSurveyTimeGroup, new { ID = a, SurveyType = "Meridian", SurveyYear = year, SurveyMonth = month })));

            // The category-to-type mapping row is inserted directly, because GetCategoryTypes only
            // reads Category_TypeMapping.
            sql.InsertUpdateQuery(new MySqlParam { sql = "INSERT INTO Category_TypeMapping (Category, Type) VALUES ('BodyFat', 'Fat')" });
            Assert.Equal("Fat", (string)Data(Call(service.GetCategoryTypes, new { Category = "BodyFat" })).Single()["Type"]);
        }

        [Fact]
        public void PointsGoToTheBuyerAndUpTheParentChain()
        {
            string a = (string)Register("amy")["UserId"], b = (string)Register("ben")["UserId"], c = (string)Register("cat")["UserId"];
            // This builds the chain buyer → parent → grandparent by giving each its parent with
            // ChangeMemberLvnParent.
            Call(service.ChangeMemberLvnParent, new { ID = c, RankID = "LV1", ParentUserId = b });
            Call(service.ChangeMemberLvnParent, new { ID = b, RankID = "LV1", ParentUserId = a });
            Assert.True((bool)Result(Call(service.CalcPointsTable, new { ID = c, Price = 1000 }))["Status"]);
            // With a price of 1000, the buyer and its parent are each expected to receive 100 and
            // the grandparent 90.
            Assert.Equal(new[] { 100m, 100m, 90m }, new[] { Points(c), Points(b), Points(a) });
        }
    }

    public class MemberControllerTests : TestDatabase
    {
        private readonly MemberController controller = new MemberController();

        [Fact]
        public void MemberWithAddressesIsInsertedUpdatedAndDeleted()
        {
            var member = new Member { ID = "M001", Name = "Eve", Birthday = new System.DateTime(1990, 1, 2) };
            member.MemberAdressList.Add(new MemberAddress { MemberID = "M001", Person = "Eve", City = "1", Area = "1", Address = "A" });
            member.MemberAdressList.Add(new MemberAddress { MemberID = "M001", Person = "Eve", City = "1", Area = "2", Address = "B" });
            // Inserting one member with two addresses is expected to report 3.
            Assert.Equal(3, controller.Insert_Member(member));
            Assert.Equal(1, controller.GetMember_IDUserID("M001").Rows.Count);

            member.Name = "Eve Lin";
            member.MemberAdressList.RemoveAt(0);
            // With one address removed, update is expected to report 1 + 2 + 1, after which only
            // address B remains in MemberAddress.
            Assert.Equal(1 + 2 + 1, controller.Update_Member(member));
            var addresses = new SqlCommonHelper().Query("SELECT Address FROM MemberAddress WHERE MemberID = 'M001'", new List<SqlParameter>());
            Assert.Equal("B", (string)addresses.Rows.Cast<System.Data.DataRow>().Single()["Address"]);
            Assert.Equal(1, controller.Delete_Member("M001", "host"));
        }

        [Fact]
        public void LvUpVerifyRaisesTheRankWhenEnoughMembersAreUnderIt()
        {
            var service = new MemberService();
            var sql = new SqlCommonHelper();
            new AccountService().InitAccount();
            // The loop runs with i from 0 to 10 inclusive, so it registers eleven accounts, m0 to
            // m10, with no referrer.
            for (int i = 0; i <= 10; i++)
            {
                service.App_Register("{\"Account\":\"m" + i + "\",\"Password\":\"pw\",\"Name\":\"M" + i + "\"}");
            }
            // Accounts sort as text: m0, m1, m10, m2 … m9. So ids[0] is m0, Skip(1).Take(9) gives
            // m1, m10 and m2 to m8, and ids[10] is m9.
            var ids = sql.Query("SELECT M.UserId FROM Member M JOIN _sys_Account A ON A.UserId = M.UserId ORDER BY A.Account", new List<SqlParameter>())
                .Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]).ToList();
            string top = ids[0];
            // Reads the top member's current RankID through ChkParentUserId each time it is
            // called.
            System.Func<string> rank = () => (string)controller.ChkParentUserId(new MemberModel.GetMemberData { ID = top }).Rows[0]["RankID"];

            foreach (string id in ids.Skip(1).Take(9))
            {
                controller.ChangeMemberLvnParent(new SetMemberLvnParent { ID = id, RankID = "LV3", ParentUserId = top });
            }
            // Nine LV3 members under the top member are not enough, so its rank stays at the
            // registration rank.
            controller.LvUpVerify(top, "LV3");
            Assert.Equal("RIDW01gaXv5VYP5mHZ", rank());

            controller.ChangeMemberLvnParent(new SetMemberLvnParent { ID = ids[10], RankID = "LV3", ParentUserId = top });
            // The tenth LV3 member under the top member lifts its rank to LV4.
            controller.LvUpVerify(top, "LV3");
            Assert.Equal("LV4", rank());
        }
    }
}
