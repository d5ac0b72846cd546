using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using serverlib.Scheduling;
using serverlib.Scheduling.QuietHours;

/// <summary>
/// The schedule editor of the quiet-hours page: Value shows a schedule's settings in the boxes and
/// gives back what was typed (same ID); null starts a new schedule. Numbers that do not read keep
/// the new schedule's defaults.
/// </summary>
public partial class includes_CtrlScheduleConfig_CtrlScheduleConfig : UserControl
{
    protected HiddenField hfId;
    protected TextBox txtDescription;
    protected DropDownList ddlMode;
    protected TextBox txtInterval;
    protected includes_CtrlDatePicker dpStartDate;
    protected TextBox txtEndDate;
    protected TextBox txtStartTime;
    protected TextBox txtDuration;
    protected CheckBoxList cblDaysOfWeek;
    protected TextBox txtDayOfMonth;

    public ScheduleBase Value
    {
        get
        {
            // The ID must be a Guid string, or the Guid constructor throws. The setter always
            // writes one, so it has to run before this getter reads the value.
            ScheduleBase s = new ScheduleBase(new Guid(hfId.Value));
            byte b;
            int i;
            DateTime d;
            TimeSpan t;
            s.Description = txtDescription.Text.Trim();
            // The dropdown values must be the byte numbers of ScheduleMode, as the setter writes
            // them. Any other value makes Convert.ToByte throw.
            s.Mode = (ScheduleMode)Convert.ToByte(ddlMode.SelectedValue);
            // Text that is empty, negative or above 255 fails to parse, and the new schedule keeps
            // its default interval.
            if (byte.TryParse(txtInterval.Text, out b)) s.Interval = b;
            s.StartDate = dpStartDate.Value;
            if (DateTime.TryParse(txtEndDate.Text.Trim(), CultureInfo.CurrentCulture, DateTimeStyles.None, out d)) s.EndDate = d;
            if (TimeSpan.TryParse(txtStartTime.Text.Trim(), out t)) s.StartTime = t;
            // Duration is whole minutes, e.g. 90 for 1h30, matching the truncated minutes the
            // setter writes.
            if (int.TryParse(txtDuration.Text, out i)) s.Duration = TimeSpan.FromMinutes(i);
            // List item n sets bit n, e.g. items 0 and 2 checked OR 5 onto the starting value.
            for (int day = 0; day < cblDaysOfWeek.Items.Count; day++)
                if (cblDaysOfWeek.Items[day].Selected) s.DaysOfWeek |= (byte)(1 << day);
            if (byte.TryParse(txtDayOfMonth.Text, out b)) s.DayOfMonth = b;
            return s;
        }
        set
        {
            ScheduleBase s = value ?? new ScheduleBase(Guid.NewGuid());
            hfId.Value = s.ID.ToString();
            txtDescription.Text = s.Description;
            ddlMode.SelectedValue = ((byte)s.Mode).ToString();
            txtInterval.Text = s.Interval.ToString();
            dpStartDate.Value = s.StartDate;
            txtEndDate.Text = s.EndDate.HasValue ? s.EndDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : string.Empty;
            // The hh format keeps only hours and minutes, so any whole days in StartTime are not
            // shown.
            txtStartTime.Text = s.StartTime.ToString(@"hh\:mm");
            txtDuration.Text = ((int)s.Duration.TotalMinutes).ToString();
            for (int day = 0; day < cblDaysOfWeek.Items.Count; day++)
                cblDaysOfWeek.Items[day].Selected = (s.DaysOfWeek & (1 << day)) != 0;
            txtDayOfMonth.Text = s.DayOfMonth.ToString();
        }
    }
}
