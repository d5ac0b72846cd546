using System;

namespace System
{
    /// <summary>
    /// A BitField value
    /// </summary>
    public class BitField
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BitField"/> class.
        /// </summary>
        public BitField()
            : this(0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitField"/> class.
        /// </summary>
        /// <param name="InitialValue">The initial value.</param>
        public BitField(long InitialValue)
        {
            // All bits are held in this one long. The indexers change it in place, while the
            // static helpers work on a copy and return the new value.
            this.rv = InitialValue;
        }

        #region Bitfield stuff
        /// <summary>
        /// Returns the internal BitField value
        /// </summary>
        public long Value
        {
            get
            {
                return rv;
            }
        }

        private long rv;

        /// <summary>
        /// Gets or sets a state by numeric value. 
        /// </summary>
        /// <value>True if set, otherwise False.</value>
        public bool this[long BitValue]
        {
            get
            {
                // True only if every bit in BitValue is set. With rv = 6, BitValue 6 gives true
                // and 5 gives false. A BitValue of 0 always gives true.
                return ((rv & BitValue) == BitValue);
            }
            set
            {
                if (value)
                {
                    rv |= BitValue;
                    return;
                }
                // Bits are cleared only when all of them are set. With rv = 4, clearing 6 leaves 4
                // unchanged.
                if ((rv & BitValue) == BitValue)
                {
                    rv ^= BitValue;
                }
            }
        }

        /// <summary>
        /// Gets or sets the state at the specified bit position
        /// </summary>
        public bool this[int BitPosition]
        {
            // An int argument selects this overload. bf[4] therefore reads bit position 4 (value
            // 16), and bf[4L] reads value 4. Position 3 maps to 2^3 = 8. Positions 0 to 62 convert
            // exactly.
            get
            {
                return this[(long)(Math.Pow(2, BitPosition))];
            }

            set
            {
                this[(long)(Math.Pow(2, BitPosition))] = value;
            }
        }

        /// <summary>
        /// Gets the state of a bit in a BitField by numeric value
        /// </summary>
        public static bool GetBitState(long BitFieldValue, long BitValue)
        {
            // The long overload applies only when BitValue is typed long. An int literal goes to
            // the position overload.
            BitField bf = new BitField(BitFieldValue);
            return bf[BitValue];
        }

        /// <summary>
        /// Gets the state of a bit in a bitfield by bit position
        /// </summary>
        public static bool GetBitState(long BitFieldValue, int BitPosition)
        {
            BitField bf = new BitField(BitFieldValue);
            return bf[BitPosition];
        }

        /// <summary>
        /// Sets the state of a BitField, by numeric value, and returns the BitField Value
        /// </summary>
        public static long SetBitState(long BitFieldValue, long BitValue, bool State)
        {
            // BitFieldValue is passed by value, so the caller's variable is unchanged. Use the
            // returned value.
            BitField bf = new BitField(BitFieldValue);
            bf[BitValue] = State;
            return bf.Value;
        }

        /// <summary>
        /// Sets the state of a bitfield, given its bit position, and returns the bitfield value
        /// </summary>

        public static long SetBitState(long BitFieldValue, int BitPosition, bool State)
        {
            BitField bf = new BitField(BitFieldValue);
            bf[BitPosition] = State;
            return bf.Value;
        }
        #endregion
    }
}
