/*
 * Stores and retrieves payment records in the RPPPayment table over OLE DB, and returns every
 * outcome to the caller inside an ApiResponse. Each public method opens its own connection from
 * the shared connection string, builds one SQL statement, binds any values by position, and closes
 * the connection in a finally block. The two read methods keep only rows that belong to the active
 * company and whose RowStatus differs from the deleted marker, and ReadRecord turns each of those
 * rows into an RppPayment. Updates and deletes pick rows by Id, by an id list or by account
 * number, and do not apply the company or status filter. Id lists given as text pass through
 * ToIdList before they are placed into the SQL.
 */
using BRIROREN.Common.Interface;

using PaymentConversionTool;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Reflection;
using System.Text;

namespace BRIROREN.RPP.Data
{
    /// <summary>
    /// Holds no per-record state between calls. A caller creates an instance and calls one public
    /// method per operation, and it inspects Success, Message and Data on the returned ApiResponse,
    /// because exceptions raised inside a method are caught there and are not rethrown.
    /// </summary>
    public class RppPaymentComponent
    {
        /// <summary>
        /// The logger is shared by all instances and is created once, named after the declaring
        /// type. Every method except GetRecordList writes caught exceptions to it, tagged with the
        /// name of the method that failed.
        /// </summary>
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The connection string is static, so every instance reads the same value. Each
        /// constructor call overwrites it, and each method opens a new connection from it instead
        /// of keeping one open.
        /// </summary>
        private static string ConnStr = "";
        /// <summary>
        /// The table name is kept in square brackets because it is pasted straight into the SQL
        /// text through string.Format. It cannot be sent as a parameter.
        /// </summary>
        private static string TableName = "[RPPPayment]";

        /// <summary>
        /// Every public method assigns a new response to this field before it does any work and
        /// returns it at the end. The returned object therefore belongs to the most recent call
        /// that started on this instance.
        /// </summary>
        private BRIROREN.Common.Interface.ApiResponse Resp;

        public RppPaymentComponent()
        {
            // The connection string is loaded when the instance is built, before any query method
            // runs. Because the field is static, this value also replaces the one that earlier
            // instances use.
            ConnStr = Utility.GetConnectionString();
        }

        /// <summary>
        /// Returns every active-company row that is not marked deleted, ordered by PaymentToType,
        /// as a List of RppPayment in Data. No matching rows gives an empty list with Success still
        /// true.
        /// </summary>
        public ApiResponse GetRecordList()
        {
            Resp = new ApiResponse();

            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // With OLE DB the named markers in this text are matched to the parameters in the
                // order the parameters are added, not by their names. CompanyName therefore has to
                // be added before rowStatus.
                string query = string.Format(@"SELECT * FROM {0} WHERE CompanyName = @CompanyName AND RowStatus <> @rowStatus ORDER BY PaymentToType ASC", TableName);
                cmd.CommandText = query;
                cmd.Parameters.AddWithValue("@CompanyName", Globals.ActiveCompany.CompanyName);
                cmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);
                cmd.Connection = conn;

                DataTable dataTable = new DataTable();
                OleDbDataAdapter adapter = new OleDbDataAdapter();
                adapter.SelectCommand = cmd;

                // Fill opens nothing new, because the connection is already open, and it loads
                // every matching row into memory before any row is mapped.
                adapter.Fill(dataTable);

                List<RppPayment> recList = new List<RppPayment>();
                foreach (DataRow row in dataTable.Rows)
                {
                    // An exception thrown by ReadRecord on any single row ends the whole method in
                    // the catch, and no partial list is returned.
                    RppPayment rec = ReadRecord(row);
                    recList.Add(rec);
                }

                // Success is set only after every row has been mapped.
                Resp.Data = recList;
                Resp.Success = true;
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                // Unlike the other methods, this one does not log the exception. It returns the
                // detailed messages in Errors so that the caller can show them.
                Resp.Errors = ApiResponse.GetDetailedErrorMessage(ex).ToArray();
            }
            finally
            {
                // The connection is closed on every path, whether or not the query succeeded.
                if (conn.State != ConnectionState.Closed) conn.Close();
            }
            return Resp;
        }

        /// <summary>
        /// Looks up one record by Id within the active company and ignores deleted rows. Data holds
        /// a list, which has zero or one element in practice, rather than a single RppPayment.
        /// </summary>
        public ApiResponse GetRecord(string id)
        {
            Resp = new ApiResponse();

            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string query = string.Format(@" SELECT * FROM {0} WHERE Id=@Id AND CompanyName = @CompanyName AND RowStatus <> @rowStatus", TableName);
                cmd.CommandText = query;
                // The id is bound as the string it arrived as, and the provider converts it when
                // it compares it with the Id column. It must be added first because it is the
                // first marker in the query.
                cmd.Parameters.AddWithValue("@Id", id);
                cmd.Parameters.AddWithValue("@CompanyName", Globals.ActiveCompany.CompanyName);
                cmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);
                cmd.Connection = conn;

                DataTable dataTable = new DataTable();
                OleDbDataAdapter adapter = new OleDbDataAdapter();
                adapter.SelectCommand = cmd;

                adapter.Fill(dataTable);

                List<RppPayment> recList = new List<RppPayment>();
                foreach (DataRow row in dataTable.Rows)
                {
                    RppPayment rec = ReadRecord(row);
                    recList.Add(rec);
                }

                Resp.Data = recList;
                // Success is set only when at least one row matched. When nothing matched, Data is
                // an empty list and Success keeps the value that a new ApiResponse starts with.
                // Callers should check the list count as well as Success.
                if (recList.Count > 0) Resp.Success = true;
            }
            catch (Exception ex)
            {
                Resp.Success = false;
                Resp.Message = ex.Message;
                // A failure is logged here instead of being copied into Errors, so the caller
                // receives only the top-level exception message.
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != ConnectionState.Closed) conn.Close();
            }
            return Resp;
        }

        /// <summary>
        /// Maps one table row to an RppPayment, column by column. Text columns are copied through
        /// ToString, so a database NULL arrives as an empty string, and date, decimal and boolean
        /// columns go through the Utility converters.
        /// </summary>
        private static RppPayment ReadRecord(DataRow row)
        {
            // For a NULL cell, DBNull.ToString() gives an empty string, which lets the blank check
            // below treat NULL and blank in the same way.
            var invoice1Amount = row["Invoice1Amount"].ToString();
            decimal? dInvoice1Amount = null;
            // A blank or whitespace-only amount becomes null instead of being converted. For
            // example, "   " trims to "" and leaves dInvoice1Amount null, while "150.00" is passed
            // to GetDecimal. The untrimmed text is what reaches GetDecimal.
            if (!string.IsNullOrEmpty(invoice1Amount.Trim()))
            {
                dInvoice1Amount = Utility.GetDecimal(invoice1Amount);
            }

            // The second and third invoice amounts follow exactly the same null-or-convert rule as
            // the first.
            var invoice2Amount = row["Invoice2Amount"].ToString();
            decimal? dInvoice2Amount = null;
            if (!string.IsNullOrEmpty(invoice2Amount.Trim()))
            {
                dInvoice2Amount = Utility.GetDecimal(invoice2Amount);
            }

            var invoice3Amount = row["Invoice3Amount"].ToString();
            decimal? dInvoice3Amount = null;
            if (!string.IsNullOrEmpty(invoice3Amount.Trim()))
            {
                dInvoice3Amount = Utility.GetDecimal(invoice3Amount);
            }

            // Id goes through Convert.ToInt32 on its text, so a non-numeric or empty Id throws a
            // FormatException, which ends the calling method in its catch. Amount is converted
            // even when it is blank, unlike the three invoice amounts. ExportDate and ImportDate
            // are read from the columns ExportFileDate and ImportFileDate. CreatedDate and
            // UpdatedDate pass the raw cell value to GetDate instead of its text.
            return new RppPayment
            {
                Id = Convert.ToInt32(row["Id"].ToString()),
                CompanyName = row["CompanyName"].ToString(),
                PaymentToType = row["PaymentToType"].ToString(),
                AccountNumber = row["AccountNumber"].ToString(),
                BankCode = row["BankCode"].ToString(),
                BankName = row["BankName"].ToString(),
                Currency = row["Currency"].ToString(),
                Amount = Utility.GetDecimal(row["Amount"].ToString()),
                ValueDate = Utility.GetDate(row["ValueDate"].ToString()),
                SecondValidationRequired = Utility.GetBool(row["SecondValidationRequired"].ToString()),
                ValidationIdType = row["ValidationIdType"].ToString(),
                ValidationId = row["ValidationId"].ToString(),
                RecipientReference = row["RecipientReference"].ToString(),
                OtherPaymentInstruction = row["OtherPaymentInstruction"].ToString(),
                BeneficialEmail = row["BeneficialEmail"].ToString(),
                CategoryPurpose = row["CategoryPurpose"].ToString(),
                CategorySubPurpose = row["CategorySubPurpose"].ToString(),
                Invoice1Date = Utility.GetDate(row["Invoice1Date"].ToString()),
                Invoice1Number = row["Invoice1Number"].ToString(),
                Invoice1Amount = dInvoice1Amount,
                Invoice1Description = row["Invoice1Description"].ToString(),
                Invoice2Date = Utility.GetDate(row["Invoice2Date"].ToString()),
                Invoice2Number = row["Invoice2Number"].ToString(),
                Invoice2Amount = dInvoice2Amount,
                Invoice2Description = row["Invoice2Description"].ToString(),
                Invoice3Date = Utility.GetDate(row["Invoice3Date"].ToString()),
                Invoice3Number = row["Invoice3Number"].ToString(),
                Invoice3Amount = dInvoice3Amount,
                Invoice3Description = row["Invoice3Description"].ToString(),
                PrintDate = Utility.GetDate(row["PrintDate"].ToString()),
                PrintBy = row["PrintBy"].ToString(),
                ExportFilename = row["ExportFilename"].ToString(),
                ExportDate = Utility.GetDate(row["ExportFileDate"].ToString()),
                ExportBy = row["ExportBy"].ToString(),
                ImportFilename = row["ImportFilename"].ToString(),
                ImportDate = Utility.GetDate(row["ImportFileDate"].ToString()),
                ImportBy = row["ImportBy"].ToString(),
                RowStatus = row["RowStatus"].ToString(),
                CreatedDate = Utility.GetDate(row["CreatedDate"]),
                CreatedBy = row["CreatedBy"].ToString(),
                UpdatedDate = Utility.GetDate(row["UpdatedDate"]),
                UpdatedBy = row["UpdatedBy"].ToString(),
                PayType = row["PayType"].ToString(),
                SumUpInvTotal = Utility.GetBool(row["SumUpInvTotal"].ToString()),
                CountryIssuance = row["CountryIssuance"].ToString()
            };
        }

        /// <summary>
        /// Turns a comma-separated id string into a clean list that holds integers only, so that it
        /// can be placed directly inside an IN (...) clause. For example, " 3, x,07 ,," becomes
        /// "3,7": the text is trimmed, parsed, and written back through int.ToString, and any part
        /// that does not parse is dropped.
        /// </summary>
        private static string ToIdList(string idlist)
        {
            List<string> ids = new List<string>();
            // A null or empty input skips the loop and returns an empty string. An input in which
            // no part is a valid integer gives the same result.
            if (!string.IsNullOrEmpty(idlist))
            {
                foreach (string part in idlist.Split(','))
                {
                    int id;
                    // Parsing and formatting the number again, instead of copying the trimmed
                    // text, ensures that only digits and an optional minus sign ever reach the SQL
                    // string. Duplicates are kept.
                    if (int.TryParse(part.Trim(), out id)) ids.Add(id.ToString());
                }
            }
            return string.Join(",", ids);
        }

        /// <summary>
        /// Add new record
        /// </summary>
        public ApiResponse AddRecord(RppPayment _rec)
        {
            // These names are the database column names, and each one is used twice: once in the
            // column list and once as the parameter label. The Id and the three Export columns are
            // not inserted. Id is read back after the insert, and the Export columns are written
            // only by UpdateExported.
            string strCompanyName = "CompanyName";
            string strPaymentToType = "PaymentToType";
            string strAccountNumber = "AccountNumber";
            string strBankCode = "BankCode";
            string strBankName = "BankName";
            string strCurrency = "Currency";
            string strAmount = "Amount";
            string strValueDate = "ValueDate";
            string strSecondValidationRequired = "SecondValidationRequired";
            string strValidationIdType = "ValidationIdType";
            string strValidationId = "ValidationId";
            string strRecipientReference = "RecipientReference";
            string strOtherPaymentInstruction = "OtherPaymentInstruction";
            string strBeneficialEmail = "BeneficialEmail";
            string strCategoryPurpose = "CategoryPurpose";
            string strCategorySubPurpose = "CategorySubPurpose";
            string strInvoice1Date = "Invoice1Date";
            string strInvoice1Number = "Invoice1Number";
            string strInvoice1Amount = "Invoice1Amount";
            string strInvoice1Description = "Invoice1Description";
            string strInvoice2Date = "Invoice2Date";
            string strInvoice2Number = "Invoice2Number";
            string strInvoice2Amount = "Invoice2Amount";
            string strInvoice2Description = "Invoice2Description";
            string strInvoice3Date = "Invoice3Date";
            string strInvoice3Number = "Invoice3Number";
            string strInvoice3Amount = "Invoice3Amount";
            string strInvoice3Description = "Invoice3Description";
            string strPrintDate = "PrintDate";
            string strPrintBy = "PrintBy";
            string strImportFilename = "ImportFilename";
            // The property is called ImportDate, but the column it is stored in is ImportFileDate.
            string strImportDate = "ImportFileDate";
            string strImportBy = "ImportBy";
            string strRowStatus = "RowStatus";
            string strCreatedDate = "CreatedDate";
            string strCreatedBy = "CreatedBy";
            string strUpdatedDate = "UpdatedDate";
            string strUpdatedBy = "UpdatedBy";
            string strPayType = "PayType";
            string strSumUpInvTotal = "SumUpInvTotal";
            string strCountryIssuance = "CountryIssuance";

            // Builds the bracketed column list in the exact order that the parameters are added
            // below. The last entry has no trailing comma, so a new column must go before it, or
            // that entry has to gain one.
            StringBuilder columns = new StringBuilder();
            columns.AppendFormat("[{0}], ", strCompanyName);
            columns.AppendFormat("[{0}], ", strPaymentToType);
            columns.AppendFormat("[{0}], ", strAccountNumber);
            columns.AppendFormat("[{0}], ", strBankCode);
            columns.AppendFormat("[{0}], ", strBankName);
            columns.AppendFormat("[{0}], ", strCurrency);
            columns.AppendFormat("[{0}], ", strAmount);
            columns.AppendFormat("[{0}], ", strValueDate);
            columns.AppendFormat("[{0}], ", strSecondValidationRequired);
            columns.AppendFormat("[{0}], ", strValidationIdType);
            columns.AppendFormat("[{0}], ", strValidationId);
            columns.AppendFormat("[{0}], ", strRecipientReference);
            columns.AppendFormat("[{0}], ", strOtherPaymentInstruction);
            columns.AppendFormat("[{0}], ", strBeneficialEmail);
            columns.AppendFormat("[{0}], ", strCategoryPurpose);
            columns.AppendFormat("[{0}], ", strCategorySubPurpose);
            columns.AppendFormat("[{0}], ", strInvoice1Date);
            columns.AppendFormat("[{0}], ", strInvoice1Number);
            columns.AppendFormat("[{0}], ", strInvoice1Amount);
            columns.AppendFormat("[{0}], ", strInvoice1Description);
            columns.AppendFormat("[{0}], ", strInvoice2Date);
            columns.AppendFormat("[{0}], ", strInvoice2Number);
            columns.AppendFormat("[{0}], ", strInvoice2Amount);
            columns.AppendFormat("[{0}], ", strInvoice2Description);
            columns.AppendFormat("[{0}], ", strInvoice3Date);
            columns.AppendFormat("[{0}], ", strInvoice3Number);
            columns.AppendFormat("[{0}], ", strInvoice3Amount);
            columns.AppendFormat("[{0}], ", strInvoice3Description);
            columns.AppendFormat("[{0}], ", strPrintDate);
            columns.AppendFormat("[{0}], ", strPrintBy);
            columns.AppendFormat("[{0}], ", strImportFilename);
            columns.AppendFormat("[{0}], ", strImportDate);
            columns.AppendFormat("[{0}], ", strImportBy);
            columns.AppendFormat("[{0}], ", strRowStatus);
            columns.AppendFormat("[{0}], ", strCreatedDate);
            columns.AppendFormat("[{0}], ", strCreatedBy);
            columns.AppendFormat("[{0}], ", strUpdatedDate);
            columns.AppendFormat("[{0}], ", strUpdatedBy);
            columns.AppendFormat("[{0}], ", strPayType);
            columns.AppendFormat("[{0}], ", strSumUpInvTotal);
            columns.AppendFormat("[{0}]", strCountryIssuance);

            // OLE DB binds "?" markers by position, not by name, so this list must hold exactly
            // one marker per column listed in columns (41 here) and the parameters below must be added
            // in the same order as those columns. The "@" names given to AddWithValue are only
            // labels and do not affect the binding.
            string param = "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?";

            // The connection is created before the try block so that the finally block can always
            // reach it and close it.
            OleDbConnection conn = new OleDbConnection(ConnStr);
            Resp = new ApiResponse();

            int retval;
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string strInsert = @"INSERT INTO {0} ({1}) VALUES ({2})";
                // Produces INSERT INTO [RPPPayment] (...41 bracketed names...) VALUES (?, ... ?).
                // Only the table name and the column names are pasted into the text, and every
                // value travels as a parameter.
                string sqlInsert = string.Format(strInsert, TableName, columns, param);

                cmd.CommandText = sqlInsert;
                // The parameters are added in the same order as the columns. Moving,
                // adding or removing one here without the same change there shifts every later
                // value into the wrong column.
                cmd.Parameters.AddWithValue("@" + strCompanyName, _rec.CompanyName);
                // CompanyName, PaymentToType and AccountNumber are passed exactly as they are held
                // on the record. The remaining text and date fields are passed through NullString
                // before binding.
                cmd.Parameters.AddWithValue("@" + strPaymentToType, _rec.PaymentToType);
                cmd.Parameters.AddWithValue("@" + strAccountNumber, _rec.AccountNumber);
                cmd.Parameters.AddWithValue("@" + strBankCode, Utility.NullString(_rec.BankCode));
                cmd.Parameters.AddWithValue("@" + strBankName, Utility.NullString(_rec.BankName));
                cmd.Parameters.AddWithValue("@" + strCurrency, Utility.NullString(_rec.Currency));
                // Amount goes through GetDecimal, and the two flag columns go through GetBool, so
                // the values bound to them are typed values rather than wrapped text.
                cmd.Parameters.AddWithValue("@" + strAmount, Utility.GetDecimal(_rec.Amount));
                cmd.Parameters.AddWithValue("@" + strValueDate, Utility.NullString(_rec.ValueDate));
                cmd.Parameters.AddWithValue("@" + strSecondValidationRequired, Utility.GetBool(_rec.SecondValidationRequired));
                cmd.Parameters.AddWithValue("@" + strValidationIdType, Utility.NullString(_rec.ValidationIdType));
                cmd.Parameters.AddWithValue("@" + strValidationId, Utility.NullString(_rec.ValidationId));
                cmd.Parameters.AddWithValue("@" + strRecipientReference, Utility.NullString(_rec.RecipientReference));
                cmd.Parameters.AddWithValue("@" + strOtherPaymentInstruction, Utility.NullString(_rec.OtherPaymentInstruction));
                cmd.Parameters.AddWithValue("@" + strBeneficialEmail, Utility.NullString(_rec.BeneficialEmail));
                cmd.Parameters.AddWithValue("@" + strCategoryPurpose, Utility.NullString(_rec.CategoryPurpose));
                cmd.Parameters.AddWithValue("@" + strCategorySubPurpose, Utility.NullString(_rec.CategorySubPurpose));
                cmd.Parameters.AddWithValue("@" + strInvoice1Date, Utility.NullString(_rec.Invoice1Date));
                cmd.Parameters.AddWithValue("@" + strInvoice1Number, Utility.NullString(_rec.Invoice1Number));
                // The nullable invoice amounts are bound through NullString, the same way the text
                // fields are, and not through GetDecimal.
                cmd.Parameters.AddWithValue("@" + strInvoice1Amount, Utility.NullString(_rec.Invoice1Amount));
                cmd.Parameters.AddWithValue("@" + strInvoice1Description, Utility.NullString(_rec.Invoice1Description));
                cmd.Parameters.AddWithValue("@" + strInvoice2Date, Utility.NullString(_rec.Invoice2Date));
                cmd.Parameters.AddWithValue("@" + strInvoice2Number, Utility.NullString(_rec.Invoice2Number));
                cmd.Parameters.AddWithValue("@" + strInvoice2Amount, Utility.NullString(_rec.Invoice2Amount));
                cmd.Parameters.AddWithValue("@" + strInvoice2Description, Utility.NullString(_rec.Invoice2Description));
                cmd.Parameters.AddWithValue("@" + strInvoice3Date, Utility.NullString(_rec.Invoice3Date));
                cmd.Parameters.AddWithValue("@" + strInvoice3Number, Utility.NullString(_rec.Invoice3Number));
                cmd.Parameters.AddWithValue("@" + strInvoice3Amount, Utility.NullString(_rec.Invoice3Amount));
                cmd.Parameters.AddWithValue("@" + strInvoice3Description, Utility.NullString(_rec.Invoice3Description));
                cmd.Parameters.AddWithValue("@" + strPrintDate, Utility.NullString(_rec.PrintDate));
                cmd.Parameters.AddWithValue("@" + strPrintBy, Utility.NullString(_rec.PrintBy));
                cmd.Parameters.AddWithValue("@" + strImportFilename, Utility.NullString(_rec.ImportFilename));
                cmd.Parameters.AddWithValue("@" + strImportDate, Utility.NullString(_rec.ImportDate));
                cmd.Parameters.AddWithValue("@" + strImportBy, Utility.NullString(_rec.ImportBy));
                cmd.Parameters.AddWithValue("@" + strRowStatus, Utility.NullString(_rec.RowStatus));
                // CreatedDate and UpdatedDate come from the record exactly as the caller set them.
                // This method does not stamp the current time.
                cmd.Parameters.AddWithValue("@" + strCreatedDate, Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@" + strCreatedBy, Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@" + strUpdatedDate, Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@" + strUpdatedBy, Utility.NullString(_rec.UpdatedBy));
                cmd.Parameters.AddWithValue("@" + strPayType, Utility.NullString(_rec.PayType));
                cmd.Parameters.AddWithValue("@" + strSumUpInvTotal, Utility.GetBool(_rec.SumUpInvTotal));
                cmd.Parameters.AddWithValue("@" + strCountryIssuance, Utility.NullString(_rec.CountryIssuance));
                cmd.Connection = conn;

                // ExecuteNonQuery returns the number of rows inserted, which is 1 when the insert
                // succeeds. A failed insert normally throws and ends up in the catch rather than
                // returning a negative number.
                retval = cmd.ExecuteNonQuery();
                if (retval >= 0)
                {
                    Resp.Message = "Record Inserted";

                    Resp.Success = true;

                    // @@Identity reports the last identity value generated on this connection. It
                    // therefore has to run on the same command while the connection is still open,
                    // before the finally block closes it.
                    cmd.CommandText = @"Select @@Identity";
                    // The new Id is written back into the caller's RppPayment object. If this read
                    // or the int cast throws, the catch sets Success to false even though the row
                    // has already been inserted.
                    _rec.Id = (int)cmd.ExecuteScalar();
                }
                else if (retval < 0)
                {
                    Resp.Message = "Error";
                }
            }
            catch (Exception ex)
            {
                // On failure the caller's record keeps the Id it had before the call.
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != ConnectionState.Closed) conn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// update existing record data.
        /// </summary>
        public ApiResponse UpdateRecord(RppPayment _rec)
        {
            // Overwrites every one of the 41 data columns of the row whose ID matches _rec.Id,
            // including CreatedDate and CreatedBy, with the values held on _rec. The Export
            // columns are not touched.
            Resp = new ApiResponse();

            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                // These are the same column names, in the same order, as in AddRecord. Unlike
                // there, they are not bracketed, so the text given to GetSqlFormat is the plain
                // comma-separated list.
                string strCompanyName = "CompanyName";
                string strPaymentToType = "PaymentToType";
                string strAccountNumber = "AccountNumber";
                string strBankCode = "BankCode";
                string strBankName = "BankName";
                string strCurrency = "Currency";
                string strAmount = "Amount";
                string strValueDate = "ValueDate";
                string strSecondValidationRequired = "SecondValidationRequired";
                string strValidationIdType = "ValidationIdType";
                string strValidationId = "ValidationId";
                string strRecipientReference = "RecipientReference";
                string strOtherPaymentInstruction = "OtherPaymentInstruction";
                string strBeneficialEmail = "BeneficialEmail";
                string strCategoryPurpose = "CategoryPurpose";
                string strCategorySubPurpose = "CategorySubPurpose";
                string strInvoice1Date = "Invoice1Date";
                string strInvoice1Number = "Invoice1Number";
                string strInvoice1Amount = "Invoice1Amount";
                string strInvoice1Description = "Invoice1Description";
                string strInvoice2Date = "Invoice2Date";
                string strInvoice2Number = "Invoice2Number";
                string strInvoice2Amount = "Invoice2Amount";
                string strInvoice2Description = "Invoice2Description";
                string strInvoice3Date = "Invoice3Date";
                string strInvoice3Number = "Invoice3Number";
                string strInvoice3Amount = "Invoice3Amount";
                string strInvoice3Description = "Invoice3Description";
                string strPrintDate = "PrintDate";
                string strPrintBy = "PrintBy";
                string strImportFilename = "ImportFilename";
                string strImportDate = "ImportFileDate";
                string strImportBy = "ImportBy";
                string strRowStatus = "RowStatus";
                string strCreatedDate = "CreatedDate";
                string strCreatedBy = "CreatedBy";
                string strUpdatedDate = "UpdatedDate";
                string strUpdatedBy = "UpdatedBy";
                string strPayType = "PayType";
                string strSumUpInvTotal = "SumUpInvTotal";
                string strCountryIssuance = "CountryIssuance";

                // The order of this list is the contract with the parameter order below. The last
                // name again has no trailing comma.
                StringBuilder columns = new StringBuilder();
                columns.AppendFormat("{0}, ", strCompanyName);
                columns.AppendFormat("{0}, ", strPaymentToType);
                columns.AppendFormat("{0}, ", strAccountNumber);
                columns.AppendFormat("{0}, ", strBankCode);
                columns.AppendFormat("{0}, ", strBankName);
                columns.AppendFormat("{0}, ", strCurrency);
                columns.AppendFormat("{0}, ", strAmount);
                columns.AppendFormat("{0}, ", strValueDate);
                columns.AppendFormat("{0}, ", strSecondValidationRequired);
                columns.AppendFormat("{0}, ", strValidationIdType);
                columns.AppendFormat("{0}, ", strValidationId);
                columns.AppendFormat("{0}, ", strRecipientReference);
                columns.AppendFormat("{0}, ", strOtherPaymentInstruction);
                columns.AppendFormat("{0}, ", strBeneficialEmail);
                columns.AppendFormat("{0}, ", strCategoryPurpose);
                columns.AppendFormat("{0}, ", strCategorySubPurpose);
                columns.AppendFormat("{0}, ", strInvoice1Date);
                columns.AppendFormat("{0}, ", strInvoice1Number);
                columns.AppendFormat("{0}, ", strInvoice1Amount);
                columns.AppendFormat("{0}, ", strInvoice1Description);
                columns.AppendFormat("{0}, ", strInvoice2Date);
                columns.AppendFormat("{0}, ", strInvoice2Number);
                columns.AppendFormat("{0}, ", strInvoice2Amount);
                columns.AppendFormat("{0}, ", strInvoice2Description);
                columns.AppendFormat("{0}, ", strInvoice3Date);
                columns.AppendFormat("{0}, ", strInvoice3Number);
                columns.AppendFormat("{0}, ", strInvoice3Amount);
                columns.AppendFormat("{0}, ", strInvoice3Description);
                columns.AppendFormat("{0}, ", strPrintDate);
                columns.AppendFormat("{0}, ", strPrintBy);
                columns.AppendFormat("{0}, ", strImportFilename);
                columns.AppendFormat("{0}, ", strImportDate);
                columns.AppendFormat("{0}, ", strImportBy);
                columns.AppendFormat("{0}, ", strRowStatus);
                columns.AppendFormat("{0}, ", strCreatedDate);
                columns.AppendFormat("{0}, ", strCreatedBy);
                columns.AppendFormat("{0}, ", strUpdatedDate);
                columns.AppendFormat("{0}, ", strUpdatedBy);
                columns.AppendFormat("{0}, ", strPayType);
                columns.AppendFormat("{0}, ", strSumUpInvTotal);
                columns.AppendFormat("{0}", strCountryIssuance);

                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // GetSqlFormat turns the comma-separated column names into the SET clause. The
                // parameters below are bound by position, so they must follow the same order as
                // columns, with the @Id for the WHERE clause added last.
                var sqlformat = Utility.GetSqlFormat(columns.ToString());
                // The WHERE clause tests only ID. The company and RowStatus filters used by the
                // reads are not applied here.
                string query = string.Format(@"UPDATE {0} SET {1} Where ID=@Id", TableName, sqlformat);
                cmd.CommandText = query;

                // The value conversions match AddRecord field for field, so a record that is
                // inserted and then updated with the same values stores the same data.
                cmd.Parameters.AddWithValue("@" + strCompanyName, _rec.CompanyName);
                cmd.Parameters.AddWithValue("@" + strPaymentToType, _rec.PaymentToType);
                cmd.Parameters.AddWithValue("@" + strAccountNumber, _rec.AccountNumber);
                cmd.Parameters.AddWithValue("@" + strBankCode, Utility.NullString(_rec.BankCode));
                cmd.Parameters.AddWithValue("@" + strBankName, Utility.NullString(_rec.BankName));
                cmd.Parameters.AddWithValue("@" + strCurrency, Utility.NullString(_rec.Currency));
                cmd.Parameters.AddWithValue("@" + strAmount, Utility.GetDecimal(_rec.Amount));
                cmd.Parameters.AddWithValue("@" + strValueDate, Utility.NullString(_rec.ValueDate));
                cmd.Parameters.AddWithValue("@" + strSecondValidationRequired, Utility.GetBool(_rec.SecondValidationRequired));
                cmd.Parameters.AddWithValue("@" + strValidationIdType, Utility.NullString(_rec.ValidationIdType));
                cmd.Parameters.AddWithValue("@" + strValidationId, Utility.NullString(_rec.ValidationId));
                cmd.Parameters.AddWithValue("@" + strRecipientReference, Utility.NullString(_rec.RecipientReference));
                cmd.Parameters.AddWithValue("@" + strOtherPaymentInstruction, Utility.NullString(_rec.OtherPaymentInstruction));
                cmd.Parameters.AddWithValue("@" + strBeneficialEmail, Utility.NullString(_rec.BeneficialEmail));
                cmd.Parameters.AddWithValue("@" + strCategoryPurpose, Utility.NullString(_rec.CategoryPurpose));
                cmd.Parameters.AddWithValue("@" + strCategorySubPurpose, Utility.NullString(_rec.CategorySubPurpose));
                cmd.Parameters.AddWithValue("@" + strInvoice1Date, Utility.NullString(_rec.Invoice1Date));
                cmd.Parameters.AddWithValue("@" + strInvoice1Number, Utility.NullString(_rec.Invoice1Number));
                cmd.Parameters.AddWithValue("@" + strInvoice1Amount, Utility.NullString(_rec.Invoice1Amount));
                cmd.Parameters.AddWithValue("@" + strInvoice1Description, Utility.NullString(_rec.Invoice1Description));
                cmd.Parameters.AddWithValue("@" + strInvoice2Date, Utility.NullString(_rec.Invoice2Date));
                cmd.Parameters.AddWithValue("@" + strInvoice2Number, Utility.NullString(_rec.Invoice2Number));
                cmd.Parameters.AddWithValue("@" + strInvoice2Amount, Utility.NullString(_rec.Invoice2Amount));
                cmd.Parameters.AddWithValue("@" + strInvoice2Description, Utility.NullString(_rec.Invoice2Description));
                cmd.Parameters.AddWithValue("@" + strInvoice3Date, Utility.NullString(_rec.Invoice3Date));
                cmd.Parameters.AddWithValue("@" + strInvoice3Number, Utility.NullString(_rec.Invoice3Number));
                cmd.Parameters.AddWithValue("@" + strInvoice3Amount, Utility.NullString(_rec.Invoice3Amount));
                cmd.Parameters.AddWithValue("@" + strInvoice3Description, Utility.NullString(_rec.Invoice3Description));
                cmd.Parameters.AddWithValue("@" + strPrintDate, Utility.NullString(_rec.PrintDate));
                cmd.Parameters.AddWithValue("@" + strPrintBy, Utility.NullString(_rec.PrintBy));
                cmd.Parameters.AddWithValue("@" + strImportFilename, Utility.NullString(_rec.ImportFilename));
                cmd.Parameters.AddWithValue("@" + strImportDate, Utility.NullString(_rec.ImportDate));
                cmd.Parameters.AddWithValue("@" + strImportBy, Utility.NullString(_rec.ImportBy));
                cmd.Parameters.AddWithValue("@" + strRowStatus, Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@" + strCreatedDate, Utility.NullString(_rec.CreatedDate));
                cmd.Parameters.AddWithValue("@" + strCreatedBy, Utility.NullString(_rec.CreatedBy));
                cmd.Parameters.AddWithValue("@" + strUpdatedDate, Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@" + strUpdatedBy, Utility.NullString(_rec.UpdatedBy));
                cmd.Parameters.AddWithValue("@" + strPayType, Utility.NullString(_rec.PayType));
                cmd.Parameters.AddWithValue("@" + strSumUpInvTotal, Utility.GetBool(_rec.SumUpInvTotal));
                cmd.Parameters.AddWithValue("@" + strCountryIssuance, Utility.NullString(_rec.CountryIssuance));
                // @Id is added after all 41 SET values because its marker comes last in the
                // statement. The Id is bound as text, and the provider converts it for the
                // comparison.
                cmd.Parameters.AddWithValue("@Id", _rec.Id.ToString());
                cmd.Connection = conn;

                // retval counts the rows that were changed. Because ID is compared for equality,
                // the expected values are 1 when the row exists and 0 when it does not.
                int retval = cmd.ExecuteNonQuery();
                // When the count is 0 the message is set to "Record not found" and Success is not
                // set to true. A count of 1 gives the message "1 Record Updated".
                if (retval > 0)
                {
                    Resp.Message = retval.ToString() + " Record Updated";
                    Resp.Success = true;
                }
                else if (retval < 0)
                {
                    Resp.Message = "Error";
                }
                else if (retval == 0)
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
                if (conn.State != ConnectionState.Closed) conn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Writes the same export details, value date, pay type, status and updater from rec onto
        /// every row in recIdList in a single statement. It is the only method in this file that
        /// writes the ExportFilename, ExportFileDate and ExportBy columns.
        /// </summary>
        public ApiResponse UpdateExported(List<int> recIdList, RppPayment rec)
        {
            Resp = new ApiResponse();

            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // The eight names here fix the order of the eight parameters added below. The SET
                // markers come before the IN list, and the IN list contains no markers at all.
                string strRecFld = "PayType, ValueDate, ExportFilename, ExportFileDate, ExportBy, RowStatus, UpdatedDate, UpdatedBy";
                var sqlformat = Utility.GetSqlFormat(strRecFld);
                // The ids are ints, so string.Join can produce only digits, minus signs and
                // commas. For example, [4, 9] becomes Where ID in (4,9). An empty list produces
                // nothing between the parentheses.
                string query = string.Format(@"UPDATE {0} SET {1} Where ID in ({2})", TableName, sqlformat, string.Join(",", recIdList));
                cmd.CommandText = query;

                cmd.Parameters.AddWithValue("@PayType", Utility.NullString(rec.PayType));
                cmd.Parameters.AddWithValue("@ValueDate", Utility.NullString(rec.ValueDate));
                cmd.Parameters.AddWithValue("@ExportFilename", Utility.NullString(rec.ExportFilename));
                // The ExportFileDate column is filled from the property rec.ExportDate.
                cmd.Parameters.AddWithValue("@ExportFileDate", Utility.NullString(rec.ExportDate));
                cmd.Parameters.AddWithValue("@ExportBy", Utility.NullString(rec.ExportBy));
                cmd.Parameters.AddWithValue("@RowStatus", Utility.NullString(rec.RowStatus));
                cmd.Parameters.AddWithValue("@UpdatedDate", Utility.NullString(rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@UpdatedBy", Utility.NullString(rec.UpdatedBy));
                cmd.Connection = conn;

                // A statement that matches several rows returns their total. For example, with
                // three ids that all exist, the message is "3 Record Updated".
                int retval = cmd.ExecuteNonQuery();
                if (retval > 0)
                {
                    Resp.Message = retval.ToString() + " Record Updated";
                    Resp.Success = true;
                }
                else if (retval < 0)
                {
                    Resp.Message = "Error";
                }
                else if (retval == 0)
                {
                    // The count is zero when none of the listed ids exists. Success is then left
                    // as the new response set it.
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
                if (conn.State != ConnectionState.Closed) conn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Updates the status, and optionally the bank name, of the rows whose AccountNumber equals
        /// _rec.BillerCode; the bank name is taken from _rec.BillerName.
        /// </summary>
        public ApiResponse UpdateRecordStatus(JompayPayment _rec, bool updateBillerName = false)
        {
            // Any number of rows can share one AccountNumber, so this statement can change several
            // rows at once. The message reports how many rows changed.
            Resp = new ApiResponse();

            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // When updateBillerName is true, BankName comes first in both this list and the
                // parameter order. The two must change together.
                string strRecFld = "RowStatus, UpdatedDate, UpdatedBy";
                // Switching between the three-column and the four-column list is the only
                // difference between the two modes. The parameter block below mirrors this switch.
                if (updateBillerName)
                {
                    strRecFld = "BankName, RowStatus, UpdatedDate, UpdatedBy";
                }

                var sqlformat = Utility.GetSqlFormat(strRecFld);
                // The @Id parameter is bound last, after the SET values, and is matched against
                // AccountNumber rather than the numeric Id.
                string query = string.Format(@"UPDATE {0} SET {1} Where AccountNumber=@Id", TableName, sqlformat);
                cmd.CommandText = query;

                if (updateBillerName)
                {
                    // This value goes into the BankName column, taken from the BillerName property
                    // of the JompayPayment.
                    cmd.Parameters.AddWithValue("@BankName", Utility.NullString(_rec.BillerName));
                }

                cmd.Parameters.AddWithValue("@RowStatus", Utility.NullString(_rec.RowStatus));
                cmd.Parameters.AddWithValue("@UpdatedDate", Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@UpdatedBy", Utility.NullString(_rec.UpdatedBy));

                // BillerCode is bound as it is, without NullString, and it is compared with the
                // AccountNumber column.
                cmd.Parameters.AddWithValue("@Id", _rec.BillerCode);
                cmd.Connection = conn;

                // Zero means that no row had this account number, and the response then says
                // "Record not found".
                int retval = cmd.ExecuteNonQuery();
                if (retval > 0)
                {
                    Resp.Message = retval.ToString() + " Record Updated";
                    Resp.Success = true;
                }
                else if (retval < 0)
                {
                    Resp.Message = "Error";
                }
                else if (retval == 0)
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
                if (conn.State != ConnectionState.Closed) conn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Writes the same company name (_rec.FromName) and updater onto every row in the
        /// comma-separated id list.
        /// </summary>
        public ApiResponse UpdateCompanyName(string _idlist, JompayPayment _rec)
        {
            // Moves the listed rows to another company name. Afterwards they appear in
            // GetRecordList and GetRecord only when that company is the active one.
            Resp = new ApiResponse();

            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // The order of these columns fixes the order of the three parameters added below.
                string strRecFld = "CompanyName, UpdatedDate, UpdatedBy";
                var sqlformat = Utility.GetSqlFormat(strRecFld);
                // ToIdList removes any part of _idlist that is not an integer before the list is
                // placed into the SQL text. For example, "12,abc,15" produces Where ID in (12,15).
                string query = string.Format(@"UPDATE {0} SET {1} Where ID in ({2})", TableName, sqlformat, ToIdList(_idlist));
                cmd.CommandText = query;

                // The new company name is taken from FromName on the JompayPayment object.
                cmd.Parameters.AddWithValue("@CompanyName", Utility.NullString(_rec.FromName));
                cmd.Parameters.AddWithValue("@UpdatedDate", Utility.NullString(_rec.UpdatedDate));
                cmd.Parameters.AddWithValue("@UpdatedBy", Utility.NullString(_rec.UpdatedBy));

                cmd.Connection = conn;

                // The count covers only the ids that both survived ToIdList and exist in the
                // table.
                int retval = cmd.ExecuteNonQuery();
                if (retval > 0)
                {
                    Resp.Message = retval.ToString() + " Record Updated";
                    Resp.Success = true;
                }
                else if (retval < 0)
                {
                    Resp.Message = "Error";
                }
                else if (retval == 0)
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
                if (conn.State != ConnectionState.Closed) conn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Removes the row permanently instead of marking it through RowStatus, and it does so
        /// regardless of which company the row belongs to.
        /// </summary>
        public ApiResponse DeleteRecord(string _id)
        {
            Resp = new ApiResponse();

            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                string query = string.Format(@"DELETE FROM {0} WHERE Id=@Id", TableName);
                cmd.CommandText = query;
                // The id string is bound as a parameter, so it is not placed into the SQL text.
                // Because this is the only marker in the statement, its position cannot get out of
                // order.
                cmd.Parameters.AddWithValue("@Id", _id);
                cmd.Connection = conn;

                // An Id that matches nothing returns 0 and the message "Record not found". A match
                // gives the message "Record Deleted 1".
                int retval = cmd.ExecuteNonQuery();
                if (retval > 0)
                {
                    Resp.Message = "Record Deleted " + retval.ToString();
                    Resp.Success = true;
                }
                else if (retval < 0)
                {
                    Resp.Message = "Error";
                }
                else if (retval == 0)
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
                if (conn.State != ConnectionState.Closed) conn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Permanently deletes every row whose ID appears in the comma-separated list, across all
        /// companies. No parameters are bound, because the cleaned ids are written directly into
        /// the statement.
        /// </summary>
        public ApiResponse DeleteRecordByIdList(string _idlist)
        {
            Resp = new ApiResponse();

            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // Only the output of ToIdList is placed into the SQL. For example, "5, 6;7, 8"
                // keeps 5 and 8 and drops "6;7" because it does not parse as an integer.
                string query = string.Format(@"DELETE FROM {0} WHERE ID IN ({1})", TableName, ToIdList(_idlist));
                cmd.CommandText = query;
                cmd.Connection = conn;

                // The count can be smaller than the number of ids supplied when some of them no
                // longer exist. The message reports only the rows that were actually removed.
                int retval = cmd.ExecuteNonQuery();
                if (retval > 0)
                {
                    Resp.Message = "Record Deleted " + retval.ToString();
                    Resp.Success = true;
                }
                else if (retval < 0)
                {
                    Resp.Message = "Error";
                }
                else if (retval == 0)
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
                if (conn.State != ConnectionState.Closed) conn.Close();
            }

            return Resp;
        }

        /// <summary>
        /// Empties the whole table for all companies, not just the active one. The success text is
        /// returned in Data rather than in Message.
        /// </summary>
        public ApiResponse DeleteAllRecord()
        {
            Resp = new ApiResponse();

            OleDbConnection conn = new OleDbConnection(ConnStr);
            try
            {
                OleDbCommand cmd = conn.CreateCommand();
                conn.Open();

                // This statement has no WHERE clause, so every row is removed no matter what its
                // CompanyName or RowStatus is.
                string query = string.Format(@"DELETE from {0}", TableName);
                cmd.CommandText = query;
                cmd.Connection = conn;

                int retval = cmd.ExecuteNonQuery();
                if (retval > 0)
                {
                    // For example, deleting twelve rows gives Data = "Records Deleted 12" and
                    // leaves Message unset.
                    Resp.Data = "Records Deleted " + retval.ToString();
                    Resp.Success = true;

                    // The two ALTER TABLE statements run only when at least one row was deleted,
                    // and they run in this order: first ID becomes a plain number column, and then
                    // it is changed to AUTOINCREMENT. Their return values replace retval and are
                    // not checked.
                    cmd.CommandText = string.Format(@"ALTER TABLE {0} ALTER COLUMN ID number", TableName);
                    retval = cmd.ExecuteNonQuery();

                    // If either ALTER TABLE statement throws, the catch sets Success to false even
                    // though the rows have already been deleted.
                    cmd.CommandText = string.Format(@"ALTER TABLE {0} ALTER COLUMN ID AUTOINCREMENT", TableName);
                    retval = cmd.ExecuteNonQuery();
                }
                else if (retval < 0)
                {
                    Resp.Message = "Error";
                }
                else if (retval == 0)
                {
                    // If the table was already empty, the count is 0, both ALTER TABLE statements
                    // are skipped, and Success is not set.
                    Resp.Message = "Record not found";
                }
            }
            catch (Exception ex)
            {
                // A failure during the DELETE itself leaves the table as it was, because the
                // DELETE runs as a single statement.
                Resp.Success = false;
                Resp.Message = ex.Message;
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (conn.State != ConnectionState.Closed) conn.Close();
            }

            return Resp;
        }

    }
}
