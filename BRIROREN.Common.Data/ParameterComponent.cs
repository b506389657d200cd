/*
 * Reads and writes rows of the [Parameter] table over OLE DB, and reports every outcome through an
 * ApiResponse instead of throwing. The constructor puts the connection string in a static field
 * that all instances share. Each public method then opens its own connection, runs one statement,
 * fills Resp and closes the connection in a finally block. Both read methods turn each DataRow
 * into an ApplicationParameter through ReadRecord. Insert, update and delete pick the message in
 * Data from the row count that ExecuteNonQuery returns, and callers check Success and Message
 * rather than catching exceptions.
 */
using BRIROREN.Common.Interface;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;

namespace BRIROREN.Common.Data
{
    public class ParameterComponent
    {
        /// <summary>
        /// Created once for the type. The catch blocks of GetRecord, AddRecord, UpdateRecord and
        /// DeleteRecord write to it, while GetRecordList puts its details in Errors instead.
        /// </summary>
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Each public method replaces this with a new ApiResponse on entry and returns it at the
        /// end, so it holds only the outcome of the latest call on this instance.
        /// </summary>
        private ApiResponse Resp;
        /// <summary>
        /// Static, so the value set by the most recent constructor call is the one every instance
        /// uses. It stays empty until a ParameterComponent has been constructed.
        /// </summary>
        private static string ConnStr = "";
        /// <summary>
        /// The brackets quote the table name, which string.Format splices into every statement
        /// below.
        /// </summary>
        private static string TableName = "[Parameter]";

        public ParameterComponent()
        {
            // Runs on every construction, so each new instance rewrites the shared static ConnStr.
            ConnStr = PaymentConversionTool.Utility.GetConnectionString();
        }

        /// <summary>
        /// Returns every row, sorted by GroupName and then KeyName, as a List of
        /// ApplicationParameter in Data. Success becomes true only when at least one row came back.
        /// An empty table leaves Data as an empty list and Success as the new ApiResponse set it.
        /// </summary>
        public ApiResponse GetRecordList()
        {
            Resp = new ApiResponse();
            using (OleDbConnection conn = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand cmd = conn.CreateCommand();
                    conn.Open();

                    string sql = string.Format("SELECT * FROM {0} ORDER BY GroupName ASC, KeyName ASC", TableName);

                    cmd.CommandText = sql;
                    cmd.Connection = conn;

                    var dataTable = new DataTable();
                    OleDbDataAdapter da = new OleDbDataAdapter();
                    da.SelectCommand = cmd;
                    // Fill loads the whole result into memory before any row is converted.
                    da.Fill(dataTable);

                    List<ApplicationParameter> list = new List<ApplicationParameter>();

                    // If ReadRecord throws on any row, control jumps to the catch before Data is
                    // assigned, so no partial list is returned.
                    foreach (DataRow row in dataTable.Rows)
                    {
                        ApplicationParameter rec = ReadRecord(row);
                        list.Add(rec);
                    }

                    Resp.Data = list;

                    // An empty result is not treated as success here, although the query itself
                    // worked.
                    if (list.Count > 0)
                        Resp.Success = true;
                }
                catch (System.Exception ex)
                {
                    Resp.Success = false;
                    Resp.Message = ex.Message;
                    Resp.Errors = ApiResponse.GetDetailedErrorMessage(ex).ToArray();
                }
                finally
                {
                    // The connection is closed here even when an exception was caught; the using
                    // block then disposes it.
                    if (conn.State != ConnectionState.Closed)
                        conn.Close();
                }
            }
            return Resp;
        }

        /// <summary>
        /// Selects the rows whose Id equals _id, which is passed as a string parameter. Data is
        /// always a list, even for one match, and Success is set true only when the list is
        /// non-empty.
        /// </summary>
        public ApiResponse GetRecord(string _id)
        {
            Resp = new ApiResponse();
            using (OleDbConnection conn = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand cmd = conn.CreateCommand();
                    conn.Open();

                    string sql = string.Format("SELECT * FROM {0} WHERE Id=@Id", TableName);

                    cmd.CommandText = sql;
                    // The value is bound through a parameter rather than spliced into the SQL
                    // text.
                    cmd.Parameters.AddWithValue("@Id", _id);
                    cmd.Connection = conn;

                    var dataTable = new DataTable();
                    OleDbDataAdapter da = new OleDbDataAdapter();
                    da.SelectCommand = cmd;
                    da.Fill(dataTable);

                    List<ApplicationParameter> list = new List<ApplicationParameter>();

                    foreach (DataRow row in dataTable.Rows)
                    {
                        ApplicationParameter rec = ReadRecord(row);
                        list.Add(rec);
                    }

                    Resp.Data = list;

                    if (list.Count > 0)
                        Resp.Success = true;
                }
                catch (System.Exception ex)
                {
                    Resp.Success = false;
                    Resp.Message = ex.Message;
                    // The current method's name goes to the log with the exception, but Errors is
                    // left unset.
                    logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                }
                finally
                {
                    if (conn.State != ConnectionState.Closed)
                        conn.Close();
                }
            }

            return Resp;
        }

        /// <summary>
        /// Maps one row to an ApplicationParameter by column name, and throws ArgumentException if
        /// a column is missing. DBNull text columns become empty strings, because DBNull.ToString()
        /// returns "". A DBNull Id throws FormatException, since Convert.ToInt32("") cannot parse,
        /// and the caller's catch handles it.
        /// </summary>
        private static ApplicationParameter ReadRecord(DataRow row)
        {
            ApplicationParameter rec = new ApplicationParameter();
            rec.Id = Convert.ToInt32(row["Id"].ToString());
            rec.GroupName = row["GroupName"].ToString();
            rec.KeyName = row["KeyName"].ToString();
            rec.Value = row["Value"].ToString();
            // SortIndex is read as text and handed to Utility.GetInteger rather than converted
            // directly.
            rec.SortIndex = PaymentConversionTool.Utility.GetInteger(row["SortIndex"].ToString());
            rec.Comment = row["Comment"].ToString();
            rec.RowStatus = row["RowStatus"].ToString();
            rec.CreatedBy = row["CreatedBy"].ToString();
            // The raw column object, not its string form, is passed to GetDate, so DBNull reaches
            // GetDate unchanged.
            rec.CreatedDate = PaymentConversionTool.Utility.GetDate(row["CreatedDate"]);
            rec.UpdatedBy = row["UpdatedBy"].ToString();
            rec.UpdatedDate = PaymentConversionTool.Utility.GetDate(row["UpdatedDate"]);
            return rec;
        }

        /// <summary>
        /// Add record to Parameter table
        /// </summary>
        public ApiResponse AddRecord(ApplicationParameter _rec)
        {
            Resp = new ApiResponse();

            // The order of these ten columns must match both the ten ? placeholders and the order
            // of the AddWithValue calls. OleDbCommand binds parameters by position, not by name.
            string cols = "[GroupName], " +
                "[KeyName], " +
                "[Value], " +
                "[SortIndex], " +
                "[Comment], " +
                "[RowStatus], " +
                "[CreatedDate], " +
                "[CreatedBy], " +
                "[UpdatedDate], " +
                "[UpdatedBy]";

            // Not wrapped in using. The finally block below is what closes it.
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // Ten ? placeholders, one for each column listed in cols.
                string template = "INSERT INTO {0} ({1}) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                string sql = string.Format(template, TableName, cols);

                cmd.CommandText = sql;
                // GroupName goes in as given, while the other text fields first pass through
                // Utility.NullString.
                cmd.Parameters.AddWithValue("@GroupName", _rec.GroupName);
                cmd.Parameters.AddWithValue("@KeyName", PaymentConversionTool.Utility.NullString(_rec.KeyName));
                cmd.Parameters.AddWithValue("@Value", PaymentConversionTool.Utility.NullString(_rec.Value));
                // SortIndex is passed through GetInteger on insert, whereas UpdateRecord passes it
                // through NullString.
                cmd.Parameters.AddWithValue("@SortIndex", PaymentConversionTool.Utility.GetInteger(_rec.SortIndex));
                cmd.Parameters.AddWithValue("@Comment", PaymentConversionTool.Utility.NullString(_rec.Comment));
                cmd.Parameters.AddWithValue("@RowStatus", PaymentConversionTool.Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@CreatedDate", PaymentConversionTool.Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@CreatedBy", PaymentConversionTool.Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@UpdatedDate", PaymentConversionTool.Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@UpdatedBy", PaymentConversionTool.Utility.NullString(_rec.UpdatedBy));


                cmd.Connection = conn;
                int result = cmd.ExecuteNonQuery();
                // Any count of zero or more, including 0, is reported as "Record Inserted" with
                // Success true. A negative count sets Data to "Error" and leaves Success
                // untouched.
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
            catch (System.Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }

            return Resp;
        }


        /// <summary>
        /// Overwrites all ten listed columns, CreatedDate and CreatedBy included, on the rows whose
        /// ID equals _rec.Id. The record's current values must therefore all be supplied, not only
        /// the changed ones.
        /// </summary>
        public ApiResponse UpdateRecord(ApplicationParameter _rec)
        {
            Resp = new ApiResponse();

            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // The order here must match the order of the AddWithValue calls below, because
                // parameters bind by position.
                var cols = "GroupName, " +
                "KeyName, " +
                "Value, " +
                "SortIndex, " +
                "Comment, " +
                "RowStatus, " +
                "CreatedDate, " +
                "CreatedBy, " +
                "UpdatedDate, " +
                "UpdatedBy";

                // GetSqlFormat builds the text that follows SET from this column list, and it is
                // spliced into the statement as is.
                var sqlFormat = PaymentConversionTool.Utility.GetSqlFormat(cols);

                var sql = string.Format("UPDATE {0} SET {1} Where ID=@Id", TableName, sqlFormat);

                cmd.CommandText = sql;

                // Added in the same order as cols, so each value fills the placeholder for its own
                // column.
                cmd.Parameters.AddWithValue("@GroupName", _rec.GroupName);
                cmd.Parameters.AddWithValue("@KeyName", PaymentConversionTool.Utility.NullString(_rec.KeyName));
                cmd.Parameters.AddWithValue("@Value", PaymentConversionTool.Utility.NullString(_rec.Value));
                cmd.Parameters.AddWithValue("@SortIndex", PaymentConversionTool.Utility.NullString(_rec.SortIndex));
                cmd.Parameters.AddWithValue("@Comment", PaymentConversionTool.Utility.NullString(_rec.Comment));
                cmd.Parameters.AddWithValue("@RowStatus", PaymentConversionTool.Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@CreatedDate", PaymentConversionTool.Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@CreatedBy", PaymentConversionTool.Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@UpdatedDate", PaymentConversionTool.Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@UpdatedBy", PaymentConversionTool.Utility.NullString(_rec.UpdatedBy));
                
                // Added last because its placeholder sits in the WHERE clause, after every
                // placeholder in the SET list.
                cmd.Parameters.AddWithValue("@Id", _rec.Id.ToString());

                cmd.Connection = conn;

                int result = cmd.ExecuteNonQuery();
                // The count picks the message. For example, 1 row gives "1 Record Updated" with
                // Success true, and 0 rows gives "Record not found" with Success untouched.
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
            catch (System.Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }
            return Resp;
        }

        /// <summary>
        /// Deletes every row whose Id equals _id and reports how many went. When nothing matched,
        /// Data is "Record not found" and Success is not set true.
        /// </summary>
        public ApiResponse DeleteRecord(string _id)
        {
            Resp = new ApiResponse();

            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string sql = string.Format("DELETE FROM {0} WHERE Id=@Id", TableName);

                cmd.CommandText = sql;
                cmd.Parameters.AddWithValue("@Id", _id);

                cmd.Connection = conn;

                int result = cmd.ExecuteNonQuery();
                if (result > 0)
                {
                    // For example, one deleted row gives "Record Deleted 1".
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
            catch (System.Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }
            return Resp;
        }
    }
}
