/*
 * Reads, searches, inserts into and empties the [AuditLog] table of an OLE DB database, turning
 * each row into an AuditLog object. Every public method opens its own connection with the string
 * loaded by the constructor, runs its command, and returns a fresh ApiResponse that it also keeps
 * in Resp. Reads fill a DataTable, map it row by row through ReadRecord with the newest
 * CreatedDate first, and report failures in Message and Errors. The insert and the full delete log
 * their exceptions instead, and the delete also restarts the Id counter once rows have been
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Reflection;

using BRIROREN.Common.Interface;

namespace BRIROREN.Common.Data
{
    /// <summary>
    /// Summary description for AuditComponent
    /// </summary>
    public class AuditComponent
    {
        /// <summary>
        /// Holds the response of the latest call; each public method replaces it with a new
        /// ApiResponse before doing any work and returns that same object.
        /// </summary>
        private ApiResponse Resp;

        // for logging
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Auditlog table name
        /// </summary>
        private string TableName = "[AuditLog]";

        /// <summary>
        /// connection string
        /// </summary>
        private string ConnStr = "";

        /// <summary>
        /// Summary description for AuditComponent
        /// </summary>
        public AuditComponent()
        {
            // Read once per instance; each method opens a new connection with this string rather
            // than keeping one open between calls.
            this.ConnStr = PaymentConversionTool.Utility.GetConnectionString();
        }

        #region AuditLog
        /// <summary>
        /// This method is use to Get All AuditLog Record
        /// </summary>
        /// <returns>Returns ApiResponse which will contain the List of Audit Logs</returns>
        public ApiResponse GetRecords()
        {
            Resp = new ApiResponse();

            // The Close inside the try covers the normal path. The finally closes again only if
            // the connection is still open, so an exception after Open also releases it, and the
            // using block disposes it at the end.
            using (OleDbConnection Conn = new OleDbConnection(this.ConnStr))
            {
                try
                {
                    OleDbCommand Cmd = Conn.CreateCommand();
                    Conn.Open();
                    // No row limit: every audit row is loaded, newest first. A call written as
                    // GetRecords() with no argument binds to this overload, because C# prefers the
                    // candidate that needs no default value filled in. Passing a number selects
                    // the limited overload below.
                    string sql = string.Format("SELECT * FROM {0} ORDER BY CreatedDate DESC", TableName);
                    Cmd.CommandText = sql;
                    Cmd.Connection = Conn;

                    DataTable dt = new DataTable();
                    OleDbDataAdapter da = new OleDbDataAdapter();
                    da.SelectCommand = Cmd;
                    // Fill runs the query on the connection opened above and leaves the rows in
                    // dt, which the loop then maps in memory.
                    da.Fill(dt);

                    List<AuditLog> _lst = new List<AuditLog>();

                    // Populate the data
                    foreach (DataRow dr in dt.Rows)
                    {
                        // ReadRecord throws when a row's Id is not numeric text. That jumps to the
                        // catch, so one bad row fails the whole list rather than being skipped.
                        AuditLog _rec = AuditComponent.ReadRecord(dr);
                        _lst.Add(_rec);
                    }

                    Resp.Data = _lst;
                    Resp.Success = true;
                    Conn.Close();
                }
                catch (Exception e)
                {
                    // Read failures carry the message, plus the detail from
                    // GetDetailedErrorMessage in Errors. Nothing is logged here, unlike in the
                    // write methods.
                    Resp.Success = false;
                    Resp.Message = e.Message;
                    Resp.Errors = ApiResponse.GetDetailedErrorMessage(e).ToArray();
                }
                finally
                {
                    if (Conn.State != ConnectionState.Closed)
                    {
                        Conn.Close();
                    }
                }
            }
            return Resp;
        }

        /// <summary>
        /// This method is use to Get All AuditLog Record
        /// </summary>
        /// <returns>Returns ApiResponse which will contain the List of Audit Logs</returns>
        public ApiResponse GetRecords(int count = 500)
        {
            Resp = new ApiResponse();

            using (OleDbConnection Conn = new OleDbConnection(this.ConnStr))
            {
                try
                {
                    OleDbCommand Cmd = Conn.CreateCommand();
                    Conn.Open();
                    // count is an int formatted straight into TOP. For example, count = 50 gives
                    // SELECT TOP 50 * FROM [AuditLog] ORDER BY CreatedDate DESC, which returns the
                    // 50 newest rows.
                    string sql = string.Format("SELECT TOP {0} * FROM {1} ORDER BY CreatedDate DESC", count, TableName);
                    Cmd.CommandText = sql;
                    Cmd.Connection = Conn;

                    DataTable dt = new DataTable();
                    OleDbDataAdapter da = new OleDbDataAdapter();
                    da.SelectCommand = Cmd;
                    da.Fill(dt);

                    List<AuditLog> _lst = new List<AuditLog>();

                    foreach (DataRow dr in dt.Rows)
                    {
                        AuditLog _rec = AuditComponent.ReadRecord(dr);
                        _lst.Add(_rec);
                    }

                    Resp.Data = _lst;
                    Resp.Success = true;
                    Conn.Close();
                }
                catch (Exception e)
                {
                    Resp.Success = false;
                    Resp.Message = e.Message;
                    Resp.Errors = ApiResponse.GetDetailedErrorMessage(e).ToArray();
                }
                finally
                {
                    if (Conn.State != ConnectionState.Closed)
                    {
                        Conn.Close();
                    }
                }
            }
            return Resp;
        }

        /// <summary>
        /// This method is use to search the Audit-Log
        /// </summary>
        /// <returns>Returns ApiResponse which will contain all audit-logs</returns>
        public ApiResponse SearchRecords(string searchtext, int count = 500)
        {
            Resp = new ApiResponse();

            using (OleDbConnection Conn = new OleDbConnection(this.ConnStr))
            {
                try
                {
                    OleDbCommand Cmd = Conn.CreateCommand();
                    Conn.Open();
                    string sql = string.Format(
                        "SELECT TOP {0} * FROM {1} WHERE [Action] like @srch OR [CreatedBy] like @srch OR [Module] like @srch OR [Description] like @srch ORDER BY CreatedDate DESC ",
                        count, TableName);
                    Cmd.CommandText = sql;
                    // The text is wrapped for a contains match against Action, CreatedBy, Module
                    // and Description. For example, abc becomes %abc%, and a null or empty search
                    // becomes %%.
                    Cmd.Parameters.AddWithValue("@srch", "%" + searchtext + "%");
                    Cmd.Connection = Conn;

                    DataTable dt = new DataTable();
                    OleDbDataAdapter da = new OleDbDataAdapter();
                    da.SelectCommand = Cmd;
                    da.Fill(dt);

                    List<AuditLog> _lst = new List<AuditLog>();

                    foreach (DataRow dr in dt.Rows)
                    {
                        AuditLog _rec = AuditComponent.ReadRecord(dr);
                        _lst.Add(_rec);
                    }

                    Resp.Data = _lst;
                    // Success is set only when at least one row matched. With no match, Data still
                    // holds the empty list and Success keeps whatever value a new ApiResponse
                    // starts with.
                    if (_lst.Count > 0)
                        Resp.Success = true;

                    Conn.Close();
                }
                catch (Exception e)
                {
                    Resp.Success = false;
                    Resp.Message = e.Message;
                    Resp.Errors = ApiResponse.GetDetailedErrorMessage(e).ToArray();
                }
                finally
                {
                    if (Conn.State != ConnectionState.Closed)
                    {
                        Conn.Close();
                    }
                }
            }
            return Resp;
        }

        /// <summary>
        /// This is a utility method used by GetRecord(s)
        /// </summary>
        private static AuditLog ReadRecord(DataRow row)
        {
            // Maps one row. Text columns that hold DBNull come out as empty strings through
            // ToString. Id must parse as an int, so an empty Id makes Convert.ToInt32 throw a
            // FormatException. CreatedDate is read through Utility.GetDate.
            return new AuditLog()
            {
                Id = Convert.ToInt32(row["Id"].ToString()),
                UserId = row["UserId"].ToString(),
                Module = row["Module"].ToString(),
                Action = row["Action"].ToString(),
                RecordKey = row["RecordKey"].ToString(),
                Description = row["Description"].ToString(),
                Result = row["Result"].ToString(),
                Message = row["Message"].ToString(),
                CreatedBy = row["CreatedBy"].ToString(),

                CreatedDate = PaymentConversionTool.Utility.GetDate(row["CreatedDate"]),
            };
        }

        /// <summary>
        /// This function is used to add AuditLog
        /// </summary>
        /// <param name="_rec">Include all the Record want to Add</param>
        /// <returns>Returns ApiResponse which will contain the inserted Record Id</returns>
        public ApiResponse AddAuditLog(AuditLog _rec)
        { 
            // Nine columns, matched one for one by the nine ? markers in the INSERT below.
            string InsCol = "[UserId], [Module], [Action], [Description], [RecordKey], [Result], [Message], [CreatedDate], [CreatedBy]";

            Resp = new ApiResponse();

            using (OleDbConnection Conn = new OleDbConnection(this.ConnStr))
            {
                try
                {
                    OleDbCommand Cmd = Conn.CreateCommand();
                    Conn.Open();
                    String InsFormat = "INSERT INTO {0} ({1}) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)";
                    string sql = string.Format(InsFormat, this.TableName, InsCol);
                    Cmd.CommandText = sql;
                    // OleDb fills ? markers by position, not by name, so these calls must stay in
                    // the same order as InsCol, and the @ names are only labels. UserId is passed
                    // as it is; every other value goes through Utility.NullString first.
                    Cmd.Parameters.AddWithValue("@UserId", _rec.UserId);
                    Cmd.Parameters.AddWithValue("@Module", PaymentConversionTool.Utility.NullString(_rec.Module));
                    Cmd.Parameters.AddWithValue("@Action", PaymentConversionTool.Utility.NullString(_rec.Action));
                    Cmd.Parameters.AddWithValue("@Description", PaymentConversionTool.Utility.NullString(_rec.Description));
                    Cmd.Parameters.AddWithValue("@RecordKey", PaymentConversionTool.Utility.NullString(_rec.RecordKey));
                    Cmd.Parameters.AddWithValue("@Result", PaymentConversionTool.Utility.NullString(_rec.Result));
                    Cmd.Parameters.AddWithValue("@Message", PaymentConversionTool.Utility.NullString(_rec.Message));
                    Cmd.Parameters.AddWithValue("@CreatedDate", PaymentConversionTool.Utility.NullString(_rec.CreatedDate));
                    Cmd.Parameters.AddWithValue("@CreatedBy", PaymentConversionTool.Utility.NullString(_rec.CreatedBy));

                    Cmd.Connection = Conn;
                    int x = Cmd.ExecuteNonQuery();

                    // Any non-negative count, zero included, is reported as Record Inserted with
                    // Success true. A negative count sets Data to Error and leaves Success unset.
                    if (x >= 0)
                    {
                        Resp.Data = "Record Inserted";
                        Resp.Success = true;
                    }
                    else if (x < 0)
                    {
                        Resp.Data = "Error";
                    }
                }
                catch (Exception e)
                {
                    // Write failures are sent to the logger under this method's name, and Errors
                    // is left unset.
                    Resp.Success = false;
                    Resp.Message = e.Message;
                    logger.LogException(e, MethodBase.GetCurrentMethod().Name);
                }
                finally
                {
                    if (Conn.State != ConnectionState.Closed)
                    {
                        Conn.Close();
                    }
                }
            }
            return Resp;
        }

        /// <summary>
        /// This method is use to delete the all the audit-log
        /// </summary>
        /// <returns>Returns ApiResponse which will contain Number of Record Deleted</returns>
        public ApiResponse DeleteAllRecord()
        {
            this.Resp = new ApiResponse();

            using (OleDbConnection Conn = new OleDbConnection(this.ConnStr))
            {
                try
                {
                    OleDbCommand Cmd = Conn.CreateCommand();
                    Conn.Open();

                    string sql = string.Format("DELETE from {0}", this.TableName);
                    Cmd.CommandText = sql;

                    Cmd.Connection = Conn;
                    // x is the number of rows deleted. Only a positive count goes on to restart
                    // the Id counter, so an already empty table skips both ALTER statements.
                    int x = Cmd.ExecuteNonQuery();

                    if (x > 0)
                    {
                        this.Resp.Data = "Records Deleted " + x.ToString();
                        this.Resp.Success = true;

                        // Changing ID to a plain number and then back to AUTOINCREMENT restarts
                        // the counter, so new rows are numbered from the start again. If either
                        // ALTER fails, Success stays true, since the rows are already deleted, and
                        // Message holds the error.
                        Cmd.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN ID number", this.TableName);
                        x = Cmd.ExecuteNonQuery();

                        Cmd.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN ID AUTOINCREMENT", this.TableName);
                        x = Cmd.ExecuteNonQuery();
                    }
                    else if (x < 0)
                    {
                        this.Resp.Message = "Error";
                    }
                    else if (x == 0)
                    {
                        // With nothing to delete, the reason goes to Message and Success is not
                        // set.
                        this.Resp.Message = "Record not found";
                    }
                }
                catch (Exception e)
                {
                    // Data is set only after the DELETE removes rows. An exception from Open or
                    // from the DELETE itself therefore leaves Data null and gives Success false.
                    this.Resp.Success = this.Resp.Data != null;
                    this.Resp.Message = e.Message;
                    logger.LogException(e, MethodBase.GetCurrentMethod().Name);
                }
                finally
                {
                    if (Conn.State != ConnectionState.Closed)
                    {
                        Conn.Close();
                    }
                }
            }
            return this.Resp;
        }
        #endregion
    }
}
