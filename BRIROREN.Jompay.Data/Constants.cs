/*
 * Collects fixed strings for the data layer: bracketed table names ready to drop into SQL text,
 * log message patterns, and action and error labels.
 */
namespace BRIROREN.Jompay.Data
{
    #region USING DIRECTIVES
    #endregion


    /// <summary>
    /// With no access modifier the class is internal, so these constants are visible only inside
    /// this assembly.
    /// </summary>
    class Constants
    {
        #region Table Name Constants
        /// <summary>
        /// The square brackets are part of each value, so a name can go into SQL through
        /// string.Format with no further quoting.
        /// </summary>
        public const string BillerTable = "[JompayBiller]";
        public const string PaymentTable = "[JompayPayment]";
        public const string FavouriteBillerTable = "[JompayFavouriteBiller]";
        #endregion

        #region Log Message Constants
        /// <summary>
        /// Each message with {0} is a composite format string that needs one argument through
        /// string.Format; the quotes around {0} make the value show quoted.
        /// </summary>
        public const string msgAddBiller = "Add Biller record by '{0}'";
        public const string msgUpdateBiller = "Update Biller record by '{0}'";
        public const string msgDeleteBiller = "Delete Biller record by '{0}'";

        public const string msgAddFavBiller = "Add Favourite Biller record by '{0}'";
        public const string msgUpdateFavBiller = "Update Favourite Biller record by '{0}'";
        public const string msgDeleteFavBiller = "Delete Favourite Biller record by '{0}'";

        public const string msgAddPayment = "Add Payment record by '{0}'";
        public const string msgUpdatePayment = "Update Payment record by '{0}'";
        public const string msgUpdatePaymentStatus = "Update Payment record status by '{0}'";
        public const string msgUpdatePaymentCompany = "Update Payment record company name to '{0}'";
        public const string msgDeletePayment = "Delete Payment record by '{0}'";
        /// <summary>
        /// Unlike its neighbours, msgExportData takes no argument, and msgDecrypt takes its file
        /// name without quotes.
        /// </summary>
        public const string msgExportData = "Generate Export Payment records";
        public const string msgDecrypt = "Decrypt Payment file {0}";
        #endregion

        #region Grid Columns
        public const string ActionAdd = "Add";
        public const string ActionUpdate = "Update";
        public const string ActionDelete = "Delete";
        public const string ActionPrint = "Print";
        public const string ActionImport = "Import";
        public const string ActionExport = "Export";
        public const string ActionDecrypt = "Decrypt";

        public const string ErrorFileNotFound = "File not found.";
        public const string ErrorRecordNotFound = "Record not found.";
        public const string ErrorOldPwdBad = "Current password is incorrect.";
        public const string ErrorNewPwdBad = "New passwords do not match.";
        #endregion
    }
}
