namespace Sylavel.Domin.Models
{
    public class OrdersModel
    {
        public class CreateOrders : Orders
        {
            public string Name { get; set; }
        }

        public class GetOrders
        {
            public string Permission { get; set; }
            public string CompanyID { get; set; }
            public string UserID { get; set; }
            public string UserName { get; set; }
            public string OrderID { get; set; }
            public string SearchProductName { get; set; }
            public string Status { get; set; }
            public string StartDate { get; set; }
            public string EndDate { get; set; }
            public string PageIndex { get; set; }
            public string PageSize { get; set; }
        }

        public class UploadFiles
        {
            public string FileName { get; set; }
            public string Extension { get; set; }
            public string CompanyID { get; set; }
        }

        public class UploadResult
        {
            public UploadResult(bool status, string id)
            {
                Status = status;
                ID = id;
            }

            public bool Status { get; set; }
            public string ID { get; set; }
        }

        public class SetFreightData
        {
            public string ID { get; set; }
            public string SupplierID { get; set; }
            public string ProductID { get; set; }
            public string Status { get; set; }
            public string FreightName { get; set; }
            public string FreightNo { get; set; }
        }

        public class FreightInfo
        {
            public string FreightName { get; set; }
            public string FreightNo { get; set; }
        }

        public class ExcelID
        {
            public string ID { get; set; }
        }

        public class SettleList
        {
            public string OrderID { get; set; }
            public string ProductID { get; set; }
            public string Name { get; set; }
            public decimal Bonus { get; set; }
            public string sys_createdate { get; set; }
        }

        public class Ecpay
        {
            public string encstring { get; set; }
        }
    }
}
