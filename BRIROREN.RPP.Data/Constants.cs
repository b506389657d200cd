/*
 * Holds string constants for the data layer: bracketed table names, audit message templates with
 * at most one format slot, single-word action verbs and user-facing error texts.
 */
using BRIROREN.Common.Interface;
using System;
using System.IO;

namespace BRIROREN.RPP.Data {
	/// <summary>
	/// Declared without an access modifier, so it is internal and visible only inside this
	/// assembly.
	/// </summary>
	class Constants {
		// System operation
		public const string PaymentTable = "[RPPPayment]";
		/// <summary>
		/// Same bracketed text as the TableName field in RppFavBillerComponent; the square brackets
		/// let each name go straight into a FROM or INTO clause.
		/// </summary>
		public const string RppFavouriteTable = "[RPPFavouriteBiller]";
		public const string ConsentTable = "[ConsentRegistration]";
		public const string AutodebitTable = "[AutoDebitPayment]";
		public const string AutoDebitFavouriteTable = "[AutoDebitFavouriteBiller]";

		/// <summary>
		/// Each audit template takes one string.Format argument, which lands inside single quotes;
		/// for example msgAddDuitNowTransfer with "admin" gives "Add DuitNow Transfer record by
		/// 'admin'".
		/// </summary>
		public const string msgAddDuitNowTransfer = "Add DuitNow Transfer record by '{0}'";
		public const string msgUpdateDuitNowTransfer = "Update DuitNow Transfer record by '{0}'";
		public const string msgDeleteDuitNowTransfer = "Delete DuitNow Transfer record by '{0}'";

		public const string msgAddFavDuitNowBiller = "Add Favourite DuitNow Biller record by '{0}'";
		public const string msgUpdateFavDuitNowBiller = "Update Favourite DuitNow Biller record by '{0}'";
		public const string msgDeleteFavDuitNowBiller = "Delete Favourite DuitNow Biller record by '{0}'";

		public const string msgAddConsentRegistration = "Add Consent Registration record by '{0}'";
		public const string msgUpdateConsentRegistration = "Update Consent Registration record by '{0}'";
		public const string msgDeleteConsentRegistration = "Delete Consent Registration record by '{0}'";

		public const string msgAddDuitNowAutoDebit = "Add DuitNow AutoDebit Payment record by '{0}'";
		public const string msgUpdateDuitNowAutoDebit = "Update DuitNow AutoDebit Payment record by '{0}'";
		public const string msgDeleteDuitNowAutoDebit = "Delete DuitNow AutoDebit Payment record by '{0}'";

		public const string msgAddFavAutoDebitBiller = "Add Favourite AutoDebit Biller record by '{0}'";
		public const string msgUpdateFavAutoDebitBiller = "Update Favourite AutoDebit Biller record by '{0}'";
		public const string msgDeleteFavAutoDebitBiller = "Delete Favourite AutoDebit Biller record by '{0}'";

		/// <summary>
		/// Here the argument is appended after a space with no quotes around it, so the caller
		/// supplies any wording the inserted value needs.
		/// </summary>
		public const string msgDuitNowTransferExportData = "Generate Export DuitNow Transfer Payment records {0}";
		public const string msgDuitNowTransferDecrypt = "Decrypt DuitNow Transfer Payment file {0}";

		/// <summary>
		/// msgExportData has no slot, so string.Format with it returns the text unchanged;
		/// msgDecrypt keeps one slot for the file.
		/// </summary>
		public const string msgExportData = "Generate Export Payment records";
		public const string msgDecrypt = "Decrypt Payment file {0}";

		// Action Messages
		public const string ActionAdd = "Add";
		/// <summary>
		/// Action verbs are single words with no format slots, used as they are.
		/// </summary>
		public const string ActionUpdate = "Update";
		public const string ActionDelete = "Delete";
		public const string ActionPrint = "Print";
		public const string ActionImport = "Import";
		public const string ActionExport = "Export";
		public const string ActionDecrypt = "Decrypt";

		/// <summary>
		/// Error texts are complete sentences ending in a period and take no arguments.
		/// </summary>
		public const string ErrorFileNotFound = "File not found.";
		public const string ErrorRecordNotFound = "Record not found.";

		/// <summary>
		/// Password error texts sit in this data class alongside the record errors and are plain
		/// strings like the rest.
		/// </summary>
		public const string ErrorOldPwdBad = "Current password is incorrect.";
		public const string ErrorNewPwdBad = "New passwords do not match.";
	}
}
