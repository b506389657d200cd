/*
 * Reads and writes consent registration rows in one database table over OLE DB, and returns each
 * outcome wrapped in an ApiResponse instead of throwing. Each data method opens its own connection
 * from the connection string the constructor loads, builds SQL around the shared table name, binds
 * values, runs one command (or a short sequence on the same connection), and closes the connection
 * in a finally block. The four query methods share ReadRecord to turn rows into Consent objects.
 * Reads skip rows whose RowStatus equals Globals.RowStatusDeleted, while the delete methods remove
 * rows outright. Exceptions raised inside the try blocks become Success false plus the exception
 * message.
 */
using System;
using System.Data;
using System.Reflection;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Text;
using BRIROREN.Common.Interface;
using PaymentConversionTool;

namespace BRIROREN.RPP.Data
{
	/// <summary>
	/// The class has no access modifier, so it is internal and only code in the same assembly can
	/// construct it.
	/// </summary>
	class ConsentComponent
	{
		/// <summary>
		/// One logger serves the whole class, keyed by the declaring type found through reflection.
		/// GetRecord and every method after it use it to record caught exceptions with the failing
		/// method's name; neither GetRecordList overload logs.
		/// </summary>
		private static readonly ILogger logger = new Logger(MethodInfo.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// This field is static, so all instances share it, and each new ConsentComponent reloads
		/// it for every existing instance as well.
		/// </summary>
		private static string ConnStr = "";
		/// <summary>
		/// The name is already bracketed and goes into every statement as-is through string.Format.
		/// </summary>
		private static string TableName = "[ConsentRegistration]";
		/// <summary>
		/// Each public method replaces this with a fresh ApiResponse at its start and returns it at
		/// its end. The object a caller receives therefore stays referenced by the instance until
		/// the next call on it replaces it.
		/// </summary>
		private ApiResponse Resp;

		/// <summary>
		/// Each construction fetches the connection string again from Utility; because ConnStr is
		/// static, the latest value applies to all instances.
		/// </summary>
		public ConsentComponent()
		{
			ConnStr = Utility.GetConnectionString();
		}

		/// <summary>
		/// Returns every non-deleted row across all companies, sorted by MerchantCode and then
		/// ProductCode, as a List&lt;Consent&gt; in Resp.Data. On failure it fills Resp.Errors with
		/// detailed messages instead of logging, which differs from the single-record methods.
		/// </summary>
		public ApiResponse GetRecordList()
		{
			Resp = new ApiResponse();

			using (OleDbConnection conn = new OleDbConnection(ConnStr))
			{
				try
				{
					OleDbCommand sqlCmd = conn.CreateCommand();
					conn.Open();
					// The OLE DB provider binds parameters by position and ignores their names, so
					// @rowStatus is only a placeholder here and the single parameter added below
					// fills it.
					string sqlStr = string.Format("SELECT * FROM {0} WHERE RowStatus <> @rowStatus ORDER BY MerchantCode ASC, ProductCode ASC", TableName);
					sqlCmd.CommandText = sqlStr;
					// Rows whose status equals this value count as deleted and are hidden from
					// every read in this class.
					sqlCmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);
					sqlCmd.Connection = conn;
					DataTable dt = new DataTable();
					OleDbDataAdapter adapter = new OleDbDataAdapter();
					adapter.SelectCommand = sqlCmd;
					// Fill runs the select and loads all rows into memory at once. The connection
					// is already open, so Fill leaves it open, and the finally block closes it.
					adapter.Fill(dt);
					List<Consent> allRecords = new List<Consent>();
					// Each row maps through ReadRecord. A single bad cell, such as a non-numeric
					// Id, throws out of the loop, and because Data is assigned only after the
					// loop, the caller gets a failure with no partial list.
					foreach (DataRow row in dt.Rows)
					{
						Consent rec = ReadRecord(row);
						allRecords.Add(rec);
					}
					Resp.Data = allRecords;
					// An empty table still gives Success true with an empty list. GetRecord
					// behaves differently and leaves Success unset when nothing matches.
					Resp.Success = true;
				}
				catch (Exception ex) 
				{
					Resp.Success = false;
					Resp.Message = ex.Message;
					Resp.Errors = ApiResponse.GetDetailedErrorMessage(ex).ToArray();
				}
				finally
				{
					// The connection is closed whether or not the query threw; the enclosing using
					// then disposes it.
					if (conn.State != System.Data.ConnectionState.Closed) conn.Close();
				}
			}
			return Resp;
		}

		/// <summary>
		/// Narrows the list to one merchant and product within the active company, read from
		/// Globals.ActiveCompany at call time. If ActiveCompany is null, the NullReferenceException
		/// is caught and reported as a failure.
		/// </summary>
		public ApiResponse GetRecordList(string merchantCode, string productCode)
		{
			Resp = new ApiResponse();
			using (OleDbConnection conn = new OleDbConnection(ConnStr))
			{
				try
				{
					OleDbCommand sqlCmd = conn.CreateCommand();
					conn.Open();
					string sqlStr = string.Format("SELECT * FROM {0} WHERE CompanyName=@CompanyName AND MerchantCode=@MerchantCode AND ProductCode=@ProductCode AND RowStatus <> @rowStatus ORDER BY MerchantCode ASC, ProductCode ASC", TableName);
					sqlCmd.CommandText = sqlStr;
					// Parameters are added in the order their placeholders appear in the SQL:
					// company, merchant, product, status. Reordering these four lines would bind
					// values to the wrong conditions without any error, because OLE DB matches by
					// position.
					sqlCmd.Parameters.AddWithValue("@CompanyName", Globals.ActiveCompany.CompanyName);
					sqlCmd.Parameters.AddWithValue("@MerchantCode", merchantCode);
					sqlCmd.Parameters.AddWithValue("@ProductCode", productCode);
					sqlCmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);
					sqlCmd.Connection = conn;
					DataTable dt = new DataTable();
					OleDbDataAdapter adapter = new OleDbDataAdapter();
					adapter.SelectCommand = sqlCmd;
					adapter.Fill(dt);
					List<Consent> allRecords = new List<Consent>();
					foreach (DataRow row in dt.Rows)
					{
						Consent rec = ReadRecord(row);
						allRecords.Add(rec);
					}
					Resp.Data = allRecords;
					Resp.Success = true;
				}
				catch (Exception ex)
				{
					Resp.Success = false;
					Resp.Message = ex.Message;
					Resp.Errors = ApiResponse.GetDetailedErrorMessage(ex).ToArray();
				}
				finally
				{
					if (conn.State != System.Data.ConnectionState.Closed) conn.Close();
				}
			}
			return Resp;
		}

		/// <summary>
		/// Looks up a row by its Id column. The id arrives as a string and is bound as text, so
		/// converting it to the column's type is left to the provider; Data always holds a list,
		/// even for one match.
		/// </summary>
		public ApiResponse GetRecord(string id)
		{
			Resp = new ApiResponse();
			using (OleDbConnection conn = new OleDbConnection(ConnStr))
			{
				try
				{
					OleDbCommand sqlCmd = conn.CreateCommand();
					conn.Open();
					string sqlStr = string.Format("SELECT * FROM {0} WHERE Id=@Id AND RowStatus <> @rowStatus", TableName);
					sqlCmd.CommandText = sqlStr;
					sqlCmd.Parameters.AddWithValue("@Id", id);
					sqlCmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);
					sqlCmd.Connection = conn;
					DataTable dt = new DataTable();
					OleDbDataAdapter adapter = new OleDbDataAdapter();
					adapter.SelectCommand = sqlCmd;
					adapter.Fill(dt);
					List<Consent> allRecords = new List<Consent>();
					foreach (DataRow row in dt.Rows)
					{
						Consent rec = ReadRecord(row);
						allRecords.Add(rec);
					}
					Resp.Data = allRecords;
					// Success is set only when a row came back. With no match, Data holds an empty
					// list, Message stays unset and Success keeps whatever value the new
					// ApiResponse started with.
					if (allRecords.Count > 0) Resp.Success = true;
				}
				catch (Exception ex)
				{
					Resp.Success = false;
					Resp.Message = ex.Message;
					// Unlike GetRecordList, this method logs the error and leaves Resp.Errors
					// unfilled.
					logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
				}
				finally
				{
					if (conn.State != System.Data.ConnectionState.Closed) conn.Close();
				}
			}
			return Resp;
		}

		/// <summary>
		/// Works like GetRecord but matches the ConsentId column instead of Id. If several
		/// non-deleted rows share one ConsentId, all of them are returned in the list.
		/// </summary>
		public ApiResponse GetRecordByConsentId(string consentId)
		{
			Resp = new ApiResponse();
			using (OleDbConnection conn = new OleDbConnection(ConnStr))
			{
				try
				{
					OleDbCommand sqlCmd = conn.CreateCommand();
					conn.Open();
					string sqlStr = string.Format("SELECT * FROM {0} WHERE ConsentId=@ConsentId AND RowStatus <> @rowStatus", TableName);
					sqlCmd.CommandText = sqlStr;
					sqlCmd.Parameters.AddWithValue("@ConsentId", consentId);
					sqlCmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);
					sqlCmd.Connection = conn;
					DataTable dt = new DataTable();
					OleDbDataAdapter adapter = new OleDbDataAdapter();
					adapter.SelectCommand = sqlCmd;
					adapter.Fill(dt);
					List<Consent> allRecords = new List<Consent>();
					foreach (DataRow row in dt.Rows)
					{
						Consent rec = ReadRecord(row);
						allRecords.Add(rec);
					}
					Resp.Data = allRecords;
					if (allRecords.Count > 0) Resp.Success = true;
				}
				catch (Exception ex)
				{
					Resp.Success = false;
					Resp.Message = ex.Message;
					logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
				}
				finally
				{
					if (conn.State != System.Data.ConnectionState.Closed) conn.Close();
				}
			}
			return Resp;
		}

		/// <summary>
		/// Maps one result row to a Consent. Columns are read by name, so the SELECT * queries must
		/// return every column listed here, or the DataRow indexer throws and the calling method's
		/// catch reports failure. Text columns go through ToString, which turns a database null
		/// into an empty string; numeric, date and boolean columns are converted through Utility
		/// helpers.
		/// </summary>
		static private Consent ReadRecord(DataRow row)
		{
			// Id is converted from its text form, so "42" becomes 42, while a null Id gives an
			// empty string and Convert.ToInt32 throws a FormatException. CreatedDate and
			// UpdatedDate pass the raw cell value to Utility.GetDate rather than its ToString
			// text. The export columns read here are written only by UpdateExported.
			var rec = new Consent()
			{
				Id = Convert.ToInt32(row["Id"].ToString()),
				CompanyName = row["CompanyName"].ToString(),
				ConsentSourceType = row["ConsentSourceType"].ToString(),
				MerchantCode = row["MerchantCode"].ToString(),
				ProductCode = row["ProductCode"].ToString(),
				MaxConsentAmount = Utility.GetDecimal(row["MaxConsentAmount"].ToString()),
				PaymentFrequencyMode = row["PaymentFrequencyMode"].ToString(),
				DebitFromIdType = row["DebitFromIdType"].ToString(),
				DebtorAccountNumber = row["DebtorAccountNumber"].ToString(),
				DebtorBankAccountType = row["DebtorBankAccountType"].ToString(),
				DebtorName = row["DebtorName"].ToString(),
				DebitingAgentBIC = row["DebitingAgentBIC"].ToString(),
				CreditorName = row["CreditorName"].ToString(),
				CreditAccountType = row["CreditAccountType"].ToString(),
				CreditorAccountNumber = row["CreditorAccountNumber"].ToString(),
				CreditorDuitNowIdType = row["CreditorDuitNowIdType"].ToString(),
				EffectiveDateOfConsent = Utility.GetDate(row["EffectiveDateOfConsent"].ToString()),
				ExpiryDateOfConsent = Utility.GetDate(row["ExpiryDateOfConsent"].ToString()),
				ExpiryDateOfConsentRequest = Utility.GetDate(row["ExpiryDateOfConsentRequest"].ToString()),
				TerminatableByDebtor = Utility.GetBool(row["TerminatableByDebtor"].ToString()),
				AcceptableSourceOfFunds = row["AcceptableSourceOfFunds"].ToString(),
				FirstPartyPaymentValidation = row["FirstPartyPaymentValidation"].ToString(),
				Ref1 = row["Ref1"].ToString(),
				Ref2 = row["Ref2"].ToString(),
				ConsentId = row["ConsentId"].ToString(),
				PrintDate = Utility.GetDate(row["PrintDate"].ToString()),
				PrintBy = row["PrintBy"].ToString(),
				ExportFilename = row["ExportFilename"].ToString(),
				ExportFileDate = Utility.GetDate(row["ExportFileDate"].ToString()),
				ExportBy = row["ExportBy"].ToString(),
				ImportFilename = row["ImportFilename"].ToString(),
				ImportFileDate = Utility.GetDate(row["ImportFileDate"].ToString()),
				ImportBy = row["ImportBy"].ToString(),
				RowStatus = row["RowStatus"].ToString(),
				CreatedDate = Utility.GetDate(row["CreatedDate"]),
				CreatedBy = row["CreatedBy"].ToString(),
				UpdatedDate = Utility.GetDate(row["UpdatedDate"]),
				UpdatedBy = row["UpdatedBy"].ToString(),
				PayType = row["PayType"].ToString(),
				CountryIssuance = row["CountryIssuance"].ToString(),
				DebitFromUser = row["DebitFromUser"].ToString(),
				DebtorAccountIdUser = row["DebtorAccountIdUser"].ToString(),
			};
			return rec;
		}

		/// <summary>
		/// Inserts one Consent as a new row and, on success, writes the generated key back into
		/// rec.Id, so the caller's object changes in place. Id is not inserted because the table's
		/// autonumber supplies it. The export columns are not inserted either; only UpdateExported
		/// writes them.
		/// </summary>
		public ApiResponse AddRecord(Consent rec)
		{
			// Each local holds a column name and is used twice: once in the column list and once
			// as a parameter name. A rename has to change both uses.
			string RecCompanyName = "CompanyName";
			string Ref_ConsentSourceType = "ConsentSourceType";
			string Ref_MerchantCode = "MerchantCode";
			string Ref_ProductCode = "ProductCode";
			string RecMaxConsentAmount = "MaxConsentAmount";
			string Ref_PaymentFrequencyMode = "PaymentFrequencyMode";
			string Ref_DebitFromIdType = "DebitFromIdType";
			string Ref_DebtorAccountNumber = "DebtorAccountNumber";
			string Ref_DebtorBankAccountType = "DebtorBankAccountType";
			string Ref_DebtorName = "DebtorName";
			string Ref_DebitingAgentBIC = "DebitingAgentBIC";
			string Ref_CreditorName = "CreditorName";
			string Ref_CreditAccountType = "CreditAccountType";
			string Ref_CreditorAccountNumber = "CreditorAccountNumber";
			string Ref_CreditorDuitNowIdType = "CreditorDuitNowIdType";
			string RecEffectiveDateOfConsent = "EffectiveDateOfConsent";
			string RecExpiryDateOfConsent = "ExpiryDateOfConsent";
			string RecExpiryDateOfConsentRequest = "ExpiryDateOfConsentRequest";
			string Ref_TerminatableByDebtor = "TerminatableByDebtor";
			string Ref_AcceptableSourceOfFunds = "AcceptableSourceOfFunds";
			string Ref_FirstPartyPaymentValidation = "FirstPartyPaymentValidation";
			string Ref_Ref1 = "Ref1";
			string Ref_Ref2 = "Ref2";
			string Ref_ConsentId = "ConsentId";
			string RecPrintDate = "PrintDate";
			string Ref_PrintBy = "PrintBy";
			string Ref_ImportFilename = "ImportFilename";
			string RecImportFileDate = "ImportFileDate";
			string Ref_ImportBy = "ImportBy";
			string Ref_RowStatus = "RowStatus";
			string RecCreatedDate = "CreatedDate";
			string Ref_CreatedBy = "CreatedBy";
			string RecUpdatedDate = "UpdatedDate";
			string Ref_UpdatedBy = "UpdatedBy";
			string Ref_PayType = "PayType";
			string Ref_CountryIssuance = "CountryIssuance";
			string Ref_DebitFromUser = "DebitFromUser";
			string Ref_DebtorAccountIdUser = "DebtorAccountIdUser";

			// Builds the bracketed column list of 38 names, with no comma after the last. Its
			// order must match the 38 ? markers and the order of the AddWithValue calls below,
			// because OLE DB binds by position.
			StringBuilder sqlFields = new StringBuilder();
			sqlFields.AppendFormat("[{0}], ", RecCompanyName);
			sqlFields.AppendFormat("[{0}], ", Ref_ConsentSourceType);
			sqlFields.AppendFormat("[{0}], ", Ref_MerchantCode);
			sqlFields.AppendFormat("[{0}], ", Ref_ProductCode);
			sqlFields.AppendFormat("[{0}], ", RecMaxConsentAmount);
			sqlFields.AppendFormat("[{0}], ", Ref_PaymentFrequencyMode);
			sqlFields.AppendFormat("[{0}], ", Ref_DebitFromIdType);
			sqlFields.AppendFormat("[{0}], ", Ref_DebtorAccountNumber);
			sqlFields.AppendFormat("[{0}], ", Ref_DebtorBankAccountType);
			sqlFields.AppendFormat("[{0}], ", Ref_DebtorName);
			sqlFields.AppendFormat("[{0}], ", Ref_DebitingAgentBIC);
			sqlFields.AppendFormat("[{0}], ", Ref_CreditorName);
			sqlFields.AppendFormat("[{0}], ", Ref_CreditAccountType);
			sqlFields.AppendFormat("[{0}], ", Ref_CreditorAccountNumber);
			sqlFields.AppendFormat("[{0}], ", Ref_CreditorDuitNowIdType);
			sqlFields.AppendFormat("[{0}], ", RecEffectiveDateOfConsent);
			sqlFields.AppendFormat("[{0}], ", RecExpiryDateOfConsent);
			sqlFields.AppendFormat("[{0}], ", RecExpiryDateOfConsentRequest);
			sqlFields.AppendFormat("[{0}], ", Ref_TerminatableByDebtor);
			sqlFields.AppendFormat("[{0}], ", Ref_AcceptableSourceOfFunds);
			sqlFields.AppendFormat("[{0}], ", Ref_FirstPartyPaymentValidation);
			sqlFields.AppendFormat("[{0}], ", Ref_Ref1);
			sqlFields.AppendFormat("[{0}], ", Ref_Ref2);
			sqlFields.AppendFormat("[{0}], ", Ref_ConsentId);
			sqlFields.AppendFormat("[{0}], ", RecPrintDate);
			sqlFields.AppendFormat("[{0}], ", Ref_PrintBy);
			sqlFields.AppendFormat("[{0}], ", Ref_ImportFilename);
			sqlFields.AppendFormat("[{0}], ", RecImportFileDate);
			sqlFields.AppendFormat("[{0}], ", Ref_ImportBy);
			sqlFields.AppendFormat("[{0}], ", Ref_RowStatus);
			sqlFields.AppendFormat("[{0}], ", RecCreatedDate);
			sqlFields.AppendFormat("[{0}], ", Ref_CreatedBy);
			sqlFields.AppendFormat("[{0}], ", RecUpdatedDate);
			sqlFields.AppendFormat("[{0}], ", Ref_UpdatedBy);
			sqlFields.AppendFormat("[{0}], ", Ref_PayType);
			sqlFields.AppendFormat("[{0}], ", Ref_CountryIssuance);
			sqlFields.AppendFormat("[{0}], ", Ref_DebitFromUser);
			sqlFields.AppendFormat("[{0}]", Ref_DebtorAccountIdUser);

			using (OleDbConnection conn = new OleDbConnection(ConnStr))
			{
				Resp = new ApiResponse();
				try
				{
					OleDbCommand sqlCmd = conn.CreateCommand();
					conn.Open();
					string strFormat = "INSERT INTO {0} ({1}) VALUES ({2})";
					// With three columns, the statement would read "INSERT INTO
					// [ConsentRegistration] ([CompanyName], [ConsentSourceType], [MerchantCode])
					// VALUES (?, ?, ?)"; the real statement has the same shape with 38 of each.
					// Adding a column means adding a name, a ? and a parameter at the same
					// position.
					string sqlStr = string.Format(strFormat, TableName, sqlFields, "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?");
					sqlCmd.CommandText = sqlStr;
					// The first four values go in unconverted and the rest pass through a Utility
					// helper. PrintDate, ImportFileDate, CreatedDate and UpdatedDate go through
					// NullString rather than GetDate, the same as in UpdateRecord.
					sqlCmd.Parameters.AddWithValue("@" + RecCompanyName, rec.CompanyName);
					sqlCmd.Parameters.AddWithValue("@" + Ref_ConsentSourceType, rec.ConsentSourceType);
					sqlCmd.Parameters.AddWithValue("@" + Ref_MerchantCode, rec.MerchantCode);
					sqlCmd.Parameters.AddWithValue("@" + Ref_ProductCode, rec.ProductCode);
					sqlCmd.Parameters.AddWithValue("@" + RecMaxConsentAmount, Utility.GetDecimal(rec.MaxConsentAmount));
					sqlCmd.Parameters.AddWithValue("@" + Ref_PaymentFrequencyMode, Utility.NullString(rec.PaymentFrequencyMode));
					sqlCmd.Parameters.AddWithValue("@" + Ref_DebitFromIdType, Utility.NullString(rec.DebitFromIdType));
					sqlCmd.Parameters.AddWithValue("@" + Ref_DebtorAccountNumber, Utility.NullString(rec.DebtorAccountNumber));
					sqlCmd.Parameters.AddWithValue("@" + Ref_DebtorBankAccountType, Utility.NullString(rec.DebtorBankAccountType));
					sqlCmd.Parameters.AddWithValue("@" + Ref_DebtorName, Utility.NullString(rec.DebtorName));
					sqlCmd.Parameters.AddWithValue("@" + Ref_DebitingAgentBIC, Utility.NullString(rec.DebitingAgentBIC));
					sqlCmd.Parameters.AddWithValue("@" + Ref_CreditorName, Utility.NullString(rec.CreditorName));
					sqlCmd.Parameters.AddWithValue("@" + Ref_CreditAccountType, Utility.NullString(rec.CreditAccountType));
					sqlCmd.Parameters.AddWithValue("@" + Ref_CreditorAccountNumber, Utility.NullString(rec.CreditorAccountNumber));
					sqlCmd.Parameters.AddWithValue("@" + Ref_CreditorDuitNowIdType, Utility.NullString(rec.CreditorDuitNowIdType));
					sqlCmd.Parameters.AddWithValue("@" + RecEffectiveDateOfConsent, Utility.GetDate(rec.EffectiveDateOfConsent));
					sqlCmd.Parameters.AddWithValue("@" + RecExpiryDateOfConsent, Utility.GetDate(rec.ExpiryDateOfConsent));
					sqlCmd.Parameters.AddWithValue("@" + RecExpiryDateOfConsentRequest, Utility.GetDate(rec.ExpiryDateOfConsentRequest));
					sqlCmd.Parameters.AddWithValue("@" + Ref_TerminatableByDebtor, Utility.GetBool(rec.TerminatableByDebtor));
					sqlCmd.Parameters.AddWithValue("@" + Ref_AcceptableSourceOfFunds, Utility.NullString(rec.AcceptableSourceOfFunds));
					sqlCmd.Parameters.AddWithValue("@" + Ref_FirstPartyPaymentValidation, Utility.NullString(rec.FirstPartyPaymentValidation));
					sqlCmd.Parameters.AddWithValue("@" + Ref_Ref1, Utility.NullString(rec.Ref1));
					sqlCmd.Parameters.AddWithValue("@" + Ref_Ref2, Utility.NullString(rec.Ref2));
					sqlCmd.Parameters.AddWithValue("@" + Ref_ConsentId, Utility.NullString(rec.ConsentId));
					sqlCmd.Parameters.AddWithValue("@" + RecPrintDate, Utility.NullString(rec.PrintDate));
					sqlCmd.Parameters.AddWithValue("@" + Ref_PrintBy, Utility.NullString(rec.PrintBy));
					sqlCmd.Parameters.AddWithValue("@" + Ref_ImportFilename, Utility.NullString(rec.ImportFilename));
					sqlCmd.Parameters.AddWithValue("@" + RecImportFileDate, Utility.NullString(rec.ImportFileDate));
					sqlCmd.Parameters.AddWithValue("@" + Ref_ImportBy, Utility.NullString(rec.ImportBy));
					sqlCmd.Parameters.AddWithValue("@" + Ref_RowStatus, Utility.NullString(rec.RowStatus));
					sqlCmd.Parameters.AddWithValue("@" + RecCreatedDate, Utility.NullString(rec.CreatedDate));
					sqlCmd.Parameters.AddWithValue("@" + Ref_CreatedBy, Utility.NullString(rec.CreatedBy));
					sqlCmd.Parameters.AddWithValue("@" + RecUpdatedDate, Utility.NullString(rec.UpdatedDate));
					sqlCmd.Parameters.AddWithValue("@" + Ref_UpdatedBy, Utility.NullString(rec.UpdatedBy));
					sqlCmd.Parameters.AddWithValue("@" + Ref_PayType, Utility.NullString(rec.PayType));
					sqlCmd.Parameters.AddWithValue("@" + Ref_CountryIssuance, Utility.NullString(rec.CountryIssuance));
					sqlCmd.Parameters.AddWithValue("@" + Ref_DebitFromUser, Utility.NullString(rec.DebitFromUser));
					sqlCmd.Parameters.AddWithValue("@" + Ref_DebtorAccountIdUser, Utility.NullString(rec.DebtorAccountIdUser));
					sqlCmd.Connection = conn;
					var rows = sqlCmd.ExecuteNonQuery();
					// Any non-negative count, zero included, counts as success and triggers the
					// identity lookup.
					if (rows >= 0)
					{
						Resp.Message = "Record Inserted";
						Resp.Success = true;
						// @@Identity returns the last autonumber generated on this connection. It
						// must therefore run on the same open connection right after the insert,
						// before the finally block closes it.
						sqlCmd.CommandText = "Select @@Identity";
						// The (int) cast unboxes, so the scalar must come back as an Int32. Any
						// other type throws InvalidCastException into the catch, which sets
						// Success to false after the row has already been inserted.
						rec.Id = (int)sqlCmd.ExecuteScalar();
					}
					else if (rows < 0)
					{
						// Success is not set on this branch, so it keeps its initial value.
						Resp.Message = "Error";
					}
				}
				catch (Exception ex)
				{
					Resp.Success = false;
					Resp.Message = ex.Message;
					logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
				}
				finally
				{
					if (conn.State != System.Data.ConnectionState.Closed) conn.Close();
				}
			}
			return Resp;
		}

		/// <summary>
		/// Overwrites every listed column of the row whose ID equals rec.Id, whatever its
		/// RowStatus. PayType and the export columns are not in the list, so this method never
		/// changes them.
		/// </summary>
		public ApiResponse UpdateRecord(Consent rec)
		{
			Resp = new ApiResponse();
			using (OleDbConnection conn = new OleDbConnection(ConnStr))
			{
				try
				{
					// These are the same column-name locals as in AddRecord minus PayType, and
					// each again doubles as a parameter name.
					string RecCompanyName = "CompanyName";
					string Ref_ConsentSourceType = "ConsentSourceType";
					string Ref_MerchantCode = "MerchantCode";
					string Ref_ProductCode = "ProductCode";
					string RecMaxConsentAmount = "MaxConsentAmount";
					string Ref_PaymentFrequencyMode = "PaymentFrequencyMode";
					string Ref_DebitFromIdType = "DebitFromIdType";
					string Ref_DebtorAccountNumber = "DebtorAccountNumber";
					string Ref_DebtorBankAccountType = "DebtorBankAccountType";
					string Ref_DebtorName = "DebtorName";
					string Ref_DebitingAgentBIC = "DebitingAgentBIC";
					string Ref_CreditorName = "CreditorName";
					string Ref_CreditAccountType = "CreditAccountType";
					string Ref_CreditorAccountNumber = "CreditorAccountNumber";
					string Ref_CreditorDuitNowIdType = "CreditorDuitNowIdType";
					string RecEffectiveDateOfConsent = "EffectiveDateOfConsent";
					string RecExpiryDateOfConsent = "ExpiryDateOfConsent";
					string RecExpiryDateOfConsentRequest = "ExpiryDateOfConsentRequest";
					string Ref_TerminatableByDebtor = "TerminatableByDebtor";
					string Ref_AcceptableSourceOfFunds = "AcceptableSourceOfFunds";
					string Ref_FirstPartyPaymentValidation = "FirstPartyPaymentValidation";
					string Ref_Ref1 = "Ref1";
					string Ref_Ref2 = "Ref2";
					string Ref_ConsentId = "ConsentId";
					string RecPrintDate = "PrintDate";
					string Ref_PrintBy = "PrintBy";
					string Ref_ImportFilename = "ImportFilename";
					string RecImportFileDate = "ImportFileDate";
					string Ref_ImportBy = "ImportBy";
					string Ref_RowStatus = "RowStatus";
					string RecCreatedDate = "CreatedDate";
					string Ref_CreatedBy = "CreatedBy";
					string RecUpdatedDate = "UpdatedDate";
					string Ref_UpdatedBy = "UpdatedBy";
					string Ref_CountryIssuance = "CountryIssuance";
					string Ref_DebitFromUser = "DebitFromUser";
					string Ref_DebtorAccountIdUser = "DebtorAccountIdUser";

					// Unlike the insert list, these names are not bracketed. The comma-separated
					// string goes to Utility.GetSqlFormat, and the SET clause it yields must keep
					// this order, because the parameters below are added in the same order and
					// bound by position.
					StringBuilder sqlFields = new StringBuilder();
					sqlFields.AppendFormat("{0}, ", RecCompanyName);
					sqlFields.AppendFormat("{0}, ", Ref_ConsentSourceType);
					sqlFields.AppendFormat("{0}, ", Ref_MerchantCode);
					sqlFields.AppendFormat("{0}, ", Ref_ProductCode);
					sqlFields.AppendFormat("{0}, ", RecMaxConsentAmount);
					sqlFields.AppendFormat("{0}, ", Ref_PaymentFrequencyMode);
					sqlFields.AppendFormat("{0}, ", Ref_DebitFromIdType);
					sqlFields.AppendFormat("{0}, ", Ref_DebtorAccountNumber);
					sqlFields.AppendFormat("{0}, ", Ref_DebtorBankAccountType);
					sqlFields.AppendFormat("{0}, ", Ref_DebtorName);
					sqlFields.AppendFormat("{0}, ", Ref_DebitingAgentBIC);
					sqlFields.AppendFormat("{0}, ", Ref_CreditorName);
					sqlFields.AppendFormat("{0}, ", Ref_CreditAccountType);
					sqlFields.AppendFormat("{0}, ", Ref_CreditorAccountNumber);
					sqlFields.AppendFormat("{0}, ", Ref_CreditorDuitNowIdType);
					sqlFields.AppendFormat("{0}, ", RecEffectiveDateOfConsent);
					sqlFields.AppendFormat("{0}, ", RecExpiryDateOfConsent);
					sqlFields.AppendFormat("{0}, ", RecExpiryDateOfConsentRequest);
					sqlFields.AppendFormat("{0}, ", Ref_TerminatableByDebtor);
					sqlFields.AppendFormat("{0}, ", Ref_AcceptableSourceOfFunds);
					sqlFields.AppendFormat("{0}, ", Ref_FirstPartyPaymentValidation);
					sqlFields.AppendFormat("{0}, ", Ref_Ref1);
					sqlFields.AppendFormat("{0}, ", Ref_Ref2);
					sqlFields.AppendFormat("{0}, ", Ref_ConsentId);
					sqlFields.AppendFormat("{0}, ", RecPrintDate);
					sqlFields.AppendFormat("{0}, ", Ref_PrintBy);
					sqlFields.AppendFormat("{0}, ", Ref_ImportFilename);
					sqlFields.AppendFormat("{0}, ", RecImportFileDate);
					sqlFields.AppendFormat("{0}, ", Ref_ImportBy);
					sqlFields.AppendFormat("{0}, ", Ref_RowStatus);
					sqlFields.AppendFormat("{0}, ", RecCreatedDate);
					sqlFields.AppendFormat("{0}, ", Ref_CreatedBy);
					sqlFields.AppendFormat("{0}, ", RecUpdatedDate);
					sqlFields.AppendFormat("{0}, ", Ref_UpdatedBy);
					sqlFields.AppendFormat("{0}, ", Ref_CountryIssuance);
					sqlFields.AppendFormat("{0}, ", Ref_DebitFromUser);
					sqlFields.AppendFormat("{0}", Ref_DebtorAccountIdUser);

					OleDbCommand sqlCmd = conn.CreateCommand();
					conn.Open();
					var sqlFlds = Utility.GetSqlFormat(sqlFields.ToString());
					// @Id comes after the SET clause in the statement text, which is why its
					// parameter is added last, after all 37 column values.
					string sqlStr = string.Format("UPDATE {0} SET {1} Where ID=@Id",TableName,sqlFlds);
					sqlCmd.CommandText = sqlStr;
					sqlCmd.Parameters.AddWithValue("@" + RecCompanyName, rec.CompanyName);
					sqlCmd.Parameters.AddWithValue("@" + Ref_ConsentSourceType, rec.ConsentSourceType);
					sqlCmd.Parameters.AddWithValue("@" + Ref_MerchantCode, rec.MerchantCode);
					sqlCmd.Parameters.AddWithValue("@" + Ref_ProductCode, rec.ProductCode);
					sqlCmd.Parameters.AddWithValue("@" + RecMaxConsentAmount, Utility.GetDecimal(rec.MaxConsentAmount));
					sqlCmd.Parameters.AddWithValue("@" + Ref_PaymentFrequencyMode, Utility.NullString(rec.PaymentFrequencyMode));
					sqlCmd.Parameters.AddWithValue("@" + Ref_DebitFromIdType, Utility.NullString(rec.DebitFromIdType));
					sqlCmd.Parameters.AddWithValue("@" + Ref_DebtorAccountNumber, Utility.NullString(rec.DebtorAccountNumber));
					sqlCmd.Parameters.AddWithValue("@" + Ref_DebtorBankAccountType, Utility.NullString(rec.DebtorBankAccountType));
					sqlCmd.Parameters.AddWithValue("@" + Ref_DebtorName, Utility.NullString(rec.DebtorName));
					sqlCmd.Parameters.AddWithValue("@" + Ref_DebitingAgentBIC, Utility.NullString(rec.DebitingAgentBIC));
					sqlCmd.Parameters.AddWithValue("@" + Ref_CreditorName, Utility.NullString(rec.CreditorName));
					sqlCmd.Parameters.AddWithValue("@" + Ref_CreditAccountType, Utility.NullString(rec.CreditAccountType));
					sqlCmd.Parameters.AddWithValue("@" + Ref_CreditorAccountNumber, Utility.NullString(rec.CreditorAccountNumber));
					sqlCmd.Parameters.AddWithValue("@" + Ref_CreditorDuitNowIdType, Utility.NullString(rec.CreditorDuitNowIdType));
					sqlCmd.Parameters.AddWithValue("@" + RecEffectiveDateOfConsent, Utility.GetDate(rec.EffectiveDateOfConsent));
					sqlCmd.Parameters.AddWithValue("@" + RecExpiryDateOfConsent, Utility.GetDate(rec.ExpiryDateOfConsent));
					sqlCmd.Parameters.AddWithValue("@" + RecExpiryDateOfConsentRequest, Utility.GetDate(rec.ExpiryDateOfConsentRequest));
					sqlCmd.Parameters.AddWithValue("@" + Ref_TerminatableByDebtor, Utility.GetBool(rec.TerminatableByDebtor));
					sqlCmd.Parameters.AddWithValue("@" + Ref_AcceptableSourceOfFunds, Utility.NullString(rec.AcceptableSourceOfFunds));
					sqlCmd.Parameters.AddWithValue("@" + Ref_FirstPartyPaymentValidation, Utility.NullString(rec.FirstPartyPaymentValidation));
					sqlCmd.Parameters.AddWithValue("@" + Ref_Ref1, Utility.NullString(rec.Ref1));
					sqlCmd.Parameters.AddWithValue("@" + Ref_Ref2, Utility.NullString(rec.Ref2));
					sqlCmd.Parameters.AddWithValue("@" + Ref_ConsentId, Utility.NullString(rec.ConsentId));
					sqlCmd.Parameters.AddWithValue("@" + RecPrintDate, Utility.NullString(rec.PrintDate));
					sqlCmd.Parameters.AddWithValue("@" + Ref_PrintBy, Utility.NullString(rec.PrintBy));
					sqlCmd.Parameters.AddWithValue("@" + Ref_ImportFilename, Utility.NullString(rec.ImportFilename));
					sqlCmd.Parameters.AddWithValue("@" + RecImportFileDate, Utility.NullString(rec.ImportFileDate));
					sqlCmd.Parameters.AddWithValue("@" + Ref_ImportBy, Utility.NullString(rec.ImportBy));
					sqlCmd.Parameters.AddWithValue("@" + Ref_RowStatus, Utility.NullString(rec.RowStatus));
					sqlCmd.Parameters.AddWithValue("@" + RecCreatedDate, Utility.NullString(rec.CreatedDate));
					sqlCmd.Parameters.AddWithValue("@" + Ref_CreatedBy, Utility.NullString(rec.CreatedBy));
					sqlCmd.Parameters.AddWithValue("@" + RecUpdatedDate, Utility.NullString(rec.UpdatedDate));
					sqlCmd.Parameters.AddWithValue("@" + Ref_UpdatedBy, Utility.NullString(rec.UpdatedBy));
					sqlCmd.Parameters.AddWithValue("@" + Ref_CountryIssuance, Utility.NullString(rec.CountryIssuance));
					sqlCmd.Parameters.AddWithValue("@" + Ref_DebitFromUser, Utility.NullString(rec.DebitFromUser));
					sqlCmd.Parameters.AddWithValue("@" + Ref_DebtorAccountIdUser, Utility.NullString(rec.DebtorAccountIdUser));
					// Id is bound as text, as in GetRecord, and is matched against the ID column.
					sqlCmd.Parameters.AddWithValue("@Id", rec.Id.ToString());

					sqlCmd.Connection = conn;
					var rows = sqlCmd.ExecuteNonQuery();
					// A count of zero means no row had that ID and gets its own message. Success
					// is set only for a positive count.
					if (rows > 0)
					{
						Resp.Message = rows.ToString() + " Record Updated";
						Resp.Success = true;
					}
					else if (rows < 0)
					{
						Resp.Message = "Error";
					}
					else if (rows == 0)
					{
						Resp.Message = "Record not found";
					}
				}
				catch (Exception ex)
				{
					Resp.Success = false;
					Resp.Message = ex.Message;
					logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
				}
				finally
				{
					if (conn.State != System.Data.ConnectionState.Closed) conn.Close();
				}
			}
			return Resp;
		}

		/// <summary>
		/// Removes the row outright rather than marking RowStatus, so it disappears from every read
		/// and cannot be brought back through this class.
		/// </summary>
		public ApiResponse DeleteRecord(string id)
		{
			Resp = new ApiResponse();
			using (OleDbConnection conn = new OleDbConnection(ConnStr))
			{
				try
				{
					OleDbCommand sqlCmd = conn.CreateCommand();
					conn.Open();
					string sqlStr = string.Format("DELETE FROM {0} WHERE Id=@Id", TableName);
					sqlCmd.CommandText = sqlStr;
					sqlCmd.Parameters.AddWithValue("@Id", id);
					sqlCmd.Connection = conn;
					var rows = sqlCmd.ExecuteNonQuery();
					if (rows > 0)
					{
						Resp.Message = "Record Deleted " + rows.ToString();
						Resp.Success = true;
					}
					else if (rows < 0)
					{
						Resp.Message = "Error";
					}
					else if (rows == 0)
					{
						Resp.Message = "Record not found";
					}
				}
				catch (Exception ex)
				{
					Resp.Success = false;
					Resp.Message = ex.Message;
					logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
				}
				finally
				{
					if (conn.State != System.Data.ConnectionState.Closed) conn.Close();
				}
			}
			return Resp;
		}

		/// <summary>
		/// Deletes several rows in one statement from a comma-separated list of IDs. Each part is
		/// trimmed and parsed, and parts that are not integers are skipped silently. For example, "
		/// 3, x,7" gives ids [3, 7] and the statement "DELETE FROM [ConsentRegistration] WHERE ID
		/// IN (3,7)".
		/// </summary>
		public ApiResponse DeleteRecordByIdList(string idlist)
		{
			Resp = new ApiResponse();
			using (OleDbConnection conn = new OleDbConnection(ConnStr))
			{
				try
				{
					OleDbCommand sqlCmd = conn.CreateCommand();
					conn.Open();
					var ids = new List<int>();
					// A null idlist is treated as empty. Split then yields one empty part, which
					// fails to parse, so ids ends up empty.
					foreach (var part in (idlist ?? string.Empty).Split(','))
					{
						int idValue;
						if (int.TryParse(part.Trim(), out idValue)) ids.Add(idValue);
					}
					// Only parsed integers reach the SQL text, so the joined list holds nothing
					// but digits, minus signs and commas. When ids is empty, the IN list is empty
					// too.
					var sqlStr = string.Format("DELETE FROM {0} WHERE ID IN ({1})", TableName, string.Join(",", ids));
					sqlCmd.CommandText = sqlStr;
					sqlCmd.Connection = conn;
					var rows = sqlCmd.ExecuteNonQuery();
					// The count reflects only IDs that existed, so "Record Deleted 2" for three
					// parsed ids means one had no matching row.
					if (rows > 0)
					{
						Resp.Message = "Record Deleted " + rows.ToString();
						Resp.Success = true;
					}
					else if (rows < 0)
					{
						Resp.Message = "Error";
					}
					else if (rows == 0)
					{
						Resp.Message = "Record not found";
					}
				}
				catch (Exception ex)
				{
					Resp.Success = false;
					Resp.Message = ex.Message;
					logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
				}
				finally
				{
					if (conn.State != System.Data.ConnectionState.Closed) conn.Close();
				}
			}
			return Resp;
		}

		/// <summary>
		/// Empties the whole table with no RowStatus filter, then restarts the ID counter.
		/// </summary>
		public ApiResponse DeleteAllRecord()
		{
			Resp = new ApiResponse();
			using (OleDbConnection conn = new OleDbConnection(ConnStr))
			{
				//Notes deletes all record and reset the ID column to 1 and Auto Increment.
				try
				{
					OleDbCommand sqlCmd = conn.CreateCommand();
					conn.Open();
					string sqlStr = string.Format("DELETE from {0}", TableName);
					sqlCmd.CommandText = sqlStr;
					sqlCmd.Connection = conn;
					var rows = sqlCmd.ExecuteNonQuery();
					// The count is reported in Resp.Data, not Message. The counter reset runs only
					// when at least one row was deleted, so an already empty table keeps its
					// counter where it was.
					if (rows > 0)
					{
						Resp.Data = "Records Deleted " + rows.ToString();
						Resp.Success = true;
						// The two ALTER statements must run in this order: the first turns ID into
						// a plain number, and the second makes it AUTOINCREMENT again. Success is
						// already set at this point; if either statement throws, the catch sets it
						// to false even though the rows are already gone.
						sqlCmd.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN ID number", TableName);
						rows = sqlCmd.ExecuteNonQuery();
						sqlCmd.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN ID AUTOINCREMENT", TableName);
						rows = sqlCmd.ExecuteNonQuery();
					}
					else if (rows < 0)
					{
						Resp.Message = "Error";
					}
					else if (rows == 0)
					{
						Resp.Message = "Record not found";
					}
				}
				catch (Exception ex)
				{
					Resp.Success = false;
					Resp.Message = ex.Message;
					logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
				}
				finally
				{
					if (conn.State != System.Data.ConnectionState.Closed) conn.Close();
				}
			}
			return Resp;
		}

		/// <summary>
		/// Stamps export details on every row whose ID is in recIdList, copying seven values from
		/// the one template rec to all of them. For example, ids [4, 9] produce "... Where ID in
		/// (4,9)". An empty list leaves the IN clause empty.
		/// </summary>
		public ApiResponse UpdateExported(List<int> recIdList, Consent rec)
		{
			Resp = new ApiResponse();
			using (OleDbConnection conn = new OleDbConnection(ConnStr))
			{
				try
				{
					OleDbCommand sqlCmd = conn.CreateCommand();
					conn.Open();

					// The field order here fixes the order of the seven parameters below, since
					// GetSqlFormat turns this string into the SET clause and OLE DB binds by
					// position. RowStatus is written here too, so this call can also change
					// whether the rows count as deleted in the reads.
					var sqlFields = "PayType, ExportFilename, ExportFileDate, ExportBy, RowStatus, UpdatedDate, UpdatedBy";
					var sqlFormat = Utility.GetSqlFormat(sqlFields);
					// The ids are integers, so joining them yields only digits, minus signs and
					// commas in the statement text.
					string sqlStr = string.Format("UPDATE {0} SET {1} Where ID in ({2})", TableName, sqlFormat, string.Join(",", recIdList));
					sqlCmd.CommandText = sqlStr;

					sqlCmd.Parameters.AddWithValue("@PayType", Utility.NullString(rec.PayType));
					sqlCmd.Parameters.AddWithValue("@ExportFilename", Utility.NullString(rec.ExportFilename));
					sqlCmd.Parameters.AddWithValue("@ExportFileDate", Utility.NullString(rec.ExportFileDate));
					sqlCmd.Parameters.AddWithValue("@ExportBy", Utility.NullString(rec.ExportBy));
					sqlCmd.Parameters.AddWithValue("@RowStatus", Utility.NullString(rec.RowStatus));
					sqlCmd.Parameters.AddWithValue("@UpdatedDate", Utility.NullString(rec.UpdatedDate));
					sqlCmd.Parameters.AddWithValue("@UpdatedBy", Utility.NullString(rec.UpdatedBy));
					sqlCmd.Connection = conn;
					var rows = sqlCmd.ExecuteNonQuery();
					// The count covers only matched rows; IDs that do not exist are ignored
					// without error, so "2 Record Updated" for three ids means one was missing.
					if (rows > 0)
					{
						Resp.Message = rows.ToString() + " Record Updated";
						Resp.Success = true;
					}
					else if (rows < 0)
					{
						Resp.Message = "Error";
					}
					else if (rows == 0)
					{
						Resp.Message = "Record not found";
					}
				}
				catch (Exception ex)
				{
					Resp.Success = false;
					Resp.Message = ex.Message;
					logger.LogException(ex, MethodInfo.GetCurrentMethod().Name);
				}
				finally
				{
					if (conn.State != System.Data.ConnectionState.Closed) conn.Close();
				}
			}
			return Resp;
		}
	}
}
