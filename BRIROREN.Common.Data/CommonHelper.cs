/*
 * A static helper layer over the data components, used for sign-in, user and permission upkeep,
 * the audit trail, and company, parameter, bank, merchant product, payment category and bank
 * holiday records. It also manages a local key=value profile file, checks payment amount limits
 * and accumulates settlement errors. Most lookups create a new component, read ApiResponse.Data as
 * a sequence of the entity and take its first element, logging a warning when the call fails. Most
 * writes call the component and then add an audit entry stamped with Globals.UserId. Shared state
 * lives in Globals: ReadConfigFile and ReadLocalProfile set paths and CompanyName, which UserLogin
 * uses to find the user. UserLogin then fills ActiveUser and ActiveCompany, which the limit checks
 * read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Configuration;
using BRIROREN.Common.Interface;
using PaymentConversionTool;

namespace BRIROREN.Common.Data
{
    // This class contains miscellaneous functions.
    public class CommonHelper
    {
        /// <summary>
        /// The logger is tagged with the declaring type, found by reflection when the static field
        /// is first initialised, so every log line below carries this class as its source.
        /// </summary>
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Written into the Module column of every audit entry this class adds, so all of its
        /// actions can be filtered by one module value.
        /// </summary>
        private const string ModuleName = "CommonHelper";
        private const string Admin = "Admin";

        #region "Variables"
        /// <summary>
        /// The user-related methods below assign a new instance to these static slots before using
        /// them, so no state is carried from one call to the next through these fields.
        /// </summary>
        private static UserComponent UserComp;
        private static UserPermissionComponent UserPermissionComp;
        private static UserRppPermissionComponent UserRppPermissionComp;
        private static UserModulePermissionComponent UserModulePermissionComp;

        /// <summary>
        /// Fixed error texts that go only to the logger, never to the caller's ApiResponse.
        /// </summary>
        private const string errInvalidPwd = "Invalid password.";
        private const string errLoginFail = "Login failed.";
        private const string errInvalidUser = "Invalid user.";

        /// <summary>
        /// Each template takes the acting user id as {0}. The same formatted text is used both as a
        /// log line and as the audit Description.
        /// </summary>
        private const string msgLoginAttempt = "Login attempt by '{0}'";
        private const string msgLoginGoodAdmin = "Login successful as Administrator by '{0}'.";
        private const string msgLoginGoodUser = "Login successful by '{0}'.";
        private const string msgChgPwd = "Change User password by '{0}'";
        private const string msgDBPwd = "Generate database password by '{0}'";
        private const string msgAddUser = "Add User record by '{0}'";
        private const string msgUpdateUser = "Update User record by '{0}'";
        private const string msgDeleteUser = "Delete User record by '{0}'";

        private const string msgAddCompany = "Add Company record by '{0}'";
        private const string msgUpdateCompany = "Update Company record by '{0}'";
        private const string msgDeleteCompany = "Delete Company record by '{0}'";

        private const string msgAddParameter = "Add User record by '{0}'";
        private const string msgUpdateParameter = "Update Paremeter record by '{0}'";
        private const string msgDeleteParameter = "Delete Paremeter record by '{0}'";

        private const string msgClearAuditLog = "Clear audit logs by '{0}'";

        /// <summary>
        /// Stored as the Result column of audit entries by the bank, merchant product, payment
        /// category, bank holiday and audit-clear methods, based on the component response's
        /// Success flag.
        /// </summary>
        private const string msgOK = "OK";
        private const string msgError = "Error";

        private const string msgAddBank = "Add Bank record by '{0}'";
        private const string msgUpdateBank = "Update Bank record by '{0}'";
        private const string msgDeleteBank = "Delete Bank record by '{0}'";

        private const string msgAddMerchantProduct = "Add Merchant Product record by '{0}'";
        private const string msgUpdateMerchantProduct = "Update Merchant Product record by '{0}'";
        private const string msgDeleteMerchantProduct = "Delete Merchant Product record by '{0}'";

        private const string msgAddPaymentCategory = "Add Payment Category record by '{0}'";
        private const string msgUpdatePaymentCategory = "Update Payment Category record by '{0}'";
        private const string msgDeletePaymentCategory = "Delete Payment Category record by '{0}'";

        private const string msgAddBankHoliday = "Add Bank Holiday record by '{0}'";
        private const string msgUpdateBankHoliday = "Update Bank Holiday record by '{0}'";
        private const string msgDeleteBankHoliday = "Delete Bank Holiday record by '{0}'";



        #endregion
        /// <summary>
        /// Loads the database path, database password and GPG path from app settings. A trailing
        /// directory separator is added to the GPG path so file names can be appended to it directly.
        /// </summary>
        public static void ReadConfigFile()
        {
            Globals.DBFile = ConfigurationManager.AppSettings["DatabaseFile"];
            Globals.DPx = ConfigurationManager.AppSettings["DBPassword"];
            Globals.GPGPath = ConfigurationManager.AppSettings["GPGPath"];
            // AppSettings gives null for a key that is not configured, so GPGPath must be present
            // or the EndsWith call fails before the database check is reached.
            if (!Globals.GPGPath.EndsWith(Path.DirectorySeparatorChar.ToString())) { Globals.GPGPath += Path.DirectorySeparatorChar; }

            // Opening the file for read/write with shared access proves it can be opened for
            // writing before anything else uses it. Any exception from File.Open, such as a
            // permission error, reaches the caller unchanged.
            if (File.Exists(Globals.DBFile))
            {
                //test db file
                FileStream fs = File.Open(Globals.DBFile, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                fs.Close();
            }
            else
            {
                // The missing path goes on a second line of the message so the caller can show
                // exactly which configured file was not found.
                throw new Exception("Database file not found.\r\n" + Globals.DBFile);
            }
        }

        /// <summary>
        /// Returns true only for a correct password on a non-expired account. The user is looked up
        /// by id within Globals.CompanyName, so ReadLocalProfile must run first. The stored hash is
        /// compared with a hash of the typed password and the stored salt. A correct password fills
        /// the Globals user and company state and saves the login fields. A wrong one raises
        /// BadLoginCount and can lock the row. An unknown user returns false with nothing written.
        /// </summary>
        public static bool UserLogin(string _userid, string _pwd)
        {
            bool retval = false;

            logger.LogInfo(string.Format(msgLoginAttempt, _userid), MethodBase.GetCurrentMethod().Name);

            // Both flags are cleared first so that values left by an earlier login attempt cannot
            // survive a failed or expired one.
            Globals.IsAdmin = false;
            Globals.IsPasswordExpired = false;

            try
            {
                // This lookup throws when the user list call fails with a message. If the list
                // data is not a user sequence, it gives an empty ApplicationUser rather than null,
                // so the record != null test is passed and the password comparison decides.
                ApplicationUser record = GetUserByIdAndCompany(_userid, Globals.CompanyName);

                if (record != null)
                {
                    // The salt is read from the record itself, so the same password typed by two
                    // users gives different hashes, and only an exact match of the stored string
                    // counts.
                    if (record.Password == Utility.CreatePasswordHash(_pwd, record.Salt))
                    {
                        retval = true;

                        Globals.UserId = record.UserId;
                        Globals.UserName = record.UserName;
                        Globals.ActiveUser = record;
                        // The company is looked up by the user's own CompanyName, not by
                        // Globals.CompanyName. This matters for administrators, who can match in
                        // any company.
                        CompanyProfile comp = GetCompanyByName(record.CompanyName);
                        if (comp != null)
                        {
                            // AccountNumber is replaced with the value GetJompayAccountNumber
                            // returns for the stored number, and the stored number is kept as
                            // RPPAccountNumber. Code reading Globals.ActiveCompany therefore sees
                            // the two accounts under these swapped names.
                            string jAccNo = comp.GetJompayAccountNumber(comp.AccountNumber);
                            string prAccNo = comp.AccountNumber;
                            comp.AccountNumber = jAccNo;
                            comp.RPPAccountNumber = prAccNo;
                            Globals.ActiveCompany = comp;
                        }

                        // The literal "Administrator" user type is the only source of IsAdmin in
                        // this method. Every other type logs in as an ordinary user.
                        if (record.UserType == "Administrator")
                        {
                            Globals.IsAdmin = true;
                            logger.LogInfo(string.Format(msgLoginGoodAdmin, _userid), MethodBase.GetCurrentMethod().Name);
                            AddAuditLog(Globals.UserId, ModuleName, "Login", string.Format(msgLoginGoodAdmin, _userid));
                        }
                        else
                        {
                            logger.LogInfo(string.Format(msgLoginGoodUser, _userid), MethodBase.GetCurrentMethod().Name);
                            AddAuditLog(Globals.UserId, ModuleName, "Login", string.Format(msgLoginGoodUser, _userid));
                        }


                        // A successful sign-in clears the failure counter and marks the row
                        // active. UpdateUser is called without an audit entry, because one was
                        // just written, and with isLogin true so that the permission records are
                        // left untouched.
                        record.LastLoginTime = DateTime.Now;
                        record.BadLoginCount = 0;
                        record.LoginStatus = "Yes";
                        record.RowStatus = Globals.RowStatusActive;
                        UpdateUser(record, true, false, true);

                        // Expiry is checked only after the Globals state and the saved record are
                        // in place, so the session is filled even though false is returned.
                        // Callers tell this case apart by IsPasswordExpired. For example, an
                        // expiry date of yesterday gives false with IsPasswordExpired true.
                        if (record.PasswordExpiryDate != null && record.PasswordExpiryDate < DateTime.Now)
                        {
                            Globals.IsPasswordExpired = true;
                            return false;
                        }
                    }
                    else
                    {
                        // A wrong password stamps the attempt time and counts it. For example, a
                        // count of 4 becomes 5, which reaches the limit and sets
                        // RowStatusBadLoginMax and LoginStatus "No". Later failures keep raising
                        // the count above 5.
                        record.LastLoginTime = DateTime.Now;
                        record.BadLoginCount++;
                        if (record.BadLoginCount >= 5)
                        {
                            record.RowStatus = Globals.RowStatusBadLoginMax;
                            record.LoginStatus = "No";
                        }
                        // isLogin is false on this path, so UpdateUser also writes back the
                        // module, general and RPP permission records that GetUserByIdAndCompany
                        // attached to this record.
                        UpdateUser(record, true, false, false);
                        logger.LogError(errInvalidPwd, MethodBase.GetCurrentMethod().Name);
                    }
                }
                else
                {
                    // An unknown id, or a user who is not active in this company, is only logged.
                    // No counter exists to update, and the method returns false.
                    logger.LogWarning(errInvalidUser, MethodBase.GetCurrentMethod().Name);
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                // Lookup or update errors are logged here and then passed on, so the login screen
                // receives them rather than a false result.
                throw ex;
            }

            return retval;
        }

        /// <summary>
        /// A separate sign-in that does not filter by company. It has no bad-login counting, no
        /// record update and no expiry check, and a correct password always sets IsAdmin. Null from
        /// the lookup gives false, while a failed lookup with a message throws.
        /// </summary>
        public static bool SuperUserLogin(string _userid, string _pwd)
        {
            logger.LogInfo(string.Format(msgLoginAttempt, _userid), MethodBase.GetCurrentMethod().Name);

            Globals.IsAdmin = false;
            Globals.IsPasswordExpired = false;

            try
            {
                ApplicationUser record = GetSuperUserById(_userid);

                if (record == null) return false;

                if (record.Password == Utility.CreatePasswordHash(_pwd, record.Salt))
                {
                    // Globals.UserId takes the id exactly as typed, not the stored record's UserId
                    // as UserLogin does.
                    Globals.UserId = _userid;
                    Globals.UserName = record.UserName;
                    Globals.ActiveUser = record;

                    Globals.IsAdmin = true;
                    logger.LogInfo(string.Format(msgLoginGoodAdmin, _userid), MethodBase.GetCurrentMethod().Name);
                    AddAuditLog(Globals.UserId, ModuleName, "Login", string.Format(msgLoginGoodAdmin, _userid));
                    return true;
                }
                else
                {
                    // A wrong password is logged with the invalid-user text and nothing on the
                    // record changes, so repeated failures here never lock the account.
                    logger.LogWarning(errInvalidUser, MethodBase.GetCurrentMethod().Name);
                    return false;
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                throw ex;
            }
        }

        /// <summary>
        /// Returns null both when the call fails and when Data is not a user sequence, because the
        /// as cast then yields null. Callers must therefore check for null rather than only for an
        /// empty result.
        /// </summary>
        public static IEnumerable<ApplicationUser> GetUsers()
        {
            UserComp = new UserComponent();
            ApiResponse resp = UserComp.GetUserList();

            if (resp.Success)
            {
                IEnumerable<ApplicationUser> rec = resp.Data as IEnumerable<ApplicationUser>;
                return rec;
            }
            else
            {
                logger.LogWarning("Record not found." + resp.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// There are three outcomes: null when the call fails, null when the sequence is empty
        /// (from FirstOrDefault), and an empty new ApplicationUser when Data is not a user sequence
        /// at all.
        /// </summary>
        public static ApplicationUser GetUserByUserId(string _userId)
        {
            ApplicationUser retval = new ApplicationUser();

            UserComp = new UserComponent();
            ApiResponse resp = UserComp.GetUserByUserId(_userId);

            if (resp.Success)
            {
                IEnumerable<ApplicationUser> rec = resp.Data as IEnumerable<ApplicationUser>;
                if (rec != null)
                {
                    retval = rec.FirstOrDefault();
                }
                return retval;
            }
            else
            {
                logger.LogWarning(errInvalidUser + resp.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// Loads the whole user list and filters it in memory, then attaches the first general, RPP
        /// and module permission record for the match. A permission fetch that fails leaves that
        /// property as it was. When the user list call itself fails, a non-null message is thrown
        /// as an exception, and only a null message gives a null return.
        /// </summary>
        public static ApplicationUser GetUserByIdAndCompany(string _id, string _company)
        {
            ApplicationUser retval = new ApplicationUser();

            UserComp = new UserComponent();
            UserPermissionComp = new UserPermissionComponent();
            UserRppPermissionComp = new UserRppPermissionComponent();
            UserModulePermissionComp = new UserModulePermissionComponent();
            ApiResponse resp = UserComp.GetUserList();

            if (resp.Success)
            {
                IEnumerable<ApplicationUser> usr = resp.Data as IEnumerable<ApplicationUser>;
                if (usr != null)
                {

                    // Administrators are tried first and may belong to any company. Their
                    // RowStatus may be active or empty. The id match ignores case, so "ADMIN"
                    // finds a stored "admin".
                    retval = usr.FirstOrDefault(p => p.UserId.ToLower() == _id.ToLower() && p.UserType == "Administrator" && (p.RowStatus == Globals.RowStatusActive || p.RowStatus == ""));
                    if (retval == null)
                    {
                        // Ordinary users must match the company exactly, with case counted, and be
                        // active. A user whose row was locked or soft deleted is not found, and
                        // UserLogin then treats it as unknown.
                        retval = usr.FirstOrDefault(p => p.UserId.ToLower() == _id.ToLower() && p.CompanyName == _company && p.RowStatus == Globals.RowStatusActive);
                    }

                    if (retval != null)
                    {
                        // The permission lookups use the stored UserId, not the typed id, so the
                        // casing in the database is what the permission tables are searched with.
                        resp = UserPermissionComp.GetRecord(retval.UserId);
                        if (resp.Success)
                        {
                            IEnumerable<ApplicationUserPermission> up = resp.Data as IEnumerable<ApplicationUserPermission>;
                            if (up != null)
                            {
                                retval.Permission = up.FirstOrDefault();
                            }
                        }

                        resp = UserRppPermissionComp.GetRecord(retval.UserId);
                        if (resp.Success)
                        {
                            IEnumerable<ApplicationUserRppPermission> urp = resp.Data as IEnumerable<ApplicationUserRppPermission>;
                            if (urp != null)
                            {
                                retval.RppPermission = urp.FirstOrDefault();
                            }
                        }

                        //module

                        resp = UserModulePermissionComp.GetRecord(retval.UserId);
                        if (resp.Success)
                        {
                            IEnumerable<ApplicationUserModulePermission> up = resp.Data as IEnumerable<ApplicationUserModulePermission>;
                            if (up != null)
                            {
                                retval.ModulePermission = up.FirstOrDefault();
                            }
                        }

                    }

                }

                return retval;
            }
            else
            {
                // The message is logged as part of the invalid-user warning and again by itself
                // when it is non-empty. It is then thrown, so a null message is the only case that
                // returns null.
                logger.LogWarning(errInvalidUser + resp.Message, MethodBase.GetCurrentMethod().Name);
                if (!string.IsNullOrEmpty(resp.Message)) logger.LogWarning(resp.Message, MethodBase.GetCurrentMethod().Name);
                if (resp.Message != null) throw new Exception(resp.Message);
                return null;
            }
        }

        /// <summary>
        /// Fetches one user through the component's GetUser by the given id and attaches the three
        /// permission records the same way GetUserByIdAndCompany does. The result is null when the
        /// call fails or returns an empty sequence.
        /// </summary>
        public static ApplicationUser GetUserById(string _id)
        {
            ApplicationUser retval = new ApplicationUser();

            UserComp = new UserComponent();
            UserPermissionComp = new UserPermissionComponent();
            UserRppPermissionComp = new UserRppPermissionComponent();
            UserModulePermissionComp = new UserModulePermissionComponent();
            ApiResponse resp = UserComp.GetUser(_id);

            if (resp.Success)
            {
                IEnumerable<ApplicationUser> usr = resp.Data as IEnumerable<ApplicationUser>;
                if (usr != null)
                {
                    retval = usr.FirstOrDefault();
                }
                // Only a null from FirstOrDefault stops here. If Data was not a user sequence, the
                // empty new ApplicationUser carries on, and its default UserId is used for the
                // permission lookups.
                if (retval == null) return null;
                resp = UserPermissionComp.GetRecord(retval.UserId);
                if (resp.Success)
                {
                    IEnumerable<ApplicationUserPermission> up = resp.Data as IEnumerable<ApplicationUserPermission>;
                    if (up != null)
                    {
                        retval.Permission = up.FirstOrDefault();
                    }
                }

                resp = UserRppPermissionComp.GetRecord(retval.UserId);
                if (resp.Success)
                {
                    IEnumerable<ApplicationUserRppPermission> urp = resp.Data as IEnumerable<ApplicationUserRppPermission>;
                    if (urp != null)
                    {
                        retval.RppPermission = urp.FirstOrDefault();
                    }
                }

                //module

                resp = UserModulePermissionComp.GetRecord(retval.UserId);
                if (resp.Success)
                {
                    IEnumerable<ApplicationUserModulePermission> up = resp.Data as IEnumerable<ApplicationUserModulePermission>;
                    if (up != null)
                    {
                        retval.ModulePermission = up.FirstOrDefault();
                    }
                }

                return retval;

            }
            else
            {
                logger.LogWarning(errInvalidUser + resp.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// Unlike GetUserById, a failed call with a message throws instead of returning null, and
        /// no permissions are attached. SuperUserLogin relies on this to tell a missing account
        /// apart from a lookup error.
        /// </summary>
        public static ApplicationUser GetSuperUserById(string _id)
        {
            ApplicationUser retval = new ApplicationUser();

            UserComp = new UserComponent();
            ApiResponse resp = UserComp.GetSuperUser(_id);

            if (resp.Success)
            {
                IEnumerable<ApplicationUser> usr = resp.Data as IEnumerable<ApplicationUser>;
                if (usr != null)
                {
                    retval = usr.FirstOrDefault();
                }
                return retval;
            }
            else
            {
                logger.LogWarning(errInvalidUser + resp.Message, MethodBase.GetCurrentMethod().Name);
                if (resp.Message != null) throw new Exception(resp.Message);
                return null;
            }
        }

        /// <summary>
        /// Creates the user and then its module, general and RPP permission records. Only the user
        /// add's response is returned, and the three permission results are not checked. An
        /// exception is logged and its message put on the response built so far.
        /// </summary>
        public static ApiResponse AddUser(ApplicationUser _rec)
        {
            UserComp = new UserComponent();
            UserModulePermissionComp = new UserModulePermissionComponent();
            UserPermissionComp = new UserPermissionComponent();
            UserRppPermissionComp = new UserRppPermissionComponent();

            ApiResponse retval = new ApiResponse();

            logger.LogDebug(string.Format("Add user record."), MethodBase.GetCurrentMethod().Name);

            try
            {
                // The salt must be made before the hash, since the hash is built from it. The
                // argument 8 is passed to CreateSalt, and the plain password comes from
                // PasswordClear.
                _rec.Salt = Utility.CreateSalt(8);
                _rec.Password = Utility.CreatePasswordHash(_rec.PasswordClear, _rec.Salt);
                _rec.PasswordChangeDate = DateTime.Now;
                // Expiry counts from creation. For example, if PasswordExpiryDays is 90, the first
                // login after 90 days finds the password expired.
                _rec.PasswordExpiryDate = DateTime.Now.AddDays(Globals.PasswordExpiryDays);

                retval = UserComp.AddUser(_rec);
                UserModulePermissionComp.AddRecord(_rec.ModulePermission);
                UserPermissionComp.AddRecord(_rec.Permission);
                UserRppPermissionComp.AddRecord(_rec.RppPermission);


                // The audit entry is written whether or not the add succeeded, because the
                // response is not consulted before it.
                AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format(msgAddUser, Globals.UserId, "", _rec.UserId));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                retval.Message = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// updateDate stamps UpdatedDate. bauditlog controls the audit entry. isLogin skips the
        /// permission sync, because sign-in only changes login fields. An exception is logged and
        /// the response built so far is returned as failed, with the exception's message.
        /// </summary>
        public static ApiResponse UpdateUser(ApplicationUser _rec, bool updateDate = true, bool bauditlog = true, bool isLogin = false)
        {
            UserComp = new UserComponent();
            UserModulePermissionComp = new UserModulePermissionComponent();
            UserPermissionComp = new UserPermissionComponent();
            UserRppPermissionComp = new UserRppPermissionComponent();

            ApiResponse retval = new ApiResponse();

            logger.LogDebug(string.Format("Update user record."), MethodBase.GetCurrentMethod().Name);

            try
            {
                // When updateDate is false the record keeps whatever UpdatedDate it already
                // carries.
                if (updateDate) _rec.UpdatedDate = DateTime.Now;

                // The password is rehashed only during a master login, and only when the record's
                // Password field is non-empty. The new hash is built from PasswordClear with a
                // fresh salt, and the change and expiry dates are reset as in AddUser.
                if (Globals.IsMasterLogin && !string.IsNullOrEmpty(_rec.Password))
                {
                    _rec.Salt = Utility.CreateSalt(8);
                    _rec.Password = Utility.CreatePasswordHash(_rec.PasswordClear, _rec.Salt);
                    _rec.PasswordChangeDate = DateTime.Now;
                    _rec.PasswordExpiryDate = DateTime.Now.AddDays(Globals.PasswordExpiryDays);
                }

                // The user row is written first. Permissions are synced only when this write
                // succeeded and the call is not a login update.
                retval = UserComp.UpdateUser(_rec);

                // Each of the module, general and RPP permissions is handled in turn. If GetRecord
                // for the user succeeds, the record's permission is updated, and a failed update
                // replaces the response. Otherwise it is added, and the add result is ignored. A
                // later failure overwrites an earlier one, so the returned response shows the last
                // failed update, or the user update if all succeeded.
                if (retval.Success && !isLogin)
                {
                    //module
                    ApiResponse resModule = UserModulePermissionComp.GetRecord(_rec.UserId);
                    if (resModule.Success)
                    {
                        IEnumerable<ApplicationUserModulePermission> up = resModule.Data as IEnumerable<ApplicationUserModulePermission>;
                        if (up != null)
                        {
                            var r = up.FirstOrDefault();
                        }
                        ApiResponse resUpdate = UserModulePermissionComp.UpdateRecord(_rec.ModulePermission);
                        if (!resUpdate.Success)
                        {
                            retval = resUpdate;
                        }

                    }
                    else
                    {
                        // When the lookup fails, the permission is treated as missing and
                        // inserted. The insert's outcome does not reach the returned response.
                        UserModulePermissionComp.AddRecord(_rec.ModulePermission);
                    }


                    ApiResponse resPermission = UserPermissionComp.GetRecord(_rec.UserId);
                    if (resPermission.Success)
                    {
                        IEnumerable<ApplicationUserPermission> up = resPermission.Data as IEnumerable<ApplicationUserPermission>;
                        if (up != null)
                        {
                            var r = up.FirstOrDefault();
                        }
                        ApiResponse resUpdate = UserPermissionComp.UpdateRecord(_rec.Permission);
                        if (!resUpdate.Success)
                        {
                            retval = resUpdate;
                        }
                    }
                    else
                    {
                        UserPermissionComp.AddRecord(_rec.Permission);
                    }

                    ApiResponse resRpp = UserRppPermissionComp.GetRecord(_rec.UserId);
                    if (resRpp.Success)
                    {
                        IEnumerable<ApplicationUserRppPermission> up = resRpp.Data as IEnumerable<ApplicationUserRppPermission>;
                        if (up != null)
                        {
                            var r = up.FirstOrDefault();
                        }
                        ApiResponse resUpdate = UserRppPermissionComp.UpdateRecord(_rec.RppPermission);
                        if (!resUpdate.Success)
                        {
                            retval = resUpdate;
                        }
                    }
                    else
                    {
                        UserRppPermissionComp.AddRecord(_rec.RppPermission);
                    }



                }
                // The audit entry does not depend on success, so a failed update is still recorded
                // as an update.
                if (bauditlog) AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format(msgUpdateUser, Globals.UserId, "", _rec.UserId));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                // Success is forced false here because retval may already hold an earlier
                // successful response when a later step throws.
                retval.Success = false;
                retval.Message = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// Renames the company on the stored user rows through a single component call. The audit
        /// entry puts the fixed text in the record key and the change in the result, for example "A
        /// to B". It is written even if the rename failed.
        /// </summary>
        public static ApiResponse UpdateUserCompany(string oldCompanyName, string newCompanyName)
        {
            UserComp = new UserComponent();
            UserPermissionComp = new UserPermissionComponent();

            ApiResponse retval = new ApiResponse();

            logger.LogDebug(string.Format("Update user record."), MethodBase.GetCurrentMethod().Name);

            try
            {

                retval = UserComp.UpdateUserCompany(oldCompanyName, newCompanyName);

                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format(msgUpdateUser, Globals.UserId), "Change company name.", oldCompanyName + " to " + newCompanyName);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                retval.Message = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// Re-reads the user by _rec.UserId, so only the id of the passed record is used. With
        /// chkOldPwd true the old password must hash to the stored value. With false, the new
        /// password is set without it. Success also clears any lockout, setting RowStatus active,
        /// BadLoginCount 0 and LoginStatus "Yes", and restarts the expiry period. Errors are logged
        /// and passed on.
        /// </summary>
        public static ApiResponse ChangePwd(ApplicationUser _rec, string oldpwd, string newpwd, bool chkOldPwd = true)
        {
            UserComp = new UserComponent();

            ApiResponse retval = new ApiResponse();

            logger.LogInfo(string.Format("Change user password."), MethodBase.GetCurrentMethod().Name);

            try
            {
                ApiResponse resp = UserComp.GetUserByUserId(_rec.UserId);

                if (resp.Success)
                {
                    IEnumerable<ApplicationUser> usr = resp.Data as IEnumerable<ApplicationUser>;
                    if (usr != null)
                    {
                        // First throws on an empty sequence. That exception is logged and passed
                        // on by the catch below rather than turned into a message.
                        ApplicationUser rec = usr.First();
                        if (chkOldPwd && rec.Password != Utility.CreatePasswordHash(oldpwd, rec.Salt))
                        {
                            // A wrong current password leaves the response's Success at its
                            // default, with this message and no change to the stored record.
                            retval.Message = "Current password is incorrect.";
                        }
                        else
                        {
                            rec.Salt = Utility.CreateSalt(8);
                            rec.Password = Utility.CreatePasswordHash(newpwd, rec.Salt);
                            rec.UpdatedBy = Globals.UserId;
                            rec.UpdatedDate = DateTime.Now;
                            rec.PasswordChangeDate = DateTime.Now;
                            rec.PasswordExpiryDate = DateTime.Now.AddDays(Globals.PasswordExpiryDays);
                            rec.RowStatus = Globals.RowStatusActive;
                            rec.BadLoginCount = 0;
                            rec.LoginStatus = "Yes";

                            retval = UserComp.UpdateUser(rec);
                        }
                    }
                }
                else
                {
                    retval.Message = "Record not found.";
                }

                // The audit entry is written on every path that reaches here, including a wrong
                // current password and a missing record. The affected user id goes in as the
                // record key.
                AddAuditLog(Globals.UserId, ModuleName, "Change Password", string.Format(msgChgPwd, Globals.UserId), _rec.UserId);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                throw ex;
            }
            return retval;
        }


        /// <summary>
        /// A soft delete marks RowStatus "D" through the component's UpdateUser, not this class's
        /// UpdateUser, so the permission rows stay as they are. A hard delete calls
        /// DeleteUserRelationship with the UserId. Either way an audit entry follows, and
        /// exceptions are passed on.
        /// </summary>
        public static ApiResponse DeleteUser(ApplicationUser _rec, bool softdelete = false)
        {
            ApiResponse retval = new ApiResponse();

            // _rec.Id is read before the try block, so a null record throws straight to the caller
            // without being logged here.
            logger.LogInfo(string.Format("Delete user record. " + _rec.Id.ToString()), MethodBase.GetCurrentMethod().Name);

            try
            {
                UserComp = new UserComponent();

                if (softdelete)
                {
                    _rec.UpdatedDate = DateTime.Now;
                    _rec.RowStatus = "D";
                    retval = UserComp.UpdateUser(_rec);
                }
                else
                {
                    retval = UserComp.DeleteUserRelationship(_rec.UserId.ToString());
                }


                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format(msgDeleteUser, Globals.UserId));

            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                throw ex;
            }

            return retval;
        }

        /// <summary>
        /// Returns null when the call fails, or when Data is not an audit sequence, rather than an
        /// empty list.
        /// </summary>
        public static IEnumerable<AuditLog> GetAuditLog()
        {
            AuditComponent AuditComp = new AuditComponent();

            IEnumerable<AuditLog> results = null;

            logger.LogDebug(string.Format("Get audit log."), MethodBase.GetCurrentMethod().Name);

            try
            {
                var apiresp = AuditComp.GetRecords();
                if (apiresp.Success)
                {
                    results = apiresp.Data as IEnumerable<AuditLog>;
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                throw ex;
            }

            return results;
        }

        /// <summary>
        /// The same as the parameterless overload, but count is handed to the component to bound
        /// the rows it returns.
        /// </summary>
        public static IEnumerable<AuditLog> GetAuditLog(int count)
        {
            AuditComponent AuditComp = new AuditComponent();

            IEnumerable<AuditLog> results = null;

            logger.LogDebug(string.Format("Get audit log."), MethodBase.GetCurrentMethod().Name);

            try
            {
                var apiresp = AuditComp.GetRecords(count);
                if (apiresp.Success)
                {
                    results = apiresp.Data as IEnumerable<AuditLog>;
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                throw ex;
            }

            return results;
        }
        /// <summary>
        /// Starts from an empty list, so a failed search gives an empty result. A successful call
        /// whose Data is not an audit sequence gives null, because the as cast replaces the list.
        /// Exceptions are passed on without being logged.
        /// </summary>
        public static IEnumerable<AuditLog> SearchAuditLog(string searchtext, int count = 100)
        {
            AuditComponent AuditComp = new AuditComponent();
            IEnumerable<AuditLog> results = new List<AuditLog>();

            logger.LogDebug(string.Format("Search audit log."), MethodBase.GetCurrentMethod().Name);

            try
            {
                var apiresp = AuditComp.SearchRecords(searchtext, count);
                if (apiresp.Success)
                {
                    results = apiresp.Data as IEnumerable<AuditLog>;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return results;
        }


        /// <summary>
        /// Stores a caller-built entry as it is. Unlike the string overload below, exceptions are
        /// passed on to the caller.
        /// </summary>
        public static ApiResponse AddAuditLog(AuditLog _rec)
        {
            AuditComponent AuditComp = new AuditComponent();
            ApiResponse retval = new ApiResponse();

            try
            {
                retval = AuditComp.AddAuditLog(_rec);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                throw ex;
            }

            return retval;
        }

        /// <summary>
        /// Every audit write in this class uses this overload. UserId comes from the username
        /// argument, while CreatedBy is always Globals.UserId and CreatedDate is the local time.
        /// Exceptions are logged and swallowed, and the default response comes back, so an audit
        /// failure never breaks the action being recorded.
        /// </summary>
        public static ApiResponse AddAuditLog(string username, string module, string action, string description = "", string recordkey = "", string result = "")
        {
            AuditComponent AuditComp = new AuditComponent();
            ApiResponse retval = new ApiResponse();

            logger.LogDebug(string.Format("Add audit log."), MethodBase.GetCurrentMethod().Name);

            try
            {
                var _rec = new AuditLog()
                {
                    UserId = username,
                    Action = action,
                    Module = module,
                    Description = description,
                    RecordKey = recordkey,
                    Result = result,
                    CreatedBy = Globals.UserId,
                    CreatedDate = System.DateTime.Now,
                };

                retval = AuditComp.AddAuditLog(_rec);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }

            return retval;
        }

        /// <summary>
        /// All entries are deleted first, and then the clear itself is recorded with OK or Error.
        /// If that audit add succeeds, the log afterwards holds this one entry.
        /// </summary>
        public static void ClearAuditLog()
        {
            AuditComponent AuditComp = new AuditComponent();

            logger.LogWarning(string.Format("Clear audit log."), MethodBase.GetCurrentMethod().Name);

            try
            {
                var apiresp = AuditComp.DeleteAllRecord();
                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format(msgClearAuditLog, Globals.UserId), "", apiresp.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                throw ex;
            }
        }

        /// <summary>
        /// Reads "profile.dat" from the current working directory. It returns true only when the
        /// file names a company and ImportTableSetupCompleted is "1". A missing or empty file gives
        /// false. The missing-file log shows Globals.LocalProfileFileName, though the path read is
        /// the fixed literal. Exceptions are logged and give false.
        /// </summary>
        public static bool ReadLocalProfile()
        {
            logger.LogDebug(string.Format("Read Local Profile."), MethodBase.GetCurrentMethod().Name);
            bool isValid = false;
            try
            {
                if (File.Exists("profile.dat"))
                {
                    string[] lines = File.ReadAllLines("profile.dat");
                    if (lines.Length > 0)
                    {
                        isValid = CheckLocalProfileData(lines);
                    }
                }
                else
                {
                    logger.LogError(string.Format("{0}. {1}", Constants.ErrorFileNotFound, Globals.LocalProfileFileName), MethodBase.GetCurrentMethod().Name);
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
            }
            return isValid;
        }

        /// <summary>
        /// Each line is split on '=', dropping empty parts, and keys are compared without regard to
        /// case. "CompanyName=X" sets Globals.CompanyName, and only the exact value "1" marks the
        /// import tables as ready. "CompanyName=" has one part and is ignored. A value containing
        /// '=' gives three parts and is also ignored.
        /// </summary>
        private static bool CheckLocalProfileData(string[] lines)
        {
            bool isValid = false;
            bool isImportTableValid = false;
            for (int i = 0; i < lines.Length; i++)
            {
                string[] node = lines[i].Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (node.Length == 2)
                {
                    if (node[0].ToLower() == "CompanyName".ToLower())
                    {
                        Globals.CompanyName = node[1];
                        isValid = true;
                    }
                    else if (node[0].ToLower() == "ImportTableSetupCompleted".ToLower())
                    {
                        if (node[1] == "1") isImportTableValid = true;
                    }
                }
                else if (i == 0 && node.Length == 1)
                {
                    //if first line then corrupted check for blank space
                    DeleteLocalProfileText(node[0]);
                    WriteLocalProfileValue("CompanyName", node[0], true);
                }
            }
            // The flag is always assigned, so a profile without the setting clears a previous
            // true.
            Globals.BankImportTablesGood = isImportTableValid;
            return (isValid && isImportTableValid);
        }

        /// <summary>
        /// Inserts, replaces or removes one key in profile.dat. An empty value with DeleteEmpty set
        /// means remove every line for the key. Keys match without regard to case, and the file's
        /// own key spelling is kept. If the file is missing, a new one is created only when
        /// inserting. The file is rewritten only if something matched or was appended, and a null
        /// value throws when Length is read.
        /// </summary>
        public static bool WriteLocalProfileValue(string key, string value, bool InsertNew = true, bool DeleteEmpty = true)
        {
            bool retval = false;
            // An empty value with DeleteEmpty true removes the key instead of writing "key=".
            bool isDelete = (DeleteEmpty && value.Length == 0);

            StringBuilder sb = new StringBuilder();
            if (!File.Exists("profile.dat"))
            {
                if (InsertNew && !isDelete)
                {
                    sb.AppendLine(string.Format("{0}={1}", key, value));
                    retval = true;
                    File.WriteAllText("profile.dat", sb.ToString());
                    return retval;
                }
                else return false;
            }

            // An existing but empty file has no lines, so the method returns false without
            // writing, even with InsertNew.
            string[] lines = File.ReadAllLines("profile.dat");
            if (lines.Length > 0)
            {
                string content = "";
                for (int i = 0; i < lines.Length; i++)
                {
                    content = lines[i];
                    // The split here keeps empty parts, so "Key=" has two parts and matches. A
                    // value that itself contains '=' has three parts, is not matched, and is
                    // copied through unchanged.
                    string[] node = lines[i].Split('=');
                    // For example, writing "companyname" with value "B" over a file line
                    // "CompanyName=A" gives "CompanyName=B". Every matching line is handled, not
                    // only the first.
                    if (node.Length == 2 && node[0].ToLower() == key.ToLower())
                    {
                        if (isDelete)
                        {
                            retval = true;
                            continue;
                        }
                        else content = string.Format("{0}={1}", node[0], value);
                        retval = true;
                    }
                    else if (node.Length == 1 && node[0].ToLower() == key.ToLower())
                    {
                        if (isDelete)
                        {
                            retval = true;
                            continue;
                        }
                        else content = string.Format("{0}={1}", node[0], value);
                        retval = true;
                    }
                    sb.AppendLine(content);
                }
                // Appending happens only when no existing line matched. This keeps the key to one
                // line after a successful write.
                if (!isDelete && !retval && InsertNew)
                {
                    sb.AppendLine(string.Format("{0}={1}", key, value));
                    retval = true;
                }
                if (retval)
                {
                    File.WriteAllText("profile.dat", sb.ToString());
                }

            }
            return retval;
        }

        /// <summary>
        /// Removes every line that equals value exactly, with case counted and whole line only. The
        /// file is rewritten only when at least one line was removed, and false comes back for a
        /// missing file or no match.
        /// </summary>
        public static bool DeleteLocalProfileText(string value)
        {
            bool retval = false;

            StringBuilder sb = new StringBuilder();
            if (!File.Exists("profile.dat")) return false;
            string[] lines = File.ReadAllLines("profile.dat");
            if (lines.Length > 0)
            {
                string content = "";
                for (int i = 0; i < lines.Length; i++)
                {
                    content = lines[i];
                    if (content == value)
                    {
                        retval = true;
                    }
                    else
                    {
                        sb.AppendLine(content);
                    }
                }
                if (retval)
                {
                    File.WriteAllText("profile.dat", sb.ToString());
                }

            }
            return retval;
        }

        /// <summary>
        /// Returns the value of the first line whose key matches without regard to case and that
        /// has exactly one '='. The value may be empty. For example, "Key=" gives true and "". A
        /// missing file or key gives false with value set to "".
        /// </summary>
        public static bool ReadLocalProfileValue(string key, out string value)
        {
            bool retval = false;
            value = "";

            if (!File.Exists("profile.dat")) return false;
            string[] lines = File.ReadAllLines("profile.dat");
            if (lines.Length > 0)
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    string[] node = lines[i].Split('=');
                    if (node.Length == 2 && node[0].ToLower() == key.ToLower())
                    {
                        value = node[1];
                        retval = true;
                        break;
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Stores "1" only when banks, merchant products, bank holidays of all years and payment
        /// categories each have at least one record. The other lists are null-checked because their
        /// getters can return null. GetMerchantProducts falls back to an empty list.
        /// CheckLocalProfileData later reads this flag.
        /// </summary>
        public static void UpdateProfileImportTableChecks()
        {
            string valTxt = "1";
            if ((GetBanks()?.Count() ?? 0) == 0 || GetMerchantProducts().Count() == 0 ||
                (GetBankHoliday()?.Count() ?? 0) == 0 || (GetPaymentCategories()?.Count() ?? 0) == 0)
            {
                valTxt = "0";
            }
            WriteLocalProfileValue("ImportTableSetupCompleted", valTxt);
        }

        /// <summary>
        /// Deleting the file also resets Globals.CompanyName to "Not Defined". A file that is
        /// already absent still counts as success, with "File not found." as the message, while an
        /// exception leaves Success at its default.
        /// </summary>
        public static ApiResponse ClearLocalProfile()
        {
            logger.LogDebug(string.Format("Clear Local Profile."), MethodBase.GetCurrentMethod().Name);
            ApiResponse retVal = new ApiResponse();
            try
            {
                if (File.Exists("profile.dat"))
                {
                    File.Delete("profile.dat");
                    Globals.CompanyName = "Not Defined";
                    retVal.Success = true;
                }
                else
                {
                    logger.LogWarning(string.Format("{0}. {1}", Constants.ErrorFileNotFound, Globals.LocalProfileFileName), MethodBase.GetCurrentMethod().Name);
                    retVal.Success = true;
                    retVal.Message = "File not found.";
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                retVal.Message = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// The encoded password is returned in Data for the caller to use, and the generation is
        /// audited. An exception leaves Success at its default with the exception's message.
        /// </summary>
        public static ApiResponse EncodeDBPwd(string _newpwd)
        {
            logger.LogWarning(string.Format("Generate database password."), MethodBase.GetCurrentMethod().Name);
            ApiResponse retVal = new ApiResponse();
            try
            {
                retVal.Data = Utility.EncodeDBPwd(_newpwd);
                AddAuditLog(Globals.UserId, ModuleName, "Generate Password", string.Format(msgDBPwd, Globals.UserId));
                retVal.Success = true;
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                retVal.Message = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the first company in the list: null if the list is empty or the call fails, and
        /// an empty new CompanyProfile if Data is not a company sequence.
        /// </summary>
        public static CompanyProfile GetDefaultCompany()
        {
            CompanyProfile retval = new CompanyProfile();
            CompanyComponent resComp = new CompanyComponent();
            UserPermissionComp = new UserPermissionComponent();
            ApiResponse resp = resComp.GetRecordList();

            if (resp.Success)
            {
                IEnumerable<CompanyProfile> comp = resp.Data as IEnumerable<CompanyProfile>;
                if (comp != null)
                {
                    retval = comp.FirstOrDefault();
                }

                return retval;
            }
            else
            {
                logger.LogError(string.Format("{0}. {1}", Constants.ErrorRecordNotFound, resp.Message), MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// After the component's by-name query, the result is filtered again by exact name with
        /// case counted. If nothing matches, the result is null even when the query itself
        /// succeeded.
        /// </summary>
        public static CompanyProfile GetCompanyByName(string _name)
        {
            CompanyProfile retval = new CompanyProfile();
            CompanyComponent resComp = new CompanyComponent();
            UserPermissionComp = new UserPermissionComponent();
            ApiResponse resp = resComp.GetRecordByName(_name);

            if (resp.Success)
            {
                IEnumerable<CompanyProfile> comp = resp.Data as IEnumerable<CompanyProfile>;
                if (comp != null)
                {
                    retval = comp.FirstOrDefault(p => p.CompanyName == _name);
                    if (retval != null) resp.Success = true;
                }

                return retval;
            }
            else
            {
                logger.LogError(string.Format("{0}. {1}", Constants.ErrorRecordNotFound, resp.Message), MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// The audit entry follows the add whatever its outcome, and an exception puts its message
        /// on the response.
        /// </summary>
        public static ApiResponse AddCompany(CompanyProfile _rec)
        {
            CompanyComponent resComp = new CompanyComponent();
            ApiResponse retval = new ApiResponse();

            logger.LogDebug(string.Format("Add company record."), MethodBase.GetCurrentMethod().Name);

            try
            {
                retval = resComp.AddRecord(_rec);
                AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format(msgAddCompany, Globals.UserId, "", _rec.CompanyName));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                retval.Message = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// Treats the first company in the list as the single company. It copies that company's Id
        /// onto _rec and overwrites the row. If the list call fails, _rec is inserted as a new row
        /// instead. A successful but empty list writes nothing, and the response stays at its
        /// default, while the audit entry is still added.
        /// </summary>
        public static ApiResponse UpdateCompany(CompanyProfile _rec)
        {
            CompanyComponent resComp = new CompanyComponent();
            ApiResponse retval = new ApiResponse();

            logger.LogDebug(string.Format("Update company record."), MethodBase.GetCurrentMethod().Name);

            try
            {
                ApiResponse resp = resComp.GetRecordList();

                if (resp.Success)
                {
                    IEnumerable<CompanyProfile> comp = resp.Data as IEnumerable<CompanyProfile>;
                    if (comp != null)
                    {
                        CompanyProfile rec = comp.FirstOrDefault();
                        if (rec != null)
                        {
                            _rec.Id = rec.Id;
                            _rec.UpdatedDate = DateTime.Now;
                            _rec.UpdatedBy = Globals.UserId;
                            retval = resComp.UpdateRecord(_rec);
                        }
                    }
                }
                else
                {
                    _rec.CreatedDate = DateTime.Now;
                    retval = resComp.AddRecord(_rec);
                }

                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format(msgUpdateCompany, Globals.UserId, "", _rec.CompanyName));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                retval.Message = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// Works exactly like UpdateCompany, overwriting the first company's row with the whole
        /// record, so the caller must pass a fully filled profile and not just the limit fields.
        /// </summary>
        public static ApiResponse UpdateCompanyAccountLimit(CompanyProfile _rec)
        {
            CompanyComponent resComp = new CompanyComponent();
            ApiResponse retval = new ApiResponse();

            logger.LogDebug(string.Format("Update company account limit."), MethodBase.GetCurrentMethod().Name);

            try
            {
                ApiResponse resp = resComp.GetRecordList();

                if (resp.Success)
                {
                    IEnumerable<CompanyProfile> comp = resp.Data as IEnumerable<CompanyProfile>;
                    if (comp != null)
                    {
                        CompanyProfile rec = comp.FirstOrDefault();
                        if (rec != null)
                        {
                            _rec.Id = rec.Id;
                            _rec.UpdatedDate = DateTime.Now;
                            _rec.UpdatedBy = Globals.UserId;
                            retval = resComp.UpdateRecord(_rec);
                        }
                    }
                }
                else
                {
                    _rec.CreatedDate = DateTime.Now;
                    retval = resComp.AddRecord(_rec);
                }

                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format(msgUpdateCompany, Globals.UserId, "", _rec.CompanyName));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                retval.Message = ex.Message;
            }
            return retval;
        }
        /// <summary>
        /// Copies every parameter in the "AppSettings" group into Globals.AppOptions by KeyName. A
        /// later duplicate key overwrites an earlier one. Existing entries are not cleared first,
        /// and a failed call changes nothing and logs nothing. The cast requires AppOptions to
        /// actually be a Dictionary&lt;string, object&gt;.
        /// </summary>
        public static void LoadAppOptions()
        {
            ParameterComponent parComp = new ParameterComponent();
            ApiResponse resp = parComp.GetRecordList();

            if (resp.Success)
            {
                IEnumerable<ApplicationParameter> results = resp.Data as IEnumerable<ApplicationParameter>;
                if (results != null)
                {

                    foreach (ApplicationParameter param in results.Where(c => c.GroupName == "AppSettings"))
                    {
                        ((Dictionary<string, object>)Globals.AppOptions)[param.KeyName] = param.Value;
                    }

                }
            }
            return;
        }

        /// <summary>
        /// Falls back to an empty list on failure, or when Data is not a parameter sequence, so
        /// callers can enumerate without a null check.
        /// </summary>
        public static IEnumerable<ApplicationParameter> GetParameters()
        {
            var retval = new List<ApplicationParameter>();
            ParameterComponent parComp = new ParameterComponent();
            ApiResponse resp = parComp.GetRecordList();

            if (resp.Success)
            {
                IEnumerable<ApplicationParameter> results = resp.Data as IEnumerable<ApplicationParameter>;
                if (results != null) return results;
            }
            else
            {
                logger.LogWarning("Record not found." + resp.Message, MethodBase.GetCurrentMethod().Name);
            }
            return retval;
        }

        /// <summary>
        /// Returns null when the call fails or the sequence is empty, and an empty new
        /// ApplicationParameter when Data is not a parameter sequence.
        /// </summary>
        public static ApplicationParameter GetParameterId(string _id)
        {
            ApplicationParameter retval = new ApplicationParameter();
            ParameterComponent parComp = new ParameterComponent();
            ApiResponse resp = parComp.GetRecord(_id);

            if (resp.Success)
            {
                IEnumerable<ApplicationParameter> rec = resp.Data as IEnumerable<ApplicationParameter>;
                if (rec != null)
                {
                    retval = rec.FirstOrDefault();
                }
                return retval;
            }
            else
            {
                logger.LogWarning("Record not found." + resp.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// The audit record key is "Group / Key" built from the record.
        /// </summary>
        public static ApiResponse AddParameter(ApplicationParameter _rec)
        {
            ApiResponse retval = new ApiResponse();

            ParameterComponent parComp = new ParameterComponent();

            logger.LogDebug(string.Format("Add parameter record."), MethodBase.GetCurrentMethod().Name);

            try
            {
                retval = parComp.AddRecord(_rec);
                AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format(msgAddParameter, Globals.UserId, "", _rec.GroupName + " / " + _rec.KeyName));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                retval.Message = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// Updates or adds a parameter, keyed by Id. Any successful lookup whose Data is a
        /// parameter sequence counts as found, even an empty one, and then the update path is
        /// taken. Both branches log the audit action "Add", with Globals.ResultSuccess or
        /// ResultError as the result.
        /// </summary>
        public static ApiResponse AddUpdateParameter(ApplicationParameter _rec)
        {
            ApiResponse retval = new ApiResponse();

            ParameterComponent parComp = new ParameterComponent();

            logger.LogDebug(string.Format("Add parameter record."), MethodBase.GetCurrentMethod().Name);

            try
            {
                retval = parComp.GetRecord(_rec.Id.ToString());
                if (retval.Success && retval.Data is IEnumerable<ApplicationParameter>)
                {
                    retval = parComp.UpdateRecord(_rec);
                    AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format(msgAddParameter, Globals.UserId, ""), _rec.GroupName + " / " + _rec.KeyName, retval.Success ? Globals.ResultSuccess : Globals.ResultError);
                }
                else
                {
                    retval = parComp.AddRecord(_rec);
                    AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format(msgAddParameter, Globals.UserId, ""), _rec.GroupName + " / " + _rec.KeyName, retval.Success ? Globals.ResultSuccess : Globals.ResultError);
                }


            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                retval.Message = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// Stamps the update time and user before saving. The audit result shows whether the
        /// component reported success.
        /// </summary>
        public static ApiResponse UpdateParameter(ApplicationParameter _rec)
        {
            ApiResponse retval = new ApiResponse();

            ParameterComponent parComp = new ParameterComponent();

            logger.LogDebug(string.Format("Update parameter record."), MethodBase.GetCurrentMethod().Name);

            try
            {
                _rec.UpdatedDate = DateTime.Now;
                _rec.UpdatedBy = Globals.UserId;
                retval = parComp.UpdateRecord(_rec);
                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format(msgUpdateParameter, Globals.UserId), _rec.GroupName + " / " + _rec.KeyName, retval.Success ? Globals.ResultSuccess : Globals.ResultError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                retval.Message = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// A soft delete marks RowStatus "D" and updates the row, while a hard delete removes it by
        /// Id. The audit entry records the outcome. Unlike the other delete methods here, apart
        /// from DeleteUser, exceptions are passed on.
        /// </summary>
        public static ApiResponse DeleteParameter(ApplicationParameter _rec, bool softdelete = false)
        {
            ApiResponse retval = new ApiResponse();

            ParameterComponent parComp = new ParameterComponent();

            logger.LogInfo(string.Format("Delete parameter record. " + _rec.Id.ToString()), MethodBase.GetCurrentMethod().Name);

            try
            {
                if (softdelete)
                {
                    _rec.UpdatedDate = DateTime.Now;
                    _rec.RowStatus = "D";
                    retval = parComp.UpdateRecord(_rec);
                }
                else
                {
                    retval = parComp.DeleteRecord(_rec.Id.ToString());
                }

                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format(msgDeleteParameter, Globals.UserId), _rec.GroupName + " / " + _rec.KeyName, retval.Success ? Globals.ResultSuccess : Globals.ResultError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                throw ex;
            }
            return retval;
        }

        /// <summary>
        /// filterMode goes straight to the component, with 0 as the default. The result is null on
        /// failure or when Data is not a bank sequence, which is why callers such as
        /// UpdateProfileImportTableChecks null-check it.
        /// </summary>
        public static IEnumerable<Bank> GetBanks(int filterMode = 0)
        {
            BankComponent bankComp = new BankComponent();
            ApiResponse resp = bankComp.GetRecordList(filterMode);
            if (!resp.Success)
            {
                logger.LogWarning(resp.Message, MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                IEnumerable<Bank> results = resp.Data as IEnumerable<Bank>;
                if (results != null) return results;
            }
            return null;
        }

        /// <summary>
        /// Returns null on failure or an empty sequence, and an empty new Bank when Data is not a
        /// bank sequence.
        /// </summary>
        public static Bank GetBank(string _id)
        {
            BankComponent bankComp = new BankComponent();
            Bank retval = new Bank();

            ApiResponse resp = bankComp.GetRecord(_id);

            if (resp.Success)
            {
                IEnumerable<Bank> rec = resp.Data as IEnumerable<Bank>;
                if (rec != null)
                {
                    retval = rec.FirstOrDefault();
                }
                return retval;
            }
            else
            {
                logger.LogWarning(resp.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }


        /// <summary>
        /// The audit record key identifies the bank by its BIC, for example "BIC: " followed by the
        /// code, and the result column shows whether the add succeeded.
        /// </summary>
        public static ApiResponse AddBank(Bank _rec)
        {
            BankComponent bankComp = new BankComponent();
            ApiResponse resp = new ApiResponse();

            logger.LogDebug("Add Bank Record", MethodBase.GetCurrentMethod().Name);

            try
            {
                resp = bankComp.AddRecord(_rec);

                var auditKey = "BIC: " + _rec.BIC;

                AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format(msgAddBank, Globals.UserId), auditKey, resp.Success ? msgOK : msgError);

            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                resp.Message = ex.Message;
            }
            return resp;
        }

        /// <summary>
        /// When updateDate is false, the record's existing UpdatedDate is saved unchanged.
        /// </summary>
        public static ApiResponse UpdateBank(Bank _rec, bool updateDate = true)
        {
            BankComponent bankComp = new BankComponent();
            ApiResponse resp = new ApiResponse();

            logger.LogDebug("Update Bank Record", MethodBase.GetCurrentMethod().Name);

            try
            {
                if (updateDate) _rec.UpdatedDate = System.DateTime.Now;

                resp = bankComp.UpdateRecord(_rec);

                var auditKey = "BIC: " + _rec.BIC;

                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format(msgUpdateBank, Globals.UserId), auditKey, resp.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                resp.Message = ex.Message;
            }
            return resp;
        }

        /// <summary>
        /// The soft path marks RowStatus "D" and updates the row. The hard path deletes by Id.
        /// Either way the BIC is audited with the outcome.
        /// </summary>
        public static ApiResponse DeleteBank(Bank _rec, bool softdelete = false)
        {
            ApiResponse retval = new ApiResponse();

            logger.LogInfo(string.Format(msgDeleteBank, _rec.Id), MethodBase.GetCurrentMethod().Name);

            try
            {
                BankComponent bankComp = new BankComponent();
                if (softdelete)
                {
                    _rec.UpdatedDate = DateTime.Now;
                    _rec.RowStatus = "D";
                    retval = bankComp.UpdateRecord(_rec);
                }
                else
                {
                    retval = bankComp.DeleteRecord(_rec.Id.ToString());
                }

                var auditKey = "BIC: " + _rec.BIC;

                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format(msgDeleteBank, Globals.UserId), auditKey, retval.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                retval.Message = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// Removes every bank row in one component call and records "All existing records" as the
        /// audit key.
        /// </summary>
        public static ApiResponse DeleteAllBanks()
        {
            ApiResponse retval = new ApiResponse();

            logger.LogInfo(string.Format("Delete ALL Bank records."), MethodBase.GetCurrentMethod().Name);

            try
            {
                BankComponent bankComp = new BankComponent();

                retval = bankComp.DeleteAllRecord();

                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format(msgDeleteBank, Globals.UserId), "All existing records", retval.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                retval.Message = ex.Message;
            }
            return retval;
        }


        /// <summary>
        /// Never returns null: failure or a Data value of the wrong type gives an empty list. For
        /// this reason UpdateProfileImportTableChecks calls Count on it directly.
        /// </summary>
        public static IEnumerable<MerchantProduct> GetMerchantProducts()
        {
            MerchantProductComponent merchComp = new MerchantProductComponent();
            IEnumerable<MerchantProduct> retval = new List<MerchantProduct>();

            ApiResponse resp = merchComp.GetRecordList();
            if (!resp.Success)
            {
                logger.LogWarning(resp.Message, MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                IEnumerable<MerchantProduct> results = resp.Data as IEnumerable<MerchantProduct>;
                if (results != null) return results;
            }

            return retval;
        }

        /// <summary>
        /// Returns null on failure or an empty sequence, and an empty new MerchantProduct when Data
        /// is not a merchant product sequence.
        /// </summary>
        public static MerchantProduct GetMerchantProduct(string _id)
        {
            MerchantProductComponent merchComp = new MerchantProductComponent();
            MerchantProduct retval = new MerchantProduct();

            ApiResponse resp = merchComp.GetRecord(_id);

            if (resp.Success)
            {
                IEnumerable<MerchantProduct> rec = resp.Data as IEnumerable<MerchantProduct>;
                if (rec != null)
                {
                    retval = rec.FirstOrDefault();
                }
                return retval;
            }
            else
            {
                logger.LogWarning(resp.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }


        /// <summary>
        /// The audit key pairs the merchant code and product code, which together identify the
        /// product.
        /// </summary>
        public static ApiResponse AddMerchantProduct(MerchantProduct _rec)
        {
            MerchantProductComponent merchComp = new MerchantProductComponent();
            ApiResponse resp = new ApiResponse();

            logger.LogDebug("Add Merchant Product Record", MethodBase.GetCurrentMethod().Name);

            try
            {
                resp = merchComp.AddRecord(_rec);

                var auditKey = "MerchantCode: " + _rec.MerchantCode + ", ProductCode: " + _rec.ProductCode;

                AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format(msgAddMerchantProduct, Globals.UserId), auditKey, resp.Success ? msgOK : msgError);

            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                resp.Message = ex.Message;
            }
            return resp;
        }

        /// <summary>
        /// When updateDate is false, the record's existing UpdatedDate is saved unchanged.
        /// </summary>
        public static ApiResponse UpdateMerchantProduct(MerchantProduct _rec, bool updateDate = true)
        {
            MerchantProductComponent merchComp = new MerchantProductComponent();
            ApiResponse resp = new ApiResponse();

            logger.LogDebug("Update Merchant Product Record", MethodBase.GetCurrentMethod().Name);

            try
            {
                if (updateDate) _rec.UpdatedDate = System.DateTime.Now;

                resp = merchComp.UpdateRecord(_rec);

                var auditKey = "MerchantCode: " + _rec.MerchantCode + ", ProductCode: " + _rec.ProductCode;

                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format(msgUpdateMerchantProduct, Globals.UserId), auditKey, resp.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                resp.Message = ex.Message;
            }
            return resp;
        }

        public static ApiResponse DeleteMerchantProduct(MerchantProduct _rec, bool softdelete = false)
        {
            ApiResponse retval = new ApiResponse();

            logger.LogInfo(string.Format(msgDeleteMerchantProduct, _rec.Id), MethodBase.GetCurrentMethod().Name);

            try
            {
                MerchantProductComponent merchComp = new MerchantProductComponent();
                // This soft delete stores Globals.RowStatusDeleted, where the other soft deletes
                // in this class store the literal "D".
                if (softdelete)
                {
                    _rec.UpdatedDate = DateTime.Now;
                    _rec.RowStatus = Globals.RowStatusDeleted;
                    retval = merchComp.UpdateRecord(_rec);
                }
                else
                {
                    retval = merchComp.DeleteRecord(_rec.Id.ToString());
                }

                var auditKey = "MerchantCode: " + _rec.MerchantCode + ", ProductCode: " + _rec.ProductCode;

                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format(msgDeleteMerchantProduct, Globals.UserId), auditKey, retval.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                retval.Message = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// Removes every merchant product row in one component call and audits the outcome.
        /// </summary>
        public static ApiResponse DeleteAllMerchantProducts()
        {
            ApiResponse retval = new ApiResponse();

            logger.LogInfo(string.Format("Delete ALL Merchant Product records."), MethodBase.GetCurrentMethod().Name);

            try
            {
                MerchantProductComponent merchComp = new MerchantProductComponent();

                retval = merchComp.DeleteAllRecord();

                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format(msgDeleteMerchantProduct, Globals.UserId), "All existing records", retval.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                retval.Message = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// Returns a three-way code: 1 if a record with this merchant and product code exists, 0 if
        /// none exists or Data is not a product sequence, and -1 if the lookup itself failed.
        /// </summary>
        public static int CheckMerchantProductDuplicatedRecord(string merchantCode, string productCode)
        {
            MerchantProductComponent merchComp = new MerchantProductComponent();
            ApiResponse resp = merchComp.IsDuplicatedRecord(merchantCode, productCode);
            if (resp.Success)
            {
                IEnumerable<MerchantProduct> r = resp.Data as IEnumerable<MerchantProduct>;
                if (r != null)
                {
                    MerchantProduct val = r.FirstOrDefault();
                    if (val == null) return 0;
                    else return 1;
                }
                return 0;
            }
            else
            {
                logger.LogWarning(resp.Message, MethodBase.GetCurrentMethod().Name);
                return -1;
            }
        }

        /// <summary>
        /// Builds a new list of seven fixed labels on each call, in a set order, so a caller may
        /// change its copy without affecting later calls.
        /// </summary>
        public static List<string> GetServiceSubcription()
        {
            List<string> ops = new List<string>();
            ops.Add("None");
            ops.Add("Consent decoupled");
            ops.Add("Real time debit");
            ops.Add("Request to pay decoupled");
            ops.Add("Request to pay redirect");
            ops.Add("Consent redirect");
            ops.Add("Preauthorization");
            return ops;
        }

        /// <summary>
        /// Builds a new list of the three status labels on each call, in a set order.
        /// </summary>
        public static List<string> GetMerchantProductStatusList()
        {
            List<string> ops = new List<string>();
            ops.Add("Active");
            ops.Add("Suspend");
            ops.Add("Terminate");
            return ops;
        }

        /// <summary>
        /// filterMode goes straight to the component. The result is null on failure or when Data is
        /// not a category sequence.
        /// </summary>
        public static IEnumerable<PaymentCategory> GetPaymentCategories(int filterMode = 0)
        {
            PaymentCategoryComponent catComp = new PaymentCategoryComponent();
            ApiResponse resp = catComp.GetRecordList(filterMode);
            if (!resp.Success)
            {
                logger.LogWarning(resp.Message, MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                IEnumerable<PaymentCategory> results = resp.Data as IEnumerable<PaymentCategory>;
                if (results != null) return results;
            }
            return null;
        }

        /// <summary>
        /// Returns null on failure or an empty sequence, and an empty new PaymentCategory when Data
        /// is not a category sequence.
        /// </summary>
        public static PaymentCategory GetPaymentCategory(string _id)
        {
            PaymentCategoryComponent catComp = new PaymentCategoryComponent();
            PaymentCategory retval = new PaymentCategory();

            ApiResponse resp = catComp.GetRecord(_id);

            if (resp.Success)
            {
                IEnumerable<PaymentCategory> rec = resp.Data as IEnumerable<PaymentCategory>;
                if (rec != null)
                {
                    retval = rec.FirstOrDefault();
                }
                return retval;
            }
            else
            {
                logger.LogWarning(resp.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// Uses the same three-way code as the merchant product check: 1 for a duplicate, 0 for
        /// none, -1 for a failed lookup.
        /// </summary>
        public static int CheckPaymentCategoryDuplicatedRecord(string categoryCode, string categorySubCode)
        {
            PaymentCategoryComponent catComp = new PaymentCategoryComponent();
            PaymentCategory retval = new PaymentCategory();
            ApiResponse resp = catComp.IsDuplicatedRecord(categoryCode, categorySubCode);
            if (resp.Success)
            {
                IEnumerable<PaymentCategory> r = resp.Data as IEnumerable<PaymentCategory>;
                if (r != null)
                {
                    retval = r.FirstOrDefault();
                    if (retval == null) return 0;
                    else return 1;
                }
                return 0;
            }
            else
            {
                logger.LogWarning(resp.Message, MethodBase.GetCurrentMethod().Name);
                return -1;
            }
        }


        /// <summary>
        /// The audit key pairs the category code and sub-code.
        /// </summary>
        public static ApiResponse AddPaymentCategory(PaymentCategory _rec)
        {
            PaymentCategoryComponent catComp = new PaymentCategoryComponent();
            ApiResponse resp = new ApiResponse();

            logger.LogDebug("Add Payment Category Record", MethodBase.GetCurrentMethod().Name);

            try
            {
                resp = catComp.AddRecord(_rec);

                var auditKey = "CategoryCode: " + _rec.CategoryCode + ", CategorySubCode: " + _rec.CategorySubCode;

                AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format(msgAddPaymentCategory, Globals.UserId), auditKey, resp.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                resp.Message = ex.Message;
            }
            return resp;
        }

        /// <summary>
        /// When updateDate is false, the record's existing UpdatedDate is saved unchanged.
        /// </summary>
        public static ApiResponse UpdatePaymentCategory(PaymentCategory _rec, bool updateDate = true)
        {
            PaymentCategoryComponent catComp = new PaymentCategoryComponent();
            ApiResponse resp = new ApiResponse();

            logger.LogDebug("Update Payment Category Record", MethodBase.GetCurrentMethod().Name);

            try
            {
                if (updateDate) _rec.UpdatedDate = System.DateTime.Now;

                resp = catComp.UpdateRecord(_rec);

                var auditKey = "CategoryCode: " + _rec.CategoryCode + ", CategorySubCode: " + _rec.CategorySubCode;

                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format(msgUpdatePaymentCategory, Globals.UserId), auditKey, resp.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                resp.Message = ex.Message;
            }
            return resp;
        }

        /// <summary>
        /// The soft path marks RowStatus "D" and updates the row. The hard path deletes by Id.
        /// Either way the codes are audited with the outcome.
        /// </summary>
        public static ApiResponse DeletePaymentCategory(PaymentCategory _rec, bool softdelete = false)
        {
            ApiResponse retval = new ApiResponse();

            logger.LogInfo(string.Format(msgDeletePaymentCategory, _rec.Id), MethodBase.GetCurrentMethod().Name);

            try
            {
                PaymentCategoryComponent catComp = new PaymentCategoryComponent();
                if (softdelete)
                {
                    _rec.UpdatedDate = DateTime.Now;
                    _rec.RowStatus = "D";
                    retval = catComp.UpdateRecord(_rec);
                }
                else
                {
                    retval = catComp.DeleteRecord(_rec.Id.ToString());
                }

                var auditKey = "CategoryCode: " + _rec.CategoryCode + ", CategorySubCode: " + _rec.CategorySubCode;

                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format(msgDeletePaymentCategory, Globals.UserId), auditKey, retval.Success ? msgOK : msgError);

            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                retval.Message = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// Removes every payment category row in one component call and audits the outcome.
        /// </summary>
        public static ApiResponse DeleteAllPaymentCategory()
        {
            ApiResponse retval = new ApiResponse();

            logger.LogInfo(string.Format("Delete ALL Payment Category records."), MethodBase.GetCurrentMethod().Name);

            try
            {
                PaymentCategoryComponent catComp = new PaymentCategoryComponent();

                retval = catComp.DeleteAllRecord();

                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format(msgDeletePaymentCategory, Globals.UserId), "All existing records", retval.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                retval.Message = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// currentYear picks the component's current-year query. Otherwise all holidays are
        /// returned. The result is null on failure or when Data is not a holiday sequence.
        /// </summary>
        public static IEnumerable<BankHoliday> GetBankHoliday(bool currentYear = false)
        {
            BankHolidayComponent banhComp = new BankHolidayComponent();
            ApiResponse resp;
            if (currentYear)
            {
                 resp = banhComp.GetCurrentYearHolidayRecords();
            }
            else
            {
                 resp = banhComp.GetRecordList();
            }
          
            if (!resp.Success)
            {
                logger.LogWarning(resp.Message, MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                IEnumerable<BankHoliday> results = resp.Data as IEnumerable<BankHoliday>;
                if (results != null) return results;
            }
            return null;
        }

        /// <summary>
        /// Returns null on failure or an empty sequence, and an empty new BankHoliday when Data is
        /// not a holiday sequence.
        /// </summary>
        public static BankHoliday GetBankHoliday(string _id)
        {
            BankHolidayComponent banhComp = new BankHolidayComponent();
            BankHoliday retval = new BankHoliday();

            ApiResponse resp = banhComp.GetRecord(_id);

            if (resp.Success)
            {
                IEnumerable<BankHoliday> rec = resp.Data as IEnumerable<BankHoliday>;
                if (rec != null)
                {
                    retval = rec.FirstOrDefault();
                }
                return retval;
            }
            else
            {
                logger.LogWarning(resp.Message, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        public static ApiResponse AddBankHoliday(BankHoliday _rec)
        {
            BankHolidayComponent banhComp = new BankHolidayComponent();
            ApiResponse resp = new ApiResponse();

            logger.LogDebug("Add Bank Holiday Record", MethodBase.GetCurrentMethod().Name);

            try
            {
                resp = banhComp.AddRecord(_rec);

                // The audit key puts HolidayDate into the text through string.Format's default
                // formatting of that value.
                var auditKey = string.Format("HolidayDate: {0}", _rec.HolidayDate);

                AddAuditLog(Globals.UserId, ModuleName, "Add", string.Format(msgAddBankHoliday, Globals.UserId), auditKey, resp.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                resp.Message = ex.Message;
            }
            return resp;
        }

        public static ApiResponse UpdateBankHoliday(BankHoliday _rec, bool updateDate = true)
        {
            BankHolidayComponent banhComp = new BankHolidayComponent();
            ApiResponse resp = new ApiResponse();

            logger.LogDebug("Update Bank Holiday Record", MethodBase.GetCurrentMethod().Name);

            try
            {
                if (updateDate) _rec.UpdatedDate = System.DateTime.Now;

                resp = banhComp.UpdateRecord(_rec);

                var auditKey = string.Format("HolidayDate: {0}", _rec.HolidayDate);

                AddAuditLog(Globals.UserId, ModuleName, "Update", string.Format(msgUpdateBankHoliday, Globals.UserId), auditKey, resp.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                resp.Message = ex.Message;
            }
            return resp;
        }

        /// <summary>
        /// The soft path marks RowStatus "D" and updates the row. The hard path deletes by Id.
        /// Either way the date is audited with the outcome.
        /// </summary>
        public static ApiResponse DeleteBankHoliday(BankHoliday _rec, bool softdelete = false)
        {
            ApiResponse retval = new ApiResponse();

            logger.LogInfo(string.Format(msgDeleteBankHoliday, _rec.Id), MethodBase.GetCurrentMethod().Name);

            try
            {
                BankHolidayComponent banhComp = new BankHolidayComponent();
                if (softdelete)
                {
                    _rec.UpdatedDate = DateTime.Now;
                    _rec.RowStatus = "D";
                    retval = banhComp.UpdateRecord(_rec);
                }
                else
                {
                    retval = banhComp.DeleteRecord(_rec.Id.ToString());
                }

                var auditKey = string.Format("HolidayDate: {0}", _rec.HolidayDate);

                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format(msgDeleteBankHoliday, Globals.UserId), auditKey, retval.Success ? msgOK : msgError);

            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                retval.Message = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// Removes every bank holiday row in one component call and audits the outcome.
        /// </summary>
        public static ApiResponse DeleteAllBankHoliday()
        {
            ApiResponse retval = new ApiResponse();

            logger.LogInfo(string.Format("Delete ALL Bank Holiday records."), MethodBase.GetCurrentMethod().Name);

            try
            {
                BankHolidayComponent banhComp = new BankHolidayComponent();

                retval = banhComp.DeleteAllRecord();

                AddAuditLog(Globals.UserId, ModuleName, "Delete", string.Format(msgDeleteBankHoliday, Globals.UserId), "All existing records", retval.Success ? msgOK : msgError);
            }
            catch (Exception ex)
            {
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                retval.Message = ex.Message;
            }
            return retval;
        }

        /// <summary>
        /// Returns null on failure or when Data is not a country sequence.
        /// </summary>
        public static IEnumerable<CountryIssuance> GetCountries()
        {
            CountryComponent isscom = new CountryComponent();
            ApiResponse resp = isscom.GetRecordList();
            if (!resp.Success)
            {
                logger.LogWarning(resp.Message, MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                IEnumerable<CountryIssuance> results = resp.Data as IEnumerable<CountryIssuance>;
                if (results != null) return results;
            }
            return null;
        }


        /// <summary>
        /// Returns false both when the check fails and when no rows come back, so false cannot tell
        /// an error apart from an empty table. The warning log is the only difference.
        /// </summary>
        public static bool BankCodeExist()
        {
            BankComponent compBank = new BankComponent();
            ApiResponse resp = compBank.AnyRecordExist();

            if (!resp.Success)
            {
                logger.LogWarning(resp.Message, MethodBase.GetCurrentMethod().Name);
                return false;
            }
            else
            {
                IEnumerable<Bank> results = resp.Data as IEnumerable<Bank>;
                if (results != null)
                {
                    return results.ToList().Count > 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only for a successful check that returns at least one merchant product row.
        /// </summary>
        public static bool MerchantProductExist()
        {
            MerchantProductComponent merchComp = new MerchantProductComponent();
            ApiResponse resp = merchComp.AnyRecordExist();

            if (!resp.Success)
            {
                logger.LogWarning(resp.Message, MethodBase.GetCurrentMethod().Name);
                return false;
            }
            else
            {
                IEnumerable<MerchantProduct> results = resp.Data as IEnumerable<MerchantProduct>;
                if (results != null)
                {
                    return results.ToList().Count > 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only for a successful check that returns at least one payment category row.
        /// </summary>
        public static bool PaymentCategoryExist()
        {
            PaymentCategoryComponent catComp = new PaymentCategoryComponent();
            ApiResponse resp = catComp.AnyRecordExist();

            if (!resp.Success)
            {
                logger.LogWarning(resp.Message, MethodBase.GetCurrentMethod().Name);
                return false;
            }
            else
            {
                IEnumerable<PaymentCategory> results = resp.Data as IEnumerable<PaymentCategory>;
                if (results != null)
                {
                    return results.ToList().Count > 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks only at the current year's holidays, so holidays stored only for other years still
        /// give false.
        /// </summary>
        public static bool BankHolidayExist()
        {
            BankHolidayComponent banhComp = new BankHolidayComponent();
            ApiResponse resp = banhComp.GetCurrentYearHolidayRecords();

            if (!resp.Success)
            {
                logger.LogWarning(resp.Message, MethodBase.GetCurrentMethod().Name);
                return false;
            }
            else
            {
                IEnumerable<BankHoliday> results = resp.Data as IEnumerable<BankHoliday>;
                if (results != null)
                {
                    return results.ToList().Count > 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks the amount against the biller's minimum. With no biller or no minimum it passes.
        /// For example, a minimum of 10 and an amount of 5 gives false, amtTxt 10 and limitType
        /// "Biller". On success the outputs stay at 0 and "".
        /// </summary>
        public static bool ValidatePaymentLowerAmount(decimal PaymentAmount, JompayBiller biller, out decimal amtTxt, out string limitType)
        {
            amtTxt = 0;
            limitType = "";
            if (biller != null && biller.MinimumAmount != null)
            {
                if (PaymentAmount < biller.MinimumAmount && biller.MinimumAmount != null)
                {
                    amtTxt = (decimal)biller.MinimumAmount;
                    limitType = "Biller";
                    return false;
                }
                else return true;
            }

            return true;
        }

        /// <summary>
        /// Checks three upper limits in order: the biller's maximum, then Globals.JompayTxnLimit,
        /// then the active company's BankTransferLimit. The first one exceeded sets the outputs.
        /// Each test is strict, so an amount equal to a limit passes. For example, limits of 5000,
        /// 10000 and 3000 with an amount of 4000 pass the first two and fail on "Company" with
        /// 3000.
        /// </summary>
        public static bool ValidatePaymentUpperAmount(decimal PaymentAmount, JompayBiller biller, out decimal amtTxt, out string limitType)
        {
            amtTxt = 0;
            limitType = "";
            if (biller != null)
            {
                // Comparing with a null MaximumAmount is false in C#, so a biller without a
                // maximum skips this limit.
                if (PaymentAmount > biller.MaximumAmount && biller.MaximumAmount != null)
                {
                    amtTxt = (decimal)biller.MaximumAmount;
                    limitType = "Biller";
                    return false;
                }
            }

            if (PaymentAmount > Globals.JompayTxnLimit)
            {
                amtTxt = Globals.JompayTxnLimit;
                limitType = "Jompay";
                return false;
            }

            // Globals.ActiveCompany must already be set, which UserLogin does when the user's
            // company is found. Otherwise this dereference throws.
            if (PaymentAmount > Globals.ActiveCompany.BankTransferLimit)
            {
                amtTxt = Globals.ActiveCompany.BankTransferLimit;
                limitType = "Company";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Like the upper check above, but with no biller: Globals.DuitNowTxnLimit first, then the
        /// active company's BankTransferLimit. Each test is strict, and ActiveCompany must be set.
        /// </summary>
        public static bool ValidateDuitNowPaymentUpperAmount(decimal PaymentAmount, out decimal amtTxt, out string limitType)
        {
            amtTxt = 0;
            limitType = "";

            if (PaymentAmount > Globals.DuitNowTxnLimit)
            {
                amtTxt = Globals.DuitNowTxnLimit;
                limitType = "Duitnow";
                return false;
            }

            if (PaymentAmount > Globals.ActiveCompany.BankTransferLimit)
            {
                amtTxt = Globals.ActiveCompany.BankTransferLimit;
                limitType = "Company";
                return false;
            }

            return true;
        }

        #region Settlement Process
        /// <summary>
        /// A static buffer shared by all callers that gathers settlement errors. Null means nothing
        /// has been gathered, or the errors were just read and cleared.
        /// </summary>
        private static StringBuilder ErrorSB;
        /// <summary>
        /// Starts a fresh empty buffer. Anything gathered before is dropped.
        /// </summary>
        public static void EB_InitErrorBuilder()
        {
            ErrorSB = new StringBuilder();
        }

        /// <summary>
        /// The first value goes in as it is. With NewLine false, later values follow ", ", so "A"
        /// then "B" gives "A, B". With NewLine true, AppendLine writes the value and then a line
        /// break, so "A", then "B", then "C" gives "AB", a break, "C" and a break.
        /// </summary>
        public static void EB_AddError(string value, bool NewLine = true)
        {
            if (ErrorSB == null) ErrorSB = new StringBuilder();
            if (ErrorSB.Length == 0) ErrorSB.Append(value);
            else
            {
                if (!NewLine) ErrorSB.Append(", " + value);
                else ErrorSB.AppendLine(value);
            }
        }

        /// <summary>
        /// Works like EB_AddError, but defaults to joining on " / ". For example, "A" then "B"
        /// gives "A / B".
        /// </summary>
        public static void EB_Add_RPP_Error(string value, bool NewLine = false)
        {
            if (ErrorSB == null) ErrorSB = new StringBuilder();
            if (ErrorSB.Length == 0) ErrorSB.Append(value);
            else
            {
                if (!NewLine) ErrorSB.Append(" / " + value);
                else ErrorSB.AppendLine(value);
            }
        }


        /// <summary>
        /// Returns the gathered text, or "" if nothing was gathered. By default it then drops the
        /// buffer, so the next add starts a new one, while ClearErrors false keeps the errors for a
        /// later read.
        /// </summary>
        public static string EB_GetErrorString(bool ClearErrors = true)
        {
            string retval = "";
            if (ErrorSB != null)
            {
                retval = ErrorSB.ToString();
            }
            if (ClearErrors) ErrorSB = null;
            return retval;
        }

        /// <summary>
        /// Returns the buffer length in characters, 0 when it is null or freshly started, so
        /// callers can test for any errors without reading the text.
        /// </summary>
        public static int EB_GetSize()
        {
            if (ErrorSB != null) return ErrorSB.Length;
            return 0;
        }

        #endregion

    }
}
