using System;
using System.IO;
using System.Text;

namespace BRIRONO.CS_Utility_Lib.IO
{
    /// <summary>
    /// A StringWriter that reports the encoding it is given, so an XmlDocument saved to it declares
    /// that encoding instead of UTF-16.
    /// </summary>
    public class EncodedStringWriter : StringWriter
    {
        private readonly Encoding _encoding;

        public EncodedStringWriter(Encoding encoding)
        {
            _encoding = encoding;
        }

        public override Encoding Encoding
        {
            get { return _encoding; }
        }
    }
}
