using CsvHelper.Configuration;
using System;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Row of the payment category import file as shown in the import grid. Import must stay the
    /// first property: the grid toggles the tick on column 0.
    /// </summary>
    public class PaymentCategoryImport
    {
        public bool Import { get; set; }
        public string CategoryCode { get; set; }
        public string CategorySubCode { get; set; }
        public string Description { get; set; }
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
        public PaymentCategoryImport()
        {
            Import = true;
            ImportStatus = "";
        }
    }

    /// <summary>
    /// Headered, comma-separated file: CategoryCode,CategorySubCode,Description. Only these
    /// columns are mapped, so header validation asks for no others.
    /// </summary>
    public sealed class PaymentCategoryImportMap : ClassMap<PaymentCategoryImport>
    {
        public PaymentCategoryImportMap()
        {
            Map(m => m.CategoryCode).Name("CategoryCode");
            Map(m => m.CategorySubCode).Name("CategorySubCode");
            Map(m => m.Description).Name("Description");
        }
    }
}
