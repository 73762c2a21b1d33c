/*
 * Resolves a binding's "objectFilter" JSON into a concrete filter by schema id prefix, keeping
 * UnsupportedObjectFilter when nothing matches or conversion yields null. The two concrete filters
 * expose their schema ids as static members, so those ids describe the kind rather than the
 * object. Only the category filter carries data, a list of category strings.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Autodesk.ExtendedProperties.Model
{
    internal class ObjectFilter : PolymorphicShim
    {
        protected sealed override void OnDeserializedImpl()
        {
            // The first matching prefix wins; the two stems differ early, so at most one can
            // match.
            if (SchemaId.StartsWith(ObjectFilterRevitCategories.SchemaIdStem))
            {
                SetFromObject<ObjectFilterRevitCategories>();
            }
            else if (SchemaId.StartsWith(ObjectFilterAllModelElements.SchemaIdStem))
            {
                SetFromObject<ObjectFilterAllModelElements>();
            }
        }

        private void SetFromObject<T>() where T : IObjectFilter, new()
        {
            var impl = ToObject<T>(); if (impl != null) { IObjectFilter = impl; }
        }

        internal IObjectFilter IObjectFilter
        {
            get;
            set;
        } = new UnsupportedObjectFilter();
    }

    public class ObjectFilterAllModelElements : IObjectFilter
    {
        public static readonly string SchemaIdStem = "autodesk.aec.revit_objectFilterAllModelElements-1.";

        /// <summary>
        /// Static, so it always gives the stem plus "0.0" and is never read from JSON.
        /// </summary>
        public static string SchemaId => SchemaIdStem + "0.0";
    }

    public sealed class ObjectFilterRevitCategories : IObjectFilter
    {
        public static readonly string SchemaIdStem = "autodesk.aec.revit_objectFilterRevitCategories-1.";

        public static string SchemaId => SchemaIdStem + "0.0";

        [JsonProperty("revitCategories")]
        public List<string> RevitCategories { get; init; } = new();
    }
}
