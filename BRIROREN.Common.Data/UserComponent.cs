/*
 * Reads, inserts, updates and deletes user records in an OLE DB database and wraps every outcome
 * in an ApiResponse. Each public method first replaces the shared Resp field, creates its own
 * connection from the string set in the constructor, and runs parameterised SQL against table
 * names taken from Constants. Rows are turned into ApplicationUser objects by ReadUser and its
 * parsing helpers. Failures are caught and reported as Success false with the exception message,
 * except in GetUserByUserId, which rethrows. The two delete helpers write into Resp directly, so
 * they rely on a public method having created it first.
 */
namespace BRIROREN.Common.Data
{
    using PaymentConversionTool;
    using BRIROREN.Common.Interface;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OleDb;
    using System.Reflection;
    using System.Linq;

    public class UserComponent
    {
        /// <summary>
        /// The logger is keyed to the declaring type found by reflection, so every entry from this
        /// class shares that source; each method adds its own name when it logs.
        /// </summary>
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Holds the response of the call in progress. Public methods create a fresh one before
        /// doing anything else, and DBDeleteById and DBDeleteByUserId fill that instance in, so
        /// they depend on this order.
        /// </summary>
        private ApiResponse Resp;
        /// <summary>
        /// The inline value is only a default: the constructor overwrites it before any method can
        /// open a connection.
        /// </summary>
        private string ConnStr = "UHJvdmlkZXI9TWljcm9zb2Z0LkFDRS5PTEVEQi4xMi4wO0RhdGEgU291cmNlPXswfTtVc2VyIElEPUFkbWluO0pldCBPTEVEQjpFbmNyeXB0IERhdGFiYXNlPVRydWU7SmV0IE9MRURCOkRhdGFiYXNlIFBhc3N3b3JkPXsxfQ==";
        string DBFile = "";

        public UserComponent()
        {
            // Every method builds its connection from this value, so it has to be set before the
            // first call.
            ConnStr = PaymentConversionTool.Utility.GetConnectionString();
        }

        /// <summary>
        /// Loads every row of the user table, sorted by UserId, and maps each row through ReadUser.
        /// An empty table gives an empty list with Success true.
        /// </summary>
        public ApiResponse GetUserList()
        {
            Resp = new ApiResponse();

            using (OleDbConnection connection = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand cmd = connection.CreateCommand();

                    connection.Open();

                    // Only the table name is spliced in by string.Format, and it comes from
                    // Constants; there are no caller values in this query.
                    string qry = string.Format("SELECT * FROM {0} ORDER BY UserId ASC", Constants.UserTable);
                    cmd.CommandText = qry;
                    cmd.Connection = connection;

                    DataTable dt = new DataTable();
                    OleDbDataAdapter adap = new OleDbDataAdapter();
                    adap.SelectCommand = cmd;
                    adap.Fill(dt);

                    List<ApplicationUser> applist = new List<ApplicationUser>();
                    // If ReadUser cannot convert a row, for example one with an empty Id, it
                    // throws and the whole list is lost; the catch then reports failure.
                    foreach (DataRow row in dt.Rows)
                    {
                        ApplicationUser app = ReadUser(row);

                        applist.Add(app);
                    }

                    Resp.Data = applist;
                    Resp.Success = true;

                    connection.Close();
                }
                catch (Exception ex)
                {
                    Resp.Success = false;
                    Resp.Message = ex.Message;
                    // Only this method expands the exception into Resp.Errors, and it does not
                    // log; the other methods set just Message and log the exception.
                    Resp.Errors = ApiResponse.GetDetailedErrorMessage(ex).ToArray();
                }
                finally
                {
                    // if connection is open, close it
                    if (connection.State != System.Data.ConnectionState.Closed)
                        connection.Close();
                }
            }

            return Resp;
        }

        /// <summary>
        /// Filters on the Id column, using the string argument as the parameter value. The result
        /// is always a list: it is empty when no row matches, and Success is true either way. On an
        /// error the exception is logged and the response comes back with Success false.
        /// </summary>
        public ApiResponse GetUser(string _id)
        {
            Resp = new ApiResponse();

            using (OleDbConnection connection = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand cmd = connection.CreateCommand();

                    connection.Open();

                    // If several rows share the Id, the newest by CreatedDate comes first.
                    string qry = string.Format("SELECT * FROM {0} WHERE Id=@Id ORDER BY CreatedDate DESC", Constants.UserTable);
                    cmd.CommandText = qry;
                    // OLE DB binds parameters by position, not by name, so this single value fills
                    // the single marker.
                    cmd.Parameters.AddWithValue("@Id", _id);
                    cmd.Connection = connection;

                    DataTable dt = new DataTable();
                    OleDbDataAdapter adap = new OleDbDataAdapter();
                    adap.SelectCommand = cmd;
                    adap.Fill(dt);

                    List<ApplicationUser> applist = new List<ApplicationUser>();
                    foreach (DataRow row in dt.Rows)
                    {
                        ApplicationUser app = ReadUser(row);

                        applist.Add(app);
                    }

                    Resp.Data = applist;
                    Resp.Success = true;

                    connection.Close();
                }
                catch (Exception ex)
                {
                    Resp.Success = false;
                    Resp.Message = ex.Message;

                    // if connection is open, close it
                    if (connection.State != System.Data.ConnectionState.Closed)
                        connection.Close();

                    // GetCurrentMethod inside the catch still resolves to this method, so the log
                    // names the public method that failed.
                    logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                }
            }

            return Resp;
        }


        /// <summary>
        /// Looks up rows in Constants.SuperUserTable by UserId but maps them with ReadUser. That
        /// table must therefore expose every column ReadUser reads; a missing column throws while
        /// the row is read and comes back as Success false.
        /// </summary>
        public ApiResponse GetSuperUser(string userId)
        {
            Resp = new ApiResponse();

            using (OleDbConnection connection = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand cmd = connection.CreateCommand();

                    connection.Open();

                    string qry = string.Format("SELECT * FROM {0} WHERE UserId=@UserId ORDER BY CreatedDate DESC", Constants.SuperUserTable);
                    cmd.CommandText = qry;
                    cmd.Parameters.AddWithValue("@UserId", userId);
                    cmd.Connection = connection;

                    DataTable dt = new DataTable();
                    OleDbDataAdapter adap = new OleDbDataAdapter();
                    adap.SelectCommand = cmd;
                    adap.Fill(dt);

                    List<ApplicationUser> applist = new List<ApplicationUser>();
                    foreach (DataRow row in dt.Rows)
                    {
                        ApplicationUser app = ReadUser(row);

                        applist.Add(app);
                    }

                    Resp.Data = applist;
                    Resp.Success = true;

                    connection.Close();
                }
                catch (Exception ex)
                {
                    Resp.Success = false;
                    Resp.Message = ex.Message;

                    // if connection is open, close it
                    if (connection.State != System.Data.ConnectionState.Closed)
                        connection.Close();

                    logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                }
            }

            return Resp;
        }

        /// <summary>
        /// Same lookup as GetSuperUser but against the user table. On failure it sets and logs the
        /// error, then rethrows, so callers receive the exception instead of a failed ApiResponse
        /// and have to catch it themselves.
        /// </summary>
        public ApiResponse GetUserByUserId(string _userId)
        {
            Resp = new ApiResponse();

            using (OleDbConnection connection = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand cmd = connection.CreateCommand();

                    connection.Open();

                    string qry = string.Format("SELECT * FROM {0} WHERE UserId=@UserId ORDER BY CreatedDate DESC", Constants.UserTable);
                    cmd.CommandText = qry;
                    cmd.Parameters.AddWithValue("@UserId", _userId);
                    cmd.Connection = connection;

                    DataTable dt = new DataTable();
                    OleDbDataAdapter adap = new OleDbDataAdapter();
                    adap.SelectCommand = cmd;
                    adap.Fill(dt);

                    List<ApplicationUser> applist = new List<ApplicationUser>();
                    foreach (DataRow row in dt.Rows)
                    {
                        ApplicationUser app = ReadUser(row);

                        applist.Add(app);
                    }

                    Resp.Data = applist;
                    Resp.Success = true;

                    connection.Close();
                }
                catch (Exception ex)
                {
                    Resp.Success = false;
                    Resp.Message = ex.Message;  

                    // if connection is open, close it
                    if (connection.State != System.Data.ConnectionState.Closed)
                        connection.Close();

                    logger.LogException(ex, MethodBase.GetCurrentMethod().Name);

                    throw ex;
                }
            }

            return Resp;
        }



        /// <summary>
        /// Maps one row to an ApplicationUser. Text columns use ToString, so a DBNull becomes an
        /// empty string rather than null. Id is converted from its text by Convert.ToInt32, so an
        /// empty or non-numeric Id throws FormatException, which the calling method's catch turns
        /// into a failed response. Dates go through GetDate and BadLoginCount through GetInteger;
        /// missing or unreadable values become null and 0. Every column named here must exist in
        /// the row, or indexing it throws.
        /// </summary>
        private static ApplicationUser ReadUser(DataRow row)
        {
            var app = new ApplicationUser
            {
                Id = Convert.ToInt32(row["Id"].ToString()),
                UserId = row["UserId"].ToString(),
                UserName = row["UserName"].ToString(),
                Password = row["Password"].ToString(),
                Salt = row["Salt"].ToString(),
                CompanyName = row["CompanyName"].ToString(),
                Email = row["Email"].ToString(),
                LastLoginTime = GetDate(row["LastLoginTime"]),
                BadLoginCount = GetInteger(row["BadLoginCount"]),
                PasswordChangeDate = GetDate(row["PasswordChangeDate"]),
                PasswordExpiryDate = GetDate(row["PasswordExpiryDate"]),
                UserType = row["UserType"].ToString(),
                RowStatus = row["RowStatus"].ToString(),
                CreatedBy = row["CreatedBy"].ToString(),
                CreatedDate = GetDate(row["CreatedDate"]),
                UpdatedBy = row["UpdatedBy"].ToString(),
                UpdatedDate = GetDate(row["UpdatedDate"])
            };
            return app;
        }

        /// <summary>
        /// Inserts one row built from _rec, using 17 positional markers. Id is not in the column
        /// list, so _rec.Id is never written. Any non-negative row count, including 0, is reported
        /// as "Record Inserted" with Success true. A negative count only sets Data to "Error".
        /// </summary>
        public ApiResponse AddUser(ApplicationUser _rec)
        {
            Resp = new ApiResponse();
            // This column order is the order in which the 17 values are added below. Adding or
            // moving a column means changing this list, the number of ? markers in qry and the
            // AddWithValue calls together.
            string fieldList = "[UserId], [Password], [Salt], [UserName], [CompanyName], [Email], [PasswordExpiryDate], [PasswordChangeDate], [UserType], [LastLoginTime], [BadLoginCount], [Status], [RowStatus], [CreatedDate], [CreatedBy], [UpdatedDate], [UpdatedBy]";

            using (OleDbConnection connection = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand cmd = connection.CreateCommand();
                    connection.Open();

                    // string.Format fills {0} and {1} with the table name and the column list;
                    // only the ? markers carry values.
                    string qry = "INSERT INTO {0} ({1}) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                    string query = string.Format(qry, Constants.UserTable, fieldList);

                    cmd.CommandText = query;
                    // Parameter names such as @LastLoginDate are labels only. OLE DB gives each
                    // value to the next ? in turn, so the fourth value added lands in UserName.
                    cmd.Parameters.AddWithValue("@UserId", _rec.UserId);
                    // NullString sends null as DBNull and anything else as text, so dates reach
                    // the database as DateTime.ToString output in the current culture.
                    cmd.Parameters.AddWithValue("@Password", NullString(_rec.Password));
                    cmd.Parameters.AddWithValue("@Salt", NullString(_rec.Salt));
                    cmd.Parameters.AddWithValue("@UserName", NullString(_rec.UserName));
                    cmd.Parameters.AddWithValue("@CompanyName", NullString(_rec.CompanyName));
                    cmd.Parameters.AddWithValue("@Email", NullString(_rec.Email));
                    cmd.Parameters.AddWithValue("@PasswordExpiryDate", NullString(_rec.PasswordExpiryDate));
                    cmd.Parameters.AddWithValue("@PasswordChangeDate", NullString(_rec.PasswordChangeDate));
                    cmd.Parameters.AddWithValue("@UserType", NullString(_rec.UserType));
                    cmd.Parameters.AddWithValue("@LastLoginDate", NullString(_rec.LastLoginTime));
                    // BadLoginCount skips NullString, so it is sent as its own value rather than
                    // as text.
                    cmd.Parameters.AddWithValue("@BadLoginCount", _rec.BadLoginCount);
                    // LoginStatus supplies the Status column.
                    cmd.Parameters.AddWithValue("@Status", NullString(_rec.LoginStatus));
                    cmd.Parameters.AddWithValue("@RowStatus", NullString(_rec.RowStatus));
                    cmd.Parameters.AddWithValue("@CreatedDate", NullString(_rec.CreatedDate));
                    cmd.Parameters.AddWithValue("@CreatedBy", NullString(_rec.CreatedBy));
                    cmd.Parameters.AddWithValue("@UpdatedDate", NullString(_rec.UpdatedDate));
                    cmd.Parameters.AddWithValue("@UpdatedBy", NullString(_rec.UpdatedBy));
                    cmd.Connection = connection;

                    int status = cmd.ExecuteNonQuery();
                    connection.Close();

                    // ExecuteNonQuery returns the number of affected rows, so 1 is the normal
                    // result for this single-row insert.
                    if (status >= 0)
                    {
                        Resp.Data = "Record Inserted";

                        Resp.Success = true;
                    }
                    else if (status < 0)
                    {
                        Resp.Data = "Error";
                    }
                    connection.Close();
                }
                catch (Exception ex)
                {
                    Resp.Success = false;
                    Resp.Message = ex.Message;

                    logger.LogException(ex, MethodBase.GetCurrentMethod().Name);

                    // if connection is open, close it
                    if (connection.State != System.Data.ConnectionState.Closed)
                        connection.Close();
                }
            }

            return Resp;
        }

        /// <summary>
        /// Overwrites every listed column, including UserId and CreatedDate, on the row whose ID
        /// equals _rec.Id. A caller therefore has to pass a fully populated record; any field that
        /// goes through NullString while null is written as DBNull. The row count picks the
        /// message: 2 gives "2 Record Updated" with Success true, 0 gives "Record not found" and a
        /// negative count gives "Error". Only the positive case sets Success.
        /// </summary>
        public ApiResponse UpdateUser(ApplicationUser _rec)
        {
            Resp = new ApiResponse();

            using (OleDbConnection connection = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand cmd = connection.CreateCommand();
                    connection.Open();

                    string fieldList = "UserId, Password, Salt,  UserName, CompanyName, Email, PasswordExpiryDate, PasswordChangeDate, UserType, LastLoginTime, BadLoginCount, Status, RowStatus, CreatedDate, CreatedBy, UpdatedDate, UpdatedBy";

                    // GetSqlFormat turns the list into "[UserId]=@UserId, [Password]=@Password,
                    // ..." with 17 markers, all of them before the WHERE marker.
                    string setList = GetSqlFormat(fieldList);

                    string qry = string.Format("UPDATE {0} SET {1} Where ID=@Id", Constants.UserTable, setList);

                    cmd.CommandText = qry;
                    cmd.Parameters.AddWithValue("@UserId", _rec.UserId);
                    cmd.Parameters.AddWithValue("@Password", NullString(_rec.Password));
                    cmd.Parameters.AddWithValue("@Salt", NullString(_rec.Salt));
                    cmd.Parameters.AddWithValue("@UserName", NullString(_rec.UserName));
                    cmd.Parameters.AddWithValue("@CompanyName", NullString(_rec.CompanyName));
                    cmd.Parameters.AddWithValue("@Email", NullString(_rec.Email));
                    cmd.Parameters.AddWithValue("@PasswordExpiryDate", NullString(_rec.PasswordExpiryDate));
                    cmd.Parameters.AddWithValue("@PasswordChangeDate", NullString(_rec.PasswordChangeDate));
                    cmd.Parameters.AddWithValue("@UserType", NullString(_rec.UserType));
                    cmd.Parameters.AddWithValue("@LastLoginDate", NullString(_rec.LastLoginTime));
                    cmd.Parameters.AddWithValue("@BadLoginCount", _rec.BadLoginCount);
                    cmd.Parameters.AddWithValue("@Status", NullString(_rec.LoginStatus));
                    cmd.Parameters.AddWithValue("@RowStatus", NullString(_rec.RowStatus));
                    cmd.Parameters.AddWithValue("@CreatedDate", NullString(_rec.CreatedDate));
                    cmd.Parameters.AddWithValue("@CreatedBy", NullString(_rec.CreatedBy));
                    cmd.Parameters.AddWithValue("@UpdatedDate", NullString(_rec.UpdatedDate));
                    cmd.Parameters.AddWithValue("@UpdatedBy", NullString(_rec.UpdatedBy));
                    // Added last because @Id is the last marker in the text. The Id is sent as a
                    // string.
                    cmd.Parameters.AddWithValue("@Id", _rec.Id.ToString());
                    cmd.Connection = connection;

                    // Unlike AddUser, this method leaves the connection open here; the finally
                    // block closes it.
                    int status = cmd.ExecuteNonQuery();

                    if (status > 0)
                    {
                        Resp.Data = status.ToString() + " Record Updated";
                        Resp.Success = true;
                    }
                    else if (status < 0)
                    {
                        Resp.Data = "Error";
                    }
                    else if (status == 0)
                    {
                        Resp.Data = "Record not found";
                    }
                }
                catch (Exception ex)
                {
                    Resp.Success = false;
                    Resp.Message = ex.Message;

                    logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                }
                finally
                {
                    // if connection is open, close it
                    if (connection.State != System.Data.ConnectionState.Closed)
                        connection.Close();
                }
            }

            return Resp;
        }

        /// <summary>
        /// Renames a company on every user row whose CompanyName equals oldname. It stamps
        /// UpdatedDate with the local current time and UpdatedBy with "System". The reported count
        /// is the number of user rows changed; three users of the old company give "3 Record
        /// Updated".
        /// </summary>
        public ApiResponse UpdateUserCompany(string oldname, string newname)
        {
            Resp = new ApiResponse();

            using (OleDbConnection connection = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand cmd = connection.CreateCommand();
                    connection.Open();

                    string fieldList = "CompanyName, UpdatedDate, UpdatedBy";

                    string setList = GetSqlFormat(fieldList);

                    string qry = string.Format("UPDATE {0} SET {1} Where CompanyName=@oldname", Constants.UserTable, setList);

                    cmd.CommandText = qry;
                    // The SET part holds three markers and the WHERE part one. Because binding is
                    // positional, these four values fill them in the order added, so the last one,
                    // oldname, is the value that selects the rows.
                    cmd.Parameters.AddWithValue("@CompanyName", NullString(newname));
                    // NullString turns DateTime.Now into text before it is sent.
                    cmd.Parameters.AddWithValue("@UpdatedDate", NullString(DateTime.Now));
                    cmd.Parameters.AddWithValue("@UpdatedBy", NullString("System"));
                    cmd.Parameters.AddWithValue("@CompanyName", NullString(oldname));
                    cmd.Connection = connection;

                    int status = cmd.ExecuteNonQuery();

                    if (status > 0)
                    {
                        Resp.Data = status.ToString() + " Record Updated";
                        Resp.Success = true;
                    }
                    else if (status < 0)
                    {
                        Resp.Data = "Error";
                    }
                    else if (status == 0)
                    {
                        Resp.Data = "Record not found";
                    }
                }
                catch (Exception ex)
                {
                    Resp.Success = false;
                    Resp.Message = ex.Message;

                    logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                }
                finally
                {
                    // if connection is open, close it
                    if (connection.State != System.Data.ConnectionState.Closed)
                        connection.Close();
                }
            }

            return Resp;
        }


        private string GetSqlFormat(string fieldList)
        {
            string strSQLFormat = "";
            string[] fields = fieldList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < fields.Length; i++)
            {
                strSQLFormat += string.Format("[{0}]=@{1}", fields[i].Trim(), fields[i].Trim());
                // The separator goes after every field except the last, so the clause never ends
                // in a comma.
                if (i < fields.Length - 1) strSQLFormat += ", ";
            }

            return strSQLFormat;
        }

        /// <summary>
        /// Deletes the single user row with this Id. DBDeleteById opens and closes the connection
        /// and fills Resp itself. If it throws, the catch closes the connection when it is still
        /// open and reports the message.
        /// </summary>
        public ApiResponse DeleteUser(string _id)
        {
            Resp = new ApiResponse();

            using (OleDbConnection connection = new OleDbConnection(ConnStr))
            {
                try
                {
                    DBDeleteById(_id, connection);
                }
                catch (Exception ex)
                {
                    Resp.Success = false;
                    Resp.Message = ex.Message;

                    logger.LogException(ex, MethodBase.GetCurrentMethod().Name);

                    // if connection is open, close it
                    if (connection.State != System.Data.ConnectionState.Closed)
                        connection.Close();
                }
            }

            return Resp;
        }

        /// <summary>
        /// Deletes the user's row and the user's rows in three permission tables, all matched by
        /// UserId, through DBDeleteByUserId. Errors are handled the same way as in DeleteUser.
        /// </summary>
        public ApiResponse DeleteUserRelationship(string _userId)
        {
            Resp = new ApiResponse();

            using (OleDbConnection connection = new OleDbConnection(ConnStr))
            {
                try
                {
                    DBDeleteByUserId(_userId, connection);
                }
                catch (Exception ex)
                {
                    Resp.Success = false;
                    Resp.Message = ex.Message;

                    logger.LogException(ex, MethodBase.GetCurrentMethod().Name);

                    // if connection is open, close it
                    if (connection.State != System.Data.ConnectionState.Closed)
                        connection.Close();
                }
            }

            return Resp;
        }


        /// <summary>
        /// Opens the connection it is given, so that connection must arrive closed. Runs four
        /// DELETE statements on one command and one open connection: the user table first, then the
        /// permission tables in the order shown. No transaction wraps them, so if a later statement
        /// throws, the earlier deletes stay done and the exception reaches DeleteUserRelationship.
        /// </summary>
        private void DBDeleteByUserId(string _userId, OleDbConnection con)
        {
            OleDbCommand cmd = con.CreateCommand();

            con.Open();

            string qry = string.Format("DELETE FROM {0} WHERE UserId=@Id", Constants.UserTable);
            cmd.CommandText = qry;
            cmd.Parameters.AddWithValue("@UserId", _userId);
            cmd.Connection = con;
            int status = cmd.ExecuteNonQuery();

            qry = string.Format("DELETE FROM {0} WHERE UserId=@Id", Constants.UserPermissionTable);
            cmd.CommandText = qry;
            cmd.Parameters.AddWithValue("@UserId", _userId);
            cmd.Connection = con;
            cmd.ExecuteNonQuery();

            qry = string.Format("DELETE FROM {0} WHERE UserId=@Id", Constants.UserModulePermissionTable);
            cmd.CommandText = qry;
            cmd.Parameters.AddWithValue("@UserId", _userId);
            cmd.Connection = con;
            cmd.ExecuteNonQuery();

            qry = string.Format("DELETE FROM {0} WHERE UserId=@Id", Constants.UserRppPermissionTable);
            cmd.CommandText = qry;
            cmd.Parameters.AddWithValue("@UserId", _userId);
            cmd.Connection = con;
            cmd.ExecuteNonQuery();

            con.Close();

            // The count from the [User] delete decides the message and Success; a user without
            // rows in a permission table is still reported as deleted.
            if (status > 0)
            {
                Resp.Data = "Record Deleted " + status.ToString();
                Resp.Success = true;
            }
            else if (status < 0)
            {
                Resp.Data = "Error";
            }
            else if (status == 0)
            {
                Resp.Data = "Record not found";
            }

        }

        /// <summary>
        /// Removes only the row in the user table and leaves permission rows alone, unlike
        /// DBDeleteByUserId. Like that helper, it opens the connection itself and reports through
        /// Resp: one deleted row gives "Record Deleted 1" with Success true, and zero rows give
        /// "Record not found".
        /// </summary>
        private void DBDeleteById(string _id, OleDbConnection con)
        {
            OleDbCommand cmd = con.CreateCommand();

            con.Open();

            string qry = string.Format("DELETE FROM {0} WHERE Id=@Id", Constants.UserTable);
            cmd.CommandText = qry;
            cmd.Parameters.AddWithValue("@Id", _id);
            cmd.Connection = con;
            int status = cmd.ExecuteNonQuery();

            con.Close();

            if (status > 0)
            {
                Resp.Data = "Record Deleted " + status.ToString();
                Resp.Success = true;
            }
            else if (status < 0)
            {
                Resp.Data = "Error";
            }
            else if (status == 0)
            {
                Resp.Data = "Record not found";
            }
        }


        /// <summary>
        /// Turns a parameter value into what the commands send: null becomes DBNull.Value, which
        /// ADO.NET uses for SQL NULL, and any other value becomes its ToString text, so 5 becomes
        /// "5".
        /// </summary>
        private static object NullString(object obj)
        {
            if (obj == null)
                return DBNull.Value;
            else
                return obj.ToString();
        }

        /// <summary>
        /// Parses the text of any value into a date. Null, DBNull (whose text is empty) and
        /// unparseable text all leave _dt at its default value, which is treated as missing and
        /// returned as null. A value that really equals the default DateTime also comes back as
        /// null.
        /// </summary>
        private static DateTime? GetDate(object obj)
        {
            DateTime? dt = null;
            if (obj != null)
            {
                DateTime _dt;
                // The return value is ignored; the default-value check below is what detects a
                // failed parse.
                DateTime.TryParse(obj.ToString(), out _dt);

                if (_dt != new DateTime())
                {
                    dt = _dt;
                }
            }
            return dt;
        }

        /// <summary>
        /// Returns true only for text that bool.TryParse reads as true, such as "True" or "TRUE".
        /// Null, DBNull, "1" and any unparseable text give false.
        /// </summary>
        private static bool GetBool(object obj)
        {
            bool result = false;
            if (obj != null)
            {
                Boolean.TryParse(obj.ToString(), out result);
            }
            return result;
        }

        /// <summary>
        /// Returns null only when obj itself is null. DBNull and unparseable text leave _dec at
        /// zero, so they come back as 0 rather than null. "12.50" gives 12.50 when the current
        /// culture uses "." as its decimal separator.
        /// </summary>
        private static decimal? GetDecimal(object obj)
        {
            decimal? dec = null;
            if (obj != null)
            {
                decimal _dec;
                decimal.TryParse(obj.ToString(), out _dec);
                dec = _dec;
            }
            return dec;
        }

        /// <summary>
        /// Missing or unreadable values become 0. DBNull gives empty text, which fails to parse,
        /// and "3.5" fails too because Int32.TryParse accepts whole numbers only; "7" gives 7.
        /// </summary>
        private static int GetInteger(object obj)
        {
            int num = 0;
            if (obj != null)
            {
                Int32.TryParse(obj.ToString(), out num);
            }
            return num;
        }

    }
}
