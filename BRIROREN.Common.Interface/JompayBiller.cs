using System;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Row of the [JompayBiller] table; the amounts are the payment limits of the biller.
    /// </summary>
    public class JompayBiller
    {
        public int Id { get; set; }
        public string BillerCode { get; set; }
        public string BillerName { get; set; }
        public decimal? MinimumAmount { get; set; }
        public decimal? MaximumAmount { get; set; }

        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdatedBy { get; set; }

        public JompayBiller()
        {
            this.RowStatus = PaymentConversionTool.Globals.RowStatusActive;
        }
    }
}
