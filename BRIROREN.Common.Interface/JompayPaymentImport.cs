using System;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Row of the tab-separated JomPAY payment file as shown in the import grid: the JompayPayment
    /// fields the grid names plus the Import tick and the validation status. Amount is a plain
    /// decimal, as the payment amount checks take it.
    /// </summary>
    public class JompayPaymentImport
    {
        public int Id { get; set; }
        public bool Import { get; set; }
        public string FromAccount { get; set; }
        public string FromName { get; set; }
        public string PayType { get; set; }
        public string BillerCode { get; set; }
        public string BillerName { get; set; }
        public decimal Amount { get; set; }
        public string RRN1 { get; set; }
        public string RRN2 { get; set; }
        public string ImportStatus { get; set; }
        public string ImportFilename { get; set; }
        public DateTime? ImportDate { get; set; }
        public bool IsOnHold { get; set; }

        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string CreatedBy { get; set; }
        public string UpdatedBy { get; set; }
    }
}
