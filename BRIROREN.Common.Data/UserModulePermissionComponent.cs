/*
 * Reads and writes per-user permission rows in the UserModulePermission table through OLE DB,
 * keyed by UserId, and reports results in an ApiResponse. Each call uses a fresh Resp, a new
 * connection on the static connection string set by the constructor, and one command, and closes
 * the connection in finally. ReadRecord turns rows into ApplicationUserModulePermission objects,
 * and GetRecord also refreshes each one with SetCurrentPermission before returning it. No query
 * here filters on RowStatus, so rows of every status are read, updated and deleted alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using BRIROREN.Common.Interface;
using PaymentConversionTool;
using System.Reflection;

namespace BRIROREN.Common.Data
{
    public class UserModulePermissionComponent
    {
        #region properties
        /// <summary>
        /// Used by every method except GetRecordList, which reports errors through Resp.Errors
        /// instead.
        /// </summary>
        static readonly ILogger logger = new Logger(MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Static and overwritten by each constructor call, so all instances share the most recent
        /// value.
        /// </summary>
        private static string ConnStr = "";
        private static string TableName = "[UserModulePermission]";
        /// <summary>
        /// Replaced at the start of each public method, so it only ever describes the latest call.
        /// </summary>
        private ApiResponse Resp;
        #endregion

        #region constructor
        public UserModulePermissionComponent()
        {
            ConnStr = Utility.GetConnectionString();
        }
        #endregion

        #region GetRecordList
        /// <summary>
        /// Returns all rows sorted by UserId.
        /// </summary>
        public ApiResponse GetRecordList()
        {
            Resp = new ApiResponse();
            // Created outside the try, so an exception from the connection constructor reaches the
            // caller rather than Resp.
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string cmdText = string.Format("SELECT * FROM {0} ORDER BY UserId ASC", TableName);
                cmd.CommandText = cmdText;

                cmd.Connection = conn;
                DataTable table = new DataTable();
                OleDbDataAdapter adapter = new OleDbDataAdapter();
                adapter.SelectCommand = cmd;
                adapter.Fill(table);

                // Rows are mapped exactly as stored. Unlike GetRecord, this method does not call
                // SetCurrentPermission, so PermissionString is the stored text.
                List<ApplicationUserModulePermission> recs = new List<ApplicationUserModulePermission>();
                foreach (DataRow row in table.Rows)
                {
                    ApplicationUserModulePermission rec = ReadRecord(row);
                    recs.Add(rec);
                }

                Resp.Data = recs;
                Resp.Success = true;
            }
            catch (Exception err)
            {
                Resp.Success = false;
                Resp.Message = err.Message;
                // Errors gets the detailed messages; this method does not log.
                Resp.Errors=ApiResponse.GetDetailedErrorMessage(err).ToArray();
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }
            return Resp;
        }
        #endregion

        #region GetRecord
        /// <summary>
        /// Returns a list of the rows whose UserId equals _userId. Success becomes true only when
        /// at least one row matched. For an unknown user, Data holds an empty list and Success is
        /// left as the new response set it.
        /// </summary>
        public ApiResponse GetRecord(string _userId)
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string cmdText = string.Format("SELECT * FROM {0} WHERE UserId=@UserId", TableName);
                cmd.CommandText = cmdText;
                cmd.Parameters.AddWithValue("@UserId", _userId);

                cmd.Connection = conn;
                DataTable table = new DataTable();
                OleDbDataAdapter adapter = new OleDbDataAdapter();
                adapter.SelectCommand = cmd;
                adapter.Fill(table);

                List<ApplicationUserModulePermission> recs = new List<ApplicationUserModulePermission>();
                foreach (DataRow row in table.Rows)
                {
                    ApplicationUserModulePermission rec = ReadRecord(row);
                    rec.SetCurrentPermission();         //This refreshes the permission string based on the latest module permission
                    recs.Add(rec);
                }

                Resp.Data = recs;
                if (recs.Count > 0)
                {
                    Resp.Success = true;
                }
            }
            catch (Exception err)
            {
                Resp.Success = false;
                Resp.Message = err.Message;
                logger.LogException(err, MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }
            return Resp;
        }
        #endregion

        #region ReadRecord
        /// <summary>
        /// Reads columns by name. A missing column throws ArgumentException, which the caller's
        /// catch turns into Success false. Text columns holding NULL become empty text through
        /// DBNull.ToString.
        /// </summary>
        private static ApplicationUserModulePermission ReadRecord(DataRow row)
        {
            ApplicationUserModulePermission rec = new ApplicationUserModulePermission()
            {
                UserId = row["UserId"].ToString(),
                PermissionString = row["PermissionString"].ToString(),
                RowStatus = row["RowStatus"].ToString(),
                CreatedBy = row["CreatedBy"].ToString(),
                CreatedDate = Utility.GetDate(row["CreatedDate"]),
                UpdatedBy = row["UpdatedBy"].ToString(),
                UpdatedDate = Utility.GetDate(row["UpdatedDate"])
            };

            return rec;
        }
        #endregion

        #region AddRecord
        /// <summary>
        /// Inserts one row. The seven ? placeholders match the seven bracketed columns, and the
        /// parameters are added in that same order because OLE DB binds them by position.
        /// </summary>
        public ApiResponse AddRecord(ApplicationUserModulePermission _rec)
        {
            Resp = new ApiResponse();
            string fieldText = "[UserId], [PermissionString], [RowStatus], [CreatedDate], [CreatedBy], [UpdatedDate], [UpdatedBy]";
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string fmt = "INSERT INTO {0} ({1}) VALUES (?, ?, ?, ?, ?, ?, ?)";
                string cmdText = string.Format(fmt, TableName, fieldText);
                cmd.CommandText = cmdText;

                // UserId goes in as given; the other six values pass through Utility.NullString.
                cmd.Parameters.AddWithValue("@UserId", _rec.UserId);
                cmd.Parameters.AddWithValue("@PermissionString", Utility.NullString(_rec.PermissionString));
                cmd.Parameters.AddWithValue("@RowStatus", Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@CreatedDate", Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@CreatedBy", Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@UpdatedDate", Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@UpdatedBy", Utility.NullString(_rec.UpdatedBy));

                cmd.Connection = conn;
                int count = cmd.ExecuteNonQuery();
                // Any non-negative count, including 0, is reported as success.
                if (count >= 0)
                {
                    Resp.Data = "Record Inserted";
                    Resp.Success = true;
                }
                else if (count < 0)
                {
                    //should not be executed if executeNonQuery has no error
                    Resp.Data = "Error";
                }
            }
            catch (Exception err)
            {
                Resp.Success = false;
                Resp.Message = err.Message;
                logger.LogException(err, MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }
            return Resp;
        }
        #endregion

        #region UpdateRecord
        /// <summary>
        /// Updates every row with this UserId, including CreatedDate and CreatedBy, which are
        /// overwritten with _rec's values. Count shows how many rows changed; for example, two rows
        /// sharing the UserId give "2 Record Updated".
        /// </summary>
        public ApiResponse UpdateRecord(ApplicationUserModulePermission _rec)
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string fieldText = "PermissionString, RowStatus, CreatedDate, CreatedBy, UpdatedDate, UpdatedBy";
                string fields = Utility.GetSqlFormat(fieldText);
                string cmdText = string.Format("UPDATE {0} SET {1} Where UserId=@UserId", TableName, fields);
                cmd.CommandText = cmdText;

                cmd.Parameters.AddWithValue("@PermissionString", Utility.NullString(_rec.PermissionString));
                cmd.Parameters.AddWithValue("@RowStatus", Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@CreatedDate", Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@CreatedBy", Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@UpdatedDate", Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@UpdatedBy", Utility.NullString(_rec.UpdatedBy));
                // Added last because the WHERE clause follows the six SET placeholders from
                // GetSqlFormat, and binding is positional.
                cmd.Parameters.AddWithValue("@UserId", _rec.UserId);

                cmd.Connection = conn;
                int count = cmd.ExecuteNonQuery();
                if (count > 0)
                {
                    Resp.Data = count.ToString() + " Record Updated";
                    Resp.Success = true;
                }
                else if (count < 0)
                {
                    Resp.Data = "Error";
                }
                else if (count == 0)
                {
                    Resp.Data = "Record not found";
                }
            }
            catch (Exception err)
            {
                Resp.Success = false;
                Resp.Message = err.Message;
                logger.LogException(err, MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }
            return Resp;
        }
        #endregion

        #region DeleteRecord
        /// <summary>
        /// Deletes all rows with this UserId outright, whatever their RowStatus. When none match,
        /// Data is "Record not found" and Success is not set.
        /// </summary>
        public ApiResponse DeleteRecord(string _userId)
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string cmdText = string.Format("DELETE FROM {0} WHERE UserId=@UserId", TableName);
                cmd.CommandText = cmdText;
                cmd.Parameters.AddWithValue("@Id", _userId);

                cmd.Connection = conn;
                int count = cmd.ExecuteNonQuery();
                if (count > 0)
                {
                    Resp.Data = "Record Deleted " + count.ToString();
                    Resp.Success = true;
                }
                else if (count < 0)
                {
                    Resp.Data = "Error";
                }
                else if (count == 0)
                {
                    Resp.Data = "Record not found";
                }
            }
            catch (Exception err)
            {
                Resp.Success = false;
                Resp.Message = err.Message;
                logger.LogException(err, MethodInfo.GetCurrentMethod().Name);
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
