// Stand-in for the CAD host's data-model API: AssetPropertyDoubleArray4d, an asset property holding 4 numbers (a colour or a vector).
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Visual
{
    public class AssetPropertyDoubleArray4d : AssetProperty
    {
        private readonly List<double> m_values;

        public AssetPropertyDoubleArray4d(string name, IList<double> values) : base(name, AssetPropertyType.Double4) => m_values = new List<double>(values);

        public IList<double> GetValueAsDoubles() => new List<double>(m_values);
    }
}
