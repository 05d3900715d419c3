/*
 * Reads city and area lookup rows through SqlCommonHelper. Each method runs a fixed SELECT,
 * binding its argument as a SQL parameter, and maps the rows to City or Area with QueryToList. The
 * single-record lookups keep the first mapped row with FirstOrDefault, so an id with no match
 * gives the type's default instead of an error.
 */
using AutoMapper;
using ExcelDataReader;
using Sylavel.Domin.Models;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Sylavel.Domin.Controller
{
    public class CityAreaController: ICityAreaController
    {
        private SqlCommonHelper SqlHelper = new SqlCommonHelper();
        private SerialNumber sNum = new SerialNumber();
        private MapperConfiguration configuration = new MapperConfiguration(cfg => {
        });
        /// <summary>
        /// CITY
        /// </summary>
        public List<City> GetCity()
        {
            const string nSql = @"SELECT *
                           FROM City";

            var sqlParam = new List<SqlParameter>();

            // The parameter list is empty but still passed, because QueryToList takes a parameter
            // list with every query.
            return SqlHelper.QueryToList<City>(nSql, sqlParam);
        }

        /// <summary>
        /// 內容
        /// </summary>
        public City GetCity(string ID)
        {
            const string nSql = @"SELECT *
                           FROM City
                           WHERE Id = @Id";

            var sqlParam = new List<SqlParameter>();
            sqlParam.Add(new SqlParameter("@Id", ID));

            // Id is compared against the passed string as a parameter value, so an unknown id
            // yields no rows and FirstOrDefault returns the default.
            return SqlHelper.QueryToList<City>(nSql, sqlParam).FirstOrDefault();
        }

        /// <summary>
        /// AREA
        /// </summary>
        public List<Area> GetArea(string ID)
        {
            const string nSql = @"SELECT *
                           FROM Area
                           WHERE CityId = @CityId";

            var sqlParam = new List<SqlParameter>();
            // The argument is matched against CityId, not Area.Id, so callers pass a city id here
            // and get every area in that city, or an empty list.
            sqlParam.Add(new SqlParameter("@CityId", ID));


            var Title = SqlHelper.QueryToList<Area>(nSql, sqlParam);


            return Title;
        }

        /// <summary>
        /// 地區
        /// </summary>
        public Area GetArea_ID(string ID)
        {
            const string nSql = @"SELECT *
                           FROM Area
                           WHERE Id = @Id";

            var sqlParam = new List<SqlParameter>();
            sqlParam.Add(new SqlParameter("@Id", ID));


            // Unlike GetArea, this filters on the area's own Id and keeps at most the first row.
            return SqlHelper.QueryToList<Area>(nSql, sqlParam).FirstOrDefault();
        }
    }
}
