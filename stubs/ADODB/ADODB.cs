// Stand-in for ADODB (COM interop, not served here): a client-side recordset that persists to and loads from ADO's XML rowset format through an in-memory text stream.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace ADODB
{
    public enum CursorLocationEnum { adUseNone = 1, adUseServer = 2, adUseClient = 3 }
    public enum CursorTypeEnum { adOpenUnspecified = -1, adOpenForwardOnly = 0, adOpenKeyset = 1, adOpenDynamic = 2, adOpenStatic = 3 }
    public enum LockTypeEnum { adLockUnspecified = -1, adLockReadOnly = 1, adLockPessimistic = 2, adLockOptimistic = 3, adLockBatchOptimistic = 4 }
    public enum FieldAttributeEnum { adFldUnspecified = -1, adFldIsNullable = 0x20 }
    public enum PersistFormatEnum { adPersistADTG = 0, adPersistXML = 1 }
    public enum ConnectModeEnum { adModeUnknown = 0 }
    public enum StreamOpenOptionsEnum { adOpenStreamUnspecified = -1 }
    public enum StreamWriteEnum { adWriteChar = 0, adWriteLine = 1 }
    public enum StreamReadEnum { adReadAll = -1, adReadLine = -2 }
    public enum DataTypeEnum
    {
        adSmallInt = 2, adInteger = 3, adSingle = 4, adDouble = 5, adCurrency = 6, adDate = 7, adBoolean = 11,
        adTinyInt = 16, adUnsignedTinyInt = 17, adUnsignedSmallInt = 18, adUnsignedInt = 19, adBigInt = 20,
        adUnsignedBigInt = 21, adGUID = 72, adBinary = 128, adVarChar = 200, adLongVarChar = 201
    }

    public class Field
    {
        internal Recordset Owner;
        internal int Index;
        public string Name { get; internal set; }
        public DataTypeEnum Type { get; internal set; }
        public int DefinedSize { get; internal set; }
        public int Attributes { get; internal set; }
        public object Value
        {
            get { return Owner.CurrentRow()[Index]; }
            // The value is written to the row at once; there is no edit buffer and no Update or
            // CancelUpdate as in ADO.
            set { Owner.CurrentRow()[Index] = value ?? DBNull.Value; }
        }
    }

    public class Fields : IEnumerable<Field>
    {
        readonly List<Field> _list = new List<Field>();
        readonly Recordset _owner;
        internal Fields(Recordset owner) { _owner = owner; }
        public int Count { get { return _list.Count; } }
        public Field this[object index]
        {
            get
            {
                // A name with no matching field gives null in this stub, unlike ADO, which raises
                // an error that the item cannot be found.
                if (index is string) return _list.Find(f => string.Equals(f.Name, (string)index, StringComparison.OrdinalIgnoreCase));
                return _list[Convert.ToInt32(index)];
            }
        }
        public void Append(string Name, DataTypeEnum Type, int DefinedSize, FieldAttributeEnum Attrib, object FieldValue)
        {
            if (_owner.State != 0) throw new InvalidOperationException("Fields can only be appended to a closed recordset.");
            _list.Add(new Field { Owner = _owner, Index = _list.Count, Name = Name, Type = Type, DefinedSize = DefinedSize, Attributes = (int)Attrib });
        }
        public IEnumerator<Field> GetEnumerator() { return _list.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }
    }

    public class Recordset
    {
        const string NsS = "uuid:BDC6E3F0-6DA3-11d1-A2A3-00AA00C14882", NsDt = "uuid:C2F41010-65B3-11d1-A29F-00AA00C14882",
            NsRs = "urn:schemas-microsoft-com:rowset", NsZ = "#RowsetSchema";
        static readonly Dictionary<DataTypeEnum, string> XmlTypes = new Dictionary<DataTypeEnum, string> {
            { DataTypeEnum.adSmallInt, "i2" }, { DataTypeEnum.adInteger, "int" }, { DataTypeEnum.adSingle, "r4" },
            { DataTypeEnum.adDouble, "float" }, { DataTypeEnum.adCurrency, "number" }, { DataTypeEnum.adDate, "dateTime" },
            { DataTypeEnum.adBoolean, "boolean" }, { DataTypeEnum.adTinyInt, "i1" }, { DataTypeEnum.adUnsignedTinyInt, "ui1" },
            { DataTypeEnum.adUnsignedSmallInt, "ui2" }, { DataTypeEnum.adUnsignedInt, "ui4" }, { DataTypeEnum.adBigInt, "i8" },
            { DataTypeEnum.adUnsignedBigInt, "ui8" }, { DataTypeEnum.adGUID, "uuid" }, { DataTypeEnum.adBinary, "bin.hex" },
            { DataTypeEnum.adVarChar, "string" }, { DataTypeEnum.adLongVarChar, "string" } };

        readonly List<object[]> _rows = new List<object[]>();
        int _pos = -1;

        public Recordset() { Fields = new Fields(this); CursorLocation = CursorLocationEnum.adUseServer; }
        public Fields Fields { get; private set; }
        public CursorLocationEnum CursorLocation { get; set; }
        /// <summary>0 closed, 1 open (adStateClosed / adStateOpen).</summary>
        public int State { get; private set; }

        internal object[] CurrentRow()
        {
            if (State == 0 || _pos < 0 || _pos >= _rows.Count) throw new InvalidOperationException("No current record.");
            return _rows[_pos];
        }

        /// <summary>
        /// With a Stream as the source the recordset is loaded from the stream's XML; with no
        /// source it opens empty with the appended fields.
        /// </summary>
        public void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options)
        {
            var stream = Source as Stream;
            if (stream != null) Load(stream.ReadText((int)StreamReadEnum.adReadAll));
            else if (Source != null && !(Source is System.Reflection.Missing)) throw new NotSupportedException("Only a Stream or no source can be opened.");
            State = 1;
            _pos = _rows.Count > 0 ? 0 : -1;
        }

        /// <summary>
        /// FieldList and Values are ignored, so the new row starts all DBNull; ADO assigns the
        /// given values to the new record.
        /// </summary>
        public void AddNew(object FieldList, object Values)
        {
            if (State == 0) throw new InvalidOperationException("The recordset is closed.");
            var row = new object[Fields.Count];
            for (int i = 0; i < row.Length; i++) row[i] = DBNull.Value;
            _rows.Add(row);
            _pos = _rows.Count - 1;
        }

        public void Close()
        {
            if (State == 0) throw new InvalidOperationException("The recordset is already closed.");
            State = 0;
        }

        /// <summary>
        /// Only adPersistXML into a Stream is written; ADO also saves as ADTG and to a file name.
        /// </summary>
        public void Save(object Destination, PersistFormatEnum PersistFormat)
        {
            if (PersistFormat != PersistFormatEnum.adPersistXML) throw new NotSupportedException("Only adPersistXML is supported.");
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true }))
            {
                w.WriteStartElement("xml");
                w.WriteAttributeString("xmlns", "s", null, NsS);
                w.WriteAttributeString("xmlns", "dt", null, NsDt);
                w.WriteAttributeString("xmlns", "rs", null, NsRs);
                w.WriteAttributeString("xmlns", "z", null, NsZ);
                w.WriteStartElement("Schema", NsS); w.WriteAttributeString("id", "RowsetSchema");
                w.WriteStartElement("ElementType", NsS); w.WriteAttributeString("name", "row"); w.WriteAttributeString("content", "eltOnly");
                foreach (Field f in Fields)
                {
                    w.WriteStartElement("AttributeType", NsS);
                    w.WriteAttributeString("name", f.Name);
                    w.WriteAttributeString("number", NsRs, (f.Index + 1).ToString());
                    if ((f.Attributes & (int)FieldAttributeEnum.adFldIsNullable) != 0 && f.Attributes != -1) w.WriteAttributeString("nullable", NsRs, "true");
                    w.WriteStartElement("datatype", NsS);
                    w.WriteAttributeString("type", NsDt, XmlTypes[f.Type]);
                    if (f.Type == DataTypeEnum.adCurrency) w.WriteAttributeString("dbtype", NsRs, "currency");
                    if (f.DefinedSize > 0) w.WriteAttributeString("maxLength", NsDt, f.DefinedSize.ToString());
                    w.WriteEndElement(); w.WriteEndElement();
                }
                w.WriteStartElement("extends", NsS); w.WriteAttributeString("type", "rs:rowbase"); w.WriteEndElement();
                w.WriteEndElement(); w.WriteEndElement();
                w.WriteStartElement("data", NsRs);
                foreach (var row in _rows)
                {
                    w.WriteStartElement("row", NsZ);
                    foreach (Field f in Fields)
                        if (row[f.Index] != null && row[f.Index] != DBNull.Value) w.WriteAttributeString(f.Name, ToXml(row[f.Index]));
                    w.WriteEndElement();
                }
                w.WriteEndElement(); w.WriteEndElement();
            }
            var stream = Destination as Stream;
            if (stream == null) throw new NotSupportedException("Only a Stream destination is supported.");
            stream.WriteText(sb.ToString(), StreamWriteEnum.adWriteChar);
        }

        static string ToXml(object v)
        {
            if (v is DateTime) return ((DateTime)v).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            if (v is bool) return (bool)v ? "True" : "False";
            if (v is byte[]) return BitConverter.ToString((byte[])v).Replace("-", string.Empty);
            if (v is Guid) return ((Guid)v).ToString("B").ToUpperInvariant();
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        static object FromXml(string s, string type)
        {
            switch (type)
            {
                case "i1": return sbyte.Parse(s, CultureInfo.InvariantCulture);
                case "ui1": return byte.Parse(s, CultureInfo.InvariantCulture);
                case "i2": return short.Parse(s, CultureInfo.InvariantCulture);
                case "ui2": return ushort.Parse(s, CultureInfo.InvariantCulture);
                case "int": return int.Parse(s, CultureInfo.InvariantCulture);
                case "ui4": return uint.Parse(s, CultureInfo.InvariantCulture);
                case "i8": return long.Parse(s, CultureInfo.InvariantCulture);
                case "ui8": return ulong.Parse(s, CultureInfo.InvariantCulture);
                case "r4": return float.Parse(s, CultureInfo.InvariantCulture);
                case "float": return double.Parse(s, CultureInfo.InvariantCulture);
                case "number": return decimal.Parse(s, CultureInfo.InvariantCulture);
                case "boolean": return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
                case "dateTime": return DateTime.Parse(s, CultureInfo.InvariantCulture);
                case "uuid": return new Guid(s);
                case "bin.hex":
                    var b = new byte[s.Length / 2];
                    for (int i = 0; i < b.Length; i++) b[i] = Convert.ToByte(s.Substring(i * 2, 2), 16);
                    return b;
                default: return s;
            }
        }

        void Load(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("s", NsS); ns.AddNamespace("dt", NsDt); ns.AddNamespace("rs", NsRs); ns.AddNamespace("z", NsZ);
            var types = new List<string>();
            foreach (XmlElement at in doc.SelectNodes("//s:ElementType[@name='row']/s:AttributeType", ns))
            {
                var dte = (XmlElement)at.SelectSingleNode("s:datatype", ns);
                string type = dte == null ? "string" : dte.GetAttribute("type", NsDt);
                DataTypeEnum adType = DataTypeEnum.adVarChar;
                foreach (var kv in XmlTypes) if (kv.Value == type) { adType = kv.Key; break; }
                int size;
                int.TryParse(dte == null ? null : dte.GetAttribute("maxLength", NsDt), out size);
                Fields.Append(at.GetAttribute("name"), adType, size,
                    at.GetAttribute("nullable", NsRs) == "true" ? FieldAttributeEnum.adFldIsNullable : FieldAttributeEnum.adFldUnspecified, null);
                types.Add(type);
            }
            foreach (XmlElement r in doc.SelectNodes("//rs:data//z:row", ns))
            {
                var row = new object[Fields.Count];
                foreach (Field f in Fields)
                {
                    var a = r.GetAttributeNode(f.Name);
                    row[f.Index] = a == null ? (object)DBNull.Value : FromXml(a.Value, types[f.Index]);
                }
                _rows.Add(row);
            }
        }
    }

    /// <summary>
    /// A text stream: WriteText writes at Position, ReadText reads from Position on.
    /// </summary>
    public class Stream
    {
        readonly StringBuilder _text = new StringBuilder();
        bool _open;
        public int Position { get; set; }

        public void Open(object Source, ConnectModeEnum Mode, StreamOpenOptionsEnum Options, string UserName, string Password)
        {
            _open = true;
            _text.Clear();
            Position = 0;
        }

        public void WriteText(string Data, StreamWriteEnum Options)
        {
            if (!_open) throw new InvalidOperationException("The stream is closed.");
            if (Options == StreamWriteEnum.adWriteLine) Data += "\r\n";
            _text.Remove(Position, Math.Min(Data.Length, _text.Length - Position)).Insert(Position, Data);
            Position += Data.Length;
        }

        public string ReadText(int NumChars)
        {
            if (!_open) throw new InvalidOperationException("The stream is closed.");
            int n = NumChars < 0 ? _text.Length - Position : Math.Min(NumChars, _text.Length - Position);
            string s = _text.ToString(Position, n);
            Position += n;
            return s;
        }

        public void Close() { _open = false; }
    }
}
