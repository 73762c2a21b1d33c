using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.TraversalAPI;
using Autodesk.AECDM.Schema;
using Autodesk.AECDM.Schema.SchemaRepository;

namespace Autodesk.AECDM.RevitComponentProvider.AlternativeIdentifiersComponent
{
    /// <summary>
    /// Mapping the Revit parameter value to the Schema parameter value.
    /// </summary>
    internal class AlternativeIdentifiersSchemaValue : IPrimitiveParameterProxy
    {
        private readonly string _elementId;

        /// <summary>
        /// The id is stored as given with no null check; the same type also carries the scope
        /// value.
        /// </summary>
        internal AlternativeIdentifiersSchemaValue(string elementId)
        {
            _elementId = elementId;
        }

        /// <summary>
        /// The id is a string value.
        /// </summary>
        public T AsValue<T>()
        {
            if (typeof(T) == typeof(string)) return (T)(object)_elementId;
            throw new NotSupportedException($"Identifier value as {typeof(T).Name} is not supported.");
        }
    }
}
