-- A few DuitNow rows of the seeded company, to try the DuitNow exports and the AutoDebit report by
-- hand (the program has no entry screen for them). From the output folder:
--   sqlite3 PaymentConversionTool.db < ../../samples/duitnow_rows.sql
INSERT INTO [RPPPayment] (CompanyName, PaymentToType, AccountNumber, BankCode, BankName, Currency, Amount,
       RecipientReference, OtherPaymentInstruction, BeneficialEmail, CategoryPurpose, CategorySubPurpose,
       RowStatus, CreatedDate, CreatedBy)
VALUES ('Demo Company Sdn Bhd', 'ACCT', '1122334455', 'MBBEMYKL', 'MALAYAN BANKING BERHAD', 'MYR', 1250.00,
        'INV-2026-031', 'March rent', 'landlord@example.com', '01', '001', 'A', '2026-03-01 09:00:00', 'user1');
INSERT INTO [ConsentRegistration] (CompanyName, ConsentSourceType, MerchantCode, ProductCode, MaxConsentAmount,
       PaymentFrequencyMode, DebitFromUser, DebtorAccountIdUser, DebitFromIdType, DebtorAccountNumber, DebtorName,
       DebtorBankAccountType, DebitingAgentBIC, CreditorName, CreditAccountType, CreditorDuitNowIdType,
       CreditorAccountNumber, EffectiveDateOfConsent, ExpiryDateOfConsent, ExpiryDateOfConsentRequest,
       AcceptableSourceOfFunds, FirstPartyPaymentValidation, ConsentId, RowStatus, CreatedDate, CreatedBy)
VALUES ('Demo Company Sdn Bhd', '01', 'M0000001', 'P001', 300.00, '04', 'ACCT', '5140123456', 'NRIC',
        '800101145555', 'ALI BIN ABU', 'SVGC', 'MBBEMYKL', 'Demo Company Sdn Bhd', 'CACC', 'BREG', '123456-A',
        '2026-04-01 00:00:00', '2027-03-31 00:00:00', '2026-03-31 00:00:00', '01', '00', 'C0001', 'A',
        '2026-03-01 09:00:00', 'user1');
INSERT INTO [AutoDebitPayment] (CompanyName, MerchantCode, ProductCode, CreditorAccountNumber, CreditorAccountType,
       Currency, Amount, CategoryPurpose, CategorySubPurpose, BeneficiaryEmail, ConsentId, PaymentFrequencyMode,
       RowStatus, CreatedDate, CreatedBy)
VALUES ('Demo Company Sdn Bhd', 'M0000001', 'P001', '8001234567', 'CACC', 'MYR', 120.50, '01', '001',
        'ali@example.com', 'C0001', '04', 'A', '2026-03-01 09:00:00', 'user1'),
       ('Demo Company Sdn Bhd', 'M0000001', 'P001', '8001234567', 'CACC', 'MYR', 79.50, '01', '001',
        'ali@example.com', 'C0002', '04', 'A', '2026-03-01 09:00:00', 'user1');
