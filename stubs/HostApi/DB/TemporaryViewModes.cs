// Stand-in for the CAD host's data-model API: TemporaryViewModes, a view's temporary display modes.
namespace Autodesk.Revit.DB
{
    public class TemporaryViewModes : APIObject
    {
        public bool RevealHiddenElements { get; set; }
    }
}
