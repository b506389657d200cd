/*
 * Shows a DuitNow AutoDebit payment report in a Crystal Reports viewer. The rows come from one of
 * two sources: stored payment records that carry an export file date, or the rows of an upload
 * file the user opens. Both the Generate and Open File handlers end in GenerateReport, which reads
 * ExternalDataList. Generate clears that list so stored records are used, while Open File fills it
 * from the parsed file first. GenerateReport turns codes into descriptions, computes header
 * totals, binds the rows as a DataTable and fills the report parameters from the company profile
 * and application settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CsvHelper;
using CrystalDecisions.Shared;
using BRIROREN.Common.Data;
using BRIROREN.Common.Interface;
using BRIROREN.RPP.Data;
using BRIROREN.RPP.Data.Report;

namespace PaymentConversionTool
{
    public class frmAutodebitReport : Form
    {
        /// <summary>
        /// Rows parsed from an opened upload file. When null or empty, GenerateReport falls back to
        /// the stored exported records. The Generate button resets it to null.
        /// </summary>
        public IEnumerable<Autodebit> ExternalDataList;
        /// <summary>
        /// Path chosen in the open dialog. It is passed as the second argument to the reader even
        /// when a decrypted temporary copy is what gets read.
        /// </summary>
        private string ExportFileName;
        /// <summary>
        /// Starting value for the report total; rows are summed only while it is zero. Nothing in
        /// this form assigns it, so it stays zero and the total is summed from the rows whenever
        /// there are any.
        /// </summary>
        private decimal GrandAmount;
        /// <summary>
        /// Report currently bound to the viewer, kept so GenerateReport and Dispose can close it
        /// before it is replaced or the form is disposed.
        /// </summary>
        private AutoDebitPaymentReport objRpt;
        private static readonly ILogger logger = new Logger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private Label label1;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1;
        private PictureBox pictureBox1;
        private Button btnGenerateReport;
        private Button btnOpenFile;
        private Button btnClose;
        private System.ComponentModel.IContainer components = null;

        public frmAutodebitReport()
        {
            InitializeComponent();
        }

        private void frmAutodebitReport_Load(object sender, EventArgs e)
        {
            try
            {
                // The Open File button, hidden by the designer, becomes visible only when
                // Utility.GPGCanDecryptFile returns true for the ImportSECRING.bat script under
                // Globals.GPGPath.
                btnOpenFile.Visible = Utility.GPGCanDecryptFile($"{Globals.GPGPath}ImportSECRING.bat");
            }
            catch (Exception ex)
            {
                // On failure the error is logged and shown, and the form still opens with Open
                // File hidden.
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        private void btnGenerateReport_Click(object sender, EventArgs e)
        {
            try
            {
                // Clearing the file rows makes GenerateReport load the stored exported records
                // instead of reusing a previously opened file.
                ExternalDataList = null;
                CompanyProfile activecompany = CommonHelper.GetDefaultCompany();
                GenerateReport(activecompany);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        /// <summary>
        /// Exceptions are rethrown, so the calling click handler logs them and shows the message.
        /// </summary>
        private void GenerateReport(CompanyProfile activecompany)
        {
            try
            {
                IEnumerable<ApplicationParameter> sysAppVariableList = CommonHelper.GetParameters();
                decimal objTotalAmount = GrandAmount;
                IEnumerable<Autodebit> datalist = ExternalDataList;
                if (datalist == null || datalist.Count() == 0)
                {
                    // LINQ Where and OrderBy are deferred, so this sequence is enumerated again by
                    // each later Count, First and loop.
                    datalist = RPPHelper.GetAutoDebitPayments().Where(x => x.ExportFileDate.HasValue).OrderBy(c => c.ExportFilename);
                }
                datalist = FormatReportData(datalist);
                DateTime objValueDate = DateTime.Now;
                string objFileName = "";
                string objMerchantID = "";

                // Header values come from the rows only when the starting total is zero and at
                // least one row exists; otherwise the value date stays at now and merchant and
                // file name stay empty. Example: amounts 10.50, null and 4.50 give 15.00, and the
                // first row supplies value date, file name and merchant code. A first row with no
                // ValueDate makes .Value throw.
                if (datalist != null && datalist.Count() > 0 && objTotalAmount == 0)
                {
                    foreach (var rec in datalist)
                    {
                        if (rec.Amount != null)
                            objTotalAmount += rec.Amount ?? decimal.Zero;
                    }
                    objValueDate = datalist.First().ValueDate.Value;
                    objFileName = $"Filename : {datalist.First().ExportFilename}";
                    objMerchantID = datalist.First().MerchantCode;
                }

                // Closing the previous report before creating the next one releases the old report
                // document when either button is pressed again.
                objRpt?.Close();
                objRpt = new AutoDebitPaymentReport();
                objRpt.SetDataSource(Utility.ToDataTable(datalist));
                crystalReportViewer1.ReportSource = objRpt;
                crystalReportViewer1.Name = "DuitNow AutoDebit Payment Report";
                int param_ExportFormatType = 1;
                crystalReportViewer1.AllowedExportFormats = param_ExportFormatType;

                // One ParameterDiscreteValue object is reused for every indexed parameter below.
                // Each block sets its Value, places it in a current values collection and applies
                // that collection to the field.
                var paramValues = new ParameterValues();
                var paramValue = new ParameterDiscreteValue();
                var paramFields = objRpt.DataDefinition.ParameterFields;

                // CompanyName
                paramValue.Value = activecompany.CompanyName;
                var paramField = paramFields["CompanyName"];
                paramValues = paramField.CurrentValues;
                paramValues.Clear();
                paramValues.Add(paramValue);
                paramField.ApplyCurrentValues(paramValues);

                bool rptStdHeader = true;
                // RptStdHeader defaults to true when the AppSettings entry is absent, and it only
                // decides whether the logo path is passed below.
                ApplicationParameter optionParam = sysAppVariableList.FirstOrDefault(c => c.GroupName == "AppSettings" && c.KeyName == "RptStdHeader");
                if (optionParam != null) rptStdHeader = Convert.ToBoolean(optionParam.Value);

                // ApplicantEmail receives the company's applicant email only when the
                // RptShowApplicantEmail option is on; otherwise it gets an empty string.
                bool rptShowApplicantEmail = Utility.GetOptionValue("RptShowApplicantEmail");
                if (rptShowApplicantEmail)
                    paramValue.Value = activecompany.ApplicantEmail;
                else
                    paramValue.Value = "";

                paramField = paramFields["ApplicantEmail"];
                paramValues.Clear();
                paramValues.Add(paramValue);
                paramField.ApplyCurrentValues(paramValues);

                // ValueDate
                paramField = paramFields["ValueDate"];
                paramValue.Value = objValueDate;
                paramValues = paramField.CurrentValues;
                paramValues.Clear();
                paramValues.Add(paramValue);
                paramField.ApplyCurrentValues(paramValues);

                // MerchantID
                paramField = paramFields["MerchantID"];
                paramValue.Value = objMerchantID;
                paramValues = paramField.CurrentValues;
                paramValues.Clear();
                paramValues.Add(paramValue);
                paramField.ApplyCurrentValues(paramValues);

                // Filename
                paramField = paramFields["Filename"];
                paramValue.Value = objFileName;
                paramValues = paramField.CurrentValues;
                paramValues.Clear();
                paramValues.Add(paramValue);
                paramField.ApplyCurrentValues(paramValues);

                // TotalTransaction
                paramField = paramFields["TotalTransaction"];
                // Row count after formatting, which is zero when there are no rows.
                paramValue.Value = datalist.Count();
                paramValues = paramField.CurrentValues;
                paramValues.Clear();
                paramValues.Add(paramValue);
                paramField.ApplyCurrentValues(paramValues);

                // TotalPaymentAmount
                paramField = paramFields["TotalPaymentAmount"];
                paramValue.Value = objTotalAmount;
                paramValues = paramField.CurrentValues;
                paramValues.Clear();
                paramValues.Add(paramValue);
                paramField.ApplyCurrentValues(paramValues);

                bool rptCompanyLogo = false;
                string rptLogoFile = "";
                optionParam = sysAppVariableList.FirstOrDefault(c => c.GroupName == "AppSettings" && c.KeyName == "RptCompanyLogoFile");
                // A missing or empty RptCompanyLogoFile entry leaves the logo flag false.
                if (optionParam != null) rptLogoFile = Convert.ToString(optionParam.Value);
                if (!string.IsNullOrEmpty(rptLogoFile) && File.Exists(rptLogoFile)) rptCompanyLogo = true;
                paramField = paramFields["LogoFilename"];
                // The logo path is set only when the standard header is turned off and the
                // configured logo file exists on disk; otherwise the parameter gets an empty string.
                if (!rptStdHeader && rptCompanyLogo)
                    paramValue.Value = rptLogoFile;
                else
                    paramValue.Value = "";
                paramValues = paramField.CurrentValues;
                paramValues.Clear();
                paramValues.Add(paramValue);
                paramField.ApplyCurrentValues(paramValues);

                // Footer options
                bool rptStdFooter = true;
                optionParam = sysAppVariableList.FirstOrDefault(c => c.GroupName == "AppSettings" && c.KeyName == "RptStdFooter");
                // RptStdFooter defaults to true. The custom footer text and the total in words
                // below are filled only when it is false.
                if (optionParam != null) rptStdFooter = Convert.ToBoolean(optionParam.Value);

                bool rptCustomFooterFlag = false;
                optionParam = sysAppVariableList.FirstOrDefault(c => c.GroupName == "AppSettings" && c.KeyName == "RptCustomFooterFlag");
                if (optionParam != null) rptCustomFooterFlag = Convert.ToBoolean(optionParam.Value);

                optionParam = sysAppVariableList.FirstOrDefault(c => c.GroupName == "AppSettings" && c.KeyName == "RptCustomFooterText");
                string customFooterStr = "";
                // The custom footer text is used only when the standard footer is off and
                // RptCustomFooterFlag is true. If the text entry is missing, the footer parameter
                // stays empty.
                if (!rptStdFooter && rptCustomFooterFlag)
                {
                    if (optionParam != null) customFooterStr = optionParam.Value.ToString();
                }

                // The footer and total-in-words parameters are reached through the report's typed
                // properties and set by assigning CurrentValues, rather than through the
                // DataDefinition collection used above.
                var paramField2 = objRpt.Parameter_CustomFooter;
                var paramValue2 = new ParameterDiscreteValue();
                paramValue2.Value = customFooterStr;
                paramValues = paramField2.CurrentValues;
                paramValues.Clear();
                paramValues.Add(paramValue2);
                paramField2.CurrentValues = paramValues;

                bool rptTotalAsWords = false;
                optionParam = sysAppVariableList.FirstOrDefault(c => c.GroupName == "AppSettings" && c.KeyName == "RptTotalAsWords");
                if (optionParam != null) rptTotalAsWords = Convert.ToBoolean(optionParam.Value);

                paramField2 = objRpt.Parameter_TotalInWords;
                paramValue2 = new ParameterDiscreteValue();
                paramValue2.Value = "";
                if (!rptStdFooter && rptTotalAsWords)
                {
                    // The total is passed as its decimal string, for example "15.00" for the sum
                    // traced above, together with the currency name Ringgit Malaysia.
                    paramValue2.Value = NumberToWords.Do(objTotalAmount.ToString(), true, "Ringgit Malaysia");
                }
                paramValues = paramField2.CurrentValues;
                paramValues.Clear();
                paramValues.Add(paramValue2);
                paramField2.CurrentValues = paramValues;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Lets the user pick an upload file and decrypts it first when its first line equals
        /// Globals.GPGHeader. The rows are then parsed and the report is regenerated from them. A
        /// decryption or read failure returns early, leaving the displayed report unchanged.
        /// </summary>
        private void btnOpenFile_Click(object sender, EventArgs e)
        {
            try
            {
                var ofd = new OpenFileDialog()
                {
                    Title = "Open DuitNow AutoDebit Upload File",
                    Filter = "CSV files | *.csv | All files | *.*",
                    FileName = "RDB*.csv"
                };
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    ExportFileName = ofd.FileName;

                    bool isDecrypted = false;
                    string tmpTextFile = "";
                    // The file is read whole to check its first line; for an encrypted file these
                    // lines are replaced by the decrypted lines.
                    string[] allLines = File.ReadAllLines(ofd.FileName);

                    // An empty file skips the header check and is passed to the reader as it
                    // stands.
                    if (allLines.Length != 0 && allLines[0] == Globals.GPGHeader)
                    {
                        int returnCode = RPPHelper.DecryptPaymentFile(ExportFileName, out allLines);
                        // A non-zero return code from decryption stops the handler and shows that
                        // code.
                        if (returnCode != 0)
                        {
                            WFormHelper.ErrorDialog($"Decoding Payment File failed with code {returnCode}");
                            return;
                        }
                        isDecrypted = true;
                        // The decrypted text is written to a uniquely named CSV in the temp folder
                        // so the reader can take a file path.
                        tmpTextFile = Path.GetTempPath() + Guid.NewGuid().ToString() + ".csv";
                        File.WriteAllLines(tmpTextFile, allLines);
                    }

                    var apiResponse = RPPHelper.ReadAutoDebitPaymentExportedData(isDecrypted ? tmpTextFile : ExportFileName, ExportFileName);
                    // The temp copy is deleted right after reading, before the response is
                    // checked. File.Exists returns false for an empty path, so nothing is deleted
                    // for an unencrypted file.
                    if (File.Exists(tmpTextFile))
                    {
                        File.Delete(tmpTextFile);
                    }

                    if (!apiResponse.Success)
                    {
                        WFormHelper.ErrorDialog(apiResponse.Message);
                        return;
                    }

                    // Only a Data value that is an IEnumerable<Autodebit> replaces
                    // ExternalDataList.
                    if (apiResponse.Data is IEnumerable<Autodebit> datalist)
                    {
                        ExternalDataList = datalist;
                    }

                    // With no rows, an information message is shown and no report is built.
                    if (ExternalDataList == null || ExternalDataList.Count() == 0)
                    {
                        WFormHelper.InfoDialog("No file data to print.", "Information");
                        return;
                    }

                    var activecompany = CommonHelper.GetDefaultCompany();
                    GenerateReport(activecompany);
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Overwrites codes on each record with descriptions. The frequency mode code becomes the
        /// matching mode's description, and the sub-purpose becomes the description of the category
        /// matching both purpose and sub-purpose. Both lookup lists are fetched once per call, and
        /// a null list is returned as null.
        /// </summary>
        private IEnumerable<Autodebit> FormatReportData(IEnumerable<Autodebit> datalist)
        {
            var modes = RPPHelper.GetPaymentFrequencyModes();
            var categories = CommonHelper.GetPaymentCategories(0);

            if (datalist != null)
            {
                foreach (var data in datalist.ToList())
                {
                    // Records with an empty frequency mode keep it as is.
                    if (!string.IsNullOrEmpty(data.PaymentFrequencyMode))
                    {
                        var mode = modes
                            .Where(x => x.Code.Equals(data.PaymentFrequencyMode))
                            .FirstOrDefault();
                        data.PaymentFrequencyMode = FormatPaymentFrequencyMode(mode, data);
                    }

                    // The category lookup runs only when both purpose and sub-purpose are
                    // non-empty.
                    if (!string.IsNullOrEmpty(data.CategoryPurpose) && !string.IsNullOrEmpty(data.CategorySubPurpose))
                    {
                        var cat = categories
                            .Where(x => x.CategoryCode.Equals(data.CategoryPurpose) 
                                    && x.CategorySubCode.Equals(data.CategorySubPurpose))
                            .FirstOrDefault();
                        data.CategorySubPurpose = FormatSubCategory(cat, data);
                    }
                }
            }
            return datalist;
        }

        private string FormatPaymentFrequencyMode(PaymentFrequencyMode mode, Autodebit data)
        {
            // With no matching mode the record's own code is returned, so unknown codes pass
            // through unchanged.
            if (mode == null) return data.PaymentFrequencyMode;
            return mode.Description;
        }

        private string FormatSubCategory(PaymentCategory cat, Autodebit data)
        {
            // With no matching category the sub-purpose code is kept.
            if (cat == null) return data.CategorySubPurpose;
            return cat.Description;
        }

        protected override void Dispose(bool disposing)
        {
            // The bound report is closed before the designer components are disposed.
            if (disposing) objRpt?.Close();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Open File starts hidden and the Load handler decides whether to show
        /// it. The viewer has its refresh, copy, group tree, parameter panel and text search
        /// buttons turned off.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAutodebitReport));
            this.label1 = new Label();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.crystalReportViewer1 = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.pictureBox1 = new PictureBox();
            this.btnGenerateReport = new Button();
            this.btnOpenFile = new Button();
            this.btnClose = new Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(5, 6);
            this.label1.Name = "label1";
            this.label1.Size = new Size(188, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "DuitNow AutoDebit Report";
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Location = new Point(1, 63);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(582, 293);
            this.tabControl1.TabIndex = 4;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = SystemColors.Control;
            this.tabPage1.Controls.Add(this.crystalReportViewer1);
            this.tabPage1.Location = new Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(574, 264);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "DuitNow AutoDebit Payment Report";
            // 
            // crystalReportViewer1
            // 
            this.crystalReportViewer1.ActiveViewIndex = -1;
            this.crystalReportViewer1.BorderStyle = BorderStyle.FixedSingle;
            this.crystalReportViewer1.Cursor = Cursors.Default;
            this.crystalReportViewer1.Dock = DockStyle.Fill;
            this.crystalReportViewer1.EnableRefresh = false;
            this.crystalReportViewer1.Location = new Point(3, 3);
            this.crystalReportViewer1.Name = "crystalReportViewer1";
            this.crystalReportViewer1.ShowCopyButton = false;
            this.crystalReportViewer1.ShowGroupTreeButton = false;
            this.crystalReportViewer1.ShowLogo = false;
            this.crystalReportViewer1.ShowParameterPanelButton = false;
            this.crystalReportViewer1.ShowTextSearchButton = false;
            this.crystalReportViewer1.Size = new Size(568, 258);
            this.crystalReportViewer1.TabIndex = 0;
            this.crystalReportViewer1.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new Point(525, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(51, 51);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 15;
            this.pictureBox1.TabStop = false;
            // 
            // btnGenerateReport
            // 
            this.btnGenerateReport.Location = new Point(8, 34);
            this.btnGenerateReport.Name = "btnGenerateReport";
            this.btnGenerateReport.Size = new Size(89, 23);
            this.btnGenerateReport.TabIndex = 1;
            this.btnGenerateReport.Text = "&Generate";
            this.btnGenerateReport.UseVisualStyleBackColor = true;
            this.btnGenerateReport.Click += new EventHandler(this.btnGenerateReport_Click);
            // 
            // btnOpenFile
            // 
            this.btnOpenFile.Location = new Point(103, 34);
            this.btnOpenFile.Name = "btnOpenFile";
            this.btnOpenFile.Size = new Size(89, 23);
            this.btnOpenFile.TabIndex = 2;
            this.btnOpenFile.Text = "&Open File";
            this.btnOpenFile.UseVisualStyleBackColor = true;
            this.btnOpenFile.Visible = false;
            this.btnOpenFile.Click += new EventHandler(this.btnOpenFile_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new Point(198, 34);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(89, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // frmAutodebitReport
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(584, 362);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnOpenFile);
            this.Controls.Add(this.btnGenerateReport);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tabControl1);
            this.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4);
            this.Name = "frmAutodebitReport";
            this.Text = "DuitNow AutoDebit Report";
            this.Load += new EventHandler(this.frmAutodebitReport_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
