using System;

namespace System
{
    /// <summary>
    /// This class is a nice wraper around a BitFiled to make using non-contiguous 
    /// bit fields simpler.
    /// </summary>
    class BitField
    {
        private long _value;
        public long Value { get { return _value; } }

        /// <summary>
        /// Binary/or into the bitfield
        /// </summary>
        public bool this[long BitValue]
        {
            // With a multi-bit mask, this is true only if every bit is set. A mask of 0 always
            // reads true.
            get { return (_value & BitValue) == BitValue; }
            set
            {
                // Clearing happens only when all bits of the mask are set. Value 0101 with mask
                // 0110 stays unchanged.
                if (value)
                    _value |= BitValue; // Turn on the bit
                else if ((_value & BitValue) == BitValue)
                    _value = _value ^ BitValue; // Turn off the bit
            }
        }
        /// <summary>
        /// Binary/or into the bitfield
        /// </summary>
        /// <param name="BitPosition">Zero based position for the bitfield.  For example the first
        /// position would be '0', the second position would be '1', and so forth.</param>
        /// <returns></returns>
        public bool this[int BitPosition]
        {
            // Position 3 gives mask 8; positions 0 to 62 map to exact powers of two.
            get { return this[(long)Math.Pow(2.0, (double)BitPosition)]; }
            set { this[(long)Math.Pow(2.0, (double)BitPosition)] = value; }
        }

        public BitField() : this(0) { }
        public BitField(long InitialValue)
        {
            _value = InitialValue;
        }

        /// <summary>
        /// Works on a copy; the caller's value is never changed. The setters return the new value
        /// instead.
        /// </summary>
        public static bool GetBitState(long BitFieldValue, long BitValue)
        {
            BitField bf = new BitField(BitFieldValue);
            return bf[BitValue];
        }
        public static bool GetBitState(long BitFieldValue, int BitPosition)
        {
            BitField bf = new BitField(BitFieldValue);
            return bf[BitPosition];
        }
        public static long SetBitState(long BitFieldValue, long BitValue, bool State)
        {
            BitField bf = new BitField(BitFieldValue);
            bf[BitValue] = State;
            return bf.Value;
        }
        /// <summary>
        /// An int literal selects the position overload: SetBitState(v, 4, true) sets mask 16,
        /// while SetBitState(v, 4L, true) sets mask 4.
        /// </summary>
        public static long SetBitState(long BitFieldValue, int BitPosition, bool State)
        {
            BitField bf = new BitField(BitFieldValue);
            bf[BitPosition] = State;
            return bf.Value;
        }
    }
}
