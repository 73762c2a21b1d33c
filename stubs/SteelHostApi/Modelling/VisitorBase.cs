// Stand-in for the steel host's modelling API: a visitor over the steel objects (one visit method a type; the host calls the one for the object's type).
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Connection;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class VisitorBase
    {
        public virtual void visit_Plate(Plate obj)
        {
        }

        public virtual void visit_AutoConstructionObject(AutoConstructionObject obj)
        {
        }

        public virtual void visit_ExternalConElement(ExternalConElement obj)
        {
        }

        public virtual void visit_AtomicElement(AtomicElement obj)
        {
        }

        public virtual void visit_UserDefinedPoint(UserDefinedPoint obj)
        {
        }

        public virtual void visit_FoldedPlate(FoldedPlate obj)
        {
        }

        public virtual void visit_PlateFoldRelation(PlateFoldRelation obj)
        {
        }

        public virtual void visit_ScrewBoltPattern(ScrewBoltPattern obj)
        {
        }

        public virtual void visit_WeldPattern(WeldPattern obj)
        {
        }

        public virtual void visit_Connector(Connector obj)
        {
        }

        public virtual void visit_ConnectionHoleFeature(ConnectionHoleFeature obj)
        {
        }

        public virtual void visit_FeatureObject(FeatureObject obj)
        {
        }
    }
}
