/*
 * Declares the security error codes and the exception that carries one of them.
 */
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.Security
{
    public class SecurityErrorCode : ErrorCode
    {
        /// <summary>
        /// With the arguments ("admin", AddAsset) the message becomes "[5001] The technician admin
        /// is not granted the operation AddAsset."
        /// </summary>
        public static readonly SecurityErrorCode OperationNotGranted = new SecurityErrorCode(5001, "The technician {0} is not granted the operation {1}.");
        public static readonly SecurityErrorCode UnknownLogin = new SecurityErrorCode(5002, "No technician has the login {0}.");

        /// <summary>
        /// Protected, so codes come only from these fields or from subclasses.
        /// </summary>
        protected SecurityErrorCode(int code, string messageFormat)
            : base(code, messageFormat)
        {
        }
    }

    /// <summary>The caller may not do what it asked.</summary>
    public class SecurityException : BaseException
    {
        public SecurityException(ErrorCode errorCode, params object[] args)
            : base(errorCode, args)
        {
        }
    }
}
