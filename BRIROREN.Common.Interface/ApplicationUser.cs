using System;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Row of the [User] table with its three permission sets. PasswordClear is never stored; it
    /// carries a new password until it is hashed with Salt into Password. LoginStatus is written to
    /// the Status column and is not read back.
    /// </summary>
    public class ApplicationUser
    {
        public int Id { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string PasswordClear { get; set; }
        public string Salt { get; set; }
        public string CompanyName { get; set; }
        public string Email { get; set; }
        public DateTime? LastLoginTime { get; set; }
        public int BadLoginCount { get; set; }
        public string LoginStatus { get; set; }
        public DateTime? PasswordChangeDate { get; set; }
        public DateTime? PasswordExpiryDate { get; set; }
        public string UserType { get; set; }

        public ApplicationUserPermission Permission { get; set; }
        public ApplicationUserRppPermission RppPermission { get; set; }
        public ApplicationUserModulePermission ModulePermission { get; set; }

        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdatedBy { get; set; }

        public ApplicationUser()
        {
            this.RowStatus = PaymentConversionTool.Globals.RowStatusActive;
        }
    }
}
