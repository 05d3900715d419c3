/*
 * Declares order creation, lookups by ID, supplier or franchisee, status changes, Excel upload,
 * freight data, settlement listing, and string helpers for dates and SHA text.
 */
using static Sylavel.Domin.Models.OrdersModel;
using System.Collections.Generic;
using System.Data;


namespace Sylavel.Domin.Models
{
    public interface IOrdersController
    {
        /// <summary>
        /// Unlike the other writes, creation returns a string instead of an int.
        /// </summary>
        string SetCreateOrders(CreateOrders Jlist);
        DataTable GetOrders_ID(string ID);
        SqlResultModel GetOrders(GetOrders Jobj);
        SqlResultModel GetOrders_BySupplier(GetOrders Jobj);
        SqlResultModel GetOrders_ByFranchisee(GetOrders Jobj);
        int Change_OrderStatus(string ID, string UserName, string Status);

        UploadResult UploadExcel(UploadFiles Jlist);

        /// <summary>
        /// Parses a string to a DateTime; this method, ViewAuth and GetShaString are string helpers
        /// rather than order queries.
        /// </summary>
        System.DateTime DateTimeB2C(string bkstr);
        string ViewAuth(string Account);
        bool SetFreightData(OrdersModel.SetFreightData model);
        DataTable GetFreightData(GetnSetFreight model);
        DataTable BuyListGetOrder(OrderID model);
        DataTable BuyListGetOrder_Details(OrderID model);
        DataTable OrderListGetOrder_Details(OrderIDnSupplierID Json);
        SqlResultModel OrderList_GetOrders(OrdersModel.GetOrders Jobj);
        DataTable GetOrders_Status(OrderIDnSupplierID model);
        DataTable ExcelRecord(ExcelID model);
        int ClientGetProduct(OrderIDnProductID model);
        List<SettleList> SettleSchedule();
        string GetShaString(string str);
    }
}
