using System.Collections.Generic;

namespace BrariVan.Core.BOM.Administration
{
    /// <summary>A user assets are associated with (TIUSER).</summary>
    public class User
    {
        public int Id { get; set; }
        public string FullName { get; set; }
        public LocationInfo Location { get; set; }
        public DepartmentInfo Department { get; set; }
        public DepartmentNumberInfo DepartmentNumber { get; set; }
    }

    /// <summary>A user as a list shows it; equal when the ids are.</summary>
    public class UserInfo
    {
        public UserInfo(int id, string fullName)
        {
            Id = id;
            FullName = fullName;
        }

        public int Id { get; private set; }
        public string FullName { get; private set; }

        public override bool Equals(object obj)
        {
            UserInfo other = obj as UserInfo;
            return other != null && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id;
        }
    }

    public class UserInfoCollection : List<UserInfo>
    {
        /// <summary>The entry that stands for "no user".</summary>
        public object GetNullRepresentation()
        {
            return new UserInfo(0, string.Empty);
        }
    }
}
