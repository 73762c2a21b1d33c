/*
 * Wraps one Revit parameter so the schema converter can read it as an int, double, string or bool.
 * Each int, double or string reading is validated against the schema type id, and the outcome is
 * kept in ValidationResult for the provider to check after conversion. Strings that fail
 * validation are swapped for a fixed placeholder and marked valid, so they are exported rather
 * than skipped.
 */
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.TraversalAPI;
using Autodesk.AECDM.Schema;
using Autodesk.AECDM.Schema.SchemaRepository;

namespace Autodesk.AECDM.RevitComponentProvider.PropertyGroupComponent
{
    /// <summary>
    /// Mapping the Revit parameter value to the Schema parameter value.
    /// </summary>
    internal class PropertyGroupSchemaValue : IPrimitiveParameterProxy, INullableParameter
    {
        private const string STR_SCHEMA_PARAMETER_TOO_LARGE_TO_EXPORT = "Skipped, Data Too Large";

        private readonly IParameterProxy _revitParameterProxy;
        private readonly string _typeId;
        private readonly ISchemaParser _schemaParser;

        public int AsInteger()
        {
            var value = _revitParameterProxy.AsInteger();
            // Each read overwrites ValidationResult, so only the last value read decides validity.
            ValidationResult = _schemaParser.ValidateSchemaValue<int>(_typeId, value);

            return value;
        }

        public double AsDouble()
        {
            // Parameters whose definition is a plain number are read as stored. All others are
            // read through the storage-unit conversion before validation.
            var value = _revitParameterProxy.Definition.IsDataTypeNumber() ?
                _revitParameterProxy.AsDouble() : _revitParameterProxy.AsDoubleInForgeStorageUnit();
            ValidationResult = _schemaParser.ValidateSchemaValue<double>(_typeId, value);
            return value;
        }

        public string AsString()
        {
            if (_revitParameterProxy.IsElementId())
            {
                // This should not happen, since we filter out all ElementId parameters and handle them afterward in the reference group component.
                throw new NotSupportedException("This case should be handled by ReferenceGroupComponent.");
            }

            // Revit has max length limit for string
            var value = _revitParameterProxy.AsString();
            ValidationResult = _schemaParser.ValidateSchemaValue<string>(_typeId, value);

            // A string that fails validation is exported as the placeholder text. The flag is then
            // forced back to true, with the message kept, so the provider adds the parameter
            // instead of skipping it.
            var propertyGroupValue = ValidationResult.IsValid ? value : STR_SCHEMA_PARAMETER_TOO_LARGE_TO_EXPORT;
            ValidationResult.IsValid = true;

            return propertyGroupValue;
        }

        public bool AsBoolean()
        {
            // Any nonzero integer reads as true. This path runs no validation and leaves
            // ValidationResult as it was.
            return _revitParameterProxy.AsInteger() != 0;
        }

        public bool HasValue()
        {
            return _revitParameterProxy.HasValue();
        }
        public ValueValidationResult ValidationResult { get; private set; } = new ValueValidationResult
            { IsValid = true, Message = string.Empty };

        internal PropertyGroupSchemaValue(IParameterProxy parameterProxy, string typeId, ISchemaParser schemaParser)
        {
            _revitParameterProxy = parameterProxy ?? throw new ArgumentNullException(nameof(parameterProxy));
            _typeId = typeId;
            _schemaParser = schemaParser;
        }

        /// <summary>
        /// Reads the parameter as the type the schema asks for: int, double, string or bool.
        /// </summary>
        public T AsValue<T>()
        {
            if (typeof(T) == typeof(int)) return (T)(object)AsInteger();
            if (typeof(T) == typeof(double)) return (T)(object)AsDouble();
            if (typeof(T) == typeof(string)) return (T)(object)AsString();
            if (typeof(T) == typeof(bool)) return (T)(object)AsBoolean();
            throw new NotSupportedException($"Parameter value as {typeof(T).Name} is not supported.");
        }
    }
}
