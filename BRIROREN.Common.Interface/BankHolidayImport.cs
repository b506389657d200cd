using CsvHelper.Configuration;
using System;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Row of the bank holiday import file as shown in the import grid. Import must stay the first
    /// property: the grid toggles the tick on column 0.
    /// </summary>
    public class BankHolidayImport
    {
        public bool Import { get; set; }
        public DateTime HolidayDate { get; set; }
        public string HolidayName { get; set; }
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
        public BankHolidayImport()
        {
            Import = true;
            ImportStatus = "";
        }
    }

    /// <summary>
    /// Headered, comma-separated file: HolidayDate (yyyy-MM-dd),HolidayName. Only these columns are
    /// mapped, so header validation asks for no others.
    /// </summary>
    public sealed class BankHolidayImportMap : ClassMap<BankHolidayImport>
    {
        public BankHolidayImportMap()
        {
            Map(m => m.HolidayDate).Name("HolidayDate").TypeConverterOption.Format("yyyy-MM-dd");
            Map(m => m.HolidayName).Name("HolidayName");
        }
    }
}
