/*
 * Holds one setting row (a group and key name, a text value, a sort position and a comment) plus
 * audit fields.
 */
using System;

namespace BRIROREN.Common.Interface
{
    public class ApplicationParameter
    {
        public int Id { get; set; }
        public string GroupName { get; set; }
        public string KeyName { get; set; }
        public string Value { get; set; }
        public int SortIndex { get; set; }
        public string Comment { get; set; }
        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdatedBy { get; set; }

        public ApplicationParameter()
        {
            // Globals.RowStatusActive is a static field, not a const, so this reads whatever value
            // it holds when the object is built.
            this.RowStatus = PaymentConversionTool.Globals.RowStatusActive;
        }
    }
}
