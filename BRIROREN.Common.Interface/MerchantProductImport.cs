using CsvHelper.Configuration;
using System;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Row of the merchant product import file as shown in the import grid. Import must stay the
    /// first property: the grid toggles the tick on column 0.
    /// </summary>
    public class MerchantProductImport
    {
        public bool Import { get; set; }
        public string CompanyRegistrationNo { get; set; }
        public string MerchantCode { get; set; }
        public string MerchantName { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string ServiceSubscribed { get; set; }
        public string CreditingAgent { get; set; }
        public string MerchantStatus { get; set; }
        public string ProductStatus { get; set; }
        public string ImportStatus { get; set; }
        public string ImportFileName { get; set; }
        public DateTime? ImportDate { get; set; }
        public string ImportBy { get; set; }
        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdateBy { get; set; }

        /// <summary>
        /// Rows start ticked for import, and with an empty status so validation can compare it.
        /// </summary>
        public MerchantProductImport()
        {
            Import = true;
            ImportStatus = "";
        }
    }

    /// <summary>
    /// The merchant product file has no header and is split on "|"; field 0 is the record type
    /// (the reader skips the "01" and "Rec Tp" lines), the fields after it are placed by index.
    /// </summary>
    public sealed class MerchantProductImportMap : ClassMap<MerchantProductImport>
    {
        public MerchantProductImportMap()
        {
            Map(m => m.CompanyRegistrationNo).Index(1);
            Map(m => m.MerchantCode).Index(2);
            Map(m => m.MerchantName).Index(3);
            Map(m => m.ProductCode).Index(4);
            Map(m => m.ProductName).Index(5);
            Map(m => m.ServiceSubscribed).Index(6);
            Map(m => m.CreditingAgent).Index(7);
            Map(m => m.MerchantStatus).Index(8);
            Map(m => m.ProductStatus).Index(9);
        }
    }
}
