// Stand-in for the CAD host's data-model API: Instance, an element placed by a transform.
namespace Autodesk.Revit.DB
{
    public abstract class Instance : Element
    {
        public abstract Transform GetTotalTransform();
    }
}
