using Newtonsoft.Json;
using System;

namespace Autodesk.ExtendedProperties.Model
{
    /// <summary>
    /// Resolves a deserialized reference into a concrete IElementReference by schema id prefix;
    /// only the Revit element id prefix is recognized.
    /// </summary>
    public sealed class ElementReference : PolymorphicShim
    {
        protected sealed override void OnDeserializedImpl()
        {
            // Any other id leaves the UnsupportedElementReference default in place.
            if (SchemaId.StartsWith(RevitElementReference.SchemaIdStem))
            {
                SetFromObject<RevitElementReference>();
            }
        }

        private void SetFromObject<T>() where T : IElementReference, new()
        {
            // A null conversion leaves the default unchanged.
            var impl = ToObject<T>(); if (impl != null) { IElementReference = impl; }
        }

        public IElementReference IElementReference
        {
            get;
            set;
        } = new UnsupportedElementReference();
    }
}
