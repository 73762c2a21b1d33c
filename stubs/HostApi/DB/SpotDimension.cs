// Stand-in for the CAD host's data-model API: SpotDimension, a spot elevation, coordinate or station label.
namespace Autodesk.Revit.DB
{
    public class SpotDimension : Element
    {
        public ReferenceArray References { get; } = new ReferenceArray();
    }
}
