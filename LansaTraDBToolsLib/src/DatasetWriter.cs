/*
 * Copies every row of one SQL Server table into a per-table file in the dataset's data folder,
 * either as CSV text with a header line or as REC binary records each preceded by a 2-byte length.
 * The constructor looks up the table's DCTTABLE definition, checks the table exists, then opens
 * the output file and a data reader, so Write can be called straight away. Write makes one pass
 * over the reader, picks the row writer by the dataset's format, counts rows and raises
 * DatasetWriterRowsCopied every NotifyAfter rows. Close flushes and releases the file, deletes it
 * when no rows were written, and closes the reader. Fields are read by ordinal, so column i of the
 * select must match fields[i].
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Globalization;
using System.IO;

namespace LansaTra.DBToolsLib
{
    /// <summary>
    /// Handlers receive the table name and the number of rows written so far.
    /// </summary>
    public delegate void DatasetWriterRowsCopiedEventHandler(object sender, DatasetWriterRowsCopiedEventArgs e);

    public class DatasetWriter
    {
        private Dataset.DataFormat _format;
        private Dataset _dataset;
        private DCTTABLE _dcttbl;
        /// <summary>
        /// Rows written so far; Close deletes the file when this is still zero, and Write uses it
        /// for the notify test and the 1-based record number in its error message.
        /// </summary>
        private int _currentPosition;
        private SqlCommand _sqlCommand;
        private SqlDataReader _sqlReader;
        private string _filename;
        private StreamWriter _writer;
        /// <summary>
        /// Set on the first CSV row, so an empty table never gets a header and its file is deleted
        /// by Close.
        /// </summary>
        private bool _hdrWritten;
        private FileStream _filestream;
        private BufferedStream _bufferedstream;
        /// <summary>
        /// Scratch buffer reused for each REC record and as the target of FT_BYTE reads in CSV
        /// mode, so one encoded record must fit in 10240 bytes.
        /// </summary>
        private byte[] _record = new byte[10240];
        /// <summary>
        /// Makes a second Close a no-op (the finalizer also calls it) and makes Write and
        /// RecordsWritten throw once closed.
        /// </summary>
        private bool _open;

        /// <summary>
        /// Occurs periodically during copy, indicating the number of rows copied so far.  
        /// </summary>
        public event DatasetWriterRowsCopiedEventHandler DatasetWriterRowsCopied;

        /// <summary>
        /// Raise the RowsCopied event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDatasetWriterRowsCopied(DatasetWriterRowsCopiedEventArgs e)
        {
            // Raised synchronously on the thread running Write; does nothing when no handler is
            // attached.
            if (DatasetWriterRowsCopied != null)
                DatasetWriterRowsCopied(this, e);
        }

        /// <summary>
        /// Zero, as set by the constructor, turns progress events off; with 1000 an event fires
        /// after rows 1000, 2000 and so on.
        /// </summary>
        public int NotifyAfter;

        public DatasetWriter(Dataset dataset, string tableName, SqlConnection conn)
        {
            this._dataset = dataset;
            // A name unknown to the dataset leaves _dcttbl null and is rejected below.
            _dcttbl = dataset.getTable(tableName);

            if (_dcttbl == null)
                throw new ArgumentException("tableName is not valid");
            if (!Datadict.TableExists(conn, tableName))
                throw new ArgumentException(String.Format("Database is inconsistent - table '{0}' is missing", _dcttbl.tableName));

            // Captured once; it chooses the file extension in Open and the per-row writer in
            // Write.
            _format = dataset.getDataFormat();
            this._currentPosition = 0;
            this._filename = null;
            this._filestream = null;
            this._bufferedstream = null;
            this._writer = null;
            _open = false;
            this._sqlCommand = null;
            this._sqlReader = null;
            DatasetWriterRowsCopied = null;
            NotifyAfter = 0;
            // Open comes last because its failure path calls Close, which reads the fields set
            // above.
            this.Open(conn);
        }

        ~DatasetWriter()
        {
            this.Close();
        }

        private void Open(SqlConnection conn)
        {
            // Creates the data folder if missing; does nothing if it already exists.
            Directory.CreateDirectory(this._dataset.getDataPath());
            if (this._format == Dataset.DataFormat.CSV)
            {
                this._filename = Path.Combine(this._dataset.getDataPath(), this._dcttbl.tableName.Trim() + ".CSV");
                // The false argument overwrites any earlier file of that name; the encoding comes
                // from the dataset.
                this._writer = new StreamWriter(this._filename, false, _dataset.getPreferredEncoding(), 20 * 1024);
            }
            else
            {
                this._filename = Path.Combine(this._dataset.getDataPath(), this._dcttbl.tableName.Trim() + ".REC");
                // FileMode.Create truncates an existing .REC file.
                this._filestream = new FileStream(this._filename, FileMode.Create);
                this._bufferedstream = new BufferedStream(this._filestream, 20 * 1024);
            }
            // The output file is created before the query runs, and _open is set only after both
            // succeed. If the query fails, Close releases and deletes the still empty file.
            try
            {
                this.CreateReader(conn);
            }
            catch
            {
                // _open is raised briefly so that Close does not return early and does release the
                // file handles.
                this._open = true;
                this.Close();
                throw;
            }
            this._open = true;
        }

        public void Close()
        {
            if (!this._open) return;

            if (this._writer != null)
            {
                this._writer.Flush();
                this._writer.Close();
                this._writer = null;
            }

            if (this._bufferedstream != null)
            {
                this._bufferedstream.Flush();
                this._bufferedstream.Close();
                this._bufferedstream = null;
            }

            if (this._filestream != null)
            {
                this._filestream.Close();
                this._filestream = null;
            }

            // if the file is empty, delete it
            if (this._currentPosition == 0)
                File.Delete(this._filename);

            // close the reader
            if (this._sqlReader != null)
            {
                this._sqlReader.Close();
                this._sqlReader = null;
            }
            this._sqlCommand = null;

            this._open = false;
        }

        private void CreateReader(SqlConnection conn)
        {
            this._sqlCommand = conn.CreateCommand();
            this._sqlCommand.CommandTimeout = 0;     // infinite
            this._sqlCommand.CommandText = Datadict.BuildSelectSQL(this._dcttbl);
            // The reader holds the connection until Close, so a plain SqlConnection cannot run
            // another command meanwhile; Database.Dump closes each writer before starting the next
            // table.
            this._sqlReader = this._sqlCommand.ExecuteReader();
        }

        public bool Write()
        {
            if (!this._open) throw new ApplicationException("DatasetWriter has been closed");

            try
            {
                // One pass only: once Read has returned false, a further Write call writes
                // nothing.
                while (this._sqlReader.Read())
                {
                    if (this._format == Dataset.DataFormat.CSV)
                    {
                        if (!this._hdrWritten)
                        {
                            WriteCsvHeader();
                            this._hdrWritten = true;
                        }
                        WriteCsvRecord();
                    }
                    else
                        this.WriteRecRecord();

                    // Counted only after the row is fully written, so the error message below
                    // names the row that failed.
                    this._currentPosition++;


                    // Raise an event if necessary.
                    if (NotifyAfter > 0 && (this._currentPosition % NotifyAfter) == 0)
                    {
                        // The count passed is cumulative; with NotifyAfter 1000, a 2500-row table
                        // raises two events and the final 2500 is not reported.
                        DatasetWriterRowsCopiedEventArgs e = new DatasetWriterRowsCopiedEventArgs(this._dcttbl.tableName, this._currentPosition);
                        OnDatasetWriterRowsCopied(e);
                    }
                }
            }
            catch (Exception ex)
            {
                // For example, a failure after two rows were written reports record 3; the
                // original exception is kept as the inner exception.
                throw new Exception("error writing record " + (this._currentPosition + 1) + " to file " + this._filename, ex);
            }
            return true;
        }

        /// <summary>
        /// Write the CSV header record.
        /// </summary>
        private void WriteCsvHeader()
        {
            // The header is the field names, comma-separated and unquoted.
            for (int i = 0; i < this._dcttbl.numFields; i++)
            {
                if (i > 0) this._writer.Write(",");
                this._writer.Write(this._dcttbl.fields[i].fieldName);
            }
            this._writer.WriteLine();
        }

        /// <summary>
        /// Write the CSV data record.
        /// </summary>
        private void WriteCsvRecord()
        {
            for (int i = 0; i < this._dcttbl.numFields; i++)
            {
                DCTFIELD fld = this._dcttbl.fields[i];

                if (i > 0) this._writer.Write(",");

                switch (fld.type)
                {
                    case DCT.FT_CHAR:
                        char[] toTrim = { ' ' };
                        string str = this._sqlReader.GetString(i).TrimEnd(toTrim);
                        // Trailing blanks are dropped first; the value is quoted only if it starts
                        // with a quote or holds a comma, CR or LF, e.g. a,"b becomes "a,""b".
                        if (str.Length > 0 && (str[0] == '"' || str.Contains(",") || str.Contains("\r") || str.Contains("\n")))
                        {
                            str = str.Replace("\"", "\"\"");    // convert embedded double quotes to two double quotes
                            this._writer.Write(String.Format("\"{0}\"", str));
                        }
                        else
                        {
                            // An empty or all-blank value is written as one space rather than an
                            // empty column.
                            if (str.Length == 0)
                                str = " ";
                            this._writer.Write(str);
                        }
                        break;

                    case DCT.FT_BYTE:
                        // Exactly fld.length bytes are written as 0x plus uppercase hex, e.g.
                        // bytes 0A FF give 0x0AFF.
                        this._sqlReader.GetBytes(i, 0, this._record, 0, fld.length);
                        this._writer.Write("0x" + Utility.BytesToHexString(this._record, 0, fld.length));
                        break;

                    // Decimals and reals are written with a point whatever the culture, since a
                    // comma would split the value into two columns.
                    case DCT.FT_BCD:
                        Decimal dec = this._sqlReader.GetDecimal(i);
                        // Zero is written as 0 rather than in a scaled form such as 0.00.
                        if (dec == Decimal.Zero)
                            this._writer.Write("0");
                        else
                            this._writer.Write(dec.ToString(CultureInfo.InvariantCulture));
                        break;

                    case DCT.FT_DATE:
                    case DCT.FT_TIME:
                        this._writer.Write(this._sqlReader.GetDecimal(i).ToString(CultureInfo.InvariantCulture));
                        break;

                    case DCT.FT_BOOL:
                    case DCT.FT_INT:
                        this._writer.Write(this._sqlReader.GetInt16(i));
                        break;

                    case DCT.FT_LONG:
                        this._writer.Write(this._sqlReader.GetInt32(i));
                        break;

                    case DCT.FT_REAL:
                        this._writer.Write(this._sqlReader.GetDouble(i).ToString(CultureInfo.InvariantCulture));
                        break;

                    case DCT.FT_LONGLONG:
                        this._writer.Write(this._sqlReader.GetInt64(i));
                        break;

                    default:
                        throw new ApplicationException("invalid field type");
                }
            }
            this._writer.WriteLine();
        }

        /// <summary>
        /// Write the REC data record.
        /// </summary>
        private void WriteRecRecord()
        {
            char[] toTrim = { ' ' };
            int pos = 0;
            byte[] temp;

            for (int i = 0; i < this._dcttbl.numFields; i++)
            {
                DCTFIELD fld = this._dcttbl.fields[i];

                switch (fld.type)
                {
                    case DCT.FT_CHAR:
                        string str = this._sqlReader.GetString(i);
                        // OUCH!  fix: a hack to tolerate corrupt DCT that no longer has stored offsets into the output file.
                        {
                            // Anything from the first NUL on is discarded before trimming.
                            int NULoffset = str.IndexOf('\0');
                            if (NULoffset != -1)
                                str = str.Substring(0, NULoffset);
                        }
                        // NB: Access can stick some trailing junk onto the ends of some strings ("\0"?); we force a trim to alleviate that.
                        str = str.TrimEnd(toTrim);

                        // truncate to fit, as necessary.  This should not occur; but apps that do lexical comparisons of records want the strings to have the right length.
                        if (str.Length > fld.length)
                            str = str.Substring(0, fld.length);

                        // Trailing blank positions the field would need after trimming and
                        // truncation.
                        int savingsTrail = fld.length - str.Length;
                        // Below 4 blanks the 3-byte marker saves nothing, so the text is padded to
                        // full length; code page 1252 gives one byte per character, so this is
                        // fld.length bytes.
                        if (savingsTrail < 4) // then not worth compressing; leave it out
                        {
                            byte[] temp1 = savingsTrail > 0 ? Utility.StringToBytes(str.PadRight(fld.length)) : Utility.StringToBytes(str);
                            Buffer.BlockCopy(temp1, 0, this._record, pos, temp1.Length);
                            pos += temp1.Length;
                        }
                        else
                        {
                            // Trimmed text then the marker 0, 32, count; e.g. "ABC" in a
                            // 20-character field gives A B C 0 32 17, six bytes instead of twenty.
                            byte[] temp1 = Utility.StringToBytes(str);
                            Buffer.BlockCopy(temp1, 0, this._record, pos, temp1.Length);
                            pos += temp1.Length;
                            this._record[pos++] = 0;
                            this._record[pos++] = 32;
                            this._record[pos++] = (byte)savingsTrail;
                        }

                        break;

                    case DCT.FT_BYTE:
                        // Raw bytes go straight into the record buffer at the current position.
                        this._sqlReader.GetBytes(i, 0, this._record, pos, fld.length);
                        pos += fld.length;
                        break;

                    case DCT.FT_BCD:
                        // For example 12.34 with 2 decimals in 3 bytes becomes 1234 and is stored
                        // as 01 23 4C, the low nibble 12 marking a positive sign.
                        Utility.decimalToBcd(this._sqlReader.GetDecimal(i), this._record, pos, fld.length, fld.numDecimals);
                        pos += fld.length;
                        break;

                    case DCT.FT_BOOL:
                    case DCT.FT_INT:
                        // BitConverter uses the machine's byte order, little-endian on x86 and
                        // x64.
                        temp = BitConverter.GetBytes(this._sqlReader.GetInt16(i));
                        Buffer.BlockCopy(temp, 0, this._record, pos, temp.Length);
                        pos += temp.Length;
                        break;

                    case DCT.FT_LONG:
                        temp = BitConverter.GetBytes(this._sqlReader.GetInt32(i));
                        Buffer.BlockCopy(temp, 0, this._record, pos, temp.Length);
                        pos += temp.Length;
                        break;

                    // Stored packed like FT_BCD, using the field's own length and implied
                    // decimals.
                    case DCT.FT_DATE:
                    case DCT.FT_TIME:
                        Utility.decimalToBcd(this._sqlReader.GetDecimal(i), this._record, pos, fld.length, fld.numDecimals);
                        pos += fld.length;
                        break;

                    case DCT.FT_REAL:
                        temp = BitConverter.GetBytes(this._sqlReader.GetDouble(i));
                        Buffer.BlockCopy(temp, 0, this._record, pos, temp.Length);
                        pos += temp.Length;
                        break;

                    case DCT.FT_LONGLONG:
                        temp = BitConverter.GetBytes(this._sqlReader.GetInt64(i));
                        Buffer.BlockCopy(temp, 0, this._record, pos, temp.Length);
                        pos += temp.Length;
                        break;

                    default:
                        throw new ApplicationException("invalid field type");
                }
            }
            // Each record gets its byte length as a 2-byte machine-order prefix, e.g. 06 00 before
            // a 6-byte record.
            this._bufferedstream.Write(BitConverter.GetBytes((UInt16)pos), 0, 2);
            this._bufferedstream.Write(this._record, 0, pos);
        }

        public int RecordsWritten()
        {
            // The count cannot be read after Close, so callers must fetch it first.
            if (!this._open) throw new ApplicationException("DatasetWriter has been closed");
            return this._currentPosition;
        }

        /// <summary>
        /// Does nothing; the file and reader are released only through Close.
        /// </summary>
        public void Dispose()
        {
        }

    }
}
