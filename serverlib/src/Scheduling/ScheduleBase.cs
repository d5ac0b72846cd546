using System;
using serverlib.Scheduling.QuietHours;

namespace serverlib.Scheduling
{
    /// <summary>
    /// A schedule's settings apart from where it is kept: a window of Duration starting at StartTime
    /// on the days the mode picks (every Interval days/weeks/months from StartDate; on the days of
    /// DaysOfWeek, bit 0 = Sunday; on DayOfMonth), until EndDate if set. The schedule editor
    /// (includes/CtrlScheduleConfig) shows and gives back one.
    /// </summary>
    public class ScheduleBase
    {
        public Guid ID { get; private set; }
        public string Description { get; set; }
        public ScheduleMode Mode { get; set; }
        public byte Interval { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public TimeSpan StartTime { get; set; }
        public TimeSpan Duration { get; set; }
        public byte DaysOfWeek { get; set; }
        public byte DayOfMonth { get; set; }

        public ScheduleBase(Guid id)
        {
            ID = id;
            Description = string.Empty;
            StartDate = DateTime.Today;
            Interval = 1;
            DayOfMonth = 1;
        }

        public ScheduleBase(ScheduleBase other)
        {
            ID = other.ID;
            Description = other.Description;
            Mode = other.Mode;
            Interval = other.Interval;
            StartDate = other.StartDate;
            EndDate = other.EndDate;
            StartTime = other.StartTime;
            Duration = other.Duration;
            DaysOfWeek = other.DaysOfWeek;
            DayOfMonth = other.DayOfMonth;
        }
    }
}
