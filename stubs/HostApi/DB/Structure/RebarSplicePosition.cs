// Stand-in for the CAD host's data-model API: RebarSplicePosition, where a splice lies between two bars.
namespace Autodesk.Revit.DB.Structure
{
    public enum RebarSplicePosition
    {
        End1 = 0,
        Middle = 1,
        End2 = 2,
        Overlap,
        Centered,
        Stagger,
        DisplacedStagger,
        TwoBarsInSplice,
        Near_End,
        Far_End,
    }
}
