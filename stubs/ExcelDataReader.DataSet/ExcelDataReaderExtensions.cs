// Stand-in for the NuGet package ExcelDataReader.DataSet (stubs/), which the registry here does not serve:
// its one member that the project calls, AsDataSet(), reads every sheet into a DataTable, rows as read.
using System.Data;

namespace ExcelDataReader
{
    public static class ExcelDataReaderExtensions
    {
        public static DataSet AsDataSet(this IExcelDataReader reader)
        {
            DataSet set = new DataSet();
            do
            {
                DataTable table = set.Tables.Add(string.IsNullOrEmpty(reader.Name) ? "Table" + set.Tables.Count : reader.Name);
                while (reader.Read())
                {
                    while (table.Columns.Count < reader.FieldCount)
                    {
                        table.Columns.Add("Column" + table.Columns.Count, typeof(object));
                    }
                    object[] values = new object[table.Columns.Count];
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        values[i] = reader.GetValue(i);
                    }
                    table.Rows.Add(values);
                }
            } while (reader.NextResult());
            return set;
        }
    }
}
