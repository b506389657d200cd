using System;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Logging calls used throughout the program; methodName names the calling method.
    /// </summary>
    public interface ILogger
    {
        void EnterMethod(string methodName);
        void LogDebug(string message, string methodName);
        void LogInfo(string message, string methodName);
        void LogWarning(string message, string methodName);
        void LogError(string message, string methodName);
        void LogException(Exception ex, string methodName);
    }
}
