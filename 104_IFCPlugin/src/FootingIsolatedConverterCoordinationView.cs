using IFC2X3;
using Autodesk.AdvanceSteel.Modelling;

namespace IFCPlugin
{
    class FootingIsolatedConverterCoordinationView : PlateBaseConverter
    {
        public FootingIsolatedConverterCoordinationView(FootingIsolated obj) : base(obj)
        {
        }

        /// <summary>
        /// Create the specific product (wall, slab, beam...) from the Advance Steel element
        /// </summary>
        /// <returns>IfcProduct</returns>        
        protected override IfcProduct CreateIfcProduct()
        {
            IfcElement ifcElem = null;
            FootingIsolated aSteelElem = ASObject as FootingIsolated;
            // An isolated footing becomes an IfcFooting, keyed by its role, with "-" as the second
            // argument.
            IfcRootElementFactory<IfcFooting> factory = new IfcRootElementFactory<IfcFooting>();
            ifcElem = factory.MakeElement(aSteelElem.Role, "-", ContextIFC.Instance.GetIfcGloballyUniqueId(aSteelElem));
            return ifcElem;
        }

        /// <summary>
        /// Does nothing
        /// </summary>
        protected override void AddProperties(IfcProduct ifcElem)
        {
        }
    }
}
