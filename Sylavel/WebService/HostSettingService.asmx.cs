/*
 * Exposes page, role, role-binding and member administration as ASMX web methods, which the
 * ScriptService attribute also makes callable from script. Each method takes a JSON string and
 * deserializes it with Newtonsoft into a nested HostSettingModel type, or AccountModel.Register
 * for member creation. It passes the model or one of its fields to a controller and wraps the
 * outcome in a string built by ResultModel. Writes treat a nonzero controller return as success.
 * Reads return either the data alone or a count plus data. Exceptions are logged through MyLog and
 * returned as a system error instead of being rethrown.
 */
using System;
using System.Web;
using System.Web.Services;
using Sylavel.Domin.Models;
using Sylavel.Domin.Controller;
using System.Linq;
using Newtonsoft.Json;

namespace Sylavel.WebService
{
    /// <summary>
    /// HostSettingService 的摘要描述
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class HostSettingService : System.Web.Services.WebService
    {
        /// <summary>
        /// Created with each service instance. Every method except CreateMember goes through this
        /// controller.
        /// </summary>
        private IHostSettingController _hostsettingcontroller = new HostSettingController();
        /// <summary>
        /// Used only by CreateMember, which registers through the account controller instead of the
        /// host setting controller.
        /// </summary>
        private IAccountController _accountcontroller = new AccountController();

        #region 頁面設定

        /// <summary>
        /// 建立頁面
        /// </summary>
        [WebMethod]
        public String CreatePage(string Json)
        {
            // Malformed JSON, null dereferences and controller failures all end up in the catch
            // below. The caller therefore gets a ResultModel string rather than an unhandled
            // fault.
            try
            {
                // If the JSON does not fit HostSettingModel.CreatePage, DeserializeObject throws,
                // and the raw text is logged by the catch.
                var m = JsonConvert.DeserializeObject<HostSettingModel.CreatePage>(Json);
                var ret = _hostsettingcontroller.SetCreatePage(m);
                // Only zero counts as failure. Any other value, including a negative one, is
                // reported as OK; for example, 1 gives OK and 0 gives SystemError("失敗").
                if (ret != 0)
                    return ResultModel.OK();
                else
                    return ResultModel.SystemError("失敗");
            }
            catch (Exception e)
            {
                // Logs the raw request JSON next to the exception text, so the failing input is
                // kept. Several methods below log an empty string instead.
                MyLog.WriteLog(e.ToString(), Json);
                // Uses the SystemError overload that takes the exception, unlike the string
                // overload used when the controller returns zero.
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 取得父層頁面
        /// </summary>
        [WebMethod]
        public String GetParentPage()
        {
            try
            {
                // Passes an empty string as the argument. GetSubPages calls the same controller
                // method with a ParentId supplied by the client.
                var ret = _hostsettingcontroller.GetParentPage("");
                // The one-argument OK wraps whatever the controller returned, without a separate
                // count.
                return ResultModel.OK(ret);
            }
            catch (Exception e)
            {
                // This method has no request input, so the second log argument is empty.
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 取得子頁面
        /// </summary>
        [WebMethod]
        public String GetSubPages(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.GetSubPages>(Json);
                // Reuses GetParentPage with the client's ParentId. If the JSON is "null", m is
                // null, and this line throws NullReferenceException, which the catch handles.
                var ret = _hostsettingcontroller.GetParentPage(m.ParentId);
                return ResultModel.OK(ret);
            }
            catch (Exception e)
            {
                // The request JSON is not logged here, so the input that caused the failure is not
                // recorded.
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 取得頁面
        /// </summary>
        [WebMethod]
        public String GetPages(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.GetPages>(Json);
                var ret = _hostsettingcontroller.GetPages(m);
                // The two-argument OK returns the controller's ResultCount together with its Data,
                // so a paged list can report a total alongside its rows.
                return ResultModel.OK(ret.ResultCount, ret.Data);
            }
            catch (Exception e)
            {
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 取得頁面資訊
        /// </summary>
        [WebMethod]
        public String GetPageData(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.GetPageData>(Json);
                // Only the first match is kept. When nothing matches, FirstOrDefault yields null
                // and null is passed to OK, whereas DeletePage returns a 1001 error in that case.
                var ret = _hostsettingcontroller.GetPageData_ID(m.ID).FirstOrDefault();
                return ResultModel.OK(ret);
            }
            catch (Exception e)
            {
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 刪除頁面
        /// </summary>
        [WebMethod]
        public String DeletePage(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.DeletePage>(Json);
                // Looks up the record the same way GetPageData does, so the record can be changed
                // and written back rather than removed.
                var page = _hostsettingcontroller.GetPageData_ID(m.ID).FirstOrDefault();
                // A missing record returns error code "1001" with the ID appended to the message.
                // For example, ID 42 gives "找不到此資料42".
                if (page == null)
                    return ResultModel.Error("1001", "找不到此資料" + m.ID);
                // Sets Status to "0" on the loaded entity instead of deleting it. The change takes
                // effect only through the Update_Page call that follows.
                page.Status = "0";
                // A zero return is reported as "失敗" even though the record was found.
                var ret = _hostsettingcontroller.Update_Page(page);
                if (ret != 0)
                    return ResultModel.OK();
                else
                    return ResultModel.SystemError("失敗");
            }
            catch (Exception e)
            {
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 取得頁面有綁定的權限
        /// </summary>
        [WebMethod]
        public String GetRoleByPage(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.GetRoleByPage>(Json);
                // Only PageID from the request is passed to the controller; any other fields in
                // the JSON are ignored.
                var ret = _hostsettingcontroller.GetRoleByPage(m.PageID);
                return ResultModel.OK(ret);
            }
            catch (Exception e)
            {
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 頁面綁定權限
        /// </summary>
        [WebMethod]
        public String CreatePageRole(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.CreatePageRole>(Json);
                // The whole request model goes to the controller. This endpoint adds no duplicate
                // or existence checks of its own.
                var ret = _hostsettingcontroller.SetCreatePageRole(m);
                if (ret != 0)
                    return ResultModel.OK();
                else
                    return ResultModel.SystemError("失敗");
            }
            catch (MySystemException e)
            {
                // C# requires MySystemException, a derived type, to be caught before Exception.
                // Its handling here is the same as the general catch below.
                MyLog.WriteLog(e.ToString(), Json);
                return ResultModel.SystemError(e);
            }
            catch (Exception e)
            {
                MyLog.WriteLog(e.ToString(), Json);
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 頁面解除綁定權限
        /// </summary>
        [WebMethod]
        public String DeletePageRole(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.DeletePageRole>(Json);
                // The unbinding is handed to the controller as a whole model. As with the other
                // writes, a zero return is reported as "失敗".
                var ret = _hostsettingcontroller.SetDeletePageRole(m);
                if (ret != 0)
                    return ResultModel.OK();
                else
                    return ResultModel.SystemError("失敗");
            }
            catch (Exception e)
            {
                // Logs the request JSON, like CreatePageRole, so the failing binding can be
                // identified.
                MyLog.WriteLog(e.ToString(), Json);
                return ResultModel.SystemError(e);
            }
        }
        #endregion

        #region 權限設定
        /// <summary>
        /// 建立權限
        /// </summary>
        [WebMethod]
        public String CreateRole(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.CreateRole>(Json);
                // The new role goes to the controller as a whole model. This endpoint does not
                // validate it first.
                var ret = _hostsettingcontroller.SetCreateRole(m);
                if (ret != 0)
                    return ResultModel.OK();
                else
                    return ResultModel.SystemError("失敗");
            }
            catch (Exception e)
            {
                // The request JSON is logged with the exception.
                MyLog.WriteLog(e.ToString(), Json);
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 取得權限
        /// </summary>
        [WebMethod]
        public String GetRoles(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.GetRoles>(Json);
                // Unlike GetRoleData, the whole GetRoles model is passed, and the result is
                // returned as count plus data.
                var ret = _hostsettingcontroller.GetRoles(m);
                return ResultModel.OK(ret.ResultCount, ret.Data);
            }
            catch (Exception e)
            {
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 取得權限資訊
        /// </summary>
        [WebMethod]
        public String GetRoleData(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.GetRoleData>(Json);
                // Materializes the matches as a list of _sys_Roles before taking the first. With
                // no match, null is passed to OK rather than an error.
                var ret = _hostsettingcontroller.GetRoleData_ID(m.ID).ToList<_sys_Roles>().FirstOrDefault();
                return ResultModel.OK(ret);
            }
            catch (Exception e)
            {
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 刪除權限
        /// </summary>
        [WebMethod]
        public String DeleteRole(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.DeleteRole>(Json);
                // Uses the same lookup as GetRoleData, so the record can be changed in place.
                var role = _hostsettingcontroller.GetRoleData_ID(m.ID).ToList<_sys_Roles>().FirstOrDefault();
                // Mirrors DeletePage: code "1001" with the requested ID appended when nothing is
                // found.
                if (role == null)
                    return ResultModel.Error("1001", "找不到此資料" + m.ID);
                // Deletion here only sets Status to "0" on the loaded role. Update_Role then
                // receives the changed object.
                role.Status = "0";
                // Zero from Update_Role is reported as "失敗" even though the role existed.
                var ret = _hostsettingcontroller.Update_Role(role);
                if (ret != 0)
                    return ResultModel.OK();
                else
                    return ResultModel.SystemError("失敗");
            }
            catch (Exception e)
            {
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }
        #endregion

        #region 權限與權限管理

        /// <summary>
        /// 權限固定的選單
        /// </summary>
        [WebMethod]
        public String CreateRolePage(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.CreateRolePage>(Json);
                // The role-to-page link is created through the controller with the whole request
                // model.
                var ret = _hostsettingcontroller.SetCreateRolePage(m);
                if (ret != 0)
                    return ResultModel.OK();
                else
                    return ResultModel.SystemError("失敗");
            }
            catch (Exception e)
            {
                // The request JSON is logged with the exception.
                MyLog.WriteLog(e.ToString(), Json);
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 權限下所有選單
        /// </summary>
        [WebMethod]
        public String GetRolePages(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.GetRolePages>(Json);
                // Returns count plus data, matching the other list endpoints GetPages, GetRoles,
                // GetRoleAccount and GetMember.
                var ret = _hostsettingcontroller.GetRolePages(m);
                return ResultModel.OK(ret.ResultCount, ret.Data);
            }
            catch (Exception e)
            {
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 權限刪除選單
        /// </summary>
        [WebMethod]
        public String DeleteRolePage(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.DeleteRolePage>(Json);
                // Removes the link through the controller. Unlike DeletePage and DeleteRole, this
                // method does not look up a record or set Status first.
                var ret = _hostsettingcontroller.SetDeleteRolePage(m);
                if (ret != 0)
                    return ResultModel.OK();
                else
                    return ResultModel.SystemError("失敗");
            }
            catch (Exception e)
            {
                // The request JSON is not logged here.
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }
        #endregion

        #region 權限與帳號設定
        /// <summary>
        /// 權限綁定帳號
        /// </summary>
        [WebMethod]
        public String CreateRoleAccount(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.CreateRoleAccount>(Json);
                // The whole request model goes to the controller to bind the account to the role.
                var ret = _hostsettingcontroller.SetCreateRoleAccount(m);
                if (ret != 0)
                    return ResultModel.OK();
                else
                    return ResultModel.SystemError("失敗");
            }
            catch (Exception e)
            {
                // The request JSON is logged with the exception.
                MyLog.WriteLog(e.ToString(), Json);
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 取得權限下的帳號
        /// </summary>
        [WebMethod]
        public String GetRoleAccount(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.GetRoleAccount>(Json);
                // Returns the controller's ResultCount and Data as a pair.
                var ret = _hostsettingcontroller.GetRoleAccount(m);
                return ResultModel.OK(ret.ResultCount, ret.Data);
            }
            catch (Exception e)
            {
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 權限刪除帳號
        /// </summary>
        [WebMethod]
        public String DeleteRoleAccount(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.DeleteRoleAccount>(Json);
                // Unbinding is done entirely by the controller; a zero return becomes "失敗".
                var ret = _hostsettingcontroller.SetDeleteRoleAccount(m);
                if (ret != 0)
                    return ResultModel.OK();
                else
                    return ResultModel.SystemError("失敗");
            }
            catch (Exception e)
            {
                // The request JSON is not logged here.
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 取得帳號有綁定的權限
        /// </summary>
        [WebMethod]
        public String GetAccountForRole(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.GetAccountForRole>(Json);
                // The whole model is passed, and the result is wrapped with the one-argument OK,
                // without a count.
                var ret = _hostsettingcontroller.GetAccountForRole(m);
                return ResultModel.OK(ret);
            }
            catch (Exception e)
            {
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }
        #endregion

        #region 會員管理
        /// <summary>
        /// 建立會員
        /// </summary>
        [WebMethod]
        public String CreateMember(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<AccountModel.Register>(Json);
                // Registers through the account controller, passing the fixed arguments "1" and
                // "USER" along with the deserialized registration model.
                var ret = _accountcontroller.SetRegister(m,"1","USER");
                if (ret != 0)
                    return ResultModel.OK();
                else
                    return ResultModel.SystemError("失敗");
            }
            catch (Exception e)
            {
                // The registration JSON is not logged, so only the exception text is recorded.
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 取得會員
        /// </summary>
        [WebMethod]
        public String GetMember(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.GetMember>(Json);
                // Returns the controller's ResultCount and Data as a pair, like the other list
                // endpoints.
                var ret = _hostsettingcontroller.GetMember(m);
                return ResultModel.OK(ret.ResultCount, ret.Data);
            }
            catch (Exception e)
            {
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 修改會員
        /// </summary>
        [WebMethod]
        public String UpdateMember(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.UpdateMember>(Json);
                // The whole update model goes to the controller; a zero return becomes "失敗".
                var ret = _hostsettingcontroller.SetUpdateMember(m);
                if (ret != 0)
                    return ResultModel.OK();
                else
                    return ResultModel.SystemError("失敗");
            }
            catch (Exception e)
            {
                // The request JSON is logged with the exception.
                MyLog.WriteLog(e.ToString(), Json);
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 取得會員資訊
        /// </summary>
        [WebMethod]
        public String GetMemberData(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.GetMemberData>(Json);
                // Looks up by UserId, materializes the matches as a list of
                // AccountViewModel.UserInfo, and keeps the first. With no match, null is passed to
                // OK.
                var ret = _hostsettingcontroller.GetMember_Uid(m.UserId).ToList<AccountViewModel.UserInfo>().FirstOrDefault();
                return ResultModel.OK(ret);
            }
            catch (Exception e)
            {
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 刪除會員
        /// </summary>
        [WebMethod]
        public String DeleteMember(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.DeleteMember>(Json);
                // Hands the whole request to SetDeleteAccount. Unlike DeletePage and DeleteRole,
                // there is no lookup, "1001" not-found response or Status change in this method.
                var ret = _hostsettingcontroller.SetDeleteAccount(m);
                if (ret != 0)
                    return ResultModel.OK();
                else
                    return ResultModel.SystemError("失敗");
            }
            catch (Exception e)
            {
                MyLog.WriteLog(e.ToString(), "");
                // The request JSON is not logged here.
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 修改密碼
        /// </summary>
        [WebMethod]
        public String ChangePassword(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.ChangePassword>(Json);
                // The whole ChangePassword model goes to the controller, which decides what is
                // checked and stored. Only a nonzero result is reported as OK.
                var ret = _hostsettingcontroller.ChangePassword(m);
                if (ret != 0)
                    return ResultModel.OK();
                else
                    return ResultModel.SystemError("失敗");
            }
            catch (Exception e)
            {
                // The request JSON is not logged here.
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 啟用停用會員
        /// </summary>
        [WebMethod]
        public String ChangeMemberEnabled(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.ChangeMemberEnabled>(Json);
                // The enable or disable request is passed whole to the controller.
                var ret = _hostsettingcontroller.ChangeMemberEnabled(m);
                if (ret != 0)
                    return ResultModel.OK();
                else
                    return ResultModel.SystemError("失敗");
            }
            catch (Exception e)
            {
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 更改會員權限
        /// </summary>
        [WebMethod]
        public String ChangeRole(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.ChangeRole>(Json);
                // The role change is passed whole to the controller; a zero return becomes "失敗".
                var ret = _hostsettingcontroller.ChangeRole(m);
                if (ret != 0)
                    return ResultModel.OK();
                else
                    return ResultModel.SystemError("失敗");
            }
            catch (Exception e)
            {
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 取得會員權限
        /// </summary>
        [WebMethod]
        public String GetRoleByMember(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.GetRoleByMember>(Json);
                // Only UserId is sent. A null m from "null" JSON throws NullReferenceException,
                // which the catch handles.
                var ret = _hostsettingcontroller.GetRoleByMember(m.UserId);
                return ResultModel.OK(ret);
            }
            catch (Exception e)
            {
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        /// <summary>
        /// 取得會員狀態
        /// </summary>
        [WebMethod]
        public String GetStatusByMember(string Json)
        {
            try
            {
                var m = JsonConvert.DeserializeObject<HostSettingModel.GetStatusByMember>(Json);
                // Only UserId is used. The controller's result is returned unchanged through the
                // one-argument OK.
                var ret = _hostsettingcontroller.GetStatusByMember(m.UserId);
                return ResultModel.OK(ret);
            }
            catch (Exception e)
            {
                MyLog.WriteLog(e.ToString(), "");
                return ResultModel.SystemError(e);
            }
        }

        #endregion
    }
}
