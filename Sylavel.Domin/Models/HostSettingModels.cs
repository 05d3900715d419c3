/*
 * Request shapes for the admin hosting area. They cover pages (with icon, URL, parent and sort),
 * roles, links between pages and roles, links between roles and accounts, and member maintenance.
 * Each operation has its own nested class, so a create and a delete of the same link are separate
 * types even when their fields match. IDs, sort order, paging, status and dates all travel as
 * strings. The only collection is CreateRolePage.RolePageList.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Sylavel.Domin.Models
{
    public class HostSettingModel
    {
        /// <summary>
        /// Sort is held as text, so any numeric ordering depends on the consumer converting it.
        /// Mode is free text whose accepted values are not checked here.
        /// </summary>
        public class CreatePage
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public string Kind { get; set; }
            public string Icon { get; set; }
            public string Url { get; set; }
            public string ParentId { get; set; }
            public string Sort { get; set; }
            public string Remark { get; set; }
            public string UserName { get; set; }
            public string Mode { get; set; }
        }

        /// <summary>
        /// Paging values are strings, so empty or non-numeric input is not caught at this level.
        /// </summary>
        public class GetPages
        { 
            public string Id { get; set; }
            public string Name { get; set; }
            public string ParentID { get; set; }
            public string PageIndex { get; set; }
            public string PageSize { get; set; }
        }

        public class GetSubPages
        {
            public string ParentId { get; set; }
        }

        public class GetPageData
        {
            public string ID { get; set; }
        }

        /// <summary>
        /// Carries UserName alongside the ID being deleted; the same pairing appears in DeleteRole
        /// and DeleteMember.
        /// </summary>
        public class DeletePage
        {
            public string ID { get; set; }
            public string UserName { get; set; }
        }

        public class GetRoleByPage
        {
            public string PageID { get; set; }            
        }

        /// <summary>
        /// A link is identified by the PageId and RoleId pair. DeletePageRole has exactly the same
        /// two fields but is a separate type.
        /// </summary>
        public class CreatePageRole
        {
            public string PageId { get; set; }
            public string RoleId { get; set; }
        }

        public class DeletePageRole
        {
            public string PageId { get; set; }
            public string RoleId { get; set; }
        }

        /// <summary>
        /// Like CreatePage, this uses a free-text Mode field on a single shape instead of separate
        /// create and update classes.
        /// </summary>
        public class CreateRole
        {
            public string Id { get; set; }
            public string DisplayName { get; set; }
            public string Name { get; set; }
            public string Mode { get; set; }
        }

        public class GetRoles
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public string PageIndex { get; set; }
            public string PageSize { get; set; }
        }

        public class GetRoleData
        {
            public string ID { get; set; }
        }

        public class DeleteRole
        {
            public string ID { get; set; }
            public string UserName { get; set; }
        }

        public class GetRolePages
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public string RoleID { get; set; }
            public string PageIndex { get; set; }
            public string PageSize { get; set; }
        }

        /// <summary>
        /// RoleID appears both here and on each RolePageData item, and nothing reconciles them.
        /// RolePageList has no initializer, so it is null until assigned, unlike
        /// MemberModel.CreateMember's list.
        /// </summary>
        public class CreateRolePage
        {
            public List<RolePageData> RolePageList { get; set; }
            public string RoleID { get; set; }

            /// <summary>
            /// One page-to-role pair inside a batch.
            /// </summary>
            public class RolePageData
            {
                public string RoleID { get; set; }
                public string PageID { get; set; }
            }
        }

        public class DeleteRolePage
        {
            public string RoleID { get; set; }
            public string PageID { get; set; }
        }

        /// <summary>
        /// Lists accounts filtered by user id, name and role, with paging values held as text.
        /// </summary>
        public class GetRoleAccount
        {
            public string UserId { get; set; }
            public string Name { get; set; }
            public string RoleID { get; set; }
            public string PageIndex { get; set; }
            public string PageSize { get; set; }
        }

        public class GetAccountForRole
        {
            public string UserId { get; set; }
            public string Name { get; set; }
        }

        public class CreateRoleAccount
        {
            public string RoleID { get; set; }
            public string UserID { get; set; }
        }

        public class DeleteRoleAccount
        {
            public string RoleID { get; set; }
            public string UserID { get; set; }
        }

        /// <summary>
        /// Password and Password2 are separate fields, and this class does not compare them.
        /// </summary>
        public class CreateMember
        {
            public string Name { get; set; }
            public string Account { get; set; }
            public string Password { get; set; }
            public string Password2 { get; set; }
        }

        public class GetMember
        {
            public string UserId { get; set; }
            public string Name { get; set; }
            public string RoleID { get; set; }
            public string PageIndex { get; set; }
            public string PageSize { get; set; }
        }

        /// <summary>
        /// Birthday is text here. It has to be parsed before it can fill a DateTime? field such as
        /// HostSettingViewModel.UserInfo.Birthday.
        /// </summary>
        public class UpdateMember
        {
            public string UserId { get; set; }
            public string Name { get; set; }
            public string EngName { get; set; }
            public string Tel { get; set; }
            public string Phone { get; set; }
            public string Email { get; set; }
            public string ZipCode { get; set; }
            public string CityId { get; set; }
            public string AreaId { get; set; }
            public string Address { get; set; }
            public string AddressLine { get; set; }
            public string Birthday { get; set; }
            public string IdNo { get; set; }
            public string Gender { get; set; }
            public string UserName { get; set; }
        }

        public class GetMemberData
        {
            public string UserId { get; set; }
        }

		public class DeleteMember
		{
            public string UserId { get; set; }
            public string UserName { get; set; }
		}

        /// <summary>
        /// Carries one Password with no confirmation field, unlike CreateMember.
        /// </summary>
        public class ChangePassword
        {
            public string UserId { get; set; }
            public string Password { get; set; }
            public string UserName { get; set; }
        }

        /// <summary>
        /// Status is text, so the accepted values are defined only by the consumer.
        /// </summary>
        public class ChangeMemberEnabled
        {
            public string UserId { get; set; }
            public string Status { get; set; }
            public string UserName { get; set; }
        }

        public class ChangeRole
        {
            public string UserId { get; set; }
            public string RoleID { get; set; }
            public string UserName { get; set; }
        }

        public class GetRoleByMember
        {
            public string UserId { get; set; }
        }

        public class GetStatusByMember
        {
            public string UserId { get; set; }
        }

        /// <summary>
        /// Keys the lookup by a field named ID, while GetMemberData uses UserId.
        /// </summary>
        public class GetMemberData_ID
        {
            public string ID { get; set; }
        }

    }
}
