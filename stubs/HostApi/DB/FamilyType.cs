// Stand-in for the CAD host's data-model API: FamilyType, one type of a family: a value per family parameter.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FamilyType : APIObject
    {
        internal readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        internal FamilyType(string name) => Name = name;

        public string Name { get; }

        public bool HasValue(FamilyParameter parameter) => m_values.ContainsKey(parameter.Definition.Name);

        public string AsString(FamilyParameter parameter) => m_values.TryGetValue(parameter.Definition.Name, out object v) ? v as string : null;

        public double? AsDouble(FamilyParameter parameter) => m_values.TryGetValue(parameter.Definition.Name, out object v) && v is double d ? d : (double?)null;

        public int? AsInteger(FamilyParameter parameter) => m_values.TryGetValue(parameter.Definition.Name, out object v) && v is int i ? i : (int?)null;

        /// <summary>Every value, by parameter name (the stand-in's way to read a family type).</summary>
        public IReadOnlyDictionary<string, object> Values => m_values;
    }
}
