// Stand-in for the CAD host's data-model API: RebarShapeDrivenAccessor, the layout of a shape-driven rebar set.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarShapeDrivenAccessor : APIObject
    {
        private readonly Rebar m_rebar;

        internal RebarShapeDrivenAccessor(Rebar rebar) => m_rebar = rebar;

        public double ArrayLength
        {
            get => m_rebar.ArrayLength;
            set => m_rebar.ArrayLength = value;
        }

        public Transform GetBarPositionTransform(int barPositionIndex) => m_rebar.GetBarPositionTransform(barPositionIndex);

        public void SetLayoutAsSingle() => m_rebar.SetLayoutAsSingle();
    }
}
