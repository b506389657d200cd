/*
 * Reads and writes rows of the [UserRPPPermission] table over OLE DB, keyed by UserId, and reports
 * each outcome through an ApiResponse. A static connection string, set by the constructor and
 * shared by all instances, is used by each public method. Each method opens its own connection,
 * runs one statement and closes it in finally. ReadRecord maps rows to
 * ApplicationUserRppPermission, and GetRecord applies SetCurrentPermission to each mapped record.
 * Exceptions never leave these methods; they are turned into Success false and a Message.
 */
using BRIROREN.Common.Interface;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Reflection;

namespace BRIROREN.Common.Data
{
    public class UserRppPermissionComponent
    {
        /// <summary>
        /// Written to by every public method's catch block except GetRecordList's, which fills
        /// Errors instead.
        /// </summary>
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Each public method replaces this on entry, so its contents reflect only the latest call
        /// on this instance.
        /// </summary>
        private ApiResponse Resp;
        /// <summary>
        /// Static and rewritten by every constructor call, so all instances share one value. It
        /// stays empty until an instance is built.
        /// </summary>
        private static string ConnStr = "";
        /// <summary>
        /// Bracket-quoted name that string.Format splices into each statement.
        /// </summary>
        private static string TableName = "[UserRPPPermission]";

        public UserRppPermissionComponent()
        {
            ConnStr = PaymentConversionTool.Utility.GetConnectionString();
        }

        #region public methods
        /// <summary>
        /// Returns all rows ordered by UserId, and sets Success true whenever the query completes,
        /// even for an empty table. Records here are not passed through SetCurrentPermission.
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
                // Fill pulls every row into memory before any mapping takes place.
                da.Fill(dataTable);

                List<ApplicationUserRppPermission> list = new List<ApplicationUserRppPermission>();
                
                foreach (DataRow row in dataTable.Rows)
                {
                    ApplicationUserRppPermission rec = ReadRecord(row);
                    list.Add(rec);
                }

                Resp.Data = list;                
                Resp.Success = true;
            }
            catch (System.Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                // Detailed messages go into Errors, and nothing is logged here.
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
        /// Looks up all rows whose UserId equals _userId. Success is set true only when at least one
        /// row matches. On no match, Data is an empty list and Success is left as the new response
        /// set it.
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

                List<ApplicationUserRppPermission> list = new List<ApplicationUserRppPermission>();

                foreach (DataRow row in dataTable.Rows)
                {
                    ApplicationUserRppPermission rec = ReadRecord(row);
                    // Applied only after ReadRecord has filled PermissionString, which this call
                    // works from.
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
                // The method name is logged with the exception, and Errors stays unset.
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
        /// Maps seven columns by name and throws ArgumentException if one is missing. DBNull text
        /// values become empty strings through DBNull.ToString(). The dates are handed to GetDate
        /// as raw column objects.
        /// </summary>
        private static ApplicationUserRppPermission ReadRecord(DataRow row)
        {
            ApplicationUserRppPermission rec = new ApplicationUserRppPermission();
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
        /// Add record to UserRPPPermission table
        /// </summary>
        public ApiResponse AddRecord(ApplicationUserRppPermission _rec)
        {
            Resp = new ApiResponse();

            // The order here must match both the seven ? placeholders and the order of the
            // AddWithValue calls, because OleDbCommand binds by position.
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
                // UserId is passed as given, while the remaining text fields go through
                // Utility.NullString.
                cmd.Parameters.AddWithValue("@UserId", _rec.UserId);
                cmd.Parameters.AddWithValue("@PermissionString", PaymentConversionTool.Utility.NullString(_rec.PermissionString));
                cmd.Parameters.AddWithValue("@RowStatus", PaymentConversionTool.Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@CreatedDate", PaymentConversionTool.Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@CreatedBy", PaymentConversionTool.Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@UpdatedDate", PaymentConversionTool.Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@UpdatedBy", PaymentConversionTool.Utility.NullString(_rec.UpdatedBy));


                cmd.Connection = conn;
                int result = cmd.ExecuteNonQuery();
                // Any non-negative count, including 0, is reported as inserted with Success true.
                // A negative count sets Data to "Error" without touching Success.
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
        /// Matches rows on UserId, which is not itself updated. All six listed columns are
        /// overwritten, so the caller must supply the existing CreatedDate and CreatedBy to keep
        /// them.
        /// </summary>
        public ApiResponse UpdateRecord(ApplicationUserRppPermission _rec)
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

                // GetSqlFormat builds the SET text from the column list, and that text goes into
                // the statement unchanged.
                var sqlFormat = PaymentConversionTool.Utility.GetSqlFormat(cols);
                
                var sql = string.Format("UPDATE {0} SET {1} Where UserId=@UserId", TableName, sqlFormat);

                cmd.CommandText = sql;

                // Added in the same order as cols so each value lands on its own column's
                // placeholder.
                cmd.Parameters.AddWithValue("@PermissionString", PaymentConversionTool.Utility.NullString(_rec.PermissionString));
                cmd.Parameters.AddWithValue("@RowStatus", PaymentConversionTool.Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@CreatedDate", PaymentConversionTool.Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@CreatedBy", PaymentConversionTool.Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@UpdatedDate", PaymentConversionTool.Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@UpdatedBy", PaymentConversionTool.Utility.NullString(_rec.UpdatedBy));                
                // Added last because the WHERE placeholder follows all the SET placeholders.
                cmd.Parameters.AddWithValue("@UserId", _rec.UserId);

                cmd.Connection = conn;

                int result = cmd.ExecuteNonQuery();
                // The count selects the message, for example 1 row gives "1 Record Updated" and 0
                // rows give "Record not found" with Success left unset.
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
        /// Removes all rows for _userId. Data is "Record Deleted" followed by the count, or "Record
        /// not found" when none matched.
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
                // Parameters bind by position in OleDbCommand, so this one value fills the only
                // placeholder whatever name it is given.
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
