/*
 * Exports the active company's DuitNow transfers, consent registrations and AutoDebit payments to
 * bank files, one tab and one Export button for each kind. Each export asks a detail dialog for a
 * value date, fetches the records through RPPHelper, keeps those of Globals.ActiveCompany, checks
 * them, and asks a save dialog only for a target folder. The records are then split into chunks,
 * export data is generated for every chunk first, and each chunk is then saved as its own numbered
 * file. A file is written plain or through gpg encryption depending on the company profile, and
 * the chunk's records are marked exported in the database only after their file was written. The
 * messages from the chunks that got through are joined into one dialog.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using PaymentConversionTool.Common;
using BRIROREN.Common.Interface;
using BRIROREN.RPP.Data;
using System.IO;

namespace PaymentConversionTool
{
    public partial class frmRppExport : Form
    {
        /// <summary>
        /// A relative name, so the staging file is created in the process's current working
        /// directory; every encrypted export writes, hands to gpg and deletes this same file.
        /// </summary>
        private const string TmpFileName = "tmp.export";

	    /// <summary>
	    /// One logger shared by the class, typed by the declaring type found through reflection;
	    /// the catch blocks and the gpg stderr warning write to it.
	    /// </summary>
	    private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);

		public frmRppExport()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Retitles the window and the header label to match the selected tab; a tab that matches
        /// no branch leaves both texts unchanged.
        /// </summary>
        private void tabCtrlRppExport_Selected(object sender, TabControlEventArgs e)
        {
            if (tabCtrlRppExport.SelectedTab == tabRpp)
            {
                this.Text = "Export DuitNow Transfer Record";
                lblHeader.Text = "DuitNow Transfer Export";
            }
            else if (tabCtrlRppExport.SelectedTab == tabConsent)
            {
                this.Text = "Export Consent Registration Record";
                lblHeader.Text = "Consent Registration Export";
            }
            else if (tabCtrlRppExport.SelectedTab == tabAutodebit)
            {
                this.Text = "Export AutoDebit Payment Record";
                lblHeader.Text = "AutoDebit Payment Export";
            }
        }

        #region RPP Tabpage
        /// <summary>
        /// The folder is asked for once, before any data is generated, so a cancel there stops the
        /// export with nothing generated, written or marked.
        /// </summary>
        private void btnExportRpp_Click(object sender, EventArgs e)
        {
            try
            {
                // Taken once, so every chunk's file name carries the same timestamp and only the
                // file number differs between files.
                DateTime generateDate = DateTime.Now;
                DateTime valueDate = DateTime.Now;

                string payment_Currency = "";

                frmRppExportDetail frmEx = new frmRppExportDetail();
                frmEx.ShowDialog();

                // Read before the dialog result is checked; on a cancel the value is thrown away
                // by the return below.
                valueDate = frmEx.ValueDate;

                if (frmEx.DialogResult != DialogResult.OK)
                    return;

                txtPaymentData.Text = "";

                // A null result stops here, while an empty list goes on and is stopped by the
                // zero-total check.
                IEnumerable<RppPayment> clist = RPPHelper.GetDuitNowTransfers();
                if (clist == null)
                {
                    WFormHelper.ErrorDialog("No record found");
                    return;
                }

                // String == is an exact, case-sensitive ordinal comparison, so a company name
                // differing only in case or spacing filters the record out.
                List<RppPayment> reclist = clist.Where(x => x.CompanyName == Globals.ActiveCompany.CompanyName).ToList();

                decimal paymentTotalAmt = 0;                
                foreach (RppPayment rec in reclist)
                {
                    // Amount is nullable; .Value on a record with no amount throws
                    // InvalidOperationException, which ends in the catch below before any file is
                    // written.
                    paymentTotalAmt += rec.Amount.Value;
                }

                // An empty list sums to 0 and stops here, so past this check reclist has at least
                // one element for reclist[0]; amounts of 100.00 and -100.00 also total 0 and are
                // refused.
                if (paymentTotalAmt == 0)
                {
                    WFormHelper.ErrorDialog($"Total payment amount of [{paymentTotalAmt.ToString("N2")}] indicates no payment made.\r\n\r\nFile was not exported.");
                    return;
                }

                // The limit is checked against the total of all chunks, not per file: with a limit
                // of 50,000.00, three records of 20,000.00 total 60,000.00 and nothing is
                // exported.
                if (paymentTotalAmt > Globals.ActiveCompany.BankTransferLimit)
                {
                    WFormHelper.ErrorDialog($"Total payment amount of [{paymentTotalAmt.ToString("N2")}] exceeds company transfer limit of [{Globals.ActiveCompany.BankTransferLimit.ToString("N2")}].\r\n\r\nFile was not exported.");
                    return;
                }

                // Changes the in-memory records so that the chunks passed to generation carry the
                // chosen value date.
                SetRppValueDate(reclist, valueDate);
                // The first record's currency names every file of this export.
                payment_Currency = reclist[0].Currency;

                // The suggested name uses the unencrypted form and file number 1; only its folder
                // is kept, and SaveRppFile rebuilds the real name for each chunk.
                string filename = RPPHelper.GetDuitNowTransferExportFilename(Globals.ActiveCompany.AccountNumber, payment_Currency, generateDate, false, 1);
                string directory = GetExportDirectory(filename);
                if (string.IsNullOrEmpty(directory))
                    return;

                //Split records into chunk and export separately
                List<List<RppPayment>> rppRecordsList = ExportHelper.GetExportRecordData(reclist, 500);
                // rppRecIdsList[i] holds the ids of chunk i, kept parallel by index with
                // responseList so each saved file marks exactly its own records.
                List<List<int>> rppRecIdsList = new List<List<int>>();

                foreach (List<RppPayment> rppRecords in rppRecordsList)
                {
                    rppRecIdsList.Add(GetRppRecIdList(rppRecords));
                }

                // Every chunk is generated before any file is saved, so an exception during
                // generation ends in the catch with no file written.
                List<ApiResponse> responseList = GenerateRppData(rppRecordsList);
                List<string> rtnResults = new List<string>();
                // File numbers count from 1, so the third response is saved as file 3; a chunk
                // that returns "" is left out of the summary while later chunks still run.
                for (int i = 0; i < responseList.Count; i++)
                {
                    string rtnResult = SaveRppFile(responseList[i], directory, (i+1), payment_Currency, generateDate, valueDate, rppRecIdsList[i]);
                    if (!string.IsNullOrEmpty(rtnResult))
                    {
                        rtnResults.Add(rtnResult);
                    }
                }

                // Reached when no chunk produced a written and marked file; the reason for each
                // chunk was already shown in its own dialog.
                if (rtnResults.Count() == 0)
                {
                    WFormHelper.InfoDialog("No record exported.", "Information");
                    return;
                }

                // One dialog lists every written file, separated by "; ".
                var exportResult = string.Join("; ", rtnResults);
                WFormHelper.InfoDialog(exportResult, "Information");
            }
            catch (Exception ex)
            {
                // The name logged is found by reflection on the running method, here the click
                // handler itself.
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

       /// <summary>
       /// Gives every record the same value date, overwriting any date the records already had.
       /// </summary>
       private void SetRppValueDate(List<RppPayment> reclist, DateTime valueDate)
        {
            foreach(RppPayment rpp in reclist)
            {
                rpp.ValueDate = valueDate;
            }
        }

        /// <summary>
        /// Ids come out in the chunk's own order, one per record, duplicates included.
        /// </summary>
        private List<int> GetRppRecIdList(List<RppPayment> reclist)
        {
            List<int> rppIds = new List<int>();
            foreach(var rec in reclist)
            {
                rppIds.Add(rec.Id);
            }
            return rppIds;
        }
        
        /// <summary>
        /// Makes one RPPHelper call per chunk, in order, so response i belongs to chunk i.
        /// </summary>
        private List<ApiResponse> GenerateRppData(List<List<RppPayment>> reclist)
        {
            List<ApiResponse> responseList = new List<ApiResponse>();
            foreach (var list in reclist)
            {
                var rtnResp = RPPHelper.GenerateDuitNowTransferExportData(Globals.ActiveCompany, list);
                responseList.Add(rtnResp);
            }
            return responseList;
        }

        /// <summary>
        /// Returns a message naming the written file, or "" when the chunk produced no data, could
        /// not be written or could not be marked exported.
        /// </summary>
        private string SaveRppFile(ApiResponse resp, string directory, int fileNo, string currency, DateTime generateDate, DateTime valuedate, List<int> recIdList)
        {
            // Unlike the suggested name, this one uses the company's encryption flag and the
            // chunk's number.
            string exportFilename = RPPHelper.GetDuitNowTransferExportFilename(
                                                Globals.ActiveCompany.AccountNumber, 
                                                currency, 
                                                generateDate, 
                                                Globals.ActiveCompany.EncryptExportFile,
                                                fileNo);
            string exportFilepath = Path.Combine(directory, exportFilename);

            // Only shows the message; whether the chunk goes on is decided by the Data check
            // below.
            if (!resp.Success)
            {
                WFormHelper.ErrorDialog($"{exportFilepath} - Error: {resp.Message}");
            }

            // The as cast gives null both when Data is null and when it holds something other than
            // a string, and either way the chunk ends with nothing written.
            string exportdata = resp.Data as string;
            if (exportdata == null)
                return "";

            // Each chunk overwrites the box, so after several chunks it shows the last one that
            // had data.
            txtPaymentData.Text = exportdata;

            // A file of the same name is removed first, so a rerun with the same timestamp and
            // number replaces it.
            if (File.Exists(exportFilepath))
                File.Delete(exportFilepath);

            // EncryptAndSaveFile reports its problems in dialogs and does not throw for them; when it
            // wrote no file, the chunk ends here and its records are not marked.
            if (!EncryptAndSaveFile(Globals.ActiveCompany, exportdata, exportFilepath))
                return "";

            // One template carries the export details for the whole chunk and is sent with its id
            // list; ExportDate and UpdatedDate come from separate DateTime.Now calls and can
            // differ slightly.
            RppPayment updateRec = new RppPayment
            {
                ValueDate = valuedate, 
                PayType = Globals.ActiveCompany.PayType,
                ExportFilename = exportFilename,
                ExportDate = DateTime.Now,
                UpdatedBy = Globals.UserId,
                UpdatedDate = DateTime.Now,
                RowStatus = Globals.RowStatusUpdated
            };        

            var rtnUpdate = RPPHelper.UpdateDuitNowTransferExported(recIdList, updateRec);
            // On a failed update the file stays on disk but is left out of the summary.
            if (!rtnUpdate.Success)
            {
                WFormHelper.ErrorDialog($"{exportFilepath} - Error: Failed to update database records. Please contact Administrator.");
                return "";
            }
                
            // The message wording follows the same encryption flag that chose the file name.
            if (Globals.ActiveCompany.EncryptExportFile)
                return "Payment data exported to encrypted file \r\n" + exportFilepath;
            else
                return "Payment data exported to file \r\n" + exportFilepath;
        }

        #endregion

        #region Consent tabpage
        /// <summary>
        /// Follows the DuitNow transfer export step for step, but checks a record count instead of
        /// amounts, applies no transfer limit and sets no value date on the records.
        /// </summary>
        private void btnExportConsent_Click(object sender, EventArgs e)
        {
            try
            {
                DateTime generateDate = DateTime.Now;
                DateTime valueDate = DateTime.Now;                

                frmRppExportDetail frmEx = new frmRppExportDetail();
                frmEx.ShowDialog();

                valueDate = frmEx.ValueDate;

                if (frmEx.DialogResult != DialogResult.OK)
                    return;

                txtConsentData.Text = "";

                // A null result stops here; an empty list is stopped by the count check below.
                IEnumerable<Consent> clist = RPPHelper.GetConsentRegistrations();
                if (clist == null)
                {
                    WFormHelper.ErrorDialog("No record found");
                    return;
                }

                List<Consent> reclist = clist.Where(x => x.CompanyName == Globals.ActiveCompany.CompanyName).ToList();

                // Counts the records left after the company filter; zero means nothing is
                // exported.
                Int32 consentCount = reclist.Count();

                if (consentCount == 0)
                {
                    WFormHelper.ErrorDialog($"Total Consent Registration of [{consentCount}] indicates no registration made.\r\n\r\nFile was not exported.");
                    return;
                }

                // Consent files are always named with MYR rather than a currency taken from the
                // records.
                string payment_Currency = "MYR";

                string filename = RPPHelper.GetConsentRegistrationExportFilename(Globals.ActiveCompany.AccountNumber, payment_Currency, generateDate, false, 1);
                string directory = GetExportDirectory(filename);
                if (string.IsNullOrEmpty(directory))
                    return;

                //Split records into chunk and export separately
                List<List<Consent>> rppRecordsList = ExportHelper.GetExportRecordData(reclist, 500);
                // Index i of this list matches chunk i and response i, so SaveConsentFile marks
                // only its own chunk's records.
                List<List<int>> rppRecIdsList = new List<List<int>>();

                foreach (List<Consent> rppRecords in rppRecordsList)
                {
                    rppRecIdsList.Add(GetConsentRecIdList(rppRecords));
                }

                List<ApiResponse> responseList = GenerateConsentData(rppRecordsList, "01");
                List<string> rtnResults = new List<string>();
                for (int i = 0; i < responseList.Count; i++)
                {
                    // Numbering starts at 1, as in the DuitNow transfer export; failed chunks drop
                    // out of the summary.
                    string rtnResult = SaveConsentFile(responseList[i], directory, (i+1), payment_Currency, generateDate, valueDate, rppRecIdsList[i]);
                    if (!string.IsNullOrEmpty(rtnResult))
                    {
                        rtnResults.Add(rtnResult);
                    }
                }

                if (rtnResults.Count() == 0)
                {
                    WFormHelper.InfoDialog("No record exported.", "Information");
                    return;
                }

                var exportResult = string.Join("; ", rtnResults);
                WFormHelper.InfoDialog(exportResult, "Information");
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        /// <summary>
        /// Ids in chunk order, one per record.
        /// </summary>
        private List<int> GetConsentRecIdList(List<Consent> reclist)
        {
            List<int> rppIds = new List<int>();
            foreach(var rec in reclist)
            {
                rppIds.Add(rec.Id);
            }
            return rppIds;
        }

        /// <summary>
        /// Generates one response per chunk, in order.
        /// </summary>
        private List<ApiResponse> GenerateConsentData(List<List<Consent>> reclist, string sourceType)
        {
            List<ApiResponse> responseList = new List<ApiResponse>();
            foreach (var list in reclist)
            {
                // The source type comes from the chunk's first record, so a chunk mixing source
                // types is generated under the first record's type.
                var rtnResp = RPPHelper.GenerateConsentRegistrationExportData(Globals.ActiveCompany, list, list.First().ConsentSourceType);
                responseList.Add(rtnResp);
            }
            return responseList;
        }

        /// <summary>
        /// Same steps as SaveRppFile: name with the encryption flag and file number, write the
        /// data, then mark the chunk's records exported.
        /// </summary>
        private string SaveConsentFile(ApiResponse resp, string directory, int fileNo, string currency, DateTime generateDate, DateTime valuedate, List<int> recIdList)
        {
            string exportFilename = RPPHelper.GetConsentRegistrationExportFilename(
                                                Globals.ActiveCompany.AccountNumber, 
                                                currency, 
                                                generateDate, 
                                                Globals.ActiveCompany.EncryptExportFile,
                                                fileNo);
            string exportFilepath = Path.Combine(directory, exportFilename);

            if (!resp.Success)
            {
                WFormHelper.ErrorDialog($"{exportFilepath} - Error: {resp.Message}");
            }

            // A null or non-string Data ends the chunk with nothing written.
            string exportdata = resp.Data as string;

            if (exportdata == null)
                return "";

            // The box ends up holding the last chunk that had data.
            txtConsentData.Text = exportdata;

            if (File.Exists(exportFilepath))
                File.Delete(exportFilepath);

            // A false result means no file was written, so the records are not marked.
            if (!EncryptAndSaveFile(Globals.ActiveCompany, exportdata, exportFilepath))
                return "";

            // The consent template records the export through ExportFileDate together with the
            // company's PayType.
            Consent updateRec = new Consent
            {
                PayType = Globals.ActiveCompany.PayType,
                ExportFilename = exportFilename,
                ExportFileDate = DateTime.Now,
                UpdatedBy = Globals.UserId,
                UpdatedDate = DateTime.Now,
                RowStatus = Globals.RowStatusUpdated
            };        

            // On a failed update the written file stays but is not listed in the summary.
            var rtnUpdate = RPPHelper.UpdateConsentRegistrationExported(recIdList, updateRec);
            if (!rtnUpdate.Success)
            {
                WFormHelper.ErrorDialog($"{exportFilepath} - Error: Failed to update database records. Please contact Administrator.");
                return "";
            }
                
            if (Globals.ActiveCompany.EncryptExportFile)
                return "Consent Registration data exported to encrypted file \r\n" + exportFilepath;
            else
                return "Consent Registration data exported to file \r\n" + exportFilepath;
        }

        #endregion

        #region Autodebit tabpage
        /// <summary>
        /// Follows the DuitNow transfer path with the amount and transfer limit checks and the
        /// value date set on the records, but names files with a fixed MYR currency.
        /// </summary>
        private void btnExportAutodebit_Click(object sender, EventArgs e)
        {
            try
            {
                DateTime generateDate = DateTime.Now;
                DateTime valueDate = DateTime.Now;                

                frmRppExportDetail frmEx = new frmRppExportDetail();
                frmEx.ShowDialog();
                valueDate = frmEx.ValueDate;

                if (frmEx.DialogResult != DialogResult.OK)
                    return;

                txtAutodebitData.Text = "";

                // A null result stops here; an empty list is caught by the zero-total check.
                IEnumerable<Autodebit> clist = RPPHelper.GetAutoDebitPayments();
                if (clist == null)
                {
                    WFormHelper.ErrorDialog("No record found");
                    return;
                }

                List<Autodebit> reclist = clist.Where(x => x.CompanyName == Globals.ActiveCompany.CompanyName).ToList();

                decimal paymentTotalAmt = 0;
                foreach (Autodebit rec in reclist)
                {
                    // A record with no Amount throws here and ends in the catch, before anything
                    // is written.
                    paymentTotalAmt += rec.Amount.Value;
                }

                // An empty list or amounts that cancel out give 0 and stop the export.
                if (paymentTotalAmt == 0)
                {
                    WFormHelper.ErrorDialog($"Total payment amount of [{paymentTotalAmt.ToString("N2")}] indicates no payment made.\r\n\r\nFile was not exported.");
                    return;
                }

                // The limit applies to the total across all chunks, as in the DuitNow transfer
                // export.
                if (paymentTotalAmt > Globals.ActiveCompany.BankTransferLimit)
                {
                    WFormHelper.ErrorDialog($"Total payment amount of [{paymentTotalAmt.ToString("N2")}] exceeds company transfer limit of [{Globals.ActiveCompany.BankTransferLimit.ToString("N2")}].\r\n\r\nFile was not exported.");
                    return;
                }

                // Sets the value date on the records before they are chunked and generated.
                SetAutodebitValueDate(reclist, valueDate);
                string payment_Currency = "MYR";

                string filename = RPPHelper.GetAutoDebitPaymentExportFilename(Globals.ActiveCompany.AccountNumber, payment_Currency, generateDate, false, 1);
                string directory = GetExportDirectory(filename);
                if (string.IsNullOrEmpty(directory))
                    return;

                //Split records into chunk and export separately
                List<List<Autodebit>> rppRecordsList = ExportHelper.GetExportRecordData(reclist, 500);
                // Ids per chunk, parallel by index with the responses.
                List<List<int>> rppRecIdsList = new List<List<int>>();

                foreach (List<Autodebit> rppRecords in rppRecordsList)
                {
                    rppRecIdsList.Add(GetAutodebitRecIdList(rppRecords));
                }

                List<ApiResponse> responseList = GenerateAutodebitData(rppRecordsList);
                List<string> rtnResults = new List<string>();
                for (int i = 0; i < responseList.Count; i++)
                {
                    // File numbers count from 1; a chunk returning "" is left out of the summary.
                    string rtnResult = SaveAutodebitFile(responseList[i], directory, (i+1), payment_Currency, generateDate, valueDate, rppRecIdsList[i]);
                    if (!string.IsNullOrEmpty(rtnResult))
                    {
                        rtnResults.Add(rtnResult);
                    }
                }

                if (rtnResults.Count() == 0)
                {
                    WFormHelper.InfoDialog("No record exported.", "Information");
                    return;
                }

                var exportResult = string.Join("; ", rtnResults);
                WFormHelper.InfoDialog(exportResult, "Information");
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

       /// <summary>
       /// Overwrites every record's value date with the chosen one.
       /// </summary>
       private void SetAutodebitValueDate(List<Autodebit> reclist, DateTime valueDate)
        {
            foreach(Autodebit ad in reclist)
            {
                ad.ValueDate = valueDate;
            }
        }

        /// <summary>
        /// Ids in chunk order, one per record.
        /// </summary>
        private List<int> GetAutodebitRecIdList(List<Autodebit> reclist)
        {
            List<int> rppIds = new List<int>();
            foreach(var rec in reclist)
            {
                rppIds.Add(rec.Id);
            }
            return rppIds;
        }

        /// <summary>
        /// One generation call per chunk, in order, so response i belongs to chunk i.
        /// </summary>
        private List<ApiResponse> GenerateAutodebitData(List<List<Autodebit>> reclist)
        {
            List<ApiResponse> responseList = new List<ApiResponse>();
            foreach (var list in reclist)
            {
                var rtnResp = RPPHelper.GenerateAutoDebitPaymentExportData(Globals.ActiveCompany, list);
                responseList.Add(rtnResp);
            }
            return responseList;
        }

        /// <summary>
        /// Same steps as SaveRppFile, using the AutoDebit file name and update call.
        /// </summary>
        private string SaveAutodebitFile(ApiResponse resp, string directory, int fileNo, string currency, DateTime generateDate, DateTime valuedate, List<int> recIdList)
        {
            string exportFilename = RPPHelper.GetAutoDebitPaymentExportFilename(
                                                Globals.ActiveCompany.AccountNumber, 
                                                currency, 
                                                generateDate, 
                                                Globals.ActiveCompany.EncryptExportFile,
                                                fileNo);
            string exportFilepath = Path.Combine(directory, exportFilename);

            if (!resp.Success)
            {
                WFormHelper.ErrorDialog($"{exportFilepath} - Error: {resp.Message}");
            }

            // Null or non-string Data ends the chunk unwritten.
            string exportdata = resp.Data as string;

            if (exportdata == null)
                return "";

            txtAutodebitData.Text = exportdata;

            // Removes an earlier file of the same name so the new one replaces it.
            if (File.Exists(exportFilepath))
                File.Delete(exportFilepath);

            if (!EncryptAndSaveFile(Globals.ActiveCompany, exportdata, exportFilepath))
                return "";

            // The AutoDebit template carries the chosen value date along with the export file
            // details.
            Autodebit updateRec = new Autodebit
            {
                ValueDate = valuedate,
                PayType = Globals.ActiveCompany.PayType,
                ExportFilename = exportFilename,
                ExportFileDate = DateTime.Now,
                UpdatedBy = Globals.UserId,
                UpdatedDate = DateTime.Now,
                RowStatus = Globals.RowStatusUpdated
            };        

            // A failed update leaves the file on disk and keeps it out of the summary.
            var rtnUpdate = RPPHelper.UpdateAutoDebitPaymentExported(recIdList, updateRec);
            if (!rtnUpdate.Success)
            {
                WFormHelper.ErrorDialog($"{exportFilepath} - Error: Failed to update database records. Please contact Administrator.");
                return "";
            }
                
            if (Globals.ActiveCompany.EncryptExportFile)
                return "Consent Registration data exported to encrypted file \r\n" + exportFilepath;
            else
                return "Consent Registration data exported to file \r\n" + exportFilepath;
        }
        #endregion

        /// <summary>
        /// When encryption is off, the plain data is written straight to the target. When it is on,
        /// the data is staged in TmpFileName and gpg writes the encrypted result to the target. If
        /// gpg.exe is missing, nothing is written. Returns false when no file was written.
        /// </summary>
        private static bool EncryptAndSaveFile(CompanyProfile activeCompany, string exportdata, string exportFilename)
        {
            // The company profile's flag alone chooses between the encrypted and the plain path.
            if (activeCompany.EncryptExportFile)
            {
                // GPGPath is joined by plain concatenation, so it has to end with a separator:
                // "gpg\" gives "gpg\gpg.exe", while "gpg" gives "gpggpg.exe".
                String GPGexeFile = Globals.GPGPath + "gpg.exe";
                if (!File.Exists(GPGexeFile))
                {
                    WFormHelper.ErrorDialog("File not found : " + GPGexeFile);
                    return false;
                }

                //save 
                File.WriteAllText(TmpFileName, exportdata);

                //recipient = 'mygiro_normal' for MyGiro
                String pubKey = "mygiro_normal";

                // StartGPGProcess returns only after gpg has exited, so ExitCode can be read here
                // before the Process object is disposed.
                Process process = StartGPGProcess(exportFilename, GPGexeFile, pubKey);
                int exitCode = process.ExitCode;
                process.Dispose();

                //delete source tempfile
                if (File.Exists(TmpFileName))
                    File.Delete(TmpFileName);

                // The staging file is already deleted by this point; only a positive exit code
                // counts as failure, and 0 counts as success.
                if (exitCode > 0)
                {
                    WFormHelper.ErrorDialog("Encrypt file failed with Exit Code " + exitCode);
                    return false;
                }
            }
            else
                File.WriteAllText(exportFilename, exportdata);
            // Reached after a plain write or after gpg exited with 0.
            return true;
        }


        /// <summary>
        /// Starts gpg with no window and redirected output, waits for it to exit, logs the first
        /// stderr line if there is one, and returns the exited process for the caller to dispose.
        /// </summary>
        static Process StartGPGProcess(string exportFilename, string GPGexeFile, string pubKey)
        {
            ProcessStartInfo ps = new ProcessStartInfo();
            ps.RedirectStandardError = true;
            ps.UseShellExecute = false;
            ps.RedirectStandardOutput = true;

            ps.CreateNoWindow = true;
            ps.WindowStyle = ProcessWindowStyle.Hidden;

            ps.FileName = GPGexeFile;
            // Encrypts the staging file for the named recipient without a trust check, writes
            // ASCII-armored output to the quoted target path, and --yes overwrites that path
            // without asking.
            ps.Arguments = String.Format("--recipient {0} --always-trust --armor --yes --output \"{1}\" --encrypt \"{2}\"",
                            pubKey, exportFilename, TmpFileName);

            Process pr = Process.Start(ps);
            // Waits for gpg to exit before going on.
            pr.WaitForExit();
            // Only the first stderr line is read and logged; any further lines are not read.
            if (!pr.StandardError.EndOfStream)
            {
                string stdErrorMsg = pr.StandardError.ReadLine();
                // The warning is logged under the name btnExportRpp_Click whichever export called
                // it.
                logger.LogWarning("GPG Cmd ErrorOut: " + stdErrorMsg, "btnExportRpp_Click");
                System.Diagnostics.Debug.WriteLine(stdErrorMsg);
            }

            return pr;
        }

        private void frmRppExport_Load(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

		/// <summary>
		/// Escape closes the form whichever control has focus; returning true marks the key as
		/// handled, and every other key goes to the base handler.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message message, Keys keys)
		{
			switch (keys)
			{
				case Keys.Escape:
					{
						this.Close();
						return true;
					}
			}
			return base.ProcessCmdKey(ref message, keys);
		}

        /// <summary>
        /// Each tab's Close button closes the whole form, not just its tab.
        /// </summary>
        private void btnCloseRpp_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnCloseConsent_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnCloseAutodebit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Uses the save dialog only to pick a folder; the file name the user types is discarded,
        /// and "" on a cancel or a missing folder tells the callers to stop.
        /// </summary>
        private string GetExportDirectory(string filename)
        {
            SaveFileDialog sd = new SaveFileDialog();
            sd.Title = "Save Export File";
            sd.FileName = filename;

            if (sd.ShowDialog() != DialogResult.OK)
            {
                return "";
            }

            string fullfilepath = sd.FileName;

            string directory = Path.GetDirectoryName(fullfilepath);
            // Catches a typed path whose folder does not exist before any export work starts.
            if (!Directory.Exists(directory))
            {
                WFormHelper.InfoDialog("Directory path not exist.", "Information");
                return "";
            }

            return directory;
        }
    }
}
