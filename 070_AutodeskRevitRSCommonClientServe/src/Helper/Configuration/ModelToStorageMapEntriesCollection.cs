/*
 * Configuration collection of ModelToStorageMapEntry child elements, each mapping one model name
 * to a storage name and keyed by that model name.
 */
using System.Configuration;

namespace Autodesk.Revit.RS.Common.ClientServer.Helper.Configuration
{
    internal class ModelToStorageMapEntriesCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new ModelToStorageMapEntryElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // The key is read through the ModelName getter, so keying an entry with an empty model
            // name throws.
            return ((ModelToStorageMapEntryElement)element).ModelName;
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                // BasicMap means the entries appear directly as ModelToStorageMapEntry elements,
                // without add, remove or clear directives.
                return ConfigurationElementCollectionType.BasicMap;
            }
        }

        protected override string ElementName
        {
            get { return "ModelToStorageMapEntry"; }
        }
    }
}
