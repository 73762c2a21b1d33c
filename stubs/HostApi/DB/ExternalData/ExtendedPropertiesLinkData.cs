// Stand-in for the CAD host's data-model API: ExtendedPropertiesLinkData, what a linked dataset gives the model: schemas, bindings, values.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExternalData
{
    public class ExtendedPropertiesLinkData
    {
        private readonly Dictionary<ForgeTypeId, ExtendedPropertiesBindings> m_schemas = new Dictionary<ForgeTypeId, ExtendedPropertiesBindings>();
        private readonly Dictionary<LinkElementId, ExtendedPropertiesLinkValues> m_values = new Dictionary<LinkElementId, ExtendedPropertiesLinkValues>();

        public string ContainerName { get; set; } = "";

        public string Region { get; set; } = "";

        /// <summary>A name shown to users: not blank, at most 255 characters, none of the characters names may not hold.</summary>
        public static bool IsValidContainerName(string name) =>
            !string.IsNullOrWhiteSpace(name) && name.Length <= 255 && name.IndexOfAny("\\:{}[]|;<>?`~".ToCharArray()) < 0;

        public void AddParameterSchemaWithBindings(ForgeTypeId schemaId, ExtendedPropertiesBindings bindings) => m_schemas[schemaId] = bindings;

        public void AddValues(LinkElementId elementId, ExtendedPropertiesLinkValues values) => m_values[elementId] = values;

        public IReadOnlyDictionary<ForgeTypeId, ExtendedPropertiesBindings> GetParameterSchemas() => m_schemas;

        public IReadOnlyDictionary<LinkElementId, ExtendedPropertiesLinkValues> GetValues() => m_values;
    }
}
