using System;
using System.Collections.Generic;

namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Result of a data call: Success, a Message that stays null unless something set it, the
    /// returned Data and, after an exception, the detailed Errors.
    /// </summary>
    public class ApiResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
        public string[] Errors { get; set; }

        /// <summary>
        /// One entry per exception in the InnerException chain, outermost first, each as the
        /// exception type and its message.
        /// </summary>
        public static List<string> GetDetailedErrorMessage(Exception ex)
        {
            List<string> list = new List<string>();
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                list.Add(string.Format("{0}: {1}", e.GetType().Name, e.Message));
            }
            return list;
        }
    }
}
