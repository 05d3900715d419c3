/*
 * Shared request and profile shapes: an area lookup keyed by city, a user profile record, and a
 * menu lookup keyed by role. All the shapes are plain property bags with no logic.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Sylavel.Domin.Models
{
    public class CommonModel
    {
        public class GetArea
        {
            public string CityID { set; get; }
        }

        /// <summary>
        /// BirthdayText here is a settable string that is not derived from Birthday, so nothing
        /// keeps the two in step. This differs from AccountViewModel.UserInfo, where BirthdayText
        /// is computed from Birthday.
        /// </summary>
        public class UserInfo
        {
            public string Account { get; set; }
            public string UserId { get; set; }
            public string Status { get; set; }
            public string RoleID { get; set; }
            public string Permissions { get; set; }
            public string PermissionsName { get; set; }
            public string UserName { get; set; }
            public string EngName { get; set; }
            public string Tel { get; set; }
            public string Phone { get; set; }
            public string Email { get; set; }
            public string ZipCode { get; set; }
            public string CityId { get; set; }
            public string AreaId { get; set; }
            public string Address { get; set; }
            public string AddressLine { get; set; }
            public DateTime? Birthday { get; set; }
            public string BirthdayText { get; set; }
            public string IdNo { get; set; }
            public string Gender { get; set; }
            /// <summary>
            /// These two dates are non-nullable, so an instance that is never assigned holds
            /// DateTime.MinValue instead of null.
            /// </summary>
            public DateTime sys_createdate { get; set; }
            public DateTime sys_updatedate { get; set; }
		}

		/// <summary>
		/// Carries only a role id, which is the key for looking up a menu.
		/// </summary>
		public class Menu
		{
            public string RoleID { get; set; }
		}
	}
}
