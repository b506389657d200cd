using CsvHelper.Configuration;
using System;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Row of the BIC import file as shown in the import grid. Import must stay the first property:
    /// the grid toggles the tick on column 0. UsedByRpp is the file's text ("True"/"False").
    /// </summary>
    public class BankImport
    {
        public bool Import { get; set; }
        public string CodeValue { get; set; }
        public string BIC { get; set; }
        public string BankName { get; set; }
        public string UsedByRpp { get; set; }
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
        public BankImport()
        {
            Import = true;
            ImportStatus = "";
        }
    }

    /// <summary>
    /// Headered, comma-separated BIC file: CodeValue,BIC,BankName,UsedByRpp. Only these columns are
    /// mapped, so header validation asks for no others.
    /// </summary>
    public sealed class BankImportMap : ClassMap<BankImport>
    {
        public BankImportMap()
        {
            Map(m => m.CodeValue).Name("CodeValue");
            Map(m => m.BIC).Name("BIC");
            Map(m => m.BankName).Name("BankName");
            Map(m => m.UsedByRpp).Name("UsedByRpp");
        }
    }
}
