/*
 * Member shapes. MemberModel nests request classes for app sign-up, uploading measured values,
 * creating members with addresses, searching, deleting, changing passwords and changing status.
 * MemberViewModel is a flat profile whose fields start non-null. Standalone classes follow for a
 * survey query and its result rows, a category type lookup with its result, and a wrapper pairing
 * a DataTable with a string. Apart from property initializers, none of these classes contain
 * logic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Web;

namespace Sylavel.Domin.Models
{
    public class MemberModel
    {
        /// <summary>
        /// Height, Age and Gender arrive as text, so numeric conversion and range checks happen
        /// wherever the values are consumed.
        /// </summary>
        public class AppRegister
        {
            public string Account { get ; set ; }
            public string Password { get ; set ; }
            public string Name { get ; set ; }
            public string RegerrerUserID { get ; set ; }

            public string Height { get ; set ; }
            public string Age { get ; set ; }
            public string Gender { get ; set ; }
        }

        /// <summary>
        /// Value is sent as a string here, while PersonalSurvey reads values back as decimal, so a
        /// parse step lies between the two.
        /// </summary>
        public class UploadTestData
        {
            public string UserId { get ; set ; }
            public string Category { get ; set ; }
            public string Type { get ; set ; }
            public string Value { get ; set ; }
            public string Status { get ; set ; }
        }

        /// <summary>
        /// Audit fields and dates are plain strings. The class holds two fixed address blocks
        /// (City/Area/Address/AddressLine and the same fields suffixed with 2) as well as an
        /// open-ended MemberAddressList.
        /// </summary>
        public class CreateMember
        {
            public string UserName { get; set; }
            public string sys_createdate { get; set; }
            public string sys_createuser { get; set; }
            public string sys_updatedate { get; set; }
            public string sys_updateuser { get; set; }
            public string sys_Status { set; get; }
            public string ID { get; set; }
            public string Name { get; set; }
            public string IdentityCategory { get; set; }
            public string NpwpNumber { get; set; }
            public string CountryID { get; set; }
            public string Birthday { get; set; }
            public string Gender { get; set; }
            public string JoinDate { get; set; }
            public string ExpiryDate { get; set; }
            public string AdjustmentID { get; set; }
            public string MemberArea { get; set; }
            public string MemberPassword { get; set; }
            public string RankID { get; set; }
            public string RecommendID { get; set; }
            public string Email { get; set; }
            public string Phone { get; set; }
            public string Tel1 { get; set; }
            public string Tel2 { get; set; }
            public string City { get; set; }
            public string Area { get; set; }
            public string Address { get; set; }
            public string AddressLine { get; set; }
            public string City2 { get; set; }
            public string Area2 { get; set; }
            public string Address2 { get; set; }
            public string AddressLine2 { get; set; }
            public string Remark { get; set; }
            /// <summary>
            /// The initializer gives each new instance an empty list instead of null, so items can
            /// be added without a null check.
            /// </summary>
            public List<MemberAddress> MemberAddressList { get; set; } = new List<MemberAddress>();
        }

        /// <summary>
        /// Paging values and Status are text, so empty or non-numeric filters pass through
        /// unchanged.
        /// </summary>
        public class GetMember
        {
            public string ID { get; set; }
            public string Name { get; set; }
            public string Gender { get; set; }
            public string RankID { get; set; }
            public string Status { set; get; }
            public string RoleID { get; set; }
            public string PageIndex { get; set; }
            public string PageSize { get; set; }
        }

        public class DeleteMember
        {
            public string ID { get; set; }
            public string UserName { get; set; }
        }

        public class CheckMemberID
        {
            public string UserID { get; set; }
        }

        public class GetMemberbyRecommonID
        {
            public string ID { get; set; }
        }

        public class GetMemberByNameId
        {
            public string ID { get; set; }
            public string name { get; set; }
        }

        /// <summary>
        /// Password and cPwd are separate fields, and nothing in this class compares them.
        /// </summary>
        public class SetCreateMemberList
        {
            public string Name { get; set; }
            public string Account { get; set; }
            public string Password { get; set; }
            public string cPwd { get; set; }
            public string BelongCompany { get; set; }
            public string RecommendCode { get; set; }
		}

		
		public class GetMemberDetailByNameId
		{
            public string ID { get; set; }
            public string Name { get; set; }
            public string PageIndex { get; set; }
            public string PageSize { get; set; }
        }

        public class GetMemberData
        {
            public string ID { get; set; }
        }

        /// <summary>
        /// Pwd and cPwd are separate fields, and any check that they match happens outside this
        /// class.
        /// </summary>
        public class ChangePwd
        {
            public string ID { get; set; }
            public string Pwd { get; set; }
            public string cPwd { get; set; }
            public string UserName { get; set; }
        }

        /// <summary>
        /// Unlike HostSettingModel.ChangeMemberEnabled, this version is keyed by ID and carries
        /// Rank in place of UserName.
        /// </summary>
        public class ChangeMemberEnabled
        {
            public string ID { get; set; }
            public string Status { get; set; }
            public string Rank { get; set; }
        }

        public class GetPromoter
        {
            public string Name { get; set; }
        }
    }

    /// <summary>
    /// Every string starts as "", so a field that is never assigned is empty text rather than null.
    /// </summary>
    public class MemberViewModel
    {
        public string ID { get; set; } = "";
        public string Email { get; set; } = "";
        public string Name { get; set; } = "";
        public string EngName { get; set; } = "";
        public string Tel { get; set; } = "";
        public string Phone { get; set; } = "";
        /// <summary>
        /// Birthday starts as a fixed parsed date instead of null, so HasValue is true on a new
        /// instance until something assigns null.
        /// </summary>
        public DateTime? Birthday { get; set; } = Convert.ToDateTime("1900-01-01");
        public string Gender { get; set; } = "";
        public string ZipCode { get; set; } = "";
        public string CityId { get; set; } = "";
        public string AreaId { get; set; } = "";
        public string Address { get; set; } = "";
        public string AddressLine { get; set; } = "";
        public string IdNo { get; set; } = "";
    }
    

    /// <summary>
    /// Year, month, day and quarter are separate strings. TypeList has no initializer and is null
    /// until it is set.
    /// </summary>
    public class GetMemberSurvey
    {
        public string ID { get; set; }
        public string SurveyYear { get; set; }
        public string SurveyMonth { get; set; }
        public string SurveyDay { get; set; }
        public string SurveyQuarter { get; set; }
        public string SurveyType { get; set; }
        public string[] TypeList { get; set; }
    }
    /// <summary>
    /// One survey reading. Value is a decimal, and the creation date is non-nullable, so an
    /// unassigned date reads as DateTime.MinValue.
    /// </summary>
    public class PersonalSurvey
    {
        public decimal Value { get; set; }
        public string Type { get; set; }
        public DateTime sys_createdate { get ; set ; }
    }
    public class GetCategoryTypes
    {
        public string Category { get; set; }
    }

    public class Types
    {
        public string Type { get; set; }
    }
    
    /// <summary>
    /// Pairs a DataTable with a string; the class does nothing else with either value.
    /// </summary>
    public class AuthModel
    {
        public DataTable datatable  { get ; set ; }
        public string self { get ; set ; }
    }
}
