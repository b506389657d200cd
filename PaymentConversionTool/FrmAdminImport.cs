/*
 * Imports four kinds of reference data from CSV files, each on its own tab with its own grid: bank
 * BIC codes, merchant products, payment categories and bank holidays. For every tab the File
 * button runs the same chain: read the CSV into an in-memory list of import rows, mark each row
 * valid or invalid, bind the list to the grid, then ask for confirmation and replace the stored
 * table with the rows whose Import flag is set. A successful import cuts the list down to those
 * rows and sets a per-tab flag that stops further editing in that grid. Until the flag is set,
 * double-clicking a row opens an edit dialog, re-validates the whole list and rebinds the grid,
 * and clicking column 0 toggles a row's Import flag. The lists, file names and flags are form
 * fields shared by these handlers, so the read step must run before grid setup, import or editing.
 */
using PaymentConversionTool.Common;
using PaymentConversionTool.Common.Extension;
using BRIROREN.Common.Data;
using BRIROREN.Common.Interface;
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace PaymentConversionTool
{
    public partial class FrmAdminImport : Form
    {
        #region Variables

        /// <summary>
        /// Rows read from the last BIC file. It is replaced on each read, and after an import it
        /// holds only the imported rows. The grid, the toggle and edit handlers and the sample
        /// export all work on this list.
        /// </summary>
        private List<BankImport> importBankList = new List<BankImport>();
        /// <summary>
        /// Set true once ImportBIC finishes. While it is true, double-clicking a BIC row does
        /// nothing. It is cleared each time a new file is opened.
        /// </summary>
        private bool bankImported = false;
        /// <summary>
        /// Path of the chosen BIC file, kept so that re-validation after an edit can stamp the same
        /// file name on valid rows.
        /// </summary>
        private string ImportBicFileName;

        /// <summary>
        /// Same role as importBankList, for merchant product rows. It starts as an empty list, so
        /// the sample export has something to write even before a file is read.
        /// </summary>
        private List<MerchantProductImport> importMerchantProductList = new List<MerchantProductImport>();
        /// <summary>
        /// Set after ImportMerchantProduct completes; while true, merchant rows can no longer be
        /// edited by double-click.
        /// </summary>
        private bool merchantProductImported = false;
        /// <summary>
        /// Path reused when merchant rows are re-validated after an edit.
        /// </summary>
        private string ImportmerchantProductFileName;

        /// <summary>
        /// Null until a payment category file is read; CheckValidPaymentCategory returns 0 for a
        /// null list.
        /// </summary>
        private List<PaymentCategoryImport> importPaymentCategoryList;
        private bool paymentCategoryImported = false;
        private string ImportpaymentCategoryFileName;
        /// <summary>
        /// Static, so all instances share one logger. Inside a static field initializer
        /// GetCurrentMethod is the type initializer, so DeclaringType is FrmAdminImport.
        /// </summary>
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Filled from CommonHelper.GetBankHoliday(false) each time a holiday file is chosen.
        /// </summary>
        private IEnumerable<BankHoliday> bankHolidayRecordList;
        /// <summary>
        /// Null until a holiday file is read, like importPaymentCategoryList.
        /// </summary>
        private List<BankHolidayImport> importBankHolidayList;
        /// <summary>
        /// Set after ImportBankHoliday completes; blocks holiday row editing.
        /// </summary>
        private bool bankHolidayImported = false;
        private string ImportbankHolidayFileName;

        #endregion Variables

        #region Messages Constant

        /// <summary>
        /// Status written to every row that passes validation, replacing any earlier status.
        /// </summary>
        private const string msgReadyImport = "Ready to import.";
        private const string msgBICExported = "BIC sample Data {0} exported.";
        private const string msgMerchantProductExported = "Merchant Product sample data {0} exported.";
        private const string msgPaymentCategoryExported = "Payment Category sample data {0} exported.";
        private const string errExportFailed = "Failed to export.";
        /// <summary>
        /// Status that marks a failed row. The toggle handlers compare against it to refuse
        /// toggling. Validation compares against it to switch Import back on once a row has been
        /// corrected.
        /// </summary>
        private const string errInvalidData = "Invalid data";
        private const string errBankCodeExist = "Bank code already exist";
        private const string errMerchantProductCodeExist = "Merchant Product code already exist.";
        private const string errPaymentCategoryCodeExist = "Payment Category code already exist.";
        private const string errBankHolidayCodeExist = "Bank Holiday code already exist.";

        /// <summary>
        /// Shown after an import, filled with the number of rows whose Import flag was set.
        /// </summary>
        private const string msgImported = "{0} records are imported into the system";
        /// <summary>
        /// Default names for the sample export dialogs; {0} is filled with the current date in the
        /// six-digit yyMMdd form.
        /// </summary>
        private const string FileBICExport = "BIC_Export {0}.csv";
        private const string FileMerchantProductExport = "Merchant_Product_Export {0}.csv";
        private const string FilePaymentCategoryExport = "Payment_Category_Export {0}.csv";

        #endregion Messages Constant

        #region Init

        /// <summary>
        /// InitializeComponent builds the controls and wires every handler named in the designer;
        /// it runs before anything is logged.
        /// </summary>
        public FrmAdminImport()
        {
            InitializeComponent();
            logger.EnterMethod(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Swaps the heading to match the selected tab. A tab not listed here leaves the heading
        /// unchanged.
        /// </summary>
        private void RPPTabControl_Selected(object sender, TabControlEventArgs e)
        {
            if (RPPTabControl.SelectedTab == BICCodeTabPage)
                lblHeader.Text = "BIC Code Import";
            else if (RPPTabControl.SelectedTab == MerchantProductCodeTabPage)
                lblHeader.Text = "Merchant Product Code Import";
            else if (RPPTabControl.SelectedTab == PaymentCategoryTabPage)
                lblHeader.Text = "Payment Category Import";
            else if (RPPTabControl.SelectedTab == BankHolidayTabPage)
                lblHeader.Text = "Bank Holiday Import";
        }

        private void FrmAdminImport_Load(object sender, EventArgs e)
        {
        }

        #endregion Init

        #region BIC Code Events

        /// <summary>
        /// Runs the whole BIC chain for the chosen file: read and validate, build the grid, clear
        /// the imported flag, then import straight away after a confirmation prompt. Cancelling the
        /// file dialog changes nothing. An exception at any step is logged and shown, and the steps
        /// after it are skipped.
        /// </summary>
        private void btnOpenFileBIC_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = ImportHelper.OpenCSVFile("Select BIC Import File");
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // Stored before reading, because the double-click handler re-validates with
                    // this same name later.
                    ImportBicFileName = ofd.FileName;
                    ReadBankBICFile(ImportBicFileName);
                    SetupDgvBIC();

                    // Cleared before ImportBIC so that, if the user declines the prompt, the
                    // freshly read rows stay editable.
                    bankImported = false;
                    ImportBIC();
                    // Runs after ImportBIC whether the user confirmed or declined the import.
                    CommonHelper.UpdateProfileImportTableChecks();
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        /// <summary>
        /// Replaces importBankList with the CSV records whose CodeValue is exactly the string "70",
        /// then validates them and returns the valid count. For example, five "70" rows of which
        /// two lack a bank name give a result of 3. Records with any other CodeValue never reach
        /// the grid or the import.
        /// </summary>
        private int ReadBankBICFile(string fileName)
        {
            importBankList = new List<BankImport>();
            var reclist = ImportHelper.GetCSVRecords<BankImport, BankImportMap>(fileName, true, ",");
            importBankList = reclist.Where(x => x.CodeValue.Equals("70")).ToList();
            return CheckValidBankBIC(importBankList, fileName);
        }

        /// <summary>
        /// A row is valid when BIC and BankName are both non-empty; it then gets the ready status
        /// and the import file name, and is counted. Invalid rows get errInvalidData and Import
        /// false. On a valid row, Import becomes true only if its previous status was
        /// errInvalidData; otherwise the earlier choice is kept. A corrected row therefore comes
        /// back ticked, while a valid row the user unticked stays unticked. A null list returns 0.
        /// </summary>
        private int CheckValidBankBIC(IEnumerable<BankImport> reclist, string fileName)
        {
            int count = 0;

            if (reclist == null)
                return 0;

            foreach (var r in reclist)
            {
                if (!string.IsNullOrEmpty(r.BIC) && !string.IsNullOrEmpty(r.BankName))
                {
                    r.Import = r.ImportStatus.Equals(errInvalidData) ? true : r.Import;
                    r.ImportStatus = msgReadyImport;
                    r.ImportFileName = fileName.GetFileName();
                    count++;
                }
                else
                {
                    r.ImportStatus = errInvalidData;
                    r.Import = false;
                }
            }
            return count;
        }

        /// <summary>
        /// Enables the Import button only when at least one row is valid; a count of 0 disables it.
        /// </summary>
        private void EnableBicImport(int result)
        {
            if (result > 0)
            {
                btnImportBIC.Enabled = true;
            }
            else
                btnImportBIC.Enabled = false;
        }

        /// <summary>
        /// Rebuilds the BIC grid from importBankList. It puts Import first and ImportStatus second
        /// in display order, sets headers and widths, and hides the bookkeeping columns. The column
        /// names are looked up as strings, so they must match the columns the bound DataTable
        /// produces.
        /// </summary>
        private void SetupDgvBIC()
        {
            string colImport = "Import";
            string colImportStatus = "ImportStatus";
            string codeValue = "CodeValue";
            string colBIC = "BIC";
            string colBankName = "BankName";
            string colusedbyrpp = "UsedByRpp";
            string colimportfilename = "ImportFileName";
            string colimportdate = "ImportDate";
            string colImportBy = "ImportBy";
            string colRowStatus = "RowStatus";
            string colCreatedDate = "CreatedDate";
            string colCreatedBy = "CreatedBy";
            string colUpdatedDate = "UpdatedDate";
            string colUpdatedBy = "UpdateBy";

            dgvBIC.ReadOnly = true;
            dgvBIC.AllowUserToAddRows = false;
            dgvBIC.AlternatingRowsDefaultCellStyle.BackColor = Color.Azure;

            // Columns are cleared before rebinding, so the layout below starts from the columns
            // generated for this list only.
            dgvBIC.Columns.Clear();
            dgvBIC.DataSource = importBankList.ToDataTable();
            dgvBIC.AutoResizeColumnHeadersHeight();

            dgvBIC.SetAutosizeColumn(colImport);
            dgvBIC.SetDisplayIndex(colImport, 0);
            dgvBIC.SetVisible(colImport, true);

            dgvBIC.SetHeaderText(colBIC, "Bank Identifier Code");
            dgvBIC.SetWidth(colBIC, 200);

            dgvBIC.SetHeaderText(colBankName, "Bank Name");
            dgvBIC.SetAutosizeColumn(colBankName);

            // Shown while rows are reviewed; ImportBIC hides it again once the rows are stored.
            dgvBIC.SetHeaderText(colusedbyrpp, "Used By RPP");
            dgvBIC.SetWidth(colusedbyrpp, 120);
            dgvBIC.SetVisible(colusedbyrpp, true);

            dgvBIC.SetHeaderText(colImportStatus, "Import Status");
            dgvBIC.SetWidth(colImportStatus, 120);
            dgvBIC.SetDisplayIndex(colImportStatus, 1);
            dgvBIC.SetVisible(colImportStatus, true);

            dgvBIC.SetVisible(colimportfilename, false);
            dgvBIC.SetVisible(colimportdate, false);
            dgvBIC.SetVisible(colImportBy, false);
            dgvBIC.SetVisible(codeValue, false);
            dgvBIC.SetVisible(colRowStatus, false);
            dgvBIC.SetVisible(colCreatedDate, false);
            dgvBIC.SetVisible(colCreatedBy, false);
            dgvBIC.SetVisible(colUpdatedDate, false);
            dgvBIC.SetVisible(colUpdatedBy, false);
        }

        /// <summary>
        /// Rebinds the grid to a fresh DataTable of the list. This is needed because edits replace
        /// list entries, not grid cells. It then reselects the given row; with an empty list
        /// nothing is selected, and the default 0 selects the first row.
        /// </summary>
        private void RefreshDgvBIC(int rowSelected = 0)
        {
            dgvBIC.DataSource = importBankList.ToDataTable();

            if (importBankList.Count > 0)
                dgvBIC.Rows[rowSelected].Selected = true;
        }

        /// <summary>
        /// Asks for confirmation, then deletes every stored bank and adds one Bank per row whose
        /// Import flag is set, so the stored table ends up with only this file's ticked rows.
        /// Answering No returns before anything is deleted, and bankImported stays false.
        /// </summary>
        private void ImportBIC()
        {
            try
            {
                if (WFormHelper.QuestionDialog("Import BIC Data?", "Confirm Action") == DialogResult.No)
                {
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;
                btnImportBIC.Enabled = false;

                // Taken once, so every row in this import shares the same import and created
                // timestamps.
                var dtNow = DateTime.Now;

                // If an add below throws, the loop stops and the catch reports the error without
                // setting bankImported.
                CommonHelper.DeleteAllBanks();

                foreach (var r in importBankList)
                {
                    if (r.Import)
                    {
                        // UsedByRPP compares case-sensitively with "True": "True" gives true,
                        // while "true" or "Yes" give false.
                        Bank newBank = new Bank
                        {
                            BIC = r.BIC,
                            BankName = r.BankName,
                            UsedByRPP = "True".Equals(r.UsedByRpp),
                            ImportFileName = r.ImportFileName,
                            ImportFileDate = dtNow,
                            ImportBy = Globals.UserId,
                            CreatedDate = dtNow,
                            CreatedBy = Globals.UserId,
                        };

                        CommonHelper.AddBank(newBank);
                    }
                }

                Cursor.Current = Cursors.Default;

                // The list is cut down to the imported rows, so the grid and any later sample
                // export show only these. For example, 10 rows with 7 ticked produce "7 records
                // are imported into the system".
                var ir = importBankList.Where(x => x.Import).ToList();

                importBankList = ir;

                WFormHelper.InfoDialog(string.Format(msgImported, ir.Count), "Information");

                // Once the rows are stored, the selection, status and UsedByRpp columns are
                // hidden.
                dgvBIC.SetVisible("Import", false);
                dgvBIC.SetVisible("ImportStatus", false);
                dgvBIC.SetVisible("UsedByRpp", false);

                RefreshDgvBIC();
                // Set last, so it stays false if any step above threw.
                bankImported = true;
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }

            // Also reset outside the try, so the cursor is restored after an exception. On the No
            // path the cursor was never changed.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Editing works only on data rows (RowIndex -1 is the header) and only before this file's
        /// rows have been imported. After the dialog, the whole list is re-validated, the Import
        /// button follows the valid count, and the grid is rebound with the edited row selected.
        /// </summary>
        private void dgvBIC_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex > -1 && bankImported == false)
                {
                    EditBICRecord(e.RowIndex);
                    int cr = CheckValidBankBIC(importBankList, ImportBicFileName);
                    EnableBicImport(cr);

                    RefreshDgvBIC(e.RowIndex);
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        /// <summary>
        /// Opens the BIC dialog in import mode on a copy of the row, then replaces the list entry
        /// with a new BankImport built from the dialog's ImportActiveRecord. Only BIC, BankName,
        /// UsedByRpp, Import and ImportStatus carry over. ImportFileName is filled in again by the
        /// re-validation the caller runs next, but only if the row is valid.
        /// </summary>
        private void EditBICRecord(int rowindex)
        {
            var r = importBankList[rowindex];
            // The UsedByRpp string becomes a bool for the dialog and is turned back into "True" or
            // "False" below.
            Bank record = new Bank { BIC = r.BIC, BankName = r.BankName, UsedByRPP = r.UsedByRpp.Equals("True") };
            FrmAddUpdateBicCode f = new FrmAddUpdateBicCode(record) { ImportMode = true };

            f.ShowDialog();

            var rec = f.ImportActiveRecord;

            importBankList[rowindex] = new BankImport
            {
                BIC = rec.BIC,
                BankName = rec.BankName,
                UsedByRpp = rec.UsedByRPP ? "True" : "False",
                Import = r.Import,
                ImportStatus = r.ImportStatus,
            };
        }

        /// <summary>
        /// Toggles a row's Import flag when a cell in column 0 is clicked. Rows with the
        /// invalid-data status cannot be toggled. Because the grid is read-only, the new value is
        /// written to the cell here as well as to the list row.
        /// </summary>
        private void dgvBIC_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                var r = importBankList[e.RowIndex];

                if (r.ImportStatus.Equals(errInvalidData))
                    return;

                r.Import = !r.Import;
                dgvBIC.Rows[e.RowIndex].Cells["Import"].Value = r.Import;
            }
        }

        #endregion BIC Code Events

        #region Merchant Product Events

        /// <summary>
        /// Merchant product version of the file chain: read and validate, build the grid, clear the
        /// imported flag, import after confirmation, then update the profile checks. Exceptions are
        /// logged and shown.
        /// </summary>
        private void btnOpenFileMerchant_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = ImportHelper.OpenCSVFile("Select Merchant Product Import File");
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    ImportmerchantProductFileName = ofd.FileName;
                    ReadMerchantProductFile(ofd.FileName);
                    SetupDGVMerchant();

                    merchantProductImported = false;
                    ImportMerchantProduct();
                    CommonHelper.UpdateProfileImportTableChecks();
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        /// <summary>
        /// Unlike the BIC reader, this keeps every record GetMerchantCSVRecords returns and applies
        /// no CodeValue filter; it returns the valid count.
        /// </summary>
        private int ReadMerchantProductFile(string filename)
        {
            importMerchantProductList = new List<MerchantProductImport>();
            importMerchantProductList = ImportHelper.GetMerchantCSVRecords<MerchantProductImport, MerchantProductImportMap>(filename);
            return CheckValidMerchantProduct(importMerchantProductList, filename);
        }

        /// <summary>
        /// A row is valid when MerchantCode and ProductCode are both non-empty. Import, status and
        /// file name follow the same rules as CheckValidBankBIC, and a null list returns 0.
        /// </summary>
        private int CheckValidMerchantProduct(IEnumerable<MerchantProductImport> reclist, string filename)
        {
            int count = 0;

            if (reclist == null)
                return 0;

            foreach (var r in reclist)
            {
                if (!string.IsNullOrEmpty(r.MerchantCode) && !string.IsNullOrEmpty(r.ProductCode))
                {
                    r.Import = r.ImportStatus.Equals(errInvalidData) ? true : r.Import;
                    r.ImportStatus = msgReadyImport;
                    r.ImportFileName =filename.GetFileName();
                    count++;
                }
                else
                {
                    r.ImportStatus = errInvalidData;
                    r.Import = false;
                }
            }
            return count;
        }

        /// <summary>
        /// Builds the merchant grid from importMerchantProductList. CompanyRegistrationNo,
        /// ServiceSubscribed and CreditingAgent are hidden while rows are reviewed;
        /// ImportMerchantProduct shows them again after storing.
        /// </summary>
        private void SetupDGVMerchant()
        {
            string colImport = "Import";
            string colImportStatus = "ImportStatus";
            string colcompanyregno = "CompanyRegistrationNo";
            string colmerchantco = "MerchantCode";
            string colmerchantname = "MerchantName";
            string colproductcode = "ProductCode";
            string colproductname = "ProductName";
            string colservicesubs = "ServiceSubscribed";
            string colcreditingagent = "CreditingAgent";
            string colmerchantstatus = "MerchantStatus";
            string productstatus = "ProductStatus";
            string colimportfilename = "ImportFileName";
            string colimportdate = "ImportDate";
            string colImportBy = "ImportBy";
            string colRowStatus = "RowStatus";
            string colCreatedDate = "CreatedDate";
            string colCreatedBy = "CreatedBy";
            string colUpdatedDate = "UpdatedDate";
            string colUpdatedBy = "UpdateBy";

            dgvMerchant.ReadOnly = true;
            dgvMerchant.AllowUserToAddRows = false;
            dgvMerchant.AlternatingRowsDefaultCellStyle.BackColor = Color.Azure;

            dgvMerchant.Columns.Clear();
            dgvMerchant.DataSource = importMerchantProductList.ToDataTable();
            dgvMerchant.AutoResizeColumnHeadersHeight();

            dgvMerchant.SetAutosizeColumn(colImport);
            dgvMerchant.SetDisplayIndex(colImport, 0);
            dgvMerchant.SetVisible(colImport, true);
            
            dgvMerchant.SetVisible(colcompanyregno, false);
            dgvMerchant.SetWidth(colcompanyregno, 200);

            dgvMerchant.SetHeaderText(colmerchantco, "Merchant Code");
            dgvMerchant.SetWidth(colmerchantco, 120);

            dgvMerchant.SetHeaderText(colmerchantname, "Merchant Name");
            dgvMerchant.SetWidth(colmerchantname, 200);

            dgvMerchant.SetHeaderText(colproductcode, "Product Code");
            dgvMerchant.SetWidth(colproductcode, 120);

            dgvMerchant.SetHeaderText(colproductname, "Product Name");
            dgvMerchant.SetWidth(colproductname, 200);

            dgvMerchant.SetVisible(colservicesubs, false);

            dgvMerchant.SetVisible(colcreditingagent, false);
            dgvMerchant.SetWidth(colcreditingagent, 120);

            dgvMerchant.SetHeaderText(colmerchantstatus, "Merchant Status");
            dgvMerchant.SetWidth(colmerchantstatus, 120);

            dgvMerchant.SetHeaderText(productstatus, "Product Status");
            dgvMerchant.SetWidth(productstatus, 120);

            dgvMerchant.SetHeaderText(colImportStatus, "Import Status");
            dgvMerchant.SetWidth(colImportStatus, 120);
            dgvMerchant.SetDisplayIndex(colImportStatus, 1);
            dgvMerchant.SetVisible(colImportStatus, true);

            dgvMerchant.SetVisible(colimportfilename, false);
            dgvMerchant.SetVisible(colimportdate, false);
            dgvMerchant.SetVisible(colImportBy, false);
            dgvMerchant.SetVisible(colRowStatus, false);
            dgvMerchant.SetVisible(colCreatedDate, false);
            dgvMerchant.SetVisible(colCreatedBy, false);
            dgvMerchant.SetVisible(colUpdatedDate, false);
            dgvMerchant.SetVisible(colUpdatedBy, false);
        }

        /// <summary>
        /// Rebinds to a fresh DataTable, because edits replace list entries; selects the given row
        /// when the list is not empty.
        /// </summary>
        private void RefreshMerchantDGV(int rowSelected = 0)
        {
            dgvMerchant.DataSource = importMerchantProductList.ToDataTable();

            if (importMerchantProductList.Count > 0)
                dgvMerchant.Rows[rowSelected].Selected = true;
        }

        /// <summary>
        /// Import button is enabled only for a positive valid count.
        /// </summary>
        private void EnableMerchantProductImport(int result)
        {
            if (result > 0)
            {
                btnImportMerchant.Enabled = true;
            }
            else
                btnImportMerchant.Enabled = false;
        }

        /// <summary>
        /// Deletes all stored merchant products, then adds one per ticked row, skipping duplicates.
        /// Declining the prompt returns before the delete and leaves rows editable.
        /// </summary>
        private void ImportMerchantProduct()
        {
            try
            {
                if (WFormHelper.QuestionDialog("Import Merchant Product Data?", "Confirm Action") == DialogResult.No)
                {
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;
                btnImportMerchant.Enabled = false;

                var dtNow = DateTime.Now;

                CommonHelper.DeleteAllMerchantProducts();

                foreach (var r in importMerchantProductList)
                {
                    if (r.Import)
                    {
                        // A ticked row is skipped, without error, whenever this check returns a
                        // count above zero for its merchant and product code pair.
                        var duplicateCount = CommonHelper.CheckMerchantProductDuplicatedRecord(r.MerchantCode, r.ProductCode);

                        if (duplicateCount > 0)
                        {
                            continue;
                        }

                        MerchantProduct newMerchantProduct = new MerchantProduct
                        {
                            CompanyRegistrationNo = r.CompanyRegistrationNo,
                            CreditingAgent = r.CreditingAgent,
                            MerchantCode = r.MerchantCode,
                            MerchantName = r.MerchantName,
                            MerchantStatus = r.MerchantStatus,
                            ProductCode = r.ProductCode,
                            ProductName = r.ProductName,
                            ProductStatus = r.ProductStatus,
                            ServiceSubscribed = r.ServiceSubscribed,
                            ImportBy = Globals.UserId,
                            ImportFileDate = dtNow,
                            ImportFileName = r.ImportFileName,
                            CreatedBy = Globals.UserId,
                            CreatedDate = dtNow,
                        };

                        CommonHelper.AddMerchantProduct(newMerchantProduct);
                    }
                }

                Cursor.Current = Cursors.Default;
                // The count shown is of rows with Import set, including any that the duplicate
                // check skipped.
                var ir = importMerchantProductList.Where(x => x.Import);

                importMerchantProductList = ir.ToList();

                WFormHelper.InfoDialog(string.Format(msgImported, ir.Count()), "Information");

                dgvMerchant.SetVisible("Import", false);
                dgvMerchant.SetVisible("ImportStatus", false);

                // These three columns were hidden during review and are shown once the rows are
                // stored.
                dgvMerchant.SetVisible("CompanyRegistrationNo", true);
                dgvMerchant.SetVisible("ServiceSubscribed", true);
                dgvMerchant.SetVisible("CreditingAgent", true);

                RefreshMerchantDGV();
                // Set only when every step above succeeded; it blocks double-click editing of
                // merchant rows.
                merchantProductImported = true;
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Edits a merchant row only before import and only for data rows, then re-validates with
        /// the stored file name, updates the Import button and rebinds with the edited row
        /// selected.
        /// </summary>
        private void dgvMerchant_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex > -1 && merchantProductImported == false)
                {
                    EditMerchantProductRecord(e.RowIndex);
                    var cr = CheckValidMerchantProduct(importMerchantProductList, ImportmerchantProductFileName);
                    EnableMerchantProductImport(cr);

                    RefreshMerchantDGV(e.RowIndex);
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        /// <summary>
        /// Opens the merchant dialog in import mode on a copy of the row and stores the result as a
        /// new entry. The nine data fields plus Import and ImportStatus are copied back;
        /// ImportFileName returns only through the re-validation that follows, for valid rows.
        /// </summary>
        private void EditMerchantProductRecord(int rowindex)
        {
            var r = importMerchantProductList[rowindex];
            MerchantProduct record = new MerchantProduct
            {
                CompanyRegistrationNo = r.CompanyRegistrationNo,
                MerchantCode = r.MerchantCode,
                MerchantName = r.MerchantName,
                MerchantStatus = r.MerchantStatus,
                ProductCode = r.ProductCode,
                ProductName = r.ProductName,
                ProductStatus = r.ProductStatus,
                ServiceSubscribed = r.ServiceSubscribed,
                CreditingAgent = r.CreditingAgent
            };

            FrmAddUpdateMerchantProductCode f = new FrmAddUpdateMerchantProductCode(record) { ImportMode = true };
            f.ShowDialog();

            var updrec = f.ImportActiveRecord;

            importMerchantProductList[rowindex] = new MerchantProductImport
            {
                CompanyRegistrationNo = updrec.CompanyRegistrationNo,
                MerchantCode = updrec.MerchantCode,
                MerchantName = updrec.MerchantName,
                MerchantStatus = updrec.MerchantStatus,
                ProductCode = updrec.ProductCode,
                ProductName = updrec.ProductName,
                ProductStatus = updrec.ProductStatus,
                ServiceSubscribed = updrec.ServiceSubscribed,
                CreditingAgent = updrec.CreditingAgent,
                Import = r.Import,
                ImportStatus = r.ImportStatus
            };
        }

        /// <summary>
        /// Flips Import for a clicked column-0 cell unless the row is marked invalid, and writes
        /// the value to the read-only grid cell.
        /// </summary>
        private void dgvMerchant_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                var r = importMerchantProductList[e.RowIndex];

                if (r.ImportStatus.Equals(errInvalidData))
                    return;

                r.Import = !r.Import;
                dgvMerchant.Rows[e.RowIndex].Cells["Import"].Value = r.Import;
            }
        }

        #endregion Merchant Product Events

        #region Payment Category Events
        /// <summary>
        /// Payment category version of the file chain; the steps and error handling match the BIC
        /// and merchant handlers.
        /// </summary>
        private void btnOpenFilePaymentCategory_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = ImportHelper.OpenCSVFile("Select Payment Category Import File");
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    ImportpaymentCategoryFileName = ofd.FileName;
                    ReadPaymentCategoryFile(ImportpaymentCategoryFileName);
                    SetupDGVPaymentCategory();

                    paymentCategoryImported = false;
                    ImportPaymentCategory();
                    CommonHelper.UpdateProfileImportTableChecks();
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        /// <summary>
        /// Replaces the list with the CSV records, validates them and returns the valid count.
        /// </summary>
        private int ReadPaymentCategoryFile(string filename)
        {
            importPaymentCategoryList = new List<PaymentCategoryImport>();
            importPaymentCategoryList = ImportHelper.GetCSVRecords<PaymentCategoryImport, PaymentCategoryImportMap>(filename, true, ",");
            return CheckValidPaymentCategory(importPaymentCategoryList, filename);
        }

        /// <summary>
        /// A row is valid when CategoryCode and CategorySubCode are both non-empty; Description is
        /// not checked. Other rules match CheckValidBankBIC.
        /// </summary>
        private int CheckValidPaymentCategory(IEnumerable<PaymentCategoryImport> reclist, string filename)
        {
            int count = 0;

            if (reclist == null)
                return 0;

            foreach (var r in reclist)
            {
                if (!string.IsNullOrEmpty(r.CategoryCode) && 
                    !string.IsNullOrEmpty(r.CategorySubCode))
                {
                    r.Import = r.ImportStatus.Equals(errInvalidData) ? true : r.Import;
                    r.ImportStatus = msgReadyImport;
                    r.ImportFileName = filename.GetFileName();
                    count++;
                }
                else
                {
                    r.ImportStatus = errInvalidData;
                    r.Import = false;
                }
            }
            return count;
        }

        /// <summary>
        /// Builds the payment category grid, with Import first, ImportStatus second, and code, sub
        /// code and description columns labelled.
        /// </summary>
        private void SetupDGVPaymentCategory()
        {
            string colImport = "Import";
            string colImportStatus = "ImportStatus";
            string colcategorycode = "CategoryCode";
            string colcategorysub = "CategorySubCode";
            string colDesc = "Description";
            string colimportfilename = "ImportFileName";
            string colimportdate = "ImportDate";
            string colImportBy = "ImportBy";
            string colRowStatus = "RowStatus";
            string colCreatedDate = "CreatedDate";
            string colCreatedBy = "CreatedBy";
            string colUpdatedDate = "UpdatedDate";
            string colUpdatedBy = "UpdateBy";

            dgvPaymentCategory.ReadOnly = true;
            dgvPaymentCategory.AllowUserToAddRows = false;
            dgvPaymentCategory.AlternatingRowsDefaultCellStyle.BackColor = Color.Azure;

            dgvPaymentCategory.Columns.Clear();
            dgvPaymentCategory.DataSource = importPaymentCategoryList.ToDataTable();
            dgvPaymentCategory.AutoResizeColumnHeadersHeight();

            dgvPaymentCategory.SetAutosizeColumn(colImport);
            dgvPaymentCategory.SetDisplayIndex(colImport, 0);
            dgvPaymentCategory.SetVisible(colImport, true);

            dgvPaymentCategory.SetHeaderText(colcategorycode, "Category Code");
            dgvPaymentCategory.SetWidth(colcategorycode, 120);

            dgvPaymentCategory.SetHeaderText(colcategorysub, "Category Sub Code");
            dgvPaymentCategory.SetWidth(colcategorysub, 150);

            dgvPaymentCategory.SetHeaderText(colDesc, "Description");
            dgvPaymentCategory.SetWidth(colDesc, 100);

            dgvPaymentCategory.SetHeaderText(colImportStatus, "Import Status");
            dgvPaymentCategory.SetWidth(colImportStatus, 120);
            dgvPaymentCategory.SetDisplayIndex(colImportStatus, 1);
            dgvPaymentCategory.SetVisible(colImportStatus, true);

            dgvPaymentCategory.SetVisible(colimportfilename, false);
            dgvPaymentCategory.SetVisible(colimportdate, false);
            dgvPaymentCategory.SetVisible(colImportBy, false);
            dgvPaymentCategory.SetVisible(colRowStatus, false);
            dgvPaymentCategory.SetVisible(colCreatedDate, false);
            dgvPaymentCategory.SetVisible(colCreatedBy, false);
            dgvPaymentCategory.SetVisible(colUpdatedDate, false);
            dgvPaymentCategory.SetVisible(colUpdatedBy, false);
        }

        /// <summary>
        /// Rebinds from the list and selects the given row when there is one.
        /// </summary>
        private void RefreshPaymentCategoryDGV(int rowSelected = 0)
        {
            dgvPaymentCategory.DataSource = importPaymentCategoryList.ToDataTable();

            if (importPaymentCategoryList.Count > 0)
                dgvPaymentCategory.Rows[rowSelected].Selected = true;
        }

        /// <summary>
        /// Enables the Import button only when at least one row is valid.
        /// </summary>
        private void EnablePaymentCategoryImport(int result)
        {
            if (result > 0)
            {
                btnImportPaymentCategory.Enabled = true;
            }
            else
                btnImportPaymentCategory.Enabled = false;
        }

        /// <summary>
        /// Deletes all stored payment categories, then adds one per ticked row. Rows for which
        /// CheckPaymentCategoryDuplicatedRecord returns a count above zero for their code and sub
        /// code are skipped silently.
        /// </summary>
        private void ImportPaymentCategory()
        {
            try
            {
                if (WFormHelper.QuestionDialog("Import Payment Category Data?", "Confirm Action") == DialogResult.No)
                {
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;
                btnImportPaymentCategory.Enabled = false;

                var dtNow = DateTime.Now;

                CommonHelper.DeleteAllPaymentCategory();

                foreach (var r in importPaymentCategoryList)
                {
                    if (r.Import)
                    {
                        var duplicateCount = CommonHelper.CheckPaymentCategoryDuplicatedRecord(r.CategoryCode, r.CategorySubCode);

                        if (duplicateCount > 0)
                        {
                            continue;
                        }

                        PaymentCategory newPaymentCategory = new PaymentCategory
                        {
                            CategoryCode = r.CategoryCode,
                            CategorySubCode = r.CategorySubCode,
                            ImportFileName = r.ImportFileName,
                            ImportBy = Globals.UserId,
                            ImportFileDate = dtNow,
                            Description = r.Description,
                            CreatedBy = Globals.UserId,
                            CreatedDate = dtNow,
                        };

                        CommonHelper.AddPaymentCategory(newPaymentCategory);
                    }
                }

                Cursor.Current = Cursors.Default;
                var ir = importPaymentCategoryList.Where(x => x.Import);

                importPaymentCategoryList = ir.ToList();

                // Counts all ticked rows, duplicates that were skipped included.
                WFormHelper.InfoDialog(string.Format(msgImported, ir.Count()), "Information");

                dgvPaymentCategory.SetVisible("Import", false);
                dgvPaymentCategory.SetVisible("ImportStatus", false);

                RefreshPaymentCategoryDGV();
                // Set only if storing succeeded; it disables double-click editing afterwards.
                paymentCategoryImported = true;
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Same edit, re-validate and rebind sequence as the other grids, blocked once the
        /// categories are imported.
        /// </summary>
        private void dgvPaymentCategory_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex > -1 && paymentCategoryImported == false)
                {
                    EditPaymentCategoryRecord(e.RowIndex);
                    var cr = CheckValidPaymentCategory(importPaymentCategoryList, ImportpaymentCategoryFileName);
                    EnablePaymentCategoryImport(cr);

                    RefreshPaymentCategoryDGV(e.RowIndex);
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        /// <summary>
        /// Only CategoryCode, CategorySubCode and Description go to the dialog and back; Import and
        /// ImportStatus are kept from the old row, and ImportFileName is refilled by re-validation.
        /// </summary>
        private void EditPaymentCategoryRecord(int rowindex)
        {
            var r = importPaymentCategoryList[rowindex];
            PaymentCategory record = new PaymentCategory
            {
                CategoryCode = r.CategoryCode,
                CategorySubCode = r.CategorySubCode,
                Description = r.Description,
            };

            FrmAddUpdatePaymentCategory f = new FrmAddUpdatePaymentCategory(record) { ImportMode = true };
            f.ShowDialog();
            var updrec = f.ImportActiveRecord;

            importPaymentCategoryList[rowindex] = new PaymentCategoryImport
            {
                CategoryCode = updrec.CategoryCode,
                CategorySubCode = updrec.CategorySubCode,
                Description = updrec.Description,
                Import = r.Import,
                ImportStatus = r.ImportStatus
            };
        }

        /// <summary>
        /// Column-0 clicks flip Import unless the row is invalid; the cell is updated directly
        /// because the grid is read-only.
        /// </summary>
        private void dgvPaymentCategory_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                var r = importPaymentCategoryList[e.RowIndex];

                if (r.ImportStatus.Equals(errInvalidData))
                    return;

                r.Import = !r.Import;
                dgvPaymentCategory.Rows[e.RowIndex].Cells["Import"].Value = r.Import;
            }
        }

        #endregion Payment Category Events
        #region Bank Holiday events

        /// <summary>
        /// Bank holiday version of the file chain; it also reloads the stored holidays into
        /// bankHolidayRecordList before the file is read.
        /// </summary>
        private void btnOpenFileBankHoliday_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = ImportHelper.OpenCSVFile("Select Bank Holiday Import File");
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    LoadBankHolidays();

                    ImportbankHolidayFileName = ofd.FileName;
                    ReadBankHolidayFile(ImportbankHolidayFileName);
                    SetupDGVBankHoliday();

                    bankHolidayImported = false;
                    ImportBankHoliday();
                    CommonHelper.UpdateProfileImportTableChecks();
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        private void LoadBankHolidays()
        {
            bankHolidayRecordList = CommonHelper.GetBankHoliday(false);
        }

        /// <summary>
        /// Replaces the holiday list with the CSV records, validates them and returns the valid
        /// count.
        /// </summary>
        private int ReadBankHolidayFile(string filename)
        {
            importBankHolidayList = new List<BankHolidayImport>();
            importBankHolidayList = ImportHelper.GetCSVRecords<BankHolidayImport, BankHolidayImportMap>(filename, true, ",");
            return CheckValidBankHoliday(importBankHolidayList, filename);
        }

        /// <summary>
        /// Only HolidayName is required; HolidayDate is not checked, so a row with a name and any
        /// date counts as valid. Other rules match CheckValidBankBIC.
        /// </summary>
        private int CheckValidBankHoliday(IEnumerable<BankHolidayImport> reclist, string filename)
        {
            int count = 0;

            if (reclist == null)
                return 0;

            foreach (var r in reclist)
            {
                if (!string.IsNullOrEmpty(r.HolidayName))
                {
                    r.Import = r.ImportStatus.Equals(errInvalidData) ? true : r.Import;
                    r.ImportStatus = msgReadyImport;
                    r.ImportFileName = filename.GetFileName();
                    count++;
                }
                else
                {
                    r.ImportStatus = errInvalidData;
                    r.Import = false;
                }
            }
            return count;
        }

        /// <summary>
        /// Builds the holiday grid, labelling HolidayDate as "Date" and HolidayName as "Holiday
        /// Name", with Import and ImportStatus first.
        /// </summary>
        private void SetupDGVBankHoliday()
        {
            string colImport = "Import";
            string colImportStatus = "ImportStatus";
            string colDate = "HolidayDate";
            string colName = "HolidayName";
            string colimportfilename = "ImportFileName";
            string colimportdate = "ImportDate";
            string colImportBy = "ImportBy";
            string colRowStatus = "RowStatus";
            string colCreatedDate = "CreatedDate";
            string colCreatedBy = "CreatedBy";
            string colUpdatedDate = "UpdatedDate";
            string colUpdatedBy = "UpdateBy";

            dgvBankHoliday.ReadOnly = true;
            dgvBankHoliday.AllowUserToAddRows = false;
            dgvBankHoliday.AlternatingRowsDefaultCellStyle.BackColor = Color.Azure;

            dgvBankHoliday.Columns.Clear();
            dgvBankHoliday.DataSource = importBankHolidayList.ToDataTable();
            dgvBankHoliday.AutoResizeColumnHeadersHeight();

            dgvBankHoliday.SetAutosizeColumn(colImport);
            dgvBankHoliday.SetDisplayIndex(colImport, 0);
            dgvBankHoliday.SetVisible(colImport, true);

            dgvBankHoliday.SetHeaderText(colDate, "Date");
            dgvBankHoliday.SetWidth(colDate, 120);

            dgvBankHoliday.SetHeaderText(colName, "Holiday Name");
            dgvBankHoliday.SetWidth(colName, 200);

            dgvBankHoliday.SetHeaderText(colImportStatus, "Import Status");
            dgvBankHoliday.SetWidth(colImportStatus, 120);
            dgvBankHoliday.SetDisplayIndex(colImportStatus, 1);
            dgvBankHoliday.SetVisible(colImportStatus, true);

            dgvBankHoliday.SetVisible(colimportfilename, false);
            dgvBankHoliday.SetVisible(colimportdate, false);
            dgvBankHoliday.SetVisible(colImportBy, false);
            dgvBankHoliday.SetVisible(colRowStatus, false);
            dgvBankHoliday.SetVisible(colCreatedDate, false);
            dgvBankHoliday.SetVisible(colCreatedBy, false);
            dgvBankHoliday.SetVisible(colUpdatedDate, false);
            dgvBankHoliday.SetVisible(colUpdatedBy, false);
        }

        /// <summary>
        /// Rebinds from the list and selects the given row when the list is not empty.
        /// </summary>
        private void RefreshBankHolidayDGV(int rowSelected = 0)
        {
            dgvBankHoliday.DataSource = importBankHolidayList.ToDataTable();

            if (importBankHolidayList.Count > 0)
                dgvBankHoliday.Rows[rowSelected].Selected = true;
        }

        private void EnableBankHolidayImport(int result)
        {
            if (result > 0)
            {
                btnImportBankHoliday.Enabled = true;
            }
            else
                btnImportBankHoliday.Enabled = false;
        }

        /// <summary>
        /// Deletes all stored holidays and adds one per ticked row. Unlike the merchant and
        /// category imports, there is no duplicate check, so every ticked row is added.
        /// </summary>
        private void ImportBankHoliday()
        {
            try
            {
                if (WFormHelper.QuestionDialog("Import Bank Holiday Data?", "Confirm Action") == DialogResult.No)
                {
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;
                btnImportBankHoliday.Enabled = false;

                var dtNow = DateTime.Now;

                CommonHelper.DeleteAllBankHoliday();

                foreach (var r in importBankHolidayList)
                {
                    if (r.Import)
                    {
                        BankHoliday newBankHoliday = new BankHoliday
                        {
                            HolidayName = r.HolidayName,
                            HolidayDate = r.HolidayDate,
                            ImportFileName = r.ImportFileName,
                            ImportBy = Globals.UserId,
                            ImportFileDate = dtNow,
                            CreatedBy = Globals.UserId,
                            CreatedDate = dtNow,
                        };

                        CommonHelper.AddBankHoliday(newBankHoliday);
                    }
                }

                Cursor.Current = Cursors.Default;
                var ir = importBankHolidayList.Where(x => x.Import);

                importBankHolidayList = ir.ToList();

                // Reports the number of ticked rows, all of which were added unless an exception
                // stopped the loop.
                WFormHelper.InfoDialog(string.Format(msgImported, ir.Count()), "Information");

                dgvBankHoliday.SetVisible("Import", false);
                dgvBankHoliday.SetVisible("ImportStatus", false);

                RefreshBankHolidayDGV();
                bankHolidayImported = true;
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Holiday rows can be edited only before import; after the dialog, the list is
        /// re-validated and the grid rebound on the edited row.
        /// </summary>
        private void dgvBankHoliday_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex > -1 && bankHolidayImported == false)
                {
                    EditBankHolidayRecord(e.RowIndex);
                    int cr = CheckValidBankHoliday(importBankHolidayList, ImportbankHolidayFileName);
                    EnableBankHolidayImport(cr);

                    RefreshBankHolidayDGV(e.RowIndex);
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        /// <summary>
        /// Only HolidayDate and HolidayName pass through the dialog. Import and ImportStatus are
        /// kept from the old row, and ImportFileName is refilled by re-validation for valid rows.
        /// </summary>
        private void EditBankHolidayRecord(int rowindex)
        {
            var r = importBankHolidayList[rowindex];
            BankHoliday record = new BankHoliday
            {
                HolidayDate = r.HolidayDate,
                HolidayName = r.HolidayName,
            };

            FrmAddUpdateBankHoliday f = new FrmAddUpdateBankHoliday(record) { ImportMode = true };
            f.ShowDialog();
            var updrec = f.ImportActiveRecord;

            importBankHolidayList[rowindex] = new BankHolidayImport
            {
                HolidayDate = updrec.HolidayDate,
                HolidayName = updrec.HolidayName,
                Import = r.Import,
                ImportStatus = r.ImportStatus
            };
        }

        /// <summary>
        /// Flips Import for column-0 clicks on rows not marked invalid and mirrors the value into
        /// the read-only grid.
        /// </summary>
        private void dgvBankHoliday_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                var r = importBankHolidayList[e.RowIndex];

                if (r.ImportStatus.Equals(errInvalidData))
                    return;

                r.Import = !r.Import;
                dgvBankHoliday.Rows[e.RowIndex].Cells["Import"].Value = r.Import;
            }
        }
        #endregion

        /// <summary>
        /// Runs the BIC sample export; any exception is logged and shown instead of escaping the
        /// handler.
        /// </summary>
        private void lnkBICFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ExportBICSample();
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        /// <summary>
        /// Asks for a save path, defaulting to FileBICExport with the current yyMMdd date, and
        /// writes importBankList through the BankImportMap mapping. Success or failure is reported
        /// from WriteCSVRecords' return value, and cancelling writes nothing. After an import, only
        /// the imported rows are written.
        /// </summary>
        private void ExportBICSample()
        {
            SaveFileDialog sfd = new SaveFileDialog
            {
                FileName = string.Format(FileBICExport, DateTime.Now.ToString("yyMMdd"))
            };

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                if (ImportHelper.WriteCSVRecords<BankImport, BankImportMap>(importBankList, sfd.FileName, false, ","))
                {
                    WFormHelper.InfoDialog(string.Format(msgBICExported, sfd.FileName), "Information");
                }
                else
                    WFormHelper.ErrorDialog(errExportFailed);
            }
        }

        /// <summary>
        /// Runs the merchant sample export, logging and showing any exception.
        /// </summary>
        private void lnkMerchantProductFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ExportMerchantProductSample();
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        /// <summary>
        /// Writes importMerchantProductList to the chosen path, defaulting to
        /// FileMerchantProductExport with today's yyMMdd date. The list starts empty, so this can
        /// run before any file is read. The result of WriteCSVRecords picks the info or error
        /// dialog.
        /// </summary>
        private void ExportMerchantProductSample()
        {
            SaveFileDialog sfd = new SaveFileDialog
            {
                FileName = string.Format(FileMerchantProductExport, DateTime.Now.ToString("yyMMdd"))
            };

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                if (ImportHelper.WriteCSVRecords<MerchantProductImport, MerchantProductImportMap>(importMerchantProductList, sfd.FileName, true, ","))
                {
                    WFormHelper.InfoDialog(string.Format(msgMerchantProductExported, sfd.FileName), "Information");
                }
                else
                    WFormHelper.ErrorDialog(errExportFailed);
            }
        }
    }
}
