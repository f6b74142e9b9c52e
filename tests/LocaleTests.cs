/*
 * Tests the caption lookup against a locale file written to the base directory. The XML holds four
 * entries under one element name: a plain id, an id with an apostrophe, empty captions, and an
 * entry whose ModuleID differs from its element. The tests expect the given default to come back
 * whenever the file, the module, the id or a non-empty caption is missing.
 */
using System;
using System.Data;
using System.IO;
using Dorvitec.Report.Define;
using Xunit;

namespace Dorvitec.Report.Define.Tests
{
    // These tests share the static locale state and tn_locale.xml in the base directory, so they
    // stay in this one class, whose tests xunit runs one at a time.
    public class LocaleTests
    {
        /// <summary>
        /// The tests expect the lookup to read tn_locale.xml from the base directory.
        /// </summary>
        private static readonly string LocaleFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tn_locale.xml");

        /// <summary>
        /// The Size entry sits under element Rpt_Goods but carries ModuleID Rpt_Other. A lookup of
        /// Size in Rpt_Goods returning its default shows that matching goes by ModuleID, not by
        /// element name.
        /// </summary>
        private const string LocaleXml =
            "<NewDataSet>" +
            "<Rpt_Goods><ModuleID>Rpt_Goods</ModuleID><ID>Code</ID><en>Goods code</en><zh-CN>商品编码</zh-CN></Rpt_Goods>" +
            "<Rpt_Goods><ModuleID>Rpt_Goods</ModuleID><ID>O'Neil</ID><en>Quoted</en><zh-CN>引号</zh-CN></Rpt_Goods>" +
            "<Rpt_Goods><ModuleID>Rpt_Goods</ModuleID><ID>Empty</ID><en></en><zh-CN></zh-CN></Rpt_Goods>" +
            "<Rpt_Goods><ModuleID>Rpt_Other</ModuleID><ID>Size</ID><en>Other module</en><zh-CN>其他</zh-CN></Rpt_Goods>" +
            "</NewDataSet>";

        private static void UseLocaleFile(string locale)
        {
            File.WriteAllText(LocaleFile, LocaleXml);
            // Clearing the cached data set makes the next lookup read the file just written
            // instead of data kept from an earlier test.
            ReportHelper.DataSetLocalString = null;
            ReportHelper.Locale = locale;
        }

        [Fact]
        public void GetStringForOutItem_WithoutFile_ReturnsDefaultAndCachesNothing()
        {
            // With the file gone and the cache cleared, the lookup finds nothing. The test expects
            // the default back and the cache still null after the failed load.
            File.Delete(LocaleFile);
            ReportHelper.DataSetLocalString = null;
            ReportHelper.Locale = "en";

            Assert.Equal("Code", ReportHelper.GetStringForOutItem("Rpt_Goods", "Code", "Code"));
            Assert.Null(ReportHelper.DataSetLocalString);
        }

        [Fact]
        public void GetStringForOutItem_WithFile_ReturnsLocaleCaptionOrDefault()
        {
            UseLocaleFile("zh-CN");
            Assert.Equal("商品编码", ReportHelper.GetStringForOutItem("Rpt_Goods", "Code", "Code"));
            ReportHelper.Locale = "en";
            Assert.Equal("Goods code", ReportHelper.GetStringForOutItem("Rpt_Goods", "Code", "Code"));
            // An id that contains a quote must still match its entry.
            Assert.Equal("Quoted", ReportHelper.GetStringForOutItem("Rpt_Goods", "O'Neil", "O'Neil"));

            // Rpt_Brand has no entries, Price has no entry, Empty has only empty captions and Size
            // belongs to Rpt_Other, so each of these returns its default.
            Assert.Equal("Code", ReportHelper.GetStringForOutItem("Rpt_Brand", "Code", "Code"));
            Assert.Equal("Price", ReportHelper.GetStringForOutItem("Rpt_Goods", "Price", "Price"));
            Assert.Equal("Empty", ReportHelper.GetStringForOutItem("Rpt_Goods", "Empty", "Empty"));
            Assert.Equal("Size", ReportHelper.GetStringForOutItem("Rpt_Goods", "Size", "Size"));
        }

        [Fact]
        public void InitOutItemLocale_RewritesCaptionsAndAcceptsChanges()
        {
            UseLocaleFile("en");
            DataTable outItem = new DataTable();
            outItem.Columns.Add(ReportHelper.ExportSelect_Id);
            outItem.Columns.Add(ReportHelper.ExportSelect_FieldCaption);
            outItem.Rows.Add("Code", "Code");
            outItem.Rows.Add("Price", "Price");

            ReportHelper.InitOutItemLocale("Rpt_Goods", outItem);

            Assert.Equal("Goods code", outItem.Rows[0][ReportHelper.ExportSelect_FieldCaption]);
            Assert.Equal("Price", outItem.Rows[1][ReportHelper.ExportSelect_FieldCaption]);
            // GetChanges returning null means the rewritten rows were accepted, so the table is
            // left with no pending changes.
            Assert.Null(outItem.GetChanges());
        }
    }
}
