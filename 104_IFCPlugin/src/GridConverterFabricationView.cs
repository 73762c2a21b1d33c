using Autodesk.AdvanceSteel.Modelling;
using IFC2X3;

namespace IFCPlugin
{
    /// <summary>
    /// Converter for GridAxes in the Fabrication View 
    /// </summary>
    /// <seealso cref="IFCPlugin.GridConverter" />
    class GridConverterFabricationView : GridConverter
    {
        public GridConverterFabricationView(Grid obj) : base(obj)
        {
        }

        /// <summary>
        /// Create new Grid
        /// </summary>
        /// <returns>the Ifc Grid representation</returns>
        protected override IfcProduct CreateIfcProduct()
        {
            // This is the same as the coordination view; only the view type differs.
            return new IfcGrid();
        }

        /// <summary>
        /// Nothing to add for Grid object
        /// </summary>
        /// <param name="ifcElem">The ifc element.</param>
        protected override void AddProperties(IfcProduct ifcElem)
        {
            // Not implemeted. The grid seems, there is no property for this object in IFC schema.
        }
    }
}
