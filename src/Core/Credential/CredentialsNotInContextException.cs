/*
 * The exception raised for credential errors. It passes the error code and its format arguments to
 * BaseException unchanged.
 */
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.Credential
{
    public class CredentialsNotInContextException : BaseException
    {
        public CredentialsNotInContextException(ErrorCode errorCode, params object[] args)
            : base(errorCode, args)
        {
        }
    }
}
