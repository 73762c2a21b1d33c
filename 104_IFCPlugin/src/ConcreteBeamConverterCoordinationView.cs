/*
 * Picks the IFC entity class for a concrete beam from its role and from its axis direction at the
 * start.
 */
using IFC2X3;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace IFCPlugin
{
    class ConcreteBeamConverterCoordinationView : BeamConverter
    {
        public ConcreteBeamConverterCoordinationView(ConcreteBeam obj) : base(obj) { }

        protected override IfcProduct CreateIfcProduct()
        {
            IfcElement ifcElem = null;
            ConcreteBeam asObj = ASObject as ConcreteBeam;

            Vector3d dir = GetBeamAxisDirectionAtStart();

            // The Foundation role is checked first, so a foundation becomes a footing whatever its
            // direction.
            if ("Foundation" == (asObj as ConstructionElement).Role)
            {
                ifcElem = new IfcFooting();
            }
            else if (dir.IsPerpendicularTo(Vector3d.kZAxis, ContextIFC.Instance.Tol))
            {
                ifcElem = new IfcBeam();
            }
            else if (dir.IsParallelTo(Vector3d.kZAxis, ContextIFC.Instance.Tol))
            {
                ifcElem = new IfcColumn();
            }
            else
            {
                ifcElem = new IfcMember();
            }
            
            return ifcElem;
        }

        protected override void AddProperties(IfcProduct ifcElem)
        {
            base.AddProperties(ifcElem);
        }
    }
}
