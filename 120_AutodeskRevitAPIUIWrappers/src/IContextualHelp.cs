/*
 * A contextual help entry that can be opened with Launch.
 */
namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IContextualHelp : IRevitAdapter
    {
        void Launch();
    }
}
