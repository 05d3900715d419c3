/*
 * Script-callable web methods for products. Each takes a JSON string, deserializes it into a
 * request model, calls the products controller, and returns a string built by ResultModel. Create
 * either inserts or updates. The two list methods load a page of products and then attach each
 * product's images and videos. GetProductsData does the same for a single product. DeleteProducts
 * checks that the product exists before deleting it. Failures are logged together with the raw
 * request JSON and returned as SystemError.
 */
using Sylavel.Domin.Controller;
using Sylavel.Domin.Models;
using static Sylavel.Domin.Models.ProductsModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.Services;

namespace Sylavel.WebService
{
    /// <summary>
    /// Products 的摘要描述
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class Products : System.Web.Services.WebService
    {
        /// <summary>
        /// A new controller is created with each service instance and is used by every method
        /// below.
        /// </summary>
        private IProductsController _productsController = new ProductsController();
        [WebMethod]
        public string Create(string Json)
        {

            try
            {
                SupplierCreate data = JsonConvert.DeserializeObject<SupplierCreate>(Json);
                int iResult = 0;
                // A null or empty ID means a new product and goes to CreateProducts2, while any
                // other ID updates that product.
                if (string.IsNullOrEmpty(data.ID))
                {
                    iResult = _productsController.CreateProducts2(data);
                }
                else
                {
                    iResult = _productsController.UpdateProducts(data);
                }

                // The controller's int result is treated as success whenever it is non-zero, and 0
                // returns SystemError "失敗".
                if (iResult != 0)
                {

                    return ResultModel.OK("成功");
                }
                else
                {
                    return ResultModel.SystemError("失敗");
                }
            }
            catch (Exception ex)
            {
                // Logs the full exception text alongside the original Json so that failing
                // requests can be replayed.
                MyLog.WriteLog(ex.ToString(), Json);
                return ResultModel.SystemError(ex);
            }
        }

        //產品維護列表
        [WebMethod]
        public string ProductManage_GetProducts(string Json)
        {

            try
            {
                ProductList data = JsonConvert.DeserializeObject<ProductList>(Json);
                var datSql = _productsController.ProductManage_GetProducts(data);
                var result = datSql.Data.ToList<ProductViewModel>();
                // Images and videos are fetched per product, so a page of 20 products costs 1 list
                // query plus 40 media queries.
                result.ForEach(x => x.ImageList = _productsController.GetProductImage_ID(x.ID).ToList<Product_Images>());
                result.ForEach(x => x.VideoList = _productsController.GetProductVideo_ID(x.ID).ToList<Product_Videos>());

                // datSql.ResultCount is returned together with the enriched list.
                return ResultModel.OK(datSql.ResultCount, result);
            }
            catch (Exception ex)
            {
                MyLog.WriteLog(ex.ToString(), Json);
                return ResultModel.SystemError(ex);
            }
        }

        //取得產品資料
        [WebMethod]
        public string GetProductsData(string Json)
        {

            try
            {
                GetProductsData data = JsonConvert.DeserializeObject<GetProductsData>(Json);
                // Only the first matching row is used, and result is null when the ID matches
                // nothing.
                var result = _productsController.GetProducts_ID(data.ID).ToList<ProductViewModel>().FirstOrDefault();
                var resultVideoList = _productsController.GetProductVideo_ID(data.ID).ToList<Product_Videos>();
                var resultImageList = _productsController.GetProductImage_ID(data.ID).ToList<Product_Images>();
                // The null checks leave an unknown ID returning OK with a null payload instead of
                // throwing.
                if (result != null && resultVideoList != null)
                {
                    result.VideoList = resultVideoList;
                }
                if (result != null && resultImageList != null)
                {
                    result.ImageList = resultImageList;
                }

                return ResultModel.OK(result);
            }
            catch (Exception ex)
            {
                MyLog.WriteLog(ex.ToString(), Json);
                return ResultModel.SystemError(ex);
            }
        }

        [WebMethod]
        public string DeleteProducts(string Json)
        {
            // This method has no try/catch, so bad JSON or a controller exception is not logged
            // through MyLog and propagates out of the method.
            DeleteProducts data = JsonConvert.DeserializeObject<DeleteProducts>(Json);
            //驗證ID是否存在
            var result = _productsController.GetProducts_ID(data.ID);
            // An ID with no rows returns error code "1001" with the ID in the message, before any
            // delete is attempted.
            if (result.Rows.Count == 0)
            {
                return ResultModel.Error("1001", "找不到此資料" + data.ID + " ");
            }

            // The requesting UserName is passed along with the ID to the delete call.
            int iResult = _productsController.Delete_Products(data.ID, data.UserName);
            if (iResult != 0)
            {

                return ResultModel.OK();
            }
            else
            {
                return ResultModel.SystemError("失敗");
            }
        }

        [WebMethod]
        public string BuyerGetProducts(string Json)
        {

            try
            {
                ProductList data = JsonConvert.DeserializeObject<ProductList>(Json);
                // Same flow as ProductManage_GetProducts, but the page comes from the controller's
                // BuyerGetProducts query.
                var datSql = _productsController.BuyerGetProducts(data);
                var result = datSql.Data.ToList<ProductViewModel>();
                result.ForEach(x => x.ImageList = _productsController.GetProductImage_ID(x.ID).ToList<Product_Images>());
                result.ForEach(x => x.VideoList = _productsController.GetProductVideo_ID(x.ID).ToList<Product_Videos>());

                return ResultModel.OK(datSql.ResultCount, result);

            }
            catch (Exception ex)
            {
                MyLog.WriteLog(ex.ToString(), Json);
                return ResultModel.SystemError(ex);
            }
        }

    }

}
