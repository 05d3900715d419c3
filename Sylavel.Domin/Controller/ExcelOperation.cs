/*
 * Fetches a generated spreadsheet from a local web handler over HTTP GET and saves the returned
 * bytes as a date-named .xlsx file in a fixed downloads folder.
 */
using ExcelDataReader;
using System;

using RestSharp;
using System.IO;

namespace Sylavel.Domin.Controller
{
   public class ExcelOperation
    {
        public void OutputExcel()
        {
            var date = DateTime.Now.ToString("yyyy-MM-dd");//genarte date format
            var extension = "xlsx";
            // The file name is the local date in year-month-day form, so each day gets one name.
            var fileName = date+"."+extension;

            var client = new RestClient("http://localhost:54679/WebService/ExcelDownload/ExcelCreate.ashx");
            var request = new RestRequest(Method.GET);
            request.AddParameter("Data", "abc");

           
            var response= client.Execute(request).Content;

            // The raw body bytes are written unchanged, and a second run on the same day
            // overwrites that day's file.
            var content = client.DownloadData(request);
            File.WriteAllBytes("C://Users/user/Downloads/"+fileName, content);
        }
    }
}
