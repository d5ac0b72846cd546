using System.IO;
using CS_Utility_Lib;
using Xunit;

namespace Tests.UtilityLib
{
    public class IniFileTests
    {
        static string NewIni(string text)
        {
            string path = Path.Combine(Path.GetTempPath(), "ini-" + System.Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void KeysBeforeTheFirstHeaderBelongToTheEmptySection()
        {
            // The first sql_type comes before any header. The lookups below use other casing than
            // the file, so section and key names match regardless of case.
            var ini = new IniFile(NewIni("sql_type=1\r\n[Other]\r\nsql_type=0\r\nmwdebug=7\r\n"));
            Assert.Equal(1, ini.GetInteger(string.Empty, "SQL_TYPE", 5));
            Assert.Equal(0, ini.GetInteger("other", "sql_type", 5));
            // mwdebug exists only under [Other], so the empty section gives the default 5.
            Assert.Equal(5, ini.GetInteger(string.Empty, "mwdebug", 5));
        }

        [Fact]
        public void MissingFileGivesTheDefault()
        {
            Assert.True(new IniFile("/nonexistent/DormeRoServer.ini").GetBoolean(string.Empty, "AllowEmptySiteNames", true));
        }

        [Fact]
        public void WriteToTheEmptySectionStaysAboveTheFirstHeader()
        {
            string path = NewIni("sql_type=1\r\n\r\n[Other]\r\nx=2\r\n");
            var ini = new IniFile(path);
            Assert.True(ini.WriteString(string.Empty, "sql_db", "dormero"));
            Assert.True(ini.WriteInteger("Other", "x", 3));
            // The new key goes after the last key of the empty section and above the blank line.
            // The existing x is replaced in place.
            Assert.Equal(new[] { "sql_type=1", "sql_db=dormero", "", "[Other]", "x=3" }, File.ReadAllLines(path));
        }
    }
}
