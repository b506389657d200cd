/*
 * Reads and writes payment rows in one table through OLE DB and wraps each outcome in an
 * ApiResponse instead of throwing. Every public method opens its own connection from the
 * connection string loaded at construction and runs its SQL on it; AddRecord and DeleteAllRecord
 * follow with extra statements on that same connection. The connection is closed in finally. Rows
 * come back through ReadRecord as JompayPayment objects. Methods that take a comma-separated id
 * list turn it into "?" markers and matching values with GetIdList, GetIdMarkers and
 * AddIdParameters. Because OLE DB binds parameters by position, each method adds its values in the
 * order its markers appear.
 */
namespace BRIROREN.Jompay.Data
{
    #region USING DIRECTIVES
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data.OleDb;
    using System.Data;

    using BRIROREN.Common.Interface;
    using PaymentConversionTool;
    using System.Reflection;
    #endregion

    public class JompayPaymentComponent
    {
        /// <summary>
        /// One logger for the whole class, named after the declaring type. Every catch block except
        /// the one in GetRecordList sends its exception here with the method name.
        /// </summary>
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Replaced by a new ApiResponse at the start of every public method and returned at the
        /// end, so no result carries over from one call to the next.
        /// </summary>
        private ApiResponse Resp;
        /// <summary>
        /// Static, so all instances share it. Each constructor call reassigns it from
        /// Utility.GetConnectionString().
        /// </summary>
        private static string ConnStr = "";
        /// <summary>
        /// Holds the same bracketed text as Constants.PaymentTable. It is pasted into SQL by
        /// string.Format, so it must stay a valid quoted table name.
        /// </summary>
        private static string TableName = "[JompayPayment]";


        public JompayPaymentComponent()
        {
            ConnStr = Utility.GetConnectionString();
        }

        /// <summary>
        /// Returns every payment row, sorted by biller name, as a List&lt;JompayPayment&gt; in
        /// Data.
        /// </summary>
        public ApiResponse GetRecordList()
        {
            Resp = new ApiResponse();
            // Created outside the try so that the finally block can still reach and close it when
            // Open fails.
            OleDbConnection Conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand Cmd = Conn.CreateCommand();
                Conn.Open();

                string Sql = string.Format("SELECT * FROM {0} ORDER BY BillerName ASC", TableName);
                Cmd.CommandText = Sql;
                Cmd.Connection = Conn;

                DataTable oTable = new DataTable();
                OleDbDataAdapter oda = new OleDbDataAdapter();
                oda.SelectCommand = Cmd;
                // The adapter runs the SELECT and loads all rows into memory before any mapping to
                // objects starts.
                oda.Fill(oTable);

                List<JompayPayment> oList = new List<JompayPayment>();
                foreach (DataRow row in oTable.Rows)
                {
                    JompayPayment oRec = ReadRecord(row);
                    oList.Add(oRec);
                }

                Resp.Data = oList;
                // Success is set only when at least one row came back. An empty table still puts
                // an empty list in Data and leaves Success as ApiResponse initialises it.
                if (oList.Count > 0)
                    Resp.Success = true;
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                // Unlike the other methods, this failure path fills Errors with the detailed
                // messages and writes nothing to the logger.
                Resp.Errors = ApiResponse.GetDetailedErrorMessage(ex).ToArray();
            }
            finally
            {
                // Closes whenever the state is not Closed, which covers both the normal path and a
                // failure partway through.
                if (Conn.State != ConnectionState.Closed)
                    Conn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Looks up one payment by Id and returns it inside a list, so callers read Data the same
        /// way as with GetRecordList. An unknown Id gives an empty list with Success not set.
        /// </summary>
        public ApiResponse GetRecord(string _id)
        {
            Resp = new ApiResponse();
            OleDbConnection Conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand Cmd = Conn.CreateCommand();
                Conn.Open();

                string Sql = string.Format("SELECT * FROM {0} WHERE Id=@Id", TableName);
                Cmd.CommandText = Sql;
                // The id goes in as a string, and this single positional value fills the @Id
                // marker.
                Cmd.Parameters.AddWithValue("@Id", _id);
                Cmd.Connection = Conn;

                DataTable oTable = new DataTable();
                OleDbDataAdapter oda = new OleDbDataAdapter();
                oda.SelectCommand = Cmd;
                oda.Fill(oTable);

                List<JompayPayment> oList = new List<JompayPayment>();
                foreach (DataRow row in oTable.Rows)
                {
                    JompayPayment oRec = ReadRecord(row);
                    oList.Add(oRec);
                }

                Resp.Data = oList;
                if (oList.Count > 0)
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
                if (Conn.State != ConnectionState.Closed)
                    Conn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Counts the payments that use a given biller code and puts the count in Data. Zero
        /// matches still gives Success with a count of 0.
        /// </summary>
        public ApiResponse GetBillerCount(string BillerCode)
        {
            Resp = new ApiResponse();

            OleDbConnection Conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand Cmd = Conn.CreateCommand();
                Conn.Open();

                string Sql = string.Format("SELECT Count(BillerCode) FROM {0} WHERE BillerCode=@Id", TableName);
                Cmd.CommandText = Sql;
                Cmd.Parameters.AddWithValue("@Id", BillerCode);
                Cmd.Connection = Conn;

                // ExecuteScalar returns the single Count value boxed as an object, and the cast
                // unboxes it. Any exception raised here ends up in the catch below.
                Resp.Data = (int)Cmd.ExecuteScalar();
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
                if (Conn.State != ConnectionState.Closed)
                    Conn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Maps one DataRow onto a new JompayPayment by column name, so every named column must
        /// exist in the result set, as it does for the SELECT * queries above. Text columns go
        /// through ToString, so a database null becomes an empty string. The other columns go
        /// through the Utility converters.
        /// </summary>
        private static JompayPayment ReadRecord(DataRow row)
        {
            JompayPayment _rec = new JompayPayment();
            // Convert.ToInt32 throws for an empty or non-numeric Id. That aborts the whole read,
            // which ends in the caller's catch.
            _rec.Id = Convert.ToInt32(row["Id"].ToString());
            _rec.FromAccount = row["FromAccount"].ToString();
            _rec.FromName = row["FromName"].ToString();
            _rec.BillerName = row["BillerName"].ToString();
            _rec.BillerCode = row["BillerCode"].ToString();
            _rec.ReceipientEmail = row["ReceipientEmail"].ToString();
            _rec.PayType = row["PayType"].ToString();
            _rec.RRN1 = row["RRN1"].ToString();
            _rec.RRN2 = row["RRN2"].ToString();
            _rec.Amount = Utility.GetDecimal(row["Amount"].ToString()).Value;
            _rec.ValueDate = Utility.GetDate(row["ValueDate"].ToString());
            _rec.ExportFilename = row["ExportFilename"].ToString();
            _rec.ExportDate = Utility.GetDate(row["ExportDate"].ToString());
            _rec.ImportDate = Utility.GetDate(row["ImportDate"].ToString());
            _rec.ImportFilename = row["ImportFilename"].ToString();
            _rec.PrintDate = Utility.GetDate(row["PrintDate"].ToString());
            _rec.IsOnHold = Utility.GetBool(row["IsOnHold"].ToString());
            // Replaces the active status set by the JompayPayment constructor with the stored one.
            _rec.RowStatus = row["RowStatus"].ToString();
            _rec.CreatedBy = row["CreatedBy"].ToString();
            _rec.CreatedDate = Utility.GetDate(row["CreatedDate"]);
            _rec.UpdatedBy = row["UpdatedBy"].ToString();
            _rec.UpdatedDate = Utility.GetDate(row["UpdatedDate"]);
            return _rec;
        }

        /// <summary>
        /// Splits a comma-separated id list, strips spaces and single quotes from each item and
        /// drops empty ones. Example: "'12', 7 ,,''" gives ["12", "7"]. The third item is empty,
        /// and the fourth is empty once its quotes are removed. Null or empty input gives an empty
        /// list.
        /// </summary>
        private static List<string> GetIdList(string _idlist)
        {
            List<string> oList = new List<string>();
            if (string.IsNullOrEmpty(_idlist))
                return oList;

            foreach (string sItem in _idlist.Split(','))
            {
                // Trims spaces, then quotes, then spaces again, so both " '5' " and "' 5 '" end up
                // as "5".
                string sId = sItem.Trim().Trim('\'').Trim();
                if (sId.Length > 0)
                    oList.Add(sId);
            }
            return oList;
        }

        /// <summary>
        /// Builds one "?" marker per parsed id, for use inside an IN list. For example, "4,9,11"
        /// becomes "?, ?, ?". An empty or null list gives an empty string, which leaves "IN ()" in
        /// the caller's SQL.
        /// </summary>
        private static string GetIdMarkers(string _idlist)
        {
            return string.Join(", ", GetIdList(_idlist).Select(x => "?"));
        }

        private static void AddIdParameters(OleDbCommand Cmd, string _idlist)
        {
            List<string> oList = GetIdList(_idlist);
            for (int i = 0; i < oList.Count; i++)
                Cmd.Parameters.AddWithValue("@Id" + i.ToString(), oList[i]);
        }

        /// <summary>
        /// Inserts a new payment. On success it writes the generated Id back into _rec, and the
        /// caller sees it because the object is passed by reference.
        /// </summary>
        public ApiResponse AddRecord(JompayPayment _rec)
        {
            Resp = new ApiResponse();

            // Twenty columns, matching the twenty "?" markers below. The AddWithValue calls must
            // follow this exact order because values are bound by position.
            string ColumnNames = "[FromAccount], [FromName], [BillerCode], [BillerName], [ReceipientEmail], [RRN1], [RRN2], [Amount], [ValueDate], [PayType], [ExportFilename], [ExportDate], [ImportFilename], [ImportDate], [IsOnHold], [RowStatus], [CreatedDate], [CreatedBy], [UpdatedDate], [UpdatedBy]";

            OleDbConnection Conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand Cmd = Conn.CreateCommand();
                Conn.Open();

                string strQuery = "INSERT INTO {0} ({1}) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                string Sql = string.Format(strQuery, TableName, ColumnNames);
                Cmd.CommandText = Sql;
                // FromAccount is passed as it is, while the other text values go through
                // Utility.NullString.
                Cmd.Parameters.AddWithValue("@FromAccount", _rec.FromAccount);
                Cmd.Parameters.AddWithValue("@FromName", Utility.NullString(_rec.FromName));
                Cmd.Parameters.AddWithValue("@BillerCode", Utility.NullString(_rec.BillerCode));
                Cmd.Parameters.AddWithValue("@BillerName", Utility.NullString(_rec.BillerName));
                Cmd.Parameters.AddWithValue("@ReceipientEmail", Utility.NullString(_rec.ReceipientEmail));
                Cmd.Parameters.AddWithValue("@RRN1", Utility.NullString(_rec.RRN1));
                Cmd.Parameters.AddWithValue("@RRN2", Utility.NullString(_rec.RRN2));
                Cmd.Parameters.AddWithValue("@Amount", Utility.GetDecimal(_rec.Amount));
                Cmd.Parameters.AddWithValue("@ValueDate", Utility.NullString(_rec.ValueDate));
                Cmd.Parameters.AddWithValue("@PayType", Utility.NullString(_rec.PayType));
                Cmd.Parameters.AddWithValue("@ExportFilename", Utility.NullString(_rec.ExportFilename));
                Cmd.Parameters.AddWithValue("@ExportDate", Utility.NullString(_rec.ExportDate));
                Cmd.Parameters.AddWithValue("@ImportFilename", Utility.NullString(_rec.ImportFilename));
                Cmd.Parameters.AddWithValue("@ImportDate", Utility.NullString(_rec.ImportDate));
                Cmd.Parameters.AddWithValue("@IsOnHold", Utility.GetBool(_rec.IsOnHold));
                Cmd.Parameters.AddWithValue("@RowStatus", Utility.NullString(_rec.RowStatus));
                Cmd.Parameters.AddWithValue("@CreatedDate", Utility.NullString(_rec.CreatedDate));
                Cmd.Parameters.AddWithValue("@CreatedBy", Utility.NullString(_rec.CreatedBy));
                Cmd.Parameters.AddWithValue("@UpdatedDate", Utility.NullString(_rec.UpdatedDate));
                Cmd.Parameters.AddWithValue("@UpdatedBy", Utility.NullString(_rec.UpdatedBy));
                Cmd.Connection = Conn;

                int iRet = Cmd.ExecuteNonQuery();
                // Any non-negative count, including 0, is treated as success and moves on to
                // reading the new Id.
                if (iRet >= 0)
                {
                    Resp.Message = "Record Inserted";
                    Resp.Success = true;

                    //Get the inserted Id.
                    Cmd.CommandText = "Select @@Identity";
                    // @@Identity gives the last identity generated on this connection. So it must
                    // run on the same open connection right after the INSERT, before finally
                    // closes it.
                    _rec.Id = (int)Cmd.ExecuteScalar();
                }
                else if (iRet < 0)
                {
                    Resp.Message = "Error";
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
                if (Conn.State != ConnectionState.Closed)
                    Conn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Overwrites all twenty stored columns of the row whose ID matches _rec.Id with the values
        /// in _rec. Fields left unset in _rec are written as well.
        /// </summary>
        public ApiResponse UpdateRecord(JompayPayment _rec)
        {
            Resp = new ApiResponse();
            OleDbConnection Conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand Cmd = Conn.CreateCommand();
                Conn.Open();

                // Same column order as AddRecord. Utility.GetSqlFormat builds the SET list from
                // these names, and the values below follow that order.
                string Cols = "FromAccount, FromName, BillerCode, BillerName, ReceipientEmail, RRN1, RRN2, Amount, ValueDate, PayType, ExportFilename, ExportDate, ImportFilename, ImportDate, IsOnHold, RowStatus, CreatedDate, CreatedBy, UpdatedDate, UpdatedBy";
                string strFormat = Utility.GetSqlFormat(Cols);
                string strQuery = "UPDATE {0} SET {1} Where ID=@Id";
                string Sql = string.Format(strQuery, TableName, strFormat);
                Cmd.CommandText = Sql;
                Cmd.Parameters.AddWithValue("@FromAccount", _rec.FromAccount);
                Cmd.Parameters.AddWithValue("@FromName", Utility.NullString(_rec.FromName));
                Cmd.Parameters.AddWithValue("@BillerCode", _rec.BillerCode);
                Cmd.Parameters.AddWithValue("@BillerName", Utility.NullString(_rec.BillerName));
                Cmd.Parameters.AddWithValue("@ReceipientEmail", Utility.NullString(_rec.ReceipientEmail));
                Cmd.Parameters.AddWithValue("@RRN1", Utility.NullString(_rec.RRN1));
                Cmd.Parameters.AddWithValue("@RRN2", Utility.NullString(_rec.RRN2));
                Cmd.Parameters.AddWithValue("@Amount", Utility.GetDecimal(_rec.Amount));
                Cmd.Parameters.AddWithValue("@ValueDate", Utility.NullString(_rec.ValueDate));
                Cmd.Parameters.AddWithValue("@PayType", Utility.NullString(_rec.PayType));
                Cmd.Parameters.AddWithValue("@ExportFilename", Utility.NullString(_rec.ExportFilename));
                Cmd.Parameters.AddWithValue("@ExportDate", Utility.NullString(_rec.ExportDate));
                Cmd.Parameters.AddWithValue("@ImportFilename", Utility.NullString(_rec.ImportFilename));
                Cmd.Parameters.AddWithValue("@ImportDate", Utility.NullString(_rec.ImportDate));
                Cmd.Parameters.AddWithValue("@IsOnHold", Utility.GetBool(_rec.IsOnHold));
                Cmd.Parameters.AddWithValue("@RowStatus", Utility.NullString(_rec.RowStatus));
                Cmd.Parameters.AddWithValue("@CreatedDate", Utility.NullString(_rec.CreatedDate));
                Cmd.Parameters.AddWithValue("@CreatedBy", Utility.NullString(_rec.CreatedBy));
                Cmd.Parameters.AddWithValue("@UpdatedDate", Utility.NullString(_rec.UpdatedDate));
                Cmd.Parameters.AddWithValue("@UpdatedBy", Utility.NullString(_rec.UpdatedBy));
                // Added last because the WHERE marker comes after all the SET markers.
                Cmd.Parameters.AddWithValue("@Id", _rec.Id.ToString());
                Cmd.Connection = Conn;

                int iRet = Cmd.ExecuteNonQuery();
                // The count separates the outcomes: above 0 is success, and 0 means no row had
                // that ID.
                if (iRet > 0)
                {
                    Resp.Message = iRet.ToString() + " Record Updated";
                    Resp.Success = true;
                }
                else if (iRet < 0)
                {
                    Resp.Message = "Error";
                }
                else if (iRet == 0)
                {
                    Resp.Message = "Record not found";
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
                if (Conn.State != ConnectionState.Closed)
                    Conn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Sets status and audit fields on every payment that shares _rec.BillerCode rather than on
        /// a single Id, so one call can change many rows. With updateBillerName set, the stored
        /// biller name is overwritten too.
        /// </summary>
        public ApiResponse UpdateRecordStatus(JompayPayment _rec, bool updateBillerName = false)
        {
            Resp = new ApiResponse();
            OleDbConnection Conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand Cmd = Conn.CreateCommand();
                Conn.Open();

                string Cols = "RowStatus, UpdatedDate, UpdatedBy";
                if (updateBillerName)
                {
                    // BillerName goes first in Cols, and its value is also added first below,
                    // which keeps markers and values aligned.
                    Cols = "BillerName, RowStatus, UpdatedDate, UpdatedBy";
                }
                string strFormat = Utility.GetSqlFormat(Cols);
                string strQuery = "UPDATE {0} SET {1} Where BillerCode=@Id";
                string Sql = string.Format(strQuery, TableName, strFormat);
                Cmd.CommandText = Sql;
                if (updateBillerName)
                {
                    Cmd.Parameters.AddWithValue("@BillerName", Utility.NullString(_rec.BillerName));
                }
                Cmd.Parameters.AddWithValue("@RowStatus", Utility.NullString(_rec.RowStatus));
                Cmd.Parameters.AddWithValue("@UpdatedDate", Utility.NullString(_rec.UpdatedDate));
                Cmd.Parameters.AddWithValue("@UpdatedBy", Utility.NullString(_rec.UpdatedBy));
                // The value for the WHERE marker is the biller code, despite the @Id label.
                Cmd.Parameters.AddWithValue("@Id", _rec.BillerCode);
                Cmd.Connection = Conn;

                int iRet = Cmd.ExecuteNonQuery();
                if (iRet > 0)
                {
                    // The count reports how many rows shared that biller code.
                    Resp.Message = iRet.ToString() + " Record Updated";
                    Resp.Success = true;
                }
                else if (iRet < 0)
                {
                    Resp.Message = "Error";
                }
                else if (iRet == 0)
                {
                    Resp.Message = "Record not found";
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
                if (Conn.State != ConnectionState.Closed)
                    Conn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Sets payer account and name on every id in _idlist. The SET parameters are added first
        /// and the ids last, matching the order of the markers in the SQL.
        /// </summary>
        public ApiResponse UpdateCompanyName(string _idlist, JompayPayment _rec)
        {
            Resp = new ApiResponse();
            OleDbConnection Conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand Cmd = Conn.CreateCommand();
                Conn.Open();

                string Cols = "FromAccount, FromName, UpdatedDate, UpdatedBy";
                string strFormat = Utility.GetSqlFormat(Cols);
                string strQuery = "UPDATE {0} SET {1} Where ID in ({2})";
                // Example: _idlist "3, 5" puts "(?, ?)" after IN. The command then gets six
                // values: the four SET values, then 3 and 5.
                string Sql = string.Format(strQuery, TableName, strFormat, GetIdMarkers(_idlist));
                Cmd.CommandText = Sql;
                Cmd.Parameters.AddWithValue("@FromAccount", Utility.NullString(_rec.FromAccount));
                Cmd.Parameters.AddWithValue("@FromName", Utility.NullString(_rec.FromName));
                Cmd.Parameters.AddWithValue("@UpdatedDate", Utility.NullString(_rec.UpdatedDate));
                Cmd.Parameters.AddWithValue("@UpdatedBy", Utility.NullString(_rec.UpdatedBy));
                AddIdParameters(Cmd, _idlist);
                Cmd.Connection = Conn;

                // The count can be lower than the number of ids when some ids do not exist. Only a
                // count of 0 is reported as not found.
                int iRet = Cmd.ExecuteNonQuery();
                if (iRet > 0)
                {
                    Resp.Message = iRet.ToString() + " Record Updated";
                    Resp.Success = true;
                }
                else if (iRet < 0)
                {
                    Resp.Message = "Error";
                }
                else if (iRet == 0)
                {
                    Resp.Message = "Record not found";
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
                if (Conn.State != ConnectionState.Closed)
                    Conn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Stamps the export details on every id in _idlist. Ids go last to match the "IN (...)"
        /// markers after the SET list.
        /// </summary>
        public ApiResponse UpdateExported(string _idlist, JompayPayment _rec)
        {
            Resp = new ApiResponse();
            OleDbConnection Conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand Cmd = Conn.CreateCommand();
                Conn.Open();

                string Cols = "ValueDate, PayType, ExportFilename, ExportDate, UpdatedDate, UpdatedBy";
                string strFormat = Utility.GetSqlFormat(Cols);
                string strQuery = "UPDATE {0} SET {1} Where ID in ({2})";
                // Example with three ids: six SET values followed by three id values, nine
                // parameters in all.
                string Sql = string.Format(strQuery, TableName, strFormat, GetIdMarkers(_idlist));
                Cmd.CommandText = Sql;
                Cmd.Parameters.AddWithValue("@ValueDate", Utility.NullString(_rec.ValueDate));
                Cmd.Parameters.AddWithValue("@PayType", Utility.NullString(_rec.PayType));
                Cmd.Parameters.AddWithValue("@ExportFilename", Utility.NullString(_rec.ExportFilename));
                Cmd.Parameters.AddWithValue("@ExportDate", Utility.NullString(_rec.ExportDate));
                Cmd.Parameters.AddWithValue("@UpdatedDate", Utility.NullString(_rec.UpdatedDate));
                Cmd.Parameters.AddWithValue("@UpdatedBy", Utility.NullString(_rec.UpdatedBy));
                AddIdParameters(Cmd, _idlist);
                Cmd.Connection = Conn;

                // Success needs at least one stamped row. Ids that match nothing are passed over
                // without notice.
                int iRet = Cmd.ExecuteNonQuery();
                if (iRet > 0)
                {
                    Resp.Message = iRet.ToString() + " Record Updated";
                    Resp.Success = true;
                }
                else if (iRet < 0)
                {
                    Resp.Message = "Error";
                }
                else if (iRet == 0)
                {
                    Resp.Message = "Record not found";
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
                if (Conn.State != ConnectionState.Closed)
                    Conn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Deletes the row with the given Id. On success the number of deleted rows is appended to
        /// Message.
        /// </summary>
        public ApiResponse DeleteRecord(string _id)
        {
            Resp = new ApiResponse();

            OleDbConnection Conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand Cmd = Conn.CreateCommand();
                Conn.Open();

                string Sql = string.Format("DELETE FROM {0} WHERE Id=@Id", TableName);
                Cmd.CommandText = Sql;
                Cmd.Parameters.AddWithValue("@Id", _id);
                Cmd.Connection = Conn;

                int iRet = Cmd.ExecuteNonQuery();
                if (iRet > 0)
                {
                    Resp.Message = "Record Deleted " + iRet.ToString();
                    Resp.Success = true;
                }
                else if (iRet < 0)
                {
                    Resp.Message = "Error";
                }
                else if (iRet == 0)
                {
                    Resp.Message = "Record not found";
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
                if (Conn.State != ConnectionState.Closed)
                    Conn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Deletes every row whose ID is in the comma-separated list. Markers and values come from
        /// the same parsing, so each "?" gets exactly one value.
        /// </summary>
        public ApiResponse DeleteRecordByIdList(string _idlist)
        {
            Resp = new ApiResponse();

            OleDbConnection Conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand Cmd = Conn.CreateCommand();
                Conn.Open();

                string Sql = string.Format("DELETE FROM {0} WHERE ID IN ({1})", TableName, GetIdMarkers(_idlist));
                Cmd.CommandText = Sql;
                AddIdParameters(Cmd, _idlist);
                Cmd.Connection = Conn;

                int iRet = Cmd.ExecuteNonQuery();
                if (iRet > 0)
                {
                    Resp.Message = "Record Deleted " + iRet.ToString();
                    Resp.Success = true;
                }
                else if (iRet < 0)
                {
                    Resp.Message = "Error";
                }
                else if (iRet == 0)
                {
                    Resp.Message = "Record not found";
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
                if (Conn.State != ConnectionState.Closed)
                    Conn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Empties the whole table. Only when rows were removed does it change ID to a plain number
        /// and back to AUTOINCREMENT, rebuilding the counter for the now empty table.
        /// </summary>
        public ApiResponse DeleteAllRecord()
        {
            Resp = new ApiResponse();

            OleDbConnection Conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand Cmd = Conn.CreateCommand();
                Conn.Open();

                string Sql = string.Format("DELETE from {0}", TableName);
                Cmd.CommandText = Sql;
                Cmd.Connection = Conn;

                int iRet = Cmd.ExecuteNonQuery();
                if (iRet > 0)
                {
                    // The success text goes into Data, not Message as in the other delete methods.
                    Resp.Data = "Records Deleted " + iRet.ToString();
                    Resp.Success = true;

                    // Runs only after rows were deleted. If either ALTER throws, the rows are
                    // already gone but the catch still sets Success to false.
                    Cmd.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN ID number", TableName);
                    iRet = Cmd.ExecuteNonQuery();

                    Cmd.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN ID AUTOINCREMENT", TableName);
                    iRet = Cmd.ExecuteNonQuery();
                }
                else if (iRet < 0)
                {
                    Resp.Message = "Error";
                }
                else if (iRet == 0)
                {
                    // An already empty table lands here, so Success stays unset and the ID column
                    // is left unchanged.
                    Resp.Message = "Record not found";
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
                if (Conn.State != ConnectionState.Closed)
                    Conn.Close();
            }

            return Resp;
        }
    }
}
