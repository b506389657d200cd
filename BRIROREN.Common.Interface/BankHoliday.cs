/*
 * Carries one holiday between the import and the store; a new instance starts with RowStatus set
 * to the shared active value and every other field at its default until filled.
 */
using System;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Row of the [BankHoliday] table, imported from the bank holiday file.
    /// </summary>
    public class BankHoliday
    {
        public int Id { get; set; }
        public string HolidayName { get; set; }
        /// <summary>
        /// Not nullable, so a row whose date was never set holds DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime HolidayDate { get; set; }
        public string ImportFileName { get; set; }
        public DateTime? ImportFileDate { get; set; }
        public string ImportBy { get; set; }

        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdatedBy { get; set; }

        public BankHoliday()
        {
            this.RowStatus = PaymentConversionTool.Globals.RowStatusActive;
        }
    }
}
