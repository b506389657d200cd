using System;
using System.Text;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Row of the [CompanyProfile] table. RPPAccountNumber is not stored: at login the stored
    /// AccountNumber moves there and AccountNumber takes the JomPAY form of it.
    /// </summary>
    public class CompanyProfile
    {
        public int Id { get; set; }
        public string CompanyName { get; set; }
        public string AccountNumber { get; set; }
        public string RPPAccountNumber { get; set; }
        public decimal BankTransferLimit { get; set; }
        public string PayType { get; set; }
        public bool EncryptExportFile { get; set; }
        public string ApplicantEmail { get; set; }
        public bool IsDefault { get; set; }
        public string BusinessRegNo { get; set; }

        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdatedBy { get; set; }

        public CompanyProfile()
        {
            this.RowStatus = PaymentConversionTool.Globals.RowStatusActive;
        }

        /// <summary>
        /// The JomPAY file header holds the account in a fixed 10-digit field that is zero-padded
        /// on the left but never cut, so the number is reduced to its digits (dashes and spaces
        /// dropped) and, when longer, to its last 10 digits. "514-0123-4567" gives "51401234567"
        /// cut to "1401234567". A null number gives null.
        /// </summary>
        public string GetJompayAccountNumber(string accountNumber)
        {
            if (accountNumber == null) return null;

            StringBuilder digits = new StringBuilder();
            foreach (char c in accountNumber)
            {
                if (c >= '0' && c <= '9') digits.Append(c);
            }

            string result = digits.ToString();
            if (result.Length > 10)
            {
                result = result.Substring(result.Length - 10);
            }
            return result;
        }
    }
}
