namespace PaymentConversionTool
{
    /// <summary>
    /// The value-date dialog of the DuitNow exports; same contract as frmExportDetail.
    /// </summary>
    public class frmRppExportDetail : frmExportDetail
    {
        public frmRppExportDetail()
        {
            Name = "frmRppExportDetail";
            Text = "DuitNow Export Detail";
        }
    }
}
