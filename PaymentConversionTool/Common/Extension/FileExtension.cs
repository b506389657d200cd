/*
 * Takes the last segment of a path, e.g. C:\in\pay.csv gives pay.csv; null or empty input gives
 * null.
 */
using System.IO;

namespace PaymentConversionTool.Common.Extension
{
    public static class FileExtension
    {
        public static string GetFileName(this string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return null;
            else
                return Path.GetFileName(filePath);
        }
    }
}
