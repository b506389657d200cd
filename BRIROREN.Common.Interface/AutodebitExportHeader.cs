/*
 * Defines the header and body records of an autodebit export file, with CsvHelper class maps that
 * fix each field's column position. A header row gives the record type, source, debit type,
 * transaction count and applicant email. Each body row carries one debit instruction, with amount
 * and value date held as preformatted text. Neither map includes the Reserve properties, so they
 * are not written or read.
 */
using CsvHelper.Configuration;


namespace BRIROREN.Common.Interface
{
    public class AutodebitExportHeader
    {
        public string RecordType { get; set; }
        public string Source { get; set; }
        public string DebitType { get; set; }
        public int TotalTransactions { get; set; }
        public string ApplicantEmail { get; set; }
        public string Reserve1 { get; set; }
        public string Reserve2 { get; set; }
        public string Reserve3 { get; set; }

    }

    /// <summary>
    /// Only indexes 0 to 4 are mapped, so a header row has five columns. Reserve1 to Reserve3 have
    /// no mapping and are left out when this map is registered.
    /// </summary>
    public sealed class AutodebitExportHeaderMap : ClassMap<AutodebitExportHeader>
    {
        public AutodebitExportHeaderMap()
        {
            Map(m => m.RecordType).Index(0);
            Map(m => m.Source).Index(1);
            Map(m => m.DebitType).Index(2);
            // CsvHelper converts this int to and from text, so a non-numeric value in column 3
            // fails when reading.
            Map(m => m.TotalTransactions).Index(3);
            Map(m => m.ApplicantEmail).Index(4);
        }
    }


    public class AutodebitExportMsgBody
    {
        public string RecordType { get; set; }
        public string MerchantCode { get; set; }
        public string ProductCode { get; set; }
        public string ConsentId { get; set; }
        public string CreditorAccountNumber { get; set; }
        public string CreditorAccountType { get; set; }
        public string Currency { get; set; }
        public string Amount { get; set; }
        public string ValueDate { get; set; }
        public string CategoryPurpose { get; set; }
        public string CategorySubPurpose { get; set; }
        public string BeneficialEmail { get; set; }
        public string Reserve1 { get; set; }
        public string Reserve2 { get; set; }
        public string Reserve3 { get; set; }
        public string Reserve4 { get; set; }
        public string Reserve5 { get; set; }
    }

    /// <summary>
    /// Maps twelve columns, indexes 0 to 11, and explicitly ignores the five reserve fields.
    /// </summary>
    public sealed class AutodebitExportMsgBodyMap : ClassMap<AutodebitExportMsgBody>
    {
        public AutodebitExportMsgBodyMap()
        {
            Map(m => m.RecordType).Index(0);
            Map(m => m.MerchantCode).Index(1);
            Map(m => m.ProductCode).Index(2);
            Map(m => m.ConsentId).Index(3);
            Map(m => m.CreditorAccountNumber).Index(4);
            Map(m => m.CreditorAccountType).Index(5);
            Map(m => m.Currency).Index(6);
            // Amount and ValueDate are strings, so whoever fills the record decides their exact
            // text format before writing.
            Map(m => m.Amount).Index(7);
            Map(m => m.ValueDate).Index(8);
            Map(m => m.CategoryPurpose).Index(9);
            Map(m => m.CategorySubPurpose).Index(10);
            Map(m => m.BeneficialEmail).Index(11);
            Map(m => m.Reserve1).Ignore();
            Map(m => m.Reserve2).Ignore();
            Map(m => m.Reserve3).Ignore();
            Map(m => m.Reserve4).Ignore();
            Map(m => m.Reserve5).Ignore();
        }
    }
}
