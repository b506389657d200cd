/*
 * Holds one transfer as a plain property bag; the constructor presets only RowStatus to the shared
 * active value. Its fields group into payee and bank, amount and value date, validation IDs,
 * references and purpose, three invoice slots, print, export and import tracking, audit columns,
 * and three trailing fields.
 */
using System;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// One DuitNow transfer: the payee fields of RppFavouriteBiller plus value date, up to three
    /// invoices, and the print, export and import details. The export and import dates are held
    /// in the ExportFileDate and ImportFileDate columns.
    /// </summary>
    public class RppPayment
    {
        public int Id { get; set; }
        public string CompanyName { get; set; }

        public string PaymentToType { get; set; }
        public string AccountNumber { get; set; }
        public string BankCode { get; set; }
        public string BankName { get; set; }

        public string Currency { get; set; }
        /// <summary>
        /// Nullable, so an amount that was never entered stays null instead of reading as zero.
        /// </summary>
        public decimal? Amount { get; set; }
        /// <summary>
        /// Nullable, so this class assumes no default value date.
        /// </summary>
        public DateTime? ValueDate { get; set; }

        public bool SecondValidationRequired { get; set; }

        public string ValidationIdType { get; set; }
        public string ValidationId { get; set; }

        public string RecipientReference { get; set; }
        public string OtherPaymentInstruction { get; set; }

        public string BeneficialEmail { get; set; }
        public string CategoryPurpose { get; set; }
        public string CategorySubPurpose { get; set; }

        /// <summary>
        /// Each invoice slot is four separate fields, all nullable or reference types, so an unused
        /// slot is simply null; nothing in this class ties the invoice amounts to Amount.
        /// </summary>
        public DateTime? Invoice1Date { get; set; }
        public string Invoice1Number { get; set; }
        public decimal? Invoice1Amount { get; set; }
        public string Invoice1Description { get; set; }
        public DateTime? Invoice2Date { get; set; }
        public string Invoice2Number { get; set; }
        public decimal? Invoice2Amount { get; set; }
        public string Invoice2Description { get; set; }
        public DateTime? Invoice3Date { get; set; }
        public string Invoice3Number { get; set; }
        public decimal? Invoice3Amount { get; set; }
        public string Invoice3Description { get; set; }

        public DateTime? PrintDate { get; set; }
        public string PrintBy { get; set; }
        public string ExportFilename { get; set; }
        public DateTime? ExportDate { get; set; }
        public string ExportBy { get; set; }
        public string ImportFilename { get; set; }
        public DateTime? ImportDate { get; set; }
        public string ImportBy { get; set; }

        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdatedBy { get; set; }

        public string PayType { get; set; }
        /// <summary>
        /// A plain flag that starts false; this class does no summing itself.
        /// </summary>
        public bool SumUpInvTotal { get; set; }
        public string CountryIssuance { get; set; }

        public RppPayment()
        {
            RowStatus = PaymentConversionTool.Globals.RowStatusActive;
        }
    }
}
