using System;

namespace LansaTra.DBToolsLib
{
    /// <summary>
    /// This class describes a single table.
    /// </summary>
    public class DCTTABLE
    {
        public string tableName;                        // table name
        public UInt16 reclen;                           // record length
        public UInt16 numFields;                        // number of fields
        public UInt16 numKeys;                          // number of keys (aka indexes)
        public UInt16 flgs;                             // flags
        public UInt16 firstAuditFld;                    // 1-based field number of address in first audit stamp
        /// <summary>
        /// Holds numFields entries in table column order. DatasetWriter reads the query columns by
        /// this order.
        /// </summary>
        public DCTFIELD[] fields;                       // this is the field list
        public DCTKEY[] keys;

    }
}
