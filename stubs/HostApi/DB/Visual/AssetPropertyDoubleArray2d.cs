// Stand-in for the CAD host's data-model API: AssetPropertyDoubleArray2d, an asset property holding two numbers.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Visual
{
    public class AssetPropertyDoubleArray2d : AssetProperty
    {
        public AssetPropertyDoubleArray2d(string name, double u, double v) : base(name, AssetPropertyType.Double2) => Value = new List<double> { u, v };

        public IList<double> Value { get; }
    }
}
