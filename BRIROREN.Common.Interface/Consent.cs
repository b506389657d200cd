/*
 * Holds one consent as a plain property bag with no logic beyond presetting RowStatus to the
 * shared active value. Its fields group into consent terms, debtor, creditor, validity dates,
 * options and references, then print, export and import tracking, audit columns, and four trailing
 * fields.
 */
using System;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// One DuitNow consent registration (the consent block of Autodebit with the debtor and
    /// creditor fields of ConsentExportMsgBody), with print, export and import details.
    /// </summary>
    public class Consent
    {
        public int Id { get; set; }
        public string CompanyName { get; set; }
        public string ConsentSourceType { get; set; }
        public string MerchantCode { get; set; }
        public string ProductCode { get; set; }
        /// <summary>
        /// Nullable, so a ceiling that was never entered stays null instead of reading as zero.
        /// </summary>
        public decimal? MaxConsentAmount { get; set; }
        public string PaymentFrequencyMode { get; set; }

        public string DebitFromIdType { get; set; }
        public string DebtorAccountNumber { get; set; }
        public string DebtorBankAccountType { get; set; }
        public string DebtorName { get; set; }
        public string DebitingAgentBIC { get; set; }

        public string CreditorName { get; set; }
        public string CreditAccountType { get; set; }
        public string CreditorAccountNumber { get; set; }
        public string CreditorDuitNowIdType { get; set; }

        /// <summary>
        /// The three validity dates are nullable, and this class does not check that the effective
        /// date comes before either expiry date.
        /// </summary>
        public DateTime? EffectiveDateOfConsent { get; set; }
        public DateTime? ExpiryDateOfConsent { get; set; }
        public DateTime? ExpiryDateOfConsentRequest { get; set; }

        /// <summary>
        /// Plain bool, so a new consent starts as not terminatable by the debtor until it is set.
        /// </summary>
        public bool TerminatableByDebtor { get; set; }
        public string AcceptableSourceOfFunds { get; set; }
        public string FirstPartyPaymentValidation { get; set; }
        public string Ref1 { get; set; }
        public string Ref2 { get; set; }
        public string ConsentId { get; set; }

        /// <summary>
        /// Each of print, export and import records when and by whom; these stay null until that
        /// step sets them.
        /// </summary>
        public DateTime? PrintDate { get; set; }
        public string PrintBy { get; set; }
        public string ExportFilename { get; set; }
        public DateTime? ExportFileDate { get; set; }
        public string ExportBy { get; set; }
        public string ImportFilename { get; set; }
        public DateTime? ImportFileDate { get; set; }
        public string ImportBy { get; set; }

        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdatedBy { get; set; }

        public string PayType { get; set; }
        public string CountryIssuance { get; set; }
        public string DebitFromUser { get; set; }
        public string DebtorAccountIdUser { get; set; }

        public Consent()
        {
            // Only RowStatus is preset; all strings and all nullable dates and amounts start as
            // null.
            RowStatus = PaymentConversionTool.Globals.RowStatusActive;
        }
    }
}
