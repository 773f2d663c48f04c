/*
 * Models a tree of configuration entries, each with an optional name and value and a list of child
 * entries, and turns that tree into XML. ToElement walks SubItem recursively to build nested
 * ConfigurationItem elements, and ToString formats the result as indented XML text. GetSubItem
 * looks only one level down and matches children by exact, case-sensitive name.
 */
using System;
using System.Collections.Generic;

#region "Visual library requirements:"
using System.Xml.Linq;
#endregion

namespace MireRex.Library.Configuration
{
    public class ConfigurationItem
    {
        private string _name = null;
        private string _value = null;
        /// <summary>
        /// Child entries. The constructor creates this as an empty list, but the SubItem setter can
        /// replace it with any list, including null.
        /// </summary>
        private List<ConfigurationItem> _subItem = null;

        public ConfigurationItem()
        {
            try
            {
                _subItem = new List<ConfigurationItem>();
            }
            catch (Exception) { }
        }

        /// <summary>The name of the element</summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>The value of the element</summary>
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>Gets a sub-item by name</summary>
        /// <param name="ItemName">The name of the sub-element to find</param>
        /// <returns>A "ConfigurationItem" element</returns>
        public ConfigurationItem GetSubItem(string ItemName)
        {
            ConfigurationItem Val = null;

            try
            {
                // List.Find returns the first child whose Name equals ItemName, or null when none
                // match, so a duplicate name after the first is never returned. A null SubItem
                // makes this throw NullReferenceException.
                Val = SubItem.Find(item => item.Name == ItemName);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return Val;
        }

        /// <summary>The other configuration items classified in this item.</summary>
        public List<ConfigurationItem> SubItem
        {
            get { return _subItem; }
            set { _subItem = value; }
        }

        /// <summary>Returns true, if the items have sub-items</summary>
        public bool HasSubItems
        {
            get
            {
                bool returnValue = false;

                try
                {
                    // A null list throws here and the empty catch swallows it, so HasSubItems
                    // reports false instead of failing.
                    if (_subItem.Count > 0)
                    {
                        returnValue = true;
                    }
                }
                catch (Exception) { }

                return returnValue;
            }
        }

        /// <summary>Convert this configuration item to an xml element "System.Xml.Linq.XElement".</summary>
        /// <returns>An xml element.</returns>
        public XElement ToElement()
        {
            XElement returnValue = null;

            try
            {
                returnValue = new XElement("ConfigurationItem");

                // A null name or value just leaves out that attribute, so an item with neither
                // becomes an empty ConfigurationItem element.
                if (Name != null)
                {
                    returnValue.SetAttributeValue("name", Name);
                }

                if (Value != null)
                {
                    returnValue.SetAttributeValue("value", Value);
                }

                if (HasSubItems == true)
                {
                    foreach (ConfigurationItem item in SubItem)
                    {
                        // Each child converts itself recursively, in list order. A child that
                        // appears inside its own subtree would recurse until the stack overflows.
                        returnValue.Add(item.ToElement());
                    }
                }
            }
            catch (Exception ex) { throw ex; }

            return returnValue;
        }

        /// <summary>Convert this configuration item to an xml element string.</summary>
        /// <returns>An xml element string.</returns>
        public override string ToString()
        {
            string returnValue = null;

            try
            {
                // SaveOptions.None keeps indentation, so nested items come out on separate,
                // indented lines.
                returnValue = ToElement().ToString(SaveOptions.None);
            }
            catch (Exception ex) { throw ex; }

            return returnValue;
        }
    }
}
