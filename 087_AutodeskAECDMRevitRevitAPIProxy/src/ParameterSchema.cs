using System;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    /// <summary>
    /// ASR schema of a Reivt parameter. User can use this instance to get detail info of a Revit parameter.
    /// </summary>
    internal class ParameterSchema : IParameterSchema
    {
        private readonly JObject _jsonSchema;
        private readonly IDefinitionProxy _definitionProxy;

        /// <summary>
        /// Create a <see cref="ParameterSchema"/> instance with a ASR json schema string.
        /// </summary>
        /// <param name="schema">A ASR json schema string.</param>
        /// <param name="definitionProxy">Definition related to the parameter</param>
        public ParameterSchema(string schema, IDefinitionProxy definitionProxy)
        {
            // A null or empty schema leaves _jsonSchema and TypeId null, so the name, description,
            // raw string and category properties return null, ParameterIsReadOnly returns false
            // and ParameterUniqueId returns empty.
            if (!string.IsNullOrEmpty(schema))
            {
                // Parse throws on malformed JSON, so a bad schema string fails construction rather
                // than yielding a half-filled instance.
                _jsonSchema = JObject.Parse(schema);
                // TypeId is read once here; the other schema properties query _jsonSchema on every
                // access.
                TypeId = _jsonSchema["typeid"]?.ToString();
            }
            _definitionProxy = definitionProxy;
        }

        /// <summary>
        /// Get the raw ASR json schema string of the parameter.
        /// </summary>
        public string ParameterRawJsonString => _jsonSchema?.ToString();

        /// <summary>
        /// Get parameter name from the schema.
        /// </summary>
        public string ParameterName => _jsonSchema?.SelectToken("$.constants[?(@.id=='name')].value")?.ToString();

        /// <summary>
        /// Get parameter description from the schema.
        /// </summary>
        public string ParameterDescription => _jsonSchema?.SelectToken("$.constants[?(@.id=='description')].value")?.ToString();

        /// <summary>
        /// Get parameter readonly flag from the schema.
        /// </summary>
        public bool ParameterIsReadOnly => _jsonSchema?.SelectToken("$.constants[?(@.id=='readOnly')].value")?.Value<bool>() ?? false;

        /// <summary>
        /// Get parameter type id from the schema.
        /// </summary>
        public string TypeId { get; }

        /// <summary>
        /// Get parameter spec id from the schema.
        /// </summary>
        public string ParameterSpecId => _definitionProxy.GetDataTypeId();

        /// <summary>
        /// Get unique id (guid) of the paramter.
        /// For example, for parameter with type id:
        /// "revit.global:parameters.aec:_B396C0303C797B4B8C5F9D01B3E986401-0000652e", the unique id is "B396C0303C797B4B8C5F9D01B3E986401".
        /// </summary>
        public string ParameterUniqueId
        {
            get
            {
                if (_jsonSchema != null && !string.IsNullOrEmpty(TypeId))
                {
                    // If the type id is like:
                    //   "revit.global:parameters.aec:_B396C0303C797B4B8C5F9D01B3E986401-0000652e"
                    // The guid in between ':' and '-' is the unique id of the parameter.
                    var i = TypeId.LastIndexOf(':');
                    // The unique id must end before the last '-', so "a:_X-1" yields "_X"
                    // including the leading underscore, as in the example above.
                    var j = TypeId.LastIndexOf('-');
                    // j - i > 1 rejects a '-' placed before the last ':' and an empty segment,
                    // such as "a:-1".
                    if (i >= 0 && j >= 0 && j - i > 1)
                    {
                        return TypeId.Substring(i + 1, j - i - 1);
                    }
                }

                // Empty rather than null when no schema, no type id or no ':'/'-' pair is found.
                return string.Empty;
            }
        }

        /// <summary>
        /// If this parameter is local or not.
        /// </summary>
        /// <returns>If this parameter is local or not.</returns>
        public bool IsLocalParameter()
        {
            // Throws NullReferenceException when the schema was null or empty or had no "typeid",
            // because TypeId is then null.
            return TypeId.StartsWith("revit.local.");
        }

        /// <summary>
        /// If this parameter is shared or not.
        /// </summary>
        /// <returns>If this parameter is shared or not.</returns>
        public bool IsSharedParameter()
        {
            return TypeId.StartsWith("parameters.");
        }

        /// <summary>
        /// Get parameter category type id from the schema.
        /// </summary>
        public string ParameterCategoryTypeId => _jsonSchema?.SelectToken("$.constants[?(@.id=='spec')].typedValue.typedValue.category.typeid")?.ToString();

        /// <summary>
        /// Get the parameter type.
        /// </summary>
        public string ParameterType
        {
            get
            {
                // Local (custom) parameter.
                if (IsLocalParameter())
                {
                    // For "revit.local.X:rest" this returns "X"; a local type id without ':' makes
                    // IndexOf return -1 and Substring throw.
                    return TypeId.Substring(0, TypeId.IndexOf(":")).Substring("revit.local.".Length);
                }

                // Shared parameter.
                if (IsSharedParameter())
                {
                    // Null marks shared parameters and empty marks built-in ones, so callers must
                    // tell null and empty apart.
                    return null;
                }

                //Built-in parameters.
                return string.Empty;
            }
        }
    }
}
