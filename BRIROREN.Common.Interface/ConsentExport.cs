/*
 * Describes the records of a consent export file and how each one is laid out as CSV columns. A
 * header record and message body records have different column sets, so each has its own class and
 * its own ClassMap, which fixes columns by position rather than by header name. Every body field
 * is a string, so amounts, dates and flags must already be formatted as text before a record is
 * written, because the map applies no conversion.
 */
using System;
using CsvHelper.Configuration;

namespace BRIROREN.Common.Interface
{
    public class ConsentExportHeader
    {
        public string RecordType { get; set; }
        public string Source { get; set; }
        public string ConsentType { get; set; }
        public int TotalTransactions { get; set; }
        public string Reserve1 { get; set; }
        public string Reserve2 { get; set; }
        public string Reserve3 { get; set; }
    }

    /// <summary>
    /// Places the seven header fields in columns 0 to 6; TotalTransactions is the only numeric
    /// field and is written as a plain integer.
    /// </summary>
    public sealed class ConsentExportHeaderMap : ClassMap<ConsentExportHeader>
    {
        public ConsentExportHeaderMap()
        {
            Map(m => m.RecordType).Index(0);
            Map(m => m.Source).Index(1);
            Map(m => m.ConsentType).Index(2);
            Map(m => m.TotalTransactions).Index(3);
            Map(m => m.Reserve1).Index(4);
            Map(m => m.Reserve2).Index(5);
            Map(m => m.Reserve3).Index(6);
        }
    }

    /// <summary>
    /// Holds one consent line: merchant and product codes, the debtor's identity and account, the
    /// creditor's account and identity, the consent currency, limit and frequency, the consent
    /// validity dates, consent options, two references and five reserve fields.
    /// </summary>
    public class ConsentExportMsgBody
    {
        public string RecordType { get; set; }
        public string MerchantCode { get; set; }
        public string ProductCode { get; set; }
        public string DebitFromUser { get; set; }
        public string DebtorName { get; set; }
        public string DebitingAgentBIC { get; set; }

        public string DebtorAccountIdUser { get; set; }
        public string DebtorBankAccountType { get; set; }
        public string DuitNowID { get; set; }
        public string DebtorIdType { get; set; }
        public string DebtorId { get; set; }

        public string CreditorName { get; set; }
        public string CreditorAccountNumber { get; set; }
        public string CreditAccountType { get; set; }
        public string CreditorDuitNowIdType { get; set; }
        public string CreditorId { get; set; }

        public string Currency { get; set; }
        public string MaxConsentAmount { get; set; }
        public string PaymentFrequencyMode { get; set; }

        public string EffectiveDateOfConsent { get; set; }
        public string ExpiryDateOfConsent { get; set; }
        public string ExpiryDateOfConsentRequest { get; set; }

        public string TerminatableByDebtor { get; set; }
        public string AcceptableSourceOfFunds { get; set; }
        public string FirstPartyPaymentValidation { get; set; }
        public string Ref1 { get; set; }
        public string Ref2 { get; set; }

        public string Reserve1 { get; set; }
        public string Reserve2 { get; set; }
        public string Reserve3 { get; set; }
        public string Reserve4 { get; set; }
        public string Reserve5 { get; set; }
    }

    public sealed class ConsentExportMsgBodyMap : ClassMap<ConsentExportMsgBody>
    {
        public ConsentExportMsgBodyMap()
        {
            // Columns 0 to 27 follow the property order from RecordType through Reserve1, and
            // changing an index moves that value to another column of the output.
            Map(m => m.RecordType).Index(0);
            Map(m => m.MerchantCode).Index(1);
            Map(m => m.ProductCode).Index(2);
            Map(m => m.DebitFromUser).Index(3);
            Map(m => m.DebtorName).Index(4);
            Map(m => m.DebitingAgentBIC).Index(5);

            Map(m => m.DebtorAccountIdUser).Index(6);
            Map(m => m.DebtorBankAccountType).Index(7);
            Map(m => m.DuitNowID).Index(8);
            Map(m => m.DebtorIdType).Index(9);
            Map(m => m.DebtorId).Index(10);

            Map(m => m.CreditorName).Index(11);
            Map(m => m.CreditorAccountNumber).Index(12);
            Map(m => m.CreditAccountType).Index(13);
            Map(m => m.CreditorDuitNowIdType).Index(14);
            Map(m => m.CreditorId).Index(15);

            Map(m => m.Currency).Index(16);
            Map(m => m.MaxConsentAmount).Index(17);
            Map(m => m.PaymentFrequencyMode).Index(18);

            Map(m => m.EffectiveDateOfConsent).Index(19);
            Map(m => m.ExpiryDateOfConsent).Index(20);
            Map(m => m.ExpiryDateOfConsentRequest).Index(21);

            Map(m => m.TerminatableByDebtor).Index(22);
            Map(m => m.AcceptableSourceOfFunds).Index(23);
            Map(m => m.FirstPartyPaymentValidation).Index(24);
            Map(m => m.Ref1).Index(25);
            Map(m => m.Ref2).Index(26);

            Map(m => m.Reserve1).Index(27);
            // Reserve2 to Reserve5 carry no explicit Index, so their positions are left to
            // CsvHelper's default handling of unindexed maps instead of being fixed like the
            // columns before them.
            Map(m => m.Reserve2);
            Map(m => m.Reserve3);
            Map(m => m.Reserve4);
            Map(m => m.Reserve5);
        }
    }
}
