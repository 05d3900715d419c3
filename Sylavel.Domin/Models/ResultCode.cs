/*
 * Maps short result codes to a message and an HTTP status, using a private table of definitions,
 * and hands out ResultCode instances built from them. Get looks a code up in the table and copies
 * the matching entry into a new object. Unknown codes fall back to a generic error. The static
 * shortcuts such as Ok are built by calling Get during type initialisation, which works only
 * because the Codes list is declared above them: static initialisers run in textual order, so
 * moving Codes below them would leave it null and make the type initialiser throw.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Sylavel.Domin.Models
{
    /// <summary>
    /// Result Code
    /// </summary>
    public class ResultCode
    {
        /// <summary>
        /// Code
        /// </summary>
        public string Code { get; protected set; }

        /// <summary>
        /// Message
        /// </summary>
        public string Message { get; protected set; }

        /// <summary>
        /// HTTP Status Code
        /// </summary>
        public HttpStatusCode HttpStatusCode { get; protected set; }


        /// <summary>
        /// Set Custom Message
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public ResultCode SetMessage(string message)
        {
            // This changes this instance in place. Called on a shared static field such as Ok, the
            // new text is seen by every later user of that field. Placeholders like {0} in table
            // messages are not filled here; the caller passes finished text.
            Message = message;
            // Returning the same object allows chaining, as in Get("0006").SetMessage(text).
            return this;
        }

        /// <summary>
        /// Get Code Info
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static ResultCode Get(string code)
        {
            //尋找code
            ResultCodeDef i = Codes.Where(c => c.Code == code).FirstOrDefault();

            //若有找到錯誤代碼
            if (i != null)
            {
                // Each call builds a new object, so SetMessage on the result leaves the table
                // untouched. Matching is exact string equality and takes the first hit. A miss
                // such as "X123" falls through to code 9998 with status 500 and the requested code
                // appended to the message. A null code never matches and appends nothing.
                return new ResultCode() { Code = i.Code, Message = i.Message, HttpStatusCode = i.HttpStatusCode };
            }

            //若沒有找到，回系統錯誤
            return new ResultCode() { Code = "9998", Message = "系統發生異常,訊息代碼=" + code, HttpStatusCode = HttpStatusCode.InternalServerError };
        }

        /// <summary>
        /// 結果代碼
        /// </summary>
        private static readonly List<ResultCodeDef> Codes = new List<ResultCodeDef>()
        {
            new ResultCodeDef() { Code = "0000", Message="執行成功", HttpStatusCode = HttpStatusCode.OK},
            new ResultCodeDef() { Code = "0001", Message="參數錯誤", HttpStatusCode = HttpStatusCode.BadRequest},
            new ResultCodeDef() { Code = "0002", Message="產生MAC錯誤", HttpStatusCode = HttpStatusCode.InternalServerError},
            new ResultCodeDef() { Code = "0006", Message="參數錯誤,{0}", HttpStatusCode = HttpStatusCode.BadRequest},
            new ResultCodeDef() { Code = "S001", Message="已有此筆資料", HttpStatusCode = HttpStatusCode.BadRequest},
            new ResultCodeDef() { Code = "L001", Message="查無此帳號：{0}", HttpStatusCode = HttpStatusCode.OK},
            new ResultCodeDef() { Code = "L002", Message="請 {0} 等待管理員審核", HttpStatusCode = HttpStatusCode.OK},
            new ResultCodeDef() { Code = "L999", Message="登入失敗", HttpStatusCode = HttpStatusCode.OK},
            new ResultCodeDef() { Code = "C999", Message="登入失敗，帳號：{0}", HttpStatusCode = HttpStatusCode.OK},
            new ResultCodeDef() { Code = "9900", Message="參數錯誤，解密失敗", HttpStatusCode = HttpStatusCode.InternalServerError},
            new ResultCodeDef() { Code = "9999", Message="系統錯誤", HttpStatusCode = HttpStatusCode.InternalServerError},
        };

        /// <summary>
        /// 成功
        /// </summary>
        public static readonly ResultCode Ok = Get("0000");

        /// <summary>
        /// 參數錯誤
        /// </summary>
        public static readonly ResultCode ArgumentError = Get("0001");

        /// <summary>
        /// 產生MAC錯誤
        /// </summary>
        public static readonly ResultCode MACError = Get("0002");

        /// <summary>
        /// 解密失敗
        /// </summary>
        public static readonly ResultCode DecryptError = Get("9900");

        /// <summary>
        /// 系統錯誤
        /// </summary>
        public static readonly ResultCode SystemError = Get("9999");
    }
}
