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

    public sealed class AutodebitExportHeaderMap : ClassMap<AutodebitExportHeader>
    {
        public AutodebitExportHeaderMap()
        {
            Map(m => m.RecordType, true).Index(0);
            Map(m => m.Source, true).Index(1);
            Map(m => m.DebitType, true).Index(2);
            Map(m => m.TotalTransactions, true).Index(3);
            Map(m => m.ApplicantEmail, true).Index(4);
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

    public sealed class AutodebitExportMsgBodyMap : ClassMap<AutodebitExportMsgBody>
    {
        public AutodebitExportMsgBodyMap()
        {
            Map(m => m.RecordType, true).Index(0);
            Map(m => m.MerchantCode, true).Index(1);
            Map(m => m.ProductCode, true).Index(2);
            Map(m => m.ConsentId, true).Index(3);
            Map(m => m.CreditorAccountNumber, true).Index(4);
            Map(m => m.CreditorAccountType, true).Index(5);
            Map(m => m.Currency, true).Index(6);
            Map(m => m.Amount, true).Index(7);
            Map(m => m.ValueDate, true).Index(8);
            Map(m => m.CategoryPurpose, true).Index(9);
            Map(m => m.CategorySubPurpose, true).Index(10);
            Map(m => m.BeneficialEmail, true).Index(11);
            Map(m => m.Reserve1, true).Ignore();
            Map(m => m.Reserve2, true).Ignore();
            Map(m => m.Reserve3, true).Ignore();
            Map(m => m.Reserve4, true).Ignore();
            Map(m => m.Reserve5, true).Ignore();
        }
    }
}
