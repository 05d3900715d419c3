/*
 * Reads and writes product rows, plus their image, video and history rows, in SQL Server through
 * SqlHelper, and passes filter and column values as SqlParameters. List reads build a count query
 * and a page query from one shared set of WHERE fragments, so ResultCount is the total across all
 * pages while Data holds one page. Writes collect MySqlParam statements into a list in the order
 * they are built and hand the whole list to SqlHelper.InsertUpdateQuery. Product media are
 * replaced by deleting every row for the product and inserting the incoming lists. The supplier
 * entry points map the request onto Products, and in one case Products_History, with AutoMapper,
 * generate an ID when none is given, and choose insert or update. ChkPushnPull moves Status
 * between '0' and '1' by the current time and runs before two of the list reads.
 */
using AutoMapper;
using Sylavel.Domin.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace Sylavel.Domin.Controller
{
    /// <summary>
    /// Each instance owns its own SqlHelper, serial-number generator and AutoMapper configuration.
    /// Apart from these three fields, the methods keep no state between calls.
    /// </summary>
    public class ProductsController : IProductsController
    {
        /// <summary>
        /// All reads go through Query, which returns a DataTable. All writes go through
        /// InsertUpdateQuery, which takes one MySqlParam or a list of them and returns an int that
        /// the write methods pass back unchanged.
        /// </summary>
        SqlCommonHelper SqlHelper = new SqlCommonHelper();
        /// <summary>
        /// GetNewGuidID is called here whenever a supplier request needs a new product ID. Every
        /// call site passes the same arguments, so all generated product IDs come from one scheme.
        /// </summary>
        SerialNumber sNum = new SerialNumber();

        //setting mapping
        private MapperConfiguration configuration = new MapperConfiguration(cfg =>
        {
            //供應商使用
            cfg.CreateMap<ProductsModel.CreateProducts, Products>();
            // The maps are declared in both directions. In this class only SupplierCreate to
            // Products and SupplierCreate to Products_History are used, through CreateMapper in
            // the supplier methods. Same-named properties are copied, so ID, No and Name pass
            // straight from the request.
            cfg.CreateMap<Products, ProductsModel.CreateProducts>();
            cfg.CreateMap<ProductsModel.SupplierCreate, Products>();
            cfg.CreateMap<Products, ProductsModel.SupplierCreate>();
            // VideoList and ImageList are skipped when mapping to the history type, so AutoMapper
            // fills no history media from the request. ReverseMap also registers the opposite
            // direction with the same ignores.
            cfg.CreateMap<ProductsModel.SupplierCreate, Products_History>()
            .ForMember(x => x.VideoList, o => o.Ignore())
            .ForMember(x => x.ImageList, o => o.Ignore()).ReverseMap();
            cfg.CreateMap<Products_History, ProductsModel.SupplierCreate>();
        });

        #region GetProducts
        /// <summary>
        /// Returns a page of products, filtered by exact ID, partial name and exact supplier
        /// (CompanyID). Rows with Status '0' are left out of both the count and the page. Each row
        /// also carries the category text, the supplier name and one image URL, each taken from a
        /// correlated subquery.
        /// </summary>
        public SqlResultModel GetProducts(ProductsModel.GetProducts Jobj)
        {
            int _PageIndex;
            // TryParse leaves 0 when the text is null, empty or not a number, so a missing page
            // index falls to the first page.
            int.TryParse(Jobj.PageIndex, out _PageIndex);
            int _PageSize;
            int.TryParse(Jobj.PageSize, out _PageSize);
            // Pages are 1-based. PageIndex 3 with PageSize 10 gives (3 - 1) * 10 = 20, so rows 21
            // to 30 are fetched. PageIndex 0 and PageIndex 1 both give offset 0.
            int offsetNum = _PageIndex == 0 ? 0 : (_PageIndex - 1) * _PageSize;

            // Both builders receive the same filter fragments in the same order, so the count
            // matches the set of rows the page is cut from.
            StringBuilder countSql = new StringBuilder();
            StringBuilder datasql = new StringBuilder();
            List<SqlParameter> Parameter = new List<SqlParameter>();

            countSql.AppendLine(@"SELECT Count(*) AS Count
                              FROM Products
                              WHERE Status <> '0' ");//原為D(已刪除)，看活動需求，變更活動狀態失敗改to上架(結束時間寫0(過期))
            // TOP 1 has no ORDER BY here, so when a product has several images the URL is
            // whichever row the server returns first.
            datasql.AppendLine(@"SELECT *
,(SELECT CodeText FROM CodeDef WHERE CodeType = 'ProductCategory' AND CodeID = PD.CategoryID AND sys_Status = '1') as Category
,(SELECT Name FROM Supplier WHERE ID = PD.CompanyID) as Company
,(SELECT TOP 1 ImageUrl FROM Product_Images WHERE ProductID = PD.ID) AS ImageUrl
                              FROM Products PD
                              WHERE Status <> '0' "); //原為D(已刪除)，看活動需求，變更活動狀態失敗改to上架(結束時間寫0(過期))

            // Each optional fragment starts with AND and ends with a space, so any combination can
            // follow the base WHERE clause.
            if (!string.IsNullOrWhiteSpace(Jobj.ID))
            {
                string loginSql = "AND ID = @ID ";
                countSql.AppendLine(loginSql);
                datasql.AppendLine(loginSql);
                Parameter.Add(new System.Data.SqlClient.SqlParameter("@ID", Jobj.ID));
            }

            if (!string.IsNullOrWhiteSpace(Jobj.Name))
            {
                string loginSql = "AND Name LIKE @Name ";
                countSql.AppendLine(loginSql);
                datasql.AppendLine(loginSql);
                // The name is wrapped in % on both sides, so it matches anywhere in Name. Any % or
                // _ typed by the caller also acts as a LIKE wildcard.
                Parameter.Add(new System.Data.SqlClient.SqlParameter("@Name", $"%{Jobj.Name}%"));
            }

            if (!string.IsNullOrWhiteSpace(Jobj.SupplierID))
            {
                string loginSql = "AND CompanyID = @CompanyID ";
                countSql.AppendLine(loginSql);
                datasql.AppendLine(loginSql);
                Parameter.Add(new System.Data.SqlClient.SqlParameter("@CompanyID", Jobj.SupplierID));
            }

            // Only the page query gets ORDER BY and OFFSET/FETCH, and they must come after every
            // filter. The offset and size are integers from TryParse joined in as text. SQL Server
            // rejects FETCH NEXT 0 ROWS, so PageSize must parse to a positive number.
            datasql.AppendLine(@"ORDER BY ID DESC
                              OFFSET " + offsetNum + @" ROWS
                              FETCH NEXT " + _PageSize + " ROWS ONLY");

            // The count query runs first with the same parameter list. It has no ORDER BY or
            // OFFSET, so it counts every matching row rather than one page.
            var resultCon = SqlHelper.Query(countSql.ToString(), Parameter);
            var resultData = SqlHelper.Query(datasql.ToString(), Parameter);

            // Count(*) always returns exactly one row, so Rows[0] exists even when nothing
            // matches; Count is then 0.
            var SqlResult = new SqlResultModel
            {
                ResultCount = Convert.ToInt32(resultCon.Rows[0]["Count"].ToString()),
                Data = resultData
            };

            return SqlResult;
        }

        /// <summary>
        /// 後台取商品資訊 添加搜尋項目
        /// </summary>
        /// <param name="Jobj"></param>
        /// <returns></returns>
        public SqlResultModel GetProducts(ProductsModel.ProductList Jobj)
        {
            // This overload is the member-facing list. It refreshes statuses, hides Status '0',
            // and restricts rows to products that Member_BroadCast links to the caller's
            // BuyParentUserId. ID is matched partially, and Status and a date range are extra
            // optional filters.
            int _PageIndex;
            int.TryParse(Jobj.PageIndex, out _PageIndex);
            int _PageSize;
            int.TryParse(Jobj.PageSize, out _PageSize);
            int offsetNum = _PageIndex == 0 ? 0 : (_PageIndex - 1) * _PageSize;


            StringBuilder countSql = new StringBuilder();
            StringBuilder datasql = new StringBuilder();
            List<SqlParameter> Parameter = new List<SqlParameter>();

            #region 設定結束時間自動上下架
            // Both queries below filter on Status, so the status refresh must run before the count
            // and the page are read.
            ChkPushnPull(); //寫這段為防止沒人進首頁(包含剛登入時)，造成狀態搞亂，把status更新
            #endregion

            // The member restriction looks up BuyParentUserId from Member by @UserId, then keeps
            // product IDs listed in Member_BroadCast for it. If no member has that UserId, the
            // subquery yields NULL, the comparison is never true, and both the count and the page
            // are empty.
            countSql.AppendLine(@"SELECT Count(*) AS Count
                              FROM Products
                              WHERE Status <> '0' 
                              AND ID IN (SELECT MB.ID FROM Member_BroadCast MB WHERE MB.BuyParentUserId = (SELECT c.BuyParentUserId FROM Member c WHERE c.UserId = @UserId)) "); //原為D(已刪除)，看活動需求，變更活動狀態失敗改to上架(結束時間寫0(過期))
            datasql.AppendLine(@"SELECT *
,(SELECT CodeText FROM CodeDef WHERE CodeType = 'ProductCategory' AND CodeID = PD.CategoryID AND sys_Status = '1') as Category
,(SELECT Name FROM Supplier WHERE ID = PD.CompanyID) as Company
,(SELECT TOP 1 ImageUrl FROM Product_Images WHERE ProductID = PD.ID) AS ImageUrl
                              FROM Products PD
                              WHERE Status <> '0' 
                              AND PD.ID IN (SELECT MB.ID FROM Member_BroadCast MB WHERE MB.BuyParentUserId = (SELECT c.BuyParentUserId FROM Member c WHERE c.UserId = @UserId))"); //原為D(已刪除)，看活動需求，變更活動狀態失敗改to上架(結束時間寫0(過期))

            if (!string.IsNullOrWhiteSpace(Jobj.ID))
            {
                // ID is matched with LIKE and % here, unlike the exact match in the other
                // overload. A partial value therefore matches every product ID that contains it.
                string loginSql = "AND ID LIKE @ID ";
                countSql.AppendLine(loginSql);
                datasql.AppendLine(loginSql);
                Parameter.Add(new System.Data.SqlClient.SqlParameter("@ID", $"%{Jobj.ID}%"));
            }

            if (!string.IsNullOrWhiteSpace(Jobj.Name))
            {
                string loginSql = "AND Name LIKE @Name ";
                countSql.AppendLine(loginSql);
                datasql.AppendLine(loginSql);
                Parameter.Add(new System.Data.SqlClient.SqlParameter("@Name", $"%{Jobj.Name}%"));
            }

            // Status is matched exactly on top of the base Status <> '0'. Asking for '0' returns
            // no rows; any other value narrows the list to that status.
            if (!string.IsNullOrWhiteSpace(Jobj.Status))
            {
                string loginSql = "AND Status = @Status ";
                countSql.AppendLine(loginSql);
                datasql.AppendLine(loginSql);
                Parameter.Add(new System.Data.SqlClient.SqlParameter("@Status", Jobj.Status));
            }

            // The date filter applies only when both ends are given. A product qualifies when its
            // StartTime or its CloseTime falls inside the range.
            if (!string.IsNullOrWhiteSpace(Jobj.StartDate) && !string.IsNullOrWhiteSpace(Jobj.CloseTime))
            {
                string loginSql = "AND ((StartTime BETWEEN @StartDate AND @CloseTime) OR (CloseTime BETWEEN @StartDate AND @CloseTime)) ";
                countSql.AppendLine(loginSql);
                datasql.AppendLine(loginSql);
                // @StartDate is sent as the raw string for SQL Server to convert. @CloseTime is
                // converted in C# first, and Convert.ToDateTime throws if that text is not a date.
                Parameter.Add(new System.Data.SqlClient.SqlParameter("@StartDate", Jobj.StartDate));
                // One day is added because BETWEEN is inclusive and a plain date means midnight.
                // With the extra day, times anywhere on the end day fall inside the range.
                Parameter.Add(new System.Data.SqlClient.SqlParameter("@CloseTime", Convert.ToDateTime(Jobj.CloseTime).AddDays(1)));
            }
            // @UserId is added whatever the filters are, because both base queries reference it.
            Parameter.Add(new System.Data.SqlClient.SqlParameter("@UserId", Jobj.UserID));

            datasql.AppendLine(@"ORDER BY ID DESC
                              OFFSET " + offsetNum + @" ROWS
                              FETCH NEXT " + _PageSize + " ROWS ONLY");

            // The count and the page are two separate reads with no shared snapshot.
            var resultCon = SqlHelper.Query(countSql.ToString(), Parameter);
            var resultData = SqlHelper.Query(datasql.ToString(), Parameter);

            var SqlResult = new SqlResultModel
            {
                ResultCount = Convert.ToInt32(resultCon.Rows[0]["Count"].ToString()),
                Data = resultData
            };

            return SqlResult;
        }

        /// <summary>
        /// 供應商資訊-->待審核、銷售中(3)、店家結團、未售完
        /// </summary>
        /// <param name="Jobj"></param>
        /// <returns></returns>
        public SqlResultModel ProductManage_GetProducts(ProductsModel.ProductList Jobj)
        {
            // Lists products for supplier management. It takes the same optional filters as the
            // member list but hides only Status 'D', so expired rows with Status '0' are shown. No
            // member restriction or supplier-name column is applied, and ChkPushnPull is not
            // called first.
            int _PageIndex;
            int.TryParse(Jobj.PageIndex, out _PageIndex);
            int _PageSize;
            int.TryParse(Jobj.PageSize, out _PageSize);
            int offsetNum = _PageIndex == 0 ? 0 : (_PageIndex - 1) * _PageSize;

            StringBuilder countSql = new StringBuilder();
            StringBuilder datasql = new StringBuilder();
            List<SqlParameter> Parameter = new List<SqlParameter>();

            countSql.AppendLine(@"SELECT Count(*) AS Count
                              FROM Products
                              WHERE Status <> 'D'");
            datasql.AppendLine(@"SELECT *
,(SELECT CodeText FROM CodeDef WHERE CodeType = 'ProductCategory' AND CodeID = PD.CategoryID AND sys_Status = '1') as Category
,(SELECT TOP 1 ImageUrl FROM Product_Images WHERE ProductID = PD.ID) AS ImageUrl
                              FROM Products PD
                              WHERE Status <> 'D'");

            if (!string.IsNullOrWhiteSpace(Jobj.ID))
            {
                string loginSql = "AND ID LIKE @ID ";
                countSql.AppendLine(loginSql);
                datasql.AppendLine(loginSql);
                Parameter.Add(new System.Data.SqlClient.SqlParameter("@ID", $"%{Jobj.ID}%"));
            }

            if (!string.IsNullOrWhiteSpace(Jobj.Name))
            {
                string loginSql = "AND Name LIKE @Name ";
                countSql.AppendLine(loginSql);
                datasql.AppendLine(loginSql);
                Parameter.Add(new System.Data.SqlClient.SqlParameter("@Name", $"%{Jobj.Name}%"));
            }

            // On top of the base Status <> 'D', a Status filter of '0' works here, while asking
            // for 'D' returns nothing.
            if (!string.IsNullOrWhiteSpace(Jobj.Status))
            {
                string loginSql = "AND Status = @Status ";
                countSql.AppendLine(loginSql);
                datasql.AppendLine(loginSql);
                Parameter.Add(new System.Data.SqlClient.SqlParameter("@Status", Jobj.Status));
            }

            if (!string.IsNullOrWhiteSpace(Jobj.StartDate) && !string.IsNullOrWhiteSpace(Jobj.CloseTime))
            {
                string loginSql = "AND ((StartTime BETWEEN @StartDate AND @CloseTime) OR (CloseTime BETWEEN @StartDate AND @CloseTime)) ";
                countSql.AppendLine(loginSql);
                datasql.AppendLine(loginSql);
                Parameter.Add(new System.Data.SqlClient.SqlParameter("@StartDate", Jobj.StartDate));
                Parameter.Add(new System.Data.SqlClient.SqlParameter("@CloseTime", Convert.ToDateTime(Jobj.CloseTime).AddDays(1)));
            }

            // The same pagination rule applies as in the other lists: offset (PageIndex - 1) *
            // PageSize, and PageSize must be positive.
            datasql.AppendLine(@"ORDER BY ID DESC
                              OFFSET " + offsetNum + @" ROWS
                              FETCH NEXT " + _PageSize + " ROWS ONLY");

            var resultCon = SqlHelper.Query(countSql.ToString(), Parameter);
            var resultData = SqlHelper.Query(datasql.ToString(), Parameter);

            var SqlResult = new SqlResultModel
            {
                ResultCount = Convert.ToInt32(resultCon.Rows[0]["Count"].ToString()),
                Data = resultData
            };

            return SqlResult;
        }


        /// <summary>
        /// 後台取商品資訊。(Products)
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public DataTable GetProducts_ID(string ID)
        {
            // Selects one product by exact ID together with its category text. Returns an empty
            // table when no row has that ID.
            string sql = @"SELECT *
,(SELECT CodeText FROM CodeDef WHERE CodeType = 'ProductCategory' AND CodeID = PD.CategoryID AND sys_Status = '1') as Category
                           FROM Products PD
                           WHERE ID = @ID";
            List<SqlParameter> Parameter = new List<SqlParameter>();
            Parameter.Add(new System.Data.SqlClient.SqlParameter("@ID", ID));

            // The returned table keeps every Products column plus Category.
            return SqlHelper.Query(sql, Parameter);
        }

        //供應商頁面用(列表項目也呼叫此)
        public DataTable GetProductVideo_ID(string ID)
        {
            // Selects every video row stored for the product ID, with no ORDER BY.
            string sql = @"SELECT *
                           FROM Product_Videos PP
                           WHERE ProductID = @ProductID";
            List<SqlParameter> Parameter = new List<SqlParameter>();
            Parameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", ID));

            return SqlHelper.Query(sql, Parameter);
        }

        //供應商頁面用(列表項目也呼叫此)
        public DataTable GetProductImage_ID(string ID)
        {
            // Selects every image row stored for the product ID, with no ORDER BY.
            string sql = @"SELECT *
                           FROM Product_Images
                           WHERE ProductID = @ProductID";
            List<SqlParameter> Parameter = new List<SqlParameter>();
            Parameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", ID));

            return SqlHelper.Query(sql, Parameter);
        }



        /// <summary>
        /// 用商品名稱找商品
        /// </summary>
        /// <param name="ProductName"></param>
        /// <returns></returns>
        public DataTable GetProduct_ID(string ProductName)
        {
            // Lists only Status '1' products, each with its first image URL and first video URL.
            // An empty or whitespace ProductName applies no name filter, so every Status '1'
            // product is returned.
            string sql = @"SELECT *,
                                  (SELECT TOP 1 ImageUrl FROM Product_Images WHERE ProductID = P.ID) AS ImageUrl,
                                  (SELECT TOP 1 YoutubeUrl FROM Product_Videos WHERE ProductID = P.ID) AS YoutubeUrl
                           FROM Products P 
                           WHERE Status = '1'";
            List<SqlParameter> Parameter = new List<SqlParameter>();

            if (!string.IsNullOrWhiteSpace(ProductName))
            {
                string loginSql = " AND P.Name LIKE @Name ";
                // The fragment begins with a space because it is appended directly after the
                // closing quote of the base query.
                sql += loginSql;
                Parameter.Add(new System.Data.SqlClient.SqlParameter("@Name", $"%{ProductName}%"));
            }

            return SqlHelper.Query(sql, Parameter);
        }
        #endregion

        #region POST

        #region 前台&後台共用。

        /// <summary>
        /// 新增商品資訊。(Products)
        /// </summary>
        /// <param name="fam"></param>
        /// <returns></returns>
        public int Insert_Products(Products fam)
        {
            // Queues, in order: the product INSERT, deletes of any video and image rows already
            // stored under fam.ID, then one INSERT per video and per image. The deletes clear
            // media left under this ID before the new rows are added.
            List<MySqlParam> listSql = new List<MySqlParam>();
            MySqlParam famSql = new MySqlParam();

            famSql.SqlParameter = new List<SqlParameter>();
            // sys_createdate and sys_updatedate come from the server's GetDate(), not from fam.
            famSql.sql = @"INSERT INTO [Products] ([sys_createuser],[sys_createdate],[sys_updateuser],[sys_updatedate],[Status],[ID],[No],[Name],[EngName],[CategoryID],[CompanyID],[StartTime],[CloseTime],[DiscountPrice],[Price],[Cost],[IntroducerID],[LimitCount],[Description],[Slogan],[PlatformProfit],[BonusProfit])
           VALUES
           (@sys_createuser,
           GetDate(),
           @sys_updateuser,
           GetDate(),
           @Status,
           @ID,
           @No,
           @Name,
           @EngName,
           @CategoryID,
           @CompanyID,
           @StartTime,
           @CloseTime,
           @DiscountPrice,
           @Price,
           @Cost,
           @IntroducerID,
           @LimitCount,
           @Description,
           @Slogan,
           @PlatformProfit,
           @BonusProfit
           );";
            // Parameter names must match the placeholders in the INSERT text one for one; a name
            // left unadded would make the statement fail.
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@sys_createuser", fam.sys_createuser));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@sys_updateuser", fam.sys_updateuser));

            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Status", fam.Status));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ID", fam.ID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@No", fam.No));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Name", fam.Name));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@EngName", fam.EngName));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CategoryID", fam.CategoryID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CompanyID", fam.CompanyID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@StartTime", fam.StartTime));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CloseTime", fam.CloseTime));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@DiscountPrice", fam.DiscountPrice));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Price", fam.Price));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Cost", fam.Cost));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@IntroducerID", fam.IntroducerID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@LimitCount", fam.LimitCount));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Description", fam.Description));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Slogan", fam.Slogan));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@PlatformProfit", fam.PlatformProfit));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@BonusProfit", fam.BonusProfit));
            listSql.Add(famSql);

            MySqlParam SQLDelVideos = new MySqlParam();
            SQLDelVideos.sql = @"DELETE FROM [Product_Videos]
                                      WHERE ProductID=@ProductID";
            SQLDelVideos.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", fam.ID));
            listSql.Add(SQLDelVideos);

            MySqlParam SQLDelImage = new MySqlParam();
            SQLDelImage.sql = @"DELETE FROM [Product_Images]
                                      WHERE ProductID=@ProductID";
            SQLDelImage.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", fam.ID));
            listSql.Add(SQLDelImage);

            // VideoList and ImageList are enumerated directly, so both must be non-null. An empty
            // list adds no rows.
            foreach (var item in fam.VideoList)
            {
                MySqlParam famVideoSql = new MySqlParam();

                famVideoSql.SqlParameter = new List<SqlParameter>();
                famVideoSql.sql = @"INSERT INTO [Product_Videos] ([ProductID],[YoutubeUrl])
           VALUES
           (@ProductID,
           @YoutubeUrl
           );";
                famVideoSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", fam.ID));
                famVideoSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@YoutubeUrl", item.YoutubeUrl));
                listSql.Add(famVideoSql);

            }

            foreach (var item in fam.ImageList)
            {
                MySqlParam famImageSql = new MySqlParam();

                famImageSql.SqlParameter = new List<SqlParameter>();
                famImageSql.sql = @"INSERT INTO [Product_Images] ([ProductID],[ImageUrl],[ImagePath])
           VALUES
           (@ProductID,
           @ImageUrl,
           @ImagePath
           );";
                famImageSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", fam.ID));
                famImageSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ImageUrl", item.ImageUrl));
                famImageSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ImagePath", item.ImagePath));
                listSql.Add(famImageSql);
            }

            // The statement list is passed in the order it was built: product first, then media
            // deletes, then media inserts.
            return SqlHelper.InsertUpdateQuery(listSql);
        }

        /// <summary>
        /// 新增商品資訊。(Products)
        /// </summary>
        /// <param name="fam"></param>
        /// <returns></returns>
        public int Insert_Products(Products fam, Products_History famHistory)
        {
            // Queues the same product and media inserts as the one-argument overload but no media
            // deletes. After them come the history row and the history media, all in one list.
            List<MySqlParam> listSql = new List<MySqlParam>();
            MySqlParam famSql = new MySqlParam();

            famSql.SqlParameter = new List<SqlParameter>();
            famSql.sql = @"INSERT INTO [Products] ([sys_createuser],[sys_createdate],[sys_updateuser],[sys_updatedate],[Status],[ID],[No],[Name],[EngName],[CategoryID],[CompanyID],[StartTime],[CloseTime],[DiscountPrice],[Price],[Cost],[IntroducerID],[LimitCount],[Description],[Slogan],[PlatformProfit],[BonusProfit])
VALUES
(@sys_createuser,
GetDate(),
@sys_updateuser,
GetDate(),
@Status,
@ID,
@No,
@Name,
@EngName,
@CategoryID,
@CompanyID,
@StartTime,
@CloseTime,
@DiscountPrice,
@Price,
@Cost,
@IntroducerID,
@LimitCount,
@Description,
@Slogan,
@PlatformProfit,
@BonusProfit
);";
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@sys_createuser", fam.sys_createuser));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@sys_updateuser", fam.sys_updateuser));

            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Status", fam.Status));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ID", fam.ID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@No", fam.No));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Name", fam.Name));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@EngName", fam.EngName));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CategoryID", fam.CategoryID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CompanyID", fam.CompanyID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@StartTime", fam.StartTime));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CloseTime", fam.CloseTime));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@DiscountPrice", fam.DiscountPrice));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Price", fam.Price));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Cost", fam.Cost));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@IntroducerID", fam.IntroducerID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@LimitCount", fam.LimitCount));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Description", fam.Description));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Slogan", fam.Slogan));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@PlatformProfit", fam.PlatformProfit));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@BonusProfit", fam.BonusProfit));
            listSql.Add(famSql);

            foreach (var item in fam.VideoList)
            {
                MySqlParam famVideoSql = new MySqlParam();

                famVideoSql.SqlParameter = new List<SqlParameter>();
                famVideoSql.sql = @"INSERT INTO [Product_Videos] ([ProductID],[YoutubeUrl])
VALUES
(@ProductID,
@YoutubeUrl
);";
                famVideoSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", fam.ID));
                famVideoSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@YoutubeUrl", item.YoutubeUrl));
                listSql.Add(famVideoSql);

            }

            foreach (var item in fam.ImageList)
            {
                MySqlParam famImageSql = new MySqlParam();

                famImageSql.SqlParameter = new List<SqlParameter>();
                famImageSql.sql = @"INSERT INTO [Product_Images] ([ProductID],[ImageUrl],[ImagePath])
VALUES
(@ProductID,
@ImageUrl,
@ImagePath
);";
                famImageSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", fam.ID));
                famImageSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ImageUrl", item.ImageUrl));
                famImageSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ImagePath", item.ImagePath));
                listSql.Add(famImageSql);
            }



            #region ProductsHistory Insert/Update

            MySqlParam famHistorySql = new MySqlParam();

            famHistorySql.SqlParameter = new List<SqlParameter>();
            // The history row is created holding only ID, and the UPDATE in the same statement
            // then fills the other columns by that ID. PlatformProfit and BonusProfit are not
            // written to history.
            famHistorySql.sql = @"INSERT INTO [Products_History] ([ID]) VALUES (@ID);
                          UPDATE [Products_History]
                          SET [sys_updateuser] = @sys_updateuser,
                              [sys_updatedate] = GetDate(),
                              [Status] = @Status,
                              [StatusDescript] = @StatusDescript,
                              [ID] = @ID,
                              [ProductID] = @ProductID,
                              [No] = @No,
                              [Name] = @Name,
                              [EngName] = @EngName,
                              [CategoryID] = @CategoryID,
                              [CompanyID] = @CompanyID,
                              [StartTime] = @StartTime,
                              [CloseTime] = @CloseTime,
                              [DiscountPrice] = @DiscountPrice,
                              [Price] = @Price,
                              [Cost] = @Cost,
                              [IntroducerID] = @IntroducerID,
                              [LimitCount] = @LimitCount,
                              [Description] = @Description,
                              [Slogan] = @Slogan
                          WHERE ID=@ID";
            // famHistory.ID keys both the history row and its media rows. ProductID is a separate
            // column taken from famHistory.ProductID.
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@sys_updateuser", famHistory.sys_updateuser));

            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Status", famHistory.Status));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@StatusDescript", famHistory.StatusDescript));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ID", famHistory.ID));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", famHistory.ProductID));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@No", famHistory.No));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Name", famHistory.Name));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@EngName", famHistory.EngName));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CategoryID", famHistory.CategoryID));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CompanyID", famHistory.CompanyID));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@StartTime", famHistory.StartTime));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CloseTime", famHistory.CloseTime));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@DiscountPrice", famHistory.DiscountPrice));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Price", famHistory.Price));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Cost", famHistory.Cost));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@IntroducerID", famHistory.IntroducerID));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@LimitCount", famHistory.LimitCount));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Description", famHistory.Description));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Slogan", famHistory.Slogan));
            listSql.Add(famHistorySql);

            // History media are replaced: every row for this HistoryID is deleted, then
            // VideoHistoryList and ImageHistoryList are inserted. Both lists must be non-null.
            MySqlParam famHistoryVideosDel = new MySqlParam();
            famHistoryVideosDel.sql = @"DELETE FROM [ProductsHistory_Videos]
                           WHERE HistoryID=@HistoryID";
            famHistoryVideosDel.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@HistoryID", famHistory.ID));
            listSql.Add(famHistoryVideosDel);

            MySqlParam famHistoryImagesDel = new MySqlParam();
            famHistoryImagesDel.sql = @"DELETE FROM [ProductsHistory_Images]
                           WHERE HistoryID=@HistoryID";
            famHistoryImagesDel.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@HistoryID", famHistory.ID));
            listSql.Add(famHistoryImagesDel);

            foreach (var item in famHistory.VideoHistoryList)
            {
                MySqlParam famHistoryVideosInsert = new MySqlParam();

                famHistoryVideosInsert.SqlParameter = new List<SqlParameter>();
                famHistoryVideosInsert.sql = @"INSERT INTO [ProductsHistory_Videos] ([HistoryID],[YoutubeUrl])
VALUES
(@HistoryID,
@YoutubeUrl
);";
                famHistoryVideosInsert.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@HistoryID", famHistory.ID));
                famHistoryVideosInsert.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@YoutubeUrl", item.YoutubeUrl));
                listSql.Add(famHistoryVideosInsert);

            }

            foreach (var item in famHistory.ImageHistoryList)
            {
                MySqlParam famHistoryImagesInsert = new MySqlParam();

                famHistoryImagesInsert.SqlParameter = new List<SqlParameter>();
                famHistoryImagesInsert.sql = @"INSERT INTO [ProductsHistory_Images] ([HistoryID],[ImageUrl],[ImagePath])
VALUES
(@HistoryID,
@ImageUrl,
@ImagePath
);";
                famHistoryImagesInsert.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@HistoryID", famHistory.ID));
                famHistoryImagesInsert.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ImageUrl", item.ImageUrl));
                famHistoryImagesInsert.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ImagePath", item.ImagePath));
                listSql.Add(famHistoryImagesInsert);
            }

            #endregion

            return SqlHelper.InsertUpdateQuery(listSql);
        }

        /// <summary>
        /// 更新商品資訊。(Products)
        /// </summary>
        /// <param name="fam"></param>
        /// <returns></returns>
        public int Update_Products(Products fam)
        {
            // Overwrites every product column except the creation fields, by ID. It then deletes
            // every video and image row for fam.ID and inserts the incoming lists, so an item left
            // out of VideoList or ImageList is removed. If no product has that ID, the UPDATE
            // changes nothing, but the media deletes and inserts are still queued.
            List<MySqlParam> listSql = new List<MySqlParam>();
            MySqlParam famSql = new MySqlParam();

            famSql.SqlParameter = new List<SqlParameter>();
            // [ID] = @ID together with WHERE ID=@ID leaves the key unchanged.
            famSql.sql = @"UPDATE [Products]
                          SET [sys_updateuser] = @sys_updateuser,
                              [sys_updatedate] = GetDate(),
                              [Status] = @Status,
                              [ID] = @ID,
                              [No] = @No,
                              [Name] = @Name,
                              [EngName] = @EngName,
                              [CategoryID] = @CategoryID,
                              [CompanyID] = @CompanyID,
                              [StartTime] = @StartTime,
                              [CloseTime] = @CloseTime,
                              [DiscountPrice] = @DiscountPrice,
                              [Price] = @Price,
                              [Cost] = @Cost,
                              [IntroducerID] = @IntroducerID,
                              [LimitCount] = @LimitCount,
                              [Description] = @Description,
                              [Slogan] = @Slogan,
                              [PlatformProfit] = @PlatformProfit,
                              [BonusProfit] = @BonusProfit
                          WHERE ID=@ID";
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@sys_updateuser", fam.sys_updateuser));

            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Status", fam.Status));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ID", fam.ID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@No", fam.No));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Name", fam.Name));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@EngName", fam.EngName));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CategoryID", fam.CategoryID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CompanyID", fam.CompanyID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@StartTime", fam.StartTime));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CloseTime", fam.CloseTime));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@DiscountPrice", fam.DiscountPrice));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Price", fam.Price));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Cost", fam.Cost));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@IntroducerID", fam.IntroducerID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@LimitCount", fam.LimitCount));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Description", fam.Description));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Slogan", fam.Slogan));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@PlatformProfit", fam.PlatformProfit));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@BonusProfit", fam.BonusProfit));
            listSql.Add(famSql);

            MySqlParam SQLDelVideos = new MySqlParam();
            SQLDelVideos.sql = @"DELETE FROM [Product_Videos]
                           WHERE ProductID=@ProductID";
            SQLDelVideos.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", fam.ID));
            listSql.Add(SQLDelVideos);

            MySqlParam SQLDelImage = new MySqlParam();
            SQLDelImage.sql = @"DELETE FROM [Product_Images]
                           WHERE ProductID=@ProductID";
            SQLDelImage.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", fam.ID));
            listSql.Add(SQLDelImage);

            foreach (var item in fam.VideoList)
            {
                MySqlParam famVideoSql = new MySqlParam();

                famVideoSql.SqlParameter = new List<SqlParameter>();
                famVideoSql.sql = @"INSERT INTO [Product_Videos] ([ProductID],[YoutubeUrl])
VALUES
(@ProductID,
@YoutubeUrl
);";
                famVideoSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", fam.ID));
                famVideoSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@YoutubeUrl", item.YoutubeUrl));
                listSql.Add(famVideoSql);

            }

            // ImageList must be non-null, like VideoList above. An empty list leaves the product
            // with no images, because the delete was queued first.
            foreach (var item in fam.ImageList)
            {
                MySqlParam famImageSql = new MySqlParam();

                famImageSql.SqlParameter = new List<SqlParameter>();
                famImageSql.sql = @"INSERT INTO [Product_Images] ([ProductID],[ImageUrl],[ImagePath])
VALUES
(@ProductID,
@ImageUrl,
@ImagePath
);";
                famImageSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", fam.ID));
                famImageSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ImageUrl", item.ImageUrl));
                famImageSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ImagePath", item.ImagePath));
                listSql.Add(famImageSql);
            }

            return SqlHelper.InsertUpdateQuery(listSql);
        }

        /// <summary>
        /// 更新商品資訊。(Products)
        /// </summary>
        /// <param name="fam"></param>
        /// <returns></returns>
        public int Update_Products(Products fam, Products_History famHistory)
        {
            // Performs the same product update and media replacement as the one-argument overload,
            // then rewrites the history row in the same statement list.
            List<MySqlParam> listSql = new List<MySqlParam>();
            MySqlParam famSql = new MySqlParam();

            famSql.SqlParameter = new List<SqlParameter>();
            famSql.sql = @"UPDATE [Products]
                          SET [sys_updateuser] = @sys_updateuser,
                              [sys_updatedate] = GetDate(),
                              [Status] = @Status,
                              [ID] = @ID,
                              [No] = @No,
                              [Name] = @Name,
                              [EngName] = @EngName,
                              [CategoryID] = @CategoryID,
                              [CompanyID] = @CompanyID,
                              [StartTime] = @StartTime,
                              [CloseTime] = @CloseTime,
                              [DiscountPrice] = @DiscountPrice,
                              [Price] = @Price,
                              [Cost] = @Cost,
                              [IntroducerID] = @IntroducerID,
                              [LimitCount] = @LimitCount,
                              [Description] = @Description,
                              [Slogan] = @Slogan,
                              [PlatformProfit] = @PlatformProfit,
                              [BonusProfit] = @BonusProfit
                          WHERE ID=@ID";
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@sys_updateuser", fam.sys_updateuser));

            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Status", fam.Status));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ID", fam.ID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@No", fam.No));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Name", fam.Name));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@EngName", fam.EngName));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CategoryID", fam.CategoryID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CompanyID", fam.CompanyID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@StartTime", fam.StartTime));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CloseTime", fam.CloseTime));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@DiscountPrice", fam.DiscountPrice));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Price", fam.Price));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Cost", fam.Cost));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@IntroducerID", fam.IntroducerID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@LimitCount", fam.LimitCount));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Description", fam.Description));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Slogan", fam.Slogan));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@PlatformProfit", fam.PlatformProfit));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@BonusProfit", fam.BonusProfit));
            listSql.Add(famSql);

            MySqlParam SQLDelVideos = new MySqlParam();
            SQLDelVideos.sql = @"DELETE FROM [Product_Videos]
                           WHERE ProductID=@ProductID";
            SQLDelVideos.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", fam.ID));
            listSql.Add(SQLDelVideos);

            MySqlParam SQLDelImage = new MySqlParam();
            SQLDelImage.sql = @"DELETE FROM [Product_Images]
                           WHERE ProductID=@ProductID";
            SQLDelImage.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", fam.ID));
            listSql.Add(SQLDelImage);

            foreach (var item in fam.VideoList)
            {
                MySqlParam famVideoSql = new MySqlParam();

                famVideoSql.SqlParameter = new List<SqlParameter>();
                famVideoSql.sql = @"INSERT INTO [Product_Videos] ([ProductID],[YoutubeUrl])
VALUES
(@ProductID,
@YoutubeUrl
);";
                famVideoSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", fam.ID));
                famVideoSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@YoutubeUrl", item.YoutubeUrl));
                listSql.Add(famVideoSql);

            }

            foreach (var item in fam.ImageList)
            {
                MySqlParam famImageSql = new MySqlParam();

                famImageSql.SqlParameter = new List<SqlParameter>();
                famImageSql.sql = @"INSERT INTO [Product_Images] ([ProductID],[ImageUrl],[ImagePath])
VALUES
(@ProductID,
@ImageUrl,
@ImagePath
);";
                famImageSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", fam.ID));
                famImageSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ImageUrl", item.ImageUrl));
                famImageSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ImagePath", item.ImagePath));
                listSql.Add(famImageSql);
            }

            #region ProductsHistory Insert/Update

            MySqlParam famHistorySql = new MySqlParam();

            famHistorySql.SqlParameter = new List<SqlParameter>();
            // The history row with this ID is deleted before the insert, so exactly one row with
            // this ID remains afterwards, whether or not one existed. Unlike the two-argument
            // insert, this overload does not touch the history video and image rows.
            famHistorySql.sql = @"DELETE FROM [Products_History] WHERE ID=@ID;
                          INSERT INTO [Products_History] ([ID]) VALUES (@ID);
                          UPDATE [Products_History]
                          SET [sys_updateuser] = @sys_updateuser,
                              [sys_updatedate] = GetDate(),
                              [Status] = @Status,
                              [StatusDescript] = @StatusDescript,
                              [ID] = @ID,
                              [ProductID] = @ProductID,
                              [No] = @No,
                              [Name] = @Name,
                              [EngName] = @EngName,
                              [CategoryID] = @CategoryID,
                              [CompanyID] = @CompanyID,
                              [StartTime] = @StartTime,
                              [CloseTime] = @CloseTime,
                              [DiscountPrice] = @DiscountPrice,
                              [Price] = @Price,
                              [Cost] = @Cost,
                              [IntroducerID] = @IntroducerID,
                              [LimitCount] = @LimitCount,
                              [Description] = @Description,
                              [Slogan] = @Slogan
                          WHERE ID=@ID";
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@sys_updateuser", famHistory.sys_updateuser));

            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Status", famHistory.Status));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@StatusDescript", famHistory.StatusDescript));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ID", famHistory.ID));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", famHistory.ProductID));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@No", famHistory.No));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Name", famHistory.Name));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@EngName", famHistory.EngName));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CategoryID", famHistory.CategoryID));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CompanyID", famHistory.CompanyID));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@StartTime", famHistory.StartTime));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CloseTime", famHistory.CloseTime));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@DiscountPrice", famHistory.DiscountPrice));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Price", famHistory.Price));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Cost", famHistory.Cost));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@IntroducerID", famHistory.IntroducerID));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@LimitCount", famHistory.LimitCount));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Description", famHistory.Description));
            famHistorySql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Slogan", famHistory.Slogan));
            listSql.Add(famHistorySql);

            #endregion

            return SqlHelper.InsertUpdateQuery(listSql);
        }

        /// <summary>
        /// 刪除-商品資訊。(Products)
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int Delete_Products(string ID, string UserName)
        {
            // Soft delete: the row stays, Status becomes 'D', and the update user and time are
            // recorded. Media rows are left in place. ProductManage_GetProducts hides 'D' rows.
            MySqlParam famSql = new MySqlParam();

            famSql.SqlParameter = new List<SqlParameter>();
            famSql.sql = @"UPDATE[dbo].[Products]
                          SET[sys_updatedate] = GetDate() ,
                          [sys_updateuser] = @sys_updateuser,
                          [Status] = @Status
                          WHERE ID=@ID";
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@sys_updateuser", UserName));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Status", "D"));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ID", ID));

            // Uses the single-statement form of InsertUpdateQuery instead of a list.
            return SqlHelper.InsertUpdateQuery(famSql);
        }
        #endregion

        /// <summary>
        /// 供應商新增(原較麻煩沒筆數限制的Create....保留)
        /// </summary>
        /// <param name="Jlist"></param>
        /// <returns></returns>
        public int CreateProducts(ProductsModel.SupplierCreate Jlist)
        {
            // Maps the request, fills defaults, and inserts when the request has no ID or updates
            // when it has one. Status is always set to '1', so a product saved here is immediately
            // live to the Status '1' lists. A new mapper is created from the shared configuration
            // on each call.
            IMapper mapper = configuration.CreateMapper();

            Products products = mapper.Map<Products>(Jlist);
            products.sys_createuser = Jlist.UserName;
            products.sys_updateuser = Jlist.UserName;
            products.Status = "1";

            //Slogan(商品副標題)僅是參考用，為null會報錯。
            products.Slogan = string.IsNullOrEmpty(products.Slogan) ? "" : products.Slogan;

            //Description(商品說明)不一定要，為null會報錯。
            products.Description = string.IsNullOrEmpty(products.Description) ? "" : products.Description;

            // ToString() of a null nullable value is an empty string, so a missing discount
            // becomes 0 and any number is kept.
            products.DiscountPrice = string.IsNullOrEmpty(products.DiscountPrice.ToString()) ? 0 : products.DiscountPrice;

            // A null CompanyID becomes an empty string so the parameter always carries a value.
            products.CompanyID = string.IsNullOrEmpty(products.CompanyID) ? "" : products.CompanyID;

            if (string.IsNullOrWhiteSpace(products.ID)) //新增
            {
                //產生商品流水號ID
                products.ID = sNum.GetNewGuidID("Products", "ID", "", "000", "yyyyMMdd");

                if (string.IsNullOrWhiteSpace(products.No)) //沒品號則新增編號
                {
                    products.No = products.ID;
                }

                // The one-argument insert also clears any media stored under the new ID before
                // adding the request's lists.
                return Insert_Products(products);
            }
            else //修改
            {
                if (string.IsNullOrWhiteSpace(products.No)) //沒品號則新增編號
                {
                    products.No = products.ID;
                }

                // The update writes every column and replaces all media from this request. A field
                // the request omits is written as the value mapping produced, or the defaults set
                // above.
                return Update_Products(products);
            }
        }

        /// <summary>
        /// 供應商(設定)新增（得知筆數上限，供SetCreateActivity使用）
        /// </summary>
        /// <param name="Jlist"></param>
        /// <returns></returns>
        public int SetCreateProducts(ProductsModel.SupplierCreate Jlist)
        {
            // Uses the same insert-or-update choice as CreateProducts, and also builds a
            // Products_History copy with Status 'S' that the two-argument overloads write in the
            // same statement list. The product itself is saved with Status '1'. Slogan,
            // Description, DiscountPrice and CompanyID get no defaults here.
            IMapper mapper = configuration.CreateMapper();

            Products products = mapper.Map<Products>(Jlist);
            products.sys_createuser = Jlist.UserName;
            products.sys_updateuser = Jlist.UserName;
            products.Status = "1";

            #region ProductsHistory mapping
            Products_History productsHistory = mapper.Map<Products_History>(Jlist);
            // Only the update user is set on the history row. The two-argument writes do not
            // insert a create user or create date for history.
            productsHistory.sys_updateuser = Jlist.UserName;
            productsHistory.Status = "S"; //商品審核中

            // This is set before any ID is generated. On the insert path it is the request's empty
            // ID and is overwritten below; on the update path it is the existing product ID.
            productsHistory.ProductID = products.ID;
            #endregion

            if (string.IsNullOrWhiteSpace(products.ID)) //新增
            {
                //產生商品流水號ID
                products.ID = sNum.GetNewGuidID("Products", "ID", "", "000", "yyyyMMdd");
                // The history ID and ProductID both take the new product ID, which ties the
                // history row and its media to the product.
                productsHistory.ID = productsHistory.ProductID = products.ID;

                if (string.IsNullOrWhiteSpace(products.No)) //沒品號則新增編號
                {
                    products.No = products.ID;
                }

                // The two-argument insert queues no media deletes before inserting, since the ID
                // was just generated.
                return Insert_Products(products, productsHistory);
            }
            else //修改
            {
                if (string.IsNullOrWhiteSpace(products.No)) //沒品號則新增編號
                {
                    products.No = products.ID;
                }

                // On this path the history ID is whatever mapping copied from the request ID,
                // which equals products.ID.
                return Update_Products(products, productsHistory);
            }
        }

        /// <summary>
        /// 審核是否通過(後台部分使用)
        /// </summary>
        /// <param name="Jlist"></param>
        /// <returns></returns>
        public int ReviewYesProduct(ProductsModel.ReviewYes Jlist)
        {
            // Approval sets Status '1' for the given ID. That is the status BuyerGetProducts and
            // GetProduct_ID list, and ChkPushnPull may later change it to '0' once CloseTime
            // passes. Only Products is written; the history row keeps its own status.
            List<MySqlParam> listSql = new List<MySqlParam>();
            MySqlParam famSql = new MySqlParam();

            famSql.SqlParameter = new List<SqlParameter>();
            famSql.sql = @"UPDATE [Products]
                          SET [sys_updateuser] = @sys_updateuser,
                              [sys_updatedate] = GetDate(),
                              [Status] = @Status
                          WHERE ID=@ID";
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@sys_updateuser", Jlist.UserName));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Status", "1"));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ID", Jlist.ID));

            listSql.Add(famSql);

            return SqlHelper.InsertUpdateQuery(listSql);
        }

        /// <summary>
        /// 審核否決(後台部分使用)
        /// </summary>
        /// <param name="Jlist"></param>
        /// <returns></returns>
        public int ReviewNoProduct(ProductsModel.ReviewNo Jlist)
        {
            // Rejection sets Status '3'. ChkPushnPull moves only '0' and '1', so a rejected
            // product stays '3' until another write changes it.
            List<MySqlParam> listSql = new List<MySqlParam>();
            MySqlParam famSql = new MySqlParam();

            famSql.SqlParameter = new List<SqlParameter>();
            famSql.sql = @"UPDATE [Products]
                          SET [sys_updateuser] = @sys_updateuser,
                              [sys_updatedate] = GetDate(),
                              [Status] = @Status
                          WHERE ID=@ID";
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@sys_updateuser", Jlist.UserName));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Status", "3"));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ID", Jlist.ID));

            listSql.Add(famSql);

            return SqlHelper.InsertUpdateQuery(listSql);
        }
        /// <summary>
        /// 供應商新增(原較麻煩沒筆數限制的Create....保留)
        /// </summary>
        /// <param name="Jlist"></param>
        /// <returns></returns>
        public int CreateProducts2(ProductsModel.SupplierCreate Jlist)
        {
            // Always inserts: any ID in the request is replaced by a newly generated one, so this
            // path never updates. PlatformProfit is converted explicitly with Convert.ToInt32,
            // which returns 0 for null. DiscountPrice and CompanyID get no defaults here.
            IMapper mapper = configuration.CreateMapper();

            Products products = mapper.Map<Products>(Jlist);
            products.PlatformProfit = Convert.ToInt32(Jlist.PlatformProfit);
            products.sys_createuser = Jlist.UserName;
            products.sys_updateuser = Jlist.UserName;
            products.Status = "1";

            //Slogan(商品副標題)僅是參考用，為null會報錯。
            products.Slogan = string.IsNullOrEmpty(products.Slogan) ? "" : products.Slogan;

            //Description(商品說明)不一定要，為null會報錯。
            products.Description = string.IsNullOrEmpty(products.Description) ? "" : products.Description;

            //產生商品流水號ID
            products.ID = sNum.GetNewGuidID("Products", "ID", "", "000", "yyyyMMdd");

            // No falls back to the freshly generated ID when the request leaves it blank.
            if (string.IsNullOrWhiteSpace(products.No)) //沒品號則新增編號
            {
                products.No = products.ID;
            }

            return Insert_Products(products);
        }

        /// <summary>
        /// Buyer list: refreshes statuses with ChkPushnPull, then pages only Status '1' products,
        /// optionally narrowed by partial name. Rows carry category text and one image URL but no
        /// supplier name.
        /// </summary>
        public SqlResultModel BuyerGetProducts(ProductsModel.ProductList Jobj)
        {
            int _PageIndex;
            int.TryParse(Jobj.PageIndex, out _PageIndex);
            int _PageSize;
            int.TryParse(Jobj.PageSize, out _PageSize);
            int offsetNum = _PageIndex == 0 ? 0 : (_PageIndex - 1) * _PageSize;


            StringBuilder countSql = new StringBuilder();
            StringBuilder datasql = new StringBuilder();
            List<SqlParameter> Parameter = new List<SqlParameter>();

            #region 設定結束時間自動上下架
            // The Status '1' filter below depends on this refresh; without it, a product past
            // CloseTime stays listed until some other caller runs ChkPushnPull.
            ChkPushnPull(); //寫這段為防止沒人進首頁(包含剛登入時)，造成狀態搞亂，把status更新
            #endregion

            countSql.AppendLine(@"SELECT Count(*) AS Count
                              FROM Products
                              WHERE Status = '1' ");
            datasql.AppendLine(@"SELECT *
,(SELECT CodeText FROM CodeDef WHERE CodeType = 'ProductCategory' AND CodeID = PD.CategoryID AND sys_Status = '1') as Category
,(SELECT TOP 1 ImageUrl FROM Product_Images WHERE ProductID = PD.ID) AS ImageUrl
                              FROM Products PD
                              WHERE Status = '1' ");

            if (!string.IsNullOrWhiteSpace(Jobj.Name))
            {
                string loginSql = "AND Name LIKE @Name ";
                countSql.AppendLine(loginSql);
                datasql.AppendLine(loginSql);
                Parameter.Add(new System.Data.SqlClient.SqlParameter("@Name", $"%{Jobj.Name}%"));
            }
            Parameter.Add(new System.Data.SqlClient.SqlParameter("@UserId", Jobj.UserID));

            // Uses the same page arithmetic as the other lists: PageIndex 2 with PageSize 5 skips
            // 5 rows and returns rows 6 to 10.
            datasql.AppendLine(@"ORDER BY ID DESC
                              OFFSET " + offsetNum + @" ROWS
                              FETCH NEXT " + _PageSize + " ROWS ONLY");

            var resultCon = SqlHelper.Query(countSql.ToString(), Parameter);
            var resultData = SqlHelper.Query(datasql.ToString(), Parameter);

            var SqlResult = new SqlResultModel
            {
                ResultCount = Convert.ToInt32(resultCon.Rows[0]["Count"].ToString()),
                Data = resultData
            };

            return SqlResult;
        }

        #region 商品狀態變更
        /// <summary>
        /// Runs two UPDATEs across the whole Products table with an empty parameter list; their
        /// returned tables are not used. Only rows with Status '0' or '1' are changed; 'D', '3' and
        /// any other status are left alone.
        /// </summary>
        public void ChkPushnPull()
        {
            StringBuilder pushsql = new StringBuilder();
            StringBuilder pullsql = new StringBuilder();
            List<SqlParameter> Parameter = new List<SqlParameter>();

            // Push: a '0' product becomes '1' while the server's current time is between StartTime
            // and CloseTime, both ends inclusive.
            pushsql.AppendLine(@"UPDATE Products SET Status = '1' 
                                WHERE GETDATE() BETWEEN StartTime AND CloseTime
                                AND Status = '0' ");

            // Pull: DATEDIFF(minute, ...) counts minute boundaries crossed, so it is already 0
            // inside CloseTime's minute. With CloseTime 10:30:45 and now 10:30:10 the result is 0,
            // and the product is pulled even though CloseTime is still 35 seconds ahead.
            pullsql.AppendLine(@"UPDATE Products SET Status = '0' 
                                WHERE DATEDIFF(minute, CloseTime, GETDATE()) >= 0
                                AND Status = '1'");

            // Push runs before pull, so a product pushed in this call inside CloseTime's minute is
            // pulled straight back. In the example above it ends as '0'.
            var resultpush = SqlHelper.Query(pushsql.ToString(), Parameter);
            var resultpull = SqlHelper.Query(pullsql.ToString(), Parameter);
        }
        #endregion

        #endregion

        /// <summary>
        /// Updates a product straight from the supplier request, without AutoMapper. The fixed
        /// columns are always written, while IntroducerID, Description and Slogan are written only
        /// when non-empty, so an empty value keeps what is stored. DiscountPrice, PlatformProfit
        /// and BonusProfit are never changed here. Media are then replaced as in Update_Products.
        /// </summary>
        public int UpdateProducts(ProductsModel.SupplierCreate fam)
        {
            List<MySqlParam> listSql = new List<MySqlParam>();
            MySqlParam famSql = new MySqlParam();

            famSql.SqlParameter = new List<SqlParameter>();
            // Each fixed SET item ends with a space and each optional one starts with a comma, so
            // the optional items can follow [LimitCount] in any combination.
            famSql.sql = @"UPDATE [Products]
                          SET [sys_updateuser] = @sys_updateuser 
                              ,[sys_updatedate] = GetDate() 
                              ,[Status] = @Status 
                              ,[ID] = @ID 
                              ,[No] = @No 
                              ,[Name] = @Name 
                              ,[EngName] = @EngName 
                              ,[CategoryID] = @CategoryID 
                              ,[CompanyID] = @CompanyID 
                              ,[StartTime] = @StartTime 
                              ,[CloseTime] = @CloseTime 
                              ,[Price] = @Price 
                              ,[Cost] = @Cost 
                              ,[LimitCount] = @LimitCount ";
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@sys_updateuser", fam.UserName));

            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Status", fam.Status));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ID", fam.ID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@No", fam.No));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Name", fam.Name));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@EngName", fam.EngName));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CategoryID", fam.CategoryID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CompanyID", fam.CompanyID));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@StartTime", fam.StartTime));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@CloseTime", fam.CloseTime));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Price", fam.Price));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Cost", fam.Cost));
            famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@LimitCount", fam.LimitCount));

            //IntroducerID是讓User買立刻跳回原本邀請此商品的那個CASHER
            if (!string.IsNullOrEmpty(fam.IntroducerID))
            {
                famSql.sql += ",[IntroducerID] = @IntroducerID ";
                famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@IntroducerID", fam.IntroducerID));
            }
            if (!string.IsNullOrEmpty(fam.Description))
            {
                famSql.sql += ",[Description] = @Description ";
                famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Description", fam.Description));
            }
            if (!string.IsNullOrEmpty(fam.Slogan))
            {
                famSql.sql += ",[Slogan] = @Slogan ";
                famSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@Slogan", fam.Slogan));
            }

            // WHERE must be appended after every optional SET item; any item added after it would
            // land inside the WHERE clause and break the statement.
            famSql.sql += "WHERE ID=@ID ";
            listSql.Add(famSql);

            // The media deletes are queued after the product UPDATE and before the inserts, so the
            // final media are exactly the request's lists.
            MySqlParam SQLDelVideos = new MySqlParam();
            SQLDelVideos.sql = @"DELETE FROM [Product_Videos]
                           WHERE ProductID=@ProductID";
            SQLDelVideos.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", fam.ID));
            listSql.Add(SQLDelVideos);

            MySqlParam SQLDelImage = new MySqlParam();
            SQLDelImage.sql = @"DELETE FROM [Product_Images]
                           WHERE ProductID=@ProductID";
            SQLDelImage.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", fam.ID));
            listSql.Add(SQLDelImage);

            // VideoList and ImageList must be non-null. An empty list leaves the product with no
            // media of that kind, because the matching delete is already queued.
            foreach (var item in fam.VideoList)
            {
                MySqlParam famVideoSql = new MySqlParam();

                famVideoSql.SqlParameter = new List<SqlParameter>();
                famVideoSql.sql = @"INSERT INTO [Product_Videos] ([ProductID],[YoutubeUrl])
VALUES
(@ProductID,
@YoutubeUrl
);";
                famVideoSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", fam.ID));
                famVideoSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@YoutubeUrl", item.YoutubeUrl));
                listSql.Add(famVideoSql);
            }

            foreach (var item in fam.ImageList)
            {
                MySqlParam famImageSql = new MySqlParam();

                famImageSql.SqlParameter = new List<SqlParameter>();
                famImageSql.sql = @"INSERT INTO [Product_Images] ([ProductID],[ImageUrl],[ImagePath])
VALUES
(@ProductID,
@ImageUrl,
@ImagePath
);";
                famImageSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ProductID", fam.ID));
                famImageSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ImageUrl", item.ImageUrl));
                famImageSql.SqlParameter.Add(new System.Data.SqlClient.SqlParameter("@ImagePath", item.ImagePath));
                listSql.Add(famImageSql);
            }

            return SqlHelper.InsertUpdateQuery(listSql);
        }
    }
}
