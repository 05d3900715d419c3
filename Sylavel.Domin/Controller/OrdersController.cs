/*
 * Manages orders and their detail lines in SQL Server. It covers paged searches, single-order
 * lookups, order creation with a bank virtual account, status and freight changes, import of a
 * bank statement that marks orders paid, and a scheduled bonus settlement up a member referral
 * chain. Every query in the class goes through the shared SqlHelper, either as a parameterised
 * Query call or as MySqlParam statements handed to InsertUpdateQuery. Status letters move orders
 * along: creation writes P, ChkDeadline turns stale P into C, UploadExcel turns P into W and C
 * into Z, and ClientGetProduct sets lines to K and the order to S. Several list and upload paths
 * call ChkDeadline first, so expiry is applied before rows are read or matched.
 */
using AutoMapper;
using ExcelDataReader;
using Sylavel.Domin.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace Sylavel.Domin.Controller
{
    /// <summary>
    /// Keeps no per-call state beyond the helper fields, so each public method builds its own SQL
    /// and parameter list. The list methods build a count query and a page query side by side with
    /// identical filters, so ResultCount and Data describe the same filtered rows.
    /// </summary>
    public class OrdersController : IOrdersController
    {
        /// <summary>
        /// Turns the City and Area codes into names when SetCreateOrders composes AddressLine.
        /// </summary>
        ICityAreaController _cityareacontroller = new CityAreaController();

        /// <summary>
        /// Shared executor. Query runs one parameterised statement and returns a DataTable.
        /// InsertUpdateQuery takes one or more MySqlParam statements and returns an int. Callers
        /// treat that int as success when it is above zero, and ClientGetProduct adds two of them
        /// together.
        /// </summary>
        SqlCommonHelper SqlHelper = new SqlCommonHelper();
        /// <summary>
        /// Generates the ID of each new order in SetCreateOrders.
        /// </summary>
        SerialNumber sNum = new SerialNumber();

        /// <summary>
        /// Two-way map between the create request and the Orders entity. SetCreateOrders builds a
        /// mapper from it on each call, then overwrites the fields whose names differ between the
        /// two.
        /// </summary>
        MapperConfiguration configuration = new MapperConfiguration(cfg => {
            cfg.CreateMap<OrdersModel.CreateOrders, Orders>();
            cfg.CreateMap<Orders, OrdersModel.CreateOrders>();
        });


        /// <summary>
        /// Pages the Orders header table, newest first. Any non-blank Status, UserID, order-ID
        /// fragment or complete date range filters the rows. Returns the total filtered count
        /// together with one page of rows.
        /// </summary>
        public SqlResultModel GetOrders(OrdersModel.GetOrders Jobj)
        {
            int page, pageSize;
            // int.TryParse leaves 0 when PageIndex or PageSize is missing or not numeric.
            int.TryParse(Jobj.PageIndex, out page);
            int.TryParse(Jobj.PageSize, out pageSize);
            // Page 3 with pageSize 20 gives offset 40. Page 0, or an unparsable page, starts at
            // offset 0, the same as page 1.
            int offset = (page == 0 ? 0 : (page - 1) * pageSize);

            StringBuilder sb = new StringBuilder();
            StringBuilder sb2 = new StringBuilder();
            List<SqlParameter> sqlPs = new List<SqlParameter>();

            // WHERE 1=1 lets every optional filter below start with AND, whichever of them apply.
            sb.AppendLine(
                @"SELECT Count(*) AS Count
                              FROM Orders
                              WHERE 1=1 ");

            sb2.AppendLine(
                @"SELECT ID AS OrderID,
                              VMAccount AS VMAccount,
                              BuyUserName,
                              UserName,
                              sys_createuser,
                              Price,
                              Status,
                              sys_createdate
                              FROM Orders
                              WHERE 1=1 ");

            // Status is tested with IsNullOrEmpty, so a whitespace-only status is still applied as
            // a filter. The other fields use IsNullOrWhiteSpace and skip such values.
            if (!string.IsNullOrEmpty(Jobj.Status))
            {
                string AndCondition = @"AND Status = @Status ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                sqlPs.Add(new SqlParameter("@Status", Jobj.Status));
            }

            if (!String.IsNullOrWhiteSpace(Jobj.UserID))
            {
                string AndCondition = @"AND UserID = @UserID ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                sqlPs.Add(new SqlParameter("@UserID", Jobj.UserID));
            }

            if (!String.IsNullOrWhiteSpace(Jobj.OrderID))
            {
                string AndCondition = @"AND ID LIKE @OrderID ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                // The fragment is wrapped in %, so the order ID matches anywhere in the ID: 123
                // finds every ID containing 123.
                sqlPs.Add(new SqlParameter("@OrderID", "%" + Jobj.OrderID + "%"));
            }

            // The range applies only when both ends are given; a single end is ignored.
            if (!String.IsNullOrWhiteSpace(Jobj.StartDate) && !String.IsNullOrWhiteSpace(Jobj.EndDate))
            {
                string AndCondition = @"AND (sys_createdate BETWEEN @StartDate AND @EndDate) ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                sqlPs.Add(new SqlParameter("@StartDate", Jobj.StartDate));
                // An EndDate of day D is sent as midnight of day D+1, so rows created at any time
                // on day D fall inside BETWEEN.
                sqlPs.Add(new SqlParameter("@EndDate", Convert.ToDateTime(Jobj.EndDate).AddDays(1)));
            }

            // Only the page query gets ORDER BY and OFFSET/FETCH; the count query stays unpaged.
            // offset and pageSize are ints parsed above, so concatenating them puts no request
            // text into the SQL.
            sb2.AppendLine(@"ORDER BY sys_createdate DESC
                              OFFSET " + offset + @" ROWS
                              FETCH NEXT " + pageSize + @" ROWS ONLY");

            DataTable dtCount = SqlHelper.Query(sb.ToString(), sqlPs);
            // Both queries use the same parameter list because the filter clauses appended to sb
            // and sb2 are identical.
            DataTable dt = SqlHelper.Query(sb2.ToString(), sqlPs);

            return new SqlResultModel
            {
                ResultCount = Convert.ToInt32(dtCount.Rows[0]["Count"].ToString()),
                Data = dt
            };
        }

        /// <summary>
        /// Pages detail lines joined to their order header, limited to one company when CompanyID
        /// is given. It calls ChkDeadline before reading.
        /// </summary>
        public SqlResultModel OrderList_GetOrders(OrdersModel.GetOrders Jobj)
        {
            int page, pageSize;
            int.TryParse(Jobj.PageIndex, out page);
            int.TryParse(Jobj.PageSize, out pageSize);
            int offset = (page == 0 ? 0 : (page - 1) * pageSize);

            StringBuilder sb = new StringBuilder();
            StringBuilder sb2 = new StringBuilder();
            List<SqlParameter> sqlPs = new List<SqlParameter>();

            // Cancels this company's stale P orders before the read, so the page shows them as C
            // rather than P.
            ChkDeadline(Jobj.CompanyID);

            // Company and product-name filters sit inside the derived table OD, which is closed
            // below. Filters on the order header come after the join.
            sb.AppendLine(@"SELECT Count(*) AS Count 
                                FROM(SELECT * FROM Order_Details WHERE 1=1 ");
            // Same opening as the count query, but with SELECT * so every column of the joined
            // result comes back.
            sb2.AppendLine("SELECT *\r\n                                FROM(SELECT * FROM Order_Details WHERE 1=1 ");

            if (!String.IsNullOrWhiteSpace(Jobj.CompanyID))
            {
                string AndCondition = @"AND CompanyID = @CompanyID ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                sqlPs.Add(new SqlParameter("@CompanyID", Jobj.CompanyID));
            }

            if (!String.IsNullOrWhiteSpace(Jobj.SearchProductName))
            {
                string AndCondition = @"AND ProductName LIKE @ProductName ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                sqlPs.Add(new SqlParameter("@ProductName", "%" + Jobj.SearchProductName + "%"));
            }

            // LEFT JOIN keeps detail lines whose header is missing, with NULL O columns. Any O
            // filter applied below then excludes those lines.
            sb.AppendLine(@") AS OD LEFT JOIN Orders O ON O.ID = OD.OrderID WHERE 1=1 ");
            sb2.AppendLine(@") AS OD LEFT JOIN Orders O ON O.ID = OD.OrderID WHERE 1=1 ");

            if (!String.IsNullOrWhiteSpace(Jobj.OrderID))
            {
                string AndCondition = @"AND O.ID LIKE @OrderID ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                // Unlike the other LIKE filters here, the value is not wrapped in %. LIKE
                // therefore matches the whole ID unless the caller supplies wildcards.
                sqlPs.Add(new SqlParameter("@OrderID", Jobj.OrderID));
            }

            if (!String.IsNullOrWhiteSpace(Jobj.Status))
            {
                // Filters on the detail line's status, not the header's.
                string AndCondition = @"AND OD.Status = @Status ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                sqlPs.Add(new SqlParameter("@Status", Jobj.Status));
            }

            if (!String.IsNullOrWhiteSpace(Jobj.StartDate) && !String.IsNullOrWhiteSpace(Jobj.EndDate))
            {
                string AndCondition = @"AND (O.sys_createdate BETWEEN @StartDate AND @EndDate) ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                sqlPs.Add(new SqlParameter("@StartDate", Jobj.StartDate));
                sqlPs.Add(new SqlParameter("@EndDate", Convert.ToDateTime(Jobj.EndDate).AddDays(1)));
            }

            if (!String.IsNullOrWhiteSpace(Jobj.UserName))
            {
                string AndCondition = @"AND O.UserName LIKE @UserName ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                sqlPs.Add(new SqlParameter("@UserName", "%" + Jobj.UserName + "%"));
            }

            sb2.AppendLine(@"ORDER BY sys_id
                              OFFSET " + offset + @" ROWS
                              FETCH NEXT " + pageSize + @" ROWS ONLY");

            DataTable dtCount = SqlHelper.Query(sb.ToString(), sqlPs);
            DataTable dt = SqlHelper.Query(sb2.ToString(), sqlPs);

            return new SqlResultModel
            {
                ResultCount = Convert.ToInt32(dtCount.Rows[0]["Count"].ToString()),
                Data = dt
            };
        }

        /// <summary>
        /// Same query shape as OrderList_GetOrders, including the ChkDeadline call first. The
        /// difference is that, without a Status filter, only detail lines in W or T are listed.
        /// </summary>
        public SqlResultModel GetOrders_BySupplier(OrdersModel.GetOrders Jobj)
        {
            int page, pageSize;
            int.TryParse(Jobj.PageIndex, out page);
            int.TryParse(Jobj.PageSize, out pageSize);
            int offset = (page == 0 ? 0 : (page - 1) * pageSize);

            StringBuilder sb = new StringBuilder();
            StringBuilder sb2 = new StringBuilder();
            List<SqlParameter> sqlPs = new List<SqlParameter>();

            ChkDeadline(Jobj.CompanyID);

            sb.AppendLine(@"SELECT Count(*) AS Count 
                                FROM(SELECT * FROM Order_Details WHERE 1=1 ");
            sb2.AppendLine("SELECT *\r\n                                FROM(SELECT * FROM Order_Details WHERE 1=1 ");

            if (!String.IsNullOrWhiteSpace(Jobj.CompanyID))
            {
                string AndCondition = @"AND CompanyID = @CompanyID ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                sqlPs.Add(new SqlParameter("@CompanyID", Jobj.CompanyID));
            }

            if (!String.IsNullOrWhiteSpace(Jobj.SearchProductName))
            {
                string AndCondition = @"AND ProductName LIKE @ProductName ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                sqlPs.Add(new SqlParameter("@ProductName", "%" + Jobj.SearchProductName + "%"));
            }

            sb.AppendLine(@") AS OD LEFT JOIN Orders O ON O.ID = OD.OrderID WHERE 1=1 ");
            sb2.AppendLine(@") AS OD LEFT JOIN Orders O ON O.ID = OD.OrderID WHERE 1=1 ");

            if (!String.IsNullOrWhiteSpace(Jobj.OrderID))
            {
                string AndCondition = @"AND O.ID LIKE @OrderID ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                sqlPs.Add(new SqlParameter("@OrderID", Jobj.OrderID));
            }

            if (!String.IsNullOrWhiteSpace(Jobj.Status))
            {
                string AndCondition = @"AND OD.Status = @Status ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                sqlPs.Add(new SqlParameter("@Status", Jobj.Status));
            }
            else
            {
                // Default view when no status is asked for. The letters are fixed, so no parameter
                // is added.
                string AndCondition = @"AND (OD.Status = 'W' OR OD.Status = 'T')";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
            }

            if (!String.IsNullOrWhiteSpace(Jobj.StartDate) && !String.IsNullOrWhiteSpace(Jobj.EndDate))
            {
                string AndCondition = @"AND (O.sys_createdate BETWEEN @StartDate AND @EndDate) ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                sqlPs.Add(new SqlParameter("@StartDate", Jobj.StartDate));
                sqlPs.Add(new SqlParameter("@EndDate", Convert.ToDateTime(Jobj.EndDate).AddDays(1)));
            }

            if (!String.IsNullOrWhiteSpace(Jobj.UserName))
            {
                string AndCondition = @"AND O.UserName LIKE @UserName ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                sqlPs.Add(new SqlParameter("@UserName", "%" + Jobj.UserName + "%"));
            }

            sb2.AppendLine(@"ORDER BY sys_id
                              OFFSET " + offset + @" ROWS
                              FETCH NEXT " + pageSize + @" ROWS ONLY");

            DataTable dtCount = SqlHelper.Query(sb.ToString(), sqlPs);
            DataTable dt = SqlHelper.Query(sb2.ToString(), sqlPs);

            return new SqlResultModel
            {
                ResultCount = Convert.ToInt32(dtCount.Rows[0]["Count"].ToString()),
                Data = dt
            };
        }

        /// <summary>
        /// Pages detail lines together with their header's buyer, contact and address columns. Rows
        /// are filtered by the order's UserID, an exact order ID and the creation-date range. This
        /// list has no company filter and does not call ChkDeadline.
        /// </summary>
        public SqlResultModel GetOrders_ByFranchisee(OrdersModel.GetOrders Jobj)
        {
            int page, pageSize;
            int.TryParse(Jobj.PageIndex, out page);
            int.TryParse(Jobj.PageSize, out pageSize);
            int offset = (page == 0 ? 0 : (page - 1) * pageSize);

            StringBuilder sb = new StringBuilder();
            StringBuilder sb2 = new StringBuilder();
            List<SqlParameter> sqlPs = new List<SqlParameter>();

            sb.AppendLine(@"SELECT Count(*) AS Count
                              FROM Order_Details OD
                              LEFT JOIN [Orders] O ON O.ID = OD.OrderID 
                              WHERE 1=1 ");

            // Place is a correlated lookup of the line's SalePlace code among active SalePlace
            // entries in CodeDef. It comes back NULL when no entry matches.
            sb2.AppendLine(
    @"SELECT OD.*,
                                     (SELECT CodeText FROM CodeDef WHERE CodeType='SalePlace' AND CodeID = OD.SalePlace AND sys_Status = '1') as Place,
                                     O.sys_createdate as sys_createdate,
                                     O.Price as TotalPrice,
                                     O.UserID as UserID,
                                     O.UserName as UserName,
                                     O.BuyUserName as BuyUserName,
                                     O.Phone2 as Phone2,
                                     O.Tel2 as Tel2,
                                     O.AddressLine as AddressLine,
                                     O.Phone as Phone,
                                     O.Phone3 as Phone3,
                                     O.Tel as Tel,
                                     O.VMAccount as VMAccount
                              FROM Order_Details OD
                              LEFT JOIN [Orders] O ON O.ID = OD.OrderID 
                              WHERE 1=1 ");

            if (!String.IsNullOrWhiteSpace(Jobj.UserID))
            {
                string AndCondition = @"AND O.UserID = @UserID ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                sqlPs.Add(new SqlParameter("@UserID", Jobj.UserID));
            }

            if (!String.IsNullOrWhiteSpace(Jobj.OrderID))
            {
                // Exact match, unlike the LIKE search on order ID in the other lists.
                string AndCondition = @"AND OD.OrderID = @OrderID ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                sqlPs.Add(new SqlParameter("@OrderID", Jobj.OrderID));
            }

            if (!String.IsNullOrWhiteSpace(Jobj.StartDate) && !String.IsNullOrWhiteSpace(Jobj.EndDate))
            {
                string AndCondition = @"AND (O.sys_createdate BETWEEN @StartDate AND @EndDate) ";
                sb.AppendLine(AndCondition);
                sb2.AppendLine(AndCondition);
                sqlPs.Add(new SqlParameter("@StartDate", Jobj.StartDate));
                sqlPs.Add(new SqlParameter("@EndDate", Convert.ToDateTime(Jobj.EndDate).AddDays(1)));
            }

            sb2.AppendLine(@"ORDER BY sys_id
                              OFFSET " + offset + @" ROWS
                              FETCH NEXT " + pageSize + @" ROWS ONLY");

            DataTable dtCount = SqlHelper.Query(sb.ToString(), sqlPs);
            DataTable dt = SqlHelper.Query(sb2.ToString(), sqlPs);

            return new SqlResultModel
            {
                ResultCount = Convert.ToInt32(dtCount.Rows[0]["Count"].ToString()),
                Data = dt
            };
        }

        /// <summary>
        /// Returns the header row for ID plus a freight name and number taken from one of its
        /// detail lines. Both columns are NULL when the order has no lines. There is no ORDER BY,
        /// so when lines carry different freight data, which line supplies it is not fixed.
        /// </summary>
        public DataTable GetOrders_ID(string ID)
        {
            string sql = @"SELECT *,                                  
                                  (SELECT TOP 1 FreightName FROM Order_Details WHERE OrderID = @ID) AS FreightName,
                                  (SELECT TOP 1 FreightNo FROM Order_Details WHERE OrderID = @ID) AS FreightNo
                           FROM Orders O
                           WHERE ID = @ID";
            List<SqlParameter> sqlPs = new List<SqlParameter>();
            sqlPs.Add(new SqlParameter("@ID", ID));

            return SqlHelper.Query(sql, sqlPs);
        }

        /// <summary>
        /// Returns one product line of one order joined to its header. SELECT * also returns the
        /// header's Status, so OD.Status is aliased explicitly for callers reading Status.
        /// </summary>
        public DataTable GetOrders_Status(OrderIDnSupplierID model)
        {
            string sql = @"SELECT *, 
                                 OD.Status AS Status, 
                                 FreightName, 
                                 FreightNo 
                           FROM Order_Details OD
                           LEFT JOIN Orders O ON O.ID=OD.OrderID
                           WHERE OD.OrderID = @ID
                           AND OD.ProductID = @ProductID";
            List<SqlParameter> sqlPs = new List<SqlParameter>();
            sqlPs.Add(new SqlParameter("@ID", model.ID));
            sqlPs.Add(new SqlParameter("@ProductID", model.ProductID));

            return SqlHelper.Query(sql, sqlPs);
        }


        /// <summary>
        /// Queues the header INSERT, then one detail INSERT per DetailList entry, and hands them
        /// all to InsertUpdateQuery in that order. A null DetailList throws in foreach before
        /// anything is sent. An empty list inserts only the header.
        /// </summary>
        public int Insert_Orders(Orders fam)
        { 
            List<MySqlParam> sqlFamily = new List<MySqlParam>();
            //這邊先做 插入Orders
            MySqlParam sqlParam = new MySqlParam();

            sqlParam.SqlParameter = new List<System.Data.SqlClient.SqlParameter>();

            // Creation and update dates come from the database clock through GetDate(), not from
            // the entity.
            sqlParam.sql =
@"INSERT INTO [Orders] ([sys_createdate],[sys_createuser],[sys_updatedate],[sys_updateuser],[Status],[ID],[UserID],[Phone2],[Tel2],[BuyUserName],[UserName],[City],[Area],[Address],[AddressLine],[Phone],[Phone3],[Tel],[Price],[VMAccount])
VALUES
(GetDate(),
@sys_createuser,
GetDate(),
@sys_updateuser,
@Status,
@ID,
@UserID,
@Phone2,
@Tel2,
@BuyUserName,
@UserName,
@City,
@Area,
@Address,
@AddressLine,
@Phone,
@Phone3,
@Tel,
@Price,
@VMAccount
);";

            sqlParam.SqlParameter.Add(new SqlParameter("@sys_createuser", fam.sys_createuser));
            sqlParam.SqlParameter.Add(new SqlParameter("@sys_updateuser", fam.sys_updateuser));
            sqlParam.SqlParameter.Add(new SqlParameter("@Status", fam.Status));
            sqlParam.SqlParameter.Add(new SqlParameter("@ID", fam.ID));
            sqlParam.SqlParameter.Add(new SqlParameter("@UserID", fam.UserID));
            sqlParam.SqlParameter.Add(new SqlParameter("@Phone2", fam.Phone2));
            sqlParam.SqlParameter.Add(new SqlParameter("@Tel2", fam.Tel2));
            sqlParam.SqlParameter.Add(new SqlParameter("@BuyUserName", fam.BuyUserName));
            sqlParam.SqlParameter.Add(new SqlParameter("@UserName", fam.UserName));
            sqlParam.SqlParameter.Add(new SqlParameter("@City", fam.City));
            sqlParam.SqlParameter.Add(new SqlParameter("@Area", fam.Area));
            sqlParam.SqlParameter.Add(new SqlParameter("@Address", fam.Address));
            sqlParam.SqlParameter.Add(new SqlParameter("@AddressLine", fam.AddressLine));
            sqlParam.SqlParameter.Add(new SqlParameter("@Phone", fam.Phone));
            sqlParam.SqlParameter.Add(new SqlParameter("@Phone3", fam.Phone3));
            sqlParam.SqlParameter.Add(new SqlParameter("@Tel", fam.Tel));
            sqlParam.SqlParameter.Add(new SqlParameter("@Price", fam.Price));
            sqlParam.SqlParameter.Add(new SqlParameter("@VMAccount", fam.VMAccount));

            sqlFamily.Add(sqlParam);

            foreach (var detailfam in fam.DetailList)
            {


                MySqlParam sqlParamDetail = new MySqlParam();

                sqlParamDetail.SqlParameter = new List<System.Data.SqlClient.SqlParameter>();

                // Company is written as an empty string, and freight name, freight number and
                // getProductDate as empty literals. SetFreightData and ClientGetProduct fill the
                // last three later.
                sqlParamDetail.sql =
   @"INSERT INTO [Order_Details] ([OrderID],[ProductID],[ProductName],[Count],[Price],[Category],[CompanyID],[Company],[PurchaseUnit],[PurchasePrice],[SaleUnit],[SalePlace],[Status],[FreightName],[FreightNo],[getProductDate])
VALUES
(@OrderID,
@ProductID,
@ProductName,
@Count,
@Price,
@Category,
@CompanyID,
@Company,
@PurchaseUnit,
@PurchasePrice,
@SaleUnit,
@SalePlace,
@Status,
'',
'',
'');";

                // Every line takes the header's ID as its OrderID; any order ID on the detail
                // objects is not read.
                sqlParamDetail.SqlParameter.Add(new SqlParameter("@OrderID", fam.ID));
                sqlParamDetail.SqlParameter.Add(new SqlParameter("@ProductID", detailfam.ProductID));
                sqlParamDetail.SqlParameter.Add(new SqlParameter("@ProductName", detailfam.ProductName));
                sqlParamDetail.SqlParameter.Add(new SqlParameter("@Count", detailfam.Count));
                sqlParamDetail.SqlParameter.Add(new SqlParameter("@Price", detailfam.Price));
                sqlParamDetail.SqlParameter.Add(new SqlParameter("@Category", detailfam.Category));
                sqlParamDetail.SqlParameter.Add(new SqlParameter("@CompanyID", detailfam.CompanyID));
                sqlParamDetail.SqlParameter.Add(new SqlParameter("@Company", ""));
                sqlParamDetail.SqlParameter.Add(new SqlParameter("@PurchaseUnit", detailfam.PurchaseUnit));
                sqlParamDetail.SqlParameter.Add(new SqlParameter("@PurchasePrice", detailfam.PurchasePrice));
                sqlParamDetail.SqlParameter.Add(new SqlParameter("@SaleUnit", detailfam.SaleUnit));
                sqlParamDetail.SqlParameter.Add(new SqlParameter("@SalePlace", detailfam.SalePlace));
                sqlParamDetail.SqlParameter.Add(new SqlParameter("@Status", detailfam.Status));


                sqlFamily.Add(sqlParamDetail);

            }

            return SqlHelper.InsertUpdateQuery(sqlFamily);
        }

        /// <summary>
        /// Overwrites the header columns in the SET clause for the row with this ID. BuyUserName,
        /// Phone3, VMAccount, sys_createdate and the detail lines are left as they are. ID is set
        /// to itself, so the key does not change.
        /// </summary>
        public int Update_Orders(Orders fam)
        {
            List<MySqlParam> sqlFamily = new List<MySqlParam>();

            MySqlParam sqlParam = new MySqlParam();

            sqlParam.SqlParameter = new List<System.Data.SqlClient.SqlParameter>();

            sqlParam.sql =
@"UPDATE [Orders]
                          SET [sys_createuser] = @sys_createuser,
[sys_updatedate] = GetDate(),
[sys_updateuser] = @sys_updateuser,
[Status] = @Status,
[ID] = @ID,
[UserID] = @UserID,
[Phone2] = @Phone2,
[Tel2] = @Tel2,
[UserName] = @UserName,
[City] = @City,
[Area] = @Area,
[Address] = @Address,
[AddressLine] = @AddressLine,
[Phone] = @Phone,
[Tel] = @Tel,
[Price] = @Price

                          WHERE ID=@ID";
            sqlParam.SqlParameter.Add(new SqlParameter("@sys_createuser", fam.sys_createuser));
            sqlParam.SqlParameter.Add(new SqlParameter("@sys_updateuser", fam.sys_updateuser));
            sqlParam.SqlParameter.Add(new SqlParameter("@Status", fam.Status));
            sqlParam.SqlParameter.Add(new SqlParameter("@ID", fam.ID));
            sqlParam.SqlParameter.Add(new SqlParameter("@UserID", fam.UserID));
            sqlParam.SqlParameter.Add(new SqlParameter("@Phone2", fam.Phone2));
            sqlParam.SqlParameter.Add(new SqlParameter("@Tel2", fam.Tel2));
            sqlParam.SqlParameter.Add(new SqlParameter("@UserName", fam.UserName));
            sqlParam.SqlParameter.Add(new SqlParameter("@City", fam.City));
            sqlParam.SqlParameter.Add(new SqlParameter("@Area", fam.Area));
            sqlParam.SqlParameter.Add(new SqlParameter("@Address", fam.Address));
            sqlParam.SqlParameter.Add(new SqlParameter("@AddressLine", fam.AddressLine));
            sqlParam.SqlParameter.Add(new SqlParameter("@Phone", fam.Phone));
            sqlParam.SqlParameter.Add(new SqlParameter("@Tel", fam.Tel));
            sqlParam.SqlParameter.Add(new SqlParameter("@Price", fam.Price));

            sqlFamily.Add(sqlParam);

            return SqlHelper.InsertUpdateQuery(sqlFamily);
        }

        /// <summary>
        /// Sets only Status and the update audit columns of one header; its detail lines keep their
        /// own status. It uses the single-statement overload of InsertUpdateQuery.
        /// </summary>
        public int Change_OrderStatus(string ID, string UserName, string Status)
        {

            MySqlParam sqlParam = new MySqlParam();

            sqlParam.SqlParameter = new List<System.Data.SqlClient.SqlParameter>();

            sqlParam.sql =
@"UPDATE[dbo].[Orders]
                          SET[sys_updatedate] = GetDate() ,
                          [sys_updateuser] = @sys_updateuser,
                          [Status] = @Status
                          WHERE ID=@ID";

            sqlParam.SqlParameter.Add(new SqlParameter("@sys_updateuser", UserName));
            sqlParam.SqlParameter.Add(new SqlParameter("@Status", Status));
            sqlParam.SqlParameter.Add(new SqlParameter("@ID", ID));


            return SqlHelper.InsertUpdateQuery(sqlParam);
        }

        /// <summary>
        /// Creates an order in status P from the request. Returns its virtual account number, or an
        /// empty string when the insert does not report a positive count.
        /// </summary>
        public string SetCreateOrders(OrdersModel.CreateOrders Jlist)
        {
            Orders InsertOrdersModel = configuration.CreateMapper().Map<Orders>(Jlist);

            // The request's UserName becomes the audit user, while its Name becomes the order's
            // UserName column. These assignments overwrite whatever the mapper copied.
            InsertOrdersModel.sys_createuser = Jlist.UserName;
            InsertOrdersModel.sys_updateuser = Jlist.UserName;
            InsertOrdersModel.UserName = Jlist.Name;

            InsertOrdersModel.Status = "P";
            // The ID must exist before the virtual account is requested, because GetVmAccount
            // receives it.
            InsertOrdersModel.ID = sNum.GetNewGuidID("Orders", "90903", "", "000000", "yy");
            // The parts are joined with no separator: city name X, area name Y and address Z give
            // XYZ.
            InsertOrdersModel.AddressLine = _cityareacontroller.GetCity(Jlist.City).Name + _cityareacontroller.GetArea_ID(Jlist.Area).Name + Jlist.Address;

            //虛擬帳號
            BankService bankService = new BankService();
            // Built from the new ID and the mapped Price, so the mapper must already have filled
            // Price.
            InsertOrdersModel.VMAccount = bankService.GetVmAccount(InsertOrdersModel.ID, InsertOrdersModel.Price);


            // The account number is returned only when the insert reports a positive count.
            if (this.Insert_Orders(InsertOrdersModel) > 0)
            {
                return InsertOrdersModel.VMAccount;
            }

            return "";
        }

        /// <summary>
        /// Imports a bank statement file already saved under Excels/Upload and records the upload.
        /// Each transaction row is checked against an order by virtual account and amount, then
        /// stored. Finally, matching orders of this company move from P to W and from C to Z.
        /// </summary>
        public OrdersModel.UploadResult UploadExcel(OrdersModel.UploadFiles Jlist)
        {
            // WebIP is the absolute path opened below; fullPath is the relative form stored in the
            // UploadExcel row.
            string WebIP = System.AppDomain.CurrentDomain.BaseDirectory + @"Excels/Upload/" + Jlist.FileName;
            string fullPath = @"Excels\Upload\" + Jlist.FileName;

            StringBuilder sb = new StringBuilder();
            List<SqlParameter> sqlPs = new List<SqlParameter>();

            // The upload record is written before the file is read, so it exists even when a later
            // check throws.
            sb.AppendLine(@"INSERT INTO UploadExcel(sys_createdate, UserID, ExcelName, ExcelPath) VALUES(GETDATE(), @UID, @File, @FullPath)");
            sqlPs.Add(new SqlParameter("@File", Jlist.FileName));
            sqlPs.Add(new SqlParameter("@UID", Jlist.CompanyID));
            sqlPs.Add(new SqlParameter("@FullPath", fullPath));
            SqlHelper.Query(sb.ToString(), sqlPs);

            using (FileStream stream = File.Open(WebIP, FileMode.Open, FileAccess.Read))
            {
                // Extension csv selects the CSV reader. Anything else goes to CreateReader, which
                // detects the workbook format from the stream.
                using (var reader = Jlist.Extension == "csv" ? ExcelReaderFactory.CreateCsvReader(stream) : ExcelReaderFactory.CreateReader(stream))
                {
                    int RowEndCounter = 0;  //讀取excel 檔案 第一欄/列 ( 每列第一欄 )

                    //宣告dt DataSet format: (初始下面程式碼)
                    DataSet dt = reader.AsDataSet();

                    // Only the first sheet is read.
                    string generatedTableName = dt.Tables[0].TableName;
                    DataTable d = dt.Tables[generatedTableName];

                    // Data starts at row index 6, so the first six rows are skipped. The scan
                    // stops at the first row with an empty column 3, or at the end of the sheet,
                    // and RowEndCounter holds that index. For example, a 16-row sheet with no
                    // blank gives RowEndCounter 16 and ten data rows.
                    for (int i = 6; ; i++)
                    {
                        if (i >= d.Rows.Count || string.IsNullOrEmpty(d.Rows[i][3].ToString()))
                        {
                            RowEndCounter = i;
                            break;
                        }
                    }

                    List<string> LlExplodeOrderID = new List<string>();

                    // First pass only validates. Nothing is stored until every row has passed, so
                    // one bad row aborts the import before any statement row is written.
                    for (int i = 6; i < RowEndCounter; i++)
                    {
                        string OrderID = d.Rows[i][3].ToString();
                        // The last 14 characters of column 3 are matched against Orders.VMAccount.
                        // A value shorter than 14 characters makes Substring throw.
                        OrderID = OrderID.Substring(OrderID.Length - 14);

                        StringBuilder sb2 = new StringBuilder();
                        List<SqlParameter> sqlPs2 = new List<SqlParameter>();

                        sb2.AppendLine("SELECT ID, Price FROM Orders WHERE VMAccount = @ID");
                        sqlPs2.Add(new SqlParameter("@ID", OrderID));

                        DataTable dt1 = SqlHelper.Query(sb2.ToString(), sqlPs2);

                        if (dt1.Rows.Count <= 0)
                        {
                            throw new MySystemException(ResultCode.Get("C001"));//判斷資料是否存在  錯誤訊息
                        }

                        // Parsing the dates in this pass means a malformed date column also fails
                        // before any insert.
                        DateTime Date = DateTimeB2C(d.Rows[i][0].ToString().Substring(0, 11));
                        DateTime EffectiveDate = DateTimeB2C(d.Rows[i][1].ToString().Substring(0, 11));

                        double Desc = Convert.ToDouble(string.IsNullOrEmpty(d.Rows[i][4].ToString()) ? "0.00" : d.Rows[i][4].ToString());
                        double Amount = Convert.ToDouble(string.IsNullOrEmpty(d.Rows[i][5].ToString()) ? "0.00" : d.Rows[i][5].ToString());

                        // Column 5 must equal the order's Price when both are compared as doubles,
                        // so 1000 matches 1000.00. A blank cell counts as 0.
                        if (Convert.ToDouble(dt1.Rows[0]["Price"].ToString()) != Amount)
                        {
                            throw new MySystemException(ResultCode.Get("C002"));//判斷金額是否為交易成功  錯誤訊息
                        }
                    }

                    // Second pass stores each row. Column 2 becomes Description, column 3 in full
                    // becomes Description2, and columns 4 and 5 become Expend and Credit.
                    for (int i = 6; i < RowEndCounter; i++)
                    {
                        DateTime Date = DateTimeB2C(d.Rows[i][0].ToString().Substring(0, 11));
                        DateTime EffectiveDate = DateTimeB2C(d.Rows[i][1].ToString().Substring(0, 11));
                        string Desc = d.Rows[i][2].ToString();
                        string Desc2 = d.Rows[i][3].ToString();
                        string OrderID = d.Rows[i][3].ToString();
                        OrderID = OrderID.Substring(OrderID.Length - 14);

                        double Expend = Convert.ToDouble(string.IsNullOrEmpty(d.Rows[i][4].ToString()) ? "0.00" : d.Rows[i][4].ToString());
                        double Credit = Convert.ToDouble(string.IsNullOrEmpty(d.Rows[i][5].ToString()) ? "0.00" : d.Rows[i][5].ToString());


                        StringBuilder sb2 = new StringBuilder();
                        // UploadID, OrderID and VMAccount are filled by subqueries: the upload by
                        // file name and the order by virtual account. ExcelName is therefore
                        // expected to identify a single UploadExcel row.
                        sb2.AppendLine(@"INSERT INTO UploadExcel_Details(UploadID, OrderID, VMAccount, Date, EffectiveDate, 
                                        Description, Description2, Expend, Credit) 
VALUES((SELECT ID FROM UploadExcel WHERE ExcelName = @File), 
(SELECT ID FROM Orders WHERE VMAccount = @OrderID), 
        (SELECT VMAccount FROM Orders WHERE VMAccount = @OrderID),
                                        @Date,
        @EffectiveDate,
        @Desc,
@Desc2,
        @Expend,
                                        @Credit)");

                        // sqlPs is cleared and refilled for each row. After the loop it still
                        // carries @File, which the final lookup below needs.
                        sqlPs.Clear();
                        sqlPs.Add(new SqlParameter("@File", Jlist.FileName));
                        sqlPs.Add(new SqlParameter("@OrderID", OrderID));
                        sqlPs.Add(new SqlParameter("@Date", Date));
                        sqlPs.Add(new SqlParameter("@EffectiveDate", EffectiveDate));
                        sqlPs.Add(new SqlParameter("@Desc", Desc));
                        sqlPs.Add(new SqlParameter("@Desc2", Desc2));
                        sqlPs.Add(new SqlParameter("@Expend", Expend));
                        sqlPs.Add(new SqlParameter("@Credit", Credit));

                        SqlHelper.Query(sb2.ToString(), sqlPs);
                        // Keeps the first 13 of the 14 characters as the order ID. The status
                        // updates below compare it with Order_Details.OrderID.
                        LlExplodeOrderID.Add(OrderID.Substring(0, 13));
                    }

                    //更新狀態
                    StringBuilder sbOrders1 = new StringBuilder(),
                                  sbOrders2 = new StringBuilder(),
                                  sbDetail1 = new StringBuilder(),
                                  sbDetail2 = new StringBuilder();

                    //驗證是否過期
                    ChkDeadline(Jlist.CompanyID);

                    // ChkDeadline has just run, so a P order past its deadline is already C and
                    // ends up Z below rather than W.
                    List<SqlParameter> sqlPsStatus = new List<SqlParameter>();
                    // One placeholder per order ID, so two IDs give @compid0,@compid1. With none,
                    // DefaultIfEmpty yields NULL, and IN(NULL) matches no row, so all four updates
                    // change nothing.
                    string[] parameterNames = LlExplodeOrderID.Select((x, i) => "@compid" + i).DefaultIfEmpty("NULL").ToArray();

                    // @ID here is the company ID; only orders having a line from this company are
                    // touched.
                    sqlPsStatus.Add(new SqlParameter("@ID", Jlist.CompanyID));
                    for (int i = 0; i < LlExplodeOrderID.Count; i++)
                    {
                        sqlPsStatus.Add(new SqlParameter("@compid" + i, LlExplodeOrderID[i]));
                    }

                    // An order becomes W when it has a P line from this company and its ID is
                    // among the listed IDs.
                    var sOrderP = @"UPDATE Orders SET status = 'W' WHERE id IN(SELECT t.id FROM Orders t WHERE t.id IN(
SELECT O.ID  FROM Orders O WHERE O.ID IN(SELECT OD.OrderID FROM Order_Details OD WHERE OD.CompanyID = @ID AND OD.Status = 'P' AND OD.OrderID IN({0}) )) 
)";
                    sbOrders1.AppendLine(string.Format(sOrderP, string.Join(",", parameterNames)));

                    // Every line of such an order becomes W, including lines from other companies.
                    var sOrderPd = @"UPDATE Order_Details SET status = 'W' WHERE orderid IN(SELECT t.id FROM Orders t WHERE t.id IN(
SELECT O.ID  FROM Orders O WHERE O.ID IN (SELECT OD.OrderID FROM Order_Details OD WHERE OD.CompanyID = @ID AND OD.Status = 'P' AND OD.OrderID IN ({0}) )) 
)";
                    sbDetail1.AppendLine(string.Format(sOrderPd, string.Join(",", parameterNames)));

                    var sOrderZ = @"UPDATE Orders SET status = 'Z' WHERE id IN(SELECT t.id FROM Orders t WHERE t.id IN(
SELECT O.ID  FROM Orders O WHERE O.ID IN(SELECT OD.OrderID FROM Order_Details OD WHERE OD.CompanyID = @ID AND OD.Status = 'C' AND OD.OrderID IN({0}) )) 
)";
                    sbOrders2.AppendLine(string.Format(sOrderZ, string.Join(",", parameterNames)));

                    var sOrderZd = @"UPDATE Order_Details SET status = 'Z' WHERE orderid IN(SELECT t.id FROM Orders t WHERE t.id IN(
SELECT O.ID  FROM Orders O WHERE O.ID IN (SELECT OD.OrderID FROM Order_Details OD WHERE OD.CompanyID = @ID AND OD.Status = 'C' AND OD.OrderID IN ({0}) )) 
)";
                    sbDetail2.AppendLine(string.Format(sOrderZd, string.Join(",", parameterNames)));




                    // Each header update must run before its detail update. Both pick orders
                    // through a line still in P (or C), and once the lines change the second
                    // statement would find none. All four statements share one parameter list.
                    SqlHelper.Query(sbOrders1.ToString(), sqlPsStatus);  //'付款成功'
                    SqlHelper.Query(sbDetail1.ToString(), sqlPsStatus);  //'付款成功'
                    SqlHelper.Query(sbOrders2.ToString(), sqlPsStatus);  //'付款失敗'
                    SqlHelper.Query(sbDetail2.ToString(), sqlPsStatus);  //'付款失敗'

                    StringBuilder sb3 = new StringBuilder();
                    sb3.AppendLine(@"SELECT ID FROM UploadExcel WHERE ExcelName = @File");
                    // Uses sqlPs, which holds @File whether or not the loop ran. When several
                    // uploads share the file name, the first row returned is taken.
                    DataTable dtID = SqlHelper.Query(sb3.ToString(), sqlPs);

                    return new OrdersModel.UploadResult(true, dtID.Rows[0]["ID"].ToString());
                }
            }
        }

        /// <summary>
        /// Sets status and freight name and number on one product line of an order for one
        /// supplier. It then sets the same status on the order header, submitting both statements
        /// together. Returns true when InsertUpdateQuery reports more than zero.
        /// </summary>
        public bool SetFreightData(OrdersModel.SetFreightData model)
        {
            List<MySqlParam> sqlParamsAll = new List<MySqlParam>();

            #region 更新貨運

            MySqlParam sqlFreightParam = new MySqlParam();

            sqlFreightParam.sql = @"UPDATE Order_Details SET Status = @Status, FreightName = @FreightName, FreightNo = @FreightNo Where OrderID = @ID AND CompanyID = @CompanyID AND ProductID = @ProductID";

            // Null or empty freight fields are stored as empty strings, the same as the values
            // written at insert.
            sqlFreightParam.SqlParameter.Add(new SqlParameter("@FreightName", String.IsNullOrEmpty(model.FreightName) ? "" : model.FreightName));
            sqlFreightParam.SqlParameter.Add(new SqlParameter("@FreightNo", String.IsNullOrEmpty(model.FreightNo) ? "" : model.FreightNo));
            sqlFreightParam.SqlParameter.Add(new SqlParameter("@ID", model.ID));
            sqlFreightParam.SqlParameter.Add(new SqlParameter("@Status", model.Status));
            sqlFreightParam.SqlParameter.Add(new SqlParameter("@CompanyID", model.SupplierID));
            sqlFreightParam.SqlParameter.Add(new SqlParameter("@ProductID", model.ProductID));


            sqlParamsAll.Add(sqlFreightParam);

            #endregion

            #region 更新訂單狀態

            MySqlParam sqlUpdateOrders = new MySqlParam();

            // The header takes this line's new status even when other lines of the order are in
            // another state.
            sqlUpdateOrders.sql = @"UPDATE Orders SET Status = @Status WHERE ID = @ID";

            sqlUpdateOrders.SqlParameter.Add(new SqlParameter("@FreightName", String.IsNullOrEmpty(model.FreightName) ? "" : model.FreightName));
            sqlUpdateOrders.SqlParameter.Add(new SqlParameter("@FreightNo", String.IsNullOrEmpty(model.FreightNo) ? "" : model.FreightNo));
            sqlUpdateOrders.SqlParameter.Add(new SqlParameter("@ID", model.ID));
            sqlUpdateOrders.SqlParameter.Add(new SqlParameter("@Status", model.Status));
            sqlUpdateOrders.SqlParameter.Add(new SqlParameter("@CompanyID", model.SupplierID));
            sqlUpdateOrders.SqlParameter.Add(new SqlParameter("@ProductID", model.ProductID));

            sqlParamsAll.Add(sqlUpdateOrders);

            #endregion

            if (SqlHelper.InsertUpdateQuery(sqlParamsAll) > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Returns freight name and number for each line of the order from this supplier, one row
        /// per line.
        /// </summary>
        public DataTable GetFreightData(GetnSetFreight model)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> sqlPs = new List<SqlParameter>();

            sb.AppendLine(@"SELECT FreightName, FreightNo FROM Order_Details WHERE OrderID = @ID AND CompanyID = @CompanyID ");
            sqlPs.Add(new SqlParameter("@ID", model.ID));
            sqlPs.Add(new SqlParameter("@CompanyID", model.SupplierID));

            return SqlHelper.Query(sb.ToString(), sqlPs);
        }

        public DataTable BuyListGetOrder(OrderID model)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> sqlPs = new List<SqlParameter>();

            sb.AppendLine(@"SELECT * FROM Orders WHERE ID = @ID");
            sqlPs.Add(new SqlParameter("@ID", model.ID));

            return SqlHelper.Query(sb.ToString(), sqlPs);
        }

        /// <summary>
        /// All lines of the order, whatever their company.
        /// </summary>
        public DataTable BuyListGetOrder_Details(OrderID model)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> sqlPs = new List<SqlParameter>();

            sb.AppendLine(@"SELECT * FROM Order_Details WHERE OrderID = @ID");
            sqlPs.Add(new SqlParameter("@ID", model.ID));

            return SqlHelper.Query(sb.ToString(), sqlPs);
        }

        /// <summary>
        /// One product line of one order, for one supplier.
        /// </summary>
        public DataTable OrderListGetOrder_Details(OrderIDnSupplierID model)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> sqlPs = new List<SqlParameter>();

            sb.AppendLine(@"SELECT * FROM Order_Details WHERE OrderID = @ID AND CompanyID = @CompanyID AND ProductID = @ProductID");
            sqlPs.Add(new SqlParameter("@ID", model.ID));
            sqlPs.Add(new SqlParameter("@CompanyID", model.SupplierID));
            sqlPs.Add(new SqlParameter("@ProductID", model.ProductID));

            return SqlHelper.Query(sb.ToString(), sqlPs);
        }

        /// <summary>
        /// Stored statement rows of one upload, keyed by the ID that UploadExcel returns.
        /// </summary>
        public DataTable ExcelRecord(OrdersModel.ExcelID model)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> sqlPs = new List<SqlParameter>();

            sb.AppendLine(@"SELECT * FROM UploadExcel_Details WHERE UploadID = @ID");
            sqlPs.Add(new SqlParameter("@ID", model.ID));

            return SqlHelper.Query(sb.ToString(), sqlPs);
        }

        /// <summary>
        /// Finds an account's role name by walking from account to user ID, from user ID to role
        /// ID, and from role ID to role.
        /// </summary>
        public string ViewAuth(string Account)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> sqlPs = new List<SqlParameter>();

            DataTable dtAuth = new DataTable();

            sb.AppendLine(@"SELECT Name FROM _sys_Roles SR WHERE SR.id = 
(SELECT AR.RoleId From _sys_AccountRole AR WHERE AR.userid = (SELECT SA.UserId FROM _sys_Account SA WHERE SA.Account = @Acc))");

            sqlPs.Add(new SqlParameter("@Acc", Account));

            // Takes the first column of the first row. No row, or a NULL name, ends as an empty
            // string.
            string iResult = SqlHelper.Query(sb.ToString(), sqlPs).Rows.Cast<DataRow>().Select(r => r.ItemArray[0].ToString()).FirstOrDefault();

            if (String.IsNullOrEmpty(iResult))
                return "";

            return iResult;
        }

        /// <summary>
        /// Cancels stale orders that have at least one line from the company. Each such order still
        /// in P, and each of its P lines, becomes C. The return value is what Query yields for the
        /// header UPDATE; the callers shown ignore it.
        /// </summary>
        public DataTable ChkDeadline(string ID)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder sb1 = new StringBuilder();
            List<SqlParameter> sqlPs = new List<SqlParameter>();

            //訂單建立 超過 72 小時 自動變成已取消
            sb.Append(@"update orders set status = 'C', sys_updatedate = GETDATE() where id in(SELECT t.id FROM Orders t where t.id in
(
SELECT O.ID 
FROM Orders O 
WHERE O.ID IN (SELECT OD.OrderID FROM Order_Details OD WHERE OD.CompanyID = @CompanyID)
) 
group by sys_createdate, t.id
HAVING DATEDIFF(day, sys_createdate , GetDate()) > 3
) AND status = 'P'");

            // DATEDIFF(day, ...) counts midnight boundaries, so the cutoff is by calendar day. An
            // order created at any time on day D qualifies from the start of day D+4, which is
            // between just over 72 and 96 hours after creation. Both statements use this test.
            sb1.Append(@"update Order_Details set status = 'C' where orderid in(SELECT t.id FROM Orders t where t.id in
(
SELECT O.ID 
FROM Orders O 
WHERE O.ID IN (SELECT OD.OrderID FROM Order_Details OD WHERE OD.CompanyID = @CompanyID)
)
group by sys_createdate, t.id
HAVING DATEDIFF(day, sys_createdate , GetDate()) > 3
) AND status = 'P'");

            // One parameter serves both statements.
            sqlPs.Add(new SqlParameter("@CompanyID", ID));

            DataTable dt = SqlHelper.Query(sb.ToString(), sqlPs);
            // The detail statement picks orders by creation date and line status, not by header
            // status. Running it after the header update therefore does not change which lines it
            // cancels.
            SqlHelper.Query(sb1.ToString(), sqlPs);
            return dt;
        }

        /// <summary>
        /// Parses a date whose characters 0-1 are the day, 3-5 an English month abbreviation and
        /// 7-10 the year, ignoring the separators at 2 and 6. DD-Mar-YYYY becomes YYYY-03-DD. An
        /// unknown abbreviation throws KeyNotFoundException, and fewer than 11 characters makes
        /// Substring throw.
        /// </summary>
        public DateTime DateTimeB2C(string bkstr)
        {
            Dictionary<string, string> monthNumbers = new Dictionary<string, string>
            {
                {
                    "Jan",
                    "01"
                },
                {
                    "Feb",
                    "02"
                },
                {
                    "Mar",
                    "03"
                },
                {
                    "Apr",
                    "04"
                },
                {
                    "May",
                    "05"
                },
                {
                    "Jun",
                    "06"
                },
                {
                    "Jul",
                    "07"
                },
                {
                    "Aug",
                    "08"
                },
                {
                    "Sep",
                    "09"
                },
                {
                    "Oct",
                    "10"
                },
                {
                    "Nov",
                    "11"
                },
                {
                    "Dec",
                    "12"
                }
            };

            string d = bkstr.Substring(0, 2);
            string M = bkstr.Substring(3, 3);
            string y = bkstr.Substring(7, 4);
            // The year-month-day form leaves no day/month ambiguity for Convert.ToDateTime under
            // the current culture.
            return Convert.ToDateTime(string.Format("{0}-{1}-{2}", y, monthNumbers[M], d));
        }

        /// <summary>
        /// Records that one product of an order was received: the line is set to K with the current
        /// time as getProductDate. Once every line is K, the order is set to S. Returns the first
        /// write's count, plus the second's when the order is completed.
        /// </summary>
        public int ClientGetProduct(OrderIDnProductID model)
        {
            List<MySqlParam> sqlFamily = new List<MySqlParam>();

            MySqlParam sqlParamProduct = new MySqlParam();

            // The getProductDate written here is what SettleSchedule later reads to place the line
            // in a settlement window.
            sqlParamProduct.sql = @"UPDATE Order_Details SET Status = 'K', getProductDate = GETDATE() WHERE OrderID = @OrderID AND ProductID = @ProductID";
            sqlParamProduct.SqlParameter = new List<SqlParameter>();
            sqlParamProduct.SqlParameter.Add(new SqlParameter("@OrderID", model.OrderID));
            sqlParamProduct.SqlParameter.Add(new SqlParameter("@ProductID", model.ProductID));

            sqlFamily.Add(sqlParamProduct);

            int sqlResult = SqlHelper.InsertUpdateQuery(sqlFamily);

            //查訂單的詳細項目 是否有都 收到商品 有則將訂單改為已完成
            string sql = @"SELECT Status FROM Order_Details WHERE OrderID = @OrderID";
            List<SqlParameter> sqlPs = new List<SqlParameter>();
            sqlPs.Add(new SqlParameter("@OrderID", model.OrderID));

            DataTable dtDetailStatus = SqlHelper.Query(sql, sqlPs);
            // Starts true, so an order with no lines at all would also be set to S.
            bool isOk = true;

            for (int i = 0; i < dtDetailStatus.Rows.Count; i++)
            {
                if (dtDetailStatus.Rows[i]["Status"].ToString() != "K")
                {
                    isOk = false;
                    break;
                }
            }

            if (isOk)
            {
                List<MySqlParam> subsqlFamily = new List<MySqlParam>();

                MySqlParam subsqlParamOrder = new MySqlParam();

                subsqlParamOrder.sql = "UPDATE Orders SET Status = 'S' WHERE ID = @OrderID";
                subsqlParamOrder.SqlParameter = new List<SqlParameter>();
                subsqlParamOrder.SqlParameter.Add(new SqlParameter("@OrderID", model.OrderID));

                subsqlFamily.Add(subsqlParamOrder);

                sqlResult = sqlResult + SqlHelper.InsertUpdateQuery(subsqlFamily);
            }

            return sqlResult;
        }

        /// <summary>
        /// Picks received lines whose receipt day falls in today's window and credits bonus points
        /// up the buyer's referral chain for each. It adds a further credit from the product's
        /// top-level rate, then stamps the line so later runs skip it. Returns one entry per
        /// credited ancestor.
        /// </summary>
        public List<OrdersModel.SettleList> SettleSchedule()
        {
            // Cutoff day per month, keyed by the two-digit month read from getProductDate, used to
            // split the settlement windows below.
            Dictionary<string, int> dicDate = new Dictionary<string, int>
            {
                { "01", 25 },
                { "02", 22 },
                { "03", 25 },
                { "04", 24 },
                { "05", 25 },
                { "06", 24 },
                { "07", 25 },
                { "08", 25 },
                { "09", 24 },
                { "10", 25 },
                { "11", 24 },
                { "12", 25 }
            };

            List<SqlParameter> sqlPs = new List<SqlParameter>();
            // Style 112 renders yyyymmdd, so 1-based SUBSTRING positions 5-6 give the month and
            // 7-8 the day. Both are two-digit strings that match the dicDate keys.
            string sql = @"SELECT OrderID, ProductID, SUBSTRING(convert(nvarchar, getproductdate, 112),5,2) mon, SUBSTRING(convert(nvarchar, getproductdate, 112),7,2) day
FROM Order_Details OD
WHERE getProductDate <> '1900-01-01 00:00:00.000'";
            DataTable dt = SqlHelper.Query(sql, sqlPs);

            List<string> explodeOrderID = new List<string>();
            List<string> explodeProdID = new List<string>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // MM-dd-yyyy puts the day at characters 3-4, so this tests whether today is the
                // 15th. On the 15th a line qualifies when its day is on or after its month's
                // cutoff, or on days 1-8. On other days it qualifies when its day is from 9 up to
                // one before the cutoff. With cutoff 25: on the 15th, days 25-31 and 1-8;
                // otherwise, days 9-24.
                if (DateTime.Now.ToString("MM-dd-yyyy").Substring(3, 2) == "15")
                {
                    if (Convert.ToInt32(dt.Rows[i]["day"].ToString()) >= dicDate[dt.Rows[i]["mon"].ToString()]
                        || Convert.ToInt32(dt.Rows[i]["day"].ToString()) <= 8)
                    {
                        explodeOrderID.Add(dt.Rows[i]["OrderID"].ToString());
                        explodeProdID.Add(dt.Rows[i]["ProductID"].ToString());
                    }
                }
                else if (Convert.ToInt32(dt.Rows[i]["day"].ToString()) < dicDate[dt.Rows[i]["mon"].ToString()]
                          && Convert.ToInt32(dt.Rows[i]["day"].ToString()) > 8)
                {
                    explodeOrderID.Add(dt.Rows[i]["OrderID"].ToString());
                    explodeProdID.Add(dt.Rows[i]["ProductID"].ToString());
                }
            }

            List<OrdersModel.SettleList> list = new List<OrdersModel.SettleList>();

            for (int i = 0; i < explodeOrderID.Count; i++)
            {
                string sql2 = @"SELECT O.UserID, OD.Price, O.sys_createdate 
FROM Order_Details OD 
LEFT JOIN Orders O ON O.ID=OD.OrderID 
WHERE OD.OrderID = @OrderId 
AND OD.ProductID = @ProductId ";

                List<SqlParameter> sqlPs2 = new List<SqlParameter>();

                sqlPs2.Add(new SqlParameter("@OrderId", explodeOrderID[i]));
                sqlPs2.Add(new SqlParameter("@ProductId", explodeProdID[i]));


                // Reads the line's price and the buyer from the line and its header. Rows[0]
                // assumes the join finds the line.
                DataTable dt2 = SqlHelper.Query(sql2, sqlPs2);
                //購買金額
                decimal price = Convert.ToDecimal(dt2.Rows[0]["Price"]);

                //分紅點數=購買金額
                /*
                 * 先將分紅加到 自己的上層
                 */
                addBonusPoint(dt2.Rows[0]["UserID"].ToString(), explodeProdID[i], price, explodeOrderID[i], dt2.Rows[0]["sys_createdate"].ToString(), list);

                // After the chain is credited, this reads a BonusProfit from the product's
                // Member_BroadCast row with an empty BuyParentUserId. That rate feeds the update
                // below with the same percent-of-price formula.
                string sql3 = @"SELECT BonusProfit FROM Member_BroadCast WHERE BuyParentUserId = '' AND ID = @ProductId ";
                decimal BonusProfit = Convert.ToDecimal(SqlHelper.Query(sql3, sqlPs2).Rows[0]["BonusProfit"].ToString());


                string sql4 = @"UPDATE Member_BonusPoints SET TotalPoint += @multi, SettlePoint += @multi WHERE ID = '' ";

                //分紅加成 = 分紅/100 * 分紅點數
                sqlPs2.Add(new SqlParameter("@multi", (BonusProfit * 0.01m) * price));
                // @multi is BonusProfit percent of the price: rate 5 on price 1000 adds 50 to both
                // TotalPoint and SettlePoint.
                SqlHelper.Query(sql4, sqlPs2);

                //將獲得紅利的訂單們 改成1900 表示已撥過錢
                string sql5 = @"UPDATE Order_Details SET getProductDate = '1900-01-01 00:00:00.000' WHERE OrderID = @OrderId AND ProductID = @ProductId ";
                // Setting getProductDate to the 1900-01-01 value excluded by the first select
                // keeps this line from being settled again. sqlPs2 still holds @OrderId and
                // @ProductId for it.
                SqlHelper.Query(sql5, sqlPs2);
            }

            return list;
        }

        /// <summary>
        /// Subtracts each Member_BonusPoints row's SettlePoint, as accumulated by SettleSchedule
        /// and addBonusPoint, from TotalPoint, then zeroes SettlePoint. For example, TotalPoint 120
        /// with SettlePoint 50 becomes 70 with SettlePoint 0.
        /// </summary>
        public void BonusSchedule()
        {
            /*
             * TotalPoint - SettlePoint 清空無意義的 totalpoint
             */
            string sql2 = @"UPDATE Member_BonusPoints SET TotalPoint -= SettlePoint, SettlePoint = 0 ";
            List<SqlParameter> sqlPs2 = new List<SqlParameter>();

            SqlHelper.Query(sql2, sqlPs2);
        }

        /// <summary>
        /// Credits the ancestors of member ID for one purchased line; ID itself is never credited.
        /// It finds ID's parent, recurses on that parent first and then credits the parent. Credits
        /// therefore run from the top of the chain down, and the list receives the highest ancestor
        /// first. Recursion stops at a member with no parent row or an empty parent ID.
        /// </summary>
        public void addBonusPoint(string ID, string ProductID, decimal price, string OrderID, string createdate, List<OrdersModel.SettleList> list)
        {
            //抓上層分紅
            string sqlMulti = @"
SELECT mm.UserId ,RankID, sb.Name FROM Member mm LEFT JOIN _sys_BasicMember sb ON sb.UserId=mm.UserId WHERE mm.UserId = (SELECT BuyParentUserId FROM Member WHERE UserId = @UserId)";

            List<SqlParameter> sqlPsMulti = new List<SqlParameter>();

            sqlPsMulti.Add(new SqlParameter("@UserId", ID));

            DataTable dtMulti = SqlHelper.Query(sqlMulti, sqlPsMulti);

            string ParentID = "";
            string RankID = "";
            string Name = "";
            //如果有上層
            if (dtMulti.Rows.Count > 0)
            {
                ParentID = dtMulti.Rows[0]["UserId"].ToString();
                RankID = dtMulti.Rows[0]["RankID"].ToString();
                Name = dtMulti.Rows[0]["Name"].ToString();
            }
            //如果有上層
            if (!String.IsNullOrEmpty(ParentID))
            {
                addBonusPoint(ParentID, ProductID, price, OrderID, createdate, list);
            }


            // A parent with rank LV1, or no rank, gets nothing, but the recursion above has
            // already handled its own ancestors.
            if (RankID != "LV1" && RankID != "")
            {
                string sql = @"SELECT BonusProfit FROM Member_BroadCast WHERE BuyParentUserId = @ParentID AND ID = @ProductID ";

                List<SqlParameter> sqlPs = new List<SqlParameter>();

                sqlPs.Add(new SqlParameter("@ParentID", ParentID));
                sqlPs.Add(new SqlParameter("@ProductID", ProductID));

                // The rate comes from the Member_BroadCast row for this parent and product;
                // Rows[0] throws when there is no such row.
                decimal BonusProfit = Convert.ToDecimal(SqlHelper.Query(sql, sqlPs).Rows[0]["BonusProfit"].ToString());
                string sql2 = @"UPDATE Member_BonusPoints SET TotalPoint += @multi, SettlePoint += @multi WHERE ID= @ParentID ";

                sqlPs.Add(new SqlParameter("@multi", (BonusProfit * 0.01m) * price));
                SqlHelper.Query(sql2, sqlPs);

                OrdersModel.SettleList settle = new OrdersModel.SettleList();
                // Same amount as credited to the parent: rate 10 on price 500 gives 50.
                settle.Bonus = (BonusProfit * 0.01m) * price;
                settle.OrderID = OrderID;
                settle.ProductID = ProductID;
                settle.sys_createdate = createdate;
                settle.Name = Name;
                list.Add(settle);
            }


        }

        /// <summary>
        /// Hashes the URL-encoded, lower-cased text with SHA-256 and returns its hex digest. For
        /// example, "A B" is hashed as the bytes of "a+b". UrlEncode leaves only ASCII characters,
        /// so Encoding.Default yields the same bytes as any ASCII-compatible encoding.
        /// </summary>
        public string GetShaString(string str)
        {
            str = HttpUtility.UrlEncode(str).ToLower();
            Byte[] shaBytes = Encoding.Default.GetBytes(str);
            SHA256CryptoServiceProvider Sha256 = new SHA256CryptoServiceProvider();
            Byte[] hashBytes = Sha256.ComputeHash(shaBytes);
            string resStr = String.Empty;

            for (int i = 0; i < hashBytes.Length; i++)
            {
                // X2 writes each byte as two upper-case hex digits, so the 32-byte hash always
                // yields 64 characters.
                resStr = resStr + hashBytes[i].ToString("X2");
            }
            resStr = resStr.ToUpper();
            return resStr;
        }

    }



}
