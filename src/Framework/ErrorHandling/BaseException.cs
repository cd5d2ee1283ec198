/*
 * Turns an error code and its arguments into a message of the form "[code] text", and keeps the
 * code so callers can read it.
 */
using System;
using System.Globalization;

namespace BrariVan.Framework.ErrorHandling
{
    /// <summary>Base of every exception a component throws; it carries an error code.</summary>
    public class BaseException : Exception
    {
        /// <summary>
        /// Copies the inner exception's message; ErrorCode stays null on this path.
        /// </summary>
        public BaseException(Exception innerException)
            : base(innerException == null ? null : innerException.Message, innerException)
        {
        }

        public BaseException(ErrorCode errorCode, params object[] args)
            : base(FormatMessage(errorCode, args))
        {
            ErrorCode = errorCode;
        }

        public BaseException(Exception innerException, ErrorCode errorCode, params object[] args)
            : base(FormatMessage(errorCode, args), innerException)
        {
            ErrorCode = errorCode;
        }

        public ErrorCode ErrorCode { get; private set; }

        private static string FormatMessage(ErrorCode errorCode, object[] args)
        {
            if (errorCode == null)
            {
                // A null code gives a null message, so Exception falls back to its default text.
                return null;
            }
            string text = errorCode.MessageFormat;
            // With no arguments the template is used unformatted, so any {0} slots stay in the
            // text.
            if (args != null && args.Length > 0)
            {
                text = string.Format(CultureInfo.InvariantCulture, errorCode.MessageFormat, args);
            }
            return string.Format(CultureInfo.InvariantCulture, "[{0}] {1}", errorCode.Code, text);
        }
    }
}
