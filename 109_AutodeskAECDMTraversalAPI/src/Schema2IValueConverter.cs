using Autodesk.AECDM.Schema;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using System;
using System.Collections.Generic;

namespace Autodesk.AECDM.TraversalAPI
{
    public class Schema2IValueConverter : ISchema2IValueConverter
    {
        /// <summary>
        /// Builds the root component; its type info is concrete and lists only its own typeid.
        /// </summary>
        public IComplexValue SchemaToIValue(ISchemaComponent schemaComp, IDictionary<string, IPrimitiveParameterProxy>? parameters)
        {
            if (schemaComp == null)
            {
                throw new ArgumentNullException(nameof(schemaComp));
            }

            var properties = ProcessSchemaProperties(schemaComp.GetProperties(), parameters);

            var component = new ComponentValueSingle(schemaComp.GetTypeId(),
                new PropertyTypeInfo(PolymorphismType.Concrete, new List<string> { schemaComp.GetTypeId() })
            );

            component.SetProperties(properties);

            return component;
        }

        /// <summary>
        /// Returns only properties that produced a value; absent nullable values, null strings and
        /// empty nested components are left out.
        /// </summary>
        private Dictionary<string, IValue> ProcessSchemaProperties(IEnumerable<KeyValuePair<string, SchemaProperty>> schemaProperties, IDictionary<string, IPrimitiveParameterProxy>? parameters)
        {

            var properties = new Dictionary<string, IValue>();

            foreach (var p in schemaProperties)
            {
                // Stays null when no input matches the key; a primitive property with no input
                // then makes CreateIValue throw.
                IPrimitiveParameterProxy parameter = null;

                if (parameters != null && parameters.ContainsKey(p.Key))
                {
                    parameter = parameters[p.Key];
                }
                else if (p.Value.Typeids[0] == "CategoryTypeId")
                {
                    // A category property takes its input from the "value" entry; with no
                    // parameters at all, or without that entry, this stays null.
                    parameters?.TryGetValue("value", out parameter);
                    // A category without input ends its component here: a break, so the value
                    // properties after the typeid are not built either.
                    if (string.IsNullOrEmpty(parameter?.AsValue<string>()))
                    {
                        // early break if we have a category typeid, but no input for it.
                        break;
                    }
                }

                // for nullable parameters (e.g. INullable<int>), we validate that it has a value before processing the value
                if (parameter is INullableParameter nullableParam && !nullableParam.HasValue())
                {
                    continue; // skip this property and move to the next
                }

                // skip processing any strings that are null (e.g string?)
                if (p.Value.IsPrimitive && p.Value.PrimitiveDataType == PrimitiveDataType.String && parameter?.AsValue<string>() == null)
                {
                    continue; // skip this property and move to the next
                }

                // For a non-primitive property the parameter is ignored; only the schema shape
                // decides the container built.
                var value = CreateIValue(p.Value, parameter);

                // Happy path for nested property: 
                if (value is ComponentValueSingle compValueSingle && !p.Value.IsPrimitive)
                {
                    // Nested properties read from the same flat parameter dictionary, so equal
                    // keys at different depths receive the same input.
                    var representedProperties = ProcessSchemaProperties(p.Value.Properties, parameters);

                    // Looks weird to do this check. In theory a null object should not come through this path,
                    // but instead - go through the above path and just not be processed.
                    // However, if a object has a Type - we should still create it to . E.g. a null CategoryValue is still completely valid 
                    if (representedProperties.Count > 0 || value.GetTypeid() == "CategoryValue")
                    {
                        compValueSingle.SetProperties(representedProperties);
                        properties[p.Key] = compValueSingle;
                    }
                    else
                    {
                        // Removes the key so an empty nested component leaves no entry behind.
                        properties.Remove(p.Key);
                        //This is a case where we have a nested object with no primitives. e.g. a Category with a Schedule null value
                    }
                }
                else
                {
                    properties[p.Key] = value;
                }
            }
            return properties;
        }

        /// <summary>
        /// Primitives are built from their parameter; non-primitives come back as empty containers
        /// that the caller fills.
        /// </summary>
        private static IValue CreateIValue(SchemaProperty schemaProperty, IPrimitiveParameterProxy? parameterProxy)
        {
            if (schemaProperty.IsPrimitive)
            {
                if (parameterProxy == null)
                {
                    throw new System.ArgumentNullException("Invalid PrimitiveParameter");
                }
                return ParameterValue.Create(schemaProperty, parameterProxy);
            }
            else
            {
                IValue value;
                var propertyTypeInfo = new Abstractions.PropertyTypeInfo(schemaProperty.IdType, schemaProperty.Typeids);
                switch (schemaProperty.Context)
                {
                    case CONTEXT_TYPE.CONTEXT_SINGLE:
                        // Initialize ComponentValue
                        value = new ComponentValueSingle(schemaProperty.Typeids[0], propertyTypeInfo);
                        break;
                    case CONTEXT_TYPE.CONTEXT_MAP:
                        // Initialize MapValue
                        value = new ComponentValueMap("", propertyTypeInfo);
                        break;
                    default:
                        throw new InvalidOperationException("Invalid schema property context");
                }

                return value;
            }
        }
    }
}
