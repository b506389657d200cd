/*
 * Reads and writes rows of the AutoDebitPayment table through OLE DB, turning rows into Autodebit
 * objects and reporting each outcome, including exceptions caught while a command runs, in an
 * ApiResponse. Every public method creates its own connection from the shared connection string,
 * opens it, runs one or a few commands, and closes it in a finally block, so no connection
 * outlives a call. Reads turn each returned row into a record through ReadRecord. Writes bind
 * field values as positional parameters whose order has to match the column order in the SQL text.
 * Creating an instance loads the connection string into a static field that all instances share.
 */
using System;
using System.Data;
using System.Text;
using System.Reflection;
using System.Data.OleDb;

using BRIROREN.Common.Interface;
using System.Collections.Generic;
using System.Linq;

namespace BRIROREN.RPP.Data
{
    /// <summary>
    /// The only per-call state is the response field; the connection string and table name are
    /// static, so every instance works against the same database and table.
    /// </summary>
    class AutodebitComponent
    {
        /* This file contains all the Code pertaining to Executing the query for Autodebit object */
        /* Components included are add, delete, update and search methods */
        /* Each method will start connection to the database*/
        /* Executes the query and pass value based on what is needed */
        #region  Declaration Section
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Stays empty until the first instance is constructed; because it is static, each new
        /// instance overwrites it for all existing instances too.
        /// </summary>
        private static string ConnStr = "";
        /*table name*/
        private static string TableName = "[AutoDebitPayment]";
        /// <summary>
        /// Each public method replaces this at its start and returns it at its end, so calls on one
        /// instance must not run at the same time or they would write into the same response.
        /// </summary>
        private ApiResponse Resp;
        #endregion
        /// <summary>
        /// Reloads the static connection string on every construction, so the most recently created
        /// instance decides which database all instances use.
        /// </summary>
        public AutodebitComponent()
        {
            /*set the connection string for the database*/
            ConnStr = PaymentConversionTool.Utility.GetConnectionString();
        }
        /// <summary>
        /// gets all the non-deleted rows of the active company on the autodebit table
        /// </summary>
        /// <returns name="resp">response contains the list of returned data </returns>
        public ApiResponse GetRecordList()
        {
            // A fresh response per call, so nothing from an earlier call leaks into this result.
            Resp = new ApiResponse();
            OleDbConnection oleConn = new OleDbConnection(ConnStr);
            DataTable dt = new DataTable();
            try
            {
                OleDbCommand dbCommand = oleConn.CreateCommand();
                oleConn.Open();
                // OLE DB binds parameters by position, not by name, so the two values added below
                // must stay in the same order as @CompanyName and @rowStatus appear here; the list
                // is limited to the active company, leaves out rows marked deleted and is sorted
                // by merchant code, then product code.
                string query = string.Format("SELECT * FROM {0} WHERE CompanyName = @CompanyName AND RowStatus <> @rowStatus ORDER BY MerchantCode ASC, ProductCode ASC", TableName);
                dbCommand.CommandText = query;
                // The active company is read from global state at call time, so the result follows
                // whichever company is active when the method runs.
                dbCommand.Parameters.AddWithValue("@CompanyName", PaymentConversionTool.Globals.ActiveCompany.CompanyName);
                dbCommand.Parameters.AddWithValue("@rowStatus", PaymentConversionTool.Globals.RowStatusDeleted);
                dbCommand.Connection = oleConn;
                                
                // Fill leaves an already open connection open, so the connection opened above
                // stays open until the finally block closes it.
                OleDbDataAdapter adapter = new OleDbDataAdapter();
                adapter.SelectCommand = dbCommand;
                adapter.Fill(dt);
                List<Autodebit> lst = new List<Autodebit>();
                // Each row becomes one Autodebit through ReadRecord; no matching rows still gives
                // success with an empty list, while a row that fails to convert throws, ends the
                // loop and leaves Data unset.
                foreach (DataRow row in dt.Rows)
                {
                    Autodebit rec = ReadRecord(row);
                    lst.Add(rec);
                }
                Resp.Data = lst;
                Resp.Success = true;
            }
            catch (Exception ex)
            {
                // Unlike the other methods, this one does not log; it copies the detailed error
                // messages into Errors so the caller can show them.
                Resp.Success = false;
                Resp.Message = ex.Message;
                Resp.Errors = ApiResponse.GetDetailedErrorMessage(ex).ToArray();
            }
            finally
            {
                // Checking the state first covers the case where Open itself threw and the
                // connection never left the closed state.
                if (oleConn.State != ConnectionState.Closed) oleConn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Get the row to be returned based on the id passed
        /// </summary>
        /// <param name="id">id of the record to get</param>
        /// <returns name="resp">response contains the list with the selected record</returns>
        public ApiResponse GetRecord(string id)
        {
            // A fresh response per call; on a miss it is returned without Success being set.
            Resp = new ApiResponse();
            OleDbConnection oleConn = new OleDbConnection(ConnStr);
            DataTable dt = new DataTable();
            try
            {
                OleDbCommand dbCommand = oleConn.CreateCommand();
                oleConn.Open();
                // Matches by Id alone, without the company filter of GetRecordList, but rows
                // marked deleted are still excluded, so a deleted row's id reads as not found.
                string query = string.Format("SELECT * FROM {0} WHERE Id=@Id AND RowStatus <> @rowStatus", TableName);
                dbCommand.CommandText = query;
                // The id is bound as the string passed in, by position ahead of the status value,
                // matching the order of the markers in the query text.
                dbCommand.Parameters.AddWithValue("@Id", id);
                dbCommand.Parameters.AddWithValue("@rowStatus", PaymentConversionTool.Globals.RowStatusDeleted);
                dbCommand.Connection = oleConn;
                
                OleDbDataAdapter adapter = new OleDbDataAdapter();
                adapter.SelectCommand = dbCommand;
                adapter.Fill(dt);
                
                List<Autodebit> lst = new List<Autodebit>();
                foreach (DataRow row in dt.Rows)
                {
                    Autodebit rec = ReadRecord(row);
                    lst.Add(rec);
                }
                Resp.Data = lst;
                // Success is set only when a row was found; with no match Data holds an empty
                // list, Message is not set, and Success keeps whatever value ApiResponse starts
                // with.
                if(lst.Count>0) Resp.Success = true;
            }
            catch (Exception ex)
            {
                // Errors is not filled here; the exception goes to the log and only its message
                // reaches the caller.
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (oleConn.State != ConnectionState.Closed) oleConn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Maps one DataRow to an Autodebit by column name; a column missing from the row makes the
        /// indexer throw, and text columns go through ToString, so a DBNull value becomes an empty
        /// string rather than null.
        /// </summary>
        private static Autodebit ReadRecord(DataRow row)
        {
            Autodebit rec = new Autodebit();
            // Id is parsed from its text, so an Id that is DBNull (empty text) or not a whole
            // number throws a FormatException, which the calling method catches and reports.
            rec.Id = Convert.ToInt32(row["Id"].ToString());
            rec.CompanyName = row["CompanyName"].ToString();
            rec.MerchantCode = row["MerchantCode"].ToString();
            rec.ProductCode = row["ProductCode"].ToString();
            rec.CreditorAccountNumber = row["CreditorAccountNumber"].ToString();
            rec.CreditorAccountType = row["CreditorAccountType"].ToString();
            rec.CategoryPurpose = row["CategoryPurpose"].ToString();
            rec.CategorySubPurpose = row["CategorySubPurpose"].ToString();
            // The column is named BeneficiaryEmail while the property is BeneficialEmail;
            // AddRecord and UpdateRecord use the same pairing when writing.
            rec.BeneficialEmail = row["BeneficiaryEmail"].ToString();
            rec.Currency = row["Currency"].ToString();
            // Amounts and dates are handed to the utility converters as text, and those converters
            // decide what an empty or malformed value turns into.
            rec.Amount = PaymentConversionTool.Utility.GetDecimal(row["Amount"].ToString());
            rec.ValueDate = PaymentConversionTool.Utility.GetDate(row["ValueDate"].ToString());
            rec.DebtorName = row["DebtorName"].ToString();
            rec.DebitFromIdType = row["DebitFromIdType"].ToString();
            rec.DebtorAccountNumber = row["DebtorAccountNumber"].ToString();
            rec.Ref1 = row["Ref1"].ToString();
            rec.Ref2 = row["Ref2"].ToString();
            rec.PaymentFrequencyMode = row["PaymentFrequencyMode"].ToString();
            rec.EffectiveDateOfConsent = PaymentConversionTool.Utility.GetDate(row["EffectiveDateOfConsent"].ToString());
            rec.ExpiryDateOfConsent = PaymentConversionTool.Utility.GetDate(row["ExpiryDateOfConsent"].ToString());
            rec.ExpiryDateOfConsentRequest = PaymentConversionTool.Utility.GetDate(row["ExpiryDateOfConsentRequest"].ToString());
            rec.MaxConsentAmount = PaymentConversionTool.Utility.GetDecimal(row["MaxConsentAmount"].ToString());
            rec.ConsentId = row["ConsentId"].ToString();
            rec.PrintDate = PaymentConversionTool.Utility.GetDate(row["PrintDate"].ToString());
            rec.PrintBy = row["PrintBy"].ToString();
            // The export columns are read here but written only by UpdateExported; AddRecord and
            // UpdateRecord never list them.
            rec.ExportFilename = row["ExportFilename"].ToString();
            rec.ExportFileDate = PaymentConversionTool.Utility.GetDate(row["ExportFileDate"].ToString());
            rec.ExportBy = row["ExportBy"].ToString();
            rec.ImportFilename = row["ImportFilename"].ToString();
            rec.ImportFileDate = PaymentConversionTool.Utility.GetDate(row["ImportFileDate"].ToString());
            rec.ImportBy = row["ImportBy"].ToString();
            rec.RowStatus = row["RowStatus"].ToString();
            // CreatedDate and UpdatedDate pass the raw column value to GetDate instead of its
            // text, unlike the other date columns above.
            rec.CreatedDate = PaymentConversionTool.Utility.GetDate(row["CreatedDate"]);
            rec.CreatedBy = row["CreatedBy"].ToString();
            rec.UpdatedDate = PaymentConversionTool.Utility.GetDate(row["UpdatedDate"]);
            rec.UpdatedBy = row["UpdatedBy"].ToString();
            rec.PayType = row["PayType"].ToString();
            
            return rec;
        }

        /// <summary>
        /// Add the record into the autodebit table
        /// </summary>
        /// <param name="rec">record to be inserted; receives the new id</param>
        /// <returns name="resp">returns the response with the message returned and success state</returns>
        public ApiResponse AddRecord(Autodebit rec)
        {
            // A fresh response per call; rec is changed too, since a successful insert writes the
            // new id back into it.
            Resp = new ApiResponse();
            OleDbConnection oleConn = new OleDbConnection(ConnStr);
            try
            {
                
                // Each column name sits in a variable so the same text builds both the column list
                // and the matching parameter label below.
                string CompanyName = "CompanyName";
                string MerchantCode = "MerchantCode";
                string ProductCode = "ProductCode";
                string CreditorAccountNumber = "CreditorAccountNumber";
                string CreditorAccountType = "CreditorAccountType";
                string Currency = "Currency";
                string Amount = "Amount";
                string ValueDate = "ValueDate";
                string CategoryPurpose = "CategoryPurpose";
                string CategorySubPurpose = "CategorySubPurpose";
                string BeneficiaryEmail = "BeneficiaryEmail";
                string ConsentId = "ConsentId";
                string DebtorName = "DebtorName";
                string DebitFromIdType = "DebitFromIdType";
                string DebtorAccountNumber = "DebtorAccountNumber";
                string Ref1 = "Ref1";
                string Ref2 = "Ref2";
                string PaymentFrequencyMode = "PaymentFrequencyMode";
                string EffectiveDateOfConsent = "EffectiveDateOfConsent";
                string ExpiryDateOfConsent = "ExpiryDateOfConsent";
                string ExpiryDateOfConsentRequest = "ExpiryDateOfConsentRequest";
                string MaxConsentAmount = "MaxConsentAmount";
                string PrintDate = "PrintDate";
                string PrintBy = "PrintBy";
                string ImportFilename = "ImportFilename";
                string ImportFileDate = "ImportFileDate";
                string ImportBy = "ImportBy";
                string RowStatus = "RowStatus";
                string CreatedDate = "CreatedDate";
                string CreatedBy = "CreatedBy";
                string UpdatedDate = "UpdatedDate";
                string UpdatedBy = "UpdatedBy";
                string PayType = "PayType";

                // List of comma-delimited target fields
                StringBuilder AddClause = new StringBuilder();
                // Adds 33 columns in all, each in square brackets with a trailing comma except the
                // last, PayType; Id is not listed because the database assigns it, and the export
                // columns are left out as well.
                AddClause.AppendFormat("[{0}], ", CompanyName);
                AddClause.AppendFormat("[{0}], ", MerchantCode);
                AddClause.AppendFormat("[{0}], ", ProductCode);
                AddClause.AppendFormat("[{0}], ", CreditorAccountNumber);
                AddClause.AppendFormat("[{0}], ", CreditorAccountType);
                AddClause.AppendFormat("[{0}], ", Currency);
                AddClause.AppendFormat("[{0}], ", Amount);
                AddClause.AppendFormat("[{0}], ", ValueDate);
                AddClause.AppendFormat("[{0}], ", CategoryPurpose);
                AddClause.AppendFormat("[{0}], ", CategorySubPurpose);
                AddClause.AppendFormat("[{0}], ", BeneficiaryEmail);
                AddClause.AppendFormat("[{0}], ", ConsentId);
                AddClause.AppendFormat("[{0}], ", DebtorName);
                AddClause.AppendFormat("[{0}], ", DebitFromIdType);
                AddClause.AppendFormat("[{0}], ", DebtorAccountNumber);
                AddClause.AppendFormat("[{0}], ", Ref1);
                AddClause.AppendFormat("[{0}], ", Ref2);
                AddClause.AppendFormat("[{0}], ", PaymentFrequencyMode);
                AddClause.AppendFormat("[{0}], ", EffectiveDateOfConsent);
                AddClause.AppendFormat("[{0}], ", ExpiryDateOfConsent);
                AddClause.AppendFormat("[{0}], ", ExpiryDateOfConsentRequest);
                AddClause.AppendFormat("[{0}], ", MaxConsentAmount);
                AddClause.AppendFormat("[{0}], ", PrintDate);
                AddClause.AppendFormat("[{0}], ", PrintBy);
                AddClause.AppendFormat("[{0}], ", ImportFilename);
                AddClause.AppendFormat("[{0}], ", ImportFileDate);
                AddClause.AppendFormat("[{0}], ", ImportBy);
                AddClause.AppendFormat("[{0}], ", RowStatus);
                AddClause.AppendFormat("[{0}], ", CreatedDate);
                AddClause.AppendFormat("[{0}], ", CreatedBy);
                AddClause.AppendFormat("[{0}], ", UpdatedDate);
                AddClause.AppendFormat("[{0}], ", UpdatedBy);
                AddClause.AppendFormat("[{0}]", PayType);

                // List of placeholder for variables
                string addPlaceHolder = "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?";
                // The placeholder string above holds one ? per column, 33 in all, so adding or
                // removing a column means changing the column list, the placeholders and the
                // parameters together.
                oleConn.Open();
                OleDbCommand dbCommand = oleConn.CreateCommand();
                string insertQuery = "INSERT INTO {0} ({1}) VALUES ({2})";
                // Only the table name, column list and placeholders become SQL text; every field
                // value reaches the database through a parameter.
                string query = string.Format(insertQuery, TableName, AddClause.ToString(), addPlaceHolder);
                dbCommand.CommandText = query;
                // OLE DB fills the ? marks by position, so these calls must follow the column list
                // exactly and the @ names serve only as labels; for example, the seventh
                // parameter, Amount, fills the seventh ?, which belongs to the seventh column,
                // [Amount].
                dbCommand.Parameters.AddWithValue("@" + CompanyName, rec.CompanyName);
                dbCommand.Parameters.AddWithValue("@" + MerchantCode, rec.MerchantCode);
                dbCommand.Parameters.AddWithValue("@" + ProductCode, rec.ProductCode);
                dbCommand.Parameters.AddWithValue("@" + CreditorAccountNumber, PaymentConversionTool.Utility.NullString(rec.CreditorAccountNumber));
                dbCommand.Parameters.AddWithValue("@" + CreditorAccountType, PaymentConversionTool.Utility.NullString(rec.CreditorAccountType));
                dbCommand.Parameters.AddWithValue("@" + Currency, PaymentConversionTool.Utility.NullString(rec.Currency));
                // Amount and MaxConsentAmount go through GetDecimal and the three consent dates
                // through GetDate, while ValueDate and the print, import, created and updated
                // dates are bound as they come through NullString, as are the other text fields
                // apart from CompanyName, MerchantCode, ProductCode and PayType.
                dbCommand.Parameters.AddWithValue("@" + Amount, PaymentConversionTool.Utility.GetDecimal(rec.Amount));  
                dbCommand.Parameters.AddWithValue("@" + ValueDate, PaymentConversionTool.Utility.NullString(rec.ValueDate));
                dbCommand.Parameters.AddWithValue("@" + CategoryPurpose, PaymentConversionTool.Utility.NullString(rec.CategoryPurpose));
                dbCommand.Parameters.AddWithValue("@" + CategorySubPurpose, PaymentConversionTool.Utility.NullString(rec.CategorySubPurpose));
                dbCommand.Parameters.AddWithValue("@" + BeneficiaryEmail, PaymentConversionTool.Utility.NullString(rec.BeneficialEmail));
                dbCommand.Parameters.AddWithValue("@" + ConsentId, PaymentConversionTool.Utility.NullString(rec.ConsentId));
                dbCommand.Parameters.AddWithValue("@" + DebtorName, PaymentConversionTool.Utility.NullString(rec.DebtorName));
                dbCommand.Parameters.AddWithValue("@" + DebitFromIdType, PaymentConversionTool.Utility.NullString(rec.DebitFromIdType));
                dbCommand.Parameters.AddWithValue("@" + DebtorAccountNumber, PaymentConversionTool.Utility.NullString(rec.DebtorAccountNumber));
                dbCommand.Parameters.AddWithValue("@" + Ref1, PaymentConversionTool.Utility.NullString(rec.Ref1));
                dbCommand.Parameters.AddWithValue("@" + Ref2, PaymentConversionTool.Utility.NullString(rec.Ref2));
                dbCommand.Parameters.AddWithValue("@" + PaymentFrequencyMode, PaymentConversionTool.Utility.NullString(rec.PaymentFrequencyMode));
                dbCommand.Parameters.AddWithValue("@" + EffectiveDateOfConsent, PaymentConversionTool.Utility.GetDate(rec.EffectiveDateOfConsent));
                dbCommand.Parameters.AddWithValue("@" + ExpiryDateOfConsent, PaymentConversionTool.Utility.GetDate(rec.ExpiryDateOfConsent));
                dbCommand.Parameters.AddWithValue("@" + ExpiryDateOfConsentRequest, PaymentConversionTool.Utility.GetDate(rec.ExpiryDateOfConsentRequest));
                dbCommand.Parameters.AddWithValue("@" + MaxConsentAmount, PaymentConversionTool.Utility.GetDecimal(rec.MaxConsentAmount));
                dbCommand.Parameters.AddWithValue("@" + PrintDate, PaymentConversionTool.Utility.NullString(rec.PrintDate));
                dbCommand.Parameters.AddWithValue("@" + PrintBy, PaymentConversionTool.Utility.NullString(rec.PrintBy));
                dbCommand.Parameters.AddWithValue("@" + ImportFilename, PaymentConversionTool.Utility.NullString(rec.ImportFilename));
                dbCommand.Parameters.AddWithValue("@" + ImportFileDate, PaymentConversionTool.Utility.NullString(rec.ImportFileDate));
                dbCommand.Parameters.AddWithValue("@" + ImportBy, PaymentConversionTool.Utility.NullString(rec.ImportBy));
                dbCommand.Parameters.AddWithValue("@" + RowStatus, PaymentConversionTool.Utility.NullString(rec.RowStatus));
                dbCommand.Parameters.AddWithValue("@" + CreatedDate, PaymentConversionTool.Utility.NullString(rec.CreatedDate));
                dbCommand.Parameters.AddWithValue("@" + CreatedBy, PaymentConversionTool.Utility.NullString(rec.CreatedBy));
                dbCommand.Parameters.AddWithValue("@" + UpdatedDate, PaymentConversionTool.Utility.NullString(rec.UpdatedDate));
                dbCommand.Parameters.AddWithValue("@" + UpdatedBy, PaymentConversionTool.Utility.NullString(rec.UpdatedBy));
                dbCommand.Parameters.AddWithValue("@" + PayType, rec.PayType);
                dbCommand.Connection = oleConn;
                // ExecuteNonQuery returns the number of rows inserted, and any value from zero up
                // counts as success.
                int i = dbCommand.ExecuteNonQuery();
                if (i >= 0)
                {
                    Resp.Message = "Record Inserted";
                    Resp.Success = true;
                    // @@Identity returns the last autonumber created on this connection, so it has
                    // to run on the same open connection right after the insert, before the
                    // finally block closes it.
                    dbCommand.CommandText = "Select @@Identity";
                    // Writes the new id back into the caller's record; the cast requires the
                    // scalar to come back as a boxed int.
                    rec.Id = (int)dbCommand.ExecuteScalar();
                }
                else if (i < 0) Resp.Message = "Error";
            }
            catch (Exception ex)
            {
                // On failure Success is false and the message comes from the exception; rec.Id
                // keeps its old value when the failure happens before the identity query.
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (oleConn.State != ConnectionState.Closed) oleConn.Close();
            }
            return Resp;
        }
        /// <summary>
        /// update the record in the autodebit table
        /// </summary>
        /// <param name="rec">record with the new values and the id to update</param>
        /// <returns name="resp">returns the response with the message returned and success state</returns>
        public ApiResponse UpdateRecord(Autodebit rec)
        {
            // A fresh response per call; rec is read but not changed.
            Resp = new ApiResponse();
            // Fields to be update searched
            string MerchantCode = "MerchantCode";
            // These 31 names follow AddRecord's list without CompanyName and PayType, so an update
            // cannot move a record to another company or change its pay type, and it leaves the
            // export columns alone.
            string ProductCode = "ProductCode";
            string CreditorAccountNumber = "CreditorAccountNumber";
            string CreditorAccountType = "CreditorAccountType";
            string Currency = "Currency";
            string Amount = "Amount";
            string ValueDate = "ValueDate";
            string CategoryPurpose = "CategoryPurpose";
            string CategorySubPurpose = "CategorySubPurpose";
            string BeneficiaryEmail = "BeneficiaryEmail";
            string ConsentId = "ConsentId";
            string DebtorName = "DebtorName";
            string DebitFromIdType = "DebitFromIdType";
            string DebtorAccountNumber = "DebtorAccountNumber";
            string Ref1 = "Ref1";
            string Ref2 = "Ref2";
            string PaymentFrequencyMode = "PaymentFrequencyMode";
            string EffectiveDateOfConsent = "EffectiveDateOfConsent";
            string ExpiryDateOfConsent = "ExpiryDateOfConsent";
            string ExpiryDateOfConsentRequest = "ExpiryDateOfConsentRequest";
            string MaxConsentAmount = "MaxConsentAmount";
            string PrintDate = "PrintDate";
            string PrintBy = "PrintBy";
            string ImportFilename = "ImportFilename";
            string ImportFileDate = "ImportFileDate";
            string ImportBy = "ImportBy";
            string RowStatus = "RowStatus";
            string CreatedDate = "CreatedDate";
            string CreatedBy = "CreatedBy";
            string UpdatedDate = "UpdatedDate";
            string UpdatedBy = "UpdatedBy";

            // List of comma-delimited target fields
            StringBuilder AddClause = new StringBuilder();
            // Names are added without brackets here, unlike AddRecord, and the last one has no
            // trailing comma; this comma-separated text is what GetSqlFormat turns into the SET
            // list.
            AddClause.AppendFormat("{0}, ", MerchantCode);
            AddClause.AppendFormat("{0}, ", ProductCode);
            AddClause.AppendFormat("{0}, ", CreditorAccountNumber);
            AddClause.AppendFormat("{0}, ", CreditorAccountType);
            AddClause.AppendFormat("{0}, ", Currency);
            AddClause.AppendFormat("{0}, ", Amount);
            AddClause.AppendFormat("{0}, ", ValueDate);
            AddClause.AppendFormat("{0}, ", CategoryPurpose);
            AddClause.AppendFormat("{0}, ", CategorySubPurpose);
            AddClause.AppendFormat("{0}, ", BeneficiaryEmail);
            AddClause.AppendFormat("{0}, ", ConsentId);
            AddClause.AppendFormat("{0}, ", DebtorName);
            AddClause.AppendFormat("{0}, ", DebitFromIdType);
            AddClause.AppendFormat("{0}, ", DebtorAccountNumber);
            AddClause.AppendFormat("{0}, ", Ref1);
            AddClause.AppendFormat("{0}, ", Ref2);
            AddClause.AppendFormat("{0}, ", PaymentFrequencyMode);
            AddClause.AppendFormat("{0}, ", EffectiveDateOfConsent);
            AddClause.AppendFormat("{0}, ", ExpiryDateOfConsent);
            AddClause.AppendFormat("{0}, ", ExpiryDateOfConsentRequest);
            AddClause.AppendFormat("{0}, ", MaxConsentAmount);
            AddClause.AppendFormat("{0}, ", PrintDate);
            AddClause.AppendFormat("{0}, ", PrintBy);
            AddClause.AppendFormat("{0}, ", ImportFilename);
            AddClause.AppendFormat("{0}, ", ImportFileDate);
            AddClause.AppendFormat("{0}, ", ImportBy);
            AddClause.AppendFormat("{0}, ", RowStatus);
            AddClause.AppendFormat("{0}, ", CreatedDate);
            AddClause.AppendFormat("{0}, ", CreatedBy);
            AddClause.AppendFormat("{0}, ", UpdatedDate);
            AddClause.AppendFormat("{0}", UpdatedBy);

            OleDbConnection oleConn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand dbCommand = oleConn.CreateCommand();
                oleConn.Open();
                // GetSqlFormat turns the names into the SET list, and the parameters below are
                // added in the same order, so the two must keep the names in matching order.
                string FieldsForUpdate = PaymentConversionTool.Utility.GetSqlFormat(AddClause.ToString());
                // The row is matched by ID alone, without checking RowStatus or the company, and
                // the ID marker comes after every SET marker, so its parameter must be added last.
                string query = string.Format("UPDATE {0} SET {1} Where ID=@Id", TableName, FieldsForUpdate);
                dbCommand.CommandText = query;
                // Bound by position as in AddRecord; for example, Amount is the sixth name in the
                // list and also the sixth parameter added.
                dbCommand.Parameters.AddWithValue("@" + MerchantCode, rec.MerchantCode);
                dbCommand.Parameters.AddWithValue("@" + ProductCode, rec.ProductCode);
                dbCommand.Parameters.AddWithValue("@" + CreditorAccountNumber, PaymentConversionTool.Utility.NullString(rec.CreditorAccountNumber));
                dbCommand.Parameters.AddWithValue("@" + CreditorAccountType, PaymentConversionTool.Utility.NullString(rec.CreditorAccountType));
                dbCommand.Parameters.AddWithValue("@" + Currency, PaymentConversionTool.Utility.NullString(rec.Currency));
                dbCommand.Parameters.AddWithValue("@" + Amount, PaymentConversionTool.Utility.GetDecimal(rec.Amount));  
                dbCommand.Parameters.AddWithValue("@" + ValueDate, PaymentConversionTool.Utility.NullString(rec.ValueDate));
                dbCommand.Parameters.AddWithValue("@" + CategoryPurpose, PaymentConversionTool.Utility.NullString(rec.CategoryPurpose));
                dbCommand.Parameters.AddWithValue("@" + CategorySubPurpose, PaymentConversionTool.Utility.NullString(rec.CategorySubPurpose));
                dbCommand.Parameters.AddWithValue("@" + BeneficiaryEmail, PaymentConversionTool.Utility.NullString(rec.BeneficialEmail));
                dbCommand.Parameters.AddWithValue("@" + ConsentId, PaymentConversionTool.Utility.NullString(rec.ConsentId));
                dbCommand.Parameters.AddWithValue("@" + DebtorName, PaymentConversionTool.Utility.NullString(rec.DebtorName));
                dbCommand.Parameters.AddWithValue("@" + DebitFromIdType, PaymentConversionTool.Utility.NullString(rec.DebitFromIdType));
                dbCommand.Parameters.AddWithValue("@" + DebtorAccountNumber, PaymentConversionTool.Utility.NullString(rec.DebtorAccountNumber));
                dbCommand.Parameters.AddWithValue("@" + Ref1, PaymentConversionTool.Utility.NullString(rec.Ref1));
                dbCommand.Parameters.AddWithValue("@" + Ref2, PaymentConversionTool.Utility.NullString(rec.Ref2));
                dbCommand.Parameters.AddWithValue("@" + PaymentFrequencyMode, PaymentConversionTool.Utility.NullString(rec.PaymentFrequencyMode));
                dbCommand.Parameters.AddWithValue("@" + EffectiveDateOfConsent, PaymentConversionTool.Utility.GetDate(rec.EffectiveDateOfConsent));
                dbCommand.Parameters.AddWithValue("@" + ExpiryDateOfConsent, PaymentConversionTool.Utility.GetDate(rec.ExpiryDateOfConsent));
                dbCommand.Parameters.AddWithValue("@" + ExpiryDateOfConsentRequest, PaymentConversionTool.Utility.GetDate(rec.ExpiryDateOfConsentRequest));
                dbCommand.Parameters.AddWithValue("@" + MaxConsentAmount, PaymentConversionTool.Utility.GetDecimal(rec.MaxConsentAmount));
                dbCommand.Parameters.AddWithValue("@" + PrintDate, PaymentConversionTool.Utility.NullString(rec.PrintDate));
                dbCommand.Parameters.AddWithValue("@" + PrintBy, PaymentConversionTool.Utility.NullString(rec.PrintBy));
                dbCommand.Parameters.AddWithValue("@" + ImportFilename, PaymentConversionTool.Utility.NullString(rec.ImportFilename));
                dbCommand.Parameters.AddWithValue("@" + ImportFileDate, PaymentConversionTool.Utility.NullString(rec.ImportFileDate));
                dbCommand.Parameters.AddWithValue("@" + ImportBy, PaymentConversionTool.Utility.NullString(rec.ImportBy));
                dbCommand.Parameters.AddWithValue("@" + RowStatus, PaymentConversionTool.Utility.NullString(rec.RowStatus));
                dbCommand.Parameters.AddWithValue("@" + CreatedDate, PaymentConversionTool.Utility.NullString(rec.CreatedDate));
                dbCommand.Parameters.AddWithValue("@" + CreatedBy, PaymentConversionTool.Utility.NullString(rec.CreatedBy));
                dbCommand.Parameters.AddWithValue("@" + UpdatedDate, PaymentConversionTool.Utility.NullString(rec.UpdatedDate));
                dbCommand.Parameters.AddWithValue("@" + UpdatedBy, PaymentConversionTool.Utility.NullString(rec.UpdatedBy));

                // Added after all 31 field values because the WHERE clause follows the SET list;
                // the id is bound as its text form.
                dbCommand.Parameters.AddWithValue("@Id", rec.Id.ToString());
                dbCommand.Connection = oleConn;
                // The row count sets the outcome: above zero is success with the count in the
                // message, and zero means no row had that id, which leaves Success unset and the
                // message "Record not found".
                int i = dbCommand.ExecuteNonQuery();
                if (i > 0)
                {
                    Resp.Message = i.ToString() +  " Record Updated";
                    Resp.Success = true;
                }
                else if (i < 0) Resp.Message = "Error";
                else if (i == 0) Resp.Message = "Record not found";
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (oleConn.State != ConnectionState.Closed) oleConn.Close();
            }
            return Resp;
        }
        /// <summary>
        /// Delete the record based on the id passed
        /// </summary>
        /// <param name="id"> the id of the record in the database </param>
        /// <returns name="resp">return the response with the success code and message</returns>
        public ApiResponse DeleteRecord(string id)
        {
            // A fresh response per call; Success is set only when at least one row was removed.
            Resp = new ApiResponse();
            OleDbConnection oleConn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand dbCommand = oleConn.CreateCommand();
                oleConn.Open();
                // Removes the row for good by Id, without looking at RowStatus or the company,
                // whereas the read methods only hide rows whose status marks them deleted.
                string query = string.Format("DELETE FROM {0} WHERE Id=@Id", TableName);
                dbCommand.CommandText = query;
                dbCommand.Parameters.AddWithValue("@Id", id);
                dbCommand.Connection = oleConn;
                // A matching id gives i = 1 and the message "Record Deleted 1"; an unknown id
                // gives 0 and "Record not found" with Success not set.
                int i = dbCommand.ExecuteNonQuery();
                if (i > 0)
                {
                    Resp.Message = "Record Deleted " + i.ToString();
                    Resp.Success = true;
                }
                else if (i < 0) Resp.Message = "Error";
                else if (i == 0) Resp.Message = "Record not found";
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (oleConn.State != ConnectionState.Closed) oleConn.Close();
            }
            return Resp;

        }
        /// <summary>
        /// Deletes every row whose ID appears in a comma-separated list, binding each id as its own
        /// parameter instead of writing the ids into the SQL text.
        /// </summary>
        public ApiResponse DeleteRecordByIdList(string idlist)
        {
            Resp = new ApiResponse();
            OleDbConnection oleConn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand dbCommand = oleConn.CreateCommand();
                oleConn.Open();
                // A null list is treated as empty. Empty ids (from an empty list or a doubled or
                // trailing comma) are dropped, so an empty list leaves "IN ()".
                List<string> ids = (idlist ?? "").Split(',').Select(s => s.Trim().Trim('\'')).Where(s => s != "").ToList();
                // Each id is trimmed of spaces and then of single quotes before this step; for
                // example "'3', 5,,'7'" gives ids 3, 5 and 7, so this builds "?, ?, ?" and the
                // query reads DELETE FROM [AutoDebitPayment] WHERE ID IN (?, ?, ?).
                string placeHolders = string.Join(", ", ids.Select(s => "?"));
                string query = string.Format("DELETE FROM {0} WHERE ID IN ({1})", TableName, placeHolders);
                dbCommand.CommandText = query;
                for (int n = 0; n < ids.Count; n++)
                {
                    // The labels @Id0, @Id1 and so on are only names; each value, bound as text,
                    // fills the ? at the same position.
                    dbCommand.Parameters.AddWithValue("@Id" + n.ToString(), ids[n]);
                }
                dbCommand.Connection = oleConn;
                // Ids that match no row are passed over silently, and the count covers only the
                // rows actually removed, so three ids giving "Record Deleted 2" means one of them
                // was not found.
                int i = dbCommand.ExecuteNonQuery();
                if (i > 0)
                {
                    Resp.Message = "Record Deleted " + i.ToString();
                    Resp.Success = true;
                }
                else if (i < 0) Resp.Message = "Error";
                else if (i == 0) Resp.Message = "Record not found";
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (oleConn.State != ConnectionState.Closed) oleConn.Close();
            }
            return Resp;

        }
         /// <summary>
        /// Delete all records in the table
        /// </summary>
        /// <returns name="resp">return the response with the success code and message</returns>
        public ApiResponse DeleteAllRecord()
        {
            // A fresh response per call; on success the count goes into Data rather than Message.
            Resp = new ApiResponse();
            OleDbConnection oleConn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand dbCommand = oleConn.CreateCommand();
                oleConn.Open();
                // No WHERE clause, so this empties the whole table for every company and ignores
                // RowStatus.
                string query = string.Format("DELETE from {0}", TableName);
                dbCommand.CommandText = query;
                dbCommand.Connection = oleConn;
                // When the table was already empty, i is 0, the ID column is left alone and the
                // message is "Record not found".
                int i = dbCommand.ExecuteNonQuery();
                if (i > 0)
                {
                    // Unlike the other methods, the count text is stored in Data, and Message
                    // stays unset on success.
                    Resp.Data = "Records Deleted " + i.ToString();
                    Resp.Success = true;
                    // Runs only after rows were removed, so the table is empty when the ID column
                    // is redefined, first as a plain number and then as AUTOINCREMENT, in that
                    // order; both counts overwrite i and are not checked, and an exception from
                    // either one marks the call failed after the delete has already run.
                    dbCommand.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN ID number", TableName);
                    i = dbCommand.ExecuteNonQuery();
                    dbCommand.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN ID AUTOINCREMENT", TableName);
                    i = dbCommand.ExecuteNonQuery();
                }
                else if (i < 0) Resp.Message = "Error";
                else if (i == 0) Resp.Message = "Record not found";
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (oleConn.State != ConnectionState.Closed) oleConn.Close();
            }
            return Resp;

        }

        /// <summary>
        /// update the export details of the records in the autodebit table
        /// </summary>
        /// <param name="recIdList">ids of the records to update</param>
        /// <param name="rec">record holding the export values</param>
        /// <returns name="resp">returns the response with the message returned and success state</returns>
        public ApiResponse UpdateExported(List<int> recIdList, Autodebit rec)
        {
            // A fresh response per call; the values come from rec and the target rows from
            // recIdList.
            Resp = new ApiResponse();
            OleDbConnection oleConn = new OleDbConnection(ConnStr);
            try
            {
                // List of comma-delimited target fields
                string AddClause = "PayType, ValueDate, ExportFilename, ExportFileDate, ExportBy, RowStatus, UpdatedDate, UpdatedBy";
                // Only eight columns change: pay type, value date, the three export fields, row
                // status and the update stamp, in the order given by AddClause.
                OleDbCommand dbCommand = oleConn.CreateCommand();
                oleConn.Open();
                // GetSqlFormat turns the eight names into the SET list, and the parameters below
                // follow the same order.
                string FieldsForUpdate = PaymentConversionTool.Utility.GetSqlFormat(AddClause);
                // The ids are joined straight into the SQL text instead of being bound, which is
                // possible because they are ints; for example ids 4 and 9 give "Where ID in
                // (4,9)", an empty list leaves nothing between the parentheses, and a null list
                // makes string.Join throw, which the catch block reports.
                string query = string.Format("UPDATE {0} SET {1} Where ID in ({2})", TableName, FieldsForUpdate, string.Join(",", recIdList));
                dbCommand.CommandText = query;

                // Bound by position in the same order as the names above; all values come from the
                // one record, so every listed row receives the same export details.
                dbCommand.Parameters.AddWithValue("@PayType", PaymentConversionTool.Utility.NullString(rec.PayType));
                dbCommand.Parameters.AddWithValue("@ValueDate", PaymentConversionTool.Utility.NullString(rec.ValueDate));
                dbCommand.Parameters.AddWithValue("@ExportFilename", PaymentConversionTool.Utility.NullString(rec.ExportFilename));
                dbCommand.Parameters.AddWithValue("@ExportFileDate", PaymentConversionTool.Utility.NullString(rec.ExportFileDate));
                dbCommand.Parameters.AddWithValue("@ExportBy", PaymentConversionTool.Utility.NullString(rec.ExportBy));
                dbCommand.Parameters.AddWithValue("@RowStatus", PaymentConversionTool.Utility.NullString(rec.RowStatus));
                dbCommand.Parameters.AddWithValue("@UpdatedDate", PaymentConversionTool.Utility.NullString(rec.UpdatedDate));
                dbCommand.Parameters.AddWithValue("@UpdatedBy", PaymentConversionTool.Utility.NullString(rec.UpdatedBy));

                dbCommand.Connection = oleConn;
                // The count is the number of listed ids that exist; for example ids 4, 9 and 12
                // with only two of them present give "2 Record Updated".
                int i = dbCommand.ExecuteNonQuery();
                if (i > 0)
                {
                    Resp.Message = i.ToString() + " Record Updated";
                    Resp.Success = true;
                }
                else if (i < 0) Resp.Message = "Error";
                else if (i == 0) Resp.Message = "Record not found";
            }
            catch (Exception ex)
            {
                // On failure the exception message is returned and the full exception is logged;
                // Errors is not filled.
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                // Checking the state first covers the case where Open threw and the connection
                // never left the closed state.
                if (oleConn.State != ConnectionState.Closed) oleConn.Close();
            }
            return Resp;
        }


    }
}
