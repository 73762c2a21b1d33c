// Stand-in for the CAD host's data-model API: AssetPropertyDoubleArray3d, an asset property holding 3 numbers (a colour or a vector).
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Visual
{
    public class AssetPropertyDoubleArray3d : AssetProperty
    {
        private readonly List<double> m_values;

        public AssetPropertyDoubleArray3d(string name, IList<double> values) : base(name, AssetPropertyType.Double3) => m_values = new List<double>(values);

        public IList<double> GetValueAsDoubles() => new List<double>(m_values);
    }
}
