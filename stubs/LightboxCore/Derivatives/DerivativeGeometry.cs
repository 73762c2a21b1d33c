// Stands in for the association engine library: DerivativeGeometry, a model view of a derivative and its files.
using System.Collections.Generic;

namespace LightboxCore.Derivatives
{
    public class DerivativeGeometry : DerivativeItem
    {
        public List<DerivativeGeometryItem> Children { get; set; } = new List<DerivativeGeometryItem>();
    }
}
