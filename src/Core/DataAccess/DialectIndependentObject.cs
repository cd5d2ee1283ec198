using System;
using System.Globalization;

namespace BrariVan.Core.DataAccess
{
    /// <summary>A value read from the database, converted to a .NET type whatever the provider's type.</summary>
    public class DialectIndependentObject
    {
        private readonly object _value;

        public DialectIndependentObject(object value)
        {
            _value = value;
        }

        public static explicit operator int(DialectIndependentObject value)
        {
            return Convert.ToInt32(value._value, CultureInfo.InvariantCulture);
        }
    }
}
