using System;

namespace CS_Utility_Lib
{
    /// <summary>
    /// A size in bytes that shows itself as text, e.g. "512 bytes", "1.5 KB", "2.25 MB".
    /// </summary>
    public struct FileSize
    {
        private static readonly string[] Units = { "KB", "MB", "GB", "TB" };

        public FileSize(long Value)
        {
            this.Value = Value;
        }

        public long Value { get; private set; }

        public static explicit operator FileSize(long Value)
        {
            return new FileSize(Value);
        }

        public override string ToString()
        {
            if (Math.Abs(Value) < 1024) return Value.ToString() + (Value == 1 ? " byte" : " bytes");
            double size = Value;
            int unit = -1;
            // Divides until below 1024 or at TB, so very large sizes stay in TB: 1536 gives "1.5
            // KB", and 2^50 gives "1024 TB".
            while (Math.Abs(size) >= 1024 && unit < Units.Length - 1)
            {
                size /= 1024;
                unit++;
            }
            return Math.Round(size, 2).ToString() + " " + Units[unit];
        }
    }
}
