/*
 * Holds one favourite biller of a user with its two reference numbers; the constructor presets
 * only RowStatus to the shared active value.
 */
using System;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Row of the [JompayFavouriteBiller] table for one user. Amount is not stored.
    /// </summary>
    public class JompayFavouriteBiller
    {
        public int Id { get; set; }
        public string BillerCode { get; set; }
        public string BillerName { get; set; }
        public string UserId { get; set; }
        public string RRN1 { get; set; }
        public string RRN2 { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nullable, so Amount is null on any instance whose caller has not filled it.
        /// </summary>
        public decimal? Amount { get; set; }

        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdatedBy { get; set; }

        public JompayFavouriteBiller()
        {
            this.RowStatus = PaymentConversionTool.Globals.RowStatusActive;
        }
    }
}
