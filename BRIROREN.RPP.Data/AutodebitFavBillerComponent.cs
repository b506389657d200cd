/*
 * Gives create, read, update and delete access to the auto-debit favourite biller table through
 * OLE DB and wraps each outcome in an ApiResponse. Each public method opens its own connection
 * from the shared connection string, builds SQL around TableName, binds values as command
 * parameters, runs the command and fills a new ApiResponse that it stores in Resp and returns. The
 * two read methods turn each DataRow into a record through ReadRecord and skip rows whose
 * RowStatus equals the deleted status. The delete methods remove rows outright and do not look at
 * RowStatus. Errors are caught and reported in the response instead of being thrown to the caller.
 */
using PaymentConversionTool;
using BRIROREN.Common.Interface;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Reflection;
using System.Text;

namespace BRIROREN.RPP.Data
{
    class AutodebitFavBillerComponent
    {
        /// <summary>
        /// The logger is shared by all instances and is named after the declaring type. Every
        /// method except GetRecordList writes caught exceptions to it.
        /// </summary>
        private static readonly ILogger logger = new BRIROREN.Common.Interface.Logger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// This field is static, so all instances share it, and each constructor call overwrites it
        /// with Utility.GetConnectionString(). Creating an instance before calling any method is
        /// what sets it, because it starts as an empty string.
        /// </summary>
        private static string ConnStr = "";
        /// <summary>
        /// The square brackets quote the table name, so it goes straight into each SQL statement
        /// through string.Format.
        /// </summary>
        private static readonly string TableName = "[AutoDebitFavouriteBiller]";
        /// <summary>
        /// Each public method replaces this field with a new ApiResponse at its start and returns
        /// it at the end. The field holds the outcome of the most recent call on this instance.
        /// </summary>
        private ApiResponse Resp;
        public AutodebitFavBillerComponent()
        {
            ConnStr = Utility.GetConnectionString();
        }

        /// <summary>
        /// Returns every row whose RowStatus is not the deleted status, sorted by MerchantCode and
        /// then ProductCode. The list is placed in Data. No matching rows gives an empty list with
        /// Success still true.
        /// </summary>
        public ApiResponse GetRecordList()
        {
            Resp = new ApiResponse();

            using (OleDbConnection conn = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand cmd = conn.CreateCommand();
                    conn.Open();

                    string cmdStr = string.Format("SELECT * FROM {0} WHERE RowStatus <> @rowStatus ORDER BY MerchantCode ASC, ProductCode ASC", TableName);
                    cmd.CommandText = cmdStr;
                    // The OLE DB provider binds parameters by their position, not by the name
                    // given here. This single value fills the only placeholder in the WHERE
                    // clause.
                    cmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);

                    cmd.Connection = conn;

                    DataTable dt = new DataTable();
                    OleDbDataAdapter da = new OleDbDataAdapter();
                    da.SelectCommand = cmd;
                    // Fill uses the command's connection, which is already open. The adapter
                    // leaves the connection open, and the finally block closes it.
                    da.Fill(dt);

                    List<AutoDebitFavouriteBiller> recList = new List<AutoDebitFavouriteBiller>();
                    foreach (DataRow row in dt.Rows)
                    {
                        AutoDebitFavouriteBiller rec = ReadRecord(row);
                        recList.Add(rec);
                    }
                    Resp.Data = recList;
                    Resp.Success = true;
                }
                catch (Exception ex)
                {
                    Resp.Success = false;
                    Resp.Message = ex.Message;
                    // This method is the only one that copies the detailed error list into Errors.
                    // It also does not write to the logger, unlike the other methods.
                    Resp.Errors = ApiResponse.GetDetailedErrorMessage(ex).ToArray();
                }
                finally
                {
                    // The using block would dispose the connection anyway. The explicit Close runs
                    // first whether the try block succeeded or threw.
                    if (conn.State != ConnectionState.Closed)
                        conn.Close();
                }
            }
            return Resp;
        }

        /// <summary>
        /// Looks up one non-deleted row by Id and returns it as a list in Data, so callers read the
        /// first element. Success is set only when a row is found.
        /// </summary>
        public ApiResponse GetRecord(string id)
        {
            Resp = new ApiResponse();

            using (OleDbConnection conn = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand cmd = conn.CreateCommand();
                    conn.Open();

                    string cmdStr = string.Format("SELECT * FROM {0} WHERE Id=@Id AND RowStatus <> @rowStatus", TableName);
                    cmd.CommandText = cmdStr;
                    // Parameters are added in the same order as the placeholders in the SQL text,
                    // Id first and rowStatus second, because the provider binds them by position.
                    cmd.Parameters.AddWithValue("@Id", id);
                    cmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);

                    cmd.Connection = conn;

                    DataTable dt = new DataTable();
                    OleDbDataAdapter da = new OleDbDataAdapter();
                    da.SelectCommand = cmd;
                    da.Fill(dt);

                    List<AutoDebitFavouriteBiller> recList = new List<AutoDebitFavouriteBiller>();
                    foreach (DataRow row in dt.Rows)
                    {
                        AutoDebitFavouriteBiller rec = ReadRecord(row);
                        recList.Add(rec);
                    }
                    Resp.Data = recList;
                    // When no row matches, Data still holds an empty list and Success is left as
                    // the new ApiResponse had it. No Message is set in that case.
                    if (recList.Count > 0)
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
            }
            return Resp;
        }

        /// <summary>
        /// Maps one DataRow to an AutoDebitFavouriteBiller. The table column BeneficiaryEmail fills
        /// the property BeneficialEmail. Id goes through ToString and Convert.ToInt32, so a null Id
        /// becomes an empty string and throws a FormatException, which the calling method's catch
        /// then reports. Text columns that are null become empty strings through ToString. Amount
        /// and the two dates are converted by Utility helpers.
        /// </summary>
        private static AutoDebitFavouriteBiller ReadRecord(DataRow row)
        {
            AutoDebitFavouriteBiller rec = new AutoDebitFavouriteBiller
            {
                Id = Convert.ToInt32(row["Id"].ToString()),
                MerchantCode = row["MerchantCode"].ToString(),
                ProductCode = row["ProductCode"].ToString(),
                CreditorAccountNumber = row["CreditorAccountNumber"].ToString(),
                CreditorAccountType = row["CreditorAccountType"].ToString(),
                CategoryPurpose = row["CategoryPurpose"].ToString(),
                CategorySubPurpose = row["CategorySubPurpose"].ToString(),
                BeneficialEmail = row["BeneficiaryEmail"].ToString(),
                Currency = row["Currency"].ToString(),
                Amount = Utility.GetDecimal(row["Amount"].ToString()),
                ConsentId = row["ConsentId"].ToString(),
                RowStatus = row["RowStatus"].ToString(),
                CreatedDate = Utility.GetDate(row["CreatedDate"]),
                CreatedBy = row["CreatedBy"].ToString(),
                UpdatedDate = Utility.GetDate(row["UpdatedDate"]),
                UpdatedBy = row["UpdatedBy"].ToString()
            };
            return rec;
        }
                        
        /// <summary>
        /// Inserts one record and, on success, writes the new identity value back into rec.Id, so
        /// the caller's object changes. The record's own Id value is not inserted.
        /// </summary>
        public ApiResponse AddRecord(AutoDebitFavouriteBiller rec)
        {
            // Each column name is used twice: once in the bracketed column list and once in the
            // parameter name. Renaming a column therefore means changing only this one string.
            string merchantCode = "MerchantCode";
            string productCode = "ProductCode";
            string creditorAccNo = "CreditorAccountNumber";
            string creditorAccType = "CreditorAccountType";
            string currency = "Currency";
            string amount = "Amount";
            string categoryPurpose = "CategoryPurpose";
            string categorySubPurpose = "CategorySubPurpose";
            string beneficialEmail = "BeneficiaryEmail";
            string consentId = "ConsentId";
            string rowStatus = "RowStatus";
            string createdDate = "CreatedDate";
            string createdBy = "CreatedBy";
            string updatedDate = "UpdatedDate";
            string updatedBy = "UpdatedBy";

            var cols = new StringBuilder();
            // Fifteen columns are listed. Each entry ends with a comma except UpdatedBy, so the
            // list closes cleanly inside the parentheses.
            cols.AppendFormat("[{0}], ", merchantCode);
            cols.AppendFormat("[{0}], ", productCode);
            cols.AppendFormat("[{0}], ", creditorAccNo);
            cols.AppendFormat("[{0}], ", creditorAccType);
            cols.AppendFormat("[{0}], ", currency);
            cols.AppendFormat("[{0}], ", amount);
            cols.AppendFormat("[{0}], ", categoryPurpose);
            cols.AppendFormat("[{0}], ", categorySubPurpose);
            cols.AppendFormat("[{0}], ", beneficialEmail);
            cols.AppendFormat("[{0}], ", consentId);
            cols.AppendFormat("[{0}], ", rowStatus);
            cols.AppendFormat("[{0}], ", createdDate);
            cols.AppendFormat("[{0}], ", createdBy);
            cols.AppendFormat("[{0}], ", updatedDate);
            cols.AppendFormat("[{0}] ", updatedBy);
            // There are fifteen positional placeholders, one per column in the order above. Adding
            // or removing a column means changing this count and the parameter list below in step.
            string values = "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?";

            using (OleDbConnection conn = new OleDbConnection(ConnStr))
            {
                Resp = new ApiResponse();
                try
                {
                    OleDbCommand cmd = conn.CreateCommand();
                    conn.Open();

                    string cmdStr = "INSERT INTO {0} ({1}) VALUES ({2})";
                    string cmdText = string.Format(cmdStr, TableName, cols, values);
                    cmd.CommandText = cmdText;
                    // The "@" names only label the parameters. The values fill the "?"
                    // placeholders in the order they are added, so this sequence must match the
                    // column list exactly.
                    cmd.Parameters.AddWithValue("@" + merchantCode, rec.MerchantCode);
                    cmd.Parameters.AddWithValue("@" + productCode, rec.ProductCode);
                    cmd.Parameters.AddWithValue("@" + creditorAccNo, Utility.NullString(rec.CreditorAccountNumber));
                    cmd.Parameters.AddWithValue("@" + creditorAccType, Utility.NullString(rec.CreditorAccountType));
                    cmd.Parameters.AddWithValue("@" + currency, Utility.NullString(rec.Currency));
                    // Amount goes through Utility.GetDecimal, while the other optional fields, the
                    // two dates included, go through Utility.NullString.
                    cmd.Parameters.AddWithValue("@" + amount, Utility.GetDecimal(rec.Amount));
                    cmd.Parameters.AddWithValue("@" + categoryPurpose, Utility.NullString(rec.CategoryPurpose));
                    cmd.Parameters.AddWithValue("@" + categorySubPurpose, Utility.NullString(rec.CategorySubPurpose));
                    cmd.Parameters.AddWithValue("@" + beneficialEmail, Utility.NullString(rec.BeneficialEmail));
                    cmd.Parameters.AddWithValue("@" + consentId, Utility.NullString(rec.ConsentId));
                    cmd.Parameters.AddWithValue("@" + rowStatus, Utility.NullString(rec.RowStatus));
                    cmd.Parameters.AddWithValue("@" + createdDate, Utility.NullString(rec.CreatedDate));
                    cmd.Parameters.AddWithValue("@" + createdBy, Utility.NullString(rec.CreatedBy));
                    cmd.Parameters.AddWithValue("@" + updatedDate, Utility.NullString(rec.UpdatedDate));
                    cmd.Parameters.AddWithValue("@" + updatedBy, Utility.NullString(rec.UpdatedBy));

                    cmd.Connection = conn;

                    int rowsAffected = cmd.ExecuteNonQuery();
                    // Any count that is not negative, zero included, counts as success and leads
                    // on to the identity lookup.
                    if (rowsAffected >= 0)
                    {
                        Resp.Message = "Record Inserted";
                        Resp.Success = true;
                        // get the new record ID
                        cmd.CommandText = "Select @@Identity";
                        // The same command and connection are reused while they are still open, so
                        // the identity lookup runs on the connection that did the insert. The
                        // result is cast straight to int, and any failure here is reported by the
                        // catch below.
                        rec.Id = (int)cmd.ExecuteScalar();
                    }
                    else if (rowsAffected < 0)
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
                    if (conn.State != ConnectionState.Closed)
                        conn.Close();
                }
            }
            return Resp;
        }

        /// <summary>
        /// Overwrites all fifteen data columns of the row whose ID matches rec.Id. CreatedDate and
        /// CreatedBy are among them, so the caller must pass their existing values or they are
        /// replaced.
        /// </summary>
        public ApiResponse UpdateRecord(AutoDebitFavouriteBiller rec)
        {
            Resp = new ApiResponse();
            using (OleDbConnection conn = new OleDbConnection(ConnStr))
            {
                try
                {
                    string merchantCode = "MerchantCode";
                    string productCode = "ProductCode";
                    string creditorAccNo = "CreditorAccountNumber";
                    string creditorAccType = "CreditorAccountType";
                    string currency = "Currency";
                    string amount = "Amount";
                    string categoryPurpose = "CategoryPurpose";
                    string categorySubPurpose = "CategorySubPurpose";
                    string beneficialEmail = "BeneficiaryEmail";
                    string consentId = "ConsentId";
                    string rowStatus = "RowStatus";
                    string createdDate = "CreatedDate";
                    string createdBy = "CreatedBy";
                    string updatedDate = "UpdatedDate";
                    string updatedBy = "UpdatedBy";

                    // These column names have no brackets and are joined with commas.
                    // Utility.GetSqlFormat turns them into the SET clause.
                    var cols = new StringBuilder();
                    cols.AppendFormat("{0}, ", merchantCode);
                    cols.AppendFormat("{0}, ", productCode);
                    cols.AppendFormat("{0}, ", creditorAccNo);
                    cols.AppendFormat("{0}, ", creditorAccType);
                    cols.AppendFormat("{0}, ", currency);
                    cols.AppendFormat("{0}, ", amount);
                    cols.AppendFormat("{0}, ", categoryPurpose);
                    cols.AppendFormat("{0}, ", categorySubPurpose);
                    cols.AppendFormat("{0}, ", beneficialEmail);
                    cols.AppendFormat("{0}, ", consentId);
                    cols.AppendFormat("{0}, ", rowStatus);
                    cols.AppendFormat("{0}, ", createdDate);
                    cols.AppendFormat("{0}, ", createdBy);
                    cols.AppendFormat("{0}, ", updatedDate);
                    cols.AppendFormat("{0}", updatedBy);

                    OleDbCommand cmd = conn.CreateCommand();
                    conn.Open();

                    // Whatever SET text comes back must keep the columns in this order with one
                    // placeholder each. The parameters below bind by position, and @Id is added
                    // last to match the WHERE clause, which comes last in the statement.
                    string setValues = Utility.GetSqlFormat(cols.ToString());
                    string cmdStr = string.Format("UPDATE {0} SET {1} Where ID=@Id", TableName, setValues);
                    cmd.CommandText = cmdStr;
                    cmd.Parameters.AddWithValue("@" + merchantCode, rec.MerchantCode);
                    cmd.Parameters.AddWithValue("@" + productCode, rec.ProductCode);
                    cmd.Parameters.AddWithValue("@" + creditorAccNo, Utility.NullString(rec.CreditorAccountNumber));
                    cmd.Parameters.AddWithValue("@" + creditorAccType, Utility.NullString(rec.CreditorAccountType));
                    cmd.Parameters.AddWithValue("@" + currency, Utility.NullString(rec.Currency));
                    cmd.Parameters.AddWithValue("@" + amount, Utility.GetDecimal(rec.Amount));
                    cmd.Parameters.AddWithValue("@" + categoryPurpose, Utility.NullString(rec.CategoryPurpose));
                    cmd.Parameters.AddWithValue("@" + categorySubPurpose, Utility.NullString(rec.CategorySubPurpose));
                    cmd.Parameters.AddWithValue("@" + beneficialEmail, Utility.NullString(rec.BeneficialEmail));
                    cmd.Parameters.AddWithValue("@" + consentId, Utility.NullString(rec.ConsentId));
                    cmd.Parameters.AddWithValue("@" + rowStatus, Utility.NullString(rec.RowStatus));
                    cmd.Parameters.AddWithValue("@" + createdDate, Utility.NullString(rec.CreatedDate));
                    cmd.Parameters.AddWithValue("@" + createdBy, Utility.NullString(rec.CreatedBy));
                    cmd.Parameters.AddWithValue("@" + updatedDate, Utility.NullString(rec.UpdatedDate));
                    cmd.Parameters.AddWithValue("@" + updatedBy, Utility.NullString(rec.UpdatedBy));
                    // The Id is passed as a string and is the final parameter, matching the
                    // placeholder in the WHERE clause.
                    cmd.Parameters.AddWithValue("@Id", rec.Id.ToString());

                    cmd.Connection = conn;

                    int rowsAffected = cmd.ExecuteNonQuery();
                    // A count of zero means no row has that ID, and the reply says "Record not
                    // found" without setting Success. A positive count puts the number of updated
                    // rows into the message.
                    if (rowsAffected > 0)
                    {
                        Resp.Message = rowsAffected.ToString() + " Record Updated";
                        Resp.Success = true;
                    }
                    else if (rowsAffected < 0)
                    {
                        Resp.Message = "Error";
                    }
                    else if (rowsAffected == 0)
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
                    if (conn.State != ConnectionState.Closed)
                        conn.Close();
                }
            }
            return Resp;
        }

        /// <summary>
        /// Removes the row with the given Id from the table completely, whatever its RowStatus is.
        /// GetRecordList only hides rows that are marked deleted, but this removes the row itself.
        /// </summary>
        public ApiResponse DeleteRecord(string id)
        {
            Resp = new ApiResponse();

            using (OleDbConnection conn = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand cmd = conn.CreateCommand();
                    conn.Open();

                    // The id stays a string and is bound to the only placeholder.
                    string cmdStr = string.Format("DELETE FROM {0} WHERE Id=@Id", TableName);
                    cmd.CommandText = cmdStr;
                    cmd.Parameters.AddWithValue("@Id", id);

                    cmd.Connection = conn;

                    int rowsAffected = cmd.ExecuteNonQuery();
                    if (rowsAffected > 0)
                    {
                        Resp.Message = "Record Deleted " + rowsAffected.ToString();
                        Resp.Success = true;
                    }
                    else if (rowsAffected < 0)
                    {
                        Resp.Message = "Error";
                    }
                    else if (rowsAffected == 0)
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
                    if (conn.State != ConnectionState.Closed)
                        conn.Close();
                }
            }
            return Resp;
        }

        /// <summary>
        /// Removes every row whose CreditorAccountNumber equals accNo, so one call can delete
        /// several favourites. The count appears in the message.
        /// </summary>
        public ApiResponse DeleteRecordByAccNo(string accNo)
        {
            Resp = new ApiResponse();

            using (OleDbConnection conn = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand cmd = conn.CreateCommand();
                    conn.Open();

                    // The match is exact equality on the account number, with no trimming or
                    // pattern matching.
                    string cmdStr = string.Format("DELETE FROM {0} WHERE CreditorAccountNumber=@CreditorAccountNumber", TableName);
                    cmd.CommandText = cmdStr;
                    cmd.Parameters.AddWithValue("@CreditorAccountNumber", accNo);

                    cmd.Connection = conn;

                    int rowsAffected = cmd.ExecuteNonQuery();
                    if (rowsAffected > 0)
                    {
                        Resp.Message = "Record Deleted " + rowsAffected.ToString();
                        Resp.Success = true;
                    }
                    else if (rowsAffected < 0)
                    {
                        Resp.Message = "Error";
                    }
                    else if (rowsAffected == 0)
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
                    if (conn.State != ConnectionState.Closed)
                        conn.Close();
                }
            }
            return Resp;
        }

        /// <summary>
        /// Deletes the rows whose IDs appear in a comma-separated string. Each ID becomes its own
        /// parameter rather than being pasted into the SQL text.
        /// </summary>
        public ApiResponse DeleteRecordByIdList(string idlist)
        {
            Resp = new ApiResponse();

            using (OleDbConnection conn = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand cmd = conn.CreateCommand();
                    conn.Open();

                    List<string> placeholders = new List<string>();
                    // For example, "1, '2'" gives "ID IN (?, ?)" with the values "1" and "2",
                    // because spaces and single quotes are trimmed off each part. Empty parts (from
                    // a null or empty list or a doubled or trailing comma) are skipped, so an empty
                    // list leaves "IN ()".
                    foreach (string part in (idlist ?? string.Empty).Split(',').Where(p => p.Trim().Trim('\'') != ""))
                    {
                        placeholders.Add("?");
                        // The name suffix is the placeholder count after the add, so the names run
                        // Id1, Id2 and so on. These names are only labels, because the values bind
                        // by position in the same order as the "?" marks.
                        cmd.Parameters.AddWithValue("@Id" + placeholders.Count.ToString(), part.Trim().Trim('\''));
                    }

                    // For example, three IDs give "DELETE FROM [AutoDebitFavouriteBiller] WHERE ID
                    // IN (?, ?, ?)". When the list is empty, the empty parentheses reach the
                    // provider, and any error from that is caught and reported below.
                    string cmdStr = string.Format("DELETE FROM {0} WHERE ID IN ({1})", TableName, string.Join(", ", placeholders));
                    cmd.CommandText = cmdStr;

                    cmd.Connection = conn;

                    int rowsAffected = cmd.ExecuteNonQuery();
                    // The count can be smaller than the number of IDs given, when some of them
                    // match no row. A positive count is still reported as success.
                    if (rowsAffected > 0)
                    {
                        Resp.Message = "Record Deleted " + rowsAffected.ToString();
                        Resp.Success = true;
                    }
                    else if (rowsAffected < 0)
                    {
                        Resp.Message = "Error";
                    }
                    else if (rowsAffected == 0)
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
                    if (conn.State != ConnectionState.Closed)
                        conn.Close();
                }
            }
            return Resp;
        }

        /// <summary>
        /// Removes every row in the table. When at least one row was deleted, it then changes the
        /// ID column's type twice.
        /// </summary>
        public ApiResponse DeleteAllRecord()
        {
            Resp = new ApiResponse();

            using (OleDbConnection conn = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand cmd = conn.CreateCommand();
                    conn.Open();

                    // There is no WHERE clause, so RowStatus is ignored and every row goes.
                    string cmdStr = string.Format("DELETE from {0}", TableName);
                    cmd.CommandText = cmdStr;

                    cmd.Connection = conn;

                    int rowsAffected = cmd.ExecuteNonQuery();
                    if (rowsAffected > 0)
                    {
                        // This method puts the success text in Data instead of Message, unlike the
                        // other delete methods.
                        Resp.Data = "Records Deleted " + rowsAffected.ToString();
                        Resp.Success = true;
                        // ID is changed to a plain number and then back to AUTOINCREMENT, and the
                        // row counts these statements return are discarded. If either statement
                        // throws, the catch sets Success to false even though the rows are already
                        // gone.
                        cmd.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN ID number", TableName);
                        rowsAffected = cmd.ExecuteNonQuery();
                        cmd.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN ID AUTOINCREMENT", TableName);
                        rowsAffected = cmd.ExecuteNonQuery();
                    }
                    else if (rowsAffected < 0)
                    {
                        Resp.Message = "Error";
                    }
                    else if (rowsAffected == 0)
                    {
                        // If the table was already empty, the two ALTER statements are skipped and
                        // Success is not set.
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
                    if (conn.State != ConnectionState.Closed)
                        conn.Close();
                }
            }
            return Resp;
        }
    }
}
