// Stand-in for the CAD host's data-model API: AssetPropertyList, an asset property holding a list of properties.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Visual
{
    public class AssetPropertyList : AssetProperty
    {
        private readonly List<AssetProperty> m_items;

        public AssetPropertyList(string name, IList<AssetProperty> items) : base(name, AssetPropertyType.List) => m_items = new List<AssetProperty>(items);

        public IList<AssetProperty> GetValue() => new List<AssetProperty>(m_items);
    }
}
