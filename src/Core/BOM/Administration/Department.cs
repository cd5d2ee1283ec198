/*
 * Models departments as plain name and number pairs. DepartmentInfo is the value-style form that
 * assets use: it compares by both fields and is found by name or number within a
 * DepartmentInfoCollection.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrariVan.Core.BOM.Administration
{
    /// <summary>A department (DEPARTMENT): a name and its department number.</summary>
    public class Department
    {
        public string Name { get; set; }
        public string Number { get; set; }
    }

    public class DepartmentCollection : List<Department>
    {
    }

    /// <summary>A department as an asset refers to it; equal when name and number are.</summary>
    public class DepartmentInfo
    {
        /// <summary>
        /// Leaves Number null. Such an entry never equals one whose number is an empty string.
        /// </summary>
        public DepartmentInfo(string name)
            : this(name, null)
        {
        }

        public DepartmentInfo(string name, string number)
        {
            Name = name;
            Number = number;
        }

        public string Name { get; private set; }
        public string Number { get; private set; }

        /// <summary>
        /// Both fields are compared with string ==, which is ordinal and case-sensitive, and two
        /// null values count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            DepartmentInfo other = obj as DepartmentInfo;
            return other != null && other.Name == Name && other.Number == Number;
        }

        /// <summary>
        /// Hashes only Name, which stays consistent with Equals because equal entries share a Name.
        /// A null Name hashes like an empty one, and Equals still tells the two apart.
        /// </summary>
        public override int GetHashCode()
        {
            return (Name ?? string.Empty).GetHashCode();
        }
    }

    public class DepartmentInfoCollection : List<DepartmentInfo>
    {
        /// <summary>
        /// Returns the first match in list order, so a duplicate name later in the list is never
        /// returned. Returns null when nothing matches.
        /// </summary>
        public DepartmentInfo FindDepartmentInfoByName(string name)
        {
            return this.FirstOrDefault(department => department.Name == name);
        }

        public DepartmentInfo FindDepartmentInfoByNumber(string number)
        {
            return this.FirstOrDefault(department => department.Number == number);
        }

        /// <summary>The entry that stands for "no department".</summary>
        public object GetNullRepresentation()
        {
            // Each call builds a new instance. It equals any other entry whose name and number are
            // both empty strings.
            return new DepartmentInfo(string.Empty, string.Empty);
        }
    }
}
