using System;
using System.Data;

namespace serverlib.Scheduling.QuietHours
{
    public enum ScheduleMode : byte
    {
        Once = 0,
        Daily,
        Weekly,
        Monthly
    }

    /// <summary>
    /// One quiet-hours schedule (see ScheduleBase), a row of tbl_schedule. Stored as:
    /// active_start_date yyyymmdd, start_time seconds after midnight, duration minutes.
    /// </summary>
    public class Schedule : ScheduleBase
    {
        public Schedule(Guid id)
            : base(id)
        {
        }

        /// <summary>
        /// Only FromScheduleBase calls this, so the ID comes from the settings passed in.
        /// </summary>
        private Schedule(ScheduleBase settings)
            : base(settings)
        {
        }

        /// <summary>A copy of the settings for the schedule editor.</summary>
        public ScheduleBase ToScheduleBase()
        {
            return new ScheduleBase(this);
        }

        /// <summary>The schedule with the settings the editor gave back (same ID).</summary>
        public static Schedule FromScheduleBase(ScheduleBase settings)
        {
            return new Schedule(settings);
        }

        public void Load(IDbConnection dbc)
        {
            using (DataTable dt = Database.UtilityFunctions.GetDataTableWithValues(dbc, "SELECT * FROM tbl_schedule WHERE schedule_id = ?", ID.ToString()))
            {
                // Load throws rather than leaving defaults when the ID has no row.
                if (dt.Rows.Count < 1) throw new Exception("No schedule exists with the id specified (" + ID.ToString() + ")");
                DataRow r = dt.Rows[0];
                Description = r["description"] == DBNull.Value ? string.Empty : Convert.ToString(r["description"]);
                Mode = (ScheduleMode)Convert.ToByte(r["mode"]);
                Interval = Convert.ToByte(r["interval"]);
                int d = Convert.ToInt32(r["active_start_date"]);
                // The yyyymmdd integer is split by place value: year = d / 10000, month = d / 100
                // % 100, day = d % 100. A value that does not form a real date throws here.
                StartDate = new DateTime(d / 10000, d / 100 % 100, d % 100);
                EndDate = r["active_end_date"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["active_end_date"]);
                StartTime = TimeSpan.FromSeconds(Convert.ToInt32(r["start_time"]));
                Duration = TimeSpan.FromMinutes(Convert.ToInt32(r["duration"]));
                DaysOfWeek = Convert.ToByte(r["day_of_week"]);
                DayOfMonth = Convert.ToByte(r["day_of_month"]);
            }
        }

        public void Save(IDbTransaction trans)
        {
            object n = Database.UtilityFunctions.ExecuteWithValues(trans.Connection, trans, true, "SELECT COUNT(*) FROM tbl_schedule WHERE schedule_id = ?", ID.ToString());
            string sql = Convert.ToInt32(n) > 0
                ? "UPDATE tbl_schedule SET description = ?, mode = ?, `interval` = ?, active_start_date = ?, active_end_date = ?, start_time = ?, duration = ?, day_of_week = ?, day_of_month = ? WHERE schedule_id = ?"
                : "INSERT INTO tbl_schedule (description, mode, `interval`, active_start_date, active_end_date, start_time, duration, day_of_week, day_of_month, schedule_id) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
            // MySQL quotes the reserved word interval with backticks; other databases take
            // brackets.
            if (Database.Settings.DataBaseType != Database.LORNETIXDatabaseType.DB_MYSQL41) sql = sql.Replace("`interval`", "[interval]");
            // Parameters follow the placeholder order, with schedule_id last, which suits both the
            // UPDATE and the INSERT. Seconds of StartTime and minutes of Duration are cut to whole
            // numbers.
            Database.UtilityFunctions.ExecuteWithValues(trans.Connection, trans, false, sql, Description, (int)Mode, (int)Interval, StartDate.Year * 10000 + StartDate.Month * 100 + StartDate.Day,
                EndDate.HasValue ? (object)EndDate.Value : DBNull.Value, (int)StartTime.TotalSeconds, (int)Duration.TotalMinutes,
                (int)DaysOfWeek, (int)DayOfMonth, ID.ToString());
        }

        public void Delete(IDbTransaction trans)
        {
            Database.UtilityFunctions.ExecuteWithValues(trans.Connection, trans, false, "DELETE FROM tbl_schedule WHERE schedule_id = ?", ID.ToString());
        }


        public bool CheckDateTime()
        {
            return CheckDateTime(DateTime.Now);
        }

        /// <summary>
        /// Whether the time falls inside one of the schedule's windows; a window that runs past
        /// midnight still counts on the next day.
        /// </summary>
        public bool CheckDateTime(DateTime timeToCheck)
        {
            // A window that starts on an earlier day can still cover the time, so this many
            // previous days are checked too. Ninety minutes gives 1 (today and yesterday), 25
            // hours gives 2, and zero duration gives 0, which never matches.
            int back = (int)Math.Ceiling(Duration.TotalDays);
            for (int i = 0; i <= back; i++)
            {
                DateTime day = timeToCheck.Date.AddDays(-i);
                if (!RunsOn(day)) continue;
                DateTime begin = day + StartTime;
                // Only a window's start is held against EndDate, so a window that began before
                // EndDate still counts after it.
                if (EndDate.HasValue && begin > EndDate.Value) continue;
                // The start is inside the window and the end is not, so back-to-back windows never
                // both match one instant.
                if (timeToCheck >= begin && timeToCheck < begin + Duration) return true;
            }
            return false;
        }

        private bool RunsOn(DateTime day)
        {
            // No window exists before StartDate. This also keeps the day, week and month
            // differences below from going negative before the modulo.
            if (day < StartDate.Date) return false;
            // An Interval of 0 is treated as every time rather than dividing by zero.
            int every = Interval < 1 ? 1 : Interval;
            switch (Mode)
            {
                case ScheduleMode.Once:
                    return day == StartDate.Date;
                case ScheduleMode.Daily:
                    return (day - StartDate.Date).Days % every == 0;
                case ScheduleMode.Weekly:
                    // Both dates are moved back to their Sunday, so the interval counts calendar
                    // weeks, not 7-day spans from StartDate.
                    int weeks = (day.AddDays(-(int)day.DayOfWeek) - StartDate.Date.AddDays(-(int)StartDate.DayOfWeek)).Days / 7;
                    // DaysOfWeek is a bit mask indexed by DayOfWeek, with Sunday = 1, Monday = 2
                    // and so on up to Saturday = 64.
                    return (DaysOfWeek & (1 << (int)day.DayOfWeek)) != 0 && weeks % every == 0;
                case ScheduleMode.Monthly:
                    int months = (day.Year - StartDate.Year) * 12 + day.Month - StartDate.Month;
                    // A day past the month's end falls on the last day, so 31 in a 30-day month
                    // runs on the 30th. A DayOfMonth of 0 never matches.
                    int dom = Math.Min(DayOfMonth, DateTime.DaysInMonth(day.Year, day.Month));
                    return day.Day == dom && months % every == 0;
            }
            return false;
        }
    }
}
