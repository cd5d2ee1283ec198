using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrariVan.Core.BOM.Inventory
{
    public enum AuditDataStorage
    {
        ValuesOnly,
        ValuesPlusFiles
    }

    /// <summary>
    /// One audit of an asset (WORKSTATION_AUDIT_HISTORY). The property snapshot is built from the
    /// property values when first asked for and then kept, so it shows the values as they were
    /// before any edit.
    /// </summary>
    public class Audit
    {
        private PropertyValueCollection _propertyValues;
        private PropertySnapShot _propertySnapShot;

        public Audit()
        {
            EditedPropertyValues = new PropertyValueCollection();
        }

        public int Id { get; set; }

        public Asset Asset { get; set; }

        public DateTime AuditDate { get; set; }

        public AuditDataStorage AuditDataType { get; set; }

        /// <summary>1 when the audit is licensed (AUDIT_LICENSE).</summary>
        public int License { get; set; }

        /// <summary>Null until loaded.</summary>
        public PropertyValueCollection PropertyValues
        {
            get { return _propertyValues; }
            set
            {
                _propertyValues = value;
                _propertySnapShot = null;
            }
        }

        /// <summary>Null while the property values are not loaded.</summary>
        public PropertySnapShot PropertySnapShot
        {
            get
            {
                if (_propertySnapShot == null && _propertyValues != null)
                {
                    _propertySnapShot = new PropertySnapShot(_propertyValues);
                }
                return _propertySnapShot;
            }
        }

        /// <summary>Values retrieved for editing, kept so that repeated edits share one instance.</summary>
        public PropertyValueCollection EditedPropertyValues { get; private set; }
    }

    public class AuditCollection : List<Audit>
    {
        public Audit AddNew()
        {
            Audit audit = new Audit();
            Add(audit);
            return audit;
        }

        public void ApplySort(string propertyName, ListSortDirection direction)
        {
            SortUtility.Sort(this, propertyName, direction);
        }
    }
}
