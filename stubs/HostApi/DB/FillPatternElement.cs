// Stand-in for the CAD host's data-model API: FillPatternElement, a fill pattern stored in a document (solid when IsSolidFill is set).
namespace Autodesk.Revit.DB
{
    public class FillPatternElement : Element
    {
        public bool IsSolidFill { get; set; }

        public FillPattern GetFillPattern() => new FillPattern { Name = Name, IsSolidFill = IsSolidFill };
    }
}
