using System;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Row of the [Bank] table: a bank identifier code, imported from the BIC file.
    /// </summary>
    public class Bank
    {
        public int Id { get; set; }
        public string BIC { get; set; }
        public string BankName { get; set; }
        public bool UsedByRPP { get; set; }
        public string ImportFileName { get; set; }
        public DateTime? ImportFileDate { get; set; }
        public string ImportBy { get; set; }

        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdatedBy { get; set; }

        public Bank()
        {
            this.RowStatus = PaymentConversionTool.Globals.RowStatusActive;
        }
    }
}
