/*
 * Holds one merchant product as stored, with both status fields kept as text; the constructor
 * presets only RowStatus to the shared active value.
 */
using System;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Row of the [MerchantProduct] table, imported from the merchant product file.
    /// </summary>
    public class MerchantProduct
    {
        public int Id { get; set; }
        public string CompanyRegistrationNo { get; set; }
        public string MerchantCode { get; set; }
        public string MerchantName { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string ServiceSubscribed { get; set; }
        public string CreditingAgent { get; set; }
        public string MerchantStatus { get; set; }
        public string ProductStatus { get; set; }
        public string ImportFileName { get; set; }
        /// <summary>
        /// The import tracking fields are nullable or reference types, so a row that did not come
        /// from an import leaves them null.
        /// </summary>
        public DateTime? ImportFileDate { get; set; }
        public string ImportBy { get; set; }

        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdatedBy { get; set; }

        public MerchantProduct()
        {
            this.RowStatus = PaymentConversionTool.Globals.RowStatusActive;
        }
    }
}
