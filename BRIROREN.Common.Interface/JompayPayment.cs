/*
 * Holds one payment row as plain settable properties whose names match the table columns that
 * JompayPaymentComponent reads and writes by name. Amount and the date fields are nullable, so a
 * record can carry no value for them.
 */
using System;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Row of the [JompayPayment] table: one bill payment for the JomPAY export file.
    /// </summary>
    public class JompayPayment
    {
        public int Id { get; set; }
        public string FromAccount { get; set; }
        public string FromName { get; set; }
        public string BillerCode { get; set; }
        public string BillerName { get; set; }
        public string ReceipientEmail { get; set; }
        public string PayType { get; set; }
        public string RRN1 { get; set; }
        public string RRN2 { get; set; }
        public decimal? Amount { get; set; }
        public DateTime? ValueDate { get; set; }
        public string ExportFilename { get; set; }
        public DateTime? ExportDate { get; set; }
        public DateTime? ImportDate { get; set; }
        public string ImportFilename { get; set; }
        public DateTime? PrintDate { get; set; }
        public bool IsOnHold { get; set; }

        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdatedBy { get; set; }

        public JompayPayment()
        {
            // Every new record starts as active; ReadRecord later overwrites RowStatus with the
            // stored value, so only records built in code keep this default.
            this.RowStatus = PaymentConversionTool.Globals.RowStatusActive;
        }
    }
}
