/*
 * Requests the page can make to open the associated-models and view-settings dialogs.
 */
namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface IShowDialogsWebContract
    {
        void ShowAssociatedModels();
        void ShowViewSettings();
    }
}
