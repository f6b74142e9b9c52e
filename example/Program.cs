/*
 * Localizes the captions of a three-row out-item table for module Rpt_Goods and prints each id
 * with its caption. It then fills a report data set through the helper calls and prints every
 * table by name, one line per row. The locale is a static value that is set first, because the
 * caption lookup depends on it.
 */
using System;
using System.Data;
using Dorvitec.Report.Define;

namespace Example
{
    // What a report's caller does: localize its out-item captions, then put its filter tables,
    // filter texts and export table into the report's data set.
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // Running with "zh-CN" selects that locale, and running with no argument falls back to
            // "en".
            ReportHelper.Locale = args.Length > 0 ? args[0] : "en";

            DataTable outItem = new DataTable("OutItem");
            outItem.Columns.Add(ReportHelper.ExportSelect_Id);
            outItem.Columns.Add(ReportHelper.ExportSelect_FieldCaption);
            outItem.Rows.Add("Code", "Code");
            outItem.Rows.Add("Name", "Name");
            // A row with no matching entry keeps the caption it already has, as the tests expect
            // for Price.
            outItem.Rows.Add("Price", "Price (not in tn_locale.xml)");
            ReportHelper.InitOutItemLocale("Rpt_Goods", outItem);
            foreach (DataRow row in outItem.Rows)
            {
                Console.WriteLine("{0} = {1}", row[ReportHelper.ExportSelect_Id], row[ReportHelper.ExportSelect_FieldCaption]);
            }

            // The filter index records this table under its name, so the name matters and not only
            // the rows.
            DataTable brand = new DataTable(ReportHelper.Module_Brand);
            brand.Columns.Add("BrandCode");
            brand.Rows.Add("B01");
            brand.Rows.Add("B02");

            DataSet report = new DataSet("Report");
            ReportHelper.AppendFilterTable(report, brand);
            ReportHelper.AppendFilterText(report, "Date", "2026-12-01 .. 2026-12-31");
            ReportHelper.AppendFilterText(report, "Operator", "admin");
            // The report receives a copy of the table, so outItem is not attached to the data set.
            ReportHelper.AppendExport(report, outItem);

            foreach (DataTable table in report.Tables)
            {
                Console.WriteLine();
                Console.WriteLine("[{0}]", table.TableName);
                foreach (DataRow row in table.Rows)
                {
                    // Each row prints its values in column order, separated by " | ".
                    Console.WriteLine(string.Join(" | ", row.ItemArray));
                }
            }
        }
    }
}
