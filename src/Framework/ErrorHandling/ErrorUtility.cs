/*
 * Walks an exception and its InnerException chain into one text report, outermost exception first.
 */
using System;
using System.Text;

namespace BrariVan.Framework.ErrorHandling
{
    public static class ErrorUtility
    {
        /// <summary>The exception and each inner exception: type, message and stack trace.</summary>
        public static string GetExceptionReport(Exception exception)
        {
            // A null exception gives an empty report.
            StringBuilder report = new StringBuilder();
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                // The separator goes only between entries, never before the first one.
                if (report.Length > 0)
                {
                    report.AppendLine("--- Inner exception ---");
                }
                report.AppendLine(current.GetType().FullName + ": " + current.Message);
                // An exception that was never thrown has no stack trace, so that line is left out.
                if (current.StackTrace != null)
                {
                    report.AppendLine(current.StackTrace);
                }
            }
            return report.ToString();
        }
    }
}
