/*
 * Each controller instance creates its own SQL helper, serial-number object and AutoMapper
 * configuration as fields.
 */
using AutoMapper;
using System.Web;
using Sylavel.Domin.Models;

namespace Sylavel.Domin.Controller
{
    public class ExampleController : IExampleController
    {
        SqlCommonHelper SqlHelper = new SqlCommonHelper();
        SerialNumber sNum = new SerialNumber();
        /// <summary>
        /// The empty setup lambda registers no type maps in this configuration.
        /// </summary>
        MapperConfiguration configuration = new MapperConfiguration(cfg => { });
    }
}
