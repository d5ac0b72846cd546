using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CS_Utility_Lib
{
    /// <summary>
    /// Reads and writes a Windows ini file: "[section]" lines start a section, "key=value" lines
    /// hold the values, and keys before the first section line belong to the section "".
    /// Sections and keys are matched without regard to case. The file is read on every call, so
    /// changes made by others are seen; a missing file gives the defaults.
    /// </summary>
    public class IniFile
    {
        private static readonly object _lock = new object();
        private readonly string _path;

        public IniFile(string path)
        {
            _path = path;
        }

        #region Reading
        public string GetString(string Section, string Key)
        {
            return GetString(Section, Key, string.Empty);
        }

        public string GetString(string Section, string Key, string Default)
        {
            List<string> lines = ReadLines();
            int idx = FindKey(lines, Section, Key);
            if (idx < 0) return Default;
            string val = lines[idx].Substring(lines[idx].IndexOf('=') + 1).Trim();
            // A value wrapped in a pair of quotes is given without them.
            if (val.Length >= 2 && (val[0] == '"' || val[0] == '\'') && val[val.Length - 1] == val[0])
                val = val.Substring(1, val.Length - 2);
            return val;
        }

        public int GetInteger(string Section, string Key)
        {
            return GetInteger(Section, Key, 0);
        }

        /// <summary>
        /// The value as a number; Default when the key is missing or not a number.
        /// </summary>
        public int GetInteger(string Section, string Key, int Default)
        {
            int val;
            return int.TryParse(GetString(Section, Key, null), out val) ? val : Default;
        }

        public bool GetBoolean(string Section, string Key)
        {
            return GetBoolean(Section, Key, false);
        }

        /// <summary>
        /// "1"/"true"/"yes"/"on" give true, "0"/"false"/"no"/"off" false, anything else Default.
        /// </summary>
        public bool GetBoolean(string Section, string Key, bool Default)
        {
            string val = GetString(Section, Key, null);
            if (val == null) return Default;
            switch (val.ToLowerInvariant())
            {
                case "1": case "true": case "yes": case "on": return true;
                case "0": case "false": case "no": case "off": return false;
                default:
                    int i;
                    return int.TryParse(val, out i) ? i != 0 : Default;
            }
        }
        #endregion

        #region Writing
        /// <summary>
        /// Sets the key in the section, adding both if missing, and saves the file.
        /// Returns false when the file could not be written.
        /// </summary>
        public bool WriteString(string Section, string Key, string Value)
        {
            try
            {
                lock (_lock)
                {
                    List<string> lines = ReadLines();
                    string line = Key + "=" + Value;
                    int idx = FindKey(lines, Section, Key);
                    if (idx >= 0)
                        lines[idx] = line;
                    else
                        lines.Insert(SectionEnd(lines, Section), line);
                    File.WriteAllLines(_path, lines.ToArray(), Encoding.Default);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool WriteInteger(string Section, string Key, int Value)
        {
            return WriteString(Section, Key, Value.ToString());
        }

        public bool WriteBoolean(string Section, string Key, bool Value)
        {
            return WriteString(Section, Key, Value ? "1" : "0");
        }
        #endregion

        private List<string> ReadLines()
        {
            if (!File.Exists(_path)) return new List<string>();
            return new List<string>(File.ReadAllLines(_path, Encoding.Default));
        }

        private static string SectionOf(string line)
        {
            string t = line.Trim();
            if (t.Length >= 2 && t[0] == '[' && t[t.Length - 1] == ']') return t.Substring(1, t.Length - 2).Trim();
            return null;
        }

        /// <summary>
        /// Index of the "key=value" line of the key in the section, or -1.
        /// </summary>
        private static int FindKey(List<string> lines, string Section, string Key)
        {
            string current = string.Empty;
            for (int i = 0; i < lines.Count; i++)
            {
                string sec = SectionOf(lines[i]);
                if (sec != null) { current = sec; continue; }
                int eq = lines[i].IndexOf('=');
                if (eq < 0 || lines[i].TrimStart().StartsWith(";")) continue;
                if (string.Equals(current, Section ?? string.Empty, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(lines[i].Substring(0, eq).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Where a new key of the section goes: after its last line, or at the end of the file under
        /// a new section header (the section "" goes before the first header).
        /// </summary>
        private static int SectionEnd(List<string> lines, string Section)
        {
            Section = Section ?? string.Empty;
            string current = string.Empty;
            int end = -1;
            if (Section.Length == 0) end = 0;
            for (int i = 0; i < lines.Count; i++)
            {
                string sec = SectionOf(lines[i]);
                if (sec != null) current = sec;
                if (string.Equals(current, Section, StringComparison.OrdinalIgnoreCase))
                {
                    if (sec == null && lines[i].Trim().Length == 0) continue;
                    end = i + 1;
                }
            }
            if (end >= 0) return end;
            lines.Add("[" + Section + "]");
            return lines.Count;
        }
    }
}
