// Stand-in for the CAD host's data-model API: ExtendedPropertiesLinkValues, one element's linked parameter values by schema.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExternalData
{
    public class ExtendedPropertiesLinkValues
    {
        private readonly Dictionary<ForgeTypeId, object> m_values = new Dictionary<ForgeTypeId, object>();

        public void AddValue(ForgeTypeId schemaId, long value) => m_values[schemaId] = value;

        public void AddValue(ForgeTypeId schemaId, string value) => m_values[schemaId] = value;

        public void AddValue(ForgeTypeId schemaId, double value) => m_values[schemaId] = value;

        public IReadOnlyDictionary<ForgeTypeId, object> GetValues() => m_values;
    }
}
