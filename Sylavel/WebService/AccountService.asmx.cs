/*
 * Exposes account operations as script-callable web methods: each one deserializes its JSON
 * argument with Newtonsoft.Json into an AccountModel type, delegates to the account controller,
 * and returns a ResultModel string, logging any exception through MyLog and turning it into a
 * system error result.
 */
using System.Web.Script.Services;
using System.Web.Services;
using Sylavel.Domin.Models;
using Sylavel.Domin.Controller;

namespace Sylavel.WebService
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class AccountService : System.Web.Services.WebService
    {
        private IAccountController _accountcontroller = new AccountController();

        protected string GetIPAddress()
        {
            System.Web.HttpContext context = System.Web.HttpContext.Current;
            string sIPAddress = context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
            if (string.IsNullOrEmpty(sIPAddress))
            {
                return context.Request.ServerVariables["REMOTE_ADDR"];
            }
            else
            {
                string[] ipArray = sIPAddress.Split(new[] { ',' });
                return ipArray[0];
            }

        }
        [WebMethod]
        public string CheckHaveAccount(string Json)
        {
            try
            {
                AccountModel.CheckHaveAccount data = Newtonsoft.Json.JsonConvert.DeserializeObject<AccountModel.CheckHaveAccount>(Json);
                // The fixed string "1,2,3,D" is passed to GetAccount unchanged; a null result is
                // reported as an error with an empty code and a null message.
                var result = _accountcontroller.GetAccount(data.Account, "1,2,3,D");
                if (result == null)
                {
                    return ResultModel.Error("", null);
                }
                return ResultModel.OK(result, "");
            }
            #region 捕獲/紀錄exception (1/2)
            catch (System.Exception ex)
            {
                // The raw request JSON is logged with the exception here, while Register and
                // InitAccount log an empty string instead.
                MyLog.WriteLog(ex.ToString(), Json);
                return ResultModel.SystemError(ex);
            }
            #endregion
        }
        [WebMethod]
        public string Register(string Json)
        {
            try
            {
                AccountModel.Register data = Newtonsoft.Json.JsonConvert.DeserializeObject<AccountModel.Register>(Json);
                // The account is registered with the fixed arguments "2" and "USER"; any nonzero
                // return counts as success and zero is reported as a system error with the message
                // 失敗.
                int result = _accountcontroller.SetRegister(data, "2", "USER");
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
        public string InitAccount()
        {
            try
            {
                bool validate = _accountcontroller.validateInit();
                // Initialization runs only when validateInit returns true, yet OK is returned in
                // both cases, so callers cannot tell whether anything was created.
                if (validate)
                {
                    _accountcontroller.InitAccount();
                }
                return ResultModel.OK();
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
        public string Login(string Json)
        {
            try
            {
                AccountModel.Login data = Newtonsoft.Json.JsonConvert.DeserializeObject<AccountModel.Login>(Json);
                // Unlike the Login page, the address passed here comes from GetIPAddress, so a
                // forwarded-for value takes precedence over the connection address.
                AccountViewModel.UserInfo result = _accountcontroller.Login(data, GetIPAddress());
                return ResultModel.OK(result);
            }
            #region 捕獲/紀錄exception (1/2)
            catch (MySystemException ex)
            {
                #region 紀錄Log
                // A MySystemException is treated as a login error: it is logged under the [登入錯誤]
                // tag and returned as an error result rather than a system error.
                MyLog.WriteLog(ResultModel.Error(ex), "", "[登入錯誤]");
                #endregion
                return ResultModel.Error(ex);
            }
            catch (System.Exception ex)
            {
                MyLog.WriteLog(ex.ToString(), "");
                return ResultModel.SystemError(ex);
            }
            #endregion
        }   
        [WebMethod]
        public string GetLoginLog(string Json)
        {
            try {
                AccountModel.GetLoginLog data = Newtonsoft.Json.JsonConvert.DeserializeObject<AccountModel.GetLoginLog>(Json);
                var result = _accountcontroller.GetLoginLog(data);
                // The response pairs ResultCount with Data converted to a list of LoginLog
                // entries.
                return ResultModel.OK(result.ResultCount, result.Data.ToList<AccountViewModel.LoginLog>());
            }
            #region 捕獲/紀錄exception (1/2)
            catch (System.Exception ex)
            {
                MyLog.WriteLog(ex.ToString(), Json);
                return ResultModel.SystemError(ex);
            }
            #endregion
        }    
        [WebMethod]
        public string UpdateUserImage(string Json)
        {
            try
            {
                AccountModel.UpdateUserImage data = Newtonsoft.Json.JsonConvert.DeserializeObject<AccountModel.UpdateUserImage>(Json);
                // As with Register, any nonzero return from Update_MemberImage is treated as
                // success.
                int result = _accountcontroller.Update_MemberImage(data);
                if (result != 0)
                {
                    return ResultModel.OK();
                }
                return ResultModel.SystemError("失敗");
            }
            #region 捕獲/紀錄exception (1/2)
            catch (System.Exception ex)
            {
                MyLog.WriteLog(ex.ToString(), Json);
                return ResultModel.SystemError(ex);
            }
            #endregion
        }     
    }
}
