/*
 * Static helpers that sit between callers and the record components for transfer payments,
 * favourite billers, consent registrations and auto-debit payments. Each add, update, delete and
 * export method creates a new component, makes one call on it, logs, writes an audit entry through
 * AddAuditLog with ModuleName and Globals.UserId, and returns the component's ApiResponse, or a
 * response holding the exception message. Generate*ExportData turns a record list into
 * pipe-delimited text that starts with a type "0" header row. Read*ExportedData parses that layout
 * back into records tagged with a file name. The remaining methods return fixed code lists and
 * convert id-type codes that the consent export also uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CsvHelper;
using BRIROREN.Common.Data;
using BRIROREN.Common.Interface;
using PaymentConversionTool;
using CsvHelper.Configuration;
using System.Data;
using System.IO;
using System.Globalization;

namespace BRIROREN.RPP.Data
{
    /// <summary>
    /// Holds no instance state: every member is static or constant, and the only shared object is
    /// the logger, so the methods can be called in any order. The acting user is read from
    /// Globals.UserId on each call rather than passed in, so whatever that global holds at call
    /// time is what the logs and audit entries record.
    /// </summary>
    public class RPPHelper
    {
        /// <summary>
        /// Module name written into every audit entry made from this class, so its audit rows can
        /// be told apart from those written by other modules.
        /// </summary>
        private const string ModuleName = "RPPHelper";
        /// <summary>
        /// Built once for the type, found by reflection on the declaring type; each method passes
        /// its own name, also found by reflection, as the second logging argument.
        /// </summary>
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Result values handed to AddAuditLog: the helpers pass msgOK when the component's
        /// response reports Success and msgError otherwise, so the audit trail records the outcome
        /// even when no exception occurred.
        /// </summary>
        private const string msgOK = "OK";
        private const string msgError = "Error";
        /// <summary>
        /// Log texts for the transfer, favourite and auto-debit operations. The delete texts end
        /// with a space because the favourite deletes append the record id or account number to
        /// them, giving for example "...Record. 42".
        /// </summary>
        private const string msgAddDuitNowTransfer = "Add DuitNow Transfer Record.";
        private const string msgUpdateDuitNowTransfer = "Update DuitNow Transfer Record.";
        private const string msgDeleteDuitNowTransfer = "Delete DuitNow Transfer Record. ";

        private const string msgAddFavDuitNowTransfer = "Add Favourite DuitNow Transfer Record.";
        private const string msgAddUpdateFavDuitNowTransfer = "Add/Update Favourite DuitNow Transfer Record.";
        private const string msgUpdateFavDuitNowTransfer = "Update Favourite DuitNow Transfer Record.";
        private const string msgDeleteFavDuitNowTransfer = "Delete Favourite DuitNow Transfer Record. ";

        private const string msgAddFavAutoDebit = "Add Favourite DuitNow AutoDebit Record.";
        private const string msgAddUpdateFavAutoDebit = "Add/Update Favourite DuitNow AutoDebit Record.";
        private const string msgUpdateFavAutoDebit = "Update Favourite DuitNow AutoDebit Record.";
        private const string msgDeleteFavAutoDebit = "Delete Favourite DuitNow AutoDebit Record. ";
        private const string msgAddAuditLog = "Add audit log.";

        #region DuitNow TRANSFER

        /// <summary>
        /// Returns the whole payment list from the component. Null comes back in two cases: the
        /// call failed, in which case its message is logged as a warning, or Data was not an
        /// IEnumerable&lt;RppPayment&gt;. Callers must therefore test for null and not only for an
        /// empty sequence.
        /// </summary>
        public static IEnumerable<RppPayment> GetDuitNowTransfers()
        {
            var comp = new RppPaymentComponent();
            var response = comp.GetRecordList();
            if (!response.Success)
            {
                logger.LogWarning(response.Message, MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                var items = response.Data as IEnumerable<RppPayment>;
                if (items != null)
                    return items;
            }
            return null;
        }

        /// <summary>
        /// Three outcomes. A failed call logs a warning and returns null. A successful call whose
        /// Data is not an IEnumerable&lt;RppPayment&gt; returns the new, empty RppPayment made
        /// above. Otherwise the first item is returned, which is null for an empty list, so a
        /// non-null result does not by itself prove the record exists.
        /// </summary>
        public static RppPayment GetDuitNowTransfer(string _id)
        {
            var comp = new RppPaymentComponent();
            var rec = new RppPayment();
            var response = comp.GetRecord(_id);
            if (response.Success)
            {
                var items = response.Data as IEnumerable<RppPayment>;
                if (items != null)
                {
                    rec = items.FirstOrDefault();
                }
                return rec;
            }
            else
            {
                logger.LogWarning(response.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        public static ApiResponse AddDuitNowTransfer(RppPayment _rec)
        {
            var response = new ApiResponse();

            var comp = new RppPaymentComponent();

            // The debug line is written before the try block, so it appears even when AddRecord
            // then fails.
            logger.LogDebug(String.Format("Add DuitNow Transfer record by '{0}'", Globals.UserId), MethodBase.GetCurrentMethod().Name);


            try
            {
                response = comp.AddRecord(_rec);

                // The audit entry is written whatever AddRecord reported, with the account number
                // as record key and OK or Error taken from response.Success. AddAuditLog catches
                // its own errors and its return value is discarded, so a failed audit write never
                // changes the response returned here.
                AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format("Add DuitNow Transfer record by '{0}'", Globals.UserId),
                    _rec.AccountNumber, response.Success ? msgOK : msgError);

            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown: the caller gets the response created at the start
                // with Message set to the exception text, so callers must inspect the returned
                // response instead of catching.
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;

            }

            return response;
        }

        /// <summary>
        /// Update DuitNow Transfer
        /// </summary>
        /// <param name="_rec"></param>
        /// <param name="updateDate"></param>
        /// <returns></returns>
        public static ApiResponse UpdateDuitNowTransfer(RppPayment _rec, bool updateDate = true)
        {
            var response = new ApiResponse();
            var comp = new RppPaymentComponent();
            logger.LogDebug(String.Format("Update DuitNow Transfer record by '{0}'", Globals.UserId), MethodBase.GetCurrentMethod().Name);
            try
            {
                // With updateDate false the record keeps whatever UpdatedDate the caller set;
                // otherwise it is stamped with local DateTime.Now just before the update.
                // RowStatus and UpdatedBy are left as the caller built them, unlike the soft
                // delete below.
                if (updateDate) _rec.UpdatedDate = DateTime.Now;

                response = comp.UpdateRecord(_rec);

                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format("Update DuitNow Transfer record by '{0}'", Globals.UserId),
                    _rec.AccountNumber, response.Success ? msgOK : msgError);


            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;

        }

        /// <summary>
        /// Two delete modes chosen by softdelete. True keeps the row and sends it back as an
        /// update; false removes it by its numeric Id converted to a string, for example Id 42
        /// becomes "42".
        /// </summary>
        public static ApiResponse DeleteDuitNowTransfer(RppPayment _rec, bool softdelete = false)
        {
            var response = new ApiResponse();

            logger.LogInfo(String.Format("Delete DuitNow Transfer record by '{0}'", Globals.UserId), MethodBase.GetCurrentMethod().Name);
            try
            {
                var comp = new RppPaymentComponent();
                // A soft delete marks the row rather than removing it: UpdatedDate, UpdatedBy and
                // RowStatusDeleted are set on the caller's object before UpdateRecord, so the
                // caller's instance is changed too.
                if (softdelete)
                {
                    _rec.UpdatedDate = DateTime.Now;
                    _rec.UpdatedBy = Globals.UserId;
                    _rec.RowStatus = Globals.RowStatusDeleted;
                    response = comp.UpdateRecord(_rec);
                }
                else
                {
                    response = comp.DeleteRecord(_rec.Id.ToString());
                }

                // The audit key records Id, account number and the amount with the N2 format, for
                // example 1234.5 gives "1,234.50" under a culture that groups with commas. Amount
                // is read through Value, so a null Amount throws at this point and the catch puts
                // that message on the response.
                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format("Delete DuitNow Transfer record by '{0}'", Globals.UserId),
                    string.Format("Id {0}, Account Number '{1}'. Amount '{2}'.", _rec.Id, _rec.AccountNumber, _rec.Amount.Value.ToString("N2")),response.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;

        }


        /// <summary>
        /// Removes every payment record in one component call. No ids are passed, and the audit key
        /// is a fixed text rather than a record identifier.
        /// </summary>
        public static ApiResponse DeleteAllDuitNowTransfers()
        {
            var response = new ApiResponse();

            logger.LogInfo(String.Format("Delete ALL DuitNow Transfer payment records."), MethodBase.GetCurrentMethod().Name);
            try
            {
                var comp = new RppPaymentComponent();
                response = comp.DeleteAllRecord();

                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format("Delete DuitNow Transfer record by '{0}'", Globals.UserId),
                  "Delete ALL payments.", response.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;

        }


        /// <summary>
        /// Update DuitNow Transfer exported record
        /// </summary>
        /// <param name="recIdList"></param>
        /// <param name="rec"></param>
        /// <returns></returns>
        public static ApiResponse UpdateDuitNowTransferExported(List<int> recIdList, RppPayment rec)
        {
            // Passes the id list and a template record to the component's UpdateExported in one
            // call; how rec's fields are applied to the listed rows is up to that method.
            // rec.AccountNumber serves only as the audit key.
            var response = new ApiResponse();
            var comp = new RppPaymentComponent();
            logger.LogDebug(String.Format("Update DuitNow Transfer record by '{0}'", Globals.UserId), MethodBase.GetCurrentMethod().Name);
            try
            {
                response = comp.UpdateExported(recIdList, rec);

                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format("Update DuitNow Transfer record by '{0}'", Globals.UserId),
                    rec.AccountNumber, response.Success ? msgOK : msgError);


            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;

        }



        /// <summary>
        /// Generate Export DuitNow Transfer File
        /// </summary>
        /// <param name="activeCompany"></param>
        /// <param name="reclist"></param>
        /// <returns></returns>

        public static ApiResponse GenerateDuitNowTransferExportData(CompanyProfile activeCompany, IEnumerable<RppPayment> reclist)
        {
            // Builds the whole payment file in memory and returns it as a string in Data on
            // success. Nothing is written to disk here; the file name is produced separately by
            // GetDuitNowTransferExportFilename.
            var response = new ApiResponse();
            response.Message = "Not implemented.";
            // Row-type codes placed in the first column: one header row, then for each payment one
            // type 1 row followed by up to three type 2 invoice rows.
            // ReadDuitNowTransferExportedData dispatches on these same three values.
            var headerRecordType = "0";
            var msgRecordType = "1";
            var invoiceRecordType = "2";

            logger.LogDebug(String.Format("Generate DuitNow Transfer Payment Export Data."), MethodBase.GetCurrentMethod().Name);

            try
            {

                var exportlist = new List<Object>();

                // Dates go out as eight digits, year then month then day, which is the format the
                // reader later parses with ParseExact.
                var dateFormat = "yyyyMMdd";

                // TotalTransactions counts payments, not rows. Two payments carrying one and three
                // invoices produce 1 + 2 + 4 = 7 rows, yet the header says 2. Source and DebitType
                // are fixed values, and ApplicantEmail comes from the active company.
                var header = new RppPaymentExportHeader
                {
                    RecordType = headerRecordType,
                    Source = "01",
                    DebitType = "M",
                    TotalTransactions = reclist.ToList().Count(),
                    ApplicantEmail = activeCompany.ApplicantEmail
                };
                exportlist.Add(header);

                // Each payment picks its creditor columns by PaymentToType. Only "ACCT" fills
                // CreditorBankCode and CreditorAccountNumber; any other type, such as MBNO or
                // NRIC, leaves both empty and writes AccountNumber into DuitNowID instead. The
                // comparison is ordinal and case-sensitive. Validation type and id are written
                // only when SecondValidationRequired is true, and the flag itself becomes "Y" or
                // "N".
                foreach (var item in reclist.ToList())
                {


                    // Amount uses the custom format 0.#0: at least one integer digit, two decimals
                    // and no grouping, so 1234.5 becomes "1234.50" and 7 becomes "7.00". No
                    // culture is passed, so the decimal separator is the current culture's. Amount
                    // and ValueDate are read through Value, so a null in either throws and the
                    // whole export fails through the catch. The reserved columns are written as
                    // empty strings.
                    var transfermsg = new RppPaymentExportMsgBody
                    {
                        RecordType = msgRecordType,
                        DebtorAccountNumber = activeCompany.RPPAccountNumber,
                        DebtorAccountCurrency = item.Currency,
                        PaymentCurrency = item.Currency,
                        Amount = item.Amount.Value.ToString("0.#0"),
                        ValueDate = item.ValueDate.Value.ToString(dateFormat),
                        PaymentToType = item.PaymentToType,
                        CreditorBankCode = item.PaymentToType.Equals("ACCT") ? item.BankCode : "",
                        CreditorAccountNumber = item.PaymentToType.Equals("ACCT") ? item.AccountNumber : "",
                        DuitNowID = !item.PaymentToType.Equals("ACCT") ? item.AccountNumber : "",
                        SecondValidationRequired = item.SecondValidationRequired ? "Y" : "N",
                        ValidationIdType = item.SecondValidationRequired ? item.ValidationIdType : "",
                        ValidationId = item.SecondValidationRequired ? item.ValidationId : "",
                        RecipientReference = item.RecipientReference,
                        OtherPaymentInstruction = item.OtherPaymentInstruction,
                        CategoryPurpose = item.CategoryPurpose,
                        CategorySubPurpose = item.CategorySubPurpose,
                        BeneficialEmail = item.BeneficialEmail,
                        ReservedField1 = "",
                        ReservedField2 = "",
                        ReservedField3 = "",
                        ReservedField4 = "",
                        ReservedField5 = "",
                        ReservedField6 = "",
                        ReservedField7 = "",
                        ReservedField8 = "",
                        ReservedField9 = "",
                        ReservedField10 = "",
                        ReservedField11 = "",
                        
                    };
                    // The payment row is added before its invoice rows, so in the output every
                    // type 2 row follows the type 1 row it belongs to.
                    exportlist.Add(transfermsg);

                    // An invoice row is emitted when any one of its four fields is set. A missing
                    // date or amount then goes out as an empty string; for example, only
                    // Invoice1Number set gives a type 2 row with an empty date and amount.
                    if (item.Invoice1Date != null || !String.IsNullOrEmpty(item.Invoice1Number) || item.Invoice1Amount != null || !String.IsNullOrEmpty(item.Invoice1Description))
                    {
                        var inv1msg = new RppPaymentExportInvoiceBody
                        {
                            RecordType = invoiceRecordType,
                            InvoiceDate = item.Invoice1Date == null ? "" : item.Invoice1Date.Value.ToString(dateFormat),
                            InvoiceNumber = item.Invoice1Number,
                            InvoiceAmount = item.Invoice1Amount == null ? "" : item.Invoice1Amount.Value.ToString("0.#0"),
                            InvoiceDescription = item.Invoice1Description,
                        };
                        exportlist.Add(inv1msg);
                    }

                    // Slots 2 and 3 repeat the slot 1 test on their own fields, so each payment
                    // yields zero to three invoice rows in slot order, and an empty slot is
                    // skipped without leaving a blank row.
                    if (item.Invoice2Date != null || !String.IsNullOrEmpty(item.Invoice2Number) || item.Invoice2Amount != null || !String.IsNullOrEmpty(item.Invoice2Description))
                    {
                        var inv2msg = new RppPaymentExportInvoiceBody
                        {
                            RecordType = invoiceRecordType,
                            InvoiceDate = item.Invoice2Date == null ? "" : item.Invoice2Date.Value.ToString(dateFormat),
                            InvoiceNumber = item.Invoice2Number,
                            InvoiceAmount = item.Invoice2Amount == null ? "" : item.Invoice2Amount.Value.ToString("0.#0"),
                            InvoiceDescription = item.Invoice2Description,
                        };

                        exportlist.Add(inv2msg);
                    }

                    if (item.Invoice3Date != null || !String.IsNullOrEmpty(item.Invoice3Number) || item.Invoice3Amount != null || !String.IsNullOrEmpty(item.Invoice3Description))
                    {
                        var inv3msg = new RppPaymentExportInvoiceBody
                        {
                            RecordType = invoiceRecordType,
                            InvoiceDate = item.Invoice3Date == null ? "" : item.Invoice3Date.Value.ToString(dateFormat),
                            InvoiceNumber = item.Invoice3Number,
                            InvoiceAmount = item.Invoice3Amount == null ? "" : item.Invoice3Amount.Value.ToString("0.#0"),
                            InvoiceDescription = item.Invoice3Description,
                        };

                        exportlist.Add(inv3msg);
                    }
                }

                // No header line and a pipe delimiter; the invariant culture governs how the
                // writer itself converts values such as the integer TotalTransactions. The same
                // settings are used by the reader, which keeps the two in step.
                var config = new CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture)
                {
                    HasHeaderRecord = false,
                    Delimiter = "|"
                };

                using (var writer = new StringWriter())
                {
                    using (var csv = new CsvWriter(writer, config))
                    {
                        // The list mixes header, payment and invoice objects of different types;
                        // they are written one row each, in list order, each with its own type's
                        // columns.
                        csv.WriteRecords(exportlist);
                        response.Data = writer.ToString();
                        response.Success = true;
                    }
                }
                // Reached only after the text was produced, so an export that throws leaves no
                // export audit entry. The record key and result are empty for this entry.
                AddAuditLog(Globals.UserId, ModuleName, "Export", string.Format("Generate Export DuitNow Transfer Payment records {0}", Globals.UserId),"", "");


            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;

        }

        /// <summary>
        /// Builds the export file name. For accNo "1234", currency "MYR" and fileNo 3 the result is
        /// "RPP001234MYR_" plus the fourteen-digit yyyyMMddHHmmss time, then "_03.txt"; isEncrypted
        /// switches the extension to csv. PadLeft only pads, so longer account numbers pass through
        /// whole, and fileNo 100 gives "100".
        /// </summary>
        public static string GetDuitNowTransferExportFilename(string accNo, string currency, DateTime exportDate, bool isEncrypted = false, int fileNo = 1)
        {
            var fileextension = "txt";
            if (isEncrypted) fileextension = "csv";
            return string.Format("RPP{0}{1}_{2}_{3}.{4}", accNo.PadLeft(6, '0'), currency, exportDate.ToString("yyyyMMddHHmmss"), fileNo.ToString().PadLeft(2, '0'), fileextension);
        }

        /// <summary>
        /// Read DuitNow Transfer as exported
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static ApiResponse ReadDuitNowTransferExportedData(string filepath, string originalFilepath)
        {
            // Parses a file in the layout written by GenerateDuitNowTransferExportData and returns
            // a List<RppPayment> in Data. Any exception, from opening the file to parsing a date,
            // ends in a response carrying the exception message.
            var response = new ApiResponse();
            response.Message = "Not implemented.";

            var dateFormat = "yyyyMMdd";
            try
            {

                var config = new CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture)
                {
                    HasHeaderRecord = false,
                    Delimiter = "|"
                };

                var exportHeaders = new List<RppPaymentExportHeader>();
                var exportMessages = new List<RppPaymentExportMsgBody>();
                var exportInvoices = new List<RppPaymentExportInvoiceBody>();

                // The three class maps are registered before reading so that each GetRecord call
                // below uses the map for the type it asks for.
                using (var reader = new StreamReader(filepath))
                {
                    using (var csv = new CsvReader(reader, config))
                    {
                        csv.Context.RegisterClassMap<RppPaymentExportHeaderMap>();
                        csv.Context.RegisterClassMap<RppPaymentExportMsgBodyMap>();
                        csv.Context.RegisterClassMap<RppPaymentExportInvoiceBodyMap>();
                        // Each row is classified by its first field before it is mapped: "0"
                        // header, "1" payment, "2" invoice. Any other value throws, and the catch
                        // returns a response whose message is "Unknown record type.", so a single
                        // stray row fails the whole read.
                        while (csv.Read())
                        {
                            var recType = csv.GetField(0);
                            switch (recType)
                            {
                                case "0":
                                    exportHeaders.Add(csv.GetRecord<RppPaymentExportHeader>());
                                    break;
                                case "1":
                                    exportMessages.Add(csv.GetRecord<RppPaymentExportMsgBody>());
                                    break;
                                case "2":
                                    exportInvoices.Add(csv.GetRecord<RppPaymentExportInvoiceBody>());
                                    break;
                                default:
                                    throw new System.InvalidOperationException("Unknown record type.");
                            }
                        }
                    }
                }

                // The records are tagged with the name of originalFilepath, not of filepath, so
                // the parsed file and the recorded name can differ. Only the name is kept; for
                // "folder\name.csv" ExportFilename becomes "name.csv".
                var fileName = Path.GetFileName(originalFilepath);

                var exportRecs = new List<RppPayment>();

                // Only type 1 rows become RppPayment records; the header and invoice rows are
                // parsed above but are not carried into the result.
                if (exportMessages.Count > 0)
                {
                    foreach (var msg in exportMessages)
                    {

                        // Inverse of the export: for "ACCT" the creditor account column becomes
                        // AccountNumber, for any other type the DuitNowID column does. ValueDate
                        // must be exactly eight digits in yyyyMMdd form or ParseExact throws and
                        // the whole read fails; Amount is converted by Utility.GetDecimal.
                        var rec = new RppPayment()
                        {
                            PaymentToType = msg.PaymentToType,
                            AccountNumber = msg.PaymentToType.Equals("ACCT") ? msg.CreditorAccountNumber : msg.DuitNowID,
                            BankCode = msg.CreditorBankCode,
                            Currency = msg.PaymentCurrency,
                            Amount = Utility.GetDecimal(msg.Amount),
                            ValueDate = DateTime.ParseExact(msg.ValueDate, dateFormat, null),
                            SecondValidationRequired = msg.SecondValidationRequired.Equals("Y"),
                            ValidationIdType = msg.ValidationIdType,
                            ValidationId = msg.ValidationId,
                            RecipientReference = msg.RecipientReference,
                            OtherPaymentInstruction = msg.OtherPaymentInstruction,
                            BeneficialEmail = msg.BeneficialEmail,
                            CategoryPurpose = msg.CategoryPurpose,
                            CategorySubPurpose = msg.CategorySubPurpose,

                            ExportFilename = fileName
                        };


                        exportRecs.Add(rec);
                    }

                }
                // A file with no type 1 rows, such as one holding only a header, still succeeds
                // with an empty list.
                response.Data = exportRecs;
                response.Success = true;

            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }
            return response;
        }

        #endregion

        #region DuitNow TRANSFER FAVOURITE BILLER

        /// <summary>
        /// Same contract as GetDuitNowTransfers: null on a failed call or when Data has another
        /// type. AddOrUpdateDuitNowTransferFavBiller filters this result directly.
        /// </summary>
        public static IEnumerable<RppFavouriteBiller> GetDuitNowTransferFavBillers()
        {
            var comp = new RppFavBillerComponent();
            var response = comp.GetRecordList();
            if (!response.Success)
            {
                logger.LogWarning(response.Message, MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                var items = response.Data as IEnumerable<RppFavouriteBiller>;
                if (items != null)
                    return items;
            }
            return null;
        }

        /// <summary>
        /// As GetDuitNowTransfer: null on failure, the new empty RppFavouriteBiller when Data has
        /// another type, otherwise the first item or null.
        /// </summary>
        public static RppFavouriteBiller GetDuitNowTransferFavBiller(string id)
        {
            var comp = new RppFavBillerComponent();
            var rec = new RppFavouriteBiller();
            var response = comp.GetRecord(id);
            if (response.Success)
            {
                var items = response.Data as IEnumerable<RppFavouriteBiller>;
                if (items != null)
                {
                    rec = items.FirstOrDefault();
                }
                return rec;
            }
            else
            {
                logger.LogWarning(response.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }


        /// <summary>
        /// The log line carries only the fixed message; the user and the account number reach the
        /// audit entry instead.
        /// </summary>
        public static ApiResponse AddDuitNowTransferFavBiller(RppFavouriteBiller rec)
        {
            var response = new ApiResponse();

            var comp = new RppFavBillerComponent();

            logger.LogDebug(String.Format("{0}", msgAddFavDuitNowTransfer), MethodBase.GetCurrentMethod().Name);

            try
            {
                response = comp.AddRecord(rec);
                AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format("Add Favourite DuitNow Biller record by '{0}'", Globals.UserId),
                    rec.AccountNumber, response.Success ? msgOK : msgError);

            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;

            }

            return response;
        }

        /// <summary>
        /// Add or update keyed on AccountNumber. All favourites are loaded and the first whose
        /// AccountNumber equals rec.AccountNumber, compared ordinally and case-sensitively, is
        /// taken. No match adds rec as given. A match copies the stored Id onto rec, marks it
        /// RowStatusUpdated and updates, so the stored row takes rec's values; saving the same
        /// account twice therefore updates rather than adding a second row.
        /// </summary>
        public static ApiResponse AddOrUpdateDuitNowTransferFavBiller(RppFavouriteBiller rec)
        {
            var comp = new RppFavBillerComponent();
            var response = new ApiResponse();

            logger.LogDebug(String.Format("{0}", msgAddUpdateFavDuitNowTransfer), MethodBase.GetCurrentMethod().Name);

            try
            {
                // If the list call fails, null is passed to Where, which throws
                // ArgumentNullException. A stored row whose AccountNumber is null throws inside
                // the lambda. Both cases end in the catch with the message on the fresh response.
                var found = GetDuitNowTransferFavBillers().Where(c => c.AccountNumber.Equals(rec.AccountNumber)).FirstOrDefault();
                if (found == null)
                {
                    response = comp.AddRecord(rec);
                    AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format("Add Favourite DuitNow Biller record by '{0}'", Globals.UserId),
                        rec.AccountNumber, response.Success ? msgOK : msgError );
                }
                else
                {
                    rec.Id = found.Id;
                    rec.RowStatus = Globals.RowStatusUpdated;
                    response = comp.UpdateRecord(rec);
                    AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format("Update Favourite DuitNow Biller record by '{0}'", Globals.UserId),
                        rec.AccountNumber, response.Success ? msgOK : msgError);
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;

            }

            return response;
        }


        /// <summary>
        /// RowStatus is always set to RowStatusUpdated, whatever status the caller passed; only the
        /// timestamp is optional.
        /// </summary>
        public static ApiResponse UpdateDuitNowTransferFavBiller(RppFavouriteBiller rec, bool updateDate = true)
        {
            var response = new ApiResponse();
            var comp = new RppFavBillerComponent();
            logger.LogDebug(String.Format(msgUpdateFavDuitNowTransfer), MethodBase.GetCurrentMethod().Name);
            try
            {
                if (updateDate) rec.UpdatedDate = DateTime.Now;
                rec.RowStatus = Globals.RowStatusUpdated;

                response = comp.UpdateRecord(rec);

                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format("Update Favourite DuitNow Biller record by '{0}'", Globals.UserId),
                    rec.AccountNumber, response.Success ? msgOK : msgError);

            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Soft delete sets UpdatedDate and RowStatusDeleted and sends an update; hard delete
        /// removes the row by Id. The audit key is the account number.
        /// </summary>
        public static ApiResponse DeleteDuitNowTransferFavBiller(RppFavouriteBiller rec, bool softdelete = false)
        {
            var response = new ApiResponse();

            logger.LogInfo(String.Format(msgDeleteFavDuitNowTransfer + rec.Id.ToString()), MethodBase.GetCurrentMethod().Name);
            try
            {
                var comp = new RppFavBillerComponent();
                if (softdelete)
                {
                    rec.UpdatedDate = DateTime.Now;
                    rec.RowStatus = Globals.RowStatusDeleted;
                    response = comp.UpdateRecord(rec);
                }
                else
                {
                    response = comp.DeleteRecord(rec.Id.ToString());
                }
                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format("Delete Favourite DuitNow Biller record by '{0}'", Globals.UserId),
                    rec.AccountNumber, response.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;

        }

        /// <summary>
        /// Removes by account number through the component's DeleteRecordByAccNo. How many rows
        /// match, and whether they are removed or flagged, is decided by that method. The audit key
        /// records the account number.
        /// </summary>
        public static ApiResponse DeleteFavBillerByAccNo(string accNo, bool softdelete = true)
        {
            var response = new ApiResponse();

            logger.LogInfo(String.Format(msgDeleteFavDuitNowTransfer + accNo), MethodBase.GetCurrentMethod().Name);
            try
            {
                var comp = new RppFavBillerComponent();
                response = comp.DeleteRecordByAccNo(accNo);
                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format("Delete Favourite DuitNow Biller record by '{0}'", Globals.UserId),
                    string.Format("Account Number {0}", accNo), response.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        #endregion

        #region CONSENT REGISTRATION

        /// <summary>
        /// Full consent list; null on a failed call or when Data has another type.
        /// </summary>
        public static IEnumerable<Consent> GetConsentRegistrations()
        {
            var comp = new ConsentComponent();
            var response = comp.GetRecordList();
            if (!response.Success)
            {
                logger.LogWarning(response.Message, MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                var items = response.Data as IEnumerable<Consent>;
                if (items != null)
                    return items;
            }
            return null;
        }

        /// <summary>
        /// Filtering by merchant and product code happens in the component; the null contract is
        /// the same as the unfiltered overload's.
        /// </summary>
        public static IEnumerable<Consent> GetConsentRegistrations(string merchantCode, string productCode)
        {
            var comp = new ConsentComponent();
            var response = comp.GetRecordList(merchantCode, productCode);
            if (!response.Success)
            {
                logger.LogWarning(response.Message, MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                var items = response.Data as IEnumerable<Consent>;
                if (items != null)
                    return items;
            }
            return null;
        }

        /// <summary>
        /// Null on failure, the new empty Consent when Data has another type, otherwise the first
        /// item or null.
        /// </summary>
        public static Consent GetConsentRegistration(string id)
        {
            var comp = new ConsentComponent();
            var rec = new Consent();
            var response = comp.GetRecord(id);
            if (response.Success)
            {
                var items = response.Data as IEnumerable<Consent>;
                if (items != null)
                {
                    rec = items.FirstOrDefault();
                }
                return rec;
            }
            else
            {
                logger.LogWarning(response.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// Looks up by the ConsentId field rather than by row id. The result follows the same
        /// three-way rule as GetConsentRegistration.
        /// </summary>
        public static Consent GetConsentRegistrationByConsentId(string consentId)
        {
            var comp = new ConsentComponent();
            var rec = new Consent();
            var response = comp.GetRecordByConsentId(consentId);
            if (response.Success)
            {
                var items = response.Data as IEnumerable<Consent>;
                if (items != null)
                {
                    rec = items.FirstOrDefault();
                }
                return rec;
            }
            else
            {
                logger.LogWarning(response.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// The audit key for consent operations is DebtorAccountNumber, not the consent id.
        /// </summary>
        public static ApiResponse AddConsentRegistration(Consent rec)
        {
            var response = new ApiResponse();

            var comp = new ConsentComponent();

            logger.LogDebug(String.Format("Add Consent Registration record by '{0}'", Globals.UserId), MethodBase.GetCurrentMethod().Name);


            try
            {
                response = comp.AddRecord(rec);

                AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format("Add Consent Registration record by '{0}'", Globals.UserId),
                    rec.DebtorAccountNumber, response.Success ? msgOK : msgError);

            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;

            }

            return response;
        }

        /// <summary>
        /// Update Consent Registration
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="updateDate"></param>
        /// <returns></returns>
        public static ApiResponse UpdateConsentRegistration(Consent rec, bool updateDate = true)
        {
            var response = new ApiResponse();
            var comp = new ConsentComponent();
            logger.LogDebug(String.Format("Update Consent Registration record by '{0}'", Globals.UserId), MethodBase.GetCurrentMethod().Name);
            try
            {
                // With updateDate false the caller's UpdatedDate is kept; RowStatus is sent
                // unchanged.
                if (updateDate) rec.UpdatedDate = DateTime.Now;

                response = comp.UpdateRecord(rec);

                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format("Update Consent Registration record by '{0}'", Globals.UserId),
                    rec.DebtorAccountNumber, response.Success ? msgOK : msgError);


            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;

        }

        /// <summary>
        /// Soft delete stamps UpdatedDate, UpdatedBy and RowStatusDeleted and then updates; hard
        /// delete removes the row by Id. The audit key joins Id, debtor account and consent id, for
        /// example "Id 7, Account Number 'X'. Consent Id 'Y'."
        /// </summary>
        public static ApiResponse DeleteConsentRegistration(Consent rec, bool softdelete = false)
        {
            var response = new ApiResponse();

            logger.LogInfo(String.Format("Delete Consent Registration record by '{0}'", rec.Id), MethodBase.GetCurrentMethod().Name);
            try
            {
                var comp = new ConsentComponent();
                if (softdelete)
                {
                    rec.UpdatedDate = DateTime.Now;
                    rec.UpdatedBy = Globals.UserId;
                    rec.RowStatus = Globals.RowStatusDeleted;
                    response = comp.UpdateRecord(rec);
                }
                else
                {
                    response = comp.DeleteRecord(rec.Id.ToString());
                }

                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format("Delete Consent Registration record by '{0}'", Globals.UserId),
                    string.Format("Id {0}, Account Number '{1}'. Consent Id '{2}'.", rec.Id, rec.DebtorAccountNumber, rec.ConsentId), response.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;

        }

        /// <summary>
        /// Removes every consent record in one call; the audit key is a fixed text.
        /// </summary>
        public static ApiResponse DeleteAllConsentRegistrations()
        {
            var response = new ApiResponse();

            logger.LogInfo(String.Format("Delete ALL Consent Registration records."), MethodBase.GetCurrentMethod().Name);
            try
            {
                var comp = new ConsentComponent();
                response = comp.DeleteAllRecord();

                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format("Delete Consent Registration record by '{0}'", Globals.UserId),
                  "Delete ALL registrations.", response.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;

        }


        /// <summary>
        /// Update Consent Registration exported record
        /// </summary>
        /// <param name="recIdList"></param>
        /// <param name="rec"></param>
        /// <returns></returns>
        public static ApiResponse UpdateConsentRegistrationExported(List<int> recIdList, Consent rec)
        {
            var response = new ApiResponse();
            var comp = new ConsentComponent();
            logger.LogDebug(String.Format("Update Consent Registration record by '{0}'", Globals.UserId), MethodBase.GetCurrentMethod().Name);
            try
            {
                // Forwards the id list and template to UpdateExported in one call;
                // rec.DebtorAccountNumber is only the audit key.
                response = comp.UpdateExported(recIdList, rec);

                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format("Update Consent Registration record by '{0}'", Globals.UserId),
                    rec.DebtorAccountNumber, response.Success ? msgOK : msgError);


            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;

        }

        /// <summary>
        /// Generate Export Consent Registration File
        /// </summary>
        /// <param name="activeCompany"></param>
        /// <param name="reclist"></param>
        /// <param name="source"></param>
        /// <returns></returns>

        public static ApiResponse GenerateConsentRegistrationExportData(CompanyProfile activeCompany, IEnumerable<Consent> reclist, string source)
        {
            // Consent files have only two row kinds: one type 0 header, then one type 1 row per
            // consent, with no invoice rows. ReadConsentRegistrationExportedData accepts exactly
            // these two types.
            var response = new ApiResponse();
            response.Message = "Not implemented.";
            var headerRecordType = "0";
            var msgRecordType = "1";

            logger.LogDebug(String.Format("Generate Consent Registration Export Data."), MethodBase.GetCurrentMethod().Name);

            try
            {

                var exportlist = new List<Object>();

                // Source comes from the caller, unlike the transfer and auto-debit headers, which
                // fix it to "01". ConsentType is fixed to "M", and TotalTransactions equals both
                // the number of consents and the number of body rows.
                var header = new ConsentExportHeader
                {
                    RecordType = headerRecordType,
                    Source = source,
                    ConsentType = "M",
                    TotalTransactions = reclist.ToList().Count()

                };
                exportlist.Add(header);
                var dateFormat = "yyyyMMdd";

                foreach (var item in reclist.ToList())
                {
                    // Debiting agent: a consent with source type "02" always gets the fixed agent
                    // code; otherwise an ACCT debtor gets its own DebitingAgentBIC and every other
                    // debtor type gets an empty string. GetBankName applies the same rule to a
                    // single consent.
                    var debitingAgent = "";
                    if (item.ConsentSourceType.Equals("02")) debitingAgent = "BOTKMYKX"; else
                        if (item.DebitFromUser.Equals("ACCT")) debitingAgent = item.DebitingAgentBIC;

                    // The debtor's proxy id is filled only for source "01". PSPT appends the
                    // issuing country, so "A1234567" with "MY" becomes "A1234567MY"; other
                    // non-ACCT types use the id as is; ACCT and source "02" leave it empty.
                    // GetDuitNowId mirrors this rule.
                    var debtorAccId = "";
                    if (item.ConsentSourceType.Equals("01"))
                    {
                        if (item.DebitFromUser.Equals("PSPT")) debtorAccId = item.DebtorAccountIdUser + item.CountryIssuance; else
                        if (!item.DebitFromUser.Equals("ACCT")) debtorAccId = item.DebtorAccountIdUser;
                       
                    }
                  

                    // ACCT debtors send name, account and account type in their own columns; other
                    // types leave those blank and travel in DuitNowID. DebtorIdType and
                    // CreditorDuitNowIdType are two-digit codes from ConvertAccIdType, for example
                    // BREG gives "04". DebtorId appends the country only for PSPT. The company's
                    // RPP account fills CreditorAccountNumber only for source "01". Currency is
                    // fixed to MYR. Amounts use 0.#0 and dates yyyyMMdd, and a null amount or any
                    // null date throws through Value and fails the whole export.
                    // TerminatableByDebtor becomes "YES" or "NO".
                    var msg = new ConsentExportMsgBody
                    {
                        RecordType = msgRecordType,
                        MerchantCode = item.MerchantCode,
                        ProductCode = item.ProductCode,
                        DebitFromUser = item.DebitFromUser,
                        DebtorName = item.DebitFromUser.Equals("ACCT") ? item.DebtorName : "",
                        DebitingAgentBIC = debitingAgent,
                        DebtorAccountIdUser = item.DebitFromUser.Equals("ACCT") ? item.DebtorAccountIdUser : "",
                        DebtorBankAccountType = item.DebitFromUser.Equals("ACCT") ? item.DebtorBankAccountType : "",
                        DuitNowID = debtorAccId,
                        DebtorIdType = ConvertAccIdType(item.DebitFromIdType),
                        DebtorId = FormatDuitNowId(item.DebitFromIdType, item.DebtorAccountNumber, item.CountryIssuance),
                        CreditorName = item.CreditorName,
                        CreditorAccountNumber = item.ConsentSourceType.Equals("01") ? activeCompany.RPPAccountNumber : "",
                        CreditAccountType = item.CreditAccountType,
                        CreditorDuitNowIdType = ConvertAccIdType(item.CreditorDuitNowIdType),
                        CreditorId = item.CreditorAccountNumber,
                        Currency = "MYR",
                        MaxConsentAmount = item.MaxConsentAmount.Value.ToString("0.#0"),
                        PaymentFrequencyMode = item.PaymentFrequencyMode,
                        EffectiveDateOfConsent = item.EffectiveDateOfConsent.Value.ToString(dateFormat),
                        ExpiryDateOfConsent = item.ExpiryDateOfConsent.Value.ToString(dateFormat),
                        ExpiryDateOfConsentRequest = item.ExpiryDateOfConsentRequest.Value.ToString(dateFormat),
                        TerminatableByDebtor = item.TerminatableByDebtor ? "YES" : "NO",
                        AcceptableSourceOfFunds = item.AcceptableSourceOfFunds,
                        FirstPartyPaymentValidation = item.FirstPartyPaymentValidation,
                        Ref1 = item.Ref1,
                        Ref2 = item.Ref2,
                        Reserve1 = "",
                        Reserve2 = "",
                        Reserve3 = "",
                        Reserve4 = "",
                        Reserve5 = "",
                    };

                    exportlist.Add(msg);
                }

                var config = new CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture)
                {
                    HasHeaderRecord = false,
                    Delimiter = "|"
                };

                using (var writer = new StringWriter())
                {
                    using (var csv = new CsvWriter(writer, config))
                    {
                        csv.WriteRecords(exportlist);
                        response.Data = writer.ToString();
                        response.Success = true;
                    }
                }
                AddAuditLog(Globals.UserId, ModuleName, "Export", string.Format("Generate Export DuitNow Transfer Payment records {0}", Globals.UserId),"", "");


            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;

        }

        /// <summary>
        /// Same naming scheme as the transfer file with the prefix CRB: accNo "1234", currency
        /// "MYR" and fileNo 1 give "CRB001234MYR_", then the fourteen-digit time, then "_01.txt",
        /// or ".csv" when isEncrypted is true.
        /// </summary>
        public static string GetConsentRegistrationExportFilename(string accNo, string currency, DateTime exportDate, bool isEncrypted = false, int fileNo = 1)
        {
            var fileextension = "txt";
            if (isEncrypted) fileextension = "csv";
            return string.Format("CRB{0}{1}_{2}_{3}.{4}", accNo.PadLeft(6, '0'), currency, exportDate.ToString("yyyyMMddHHmmss"), fileNo.ToString().PadLeft(2, '0'), fileextension);
        }

        /// <summary>
        /// Read Consent Registration as exported
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static ApiResponse ReadConsentRegistrationExportedData(string filepath, string originalFilepath)
        {
            // Reads the two-type layout written by GenerateConsentRegistrationExportData; a type 2
            // row, or any other type, throws as unknown and fails the read.
            var response = new ApiResponse();
            response.Message = "Not implemented.";

            var dateFormat = "yyyyMMdd";
            try
            {

                var config = new CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture)
                {
                    HasHeaderRecord = false,
                    Delimiter = "|"
                };

                var exportHeaders = new List<ConsentExportHeader>();
                var exportMessages = new List<ConsentExportMsgBody>();

                using (var reader = new StreamReader(filepath))
                {
                    using (var csv = new CsvReader(reader, config))
                    {
                        csv.Context.RegisterClassMap<ConsentExportHeaderMap>();
                        csv.Context.RegisterClassMap<ConsentExportMsgBodyMap>();
                        while (csv.Read())
                        {
                            var recType = csv.GetField(0);
                            switch (recType)
                            {
                                case "0":
                                    exportHeaders.Add(csv.GetRecord<ConsentExportHeader>());
                                    break;
                                case "1":
                                    exportMessages.Add(csv.GetRecord<ConsentExportMsgBody>());
                                    break;
                                default:
                                    throw new System.InvalidOperationException("Unknown record type.");
                            }
                        }
                    }
                }

                // As in the transfer reader, only the file name of originalFilepath is stored on
                // each record.
                var fileName = Path.GetFileName(originalFilepath);

                var exportRecs = new List<Consent>();

                if (exportMessages.Count > 0)
                {
                    foreach (var msg in exportMessages)
                    {

                        // Only part of each row comes back: codes, debtor name, id and account
                        // type, refs, frequency, the two consent dates and the maximum amount. The
                        // consent id, creditor columns and id types are not copied into the
                        // record. DebtorId is kept as written, so a PSPT id still ends with its
                        // country code; FilterDuitNowId is the helper that strips it. Both dates
                        // must be eight-digit yyyyMMdd or the whole read fails.
                        var rec = new Consent()
                        {
                            MerchantCode = msg.MerchantCode,
                            ProductCode = msg.ProductCode,
                            DebtorName = msg.DebtorName,
                            DebtorAccountNumber = msg.DebtorId,
                            DebtorBankAccountType = msg.DebtorBankAccountType,
                            DebitFromUser = msg.DebitFromUser,
                            Ref1 = msg.Ref1,
                            Ref2 = msg.Ref2,
                            PaymentFrequencyMode = msg.PaymentFrequencyMode,
                            EffectiveDateOfConsent = DateTime.ParseExact(msg.EffectiveDateOfConsent, dateFormat, null),
                            ExpiryDateOfConsent = DateTime.ParseExact(msg.ExpiryDateOfConsent, dateFormat, null),
                            MaxConsentAmount = Utility.GetDecimal(msg.MaxConsentAmount),
                            ExportFilename = fileName
                        };


                        exportRecs.Add(rec);
                    }

                }
                response.Data = exportRecs;
                response.Success = true;

            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }
            return response;
        }

        #endregion


        #region AUTODEBIT

        /// <summary>
        /// Full auto-debit list; null on a failed call or when Data has another type.
        /// </summary>
        public static IEnumerable<Autodebit> GetAutoDebitPayments()
        {
            var comp = new AutodebitComponent();
            var response = comp.GetRecordList();
            if (!response.Success)
            {
                logger.LogWarning(response.Message, MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                var items = response.Data as IEnumerable<Autodebit>;
                if (items != null)
                    return items;
            }
            return null;
        }

        /// <summary>
        /// Null on failure, the new empty Autodebit when Data has another type, otherwise the first
        /// item or null.
        /// </summary>
        public static Autodebit GetAutoDebitPayment(string id)
        {
            var comp = new AutodebitComponent();
            var rec = new Autodebit();
            var response = comp.GetRecord(id);
            if (response.Success)
            {
                var items = response.Data as IEnumerable<Autodebit>;
                if (items != null)
                {
                    rec = items.FirstOrDefault();
                }
                return rec;
            }
            else
            {
                logger.LogWarning(response.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// The audit key for auto-debit payments is DebtorAccountNumber.
        /// </summary>
        public static ApiResponse AddAutoDebitPayment(Autodebit rec)
        {
            var response = new ApiResponse();

            var comp = new AutodebitComponent();

            logger.LogDebug(String.Format("Add DuitNow AutoDebit Payment record by '{0}'", Globals.UserId), MethodBase.GetCurrentMethod().Name);


            try
            {
                response = comp.AddRecord(rec);
                AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format("Add DuitNow AutoDebit Payment record by '{0}'", Globals.UserId),
                    rec.DebtorAccountNumber, response.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;

            }

            return response;
        }

        /// <summary>
        /// DuitNow AutoDebit
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="updateDate"></param>
        /// <returns></returns>
        public static ApiResponse UpdateAutoDebitPayment(Autodebit rec, bool updateDate = true)
        {
            var response = new ApiResponse();
            var comp = new AutodebitComponent();
            logger.LogDebug(String.Format("Update DuitNow AutoDebit Payment record by '{0}'", Globals.UserId), MethodBase.GetCurrentMethod().Name);
            try
            {
                // With updateDate false the caller's UpdatedDate is kept; the record is otherwise
                // sent as given.
                if (updateDate) rec.UpdatedDate = DateTime.Now;
                response = comp.UpdateRecord(rec);
                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format("Update DuitNow AutoDebit Payment record by '{0}'", Globals.UserId),
                    rec.DebtorAccountNumber, response.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;

        }

        /// <summary>
        /// Soft delete stamps UpdatedDate, UpdatedBy and RowStatusDeleted and then updates; hard
        /// delete removes the row by Id. The audit key lists Id, debtor account and consent id.
        /// </summary>
        public static ApiResponse DeleteAutoDebitPayment(Autodebit rec, bool softdelete = false)
        {
            var response = new ApiResponse();

            logger.LogInfo(String.Format("Delete DuitNow AutoDebit Payment record by '{0}'", rec.Id), MethodBase.GetCurrentMethod().Name);
            try
            {
                var comp = new AutodebitComponent();
                if (softdelete)
                {
                    rec.UpdatedDate = DateTime.Now;
                    rec.UpdatedBy = Globals.UserId;
                    rec.RowStatus = Globals.RowStatusDeleted;
                    response = comp.UpdateRecord(rec);
                }
                else
                {
                    response = comp.DeleteRecord(rec.Id.ToString());
                }

                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format("Delete DuitNow AutoDebit Payment record by '{0}'", Globals.UserId),
                    string.Format("Id {0}, Account Number '{1}'. Consent Id '{2}'.", rec.Id, rec.DebtorAccountNumber, rec.ConsentId), response.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;

        }

        /// <summary>
        /// Removes every auto-debit record in one call; the audit key is a fixed text.
        /// </summary>
        public static ApiResponse DeleteAllAutoDebitPayments()
        {
            var response = new ApiResponse();

            logger.LogInfo(String.Format("Delete ALL DuitNow AutoDebit payment records."), MethodBase.GetCurrentMethod().Name);
            try
            {
                var comp = new AutodebitComponent();
                response = comp.DeleteAllRecord();

                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format("Delete DuitNow AutoDebit Payment record by '{0}'", Globals.UserId),
                   "Delete ALL payments.", response.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;

        }
        /// <summary>
        /// Update DuitNow AutoDebit exported record
        /// </summary>
        /// <param name="recIdList"></param>
        /// <param name="rec"></param>
        /// <returns></returns>
        public static ApiResponse UpdateAutoDebitPaymentExported(List<int> recIdList, Autodebit rec)
        {
            var response = new ApiResponse();
            var comp = new AutodebitComponent();
            logger.LogDebug(String.Format("Update DuitNow AutoDebit Payment record by '{0}'", Globals.UserId), MethodBase.GetCurrentMethod().Name);
            try
            {
                // Forwards the id list and template to UpdateExported in one call;
                // rec.DebtorAccountNumber is only the audit key.
                response = comp.UpdateExported(recIdList, rec);
                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format("Update DuitNow AutoDebit Payment record by '{0}'", Globals.UserId),
                    rec.DebtorAccountNumber, response.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;

        }

        /// <summary>
        /// Generate Export DuitNow AutoDebit File
        /// </summary>
        /// <param name="activeCompany"></param>
        /// <param name="reclist"></param>
        /// <returns></returns>

        public static ApiResponse GenerateAutoDebitPaymentExportData(CompanyProfile activeCompany, IEnumerable<Autodebit> reclist)
        {
            // Same writer settings as the transfer export, but the output holds only a header and
            // type 1 rows; the result string is placed in Data on success.
            var response = new ApiResponse();
            response.Message = "Not implemented.";
            var headerRecordType = "0";
            var msgRecordType = "1";

            logger.LogDebug(String.Format("Generate DuitNow AutoDebit Export Data."), MethodBase.GetCurrentMethod().Name);

            try
            {

                var exportlist = new List<Object>();

                // The header is built exactly like the transfer header: Source "01", DebitType "M"
                // and the company's ApplicantEmail. TotalTransactions is the number of records,
                // which here also equals the number of body rows.
                var header = new AutodebitExportHeader
                {
                    RecordType = headerRecordType,
                    Source = "01",
                    DebitType = "M",
                    TotalTransactions = reclist.ToList().Count(),
                    ApplicantEmail = activeCompany.ApplicantEmail

                };
                exportlist.Add(header);
                var dateFormat = "yyyyMMdd";

                foreach (var item in reclist.ToList())
                {
                    // Each row carries the consent id and the creditor side. Currency is fixed to
                    // MYR, and Amount and ValueDate use the same 0.#0 and yyyyMMdd formats as the
                    // transfer export, so a null in either throws and fails the whole export.
                    var msg = new AutodebitExportMsgBody
                    {
                        RecordType = msgRecordType,
                        MerchantCode = item.MerchantCode,
                        ProductCode = item.ProductCode,

                        ConsentId = item.ConsentId,
                        CreditorAccountNumber = item.CreditorAccountNumber,
                        CreditorAccountType = item.CreditorAccountType,
                        Currency = "MYR",
                        Amount = item.Amount.Value.ToString("0.#0"),
                        ValueDate = item.ValueDate.Value.ToString(dateFormat),
                        CategoryPurpose = item.CategoryPurpose,
                        CategorySubPurpose = item.CategorySubPurpose,

                        BeneficialEmail = item.BeneficialEmail
                    };

                    exportlist.Add(msg);
                }

                var config = new CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture)
                {
                    HasHeaderRecord = false,
                    Delimiter = "|"
                };

                using (var writer = new StringWriter())
                {
                    using (var csv = new CsvWriter(writer, config))
                    {
                        csv.WriteRecords(exportlist);
                        response.Data = writer.ToString();
                        response.Success = true;
                    }
                }
                AddAuditLog(Globals.UserId, ModuleName, "Export", string.Format("Generate Export DuitNow Transfer Payment records {0}", Globals.UserId),"", "");


            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;

        }
        /// <summary>
        /// Same naming scheme with the prefix RDB: accNo "1234", currency "MYR" and fileNo 2 give
        /// "RDB001234MYR_", then the fourteen-digit time, then "_02.txt", or ".csv" when
        /// isEncrypted is true.
        /// </summary>
        public static string GetAutoDebitPaymentExportFilename(string accNo, string currency, DateTime exportDate, bool isEncrypted = false, int fileNo = 1)
        {
            var fileextension = "txt";
            if (isEncrypted) fileextension = "csv";
            return string.Format("RDB{0}{1}_{2}_{3}.{4}", accNo.PadLeft(6, '0'), currency, exportDate.ToString("yyyyMMddHHmmss"), fileNo.ToString().PadLeft(2, '0'), fileextension);
        }

        /// <summary>
        /// Read DuitNow AutoDebit as exported
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static ApiResponse ReadAutoDebitPaymentExportedData(string filepath, string originalFilepath)
        {
            // Reads the two-type layout written by GenerateAutoDebitPaymentExportData; any type
            // other than "0" or "1" throws as unknown and fails the read.
            var response = new ApiResponse();
            response.Message = "Not implemented.";

            var dateFormat = "yyyyMMdd";
            try
            {

                var config = new CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture)
                {
                    HasHeaderRecord = false,
                    Delimiter = "|"
                };

                var exportHeaders = new List<AutodebitExportHeader>();
                var exportMessages = new List<AutodebitExportMsgBody>();

                using (var reader = new StreamReader(filepath))
                {
                    using (var csv = new CsvReader(reader, config))
                    {
                        csv.Context.RegisterClassMap<AutodebitExportHeaderMap>();
                        csv.Context.RegisterClassMap<AutodebitExportMsgBodyMap>();
                        while (csv.Read())
                        {
                            var recType = csv.GetField(0);
                            switch (recType)
                            {
                                case "0":
                                    exportHeaders.Add(csv.GetRecord<AutodebitExportHeader>());
                                    break;
                                case "1":
                                    exportMessages.Add(csv.GetRecord<AutodebitExportMsgBody>());
                                    break;
                                default:
                                    throw new System.InvalidOperationException("Unknown record type.");
                            }
                        }
                    }
                }

                var fileName = Path.GetFileName(originalFilepath);

                var exportRecs = new List<Autodebit>();

                if (exportMessages.Count > 0)
                {
                    foreach (var msg in exportMessages)
                    {

                        // Each field the export sets comes back into the record, with Currency
                        // taken from the file rather than forced to MYR. ValueDate must be
                        // eight-digit yyyyMMdd or ParseExact throws and the whole read fails.
                        var rec = new Autodebit()
                        {
                            MerchantCode = msg.MerchantCode,
                            ProductCode = msg.ProductCode,

                            ConsentId = msg.ConsentId,
                            CreditorAccountNumber = msg.CreditorAccountNumber,
                            CreditorAccountType = msg.CreditorAccountType,
                            Currency = msg.Currency,
                            Amount = Utility.GetDecimal(msg.Amount),
                            ValueDate = DateTime.ParseExact(msg.ValueDate, dateFormat, null),
                            CategoryPurpose = msg.CategoryPurpose,
                            CategorySubPurpose = msg.CategorySubPurpose,
                            BeneficialEmail = msg.BeneficialEmail,
                            ExportFilename = fileName

                        };


                        exportRecs.Add(rec);
                    }

                }
                response.Data = exportRecs;
                response.Success = true;

            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }
            return response;
        }
        #endregion

        #region DuitNow AUTODEBIT FAVOURITE BILLER

        #region AUTODEBIT FAVOURITE BILLER

        /// <summary>
        /// Full favourite auto-debit biller list; null on a failed call or when Data has another
        /// type.
        /// </summary>
        public static IEnumerable<AutoDebitFavouriteBiller> GetAutoDebitFavBillers()
        {
            var comp = new AutodebitFavBillerComponent();
            var response = comp.GetRecordList();
            if (!response.Success)
            {
                logger.LogWarning(response.Message, MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                var items = response.Data as IEnumerable<AutoDebitFavouriteBiller>;
                if (items != null)
                    return items;
            }
            return null;
        }

        /// <summary>
        /// Null on failure, the new empty AutoDebitFavouriteBiller when Data has another type,
        /// otherwise the first item or null.
        /// </summary>
        public static AutoDebitFavouriteBiller GetAutoDebitFavBiller(string id)
        {
            var comp = new AutodebitFavBillerComponent();
            var rec = new AutoDebitFavouriteBiller();
            var response = comp.GetRecord(id);
            if (response.Success)
            {
                var items = response.Data as IEnumerable<AutoDebitFavouriteBiller>;
                if (items != null)
                {
                    rec = items.FirstOrDefault();
                }
                return rec;
            }
            else
            {
                logger.LogWarning(response.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }


        /// <summary>
        /// The audit key for auto-debit favourites is CreditorAccountNumber, not a debtor account.
        /// </summary>
        public static ApiResponse AddAutoDebitFavBiller(AutoDebitFavouriteBiller rec)
        {
            var response = new ApiResponse();

            var comp = new AutodebitFavBillerComponent();

            logger.LogDebug(String.Format("{0}", msgAddFavAutoDebit), MethodBase.GetCurrentMethod().Name);

            try
            {

                response = comp.AddRecord(rec);
                AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format("Add Favourite AutoDebit Biller record by '{0}'", Globals.UserId),
                    rec.CreditorAccountNumber, response.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;

            }

            return response;
        }

        /// <summary>
        /// The same add-or-update as AddOrUpdateDuitNowTransferFavBiller, but keyed on
        /// CreditorAccountNumber. The first match gets its Id copied onto rec, is marked
        /// RowStatusUpdated and is updated; no match adds rec. A null list makes Where throw, which
        /// the catch turns into the response message.
        /// </summary>
        public static ApiResponse AddOrUpdateAutoDebitFavBiller(AutoDebitFavouriteBiller rec)
        {
            var comp = new AutodebitFavBillerComponent();
            var response = new ApiResponse();

            logger.LogDebug(String.Format("{0}", msgAddUpdateFavAutoDebit), MethodBase.GetCurrentMethod().Name);

            try
            {
                var found = GetAutoDebitFavBillers().Where(c => c.CreditorAccountNumber.Equals(rec.CreditorAccountNumber)).FirstOrDefault();
                if (found == null)
                {
                    response = comp.AddRecord(rec);
                    AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format("Add Favourite AutoDebit Biller record by '{0}'", Globals.UserId),
                    rec.CreditorAccountNumber, response.Success ? msgOK : msgError);
                }
                else
                {
                    rec.Id = found.Id;
                    rec.RowStatus = Globals.RowStatusUpdated;
                    response = comp.UpdateRecord(rec);
                    AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format("Update Favourite AutoDebit Biller record by '{0}'", Globals.UserId),
                    rec.CreditorAccountNumber, response.Success ? msgOK : msgError);
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;

            }

            return response;
        }


        /// <summary>
        /// RowStatus is always forced to RowStatusUpdated; only the timestamp depends on
        /// updateDate.
        /// </summary>
        public static ApiResponse UpdateAutoDebitFavBiller(AutoDebitFavouriteBiller rec, bool updateDate = true)
        {
            var response = new ApiResponse();
            var comp = new AutodebitFavBillerComponent();
            logger.LogDebug(String.Format(msgUpdateFavAutoDebit), MethodBase.GetCurrentMethod().Name);
            try
            {
                if (updateDate) rec.UpdatedDate = DateTime.Now;
                rec.RowStatus = Globals.RowStatusUpdated;

                response = comp.UpdateRecord(rec);
                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format("Update Favourite AutoDebit Biller record by '{0}'", Globals.UserId),
                    rec.CreditorAccountNumber, response.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Soft delete sets UpdatedDate and RowStatusDeleted and updates; hard delete removes the
        /// row by Id.
        /// </summary>
        public static ApiResponse DeleteAutoDebitFavBiller(AutoDebitFavouriteBiller rec, bool softdelete = false)
        {
            var response = new ApiResponse();

            logger.LogInfo(String.Format(msgDeleteFavAutoDebit + rec.Id.ToString()), MethodBase.GetCurrentMethod().Name);
            try
            {
                var comp = new AutodebitFavBillerComponent();
                if (softdelete)
                {
                    rec.UpdatedDate = DateTime.Now;
                    rec.RowStatus = Globals.RowStatusDeleted;
                    response = comp.UpdateRecord(rec);
                }
                else
                {
                    response = comp.DeleteRecord(rec.Id.ToString());
                }

                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format("Delete Favourite AutoDebit Biller record by '{0}'", Globals.UserId),
                    rec.CreditorAccountNumber, response.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;

        }


        /// <summary>
        /// Deletion by account number is done entirely by the component's DeleteRecordByAccNo; the
        /// audit key records the account number.
        /// </summary>
        public static ApiResponse DeleteAutoDebitFavBillerByAccountNo(string accNo, bool softdelete = true)
        {
            var response = new ApiResponse();

            logger.LogInfo(String.Format(msgDeleteFavAutoDebit + accNo), MethodBase.GetCurrentMethod().Name);
            try
            {
                var comp = new AutodebitFavBillerComponent();
                response = comp.DeleteRecordByAccNo(accNo);
                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format("Delete Favourite AutoDebit Biller record by '{0}'", Globals.UserId),
                    string.Format("Account Number {0}", accNo), response.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        #endregion

        #endregion

        /// <summary>
        /// Fixed list of payee id types for transfers, each Description formatted as "CODE - text",
        /// for example "ACCT - Account Number". These six codes are the ones GetIdTypeMaxLength
        /// recognises.
        /// </summary>
        public static List<PaymentToType> GetPaymentToTypes()
        {
            var types = new List<PaymentToType>();
            types.Add(new PaymentToType { Id = 1, PaymentCode = "ACCT", Description = string.Format("{0} - Account Number", "ACCT") });
            types.Add(new PaymentToType { Id = 2, PaymentCode = "NRIC", Description = string.Format("{0} - National Registration IC Number", "NRIC") });
            types.Add(new PaymentToType { Id = 3, PaymentCode = "PSPT", Description = string.Format("{0} - Passport Number", "PSPT") });
            types.Add(new PaymentToType { Id = 4, PaymentCode = "BREG", Description = string.Format("{0} - Business Registration Number", "BREG") });
            types.Add(new PaymentToType { Id = 5, PaymentCode = "MBNO", Description = string.Format("{0} - Mobile Number", "MBNO") });
            types.Add(new PaymentToType { Id = 6, PaymentCode = "ARMN", Description = string.Format("{0} - Army Number", "ARMN") });
            return types;
        }

        /// <summary>
        /// Only MYR is offered; the consent and auto-debit exports also write MYR regardless of the
        /// record.
        /// </summary>
        public static IEnumerable<Currency> GetCurrencies()
        {
            var list = new List<Currency>();
            list.Add(new Currency { Id = 1, Code = "MYR", Description = "MALAYSIAN RINGGIT" });
            return list;
        }

        /// <summary>
        /// Source type "02" gets an empty list. Any other value, including the default "00", gets
        /// the four validation types with codes "01" to "04", which GetIdTypeByValidIdType maps
        /// back to account id types.
        /// </summary>
        public static IEnumerable<ValidationIdType> GetValidationIdTypes(string sourceType = "00")
        {
            var types = new List<ValidationIdType>();
            if (sourceType.Equals("02")) return types;
            types.Add(new ValidationIdType { Id = 1, Code = "01", Description = "New IC No" });
            types.Add(new ValidationIdType { Id = 2, Code = "02", Description = "Army No/Police No" });
            types.Add(new ValidationIdType { Id = 3, Code = "03", Description = "Passport No" });
            types.Add(new ValidationIdType { Id = 4, Code = "04", Description = "Registration No" });
            return types;
        }

        /// <summary>
        /// filterMode is passed unchanged to the component, which decides what each value selects.
        /// Returns null on failure, like the other list readers.
        /// </summary>
        public static IEnumerable<PaymentCategory> GetPaymentCategories(int filterMode = 0)
        {
            var comp = new PaymentCategoryComponent();
            var response = comp.GetRecordList(filterMode);
            if (!response.Success)
            {
                logger.LogWarning(response.Message, MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                var items = response.Data as IEnumerable<PaymentCategory>;
                if (items != null)
                    return items;
            }
            return null;
        }


        /// <summary>
        /// The two source-type codes "01" and "02" are the values the consent export, GetBankName
        /// and GetDuitNowId test for.
        /// </summary>
        public static List<ConsentSourceType> GetConsentSourceTypes()
        {
            var types = new List<ConsentSourceType>();
            types.Add(new ConsentSourceType { Id = 1, Code = "01", Description = "Consent via Crediting Agent" });
            types.Add(new ConsentSourceType { Id = 1, Code = "02", Description = "Consent via Debiting Agent" });
            return types;
        }

        /// <summary>
        /// Frequency codes "01" to "06"; the chosen code is written unchanged into the consent
        /// export's PaymentFrequencyMode column.
        /// </summary>
        public static List<PaymentFrequencyMode> GetPaymentFrequencyModes()
        {
            var types = new List<PaymentFrequencyMode>();
            types.Add(new PaymentFrequencyMode { Id = 1, Code = "01", Description = "Unlimited" });
            types.Add(new PaymentFrequencyMode { Id = 2, Code = "02", Description = "Daily" });
            types.Add(new PaymentFrequencyMode { Id = 3, Code = "03", Description = "Weekly" });
            types.Add(new PaymentFrequencyMode { Id = 4, Code = "04", Description = "Monthly" });
            types.Add(new PaymentFrequencyMode { Id = 5, Code = "05", Description = "Quarterly" });
            types.Add(new PaymentFrequencyMode { Id = 6, Code = "06", Description = "Yearly" });
            return types;
        }

        /// <summary>
        /// For source "02" only ACCT is offered, which fits the consent export filling a proxy id
        /// only for source "01". Other sources get all six types.
        /// </summary>
        public static List<PaymentToType> GetDebitFromUserTypes(string sourceType)
        {
            var types = new List<PaymentToType>();
            types.Add(new PaymentToType { Id = 1, PaymentCode = "ACCT", Description = "Account Number" });
            if (sourceType.Equals("02")) return types;
            types.Add(new PaymentToType { Id = 2, PaymentCode = "NRIC", Description = "National Registration IC Number" });
            types.Add(new PaymentToType { Id = 3, PaymentCode = "PSPT", Description = "Passport Number" });
            types.Add(new PaymentToType { Id = 4, PaymentCode = "BREG", Description = "Business Registration Number" });
            types.Add(new PaymentToType { Id = 5, PaymentCode = "MBNO", Description = "Mobile Number" });
            types.Add(new PaymentToType { Id = 6, PaymentCode = "ARMN", Description = "Army Number" });
            return types;
        }

        /// <summary>
        /// BREG is added first so that it is the only choice for source "02"; other sources then
        /// get NRIC, PSPT and ARMN after it, so the list is not in Id order.
        /// </summary>
        public static List<PaymentToType> GetDebitFromIdTypes(string sourceType)
        {
            var types = new List<PaymentToType>();
            types.Add(new PaymentToType { Id = 4, PaymentCode = "BREG", Description = "Business Registration Number" });
            if (sourceType.Equals("02")) return types;
            types.Add(new PaymentToType { Id = 2, PaymentCode = "NRIC", Description = "National Registration IC Number" });
            types.Add(new PaymentToType { Id = 3, PaymentCode = "PSPT", Description = "Passport Number" });
            types.Add(new PaymentToType { Id = 6, PaymentCode = "ARMN", Description = "Army Number" });
            return types;
        }

        /// <summary>
        /// The three account types are always returned; PRXY is appended only when isAutoDebit is
        /// true.
        /// </summary>
        public static List<BankAccountType> GetBankAccountTypes(string sourceType, string paymentType, bool isAutoDebit = false)
        {
            var types = new List<BankAccountType>();
            types.Add(new BankAccountType { Id = 1, Code = "CACC", Description = "Current" });
            types.Add(new BankAccountType { Id = 2, Code = "SVGC", Description = "Savings" });
            types.Add(new BankAccountType { Id = 3, Code = "CCRD", Description = "Credit Card" });
            if (isAutoDebit)
            {
                types.Add(new BankAccountType { Id = 3, Code = "PRXY", Description = "Proxy" });
            }
            return types;
        }

        /// <summary>
        /// Empty for source "02"; otherwise BREG is the only creditor id type.
        /// </summary>
        public static List<PaymentToType> GetCreditorIdTypes(string sourceType)
        {
            var types = new List<PaymentToType>();
            if (sourceType.Equals("02")) return types;
            types.Add(new PaymentToType { Id = 4, PaymentCode = "BREG", Description = "Business Registration Number" });
            return types;
        }


        /// <summary>
        /// Validation codes "00" to "03"; the chosen code is written unchanged into the consent
        /// export.
        /// </summary>
        public static List<FirstPartyPaymentValidationType> GetFirstPartyPaymentValidationTypes()
        {
            var types = new List<FirstPartyPaymentValidationType>();
            types.Add(new FirstPartyPaymentValidationType { Id = 1, Code = "00", Description = "No Check Required" });
            types.Add(new FirstPartyPaymentValidationType { Id = 2, Code = "01", Description = "Debtor Name Check" });
            types.Add(new FirstPartyPaymentValidationType { Id = 3, Code = "02", Description = "Debtor Identification Check (NRIC, Passport etc…)" });
            types.Add(new FirstPartyPaymentValidationType { Id = 4, Code = "03", Description = "Debtor Name and Identification Check" });
            return types;
        }

        /// <summary>
        /// Stores a caller-built AuditLog as it is; unlike the other overload it fills in no
        /// fields. Errors are logged and returned on the response rather than thrown.
        /// </summary>
        public static ApiResponse AddAuditLog(AuditLog _rec)
        {

            var comp = new AuditComponent();
            var response = new ApiResponse();

            logger.LogDebug(string.Format(msgAddAuditLog), MethodBase.GetCurrentMethod().Name);

            try
            {
                response = comp.AddAuditLog(_rec);

            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;

            }
            return response;
        }

        /// <summary>
        /// Builds the AuditLog here: UserId is the username argument, while CreatedBy is always
        /// Globals.UserId and CreatedDate is local DateTime.Now. Every helper in this class passes
        /// Globals.UserId as username, so both fields match for them. Exceptions are logged and put
        /// on the returned response rather than thrown, and those helpers ignore the return value,
        /// so a failed audit write never changes their outcome.
        /// </summary>
        public static ApiResponse AddAuditLog(string username, string module, string action, string description = "", string recordkey = "", string result = "")
        {

            var comp = new AuditComponent();
            var response = new ApiResponse();
            

            try
            {
                AuditLog auData = new AuditLog
                {
                    UserId = username,
                    Action = action,
                    Module = module,
                    Description = description,
                    RecordKey = recordkey,
                    Result = result,
                    CreatedBy = Globals.UserId,
                    CreatedDate = DateTime.Now
                };
                response = comp.AddAuditLog(auData);

            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                response.Message = ex.Message;

            }
            return response;
        }

        /// <summary>
        /// Maximum id length per payee type, for example NRIC 12 and ACCT 34. Any other code,
        /// including null, which switch sends to default, returns -1, so callers must test for -1
        /// before using the value as a limit.
        /// </summary>
        public static int GetIdTypeMaxLength(string accType)
        {

            switch (accType)
            {
                case "ACCT":
                    return 34;
                case "NRIC":
                    return 12;
                case "PSPT":
                    return 20;
                case "BREG":
                    return 50;
                case "MBNO":
                    return 21;
                case "ARMN":
                    return 20;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Maps validation id type codes from GetValidationIdTypes to account id types: "01" gives
        /// NRIC, "02" ARMN and "03" PSPT. "04" and any other code give an empty string.
        /// </summary>
        public static string GetIdTypeByValidIdType(string code)
        {
            switch (code)
            {
                case "01":
                    return "NRIC";
                case "03":
                    return "PSPT";
                case "02":
                    return "ARMN";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Decrypt Payment File
        /// </summary>
        /// <param name="encryptedpaymentfile"></param>
        /// <returns>0 - success</returns>

        public static int DecryptPaymentFile(string encryptedpaymentfile, out string[] lines)
        {
            // Decrypts with the gpg executable found at Globals.GPGPath, joined by plain
            // concatenation, so that setting must end with a path separator. Output goes to the
            // fixed file tmp.out in the current working directory, which every call shares. lines
            // starts as an empty array and stays empty if no output file appears. The status from
            // Utility.GPGDecryptFile is returned unchanged; the documentation above names 0 as
            // success.
            lines = new string[0];
            var gpgPath = Globals.GPGPath + "gpg.exe";

            //Test if file exist and valid for decryption
            var message = "";
            var status = Utility.GPGDecryptFile(gpgPath, encryptedpaymentfile, "tmp.out", "mygiro_normal", Globals.GPGDKey, out message);
            // A non-zero status only changes the log level; it does not stop the steps below.
            if (status != 0)
            {
                logger.LogWarning(message, MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                logger.LogDebug(message, MethodBase.GetCurrentMethod().Name);
            }

            // tmp.out is checked independently of the status. It is deleted right after reading,
            // so the next call does not find this call's output.
            if (File.Exists("tmp.out"))
            {
                lines = File.ReadAllLines("tmp.out");
                File.Delete("tmp.out");
            }

            // The audit entry is written on every call, whether decryption succeeded or not, with
            // an empty result.
            AddAuditLog(Globals.UserId, ModuleName, "Decrypt", string.Format(Constants.msgDecrypt, encryptedpaymentfile), "", "");

            return status;
        }


        /// <summary>
        /// Single-consent form of the export's debiting-agent rule: source "02" gets the fixed
        /// agent code, non-ACCT debtors an empty string, and ACCT debtors their DebitingAgentBIC.
        /// </summary>
        public static string GetBankName(Consent item)
        {
            if (item.ConsentSourceType.Equals("02"))
                return "BOTKMYKX"; else
            if (!item.DebitFromUser.Equals("ACCT")) return "";
            return item.DebitingAgentBIC;
        }

        /// <summary>
        /// Single-consent form of the export's proxy-id rule: with source "01", PSPT returns id
        /// plus country, other non-ACCT types return the id, and everything else returns an empty
        /// string.
        /// </summary>
        public static string GetDuitNowId(Consent item)
        {
            if (item.ConsentSourceType.Equals("01") && item.DebitFromUser.Equals("PSPT"))
                return item.DebtorAccountIdUser + item.CountryIssuance; else
            if (item.ConsentSourceType.Equals("01") && !item.DebitFromUser.Equals("ACCT"))
                return item.DebtorAccountIdUser;
            return "";

        }
        /// <summary>
        /// Only PSPT ids get the country code appended, for example ("PSPT", "A1234567", "MY")
        /// gives "A1234567MY"; any other type returns accNo unchanged.
        /// </summary>
        public static string FormatDuitNowId(string paymentType, string accNo, string countryCode) {
            if (!paymentType.Equals("PSPT")) return accNo;
            return string.Format("{0}{1}", accNo, countryCode);
        }

        /// <summary>
        /// Strips the country code from a PSPT id, undoing FormatDuitNowId: ("PSPT", "A1234567MY",
        /// "MY") gives "A1234567". Replace removes every occurrence of the code, wherever it
        /// appears in the id. Other types, or an empty or null code, return accNo unchanged.
        /// </summary>
        public static string FilterDuitNowId(string paymentType, string accNo, string countryCode)
        {
            if (!paymentType.Equals("PSPT")) return accNo;
            if (string.IsNullOrEmpty(countryCode)) return accNo;
            accNo = accNo.Replace(countryCode, "");
            return accNo;
        }

        /// <summary>
        /// Turns account id types into the two-digit codes written by the consent export: NRIC
        /// gives "01", ARMN "02", PSPT "03" and BREG "04". ACCT, MBNO and unknown values give an
        /// empty code. This is the reverse of GetIdTypeByValidIdType for "01" to "03", which has no
        /// BREG case for "04".
        /// </summary>
        public static string ConvertAccIdType(string accIdType)
        {
            switch (accIdType)
            {
                case "NRIC":
                    return "01";
                case "ARMN":
                    return "02";
                case "PSPT":
                    return "03";
                case "BREG":
                    return "04";
                default:
                    return "";
            }
        }

    }
}
