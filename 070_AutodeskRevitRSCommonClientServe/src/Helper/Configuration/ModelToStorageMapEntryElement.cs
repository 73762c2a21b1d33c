/*
 * Configuration element for one model-to-storage mapping: a required ModelName, which
 * ModelToStorageMapEntriesCollection uses as the entry key, and an optional StorageName. Both
 * values are read and written through the ConfigurationElement indexer, using their attribute
 * names as keys.
 */
using System;
using System.Configuration;

namespace Autodesk.Revit.RS.Common.ClientServer.Helper.Configuration
{
    public class ModelToStorageMapEntryElement : ConfigurationElement
    {
        #region Public Properties

        [ConfigurationProperty("ModelName", IsRequired = true)]
        public string ModelName
        {
            get
            {
                // A present but empty name passes the IsRequired check at load time and is
                // rejected here on every read with a plain Exception.
                var value = (String)this["ModelName"];
                if (string.IsNullOrEmpty(value))
                    throw new Exception("ModelName can not be empty");
                else
                    return value;
            }

            set
            {
                this["ModelName"] = value;
            }
        }

        [ConfigurationProperty("StorageName", IsRequired = false)]
        public string StorageName
        {
            get
            {
                // Returned without any check, so an absent or empty storage name reaches the
                // caller unchanged.
                return (String)this["StorageName"];
            }

            set
            {
                this["StorageName"] = value;
            }
        }
        #endregion Public Properties
    }
}
