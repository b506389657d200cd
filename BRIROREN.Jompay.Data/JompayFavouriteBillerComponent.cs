/*
 * Keeps rows of [JompayFavouriteBiller] over OleDb; each row ties a BillerCode and BillerName to a
 * UserId, along with RRN1, RRN2 and a Description. It follows the same pattern as
 * JompayBillerComponent: a static ConnStr filled by the constructor, a fresh ApiResponse per call,
 * one connection per method closed in finally, and positional parameters whose order must match
 * the SQL placeholders. Besides single-row reads and writes it has three bulk deletes: by
 * BillerCode, by a comma-separated Id list, and of the whole table. The last of these also reworks
 * the ID column. Methods differ in whether the outcome text goes into Data or Message.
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
    public class JompayFavouriteBillerComponent
    {
        /// <summary>
        /// The static initializer's DeclaringType is this class, so log entries are tagged with it.
        /// </summary>
        static readonly ILogger logger = new Logger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private ApiResponse Resp;
        /// <summary>
        /// Shared by all instances; it is empty until the first constructor call and is reset by
        /// every constructor call after that.
        /// </summary>
        static string ConnStr  = "";
        static string TableName = "[JompayFavouriteBiller]";
        
        public JompayFavouriteBillerComponent()
        {
            ConnStr = Utility.GetConnectionString();
        }
        
        /// <summary>
        /// Returns the favourites of all users sorted by BillerName, with no UserId filter.
        /// Failures fill Errors and are not logged.
        /// </summary>
        public ApiResponse GetRecordList()
        {
            Resp = new ApiResponse();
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
                da.Fill(dt);

                var objList = new List<JompayFavouriteBiller>();
                foreach (DataRow row in dt.Rows)
                {
                    JompayFavouriteBiller rec = ReadRecord(row);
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
        /// An unknown _id still gives Success true with an empty list in Data.
        /// </summary>
        public ApiResponse GetRecord(string _id)
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // @Id is a positional slot for OleDb; its name plays no part in binding.
                string Query = string.Format("SELECT * FROM {0} WHERE Id=@Id", TableName);

                cmd.CommandText = Query;
                cmd.Parameters.AddWithValue("@Id", _id);
                cmd.Connection = conn;

                DataTable dt = new DataTable();
                OleDbDataAdapter da = new OleDbDataAdapter();
                da.SelectCommand = cmd;
                da.Fill(dt);

                var objList = new List<JompayFavouriteBiller>();
                foreach (DataRow row in dt.Rows)
                {
                    JompayFavouriteBiller rec = ReadRecord(row);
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
        /// Text columns, including UserId, RRN1 and RRN2, come back as strings, and DBNull becomes
        /// "". A null Id throws FormatException in Convert.ToInt32 and fails the whole read.
        /// </summary>
        private static JompayFavouriteBiller ReadRecord(DataRow row)
        {
            var _rec = new JompayFavouriteBiller
            {
                Id = Convert.ToInt32(row["Id"].ToString()),

                BillerCode = row["BillerCode"].ToString(),
                BillerName = row["BillerName"].ToString(),

                UserId = row["UserId"].ToString(),

                RRN1 = row["RRN1"].ToString(),
                RRN2 = row["RRN2"].ToString(),

                Description = row["Description"].ToString(),

                RowStatus = row["RowStatus"].ToString(),
                CreatedBy = row["CreatedBy"].ToString(),
                CreatedDate = Utility.GetDate(row["CreatedDate"]),
                UpdatedBy = row["UpdatedBy"].ToString(),
                UpdatedDate = Utility.GetDate(row["UpdatedDate"]),
            };
            return _rec;
        }

        /// <summary>
        /// Id is not in ColumnNames, so _rec.Id is never written.
        /// </summary>
        public ApiResponse AddRecord(JompayFavouriteBiller _rec)
        {
            Resp = new ApiResponse();

            string ColumnNames = "[BillerCode], [BillerName], [UserId], [RRN1], [RRN2], [Description], [RowStatus], [CreatedDate], [CreatedBy], [UpdatedDate], [UpdatedBy]";

            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // There are eleven ? placeholders, one for each entry in ColumnNames. The
                // AddWithValue calls must keep that order because OleDb binds by position.
                string Query = "INSERT INTO {0} ({1}) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                string InsertQuery = string.Format(Query, TableName, ColumnNames);

                cmd.CommandText = InsertQuery;
                cmd.Parameters.AddWithValue("@BillerCode", _rec.BillerCode);
                cmd.Parameters.AddWithValue("@BillerName", Utility.NullString(_rec.BillerName));
                cmd.Parameters.AddWithValue("@UserId", Utility.NullString(_rec.UserId));
                cmd.Parameters.AddWithValue("@RRN1", Utility.NullString(_rec.RRN1));
                cmd.Parameters.AddWithValue("@RRN2", Utility.NullString(_rec.RRN2));
                cmd.Parameters.AddWithValue("@Description", Utility.NullString(_rec.Description));
                cmd.Parameters.AddWithValue("@RowStatus", Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@CreatedDate", Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@CreatedBy", Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@UpdatedDate", Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@UpdatedBy", Utility.NullString(_rec.UpdatedBy));

                cmd.Connection = conn;
                int RecordCount = cmd.ExecuteNonQuery();

                // A count of 0 still reports "Record Inserted" with Success true.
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
        /// Every listed field of _rec is written, the Created columns included, into the row whose
        /// ID is _rec.Id.
        /// </summary>
        public ApiResponse UpdateRecord(JompayFavouriteBiller _rec)
        {
            Resp = new ApiResponse();

            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();
                string Cols = "BillerCode, BillerName, UserId, RRN1, RRN2, Description, RowStatus, CreatedDate, CreatedBy, UpdatedDate, UpdatedBy";

                // The parameters below follow the Cols order and end with @Id for the WHERE slot,
                // so Cols and the AddWithValue list must change together.
                string ColumnAssignment = Utility.GetSqlFormat(Cols);

                string Query = string.Format("UPDATE {0} SET {1} Where ID=@Id", TableName, ColumnAssignment);

                cmd.CommandText = Query;
                cmd.Parameters.AddWithValue("@BillerCode", _rec.BillerCode);
                cmd.Parameters.AddWithValue("@BillerName", Utility.NullString( _rec.BillerName));
                cmd.Parameters.AddWithValue("@UserId", Utility.NullString( _rec.UserId));
                cmd.Parameters.AddWithValue("@RRN1", Utility.NullString(_rec.RRN1));
                cmd.Parameters.AddWithValue("@RRN2", Utility.NullString(_rec.RRN2));
                cmd.Parameters.AddWithValue("@Description", Utility.NullString(_rec.Description));
                cmd.Parameters.AddWithValue("@RowStatus", Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@CreatedDate", Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@CreatedBy", Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@UpdatedDate", Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@UpdatedBy", Utility.NullString(_rec.UpdatedBy));
                cmd.Parameters.AddWithValue("@Id", _rec.Id.ToString());

                cmd.Connection = conn;

                int RecordCount = cmd.ExecuteNonQuery();

                // The outcome text goes into Message here and Data stays unset; one matching row,
                // for example, gives Message "1 Record Updated".
                if (RecordCount > 0)
                {
                    Resp.Message = RecordCount.ToString() + " Record Updated";
                    Resp.Success = true;
                }                    
                else if (RecordCount < 0)
                    Resp.Message = "Error";
                else if (RecordCount == 0)
                    Resp.Message = "Record not found";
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
                // This passes only ex.Message to LogError, where other methods hand the whole
                // exception to LogException.
                logger.LogError(ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }
            return Resp;
        }

        /// <summary>
        /// Deletes every row whose BillerCode equals _billerCode, so one call can remove several
        /// favourites. The count of removed rows appears in Data.
        /// </summary>
        public ApiResponse DeleteRecordByBillerCode(string _billerCode)
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // The parameter keeps the @Id label, but its one positional slot is compared with
                // BillerCode. Every favourite with that code is removed for every UserId: three
                // matching rows give "Record Deleted 3".
                string Query = string.Format("DELETE FROM {0} WHERE BillerCode=@Id", TableName);

                cmd.CommandText = Query;
                cmd.Parameters.AddWithValue("@Id", _billerCode);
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
                logger.LogError(ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }
            return Resp;
        }

        /// <summary>
        /// Deletes the rows whose IDs appear in _idlist, a comma-separated string, with one DELETE
        /// ... IN statement. Every id is converted by Convert.ToInt32 before the command runs, so a
        /// single non-numeric entry throws, fails the call with its message and deletes nothing.
        /// </summary>
        public ApiResponse DeleteRecordByIdList(string _idlist)
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // For example, "3, 7,,9" splits into "3", " 7" and "9", and the empty entry is
                // dropped. Each part is trimmed and bound as @Id1, @Id2 and @Id3, giving DELETE
                // FROM [JompayFavouriteBiller] WHERE ID IN (?, ?, ?). A null list is treated as
                // empty, which leaves the IN list empty.
                string[] ids = (_idlist ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                List<string> placeholders = new List<string>();
                foreach (string id in ids)
                {
                    placeholders.Add("?");
                    // The name suffix is the placeholder count after the Add, so it runs 1, 2, 3
                    // and so on; only the order matters to OleDb.
                    cmd.Parameters.AddWithValue("@Id" + placeholders.Count.ToString(), Convert.ToInt32(id.Trim()));
                }

                string Query = string.Format("DELETE FROM {0} WHERE ID IN ({1})", TableName, string.Join(", ", placeholders));

                cmd.CommandText = Query;
                cmd.Connection = conn;

                int RecordCount = cmd.ExecuteNonQuery();

                // The outcome goes into Message. A count below the number of ids, such as 2 of 3,
                // still counts as success.
                if (RecordCount > 0)
                {
                    Resp.Message = "Record Deleted " + RecordCount.ToString();
                    Resp.Success = true;
                }

                else if (RecordCount < 0)
                    Resp.Message = "Error";
                else if (RecordCount == 0)
                    Resp.Message = "Record not found";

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
        /// Removes every row in the table, for all users, with no filter.
        /// </summary>
        public ApiResponse DeleteAllRecord()
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string Query = string.Format("DELETE from {0}", TableName);

                cmd.CommandText = Query;
                cmd.Connection = conn;

                int RecordCount = cmd.ExecuteNonQuery();

                // The ID column changes below run only when at least one row was deleted. An
                // already empty table gives "Record not found" in Message and no ALTER statements
                // run.
                if (RecordCount > 0)
                {
                    Resp.Data = "Records Deleted " + RecordCount.ToString();
                    Resp.Success = true;

                    // Turns ID into a plain number column and then back into AUTOINCREMENT on the
                    // now-empty table. The counts these statements return overwrite RecordCount
                    // and are not checked. If either ALTER throws, the catch sets Success false
                    // even though the rows are already gone.
                    cmd.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN ID number", TableName);
                    RecordCount = cmd.ExecuteNonQuery();
                    cmd.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN ID AUTOINCREMENT", TableName);
                    RecordCount = cmd.ExecuteNonQuery();
                }

                else if (RecordCount < 0)
                    Resp.Message = "Error";
                else if (RecordCount == 0)
                    Resp.Message = "Record not found";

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
