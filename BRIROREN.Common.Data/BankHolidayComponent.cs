/*
 * Reads and writes bank holiday rows in an OLE DB database table and wraps every outcome in an
 * ApiResponse instead of throwing. Each public method opens its own connection, runs one
 * parameterized command, and closes the connection in a finally block. The read methods fill a
 * DataTable, and SetRecord then turns each row into a BankHoliday through ReadRecord. Reads skip
 * rows whose RowStatus equals Globals.RowStatusDeleted, while DeleteRecord and DeleteAllRecord
 * remove rows outright. The connection string is held in a static field that the constructor sets,
 * so it must be constructed before any method runs.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Reflection;

using PaymentConversionTool;
using BRIROREN.Common.Interface;
using System.Data;

namespace BRIROREN.Common.Data
{
    /// <summary>
    /// Every public method assigns a new ApiResponse to the shared Resp field at its start and
    /// returns that object, so a response already handed back is not changed by later calls, though
    /// calls on one instance share the field while they run.
    /// </summary>
    public class BankHolidayComponent
    {
        private ApiResponse Resp;

        /// <summary>
        /// ConnStr is static, so each construction overwrites the connection string used by every
        /// instance of this class.
        /// </summary>
        public BankHolidayComponent()
        {
            ConnStr = Utility.GetConnectionString();
        }

        /// <summary>
        /// Returns every row not marked deleted, or an empty list when none match, ordered by
        /// HolidayDate and then by HolidayName for holidays that share a date.
        /// </summary>
        public ApiResponse GetRecordList()
        {
            Resp = new ApiResponse();
            var conn = new OleDbConnection(ConnStr);

            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                String sql = String.Format("SELECT * FROM {0} WHERE RowStatus <> @rowStatus ORDER BY HolidayDate ASC, HolidayName ASC", BankHolidayComponent.TableName);
                cmd.CommandText = sql;
                // The OLE DB provider binds parameters by position rather than by name, so this
                // single value fills the single placeholder in the WHERE clause.
                cmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);
                cmd.Connection = conn;

                DataTable dataTable = new DataTable();
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter();
                dataAdapter.SelectCommand = cmd;
                dataAdapter.Fill(dataTable);

                List<BankHoliday> data = SetRecord(dataTable);
                Resp.Data = data;
                Resp.Success = true;
            }
            catch (Exception ex)
            {
                // Unlike the other methods, this one does not log the exception and instead puts
                // the detailed error messages into Errors for the caller.
                Resp.Success = false;
                Resp.Message = ex.Message;
                Resp.Errors = ApiResponse.GetDetailedErrorMessage(ex).ToArray();
            }
            finally
            {
                // Open may throw before the connection opens, so Close runs only when the state
                // shows the connection is not already closed.
                if (conn.State != System.Data.ConnectionState.Closed) { conn.Close(); }
            }

            return Resp;
        }

        /// <summary>
        /// Looks up one row by its Id and returns it as a list, which holds one item on a match and
        /// is empty when the Id is missing or the row is marked deleted.
        /// </summary>
        public ApiResponse GetRecord(String _id)
        {
            Resp = new ApiResponse();
            var conn = new OleDbConnection(ConnStr);

            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                String sql = String.Format("SELECT * FROM {0} WHERE Id=@Id AND RowStatus <> @rowStatus", BankHolidayComponent.TableName);
                cmd.CommandText = sql;
                // Parameters are added in the order they appear in the SQL, Id first and then
                // rowStatus, because the provider matches them by position.
                cmd.Parameters.AddWithValue("@Id", _id);
                cmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);
                cmd.Connection = conn;

                DataTable dataTable = new DataTable();
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter();
                dataAdapter.SelectCommand = cmd;
                dataAdapter.Fill(dataTable);

                List<BankHoliday> data = SetRecord(dataTable);
                Resp.Data = data;
                Resp.Success = true;
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != System.Data.ConnectionState.Closed) { conn.Close(); }
            }

            return Resp;
        }

        /// <summary>
        /// Maps one DataRow onto a BankHoliday, reading columns by name, so each listed column must
        /// exist in the table or the indexer throws.
        /// </summary>
        private static BankHoliday ReadRecord(DataRow row)
        {
            DateTime holidayDate;
            // If the text does not parse, TryParse leaves holidayDate at DateTime.MinValue and no
            // error is raised, so such a row comes back with that minimum date.
            DateTime.TryParse(row["HolidayDate"].ToString(), out holidayDate);
            // Keeps only the date part, so a stored value with a time of day is compared and shown
            // as midnight of that day.
            DateTime dateTime = holidayDate.Date;

            // Convert.ToInt32 throws on a non-numeric Id, and the exception reaches the catch
            // block of whichever public method called SetRecord.
            return new BankHoliday()
            {
                Id = Convert.ToInt32(row["Id"].ToString()),
                HolidayName = row["HolidayName"].ToString(),
                HolidayDate = dateTime,
                ImportFileName = row["ImportFileName"].ToString(),
                ImportFileDate = Utility.GetDate(row["ImportFileDate"]),
                ImportBy = row["ImportBy"].ToString(),

                RowStatus = row["RowStatus"].ToString(),
                CreatedDate = Utility.GetDate(row["CreatedDate"]),
                CreatedBy = row["CreatedBy"].ToString(),
                UpdatedDate = Utility.GetDate(row["UpdatedDate"]),
                UpdatedBy = row["UpdatedBy"].ToString()
            };
        }

        /// <summary>
        /// Inserts one row from _rec without an Id column, so the database assigns the Id.
        /// </summary>
        public ApiResponse AddRecord(BankHoliday _rec)
        {
            string _holidayName = "HolidayName";
            string _holidayDate = "HolidayDate";
            string _importFileName = "ImportFileName";
            string _importFileDate = "ImportFileDate";
            string _importBy = "ImportBy";
            string _rowstatus = "RowStatus";
            string _createdDate = "CreatedDate";
            string _createdBy = "CreatedBy";
            string _updatedDate = "UpdatedDate";
            string _updatedBy = "UpdatedBy";

            string columnNamesNoId = _holidayName + ", " + _holidayDate + ", " + _importFileName + ", " + _importFileDate + ", " + _importBy + ", " + _rowstatus + ", " + _createdDate + ", " + _createdBy + ", " + _updatedDate + ", " + _updatedBy;
            // There are ten positional placeholders, one for each name in columnNamesNoId, and
            // they must stay equal in count to the parameters added below.
            string columnValuesNoId = "?, ?, ?, ?, ?, ?, ?, ?, ?, ?";

            var conn = new OleDbConnection(ConnStr);
            Resp = new ApiResponse();

            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string sqlformat = "INSERT INTO {0} ({1}) VALUES ({2})";
                string sql = String.Format(sqlformat, BankHolidayComponent.TableName, columnNamesNoId, columnValuesNoId);
                cmd.CommandText = sql;

                // The provider binds values by position, so the names given here are only labels,
                // and the ten AddWithValue calls must follow the column order of columnNamesNoId.
                cmd.Parameters.AddWithValue("@" + _holidayName, _rec.HolidayName);
                cmd.Parameters.AddWithValue("@" + _holidayDate, Utility.GetDate(_rec.HolidayDate));
                cmd.Parameters.AddWithValue("@" + _importFileName, Utility.NullString(_rec.ImportFileName));
                cmd.Parameters.AddWithValue("@" + _importFileDate, Utility.NullString(_rec.ImportFileDate));
                cmd.Parameters.AddWithValue("@" + _importBy, Utility.NullString(_rec.ImportBy));
                cmd.Parameters.AddWithValue("@" + _rowstatus, Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@" + _createdDate, Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@" + _createdBy, Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@" + _updatedDate, Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@" + _updatedBy, Utility.NullString(_rec.UpdatedBy));
                cmd.Connection = conn;

                int result = cmd.ExecuteNonQuery();
                // Any non-negative count, including zero, is reported as an inserted record.
                if (result >= 0)
                {
                    Resp.Data = "Record Inserted";
                    Resp.Success = true;
                }
                else if (result < 0)
                {
                    Resp.Data = "Error";
                }
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != System.Data.ConnectionState.Closed) { conn.Close(); }
            }

            return Resp;
        }

        /// <summary>
        /// Overwrites every non-Id column of the row whose ID equals _rec.Id with the values in
        /// _rec, including the created fields.
        /// </summary>
        public ApiResponse UpdateRecord(BankHoliday _rec)
        {
            string _holidayName = "HolidayName";
            string _holidayDate = "HolidayDate";
            string _importFileName = "ImportFileName";
            string _importFileDate = "ImportFileDate";
            string _importBy = "ImportBy";
            string _rowstatus = "RowStatus";
            string _createdDate = "CreatedDate";
            string _createdBy = "CreatedBy";
            string _updatedDate = "UpdatedDate";
            string _updatedBy = "UpdatedBy";

            string columnNamesNoId = _holidayName + ", " + _holidayDate + ", " + _importFileName + ", " + _importFileDate + ", " + _importBy + ", " + _rowstatus + ", " + _createdDate + ", " + _createdBy + ", " + _updatedDate + ", " + _updatedBy;

            var conn = new OleDbConnection(ConnStr);
            Resp = new ApiResponse();

            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // Builds the SET list from the same column string, so its columns appear in the
                // order the parameters are added below.
                string columnsAndValuesNoId = Utility.GetSqlFormat(columnNamesNoId);

                String sqlformat = "UPDATE {0} SET {1} Where ID=@Id";
                String sql = String.Format(sqlformat, BankHolidayComponent.TableName, columnsAndValuesNoId);
                cmd.CommandText = sql;

                cmd.Parameters.AddWithValue("@" + _holidayName, _rec.HolidayName);
                cmd.Parameters.AddWithValue("@" + _holidayDate, Utility.GetDate(_rec.HolidayDate));
                cmd.Parameters.AddWithValue("@" + _importFileName, Utility.NullString(_rec.ImportFileName));
                cmd.Parameters.AddWithValue("@" + _importFileDate, Utility.NullString(_rec.ImportFileDate));
                cmd.Parameters.AddWithValue("@" + _importBy, Utility.NullString(_rec.ImportBy));
                cmd.Parameters.AddWithValue("@" + _rowstatus, Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@" + _createdDate, Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@" + _createdBy, Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@" + _updatedDate, Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@" + _updatedBy, Utility.NullString(_rec.UpdatedBy));

                // Added last because the ID placeholder in the WHERE clause follows all the SET
                // placeholders, and positional binding would otherwise pair values with the wrong
                // columns.
                cmd.Parameters.AddWithValue("@Id", _rec.Id.ToString());
                cmd.Connection = conn;

                int result = cmd.ExecuteNonQuery();
                // The affected row count decides the outcome: one or more is success, zero means
                // no row had that ID, and Success is set to true only in the first case.
                if (result > 0)
                {
                    Resp.Data = result.ToString() + " Record Updated";
                    Resp.Success = true;
                }
                else if (result < 0)
                {
                    Resp.Data = "Error";
                }
                else if (result == 0)
                {
                    Resp.Data = "Record not found";
                }
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != System.Data.ConnectionState.Closed) { conn.Close(); }
            }

            return Resp;
        }

        /// <summary>
        /// Converts each row in table order and returns an empty list, not null, when the table has
        /// no rows.
        /// </summary>
        private List<BankHoliday> SetRecord(DataTable table)
        {
            List<BankHoliday> list = new List<BankHoliday>();

            foreach (DataRow row in table.Rows)
            {
                BankHoliday rec = BankHolidayComponent.ReadRecord(row);

                list.Add(rec);
            }

            return list;
        }

        /// <summary>
        /// Removes the row from the table itself rather than setting its RowStatus, so it cannot be
        /// read back afterward.
        /// </summary>
        public ApiResponse DeleteRecord(String _id)
        {
            Resp = new ApiResponse();
            var conn = new OleDbConnection(ConnStr);

            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                String sql = String.Format("DELETE FROM {0} WHERE Id=@Id", BankHolidayComponent.TableName);
                cmd.CommandText = sql;
                cmd.Parameters.AddWithValue("@Id", _id);
                cmd.Connection = conn;               

                int result = cmd.ExecuteNonQuery();

                // Success is set only when at least one row was removed; a missing Id leaves
                // "Record not found" in Data.
                if (result > 0)
                {
                    Resp.Data = "Record Deleted " + result.ToString();
                    Resp.Success = true;
                }
                else if (result < 0)
                {
                    Resp.Data = "Error";
                }
                else if (result == 0)
                {
                    Resp.Data = "Record not found";
                }
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != System.Data.ConnectionState.Closed) { conn.Close(); }
            }

            return Resp;
        }

        /// <summary>
        /// Removes every row regardless of RowStatus, then resets the Id numbering.
        /// </summary>
        public ApiResponse DeleteAllRecord()
        {
            Resp = new ApiResponse();
            var conn = new OleDbConnection(ConnStr);

            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                String sql = String.Format("DELETE from {0}", BankHolidayComponent.TableName);
                cmd.CommandText = sql;
                cmd.Connection = conn;

                int result = cmd.ExecuteNonQuery();

                if (result > 0)
                {
                    Resp.Data = "Records Deleted " + result.ToString();
                    Resp.Success = true;

                    // Changing ID to a plain number and then back to AUTOINCREMENT makes the next
                    // insert start numbering again from the seed. Both statements must run in this
                    // order. If either one throws, Success stays true, as the rows are already
                    // gone, and Message holds the error.
                    cmd.CommandText = String.Format("ALTER TABLE {0} ALTER COLUMN ID number", BankHolidayComponent.TableName);
                    result = cmd.ExecuteNonQuery();
                    cmd.CommandText = String.Format("ALTER TABLE {0} ALTER COLUMN ID AUTOINCREMENT", BankHolidayComponent.TableName);
                    result = cmd.ExecuteNonQuery();
                }
                else if (result < 0)
                {
                    // Here the outcome text goes into Message and Data stays unset, unlike
                    // DeleteRecord, which puts it in Data.
                    Resp.Message = "Error";
                }
                else if (result == 0)
                {
                    Resp.Message = "Record not found";
                }
            }
            catch (Exception ex)
            {
                // Data is set only after the DELETE has removed rows, so an exception from opening
                // the connection or from the DELETE gives false, and one from either ALTER gives
                // true.
                Resp.Success = Resp.Data != null;
                Resp.Message = ex.Message;
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != System.Data.ConnectionState.Closed) { conn.Close(); }
            }

            return Resp;
        }

        /// <summary>
        /// Returns the rows not marked deleted whose HolidayDate falls in the current year, with no
        /// ORDER BY, so rows come in whatever order the database returns.
        /// </summary>
        public ApiResponse GetCurrentYearHolidayRecords()
        {
            Resp = new ApiResponse();
            var conn = new OleDbConnection(ConnStr);

            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // Date() is evaluated by the database, so the current year is taken from the clock
                // of the machine running the database engine, not from this process.
                String sql = String.Format("SELECT * FROM {0} WHERE RowStatus <> @rowStatus AND Year([HolidayDate]) = Year(Date())", BankHolidayComponent.TableName);
                cmd.CommandText = sql;
                cmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);
                cmd.Connection = conn;

                DataTable dataTable = new DataTable();
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter();
                dataAdapter.SelectCommand = cmd;
                dataAdapter.Fill(dataTable);

                List<BankHoliday> data = SetRecord(dataTable);
                Resp.Data = data;
                Resp.Success = true;
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != System.Data.ConnectionState.Closed) { conn.Close(); }
            }

            return Resp;
        }

        // Props
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);

        // Props
        private static String ConnStr = "";
        /// <summary>
        /// The brackets quote the name for the database, and the value is formatted straight into
        /// each SQL string, while record values always go through parameters.
        /// </summary>
        private static String TableName = "[BankHoliday]";
    }
}
