namespace Infragistics.Web.UI.EditorControls
{
    using System;

    /// <summary>
    /// Event args for an invalid date that has been entered.
    /// </summary>
    public class InvalidDateEventArgs : System.EventArgs
    {
        /// <summary>
        /// Fields are read by fixed position: 0 year, 1 month, 2 day, 3 hours, 4 minutes, 5
        /// seconds, 6 milliseconds. The array needs at least 7 entries or the part getters throw.
        /// </summary>
        private int[] fields;
        private InvalidValueType type;
        /// <summary>
        /// Stays at MinValue only until the constructor sets it; every shown path sets it.
        /// </summary>
        private DateTime value = DateTime.MinValue;

        /// <summary>
        /// The array is stored as passed, so later changes by the caller show up in the part
        /// properties.
        /// </summary>
        internal InvalidDateEventArgs(int[] fields, InvalidValueType type, DateTime value)
        {
            this.fields = fields;
            this.type = type;
            this.value = value;
        }

        /// <summary>
        /// The year portion of the date
        /// </summary>
        public int Year
        {
            get { return this.fields[0]; }
        }

        /// <summary>
        /// The month portion of the date
        /// </summary>
        public int Month
        {
            get { return this.fields[1]; }
        }

        /// <summary>
        /// The day portion of the date
        /// </summary>
        public int Day
        {
            get { return this.fields[2]; }
        }

        /// <summary>
        /// The hours portion of the date
        /// </summary>
        public int Hours
        {
            get { return this.fields[3]; }
        }

        /// <summary>
        /// The minutes portion of the date
        /// </summary>
        public int Minutes
        {
            get { return this.fields[4]; }
        }

        /// <summary>
        /// The seconds portion of the date
        /// </summary>
        public int Seconds
        {
            get { return this.fields[5]; }
        }

        /// <summary>
        /// The milliseconds portion of the date
        /// </summary>
        public int Milliseconds
        {
            get { return this.fields[6]; }
        }

        /// <summary>
        /// A suggested date based upon the input.
        /// </summary>
        public DateTime SuggestedValue
        {
            get { return this.value; }

        }

        /// <summary>
        /// The type error that has occured.
        /// </summary>
        /// <seealso cref="InvalidValueType"/>
        public InvalidValueType Type
        {
            get { return this.type; }
        }
    }
}
