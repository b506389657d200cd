/*
 * Holds one category code and sub-code with its description; the constructor presets only
 * RowStatus to the shared active value.
 */
using System;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Row of the [PaymentCategory] table, imported from the payment category file.
    /// </summary>
    public class PaymentCategory
    {
        public int Id { get; set; }
        public string CategoryCode { get; set; }
        public string CategorySubCode { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Plain bool, so it is false until set; the import row type has no matching field, so an
        /// imported row does not supply it.
        /// </summary>
        public bool UsedByRPP { get; set; }
        public string ImportFileName { get; set; }
        public DateTime? ImportFileDate { get; set; }
        public string ImportBy { get; set; }

        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdatedBy { get; set; }

        public PaymentCategory()
        {
            this.RowStatus = PaymentConversionTool.Globals.RowStatusActive;
        }
    }
}
