/*
 * Builds the property-group component for a Revit element by filling its "properties" map in two
 * passes. The first pass adds a fixed set of special values read straight from the element. The
 * second adds each exported Revit parameter except element-id and none-typed ones. Every candidate
 * goes through the same steps: find a schema type id, parse that schema, convert it with a value
 * proxy into a component, and add it under a key derived from its type id. Each parameter has its
 * own try, so a failure is logged, recorded in export metrics as skipped for this element, and the
 * loop moves on.
 */
using System.ComponentModel.Composition;
using System.Reflection;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.DataConverter.Composer;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.RevitComponentProvider.Utility;
using Autodesk.AECDM.Schema;
using Autodesk.AECDM.TraversalAPI;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Microsoft.Extensions.Logging;

namespace Autodesk.AECDM.RevitComponentProvider.PropertyGroupComponent
{
    [RequiredComponentComposer(PropertyGroupTypeid, typeof(PropertyGroupJsonComposer))]
    [Export(typeof(IComponentProvider<IElementProxy>))]
    public class PropertyGroupComponentProvider : BaseComponentProvider<IElementProxy>
    {
        private const string PropertyGroupTypeid = "autodesk.aec:component.propertyGroup-2.0.0";
        private readonly IParameterUtilProxy _paramUtil;

        /// <summary>
        /// Both the logger and the parameter utility are required; a null for either fails
        /// construction.
        /// </summary>
        [ImportingConstructor]
        public PropertyGroupComponentProvider(IParameterUtilProxy paramUtil, ISchemaParser schemaParser, ILogger logger, IExportMetrics exportMetrics)
            : base(schemaParser, exportMetrics)
        {
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _paramUtil = paramUtil ?? throw new ArgumentNullException(nameof(paramUtil));
        }

        public override bool ApplicableTo(IElementProxy element)
        {
            return element != null;
        }

        public override ComplexSingleBase GetComponentFor(IElementProxy element)
        {
            // A missing property-group schema throws to the caller; unlike the per-parameter
            // failures below, nothing here is caught.
            var schemaComponent = SchemaParser.ParseSchema(PropertyGroupTypeid);
            if (schemaComponent is null)
            {
                throw new InvalidOperationException("Should NOT happen. Schema autodesk.aec:component.propertyGroup-2.0.0 is not found in built-in schema repository.");
            }
            
            var component = Converter.SchemaToIValue(schemaComponent) as EditableComplexSingleBase;
            var baseElement = component.GetProperty("properties") as EditableComplexMapBase;
            // When the schema yields no editable "properties" map, both passes are skipped and the
            // component is returned with no parameters.
            if (baseElement != null)
            {
                // Runs once for each of the five entries in the special-parameters map. The value
                // proxy uses the enum key to choose which element accessor to call.
                foreach (var type in SpecialParameters.SpecialParametersMap.Keys)
                {
                    try
                    {
                        var factoryId = SpecialParameters.SpecialParametersMap[type];
                        var param_schema = SchemaParser.ParseSchema(SpecialParameters.SpecialParametersMap[type]);
                        if (param_schema is null)
                        {
                            ExportMetrics.AddSkippedParameter(factoryId, "Fail to parse schema", element.GetId().ToString());
                            continue;
                        }
                        var param_component =
                        Converter.SchemaToIValue(param_schema,
                            new Dictionary<string, IPrimitiveParameterProxy>() { { "value", new SpecialParametersSchemaValue(element, type) } }) as ComplexSingleBase;
                        // A null conversion result is counted as skipped instead of being added.
                        if (param_component != null)
                        {
                            baseElement.AddElement(Util.GenerateComponentKeyForTypeidInPayloadFile(param_component.GetTypeid()), param_component);
                            ExportMetrics.CountParameter(factoryId);
                        }
                        else
                        {
                            ExportMetrics.AddSkippedParameter(SpecialParameters.SpecialParametersMap[type], "Fail to get value", element.GetId().ToString());
                        }
                    }
                    catch (Exception e)
                    {
                        // Special-parameter failures are logged as errors, while ordinary
                        // parameter failures below are logged only as warnings.
                        Logger.LogError($"Error in PropertyGroupComponentProvider: {e.Message} when handle {SpecialParameters.SpecialParametersMap[type]}.");
                        ExportMetrics.AddSkippedParameter(SpecialParameters.SpecialParametersMap[type], e.Message, element.GetId().ToString());
                    }
                }

                // Get all custom parameters except the elementId and padding parameters.
                foreach (var schemaElementParameter in _paramUtil.GetExportedParameters(element).Where(parameter => !parameter.IsElementId() && !parameter.IsNone()))
                {
                    // Initialize factoryId
                    string factoryId = "Error in parameter.GetTypeId()";
                    try
                    {
                        // The Revit type id is stored first so that a failure in the id mapping is
                        // still reported under a meaningful id. The placeholder above appears only
                        // when reading the type id itself throws.
                        factoryId = schemaElementParameter.GetTypeId();
                        var parameterIdsMapping = ParameterIdsMappingFactory.CreateParameterIdsMapping(schemaElementParameter, _paramUtil, RevitAPIVersion);

                        // Transform Revit parameter id to Autodesk.AECDM parameter id for identify the ReferenceGroup, PropertyGroup and Parameter.
                        if (parameterIdsMapping?.ForgeParameterSchemaId is null)
                        {
                            ExportMetrics.AddSkippedParameter(factoryId, "Fail to override type id", element.GetId().ToString());
                            continue;
                        }
                        // From here on, metrics and log lines use the mapped schema id rather than
                        // the Revit type id.
                        factoryId = parameterIdsMapping.ForgeParameterSchemaId;

                        // Parse the schema for override type
                        var param_schema = SchemaParser.ParseSchema(factoryId);
                        if (param_schema is null)
                        {
                            ExportMetrics.AddSkippedParameter(factoryId, "Fail to parse schema", element.GetId().ToString());
                            continue;
                        }

                        // Export the specified parameter to Schema structure.
                        var parameterProxy = new PropertyGroupSchemaValue(schemaElementParameter, factoryId, SchemaParser);

                        // Reading the value through the proxy is what sets its ValidationResult.
                        // If the converter never reads it, the result stays at its initial valid
                        // state.
                        var param_component =
                        Converter.SchemaToIValue(param_schema,
                            new Dictionary<string, IPrimitiveParameterProxy>() { { "value", parameterProxy } }
                        ) as ComplexSingleBase;

                        // PropertyGroupSchemaValue combines unit conversion and schema validation, we need to check the validity after the unit conversion.
                        if (!parameterProxy.ValidationResult.IsValid)
                        {
                            // An invalid value is skipped with the validator's message even when a
                            // component was built. That is why this check runs before the null
                            // test.
                            ExportMetrics.AddSkippedParameter(factoryId, parameterProxy.ValidationResult.Message, element.GetId().ToString());
                            continue;
                        }
                        if (param_component != null)
                        {
                            // The key is derived from the component's type id, so each added
                            // parameter is keyed by its schema type.
                            baseElement.AddElement(Util.GenerateComponentKeyForTypeidInPayloadFile(param_component.GetTypeid()), param_component);
                            ExportMetrics.CountParameter(factoryId);
                        }
                        else
                        {
                            ExportMetrics.AddSkippedParameter(factoryId, "Fail to get value.", element.GetId().ToString());
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogWarning($"Warning in PropertyGroupComponentProvider: {e.Message} when handle {factoryId} in element {element.GetId()}.");
                        ExportMetrics.AddSkippedParameter(factoryId, e.Message, element.GetId().ToString());
                    }
                }
            }

            // Returned even when every parameter was skipped; the property-group composer then
            // emits null for the empty map.
            return component;
        }

        public override string GetTypeId()
        {
            return PropertyGroupTypeid;
        }

        public static string TypeId => PropertyGroupTypeid;
    }
}
