/*
 * Declares two delegate signatures: one passes a sender with old and new values, the other passes
 * a button name.
 */
namespace Dorvitec.Report.Define
{
    public class ReportEvents
    {
        #region 枚举/常量/变量/构造函数

        public delegate void ValueChangedEventHandler(object sender, object oldValue, object newValue);

        public delegate void ClickedButtonEventHandler(string btnName);

        #endregion
    }
}
