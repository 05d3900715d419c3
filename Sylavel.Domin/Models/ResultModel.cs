/*
 * Builds JSON response envelopes as strings, each holding Data, Status, Message and Code in a
 * dynamic JObject that is then serialized. Data is serialized on its own first, so a non-null
 * payload sits in the envelope as a JSON string rather than a nested object, and null becomes an
 * empty string. Success takes ResultCode.Ok's code, while errors use fixed codes, a caller's code
 * or the exception's own.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Sylavel.Domin.Models
{
    public class ResultModel
    {
        public static string OK(object data = null, string message = "")
        {
            dynamic result = new JObject();
            // For example, data new { Id = 1 } gives "Data":"{\"Id\":1}", so clients must parse
            // Data a second time.
            result.Data = data == null ? "" : JsonConvert.SerializeObject(data);
            result.Status = true;
            result.Message = message;
            result.Code = ResultCode.Ok.Code;

            return JsonConvert.SerializeObject(result);
        }

        public static string OK(int resultcount, object data = null, string message = "")
        {
            dynamic result = new JObject();
            // ResultCount is set before Data, so it comes first in the serialized output.
            result.ResultCount = resultcount;
            result.Data = data == null ? "" : JsonConvert.SerializeObject(data);
            result.Status = true;
            result.Message = message;
            result.Code = ResultCode.Ok.Code;

            return JsonConvert.SerializeObject(result);
        }

        public static string Error(string message = "", object data = null)
        {
            dynamic result = new JObject();
            result.Data = data == null ? "" : JsonConvert.SerializeObject(data);
            result.Status = false;
            result.Message = message;
            // "1000" is the code when the caller gives none.
            result.Code = "1000";

            return JsonConvert.SerializeObject(result);
        }

        public static string Error(string code, string message, object data = null)
        {
            dynamic result = new JObject();
            result.Data = data == null ? "" : JsonConvert.SerializeObject(data);
            result.Status = false;
            result.Message = message;
            result.Code = code;

            return JsonConvert.SerializeObject(result);
        }

        public static string SystemError(string message = "", object data = null)
        {
            dynamic result = new JObject();
            result.Data = data == null ? "" : JsonConvert.SerializeObject(data);
            result.Status = false;
            result.Message = message;
            // "S9999" marks system errors apart from ordinary errors.
            result.Code = "S9999";

            return JsonConvert.SerializeObject(result);
        }

        public static string SystemError(System.Exception ex, object data = null)
        {
            // Only a MySystemException keeps its message; any other exception gets a fixed text,
            // so its message never reaches the response.
            return SystemError(ex is MySystemException ? ex.Message : "失敗", data);
        }

        public static string Error(MySystemException ex)
        {
            dynamic result = new JObject();
            result.Data = ex.ResultData == null ? "" : JsonConvert.SerializeObject(ex.ResultData);
            result.Status = false;
            result.Message = ex.Message;
            // ex.ResultCode must be non-null, or reading Code throws.
            result.Code = ex.ResultCode.Code;

            return JsonConvert.SerializeObject(result);
        }
    }
}
