using System;

namespace CreateDB
{
    /// <summary>
    /// Column types that do not depend on the engine. The trailing notes give the SQL type and then
    /// the .NET type. Values are implicit and depend on order, so add new members at the end.
    /// </summary>
    public enum COLTYPE
    {
        COLTYPE_STRING,//string, char[]
        COLTYPE_ASTRING,//string, annsi
        COLTYPE_INT,//integer, int32
        COLTYPE_DATETIME,//datetime, datetime
        COLTYPE_SMALLINT,//small int, int16
        COLTYPE_BIGINT,//big int, int64
        COLTYPE_TEXT,//text, string/char[]
        COLTYPE_TIMESTAMP,//timestamp, custom
        COLTYPE_BIT,//bit,int16(bool)
        COLTYPE_TINYINT,//tinyint,byte
        COLTYPE_VARBINARY,//varbinary, byte array
        COLTYPE_ACHAR, //ANSI char, String
        COLTYPE_XML, //Xml, String
        COLTYPE_MONEY, //Money, Int64
        COLTYPE_FLOAT, //Float, float
        COLTYPE_DECIMAL, //decimal, decimal
        COLTYPE_REAL, //real, double
        COLTYPE_ROWVERSION, //row version, human-readable string
        COLTYPE_ATEXT, //Ansi text, String
        COLTYPE_GUID, // guid
        COLTYPE_CHAR, //char, char[]
        COLTYPE_NUMERIC, //numeric, decimal
        COLTYPE_BINARY //binary, byte[]
    }
}
