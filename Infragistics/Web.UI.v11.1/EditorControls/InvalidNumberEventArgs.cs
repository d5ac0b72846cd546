namespace Infragistics.Web.UI.EditorControls
{
    using System;

    /// <summary>
    /// Event args for an invalid number that has been entered.
    /// </summary>
    public class InvalidNumberEventArgs : System.EventArgs
    {
        private InvalidValueType type;
        private string text;
        /// <summary>
        /// Stays at NaN only until the constructor sets it; every shown path sets it.
        /// </summary>
        private double value = double.NaN;

        /// <summary>
        /// Keeps the raw text with the suggested number, so a handler can see both what was typed
        /// and the value offered in its place.
        /// </summary>
        internal InvalidNumberEventArgs(string text, InvalidValueType type, double value)
        {
            this.text = text;
            this.type = type;
            this.value = value;
        }

        /// <summary>
        /// The text value of the edit.
        /// </summary>
        public string Text
        {
            get { return this.text; }
        }

        /// <summary>
        /// A suggested value based upon the input.
        /// </summary>
        public double SuggestedValue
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
