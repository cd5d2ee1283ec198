/*
 * A user-defined field holding one string value, and a list type for several such fields.
 */
using System.Collections.Generic;

namespace BrariVan.Core.BOM.Inventory
{
    public class UserDefinedField
    {
        public string Value { get; set; }
    }

    public class UserDefinedFieldCollection : List<UserDefinedField>
    {
    }
}
