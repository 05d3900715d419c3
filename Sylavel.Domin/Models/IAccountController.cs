/*
 * Declares account lookup, initialisation, registration, IP-aware login, login-log reads and
 * member image updates.
 */
using static Sylavel.Domin.Models.AccountViewModel;
using static Sylavel.Domin.Models.AccountModel;

namespace Sylavel.Domin.Models
{
    public interface IAccountController
    {
        UserInfo GetAccount(string Account, string status = "1");
        bool validateInit();
        int InitAccount();
        int SetRegister(Register model, string status, string Role = "USER");
        /// <summary>
        /// Differs from the other SetRegister only in parameter order and return type, because C#
        /// cannot overload on return type alone.
        /// </summary>
        string SetRegister(string status, Register model, string Role = "USER");
        UserInfo Login(Login model, string IPAddress);
        LoginLog GetLoginLog(string Account);
        SqlResultModel GetLoginLog(GetLoginLog Jobj);
        int Update_MemberImage(UpdateUserImage fam);
    }
}
