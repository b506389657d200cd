/*
 * Stores a saved payment recipient with its bank account, default currency and amount,
 * second-validation details, reference texts, purpose codes, country of issuance as text and row
 * audit fields.
 */
using System;

namespace BRIROREN.Common.Interface
{
    public class RppFavouriteBiller
    {
        public int Id { get; set; }

        public string PaymentToType { get; set; }
        public string AccountNumber { get; set; }
        public string BankCode { get; set; }
        public string BankName { get; set; }

        public string Currency { get; set; }
        public decimal? Amount { get; set; }

        public bool SecondValidationRequired { get; set; }

        public string ValidationIdType { get; set; }
        public string ValidationId { get; set; }

        public string RecipientReference { get; set; }
        public string OtherPaymentInstruction { get; set; }

        public string BeneficialEmail { get; set; }
        public string CategoryPurpose { get; set; }
        public string CategorySubPurpose { get; set; }
        public string CountryIssuance { get; set; }

        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdatedBy { get; set; }

        /// <summary>
        /// Only RowStatus gets a default, the active value from PaymentConversionTool.Globals. The
        /// other fields start null, or false for SecondValidationRequired, until the caller fills
        /// them.
        /// </summary>
        public RppFavouriteBiller()
        {
            RowStatus = PaymentConversionTool.Globals.RowStatusActive;
        }
    }
}
