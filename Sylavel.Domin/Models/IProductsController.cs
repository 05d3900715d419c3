/*
 * Declares product creation, review, lookup, listing and update for suppliers and buyers.
 */
using static Sylavel.Domin.Models.ProductsModel;
using System.Data;

namespace Sylavel.Domin.Models
{
    public interface IProductsController
    {
        int CreateProducts(SupplierCreate Jlist);
        DataTable GetProducts_ID(string ID);
        /// <summary>
        /// Despite the _ID suffix, this lookup takes a product name.
        /// </summary>
        DataTable GetProduct_ID(string ProductName);
        DataTable GetProductVideo_ID(string ID);
        DataTable GetProductImage_ID(string ID);
        SqlResultModel GetProducts(GetProducts Jobj);
        int Delete_Products(string ID, string UserName);
        /// <summary>
        /// CreateProducts, CreateProducts2, SetCreateProducts and UpdateProducts all take a
        /// SupplierCreate model.
        /// </summary>
        int SetCreateProducts(SupplierCreate Jlist);
        int ReviewYesProduct(ReviewYes Jlist);
        int ReviewNoProduct(ReviewNo Jlist);
        /// <summary>
        /// Overloads GetProducts by request type: ProductList here, GetProducts above.
        /// </summary>
        SqlResultModel GetProducts(ProductList Jobj);
        int CreateProducts2(SupplierCreate Jlist);
        SqlResultModel BuyerGetProducts(ProductList Jobj);
        SqlResultModel ProductManage_GetProducts(ProductList Jobj);
        int UpdateProducts(SupplierCreate fam);
    }
}
