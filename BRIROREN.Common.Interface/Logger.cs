/*
 * Formats each entry as one timestamped line with level, calling type and method, then sends it to
 * the trace listeners and the shared log file. Every public method funnels into Write with a fixed
 * level tag. The lock is static, so all Logger instances in the process take turns appending to
 * the one file.
 */
using System;
using System.IO;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Writes each entry to System.Diagnostics.Trace and appends it to PaymentConversionTool.log
    /// beside the program. It is called inside catch blocks, so it never throws: a failed write
    /// is dropped.
    /// </summary>
    public class Logger : ILogger
    {
        private static readonly object fileLock = new object();
        private static readonly string logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PaymentConversionTool.log");
        private readonly string typeName;

        public Logger(Type type)
        {
            // A null type gives an empty name, so its lines read ".method" instead of throwing
            // here.
            typeName = type == null ? "" : type.FullName;
        }

        public void EnterMethod(string methodName)
        {
            Write("DEBUG", "Enter", methodName);
        }

        public void LogDebug(string message, string methodName)
        {
            Write("DEBUG", message, methodName);
        }

        public void LogInfo(string message, string methodName)
        {
            Write("INFO", message, methodName);
        }

        public void LogWarning(string message, string methodName)
        {
            Write("WARN", message, methodName);
        }

        public void LogError(string message, string methodName)
        {
            Write("ERROR", message, methodName);
        }

        public void LogException(Exception ex, string methodName)
        {
            Write("ERROR", ex == null ? "" : ex.ToString(), methodName);
        }

        private void Write(string level, string message, string methodName)
        {
            try
            {
                // The timestamp is local time to the millisecond; a null message or method name
                // prints as empty text.
                string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}.{3} - {4}", DateTime.Now, level, typeName, methodName, message);
                System.Diagnostics.Trace.WriteLine(line);
                lock (fileLock)
                {
                    // AppendAllText creates the file if it is absent and opens and closes it on
                    // each line, so no handle stays open between entries.
                    File.AppendAllText(logFile, line + Environment.NewLine);
                }
            }
            catch (Exception)
            {
                // Logging must not break the caller.
            }
        }
    }
}
