/*
 * Element kind that carries an element reference and a list of properties, both reached through
 * its "components" object.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.ExtendedProperties.Model
{
    public sealed class ExtendedPropertiesElement : IElement
    {
        internal static readonly string SchemaIdStem = "autodesk.aec_externalPropertiesElement-1.";

        public sealed override string SchemaId {
            // Always reports the stem plus "0.0"; a value given at init goes to the base property
            // and is not returned here.
            get => SchemaIdStem + "0.0";
            init => base.SchemaId = value;
        }

        public override void AcceptVisitor(IElementVisitor visitor) => visitor.Visit(this);

        [JsonProperty("components")]
        internal ExtendedPropertiesElementComponents Components { get; init; } = new();

        /// <summary>
        /// Shortcuts into Components so callers need not walk the nested JSON structure.
        /// </summary>
        public IElementReference ElementReference => Components.ElementReference;

        public List<Property> Properties => Components.Properties;
    }
}
