-- =====================================================================================
-- Database of the Payment Creation Tool, for the SQLite stand-in of the Access (OleDb) engine
-- (stubs/OleDb). Tables of the parts BRIROREN.Common.Data, BRIROREN.Jompay.Data and
-- BRIROREN.RPP.Data, read off their SQL, column lists and row["X"] reads; then the seed rows.
-- The build makes the database file in the output folder from this script with sqlite3
-- (PaymentConversionTool/PaymentConversionTool.csproj); tests/TestDb.cs makes fresh ones.
--
-- Declared types (the stand-in converts bound values to them, and Fill gives their .NET type):
--   INTEGER PRIMARY KEY AUTOINCREMENT  Access AutoNumber (Long). DataTable type Int64.
--   TEXT COLLATE NOCASE                Access Text. NOCASE gives Access's case-insensitive
--                                      '=' / '<>' / ORDER BY.
--   DATETIME                           Access Date/Time, stored as 'yyyy-MM-dd HH:mm:ss'.
--                                      DataTable type DateTime.
--   BOOLEAN NOT NULL DEFAULT 0         Access Yes/No, stored 0/1. DataTable type Boolean.
--   CURRENCY                           Access Currency. DataTable type Decimal.
--   INTEGER                            Access Long Integer.
-- Text and date columns take NULL: the code inserts DBNull for any null field.
-- Columns marked (R) are read by ReadRecord but never written by the code.
-- =====================================================================================

-- Columns marked (R) are read by ReadRecord but never written by the code.
-- =====================================================================================

PRAGMA foreign_keys = OFF;

-- -------------------------------------------------------------------------------------
-- [AuditLog]  used by BRIROREN.Common.Data/AuditComponent.cs
--   (also written through JompayHelper.AddAuditLog and RPPHelper.AddAuditLog)
-- PK Id = AutoNumber, id never read back after insert. Sorted by CreatedDate DESC.
-- DeleteAllRecord resets the counter with ALTER TABLE ... ALTER COLUMN ID.
-- -------------------------------------------------------------------------------------
CREATE TABLE [AuditLog] (
    Id            INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId        TEXT COLLATE NOCASE,
    Module        TEXT COLLATE NOCASE,
    [Action]      TEXT COLLATE NOCASE,
    Description   TEXT COLLATE NOCASE,   -- free text, can exceed 255 chars (Memo)
    RecordKey     TEXT COLLATE NOCASE,
    Result        TEXT COLLATE NOCASE,   -- "OK" / "Error" / ""
    Message       TEXT COLLATE NOCASE,
    CreatedDate   DATETIME,
    CreatedBy     TEXT COLLATE NOCASE
);
CREATE INDEX IX_AuditLog_CreatedDate ON [AuditLog](CreatedDate);

-- -------------------------------------------------------------------------------------
-- [User]  used by BRIROREN.Common.Data/UserComponent.cs (via CommonHelper)
-- PK Id = AutoNumber (never read back after insert). Login key = UserId (text).
-- Password = lower-case hex SHA-256 of UTF-8 (clearPassword + Salt); Salt = Base64 of
-- 8 random bytes (Utility.CreateSalt(8)) but any string works.
-- Status is written from ApplicationUser.LoginStatus ("Yes"/"No") and never read back.
-- -------------------------------------------------------------------------------------
CREATE TABLE [User] (
    Id                  INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId              TEXT COLLATE NOCASE,
    [Password]          TEXT,              -- 64 hex chars; exact compare is done in C#
    Salt                TEXT,
    UserName            TEXT COLLATE NOCASE,
    CompanyName         TEXT COLLATE NOCASE, -- must equal CompanyProfile.CompanyName / profile.dat
    Email               TEXT COLLATE NOCASE,
    PasswordExpiryDate  DATETIME,          -- NULL = never expires
    PasswordChangeDate  DATETIME,
    UserType            TEXT COLLATE NOCASE, -- "Administrator" | "User" (C# compare is case-sensitive)
    LastLoginTime       DATETIME,
    BadLoginCount       INTEGER,           -- >=5 -> RowStatus 'P' (locked)
    Status              TEXT COLLATE NOCASE, -- "Yes"/"No" (write-only)
    RowStatus           TEXT COLLATE NOCASE, -- 'A' active, 'P' locked, 'D' deleted
    CreatedDate         DATETIME,
    CreatedBy           TEXT COLLATE NOCASE,
    UpdatedDate         DATETIME,
    UpdatedBy           TEXT COLLATE NOCASE
);
CREATE INDEX IX_User_UserId ON [User](UserId);

-- -------------------------------------------------------------------------------------
-- [SuperUser]  used by BRIROREN.Common.Data/UserComponent.cs GetSuperUser (line 162)
-- Read-only for the code (SELECT * ... WHERE UserId=@UserId ORDER BY CreatedDate DESC),
-- mapped with the same ReadUser() as [User], so it needs every column ReadUser reads.
-- Rows must be created by hand. Status is not read; kept for symmetry with [User].
-- -------------------------------------------------------------------------------------
CREATE TABLE [SuperUser] (
    Id                  INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId              TEXT COLLATE NOCASE,
    [Password]          TEXT,
    Salt                TEXT,
    UserName            TEXT COLLATE NOCASE,
    CompanyName         TEXT COLLATE NOCASE,
    Email               TEXT COLLATE NOCASE,
    PasswordExpiryDate  DATETIME,
    PasswordChangeDate  DATETIME,
    UserType            TEXT COLLATE NOCASE,
    LastLoginTime       DATETIME,
    BadLoginCount       INTEGER,
    Status              TEXT COLLATE NOCASE,
    RowStatus           TEXT COLLATE NOCASE,
    CreatedDate         DATETIME,
    CreatedBy           TEXT COLLATE NOCASE,
    UpdatedDate         DATETIME,
    UpdatedBy           TEXT COLLATE NOCASE
);

-- -------------------------------------------------------------------------------------
-- [UserPermission]        used by BRIROREN.Common.Data/UserPermissionComponent.cs
-- [UserRPPPermission]     used by BRIROREN.Common.Data/UserRppPermissionComponent.cs
-- [UserModulePermission]  used by BRIROREN.Common.Data/UserModulePermissionComponent.cs
-- No Id column is read or written: rows are keyed by UserId (one row per user; UPDATE/
-- DELETE ... WHERE UserId=...). Also deleted by UserComponent.DBDeleteByUserId.
-- PermissionString = "Key=True,Key2=False," (parsed with Convert.ToBoolean).
-- -------------------------------------------------------------------------------------
CREATE TABLE [UserPermission] (
    UserId            TEXT COLLATE NOCASE,
    PermissionString  TEXT,
    RowStatus         TEXT COLLATE NOCASE,
    CreatedDate       DATETIME,
    CreatedBy         TEXT COLLATE NOCASE,
    UpdatedDate       DATETIME,
    UpdatedBy         TEXT COLLATE NOCASE
);
CREATE INDEX IX_UserPermission_UserId ON [UserPermission](UserId);

CREATE TABLE [UserRPPPermission] (
    UserId            TEXT COLLATE NOCASE,
    PermissionString  TEXT,
    RowStatus         TEXT COLLATE NOCASE,
    CreatedDate       DATETIME,
    CreatedBy         TEXT COLLATE NOCASE,
    UpdatedDate       DATETIME,
    UpdatedBy         TEXT COLLATE NOCASE
);
CREATE INDEX IX_UserRPPPermission_UserId ON [UserRPPPermission](UserId);

CREATE TABLE [UserModulePermission] (
    UserId            TEXT COLLATE NOCASE,
    PermissionString  TEXT,
    RowStatus         TEXT COLLATE NOCASE,
    CreatedDate       DATETIME,
    CreatedBy         TEXT COLLATE NOCASE,
    UpdatedDate       DATETIME,
    UpdatedBy         TEXT COLLATE NOCASE
);
CREATE INDEX IX_UserModulePermission_UserId ON [UserModulePermission](UserId);

-- -------------------------------------------------------------------------------------
-- [Parameter]  used by BRIROREN.Common.Data/ParameterComponent.cs
-- PK Id = AutoNumber. Looked up in C# by (GroupName, KeyName); only GroupName='AppSettings'
-- is used (CommonHelper.LoadAppOptions, frmAutodebitReport). Value is text and is
-- converted with Convert.ToBoolean / ToInt16 / ToDecimal by the callers.
-- UpdateRecord binds SortIndex as a string (NullString(int)) - INTEGER affinity copes.
-- -------------------------------------------------------------------------------------
CREATE TABLE [Parameter] (
    Id           INTEGER PRIMARY KEY AUTOINCREMENT,
    GroupName    TEXT COLLATE NOCASE,
    KeyName      TEXT COLLATE NOCASE,
    [Value]      TEXT,
    SortIndex    INTEGER,
    Comment      TEXT COLLATE NOCASE,
    RowStatus    TEXT COLLATE NOCASE,
    CreatedDate  DATETIME,
    CreatedBy    TEXT COLLATE NOCASE,
    UpdatedDate  DATETIME,
    UpdatedBy    TEXT COLLATE NOCASE
);

-- -------------------------------------------------------------------------------------
-- [CompanyProfile]  used by BRIROREN.Common.Data/CompanyComponent.cs
-- PK Id = AutoNumber. Looked up by CompanyName (WHERE CompanyName=@Id, then exact C#
-- match). CommonHelper.UpdateCompany always rewrites the FIRST row (ORDER BY CompanyName).
-- BankTransferLimit must never be NULL: ReadRecord does Convert.ToDecimal(x.ToString()).
-- -------------------------------------------------------------------------------------
CREATE TABLE [CompanyProfile] (
    Id                 INTEGER PRIMARY KEY AUTOINCREMENT,
    CompanyName        TEXT COLLATE NOCASE,
    AccountNumber      TEXT COLLATE NOCASE,
    BankTransferLimit  CURRENCY NOT NULL DEFAULT 0,
    PayType            TEXT COLLATE NOCASE,   -- "Normal" | "Confidential" (not validated)
    EncryptExportFile  BOOLEAN NOT NULL DEFAULT 0,
    ApplicantEmail     TEXT COLLATE NOCASE,
    IsDefault          BOOLEAN NOT NULL DEFAULT 0,
    RowStatus          TEXT COLLATE NOCASE,
    CreatedDate        DATETIME,
    CreatedBy          TEXT COLLATE NOCASE,
    UpdatedDate        DATETIME,
    UpdatedBy          TEXT COLLATE NOCASE,
    BusinessRegNo      TEXT COLLATE NOCASE
);

-- -------------------------------------------------------------------------------------
-- [Bank]  used by BRIROREN.Common.Data/BankComponent.cs
-- PK Id = AutoNumber. Filtered with "AND UsedByRPP" / "AND NOT UsedByRPP" (bare Yes/No).
-- Reads hide RowStatus='D' (NULL RowStatus rows are hidden too: NULL <> 'D' is NULL).
-- -------------------------------------------------------------------------------------
CREATE TABLE [Bank] (
    Id              INTEGER PRIMARY KEY AUTOINCREMENT,
    BIC             TEXT COLLATE NOCASE,
    BankName        TEXT COLLATE NOCASE,
    UsedByRPP       BOOLEAN NOT NULL DEFAULT 0,
    ImportFileName  TEXT COLLATE NOCASE,
    ImportFileDate  DATETIME,
    ImportBy        TEXT COLLATE NOCASE,
    RowStatus       TEXT COLLATE NOCASE,
    CreatedDate     DATETIME,
    CreatedBy       TEXT COLLATE NOCASE,
    UpdatedDate     DATETIME,
    UpdatedBy       TEXT COLLATE NOCASE
);

-- -------------------------------------------------------------------------------------
-- [MerchantProduct]  used by BRIROREN.Common.Data/MerchantProductComponent.cs
-- PK Id = AutoNumber. Duplicate check: LCASE(MerchantCode)=? AND LCASE(ProductCode)=?.
-- -------------------------------------------------------------------------------------
CREATE TABLE [MerchantProduct] (
    Id                     INTEGER PRIMARY KEY AUTOINCREMENT,
    CompanyRegistrationNo  TEXT COLLATE NOCASE,
    MerchantCode           TEXT COLLATE NOCASE,
    MerchantName           TEXT COLLATE NOCASE,
    ProductCode            TEXT COLLATE NOCASE,
    ProductName            TEXT COLLATE NOCASE,
    ServiceSubscribed      TEXT COLLATE NOCASE,
    CreditingAgent         TEXT COLLATE NOCASE,
    MerchantStatus         TEXT COLLATE NOCASE,  -- "Active" | "Suspend" | "Terminate"
    ProductStatus          TEXT COLLATE NOCASE,
    ImportFileName         TEXT COLLATE NOCASE,
    ImportFileDate         DATETIME,
    ImportBy               TEXT COLLATE NOCASE,
    RowStatus              TEXT COLLATE NOCASE,
    CreatedDate            DATETIME,
    CreatedBy              TEXT COLLATE NOCASE,
    UpdatedDate            DATETIME,
    UpdatedBy              TEXT COLLATE NOCASE
);

-- -------------------------------------------------------------------------------------
-- [PaymentCategory]  used by BRIROREN.Common.Data/PaymentCategoryComponent.cs
-- PK Id = AutoNumber. Bare Yes/No filter on UsedByRPP; LCASE() duplicate check.
-- -------------------------------------------------------------------------------------
CREATE TABLE [PaymentCategory] (
    Id               INTEGER PRIMARY KEY AUTOINCREMENT,
    CategoryCode     TEXT COLLATE NOCASE,
    CategorySubCode  TEXT COLLATE NOCASE,
    Description      TEXT COLLATE NOCASE,
    UsedByRPP        BOOLEAN NOT NULL DEFAULT 0,
    ImportFileName   TEXT COLLATE NOCASE,
    ImportFileDate   DATETIME,
    ImportBy         TEXT COLLATE NOCASE,
    RowStatus        TEXT COLLATE NOCASE,
    CreatedDate      DATETIME,
    CreatedBy        TEXT COLLATE NOCASE,
    UpdatedDate      DATETIME,
    UpdatedBy        TEXT COLLATE NOCASE
);

-- -------------------------------------------------------------------------------------
-- [BankHoliday]  used by BRIROREN.Common.Data/BankHolidayComponent.cs
-- PK Id = AutoNumber. HolidayDate is bound as a DateTime object; queried with
-- Year([HolidayDate]) = Year(Date()) and ORDER BY HolidayDate.
-- -------------------------------------------------------------------------------------
CREATE TABLE [BankHoliday] (
    Id              INTEGER PRIMARY KEY AUTOINCREMENT,
    HolidayName     TEXT COLLATE NOCASE,
    HolidayDate     DATETIME,
    ImportFileName  TEXT COLLATE NOCASE,
    ImportFileDate  DATETIME,
    ImportBy        TEXT COLLATE NOCASE,
    RowStatus       TEXT COLLATE NOCASE,
    CreatedDate     DATETIME,
    CreatedBy       TEXT COLLATE NOCASE,
    UpdatedDate     DATETIME,
    UpdatedBy       TEXT COLLATE NOCASE
);

-- -------------------------------------------------------------------------------------
-- [CountryIssuance]  used by BRIROREN.Common.Data/CountryComponent.cs (read-only)
-- Never written by the code; must be seeded. CountryNumCode must be a non-NULL integer
-- (Convert.ToInt32(x.ToString()) in ReadRecord), or the whole list read fails.
-- -------------------------------------------------------------------------------------
CREATE TABLE [CountryIssuance] (
    Id                    INTEGER PRIMARY KEY AUTOINCREMENT,
    CountryTwoCode        TEXT COLLATE NOCASE,
    CountryName           TEXT COLLATE NOCASE,
    CountryThreeCode      TEXT COLLATE NOCASE,
    CountryNumCode        INTEGER NOT NULL,
    CountryPhoneCode      TEXT COLLATE NOCASE,
    UsableForTransaction  BOOLEAN NOT NULL DEFAULT 0
);

-- -------------------------------------------------------------------------------------
-- [JompayBiller]  used by BRIROREN.Jompay.Data/JompayBillerComponent.cs
-- PK Id = AutoNumber (not read back).
-- -------------------------------------------------------------------------------------
CREATE TABLE [JompayBiller] (
    Id             INTEGER PRIMARY KEY AUTOINCREMENT,
    BillerCode     TEXT COLLATE NOCASE,
    BillerName     TEXT COLLATE NOCASE,
    MinimumAmount  CURRENCY,
    MaximumAmount  CURRENCY,
    RowStatus      TEXT COLLATE NOCASE,
    CreatedDate    DATETIME,
    CreatedBy      TEXT COLLATE NOCASE,
    UpdatedDate    DATETIME,
    UpdatedBy      TEXT COLLATE NOCASE
);

-- -------------------------------------------------------------------------------------
-- [JompayFavouriteBiller]  used by BRIROREN.Jompay.Data/JompayFavouriteBillerComponent.cs
-- PK Id = AutoNumber (not read back). Deleted by BillerCode or by "ID IN (?, ?, ...)".
-- -------------------------------------------------------------------------------------
CREATE TABLE [JompayFavouriteBiller] (
    Id           INTEGER PRIMARY KEY AUTOINCREMENT,
    BillerCode   TEXT COLLATE NOCASE,
    BillerName   TEXT COLLATE NOCASE,
    UserId       TEXT COLLATE NOCASE,
    RRN1         TEXT COLLATE NOCASE,
    RRN2         TEXT COLLATE NOCASE,
    Description  TEXT COLLATE NOCASE,
    RowStatus    TEXT COLLATE NOCASE,
    CreatedDate  DATETIME,
    CreatedBy    TEXT COLLATE NOCASE,
    UpdatedDate  DATETIME,
    UpdatedBy    TEXT COLLATE NOCASE
);

-- -------------------------------------------------------------------------------------
-- [JompayPayment]  used by BRIROREN.Jompay.Data/JompayPaymentComponent.cs
-- PK Id = AutoNumber, read back with "Select @@Identity" + (int)ExecuteScalar().
-- SELECT Count(BillerCode) ... is cast with (int) too -> the stand-in must return Int32.
-- -------------------------------------------------------------------------------------
CREATE TABLE [JompayPayment] (
    Id               INTEGER PRIMARY KEY AUTOINCREMENT,
    FromAccount      TEXT COLLATE NOCASE,
    FromName         TEXT COLLATE NOCASE,
    BillerCode       TEXT COLLATE NOCASE,
    BillerName       TEXT COLLATE NOCASE,
    ReceipientEmail  TEXT COLLATE NOCASE,   -- sic (spelling used by the code)
    RRN1             TEXT COLLATE NOCASE,
    RRN2             TEXT COLLATE NOCASE,
    Amount           CURRENCY,
    ValueDate        DATETIME,
    PayType          TEXT COLLATE NOCASE,
    ExportFilename   TEXT COLLATE NOCASE,
    ExportDate       DATETIME,
    ImportFilename   TEXT COLLATE NOCASE,
    ImportDate       DATETIME,
    PrintDate        DATETIME,              -- (R)
    IsOnHold         BOOLEAN NOT NULL DEFAULT 0,
    RowStatus        TEXT COLLATE NOCASE,
    CreatedDate      DATETIME,
    CreatedBy        TEXT COLLATE NOCASE,
    UpdatedDate      DATETIME,
    UpdatedBy        TEXT COLLATE NOCASE
);

-- -------------------------------------------------------------------------------------
-- [RPPPayment]  used by BRIROREN.RPP.Data/RppPaymentComponent.cs (DuitNow transfers)
-- PK Id = AutoNumber, read back with "Select @@Identity" + (int)ExecuteScalar().
-- Invoice*Amount are bound as culture strings (NullString(decimal?)).
-- -------------------------------------------------------------------------------------
CREATE TABLE [RPPPayment] (
    Id                        INTEGER PRIMARY KEY AUTOINCREMENT,
    CompanyName               TEXT COLLATE NOCASE,
    PaymentToType             TEXT COLLATE NOCASE,  -- ACCT/NRIC/PSPT/BREG/MBNO/ARMN
    AccountNumber             TEXT COLLATE NOCASE,
    BankCode                  TEXT COLLATE NOCASE,
    BankName                  TEXT COLLATE NOCASE,
    Currency                  TEXT COLLATE NOCASE,
    Amount                    CURRENCY,
    ValueDate                 DATETIME,
    SecondValidationRequired  BOOLEAN NOT NULL DEFAULT 0,
    ValidationIdType          TEXT COLLATE NOCASE,
    ValidationId              TEXT COLLATE NOCASE,
    RecipientReference        TEXT COLLATE NOCASE,
    OtherPaymentInstruction   TEXT COLLATE NOCASE,
    BeneficialEmail           TEXT COLLATE NOCASE,
    CategoryPurpose           TEXT COLLATE NOCASE,
    CategorySubPurpose        TEXT COLLATE NOCASE,
    Invoice1Date              DATETIME,
    Invoice1Number            TEXT COLLATE NOCASE,
    Invoice1Amount            CURRENCY,
    Invoice1Description       TEXT COLLATE NOCASE,
    Invoice2Date              DATETIME,
    Invoice2Number            TEXT COLLATE NOCASE,
    Invoice2Amount            CURRENCY,
    Invoice2Description       TEXT COLLATE NOCASE,
    Invoice3Date              DATETIME,
    Invoice3Number            TEXT COLLATE NOCASE,
    Invoice3Amount            CURRENCY,
    Invoice3Description       TEXT COLLATE NOCASE,
    PrintDate                 DATETIME,
    PrintBy                   TEXT COLLATE NOCASE,
    ExportFilename            TEXT COLLATE NOCASE,
    ExportFileDate            DATETIME,
    ExportBy                  TEXT COLLATE NOCASE,
    ImportFilename            TEXT COLLATE NOCASE,
    ImportFileDate            DATETIME,
    ImportBy                  TEXT COLLATE NOCASE,
    RowStatus                 TEXT COLLATE NOCASE,
    CreatedDate               DATETIME,
    CreatedBy                 TEXT COLLATE NOCASE,
    UpdatedDate               DATETIME,
    UpdatedBy                 TEXT COLLATE NOCASE,
    PayType                   TEXT COLLATE NOCASE,
    SumUpInvTotal             BOOLEAN NOT NULL DEFAULT 0,
    CountryIssuance           TEXT COLLATE NOCASE
);

-- -------------------------------------------------------------------------------------
-- [RPPFavouriteBiller]  used by BRIROREN.RPP.Data/RppFavBillerComponent.cs
-- PK Id = AutoNumber, read back with "Select @@Identity".
-- -------------------------------------------------------------------------------------
CREATE TABLE [RPPFavouriteBiller] (
    Id                        INTEGER PRIMARY KEY AUTOINCREMENT,
    PaymentToType             TEXT COLLATE NOCASE,
    AccountNumber             TEXT COLLATE NOCASE,
    BankCode                  TEXT COLLATE NOCASE,
    BankName                  TEXT COLLATE NOCASE,
    Currency                  TEXT COLLATE NOCASE,
    Amount                    CURRENCY,
    SecondValidationRequired  BOOLEAN NOT NULL DEFAULT 0,
    ValidationIdType          TEXT COLLATE NOCASE,
    ValidationId              TEXT COLLATE NOCASE,
    RecipientReference        TEXT COLLATE NOCASE,
    OtherPaymentInstruction   TEXT COLLATE NOCASE,
    BeneficialEmail           TEXT COLLATE NOCASE,
    CategoryPurpose           TEXT COLLATE NOCASE,
    CategorySubPurpose        TEXT COLLATE NOCASE,
    CountryIssuance           TEXT COLLATE NOCASE,
    RowStatus                 TEXT COLLATE NOCASE,  -- 'A', 'U' (updated), 'D'
    CreatedDate               DATETIME,
    CreatedBy                 TEXT COLLATE NOCASE,
    UpdatedDate               DATETIME,
    UpdatedBy                 TEXT COLLATE NOCASE
);

-- -------------------------------------------------------------------------------------
-- [ConsentRegistration]  used by BRIROREN.RPP.Data/ConsentComponent.cs
-- PK Id = AutoNumber, read back with "Select @@Identity". Consent dates are bound as
-- DateTime objects; other dates as culture strings. Export* columns only written by
-- UpdateExported.
-- -------------------------------------------------------------------------------------
CREATE TABLE [ConsentRegistration] (
    Id                           INTEGER PRIMARY KEY AUTOINCREMENT,
    CompanyName                  TEXT COLLATE NOCASE,
    ConsentSourceType            TEXT COLLATE NOCASE,  -- "01" | "02"
    MerchantCode                 TEXT COLLATE NOCASE,
    ProductCode                  TEXT COLLATE NOCASE,
    MaxConsentAmount             CURRENCY,
    PaymentFrequencyMode         TEXT COLLATE NOCASE,  -- "01".."06"
    DebitFromIdType              TEXT COLLATE NOCASE,
    DebtorAccountNumber          TEXT COLLATE NOCASE,
    DebtorBankAccountType        TEXT COLLATE NOCASE,
    DebtorName                   TEXT COLLATE NOCASE,
    DebitingAgentBIC             TEXT COLLATE NOCASE,
    CreditorName                 TEXT COLLATE NOCASE,
    CreditAccountType            TEXT COLLATE NOCASE,
    CreditorAccountNumber        TEXT COLLATE NOCASE,
    CreditorDuitNowIdType        TEXT COLLATE NOCASE,
    EffectiveDateOfConsent       DATETIME,
    ExpiryDateOfConsent          DATETIME,
    ExpiryDateOfConsentRequest   DATETIME,
    TerminatableByDebtor         BOOLEAN NOT NULL DEFAULT 0,
    AcceptableSourceOfFunds      TEXT COLLATE NOCASE,
    FirstPartyPaymentValidation  TEXT COLLATE NOCASE,
    Ref1                         TEXT COLLATE NOCASE,
    Ref2                         TEXT COLLATE NOCASE,
    ConsentId                    TEXT COLLATE NOCASE,
    PrintDate                    DATETIME,
    PrintBy                      TEXT COLLATE NOCASE,
    ExportFilename               TEXT COLLATE NOCASE,
    ExportFileDate               DATETIME,
    ExportBy                     TEXT COLLATE NOCASE,
    ImportFilename               TEXT COLLATE NOCASE,
    ImportFileDate               DATETIME,
    ImportBy                     TEXT COLLATE NOCASE,
    RowStatus                    TEXT COLLATE NOCASE,
    CreatedDate                  DATETIME,
    CreatedBy                    TEXT COLLATE NOCASE,
    UpdatedDate                  DATETIME,
    UpdatedBy                    TEXT COLLATE NOCASE,
    PayType                      TEXT COLLATE NOCASE,
    CountryIssuance              TEXT COLLATE NOCASE,
    DebitFromUser                TEXT COLLATE NOCASE,
    DebtorAccountIdUser          TEXT COLLATE NOCASE
);

-- -------------------------------------------------------------------------------------
-- [AutoDebitPayment]  used by BRIROREN.RPP.Data/AutodebitComponent.cs
-- PK Id = AutoNumber, read back with "Select @@Identity". Column is BeneficiaryEmail
-- (entity property BeneficialEmail).
-- -------------------------------------------------------------------------------------
CREATE TABLE [AutoDebitPayment] (
    Id                          INTEGER PRIMARY KEY AUTOINCREMENT,
    CompanyName                 TEXT COLLATE NOCASE,
    MerchantCode                TEXT COLLATE NOCASE,
    ProductCode                 TEXT COLLATE NOCASE,
    CreditorAccountNumber       TEXT COLLATE NOCASE,
    CreditorAccountType         TEXT COLLATE NOCASE,
    Currency                    TEXT COLLATE NOCASE,
    Amount                      CURRENCY,
    ValueDate                   DATETIME,
    CategoryPurpose             TEXT COLLATE NOCASE,
    CategorySubPurpose          TEXT COLLATE NOCASE,
    BeneficiaryEmail            TEXT COLLATE NOCASE,
    ConsentId                   TEXT COLLATE NOCASE,
    DebtorName                  TEXT COLLATE NOCASE,
    DebitFromIdType             TEXT COLLATE NOCASE,
    DebtorAccountNumber         TEXT COLLATE NOCASE,
    Ref1                        TEXT COLLATE NOCASE,
    Ref2                        TEXT COLLATE NOCASE,
    PaymentFrequencyMode        TEXT COLLATE NOCASE,
    EffectiveDateOfConsent      DATETIME,
    ExpiryDateOfConsent         DATETIME,
    ExpiryDateOfConsentRequest  DATETIME,
    MaxConsentAmount            CURRENCY,
    PrintDate                   DATETIME,
    PrintBy                     TEXT COLLATE NOCASE,
    ExportFilename              TEXT COLLATE NOCASE,
    ExportFileDate              DATETIME,
    ExportBy                    TEXT COLLATE NOCASE,
    ImportFilename              TEXT COLLATE NOCASE,
    ImportFileDate              DATETIME,
    ImportBy                    TEXT COLLATE NOCASE,
    RowStatus                   TEXT COLLATE NOCASE,
    CreatedDate                 DATETIME,
    CreatedBy                   TEXT COLLATE NOCASE,
    UpdatedDate                 DATETIME,
    UpdatedBy                   TEXT COLLATE NOCASE,
    PayType                     TEXT COLLATE NOCASE
);

-- -------------------------------------------------------------------------------------
-- [AutoDebitFavouriteBiller]  used by BRIROREN.RPP.Data/AutodebitFavBillerComponent.cs
-- PK Id = AutoNumber, read back with "Select @@Identity".
-- -------------------------------------------------------------------------------------
CREATE TABLE [AutoDebitFavouriteBiller] (
    Id                     INTEGER PRIMARY KEY AUTOINCREMENT,
    MerchantCode           TEXT COLLATE NOCASE,
    ProductCode            TEXT COLLATE NOCASE,
    CreditorAccountNumber  TEXT COLLATE NOCASE,
    CreditorAccountType    TEXT COLLATE NOCASE,
    Currency               TEXT COLLATE NOCASE,
    Amount                 CURRENCY,
    CategoryPurpose        TEXT COLLATE NOCASE,
    CategorySubPurpose     TEXT COLLATE NOCASE,
    BeneficiaryEmail       TEXT COLLATE NOCASE,
    ConsentId              TEXT COLLATE NOCASE,
    RowStatus              TEXT COLLATE NOCASE,
    CreatedDate            DATETIME,
    CreatedBy              TEXT COLLATE NOCASE,
    UpdatedDate            DATETIME,
    UpdatedBy              TEXT COLLATE NOCASE
);

-- =====================================================================================
-- SEED ROWS. Dates as 'yyyy-MM-dd HH:mm:ss', booleans 0/1.
-- Password = lower-case hex SHA-256 of UTF-8 (clear password + Salt), made with the program's own
-- Utility.CreateSalt(8) / Utility.CreatePasswordHash. Clear passwords (change them after the
-- first login): admin / Admin@12345, user1 / User@12345. PasswordExpiryDate NULL = no expiry.
-- =====================================================================================

-- Administrator: matches whatever company profile.dat names.
INSERT INTO [User] (UserId, [Password], Salt, UserName, CompanyName, Email, PasswordExpiryDate,
       PasswordChangeDate, UserType, LastLoginTime, BadLoginCount, Status, RowStatus, CreatedDate, CreatedBy)
VALUES ('admin', 'da06ad0ce19c25d22d886de383c14cb63ccd62f6d207f3ff6c0158e1ecb64a59', 'TIee9O9KLv8=',
        'Administrator', 'Demo Company Sdn Bhd', 'admin@example.com', NULL,
        '2025-01-01 00:00:00', 'Administrator', NULL, 0, 'Yes', 'A', '2025-01-01 00:00:00', 'System');

-- Normal user of the seeded company (CompanyName must equal profile.dat's, case-sensitively),
-- with every module, JomPAY and DuitNow permission.
INSERT INTO [User] (UserId, [Password], Salt, UserName, CompanyName, Email, PasswordExpiryDate,
       PasswordChangeDate, UserType, LastLoginTime, BadLoginCount, Status, RowStatus, CreatedDate, CreatedBy)
VALUES ('user1', '3671577f788b6f61aab4391541c4b234dcb4688095716daab1d3c0ec42acf59c', 'uLAuOi+vouU=',
        'Demo User', 'Demo Company Sdn Bhd', 'user1@example.com', NULL,
        '2025-01-01 00:00:00', 'User', NULL, 0, 'Yes', 'A', '2025-01-01 00:00:00', 'System');
INSERT INTO [UserModulePermission] (UserId, PermissionString, RowStatus, CreatedDate, CreatedBy)
VALUES ('user1', 'JompayLogin=True,DuitNowLogin=True,', 'A', '2025-01-01 00:00:00', 'System');
INSERT INTO [UserPermission] (UserId, PermissionString, RowStatus, CreatedDate, CreatedBy)
VALUES ('user1', 'ExportFile=True,TransactionLimit=True,BeneficiaryAdd=True,BeneficiaryEdit=True,BeneficiaryDelete=True,',
        'A', '2025-01-01 00:00:00', 'System');
INSERT INTO [UserRPPPermission] (UserId, PermissionString, RowStatus, CreatedDate, CreatedBy)
VALUES ('user1', 'DuitNowTransferAdd=True,DuitNowTransferEdit=True,DuitNowTransferDelete=True,ConsentAdd=True,ConsentEdit=True,ConsentDelete=True,AutoDebitAdd=True,AutoDebitEdit=True,AutoDebitDelete=True,DuitNowExportFile=True,',
        'A', '2025-01-01 00:00:00', 'System');

-- The company profile named by profile.dat. EncryptExportFile off (no GPG key needed).
INSERT INTO [CompanyProfile] (CompanyName, AccountNumber, BankTransferLimit, PayType, EncryptExportFile,
       ApplicantEmail, IsDefault, RowStatus, CreatedDate, CreatedBy, BusinessRegNo)
VALUES ('Demo Company Sdn Bhd', '8001234567', 500000, 'Normal', 0,
        'payments@example.com', 1, 'A', '2025-01-01 00:00:00', 'System', '123456-A');

-- AppSettings (CommonHelper.LoadAppOptions, frmAutodebitReport). Booleans as "True"/"False".
INSERT INTO [Parameter] (GroupName, KeyName, [Value], SortIndex, Comment, RowStatus, CreatedDate, CreatedBy) VALUES
 ('AppSettings', 'PasswordExpiryDays', '90', 1, 'Days before a new password expires', 'A', '2025-01-01 00:00:00', 'System'),
 ('AppSettings', 'SystemPaymentLimit', '1000000', 2, 'Largest JomPAY payment amount', 'A', '2025-01-01 00:00:00', 'System'),
 ('AppSettings', 'RptStdHeader', 'True', 3, 'Report: standard header', 'A', '2025-01-01 00:00:00', 'System'),
 ('AppSettings', 'RptShowApplicantEmail', 'True', 4, 'Report: show the applicant e-mail', 'A', '2025-01-01 00:00:00', 'System'),
 ('AppSettings', 'RptStdFooter', 'True', 5, 'Report: standard footer', 'A', '2025-01-01 00:00:00', 'System'),
 ('AppSettings', 'RptCustomFooterFlag', 'False', 6, 'Report: custom footer', 'A', '2025-01-01 00:00:00', 'System'),
 ('AppSettings', 'RptCustomFooterText', '', 7, 'Report: custom footer text', 'A', '2025-01-01 00:00:00', 'System'),
 ('AppSettings', 'RptTotalAsWords', 'False', 8, 'Report: total in words', 'A', '2025-01-01 00:00:00', 'System'),
 ('AppSettings', 'RptCompanyLogoFile', '', 9, 'Report: company logo image file', 'A', '2025-01-01 00:00:00', 'System');

-- Countries of issuance offered by the DuitNow screens (read-only for the code).
INSERT INTO [CountryIssuance] (CountryTwoCode, CountryName, CountryThreeCode, CountryNumCode, CountryPhoneCode, UsableForTransaction) VALUES
 ('MY', 'Malaysia', 'MYS', 458, '60', 1),
 ('SG', 'Singapore', 'SGP', 702, '65', 1),
 ('ID', 'Indonesia', 'IDN', 360, '62', 1),
 ('TH', 'Thailand', 'THA', 764, '66', 1),
 ('BN', 'Brunei Darussalam', 'BRN', 96, '673', 1),
 ('PH', 'Philippines', 'PHL', 608, '63', 1);
