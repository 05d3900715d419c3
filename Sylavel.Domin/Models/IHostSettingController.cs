/*
 * Declares admin operations on pages, roles, role-to-account links and members. Queries take an
 * Id, a name or a request model and return SqlResultModel, DataTable, lists or strings. Every
 * create, update, delete and change method returns an int.
 */
using System.Collections.Generic;
using System.Data;
using static Sylavel.Domin.Models.HostSettingModel;
using static Sylavel.Domin.Models.HostSettingViewModel;

namespace Sylavel.Domin.Models
{
    public interface IHostSettingController
    {
        //頁面管理
        int SetCreatePage(CreatePage Jlist);
        int SetCreatePageRole(CreatePageRole Jlist);
        int SetDeletePageRole(DeletePageRole Jlist);
        List<GetPage> GetParentPage(string parentId = "");
        SqlResultModel GetPages(GetPages Jobj);
        List<_sys_Pages> GetPageData_ID(string Id);
        DataTable GetRoleByPage(string PageID);
        int Update_Page(_sys_Pages fam);

        //角色管理
        int SetCreateRole(CreateRole Jlist);
        SqlResultModel GetRoles(GetRoles Jobj);
        /// <summary>
        /// status defaults to "1", as in the account and common lookups; calls made through this
        /// interface use the default written here.
        /// </summary>
        string GetRoleId(string Name, string status = "1");
        DataTable GetRoleData_ID(string Id);
        int Update_Role(_sys_Roles fam);
        SqlResultModel GetRolePages(GetRolePages Jobj);
        int SetCreateRolePage(CreateRolePage Jlist);
        int SetDeleteRolePage(DeleteRolePage Jlist);

        //管理帳號管理
        SqlResultModel GetRoleAccount(GetRoleAccount Jobj);
        DataTable GetAccountForRole(GetAccountForRole Jobj);
        int SetCreateRoleAccount(CreateRoleAccount Jlist);
        int SetDeleteRoleAccount(DeleteRoleAccount Jlist);

        //前台會員管理
        SqlResultModel GetMember(GetMember Jobj);
        DataTable GetMember_Uid(string UserId);
        int SetUpdateMember(UpdateMember Jlist);
        int SetDeleteAccount(DeleteMember Jlist);
        int ChangePassword(ChangePassword Jlist);
        int ChangeMemberEnabled(ChangeMemberEnabled Jlist);
        int ChangeRole(ChangeRole Jlist);
        /// <summary>
        /// Both member reads are keyed by UserId and return a plain string rather than a model.
        /// </summary>
        string GetRoleByMember(string UserId);
        string GetStatusByMember(string UserId);
    }
}
