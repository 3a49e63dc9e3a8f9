/*
 * Streams the rows of one table's data file to a bulk copy, decoding each record into a reused
 * value array in field order. The constructor picks a text reader or a binary reader according to
 * the dataset's format. Each Read call parses one record with ReadCsvRecord or ReadRecRecord, and
 * then overwrites the org column if SetAuditstampOrgID was called. The IDataReader members serve
 * the current row out of that array, so its values hold only until the next Read. Close or Dispose
 * releases whichever reader is open.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace LansaTra.DBToolsLib
{
    /// <summary>
    /// Reads back one table's data file, as DatasetWriter wrote it in CSV or REC, as an IDataReader
    /// for SqlBulkCopy. Columns are the table's fields in field order.
    /// </summary>
    public class DatasetReader : IDataReader
    {
        private Dataset.DataFormat _format;
        private DCTTABLE _dcttbl;
        private StreamReader _reader;
        private BinaryReader _binaryReader;
        /// <summary>
        /// This array holds the current row only, and each Read overwrites it in place.
        /// </summary>
        private object[] _values;
        /// <summary>
        /// This is the index into _values of the org column to overwrite, and -1 means there is no
        /// overwrite.
        /// </summary>
        private int _orgField = -1;
        private string _orgID;

        public DatasetReader(Dataset dataset, string tableName)
        {
            // The lookup ignores case and blanks around the name, so an unknown table fails here
            // before any file is opened.
            this._dcttbl = dataset.getTable(tableName);
            if (this._dcttbl == null)
                throw new ArgumentException("tableName is not valid");

            this._format = dataset.getDataFormat();
            this._values = new object[this._dcttbl.numFields];
            string filename = dataset.getFileName(tableName);
            if (this._format == Dataset.DataFormat.CSV)
            {
                this._reader = new StreamReader(filename, dataset.getPreferredEncoding());
                // The header line is skipped so that Read begins at the first data row.
                this._reader.ReadLine();        // the header
            }
            else
                this._binaryReader = new BinaryReader(new BufferedStream(new FileStream(filename, FileMode.Open, FileAccess.Read), 20 * 1024));
        }

        /// <summary>
        /// Put the ID into the audit stamp's org field of every row read from now on. The audit stamp
        /// is date, time, user and org, starting at the 1-based field firstAuditFld; a table without
        /// FLG_AUDIT_STAMP is left as it is.
        /// </summary>
        public void SetAuditstampOrgID(string id)
        {
            if ((this._dcttbl.flgs & DCT.FLG_AUDIT_STAMP) == 0)
                return;
            // The org field is the fourth of the stamp's four fields: with firstAuditFld 5, fields
            // 5 to 8 hold the stamp and index 7 is overwritten.
            this._orgField = this._dcttbl.firstAuditFld - 1 + 3;
            // A null ID is stored as an empty string, so the column still gets a value.
            this._orgID = id ?? String.Empty;
        }

        public bool Read()
        {
            bool read = (this._format == Dataset.DataFormat.CSV) ? ReadCsvRecord() : ReadRecRecord();
            // The override happens after parsing, so it replaces whatever org value the file
            // holds.
            if (read && this._orgField >= 0)
                this._values[this._orgField] = this._orgID;
            return read;
        }

        /// <summary>
        /// Read one CSV line, where a field that starts with a quote runs to the closing quote, with
        /// doubled quotes inside, and may hold commas, CR and LF.
        /// </summary>
        private bool ReadCsvRecord()
        {
            // Peek returns -1 at end of stream, which ends the rows, so a file whose last line
            // ends in a line break also ends cleanly.
            if (this._reader.Peek() < 0)
                return false;

            StringBuilder sb = new StringBuilder();
            // Fields are taken by count, not by line: each field's terminator is consumed with the
            // field, so the last field's line break leads into the next record.
            for (int i = 0; i < this._dcttbl.numFields; i++)
            {
                sb.Length = 0;
                int c = this._reader.Read();
                if (c == '"')
                {
                    while ((c = this._reader.Read()) >= 0)
                    {
                        // A quote ends the field unless another quote follows it. A doubled quote
                        // counts as one quote: the second is skipped and one is kept, so "a""b"
                        // becomes a"b.
                        if (c == '"' && this._reader.Peek() != '"')
                            break;
                        if (c == '"')
                            this._reader.Read();
                        sb.Append((char)c);
                    }
                    // This reads the character after the closing quote, normally the comma or line
                    // break that ends the field.
                    c = this._reader.Read();
                }
                else
                {
                    // An unquoted field runs to a comma, CR, LF or end of stream, and that
                    // terminator is consumed with the field.
                    while (c >= 0 && c != ',' && c != '\r' && c != '\n')
                    {
                        sb.Append((char)c);
                        c = this._reader.Read();
                    }
                }
                // A CRLF pair is taken as one terminator, so a Windows line ending does not leave
                // an LF to start the next field.
                if (c == '\r' && this._reader.Peek() == '\n')
                    this._reader.Read();
                this._values[i] = ParseCsvField(this._dcttbl.fields[i], sb.ToString());
            }
            return true;
        }

        private static object ParseCsvField(DCTFIELD fld, string str)
        {
            switch (fld.type)
            {
                case DCT.FT_CHAR:
                    return str;
                case DCT.FT_BYTE:
                    // The first two characters of the text are dropped, and the rest is passed to
                    // Utility.HexStringToBytes.
                    return Utility.HexStringToBytes(str.Substring(2));
                case DCT.FT_BCD:
                case DCT.FT_DATE:
                case DCT.FT_TIME:
                    // The invariant culture keeps the decimal point a dot whatever the machine's
                    // locale.
                    return Decimal.Parse(str, CultureInfo.InvariantCulture);
                case DCT.FT_BOOL:
                case DCT.FT_INT:
                    return Int16.Parse(str);
                case DCT.FT_LONG:
                    return Int32.Parse(str);
                case DCT.FT_REAL:
                    return Double.Parse(str, CultureInfo.InvariantCulture);
                case DCT.FT_LONGLONG:
                    return Int64.Parse(str);
                default:
                    throw new ApplicationException("invalid field type");
            }
        }

        /// <summary>
        /// Read one REC record: a 2-byte length, then the fields packed one after another.
        /// </summary>
        private bool ReadRecRecord()
        {
            // ReadBytes returns fewer bytes than asked at end of file, which ends the rows.
            byte[] lenBytes = this._binaryReader.ReadBytes(2);
            if (lenBytes.Length < 2)
                return false;
            // BitConverter reads the length prefix in the machine's byte order, and the record
            // body is read whole before any field is decoded.
            byte[] rec = this._binaryReader.ReadBytes(BitConverter.ToUInt16(lenBytes, 0));
            int pos = 0;

            for (int i = 0; i < this._dcttbl.numFields; i++)
            {
                DCTFIELD fld = this._dcttbl.fields[i];
                switch (fld.type)
                {
                    case DCT.FT_CHAR:
                        // A NUL inside the field is the marker NUL, 32, count that stands for
                        // count trailing blanks; without it the field is padded to its length.
                        int len = 0;
                        // This scans for the first NUL within the field, and if there is none, the
                        // field takes its full length.
                        while (len < fld.length && rec[pos + len] != 0)
                            len++;
                        string str = Utility.BytesToString(rec, pos, len);
                        if (len < fld.length)
                        {
                            // The third marker byte is the blank count. For a 10-byte field
                            // holding A, B, NUL, 32, 8, the text AB is padded to 10 characters and
                            // pos advances 5 bytes.
                            str = str.PadRight(len + rec[pos + len + 2]);
                            len += 3;
                        }
                        this._values[i] = str;
                        pos += len;
                        break;

                    case DCT.FT_BYTE:
                        byte[] bytes = new byte[fld.length];
                        // A binary field always takes its declared length in the record.
                        Buffer.BlockCopy(rec, pos, bytes, 0, fld.length);
                        this._values[i] = bytes;
                        pos += fld.length;
                        break;

                    case DCT.FT_BCD:
                    case DCT.FT_DATE:
                    case DCT.FT_TIME:
                        // Packed-decimal, date and time fields each take length bytes, with
                        // numDecimals as the scale.
                        this._values[i] = Utility.bcdToDecimal(rec, pos, fld.length, fld.numDecimals);
                        pos += fld.length;
                        break;

                    // Fixed-size numbers are read in the machine's byte order: 2 bytes for boolean
                    // and short, 4 for long, and 8 for real and long long.
                    case DCT.FT_BOOL:
                    case DCT.FT_INT:
                        this._values[i] = BitConverter.ToInt16(rec, pos);
                        pos += 2;
                        break;

                    case DCT.FT_LONG:
                        this._values[i] = BitConverter.ToInt32(rec, pos);
                        pos += 4;
                        break;

                    case DCT.FT_REAL:
                        this._values[i] = BitConverter.ToDouble(rec, pos);
                        pos += 8;
                        break;

                    case DCT.FT_LONGLONG:
                        this._values[i] = BitConverter.ToInt64(rec, pos);
                        pos += 8;
                        break;

                    default:
                        throw new ApplicationException("invalid field type");
                }
            }
            return true;
        }

        /// <summary>
        /// Each reader is set to null after it is closed, so a second Close does nothing and
        /// IsClosed then reports true.
        /// </summary>
        public void Close()
        {
            if (this._reader != null)
            {
                this._reader.Close();
                this._reader = null;
            }
            if (this._binaryReader != null)
            {
                this._binaryReader.Close();
                this._binaryReader = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        public int FieldCount { get { return this._dcttbl.numFields; } }
        public object GetValue(int i) { return this._values[i]; }
        public bool IsDBNull(int i) { return this._values[i] == null; }
        public string GetName(int i) { return this._dcttbl.fields[i].fieldName; }
        public int GetOrdinal(string name) { return Array.FindIndex(this._dcttbl.fields, f => String.Equals(f.fieldName, name, StringComparison.OrdinalIgnoreCase)); }
        /// <summary>
        /// The type comes from the current row's value, so it reflects what the last Read produced.
        /// </summary>
        public Type GetFieldType(int i) { return GetValue(i).GetType(); }
        public object this[int i] { get { return GetValue(i); } }
        public object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public int Depth { get { return 0; } }
        public bool IsClosed { get { return this._reader == null && this._binaryReader == null; } }
        public int RecordsAffected { get { return -1; } }
        public bool NextResult() { return false; }

        public int GetValues(object[] values)
        {
            // At most as many values are copied as both arrays hold: a 3-slot array against a
            // 5-field row gets the first 3.
            int n = Math.Min(values.Length, this._values.Length);
            Array.Copy(this._values, values, n);
            return n;
        }

        // The typed getters below convert the value read; SqlBulkCopy itself asks for GetValue.
        public string GetDataTypeName(int i) { return GetFieldType(i).Name; }
        public DataTable GetSchemaTable() { throw new NotSupportedException(); }
        public IDataReader GetData(int i) { throw new NotSupportedException(); }
        public bool GetBoolean(int i) { return Convert.ToBoolean(GetValue(i)); }
        public byte GetByte(int i) { return Convert.ToByte(GetValue(i)); }
        public char GetChar(int i) { return Convert.ToChar(GetValue(i)); }
        public DateTime GetDateTime(int i) { return Convert.ToDateTime(GetValue(i)); }
        public decimal GetDecimal(int i) { return Convert.ToDecimal(GetValue(i)); }
        public double GetDouble(int i) { return Convert.ToDouble(GetValue(i)); }
        public float GetFloat(int i) { return Convert.ToSingle(GetValue(i)); }
        public Guid GetGuid(int i) { return (Guid)GetValue(i); }
        public short GetInt16(int i) { return Convert.ToInt16(GetValue(i)); }
        public int GetInt32(int i) { return Convert.ToInt32(GetValue(i)); }
        public long GetInt64(int i) { return Convert.ToInt64(GetValue(i)); }
        public string GetString(int i) { return Convert.ToString(GetValue(i)); }

        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            byte[] bytes = (byte[])GetValue(i);
            // The count is capped by what remains after fieldOffset: 10 bytes read at offset 4
            // with length 100 gives 6, and a null buffer only returns that count.
            int n = (int)Math.Min(length, bytes.Length - fieldOffset);
            if (buffer != null)
                Buffer.BlockCopy(bytes, (int)fieldOffset, buffer, bufferoffset, n);
            return n;
        }

        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            string str = GetString(i);
            int n = (int)Math.Min(length, str.Length - fieldoffset);
            if (buffer != null)
                str.CopyTo((int)fieldoffset, buffer, bufferoffset, n);
            return n;
        }
    }
}
