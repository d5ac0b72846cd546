// Stand-in for Infragistics.WebUI.WebDataInput.WebNumericEdit: a number input kept between MinValue and MaxValue.
using System;
using System.Globalization;

namespace Infragistics.WebUI.WebDataInput
{
    public enum NumericDataMode { Double, Float, Decimal, Long, Int, Short, Byte, ULong, UInt, UShort, SByte }

    public class WebNumericEdit : WebTextEdit
    {
        public double MinValue { get { object o = ViewState["MinValue"]; return o == null ? double.MinValue : (double)o; } set { ViewState["MinValue"] = value; } }
        public double MaxValue { get { object o = ViewState["MaxValue"]; return o == null ? double.MaxValue : (double)o; } set { ViewState["MaxValue"] = value; } }
        public NumericDataMode DataMode { get { object o = ViewState["DataMode"]; return o == null ? NumericDataMode.Double : (NumericDataMode)o; } set { ViewState["DataMode"] = value; } }

        public override object Value
        {
            get { return ViewState["Value"]; }
            set { base.Value = value == null ? null : Clamp(Convert.ToDouble(value, CultureInfo.InvariantCulture), value); }
        }

        /// <summary>Text set by the page holds the number it shows, as typed text does.</summary>
        public override string Text
        {
            get { return base.Text; }
            set { ViewState["Value"] = ParseText((value ?? string.Empty).Trim(), ViewState["Value"]); base.Text = FormatValue(ViewState["Value"]); }
        }

        public double ValueDouble { get { return Value == null ? 0 : Convert.ToDouble(Value, CultureInfo.InvariantCulture); } set { Value = value; } }
        public float ValueFloat { get { return (float)ValueDouble; } set { Value = value; } }
        public long ValueLong { get { return Value == null ? 0 : Convert.ToInt64(Value, CultureInfo.InvariantCulture); } set { Value = value; } }
        public int ValueInt { get { return Value == null ? 0 : Convert.ToInt32(Value, CultureInfo.InvariantCulture); } set { Value = value; } }
        public byte ValueByte { get { return Value == null ? (byte)0 : Convert.ToByte(Value, CultureInfo.InvariantCulture); } set { Value = value; } }

        /// <summary>Keeps a number inside MinValue..MaxValue, in the type it was given in.</summary>
        object Clamp(double d, object typed)
        {
            if (d < MinValue) d = MinValue;
            if (d > MaxValue) d = MaxValue;
            if (typed is string)
                typed = TypeOfMode(DataMode) == typeof(double) ? (object)d : null;
            Type t = typed == null ? TypeOfMode(DataMode) : typed.GetType();
            return Convert.ChangeType(t == typeof(double) || t == typeof(float) || t == typeof(decimal) ? d : Math.Round(d), t, CultureInfo.InvariantCulture);
        }

        static Type TypeOfMode(NumericDataMode m)
        {
            switch (m)
            {
                case NumericDataMode.Float: return typeof(float);
                case NumericDataMode.Decimal: return typeof(decimal);
                case NumericDataMode.Long: return typeof(long);
                case NumericDataMode.Int: return typeof(int);
                case NumericDataMode.Short: return typeof(short);
                case NumericDataMode.Byte: return typeof(byte);
                case NumericDataMode.ULong: return typeof(ulong);
                case NumericDataMode.UInt: return typeof(uint);
                case NumericDataMode.UShort: return typeof(ushort);
                case NumericDataMode.SByte: return typeof(sbyte);
                default: return typeof(double);
            }
        }

        protected override object ParseText(string text, object previous)
        {
            double d;
            if (text.Length == 0 || !double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out d))
                return null;
            return Clamp(d, previous);
        }
    }
}
