namespace Infragistics.Web.UI.EditorControls
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.ComponentModel.Design;
    
    using Infragistics.Web.UI;
    using Infragistics.Web.UI.Layout;
    using Infragistics.Web.UI.EditorControls.Design;
    using Infragistics.Web.UI.Framework;

    /// <summary>
    /// Custom <see cref="EventArgs"/> for ValueChanged event handler.
    /// </summary>
    public class TextEditorValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Values are kept as object because editors of different kinds report different value
        /// types.
        /// </summary>
        private object _newValue;
        private object _oldValue;

        /// <summary>
        /// Constructs the event arguments that are sent in ValueChanged
        /// event.
        /// </summary>
        /// <param name="newValue">New object holding the representation of the new value of the editor.</param>
        /// <param name="oldValue">Old object holding the representation of the value of the editor.</param>
        internal TextEditorValueChangedEventArgs(object newValue, object oldValue)
        {
            _newValue = newValue;
            _oldValue = oldValue;            
        }

        /// <summary>
        /// Old value
        /// </summary>
        public object OldValue
        {
            get { return _oldValue; }
        }
        /// <summary>
        /// New value
        /// </summary>
        public object NewValue
        {
            get { return _newValue; }

        }
    }
    /// <summary>
    /// Custom <see cref="EventArgs"/> for <see cref="DatePicker.InvalidValueEntered"/> event handler.
    /// </summary>
    public class InvalidDateEventArgs : EventArgs
    {
        /// <summary>
        /// May be null when formatting errors stopped validation; the field getters below then
        /// throw NullReferenceException.
        /// </summary>
        private int[] fields;
        private InvalidValueType type;
        /// <summary>
        /// The default of MinValue is always replaced by the constructor.
        /// </summary>
        private DateTime value = DateTime.MinValue;

        /// <summary>
        /// Constructs the event arguments that are sent in InvalidDateEventArgs.        
        /// </summary>
        /// <param name="fields">Array with the broken field values, or null if validation is not performed due to formatting errors</param>
        /// <param name="type">Type of error.</param>
        /// <param name="value">Surrogate date value calculated from the fields.</param>
        internal InvalidDateEventArgs(int[] fields, InvalidValueType type, DateTime value)
        {
            // The array is stored as passed, not copied, and needs at least 7 entries in the order
            // year, month, day, hours, minutes, seconds, milliseconds.
            this.fields = fields;
            this.type = type;
            this.value = value;
        }

        /// <summary>
        /// Year
        /// </summary>
        public int Year { get { return this.fields[0]; } }
        /// <summary>
        /// Month
        /// </summary>
        public int Month { get { return this.fields[1]; } }
        /// <summary>
        /// Day
        /// </summary>
        public int Day { get { return this.fields[2]; } }
        /// <summary>
        /// Hours
        /// </summary>
        public int Hours { get { return this.fields[3]; } }
        /// <summary>
        /// Minutes
        /// </summary>
        public int Minutes { get { return this.fields[4]; } }
        /// <summary>
        /// Seconds
        /// </summary>
        public int Seconds { get { return this.fields[5]; } }
        /// <summary>
        /// Milliseconds
        /// </summary>
        public int Milliseconds { get { return this.fields[6]; } }
        /// <summary>
        /// Surrogate date calculated from portions of the edit area (the value of the fields).
        /// </summary>
        public DateTime SuggestedValue { get { return this.value; } }
        /// <summary>
        /// Reason of error.
        /// </summary>
        public InvalidValueType Type { get { return this.type; } }
    }

    /// <summary>
    /// Custom <see cref="EventArgs"/> for <see cref="CurrencyEditor.InvalidValueEntered"/> event handler.
    /// </summary>
    public class InvalidNumberEventArgs : EventArgs
    {
        private InvalidValueType type;
        private string text;
        /// <summary>
        /// The default of NaN is always replaced by the constructor argument.
        /// </summary>
        private double value = Double.NaN;

        /// <summary>
        /// Constructs the event arguments that are sent in InvalidNumberEventArgs.        
        /// </summary>
        /// <param name="text">Invalid text</param>
        /// <param name="type">Type of error.</param>
        /// <param name="value">Numeric surrogate value from the text.</param>
        internal InvalidNumberEventArgs(string text, InvalidValueType type, double value)
        {
            this.text = text;
            this.type = type;
            this.value = value;
        }

        /// <summary>
        /// Invalid text.
        /// </summary>
        public string Text { get { return this.text; } }
        /// <summary>
        /// Surronagte double value calculated from the text.
        /// </summary>
        public double SuggestedValue { get { return this.value; } }
        /// <summary>
        /// Reason of error.
        /// </summary>
        public InvalidValueType Type { get { return this.type; } }
    }
}
