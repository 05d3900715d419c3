/*
 * Exposes order operations as ASMX web methods that script callers can also reach. Each method
 * takes a JSON string, deserializes it into an order request model, calls the orders controller
 * and wraps the answer in a ResultModel string. Create returns the new order ID, read methods map
 * DataTables to typed rows, and update-style methods judge success by a nonzero count or pass a
 * bool through. All methods except GetShaString catch exceptions, log them with the raw JSON and
 * return a system-error result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using Sylavel.Domin.Models;
using Sylavel.Domin.Controller;
using Newtonsoft.Json;
using static Sylavel.Domin.Models.OrdersModel;
using static Sylavel.Domin.Models.MemberModel;
using System.Web.Services.Description;

namespace Sylavel.WebService
{
    /// <summary>
    /// OrderService 的摘要描述
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class OrderService : System.Web.Services.WebService
    {
        /// <summary>
        /// Each service instance creates its own orders controller, and every method uses this
        /// field.
        /// </summary>
        IOrdersController _ordersController = new OrdersController();

        [WebMethod]
        public string Create(string Json)
        {
            try
            {
                CreateOrders _obj = (CreateOrders)JsonConvert.DeserializeObject(Json, typeof(CreateOrders));
                var orderid = _ordersController.SetCreateOrders(_obj);
                // An empty string from the controller signals failure, and any other value is
                // returned as the new order ID.
                if (orderid != "")
                    return ResultModel.OK(orderid, "");
                else
                    return ResultModel.SystemError("失敗", null);
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), Json);
                return ResultModel.SystemError(_Exception, null);
            }
        }

        [WebMethod]
        public string GetOrder(string Json)
        {
            try
            {
                GetOrders _obj = (GetOrders)JsonConvert.DeserializeObject(Json, typeof(GetOrders));
                // Permission is read from the request body, and both branches call GetOrders with
                // the same model.
                if (_obj.Permission == "Administrator" || _obj.Permission == "Admin")
                {
                    var ret = _ordersController.GetOrders(_obj);
                    // The total count and the rows are returned together.
                    return ResultModel.OK(ret.ResultCount,ret.Data, "");
                }
                else
                {
                    var ret = _ordersController.GetOrders(_obj);
                    return ResultModel.OK(ret.ResultCount, ret.Data, "");
                }
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), Json);
                return ResultModel.SystemError(_Exception, null);
            }
        }



        [WebMethod]
        public string BuyListGetOrder(string Json)
        {
            try
            {
                OrderID _obj = (OrderID)JsonConvert.DeserializeObject(Json, typeof(OrderID));
                // Rows are mapped to Orders, and only the first is returned; no match gives an OK
                // result with null data.
                var ret = _ordersController.BuyListGetOrder(_obj).ToList<Orders>().FirstOrDefault();
                return ResultModel.OK(ret, "");


            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), Json);
                return ResultModel.SystemError(_Exception, null);
            }
        }

        [WebMethod]
        public string BuyListGetOrder_Details(string Json)
        {
            try
            {
                OrderID _obj = (OrderID)JsonConvert.DeserializeObject(Json, typeof(OrderID));

                DataTable _dataTable = _ordersController.BuyListGetOrder_Details(_obj);

                List<Order_Details> models = new List<Order_Details>();
                // The list created on the line above is replaced by the mapped rows.
                models = _dataTable.ToList<Order_Details>();

                return ResultModel.OK(models, "");
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), Json);
                return ResultModel.SystemError(_Exception, null);
            }
        }

        [WebMethod]
        public string SetFreightData(string Json)
        {
            try
            {
                SetFreightData _obj = (SetFreightData)JsonConvert.DeserializeObject(Json, typeof(SetFreightData));
                // The bool is returned as data whether it is true or false, so callers must read
                // the data to learn whether the update took effect.
                bool ret = _ordersController.SetFreightData(_obj);
                return ResultModel.OK(ret, "");
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), Json);
                return ResultModel.SystemError(_Exception, null);
            }
        }

        [WebMethod]
        public string GetFreightData(string Json)
        {
            try
            {
                GetnSetFreight _obj = (GetnSetFreight)JsonConvert.DeserializeObject(Json, typeof(GetnSetFreight));
                // Only the first freight row is returned, or null when there is none.
                var ret = _ordersController.GetFreightData(_obj).ToList<FreightInfo>().FirstOrDefault();
                return ResultModel.OK(ret, "");
            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), Json);
                return ResultModel.SystemError(_Exception, null);
            }
        }

        [WebMethod]
        public string ClientGetProduct(string Json)
        {
            try
            {
                OrderIDnProductID _obj = (OrderIDnProductID)JsonConvert.DeserializeObject(Json, typeof(OrderIDnProductID));
                // A nonzero return counts as success, and zero is reported as a generic system
                // error.
                int ret = _ordersController.ClientGetProduct(_obj);
                if (ret != 0)
                    return ResultModel.OK(null, "");
                else
                    return ResultModel.SystemError("失敗", null);

            }
            catch (Exception _Exception)
            {
                MyLog.WriteLog(_Exception.ToString(), Json);
                return ResultModel.SystemError(_Exception, null);
            }
        }

        [WebMethod]
        public string GetShaString(string Json)
        {
            // With no try/catch here, a parse failure or controller error is raised to the
            // web-service runtime instead of becoming a ResultModel error.
            Ecpay _obj = (Ecpay)JsonConvert.DeserializeObject(Json, typeof(Ecpay));

            // The controller computes the checksum from encstring alone, and it is returned as
            // data.
            var GetShaCheckSum = _ordersController.GetShaString(_obj.encstring);
            return ResultModel.OK(GetShaCheckSum, "");
        }
    }
}
