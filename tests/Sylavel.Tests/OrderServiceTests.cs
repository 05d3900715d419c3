/*
 * Tests OrderService and OrdersController: order numbering and virtual accounts, listings and
 * filters, freight and receipt driving order status, the SHA helper, deadline cancellation, bank
 * statement uploads, and the settlement and bonus schedules. CreateOrder places a fixed two-item
 * order from supplier S01 and returns its virtual account; the first 13 characters of that account
 * are the order id used everywhere else. Status reads an order's status back through
 * BuyListGetOrder. Execute writes to tables directly, either to backdate rows or to seed the bonus
 * tables that the schedules read.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sylavel.Domin.Controller;
using Sylavel.Domin.Models;
using Sylavel.WebService;
using Xunit;

namespace Sylavel.Tests
{
    public class OrderServiceTests : TestDatabase
    {
        private readonly OrderService service = new OrderService();
        private readonly OrdersController controller = new OrdersController();
        private readonly SqlCommonHelper sql = new SqlCommonHelper();

        private string Call(Func<string, string> method, object request)
        {
            return method(JsonConvert.SerializeObject(request));
        }

        /// <summary>Creates an order of two items from supplier S01 and answers its virtual account.</summary>
        private string CreateOrder(string userId = "UID1", decimal first = 600, decimal second = 400)
        {
            // Price is sent as the sum of the two item prices as given, e.g. 600 + 400 = 1000; the
            // second item's Count of 2 is not multiplied in.
            var result = Result(Call(service.Create, new
            {
                UserName = "amy", Name = "Amy", UserID = userId, BuyUserName = "Amy", Phone = "0912345678", City = "1", Area = "1", Address = "忠孝西路1號",
                Price = first + second,
                DetailList = new[]
                {
                    new { ProductID = "P1", ProductName = "Tea", Count = 1, Price = first, CompanyID = "S01", Status = "P" },
                    new { ProductID = "P2", ProductName = "Cup", Count = 2, Price = second, CompanyID = "S01", Status = "P" }
                }
            }));
            Assert.True((bool)result["Status"]);
            // Data of a successful Create reply is the virtual account string.
            return (string)Data(result.ToString());
        }

        private void Execute(string text, params SqlParameter[] param)
        {
            // Wraps raw SQL and its parameters in a MySqlParam for SqlCommonHelper; this is used
            // only to seed or alter rows.
            sql.InsertUpdateQuery(new MySqlParam { sql = text, SqlParameter = param.ToList() });
        }

        private string Status(string orderId)
        {
            return (string)Data(Call(service.BuyListGetOrder, new { ID = orderId }))["Status"];
        }

        [Fact]
        public void OrdersAreNumberedGivenVirtualAccountsAndListed()
        {
            string vm1 = CreateOrder(), vm2 = CreateOrder();
            string yy = DateTime.Now.ToString("yy");
            // An order id is "90903", the two-digit year and a six-digit running number, e.g.
            // 9090326000001 for the first order in year 26. The virtual account adds one more
            // character, for 14 in all.
            Assert.Equal("90903" + yy + "000001", vm1.Substring(0, 13));
            Assert.Equal("90903" + yy + "000002", vm2.Substring(0, 13));
            Assert.Equal(14, vm2.Length);

            var order = Data(Call(service.BuyListGetOrder, new { ID = vm1.Substring(0, 13) }));
            Assert.Equal("P", (string)order["Status"]);
            // City and Area ids of 1 are expected to resolve to the city and area names at the
            // front of AddressLine.
            Assert.Equal("臺北市中正區忠孝西路1號", (string)order["AddressLine"]);
            Assert.Equal(vm1, (string)order["VMAccount"]);
            var details = Data(Call(service.BuyListGetOrder_Details, new { ID = vm1.Substring(0, 13) }));
            // Details come back in the order they were sent, P1 then P2.
            Assert.Equal(new[] { "P1", "P2" }, details.Select(d => (string)d["ProductID"]));

            string today = DateTime.Now.ToString("yyyy-MM-dd");
            // Both orders were created today with status P, so page 2 of size 1 holds one row
            // while ResultCount is 2.
            var page = Result(Call(service.GetOrder, new { Permission = "Admin", Status = "P", StartDate = today, EndDate = today, PageIndex = "2", PageSize = "1" }));
            Assert.Equal(2, (int)page["ResultCount"]);
            Assert.Single(Data(page.ToString()));
            // A status filter of S, or a date range with no orders in it, gives a ResultCount of
            // 0.
            Assert.Equal(0, (int)Result(Call(service.GetOrder, new { Status = "S", PageIndex = "1", PageSize = "10" }))["ResultCount"]);
            Assert.Equal(0, (int)Result(Call(service.GetOrder, new { StartDate = "2000-01-01", EndDate = "2000-12-31", PageIndex = "1", PageSize = "10" }))["ResultCount"]);
        }

        [Fact]
        public void FreightThenEveryItemReceivedCompletesTheOrder()
        {
            string id = CreateOrder().Substring(0, 13);
            // Shipping only P1 moves the order to T, while P2's FreightNo stays an empty string.
            Assert.True((bool)Data(Call(service.SetFreightData, new { ID = id, Status = "T", FreightName = "黑貓", FreightNo = "A123", SupplierID = "S01", ProductID = "P1" })));
            Assert.Equal("A123", (string)Data(Call(service.GetFreightData, new { ID = id, SupplierID = "S01" }))["FreightNo"]);
            Assert.Equal("T", Status(id));
            Assert.Equal("", (string)Data(Call(service.BuyListGetOrder_Details, new { ID = id })).Single(d => (string)d["ProductID"] == "P2")["FreightNo"]);

            // Receipt of P1 alone keeps the order at T; only after P2, the last item, is received
            // does it become S.
            Assert.True((bool)Result(Call(service.ClientGetProduct, new { OrderID = id, ProductID = "P1" }))["Status"]);
            Assert.Equal("T", Status(id));
            Assert.True((bool)Result(Call(service.ClientGetProduct, new { OrderID = id, ProductID = "P2" }))["Status"]);
            Assert.Equal("S", Status(id));
        }

        [Fact]
        public void ShaStringIsTheSha256OfTheLowerCasedUrlEncodedText()
        {
            // Pins one fixed input to its expected uppercase hex digest; any change to encoding,
            // case folding or hashing breaks this value.
            Assert.Equal("16D1D4ECE9A034D73CC555210C6C45BEF7034E015B5FF287721D5A058FAAE85A",
                (string)Data(Call(service.GetShaString, new { encstring = "HashKey=5294y06JD09Hash&ItemName=茶" })));
        }

        [Fact]
        public void SupplierAndFranchiseeListingsAndStatusChanges()
        {
            new AccountService().InitAccount();
            string id = CreateOrder("UID1").Substring(0, 13);
            CreateOrder("UID2");
            var query = new OrdersModel.GetOrders { CompanyID = "S01", PageIndex = "1", PageSize = "10" };
            // Before anything ships, the supplier listing is empty, yet OrderList counts all four
            // detail rows from the two orders.
            Assert.Equal(0, controller.GetOrders_BySupplier(query).ResultCount);
            Assert.Equal(4, controller.OrderList_GetOrders(query).ResultCount);
            // The search term "tea" matches the product "Tea", so the search ignores case and
            // finds one row in each order.
            Assert.Equal(2, controller.OrderList_GetOrders(new OrdersModel.GetOrders { CompanyID = "S01", SearchProductName = "tea", PageIndex = "1", PageSize = "10" }).ResultCount);
            // The franchisee listing for UID1 returns two rows, both from its single two-item
            // order.
            Assert.Equal(2, controller.GetOrders_ByFranchisee(new OrdersModel.GetOrders { UserID = "UID1", PageIndex = "1", PageSize = "10" }).ResultCount);

            foreach (string product in new[] { "P1", "P2" })
                controller.SetFreightData(new OrdersModel.SetFreightData { ID = id, Status = "T", FreightName = "黑貓", FreightNo = "A123", SupplierID = "S01", ProductID = product });
            var shipped = controller.GetOrders_BySupplier(query);
            // Once both items ship, the supplier listing shows the two rows of the shipped order.
            Assert.Equal(2, shipped.ResultCount);
            Assert.Equal(id, (string)shipped.Data.Rows[0]["OrderID"]);
            Assert.Equal("黑貓", (string)controller.GetOrders_ID(id).Rows[0]["FreightName"]);
            Assert.Equal("T", (string)controller.GetOrders_Status(new OrderIDnSupplierID { ID = id, ProductID = "P2" }).Rows[0]["Status"]);
            // P2 was ordered with Count 2, and the detail row carries that count.
            Assert.Equal(2, Convert.ToInt32(controller.OrderListGetOrder_Details(new OrderIDnSupplierID { ID = id, SupplierID = "S01", ProductID = "P2" }).Rows[0]["Count"]));

            // Change_OrderStatus reports 1 and sets the order to C.
            Assert.Equal(1, controller.Change_OrderStatus(id, "host", "C"));
            Assert.Equal("C", Status(id));
            // After InitAccount, the host account's role name is Administrator.
            Assert.Equal("Administrator", controller.ViewAuth("host"));
        }

        [Fact]
        public void ChkDeadlineCancelsOnlyOrdersOlderThanThreeDays()
        {
            string old = CreateOrder().Substring(0, 13), fresh = CreateOrder().Substring(0, 13);
            // Backdates one order's creation by five days so that ChkDeadline treats only that
            // order as overdue.
            Execute("UPDATE Orders SET sys_createdate = @Date WHERE ID = @ID", new SqlParameter("@Date", DateTime.Now.AddDays(-5)), new SqlParameter("@ID", old));
            controller.ChkDeadline("S01");
            Assert.Equal("C", Status(old));
            // Cancellation sets C on the order's details as well as on the order.
            Assert.Equal("C", (string)controller.BuyListGetOrder_Details(new OrderID { ID = old }).Rows[0]["Status"]);
            Assert.Equal("P", Status(fresh));
        }

        private static string Statement(string name, string vmAccount, string credit, bool emptyLastRow = true)
        {
            // Statements are written under the application base directory in Excels/Upload;
            // UploadExcel receives only the file name.
            string folder = AppDomain.CurrentDomain.BaseDirectory + "Excels/Upload/";
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(folder);
            // Six filler lines come before the one transaction row.
            var lines = Enumerable.Range(0, 6).Select(i => "Statement line " + i + ",,,,,").ToList();
            // The transaction row holds two dates, a channel, "轉入 " followed by the virtual
            // account, and the credit amount in the sixth column.
            lines.Add("10 Dec 2026,11 Dec 2026,ATM,轉入 " + vmAccount + ",," + credit);
            if (emptyLastRow)
                lines.Add(",,,,,");
            File.WriteAllLines(Path.Combine(folder, name), lines);
            return name;
        }

        [Fact]
        public void BankStatementMarksPaidOrdersAndIsRecorded()
        {
            string vm = CreateOrder(), other = CreateOrder();
            // A credit of 1000.00 equals the order's total of 600 + 400, and this file has no
            // trailing empty row.
            string file = Statement("statement-" + Guid.NewGuid().ToString("N") + ".csv", vm, "1000.00", false);
            var upload = controller.UploadExcel(new OrdersModel.UploadFiles { FileName = file, Extension = "csv", CompanyID = "S01" });
            Assert.True(upload.Status);
            // Only the order whose virtual account appears in the statement moves to W; the other
            // order stays P.
            Assert.Equal("W", Status(vm.Substring(0, 13)));
            Assert.Equal("P", Status(other.Substring(0, 13)));
            var record = controller.ExcelRecord(new OrdersModel.ExcelID { ID = upload.ID }).Rows[0];
            Assert.Equal(vm, (string)record["VMAccount"]);
            // EffectiveDate is taken from the second date on the row, 11 Dec 2026, not the first.
            Assert.Equal(new DateTime(2026, 12, 11), (DateTime)record["EffectiveDate"]);

            string wrong = Statement("statement-" + Guid.NewGuid().ToString("N") + ".csv", other, "1.00");
            // A credit of 1.00 does not match that order's total of 1000, so the upload throws
            // MySystemException with C002 and leaves the order at P.
            var refused = Assert.Throws<MySystemException>(() => controller.UploadExcel(new OrdersModel.UploadFiles { FileName = wrong, Extension = "csv", CompanyID = "S01" }));
            Assert.Contains("C002", refused.Message);
            Assert.Equal("P", Status(other.Substring(0, 13)));
        }

        [Fact]
        public void SettleScheduleCreditsTheParentAndThePlatformThenBonusScheduleClears()
        {
            new AccountService().InitAccount();
            var members = new MemberService();
            members.App_Register("{\"Account\":\"parent\",\"Password\":\"pw\",\"Name\":\"Parent\"}");
            members.App_Register("{\"Account\":\"buyer\",\"Password\":\"pw\",\"Name\":\"Buyer\"}");
            Func<string, string> userId = account => (string)sql.Query("SELECT UserId FROM _sys_Account WHERE Account = @A", new List<SqlParameter> { new SqlParameter("@A", account) }).Rows[0][0];
            string parent = userId("parent"), buyer = userId("buyer");
            // The parent is LV2 with no parent of its own, and the buyer is LV1 under it.
            members.ChangeMemberLvnParent(JsonConvert.SerializeObject(new { ID = parent, RankID = "LV2", ParentUserId = "" }));
            members.ChangeMemberLvnParent(JsonConvert.SerializeObject(new { ID = buyer, RankID = "LV1", ParentUserId = parent }));
            // Product P1 gets bonus rows at 10 for the parent and 5 for a row with an empty id.
            Execute("INSERT INTO Member_BroadCast (ID, BuyParentUserId, BonusProfit) VALUES ('P1', @P, 10), ('P1', '', 5)", new SqlParameter("@P", parent));
            // Each of those ids gets a Member_BonusPoints row starting at zero.
            Execute("INSERT INTO Member_BonusPoints (ID, TotalPoint, SettlePoint) VALUES (@P, 0, 0), ('', 0, 0)", new SqlParameter("@P", parent));

            // P1 costs 1000 and P2 costs 500; only P1 is marked received below, so P2 is not
            // settled.
            string id = CreateOrder(buyer, 1000, 500).Substring(0, 13);
            service.ClientGetProduct(JsonConvert.SerializeObject(new { OrderID = id, ProductID = "P1" }));
            // The receipt date is set to 5 Jan 2026 when today is the 15th, and to 10 Jan 2026 on
            // any other day.
            var received = DateTime.Now.Day == 15 ? new DateTime(2026, 1, 5) : new DateTime(2026, 1, 10);
            Execute("UPDATE Order_Details SET getProductDate = @D WHERE OrderID = @ID AND ProductID = 'P1'", new SqlParameter("@D", received), new SqlParameter("@ID", id));

            var settled = controller.SettleSchedule();
            Assert.Equal("Parent", settled.Single().Name);
            // The expected 100 and 50 match 10 and 5 percent of P1's price of 1000.
            Assert.Equal(100m, settled.Single().Bonus);
            Func<string, decimal> settle = who => Convert.ToDecimal(sql.Query("SELECT SettlePoint FROM Member_BonusPoints WHERE ID = @W", new List<SqlParameter> { new SqlParameter("@W", who) }).Rows[0][0]);
            Assert.Equal(100m, settle(parent));
            Assert.Equal(50m, settle(""));
            // A second run finds nothing more to settle and returns an empty list.
            Assert.Empty(controller.SettleSchedule());

            // BonusSchedule clears the parent's SettlePoint and leaves its TotalPoint at 0.
            controller.BonusSchedule();
            Assert.Equal(0m, settle(parent));
            Assert.Equal(0m, Convert.ToDecimal(sql.Query("SELECT TotalPoint FROM Member_BonusPoints WHERE ID = @W", new List<SqlParameter> { new SqlParameter("@W", parent) }).Rows[0][0]));
        }
    }
}
