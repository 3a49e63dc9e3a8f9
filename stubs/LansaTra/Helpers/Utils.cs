// Replacement for the maker's LansaTra.Helpers (not available here): error formatting.
using System;
using System.Text;

namespace LansaTra.Helpers
{
    public static class Utils
    {
        /// <summary>
        /// The message, then the exception's message and those of its inner exceptions, one a line.
        /// </summary>
        public static string FormatException(string message, Exception exception)
        {
            StringBuilder sb = new StringBuilder(message);
            for (Exception ex = exception; ex != null; ex = ex.InnerException)
                sb.AppendLine().Append(ex.Message);
            return sb.ToString();
        }
    }
}
