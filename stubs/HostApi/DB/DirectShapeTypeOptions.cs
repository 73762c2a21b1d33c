// Stand-in for the CAD host's data-model API: DirectShapeTypeOptions, how a direct shape type is made.
namespace Autodesk.Revit.DB
{
    public class DirectShapeTypeOptions : APIObject
    {
        public bool AllowDuplicateNames { get; set; } = true;
    }
}
