using System;

namespace LansaTra.DBToolsLib
{
    /// <summary>
    /// Carries the table name and the number of rows copied so far for DatasetWriter's progress event.
    /// </summary>
    public class DatasetWriterRowsCopiedEventArgs : EventArgs
    {
        public DatasetWriterRowsCopiedEventArgs(string tableName, long rowsCopied)
        {
            TableName = tableName;
            RowsCopied = rowsCopied;
        }

        public string TableName { get; private set; }
        public long RowsCopied { get; private set; }
    }
}
