/*
 * Holds one autodebit payment row with its consent details, print, export and import audit fields
 * and row audit fields, and defines how such rows are read from a CSV file. Reading with
 * AutodebitImportMap fills only the merchant, product, creditor, currency, amount, purpose and
 * consent id columns, matched by header name. Every other property keeps the value the Autodebit
 * constructor gives it, so callers must fill the import, audit and debtor details afterwards.
 */
using CsvHelper.Configuration;
using System;
using System.Globalization;

namespace BRIROREN.Common.Interface
{
    public class Autodebit
    {
        public int Id { get; set; }
        public string CompanyName { get; set; }
        public string MerchantCode { get; set; }
        public string ProductCode { get; set; }
        public string CreditorAccountNumber { get; set; }
        public string CreditorAccountType { get; set; }
        public string Currency { get; set; }
        public decimal? Amount { get; set; }
        public DateTime? ValueDate { get; set; }
        public string CategoryPurpose { get; set; }
        public string CategorySubPurpose { get; set; }
        public string BeneficialEmail { get; set; }

        public string ConsentId { get; set; }
        public string DebtorName { get; set; }
        public string DebitFromIdType { get; set; }
        public string DebtorAccountNumber { get; set; }
        public string Ref1 { get; set; }
        public string Ref2 { get; set; }
        public string PaymentFrequencyMode { get; set; }
        public DateTime? EffectiveDateOfConsent { get; set; }
        public DateTime? ExpiryDateOfConsent { get; set; }
        public DateTime? ExpiryDateOfConsentRequest { get; set; }
        public decimal? MaxConsentAmount { get; set; }

        public DateTime? PrintDate { get; set; }
        public string PrintBy { get; set; }
        public string ExportFilename { get; set; }
        public DateTime? ExportFileDate { get; set; }
        public string ExportBy { get; set; }
        public string ImportFilename { get; set; }
        public DateTime? ImportFileDate { get; set; }
        public string ImportBy { get; set; }

        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdatedBy { get; set; }

        public string PayType { get; set; }
        public bool Import { get; set; }
        public string ImportStatus { get; set; }

        /// <summary>
        /// Gives each new row an active status and non-null consent fields. The debtor, reference
        /// and frequency strings start empty, MaxConsentAmount starts at 0 and the three consent
        /// dates start at the current local time, so a CSV read that ignores these columns still
        /// yields usable values.
        /// </summary>
        public Autodebit()
        {
            RowStatus = PaymentConversionTool.Globals.RowStatusActive;
            DebtorName = "";
            DebitFromIdType = "";
            DebtorAccountNumber = "";
            Ref1 = "";
            Ref2 = "";
            PaymentFrequencyMode = "";
            MaxConsentAmount = 0;
            EffectiveDateOfConsent = DateTime.Now;
            ExpiryDateOfConsent = DateTime.Now;
            ExpiryDateOfConsentRequest = DateTime.Now;
            ConsentId = "";
        }
    }

    public sealed class AutodebitImportMap : ClassMap<Autodebit>
    {
        public AutodebitImportMap()
        {
            // AutoMap first builds an entry for every public property. The Map calls below then
            // override those entries and the Ignore calls drop the rest from reading, so exactly
            // nine columns are expected in the file.
            AutoMap(CultureInfo.InvariantCulture);
            Map(m => m.MerchantCode).Name("MerchantCode");
            Map(m => m.ProductCode).Name("ProductCode");
            // The file's merchant account columns feed the creditor properties, so the CSV headers
            // here are MerchantAccountNumber and MerchantAccountType rather than the property
            // names.
            Map(m => m.CreditorAccountNumber).Name("MerchantAccountNumber");
            Map(m => m.CreditorAccountType).Name("MerchantAccountType");
            Map(m => m.Currency).Name("Currency");
            // The format string applies when Amount is written through this map and gives two
            // decimal places, for example 12.5 becomes 12.50.
            Map(m => m.Amount).Name("Amount").TypeConverterOption.Format("0.#0");
            Map(m => m.CategoryPurpose).Name("CategoryPurpose");
            Map(m => m.CategorySubPurpose).Name("CategorySubPurpose");
            Map(m => m.ConsentId).Name("ConsentId");

            // not use
            Map(m => m.Id).Ignore();
            Map(m => m.CompanyName).Ignore();
            Map(m => m.DebtorName).Ignore();
            Map(m => m.DebitFromIdType).Ignore();
            Map(m => m.DebtorAccountNumber).Ignore();
            Map(m => m.Ref1).Ignore();
            Map(m => m.Ref2).Ignore();
            Map(m => m.PaymentFrequencyMode).Ignore();
            Map(m => m.EffectiveDateOfConsent).Ignore();
            Map(m => m.ExpiryDateOfConsent).Ignore();
            Map(m => m.ExpiryDateOfConsentRequest).Ignore();
            Map(m => m.MaxConsentAmount).Ignore();
            Map(m => m.PrintDate).Ignore();
            Map(m => m.PrintBy).Ignore();
            Map(m => m.ExportFilename).Ignore();
            Map(m => m.ExportFileDate).Ignore();
            Map(m => m.ExportBy).Ignore();
            Map(m => m.ImportFilename).Ignore();
            Map(m => m.ImportFileDate).Ignore();
            Map(m => m.ImportBy).Ignore();
            Map(m => m.RowStatus).Ignore();
            Map(m => m.CreatedDate).Ignore();
            Map(m => m.CreatedBy).Ignore();
            Map(m => m.UpdatedDate).Ignore();
            Map(m => m.UpdatedBy).Ignore();
            Map(m => m.PayType).Ignore();
            Map(m => m.Import).Ignore();
            Map(m => m.ImportStatus).Ignore();
            // ValueDate and BeneficialEmail are also left out of reading, so they stay null after
            // an import until the caller sets them.
            Map(m => m.ValueDate).Ignore();
            Map(m => m.BeneficialEmail).Ignore();
        }
    }
}
