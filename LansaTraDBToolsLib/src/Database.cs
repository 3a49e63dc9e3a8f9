using System;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace LansaTra.DBToolsLib
{
    /// <summary>
    /// Loads or dumps a whole database. One instance keeps the meter and the current table name for
    /// a single operation at a time.
    /// </summary>
    public class Database
    {
        private Meter meter;
        private string tableForMeter;

        public Database()
        {
        }

        /// <summary>
        /// Bulk load the entire database from a dataset using SqlBulkCopy.  Intended for SyLoad.
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="meterTitle"></param>
        /// <param name="databaseName"></param>
        /// <param name="datasetFolder"></param>
        /// <param name="datasetName"></param>
        /// <param name="databaseID"></param>
        /// <param name="tranSize"></param>
        /// <returns></returns>
        public bool Load(SqlConnection conn, string meterTitle, string databaseName, string datasetFolder, string datasetName, string databaseID, Int16 tranSize)
        {
            // Drops every table in the target, creates each dataset table empty, bulk copies the
            // data, then sets the company ID. If the user cancels, it returns false, and the
            // tables already dropped, created or loaded stay as they are.
            int cnt;

            Dataset dataset = null;
            List<string> tableNames = null;
            this.meter = null;

            try
            {
                if (meterTitle != null)
                {
                    this.meter = new Meter(meterTitle);
                    this.meter.Show();
                }

                dataset = new Dataset(datasetFolder, datasetName);

                // Drop all tables in target database
                tableNames = Datadict.GetTableNames(conn);
                cnt = 0;
                foreach (string tableName in tableNames)
                {
                    if (this.meter != null)
                    {
                        if (this.meter.isCancelled()) return false;
                        this.meter.setMessage(String.Format("Dropping table {0}", tableName));
                    }
                    Datadict.DropTable(conn, tableName);
                    // Integer percentage of tables done. For example, 3 of 8 gives 37.
                    if (this.meter != null) this.meter.setPercentageComplete((++cnt * 100) / tableNames.Count);
                }

                // Prepare to create the tables
                if (this.meter != null)
                {
                    this.meter.setMessage("");
                    this.meter.setPercentageComplete(0);
                }

                // Create the empty tables
                cnt = 0;
                foreach (DCTTABLE table in dataset.getTables())
                {
                    if (this.meter != null)
                    {
                        if (this.meter.isCancelled()) return false;
                        this.meter.setMessage(String.Format("Creating table {0}", table.tableName));
                    }
                    Datadict.CreateTable(conn, table);
                    // Uses the same integer percentage as the drop step, counted over the dataset
                    // tables.
                    if (this.meter != null) this.meter.setPercentageComplete((++cnt * 100) / dataset.getTableCount());
                }

                // Prepare to load all table data
                if (this.meter != null)
                {
                    this.meter.setMessage("");
                    this.meter.setPercentageComplete(0);
                }

                // Load the data from the dataset
                using (SqlBulkCopy cpy = new SqlBulkCopy(conn, SqlBulkCopyOptions.TableLock, null))         // no need for a transaction
                {
                    UInt64 totalSize = dataset.getTotalSize();
                    UInt64 sizeSoFar = 0;

                    cpy.BulkCopyTimeout = 0;        // no timeout
                    // Rows are streamed from the DatasetReader to the server instead of being
                    // buffered in memory first.
                    cpy.EnableStreaming = true;

                    // If there is a meter, we provide it an updated member every 1000 records
                    if (this.meter != null)
                    {
                        cpy.SqlRowsCopied += new SqlRowsCopiedEventHandler(OnSqlRowsCopied);
                        cpy.NotifyAfter = 1000;
                    }

                    // When every file is empty, no table is loaded and the meter stays at 0.
                    if (totalSize > 0)
                    {
                        foreach (DCTTABLE dcttbl in dataset.getTables())
                        {
                            // Update the meter
                            if (this.meter != null)
                            {
                                this.tableForMeter = dcttbl.tableName;
                                setTableLoadMeterLabel(0);
                                if (this.meter.isCancelled()) return false;
                            }

                            // Copy the data
                            UInt64 tableSize = dataset.getSize(dcttbl.tableName);
                            if (tableSize > 0)
                            {
                                // With no outer transaction, a failure undoes only this table's
                                // batch. Tables loaded earlier keep their rows.
                                cpy.BatchSize = 0;      // whole table in one batch
                                LoadTable(dataset, dcttbl.tableName, cpy, databaseID);

                                // Update the meter
                                sizeSoFar += tableSize;

                                // Progress is weighted by file size, not by table count. For
                                // example, after a 100 MB table out of 400 MB in total, the meter
                                // shows 25.
                                if (this.meter != null) this.meter.setPercentageComplete((int)((sizeSoFar * 100) / totalSize));
                            }
                        }
                    }
                }

                // Update the company record if it has one
                SetDatabaseID(conn, databaseID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Hide the meter
                if (this.meter != null)
                {
                    // The meter is also closed on the early return false after a cancel, because
                    // finally runs then too.
                    this.meter.Close();
                    this.meter = null;
                }
            }

            return true;
        }

        /// <summary>
        /// Load the records in the dataset for the specified table into SQL Server.
        /// </summary>
        /// <param name="dataset"></param>
        /// <param name="tablename"></param>
        /// <param name="cpy"></param>
        /// <param name="databaseID"></param>
        private void LoadTable(Dataset dataset, string tablename, SqlBulkCopy cpy, string databaseID)
        {
            DatasetReader dsr = new DatasetReader(dataset, tablename);
            // The ID must be set before WriteToServer starts pulling rows from the reader.
            dsr.SetAuditstampOrgID(databaseID);
            try
            {
                // The name is bracketed so table names that are reserved words or contain special
                // characters still resolve.
                cpy.DestinationTableName = String.Format("[{0}]", tablename);
                cpy.WriteToServer(dsr);
            }
            finally
            {
                if (dsr != null)
                {
                    // The reader is closed even when WriteToServer throws.
                    dsr.Close();
                    dsr = null;
                }
            }
        }

        /// <summary>
        /// Set the company ID for the database and for each user, if applicable.
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="databaseID"></param>
        public static void SetDatabaseID(SqlConnection conn, string databaseID)
        {
            // A null databaseID is stored as an empty string. The command object is shared by
            // every statement below, so parameters build up on it.
            string oldCompanyID = null;
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandTimeout = 0;
            cmd.Parameters.AddWithValue("@databaseID", databaseID ?? String.Empty);

            // update company but save old value if available - I'm debating saving any of this and simply force the database to the passed
            // databaseID.  This is really only applicable if a DBA is using SyLoad directly because Datalock will only restore a database with
            // a different ID (really a better template ID) if BackupForTemplate was false.  It will be easier to pass a different databaseID.
            if (Datadict.TableExists(conn, "CSCOM"))
            {
                try
                {
                    cmd.CommandText = "select [ORGID] from [CSCOM]";
                    SqlDataReader reader = cmd.ExecuteReader();
                    // Only the first CSCOM row is read. Any error while reading is treated as
                    // having no old ID, which skips the CSAUTH step.
                    if (reader.Read())
                        oldCompanyID = reader[0].ToString();
                    reader.Close();
                }
                catch (Exception)
                {
                    oldCompanyID = null;
                }
                // Sets ORGID on every CSCOM row, not just the first.
                cmd.CommandText = "update [CSCOM] set [ORGID] = @databaseID";
                cmd.ExecuteNonQuery();
            }

            // update GL01
            if (Datadict.TableExists(conn, "GL01"))
            {
                cmd.CommandText = "update [GL01] set [COMPANYID] = @databaseID";
                cmd.ExecuteNonQuery();
            }

            // update CSAUTH and delete any records for non-enclosing databases (if backup for custom has been used)
            if (Datadict.TableExists(conn, "CSAUTH") &&
                !String.IsNullOrEmpty(oldCompanyID) && !(databaseID ?? String.Empty).Equals(oldCompanyID))      // only required when oldCompanyID is a real value
            {
                // Old ID A and new ID B: CSAUTH rows for A are kept and renamed to B, and rows for
                // every other company are deleted. This step is skipped when the ID is unchanged
                // or no old ID was read.
                cmd.Parameters.AddWithValue("@oldCompanyID", oldCompanyID);
                cmd.CommandText = "delete from [CSAUTH] where [COMPANYID] != @oldCompanyID";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "update [CSAUTH] set [COMPANYID] = @databaseID";
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Sets CONAME on every CSCOM row, and does nothing when CSCOM does not exist. A null name
        /// is stored as an empty string.
        /// </summary>
        public static void SetCompanyName(SqlConnection conn, string companyName)
        {
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandTimeout = 0;

            // update CONAME
            if (Datadict.TableExists(conn, "CSCOM"))
            {
                cmd.CommandText = "update [CSCOM] set [CONAME] = @companyName";
                cmd.Parameters.AddWithValue("@companyName", companyName ?? String.Empty);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Compose the meter message to reflect the number of records loaded into the current table.
        /// </summary>
        /// <param name="numRecs"></param>
        private void setTableLoadMeterLabel(long numRecs)
        {
            // Zero means the table has just started, so no count is shown.
            if (numRecs == 0)
                this.meter.setMessage(String.Format("Loading data into table {0}...", this.tableForMeter));
            else
                this.meter.setMessage(String.Format("Loading data into table {0} ({1})...", this.tableForMeter, numRecs));
        }

        /// <summary>
        /// Called from SqlBulkCopy during bulk copy when there is an meter window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSqlRowsCopied(object sender, SqlRowsCopiedEventArgs e)
        {
            setTableLoadMeterLabel(e.RowsCopied);
        }

        /// <summary>
        /// Dump the entire database to a dataset.
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="meterTitle"></param>
        /// <param name="databaseName"></param>
        /// <param name="datasetFolder"></param>
        /// <param name="datasetName"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public bool Dump(SqlConnection conn, string meterTitle, string databaseName, string datasetFolder, string datasetName, Dataset.DataFormat format)
        {
            // Reads all table definitions, records them with the org type and collation in the
            // dataset, then writes each table with its own DatasetWriter. If the user cancels, it
            // returns false, and files already written stay on disk.
            int cnt;
            Dataset dataset = null;
            List<DCTTABLE> dcttbls = null;
            this.meter = null;

            try
            {
                // Init the meter if any
                if (meterTitle != null)
                {
                    this.meter = new Meter(meterTitle);
                    this.meter.Show();
                }

                dcttbls = Datadict.GetTableDefinitions(conn);

                // Create the new dataset
                OrgType orgType = Datadict.GetOrgType(conn);
                String collation = Datadict.GetCollation(conn);
                dataset = new Dataset(datasetFolder, datasetName);
                dataset.create(dcttbls, format, orgType, collation);

                // dump each table
                cnt = 0;
                foreach (DCTTABLE dcttbl in dcttbls)
                {
                    if (this.meter != null)
                    {
                        if (this.meter.isCancelled()) return false;
                        setTableDumpMeterLabel(dcttbl.tableName, 0);
                    }

                    DatasetWriter dsw = null;
                    try
                    {
                        // The writer opens a data reader on conn. Closing it in the finally block
                        // frees the connection before the next table's query, since a connection
                        // without MARS allows only one open reader.
                        dsw = new DatasetWriter(dataset, dcttbl.tableName, conn);
                        // If there is a meter, we provide it an updated meter every 1000 records
                        if (this.meter != null)
                        {
                            dsw.DatasetWriterRowsCopied += new DatasetWriterRowsCopiedEventHandler(OnDatasetWriterRowsCopied);
                            dsw.NotifyAfter = 1000;
                        }
                        dsw.Write();
                    }
                    finally
                    {
                        if (dsw != null) dsw.Close();
                    }

                    cnt++;
                    // Dump progress is counted per table, not weighted by size as in Load.
                    if (this.meter != null) this.meter.setPercentageComplete((cnt * 100) / dcttbls.Count);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Hide the meter
                if (this.meter != null)
                {
                    this.meter.Close();
                    this.meter = null;
                }
            }

            return true;
        }



        /// <summary>
        /// Compose the meter message to reflect the number of rows copied from a table.
        /// </summary>
        /// <param name="numRecs"></param>
        private void setTableDumpMeterLabel(string tableName, long numRecs)
        {
            if (numRecs == 0)
                this.meter.setMessage(String.Format("Extracting data from table {0}...", tableName));
            else
                this.meter.setMessage(String.Format("Extracting data from table {0} ({1})...", tableName, numRecs));
        }

        /// <summary>
        /// Called from DatasetWriter when there is a meter window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDatasetWriterRowsCopied(object sender, DatasetWriterRowsCopiedEventArgs e)
        {
            // The event carries the table name, so one handler serves every table.
            setTableDumpMeterLabel(e.TableName, e.RowsCopied);
        }

    }
}
