/*
 * Tests GetGuid and the three helpers that add tables to a report data set, each on a fresh
 * DataSet. TableWithRow builds the input: a one-row table with a Code column holding "C01". The
 * assertions expect appended tables to be copies and the source tables to stay detached. Null or
 * empty inputs are skipped, and only filter tables are also recorded in an index table.
 */
using System.Data;
using System.Text.RegularExpressions;
using Dorvitec.Report.Define;
using Xunit;

namespace Dorvitec.Report.Define.Tests
{
    public class ReportHelperTests
    {
        private static DataTable TableWithRow(string name)
        {
            DataTable table = new DataTable(name);
            table.Columns.Add("Code");
            table.Rows.Add("C01");
            return table;
        }

        [Fact]
        public void GetGuid_Returns32HexDigitsAndDiffersEachCall()
        {
            string guid = ReportHelper.GetGuid();

            // The pattern allows only lowercase hex digits, with no hyphens or braces.
            Assert.Matches(new Regex("^[0-9a-f]{32}$"), guid);
            // Two calls must give different values, so a single cached value would fail.
            Assert.NotEqual(guid, ReportHelper.GetGuid());
        }

        [Fact]
        public void AppendFilterTable_AddsCopyAndIndexRowAndSkipsNullOrEmpty()
        {
            DataSet report = new DataSet();
            DataTable goods = TableWithRow("Goods");

            ReportHelper.AppendFilterTable(report, goods);
            ReportHelper.AppendFilterTable(report, TableWithRow("Brand"));
            ReportHelper.AppendFilterTable(report, null);
            ReportHelper.AppendFilterTable(report, new DataTable("Empty"));

            DataTable index = report.Tables[ReportHelper.Filter_Table];
            // The three tables are Goods, Brand and the Filter_Table index. The null and empty
            // inputs add neither a table nor an index row, which is why the index holds two rows.
            Assert.Equal(3, report.Tables.Count);
            Assert.Equal("C01", report.Tables["Goods"].Rows[0]["Code"]);
            Assert.Equal(2, index.Rows.Count);
            // Each index row stores the table name in both the module column and the table column,
            // here "Goods".
            Assert.Equal("Goods", index.Rows[0][ReportHelper.Column_Module]);
            Assert.Equal("Goods", index.Rows[0][ReportHelper.Column_Table]);
            Assert.Equal("Brand", index.Rows[1][ReportHelper.Column_Table]);
            // A DataTable can belong to only one DataSet, so a null DataSet on goods shows the
            // report holds a copy.
            Assert.Null(goods.DataSet);
        }

        [Fact]
        public void AppendFilterText_AddsOneRowPerCallToOneTable()
        {
            DataSet report = new DataSet();

            ReportHelper.AppendFilterText(report, "Date", "2026-12");
            ReportHelper.AppendFilterText(report, "Operator", "admin");

            DataTable text = report.Tables[ReportHelper.Filter_Text];
            // Both texts land in a single Filter_Text table, one row per call in call order, so
            // row 1 is Operator/admin.
            Assert.Single(report.Tables);
            Assert.Equal(2, text.Rows.Count);
            Assert.Equal("Operator", text.Rows[1][ReportHelper.Column_Module]);
            Assert.Equal("admin", text.Rows[1][ReportHelper.Column_Text]);
        }

        [Fact]
        public void AppendExport_AddsCopyWithoutIndexAndSkipsNullOrEmpty()
        {
            DataSet report = new DataSet();
            DataTable goods = TableWithRow("Goods");

            ReportHelper.AppendExport(report, goods);
            ReportHelper.AppendExport(report, null);
            ReportHelper.AppendExport(report, new DataTable("Empty"));

            // Export adds no index table, so the copied Goods table is the only table in the
            // report.
            Assert.Single(report.Tables);
            Assert.Equal("C01", report.Tables["Goods"].Rows[0]["Code"]);
            Assert.Null(goods.DataSet);
        }
    }
}
