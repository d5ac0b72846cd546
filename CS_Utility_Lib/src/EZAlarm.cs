using System;
using System.Threading;

namespace CS_Utility_Lib
{
    /// <summary>
    /// Raises AlarmTimeReached when the clock reaches Hour:Minute while Enabled. A daily alarm
    /// rings again every day; otherwise it rings once and disables itself.
    /// </summary>
    public class EZAlarm
    {
        public delegate void DefaultEventHandler(object sender, EventArgs e);

        public event DefaultEventHandler AlarmTimeReached;

        private readonly Timer _timer;
        private DateTime _lastRing = DateTime.MinValue;
        private bool _enabled;

        public EZAlarm()
        {
            IsDailyAlarm = true;
            _timer = new Timer(Tick, null, Timeout.Infinite, Timeout.Infinite);
        }

        public bool IsDailyAlarm { get; set; }

        public int Hour { get; set; }

        public int Minute { get; set; }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                // The clock is checked every second while enabled.
                _timer.Change(value ? 0 : Timeout.Infinite, value ? 1000 : Timeout.Infinite);
            }
        }

        private void Tick(object state)
        {
            DateTime now = DateTime.Now;
            DateTime thisMinute = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
            lock (_timer)
            {
                if (!_enabled || now.Hour != Hour || now.Minute != Minute || _lastRing == thisMinute) return;
                _lastRing = thisMinute;
                if (!IsDailyAlarm) Enabled = false;
            }
            DefaultEventHandler handler = AlarmTimeReached;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}
