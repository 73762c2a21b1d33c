// Stand-in for the CAD host's data-model API: RevitLinkOperations, the callbacks a server gives for model links.
namespace Autodesk.Revit.DB
{
    public class RevitLinkOperations : CADLinkOperations
    {
        public IGetLocalPathForOpenCallback LocalPathForOpenCallback { get; private set; }

        public void SetGetLocalPathForOpenCallback(IGetLocalPathForOpenCallback callback) => LocalPathForOpenCallback = callback;
    }
}
