/*
 * Builds the XML documents the server sends back to kiosks: a file update list and a file audit
 * list from DataTable rows, and a single server command. Each builder creates a document with an
 * XML 1.0 declaration and one root element carrying Ver set to 436. The list forms then add one F
 * element per row. The list builders check that every needed column exists before reading any row,
 * so they throw DataException rather than producing a partial document.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml;
using serverlib.Kiosks.ServerCommands;

namespace SELVITEC
{
    public static class ClientResponseData
    {
        /// <summary>
        /// Encodes the given data in an XmlDocument according to applicable schema.
        /// </summary>
        /// <param name="data">A DataTable containing data to encode in XmlDocument.</param>
        /// <returns>An XmlDocument.</returns>
        /// <exception cref="DataException">If any required columns are not present in given data.</exception>
        public static XmlDocument GetUpdateListXML(DataTable data)
        {
            //First ensure the columns we want to use actually exist (as opposed to checking an extraction of the first row).
            if (!data.Columns.Contains("Filename"))
            {
                throw new DataException(string.Format("Column '{0}' does not exist in data.", "Filename"));
            }
            if (!data.Columns.Contains("command"))
            {
                throw new DataException(string.Format("Column '{0}' does not exist in data.", "command"));
            }
            if (!data.Columns.Contains("url"))
            {
                throw new DataException(string.Format("Column '{0}' does not exist in data.", "url"));
            }
            if (!data.Columns.Contains("temp_loc"))
            {
                throw new DataException(string.Format("Column '{0}' does not exist in data.", "temp_loc"));
            }
            if (!data.Columns.Contains("MD5Hash"))
            {
                throw new DataException(string.Format("Column '{0}' does not exist in data.", "MD5Hash"));
            }
            if (!data.Columns.Contains("FileSize"))
            {
                throw new DataException(string.Format("Column '{0}' does not exist in data.", "FileSize"));
            }
            if (!data.Columns.Contains("VersionDir"))
            {
                throw new DataException(string.Format("Column '{0}' does not exist in data.", "VersionDir"));
            }
            if (!data.Columns.Contains("ID"))
            {
                throw new DataException(string.Format("Column '{0}' does not exist in data.", "ID"));
            }
            // An empty table with all columns present yields a document holding only the
            // declaration and the KioUpdate root.
            XmlDocument xdoc = new XmlDocument();
            // Empty strings for encoding and standalone leave those parts out of the declaration,
            // giving just the version.
            xdoc.AppendChild(xdoc.CreateXmlDeclaration("1.0", string.Empty, string.Empty));
            XmlElement root = xdoc.CreateElement("KioUpdate");
            root.SetAttribute("Ver", "436");
            xdoc.AppendChild(root);
            XmlElement tmpE;
            // Rows become F elements in table order, one per row, with no filtering or sorting.
            foreach (DataRow tmpDR in data.Rows)
            {
                tmpE = xdoc.CreateElement("F");
                // The text attributes are always set, with string.Empty passed as the default to
                // GetRowValString.
                tmpE.SetAttribute("ID", Globals.UtilityFunctions.GetRowValString(tmpDR, "ID", string.Empty));
                tmpE.SetAttribute("File", Globals.UtilityFunctions.GetRowValString(tmpDR, "Filename", string.Empty));
                tmpE.SetAttribute("SubDir", Globals.UtilityFunctions.GetRowValString(tmpDR, "temp_loc", string.Empty));
                tmpE.SetAttribute("Cmd", Globals.UtilityFunctions.GetRowValString(tmpDR, "command", string.Empty));
                tmpE.SetAttribute("URL", Globals.UtilityFunctions.GetRowValString(tmpDR, "url", string.Empty));
                tmpE.SetAttribute("Ver", Globals.UtilityFunctions.GetRowValString(tmpDR, "VersionDir", string.Empty));
                // Only DBNull leaves Size out here; a negative size is still written, unlike in
                // the audit list.
                if (tmpDR["FileSize"] != null && tmpDR["FileSize"] != DBNull.Value)
                {
                    tmpE.SetAttribute("Size", tmpDR["FileSize"].ToString()); //BR2267: pass filesize even if it is 0
                }
                // Hash appears only for a non-empty value; the cast to string throws
                // InvalidCastException if the MD5Hash column holds another type.
                if (tmpDR["MD5Hash"] != null && tmpDR["MD5Hash"] != DBNull.Value && ((string)tmpDR["MD5Hash"]).Length > 0)
                {
                    tmpE.SetAttribute("Hash", tmpDR["MD5Hash"].ToString());
                }
                root.AppendChild(tmpE);
            }
            return xdoc;
        }

        /// <summary>
        /// Encodes the given data in an XmlDocument according to applicable schema.
        /// </summary>
        /// <param name="data">A DataTable containing data to encode in XmlDocument.</param>
        /// <returns>An XmlDocument.</returns>
        /// <exception cref="DataException">If any required columns are not present in given data.</exception>
        public static XmlDocument GetAuditListXML(DataTable data)
        {
            //First ensure the columns we want to use actually exist (as opposed to checking an extraction of the first row).
            if (!data.Columns.Contains("Filename"))
            {
                throw new DataException(string.Format("Column '{0}' does not exist in data.", "Filename"));
            }
            if (!data.Columns.Contains("MD5Hash"))
            {
                throw new DataException(string.Format("Column '{0}' does not exist in data.", "MD5Hash"));
            }
            if (!data.Columns.Contains("FileSize"))
            {
                throw new DataException(string.Format("Column '{0}' does not exist in data.", "FileSize"));
            }
            XmlDocument xdoc = new XmlDocument();
            xdoc.AppendChild(xdoc.CreateXmlDeclaration("1.0", string.Empty, string.Empty));
            // The audit root is KioAudit, and each F element carries only File, Size and Hash,
            // with no id, command, URL or folder attributes.
            XmlElement root = xdoc.CreateElement("KioAudit");
            root.SetAttribute("Ver", "436");
            xdoc.AppendChild(root);
            XmlElement tmpE;
            foreach (DataRow tmpDR in data.Rows)
            {
                tmpE = xdoc.CreateElement("F");
                tmpE.SetAttribute("File", Globals.UtilityFunctions.GetRowValString(tmpDR, "Filename", string.Empty));
                // Size is written only for values of 0 or more, so for example -1 is left out;
                // Convert.ToInt64 throws if the value cannot be read as a number.
                if (tmpDR["FileSize"] != null && tmpDR["FileSize"] != DBNull.Value && Convert.ToInt64(tmpDR["FileSize"]) >= 0)
                {
                    tmpE.SetAttribute("Size", tmpDR["FileSize"].ToString());
                }
                if (tmpDR["MD5Hash"] != null && tmpDR["MD5Hash"] != DBNull.Value && ((string)tmpDR["MD5Hash"]).Length > 0)
                {
                    tmpE.SetAttribute("Hash", tmpDR["MD5Hash"].ToString());
                }
                root.AppendChild(tmpE);
            }
            return xdoc;
        }
        #region CommandsXML
        public static XmlDocument GetServerCommandXML(ServerCommandValues cmd, int Delta)
        {
            // The enum overload casts the enum to int and delegates, so both overloads produce the
            // same document; a command whose value is 5 gives Cmd="5".
            return GetServerCommandXML((int)cmd, Delta);
        }
        public static XmlDocument GetServerCommandXML(int cmd, int Delta)//BR1650/WI15108
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.AppendChild(xdoc.CreateXmlDeclaration("1.0", string.Empty, string.Empty));
            XmlElement root = xdoc.CreateElement("KioCmd");
            root.SetAttribute("Ver", "436");
            // Cmd and Delta are written as decimal text of the integers, and no child elements are
            // added, so the root alone is the whole payload.
            root.SetAttribute("Cmd", cmd.ToString());
            root.SetAttribute("Delta", Delta.ToString());
            xdoc.AppendChild(root);
            return xdoc;
        }
        #endregion
    }
}
