/*
 * Exposes city and area lookups and the code-definition table as script-callable web methods,
 * following the account service pattern: deserialize the JSON argument, call a controller, return
 * a ResultModel string, and log any exception and convert it to a system error.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Services;
using System.Web.Services;
using Sylavel.Domin.Controller;
using Sylavel.Domin.Models;

namespace Sylavel.WebService
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class CommonService : System.Web.Services.WebService
    {
        /// <summary>
        /// A new city/area controller is created with each service instance.
        /// </summary>
        private ICityAreaController _cityareacontroller = new CityAreaController();
        /// <summary>
        /// The common controller is static, so one instance is shared by every service instance and
        /// every request.
        /// </summary>
        private static ICommonController _commoncontroller = new CommonController();
        #region 縣市區域
        [WebMethod]
        public string GetCity()
        {
            try
            {
                List<City> result = _cityareacontroller.GetCity();
                return ResultModel.OK(result);
            }
            #region 捕獲/紀錄exception (1/2)
            catch (System.Exception ex)
            {
                MyLog.WriteLog(ex.ToString(), "");
                // Every method here logs an empty string in place of the request JSON alongside
                // the exception.
                return ResultModel.SystemError(ex);
            }
            #endregion
        }
        [WebMethod]
        public string GetArea(string Json)
        {
            try
            {
                CommonModel.GetArea data = Newtonsoft.Json.JsonConvert.DeserializeObject<CommonModel.GetArea>(Json);
                // Only the CityID field of the request is used.
                List<Area> result = _cityareacontroller.GetArea(data.CityID);
                return ResultModel.OK(result);
            }
            #region 捕獲/紀錄exception (1/2)
            catch (System.Exception ex)
            {
                MyLog.WriteLog(ex.ToString(), "");
                return ResultModel.SystemError(ex);
            }
            #endregion
        }
        #endregion
        #region 代碼檔vCodeDef
        [WebMethod]
        public string CreateCodeDef(string Json)
        {
            try
            {
                CodeDefModel.CreateCodeDef data = Newtonsoft.Json.JsonConvert.DeserializeObject<CodeDefModel.CreateCodeDef>(Json);
                // Any nonzero return from SetCreateCodeDef counts as success; zero yields a system
                // error with the message 失敗.
                int result = _commoncontroller.SetCreateCodeDef(data);
                if (result != 0)
                {
                    return ResultModel.OK();
                }
                return ResultModel.SystemError("失敗");
            }
            #region 捕獲/紀錄exception (1/2)
            catch (System.Exception ex)
            {
                MyLog.WriteLog(ex.ToString(), "");
                return ResultModel.SystemError(ex);
            }
            #endregion
        }
        [WebMethod]
        public string GetCodeDefData(string Json)
        {
            try
            {
                CodeDefModel.GetCodeDefData data = Newtonsoft.Json.JsonConvert.DeserializeObject<CodeDefModel.GetCodeDefData>(Json);
                // The rows returned for the ID are materialized into a list, so the caller
                // receives every match.
                List<CodeDef> result = _commoncontroller.GetCodeDef(data.ID).ToList<CodeDef>();
                return ResultModel.OK(result);
            }
            #region 捕獲/紀錄exception (1/2)
            catch (System.Exception ex)
            {
                MyLog.WriteLog(ex.ToString(), "");
                return ResultModel.SystemError(ex);
            }
            #endregion
        }
        [WebMethod]
        public string DeleteCodeDef(string Json)
        {
            try
            {
                CodeDefModel.DeleteCodeDef data = Newtonsoft.Json.JsonConvert.DeserializeObject<CodeDefModel.DeleteCodeDef>(Json);
                // Deletion is a soft delete: the first row matching the ID is fetched, its
                // sys_Status set to 0 and the row written back through Update_CodeDef instead of
                // being removed.
                CodeDef result = _commoncontroller.GetCodeDef(data.ID).ToList<CodeDef>().FirstOrDefault();
                if (result == null)
                {
                    // A missing row returns error code 1001 with 找不到此資料 followed by the ID, e.g.
                    // an ID of 42 gives 找不到此資料42.
                    return ResultModel.Error("1001", "找不到此資料" + data.ID);
                }
                result.sys_Status = 0;
                int dbresult = _commoncontroller.Update_CodeDef(result);
                if (dbresult != 0)
                {
                    return ResultModel.OK();
                }
                return ResultModel.SystemError("失敗");
            }
            #region 捕獲/紀錄exception (1/2)
            catch (System.Exception ex)
            {
                MyLog.WriteLog(ex.ToString(), "");
                return ResultModel.SystemError(ex);
            }
            #endregion
        }
        [WebMethod]
        public string GetCodeDef(string Json)
        {
            try
            {
                CodeDefModel.GetCodeDef data = Newtonsoft.Json.JsonConvert.DeserializeObject<CodeDefModel.GetCodeDef>(Json);
                // This overload takes the whole GetCodeDef model rather than an ID and returns a
                // count plus data, which are passed to ResultModel.OK as two arguments.
                var result = _commoncontroller.GetCodeDef(data);
                return ResultModel.OK(result.ResultCount, result.Data);
            }
            #region 捕獲/紀錄exception (1/2)
            catch (System.Exception ex)
            {
                MyLog.WriteLog(ex.ToString(), "");
                return ResultModel.SystemError(ex);
            }
            #endregion
        }
        #endregion
    }
}
