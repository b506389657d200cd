/*
 * Reads and writes rows of the [UserPermission] table over OLE DB, keyed by UserId, and wraps each
 * outcome in an ApiResponse. The constructor stores the connection string in a static field shared
 * by all instances. Every public method opens its own connection, runs one statement and closes
 * the connection in finally. ReadRecord maps rows into ApplicationUserPermission objects, and
 * GetRecord also calls SetCurrentPermission on each one before returning it. Exceptions are caught
 * inside each method, so callers read Success, Message and Data rather than catching.
 */
using BRIROREN.Common.Interface;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Reflection;

namespace BRIROREN.Common.Data
{
    public class UserPermissionComponent
    {
        /// <summary>
        /// Used by the catch blocks of every public method except GetRecordList, which fills Errors
        /// instead.
        /// </summary>
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Replaced with a new ApiResponse at the start of each public method, so it holds only the
        /// latest call's outcome on this instance.
        /// </summary>
        private ApiResponse Resp;
        /// <summary>
        /// Static, so constructing any instance rewrites the connection string for all of them. It
        /// is empty until the first construction.
        /// </summary>
        private static string ConnStr = "";
        private static string TableName = "[UserPermission]";

        public UserPermissionComponent()
        {
            ConnStr = PaymentConversionTool.Utility.GetConnectionString();
        }

        #region public methods
        /// <summary>
        /// Returns all rows ordered by UserId. Unlike GetRecord, Success is set true whenever the
        /// query completes, even when the table is empty.
        /// </summary>
        public ApiResponse GetRecordList()
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string sql = string.Format("SELECT * FROM {0} ORDER BY UserId ASC", TableName);

                cmd.CommandText = sql;
                cmd.Connection = conn;

                var dataTable = new DataTable();
                OleDbDataAdapter da = new OleDbDataAdapter();
                da.SelectCommand = cmd;
                // Fill loads the whole result set into memory before any row is mapped.
                da.Fill(dataTable);

                List<ApplicationUserPermission> list = new List<ApplicationUserPermission>();
                
                foreach (DataRow row in dataTable.Rows)
                {
                    // Rows from this list do not get SetCurrentPermission, unlike the rows
                    // returned by GetRecord.
                    ApplicationUserPermission rec = ReadRecord(row);
                    list.Add(rec);
                }

                Resp.Data = list;                
                Resp.Success = true;
            }
            catch (System.Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                // This catch fills Errors with detailed messages and does not log.
                Resp.Errors = ApiResponse.GetDetailedErrorMessage(ex).ToArray();
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }
            return Resp;
        }

        /// <summary>
        /// Returns a list of every row whose UserId equals _userId, each with SetCurrentPermission
        /// already applied. Success is set true only when at least one row matched, and otherwise
        /// stays as the new ApiResponse set it.
        /// </summary>
        public ApiResponse GetRecord(string _userId)
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string sql = string.Format("SELECT * FROM {0} WHERE UserId=@UserId", TableName);

                cmd.CommandText = sql;
                cmd.Parameters.AddWithValue("@UserId", _userId);

                cmd.Connection = conn;

                var dataTable = new DataTable();
                OleDbDataAdapter da = new OleDbDataAdapter();
                da.SelectCommand = cmd;
                da.Fill(dataTable);

                List<ApplicationUserPermission> list = new List<ApplicationUserPermission>();

                foreach (DataRow row in dataTable.Rows)
                {
                    ApplicationUserPermission rec = ReadRecord(row);
                    // Called after ReadRecord has filled PermissionString, so the method sees the
                    // stored value.
                    rec.SetCurrentPermission();
                    list.Add(rec);
                }

                Resp.Data = list;

                if (list.Count > 0)
                {
                    Resp.Success = true;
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
        /// Maps seven columns by name, and throws ArgumentException if one is missing. No field is
        /// parsed as a number, so DBNull text columns simply become empty strings. The date columns
        /// go to GetDate as raw objects.
        /// </summary>
        private static ApplicationUserPermission ReadRecord(DataRow row)
        {
            ApplicationUserPermission rec = new ApplicationUserPermission();
            rec.UserId = row["UserId"].ToString();
            rec.PermissionString = row["PermissionString"].ToString();            
            rec.RowStatus = row["RowStatus"].ToString();
            rec.CreatedBy = row["CreatedBy"].ToString();
            rec.CreatedDate = PaymentConversionTool.Utility.GetDate(row["CreatedDate"]);
            rec.UpdatedBy = row["UpdatedBy"].ToString();
            rec.UpdatedDate = PaymentConversionTool.Utility.GetDate(row["UpdatedDate"]);
            return rec;
        }

        /// <summary>
        /// Add record to UserPermission table
        /// </summary>
        public ApiResponse AddRecord(ApplicationUserPermission _rec)
        {
            Resp = new ApiResponse();

            // The column order must match the seven ? placeholders and the order of the
            // AddWithValue calls, since OleDbCommand binds by position.
            string cols = "[UserId], " +
                "[PermissionString], " +
                "[RowStatus], " +
                "[CreatedDate], " +
                "[CreatedBy], " +
                "[UpdatedDate], " +
                "[UpdatedBy]";

            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string template = "INSERT INTO {0} ({1}) VALUES (?, ?, ?, ?, ?, ?, ?)";

                string sql = string.Format(template, TableName, cols);

                cmd.CommandText = sql;
                // UserId goes in unchanged, while the other text fields pass through
                // Utility.NullString first.
                cmd.Parameters.AddWithValue("@UserId", _rec.UserId);
                cmd.Parameters.AddWithValue("@PermissionString", PaymentConversionTool.Utility.NullString(_rec.PermissionString));
                cmd.Parameters.AddWithValue("@RowStatus", PaymentConversionTool.Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@CreatedDate", PaymentConversionTool.Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@CreatedBy", PaymentConversionTool.Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@UpdatedDate", PaymentConversionTool.Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@UpdatedBy", PaymentConversionTool.Utility.NullString(_rec.UpdatedBy));


                cmd.Connection = conn;
                int result = cmd.ExecuteNonQuery();
                // A count of zero or more counts as inserted and sets Success true. A negative
                // count sets Data to "Error" and leaves Success as it was.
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
        /// UserId serves only as the match key and is not in the SET list. The six listed columns,
        /// CreatedDate and CreatedBy included, are overwritten on every row with that UserId.
        /// </summary>
        public ApiResponse UpdateRecord(ApplicationUserPermission _rec)
        {
            Resp = new ApiResponse();
            
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                var cols = "PermissionString, " +
                "RowStatus, " +
                "CreatedDate, " +
                "CreatedBy, " +
                "UpdatedDate, " +
                "UpdatedBy";

                // GetSqlFormat turns the column list into the text after SET. That text is spliced
                // in unchanged.
                var sqlFormat = PaymentConversionTool.Utility.GetSqlFormat(cols);
                
                var sql = string.Format("UPDATE {0} SET {1} Where UserId=@UserId", TableName, sqlFormat);

                cmd.CommandText = sql;

                // These six calls follow the column order in cols, so each value binds to its own
                // column's placeholder.
                cmd.Parameters.AddWithValue("@PermissionString", PaymentConversionTool.Utility.NullString(_rec.PermissionString));
                cmd.Parameters.AddWithValue("@RowStatus", PaymentConversionTool.Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@CreatedDate", PaymentConversionTool.Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@CreatedBy", PaymentConversionTool.Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@UpdatedDate", PaymentConversionTool.Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@UpdatedBy", PaymentConversionTool.Utility.NullString(_rec.UpdatedBy));                
                // Added last to fill the WHERE placeholder, which comes after all the SET
                // placeholders.
                cmd.Parameters.AddWithValue("@UserId", _rec.UserId);

                cmd.Connection = conn;

                int result = cmd.ExecuteNonQuery();
                // For example, two matching rows give "2 Record Updated", and zero rows give
                // "Record not found" without setting Success.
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
        /// Deletes every row for _userId. Data reports the count, for example "Record Deleted 3",
        /// or "Record not found" when nothing matched.
        /// </summary>
        public ApiResponse DeleteRecord(string _userId)
        {
            Resp = new ApiResponse();

            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string sql = string.Format("DELETE FROM {0} WHERE UserId=@UserId", TableName);

                cmd.CommandText = sql;
                // OleDbCommand binds parameters by position, not by name, so this single value
                // fills the single placeholder regardless of the name given here.
                cmd.Parameters.AddWithValue("@Id", _userId);

                cmd.Connection = conn;

                int result = cmd.ExecuteNonQuery();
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

        #endregion
    }
}
