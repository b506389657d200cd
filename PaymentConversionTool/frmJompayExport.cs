/*
 * Runs a two-tab form that exports payment data and lists billers. The payment tab's Export button
 * asks for a value date and fetches formatted payment text and a total from a helper. It refuses a
 * zero total or one above the company transfer limit, then writes the text to a chosen file,
 * either as plain text or encrypted by an external gpg process through a temporary file, and
 * records the batch as exported. Each time the biller tab is selected, the grid is reloaded from
 * the data store and the records are kept in RecordList, which the biller export sorts by code and
 * writes as tab-separated lines under a header row. Handlers log any exception and show its
 * message in an error dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BRIROREN.Common.Interface;
using System.Reflection;
namespace PaymentConversionTool
{
    public partial class frmJompayExport : Form
    {
        #region properties and fields
        /// <summary>
        /// Static logger keyed on this form's type, shared by every catch block here.
        /// </summary>
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Header row of the biller export; its four tab-separated columns follow the order of the
        /// values written per row in ExportBiller.
        /// </summary>
        private const string HdrBillerFile = "Biller Code\t" +
                                             "Biller Name\t" +
                                             "Biller Limit\t" +
                                             "Minimum Payment Amount";
        /// <summary>
        /// {0} receives the current date as six digits in yyMMdd form.
        /// </summary>
        private const string NmExportBillerFile = "JomPay_Biller_Export {0}.txt";
        /// <summary>
        /// A relative path, so the plaintext temporary file is created in the process's current
        /// working directory.
        /// </summary>
        private const string TmpFileName = "tmp.export";

        /// <summary>
        /// Set by SetupDGVBiller and RefreshDGV; ExportBiller writes whatever list was last loaded
        /// here.
        /// </summary>
        private IEnumerable<JompayBiller> RecordList;
        
        #endregion

        #region Constructor
        public frmJompayExport()
        {
            InitializeComponent();
        }
        #endregion

        #region Jompay Tab

     

        #endregion

        #region Biller Tab

        private void btnCloseJompay_Click(object sender, EventArgs e)
        { Close(); }
        private void btnCloseBiller_Click(object sender, EventArgs e)
        { Close(); }
        /// <summary>
        /// Wraps ExportBiller so a failure in the dialog or the file write is logged under this
        /// handler's name and shown, rather than propagating.
        /// </summary>
        private void btnExportBiller_Click(object sender, EventArgs e)
        {
            try
            {
                ExportBiller();
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        /// <summary>
        /// Builds the whole file in memory, then writes it in one call.
        /// </summary>
        private void ExportBiller()
        {
            SaveFileDialog dlg = new SaveFileDialog
            {
                FileName = string.Format(NmExportBillerFile, DateTime.Now.ToString("yyMMdd"))
            };
            // Cancelling the dialog leaves no file behind.
            if (dlg.ShowDialog() != DialogResult.OK) return;

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(HdrBillerFile);

            //now add detail

            foreach (var m in RecordList.OrderBy(c => c.BillerCode))
            {
                // The third column holds MaximumAmount and the fourth MinimumAmount, matching the
                // header's limit and minimum columns.
                sb.AppendLine(string.Format("{0}\t{1}\t{2}\t{3}", 
                    m.BillerCode, 
                    m.BillerName,
                    Utility.ToDecimal(m.MaximumAmount),
                    Utility.ToDecimal(m.MinimumAmount)));
            }

            // File.WriteAllText replaces any existing file at the chosen path.
            File.WriteAllText(dlg.FileName, sb.ToString());
        }

        #endregion

        #region Events

        private void btnExportJompay_Click(object sender, EventArgs e)
        {
            try
            {
                DateTime valueDate = DateTime.Now;
                frmExportDetail detailForm = new frmExportDetail();
                detailForm.ShowDialog();
                // The date is read once the detail dialog has closed; the result check that
                // follows stops a cancelled dialog before any data is generated.
                valueDate = detailForm.ValueDate;

                if (detailForm.DialogResult != DialogResult.OK)
                    return;

                // Clears the preview first, so a failed or rejected generation does not leave
                // earlier text on screen.
                txtPaymentData.Text = "";
              
                    ApiResponse result = BRIROREN.Jompay.Data.JompayHelper.GenerateExportData(
                        Globals.ActiveCompany.AccountNumber,
                        Globals.ActiveCompany.CompanyName,
                        Globals.ActiveCompany.ApplicantEmail, valueDate);

                    if (result.Success)
                    {
                        // Index 0 is the batch id passed later to UpdateExported, index 1 the file
                        // text and index 3 the total amount. If Data is not a List<string>, the
                        // cast yields null and the handler ends without a message.
                        List<string> strData = result.Data as List<string>;
                        if (strData != null)
                        {
                            string guidID = strData[0];
                            string formattedData = strData[1];
                            // A total that cannot be parsed throws here, and the outer catch logs
                            // and shows it.
                            decimal totalPayamt = Convert.ToDecimal(strData[3]);
                            // A zero total returns before the preview is filled, so nothing is
                            // shown or written.
                            if (totalPayamt == 0)
                            {
                                WFormHelper.ErrorDialog(string.Format("Total payment amount of [{0}] indicates no payment made.\r\n\r\nFile was not exported.", totalPayamt.ToString("N2")));
                                return;
                            }
                            // The preview is filled before the limit check, so an over-limit batch
                            // stays visible even though it is not exported.
                            txtPaymentData.Text = formattedData;

                            // A strict comparison: with a limit of 50,000.00, a total of exactly
                            // 50,000.00 passes, while 50,000.01 is refused.
                            if (totalPayamt > Globals.ActiveCompany.BankTransferLimit)
                            {
                                WFormHelper.ErrorDialog(string.Format("Total payment amount of [{0}] exceeds company transfer limit of [{1}].\r\n\r\nFile was not exported.", totalPayamt.ToString("N2"), Globals.ActiveCompany.BankTransferLimit.ToString("N2")));
                                return;
                            }
                            SaveFileDialog dlg = new SaveFileDialog
                            {
                                Title = "Save Export File",
                                FileName = BRIROREN.Jompay.Data.JompayHelper.GetJompayFilename(Globals.ActiveCompany.AccountNumber, DateTime.Now)
                            };
                            if (dlg.ShowDialog() != DialogResult.OK) return;

                            string exportFilename = dlg.FileName;
                            // Removes any file already at the chosen path before writing.
                            if (File.Exists(exportFilename)) File.Delete(exportFilename);

                            #region export
                            if (Globals.ActiveCompany.EncryptExportFile)
                            {
                                // The path is joined by plain concatenation, so GPGPath must end
                                // with a directory separator.
                                string GPGexeFile = Globals.GPGPath + @"gpg.exe";

                                if (!File.Exists(GPGexeFile))
                                {
                                    WFormHelper.ErrorDialog("File not found : " + GPGexeFile);
                                    return;
                                }

                                // gpg reads the plaintext from this temporary file and writes the
                                // encrypted result to the chosen path.
                                File.WriteAllText(TmpFileName, formattedData);

                                Process gpgProcess = StartGPGProcess(exportFilename, GPGexeFile);
                                // StartGPGProcess has already waited for exit, so ExitCode can be
                                // read before disposing.
                                int exitCode = gpgProcess.ExitCode;
                                gpgProcess.Dispose();

                                // The plaintext temporary file is deleted before the exit code is
                                // checked, so it is removed on both success and failure.
                                if (File.Exists(TmpFileName)) File.Delete(TmpFileName);

                                // On a failed encryption the handler returns before
                                // UpdateExported, so the batch is not recorded as exported.
                                if (exitCode > 0)
                                {
                                    WFormHelper.ErrorDialog("Encrypt file failed with Exit Code " + exitCode.ToString());
                                    return;
                                }
                            }
                            else
                            {
                                File.WriteAllText(exportFilename, formattedData);
                            }
                            #endregion

                            // Audit record for this export; ExportDate and UpdatedDate take the
                            // time of saving, not the chosen value date.
                            JompayPayment jompPayment = new JompayPayment
                            {
                                ValueDate = valueDate,
                                PayType = Globals.ActiveCompany.PayType,
                                ExportFilename = exportFilename,
                                ExportDate = DateTime.Now,
                                UpdatedBy = Globals.UserId,
                                UpdatedDate = DateTime.Now
                            };
                            BRIROREN.Jompay.Data.JompayPaymentComponent paymentComponent = new BRIROREN.Jompay.Data.JompayPaymentComponent();
                            // Reached only after the file has been written, and it links the
                            // record to the batch by the id from index 0.
                            paymentComponent.UpdateExported(guidID, jompPayment);
                            WFormHelper.SetJompayStatusLabel(this, "Payment data exported to " + Path.GetFileName(exportFilename));


                            // The two messages differ only in naming the file as encrypted.
                            if (Globals.ActiveCompany.EncryptExportFile)
                            {
                                WFormHelper.InfoDialog("Payment data exported to encrypted file \r\n" + exportFilename, "Information");
                            }
                            else
                            {
                                WFormHelper.InfoDialog("Payment data exported to file \r\n" + exportFilename, "Information");
                            }
                        }
                    }
                    else
                    {
                        WFormHelper.ErrorDialog(result.Message);
                    }
                
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }
        

        /// <summary>
        /// Runs gpg to encrypt TmpFileName into exportFilename for a fixed recipient, producing
        /// ASCII-armored output. --always-trust skips key trust checks and --yes lets gpg overwrite
        /// the output. Returns the exited process; the caller reads ExitCode and disposes it.
        /// </summary>
        private static Process StartGPGProcess(string exportFilename, string GPGexeFile)
        {
            ProcessStartInfo pInfo = new ProcessStartInfo();
            // Redirecting the standard streams requires UseShellExecute to be false, which is set
            // next.
            pInfo.RedirectStandardError = true;
            pInfo.UseShellExecute = false;
            pInfo.RedirectStandardOutput = true;
            pInfo.CreateNoWindow = true;
            pInfo.WindowStyle = ProcessWindowStyle.Hidden;

            pInfo.FileName = GPGexeFile;

            pInfo.Arguments = string.Format("--recipient {0} --always-trust --armor --yes --output \"{1}\" --encrypt \"{2}\""
                , "mygiro_normal"
                , exportFilename
                , TmpFileName);

            Process gpgProcess = System.Diagnostics.Process.Start(pInfo);
            // Waits for gpg to exit, so the caller deletes the input only afterwards and can read
            // ExitCode, where only a value above zero counts as a failure.
            gpgProcess.WaitForExit();

            // Only the first line of stderr is logged, as a warning; success or failure is decided
            // by the caller from the exit code, not from this output.
            if (!gpgProcess.StandardError.EndOfStream)
            {
                string stdErrorMsg = gpgProcess.StandardError.ReadLine();
                logger.LogWarning("GPG Cmd ErrorOut: " + stdErrorMsg, "btnExportJompay_Click");
                Debug.WriteLine(stdErrorMsg);
            }
            return gpgProcess;
        }

        /// <summary>
        /// Reloads the biller grid, logging and showing any error.
        /// </summary>
        private void tabBiller_Click(object sender, EventArgs e)
        {
            try
            {
                SetupDGVBiller();
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        #endregion
        
        private void frmJompayExport_Load(object sender, EventArgs e)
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
        /// Clears the grid's columns and binds a DataTable built from the billers, so the grid
        /// generates one column per record property. Columns are then relabelled and hidden by
        /// property name. If any named column is absent, the indexer returns null and the call
        /// throws, which the calling handler catches.
        /// </summary>
        private void SetupDGVBiller()
        {
            dgvBiller.ReadOnly = true;
            dgvBiller.AllowUserToAddRows = false;
            dgvBiller.AlternatingRowsDefaultCellStyle.BackColor = Color.Azure;
            // Removes the four columns defined at design time, leaving only those generated from
            // the bound table.
            dgvBiller.Columns.Clear();

            RecordList = BRIROREN.Jompay.Data.JompayHelper.GetBiller();
            dgvBiller.DataSource = Utility.ToDataTable(RecordList);

            dgvBiller.AutoResizeColumnHeadersHeight();
            // After this setup only the code, name (filling the spare width), minimum and maximum
            // columns stay visible.
            dgvBiller.Columns["Id"].ReadOnly = true;
            dgvBiller.Columns["Id"].Visible = false;

            dgvBiller.Columns["BillerCode"].HeaderText = "Biller Code";
            dgvBiller.Columns["BillerCode"].Width = 120;
            dgvBiller.Columns["BillerName"].HeaderText = "Biller Name";
            dgvBiller.Columns["BillerName"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            dgvBiller.Columns["MinimumAmount"].HeaderText = "Minimum Amount";
            dgvBiller.Columns["MaximumAmount"].HeaderText = "Maximum Amount";

            dgvBiller.Columns["RowStatus"].HeaderText = "RowStatus";
            dgvBiller.Columns["RowStatus"].Visible = false;

            dgvBiller.Columns["CreatedDate"].HeaderText = "Created Time";
            dgvBiller.Columns["CreatedDate"].Width = 140;

            dgvBiller.Columns["RowStatus"].Visible = false;
            dgvBiller.Columns["UpdatedDate"].HeaderText = "Updated Time";
            dgvBiller.Columns["UpdatedDate"].Width = 140;

            dgvBiller.Columns["CreatedDate"].Visible = false;
            dgvBiller.Columns["CreatedBy"].Visible = false;

            dgvBiller.Columns["UpdatedDate"].Visible = false;
            dgvBiller.Columns["UpdatedBy"].Visible = false;

        }

        /// <summary>
        /// Rebinds fresh data without reapplying the column labels, widths or visibility.
        /// </summary>
        private void RefreshDGV()
        {
            RecordList = BRIROREN.Jompay.Data.JompayHelper.GetBiller();
            dgvBiller.DataSource = Utility.ToDataTable(RecordList);
        }

        //pressing ESC closes the form
        protected override bool ProcessCmdKey(ref Message message, Keys keys)
        {
            // Escape closes the form whichever control has focus; returning true marks the key as
            // handled.
            switch (keys)
            {
                case Keys.Escape:
                    Close();
                    return true;
            }
            return base.ProcessCmdKey(ref message, keys);
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {

            try
            {
                // Loads billers only when the biller tab becomes the selected one, so each visit
                // shows freshly loaded data.
                if (tabControl1.SelectedTab == tabBiller)
                {
                    SetupDGVBiller();
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }
    }
}
