using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BrariVan.Core.BOM.SystemHealth;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Localization;

namespace BrariVan.Core.SystemHealth
{
    /// <summary>The properties of a health item; ToString gives "key=value" pairs.</summary>
    public class HealthItemPropertyCollection : Dictionary<string, string>
    {
        internal HealthItemPropertyCollection(IDictionary<string, string> properties)
            : base(properties)
        {
        }

        public override string ToString()
        {
            return string.Join(", ", this.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    /// <summary>
    /// Evaluates one system-health item. A subclass works out the status on a session; this base
    /// reads the item's properties and builds the healthy or unhealthy status.
    /// </summary>
    public abstract class HealthItemManager
    {
        private readonly HealthItemDescriptor _descriptor;

        protected HealthItemManager(HealthItemDescriptor descriptor)
        {
            _descriptor = descriptor;
            Properties = new HealthItemPropertyCollection(descriptor.Properties);
        }

        public string Name
        {
            get { return _descriptor.Name; }
        }

        public HealthItemPropertyCollection Properties { get; private set; }

        /// <summary>Evaluates the item on a connected session.</summary>
        public HealthStatus EvaluateStatus(DBSession dbSession)
        {
            return EvaluateStatusCore(dbSession);
        }

        /// <summary>The metadata id of the item's display name.</summary>
        protected abstract int? NameUIFieldId { get; }

        protected abstract HealthStatus EvaluateStatusCore(DBSession dbSession);

        protected abstract LocalizedStringWithNoSubstitutions GetHealthyStatusDescription();

        protected abstract LocalizedStringWithNoSubstitutions GetUnhealthyStatusDescription();

        /// <summary>The property converted to T, or the default when the item has no such property.</summary>
        protected T GetProperty<T>(string key, T defaultValue)
        {
            string value;
            if (!Properties.TryGetValue(key, out value) || string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        protected HealthStatus BuildHealthyStatus(LocalizedString details)
        {
            return new HealthStatus(true, GetHealthyStatusDescription(), details);
        }

        protected HealthStatus BuildUnhealthyStatus(LocalizedString details)
        {
            return new HealthStatus(false, GetUnhealthyStatusDescription(), details);
        }
    }
}
