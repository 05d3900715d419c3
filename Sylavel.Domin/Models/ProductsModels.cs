using System;
using System.Collections.Generic;

namespace Sylavel.Domin.Models
{
    public class ProductsModel
    {
        public class CreateProducts : Products
        {
            public string UserName { get; set; }
        }

        public class SupplierCreate : CreateProducts
        {
        }

        public class GetProducts
        {
            public string ID { get; set; }
            public string Name { get; set; }
            public string SupplierID { get; set; }
            public string PageIndex { get; set; }
            public string PageSize { get; set; }
        }

        public class ProductList
        {
            public string ID { get; set; }
            public string Name { get; set; }
            public string Status { get; set; }
            public string StartDate { get; set; }
            public string CloseTime { get; set; }
            public string UserID { get; set; }
            public string PageIndex { get; set; }
            public string PageSize { get; set; }
        }

        public class GetProductsData
        {
            public string ID { get; set; }
        }

        public class DeleteProducts
        {
            public string ID { get; set; }
            public string UserName { get; set; }
        }

        public class ReviewYes
        {
            public string ID { get; set; }
            public string UserName { get; set; }
        }

        public class ReviewNo
        {
            public string ID { get; set; }
            public string UserName { get; set; }
        }

        public class ProductViewModel : Products
        {
            public string Category { get; set; }
            public string Company { get; set; }
            public string ImageUrl { get; set; }
        }
    }
}
