using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;

namespace Sylavel.Domin.Models
{
    /// <summary>
    /// 資料庫存取：連線字串 "Sylavel" 與其 providerName (System.Data.SqlClient 或其替身)
    /// </summary>
    public class SqlCommonHelper
    {
        private static readonly ConnectionStringSettings Setting = ConfigurationManager.ConnectionStrings["Sylavel"];
        private static readonly DbProviderFactory Factory = DbProviderFactories.GetFactory(Setting.ProviderName);

        private static DbConnection Open()
        {
            DbConnection conn = Factory.CreateConnection();
            conn.ConnectionString = Setting.ConnectionString;
            conn.Open();
            return conn;
        }

        private static DbCommand Command(DbConnection conn, string sql, List<SqlParameter> param, DbTransaction tran = null)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            cmd.Transaction = tran;
            foreach (SqlParameter p in param ?? new List<SqlParameter>())
            {
                DbParameter dp = cmd.CreateParameter();
                dp.ParameterName = p.ParameterName;
                dp.Value = p.Value ?? DBNull.Value;
                cmd.Parameters.Add(dp);
            }
            return cmd;
        }

        public DataTable Query(string sql, List<SqlParameter> param)
        {
            using (DbConnection conn = Open())
            using (DbCommand cmd = Command(conn, sql, param))
            using (DbDataReader reader = cmd.ExecuteReader())
            {
                DataSet set = new DataSet { EnforceConstraints = false };
                DataTable table = set.Tables.Add();
                table.Load(reader);
                return table;
            }
        }

        public List<T> QueryToList<T>(string sql, List<SqlParameter> param) where T : new()
        {
            return Query(sql, param).ToList<T>();
        }

        public int InsertUpdateQuery(MySqlParam param)
        {
            return InsertUpdateQuery(new List<MySqlParam> { param });
        }

        /// <summary>同一交易內執行，回傳影響筆數</summary>
        public int InsertUpdateQuery(List<MySqlParam> list)
        {
            using (DbConnection conn = Open())
            using (DbTransaction tran = conn.BeginTransaction())
            {
                int rows = 0;
                foreach (MySqlParam item in list)
                {
                    using (DbCommand cmd = Command(conn, item.sql, item.SqlParameter, tran))
                    {
                        rows += cmd.ExecuteNonQuery();
                    }
                }
                tran.Commit();
                return rows;
            }
        }
    }

    public class MySqlParam
    {
        public string sql { get; set; }
        public List<SqlParameter> SqlParameter { get; set; } = new List<SqlParameter>();
    }

    public class SqlResultModel
    {
        public int ResultCount { get; set; }
        public DataTable Data { get; set; }
    }

    /// <summary>依類別名稱取同名資料表</summary>
    public class SQLEntity<TTable> where TTable : new()
    {
        public List<T> Entities<T>(string where) where T : new()
        {
            string sql = "SELECT * FROM [" + typeof(T).Name + "]" + (string.IsNullOrWhiteSpace(where) ? "" : " WHERE " + where);
            return new SqlCommonHelper().QueryToList<T>(sql, new List<SqlParameter>());
        }
    }

    public static class DataTableExtensions
    {
        /// <summary>欄位依名稱對應屬性，DBNull 為 null 或預設值</summary>
        public static List<T> ToList<T>(this DataTable table) where T : new()
        {
            PropertyInfo[] props = typeof(T).GetProperties().Where(p => p.CanWrite && table.Columns.Contains(p.Name)).ToArray();
            List<T> list = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                T item = new T();
                foreach (PropertyInfo prop in props)
                {
                    object value = row[prop.Name];
                    Type type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                    if (value == DBNull.Value)
                    {
                        value = prop.PropertyType.IsValueType && type == prop.PropertyType ? Activator.CreateInstance(type) : null;
                    }
                    else if (type == typeof(string))
                    {
                        value = Convert.ToString(value);
                    }
                    else if (!type.IsInstanceOfType(value))
                    {
                        value = value is string && ((string)value).Length == 0 ? Activator.CreateInstance(type) : Convert.ChangeType(value, type);
                    }
                    prop.SetValue(item, value);
                }
                list.Add(item);
            }
            return list;
        }
    }
}
