/*
 * Reads and writes rows of the [JompayBiller] table through OleDb and turns every outcome into an
 * ApiResponse instead of letting exceptions escape. Each public method builds a fresh response,
 * opens its own connection from the shared static ConnStr, runs one command and closes the
 * connection in finally. Reads pass each DataRow through ReadRecord into a List<JompayBiller>
 * placed in Data. Writes report the affected row count as text. Failures set Success false and
 * copy the exception text into Message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using BRIROREN.Common.Interface;
using PaymentConversionTool;

namespace BRIROREN.Jompay.Data
{
    public class JompayBillerComponent
    {
        /// <summary>
        /// GetCurrentMethod runs inside the static initializer here, so DeclaringType is this class
        /// and log entries are tagged with it.
        /// </summary>
        static readonly ILogger logger = new Logger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Each public method replaces this with a new ApiResponse at its start and returns that
        /// same object, so no outcome carries over from an earlier call.
        /// </summary>
        private ApiResponse Resp;
        /// <summary>
        /// Static, so one value is shared by every instance. It is empty until the first
        /// constructor call and is overwritten by each later one.
        /// </summary>
        static string ConnStr  = "";
        /// <summary>
        /// This bracketed name is pasted into every query by string.Format; only caller values go
        /// through parameters.
        /// </summary>
        static string TableName = "[JompayBiller]";
        
        public JompayBillerComponent()
        {
            ConnStr = Utility.GetConnectionString();
        }
        
        /// <summary>
        /// Loads every biller sorted by BillerName; an empty table still gives Success true with an
        /// empty list. On failure this method fills Errors with the detailed message list and logs
        /// nothing, while the other methods here log instead.
        /// </summary>
        public ApiResponse GetRecordList()
        {
            Resp = new ApiResponse();
            // The connection is created outside try so that finally can check its State; if Open
            // throws, State stays Closed and Close is skipped.
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string Query = string.Format("SELECT * FROM {0} ORDER BY BillerName ASC", TableName);

                cmd.CommandText = Query;
                cmd.Connection = conn;

                DataTable dt = new DataTable();
                OleDbDataAdapter da = new OleDbDataAdapter();
                da.SelectCommand = cmd;
                // Fill runs the SELECT on the connection that is already open and leaves it open,
                // so the finally block is what closes it.
                da.Fill(dt);

                var objList = new List<JompayBiller>();
                foreach (DataRow row in dt.Rows)
                {
                    JompayBiller rec = ReadRecord(row);
                    objList.Add(rec);
                }

                Resp.Data = objList;
                Resp.Success = true;

            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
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
        /// Returns a list rather than a single object: an unknown _id gives an empty list with
        /// Success true, so callers must check the count. Failures are logged, but Errors is not
        /// filled.
        /// </summary>
        public ApiResponse GetRecord(string _id)
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // OleDb binds parameters by position, not by name, so @Id only marks the single
                // slot that the one parameter below fills.
                string Query = string.Format("SELECT * FROM {0} WHERE Id=@Id", TableName);

                cmd.CommandText = Query;
                cmd.Parameters.AddWithValue("@Id", _id);
                cmd.Connection = conn;

                DataTable dt = new DataTable();
                OleDbDataAdapter da = new OleDbDataAdapter();
                da.SelectCommand = cmd;
                da.Fill(dt);

                var objList = new List<JompayBiller>();
                foreach (DataRow row in dt.Rows)
                {
                    JompayBiller rec = ReadRecord(row);
                    objList.Add(rec);
                }

                Resp.Data = objList;
                Resp.Success = true;
                
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }
            return Resp;
        }

        /// <summary>
        /// Maps one row to a JompayBiller. DBNull.ToString() gives an empty string, so null text
        /// columns become "", while a null Id makes Convert.ToInt32("") throw FormatException,
        /// which the caller's catch turns into a failed response. Amounts are read as text and
        /// passed to Utility.GetDecimal; dates go to Utility.GetDate as raw column values.
        /// </summary>
        private static JompayBiller ReadRecord(DataRow row)
        {
            var _rec = new JompayBiller
            {
                Id = Convert.ToInt32(row["Id"].ToString()),

                BillerCode = row["BillerCode"].ToString(),
                BillerName = row["BillerName"].ToString(),

                MinimumAmount = Utility.GetDecimal(row["MinimumAmount"].ToString()),
                MaximumAmount = Utility.GetDecimal(row["MaximumAmount"].ToString()),

                RowStatus = row["RowStatus"].ToString(),
                CreatedBy = row["CreatedBy"].ToString(),
                CreatedDate = Utility.GetDate(row["CreatedDate"]),
                UpdatedBy = row["UpdatedBy"].ToString(),
                UpdatedDate = Utility.GetDate(row["UpdatedDate"]),
            };
            return _rec;
        }

        /// <summary>
        /// Id is not in the column list, so _rec.Id is never written by this insert.
        /// </summary>
        public ApiResponse AddRecord(JompayBiller _rec)
        {
            Resp = new ApiResponse();

            string ColumnNames = "[BillerCode], [BillerName], [MinimumAmount], [MaximumAmount], [RowStatus], [CreatedDate], [CreatedBy], [UpdatedDate], [UpdatedBy]";

            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // The nine ? placeholders match ColumnNames one to one. The parameters below must
                // be added in that same column order, because OleDb matches them by position and
                // treats the @ names only as labels.
                string Query = "INSERT INTO {0} ({1}) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)";
                string InsertQuery = string.Format(Query, TableName, ColumnNames);

                cmd.CommandText = InsertQuery;
                cmd.Parameters.AddWithValue("@BillerCode", _rec.BillerCode);
                cmd.Parameters.AddWithValue("@BillerName", Utility.NullString(_rec.BillerName));
                cmd.Parameters.AddWithValue("@MinimumAmount", Utility.GetDecimal(_rec.MinimumAmount));
                cmd.Parameters.AddWithValue("@MaximumAmount", Utility.GetDecimal(_rec.MaximumAmount));
                cmd.Parameters.AddWithValue("@RowStatus", Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@CreatedDate", Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@CreatedBy", Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@UpdatedDate", Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@UpdatedBy", Utility.NullString(_rec.UpdatedBy));

                cmd.Connection = conn;
                int RecordCount = cmd.ExecuteNonQuery();

                // Any non-negative count, including 0, is reported as "Record Inserted" with
                // Success true. On the negative branch Success keeps whatever value the new
                // ApiResponse started with.
                if (RecordCount >= 0)
                {
                    Resp.Data = "Record Inserted";
                    Resp.Success = true;
                }                    
                else if (RecordCount < 0)
                {
                    Resp.Data = "Error";
                }
                
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }
            return Resp;
        }

        /// <summary>
        /// Overwrites every listed column, CreatedDate and CreatedBy included, in the row whose ID
        /// equals _rec.Id, so the caller must send the full record.
        /// </summary>
        public ApiResponse UpdateRecord(JompayBiller _rec)
        {
            Resp = new ApiResponse();

            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();
                string Cols = "BillerCode, BillerName, MinimumAmount, MaximumAmount, RowStatus, CreatedDate, CreatedBy, UpdatedDate, UpdatedBy";

                // Utility.GetSqlFormat builds the SET list from Cols. The AddWithValue calls below
                // follow the Cols order and add @Id last for the WHERE slot, since OleDb binds by
                // position, so any column added or reordered must change Cols and the parameter
                // list together.
                string ColumnAssignment = Utility.GetSqlFormat(Cols);

                string Query = string.Format("UPDATE {0} SET {1} Where ID=@Id", TableName, ColumnAssignment);

                cmd.CommandText = Query;
                
                cmd.Parameters.AddWithValue("@BillerCode", _rec.BillerCode);
                cmd.Parameters.AddWithValue("@BillerName", Utility.NullString( _rec.BillerName));
                cmd.Parameters.AddWithValue("@MinimumAmount", Utility.GetDecimal(_rec.MinimumAmount));
                cmd.Parameters.AddWithValue("@MaximumAmount", Utility.GetDecimal(_rec.MaximumAmount));
                cmd.Parameters.AddWithValue("@RowStatus", Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@CreatedDate", Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@CreatedBy", Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@UpdatedDate", Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@UpdatedBy", Utility.NullString(_rec.UpdatedBy));
                cmd.Parameters.AddWithValue("@Id", _rec.Id.ToString());

                cmd.Connection = conn;

                int RecordCount = cmd.ExecuteNonQuery();

                // A positive count gives, for example, "1 Record Updated" with Success true. A
                // count of 0 means no row had that ID, and a negative count reports "Error". Only
                // the first case sets Success.
                if (RecordCount > 0)
                {
                    Resp.Data = RecordCount.ToString() + " Record Updated";
                    Resp.Success = true;
                }                    
                else if (RecordCount < 0)
                    Resp.Data = "Error";
                else if (RecordCount == 0)
                    Resp.Data = "Record not found";
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }
            return Resp;
        }

        /// <summary>
        /// Removes the row with ID _id. If one row is removed, Data is "Record Deleted 1". An
        /// unknown id gives "Record not found" and leaves Success unset.
        /// </summary>
        public ApiResponse DeleteRecord(string _id)
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string Query = string.Format("DELETE FROM {0} WHERE Id=@Id", TableName);

                cmd.CommandText = Query;
                cmd.Parameters.AddWithValue("@Id", _id);
                cmd.Connection = conn;

                int RecordCount = cmd.ExecuteNonQuery();

                if (RecordCount > 0)
                {
                    Resp.Data = "Record Deleted " + RecordCount.ToString();
                    Resp.Success = true;
                }
                    
                else if (RecordCount < 0)
                    Resp.Data = "Error";
                else if (RecordCount == 0)
                    Resp.Data = "Record not found";
                
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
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
