/*
 * Attribute holding one read-only string; here it tags CUSTOMACTIONTYPE members with table names.
 */
using System; 
 
namespace System 
{ 
    public class StringValueAttribute : Attribute
    {
        private string _value;

        public StringValueAttribute(string value)
        {
            _value = value;
        }
        public string Value
        {
            get { return _value; }
        }
    }
}
