/*
 * Reads and writes delimited files through CsvHelper with a caller-supplied class map, and builds
 * file-open dialogs for choosing inputs. The readers and the writer use invariant culture, so
 * numbers and dates are handled the same on any machine locale. Write failures are logged and
 * reported as false, while read failures propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using BRIROREN.Common.Interface;

namespace PaymentConversionTool.Common
{
    public static class ImportHelper
    {
        static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// Returns the dialog unshown; the caller shows it and disposes it.
        /// </summary>
        public static OpenFileDialog OpenCSVFile(string title)
        {
            var dialog = new OpenFileDialog();
            dialog.Filter = "CSV files | *.csv";
            dialog.Title = title;
            return dialog;
        }

        public static OpenFileDialog OpenTXTFile(string title)
        {
            var dialog = new OpenFileDialog();
            dialog.Filter = "TXT files | *.txt";
            dialog.Title = title;
            return dialog;
        }

        public static OpenFileDialog OpenCSVOrTXTFile(string title)
        {
            var dialog = new OpenFileDialog();
            dialog.Filter = "CSV files | *.csv | TXT files | *.txt";
            dialog.Title = title;
            return dialog;
        }


        /// <summary>
        /// Returns null rather than an empty list when the file has no rows, since the loop then
        /// never runs.
        /// </summary>
        public static List<T> GetCSVRecords<T,TMap>(string filePath, bool hasHeader = true, string delimiter = ",") where T : class where TMap : ClassMap<T>
        {
            List<T> recs = null;

            // With MissingFieldFound null, rows shorter than the map don't throw; absent fields
            // take default values.
            var cfg = new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                Delimiter = delimiter,
                HasHeaderRecord = hasHeader,
                MissingFieldFound = null,
            };

            using(var reader = new StreamReader(filePath))
            using(var csv = new CsvReader(reader, cfg))
            {
                csv.Context.RegisterClassMap<TMap>();

                // Read takes the first row: with a header ReadHeader consumes it, without one it is
                // the first record. GetRecords then reads all remaining rows, so the loop body
                // runs at most once.
                while (csv.Read())
                {
                    var header = hasHeader && csv.ReadHeader();
                    // Without a header, the first data row is already read, so it is converted
                    // here before GetRecords moves on to the following rows.
                    recs = hasHeader ? new List<T>() : new List<T> { csv.GetRecord<T>() };
                    recs.AddRange(csv.GetRecords<T>());
                }
            }
            return recs;
        }

        /// <summary>
        /// Reads a pipe-delimited file without a header, returning all mapped rows or an empty list
        /// rather than null.
        /// </summary>
        public static List<T> GetMerchantCSVRecords<T, TMap>(string filePath) where T : class where TMap : ClassMap<T>
        {
            List<T> recs = null;

            var cfg = new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                Delimiter = "|",
                HasHeaderRecord = false,
                MissingFieldFound = null,
                ShouldSkipRecord = row =>
                {
                    // Rows whose first field begins with 01 or Rec Tp are dropped before mapping,
                    // e.g. 01|... is skipped while 02|... is read.
                    if (row.Record[0].StartsWith("01"))
                        return true;
                    else if (row.Record[0].StartsWith("Rec Tp"))
                        return true;
                    else
                        return false;
                },
            };


            using (StreamReader reader = new StreamReader(filePath))
            using (var csv = new CsvReader(reader, cfg))
            {
                csv.Context.RegisterClassMap<TMap>();
                recs = csv.GetRecords<T>().ToList<T>();
            }
            return recs;
        }


        /// <summary>
        /// Creates the target file or overwrites an existing one.
        /// </summary>
        public static bool WriteCSVRecords<T, TMap>(List<T> records, string filePath, bool hasHeader = true, string delimiter = ",") where T : class where TMap : ClassMap<T>
        {
            var cfg = new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                Delimiter = delimiter,
                HasHeaderRecord = hasHeader,
                MissingFieldFound = null,
            };

            try
            {
                // Disposing the writer flushes buffered output inside the try, so a failure while
                // flushing is also caught and yields false.
                using (var writer = new StreamWriter(filePath))
                using (var csv = new CsvWriter(writer, cfg))
                {
                    csv.Context.RegisterClassMap<TMap>();
                    csv.WriteRecords(records);
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Logs under the name of the running method, WriteCSVRecords.
                logger.LogException(ex, MethodBase.GetCurrentMethod().Name);
                return false;

            }
        }
    }
    
}
