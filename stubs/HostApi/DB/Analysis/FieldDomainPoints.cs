// Stand-in for the CAD host's data-model API: FieldDomainPoints, the base of an analysis primitive's domain points.
namespace Autodesk.Revit.DB.Analysis
{
    public abstract class FieldDomainPoints
    {
        public abstract int Count { get; }
    }
}
