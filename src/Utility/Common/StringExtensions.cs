/*
 * Formats with the invariant culture, so a value such as 1.5 keeps a period as its decimal
 * separator on every machine.
 */
using System.Globalization;

namespace BrariVan.Utility.Common
{
    public static class StringExtensions
    {
        /// <summary>string.Format with the invariant culture.</summary>
        public static string FormatEx(this string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
