using System.Collections.Generic;
using System.Linq;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>The value of one property in one audit (WORKSTATION_COMPONENTS).</summary>
    public class PropertyValue
    {
        public PropertyValue()
        {
            StickyProperties = new StickyPropertyCollection();
        }

        public PropertyValue(int id)
            : this()
        {
            Id = id;
        }

        public int Id { get; set; }
        public Asset Asset { get; set; }
        public AssetPropertyDefinition AssetPropertyDefinition { get; set; }
        public int AuditId { get; set; }
        public int? GroupId { get; set; }
        public string Value { get; set; }
        public PropertyValueSource Source { get; set; }
        public int? IsCurrent { get; set; }
        public StatusCode StatusCode { get; set; }

        /// <summary>The system asset type of the property's component definition.</summary>
        public int SystemAssetTypeId
        {
            get
            {
                return AssetPropertyDefinition == null || AssetPropertyDefinition.ComponentDefinition == null
                    ? 0 : AssetPropertyDefinition.ComponentDefinition.SystemAssetTypeId;
            }
        }

        /// <summary>The value kept for the asset whatever later audits find (WORKSTATION_STICKY_COMPONENTS).</summary>
        public StickyPropertyCollection StickyProperties { get; private set; }

        /// <summary>Makes the value sticky for its asset.</summary>
        public void StickyValue(string value)
        {
            Value = value;
            if (StickyProperties.Count == 0)
            {
                StickyProperties.Add(new StickyProperty { Asset = Asset });
            }
        }

        /// <summary>A copy; with resetIds the copy and its sticky rows are new (id 0).</summary>
        internal PropertyValue Clone(bool resetIds, bool deep)
        {
            PropertyValue copy = (PropertyValue)MemberwiseClone();
            copy.StickyProperties = new StickyPropertyCollection();
            copy.StickyProperties.AddRange(StickyProperties.Select(sticky => new StickyProperty { Asset = sticky.Asset }));
            if (resetIds)
            {
                copy.Id = 0;
                copy.AuditId = 0;
            }
            return copy;
        }
    }

    public class PropertyValueCollection : List<PropertyValue>
    {
        public PropertyValueCollection Clone(bool resetIds, bool deep)
        {
            PropertyValueCollection copy = new PropertyValueCollection();
            copy.AddRange(this.Select(value => value.Clone(resetIds, deep)));
            return copy;
        }

        /// <summary>The value with that id, or null.</summary>
        public PropertyValue Find(int id)
        {
            return this.FirstOrDefault(value => value.Id == id);
        }
    }

    public enum PropertyValueSource
    {
        Audit = 0,
        Manual = 1
    }

    public enum StatusCode
    {
        Current = 0,
        Removed = 4
    }

    /// <summary>A sticky value's hold on its asset.</summary>
    public class StickyProperty
    {
        public Asset Asset { get; set; }
    }

    public class StickyPropertyCollection : List<StickyProperty>
    {
    }
}
