/*
 * Numbered message templates for data-access failures, which BaseException turns into its message
 * text.
 */
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.DataAccess
{
    public class DataAccessErrorCode : ErrorCode
    {
        /// <summary>
        /// {0} and {1} come from the exception arguments: ("Item", 5) gives "[3001] No Item with id
        /// 5 was found."
        /// </summary>
        public static readonly DataAccessErrorCode ObjectNotFound = new DataAccessErrorCode(3001, "No {0} with id {1} was found.");
        public static readonly DataAccessErrorCode EntityLockError = new DataAccessErrorCode(3002, "The {0} with id {1} could not be locked: {2} holds the lock.");
        public static readonly DataAccessErrorCode EntityUnlockError = new DataAccessErrorCode(3003, "The {0} with id {1} could not be unlocked.");
        public static readonly DataAccessErrorCode MultipleEntityUnlockError = new DataAccessErrorCode(3004, "These entities could not be unlocked: {0}");

        /// <summary>
        /// Protected, so new codes come only from these static fields or from a subclass.
        /// </summary>
        protected DataAccessErrorCode(int code, string messageFormat)
            : base(code, messageFormat)
        {
        }
    }
}
