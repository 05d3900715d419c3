using System;
using System.IO;
using System.Web;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Sylavel.WebService.ExcelDownload
{
    /// <summary>
    /// ExcelCreate 的摘要描述：以參數 Data 產生 .xlsx 下載
    /// </summary>
    public class ExcelCreate : IHttpHandler
    {
        /// <summary>
        /// Puts the Data request value in cell A1 of a single sheet and sends it as an attachment
        /// named after the server's local date, as yyyy-MM-dd.xlsx.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            IWorkbook workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Sheet1");
            // A missing Data parameter gives an empty cell.
            sheet.CreateRow(0).CreateCell(0).SetCellValue(context.Request["Data"] ?? "");

            using (MemoryStream stream = new MemoryStream())
            {
                workbook.Write(stream);
                context.Response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                context.Response.AddHeader("Content-Disposition", "attachment; filename=" + DateTime.Now.ToString("yyyy-MM-dd") + ".xlsx");
                context.Response.BinaryWrite(stream.ToArray());
            }
        }

        public bool IsReusable
        {
            get
            {
                // False, so each request gets a new handler instance.
                return false;
            }
        }
    }
}
