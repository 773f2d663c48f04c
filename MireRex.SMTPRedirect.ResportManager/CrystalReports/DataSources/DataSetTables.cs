using System.Data;

namespace MireRex.SMTPRedirect.ResportManager.CrystalReports.DataSources
{
    internal static class DataSetTables
    {
        /// <summary>Adds a table with the named columns, in the order the rows pass their values.</summary>
        internal static DataTable AddTable(this DataSet dataSet, string name, params string[] columns)
        {
            DataTable table = dataSet.Tables.Add(name);
            foreach (string column in columns)
                table.Columns.Add(column);
            return table;
        }

        internal static DataTable AddHeader(this DataSet dataSet)
        {
            return dataSet.AddTable("Header", "Title", "Footer", "Page", "Of");
        }
    }
}
