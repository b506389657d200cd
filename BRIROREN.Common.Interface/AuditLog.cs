/*
 * Describes one audited action: who did it, in which module, a description, the affected record
 * key, and the outcome with its message and creation time.
 */
using System;

namespace BRIROREN.Common.Interface
{
    public class AuditLog
    {
        public int Id { get; set; }
        public string UserId { get; set; }
        public string Module { get; set; }
        public string Action { get; set; }
        public string Description { get; set; }
        public string RecordKey { get; set; }
        public string Result { get; set; }
        public string Message { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
    }
}
