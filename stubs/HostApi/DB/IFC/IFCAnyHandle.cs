// Stand-in for the CAD host's data-model API: IFCAnyHandle, one entity instance of an IFC file, with its attributes by name.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.IFC
{
    public class IFCAnyHandle
    {
        private readonly Dictionary<string, object> m_attributes = new Dictionary<string, object>();

        internal IFCAnyHandle(string typeName, int stepId)
        {
            TypeName = typeName;
            StepId = stepId;
        }

        /// <summary>The entity type, e.g. IfcBeam.</summary>
        public string TypeName { get; }

        /// <summary>The instance number in the file.</summary>
        public int StepId { get; }

        /// <summary>False once the instance is deleted from its file.</summary>
        public bool HasValue { get; internal set; } = true;

        /// <summary>Sets an attribute; a null value unsets it.</summary>
        public void SetAttribute(string name, object value)
        {
            if (value == null) m_attributes.Remove(name);
            else m_attributes[name] = value;
        }

        /// <summary>The attribute's value (a text, number, handle or list), or null when unset.</summary>
        public object GetAttribute(string name) => m_attributes.TryGetValue(name, out object value) ? value : null;

        public override string ToString() => "#" + StepId + "=" + TypeName;
    }
}
