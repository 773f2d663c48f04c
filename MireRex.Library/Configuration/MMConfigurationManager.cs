using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace MireRex.Library.Configuration
{
    /// <summary>
    /// Configuration manager class.
    /// Use this tool to implement a configuration file on a defined project.
    /// 
    /// The configuration file is written in XML format saved by default on the folder
    /// defined as base on the current application domain with a file named as
    /// "binary.mmcfg".
    /// 
    /// You can change default behavior like folder path and/or file name giving you
    /// the possibility of ride a custom configuration file.
    /// 
    /// Note: Every single unhandled exception is sent back to the calling code.
    /// </summary>
    public class MMConfigurationManager
    {

        #region Private vars

        /// <summary>
        /// Holds the settings read from the file plus any added by the caller; Save writes exactly
        /// this list, so replacing it through Items replaces what gets persisted.
        /// </summary>
        private List<ConfigurationItem> _items = null;
        private string _configurationFile = "binary.mmcfg";
        private bool _loaded = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// The loading process attempts to find the file provided on object construction;
        /// if no parameter is defined the loading process attempts to find the file "binary.mmcfg" on the folder
        /// defined as base for the current application domain
        /// </summary>
        public MMConfigurationManager()
        {
            // Loading comes before saving so an existing file is never overwritten; Save runs only
            // when no file was found, leaving a file with an empty root element.
            try
            {
                _items = new List<ConfigurationItem>();
                //Loads the configuration file
                RefreshConfiguration();

                //If the configuration file was not found
                //then creates a new one
                if (!_loaded)
                    Save();
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" resets the stack trace to this line, so callers see
                // failures as starting here rather than inside the load or save.
                throw ex;
            }
        }

        /// <summary>
        /// Constructor with configuration file
        /// The loading process attempts to find the file provided on object construction
        /// </summary>
        /// <param name="ConfigurationFile"></param>
        public MMConfigurationManager(string ConfigurationFile)
        {
            try
            {
                // The extension check runs before any file access, so a wrong name throws before
                // anything is read or created on disk.
                _items = new List<ConfigurationItem>();
                //Sets the configuration file name
                if (ConfigurationFile.ToLower().EndsWith(".mmcfg"))
                    _configurationFile = ConfigurationFile;
                else
                    throw new Exception(@"Invalid file extension, it must be an "".mmcfg"" file");

                //Loads the configuration file
                RefreshConfiguration();

                //If the configuration file was not found
                //then creates a new one
                if (!_loaded)
                    Save();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region Public methods

        public List<ConfigurationItem> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public string ConfigurationFile { 
            set
            {
                try
                {
                    // The check ignores case, so "App.MMCFG" passes; a null value throws
                    // NullReferenceException here instead of the extension message.
                    if (value.ToLower().EndsWith(".mmcfg"))
                        _configurationFile = value;
                    else
                        throw new Exception(@"Invalid file extension, it must be an "".mmcfg"" file");
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            get { return _configurationFile; }
        }

        public ConfigurationItem GetItem(string ItemName)
        {
            ConfigurationItem item = null;
            try
            {
                // Returns the first top-level item whose name matches exactly and
                // case-sensitively; sub-items are not searched, and null is returned when nothing
                // matches.
                item = Items.Find(delegate(ConfigurationItem item_) { return item_.Name == ItemName; });
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return item;
        }

        /// <summary>
        /// Items are appended, not replaced, so calling this a second time without clearing Items
        /// duplicates every entry already loaded.
        /// </summary>
        public void RefreshConfiguration()
        {
            string configFileFullPath = null;
            XElement xmlConfiguration = null;
            try
            {
                // The path is always relative to the application base folder; a rooted
                // ConfigurationFile makes Path.Combine ignore the base folder.
                configFileFullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile);
                if (File.Exists(configFileFullPath))
                {
                    xmlConfiguration = XElement.Load(configFileFullPath);
                    foreach (XElement item in xmlConfiguration.Elements())
                    {
                        Items.Add(RetrieveConfiguration(item));
                    }
                    // Set only when the file exists and parsed without error; a missing file
                    // leaves it false, which the constructors use to decide to create one.
                    _loaded = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Save()
        {
            string configFileFullPath = null;
            try
            {
                configFileFullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile);
                // WriteAllText replaces the whole file, so on-disk content not present in Items is
                // lost.
                File.WriteAllText(configFileFullPath, this.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public XElement ToElement()
        {
            XElement element = null;
            try
            {
                //Creates the root element
                element = new XElement("MireRexConfiguration");
                if (Items.Count > 0)
                {
                    foreach (ConfigurationItem item in Items)
                    {
                        element.Add(item.ToElement());
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return element;
        }

        public override string ToString()
        {
            string stringMMCFG = null;
            try
            {
                stringMMCFG = ToElement().ToString(SaveOptions.None);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return stringMMCFG;
        }

        #endregion

        #region Private methods

        private ConfigurationItem RetrieveConfiguration(XElement item)
        {
            ConfigurationItem configItem = null;
            try
            {
                // Every element, nested ones included, must carry a "name" attribute; without it
                // Attribute returns null and .Value throws NullReferenceException.
                configItem = new ConfigurationItem() { Name = item.Attribute("name").Value };
                // An element with children is read as a group and any "value" attribute on it is
                // ignored; only leaf elements keep a value.
                if (item.HasElements)
                {
                    foreach (XElement item_ in item.Elements())
                    {
                        configItem.SubItem.Add(RetrieveConfiguration(item_));
                    }
                }
                else
                {
                    if (item.Attribute("value") != null)
                        configItem.Value = item.Attribute("value").Value;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return configItem;
        }

        #endregion
    }

}
