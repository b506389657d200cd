/*
 * Reads and writes company profile rows in one database table through OleDb, and wraps each
 * outcome in an ApiResponse instead of letting exceptions escape. Every public method follows the
 * same path: create a new response, open a fresh connection from the connection string the
 * constructor loaded, run one SQL command, and close the connection in a finally block. Row values
 * travel as command parameters, and the table name is formatted in from a constant. The three read
 * methods share ReadRecord to turn each DataRow into a CompanyProfile. Insert, update and delete
 * report the affected row count as text in Data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using PaymentConversionTool;

namespace BRIROREN.Common.Data
{
    /// <summary>
    /// Holds no open connection between calls, so each public method can be called on its own in
    /// any order once the object has been constructed.
    /// </summary>
    public class CompanyComponent
    {
        /// <summary>
        /// The logger is tagged with the declaring type found by reflection, so every logged
        /// exception from this class carries the class name without it being spelled out.
        /// </summary>
        private static readonly BRIROREN.Common.Interface.ILogger logger = new BRIROREN.Common.Interface.Logger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// This field is static, so every CompanyComponent shares one connection string, and each
        /// new instance overwrites it when its constructor runs.
        /// </summary>
        private static string ConnStr = "";
        /// <summary>
        /// The constant already includes square brackets, so it can be placed directly into the SQL
        /// text by String.Format.
        /// </summary>
        private static String TableName = Constants.CompanyTable;
        /// <summary>
        /// Each public method replaces this response at its start and returns it, so a caller gets
        /// the result of its own call rather than one left over from an earlier call.
        /// </summary>
        private BRIROREN.Common.Interface.ApiResponse Resp;

        public CompanyComponent()
        {
            // This must run before any query because all methods build their OleDbConnection from
            // ConnStr.
            ConnStr = Utility.GetConnectionString();
        }

        // Get All Records
        public BRIROREN.Common.Interface.ApiResponse GetRecordList()
        {
            // Returns every company ordered by CompanyName, with Data set to the list even when
            // the list is empty.
            Resp = new BRIROREN.Common.Interface.ApiResponse();

            // The connection is created outside the try so the finally block can still check and
            // close it if Open or the query throws.
            OleDbConnection objConnection = new OleDbConnection(ConnStr);

            try
            {
                OleDbCommand objCommand = objConnection.CreateCommand();
                objConnection.Open();

                // Get
                var sql = String.Format("SELECT * FROM {0} ORDER BY CompanyName ASC", TableName);
                objCommand.CommandText = sql;
                objCommand.Connection = objConnection;

                DataTable dt = new DataTable();
                OleDbDataAdapter da = new OleDbDataAdapter();
                da.SelectCommand = objCommand;
                // Fill loads the whole result into memory before any row is converted, so a
                // conversion error in ReadRecord aborts the whole list, not just one row.
                da.Fill(dt);

                var recList = new List<BRIROREN.Common.Interface.CompanyProfile>();
                foreach (DataRow row in dt.Rows)
                {
                    var rec = ReadRecord(row);
                    recList.Add(rec);
                }

                Resp.Data = recList;
                // Success is set true only when at least one row was read. An empty table leaves
                // Success as the new response had it, while Data still holds an empty list.
                if (recList.Count > 0)
                    Resp.Success = true;

            }
            catch (Exception ex)
            {
                // Unlike the other methods, this catch does not log. It copies the detailed error
                // lines from GetDetailedErrorMessage into Errors instead.
                Resp.Success = false;
                Resp.Message = ex.Message;
                Resp.Errors = BRIROREN.Common.Interface.ApiResponse.GetDetailedErrorMessage(ex).ToArray();
            }
            finally
            {
                // Closing only when the state is not Closed covers both a successful run and a
                // failure after Open, without calling Close on a connection that never opened.
                if (objConnection.State != System.Data.ConnectionState.Closed)
                    objConnection.Close();
            }

            return Resp;
        }

        // Get Individual Record
        public BRIROREN.Common.Interface.ApiResponse GetRecord(string _id)
        {
            // Looks up a company by the string id, and returns a list of zero or one matching
            // profiles rather than a single object.
            Resp = new BRIROREN.Common.Interface.ApiResponse();

            OleDbConnection objConnection = new OleDbConnection(ConnStr);

            try
            {
                OleDbCommand objCommand = objConnection.CreateCommand();
                objConnection.Open();
                // Get 
                var sql = String.Format("SELECT * FROM {0} WHERE Id=@Id", TableName);
                objCommand.CommandText = sql;
                // OleDbCommand binds parameters by position, not by name, so this one parameter
                // fills the single placeholder in the WHERE clause.
                objCommand.Parameters.AddWithValue("@Id", _id);
                objCommand.Connection = objConnection;

                DataTable dt = new DataTable();
                OleDbDataAdapter da = new OleDbDataAdapter();
                da.SelectCommand = objCommand;
                da.Fill(dt);

                var recList = new List<BRIROREN.Common.Interface.CompanyProfile>();
                foreach (DataRow row in dt.Rows)
                {
                    var rec = ReadRecord(row);
                    recList.Add(rec);
                }

                // A missing id produces an empty list and leaves Success unset rather than
                // producing an error message, so callers must check Success or the list count.
                Resp.Data = recList;
                if (recList.Count > 0)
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
                if (objConnection.State != System.Data.ConnectionState.Closed)
                    objConnection.Close();
            }

            return Resp;
        }

        // Get Individual Record
        public BRIROREN.Common.Interface.ApiResponse GetRecordByName(string _name)
        {
            // Matches CompanyName exactly through a parameter. If several rows share the name, all
            // of them are returned in the list.
            Resp = new BRIROREN.Common.Interface.ApiResponse();

            OleDbConnection objConnection = new OleDbConnection(ConnStr);

            try
            {
                OleDbCommand objCommand = objConnection.CreateCommand();
                objConnection.Open();
                // Get 
                var sql = String.Format("SELECT * FROM {0} WHERE CompanyName=@Id", TableName);
                objCommand.CommandText = sql;
                // The parameter is named @Id but carries the company name. Because OleDb binding
                // is positional, only its order matters.
                objCommand.Parameters.AddWithValue("@Id", _name);
                objCommand.Connection = objConnection;

                DataTable dt = new DataTable();
                OleDbDataAdapter da = new OleDbDataAdapter();
                da.SelectCommand = objCommand;
                da.Fill(dt);

                var recList = new List<BRIROREN.Common.Interface.CompanyProfile>();
                foreach (DataRow row in dt.Rows)
                {
                    var rec = ReadRecord(row);
                    recList.Add(rec);
                }

                Resp.Data = recList;
                if (recList.Count > 0)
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
                if (objConnection.State != System.Data.ConnectionState.Closed)
                    objConnection.Close();
            }

            return Resp;
        }


        // Get a record from recordset
        static BRIROREN.Common.Interface.CompanyProfile ReadRecord(DataRow row)
        {
            // ReadRecord converts each field via ToString. A DBNull Id or BankTransferLimit
            // becomes an empty string, Convert then throws FormatException, and the calling
            // method's catch turns that into Success false. Convert.ToDecimal parses with the
            // current culture, for example "1500.50" becomes 1500.50m under a culture that uses a
            // dot decimal separator.
            BRIROREN.Common.Interface.CompanyProfile rec = new BRIROREN.Common.Interface.CompanyProfile
            {
                Id = Convert.ToInt32(row["Id"].ToString()),
                CompanyName = row["CompanyName"].ToString(),
                AccountNumber = row["AccountNumber"].ToString(),
                BankTransferLimit = Convert.ToDecimal(row["BankTransferLimit"].ToString()),
                PayType = row["PayType"].ToString(),
                EncryptExportFile = Utility.GetBool(row["EncryptExportFile"].ToString()),
                ApplicantEmail = row["ApplicantEmail"].ToString(),
                IsDefault = Utility.GetBool(row["IsDefault"].ToString()),
                RowStatus = row["RowStatus"].ToString(),
                CreatedBy = row["CreatedBy"].ToString(),
                CreatedDate = Utility.GetDate(row["CreatedDate"]),
                UpdatedBy = row["UpdatedBy"].ToString(),
                UpdatedDate = Utility.GetDate(row["UpdatedDate"]),
                BusinessRegNo = row["BusinessRegNo"].ToString()
            };

            // The static helper shares no state with the instance, so all three read methods can
            // call it per row.
            return rec;
        }

        // Create new Record
        public BRIROREN.Common.Interface.ApiResponse AddRecord(BRIROREN.Common.Interface.CompanyProfile _rec)
        {
            // Inserts one company, leaving Id out of the column list so its value comes from the
            // table itself.
            Resp = new BRIROREN.Common.Interface.ApiResponse();
            // The column order here must match the order of the thirteen AddWithValue calls below,
            // because OleDb assigns values to the question marks strictly by position.
            string sqlHdr = "[CompanyName], [AccountNumber], [BankTransferLimit], [PayType], [EncryptExportFile], [ApplicantEmail], [IsDefault], [RowStatus], [CreatedDate], [CreatedBy], [UpdatedDate], [UpdatedBy], [BusinessRegNo]";
            OleDbConnection objConnection = new OleDbConnection(ConnStr);

            try
            {
                OleDbCommand objCommand = objConnection.CreateCommand();
                objConnection.Open();

                // Insert 
                // Need to use question mark as place holder for OleDB
                string sqlFmt = @"INSERT INTO {0} ({1}) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                // The formatted statement has thirteen columns and thirteen question marks. Adding
                // a column means extending sqlHdr, the placeholders and the parameters together.
                var sql = String.Format(sqlFmt, TableName, sqlHdr);
                objCommand.CommandText = sql;
                // The names given to these parameters are ignored by OleDb. Only the call order
                // decides which column each value lands in.
                objCommand.Parameters.AddWithValue("@CompanyName", _rec.CompanyName);
                objCommand.Parameters.AddWithValue("@AccountNumber", Utility.NullString(_rec.AccountNumber));
                objCommand.Parameters.AddWithValue("@BankTransferLimit", Utility.GetDecimal(_rec.BankTransferLimit));
                objCommand.Parameters.AddWithValue("@PayType", Utility.NullString(_rec.PayType));
                objCommand.Parameters.AddWithValue("@EncryptExportFile", Utility.GetBool(_rec.EncryptExportFile));
                objCommand.Parameters.AddWithValue("@ApplicantEmail", Utility.NullString(_rec.ApplicantEmail));
                objCommand.Parameters.AddWithValue("@IsDefault", Utility.GetBool(_rec.IsDefault));
                objCommand.Parameters.AddWithValue("@RowStatus", Utility.NullString(_rec.RowStatus));
                objCommand.Parameters.AddWithValue("@CreatedDate", Utility.NullString(_rec.CreatedDate));
                objCommand.Parameters.AddWithValue("@CreatedBy", Utility.NullString(_rec.CreatedBy));
                objCommand.Parameters.AddWithValue("@UpdatedDate", Utility.NullString(_rec.UpdatedDate));
                objCommand.Parameters.AddWithValue("@UpdatedBy", Utility.NullString(_rec.UpdatedBy));
                objCommand.Parameters.AddWithValue("@BusinessRegNo", Utility.NullString(_rec.BusinessRegNo));
                objCommand.Connection = objConnection;

                // ExecuteNonQuery returns the number of rows inserted, and a failed insert throws
                // into the catch rather than returning a count.
                var rowCount = objCommand.ExecuteNonQuery();
                // Any non-negative count counts as success, including zero. A negative count sets
                // Data to "Error" and leaves Success as it was.
                if (rowCount >= 0)
                {
                    Resp.Data = "Record Inserted";
                    Resp.Success = true;
                }
                else if (rowCount < 0) { Resp.Data = "Error"; }
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (objConnection.State != System.Data.ConnectionState.Closed) objConnection.Close();
            }

            return Resp;
        }

        // Update Individual Record
        public BRIROREN.Common.Interface.ApiResponse UpdateRecord(BRIROREN.Common.Interface.CompanyProfile _rec)
        {
            // Overwrites every listed column of the row whose ID equals _rec.Id, including the
            // created fields, so callers must pass the full record.
            Resp = new BRIROREN.Common.Interface.ApiResponse();
            OleDbConnection objConnection = new OleDbConnection(ConnStr);

            try
            {
                OleDbCommand objCommand = objConnection.CreateCommand();
                objConnection.Open();

                // Update
                string fldList = "CompanyName, AccountNumber, BankTransferLimit, PayType, EncryptExportFile, ApplicantEmail, IsDefault, RowStatus, CreatedDate, CreatedBy, UpdatedDate, UpdatedBy, BusinessRegNo";
                // GetSqlFormat turns the comma list into the SET clause. Its column order must
                // stay aligned with the parameter order that follows.
                string sqlFldFmt = Utility.GetSqlFormat(fldList); // Format to place holder C1 = @C1, ...

                string sqlFmt = "UPDATE {0} SET {1} Where ID=@Id";
                var sql = String.Format(sqlFmt, TableName, sqlFldFmt);
                objCommand.CommandText = sql;
                // The thirteen field parameters are added in fldList order, which is the order
                // their placeholders appear in the SET clause.
                objCommand.Parameters.AddWithValue("@CompanyName", _rec.CompanyName);
                objCommand.Parameters.AddWithValue("@AccountNumber", Utility.NullString(_rec.AccountNumber));
                objCommand.Parameters.AddWithValue("@BankTransferLimit", Utility.GetDecimal(_rec.BankTransferLimit));
                objCommand.Parameters.AddWithValue("@PayType", Utility.NullString(_rec.PayType));
                objCommand.Parameters.AddWithValue("@EncryptExportFile", Utility.GetBool(_rec.EncryptExportFile));
                objCommand.Parameters.AddWithValue("@ApplicantEmail", Utility.NullString(_rec.ApplicantEmail));
                objCommand.Parameters.AddWithValue("@IsDefault", Utility.GetBool(_rec.IsDefault));
                objCommand.Parameters.AddWithValue("@RowStatus", Utility.NullString(_rec.RowStatus));
                objCommand.Parameters.AddWithValue("@CreatedDate", Utility.NullString(_rec.CreatedDate));
                objCommand.Parameters.AddWithValue("@CreatedBy", Utility.NullString(_rec.CreatedBy));
                objCommand.Parameters.AddWithValue("@UpdatedDate", Utility.NullString(_rec.UpdatedDate));
                objCommand.Parameters.AddWithValue("@UpdatedBy", Utility.NullString(_rec.UpdatedBy));
                objCommand.Parameters.AddWithValue("@BusinessRegNo", Utility.NullString(_rec.BusinessRegNo));
                // Id is added last because its placeholder is the last one in the statement, after
                // the SET clause, and it is passed as a string.
                objCommand.Parameters.AddWithValue("@Id", _rec.Id.ToString());
                objCommand.Connection = objConnection;


                var rowCount = objCommand.ExecuteNonQuery();
                // For example, a count of 1 gives "1 Record Updated" with Success true. A count of
                // 0 means no row had that ID and gives "Record not found" with Success unchanged.
                if (rowCount > 0)
                {
                    Resp.Data = rowCount.ToString() + " Record Updated";
                    Resp.Success = true;
                }
                else if (rowCount < 0) { Resp.Data = "Error"; }
                else if (rowCount == 0) { Resp.Data = "Record not found"; }
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (objConnection.State != System.Data.ConnectionState.Closed) objConnection.Close();
            }

            return Resp;
        }

        // Delete Individual Record
        public BRIROREN.Common.Interface.ApiResponse DeleteRecord(string _id)
        {
            // Deletes by the string id passed in, using the same open, execute and close pattern
            // as the other methods.
            Resp = new BRIROREN.Common.Interface.ApiResponse();
            OleDbConnection objConnection = new OleDbConnection(ConnStr);

            try
            {
                OleDbCommand objCommand = objConnection.CreateCommand();
                objConnection.Open();

                // Delete
                var sql = String.Format("DELETE FROM {0} WHERE Id=@Id", TableName);
                objCommand.CommandText = sql;
                objCommand.Parameters.AddWithValue("@Id", _id);
                objCommand.Connection = objConnection;


                // The outcome is decided by the affected row count. A count of 1 gives "Record
                // Deleted 1", and a count of 0 reports that the record was not found without
                // setting Success.
                var rowCount = objCommand.ExecuteNonQuery();
                if (rowCount > 0)
                {
                    Resp.Data = "Record Deleted " + rowCount.ToString();
                    Resp.Success = true;
                }
                else if (rowCount < 0) { Resp.Data = "Error"; }
                else if (rowCount == 0) { Resp.Data = "Record not found"; }
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (objConnection.State != System.Data.ConnectionState.Closed) objConnection.Close();
            }

            return Resp;
        }

    }
}
