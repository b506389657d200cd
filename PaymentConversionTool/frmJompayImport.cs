/*
 * Loads tab-separated biller and payment files into in-memory import lists, checks each row
 * against the billers already stored through JompayHelper, shows the results in two grids and
 * writes the accepted rows back on request. Each tab follows the same order: opening a file
 * reloads BillerRecordList, parses the file into a fresh list, validates it, rebuilds the grid,
 * and enables Import only when at least one row is ready. Double-clicking a row opens an edit
 * dialog that is handed the same list, after which the whole list is validated again and the grid
 * rebound. After a successful import, a flag blocks further edits on that tab until another file
 * is opened. Two links write sample files whose first line is the exact header the readers expect.
 */
using BRIROREN.Common.Data;
using BRIROREN.Common.Interface;
using BRIROREN.Jompay.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace PaymentConversionTool
{
    public partial class frmJompayImport : Form
    {
        /// <summary>
        /// The field is initialised in the static initializer, where the current method's declaring
        /// type is this form, so log entries are tagged with frmJompayImport.
        /// </summary>
        private static readonly ILogger logger = new Logger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The two headers are compared with the first file line as whole strings, so column order,
        /// spelling, case and tab separators must match exactly. The Err and Msg texts become each
        /// row's ImportStatus. ErrAmountExceedMax and ErrAmountLessMin take the formatted limit as
        /// {0} and a limit label as {1}.
        /// </summary>
        private const string
                    HdrBillerFile       = "Biller Code\tBiller Name\tBiller Limit\tMinimum Payment Amount",
                    HdrPaymentFile      = "Biller Code\tBiller Name\tAmount\tRRN\tRRN2",
                    ErrBillerCodeExist  = "Biller code already exist.",
                    ErrBillerCodeInvalid = "Biller code invalid.",
                    ErrAmountExceedMax  = "Amount exceed limit {0}. [{1}]",
                    ErrAmountLessMin    = "Amount less than minimum {0}. [{1}]",
                    ErrImportDupRec     = "Duplicate Biller Code + RRN1 + RRN2.",
                    MsgReadyImport      = "Ready to import.",
                    MsgPaymentImported  = "Payment data imported.",
                    MsgBillerImported   = "Biller data imported.",
                    FilePaymentExport   = "JomPay_Payment_Export {0}.txt",
                    FileBillerExport    = "JomPay_Biller_Export {0}.txt";

        /// <summary>
        /// Holds the billers already stored, fetched by LoadBillers each time a file is opened.
        /// Both validators look codes up here, so it must be loaded before either runs; it stays
        /// null until the first file is opened.
        /// </summary>
        IEnumerable<JompayBiller> BillerRecordList;
        /// <summary>
        /// Holds the rows parsed from the last biller file. The list is replaced on every read, so
        /// edits made to an earlier file's rows are dropped when a new file is opened.
        /// </summary>
        List<JompayBillerImport> ImportBillerList;
        List<JompayPaymentImport> ImportPaymentList;
        /// <summary>
        /// This is the same character that joins the header columns, so splitting a header-shaped
        /// line yields exactly the expected columns.
        /// </summary>
        char ImportSeparator = '\t';
        /// <summary>
        /// Each flag is set to true after a successful import and back to false when a new file is
        /// opened on that tab; while it is true, double-clicks on that tab's grid are ignored.
        /// </summary>
        bool BPaymentImported = false, BBillerImported = false;
        /// <summary>
        /// Starts at Globals.JompayTxnLimit and is replaced by the SystemPaymentLimit option when
        /// the form loads, if that option is present.
        /// </summary>
        decimal MaxAmount = Globals.JompayTxnLimit;

        public frmJompayImport()
        {
            InitializeComponent();
            logger.EnterMethod(MethodInfo.GetCurrentMethod().Name);
            ToolTip tt = new ToolTip();
            tt.SetToolTip(lnkBillerTemplateFile, "Generate sample biller import file.");
            tt.SetToolTip(lnkGeneratePaymentFile, "Generate sample payment import file.");

            // The lists are created here so the grids bound on Load have a non-null source before
            // any file is opened.
            ImportBillerList = new List<JompayBillerImport>();
            ImportPaymentList = new List<JompayPaymentImport>();
        }

        private void frmJompayImport_Load(object sender, EventArgs e)
        {
            // Both grids are set up before any file is chosen, bound to the empty lists from the
            // constructor, so the column layout is in place from the start.
            SetupDGVPayment();
            SetupDGVBiller();
            LoadSystemDefault();
        }

        private void LoadSystemDefault()
        {
            // Without the key, the limit keeps its field default; with it, Convert.ToDecimal
            // throws if the stored value cannot be converted to a decimal.
            if (Globals.AppOptions.ContainsKey("SystemPaymentLimit"))
            {
                MaxAmount = Convert.ToDecimal(Globals.AppOptions["SystemPaymentLimit"]);
            }
        }

        private void LoadBillers()
        {
            // Fetched again on each file open, so the duplicate and existence checks see billers
            // added since the form opened, including those imported from the Biller tab.
            BillerRecordList = JompayHelper.GetBiller();
        }

        #region Biller

        private void btnOpenBillerFile_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "TXT files | *.txt";
                ofd.Title = "Select Biller Import File";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // Billers are loaded first because ReadBillerFile ends with
                    // CheckDuplicateBiller, which looks every code up in BillerRecordList.
                    LoadBillers();
                    int result = ReadBillerFile(ofd.FileName);
                    // The grid is rebuilt from the new list, and the import flag is cleared so
                    // rows of this file can be edited.
                    SetupDGVBiller();
                    EnableBillerImport(result);
                    BBillerImported = false;
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        private void btnImportBiller_Click(object sender, EventArgs e)
        {
            try
            {
                // Answering No leaves the list, the button and the flag unchanged.
                if (WFormHelper.QuestionDialog("Import Biller Data ?", "Confirm Action") == DialogResult.No)
                {
                    return;
                }
                Cursor.Current = Cursors.WaitCursor;
                // The button is disabled up front so a second click cannot repeat the writes; it
                // is enabled again only by opening a new file or by an edit that leaves rows
                // ready.
                btnImportBiller.Enabled = false;

                // One timestamp is shared by every biller and favourite in this batch, while the
                // payment update below takes its own DateTime.Now for each row.
                DateTime NowTime = DateTime.Now;

                // Only rows marked ready by CheckDuplicateBiller are written, in list order. If a
                // write throws, rows already written stay written, BBillerImported stays false and
                // the button stays disabled.
                foreach (JompayBillerImport rec in ImportBillerList.Where(c => c.Import == true))
                {
                    if (rec.Import)
                    {
                        JompayBiller biller = new JompayBiller()
                        {
                            BillerCode = rec.BillerCode,
                            BillerName = rec.BillerName,
                            MaximumAmount = rec.MaximumAmount,
                            MinimumAmount = rec.MinimumAmount,
                            CreatedBy = Globals.UserId,
                            CreatedDate = NowTime,
                        };
                        JompayHelper.AddBiller(biller);

                        // The favourite takes the biller's minimum amount as its default amount.
                        if (rec.AddFav)
                        {
                            JompayFavouriteBiller fav = new JompayFavouriteBiller()
                            {
                                BillerCode = biller.BillerCode,
                                BillerName = biller.BillerName,
                                Amount = biller.MinimumAmount,
                                UserId = Globals.UserId,
                                CreatedBy = Globals.UserId,
                                CreatedDate = NowTime,
                            };
                            JompayHelper.AddFavBiller(fav);
                        }

                        // update biller name if exist in current payment
                        JompayPayment jomp = new JompayPayment()
                        {
                            BillerCode = rec.BillerCode,
                            BillerName = rec.BillerName,
                            UpdatedBy = Globals.UserId,
                            UpdatedDate = DateTime.Now,
                            RowStatus = Globals.RowStatusActive,
                        };
                        // The JompayPayment object carries the biller code, the name and the
                        // active row status, and true is passed as the second argument. This call
                        // is made for every imported biller.
                        JompayHelper.UpdateAllPaymentStatus(jomp, true);
                    }
                }
                Cursor.Current = Cursors.Default;
                WFormHelper.InfoDialog(MsgBillerImported, "Information");
                // The flag is set only after every ready row has gone through, and from then on
                // the grid is locked against edits.
                BBillerImported = true;
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
            // This line runs on both the success path and the error path, so the wait cursor is
            // reset after a failure as well.
            Cursor.Current = Cursors.Default;
        }

        private void dgvBiller_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Clicks on the header row have RowIndex -1 and are ignored, as are clicks made
                // after an import has been committed. The recheck below uses the BillerRecordList
                // loaded when the file was opened.
                if (e.RowIndex > -1 && !BBillerImported)
                {
                    EditBillerRecord();
                    // The whole list is checked again because an edit to one code can change which
                    // row with that code is seen first and accepted.
                    int result = CheckDuplicateBiller(ImportBillerList);
                    EnableBillerImport(result);
                    RefreshBillerDGV();
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        /// <summary>
        /// Display edit dialog
        /// </summary>
        private void EditBillerRecord()
        {
            // The row is taken from the current selection rather than from the event; with
            // full-row, single selection, the double-clicked row is the selected one. The Id
            // column is hidden but still bound, so its value can be read here.
            int rindex = dgvBiller.SelectedCells[0].RowIndex;
            string id = dgvBiller.Rows[rindex].Cells["Id"].Value.ToString();
            FrmImportUpdateJompayBiller editForm = new FrmImportUpdateJompayBiller(id);
            // The dialog is handed the list itself, so the check that follows reads whatever the
            // dialog changed in it.
            editForm.ActiveRecordList = ImportBillerList;
            editForm.ShowDialog();
        }

        private void EnableBillerImport(int result)
        {
            // result is the number of rows marked ready; zero leaves Import disabled.
            if (result > 0)
            {
                btnImportBiller.Enabled = true;
            }
            else
            {
                btnImportBiller.Enabled = false;
            }
        }

        /// <summary>
        /// Read import file
        /// fill into ImportBillerList
        /// </summary>
        /// <param name="filename"></param>
        private int ReadBillerFile(string filename)
        {
            // A new list replaces the old one before reading, so an empty or rejected file leaves
            // no stale rows. The whole file is read into memory at once.
            ImportBillerList = new List<JompayBillerImport>();
            string[] lines = System.IO.File.ReadAllLines(filename);
            int id = 0, headcount = 0;

            foreach (string line in lines)
            {
                string[] data = line.Split(ImportSeparator);
                try
                {
                    // Only the first line is treated as the header. A matching header adds no row
                    // and uses no Id, so the first data row gets Id 0.
                    if (headcount++ == 0)
                    {
                        if (line != HdrBillerFile)
                        {
                            // A wrong header adds one row that carries only a status, and reading
                            // stops. That row's BillerCode is empty, so the check skips it and
                            // returns 0, which leaves Import disabled.
                            JompayBillerImport dummy = new JompayBillerImport { Id = id++, ImportStatus = "Invalid file header." };
                            ImportBillerList.Add(dummy);
                            break;
                        }
                    }
                    else
                    {
                        // Columns are positional: code, name, limit, minimum; extra columns are
                        // ignored. A line with fewer than four columns, or with amounts that
                        // Convert.ToDecimal cannot parse under the current culture, throws and is
                        // logged by the catch below.
                        JompayBillerImport imp = new JompayBillerImport()
                        {
                            Id = id++,
                            BillerCode = data[0],
                            BillerName = data[1],
                            MaximumAmount = Convert.ToDecimal(data[2]), // biller limit
                            MinimumAmount = Convert.ToDecimal(data[3]), // minimum payment amount
                        };
                        ImportBillerList.Add(imp);
                    }
                }
                catch (Exception ex)
                {
                    logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                }
            }

            // For example, rows 4200, 4200 and 5454, with 5454 already stored, give one ready row,
            // so Import is enabled.
            return CheckDuplicateBiller(ImportBillerList);
        }

        /// <summary>
        /// check duplicate before add to ImportBillerList
        /// </summary>
        /// <param name="reclist"></param>
        private int CheckDuplicateBiller(IEnumerable<JompayBillerImport> reclist)
        {
            // Counts the rows newly marked ready. Rows with an empty code, such as the
            // header-error row, keep their status and flags and are not counted. Matching is exact
            // and case-sensitive, with no trimming.
            int valid = 0;
            if (reclist != null)
            {
                // Codes already marked ready in this pass, so a code given twice in the file is
                // taken once.
                List<string> seenCodes = new List<string>();
                foreach (JompayBillerImport rec in reclist)
                {
                    if (!string.IsNullOrEmpty(rec.BillerCode))
                    {
                        // Example: the stored billers hold 5454 and the file lists 4200, 4200,
                        // 5454. The first 4200 is marked ready, the second 4200 and the 5454 both
                        // get ErrBillerCodeExist, and the method returns 1.
                        JompayBiller dup = BillerRecordList.FirstOrDefault(c => c.BillerCode == rec.BillerCode);
                        if (dup != null || seenCodes.IndexOf(rec.BillerCode) >= 0)
                        {
                            rec.ImportStatus = ErrBillerCodeExist;
                            rec.Import = false;
                        }
                        else
                        {
                            // Only accepted codes are recorded, so a code rejected because it is
                            // already stored has no effect on later rows.
                            seenCodes.Add(rec.BillerCode);
                            rec.Import = true;
                            rec.ImportStatus = MsgReadyImport;
                            valid++;
                        }
                    }
                }
            }
            return valid;
        }

        #endregion

        #region Payment
        /// <summary>
        /// Read and import payment file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpenPaymentFile_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "TXT files | *.txt";
                ofd.Title = "Select Payment Import File";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // Same order as the biller tab: stored billers must be loaded before
                    // ReadPaymentFile validates rows against them.
                    LoadBillers();
                    int result = ReadPaymentFile(ofd.FileName);
                    // The grid is rebuilt from the new list and the flag is cleared so the new
                    // rows can be edited.
                    SetupDGVPayment();
                    EnablePaymentImport(result);
                    BPaymentImported = false;
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        /// <summary>
        /// Commit import payment records 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnImportPayment_Click(object sender, EventArgs e)
        {
            try
            {
                // The confirmation warns that existing payments are cleared; answering No returns
                // before anything is read or written.
                if (WFormHelper.QuestionDialog("Import Payment Data ? This will clear all existing payment data.", "Confirm Action") == DialogResult.No)
                {
                    return;
                }
                Cursor.Current = Cursors.WaitCursor;
                btnImportPayment.Enabled = false;
                DateTime NowTime = DateTime.Now;

                // The current user's favourites are fetched before the payments are deleted. They
                // are used to skip adding a favourite that already has the same code and both
                // references.
                IEnumerable<JompayFavouriteBiller> favlist = JompayHelper.GetFavBiller().Where(c => c.UserId == Globals.UserId);
                // Every stored payment is deleted before the loop, so the stored payments
                // afterwards are exactly the rows imported here. If a later write throws, the
                // deletion has already taken effect.
                JompayHelper.DeleteAllPayment();

                foreach (JompayPaymentImport item in ImportPaymentList.Where(c => c.Import == true))
                {
                    // Text fields are trimmed before storing. Account, payer name and pay type
                    // come from the active company, and all rows share one CreatedDate.
                    JompayPayment pay = new JompayPayment
                    {
                        FromAccount = Globals.ActiveCompany.AccountNumber,
                        FromName = Globals.ActiveCompany.CompanyName,
                        PayType = Globals.ActiveCompany.PayType,
                        BillerCode = item.BillerCode.Trim(),
                        BillerName = item.BillerName.Trim(),
                        Amount = item.Amount,
                        RRN1 = item.RRN1.Trim(),
                        RRN2 = item.RRN2.Trim(),
                        ImportDate = item.ImportDate,
                        ImportFilename = item.ImportFilename,
                        CreatedBy = Globals.UserId,
                        CreatedDate = NowTime
                    };
                    JompayHelper.AddPayment(pay);

                    // if biller not in favourite then add into fav
                    if (favlist.FirstOrDefault(c => c.BillerCode == item.BillerCode.Trim() && c.RRN1 == item.RRN1.Trim() && c.RRN2 == item.RRN2.Trim()) == null)
                    {
                        JompayFavouriteBiller fav = new JompayFavouriteBiller()
                        {
                            UserId = Globals.UserId,
                            BillerCode = item.BillerCode.Trim(),
                            BillerName = item.BillerName.Trim(),
                            RRN1 = item.RRN1.Trim(),
                            RRN2 = item.RRN2.Trim(),
                            CreatedBy = Globals.UserId,
                            CreatedDate = NowTime
                        };
                        JompayHelper.AddFavBiller(fav);
                    }
                }
                Cursor.Current = Cursors.Default;
                WFormHelper.InfoDialog(MsgPaymentImported, "Information");
                BPaymentImported = true;
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Read file into ( ImportPaymentList ) list
        /// </summary>
        /// <param name="filename"></param>
        private int ReadPaymentFile(string filename)
        {
            ImportPaymentList = new List<JompayPaymentImport>();
            string[] lines = System.IO.File.ReadAllLines(filename);
            int id = 0;
            DateTime now = DateTime.Now;
            int hdrcount = 0;

            foreach (string line in lines)
            {
                string[] data = line.Split(ImportSeparator);
                try
                {
                    // Header handling is the same as in ReadBillerFile; a wrong header yields one
                    // status-only row and 0 ready rows.
                    if (hdrcount++ == 0)
                    {
                        if (line != HdrPaymentFile)
                        {
                            JompayPaymentImport dummy = new JompayPaymentImport { Id = id++, ImportStatus = "Invalid file header." };
                            ImportPaymentList.Add(dummy);
                            break;
                        }
                    }
                    else
                    {
                        // Five positional columns: code, name, amount, RRN1, RRN2. Each row also
                        // records the file path and one read timestamp shared by all rows. Id =
                        // id++ runs before the fields that can throw, so a failed line leaves a
                        // gap in the Ids, but the Ids stay unique.
                        JompayPaymentImport imp = new JompayPaymentImport
                        {
                            Id = id++,
                            BillerCode = data[0],
                            BillerName = data[1],
                            Amount = Convert.ToDecimal(data[2]),
                            RRN1 = data[3],
                            RRN2 = data[4],
                            ImportFilename = filename,
                            ImportDate = now
                        };
                        ImportPaymentList.Add(imp);
                    }
                }
                catch(Exception ex)
                {
                    logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                    // The row stays in the grid, unticked, so the import does not drop it unseen.
                    ImportPaymentList.Add(new JompayPaymentImport { Id = id++, ImportStatus = string.Format("Invalid data at line {0}.", hdrcount) });
                }
            }
            // The returned count of ready rows decides whether Import is enabled.
            return CheckValidBiller(ImportPaymentList);
        }

        /// <summary>
        /// Check if Biller code exist in database
        /// </summary>
        /// <param name="reclist"></param>
        /// <returns></returns>
        private int CheckValidBiller(IEnumerable<JompayPaymentImport> reclist)
        {
            // Rows with an empty BillerCode, such as the header-error and parse-error rows, are
            // skipped and not counted.
            int valid = 0;
            if (reclist != null)
            {
                List<string> seenKeys = new List<string>();
                bool dup = false;
                foreach (JompayPaymentImport rec in reclist)
                {
                    if (!string.IsNullOrEmpty(rec.BillerCode))
                    {
                        dup = false;
                        // The key joins the code and both references with tabs, for example 4200,
                        // A1 and B1 become "4200\tA1\tB1". A later row with the same three values
                        // is a duplicate even if its amount differs.
                        string chkstr = string.Format("{0}\t{1}\t{2}", rec.BillerCode, rec.RRN1, rec.RRN2);
                        // The first row with a given key is accepted and every later one is
                        // flagged. seenKeys is rebuilt on each call, so after an edit all rows are
                        // judged again in file order.
                        if (seenKeys.IndexOf(chkstr) < 0)
                        {
                            seenKeys.Add(chkstr);
                        }
                        else // mark as dup
                        {
                            dup = true; // duplicate BillerCode + RRN1 + RRN2
                        }

                        // Checks run in the order existence, duplicate, upper limit, lower limit,
                        // and the first one that fails sets the status. A row with an unknown code
                        // still records its key in seenKeys.
                        JompayBiller biller = BillerRecordList.FirstOrDefault(c => c.BillerCode == rec.BillerCode);
                        if (biller == null)
                        {
                            rec.ImportStatus = ErrBillerCodeInvalid;
                            rec.Import = false;
                        }
                        else if (dup)
                        {
                            // Whenever the code matches a stored biller, the stored name replaces
                            // the name read from the file.
                            rec.BillerName = biller.BillerName;
                            rec.ImportStatus = ErrImportDupRec;
                            rec.Import = false;
                        }
                        else
                        {
                            decimal amt = 0;
                            string limitType = "";
                            // The limit checks are done by CommonHelper, which returns through out
                            // parameters the limit it compared against and a label for it. amt is
                            // formatted with N2, so 5000 shows as 5,000.00 under a culture that
                            // uses comma grouping.
                            if (!CommonHelper.ValidatePaymentUpperAmount(rec.Amount, biller, out amt, out limitType))
                            {
                                rec.BillerName = biller.BillerName;
                                rec.ImportStatus = string.Format(ErrAmountExceedMax, amt.ToString("N2"), limitType);
                                rec.Import = false;
                            }
                            else if (!CommonHelper.ValidatePaymentLowerAmount(rec.Amount, biller, out amt, out limitType))
                            {
                                rec.BillerName = biller.BillerName;
                                rec.ImportStatus = string.Format(ErrAmountLessMin, amt.ToString("N2"), limitType);
                                rec.Import = false;
                            }
                            else
                            {
                                rec.Import = true;
                                rec.BillerName = biller.BillerName;
                                rec.ImportStatus = MsgReadyImport;
                                valid++;
                            }
                        }
                    }
                }
            }
            return valid;
        }

        /// <summary>
        /// Check if there is any valid records is ready to be import
        /// Enable import button if TRUE
        /// </summary>
        private void EnablePaymentImport(int result)
        {
            if (result > 0)
            {
                btnImportPayment.Enabled = true;
            }
            else
            {
                btnImportPayment.Enabled = false;
            }
        }

        private void dgvPayment_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Same guard as the biller grid: header clicks and clicks made after a committed
                // import are ignored.
                if (e.RowIndex > -1 && !BPaymentImported)
                {
                    // The row index comes from the event, whereas the biller tab reads it from the
                    // selection.
                    EditPaymentRecord(e.RowIndex);
                    int result = CheckValidBiller(ImportPaymentList);
                    EnablePaymentImport(result);
                    RefreshPaymentDGV();
                }
            }
            catch(Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        /// <summary>
        /// Edit invalid record and store to list
        /// </summary>
        /// <param name="rowindex"></param>
        private void EditPaymentRecord(int rowindex)
        {
            // The hidden but bound Id column identifies the record for the dialog.
            string id = dgvPayment.Rows[rowindex].Cells["Id"].Value.ToString();
            FrmImportUpdateJompayBillPayment editForm = new FrmImportUpdateJompayBillPayment(id);
            // The dialog is handed the list itself, so the recheck that follows reads its changes.
            editForm.ActiveRecordList = ImportPaymentList;
            editForm.ShowDialog();
        }
        #endregion

        #region DGV
        /// <summary>
        /// Columns are cleared and regenerated from the DataTable built from ImportPaymentList,
        /// then hidden or relabelled by property name. Every name used here must exist as a column,
        /// because the string indexer returns null for an unknown name and the following property
        /// access then throws.
        /// </summary>
        private void SetupDGVPayment()
        {
            dgvPayment.ReadOnly = true;
            dgvPayment.AllowUserToAddRows = false;
            dgvPayment.AlternatingRowsDefaultCellStyle.BackColor = Color.Azure;
            dgvPayment.Columns.Clear();
            dgvPayment.DataSource = Utility.ToDataTable(ImportPaymentList);
            dgvPayment.AutoResizeColumnHeadersHeight();
            dgvPayment.Columns["Id"].ReadOnly = true;
            dgvPayment.Columns["Id"].Visible = false;
            // Import is read-only, so the tick shows only what the validator decided.
            dgvPayment.Columns["Import"].ReadOnly = true;
            dgvPayment.Columns["Import"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgvPayment.Columns["FromAccount"].Visible = false;
            dgvPayment.Columns["FromName"].Visible = false;
            dgvPayment.Columns["PayType"].Visible = false;
            dgvPayment.Columns["BillerCode"].HeaderText = "Biller Code";
            dgvPayment.Columns["BillerCode"].Width = 120;
            dgvPayment.Columns["BillerName"].HeaderText = "Biller Name";
            dgvPayment.Columns["BillerName"].Width = 200;
            dgvPayment.Columns["RRN1"].HeaderText = "RRN";
            dgvPayment.Columns["Amount"].HeaderText = "Amount";
            dgvPayment.Columns["Amount"].DefaultCellStyle.Format = "N2";
            dgvPayment.Columns["Amount"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgvPayment.Columns["ImportStatus"].HeaderText = "Status";
            dgvPayment.Columns["ImportStatus"].Width = 280;
            dgvPayment.Columns["ImportFilename"].Visible = false;
            dgvPayment.Columns["ImportDate"].Visible = false;
            dgvPayment.Columns["IsOnHold"].Visible = false;
            dgvPayment.Columns["RowStatus"].HeaderText = "RowStatus";
            dgvPayment.Columns["RowStatus"].Visible = false;
            dgvPayment.Columns["CreatedDate"].HeaderText = "Created Time";
            dgvPayment.Columns["CreatedDate"].Width = 140;
            dgvPayment.Columns["RowStatus"].Visible = false;
            dgvPayment.Columns["UpdatedDate"].HeaderText = "Updated Time";
            dgvPayment.Columns["UpdatedDate"].Width = 140;
            dgvPayment.Columns["CreatedDate"].Visible = false;
            dgvPayment.Columns["CreatedBy"].Visible = false;
            dgvPayment.Columns["UpdatedDate"].Visible = false;
            dgvPayment.Columns["UpdatedBy"].Visible = false;
        }

        /// <summary>
        /// Same rebuild as the payment grid, over ImportBillerList; AddFav is read-only, so the
        /// favourite flag cannot be toggled in the grid.
        /// </summary>
        private void SetupDGVBiller()
        {
            dgvBiller.ReadOnly = true;
            dgvBiller.AllowUserToAddRows = false;
            dgvBiller.AlternatingRowsDefaultCellStyle.BackColor = Color.Azure;
            dgvBiller.Columns.Clear();
            dgvBiller.DataSource = Utility.ToDataTable(ImportBillerList);
            dgvBiller.AutoResizeColumnHeadersHeight();
            dgvBiller.Columns["Id"].ReadOnly = true;
            dgvBiller.Columns["Id"].Visible = false;
            dgvBiller.Columns["Import"].ReadOnly = true;
            dgvBiller.Columns["Import"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgvBiller.Columns["AddFav"].ReadOnly = true;
            dgvBiller.Columns["AddFav"].HeaderText = "Favourite";
            dgvBiller.Columns["AddFav"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgvBiller.Columns["BillerCode"].HeaderText = "Biller Code";
            dgvBiller.Columns["BillerCode"].Width = 120;
            dgvBiller.Columns["BillerName"].HeaderText = "Biller Name";
            dgvBiller.Columns["BillerName"].Width = 200;
            dgvBiller.Columns["MinimumAmount"].HeaderText = "Minimum Amount";
            dgvBiller.Columns["MinimumAmount"].DefaultCellStyle.Format = "N2";
            dgvBiller.Columns["MinimumAmount"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgvBiller.Columns["MaximumAmount"].HeaderText = "Maximum Amount";
            dgvBiller.Columns["MaximumAmount"].DefaultCellStyle.Format = "N2";
            dgvBiller.Columns["MaximumAmount"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgvBiller.Columns["ImportStatus"].HeaderText = "Status";
            dgvBiller.Columns["ImportStatus"].Width = 180;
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

        private void RefreshBillerDGV()
        {
            // Rebinds the data after an edit without clearing the columns or applying the layout
            // from SetupDGVBiller again.
            dgvBiller.DataSource = Utility.ToDataTable(ImportBillerList);
        }

        private void RefreshPaymentDGV()
        {
            dgvPayment.DataSource = Utility.ToDataTable(ImportPaymentList);
        }
        #endregion

        private void lnkGeneratePaymentFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Exceptions from the dialog or from the file write are logged and shown rather
                // than propagated.
                ExportPaymentSample();
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        private void ExportPaymentSample()
        {
            // The default file name is stamped with today's date as yyMMdd, and the user can
            // change it in the dialog.
            SaveFileDialog dlg = new SaveFileDialog
            {
                FileName = string.Format(FilePaymentExport, DateTime.Now.ToString("yyMMdd"))
            };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                StringBuilder sb = new StringBuilder();
                // The header is written first so the sample passes the header check in
                // ReadPaymentFile. It is followed by one row in the five-column order that the
                // reader expects.
                sb.AppendLine(HdrPaymentFile);
                sb.AppendLine(string.Format("{0}\t{1}\t{2}\t{3}\t{4}",
                              "5454",
                              "TENAGA NASIONAL BHD",
                              Utility.ToDecimal(99999999.99M),
                              "Reference Number",
                              "Reference Number 2"
                    ));
                // WriteAllText replaces any existing file of the chosen name.
                System.IO.File.WriteAllText(dlg.FileName, sb.ToString());
            }
        }

        private void lnkBillerTemplateFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ExportBillerSample();
            }
            catch(Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                WFormHelper.ErrorDialog(ex.Message);
            }
        }

        private void ExportBillerSample()
        {
            SaveFileDialog dlg = new SaveFileDialog
            {
                FileName = string.Format(FileBillerExport, DateTime.Now.ToString("yyMMdd"))
            };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                StringBuilder sb = new StringBuilder();
                // The biller header comes first, followed by two rows in the four-column order
                // that ReadBillerFile parses: code, name, limit, minimum.
                sb.AppendLine(HdrBillerFile);
                sb.AppendLine(string.Format("{0}\t{1}\t{2}\t{3}",
                              "4200",
                              "SYABAS BHD",
                              Utility.ToDecimal(99999999.99M),
                              Utility.ToDecimal(1)
                    ));
                sb.AppendLine(string.Format("{0}\t{1}\t{2}\t{3}",
                              "5454",
                              "TENAGA NASIONAL BHD",
                              Utility.ToDecimal(99999999.99M),
                              Utility.ToDecimal(1)
                    ));
                System.IO.File.WriteAllText(dlg.FileName, sb.ToString());
            }
        }
    }
}
