using System.Collections.Generic;
using System.Reflection;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.Revit.RevitAPIProxy.Data;
using Autodesk.AECDM.Schema.SchemaRepository;
using Autodesk.Revit.DB;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    /// <summary>
    /// Utility class for Revit parameter & schema related processes.
    /// </summary>
    public class ParameterUtilProxy : IParameterUtilProxy
    {
        /// <summary>
        /// Revit document.
        /// </summary>
        private Autodesk.Revit.DB.Document _document { get; }

        /// <summary>
        /// Custom parameter schemas for export.
        /// </summary>
        public HashSet<RevitCustomParameterSchema> CustomParameterSchemas { get; }

        /// <summary>
        /// Mapping from original type id in Rvt file (KEY) to ASR type id (VALUE).
        /// (A.K.A exported type id for custom parameters)
        /// For update some Rvt files which are exported by ASR before.
        /// </summary>
        public Dictionary<string, string> TypeIdInRevitToASRTypeId { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Additional builtin parameter ids that will be exported from Revit.
        /// </summary>
        private readonly List<BuiltInParameter> AdditionalBuiltinParameterIds = new List<BuiltInParameter>
        {
            (BuiltInParameter)(-1002050),
            (BuiltInParameter)(-1002051),
            (BuiltInParameter)(-1002052),
            (BuiltInParameter)(-1013200),
            (BuiltInParameter)(-1013201),
            (BuiltInParameter)(-1133603),
            (BuiltInParameter)(-1133601)
        };

        /// <summary>
        /// Create ParameterUtils of a ParameterElement
        /// </summary>
        /// <param name="document">Revit document</param>
        /// <param name="customParamSchemas">Custom paramter schemas.</param>
        public ParameterUtilProxy(Document document, HashSet<RevitCustomParameterSchema> customParamSchemas)
        {
            _document = document;
            CustomParameterSchemas = customParamSchemas;
        }

        /// <summary>
        /// Get parameter schema via a Revit definition.
        /// </summary>
        /// <param name="definitionProxy">Revit definition proxy.</param>
        /// <returns>Parameter json schema string.</returns>
        public IParameterSchema GetParameterSchema(IDefinitionProxy definitionProxy)
        {
            // The schema comes from a non-public static method found by reflection; when it is
            // absent this returns null instead of throwing.
            MethodInfo methodInfo = typeof(ParameterUtils).GetMethod("GetParameterSchema", BindingFlags.NonPublic | BindingFlags.Static);
            if (methodInfo != null)
            {
                // The cast assumes an internal definition; any other IDefinitionProxy makes this a
                // null dereference.
                long id = (definitionProxy as IInternalDefinitionProxy).GetId();
                // A null result from the invoked method would throw on ToString.
                return new ParameterSchema(methodInfo.Invoke(null, new object[] { new ElementId(id), _document }).ToString(), definitionProxy);
            }
            return null;
        }

        /// <summary>
        /// Get special builtin parameter schemas. ()
        /// </summary>
        /// <param name="revitVersion">Revit document</param>
        /// <returns>Map of type id (KEY) to parameter name (VALUE).</returns>
        public Dictionary<string, string> GetSpecialBuiltInParameterSchemaV2(System.Version revitVersion)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            // Versions up to 26 share one table, and 28 reuses the 27 table; any later major
            // version gets an empty map.
            if (revitVersion.Major <= 26)
            {
                // The shared static dictionary is returned, not a copy, so callers that edit it
                // change it for every later call.
                map = SpecialBuiltInParameterSchemaV2_R2026AndBefore.Schemas;
            }
            else if (revitVersion.Major == 27)
            {
                map = SpecialBuiltInParameterSchemaV2_R2027.Schemas;
            }
            else if (revitVersion.Major == 28)
            {
                map = SpecialBuiltInParameterSchemaV2_R2027.Schemas;
            }
            
            return map;
        }

        /// <summary>
        /// Get parameter schema name override map.
        /// The name of special builtin parameters (e.g. URL) in Revit API might be different from ASR. This function can provde override name maps from Revit to ASR.
        /// </summary>
        /// <returns>Map of original name in Revit (KEY) to ASR overriden name (VALUE).</returns>
        public Dictionary<string, string> GetParameterSchemaNameOverridesMap()
        {
            // Returns the shared static map, so changes by callers persist.
            return ParameterSchemaNameOverrides.Map;
        }

        /// <summary>
        /// Get exported parameters of a Revit element.
        /// </summary>
        /// <param name="element">Revit element.</param>
        /// <returns>Parameters to be exported from the Revit element.</returns>
        public List<IParameterProxy> GetExportedParameters(IElementProxy element)
        {
            var exportedParameters = new List<IParameterProxy>();

            // Records the ids already exported so that the additional built-ins below are not
            // added twice.
            var parameterIds = new HashSet<long>();
            foreach (var parameter in element.GetOrderedParameters())
            {
                // Parameters with no definition are skipped before IsVisible and the explicit
                // filter are consulted.
                if (parameter == null || parameter.Definition == null)
                {
                    continue;
                }

                // Filter out the hidden parameters.
                if (!parameter.IsVisible())
                {
                    continue;
                }

                // Explicitly filter out parameter types based on the expected Definition information available
                if (ExplicitlyNotExportedParameterTypes.IsExplicitlyNotExportedParameter(parameter))
                    continue;

                exportedParameters.Add(parameter);

                parameterIds.Add(parameter.GetId());
            }
            
            // For some buildin-parameters, Revit GetOrderedParameters() does not include them.
            // Add them manually.
            foreach (var id in AdditionalBuiltinParameterIds)
            {
                long paramId = (long)id;
                // These fallback parameters skip the visibility and explicit filters, and they are
                // appended after the ordered ones.
                if (!parameterIds.Contains(paramId))
                {
                    var parameter = element.GetParameter(paramId);
                    // Elements that lack one of these built-ins just leave it out.
                    if (parameter != null)
                    {
                        exportedParameters.Add(parameter);
                    }
                }
            }

            return exportedParameters;
        }
    }
}
