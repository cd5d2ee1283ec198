/*
 * Holds department numbers as stored and as assets refer to them. DepartmentNumberInfo is compared
 * by its Number string alone, so separately built instances match in lookups, hash sets and the
 * empty entry that stands for no number.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrariVan.Core.BOM.Administration
{
    /// <summary>A department number (DEPARTMENTNUMBER).</summary>
    public class DepartmentNumber
    {
        public string Number { get; set; }
    }

    public class DepartmentNumberCollection : List<DepartmentNumber>
    {
    }

    /// <summary>A department number as an asset refers to it; equal when the numbers are.</summary>
    public class DepartmentNumberInfo
    {
        public DepartmentNumberInfo(string number)
        {
            Number = number;
        }

        public string Number { get; private set; }

        public override bool Equals(object obj)
        {
            DepartmentNumberInfo other = obj as DepartmentNumberInfo;
            return other != null && other.Number == Number;
        }

        public override int GetHashCode()
        {
            // A null number hashes like an empty one, yet the two are not equal.
            return (Number ?? string.Empty).GetHashCode();
        }
    }

    public class DepartmentNumberInfoCollection : List<DepartmentNumberInfo>
    {
        public DepartmentNumberInfo FindDepartmentNumberInfoByNumber(string number)
        {
            // Returns the first match, or null when none; later duplicates are never returned.
            return this.FirstOrDefault(departmentNumber => departmentNumber.Number == number);
        }

        /// <summary>The entry that stands for "no department number".</summary>
        public object GetNullRepresentation()
        {
            // A fresh instance each call, equal to any other empty-number info.
            return new DepartmentNumberInfo(string.Empty);
        }
    }
}
