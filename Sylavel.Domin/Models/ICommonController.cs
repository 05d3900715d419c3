/*
 * Declares user info, role menus, page permission checks, and code definition queries and writes.
 */
using System.Collections.Generic;
namespace Sylavel.Domin.Models
{
    public interface ICommonController
    {
        CommonModel.UserInfo GetUserInfo(string Account, string status = "1");
        List<_sys_Pages> GetMenu(string RoleID);
        _sys_Pages CheckPagePermission(string Url, string RoleID);
        SqlResultModel GetCodeDef(CodeDefModel.GetCodeDef Jobj);
        /// <summary>
        /// The three GetCodeDef overloads differ only in their parameters: a request model, one
        /// sysid, or a CodeID and CodeType pair.
        /// </summary>
        System.Data.DataTable GetCodeDef(string sysid);
        CodeDef GetCodeDef(string CodeID, string CodeType);
        int SetCreateCodeDef(CodeDefModel.CreateCodeDef Jlist);
        int Update_CodeDef(CodeDef fam);
    }
}
