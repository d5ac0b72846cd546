using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// A date box for the report pages: Value is the date typed (yyyy-MM-dd, or any date the
/// browser's culture reads), today when the box holds none.
/// </summary>
public partial class includes_CtrlDatePicker : UserControl
{
    protected TextBox txtDate;

    public DateTime Value
    {
        get
        {
            DateTime d;
            if (DateTime.TryParseExact(txtDate.Text.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
                || DateTime.TryParse(txtDate.Text.Trim(), CultureInfo.CurrentCulture, DateTimeStyles.None, out d))
                return d;
            return DateTime.Today;
        }
        set { txtDate.Text = value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); }
    }
}
