/*
 * Bundles three values in one mutable object: a schema as raw JSON text, a Revit local parameter
 * type id, and a LocalParameterDef.
 */
using Autodesk.AECDM.ParameterServiceClient.Abstractions;

namespace Autodesk.AECDM.Revit.Utils
{
    public class ParameterRegistrationInfo
    {
        public string SchemaRawJsonString { get; set; }
        public string RevitLocalParamTypeId { get; set; }
        public LocalParameterDef LocalParameterDef { get; set; }
        /// <summary>
        /// Stores each argument unchanged, so null or empty values are kept as given.
        /// </summary>
        public ParameterRegistrationInfo(string schemaRawJsonString, string revitLocalParamTypeId, LocalParameterDef localParameterDef)
        {
            SchemaRawJsonString = schemaRawJsonString;
            RevitLocalParamTypeId = revitLocalParamTypeId;
            LocalParameterDef = localParameterDef;
        }
    }
}
