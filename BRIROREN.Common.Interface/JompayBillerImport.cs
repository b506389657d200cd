using System;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Row of the tab-separated JomPAY biller file as shown in the import grid: the JompayBiller
    /// fields plus the Import and AddFav ticks and the validation status.
    /// </summary>
    public class JompayBillerImport
    {
        public int Id { get; set; }
        public bool Import { get; set; }
        public bool AddFav { get; set; }
        public string BillerCode { get; set; }
        public string BillerName { get; set; }
        public decimal? MinimumAmount { get; set; }
        public decimal? MaximumAmount { get; set; }
        public string ImportStatus { get; set; }

        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string CreatedBy { get; set; }
        public string UpdatedBy { get; set; }
    }
}
