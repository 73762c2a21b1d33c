using System.Collections.Generic;

namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// A scene element (material, texture, light, camera ...): a type and parameters in order; a
    /// name may repeat (a list of links).
    /// </summary>
    public class SPDElement
    {
        private List<KeyValuePair<string, SPDParameterValue>> m_parameters = new List<KeyValuePair<string, SPDParameterValue>>();

        public SPDElement(string uniqueName)
        {
            UniqueName = uniqueName;
        }

        public string Type { get; set; } = string.Empty;
        public string UniqueName { get; set; }
        public string PresetName { get; set; } = string.Empty;

        public IList<KeyValuePair<string, SPDParameterValue>> Parameters { get { return m_parameters; } }

        public void addParameter(string name, SPDParameterValue value)
        {
            m_parameters.Add(new KeyValuePair<string, SPDParameterValue>(name, value));
        }

        /// <summary>The first value under the name, or null.</summary>
        public SPDParameterValue getParameter(string name)
        {
            return m_parameters.Find(p => p.Key == name).Value;
        }

        public void removeParameter(string name)
        {
            m_parameters.RemoveAll(p => p.Key == name);
        }

        /// <summary>Takes the other element's type, preset and parameters; the name stays.</summary>
        public void CopyFrom(SPDElement other)
        {
            Type = other.Type;
            PresetName = other.PresetName;
            m_parameters = new List<KeyValuePair<string, SPDParameterValue>>(other.m_parameters);
        }
    }
}
