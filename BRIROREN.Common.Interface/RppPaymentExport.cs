/*
 * Describes the three record kinds of a payment export file (a header, a payment message body and
 * an invoice body) and lays each one out as CSV columns by position. Every field except the
 * header's TotalTransactions is a string, so the caller must format amounts, value dates and flags
 * as text before writing. Each record kind needs its own map because their column counts differ.
 */
using System;
using CsvHelper.Configuration;

namespace BRIROREN.Common.Interface
{
    public class RppPaymentExportHeader
    {
        public string RecordType { get; set; }
        public string Source { get; set; }
        public string DebitType { get; set; }
        public int TotalTransactions { get; set; }
        public string ApplicantEmail { get; set; }
    }

    /// <summary>
    /// Places the five header fields in columns 0 to 4, with TotalTransactions written as a plain
    /// integer.
    /// </summary>
    public sealed class RppPaymentExportHeaderMap : ClassMap<RppPaymentExportHeader>
    {
        public RppPaymentExportHeaderMap()
        {
            Map(m => m.RecordType).Index(0);
            Map(m => m.Source).Index(1);
            Map(m => m.DebitType).Index(2);
            Map(m => m.TotalTransactions).Index(3);
            Map(m => m.ApplicantEmail).Index(4);
        }
    }

    /// <summary>
    /// Holds one payment line: the debtor account and its currency, the payment currency, amount
    /// and value date, the creditor's bank and account or DuitNowID, the second-validation
    /// settings, reference texts, purpose codes, the beneficial email and eleven reserved fields.
    /// </summary>
    public class RppPaymentExportMsgBody
    {
        public string RecordType { get; set; }
        public string DebtorAccountNumber { get; set; }
        public string DebtorAccountCurrency { get; set; }
        public string PaymentCurrency { get; set; }
        public string Amount { get; set; }
        public string ValueDate { get; set; }
        public string PaymentToType { get; set; }
        public string CreditorBankCode { get; set; }
        public string CreditorAccountNumber { get; set; }
        public string DuitNowID { get; set; }
        /// <summary>
        /// SecondValidationRequired is text here although RppFavouriteBiller keeps it as a bool, so
        /// a biller's flag must be converted before it is copied into this record.
        /// </summary>
        public string SecondValidationRequired { get; set; }
        public string ValidationIdType { get; set; }
        public string ValidationId { get; set; }
        public string RecipientReference { get; set; }
        public string OtherPaymentInstruction { get; set; }
        public string CategoryPurpose { get; set; }
        public string CategorySubPurpose { get; set; }
        public string BeneficialEmail { get; set; }

        public string ReservedField1 { get; set; }
        public string ReservedField2 { get; set; }
        public string ReservedField3 { get; set; }
        public string ReservedField4 { get; set; }
        public string ReservedField5 { get; set; }
        public string ReservedField6 { get; set; }
        public string ReservedField7 { get; set; }
        public string ReservedField8 { get; set; }
        public string ReservedField9 { get; set; }
        public string ReservedField10 { get; set; }
        public string ReservedField11 { get; set; }
    }

    public sealed class RppPaymentExportMsgBodyMap : ClassMap<RppPaymentExportMsgBody>
    {
        public RppPaymentExportMsgBodyMap()
        {
            // Columns 0 to 17 follow the property order from RecordType to BeneficialEmail, and
            // changing an index moves that value to another output column.
            Map(m => m.RecordType).Index(0);
            Map(m => m.DebtorAccountNumber).Index(1);
            Map(m => m.DebtorAccountCurrency).Index(2);
            Map(m => m.PaymentCurrency).Index(3);
            Map(m => m.Amount).Index(4);
            Map(m => m.ValueDate).Index(5);
            Map(m => m.PaymentToType).Index(6);
            Map(m => m.CreditorBankCode).Index(7);
            Map(m => m.CreditorAccountNumber).Index(8);
            Map(m => m.DuitNowID).Index(9);
            Map(m => m.SecondValidationRequired).Index(10);
            Map(m => m.ValidationIdType).Index(11);
            Map(m => m.ValidationId).Index(12);
            Map(m => m.RecipientReference).Index(13);
            Map(m => m.OtherPaymentInstruction).Index(14);
            Map(m => m.CategoryPurpose).Index(15);
            Map(m => m.CategorySubPurpose).Index(16);
            Map(m => m.BeneficialEmail).Index(17);

            // ReservedField1 is fixed at column 18, while ReservedField2 to ReservedField11 have
            // no explicit Index, so their positions are left to CsvHelper's default handling of
            // unindexed maps.
            Map(m => m.ReservedField1).Index(18);
            Map(m => m.ReservedField2);
            Map(m => m.ReservedField3);
            Map(m => m.ReservedField4);
            Map(m => m.ReservedField5);
            Map(m => m.ReservedField6);
            Map(m => m.ReservedField7);
            Map(m => m.ReservedField8);
            Map(m => m.ReservedField9);
            Map(m => m.ReservedField10);
            Map(m => m.ReservedField11);
        }
    }

    public class RppPaymentExportInvoiceBody
    {
        public string RecordType { get; set; }
        public string InvoiceDate { get; set; }
        public string InvoiceNumber { get; set; }
        public string InvoiceAmount { get; set; }
        public string InvoiceDescription { get; set; }
    }

    /// <summary>
    /// Places the five invoice fields in columns 0 to 4; InvoiceDate and InvoiceAmount are plain
    /// strings, so their text is written exactly as set.
    /// </summary>
    public sealed class RppPaymentExportInvoiceBodyMap : ClassMap<RppPaymentExportInvoiceBody>
    {
        public RppPaymentExportInvoiceBodyMap()
        {
            Map(m => m.RecordType).Index(0);
            Map(m => m.InvoiceDate).Index(1);
            Map(m => m.InvoiceNumber).Index(2);
            Map(m => m.InvoiceAmount).Index(3);
            Map(m => m.InvoiceDescription).Index(4);
        }
    }
}
