using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>
    /// An asset (WORKSTAT): its identifier, type, user, location, department and the other fields,
    /// its audits and items. LockedBy names the technician holding the asset's lock; WasLocked
    /// tells whether the retrieval that asked for the lock got it.
    /// </summary>
    public class Asset
    {
        /// <summary>The number of user-defined text fields (TEXT1-TEXT6).</summary>
        internal const int AssetPropertyFieldCount = 6;

        public Asset()
        {
            UserDefinedFieldCollection fields = new UserDefinedFieldCollection();
            for (int i = 0; i < AssetPropertyFieldCount; i++)
            {
                fields.Add(new UserDefinedField());
            }
            UserDefinedFields[UserDefinedFieldType.AssetProperty] = fields;
            Items = new ItemCollection(this);
        }

        public int Id { get; set; }
        public string Identifier { get; set; }
        public AssetTypeInfo Type { get; set; }
        public AuditCollection Audits { get; set; } = new AuditCollection();
        public User User { get; set; }
        public LocationInfo Location { get; set; }
        public DepartmentInfo Department { get; set; }
        public DepartmentNumberInfo DepartmentNumber { get; set; }
        public NetworkInfo Network { get; set; }
        public string Description { get; set; }
        public string ModemNumber { get; set; }
        public string ModemExtension { get; set; }
        public UserDefinedFieldDictionary UserDefinedFields { get; set; } = new UserDefinedFieldDictionary();
        public ItemCollection Items { get; set; }
        public ScannedDeviceCollection ScannedDevices { get; set; } = new ScannedDeviceCollection();
        public FileAttachmentCollection FileAttachments { get; set; } = new FileAttachmentCollection();
        public AttachmentCollection Attachments { get; set; } = new AttachmentCollection();
        public string LockedBy { get; set; }
        public bool WasLocked { get; set; }
        public string CompanyAssetUniqueId { get; set; }
        public DateTime? CompanyAssetUniqueIdScanDate { get; set; }
        public object Clone(bool boolValue, bool boolValue2)
        { throw new NotImplementedException(); }
    }

    public class AssetCollection : List<Asset>
    {
        public void ApplySort(string propertyName, ListSortDirection direction)
        {
            SortUtility.Sort(this, propertyName, direction);
        }
    }

    /// <summary>An asset as a list shows it: its id, identifier and type.</summary>
    public class AssetInfo
    {
        public int Id { get; set; }
        public string Identifier { get; set; }
        public AssetTypeInfo Type { get; set; }
    }

    public class AssetInfoCollection : List<AssetInfo>
    {
    }

    /// <summary>The ids of the assets whose infos are asked for.</summary>
    public class AssetInfoIdCollection : IdCollection
    {
    }
}
