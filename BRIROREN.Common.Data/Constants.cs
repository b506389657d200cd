namespace BRIROREN.Common.Data
{
    /// <summary>
    /// Shared text constants only. Every code below is compared as text, so its exact spelling,
    /// case and leading zeros are part of the value.
    /// </summary>
    public class Constants
    {
        // Database Named Constants
        public const string AuditLogTable = "[AuditLog]";
        /// <summary>
        /// The square brackets are part of each value because the names are pasted straight into
        /// SQL text with String.Format. A table name that is a reserved word still parses that way.
        /// </summary>
        public const string UserTable = "[User]";        
        public const string SuperUserTable = "[SuperUser]";
        public const string UserPermissionTable = "[UserPermission]";
        public const string UserRppPermissionTable = "[UserRPPPermission]";
        public const string UserModulePermissionTable = "[UserModulePermission]";
        public const string ParameterTable = "[Parameter]";
        public const string CompanyTable = "[CompanyProfile]";
        public const string BankTable = "[Bank]";
        public const string MerchantProductTable = "[MerchantProduct]";
        public const string PaymentCategoryTable = "[PaymentCategory]";
        public const string BankHolidayTable = "[BankHoliday]";
        public const string CountryTable = "[CountryIssuance]";

        public const string UserSystem = "System";
        public const string UserTypeAdmin = "Administrator";
        public const string UserTypeUser = "User";
        /// <summary>
        /// Text values for a PayType field. CompanyComponent writes PayType as given and does not
        /// check it against these two.
        /// </summary>
        public const string PayTypeNormal = "Normal";
        public const string PayTypeConfidential = "Confidential";

        // Audit Log
        public const string ActionLogin = "Login";
        public const string ActionChgPwd = "Change Password";
        public const string ActionGenPwd = "Generate Password";
        public const string ActionAdd = "Add";
        public const string ActionUpdate = "Update";
        public const string ActionDelete = "Delete";
        public const string ActionPrint = "Print";
        public const string ActionImport = "Import";
        public const string ActionExport = "Export";

        // Error Messages
        public const string ErrorFileNotFound = "File not found.";
        /// <summary>
        /// CompanyComponent sets its own literal "Record not found", without the full stop, so its
        /// Data text does not equal this constant.
        /// </summary>
        public const string ErrorRecordNotFound = "Record not found.";
        public const string ErrorOldPwdBad = "Current password is incorrect.";
        public const string ErrorNewPwdBad = "New passwords do not match.";
        public const string ErrorBankCodeNotFound = "No BIC code record found. Please contact administrator.";
        public const string ErrorMerchantProductNotFound = "No merchant product record found. Please contact administrator.";
        public const string ErrorPaymentCategoryNotFound = "No payment category record found. Please contact administrator.";
        public const string ErrorBankHolidayNotFound = "No bank holiday record found. Please contact administrator.";
        public const string ErrorNoRecordProcess = "No record to process.";

        // Header 
        public const string strGroupAppSetting = "AppSettings";
        // app.config keys
        public const string sRptStandardHeader = "RptStdHeader";
        /// <summary>
        /// Each value must match a key in the configuration file exactly. Renaming a field here
        /// changes nothing at run time, but changing its text breaks the lookup.
        /// </summary>
        public const string sRptShowApplicantEmail = "RptShowApplicantEmail";
        public const string sPasswordExpiryDays = "PasswordExpiryDays";
        public const string sPaymentLimit = "SystemPaymentLimit";
        public const string sRptCustomFooterFlag = "RptCustomFooterFlag";
        public const string sRptCustomFooterText = "RptCustomFooterText";
        public const string sRptLogoHeight = "RptLogoHeight";
        public const string sRptLogoWidth = "RptLogoWidth";
        public const string sRptCompanyLogoFile = "RptCompanyLogoFile";
        public const string sRptStdFooter = "RptStdFooter";
        public const string sRptShowTotalWords = "RptTotalAsWords";
        
        // General Constant
        public const string MYR = "MYR";

        // Merchant Product Constants
        public const string MerchantProductActive = "Active";
        public const string MerchantProductSuspend = "Suspend";
        public const string MerchantProductTerminate = "Terminate";

        //
        // GIRO Constants
        //

        // Account ID Issuer (idType)
        public const string ACCT = "ACCT";  // if id type is account no (ACCT), 02 is equivalent to "A"
        public const string NRIC = "NRIC";  // if id type is NRIC, 02 is equivalent to "N"
        public const string PSPT = "PSPT";  // if id type is passport, 02 is equivalent to "P"
        public const string BREG = "BREG";  // if is type is BREG, 02 is equivalent to "B"
        public const string MBNO = "MBNO";  // if id type is mobile no(MBNO), 02 is equivalent to "T"
        public const string ARMN = "ARMN";  

        // AccountValidation (accValidation)
        public const string CodeNRIC = "01"; // maps to ACCT NRIC and check based on name and id
        public const string CodeARMN = "02"; // maps to Army, Police Registration No no name check for account details 
        public const string CodePSPT = "03"; // maps to Passport and check based on name and id 
        public const string CodeRegNo = "04"; // maps to Business Registration No and check based on name and id 

        // MerchatType ( merchantType)
        public const string BulkConsentViaCreditAgent = "01"; // debitParty
        public const string BulkConsentViaDebitAgent = "02";

        // Mandate Type (mandateType)
        public const string Unlimited = "01";
        /// <summary>
        /// Mandate codes run from 01 to 06 as strings. Parsing one to int and back gives 1 to 6,
        /// not the stored two-digit code.
        /// </summary>
        public const string Daily = "02";
        public const string Weekly = "03";
        public const string Monthly = "04";
        public const string Quarterly = "05";
        public const string Yearly = "06";

        // Payment Dest Type (dstTxnType)
        public const string CACC = "CACC"; // IBFT payment if id type is account no
        public const string SVGC = "SVGC"; // IBFT payment if id type account type is savings
        public const string CCRD = "CCRD"; // Credit Card Payment
        public const string PRXY = "PRXY";

        // Account ID Validation Code ( accValidation )
        public const string ValidationNoCheck = "00";
        /// <summary>
        /// The same two-digit strings recur across groups. For example, 01 is CodeNRIC,
        /// BulkConsentViaCreditAgent, Unlimited, ValidationNameCheck, SourceOfFundCasa, BulkPayment
        /// and BulkAutoDebit. A code therefore means something only together with the field it came
        /// from.
        /// </summary>
        public const string ValidationNameCheck = "01";
        public const string ValidationIdCheck = "02";
        public const string ValidationNameAndIdCheck = "03";

        // Source of Fund (srcTxnType)
        public const string SourceOfFundCasa = "01";
        public const string SourceOfFundCreditCard = "02";
        public const string SourceOfFundWallet = "03";

        // base transaction type
        public const string BulkPayment = "01"; // BKPYMTRQ Transaction
        public const string StandingInstruction = "02"; // STINSTRQ Transaction

        // Templatee Integrity Validation
        public const string MultipleDebitMultipleCredit = "M";
        public const string SingleDebitMultipleCredit = "S";

        public const string BulkAutoDebit = "01";
        /// <summary>
        /// MultipleAutoDebit has the same value "M" as MultipleDebitMultipleCredit, so the two
        /// cannot be told apart by value alone.
        /// </summary>
        public const string MultipleAutoDebit = "M";

        // Account Type
        // Biller
        public const string strBiller = "Biller";
        // Company
        public const string strCompany = "Company";
        // Jompay
        public const string strJompay = "Jompay";
        // Duitnow
        public const string strDuitnow = "Duitnow";
    }
}
