/*
 * Wraps the JomPay biller, favourite biller and payment data components in static methods. These
 * methods read records, write or delete them, log the call and record an audit entry. Every write
 * builds a fresh component, calls it, then audits the outcome as OK or Error, using Globals.UserId
 * as the actor. Any exception in the write or audit is caught and its message is copied into the
 * returned ApiResponse. The same class also builds the fixed-width payment export text and parses
 * such text back after GPG decryption. The header, detail and email line lengths it writes (119,
 * 127 and 302) are the exact lengths the parser demands, so the two must change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.IO;

using BRIROREN.Common.Interface;
using PaymentConversionTool;

namespace BRIROREN.Jompay.Data
{
    /// <summary>
    /// Stateless static helper; each call creates its own component, so nothing is cached or shared
    /// between calls apart from the logger and Globals.
    /// </summary>
    public class JompayHelper
    {
        /// <summary>
        /// One logger for the class, keyed by the declaring type; each log call also passes the
        /// calling method's name.
        /// </summary>
        private static readonly ILogger logger = new Logger(MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Written as the module of every audit entry this class creates.
        /// </summary>
        private const string ModuleName = "JomPayHelper";

        /// <summary>
        /// Audit result text used when the component reports success; msgError is used otherwise.
        /// </summary>
        private const string msgOK = "OK";
        private const string msgError = "Error";

        /// <summary>
        /// Debug messages logged at the start of the matching write methods; the delete messages
        /// have the record id or biller code appended.
        /// </summary>
        private const string msgAddBiller = "Add Biller record."; 
        private const string msgAddFavBiller = "Add Favourite Biller record."; 
        private const string msgAddUpdFavBiller = "Add/Update Favourite Biller record."; 
        private const string msgDeleteBiller = "Delete Biller record. ";
        private const string msgUpdFavBiller = "Update Favourite Biller record.";
        private const string msgDeleteFavBiller = "Delete favourite biller record. ";
        private const string msgAddAuditLog = "Add audit log.";

        #region Biller Registration

        /// <summary>
        /// Returns every biller, or null when the component fails or its Data is not a biller
        /// sequence; callers must check for null before enumerating.
        /// </summary>
        public static IEnumerable<JompayBiller> GetBiller()
        {
            JompayBillerComponent component = new JompayBillerComponent();

            ApiResponse response = component.GetRecordList();
            if (!response.Success)
            {
                logger.LogWarning(response.Message, MethodInfo.GetCurrentMethod().Name);
            }
            else
            {
                // The `as` cast yields null for any other Data type, which falls through to the
                // null return below.
                IEnumerable<JompayBiller> rec = response.Data as IEnumerable<JompayBiller>;
                if (rec != null) return rec;
            }

            return null;
        }

        /// <summary>
        /// Returns the first biller for the id, null if the component fails, or a new empty
        /// JompayBiller if Data is not a biller sequence. An empty sequence gives null through
        /// FirstOrDefault.
        /// </summary>
        public static JompayBiller GetBiller(string _id)
        {
            JompayBillerComponent component = new JompayBillerComponent();
            JompayBiller rec = new JompayBiller();

            ApiResponse response = component.GetRecord(_id);
            if (response.Success)
            {
                IEnumerable<JompayBiller> rec_list = response.Data as IEnumerable<JompayBiller>;
                if (rec_list != null)
                {
                    rec = rec_list.FirstOrDefault();
                }
                return rec;
            }
            else
            {
                logger.LogWarning(response.Message, MethodInfo.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// Adds a biller and audits the result keyed by BillerCode; on an exception the response
        /// keeps the exception text in Message.
        /// </summary>
        public static ApiResponse AddBiller(JompayBiller _rec)
        {
            JompayBillerComponent component = new JompayBillerComponent();
            ApiResponse response = new ApiResponse();

            logger.LogDebug(string.Format(msgAddBiller), MethodInfo.GetCurrentMethod().Name);
            try
            {
                response = component.AddRecord(_rec);
                // The audit is written after the add whether it succeeded or not, and its own
                // ApiResponse is discarded, so an audit failure never changes what this method
                // returns.
                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format("Add Biller record by '{0}'", Globals.UserId), _rec.BillerCode, (response.Success ? msgOK : msgError));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Saves the biller; with updateDate left true, UpdatedDate is stamped with local now
        /// before saving, while false keeps whatever the caller set.
        /// </summary>
        public static ApiResponse UpdateBiller(JompayBiller _rec, bool updateDate = true)
        {
            JompayBillerComponent component = new JompayBillerComponent();
            ApiResponse response = new ApiResponse();

            logger.LogDebug(string.Format("Update Biller record."), MethodInfo.GetCurrentMethod().Name);
            try
            {
                if (updateDate) _rec.UpdatedDate = DateTime.Now;
                response = component.UpdateRecord(_rec);
                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format("Update Biller record by '{0}'", Globals.UserId), _rec.BillerCode, (response.Success ? msgOK : msgError));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// With softdelete the row is kept: it is stamped, marked Globals.RowStatusDeleted and
        /// saved through UpdateRecord. Otherwise the component deletes it by its Id as a string.
        /// </summary>
        public static ApiResponse DeleteBiller(JompayBiller _rec, bool softdelete = false)
        {
            ApiResponse response = new ApiResponse();

            // Reads _rec.Id before the try block, so a null _rec throws here rather than being
            // turned into a response message.
            logger.LogInfo(string.Format(msgDeleteBiller + _rec.Id.ToString()), MethodInfo.GetCurrentMethod().Name);
            try
            {
                JompayBillerComponent component = new JompayBillerComponent();

                if (softdelete)
                {
                    _rec.UpdatedDate = DateTime.Now;
                    _rec.RowStatus = Globals.RowStatusDeleted;
                    response = component.UpdateRecord(_rec);
                }
                else
                {
                    response = component.DeleteRecord(_rec.Id.ToString());
                }
                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format("Delete Biller record by '{0}'", Globals.UserId), _rec.BillerCode, (response.Success ? msgOK : msgError));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        #endregion


        #region Favourite Biller

        /// <summary>
        /// Same contract as GetBiller(): the full favourite biller list, or null on failure or an
        /// unexpected Data type.
        /// </summary>
        public static IEnumerable<JompayFavouriteBiller> GetFavBiller()
        {
            JompayFavouriteBillerComponent component = new JompayFavouriteBillerComponent();

            ApiResponse response = component.GetRecordList();
            if (!response.Success)
            {
                logger.LogWarning(response.Message, MethodInfo.GetCurrentMethod().Name);
            }
            else
            {
                IEnumerable<JompayFavouriteBiller> rec = response.Data as IEnumerable<JompayFavouriteBiller>;
                if (rec != null) return rec;
            }

            return null;
        }

        /// <summary>
        /// Returns null on component failure, a new empty record if Data is not a sequence,
        /// otherwise the first match or null when none match.
        /// </summary>
        public static JompayFavouriteBiller GetFavBiller(string _id)
        {
            JompayFavouriteBillerComponent component = new JompayFavouriteBillerComponent();
            JompayFavouriteBiller rec = new JompayFavouriteBiller();

            ApiResponse response = component.GetRecord(_id);
            if (response.Success)
            {
                IEnumerable<JompayFavouriteBiller> rec_list = response.Data as IEnumerable<JompayFavouriteBiller>;
                if (rec_list != null)
                {
                    rec = rec_list.FirstOrDefault();
                }
                return rec;
            }
            else
            {
                logger.LogWarning(response.Message, MethodInfo.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// Inserts a favourite biller unconditionally; AddUpdFavBiller is the variant that first
        /// checks for an existing match.
        /// </summary>
        public static ApiResponse AddFavBiller(JompayFavouriteBiller _rec)
        {
            JompayFavouriteBillerComponent component = new JompayFavouriteBillerComponent();
            ApiResponse response = new ApiResponse();

            logger.LogDebug(string.Format(msgAddFavBiller), MethodInfo.GetCurrentMethod().Name);
            try
            {
                response = component.AddRecord(_rec);
                AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format("Add Favourite Biller record by '{0}'", Globals.UserId), _rec.BillerCode, (response.Success ? msgOK : msgError));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Upsert keyed on BillerCode plus RRN1: the whole favourite list is loaded and searched in
        /// memory for a row with both values equal.
        /// </summary>
        public static ApiResponse AddUpdFavBiller(JompayFavouriteBiller _rec)
        {
            JompayFavouriteBillerComponent component = new JompayFavouriteBillerComponent();
            ApiResponse response = new ApiResponse();
            logger.LogDebug(string.Format(msgAddUpdFavBiller), MethodInfo.GetCurrentMethod().Name);
            JompayFavouriteBiller rec;

            try
            {
                // If two stored rows share the same BillerCode and RRN1, only the first one found
                // is updated.
                rec = GetFavBiller().FirstOrDefault(c => c.BillerCode == _rec.BillerCode && c.RRN1 == _rec.RRN1);
                if (rec == null)
                {
                    response = component.AddRecord(_rec);
                    AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format("Add Favourite Biller record by '{0}'", Globals.UserId), _rec.BillerCode, (response.Success ? msgOK : msgError));
                }
                else
                {
                    // Copies the stored Id onto the incoming record so UpdateRecord overwrites the
                    // existing row instead of creating another.
                    _rec.Id = rec.Id;
                    response = component.UpdateRecord(_rec);
                    AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format("Add Favourite Biller record by '{0}'", Globals.UserId), _rec.BillerCode, (response.Success ? msgOK : msgError));
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Same stamping rule as UpdateBiller: updateDate true sets UpdatedDate to local now before
        /// the save.
        /// </summary>
        public static ApiResponse UpdateFavBiller(JompayFavouriteBiller _rec, bool updateDate = true)
        {
            JompayFavouriteBillerComponent component = new JompayFavouriteBillerComponent();
            ApiResponse response = new ApiResponse();

            logger.LogDebug(string.Format(msgUpdFavBiller), MethodInfo.GetCurrentMethod().Name);
            try
            {
                if (updateDate) _rec.UpdatedDate = DateTime.Now;
                response = component.UpdateRecord(_rec);
                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format("Update Favourite Biller record by '{0}'", Globals.UserId), _rec.BillerCode, (response.Success ? msgOK : msgError));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Soft delete marks the row deleted and saves it; a hard delete removes it by Id. The
        /// audit is keyed by BillerCode either way.
        /// </summary>
        public static ApiResponse DeleteFavBiller(JompayFavouriteBiller _rec, bool softdelete = false)
        {
            ApiResponse response = new ApiResponse();

            logger.LogInfo(string.Format(msgDeleteBiller + _rec.Id.ToString()), MethodInfo.GetCurrentMethod().Name);
            try
            {
                JompayFavouriteBillerComponent component = new JompayFavouriteBillerComponent();

                if (softdelete)
                {
                    _rec.UpdatedDate = DateTime.Now;
                    _rec.RowStatus = Globals.RowStatusDeleted;
                    response = component.UpdateRecord(_rec);
                }
                else
                {
                    response = component.DeleteRecord(_rec.Id.ToString());
                }
                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format("Delete Favourite Biller record by '{0}'", Globals.UserId), _rec.BillerCode, (response.Success ? msgOK : msgError));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Removes favourite rows by biller code in one component call, so every favourite under
        /// that code goes, whatever its RRN1.
        /// </summary>
        public static ApiResponse DeleteFavBillerByBillerCode(string _billerCode)
        {
            ApiResponse response = new ApiResponse();

            logger.LogInfo(string.Format(msgDeleteFavBiller + _billerCode), MethodInfo.GetCurrentMethod().Name);
            try
            {
                JompayFavouriteBillerComponent component = new JompayFavouriteBillerComponent();

                response = component.DeleteRecordByBillerCode(_billerCode);
                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format("Delete Payment record by '{0}'", Globals.UserId), string.Format("Id {0}", _billerCode), (response.Success ? msgOK : msgError));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Clears the whole favourite biller table through the component and records "ALL" as the
        /// audit key.
        /// </summary>
        public static ApiResponse DeleteAllFavBiller()
        {
            ApiResponse response = new ApiResponse();

            logger.LogInfo(string.Format("Delete Biller record. ALL"), MethodInfo.GetCurrentMethod().Name);
            try
            {
                JompayFavouriteBillerComponent component = new JompayFavouriteBillerComponent();

                response = component.DeleteAllRecord();
                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format("Delete Favourite Biller record by '{0}'", Globals.UserId), "ALL", (response.Success ? msgOK : msgError));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        #endregion


        #region Payment Table 

        /// <summary>
        /// Unlike GetBiller(), this returns an empty list rather than null when the component fails
        /// or Data is not a payment sequence, so callers can enumerate it directly.
        /// </summary>
        public static IEnumerable<JompayPayment> GetPayment()
        {
            JompayPaymentComponent component = new JompayPaymentComponent();

            IEnumerable<JompayPayment> rec = new List<JompayPayment>();

            ApiResponse response = component.GetRecordList();
            if (!response.Success)
            {
                logger.LogWarning(response.Message, MethodInfo.GetCurrentMethod().Name);
            }
            else
            {
                IEnumerable<JompayPayment> rec_list = response.Data as IEnumerable<JompayPayment>;
                if (rec_list != null) return rec_list;
            }

            return rec;
        }

        /// <summary>
        /// Same lookup rules as GetBiller(string): null on failure, an empty new record for an
        /// unexpected Data type, otherwise the first item or null.
        /// </summary>
        public static JompayPayment GetPayment(string _id)
        {
            JompayPaymentComponent component = new JompayPaymentComponent();
            JompayPayment rec = new JompayPayment();

            ApiResponse response = component.GetRecord(_id);
            if (response.Success)
            {
                IEnumerable<JompayPayment> rec_list = response.Data as IEnumerable<JompayPayment>;
                if (rec_list != null)
                {
                    rec = rec_list.FirstOrDefault();
                }
                return rec;
            }
            else
            {
                logger.LogWarning(response.Message, MethodInfo.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// Returns the count the component reports for the biller code, or -1 when the call fails
        /// or Data is not a boxed int, so -1 and 0 mean different things.
        /// </summary>
        public static int GetBillerCount(string BillerCode)
        {
            int result = -1;

            JompayPaymentComponent component = new JompayPaymentComponent();
            ApiResponse response = component.GetBillerCount(BillerCode);
            if (!response.Success)
            {
                logger.LogWarning(response.Message, MethodInfo.GetCurrentMethod().Name);
            }
            else
            {
                if (response.Data is int) return (int)response.Data;
            }
            return result;
        }

        /// <summary>
        /// Adds one payment; the audit key combines Id, BillerCode and Amount formatted with two
        /// decimals.
        /// </summary>
        public static ApiResponse AddPayment(JompayPayment _rec)
        {
            JompayPaymentComponent component = new JompayPaymentComponent();
            ApiResponse response = new ApiResponse();

            logger.LogDebug(string.Format("Add payment record."), MethodInfo.GetCurrentMethod().Name);
            try
            {
                response = component.AddRecord(_rec);
                // Amount.Value is read for the audit text, so the payment must carry an amount
                // here.
                AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format("Add Payment record by '{0}'", Globals.UserId), string.Format("Id {0}, Biller '{1}'. Amount '{2}'.", _rec.Id, _rec.BillerCode, _rec.Amount.Value.ToString("N2")), (response.Success ? msgOK : msgError));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Saves one payment, stamping UpdatedDate when updateDate is true, and audits with the
        /// same Id/Biller/Amount key as AddPayment.
        /// </summary>
        public static ApiResponse UpdateBPayment(JompayPayment _rec, bool updateDate = true)
        {
            JompayPaymentComponent component = new JompayPaymentComponent();
            ApiResponse response = new ApiResponse();

            try
            {
                if (updateDate) _rec.UpdatedDate = DateTime.Now;
                response = component.UpdateRecord(_rec);
                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format("Update Payment record by '{0}'", Globals.UserId), string.Format("id {0}, Biller '{1}'. Amount '{2}'.", _rec.Id, _rec.BillerCode, _rec.Amount.Value.ToString("N2")), (response.Success ? msgOK : msgError));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Passes the record and updateName flag to the component's status update, which works from
        /// the record's BillerCode, BillerName and RowStatus; those three values form the audit
        /// key.
        /// </summary>
        public static ApiResponse UpdateAllPaymentStatus(JompayPayment _rec, bool updateName = false)
        {
            JompayPaymentComponent component = new JompayPaymentComponent();
            ApiResponse response = new ApiResponse();

            try
            {
                response = component.UpdateRecordStatus(_rec, updateName);
                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format("Update Payment record status by '{0}'", Globals.UserId), string.Format("Biller Code '{0}'. Biller Name '{1}'. Status '{2}'.", _rec.BillerCode, _rec.BillerName, _rec.RowStatus), (response.Success ? msgOK : msgError));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Renames the paying company on stored payments. All payments are loaded, the ones whose
        /// FromName equals the old name are chosen, and their ids go to the component as one comma
        /// list. Without IncludeExported, rows that already have an ExportDate are left alone.
        /// </summary>
        public static ApiResponse UpdateAllPaymentCompany(string _oldcompanyname, string _companyname, string _acctnbr, 
            bool IncludeExported = false)
        {
            JompayPaymentComponent component = new JompayPaymentComponent();
            ApiResponse response = new ApiResponse();
            
            try
            {
                response = component.GetRecordList();
                // When the list cannot be read, or is empty, the GetRecordList response is
                // returned as it is and no audit entry is written.
                if (response.Success)
                {
                    IEnumerable<JompayPayment> rec = response.Data as IEnumerable<JompayPayment>;
                    if (rec != null && rec.Count() > 0)
                    {
                        string strids = "";
                        if (IncludeExported)
                        {
                            List<int> ids = rec.Where(c => c.FromName == _oldcompanyname).Select(a => a.Id).ToList();
                            // For example, matching ids 4, 9 and 12 give "4,9,12".
                            strids = string.Join(",", ids);
                        }
                        else
                        {
                            List<int> ids = rec.Where(c => c.FromName == _oldcompanyname && !c.ExportDate.HasValue).Select(a => a.Id).ToList();
                            strids = string.Join(",", ids);
                        }

                        // Template record carrying only the new account number, name and update
                        // stamp; the component applies it to every id in the list.
                        JompayPayment _rec = new JompayPayment() { FromAccount = _acctnbr, FromName = _companyname };
                        _rec.UpdatedBy = Globals.UserId;
                        _rec.UpdatedDate = DateTime.Now;
                        response = component.UpdateCompanyName(strids, _rec);
                        AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format("Update Payment record company name to '{0}'", Globals.UserId), _companyname, (response.Success ? msgOK : msgError));
                    }
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Single-payment delete with the same soft or hard choice as DeleteBiller; the audit text
        /// reads Amount.Value, so the amount must be set.
        /// </summary>
        public static ApiResponse DeletePayment(JompayPayment _rec, bool softdelete = false)
        {
            ApiResponse response = new ApiResponse();

            logger.LogInfo(string.Format("Delete payment record. " + _rec.Id.ToString()), MethodInfo.GetCurrentMethod().Name);
            try
            {
                JompayPaymentComponent component = new JompayPaymentComponent();

                if (softdelete)
                {
                    _rec.UpdatedDate = DateTime.Now;
                    _rec.RowStatus = Globals.RowStatusDeleted;
                    response = component.UpdateRecord(_rec);
                }
                else
                {
                    response = component.DeleteRecord(_rec.Id.ToString());
                }
                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format("Delete Payment record by '{0}'", Globals.UserId), string.Format("Id {0}, Biller '{1}'. Amount '{2}'.", _rec.Id, _rec.BillerCode, _rec.Amount.Value.ToString("N2")), (response.Success ? msgOK : msgError));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Deletes several payments in one call; _recids is the comma-separated id text that is
        /// passed straight to the component and used as the audit key.
        /// </summary>
        public static ApiResponse DeletePayment(string _recids)
        {
            ApiResponse response = new ApiResponse();

            logger.LogInfo(string.Format("Delete payment record. " + _recids), MethodInfo.GetCurrentMethod().Name);
            try
            {
                JompayPaymentComponent component = new JompayPaymentComponent();

                response = component.DeleteRecordByIdList(_recids);
                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format("Delete Payment record by '{0}'", Globals.UserId), string.Format("Id {0}", _recids), (response.Success ? msgOK : msgError));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Removes every payment row through the component and writes one audit entry for the whole
        /// operation.
        /// </summary>
        public static ApiResponse DeleteAllPayment()
        {
            ApiResponse response = new ApiResponse();

            logger.LogInfo(string.Format("Delete ALL JomPay payment record."), MethodInfo.GetCurrentMethod().Name);
            try
            {
                JompayPaymentComponent component = new JompayPaymentComponent();

                response = component.DeleteAllRecord();
                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format("Delete Payment record by '{0}'", Globals.UserId), "Delete ALL payments.", (response.Success ? msgOK : msgError));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Builds the fixed-width export for one company. The first payload item is a comma list of
        /// exported ids, then the file text, then the file name, then the grand total with two
        /// decimals. Only active payments that are not on hold and whose FromName equals
        /// companyname are included. The header holds the count and total, so it is built after the
        /// detail loop and inserted at the front. A "9999999" trailer line is appended at the end.
        /// </summary>
        public static ApiResponse GenerateExportData(string acctno, string companyname, string companyemail, DateTime valuedate)
        {
            ApiResponse response = new ApiResponse() { Message = "Not implemented." };

            StringBuilder sb = new StringBuilder();
            List<string> payload = new List<string>();
            List<string> rec_ids = new List<string>();
            int count = 0;
            decimal amount = 0;

            string h1 = "01"; // Header 1
            string d1 = "02"; // Payment detail 1 - Mandatory for every payment record
            string d2 = "04"; // Payment detail 2 - Applicable if Payer provides email address
            string payidcode = "CR"; // Payment ID code (Payment Centre Reference No.)
            string srcmode = "8"; // Source of mode - fix value = ‘8’–Software File Upload
            // Run of blanks used as reserved filler. The detail layout places the amount at offset
            // 46 and totals 127 characters, which needs 33 blanks here; the header uses the first
            // 30 and the detail line also uses the first 15.
            string rsv = "                                 ";

            logger.LogDebug(string.Format("Generate Jompay export data."), MethodInfo.GetCurrentMethod().Name);
            try
            {
                IEnumerable<JompayPayment> allrec = GetPayment().Where(c => c.RowStatus == Globals.RowStatusActive && !c.IsOnHold && c.FromName == companyname );
                foreach (JompayPayment rec in allrec)
                {
                    // Detail line: "02", "CR", "8", biller code padded to 8, filler, amount in
                    // cents padded to 10, 15 blanks, RRN1 and RRN2 padded to 20 each, a literal
                    // "1", then biller name padded to 15. Each field is cut or padded to its exact
                    // width.
                    string line1 = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}1{9}",
                        d1, payidcode, srcmode, PadBlanks(rec.BillerCode, 8, true), rsv, FormatDecimal0(rec.Amount), rsv.Substring(0, 15), 
                        PadBlanks(rec.RRN1, 20, true), PadBlanks(rec.RRN2, 20, true), PadBlanks(rec.BillerName, 15, true));
                    sb.AppendLine(line1);
                    // Every payment is followed by an "04" line holding the company email and the
                    // recipient email, each padded or cut to 150.
                    string line2 = string.Format("{0}{1}{2}", d2, PadBlanks(companyemail, 150, true), PadBlanks(rec.ReceipientEmail, 150, true));
                    sb.AppendLine(line2);
                    count++;
                    // The running total uses the unrounded amounts, and the same total is scaled
                    // to cents for the header.
                    amount += rec.Amount.Value;
                    rec_ids.Add(rec.Id.ToString());
                }

                // Header: "01", account number zero-padded on the left to 10, company name padded
                // to 50, value date as yyyyMMdd, count as 6 digits, total in cents as 13 digits
                // and 30 blanks. Its own "\r\n" ends the line because Insert adds no terminator.
                string header = string.Format("{0}{1}{2}{3}{4}{5}{6}\r\n",
                    h1, PadZero(acctno, 10, false), PadBlanks(companyname, 50, true), valuedate.ToString("yyyyMMdd"), FormatInteger0(count, 6), FormatDecimal0(amount, 13), rsv.Substring(0, 30));
                sb.Insert(0, header);

                string ender = string.Format("9999999");
                sb.AppendLine(ender);

                payload.Add(string.Join(",", rec_ids));
                // Joining a single string gives back the text unchanged, so this item is the full
                // file content.
                payload.Add(string.Join(",", sb.ToString()));
                // The file name uses the current local time, not valuedate, so two exports in the
                // same second get the same name.
                payload.Add(GetJompayFilename(acctno, DateTime.Now));
                payload.Add(amount.ToString("N2"));

                response.Data = payload;
                response.Success = true;
                AddAuditLog(Globals.UserId, ModuleName, "Export", string.Format("Generate Export Payment records"), "", "");
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Gives "JOM", the account number, an underscore, the timestamp as yyyyMMddHHmmss and
        /// ".txt"; for account "1234567890" this is JOM1234567890_ followed by 14 digits and .txt.
        /// </summary>
        public static string GetJompayFilename(string acctno, DateTime dt)
        {
            return string.Format("JOM{0}_{1}.txt", acctno, dt.ToString("yyyyMMddHHmmss"));
        }

        /// <summary>
        /// Converts an amount to whole cents with leading zeros; 12.50 becomes "1250" and is padded
        /// to "0000001250" at the default width. Null gives "00", padded to all zeros. A longer
        /// result is not cut.
        /// </summary>
        public static string FormatDecimal0(decimal? amount, int padlength = 10)
        {
            string result = "00";
            if (amount != null)
            {
                result = (amount.Value * 100).ToString("F0");
            }

            // The loop only adds zeros on the left, so the width is a minimum: 123456789.00 at
            // width 10 gives the 11-digit "12345678900".
            while (result.Length < padlength)
            {
                result = string.Format("0" + result);
            }

            return result;
        }

        /// <summary>
        /// Builds a custom format string with padlength zeros, so padlength 6 gives "{0:000000}"
        /// and 3 prints as "000003". A null number formats as an empty string, not as zeros.
        /// </summary>
        public static string FormatInteger0(int? number, int padlength = 10)
        {
            string fmt = "{0:";
            for (int i = 0; i < padlength; i++)
            {
                fmt += "0";
            }
            fmt += "}";

            string result = string.Format(fmt, number);
            return result;
        }

        /// <summary>
        /// Forces text to exactly padlength characters: longer text is cut from the right, and
        /// shorter text gets spaces after it (isTraling true) or before it. For example, "ABC" at
        /// width 8 gives "ABC" followed by five spaces.
        /// </summary>
        public static string PadBlanks(string text, int padlength, bool isTraling = true)
        {
            string result = text;

            // Dereferences text, so a null field throws here; export callers such as
            // GenerateExportData catch that and report it in Message.
            if (text.Length > padlength) return text.Substring(0, padlength);

            if (isTraling)
            {
                while (result.Length < padlength)
                {
                    result = result + " ";
                }
            }
            else
            {
                while (result.Length < padlength)
                {
                    result = " " + result;
                }
            }
            return result;
        }

        /// <summary>
        /// Zero-pads to at least padlength, on the left by default, and never cuts; "12345" at
        /// width 10 gives "0000012345", while an 11-character account stays 11 characters and
        /// shifts every later header field.
        /// </summary>
        public static string PadZero(string text, int padlength, bool isTraling = false)
        {
            string result = text;
            if (isTraling)
            {
                while (result.Length < padlength)
                {
                    result = string.Format(result + "0");
                }
            }
            else
            {
                while (result.Length < padlength)
                {
                    result = string.Format("0" + result);
                }
            }

            return result;
        }

        /// <summary>
        /// Parses export-format lines back into unsaved payment records and returns the header's
        /// company name and grand total. It also returns the first non-empty company email from an
        /// "04" line. The first line is always treated as the header whatever its record id. Lines
        /// starting "02" are read as detail lines together with the line after them. Any other
        /// record id, including the "99" of the trailer, is skipped.
        /// </summary>
        public static IEnumerable<JompayPayment> ParsePaymentLines(string[] lines, string ExportFileName, out string CompanyName, out string CompanyEmail, out decimal GrandAmount )
        {
            List<JompayPayment> listrec = new List<JompayPayment>();
            DateTime valuedate = DateTime.Now;
            DateTime createdon = DateTime.Now;
            CompanyName = "";
            CompanyEmail = "";
            GrandAmount = 0;

            int linenum = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                string recordid = "00";
                // Lines shorter than two characters get the id "00" and so match no branch after
                // the header.
                if (lines[i].Length >= 2) recordid = lines[i].Substring(0, 2);

                if ((++linenum) == 1)
                {
                    // Lines from ReadAllLines carry no terminator, so the header must be exactly
                    // the 119 characters GenerateExportData writes before its "\r\n".
                    if (lines[i].Length != 119) throw new Exception("Invalid payment file header.");

                    string h1 = lines[i].Substring(0, 2);
                    string ofi1 = lines[i].Substring(2, 10);
                    string comnm = lines[i].Substring(12, 50).Trim();
                    string yyyymmdd = lines[i].Substring(62, 8);
                    string countinstruction = lines[i].Substring(70, 6);
                    string amount = lines[i].Substring(76, 13);

                    CompanyName = comnm;
                    valuedate = DateTime.ParseExact(yyyymmdd, "yyyyMMdd", null);
                    // Amounts are stored in cents, so "0000000012550" gives 125.50.
                    GrandAmount = Convert.ToDecimal(amount) / 100;
                }
                else if (recordid == "02")
                {
                    if (lines[i].Length != 127) throw new Exception("Invalid payment detail at line " + (i + 1).ToString());

                    string d1 = lines[i].Substring(0, 2);
                    string payrefcode = lines[i].Substring(2, 2);
                    string srcmode = lines[i].Substring(4, 1);
                    string billercode = lines[i].Substring(5, 8).Trim();
                    // Offsets match the writer: amount at 46 for 10 digits, RRN1 at 71, RRN2 at 91
                    // and biller name at 112, with the constant "1" at 111 left unread.
                    string paidamount = lines[i].Substring(46, 10);
                    string RRN1 = lines[i].Substring(71, 20).Trim();
                    string RRN2 = lines[i].Substring(91, 20).Trim();
                    string billername = lines[i].Substring(112, 15).Trim();
                    
                    // Consumes the paired email line inside this iteration, so the loop will not
                    // visit it again and linenum is not advanced for it.
                    i++;
                    // The paired line must be exactly 302 characters whether or not it starts with
                    // "04".
                    if (lines[i].Length != 302) throw new Exception("Invalid payment detail at line " + (i + 1).ToString());

                    string d2 = lines[i].Substring(0, 2);
                    if (d2 == "04")
                    {
                        // Only the first non-empty company email is kept; the recipient email is
                        // read but not stored on the record.
                        if (string.IsNullOrEmpty(CompanyEmail)) CompanyEmail = lines[i].Substring(2, 150).Trim();
                        string emailsent = lines[i].Substring(152, 150);
                    }

                    // Id is the loop count rather than a file line number: with the header counted
                    // as 1, the details get Ids 2, 3, 4 and so on, because paired email lines are
                    // not counted.
                    JompayPayment rec = new JompayPayment()
                    {
                        Id = linenum,
                        BillerCode = billercode,
                        BillerName = billername,
                        Amount = Convert.ToDecimal(paidamount) / 100,
                        ValueDate = valuedate,
                        RRN1 = RRN1,
                        RRN2 = RRN2,
                        ExportFilename = ExportFileName,
                        CreatedBy = "BRIROREN FileImporter",
                        CreatedDate = createdon
                    };

                    listrec.Add(rec);
                }
                else if (recordid == "99")
                {
                }
            }

            return listrec;
        }

        /// <summary>
        /// Decrypts a payment file with gpg into "tmp.out" in the current working directory, reads
        /// its lines, deletes it and returns the tool's result code, with 0 meaning success. lines
        /// stays empty when no output file appears.
        /// </summary>
        public static int DecryptPaymentFile(string encryptedpaymentfile, out string[] lines)
        {
            lines = new string[0];
            // Plain concatenation, so Globals.GPGPath must end with a directory separator.
            string gpgpath = Globals.GPGPath + "gpg.exe";
            string error = "";
            int res = Utility.GPGDecryptFile(gpgpath, encryptedpaymentfile, "tmp.out",
                "mygiro_normal", Globals.GPGDKey, out error);
            // The tool's error text is logged as a warning only for a non-zero result; otherwise
            // it is logged at debug level.
            if (res != 0) logger.LogWarning(error, MethodInfo.GetCurrentMethod().Name);
            else logger.LogDebug(error, MethodInfo.GetCurrentMethod().Name);

            // Lines are read whenever the output file exists, even after a non-zero result, so
            // callers should check the returned code before using them.
            if (File.Exists("tmp.out"))
            {
                lines = File.ReadAllLines("tmp.out");
                File.Delete("tmp.out");
            }

            AddAuditLog(Globals.UserId, ModuleName, "Decrypt", string.Format("Generate Export Payment records"), "", "");
            return res;
        }

        #endregion

        #region AuditLog
        /// <summary>
        /// Stores a ready-made audit record; exceptions are logged and returned in Message instead
        /// of being thrown.
        /// </summary>
        public static ApiResponse AddAuditLog(AuditLog _rec)
        {
            Common.Data.AuditComponent component = new Common.Data.AuditComponent();
            ApiResponse response = new ApiResponse();

            logger.LogDebug(string.Format(msgAddAuditLog), MethodInfo.GetCurrentMethod().Name);
            try
            {
                response = component.AddAuditLog(_rec);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Builds and stores an audit record. UserId is the username passed in, while CreatedBy is
        /// always Globals.UserId, so the two can differ. Every write method in this class calls
        /// this overload after its data call and ignores the response.
        /// </summary>
        public static ApiResponse AddAuditLog(string username, string module, string action, string description = "", string recordkey = "", string result = "")
        {
            Common.Data.AuditComponent component = new Common.Data.AuditComponent();
            ApiResponse response = new ApiResponse();

            try
            {
                AuditLog _rec = new AuditLog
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
                response = component.AddAuditLog(_rec);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
                response.Message = ex.Message;
            }

            return response;
        }

        #endregion
        /// <summary>
        /// Joins payment ids with commas, such as 3, 7 and 9 into "3,7,9". Null or empty input
        /// gives an empty string, and the trailing comma left by the loop is removed.
        /// </summary>
        public static string BuildRecordIDCsv(IEnumerable<JompayPayment> ActiveRecord)
        {
            if (ActiveRecord == null || ActiveRecord.Count() == 0) return "";
            StringBuilder sb = new StringBuilder();
            foreach (JompayPayment r in ActiveRecord)
            {
                sb.Append(r.Id.ToString() + ",");
            }
            string res = sb.ToString();
            if( res.EndsWith(",") ) res = res.Substring(0,res.Length-1);
            return res;
        }
    }
}
