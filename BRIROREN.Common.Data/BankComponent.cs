/*
 * Lists, looks up, inserts, updates and deletes rows of the [Bank] table of an OLE DB database,
 * returning them as lists of Bank objects inside an ApiResponse. Each public method opens its own
 * connection from a connection string kept in a static field, which every constructor call
 * refreshes. Queries fill a DataTable that SetRecord turns into a list through ReadRecord, adding
 * a -- Please select -- entry in front when more than one row came back. The bank list hides rows
 * marked with Globals.RowStatusDeleted and can be narrowed by the UsedByRPP flag, while both
 * delete methods remove rows outright.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using System.Text;

using BRIROREN.Common.Interface;

namespace BRIROREN.Common.Data
{
    /// <summary>
    /// Summary description for BankComponent
    /// </summary>
    public class BankComponent
    {
        /// <summary>
        /// Holds the response of the latest call; each public method replaces it with a new
        /// ApiResponse and returns that same object.
        /// </summary>
        private ApiResponse Resp;

        // for logging
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// connection string
        /// </summary>
        private static string ConnStr = "";

        /// <summary>
        /// Bank table name
        /// </summary>
        private static string TableName = "[Bank]";

        /// <summary>
        /// Summary description for BankComponent
        /// </summary>
        public BankComponent()
        {
            // ConnStr and TableName are static. Each new BankComponent therefore overwrites the
            // one connection string shared by every instance of the class, including instances
            // created earlier.
            ConnStr = PaymentConversionTool.Utility.GetConnectionString();
        }

        #region Bank

        /// <summary>
        /// This method is use to Get Bank Record
        /// </summary>
        /// <returns>Returns ApiResponse which will contain the List of Bank</returns>
        public ApiResponse GetRecordList(int filterMode = 0)
        {
            Resp = new ApiResponse();

            using (OleDbConnection Conn = new OleDbConnection(ConnStr))
            {
                try
                {
                    // The clause always excludes rows whose RowStatus equals
                    // Globals.RowStatusDeleted, then may narrow on the UsedByRPP flag column. For
                    // example, a filterMode equal to Globals.FilterRppOnly gives RowStatus <>
                    // @rowStatus AND UsedByRPP. A value matching neither constant leaves only the
                    // RowStatus test.
                    StringBuilder sqlWhere = new StringBuilder("RowStatus <> @rowStatus");
                    if (filterMode == PaymentConversionTool.Globals.FilterRppOnly)
                    {
                        sqlWhere.Append(" AND UsedByRPP");
                    }
                    if (filterMode == PaymentConversionTool.Globals.FilterNonRppOnly)
                    {
                        sqlWhere.Append(" AND NOT UsedByRPP");
                    }
                    OleDbCommand Cmd = Conn.CreateCommand();
                    Conn.Open();
                    // sqlWhere holds only fixed text, and the status value goes in as a parameter.
                    // Banks come back sorted by name.
                    string sql = string.Format("SELECT * FROM {0} WHERE {1} ORDER BY BankName ASC", TableName, sqlWhere);
                    Cmd.CommandText = sql;
                    Cmd.Parameters.AddWithValue("@rowStatus", PaymentConversionTool.Globals.RowStatusDeleted);
                    Cmd.Connection = Conn;

                    DataTable dt = new DataTable();
                    OleDbDataAdapter da = new OleDbDataAdapter();
                    da.SelectCommand = Cmd;
                    da.Fill(dt);

                    // SetRecord may put the -- Please select -- entry in front, so Data can hold
                    // one more item than the query returned.
                    Resp.Data = SetRecord(dt);
                    Resp.Success = true;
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
        /// This method is use to get Bank by Id
        /// </summary>
        /// <returns>Returns ApiResponse which will contain the Bank</returns>
        public ApiResponse GetRecord(string _id)
        {
            Resp = new ApiResponse();

            using (OleDbConnection Conn = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand Cmd = Conn.CreateCommand();
                    Conn.Open();
                    // The result is still a list built by SetRecord, empty when no row has that
                    // Id. This lookup does not test RowStatus, so a row marked deleted is returned
                    // as well.
                    string sql = string.Format("SELECT * FROM {0} WHERE Id=@Id", TableName);
                    Cmd.CommandText = sql;
                    Cmd.Parameters.AddWithValue("@Id", _id);
                    Cmd.Connection = Conn;

                    DataTable dt = new DataTable();
                    OleDbDataAdapter da = new OleDbDataAdapter();
                    da.SelectCommand = Cmd;
                    da.Fill(dt);

                    Resp.Data = SetRecord(dt);
                    Resp.Success = true;
                }
                catch (Exception e)
                {
                    Resp.Success = false;
                    Resp.Message = e.Message;
                    // Unlike GetRecordList, failures here are logged and Errors is left unset.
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
        /// This is a utility method used by GetRecord(s)
        /// </summary>
        /// <param name="row">DataRow</param>
        /// <returns>Returns Bank</returns>
        private static Bank ReadRecord(DataRow row)
        {
            // Builds a Bank from one row. Id must hold numeric text, or Convert.ToInt32 throws and
            // the caller's catch fails the whole call. Text columns read DBNull as empty strings,
            // while the flag and the dates go through Utility.GetBool and Utility.GetDate.
            return new Bank()
            {
                Id = Convert.ToInt32(row["Id"].ToString()),
                BIC = row["BIC"].ToString(),
                BankName = row["BankName"].ToString(),
                UsedByRPP = PaymentConversionTool.Utility.GetBool(row["UsedByRPP"]),
                ImportFileName = row["ImportFileName"].ToString(),
                ImportFileDate = PaymentConversionTool.Utility.GetDate(row["ImportFileDate"]),
                ImportBy = row["ImportBy"].ToString(),
                RowStatus = row["RowStatus"].ToString(),
                CreatedBy = row["CreatedBy"].ToString(),
                CreatedDate = PaymentConversionTool.Utility.GetDate(row["CreatedDate"]),
                UpdatedBy = row["UpdatedBy"].ToString(),
                UpdatedDate = PaymentConversionTool.Utility.GetDate(row["UpdatedDate"]),
            };

        }

        /// <summary>
        /// This function is used to add Bank
        /// </summary>
        /// <param name="_rec">Include all the Record want to Add</param>
        /// <returns>Returns ApiResponse which will contain the inserted Record Id</returns>
        public ApiResponse AddRecord(Bank _rec)
        {
            // The column names live in locals, so the INSERT column list and the parameter labels
            // below come from the same strings.
            string _bic = "BIC";
            string _bankName = "BankName";
            string _usedByRpp = "UsedByRPP";
            string _importFileName = "ImportFileName";
            string _importFileDate = "ImportFileDate";
            string _importBy = "ImportBy";
            string _rowStatus = "RowStatus";
            string _createdDate = "CreatedDate";
            string _createdBy = "CreatedBy";
            string _updatedDate = "UpdatedDate";
            string _updatedBy = "UpdatedBy";
            string InsCol = _bic + ", " + _bankName + ", " + _usedByRpp + ", " + _importFileName + ", " + _importFileDate + ", " + _importBy + ", " + _rowStatus + ", " + _createdDate + ", " + _createdBy + ", " + _updatedDate + ", " + _updatedBy;
            // Eleven ? markers, one per column in InsCol.
            string InsParams = "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?";

            // This connection is not in a using block; the finally below is what closes it.
            OleDbConnection Conn = new OleDbConnection(ConnStr);
            this.Resp = new ApiResponse();

            try
            {
                OleDbCommand Cmd = Conn.CreateCommand();
                Conn.Open();
                String InsFormat = "INSERT INTO {0} ({1}) VALUES ({2})";
                string sql = string.Format(InsFormat, TableName, InsCol, InsParams);
                Cmd.CommandText = sql;
                // OleDb fills the ? markers by position, so these calls follow the exact order of
                // InsCol. Reordering one list without the other puts values into the wrong
                // columns. BIC and BankName go in unconverted, UsedByRPP goes through GetBool, and
                // the rest go through NullString.
                Cmd.Parameters.AddWithValue("@" + _bic, _rec.BIC);
                Cmd.Parameters.AddWithValue("@" + _bankName, _rec.BankName);
                Cmd.Parameters.AddWithValue("@" + _usedByRpp, PaymentConversionTool.Utility.GetBool(_rec.UsedByRPP));
                Cmd.Parameters.AddWithValue("@" + _importFileName, PaymentConversionTool.Utility.NullString(_rec.ImportFileName));
                Cmd.Parameters.AddWithValue("@" + _importFileDate, PaymentConversionTool.Utility.NullString(_rec.ImportFileDate));
                Cmd.Parameters.AddWithValue("@" + _importBy, PaymentConversionTool.Utility.NullString(_rec.ImportBy));
                Cmd.Parameters.AddWithValue("@" + _rowStatus, PaymentConversionTool.Utility.NullString(_rec.RowStatus));
                Cmd.Parameters.AddWithValue("@" + _createdDate, PaymentConversionTool.Utility.NullString(_rec.CreatedDate));
                Cmd.Parameters.AddWithValue("@" + _createdBy, PaymentConversionTool.Utility.NullString(_rec.CreatedBy));
                Cmd.Parameters.AddWithValue("@" + _updatedDate, PaymentConversionTool.Utility.NullString(_rec.UpdatedDate));
                Cmd.Parameters.AddWithValue("@" + _updatedBy, PaymentConversionTool.Utility.NullString(_rec.UpdatedBy));

                Cmd.Connection = Conn;
                int x = Cmd.ExecuteNonQuery();

                // Any non-negative count, zero included, is reported as Record Inserted with
                // Success true. A negative count sets Data to Error without setting Success.
                if (x >= 0)
                {
                    this.Resp.Data = "Record Inserted";
                    this.Resp.Success = true;
                }
                else if (x < 0)
                {
                    this.Resp.Data = "Error";
                }
            }
            catch (Exception e)
            {
                this.Resp.Success = false;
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

            return this.Resp;
        }

        /// <summary>
        /// This function is used to update Bank
        /// </summary>
        /// <param name="_rec">Include all the Record want to Update</param>
        /// <returns>Returns ApiResponse which will contain the Result</returns>
        public ApiResponse UpdateRecord(Bank _rec)
        {
            // The same column names as in AddRecord, here used to build the SET list instead of an
            // INSERT column list.
            string _bic = "BIC";
            string _bankName = "BankName";
            string _usedByRpp = "UsedByRPP";
            string _importFileName = "ImportFileName";
            string _importFileDate = "ImportFileDate";
            string _importBy = "ImportBy";
            string _rowStatus = "RowStatus";
            string _createdDate = "CreatedDate";
            string _createdBy = "CreatedBy";
            string _updatedDate = "UpdatedDate";
            string _updatedBy = "UpdatedBy";
            string UpdCol = _bic + ", " + _bankName + ", " + _usedByRpp + ", " + _importFileName + ", " + _importFileDate + ", " + _importBy + ", " + _rowStatus + ", " + _createdDate + ", " + _createdBy + ", " + _updatedDate + ", " + _updatedBy;

            OleDbConnection Conn = new OleDbConnection(ConnStr);
            this.Resp = new ApiResponse();

            try
            {
                OleDbCommand Cmd = Conn.CreateCommand();
                Conn.Open();

                // Utility.GetSqlFormat builds the SET part from UpdCol, and the Id condition
                // follows it at the end of the statement.
                string UpdFormat = PaymentConversionTool.Utility.GetSqlFormat(UpdCol);
                string sql = string.Format("UPDATE {0} SET {1} Where ID=@Id", TableName, UpdFormat);
                Cmd.CommandText = sql;
                // Values are added in UpdCol order with Id last, so they line up with the SET list
                // followed by WHERE ID=@Id, since OleDb binds by position. Every column is
                // written, CreatedDate and CreatedBy included, so the caller must pass the
                // complete record and not only the changed fields.
                Cmd.Parameters.AddWithValue("@" + _bic, _rec.BIC);
                Cmd.Parameters.AddWithValue("@" + _bankName, _rec.BankName);
                Cmd.Parameters.AddWithValue("@" + _usedByRpp, PaymentConversionTool.Utility.GetBool(_rec.UsedByRPP));
                Cmd.Parameters.AddWithValue("@" + _importFileName, PaymentConversionTool.Utility.NullString(_rec.ImportFileName));
                Cmd.Parameters.AddWithValue("@" + _importFileDate, PaymentConversionTool.Utility.NullString(_rec.ImportFileDate));
                Cmd.Parameters.AddWithValue("@" + _importBy, PaymentConversionTool.Utility.NullString(_rec.ImportBy));
                Cmd.Parameters.AddWithValue("@" + _rowStatus, PaymentConversionTool.Utility.NullString(_rec.RowStatus));
                Cmd.Parameters.AddWithValue("@" + _createdDate, PaymentConversionTool.Utility.NullString(_rec.CreatedDate));
                Cmd.Parameters.AddWithValue("@" + _createdBy, PaymentConversionTool.Utility.NullString(_rec.CreatedBy));
                Cmd.Parameters.AddWithValue("@" + _updatedDate, PaymentConversionTool.Utility.NullString(_rec.UpdatedDate));
                Cmd.Parameters.AddWithValue("@" + _updatedBy, PaymentConversionTool.Utility.NullString(_rec.UpdatedBy));
                Cmd.Parameters.AddWithValue("@Id", _rec.Id.ToString());

                Cmd.Connection = Conn;
                int x = Cmd.ExecuteNonQuery();

                // x counts the rows changed. An existing Id normally gives 1, producing 1 Record
                // Updated with Success true. A count of 0 means no row had that Id, and Success is
                // not set.
                if (x > 0)
                {
                    this.Resp.Data = x.ToString() + " Record Updated";
                    this.Resp.Success = true;
                }
                else if (x < 0)
                {
                    this.Resp.Data = "Error";
                }
                else if (x == 0)
                {
                    this.Resp.Data = "Record not found";
                }
            }
            catch (Exception e)
            {
                this.Resp.Success = false;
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

            return this.Resp;
        }

        /// <summary>
        /// This is a utility method used by GetRecord(s)
        /// </summary>
        /// <param name="table">DataTable</param>
        /// <returns>Returns List of Bank</returns>
        private List<Bank> SetRecord(DataTable table)
        {
            // Maps every row to a Bank in table order through ReadRecord; GetRecordList, GetRecord
            // and AnyRecordExist all build their Data here.
            List<Bank> _lst = new List<Bank>();

            foreach (DataRow row in table.Rows)
            {
                Bank _rec = BankComponent.ReadRecord(row);
                _lst.Add(_rec);
            }

            // For displaying "-- Please select --"
            if (table.Rows.Count > 1)
            {
                // The placeholder is added only when more than one row came back. Three banks
                // return four items with the placeholder first, while zero or one row comes back
                // unchanged. It carries Id 0, RowStatus A, UsedByRPP true and the current time as
                // its dates.
                var _bank = new Bank()
                {
                    Id = 0,
                    BIC = "",
                    BankName = "-- Please select --",
                    UsedByRPP = true,
                    ImportFileName = "",
                    ImportFileDate = DateTime.Now,
                    ImportBy = "",
                    RowStatus = "A",
                    CreatedBy = "System",
                    CreatedDate = DateTime.Now,
                    UpdatedBy = null,
                    UpdatedDate = null,
                };
                // Inserting at index 0 moves every real bank down one position.
                _lst.Insert(0, _bank);
            }

            return _lst;
        }

        /// <summary>
        /// This method is use to delete Bank Record by Id
        /// </summary>
        /// <returns>Returns ApiResponse which will contain number of record deleted</returns>
        public ApiResponse DeleteRecord(string _id)
        {
            // Removes the row outright rather than marking its RowStatus, so GetRecord can no
            // longer find it afterwards.
            this.Resp = new ApiResponse();

            using (OleDbConnection Conn = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand Cmd = Conn.CreateCommand();
                    Conn.Open();
                    string sql = string.Format("DELETE FROM {0} WHERE Id=@Id", TableName);
                    Cmd.CommandText = sql;
                    Cmd.Parameters.AddWithValue("@Id", _id);
                    Cmd.Connection = Conn;
                    int x = Cmd.ExecuteNonQuery();

                    if (x > 0)
                    {
                        this.Resp.Data = "Record Deleted " + x.ToString();
                        this.Resp.Success = true;
                    }
                    else if (x < 0)
                    {
                        this.Resp.Data = "Error";
                    }
                    else if (x == 0)
                    {
                        // No row had that Id. The reason goes to Data, not to Message as in
                        // DeleteAllRecord, and Success is not set.
                        this.Resp.Data = "Record not found";
                    }
                }
                catch (Exception e)
                {
                    this.Resp.Success = false;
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

        /// <summary>
        /// This function is used to delete all bank record
        /// </summary>
        /// <returns>Returns ApiResponse which will contain number of record deleted</returns>
        public ApiResponse DeleteAllRecord()
        {
            this.Resp = new ApiResponse();

            using (OleDbConnection Conn = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand Cmd = Conn.CreateCommand();
                    Conn.Open();

                    string sql = string.Format("DELETE from {0}", TableName);
                    Cmd.CommandText = sql;

                    Cmd.Connection = Conn;
                    // x is the number of rows removed; only a positive count goes on to the
                    // counter restart below.
                    int x = Cmd.ExecuteNonQuery();

                    if (x > 0)
                    {
                        this.Resp.Data = "Records Deleted " + x.ToString();
                        this.Resp.Success = true;

                        // Restarts the Id counter after the table is emptied, the same way as the
                        // audit log. A failure here leaves Success true, as the rows are already
                        // gone, with the error in Message.
                        Cmd.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN ID number", TableName);
                        x = Cmd.ExecuteNonQuery();

                        Cmd.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN ID AUTOINCREMENT", TableName);
                        x = Cmd.ExecuteNonQuery();
                    }
                    else if (x < 0)
                    {
                        this.Resp.Message = "Error";
                    }
                    else if (x == 0)
                    {
                        // An empty table reports through Message, and Success is not set.
                        this.Resp.Message = "Record not found";
                    }
                }
                catch (Exception e)
                {
                    // Data is set only after rows are deleted. An exception from Open or from the
                    // DELETE therefore leaves Data null and gives Success false.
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
       
        /// <summary>
        /// This method is use to ensure if banks data exist
        /// </summary>
        public ApiResponse AnyRecordExist()
        {
            // Data holds a list with at most one live bank, and the list is empty when every row
            // is marked deleted or the table is empty. Success is true in both cases, so the
            // caller must check the list.
            Resp = new ApiResponse();

            using (OleDbConnection Conn = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand Cmd = Conn.CreateCommand();
                    Conn.Open();
                    // TOP 1 keeps the result to a single row, so SetRecord never adds the
                    // placeholder entry here.
                    string sql = string.Format("SELECT TOP 1 * FROM {0} WHERE RowStatus <> @rowStatus", TableName);
                    Cmd.CommandText = sql;
                    Cmd.Parameters.AddWithValue("@rowStatus", PaymentConversionTool.Globals.RowStatusDeleted);
                    Cmd.Connection = Conn;

                    DataTable dt = new DataTable();
                    OleDbDataAdapter da = new OleDbDataAdapter();
                    da.SelectCommand = Cmd;
                    da.Fill(dt);

                    Resp.Data = SetRecord(dt);
                    Resp.Success = true;
                }
                catch (Exception e)
                {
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
        #endregion
    }
}
