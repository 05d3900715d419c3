using System;
using System.Collections.Generic;

namespace Sylavel.Domin.Models
{
    public class _sys_Account
    {
        public DateTime? sys_createdate { get; set; }
        public string sys_createuser { get; set; }
        public DateTime? sys_updatedate { get; set; }
        public string sys_updateuser { get; set; }
        public string Status { get; set; }
        public string UserId { get; set; }
        public string Account { get; set; }
        public string Token { get; set; }
        public string PrivateKey { get; set; }
        public string PublicKey { get; set; }
    }

    public class _sys_Roles
    {
        public string Id { get; set; }
        public string DisplayName { get; set; }
        public string Name { get; set; }
        public string NormalizeName { get; set; }
        public string Status { get; set; }
    }

    public class _sys_Pages
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Kind { get; set; }
        public string Icon { get; set; }
        public string Url { get; set; }
        public string ParentId { get; set; }
        public int Sort { get; set; }
        public string Remark { get; set; }
        public string Status { get; set; }
    }

    public class _sys_RolePages
    {
        public string PageID { get; set; }
        public string RoleID { get; set; }
    }

    public class _sys_AccountRole
    {
        public string UserID { get; set; }
        public string RoleID { get; set; }
    }

    public class CodeDef
    {
        public int sys_id { get; set; }
        public DateTime? sys_createdate { get; set; }
        public string sys_createuser { get; set; }
        public DateTime? sys_updatedate { get; set; }
        public string sys_updateuser { get; set; }
        public int sys_Status { get; set; }
        public int ParentID { get; set; }
        public string CodeType { get; set; }
        public string CodeID { get; set; }
        public string CodeText { get; set; }
        public string Remark { get; set; }
    }

    public class City
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class Area
    {
        public int Id { get; set; }
        public int CityId { get; set; }
        public string Name { get; set; }
        public string ZipCode { get; set; }
    }

    public class Member
    {
        public string ID { get; set; }
        public string UserID { get; set; }
        public string CompanyID { get; set; }
        public string RecommendCode { get; set; }
        public string ReferrerUserID { get; set; }
        public string RankID { get; set; }
        public string ParentUserId { get; set; }
        public string BuyParentUserId { get; set; }
        public string Name { get; set; }
        public string IdentityCategory { get; set; }
        public string NpwpNumber { get; set; }
        public string CountryID { get; set; }
        public DateTime? Birthday { get; set; }
        public string Gender { get; set; }
        public DateTime? JoinDate { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public string AdjustmentID { get; set; }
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
        public List<MemberAddress> MemberAdressList { get; set; } = new List<MemberAddress>();
    }

    public class MemberAddress
    {
        public string MemberID { get; set; }
        public string Person { get; set; }
        public string Phone { get; set; }
        public string City { get; set; }
        public string Area { get; set; }
        public string Address { get; set; }
        public string Remark { get; set; }
    }

    public class Orders
    {
        public DateTime? sys_createdate { get; set; }
        public string sys_createuser { get; set; }
        public DateTime? sys_updatedate { get; set; }
        public string sys_updateuser { get; set; }
        public string Status { get; set; }
        public string ID { get; set; }
        public string UserID { get; set; }
        public string BuyUserName { get; set; }
        public string UserName { get; set; }
        public string Phone { get; set; }
        public string Phone2 { get; set; }
        public string Phone3 { get; set; }
        public string Tel { get; set; }
        public string Tel2 { get; set; }
        public string City { get; set; }
        public string Area { get; set; }
        public string Address { get; set; }
        public string AddressLine { get; set; }
        public decimal Price { get; set; }
        public string VMAccount { get; set; }
        public List<Order_Details> DetailList { get; set; } = new List<Order_Details>();
    }

    public class Order_Details
    {
        public int sys_id { get; set; }
        public string OrderID { get; set; }
        public string ProductID { get; set; }
        public string ProductName { get; set; }
        public int Count { get; set; }
        public decimal Price { get; set; }
        public string Category { get; set; }
        public string CompanyID { get; set; }
        public string Company { get; set; }
        public string PurchaseUnit { get; set; }
        public decimal PurchasePrice { get; set; }
        public string SaleUnit { get; set; }
        public string SalePlace { get; set; }
        public string Status { get; set; }
        public string FreightName { get; set; }
        public string FreightNo { get; set; }
        public DateTime? getProductDate { get; set; }
    }

    public class OrderID
    {
        public string ID { get; set; }
    }

    public class OrderIDnSupplierID
    {
        public string ID { get; set; }
        public string SupplierID { get; set; }
        public string ProductID { get; set; }
    }

    public class OrderIDnProductID
    {
        public string OrderID { get; set; }
        public string ProductID { get; set; }
    }

    public class GetnSetFreight
    {
        public string ID { get; set; }
        public string SupplierID { get; set; }
    }

    public class Products
    {
        public DateTime? sys_createdate { get; set; }
        public string sys_createuser { get; set; }
        public DateTime? sys_updatedate { get; set; }
        public string sys_updateuser { get; set; }
        public string Status { get; set; }
        public string ID { get; set; }
        public string No { get; set; }
        public string Name { get; set; }
        public string EngName { get; set; }
        public string CategoryID { get; set; }
        public string CompanyID { get; set; }
        public DateTime? StartTime { get; set; }
        public DateTime? CloseTime { get; set; }
        public decimal? DiscountPrice { get; set; }
        public decimal Price { get; set; }
        public decimal Cost { get; set; }
        public string IntroducerID { get; set; }
        public int LimitCount { get; set; }
        public string Description { get; set; }
        public string Slogan { get; set; }
        public int PlatformProfit { get; set; }
        public decimal BonusProfit { get; set; }
        public List<Product_Videos> VideoList { get; set; } = new List<Product_Videos>();
        public List<Product_Images> ImageList { get; set; } = new List<Product_Images>();
    }

    public class Products_History : Products
    {
        public string StatusDescript { get; set; }
        public string ProductID { get; set; }
        public List<Product_Videos> VideoHistoryList { get; set; } = new List<Product_Videos>();
        public List<Product_Images> ImageHistoryList { get; set; } = new List<Product_Images>();
    }

    public class Product_Images
    {
        public string ProductID { get; set; }
        public string ImageUrl { get; set; }
        public string ImagePath { get; set; }
    }

    public class Product_Videos
    {
        public string ProductID { get; set; }
        public string YoutubeUrl { get; set; }
    }

    public class OrgData
    {
        public System.Data.DataTable dt { get; set; }
        public string pid { get; set; }
    }

    public class SetMemberLvnParent
    {
        public string ID { get; set; }
        public string RankID { get; set; }
        public string ParentUserId { get; set; }
    }

    public class MeridianData
    {
        public string UserId { get; set; }
        public string Category { get; set; }
        public Dictionary<string, string> DataList { get; set; } = new Dictionary<string, string>();
    }

    public class CalcPointsTable
    {
        public string ID { get; set; }
        public decimal Price { get; set; }
    }
}
