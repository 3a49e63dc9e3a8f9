/*
 * Maps tables between SQL Server and DCTTABLE definitions. It lists the base tables and rebuilds
 * each table's fields, primary key and audit-stamp position from catalogue queries. It can also
 * create a table from such a definition and build a select whose column order matches the field
 * order. SqlType and SetFieldType are near inverses, so a definition read from one database can
 * recreate its tables in another. Every method runs its commands on the connection passed in,
 * which must already be open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace LansaTra.DBToolsLib
{
    /// <summary>
    /// Reads and builds table definitions from the connected database's own catalogue.
    /// </summary>
    public static class Datadict
    {
        /// <summary>
        /// These column names, in this order, mark a table's audit stamp, and they are compared
        /// against upper-cased field names.
        /// </summary>
        private static readonly string[] _auditStamp = { "AUDTDATE", "AUDTTIME", "AUDTUSER", "AUDTORG" };

        public static List<string> GetTableNames(SqlConnection conn)
        {
            List<string> names = new List<string>();
            // Only base tables are listed, so views are left out, and the names come back sorted.
            SqlCommand cmd = new SqlCommand("select TABLE_NAME from INFORMATION_SCHEMA.TABLES where TABLE_TYPE = 'BASE TABLE' order by TABLE_NAME", conn);
            using (SqlDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                    names.Add(reader.GetString(0));
            }
            return names;
        }

        public static bool TableExists(SqlConnection conn, string tableName)
        {
            SqlCommand cmd = new SqlCommand("select count(*) from INFORMATION_SCHEMA.TABLES where TABLE_NAME = @tableName", conn);
            // The name is trimmed so that a padded name still matches, and the count takes in
            // views and tables of any schema.
            cmd.Parameters.AddWithValue("@tableName", tableName.Trim());
            return (int)cmd.ExecuteScalar() > 0;
        }

        public static void DropTable(SqlConnection conn, string tableName)
        {
            SqlCommand cmd = new SqlCommand(String.Format("drop table [{0}]", tableName.Trim()), conn);
            // A timeout of 0 lets the command run without limit, because dropping or creating a
            // large table can take a long time.
            cmd.CommandTimeout = 0;
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Create the table empty, with key 0 as its primary key.
        /// </summary>
        public static void CreateTable(SqlConnection conn, DCTTABLE table)
        {
            StringBuilder sql = new StringBuilder(String.Format("create table [{0}] (", table.tableName.Trim()));
            for (int i = 0; i < table.numFields; i++)
            {
                DCTFIELD fld = table.fields[i];
                if (i > 0) sql.Append(", ");
                // Every column is created not null, and field names are bracketed as they stand,
                // without trimming.
                sql.AppendFormat("[{0}] {1} not null", fld.fieldName, SqlType(fld));
            }
            if (table.numKeys > 0)
                sql.AppendFormat(", primary key ({0})", String.Join(", ", table.keys[0].segments.Select(s => "[" + table.fields[s - 1].fieldName + "]")));
            sql.Append(")");

            SqlCommand cmd = new SqlCommand(sql.ToString(), conn);
            cmd.CommandTimeout = 0;
            cmd.ExecuteNonQuery();
        }

        private static string SqlType(DCTFIELD fld)
        {
            switch (fld.type)
            {
                case DCT.FT_CHAR:
                    return String.Format("char({0})", fld.length);
                case DCT.FT_BYTE:
                    return String.Format("binary({0})", fld.length);
                // For example, a 6-byte field with 2 decimals becomes decimal(11,2), and date and
                // time fields take the same packed-decimal type.
                case DCT.FT_BCD:
                case DCT.FT_DATE:
                case DCT.FT_TIME:
                    // len bytes of packed decimal hold 2 * len - 1 digits
                    return String.Format("decimal({0},{1})", 2 * fld.length - 1, fld.numDecimals);
                // Boolean and 2-byte integer fields share smallint, and SetFieldType reads
                // smallint back as FT_INT, so a boolean field comes back as an integer field.
                case DCT.FT_BOOL:
                case DCT.FT_INT:
                    return "smallint";
                case DCT.FT_LONG:
                    return "int";
                case DCT.FT_LONGLONG:
                    return "bigint";
                case DCT.FT_REAL:
                    return "float";
                default:
                    throw new ApplicationException("invalid field type");
            }
        }

        /// <summary>
        /// The definitions of every table, from the column types of an empty select and the primary
        /// key in INFORMATION_SCHEMA.
        /// </summary>
        public static List<DCTTABLE> GetTableDefinitions(SqlConnection conn)
        {
            List<DCTTABLE> tables = new List<DCTTABLE>();
            foreach (string tableName in GetTableNames(conn))
            {
                DCTTABLE table = new DCTTABLE() { tableName = tableName };
                List<DCTFIELD> fields = new List<DCTFIELD>();
                // The where clause matches no row, so only the result's schema is fetched, with
                // the columns in table order.
                SqlCommand cmd = new SqlCommand(String.Format("select * from [{0}] where 1 = 0", tableName), conn);
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    foreach (DataRow col in reader.GetSchemaTable().Rows)
                    {
                        // Offsets accumulate field lengths: a char(6) column followed by an int
                        // column gets offsets 0 and 6 and a record length of 10.
                        DCTFIELD fld = new DCTFIELD() { fieldName = (string)col["ColumnName"], offset = table.reclen };
                        SetFieldType(fld, ((string)col["DataTypeName"]).ToLower(), Convert.ToInt32(col["ColumnSize"]), Convert.ToInt32(col["NumericPrecision"]), Convert.ToInt32(col["NumericScale"]));
                        table.reclen += fld.length;
                        fields.Add(fld);
                    }
                }
                table.fields = fields.ToArray();
                table.numFields = (UInt16)fields.Count;

                // Key 0 is the primary key; its segments are 1-based field numbers.
                List<UInt16> segments = new List<UInt16>();
                cmd = new SqlCommand("select COLUMN_NAME from INFORMATION_SCHEMA.KEY_COLUMN_USAGE where TABLE_NAME = @tableName and CONSTRAINT_NAME in " +
                    "(select CONSTRAINT_NAME from INFORMATION_SCHEMA.TABLE_CONSTRAINTS where TABLE_NAME = @tableName and CONSTRAINT_TYPE = 'PRIMARY KEY') order by ORDINAL_POSITION", conn);
                cmd.Parameters.AddWithValue("@tableName", tableName);
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                        segments.Add((UInt16)(fields.FindIndex(f => f.fieldName == reader.GetString(0)) + 1));
                }
                // A table without a primary key gets no keys, so CreateTable later builds it
                // without a primary key.
                table.keys = segments.Count == 0 ? new DCTKEY[0] : new DCTKEY[] { new DCTKEY() { numSegments = (UInt16)segments.Count, segments = segments.ToArray() } };
                table.numKeys = (UInt16)table.keys.Length;

                // The audit stamp is AUDTDATE, AUDTTIME, AUDTUSER and AUDTORG in a row.
                for (int i = 0; i + _auditStamp.Length <= fields.Count; i++)
                {
                    // This slides a window of four consecutive fields over the table. The first
                    // match sets the flag and records the 1-based position of AUDTDATE, so
                    // AUDTDATE at index 2 gives firstAuditFld 3. A table with fewer than four
                    // fields is never checked.
                    if (fields.Skip(i).Take(_auditStamp.Length).Select(f => f.fieldName.ToUpper()).SequenceEqual(_auditStamp))
                    {
                        table.flgs |= DCT.FLG_AUDIT_STAMP;
                        table.firstAuditFld = (UInt16)(i + 1);
                        break;
                    }
                }
                tables.Add(table);
            }
            return tables;
        }

        private static void SetFieldType(DCTFIELD fld, string dataTypeName, int columnSize, int precision, int scale)
        {
            switch (dataTypeName)
            {
                case "char":
                    fld.type = DCT.FT_CHAR;
                    fld.length = (UInt16)columnSize;
                    break;
                case "binary":
                    fld.type = DCT.FT_BYTE;
                    fld.length = (UInt16)columnSize;
                    break;
                case "decimal":
                case "numeric":
                    fld.type = DCT.FT_BCD;
                    // This inverts SqlType's packed size: precision 11 gives 6 bytes, which
                    // SqlType turns back into decimal(11,...). An even precision such as 10 also
                    // gives 6 bytes, so it widens to 11 digits.
                    fld.length = (UInt16)(precision / 2 + 1);
                    fld.numDecimals = (UInt16)scale;
                    break;
                case "smallint":
                    fld.type = DCT.FT_INT;
                    fld.length = 2;
                    break;
                case "int":
                    fld.type = DCT.FT_LONG;
                    fld.length = 4;
                    break;
                case "bigint":
                    fld.type = DCT.FT_LONGLONG;
                    fld.length = 8;
                    break;
                case "float":
                    fld.type = DCT.FT_REAL;
                    fld.length = 8;
                    break;
                default:
                    // Any other column type, such as varchar or datetime, throws here and stops
                    // GetTableDefinitions for the whole database.
                    throw new ApplicationException(String.Format("column type {0} of field {1} is not supported", dataTypeName, fld.fieldName));
            }
        }

        /// <summary>
        /// COMPANY where CSCOM exists, SYSTEM for a Sage 300 database without it, else UNKNOWN.
        /// </summary>
        public static OrgType GetOrgType(SqlConnection conn)
        {
            // CSCOM is tested first, so a database that holds both CSCOM and CSAPP counts as
            // COMPANY.
            if (TableExists(conn, "CSCOM"))
                return OrgType.COMPANY;
            if (TableExists(conn, "CSAPP"))
                return OrgType.SYSTEM;
            return OrgType.UNKNOWN;
        }

        public static string GetCollation(SqlConnection conn)
        {
            SqlCommand cmd = new SqlCommand("select collation_name from sys.databases where name = @name", conn);
            cmd.Parameters.AddWithValue("@name", conn.Database);
            // The as cast yields null when sys.databases has no row for the connection's database.
            return cmd.ExecuteScalar() as string;
        }

        /// <summary>
        /// Select the table's fields in field order, as DatasetWriter reads them by ordinal.
        /// </summary>
        public static string BuildSelectSQL(DCTTABLE table)
        {
            // For a table T with fields A and B, this yields select [A], [B] from [T].
            return String.Format("select {0} from [{1}]", String.Join(", ", table.fields.Select(f => "[" + f.fieldName + "]")), table.tableName.Trim());
        }
    }
}
