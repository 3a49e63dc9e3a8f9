using System;

namespace LansaTra.DBToolsLib
{
    /// <summary>
    /// This class is used primarily for documentation.  It defines many of the DCT constants.
    /// </summary>
    public static class DCT
    {
        public const UInt16 SIZEOF_USERID = 8;            // size of field containing user ID
        public const UInt16 SIZEOF_ORGID = 6;            // size of field containing company ID
        public const UInt16 SIZEOF_DATE = 5;              // size of date field
        public const UInt16 SIZEOF_TIME = 5;              // size of time field
        public const UInt16 SIZEOF_TABLENAME = 8;         // size of field containing a table name
        public const UInt16 SIZEOF_FIELDNAME = 10;        // size of field containing a fieldname or index buffer name
        public const UInt16 MAX_KEYS = 15;                // maximum number of indexes that a Synergy ISAM file can have
        public const UInt16 MAX_SEGMENTS_PER_KEY = 10;    // maximum number of index segments that a Synergy index can have

        /// <summary>
        /// These are bit masks for DCTTABLE.flgs. The FLG_KEY_ values below reuse the same bits for
        /// DCTKEY.flgs, so each set must be tested only against its own field.
        /// </summary>
        public const UInt16 FLG_AUDIT_STAMP = 0x0001;     // Audit Stamp Flag - if set fld_name contains the name of the field to use as the audit stamp
        public const UInt16 FLG_MP_RECORD = 0x0002;       // Multiposition Flag - if set the DBL key-value field holds the multipostion bits, and MP keys are stored in stack order

        /// <summary>
        /// FT_ codes are the values of DCTFIELD.type. DatasetWriter throws "invalid field type" for
        /// any other value.
        /// </summary>
        public const UInt16 FT_CHAR = 1;                  // fld_type = "CHAR|N" (A character string of length N)
        public const UInt16 FT_BYTE = 2;                  // fld_type = "BYTE|N" (A sequence of N bytes)
        /// <summary>
        /// DATE, TIME and BCD share one packed decimal layout. DatasetWriter encodes all three with
        /// Utility.decimalToBcd into the field's own length.
        /// </summary>
        public const UInt16 FT_DATE = 3;                  // fld_type = "DATE|N" (A packed decimal DATE value.  Saved in N bytes with dec implied decimal positions)
        public const UInt16 FT_TIME = 4;                  // fld_type = "TIME|N" (A packed decimal TIME VALUE.  Saved in N bytes with dec implied decimal postitions)
        public const UInt16 FT_REAL = 5;                  // fld_type = "REAL" (64 bit float)
        public const UInt16 FT_BCD = 6;                   // fld_type = "BCD|N|D" (Packed numeric.  N is field length in bytes.  D is decimal digits)
        /// <summary>
        /// In REC output, INT and BOOL take 2 bytes, LONG takes 4, and REAL and LONGLONG take 8,
        /// whatever the field length says.
        /// </summary>
        public const UInt16 FT_INT = 7;                   // fld_type = "INT" (16 bit word)
        public const UInt16 FT_LONG = 8;                  // fld_type = "LONG" (32 bit longword)
        public const UInt16 FT_BOOL = 9;                  // fld_type = "BOOL" (16 bit word with non-zero = TRUE, zero = FALSE)
        public const UInt16 FT_LONGLONG = 10;             // fld_type = "LONGLONG" (64 bit quadword)
        //   ...we don't support synergy 'window'

        public const UInt16 FLG_KEY_DUPLICATES = 0x0001;  // dups flag - set if index allows duplicates
        public const UInt16 FLG_KEY_MODIFIABLE = 0x0002;  // chgs flag - set if index segments can be changed via REWRITE or REWRITE REC (normally 1)
        public const UInt16 FLG_KEY_CLUSTERED = 0x0004;   // cluster flag - set if index order is significant (i.e. records must be retrieved in this order)
    }
}
