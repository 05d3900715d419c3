/*
 * Tests the products web service and its controller against the database that TestDatabase
 * prepares for the test class. Each service call sends an anonymous object as JSON and reads the
 * JSON answer back through Result or Data. The tests first create products and then list them to
 * learn their generated IDs. Those IDs are passed back to update, review or delete the products.
 * Some tests call the controller directly and seed related tables with raw SQL.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sylavel.Domin.Controller;
using Sylavel.Domin.Models;
using Xunit;
using ProductsService = Sylavel.WebService.Products;

namespace Sylavel.Tests
{
    public class ProductsTests : TestDatabase
    {
        private readonly ProductsService service = new ProductsService();
        private readonly ProductsController controller = new ProductsController();
        private readonly SqlCommonHelper sql = new SqlCommonHelper();

        /// <summary>
        /// Every service method used here takes one JSON string and returns one, so this is the
        /// single path for requests.
        /// </summary>
        private string Call(Func<string, string> method, object request)
        {
            return method(JsonConvert.SerializeObject(request));
        }

        /// <summary>
        /// Searches by name on page 1 of 10, through either the buyer listing or the management
        /// listing, and parses the Data array of the answer.
        /// </summary>
        private JToken Listed(string name, bool buyer = false)
        {
            var request = new { Name = name, PageIndex = "1", PageSize = "10" };
            return Data(buyer ? Call(service.BuyerGetProducts, request) : Call(service.ProductManage_GetProducts, request));
        }

        /// <summary>
        /// A null id asks Create for a new product, and an existing id updates that product. Each
        /// image name becomes ImageUrl "/img/" plus the name, with the bare name as ImagePath.
        /// </summary>
        private object Product(string id, string name, string status, DateTime start, DateTime close, params string[] images)
        {
            return new
            {
                ID = id, UserName = "sup", Status = status, Name = name, CategoryID = "C1", CompanyID = "S01", StartTime = start, CloseTime = close,
                Price = 300, Cost = 100, LimitCount = 5, PlatformProfit = 10, BonusProfit = 5,
                ImageList = images.Select(i => new { ImageUrl = "/img/" + i, ImagePath = i }),
                VideoList = new[] { new { YoutubeUrl = "https://youtu.be/x" } }
            };
        }

        [Fact]
        public void ProductIsCreatedUpdatedListedAndDeleted()
        {
            DateTime start = DateTime.Now.AddDays(-1), close = DateTime.Now.AddDays(1);
            Assert.True((bool)Result(Call(service.Create, Product(null, "Green Tea", "1", start, close, "a.png", "b.png")))["Status"]);
            var created = Listed("green").Single();
            string id = (string)created["ID"];
            // The expected ID is "ID", today's date as yyyyMMdd, then "001", the sequence number
            // of the first product in an empty database.
            Assert.Equal("ID" + DateTime.Now.ToString("yyyyMMdd") + "001", id);
            Assert.Equal(2, created["ImageList"].Count());

            // The update replaces the image list: only c.png is expected afterwards, not a.png and
            // b.png.
            Assert.True((bool)Result(Call(service.Create, Product(id, "Green Tea 2", "1", start, close, "c.png")))["Status"]);
            var data = Data(Call(service.GetProductsData, new { ID = id }));
            Assert.Equal("Green Tea 2", (string)data["Name"]);
            Assert.Equal(new[] { "/img/c.png" }, data["ImageList"].Select(i => (string)i["ImageUrl"]));
            Assert.Equal("https://youtu.be/x", (string)data["VideoList"].Single()["YoutubeUrl"]);

            Call(service.Create, Product(null, "Black Tea", "1", start, close));
            // Both products match "tea", so ResultCount is 2. With a page size of 1, page 2 holds
            // Green Tea 2, which means the later Black Tea comes first.
            var page = Result(Call(service.BuyerGetProducts, new { Name = "tea", PageIndex = "2", PageSize = "1" }));
            Assert.Equal(2, (int)page["ResultCount"]);
            // Data parses a JSON string, so the already parsed page is turned back into text.
            Assert.Equal("Green Tea 2", (string)Data(page.ToString()).Single()["Name"]);

            // Deleting marks the product instead of removing it: the row stays readable by ID with
            // Status "D", but it is gone from both listings.
            Assert.True((bool)Result(Call(service.DeleteProducts, new { ID = id, UserName = "sup" }))["Status"]);
            Assert.Equal("D", (string)controller.GetProducts_ID(id).Rows[0]["Status"]);
            Assert.Empty(Listed("green"));
            Assert.Empty(Listed("green", true));
            // An unknown ID answers Code "1001" rather than throwing.
            Assert.Equal("1001", (string)Result(Call(service.DeleteProducts, new { ID = "IDnone", UserName = "sup" }))["Code"]);
        }

        /// <summary>
        /// Expects the buyer listing to update statuses as a side effect, so this must be checked
        /// after the status-0 setup and before the later status checks.
        /// </summary>
        [Fact]
        public void BuyerListingPutsOpenProductsOnSaleAndClosedOnesOff()
        {
            Call(service.Create, Product(null, "Open", "1", DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1)));
            // The close time has already passed, five minutes ago.
            Call(service.Create, Product(null, "Closed", "1", DateTime.Now.AddDays(-2), DateTime.Now.AddMinutes(-5)));
            string open = (string)Listed("open").Single()["ID"];
            Call(service.Create, Product(open, "Open", "0", DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1)));
            Assert.Equal("0", (string)Listed("open").Single()["Status"]);

            Assert.Equal("Open", (string)Listed("", true).Single()["Name"]);
            Assert.Equal("1", (string)Listed("open").Single()["Status"]);
            Assert.Equal("0", (string)Listed("closed").Single()["Status"]);
        }

        [Fact]
        public void SupplierCreateReviewAndListings()
        {
            var create = new ProductsModel.SupplierCreate { UserName = "sup", Name = "Oolong", CompanyID = "S01", StartTime = DateTime.Now, CloseTime = DateTime.Now.AddDays(1), Price = 200 };
            create.ImageList.Add(new Product_Images { ImageUrl = "/img/o.png", ImagePath = "o.png" });
            create.VideoList.Add(new Product_Videos { YoutubeUrl = "https://youtu.be/o" });
            // These are the counts the controller is expected to answer: 3 for CreateProducts and
            // 5 for SetCreateProducts with the same image and video lists.
            Assert.Equal(3, controller.CreateProducts(create));
            Assert.Equal(5, controller.SetCreateProducts(new ProductsModel.SupplierCreate { UserName = "sup", Name = "Pu-erh", CompanyID = "S02", Price = 300, ImageList = create.ImageList, VideoList = create.VideoList }));
            // Lower-case names still find "Oolong" and "Pu-erh".
            string oolong = (string)controller.GetProduct_ID("oolong").Rows[0]["ID"], puerh = (string)controller.GetProduct_ID("pu-erh").Rows[0]["ID"];
            // Joins every history row as "ProductID Name Status", so the assertions check both the
            // row count and the row content.
            Func<string> history = () => string.Join(",", sql.Query("SELECT ProductID, Name, Status FROM Products_History", new List<SqlParameter>()).Rows.Cast<System.Data.DataRow>().Select(r => r[0] + " " + r[1] + " " + r[2]));
            Assert.Equal(puerh + " Pu-erh S", history());
            controller.SetCreateProducts(new ProductsModel.SupplierCreate { ID = puerh, UserName = "sup", Name = "Pu-erh 2", CompanyID = "S02", Price = 300 });
            // Updating Pu-erh leaves a single history row, now carrying the new name.
            Assert.Equal(puerh + " Pu-erh 2 S", history());
            Assert.Equal(1, controller.GetProductImage_ID(oolong).Rows.Count);
            Assert.Equal("https://youtu.be/o", (string)controller.GetProduct_ID("oolong").Rows[0]["YoutubeUrl"]);

            // Rejecting a product sets Status "3" and hides it from the name lookup. Approving it
            // sets Status "1".
            Assert.Equal(1, controller.ReviewNoProduct(new ProductsModel.ReviewNo { ID = oolong, UserName = "admin" }));
            Assert.Equal("3", (string)controller.GetProducts_ID(oolong).Rows[0]["Status"]);
            Assert.Empty(controller.GetProduct_ID("oolong").Rows);
            Assert.Equal(1, controller.ReviewYesProduct(new ProductsModel.ReviewYes { ID = oolong, UserName = "admin" }));
            Assert.Equal("1", (string)controller.GetProducts_ID(oolong).Rows[0]["Status"]);

            // Adds the supplier row, so the listing by SupplierID is expected to show its Name as
            // Company. Only Oolong belongs to S01.
            sql.InsertUpdateQuery(new MySqlParam { sql = "INSERT INTO Supplier (ID, Name) VALUES ('S01', 'Tea House')" });
            var bySupplier = controller.GetProducts(new ProductsModel.GetProducts { SupplierID = "S01", PageIndex = "1", PageSize = "10" });
            Assert.Equal(1, bySupplier.ResultCount);
            Assert.Equal("Tea House", (string)bySupplier.Data.Rows[0]["Company"]);

            // Links the buyer to a parent, and the parent to both products, through the broadcast
            // table.
            sql.InsertUpdateQuery(new List<MySqlParam>
            {
                new MySqlParam { sql = "INSERT INTO Member (UserId, BuyParentUserId) VALUES ('UIDbuyer', 'UIDparent')" },
                new MySqlParam { sql = "INSERT INTO Member_BroadCast (ID, BuyParentUserId, BonusProfit) VALUES (@ID, 'UIDparent', 5), (@ID2, 'UIDparent', 5)", SqlParameter = { new SqlParameter("@ID", oolong), new SqlParameter("@ID2", puerh) } }
            });
            var broadcast = controller.GetProducts(new ProductsModel.ProductList { UserID = "UIDbuyer", PageIndex = "1", PageSize = "10" });
            // The IDs are sorted before comparing, because the listing's order is not part of the
            // expectation.
            Assert.Equal(new[] { oolong, puerh }, broadcast.Data.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["ID"]).OrderBy(i => i));
        }
    }
}
