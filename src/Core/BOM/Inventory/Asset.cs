using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrariVan.Core.BOM.Administration;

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

        /// <summary>
        /// A copy of the asset with copies of its audits (without their property values), items,
        /// scanned devices, attachments and user-defined fields. With resetIds the copy, its audits
        /// and its items are new (id 0); deep is passed on to the items.
        /// </summary>
        public object Clone(bool resetIds, bool deep)
        {
            Asset copy = (Asset)MemberwiseClone();
            copy.Id = resetIds ? 0 : Id;
            copy.WasLocked = false;
            copy.Audits = new AuditCollection();
            copy.Audits.AddRange(Audits.Select(audit => new Audit
            {
                Id = resetIds ? 0 : audit.Id,
                Asset = copy,
                AuditDate = audit.AuditDate,
                AuditDataType = audit.AuditDataType,
                License = audit.License
            }));
            copy.Items = new ItemCollection(copy);
            foreach (Item item in Items)
            {
                copy.Items.Add((Item)item.Clone(resetIds, deep));
            }
            copy.ScannedDevices = new ScannedDeviceCollection();
            copy.ScannedDevices.AddRange(ScannedDevices);
            copy.FileAttachments = new FileAttachmentCollection();
            copy.FileAttachments.AddRange(FileAttachments.Select(attachment => new FileAttachment { Name = attachment.Name }));
            copy.Attachments = new AttachmentCollection();
            copy.Attachments.AddRange(Attachments.Select(attachment => new Attachment { Name = attachment.Name }));
            copy.UserDefinedFields = new UserDefinedFieldDictionary();
            foreach (KeyValuePair<UserDefinedFieldType, UserDefinedFieldCollection> fields in UserDefinedFields)
            {
                UserDefinedFieldCollection fieldCopies = new UserDefinedFieldCollection();
                fieldCopies.AddRange(fields.Value.Select(field => new UserDefinedField { Value = field.Value }));
                copy.UserDefinedFields[fields.Key] = fieldCopies;
            }
            return copy;
        }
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
