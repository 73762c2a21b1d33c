// Stand-in for the CAD host's data-model API: OpenOptions.
namespace Autodesk.Revit.DB
{
    public class OpenOptions : APIObject
    {
        public DetachFromCentralOption DetachFromCentralOption { get; set; }
    }
}
