/*
 * Coordination-view plate converter: every plate becomes an IfcPlate named after its role, with
 * description "-", the context owner history and a GlobalId from ContextIFC, and receives only the
 * inherited common plate properties.
 */
using Autodesk.AdvanceSteel.Modelling;
using IFC2X3;

namespace IFCPlugin
{
    class PlateConverterCoordinationView : PlateConverter
    {
        public PlateConverterCoordinationView(Plate asPlate) : base(asPlate)
        {

        }

        protected override IfcProduct CreateIfcProduct()
        {
            IfcElement plateCoordinationView = null;
            Plate asPlate = ASObject as Plate;

            IfcRootElementFactory<IfcPlate> rootFactoryPlate = new IfcRootElementFactory<IfcPlate>();
            plateCoordinationView = rootFactoryPlate.MakeElement(asPlate.Role, "-", ContextIFC.Instance.GetIfcGloballyUniqueId(asPlate));

            return plateCoordinationView;
        }
    }
}
