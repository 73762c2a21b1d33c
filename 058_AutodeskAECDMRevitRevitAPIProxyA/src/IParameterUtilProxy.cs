using System.Collections.Generic;
using Autodesk.AECDM.Schema.SchemaRepository;

namespace Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions
{
    /// <summary>
    /// Builds parameter schemas and chooses which parameters of an element are exported.
    /// CustomParameterSchemas is populated only when metadata export is requested, so it may be
    /// empty otherwise.
    /// </summary>
    public interface IParameterUtilProxy
    {
        /// <summary>
        /// Collection of specifically defined Revit Custom Parameters.
        /// This collection is needed during export phase, and is populated only when metadata
        /// export is requested
        /// </summary>
        HashSet<RevitCustomParameterSchema> CustomParameterSchemas { get; }

        /// <summary>
        /// Map from Revit data type signature to ASR data type signature
        /// </summary>
        Dictionary<string, string> TypeIdInRevitToASRTypeId { get; }

        /// <summary>
        /// Get parameter schema from a Definition Proxy
        /// </summary>
        /// <param name="definitionProxy"></param>
        /// <returns>Param schema as <c>IParameterSchema</c></returns>
        IParameterSchema GetParameterSchema(IDefinitionProxy definitionProxy);

        /// <summary>
        /// Applicable to all supported Revit versions, create all param schema for BuiltIn parameters,
        /// to make sure ASR can't not miss any built-in parameter within the current supported Revit versions.
        /// </summary>
        Dictionary<string, string> GetSpecialBuiltInParameterSchemaV2(System.Version revitVersion);

        /// <summary>
        /// Return dictionary by Param name and value overrides.
        /// </summary>
        Dictionary<string, string> GetParameterSchemaNameOverridesMap();

        /// <summary>
        /// Get all the parameters to be exported
        /// </summary>
        List<IParameterProxy> GetExportedParameters(IElementProxy element);
    }
}
