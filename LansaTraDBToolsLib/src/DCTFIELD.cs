using System;

namespace LansaTra.DBToolsLib
{
    /// <summary>
    /// This class describes a single field.
    /// </summary>
    public class DCTFIELD
    {
        //////////////////////////////
        //  FIELD STRUCTURE
        //
        public string fieldName;                        // field name
        /// <summary>
        /// The REC writer packs fields one after another, so this offset is not where a field lands
        /// in the written record.
        /// </summary>
        public UInt16 offset;                           // offset within the record (0-origin)
        public UInt16 length;                           // memory length
        public UInt16 type;                             // type
        public UInt16 numDecimals;                      // number of implied decimal places
    }
}
