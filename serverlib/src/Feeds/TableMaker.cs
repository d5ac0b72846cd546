using System;
using System.Text;

namespace serverlib.Feeds
{
    /// <summary>
    /// Builds the HTML table that makes up the body of a feed item: Begin opens the table and its
    /// first row, ItemHead/ItemData add cells, NextRow starts a new row and End closes the table and
    /// returns the markup.
    /// </summary>
    public class TableMaker
    {
        public const string tagTr = "<tr>";
        public const string etagTr = "</tr>";
        public const string tagTd = "<td>";
        public const string etagTd = "</td> ";
        public const string etagTable = "</table>";

        public string tagTable = "<table>";
        public string tagTdHead = "<td><b>";
        public string etagTdHead = "</b></td> ";

        private StringBuilder _sb = new StringBuilder();

        public void Begin()
        {
            _sb.Length = 0;
            _sb.Append(tagTable).Append(tagTr);
        }

        public void ItemHead(string text)
        {
            _sb.Append(tagTdHead).Append(text).Append(etagTdHead);
        }

        public void ItemData(object data)
        {
            _sb.Append(tagTd).Append(Convert.ToString(data)).Append(etagTd);
        }

        public void NextRow()
        {
            _sb.Append(etagTr).Append(tagTr);
        }

        public string End()
        {
            _sb.Append(etagTr).Append(etagTable);
            string ret = _sb.ToString();
            _sb.Length = 0;
            return ret;
        }
    }
}
