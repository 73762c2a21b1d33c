// Stand-in for the CAD host's data-model API: AssetPropertyDoubleMatrix44, an asset property holding a IList<double>.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Visual
{
    public class AssetPropertyDoubleMatrix44 : AssetProperty
    {
        public AssetPropertyDoubleMatrix44(string name, IList<double> value) : base(name, AssetPropertyType.DoubleMatrix44) => Value = value;

        public IList<double> Value { get; set; }
    }
}
