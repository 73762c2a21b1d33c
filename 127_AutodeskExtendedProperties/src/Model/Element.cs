/*
 * Turns a deserialized element into a concrete IElement chosen by schema id prefix, using the
 * shim's leftover JSON to build it.
 */
using Newtonsoft.Json;
using System;

namespace Autodesk.ExtendedProperties.Model
{
    public sealed class Element : PolymorphicShim
    {
        protected sealed override void OnDeserializedImpl()
        {
            // Prefixes are tried in this order and the first match wins; an id matching none
            // leaves IElement as the UnsupportedElement default.
            if (SchemaId.StartsWith(ExtendedPropertiesElement.SchemaIdStem))
            {
                SetFromObject<ExtendedPropertiesElement>();
            }
            else if (SchemaId.StartsWith(PropertiesBindingElement.SchemaIdStem))
            {
                SetFromObject<PropertiesBindingElement>();
            }
            else if (SchemaId.StartsWith(ItemReferenceElement.SchemaIdStem))
            {
                SetFromObject<ItemReferenceElement>();
            }
        }

        private void SetFromObject<T>() where T : IElement, new()
        {
            // A null conversion keeps the unsupported default instead of storing null.
            var impl = ToObject<T>(); if (impl != null) { IElement = impl; }
        }

        public IElement IElement
        {
            get;
            set;
        } = new UnsupportedElement();
    }
}
