// Stand-in for the model data service's interop library: AimHelper, ids of the service.
namespace RevitExtractor.Interop
{
    public static class AimHelper
    {
        /// <summary>A reference parameter's schema id gets the "reference" version 2.</summary>
        public static string OverrideReferenceParameterSchemaId(string schemaId)
        {
            int dash = schemaId?.LastIndexOf('-') ?? -1;
            return dash < 0 ? schemaId : schemaId.Substring(0, dash) + "-2.0.0";
        }

        public static string GetParameterCollectionId(string modelId) => "collection." + modelId;
    }
}
