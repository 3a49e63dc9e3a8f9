using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace LansaTra.DBToolsLib
{
    /// <summary>
    /// A dataset is a folder named after the dataset inside the dataset folder. It holds one data
    /// file per non-empty table and DATASET.XML, which describes the tables, the data format, the
    /// org type and the collation.
    /// </summary>
    public class Dataset
    {
        public enum DataFormat
        {
            CSV,
            REC
        }

        /// <summary>
        /// What DATASET.XML holds.
        /// </summary>
        public class Description
        {
            public DataFormat format;
            public OrgType orgType;
            public string collation;
            public List<DCTTABLE> tables = new List<DCTTABLE>();
        }

        private const string DESCRIPTION_FILE = "DATASET.XML";
        private string _dataPath;
        private Description _description = new Description();

        public Dataset(string datasetFolder, string datasetName)
        {
            this._dataPath = Path.Combine(datasetFolder, datasetName);

            // An existing dataset is read back, so Load gets the tables that Dump recorded.
            string descriptionPath = Path.Combine(this._dataPath, DESCRIPTION_FILE);
            if (File.Exists(descriptionPath))
            {
                using (StreamReader sr = new StreamReader(descriptionPath))
                    this._description = (Description)new XmlSerializer(typeof(Description)).Deserialize(sr);
            }
        }

        /// <summary>
        /// Record what describes the dataset in its folder, replacing any earlier description.
        /// </summary>
        public void create(List<DCTTABLE> tables, DataFormat format, OrgType orgType, string collation)
        {
            this._description = new Description() { tables = tables, format = format, orgType = orgType, collation = collation };
            Directory.CreateDirectory(this._dataPath);
            using (StreamWriter sw = new StreamWriter(Path.Combine(this._dataPath, DESCRIPTION_FILE)))
                new XmlSerializer(typeof(Description)).Serialize(sw, this._description);
        }

        public List<DCTTABLE> getTables()
        {
            return this._description.tables;
        }

        public int getTableCount()
        {
            return this._description.tables.Count;
        }

        /// <summary>
        /// The table of that name, or null when the dataset has none.
        /// </summary>
        public DCTTABLE getTable(string tableName)
        {
            return this._description.tables.Find(t => String.Equals(t.tableName.Trim(), tableName.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        public DataFormat getDataFormat()
        {
            return this._description.format;
        }

        public string getDataPath()
        {
            return this._dataPath;
        }

        /// <summary>
        /// The text encoding of CSV files: code page 1252, as Utility uses for strings.
        /// </summary>
        public Encoding getPreferredEncoding()
        {
            return Encoding.GetEncoding(1252);
        }

        /// <summary>
        /// The path of a table's data file in this dataset's format.
        /// </summary>
        public string getFileName(string tableName)
        {
            return Path.Combine(this._dataPath, tableName.Trim() + (this._description.format == DataFormat.CSV ? ".CSV" : ".REC"));
        }

        /// <summary>
        /// The size of the table's data file; 0 when there is none, as for an empty table.
        /// </summary>
        public UInt64 getSize(string tableName)
        {
            FileInfo fi = new FileInfo(getFileName(tableName));
            return fi.Exists ? (UInt64)fi.Length : 0;
        }

        public UInt64 getTotalSize()
        {
            UInt64 total = 0;
            foreach (DCTTABLE table in this._description.tables)
                total += getSize(table.tableName);
            return total;
        }
    }
}
