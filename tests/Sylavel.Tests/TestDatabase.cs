using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Web;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sylavel.Tests
{
    /// <summary>Each test class gets a new, empty database made from the schema, and a request context </summary>
    public abstract class TestDatabase : IDisposable
    {
        /// <summary>Under Mono, System.Web swaps in its web config system, which reads no appSettings of the test's
        /// App.config outside a hosted site: put the client config system back after System.Web is used.</summary>
        private static void UseAppConfig()
        {
            // These are non-public names inside System.Configuration. If they change, the lookup
            // gives null and every test fails here.
            Type client = typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem");
            // The constructor of the client config system is not public, hence the true argument.
            typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, Activator.CreateInstance(client, true));
        }

        private readonly string folder = Path.Combine(Path.GetTempPath(), "sylavel-" + Guid.NewGuid().ToString("N"));

        protected TestDatabase()
        {
            Directory.CreateDirectory(folder);
            // "|DataDirectory|" in connection strings resolves to this folder, so each instance
            // has its own database files.
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
            // Reset here as well, in case an earlier test left System.Web's config system in
            // place.
            UseAppConfig();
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
                // The context is cleared so later calls see no request. The config is reset
                // because building the context brought System.Web back in.
                HttpContext.Current = null;
                UseAppConfig();
            }
        }

        /// <summary>Runs a call as from a request and answers what it wrote to the response.</summary>
        protected static string Written(Action call)
        {
            StringWriter output = new StringWriter();
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(output));
            try
            {
                call();
                return output.ToString();
            }
            finally
            {
                HttpContext.Current = null;
                UseAppConfig();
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
            // A missing or empty Data gives null rather than a token.
            return string.IsNullOrEmpty(data) ? null : JToken.Parse(data);
        }

        public void Dispose()
        {
            // Removes the database files of this instance along with its folder.
            Directory.Delete(folder, true);
        }
    }
}
