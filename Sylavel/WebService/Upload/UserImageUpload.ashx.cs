/*
 * Receives uploaded images and saves each one under ~/TempImages/UserImage/ with a new GUID as its
 * name, keeping the client's extension. It replies with a JSON object that carries Guid, FileName,
 * Type, Message and Status. A request without files gets an empty object, {}. Errors do not change
 * the HTTP response; they show up only as Status false with a message.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;

namespace Sylavel.WebService.Upload
{
    /// <summary>
    /// UserImageUpload 的摘要描述
    /// </summary>
    public class UserImageUpload : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            dynamic result = new JObject();

            try
            {
                if (context.Request.Files.Count > 0)
                {
                    HttpFileCollection files = context.Request.Files;
                    // Each iteration overwrites the same result fields, so with several files only
                    // the last saved one is reported.
                    for (int i = 0; i < files.Count; i++)    //雖然是寫for 但目前不會多檔上傳
                    {
                        var file = files[i];
                        Guid sGuid = Guid.NewGuid();
                        var fileExtension = Path.GetExtension(file.FileName);
                        var checkExtension = fileExtension.ToLowerInvariant();
                        // The check is a substring test on the lower-cased extension, so ".JPG"
                        // becomes ".jpg" and passes while ".gif" is rejected.
                        if (checkExtension.IndexOf("jpg") == -1 && checkExtension.IndexOf("png") == -1 && checkExtension.IndexOf("jpeg") == -1)
                        {
                            result.Message = "不能上傳此類型檔案";
                            result.Status = false;
                            // Rejection stops the loop, so later files in the same request are not
                            // saved.
                            break;
                        }
                        // A GUID name keeps two uploads of "photo.jpg" from overwriting each
                        // other.
                        var fileName = sGuid.ToString() + fileExtension;

                        // Both folders are created if absent, so SaveAs below has an existing
                        // target directory.
                        if (!Directory.Exists(context.Server.MapPath("~/TempImages")))
                        {
                            Directory.CreateDirectory(context.Server.MapPath("~/TempImages"));
                        }
                        if (!Directory.Exists(context.Server.MapPath("~/TempImages/UserImage/")))
                        {
                            Directory.CreateDirectory(context.Server.MapPath("~/TempImages/UserImage/"));
                        }

                        var filePath = context.Server.MapPath("~/TempImages/UserImage/" + fileName);
                        file.SaveAs(filePath);
                        // The GUID is returned so that the caller can find the saved file as GUID
                        // plus Type.
                        result.Guid = sGuid.ToString();
                        result.FileName = file.FileName;
                        result.Type = fileExtension;
                        result.Message = "";
                        result.Status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is returned in Message.
                result.Message = ex.ToString();
                result.Status = false;
            }
            // The body is JSON even though the declared content type is text/plain.
            context.Response.ContentType = "text/plain";
            string json = JsonConvert.SerializeObject(result);

            context.Response.Write(json);
        }

        public bool IsReusable
        {
            get
            {
                // Returning false makes ASP.NET create a new handler instance for each request.
                return false;
            }
        }
    }
}
