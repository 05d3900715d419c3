using System;
using System.IO;
using System.Web;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sylavel.Tests
{
    /// <summary>Each test class gets a new, empty database made from the schema, and a request context </summary>
    public abstract class TestDatabase : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "sylavel-" + Guid.NewGuid().ToString("N"));

        protected TestDatabase()
        {
            Directory.CreateDirectory(folder);
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
        }

        /// <summary>Runs a call as from a request by 127.0.0.1 (the services read the caller's address).</summary>
        protected static T AsRequest<T>(Func<T> call)
        {
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            try
            {
                return call();
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>The ResultModel JSON that a web method answers.</summary>
        protected static JObject Result(string json)
        {
            return JObject.Parse(json);
        }

        /// <summary>The Data of a ResultModel, itself JSON.</summary>
        protected static JToken Data(string json)
        {
            string data = (string)JObject.Parse(json)["Data"];
            return string.IsNullOrEmpty(data) ? null : JToken.Parse(data);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }
    }
}
