/*
 * Holds shared report constants and static settings, a locale lookup for output-item captions, and
 * helpers that put filter and export tables into a DataSet. GetStringForOutItem loads
 * tn_locale.xml from the application base directory into DataSetLocalString on first use. It then
 * reads the column named by Locale, and InitOutItemLocale applies that lookup to every row of an
 * output-item table. AppendFilterTable and AppendExport add copies of the caller's tables to the
 * target DataSet. AppendFilterTable and AppendFilterText also add a row to an index table, which
 * is created the first time it is needed.
 */
using System;
using System.IO;
using System.Data;

namespace Dorvitec.Report.Define
{
    public class ReportHelper
    {       
        #region 枚举/常量/变量

        /// <summary>
        /// These are the names of modules, buttons, tables and columns used across report code;
        /// some of them are the same string, for example Column_FieldName and
        /// ExportSelect_FieldName.
        /// </summary>
        public const string Condition_Module = "Rpt_Condition";
        public const string Common_FilterCondition = "FilterCondition";
        public const string Common_OtherCondition = "OtherCondition";
        public const string Common_Print = "Print";
        public const string Common_Export = "Export";
        public const string Common_Query = "Query";
        public const string Common_Close = "Close";

        public const string Common_All = "All";
        public const string Common_Unselect = "Unselect";
        public const string Common_Clear = "Clear";
        public const string Common_OK = "OK";
        public const string Common_Cancel = "Cancel";
        public const string Common_Filter = "Filter";
        public const string Common_SelectedItem = "SelectedItem";
        public const string Common_UnselectedItem = "UnselectedItem";

        public const string Module_Base = "Rpt_Generic";

        public const string Filter_Table = "Filter_Table";
        public const string Filter_Text = "Filter_Text";
        public const string Export_Table = "Export_Table";
        public const string Column_Table = "TableName";
        public const string Column_Text = "TextName";
        public const string Column_Module = "ModuleName";

        public const string HideFields_Table = "HideFields_Table";
        public const string Column_FieldName = "FieldName";
        public const string Column_Size = "Size";

        public const string Filter_SubModuleId = "SubModuleId";
        public const string Filter_Style = "Style";
        public const string Filter_Caption = "Caption";
        public const string Filter_PrimaryKey = "PrimaryKey";

        public const string ExportSelect_Id = "ID";
        public const string ExportSelect_ParentID = "ParentID";
        public const string ExportSelect_ImageIndex = "ImageIndex";
        public const string ExportSelect_FieldName = "FieldName";
        public const string ExportSelect_FieldCaption = "FieldCaption";
        public const string ExportSelect_Table = "ExportSelect_Table";

        public const string Control_PopupEditM2 = "PopupEditM2";
        public const string Control_PopupEditM3 = "PopupEditM3";
        public const string Control_TextEditControl = "TextEditControl";

        public const string Module_Goods = "Goods";
        public const string Module_Brand = "Brand";
        public const string Module_Category = "Category";

        #endregion

        #region 属性/方法

        public static string Operator;

        public static string WebUser;
        public static string WebPassword;

        /// <summary>
        /// GetStringForOutItem uses this value as the column name to read, so it must match a
        /// column in the locale tables.
        /// </summary>
        public static string Locale;

        /// <summary>
        /// These default message texts are static and not readonly, so they can be replaced at run
        /// time.
        /// </summary>
        public static string Generic_Tip="提示信息";
        public static string Generic_NeedExportItem="必须选择输出信息";
        public static string Generic_CompanyName = "Dorvitec";

        public static string Export_NoData="没有需要导出的数据!";

        public static string Export_Waiting="正在操作数据,请等待";

        public static string Export_GetSize="得到尺码数据";
        public static string Export_GetHeaderCount = "得到表头行数";

        public static string Export_CreateFile = "生成Excel文件";

        public static string Export_FillData="填充报表数据";

        public static string Export_InsertData = "插入报表数据";

        public static string Export_SetStyle="设置格式";
        public static string Export_FillStyle="填充格式";
        public static string Export_FillSize="填充尺码";

        public static string Export_MergeRow="行合并";
        public static string Export_MergeColumn="列合并";
        public static string Export_AutoFit="自动对齐";
        public static string Export_FixHeader="固定表头";
        public static string Export_Date="查询日期";

        public static PropertyCollection PropertyForBaseLocale;

        /// <summary>
        /// This is created on the first read of VarTable, with untyped Key and Value columns.
        /// </summary>
        private static DataTable _VarTable;
        public static DataTable VarTable
        {
            get
            {
                if (_VarTable == null)
                {
                    _VarTable = new DataTable();
                    _VarTable.Columns.Add("Key");
                    _VarTable.Columns.Add("Value");
                }
                return _VarTable;
            }
        }

        /// <summary>
        /// A null value means the locale file has not been loaded yet. It stays null while the file
        /// is missing, so every call checks for the file again.
        /// </summary>
        public static System.Data.DataSet DataSetLocalString=null;

        //获得输出列的字符
        public static string GetStringForOutItem(string moduleID, string outItemID, string defaultString)
        {
            string filePath;

            // The file is read only once, so changes made to it while the program runs are not
            // picked up.
            if (DataSetLocalString == null)
            {
                filePath=System.AppDomain.CurrentDomain.BaseDirectory + "\\tn_locale.xml";
                if(!File.Exists(filePath))
                {
                    return defaultString;
                }

                DataSetLocalString = new DataSet();
                DataSetLocalString.ReadXml(filePath);
            }

            // The table name must equal moduleID, and the row filter below also requires the
            // ModuleID column to match.
            if (!DataSetLocalString.Tables.Contains(moduleID))
            {
                return defaultString;
            }
            
            string str = String.Empty;

            DataView dv = new DataView(DataSetLocalString.Tables[moduleID]);
            // Single quotes are doubled, so the ID a'b becomes 'a''b' in the filter expression
            // instead of ending the literal early.
            dv.RowFilter = string.Format("ModuleID='{0}' AND ID='{1}'", EscapeFilterValue(moduleID), EscapeFilterValue(outItemID));
            // When several rows match, only the first one is used.
            if (dv.Count >= 1)
            {
                // If Locale is null or does not name a column of this table, the row indexer
                // throws.
                object objStr = dv[0].Row[Locale];
                if (objStr != DBNull.Value)
                {
                    str = objStr.ToString();
                }
            }

            // An empty or DBNull translation falls back to the default, so a blank cell never
            // replaces a caption.
            if (string.IsNullOrEmpty(str))
            {
                str = defaultString;
            }
            return str;
        }

        private static string EscapeFilterValue(string value)
        {
            // A null value passes through unchanged, and string.Format then writes it as an empty
            // literal.
            return value == null ? null : value.Replace("'", "''");
        }

        //初始化输出列本地化
        public static void InitOutItemLocale(string moduleID, DataTable dtOutItem)
        {
            string id, fieldCaption;

            // Each row's current FieldCaption is passed as the fallback, so rows with no
            // translation keep their caption; the ID and FieldCaption columns must both exist.
            foreach (DataRow dr in dtOutItem.Rows)
            {
                id = dr[ExportSelect_Id].ToString();
                fieldCaption = dr[ExportSelect_FieldCaption].ToString();
                dr[ExportSelect_FieldCaption] = GetStringForOutItem(moduleID, id, fieldCaption);
            }
            // Marks the rewritten captions as unchanged, so later change tracking does not treat
            // them as edits.
            dtOutItem.AcceptChanges();
        }

        public static string GetGuid()
        {
            // Removing the hyphens leaves 32 hexadecimal digits.
            return Guid.NewGuid().ToString().Replace("-", "");
        }

        #endregion

        #region DataTable操作

        /// <summary>
        /// This builds the index table that records which filter tables were added to a DataSet.
        /// </summary>
        public static DataTable CreateTable_FilterTable()
        {
            DataTable dtFilter = new DataTable(Filter_Table);
            dtFilter.Columns.Add(Column_Module, typeof(string));
            dtFilter.Columns.Add(Column_Table, typeof(string));
            return dtFilter;
        }

        public static DataTable CreateTable_FilterText()
        {
            DataTable dtFilter = new DataTable(Filter_Text);
            dtFilter.Columns.Add(Column_Module, typeof(string));
            dtFilter.Columns.Add(Column_Text, typeof(string));
            return dtFilter;
        }

        public static DataTable CreateTable_ExportSelect()
        {
            DataTable dataTable = new DataTable(ExportSelect_Table);
            dataTable.Columns.Add(ExportSelect_Id, typeof(string));
            return dataTable;
        }

        public static void AppendFilterTable(DataSet targetDataSet, DataTable dataTable)
        {
            DataTable dtFilter = null;

            // The index table is created on first use and reused on later calls.
            if (!targetDataSet.Tables.Contains(Filter_Table))
            {
                dtFilter = CreateTable_FilterTable();
                targetDataSet.Tables.Add(dtFilter);
            }
            else
            {
                dtFilter = targetDataSet.Tables[Filter_Table];
            }

            // Null or empty tables are skipped entirely, so no index row is written for them.
            if (dataTable != null && dataTable.Rows.Count >= 1)
            {
                // A copy is added so the caller's table stays unchanged. The add throws if the
                // target already holds a table with the same name.
                DataTable copyTable = dataTable.Copy();
                targetDataSet.Tables.Add(copyTable);

                DataRow drNew = dtFilter.NewRow();
                // TableName is read after the add, so an unnamed table is recorded under the name
                // the DataSet gave it; both columns receive that same name.
                drNew[Column_Module] = copyTable.TableName;
                drNew[Column_Table] = copyTable.TableName;
                dtFilter.Rows.Add(drNew);
            }
        }

        public static void AppendFilterText(DataSet targetDataSet,string module, string value)
        {
            DataTable dtFilter = null;

            if (!targetDataSet.Tables.Contains(Filter_Text))
            {
                dtFilter = CreateTable_FilterText();
                targetDataSet.Tables.Add(dtFilter);
            }
            else
            {
                dtFilter = targetDataSet.Tables[Filter_Text];
            }

            // Unlike AppendFilterTable, this always adds a row, even when the value is null or
            // empty.
            DataRow drNew = dtFilter.NewRow();
            drNew[Column_Module] = module;
            drNew[Column_Text] = value;
            dtFilter.Rows.Add(drNew);
        }

        public static void AppendExport(DataSet targetDataSet, DataTable dataTable)
        {
            // Copies a non-empty table into the target without recording it in any index table.
            if (dataTable != null && dataTable.Rows.Count >= 1)
            {
                DataTable copyTable = dataTable.Copy();
                targetDataSet.Tables.Add(copyTable);
            }
        }

        #endregion

        #region 类型定义

        public enum DataValueType
        {
            DataTable,
            Text
        }

        #endregion
    }
}
