using Autodesk.AdvanceSteel.Modelling;
using IFC2X3;

namespace IFCPlugin
{
    /// <summary>
    /// Converter for GridAxes in the Coordination View
    /// </summary>
    /// <seealso cref="IFCPlugin.GridConverter" />
    class GridConverterCoordinationView : GridConverter
    {
        /// <summary>
        /// Only the product type is given here; the conversion itself is inherited from the base
        /// grid converter.
        /// </summary>
        public GridConverterCoordinationView(Grid obj) : base(obj)
        {
        }

        /// <summary>
        /// Create new Grid
        /// </summary>
        /// <returns>Ifc Grid representation</returns>
        protected override IfcProduct CreateIfcProduct()
        {
            // This product is not used by the inherited Convert, which builds its own grid.
            return new IfcGrid();
        }
    }
}
