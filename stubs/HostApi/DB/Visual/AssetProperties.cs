// Stand-in for the CAD host's data-model API: AssetProperties, an ordered set of asset properties.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Visual
{
    public class AssetProperties : AssetProperty
    {
        private readonly List<AssetProperty> m_properties = new List<AssetProperty>();

        public AssetProperties(string name, AssetPropertyType type) : base(name, type)
        {
        }

        public int Size => m_properties.Count;

        public AssetProperty Get(int index) => m_properties[index];

        public AssetProperty FindByName(string name) => m_properties.Find(p => p.Name == name);

        public void Add(AssetProperty property) => m_properties.Add(property);
    }
}
