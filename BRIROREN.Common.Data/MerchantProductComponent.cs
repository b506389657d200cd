/*
 * Reads and writes rows of the MerchantProduct table through OLE DB and reports the outcome of
 * each command in an ApiResponse rather than throwing it. Every public method follows one pattern:
 * it replaces the Resp field with a fresh response, opens a new connection on the static
 * connection string that the constructor sets, and runs one command (DeleteAllRecord can run
 * three). The finally block then closes the connection. Query results fill a DataTable, which
 * SetRecord turns into MerchantProduct objects through ReadRecord. All four reading methods skip
 * rows whose RowStatus equals Globals.RowStatusDeleted, while both delete methods remove rows
 * outright, whatever their status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using BRIROREN.Common.Interface;
using PaymentConversionTool;

namespace BRIROREN.Common.Data
{
    public class MerchantProductComponent
    {
        #region properties
        /// <summary>
        /// Shared by all instances. Every method except GetRecordList writes caught exceptions
        /// here; GetRecordList puts the details into Resp.Errors instead.
        /// </summary>
        static readonly ILogger logger = new Logger(MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Static, so every instance shares one value, and each constructor call overwrites it with
        /// Utility.GetConnectionString().
        /// </summary>
        private static string ConnStr = "";
        /// <summary>
        /// Written in brackets so it is read as one identifier. It is formatted straight into every
        /// SQL string and never passed as a parameter.
        /// </summary>
        private static string TableName = "[MerchantProduct]";
        /// <summary>
        /// Holds the response of the latest call. Each public method replaces it before doing
        /// anything, so no previous result carries over.
        /// </summary>
        private ApiResponse Resp;
        #endregion

        #region constructor
        public MerchantProductComponent()
        {
            ConnStr = Utility.GetConnectionString();
        }
        #endregion

        #region GetRecordList
        /// <summary>
        /// Returns all non-deleted rows as a List&lt;MerchantProduct&gt; in Resp.Data, sorted by
        /// MerchantName and then ProductName. An empty table still gives Success true, with an
        /// empty list.
        /// </summary>
        public ApiResponse GetRecordList()
        {
            Resp = new ApiResponse();
            // Built outside the try, so an exception from the connection constructor reaches the
            // caller instead of Resp. Once the connection exists, finally closes it on every path.
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string cmdText = string.Format("SELECT * FROM {0} WHERE RowStatus <> @rowStatus ORDER BY MerchantName ASC, ProductName ASC", TableName);
                cmd.CommandText = cmdText;
                // The OLE DB provider binds parameters in the order they are added, not by name.
                // This single value therefore fills the one placeholder in the query.
                cmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);

                cmd.Connection = conn;
                DataTable table = new DataTable();
                OleDbDataAdapter adapter = new OleDbDataAdapter();
                adapter.SelectCommand = cmd;
                // Fill finds the connection already open, so it leaves it open and finally closes
                // it.
                adapter.Fill(table);
                List<MerchantProduct> recs = SetRecord(table);
                Resp.Data = recs;
                Resp.Success = true;
            }
            catch (Exception err)
            {
                Resp.Success = false;
                Resp.Message = err.Message;
                // Errors gets the detailed messages from GetDetailedErrorMessage. This method does
                // not call the logger.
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
        /// Looks up one record by Id and skips rows marked deleted. Resp.Data is a list that holds
        /// the match, or is empty when the Id is absent or deleted. Success is true in both cases.
        /// </summary>
        public ApiResponse GetRecord(string _id)
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string cmdText = string.Format("SELECT * FROM {0} WHERE Id=@Id AND RowStatus <> @rowStatus", TableName);
                cmd.CommandText = cmdText;
                // @Id must be added before @rowStatus, because binding is positional and Id=@Id
                // comes first in the WHERE clause.
                cmd.Parameters.AddWithValue("@Id", _id);
                cmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);

                cmd.Connection = conn;
                DataTable table = new DataTable();
                OleDbDataAdapter adapter = new OleDbDataAdapter();
                adapter.SelectCommand = cmd;
                adapter.Fill(table);
                List <MerchantProduct> recs = SetRecord(table);
                Resp.Data = recs;
                Resp.Success = true;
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
        /// Maps one DataRow to a MerchantProduct by column name. A missing column throws
        /// ArgumentException, and a NULL or non-numeric Id makes Convert.ToInt32 throw. Either
        /// exception ends in the calling method's catch. Text columns holding NULL come back as
        /// empty text, because DBNull.ToString is used, not null.
        /// </summary>
        private static MerchantProduct ReadRecord(DataRow row)
        {
            MerchantProduct rec = new MerchantProduct()
            {
                Id = Convert.ToInt32(row["Id"].ToString()),
                CompanyRegistrationNo = row["CompanyRegistrationNo"].ToString(),
                MerchantCode = row["MerchantCode"].ToString(),
                MerchantName = row["MerchantName"].ToString(),
                ProductCode = row["ProductCode"].ToString(),
                ProductName = row["ProductName"].ToString(),
                ServiceSubscribed = row["ServiceSubscribed"].ToString(),
                CreditingAgent = row["CreditingAgent"].ToString(),
                MerchantStatus = row["MerchantStatus"].ToString(),
                ProductStatus = row["ProductStatus"].ToString(),
                ImportFileName = row["ImportFileName"].ToString(),
                ImportFileDate = Utility.GetDate(row["ImportFileDate"]),
                ImportBy = row["ImportBy"].ToString(),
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
        /// Inserts one row built from _rec. Id is not in the column list, so the table supplies
        /// that value. Success is true whenever ExecuteNonQuery returns without throwing.
        /// </summary>
        public ApiResponse AddRecord(MerchantProduct _rec)
        {
            // Each name serves twice: as a column name in fieldText and, with an @ prefix, as a
            // parameter label. Each column is therefore spelled once.
            string _companyRegistrationNo = "CompanyRegistrationNo";
            string _merchantCode = "MerchantCode";
            string _merchantName = "MerchantName";
            string _productCode = "ProductCode";
            string _productName = "ProductName";
            string _serviceSubscribed = "ServiceSubscribed";
            string _creditingAgent = "CreditingAgent";
            string _merchantStatus = "MerchantStatus";
            string _productStatus = "ProductStatus";
            string _importFileName = "ImportFileName";
            string _importFileDate = "ImportFileDate";
            string _importBy = "ImportBy";
            string _rowStatus = "RowStatus";
            string _createdDate = "CreatedDate";
            string _createdBy = "CreatedBy";
            string _updatedDate = "UpdatedDate";
            string _updatedBy = "UpdatedBy";

            string fieldText = _companyRegistrationNo+", "+_merchantCode+", "+_merchantName+", "+_productCode+", "+_productName+", "+_serviceSubscribed+", "+_creditingAgent+", "+_merchantStatus+", "+_productStatus+", "+_importFileName+", "+_importFileDate+", "+_importBy+", "+_rowStatus+", "+_createdDate+", "+_createdBy+", "+_updatedDate+", "+_updatedBy;
            // Seventeen ? placeholders, one per column in fieldText. The parameters below must be
            // added in exactly that column order, because OLE DB binds them by position.
            string valueText = "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?";

            OleDbConnection conn = new OleDbConnection(ConnStr);
            Resp = new ApiResponse();

            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string fmt = "INSERT INTO {0} ({1}) VALUES ({2})";
                string cmdText = string.Format(fmt, TableName, fieldText, valueText);
                cmd.CommandText = cmdText;

                // The five identifying fields go in as given. The other twelve values pass through
                // Utility.NullString first.
                cmd.Parameters.AddWithValue("@"+_companyRegistrationNo, _rec.CompanyRegistrationNo);
                cmd.Parameters.AddWithValue("@"+_merchantCode, _rec.MerchantCode);
                cmd.Parameters.AddWithValue("@"+_merchantName, _rec.MerchantName);
                cmd.Parameters.AddWithValue("@"+_productCode, _rec.ProductCode);
                cmd.Parameters.AddWithValue("@"+_productName, _rec.ProductName);
                cmd.Parameters.AddWithValue("@"+_serviceSubscribed, Utility.NullString(_rec.ServiceSubscribed));
                cmd.Parameters.AddWithValue("@"+_creditingAgent, Utility.NullString(_rec.CreditingAgent));
                cmd.Parameters.AddWithValue("@"+_merchantStatus, Utility.NullString(_rec.MerchantStatus));
                cmd.Parameters.AddWithValue("@"+_productStatus, Utility.NullString(_rec.ProductStatus));
                cmd.Parameters.AddWithValue("@"+_importFileName, Utility.NullString(_rec.ImportFileName));
                cmd.Parameters.AddWithValue("@"+_importFileDate, Utility.NullString(_rec.ImportFileDate));
                cmd.Parameters.AddWithValue("@"+_importBy, Utility.NullString(_rec.ImportBy));
                cmd.Parameters.AddWithValue("@"+_rowStatus, Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@"+_createdDate, Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@"+_createdBy, Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@"+_updatedDate, Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@"+_updatedBy, Utility.NullString(_rec.UpdatedBy));

                cmd.Connection = conn;
                int count = cmd.ExecuteNonQuery();
                // A count of 0 still counts as success here, unlike UpdateRecord and DeleteRecord,
                // which need at least one affected row.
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
        /// Updates the row whose ID matches _rec.Id. MerchantCode, MerchantName, ProductCode,
        /// ProductName, CreatedDate and CreatedBy are not in the SET list, so their stored values
        /// stay unchanged.
        /// </summary>
        public ApiResponse UpdateRecord(MerchantProduct _rec)
        {
            string _serviceSubscribed = "ServiceSubscribed";
            string _companyRegistrationNo = "CompanyRegistrationNo";
            string _creditingAgent = "CreditingAgent";
            string _merchantStatus = "MerchantStatus";
            string _productStatus = "ProductStatus";
            string _importFileName = "ImportFileName";
            string _importFileDate = "ImportFileDate";
            string _importBy = "ImportBy";
            string _rowStatus = "RowStatus";
            string _updatedDate = "UpdatedDate";
            string _updatedBy = "UpdatedBy";

            string fieldText = _serviceSubscribed+", "+_companyRegistrationNo+", "+_creditingAgent+", "+_merchantStatus+", "+_productStatus+", "+_importFileName+", "+_importFileDate+", "+_importBy+", "+_rowStatus+", "+_updatedDate+", "+_updatedBy;

            OleDbConnection conn = new OleDbConnection(ConnStr);
            Resp = new ApiResponse();

            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // GetSqlFormat builds the SET list from fieldText. Binding is positional, so the
                // eleven values below follow fieldText's order, and Id is added last to match the
                // WHERE clause that comes after SET.
                string fields = Utility.GetSqlFormat(fieldText);
                string cmdText = string.Format("UPDATE {0} SET {1} Where ID=@Id", TableName, fields);
                cmd.CommandText = cmdText;

                cmd.Parameters.AddWithValue("@"+_serviceSubscribed, Utility.NullString(_rec.ServiceSubscribed));
                cmd.Parameters.AddWithValue("@"+_companyRegistrationNo, Utility.NullString(_rec.CompanyRegistrationNo));
                cmd.Parameters.AddWithValue("@"+_creditingAgent, Utility.NullString(_rec.CreditingAgent));
                cmd.Parameters.AddWithValue("@"+_merchantStatus, Utility.NullString(_rec.MerchantStatus));
                cmd.Parameters.AddWithValue("@"+_productStatus, Utility.NullString(_rec.ProductStatus));
                cmd.Parameters.AddWithValue("@"+_importFileName, Utility.NullString(_rec.ImportFileName));
                cmd.Parameters.AddWithValue("@"+_importFileDate, Utility.NullString(_rec.ImportFileDate));
                cmd.Parameters.AddWithValue("@"+_importBy, Utility.NullString(_rec.ImportBy));
                cmd.Parameters.AddWithValue("@"+_rowStatus, Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@"+_updatedDate, Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@"+_updatedBy, Utility.NullString(_rec.UpdatedBy));
                cmd.Parameters.AddWithValue("@Id", _rec.Id);

                cmd.Connection = conn;
                int count = cmd.ExecuteNonQuery();
                // For example, an Id that matches one row gives count 1 and Data "1 Record
                // Updated". An unknown Id gives 0, Data "Record not found", and Success left as
                // the new response set it.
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

        #region SetRecord
        /// <summary>
        /// Keeps the table's row order, so callers get the ORDER BY of their own query. An empty
        /// table gives an empty list, never null.
        /// </summary>
        private List<MerchantProduct> SetRecord(DataTable table)
        {
            List <MerchantProduct> recs = new List<MerchantProduct>();
            foreach (DataRow r in table.Rows)
            {
                MerchantProduct rec = ReadRecord(r);
                recs.Add(rec);
            }
            return recs;
        }
        #endregion

        #region DeleteRecord
        /// <summary>
        /// Removes the row physically, whatever its RowStatus, so a row hidden from the reads can
        /// still be deleted here. One match gives Data "Record Deleted 1" and Success true.
        /// </summary>
        public ApiResponse DeleteRecord(string _id) {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string cmdText = string.Format("DELETE FROM {0} WHERE Id=@Id", TableName);
                cmd.CommandText = cmdText;
                cmd.Parameters.AddWithValue("@Id", _id);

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

        #region DeleteAllRecord
        /// <summary>
        /// Removes every row, whether marked deleted or not. Only when at least one row went does
        /// it then switch ID to a plain number column and back to AUTOINCREMENT, using two ALTER
        /// TABLE statements on the same open command.
        /// </summary>
        public ApiResponse DeleteAllRecord()
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string cmdText = string.Format("DELETE from {0}", TableName);
                cmd.CommandText = cmdText;

                cmd.Connection = conn;
                int count = cmd.ExecuteNonQuery();
                if (count > 0)
                {
                    Resp.Data = "Records Deleted " + count.ToString();
                    Resp.Success = true;
                    // The command carries no parameters, so reusing it for the ALTER statements
                    // only needs new text.
                    cmd.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN ID number", TableName);
                    // If either ALTER fails, Success stays true, as the rows are already gone, and
                    // Message holds the error.
                    count = cmd.ExecuteNonQuery();
                    cmd.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN ID AUTOINCREMENT", TableName);
                    count = cmd.ExecuteNonQuery();
                }
                else if (count < 0)
                {
                    // Unlike the other methods, the non-success cases here write to Message and
                    // leave Data null, which the catch relies on.
                    Resp.Message = "Error";
                }
                else if (count == 0)
                {
                    Resp.Message = "Record not found";
                }
            }
            catch (Exception err)
            {
                // Data is non-null only once the DELETE has removed rows. This is how the catch
                // tells a failed DELETE, which gives Success false, apart from a failure after it.
                Resp.Success = Resp.Data != null;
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

        #region AnyRecordExist
        /// <summary>
        /// Asks for at most one non-deleted row with TOP 1. Success is true either way, so callers
        /// learn whether a row exists from whether the list in Resp.Data is empty.
        /// </summary>
        public ApiResponse AnyRecordExist()
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string cmdText = string.Format("SELECT TOP 1 * FROM {0} WHERE RowStatus <> @rowStatus", TableName);
                cmd.CommandText = cmdText;
                cmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);

                cmd.Connection = conn;
                DataTable table = new DataTable();
                OleDbDataAdapter adapter = new OleDbDataAdapter();
                adapter.SelectCommand = cmd;
                adapter.Fill(table);
                List<MerchantProduct> recs = SetRecord(table);
                Resp.Data = recs;
                Resp.Success = true;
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

        #region IsDuplicatedRecord
        /// <summary>
        /// Matches case-insensitively by lowering both the columns, with LCASE, and the arguments,
        /// with ToLower. For example, "AB01" and "ab01" find the same row. A null merchantCode or
        /// productCode throws inside the try and returns Success false.
        /// </summary>
        public ApiResponse IsDuplicatedRecord(string merchantCode, string productCode)
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string cmdText = string.Format("SELECT * FROM {0} WHERE LCASE([MerchantCode])=@MerchantCode AND LCASE([ProductCode])=@ProductCode " +
                    "AND RowStatus <> @rowStatus", TableName);

                cmd.CommandText = cmdText;
                // Added in the order the placeholders appear: MerchantCode, then ProductCode, then
                // rowStatus.
                cmd.Parameters.AddWithValue("@MerchantCode", merchantCode.ToLower());
                cmd.Parameters.AddWithValue("@ProductCode", productCode.ToLower());
                cmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);

                cmd.Connection = conn;
                DataTable table = new DataTable();
                OleDbDataAdapter adapter = new OleDbDataAdapter();
                adapter.SelectCommand = cmd;
                adapter.Fill(table);
                List<MerchantProduct> recs = SetRecord(table);
                Resp.Data = recs;
                Resp.Success = true;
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
