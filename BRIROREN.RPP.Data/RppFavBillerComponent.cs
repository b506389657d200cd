/*
 * Reads and writes favourite biller rows in one OLE DB table, and reports every outcome as an
 * ApiResponse instead of letting exceptions escape. Each public method opens its own connection
 * from the static connection string and runs a parameterised statement, plus an identity query in
 * AddRecord and two ALTER statements in DeleteAllRecord. Result rows are mapped through
 * ReadRecord, and the connection is closed in finally. The read methods skip rows whose RowStatus
 * equals Globals.RowStatusDeleted, while the delete methods remove rows physically. The
 * constructor must run before any method, because it fills the connection string.
 */
using BRIROREN.Common.Interface;
using PaymentConversionTool;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace BRIROREN.RPP.Data {
	public class RppFavBillerComponent {
		/// <summary>
		/// One logger per class, named from the declaring type; every method except GetRecordList
		/// sends the exceptions it catches to it.
		/// </summary>
		private static readonly ILogger logger = new Logger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Static, so it is shared by all instances and reassigned by each constructor call; each
		/// method reads it when it creates a connection.
		/// </summary>
		private static string ConnStr = "";
		/// <summary>
		/// Inserted into every statement with string.Format; only values travel as parameters,
		/// never this name.
		/// </summary>
		private static string TableName = "[RPPFavouriteBiller]";

		/// <summary>
		/// Replaced with a fresh ApiResponse at the start of each public method and returned at its
		/// end, so one call's result does not carry over into the next call.
		/// </summary>
		private ApiResponse Resp;

		/// <summary>
		/// Loads the connection string through Utility.GetConnectionString into the shared static
		/// field.
		/// </summary>
		public RppFavBillerComponent() {
			ConnStr = Utility.GetConnectionString();
		}

		/// <summary>
		/// Returns all non-deleted rows, ordered by PaymentToType, as a List in Data; Success is
		/// true even when the list is empty. Unlike the other methods it puts detailed errors into
		/// Errors instead of logging them.
		/// </summary>
		public ApiResponse GetRecordList() {
			Resp = new ApiResponse();
			OleDbConnection OleDbConn = new OleDbConnection(ConnStr);
			try {
				OleDbCommand oCmd = OleDbConn.CreateCommand();

				OleDbConn.Open();
				// OleDb binds parameters by position and not by name, so the single AddWithValue
				// below fills the one @rowStatus marker.
				string sqlcmd = string.Format("SELECT * FROM {0} WHERE RowStatus <> @rowStatus ORDER BY PaymentToType ASC", TableName);

				oCmd.CommandText = sqlcmd;
				oCmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);
				oCmd.Connection = OleDbConn;

				DataTable dt = new DataTable();
				OleDbDataAdapter da = new OleDbDataAdapter();
				da.SelectCommand = oCmd;
				da.Fill(dt);
				List<RppFavouriteBiller> list = new List<RppFavouriteBiller>();
				foreach (DataRow row in dt.Rows) {
					RppFavouriteBiller rec = ReadRecord(row);
					list.Add(rec);
				}

				Resp.Data = list;
				Resp.Success = true;
			} catch (Exception e) {
				Resp.Success = false;
				Resp.Message = e.Message;
				Resp.Errors = ApiResponse.GetDetailedErrorMessage(e).ToArray();
			} finally {
				// Runs on both the success and the exception path; the state check skips the Close
				// call when Open itself failed.
				if (OleDbConn.State != ConnectionState.Closed) OleDbConn.Close();
			}
			return Resp;
		}

		/// <summary>
		/// Looks up one row by Id and ignores soft-deleted rows; Success becomes true only when a
		/// row is found, otherwise Data holds an empty list and Success keeps its initial value.
		/// </summary>
		public ApiResponse GetRecord(string id) {
			Resp = new ApiResponse();
			OleDbConnection OleDbConn = new OleDbConnection(ConnStr);
			try {
				OleDbCommand oCmd = OleDbConn.CreateCommand();

				OleDbConn.Open();
				// The markers appear as @Id and then @rowStatus, and the parameters are added in
				// that same order, which is the order OleDb matches on.
				string sqlcmd = string.Format("SELECT * FROM {0} WHERE Id=@Id AND RowStatus <> @rowStatus", TableName);

				oCmd.CommandText = sqlcmd;
				oCmd.Parameters.AddWithValue("@Id", id);
				oCmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);
				oCmd.Connection = OleDbConn;

				DataTable dt = new DataTable();
				OleDbDataAdapter da = new OleDbDataAdapter();
				da.SelectCommand = oCmd;
				da.Fill(dt);

				List<RppFavouriteBiller> list = new List<RppFavouriteBiller>();
				foreach (DataRow row in dt.Rows) {
					RppFavouriteBiller rec = ReadRecord(row);
					list.Add(rec);
				}

				Resp.Data = list;
				if (list.Count > 0) Resp.Success = true;
			} catch (Exception e) {
				Resp.Success = false;
				Resp.Message = e.Message;
				logger.LogException(e, System.Reflection.MethodBase.GetCurrentMethod().Name);
			} finally {
				if (OleDbConn.State != ConnectionState.Closed) OleDbConn.Close();
			}
			return Resp;
		}

		/// <summary>
		/// Works like GetRecord but matches on AccountNumber, so Data can hold several rows when
		/// more than one favourite shares the account number.
		/// </summary>
		public ApiResponse GetRecordByAccNo(string accNo) {
			Resp = new ApiResponse();
			OleDbConnection OleDbConn = new OleDbConnection(ConnStr);
			try {
				OleDbCommand oCmd = OleDbConn.CreateCommand();

				OleDbConn.Open();
				string sqlcmd = string.Format("SELECT * FROM {0} WHERE AccountNumber=@AccountNumber AND RowStatus <> @rowStatus", TableName);

				oCmd.CommandText = sqlcmd;
				oCmd.Parameters.AddWithValue("@AccountNumber", accNo);
				oCmd.Parameters.AddWithValue("@rowStatus", Globals.RowStatusDeleted);
				oCmd.Connection = OleDbConn;

				DataTable dt = new DataTable();
				OleDbDataAdapter da = new OleDbDataAdapter();
				da.SelectCommand = oCmd;
				da.Fill(dt);

				List<RppFavouriteBiller> list = new List<RppFavouriteBiller>();
				foreach (DataRow row in dt.Rows) {
					RppFavouriteBiller rec = ReadRecord(row);
					list.Add(rec);
				}

				Resp.Data = list;
				if (list.Count > 0) Resp.Success = true;
			} catch (Exception e) {
				Resp.Success = false;
				Resp.Message = e.Message;
				logger.LogException(e, System.Reflection.MethodBase.GetCurrentMethod().Name);
			} finally {
				if (OleDbConn.State != ConnectionState.Closed) OleDbConn.Close();
			}
			return Resp;
		}

		/// <summary>
		/// Maps one DataRow to a RppFavouriteBiller. Every column is read through ToString, so a
		/// DBNull text column becomes an empty string. Id goes through Convert.ToInt32 and throws
		/// if its text is not an integer, and the calling method's catch turns that into a failed
		/// response.
		/// </summary>
		private static RppFavouriteBiller ReadRecord(DataRow row) {
			RppFavouriteBiller rec = new RppFavouriteBiller() {
				Id = Convert.ToInt32(row["Id"].ToString()),
				PaymentToType = row["PaymentToType"].ToString(),
				AccountNumber = row["AccountNumber"].ToString(),
				BankCode = row["BankCode"].ToString(),
				BankName = row["BankName"].ToString(),
				Currency = row["Currency"].ToString(),
				Amount = Utility.GetDecimal(row["Amount"].ToString()),
				SecondValidationRequired = Utility.GetBool(row["SecondValidationRequired"].ToString()),
				ValidationIdType = row["ValidationIdType"].ToString(),
				ValidationId = row["ValidationId"].ToString(),
				RecipientReference = row["RecipientReference"].ToString(),
				OtherPaymentInstruction = row["OtherPaymentInstruction"].ToString(),
				BeneficialEmail = row["BeneficialEmail"].ToString(),
				CategoryPurpose = row["CategoryPurpose"].ToString(),
				CategorySubPurpose = row["CategorySubPurpose"].ToString(),
				CountryIssuance = row["CountryIssuance"].ToString(),
				RowStatus = row["RowStatus"].ToString(),
				CreatedDate = Utility.GetDate(row["CreatedDate"]),
				CreatedBy = row["CreatedBy"].ToString(),
				UpdatedDate = Utility.GetDate(row["UpdatedDate"]),
				UpdatedBy = row["UpdatedBy"].ToString()
			};
			return rec;
		}

		/// <summary>
		/// Inserts a new row from the record's fields and, when the insert succeeds, writes the
		/// generated key back into _rec.Id so the caller's object carries it.
		/// </summary>
		public ApiResponse AddRecord(RppFavouriteBiller _rec) {
			string PaymentToType = "PaymentToType";
			string AccountNumber = "AccountNumber";
			string BankCode = "BankCode";
			string BankName = "BankName";
			string Currency = "Currency";
			string Amount = "Amount";
			string SecondValidationRequired = "SecondValidationRequired";
			string ValidationIdType = "ValidationIdType";
			string ValidationId = "ValidationId";
			string RecipientReference = "RecipientReference";
			string OtherPaymentInstruction = "OtherPaymentInstruction";
			string BeneficialEmail = "BeneficialEmail";
			string CategoryPurpose = "CategoryPurpose";
			string CategorySubPurpose = "CategorySubPurpose";
			string CountryIssuance = "CountryIssuance";
			string RowStatus = "RowStatus";
			string CreatedDate = "CreatedDate";
			string CreatedBy = "CreatedBy";
			string UpdatedDate = "UpdatedDate";
			string UpdatedBy = "UpdatedBy";

			// Builds the bracketed, comma-separated column list with no comma after the last name:
			// "[PaymentToType], [AccountNumber], ... [UpdatedBy] ".
			System.Text.StringBuilder columns = new System.Text.StringBuilder();
			columns.AppendFormat("[{0}], ", PaymentToType);
			columns.AppendFormat("[{0}], ", AccountNumber);
			columns.AppendFormat("[{0}], ", BankCode);
			columns.AppendFormat("[{0}], ", BankName);
			columns.AppendFormat("[{0}], ", Currency);
			columns.AppendFormat("[{0}], ", Amount);
			columns.AppendFormat("[{0}], ", SecondValidationRequired);
			columns.AppendFormat("[{0}], ", ValidationIdType);
			columns.AppendFormat("[{0}], ", ValidationId);
			columns.AppendFormat("[{0}], ", RecipientReference);
			columns.AppendFormat("[{0}], ", OtherPaymentInstruction);
			columns.AppendFormat("[{0}], ", BeneficialEmail);
			columns.AppendFormat("[{0}], ", CategoryPurpose);
			columns.AppendFormat("[{0}], ", CategorySubPurpose);
			columns.AppendFormat("[{0}], ", CountryIssuance);
			columns.AppendFormat("[{0}], ", RowStatus);
			columns.AppendFormat("[{0}], ", CreatedDate);
			columns.AppendFormat("[{0}], ", CreatedBy);
			columns.AppendFormat("[{0}], ", UpdatedDate);
			columns.AppendFormat("[{0}] ", UpdatedBy);

			// Twenty positional markers, one for each of the columns. The column list, these
			// markers and the parameter calls below must stay in the same order and have the same
			// count.
			string val = "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?";

			OleDbConnection con = new OleDbConnection(ConnStr);
			Resp = new ApiResponse();
			try {
				OleDbCommand cmd = con.CreateCommand();

				con.Open();
				string sql = "INSERT INTO {0} ({1}) VALUES ({2})";
				string sqlcmd = string.Format(sql, TableName, columns, val);

				cmd.CommandText = sqlcmd;

				// The @-names are only labels; with ? markers OleDb assigns the values strictly in
				// the order they are added here.
				cmd.Parameters.AddWithValue("@" + PaymentToType, _rec.PaymentToType);
				cmd.Parameters.AddWithValue("@" + AccountNumber, _rec.AccountNumber);
				cmd.Parameters.AddWithValue("@" + BankCode, Utility.NullString(_rec.BankCode));
				cmd.Parameters.AddWithValue("@" + BankName, Utility.NullString(_rec.BankName));
				cmd.Parameters.AddWithValue("@" + Currency, Utility.NullString(_rec.Currency));
				cmd.Parameters.AddWithValue("@" + Amount, Utility.GetDecimal(_rec.Amount));
				cmd.Parameters.AddWithValue("@" + SecondValidationRequired, Utility.GetBool(_rec.SecondValidationRequired));
				cmd.Parameters.AddWithValue("@" + ValidationIdType, Utility.NullString(_rec.ValidationIdType));
				cmd.Parameters.AddWithValue("@" + ValidationId, Utility.NullString(_rec.ValidationId));
				cmd.Parameters.AddWithValue("@" + RecipientReference, Utility.NullString(_rec.RecipientReference));
				cmd.Parameters.AddWithValue("@" + OtherPaymentInstruction, Utility.NullString(_rec.OtherPaymentInstruction));
				cmd.Parameters.AddWithValue("@" + BeneficialEmail, Utility.NullString(_rec.BeneficialEmail));
				cmd.Parameters.AddWithValue("@" + CategoryPurpose, Utility.NullString(_rec.CategoryPurpose));
				cmd.Parameters.AddWithValue("@" + CategorySubPurpose, Utility.NullString(_rec.CategorySubPurpose));
				cmd.Parameters.AddWithValue("@" + CountryIssuance, Utility.NullString(_rec.CountryIssuance));
				cmd.Parameters.AddWithValue("@" + RowStatus, Utility.NullString(_rec.RowStatus));
				cmd.Parameters.AddWithValue("@" + CreatedDate, Utility.NullString(_rec.CreatedDate));
				cmd.Parameters.AddWithValue("@" + CreatedBy, Utility.NullString(_rec.CreatedBy));
				cmd.Parameters.AddWithValue("@" + UpdatedDate, Utility.NullString(_rec.UpdatedDate));
				cmd.Parameters.AddWithValue("@" + UpdatedBy, Utility.NullString(_rec.UpdatedBy));
				cmd.Connection = con;

				int result = cmd.ExecuteNonQuery();
				// Any non-negative count, zero included, counts as success.
				if (result >= 0) {
					Resp.Message = "Record Inserted";
					Resp.Success = true;
					// The identity query runs on the same open connection directly after the
					// insert, before finally closes that connection.
					cmd.CommandText = "Select @@Identity";
					_rec.Id = (int)cmd.ExecuteScalar();
				} else if (result < 0) {
					Resp.Message = "Error";
				}
			} catch (Exception e) {
				Resp.Success = false;
				Resp.Message = e.Message;
				logger.LogException(e, System.Reflection.MethodBase.GetCurrentMethod().Name);
			} finally {
				if (con.State != ConnectionState.Closed) con.Close();
			}
			return Resp;
		}

		/// <summary>
		/// Overwrites all twenty data columns of the row whose ID equals _rec.Id. RowStatus is not
		/// checked, so a soft-deleted row is updated too. A zero count sets the message "Record not
		/// found" and leaves Success at its initial value.
		/// </summary>
		public ApiResponse UpdateRecord(RppFavouriteBiller _rec) {
			Resp = new ApiResponse();

			OleDbConnection OleDbConn = new OleDbConnection(ConnStr);
			try {
				string PaymentToType = "PaymentToType";
				string AccountNumber = "AccountNumber";
				string BankCode = "BankCode";
				string BankName = "BankName";
				string Currency = "Currency";
				string Amount = "Amount";
				string SecondValidationRequired = "SecondValidationRequired";
				string ValidationIdType = "ValidationIdType";
				string ValidationId = "ValidationId";
				string RecipientReference = "RecipientReference";
				string OtherPaymentInstruction = "OtherPaymentInstruction";
				string BeneficialEmail = "BeneficialEmail";
				string CategoryPurpose = "CategoryPurpose";
				string CategorySubPurpose = "CategorySubPurpose";
				string CountryIssuance = "CountryIssuance";
				string RowStatus = "RowStatus";
				string CreatedDate = "CreatedDate";
				string CreatedBy = "CreatedBy";
				string UpdatedDate = "UpdatedDate";
				string UpdatedBy = "UpdatedBy";

				// This list uses plain, unbracketed names because Utility.GetSqlFormat turns it
				// into the SET clause, rather than the list going straight into the SQL.
				System.Text.StringBuilder columns = new System.Text.StringBuilder();
				columns.AppendFormat("{0}, ", PaymentToType);
				columns.AppendFormat("{0}, ", AccountNumber);
				columns.AppendFormat("{0}, ", BankCode);
				columns.AppendFormat("{0}, ", BankName);
				columns.AppendFormat("{0}, ", Currency);
				columns.AppendFormat("{0}, ", Amount);
				columns.AppendFormat("{0}, ", SecondValidationRequired);
				columns.AppendFormat("{0}, ", ValidationIdType);
				columns.AppendFormat("{0}, ", ValidationId);
				columns.AppendFormat("{0}, ", RecipientReference);
				columns.AppendFormat("{0}, ", OtherPaymentInstruction);
				columns.AppendFormat("{0}, ", BeneficialEmail);
				columns.AppendFormat("{0}, ", CategoryPurpose);
				columns.AppendFormat("{0}, ", CategorySubPurpose);
				columns.AppendFormat("{0}, ", CountryIssuance);
				columns.AppendFormat("{0}, ", RowStatus);
				columns.AppendFormat("{0}, ", CreatedDate);
				columns.AppendFormat("{0}, ", CreatedBy);
				columns.AppendFormat("{0}, ", UpdatedDate);
				columns.AppendFormat("{0} ", UpdatedBy);

				OleDbCommand oCmd = OleDbConn.CreateCommand();

				OleDbConn.Open();
				// Whatever marker order GetSqlFormat emits must match the order of the twenty
				// column AddWithValue calls that follow.
				string setClause = Utility.GetSqlFormat(columns.ToString());
				string sqlcmd = string.Format("UPDATE {0} SET {1} Where ID=@Id", TableName, setClause);
				oCmd.CommandText = sqlcmd;
				oCmd.Parameters.AddWithValue("@" + PaymentToType, _rec.PaymentToType);
				oCmd.Parameters.AddWithValue("@" + AccountNumber, _rec.AccountNumber);
				oCmd.Parameters.AddWithValue("@" + BankCode, Utility.NullString(_rec.BankCode));
				oCmd.Parameters.AddWithValue("@" + BankName, Utility.NullString(_rec.BankName));
				oCmd.Parameters.AddWithValue("@" + Currency, Utility.NullString(_rec.Currency));
				oCmd.Parameters.AddWithValue("@" + Amount, Utility.GetDecimal(_rec.Amount));
				oCmd.Parameters.AddWithValue("@" + SecondValidationRequired, Utility.GetBool(_rec.SecondValidationRequired));
				oCmd.Parameters.AddWithValue("@" + ValidationIdType, Utility.NullString(_rec.ValidationIdType));
				oCmd.Parameters.AddWithValue("@" + ValidationId, Utility.NullString(_rec.ValidationId));
				oCmd.Parameters.AddWithValue("@" + RecipientReference, Utility.NullString(_rec.RecipientReference));
				oCmd.Parameters.AddWithValue("@" + OtherPaymentInstruction, Utility.NullString(_rec.OtherPaymentInstruction));
				oCmd.Parameters.AddWithValue("@" + BeneficialEmail, Utility.NullString(_rec.BeneficialEmail));
				oCmd.Parameters.AddWithValue("@" + CategoryPurpose, Utility.NullString(_rec.CategoryPurpose));
				oCmd.Parameters.AddWithValue("@" + CategorySubPurpose, Utility.NullString(_rec.CategorySubPurpose));
				oCmd.Parameters.AddWithValue("@" + CountryIssuance, Utility.NullString(_rec.CountryIssuance));
				oCmd.Parameters.AddWithValue("@" + RowStatus, Utility.NullString(_rec.RowStatus));
				oCmd.Parameters.AddWithValue("@" + CreatedDate, Utility.NullString(_rec.CreatedDate));
				oCmd.Parameters.AddWithValue("@" + CreatedBy, Utility.NullString(_rec.CreatedBy));
				oCmd.Parameters.AddWithValue("@" + UpdatedDate, Utility.NullString(_rec.UpdatedDate));
				oCmd.Parameters.AddWithValue("@" + UpdatedBy, Utility.NullString(_rec.UpdatedBy));
				// Sent as the string form of _rec.Id and added after the twenty column values, to
				// match the position of the marker in the WHERE clause.
				oCmd.Parameters.AddWithValue("@Id", _rec.Id.ToString());

				oCmd.Connection = OleDbConn;
				int result = oCmd.ExecuteNonQuery();
				// A positive count reports how many rows changed, for example "1 Record Updated".
				if (result > 0) {
					Resp.Message = result + " Record Updated";
					Resp.Success = true;
				} else if (result < 0) {
					Resp.Message = "Error";
				} else if (result == 0) {
					Resp.Message = "Record not found";
				}
			} catch (Exception e) {
				Resp.Success = false;
				Resp.Message = e.Message;
				logger.LogException(e, System.Reflection.MethodBase.GetCurrentMethod().Name);

			} finally {
				if (OleDbConn.State != ConnectionState.Closed) OleDbConn.Close();
			}
			return Resp;
		}

		/// <summary>
		/// Removes the row physically by Id, whatever its RowStatus; on success the message ends
		/// with the count, for example "Record Deleted 1".
		/// </summary>
		public ApiResponse DeleteRecord(string _id) {
			Resp = new ApiResponse();

			OleDbConnection OleDbConn = new OleDbConnection(ConnStr);
			try {
				OleDbCommand oCmd = OleDbConn.CreateCommand();
				OleDbConn.Open();

				string sqlcmd = string.Format("DELETE FROM {0} WHERE Id=@Id", TableName);

				oCmd.CommandText = sqlcmd;
				oCmd.Parameters.AddWithValue("@Id", _id);

				oCmd.Connection = OleDbConn;
				int result = oCmd.ExecuteNonQuery();
				if (result > 0) {
					Resp.Message = "Record Deleted " + result;
					Resp.Success = true;
				} else if (result < 0) {
					Resp.Message = "Error";
				} else if (result == 0) {
					Resp.Message = "Record not found";
				}
			} catch (Exception e) {
				Resp.Success = false;
				Resp.Message = e.Message;
				logger.LogException(e, System.Reflection.MethodBase.GetCurrentMethod().Name);
			} finally {
				if (OleDbConn.State != ConnectionState.Closed) OleDbConn.Close();
			}
			return Resp;
		}

		/// <summary>
		/// Deletes every row with the given account number in one statement, so the reported count
		/// can be greater than one.
		/// </summary>
		public ApiResponse DeleteRecordByAccNo(string accNo) {
			Resp = new ApiResponse();

			OleDbConnection OleDbConn = new OleDbConnection(ConnStr);
			try {
				OleDbCommand oCmd = OleDbConn.CreateCommand();
				OleDbConn.Open();

				string sqlcmd = string.Format("DELETE FROM {0} WHERE AccountNumber=@AccountNumber", TableName);

				oCmd.CommandText = sqlcmd;
				oCmd.Parameters.AddWithValue("@AccountNumber", accNo);

				oCmd.Connection = OleDbConn;
				int result = oCmd.ExecuteNonQuery();
				if (result > 0) {
					Resp.Message = "Record Deleted " + result;
					Resp.Success = true;
				} else if (result < 0) {
					Resp.Message = "Error";
				} else if (result == 0) {
					Resp.Message = "Record not found";
				}
			} catch (Exception e) {
				Resp.Success = false;
				Resp.Message = e.Message;
				logger.LogException(e, System.Reflection.MethodBase.GetCurrentMethod().Name);
			} finally {
				if (OleDbConn.State != ConnectionState.Closed) OleDbConn.Close();
			}
			return Resp;
		}

		/// <summary>
		/// Takes comma-separated id text and deletes all matching rows, binding each id to its own
		/// positional marker so that no id text goes into the SQL.
		/// </summary>
		public ApiResponse DeleteRecordByIdList(string _idlist) {
			Resp = new ApiResponse();

			OleDbConnection OleDbConn = new OleDbConnection(ConnStr);
			try {
				OleDbCommand oCmd = OleDbConn.CreateCommand();
				OleDbConn.Open();

				List<string> marks = new List<string>();
				// Drops empty entries and trims spaces and single quotes from each part before
				// Convert.ToInt32; for example "3, '7',,12" yields the markers "?, ?, ?" bound to
				// 3, 7 and 12. A part that is not an integer throws here, before any delete runs,
				// and the catch reports it.
				foreach (string part in (_idlist ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) {
					marks.Add("?");
					oCmd.Parameters.AddWithValue("@Id" + marks.Count, Convert.ToInt32(part.Trim().Trim('\'').Trim()));
				}

				// With a null or blank _idlist no markers are added, and the text ends in "IN ()".
				string sqlcmd = string.Format("DELETE FROM {0} WHERE ID IN ({1})", TableName, string.Join(", ", marks));

				oCmd.CommandText = sqlcmd;

				oCmd.Connection = OleDbConn;
				int result = oCmd.ExecuteNonQuery();
				if (result > 0) {
					Resp.Message = "Record Deleted " + result;
					Resp.Success = true;
				} else if (result < 0) {
					Resp.Message = "Error";
				} else if (result == 0) {
					Resp.Message = "Record not found";
				}
			} catch (Exception e) {
				Resp.Success = false;
				Resp.Message = e.Message;
				logger.LogException(e, System.Reflection.MethodBase.GetCurrentMethod().Name);
			} finally {
				if (OleDbConn.State != ConnectionState.Closed) OleDbConn.Close();
			}
			return Resp;
		}

		/// <summary>
		/// Empties the whole table; on success the count goes into Data instead of Message, for
		/// example "Records Deleted 5".
		/// </summary>
		public ApiResponse DeleteAllRecord() {
			Resp = new ApiResponse();

			OleDbConnection OleDbConn = new OleDbConnection(ConnStr);
			try {
				OleDbCommand oCmd = OleDbConn.CreateCommand();
				OleDbConn.Open();

				string sqlcmd = string.Format("DELETE from {0}", TableName);

				oCmd.CommandText = sqlcmd;
				oCmd.Connection = OleDbConn;

				int result = oCmd.ExecuteNonQuery();
				if (result > 0) {
					Resp.Data = "Records Deleted " + result;
					Resp.Success = true;

					// Runs only when rows were deleted: ID is altered to a plain number and then
					// back to AUTOINCREMENT on the same connection. Their returned counts
					// overwrite result without being checked, and an exception here sets Success
					// to false after the rows are already gone.
					oCmd.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN ID number", TableName);
					result = oCmd.ExecuteNonQuery();

					oCmd.CommandText = string.Format("ALTER TABLE {0} ALTER COLUMN ID AUTOINCREMENT", TableName);
					result = oCmd.ExecuteNonQuery();
				} else if (result < 0) {
					Resp.Message = "Error";
				} else if (result == 0) {
					Resp.Message = "Record not found";
				}
			} catch (Exception e) {
				Resp.Success = false;
				Resp.Message = e.Message;
				logger.LogException(e, System.Reflection.MethodBase.GetCurrentMethod().Name);
			} finally {
				if (OleDbConn.State != ConnectionState.Closed) OleDbConn.Close();
			}
			return Resp;
		}
	}
}
