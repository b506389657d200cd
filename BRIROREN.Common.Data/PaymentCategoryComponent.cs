/*
 * Reads, inserts, updates and deletes rows of the PaymentCategory table over OLE DB, wrapping each
 * outcome in an ApiResponse. Each public method opens its own connection from the static
 * connection string loaded by the constructor, runs one or more commands and closes the connection
 * in finally. Exceptions are caught rather than thrown and show up as Success false with the
 * message. Every read goes through SetRecord, which maps each DataRow via ReadRecord into a List
 * of PaymentCategory that becomes Resp.Data. Reads skip rows whose RowStatus equals
 * Globals.RowStatusDeleted, while both delete methods remove rows physically.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using System.Text;
using BRIROREN.Common.Interface;
using PaymentConversionTool;
namespace BRIROREN.Common.Data
{
    public class PaymentCategoryComponent
    {
        /// <summary>
        /// The logger is tagged with the declaring type found by reflection, and the methods that
        /// log pass their own name from MethodBase.
        /// </summary>
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Static, yet assigned in the instance constructor, so every construction reloads the
        /// value for all instances; until the first instance exists, the field keeps its initial
        /// value.
        /// </summary>
        private static string ConnStr = "";
        /// <summary>
        /// Square brackets let the name be spliced straight into each SQL string through
        /// string.Format.
        /// </summary>
        private static string TableName = "[PaymentCategory]";
        /// <summary>
        /// Each public method replaces this field with a new ApiResponse and returns it, so the
        /// last result stays here until the next call on the same instance.
        /// </summary>
        private ApiResponse Resp;

        public PaymentCategoryComponent()
        {
            ConnStr = Utility.GetConnectionString();
        }

        /// <summary>
        /// Data is a list of all non-deleted rows, sorted by code and then sub-code; filterMode
        /// picks an extra UsedByRPP condition.
        /// </summary>
        public ApiResponse GetRecordList(int filterMode = 0)
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);

            try
            {
                var whereClause = new StringBuilder("RowStatus <> @rowStatus");
                // The two checks are independent; a value matching neither constant adds no
                // UsedByRPP condition.
                if (filterMode == Globals.FilterRppOnly)
                    whereClause.Append(" AND UsedByRPP");

                if (filterMode == Globals.FilterNonRppOnly)
                    whereClause.Append(" AND NOT UsedByRPP");

                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // With the RPP-only filter the text becomes "SELECT * FROM [PaymentCategory] WHERE
                // RowStatus <> @rowStatus AND UsedByRPP ORDER BY CategoryCode ASC, CategorySubCode
                // ASC".
                var SQL = string.Format("SELECT * FROM {0} WHERE {1} ORDER BY CategoryCode ASC, CategorySubCode ASC", TableName, whereClause);
                cmd.CommandText = SQL;
                // One parameter is enough even with a filter appended, because UsedByRPP is tested
                // as a boolean column with no placeholder.
                cmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);
                cmd.Connection = conn;
                DataTable dtbl = new DataTable();
                OleDbDataAdapter adapter = new OleDbDataAdapter();
                adapter.SelectCommand = cmd;
                adapter.Fill(dtbl);

                Resp.Data = SetRecord(dtbl);
                Resp.Success = true;
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                // Unlike the other methods, this catch fills Errors from GetDetailedErrorMessage
                // and does not call the logger.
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
        /// Data is still a list, empty when the id matches no row or only a deleted one, so callers
        /// must check its count.
        /// </summary>
        public ApiResponse GetRecord(string _id)
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);

            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string SQL = String.Format("SELECT * FROM {0} WHERE Id=@Id AND RowStatus <> @rowStatus", TableName);
                cmd.CommandText = SQL;
                // OLE DB binds parameters by position, not by name, so @Id must be added before
                // @rowStatus to match their order in the WHERE clause.
                cmd.Parameters.AddWithValue("@Id", _id);
                cmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);
                cmd.Connection = conn;
                DataTable dtbl = new DataTable();
                OleDbDataAdapter adapter = new OleDbDataAdapter();
                adapter.SelectCommand = cmd;
                adapter.Fill(dtbl);

                Resp.Data = SetRecord(dtbl);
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
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }
            return Resp;
        }

        /// <summary>
        /// Database nulls turn into empty strings through ToString, but an Id column that is empty
        /// or not numeric makes Convert.ToInt32 throw, and the calling method's catch reports that
        /// as a failure.
        /// </summary>
        private static PaymentCategory ReadRecord(DataRow row)
        {
            var _rec = new PaymentCategory
            {
                Id = Convert.ToInt32(row["Id"].ToString()),
                CategoryCode = row["CategoryCode"].ToString(),
                CategorySubCode = row["CategorySubCode"].ToString(),
                Description = row["Description"].ToString(),
                UsedByRPP = Utility.GetBool(row["UsedByRPP"].ToString()),
                ImportFileName = row["ImportFileName"].ToString(),
                ImportFileDate = Utility.GetDate(row["ImportFileDate"]),
                ImportBy = row["ImportBy"].ToString(),
                RowStatus = row["RowStatus"].ToString(),
                CreatedBy = row["CreatedBy"].ToString(),
                CreatedDate = Utility.GetDate(row["CreatedDate"]),
                UpdatedBy = row["UpdatedBy"].ToString(),
                UpdatedDate = Utility.GetDate(row["UpdatedDate"])

            };

            return _rec;
        }

        /// <summary>
        /// Inserts every column except Id, which is left to the database; CategoryCode and
        /// CategorySubCode are passed as they are, while the other text values go through
        /// Utility.NullString.
        /// </summary>
        public ApiResponse AddRecord(PaymentCategory _rec)
        {
            const string CATEGORY_CODE = "CategoryCode";
            const string CATEGORY_SUB_CODE = "CategorySubCode";
            const string DESCRIPTION = "Description";
            const string USED_BY_RPP = "UsedByRPP";
            const string IMPORT_FILE_NAME = "ImportFileName";
            const string IMPORT_FILE_DATE = "ImportFileDate";
            const string IMPORT_BY = "ImportBy";
            const string ROW_STATUS = "RowStatus";
            const string CREATED_DATE = "CreatedDate";
            const string CREATED_BY = "CreatedBy";
            const string UPDATED_DATE = "UpdatedDate";
            const string UPDATED_BY = "UpdatedBy";

            var FIELD = string.Concat(CATEGORY_CODE, ", ",
                CATEGORY_SUB_CODE, ", ",
                DESCRIPTION, ", ",
                USED_BY_RPP, ", ",
                IMPORT_FILE_NAME, ", ",
                IMPORT_FILE_DATE, ", ",
                IMPORT_BY, ", ",
                ROW_STATUS, ", ",
                CREATED_DATE, ", ",
                CREATED_BY, ", ",
                UPDATED_DATE, ", ",
                UPDATED_BY);

            // There must be exactly one placeholder for each of the twelve column names in FIELD.
            string VALUE = "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?";

            OleDbConnection conn = new OleDbConnection(ConnStr);
            Resp = new ApiResponse();
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string SQL = "INSERT INTO {0} ({1}) VALUES ({2})";
                SQL = string.Format(SQL, TableName, FIELD, VALUE);

                cmd.CommandText = SQL;
                // The "@" names are only labels; the provider fills the question marks in the
                // order parameters are added, so this sequence must match FIELD column for column.
                cmd.Parameters.AddWithValue("@" + CATEGORY_CODE, _rec.CategoryCode);
                cmd.Parameters.AddWithValue("@" + CATEGORY_SUB_CODE, _rec.CategorySubCode);
                cmd.Parameters.AddWithValue("@" + DESCRIPTION, Utility.NullString(_rec.Description));
                cmd.Parameters.AddWithValue("@" + USED_BY_RPP, Utility.GetBool(_rec.UsedByRPP));
                cmd.Parameters.AddWithValue("@" + IMPORT_FILE_NAME, Utility.NullString(_rec.ImportFileName));
                cmd.Parameters.AddWithValue("@" + IMPORT_FILE_DATE, Utility.NullString(_rec.ImportFileDate));
                cmd.Parameters.AddWithValue("@" + IMPORT_BY, Utility.NullString(_rec.ImportBy));
                cmd.Parameters.AddWithValue("@" + ROW_STATUS, Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@" + CREATED_DATE, Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@" + CREATED_BY, Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@" + UPDATED_DATE, Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@" + UPDATED_BY, Utility.NullString(_rec.UpdatedBy));

                cmd.Connection = conn;
                int ret = cmd.ExecuteNonQuery();
                // A count of zero is still reported as inserted; for a negative count Success is
                // not set here.
                if (ret >= 0)
                {
                    Resp.Data = "Record Inserted";
                    Resp.Success = true;
                }
                else if (ret < 0)
                {
                    Resp.Data = "Error";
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
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }
            return Resp;
        }

        /// <summary>
        /// Overwrites the ten listed columns of the row with this Id; CategoryCode and
        /// CategorySubCode are not in the list, so they never change here, and CreatedBy and
        /// CreatedDate are replaced too, so the caller must supply their old values.
        /// </summary>
        public ApiResponse UpdateRecord(PaymentCategory _rec)
        {
            const string DESCRIPTION = "Description";
            const string USED_BY_RPP = "UsedByRPP";
            const string IMPORT_FILE_NAME = "ImportFileName";
            const string IMPORT_FILE_DATE = "ImportFileDate";
            const string IMPORT_BY = "ImportBy";
            const string ROW_STATUS = "RowStatus";
            const string CREATED_DATE = "CreatedDate";
            const string CREATED_BY = "CreatedBy";
            const string UPDATED_DATE = "UpdatedDate";
            const string UPDATED_BY = "UpdatedBy";

            var FIELD = string.Concat(DESCRIPTION, ", ",
                USED_BY_RPP, ", ",
                IMPORT_FILE_NAME, ", ",
                IMPORT_FILE_DATE, ", ",
                IMPORT_BY, ", ",
                ROW_STATUS, ", ",
                CREATED_DATE, ", ",
                CREATED_BY, ", ",
                UPDATED_DATE, ", ",
                UPDATED_BY);

            OleDbConnection conn = new OleDbConnection(ConnStr);
            Resp = new ApiResponse();
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();
                // The SET clause text is built by Utility.GetSqlFormat from the comma-separated
                // column list, so its column order decides the order of the parameters below.
                var fld = Utility.GetSqlFormat(FIELD);

                string SQL = "UPDATE {0} SET {1} Where ID=@Id";
                SQL = string.Format(SQL, TableName, fld);

                cmd.CommandText = SQL;
                cmd.Parameters.AddWithValue("@" + DESCRIPTION, Utility.NullString(_rec.Description));
                cmd.Parameters.AddWithValue("@" + USED_BY_RPP, Utility.GetBool(_rec.UsedByRPP));
                cmd.Parameters.AddWithValue("@" + IMPORT_FILE_NAME, Utility.NullString(_rec.ImportFileName));
                cmd.Parameters.AddWithValue("@" + IMPORT_FILE_DATE, Utility.NullString(_rec.ImportFileDate));
                cmd.Parameters.AddWithValue("@" + IMPORT_BY, Utility.NullString(_rec.ImportBy));
                cmd.Parameters.AddWithValue("@" + ROW_STATUS, Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@" + CREATED_DATE, Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@" + CREATED_BY, Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@" + UPDATED_DATE, Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@" + UPDATED_BY, Utility.NullString(_rec.UpdatedBy));
                // @Id is added last because its placeholder comes after all the SET placeholders;
                // the id is sent as a string.
                cmd.Parameters.AddWithValue("@Id", _rec.Id.ToString());

                cmd.Connection = conn;
                int ret = cmd.ExecuteNonQuery();

                // ExecuteNonQuery returns the affected row count, so 0 means no row had this Id
                // and the result is "Record not found" with Success not set to true.
                if (ret > 0)
                {
                    Resp.Data = ret.ToString() + " Record Updated";
                    Resp.Success = true;
                }
                else if (ret < 0)
                {
                    Resp.Data = "Error";
                }
                else if (ret == 0)
                {
                    Resp.Data = "Record not found";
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
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }
            return Resp;
        }

        private List<PaymentCategory> SetRecord(DataTable table)
        {
            List<PaymentCategory> lstRec = new List<PaymentCategory>();
            foreach (DataRow row in table.Rows)
            {
                var _rec = ReadRecord(row);
                lstRec.Add(_rec);
            }
            return lstRec;
        }

        public ApiResponse DeleteRecord(string _id)
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);

            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // Removes the row itself instead of setting RowStatus to the deleted value that
                // the read methods filter on.
                string SQL = String.Format("DELETE FROM {0} WHERE Id=@Id", TableName);
                cmd.CommandText = SQL;
                cmd.Parameters.AddWithValue("@Id", _id);
                cmd.Connection = conn;
                int ret = cmd.ExecuteNonQuery();

                if (ret > 0)
                {
                    Resp.Data = "Record Deleted " + ret.ToString();
                    Resp.Success = true;
                }
                else if (ret < 0)
                {
                    Resp.Data = "Error";
                }
                else if (ret == 0)
                {
                    Resp.Data = "Record not found";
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
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }
            return Resp;
        }

        public ApiResponse DeleteAllRecord()
        {
            // Empties the table and, when any rows were removed, restarts the Id counter; on an
            // empty table it skips the reset and puts "Record not found" in Message.
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);

            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // With no WHERE clause, every row goes, including those already marked deleted.
                string SQL = String.Format("DELETE from {0}", TableName);
                cmd.CommandText = SQL;
                cmd.Connection = conn;
                int ret = cmd.ExecuteNonQuery();

                if (ret > 0)
                {
                    Resp.Data = "Records Deleted " + ret.ToString();
                    Resp.Success = true;

                    //reseed
                    cmd.CommandText = String.Format("ALTER TABLE {0} ALTER COLUMN ID number", TableName);
                    // Switching ID to a plain number drops its autoincrement property; the next
                    // statement restores it, which restarts numbering for new rows.
                    ret = cmd.ExecuteNonQuery();

                    cmd.CommandText = String.Format("ALTER TABLE {0} ALTER COLUMN ID AUTOINCREMENT", TableName);
                    // The reset runs only after Data and Success are already set, so a failure
                    // here still leaves the delete reported as done.
                    ret = cmd.ExecuteNonQuery();
                }
                else if (ret < 0)
                {
                    Resp.Message = "Error";
                }
                else if (ret == 0)
                {
                    Resp.Message = "Record not found";
                }
            }
            catch (Exception ex)
            {
                // Data is non-null only when the DELETE has succeeded, so an exception during the
                // Id reset gives Success true with the error in Message, while an exception before
                // that gives Success false.
                Resp.Success = Resp.Data != null;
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
        /// Success only means the query ran; Data is a list with one row when any non-deleted
        /// record exists and an empty list when none does.
        /// </summary>
        public ApiResponse AnyRecordExist()
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);

            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();
                string SQL = String.Format("SELECT TOP 1 * FROM {0} WHERE RowStatus <> @rowStatus", TableName);
                cmd.CommandText = SQL;
                cmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);

                cmd.Connection = conn;
                DataTable dtbl = new DataTable();
                OleDbDataAdapter adapter = new OleDbDataAdapter();
                adapter.SelectCommand = cmd;
                adapter.Fill(dtbl);
                Resp.Data = SetRecord(dtbl);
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
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Compares both codes without regard to case by lowercasing both sides; for example "ABC"
        /// with "x1" matches a stored "abc" with "X1".
        /// </summary>
        public ApiResponse IsDuplicatedRecord(string category, string subCategory)
        {
            Resp = new ApiResponse();
            OleDbConnection conn = new OleDbConnection(ConnStr);

            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();
                // Deleted rows are excluded, so a code pair used only by a deleted row is not a
                // duplicate.
                string SQL = String.Format("SELECT * FROM {0} WHERE LCASE([CategoryCode])=@CategoryCode AND LCASE([CategorySubCode])=@CategorySubCode AND RowStatus <> @rowStatus", TableName);
                cmd.CommandText = SQL;
                // A null category or subCategory throws here, and the catch turns that into
                // Success false.
                cmd.Parameters.AddWithValue("@CategoryCode", category.ToLower());
                cmd.Parameters.AddWithValue("@CategorySubCode", subCategory.ToLower());
                cmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);

                cmd.Connection = conn;
                DataTable dtbl = new DataTable();
                OleDbDataAdapter adapter = new OleDbDataAdapter();
                adapter.SelectCommand = cmd;
                adapter.Fill(dtbl);
                Resp.Data = SetRecord(dtbl);
                // Success is true whether or not a match exists; a non-empty Data list means the
                // pair is already in use.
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
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }

            return Resp;
        }
    }


}
