using System.Collections.Generic;

namespace BrariVan.Core.BOM.Administration
{
    /// <summary>A location (LOCATION).</summary>
    public class Location
    {
        public string Name { get; set; }
    }

    public class LocationCollection : List<Location>
    {
    }

    /// <summary>A location as an asset refers to it; equal when the names are.</summary>
    public class LocationInfo
    {
        public LocationInfo(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public override bool Equals(object obj)
        {
            LocationInfo other = obj as LocationInfo;
            return other != null && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return (Name ?? string.Empty).GetHashCode();
        }
    }

    public class LocationInfoCollection : List<LocationInfo>
    {
        /// <summary>The entry that stands for "no location".</summary>
        public object GetNullRepresentation()
        {
            return new LocationInfo(string.Empty);
        }
    }
}
