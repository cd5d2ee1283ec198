/*
 * Groups user-defined field lists by field type, keeping one list per key.
 */
using System.Collections.Generic;

namespace BrariVan.Core.BOM.Inventory
{
    public class UserDefinedFieldDictionary : Dictionary<UserDefinedFieldType, UserDefinedFieldCollection>
    {
    }
}
