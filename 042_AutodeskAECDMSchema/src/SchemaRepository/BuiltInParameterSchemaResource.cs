/*
 * Serves built-in parameter schema JSON from an embedded resource set, using each type id as the
 * resource name. One shared instance is built lazily on the first GetInstance call, and GetKeys
 * lists the resource names found for the current culture.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

namespace Autodesk.AECDM.Schema.SchemaRepository
{
    /// <summary>
    /// Resource of built-in parameter schemas. 
    /// This version is using resx, which is equal to embedded json
    /// </summary> 
    internal class BuiltinParameterSchemaResource
    {
        private readonly ResourceManager _resourceManager;

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds the instance once, even under concurrent first
        /// calls.
        /// </summary>
        private static readonly System.Lazy<BuiltinParameterSchemaResource> lazyInstance = new System.Lazy<BuiltinParameterSchemaResource>(() => {
            return new BuiltinParameterSchemaResource();
        });
        public static BuiltinParameterSchemaResource GetInstance()
        {
           return lazyInstance.Value;
        }

        private BuiltinParameterSchemaResource()
        {
            _resourceManager = new ResourceManager("Autodesk.AECDM.Schema.Properties.revit_built-in_param_schemas", typeof(RevitSchemaRepo).Assembly);
        }

        public string GetSchema(string typeId)
        {
            return _resourceManager.GetString(typeId);
        }

        public HashSet<string> GetKeys()
        {
            var typeIds = new HashSet<string>();
            // Passing true twice loads the resource set if needed and falls back to parent
            // cultures, so a culture without its own resources uses the neutral set.
            var enumerator = _resourceManager.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, true, true).GetEnumerator();
            while (enumerator.MoveNext())
            {
                string key = enumerator.Key.ToString();
                if (!string.IsNullOrEmpty(key))
                {
                    typeIds.Add(key);
                }
            }

            return typeIds;
        }
    }
}
