/*
 * Defines the error codes of the credentials area as shared static instances, each pairing a
 * numeric code with a message format.
 */
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.Credential
{
    public class CredentialsErrorCode : ErrorCode
    {
        /// <summary>
        /// Created once and shared, so every thread that reports this condition uses the same
        /// instance.
        /// </summary>
        public static readonly CredentialsErrorCode NoCredentialsInContext = new CredentialsErrorCode(2001, "No credentials are in context for this thread.");

        /// <summary>
        /// Protected, so new codes can only be declared inside this class or a subclass.
        /// </summary>
        protected CredentialsErrorCode(int code, string messageFormat)
            : base(code, messageFormat)
        {
        }
    }
}
