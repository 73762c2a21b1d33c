/*
 * Holds the "elementRef" and "properties" components of an extended-properties element and
 * flattens them into a reference and a property list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.ExtendedProperties.Model
{
    public sealed class ExtendedPropertiesElementComponents
    {
        [JsonProperty("elementRef")]
        internal ElementReferenceComponent ElementReferenceComponent { get; init; } = new();

        [JsonProperty("properties")]
        internal PropertiesComponent PropertiesComponent { get; init; } = new();

        public IElementReference ElementReference => ElementReferenceComponent.ElementReference;

        /// <summary>
        /// The list comes from PropertyBag, which fills it during deserialization.
        /// </summary>
        public List<Property> Properties => PropertiesComponent.PropertyBag.Properties;
    }
}
