using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BrariVan.Core.BOM.Inventory
{
    /// <summary>
    /// An audit's property values arranged by category (the component definition's name), then by
    /// item (the value's group), then by property (the definition's description). The items hold
    /// the same PropertyValue objects as the audit, so an edit through the snapshot edits them.
    /// </summary>
    public class PropertySnapShot : IEnumerable<PropertyCategory>
    {
        private readonly List<PropertyCategory> _categories;

        public PropertySnapShot(IEnumerable<PropertyValue> values)
        {
            _categories = values
                .Where(value => value.AssetPropertyDefinition != null && value.AssetPropertyDefinition.ComponentDefinition != null)
                .GroupBy(value => value.AssetPropertyDefinition.ComponentDefinition.Name)
                .Select(category => new PropertyCategory(category.Key, category
                    .GroupBy(value => value.GroupId ?? 0)
                    .Select(item => new PropertyCategoryItem(item.Key, item))))
                .ToList();
        }

        /// <summary>The category of that name, or null.</summary>
        public PropertyCategory this[string categoryName]
        {
            get { return _categories.FirstOrDefault(category => category.Name == categoryName); }
        }

        public IEnumerator<PropertyCategory> GetEnumerator()
        {
            return _categories.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class PropertyCategory : IEnumerable<PropertyCategoryItem>
    {
        private readonly List<PropertyCategoryItem> _items;

        internal PropertyCategory(string name, IEnumerable<PropertyCategoryItem> items)
        {
            Name = name;
            _items = items.ToList();
        }

        public string Name { get; private set; }

        public IEnumerator<PropertyCategoryItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>One item of a category: the values of one group, by property description.</summary>
    public class PropertyCategoryItem
    {
        private readonly List<PropertyValue> _values;

        internal PropertyCategoryItem(int group, IEnumerable<PropertyValue> values)
        {
            Group = group;
            _values = values.ToList();
        }

        public int Group { get; private set; }

        /// <summary>The value of the property with that description, or null.</summary>
        public PropertyValue this[string description]
        {
            get { return _values.FirstOrDefault(value => value.AssetPropertyDefinition.Description == description); }
        }

        public PropertyValue this[Properties property]
        {
            get { return this[property.ToString()]; }
        }

        public bool ContainsProperty(Properties property)
        {
            return this[property] != null;
        }
    }
}
