/*
 * Splits a list into consecutive chunks of a fixed size, keeping the original order.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using BRIROREN.Common.Interface;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;


namespace PaymentConversionTool.Common
{
    public static class ExportHelper
    {
        static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);

        public static List<List<T>> GetExportRecordData<T>(this List<T> reclist, int size)
        {
            // Each item's index divided by size picks its chunk: 5 items with size 2 give chunks
            // of 2, 2 and 1, and a size of 0 throws DivideByZeroException.
            return reclist.Select((x, i) => new { Index = i, Value = x })
                   .GroupBy(x => x.Index / size)
                   .Select(x => x.Select(v => v.Value).ToList())
                   .ToList();
        }
    }

}
