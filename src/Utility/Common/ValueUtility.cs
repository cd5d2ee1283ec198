/*
 * Each check either returns or throws. Only IsNotEmptyOrNullString returns a result, and the
 * string assertion is built on it.
 */
using System;

namespace BrariVan.Utility.Common
{
    /// <summary>
    /// Argument checks shared by the components. A failed check throws the matching
    /// System.Argument exception naming the argument.
    /// </summary>
    public static class ValueUtility
    {
        public static void AssertNotNullObject(string name, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        public static void AssertNotEmptyOrNullString(string name, string value)
        {
            if (!IsNotEmptyOrNullString(value))
            {
                throw new ArgumentException("Value must not be null or empty.", name);
            }
        }

        /// <summary>
        /// Both bounds are inclusive: with minimum 1 and maximum 5, the values 1 and 5 pass and 6
        /// throws. The exception always names the parameter "value", and its message is formatted
        /// with the current culture.
        /// </summary>
        public static void AssertValueIsInRange(int value, int minimum, int maximum)
        {
            if (value < minimum || value > maximum)
            {
                throw new ArgumentOutOfRangeException(nameof(value), value, string.Format("Value must be between {0} and {1}.", minimum, maximum));
            }
        }

        public static bool IsNotEmptyOrNullString(string value)
        {
            return !string.IsNullOrEmpty(value);
        }
    }
}
