using System.Linq;
using Newtonsoft.Json;
using Sylavel.WebService;
using Xunit;

namespace Sylavel.Tests
{
    public class CommonServiceTests : TestDatabase
    {
        private readonly CommonService service = new CommonService();

        [Fact]
        public void CitiesAndTheirDistrictsWithZipCodes()
        {
            var cities = Data(service.GetCity());
            // The seeded data holds 22 cities, Taipei has 12 districts, and 中正區 has zip code 100.
            Assert.Equal(22, cities.Count());
            int taipei = (int)cities.First(c => (string)c["Name"] == "臺北市")["Id"];
            var areas = Data(service.GetArea("{\"CityID\":\"" + taipei + "\"}"));
            Assert.Equal(12, areas.Count());
            Assert.Equal("100", (string)areas.First(a => (string)a["Name"] == "中正區")["ZipCode"]);
        }

        [Fact]
        public void CodeDefinitionIsCreatedFoundUpdatedAndDeleted()
        {
            service.CreateCodeDef(JsonConvert.SerializeObject(new { UserName = "host", CodeID = "P01", CodeText = "Tea", CodeType = "ProductCategory", Remark = "" }));
            service.CreateCodeDef(JsonConvert.SerializeObject(new { UserName = "host", CodeID = "P02", CodeText = "Coffee", CodeType = "ProductCategory", Remark = "" }));

            // QuickSearch "coffee" finds "Coffee", so the match ignores case. ResultCount counts
            // only the matches.
            var search = Result(service.GetCodeDef("{\"CodeType\":\"ProductCategory\",\"QuickSearch\":\"coffee\",\"PageIndex\":\"1\",\"PageSize\":\"10\"}"));
            Assert.Equal(1, (int)search["ResultCount"]);
            string id = (string)Data(search.ToString())[0]["sys_id"];
            // With a page size of 1, page 2 holds the second code, Coffee, while ResultCount still
            // reports both.
            var page2 = Result(service.GetCodeDef("{\"CodeType\":\"ProductCategory\",\"PageIndex\":\"2\",\"PageSize\":\"1\"}"));
            Assert.Equal(2, (int)page2["ResultCount"]);
            Assert.Equal("Coffee", (string)Data(page2.ToString())[0]["CodeText"]);

            // Passing an existing sys_id makes CreateCodeDef update that row instead of adding
            // one.
            Assert.True((bool)Result(service.CreateCodeDef(JsonConvert.SerializeObject(new { sys_id = id, UserName = "host", CodeID = "P02", CodeText = "Latte", CodeType = "ProductCategory", Remark = "" })))["Status"]);
            Assert.Equal("Latte", (string)Data(service.GetCodeDefData("{\"ID\":\"" + id + "\"}"))[0]["CodeText"]);

            Assert.True((bool)Result(service.DeleteCodeDef("{\"ID\":\"" + id + "\"}"))["Status"]);
            Assert.Empty(Data(service.GetCodeDefData("{\"ID\":\"" + id + "\"}")));
            // Deleting an unknown ID answers code 1001 and a message starting with the not-found
            // text.
            var unknown = Result(service.DeleteCodeDef("{\"ID\":\"999\"}"));
            Assert.Equal("1001", (string)unknown["Code"]);
            Assert.StartsWith("找不到此資料", (string)unknown["Message"]);
        }
    }
}
