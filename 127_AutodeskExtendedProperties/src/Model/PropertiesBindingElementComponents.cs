using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.ExtendedProperties.Model
{
    /// <summary>
    /// Unwraps the "bindings" component so its resolved Binding list is reachable in one step.
    /// </summary>
    public sealed class PropertiesBindingElementComponents
    {
        [JsonProperty("bindings")]
        internal BindingsComponent BindingsComponent { get; init; } = new();

        public List<Binding> Bindings => BindingsComponent.Bindings;
    }
}
