/*
 * Groups account request shapes and account display shapes as nested classes under three container
 * classes, so callers write names such as AccountModel.Login or AccountViewModel.UserInfo. The
 * request classes carry every field as a string, including paging values and flags, so parsing and
 * validation happen wherever the values are consumed. The display classes pair nullable DateTime
 * values with read-only text properties that format them, returning an empty string when no value
 * is set. The only logic anywhere in the file is in those formatting getters.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Sylavel.Domin.Models
{
    /// <summary>
    /// Acts only as a container for the nested request classes and has no members of its own.
    /// </summary>
    public class AccountModel
    {
        /// <summary>
        /// Holds filter and paging input for an account list; PageIndex and PageSize are plain
        /// text, so a non-numeric value is not rejected here.
        /// </summary>
        public class SearchAccount
        {
            public string PageIndex { get; set; }
            public string PageSize { get; set; }
            public string OrderBy { get; set; }
            public string QuickSearch { get; set; }
            public string Account { get; set; }
            public string Name { get; set; }
            public string Permission { get; set; }
            public string sys_Status { set; get; }
        }

        /// <summary>
        /// Password and Password2 are separate fields and nothing in this class compares them;
        /// isAdmin is text, not a bool.
        /// </summary>
        public class Register
        {
            public string Account { get; set; }
            public string Password { get; set; }
            public string Password2 { get; set; }
            public string isAdmin { get; set; }
            public string Name { get; set; }
        }

        public class CheckHaveAccount
        {
            public string Account { get; set; }
        }

        public class Login
        {
            public string Account { get; set; }
            public string Password { get; set; }
        }

        /// <summary>
        /// Paging values are text here as well, so converting them to numbers is left to the
        /// consumer.
        /// </summary>
        public class GetLoginLog
        {
            public string Account { get; set; }
            public string PageIndex { get; set; }
            public string PageSize { get; set; }
        }

        /// <summary>
        /// Carries both a storage path and a URL for the image, and nothing here keeps the two
        /// consistent.
        /// </summary>
        public class UpdateUserImage
        {
            public string UserID { get ; set ; }
            public string ImagePath { get ; set ; }
            public string ImageUrl { get ; set ; }
        }

    }

    public class AccountViewModel
    {
        /// <summary>
        /// Profile shape whose date fields are nullable, so a missing date stays null instead of
        /// turning into DateTime.MinValue.
        /// </summary>
        public class UserInfo
        {
            public string Account { get; set; }
            public string UserId { get; set; }
            public string Status { get; set; }
            public string Permissions { get; set; }            
            public string PermissionsDisplayName { get; set; }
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
            /// <summary>
            /// Derived and read-only: it returns "" when Birthday is null, otherwise a four-digit
            /// year, two-digit month and two-digit day. In a .NET custom format the "/" is replaced
            /// by the current culture's date separator, so under a culture that uses "-" the output
            /// uses dashes.
            /// </summary>
            public string BirthdayText
            {
                get
                {
                    if (!Birthday.HasValue) { return ""; };
                    return Birthday.Value.ToString("yyyy/MM/dd");
                }
            }
            public string IdNo { get; set; }
            public string Gender { get; set; }
            public DateTime? sys_createdate { get; set; }
            /// <summary>
            /// Uses the same rule as BirthdayText: "" when the date is null, otherwise a
            /// year/month/day string without a time part.
            /// </summary>
            public string sys_createdateText
            {
                get
                {
                    if (!sys_createdate.HasValue) { return ""; };
                    return sys_createdate.Value.ToString("yyyy/MM/dd");
                }
            }
            public DateTime? sys_updatedate { get; set; }
            /// <summary>
            /// Uses the same null-to-empty rule, so a record that was never updated shows an empty
            /// string instead of a default date.
            /// </summary>
            public string sys_updatedateText
            {
                get
                {
                    if (!sys_updatedate.HasValue) { return ""; }
                    return sys_updatedate.Value.ToString("yyyy/MM/dd");
                }
            }

            public string ImageUrl { get ; set ; }
        }

        public class UserSecret
        {
            public string UserId { get; set; }
            public string Account { get; set; }
            public string Token { get; set; }
            public string PrivateKey { get; set; }
            public string PublicKey { get; set; }
            public string Status { get; set; }
        }

        /// <summary>
        /// Each log entry has a nullable Time, and its text form is derived from it in the same way
        /// as the profile dates.
        /// </summary>
        public class LoginLog
        {
            public string UserId { get; set; }
            public string UserName { get; set; }
            public string Type { get; set; }            
            public DateTime? Time { get; set; }
            /// <summary>
            /// Unlike the profile dates, this format includes the time of day in 24-hour form (HH),
            /// down to seconds; a null Time still yields "".
            /// </summary>
            public string TimeText
            {
                get
                {
                    if (!Time.HasValue) { return ""; };
                    return Time.Value.ToString("yyyy/MM/dd HH:mm:ss");
                }
            }
            public string IpAddress { get; set; }
        }
    }

    /// <summary>
    /// Container whose one nested shape identifies a login log entry to create by user id alone.
    /// </summary>
    public class LoginLogModel
    {
        public class CreateLog
        {
            public string UserId { get; set; }
        }
    }
}
