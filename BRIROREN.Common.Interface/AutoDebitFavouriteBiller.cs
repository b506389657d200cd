/*
 * Stores a saved auto-debit payee: merchant and product codes, creditor account, currency, an
 * optional amount, purpose codes, email and consent reference, plus audit fields. Its fields match
 * the body record of the autodebit export layout, except that Amount is a nullable decimal here.
 */
using System;

namespace BRIROREN.Common.Interface
{
    public class AutoDebitFavouriteBiller
    {
        public int Id { get; set; }
        public string MerchantCode { get; set; }
        public string ProductCode { get; set; }
        public string CreditorAccountNumber { get; set; }
        public string CreditorAccountType { get; set; }
        public string Currency { get; set; }
        public decimal? Amount { get; set; }
        public string CategoryPurpose { get; set; }
        public string CategorySubPurpose { get; set; }
        public string BeneficialEmail { get; set; }
        public string ConsentId { get; set; }
        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdatedBy { get; set; }

        public AutoDebitFavouriteBiller()
        {
            // New rows start with the active status code from Globals.
            this.RowStatus = PaymentConversionTool.Globals.RowStatusActive;
        }
    }
}
