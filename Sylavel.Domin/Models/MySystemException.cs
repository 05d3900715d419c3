using System;
using System.IO;
using System.Net;

namespace Sylavel.Domin.Models
{
    /// <summary>
    /// 帶結果代碼的例外，Message 為代碼訊息套入參數
    /// </summary>
    public class MySystemException : Exception
    {
        public MySystemException(ResultCode resultCode, params object[] args)
            : base(string.Format(resultCode.Message, args))
        {
            ResultCode = resultCode;
        }

        public ResultCode ResultCode { get; private set; }
        public object ResultData { get; set; }
    }

    public class ResultCodeDef
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public HttpStatusCode HttpStatusCode { get; set; }
    }

    /// <summary>
    /// 寫入 Logs/yyyyMMdd.log
    /// </summary>
    public static class MyLog
    {
        private static readonly object LogLock = new object();

        public static void WriteLog(string message, string data, string title = "")
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
            lock (LogLock)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                    DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " " + title + Environment.NewLine + message + Environment.NewLine + data + Environment.NewLine);
            }
        }
    }

    public interface IExampleController
    {
    }
}
