/*
 * Element kind whose "components" object carries bindings; Bindings exposes them directly.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.ExtendedProperties.Model
{
    /// <summary>
    /// Opt-in means only members marked JsonProperty are read or written, so Bindings and the base
    /// SchemaId are skipped.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class PropertiesBindingElement : IElement
    {
        internal static readonly string SchemaIdStem = "autodesk.aec.acc_propertyBindingsElement-1.";

        public sealed override string SchemaId {
            // Reports the stem plus "0.0" whatever value was stored through init.
            get => SchemaIdStem + "0.0";
            init => base.SchemaId = value;
        }
        public override void AcceptVisitor(IElementVisitor visitor) => visitor.Visit(this);

        [JsonProperty("components")]
        internal PropertiesBindingElementComponents Components { get; init; } = new();

        public List<Binding> Bindings => Components.Bindings;
    }
}
