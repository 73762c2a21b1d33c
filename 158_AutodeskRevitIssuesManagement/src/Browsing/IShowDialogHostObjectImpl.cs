/*
 * Opens the help dialog, optionally at a given help id, and the about, view-settings and
 * associated-models dialogs.
 */
namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface IShowDialogHostObjectImpl
    {
        void ShowHelp(string? helpId = null);
        void ShowAbout();
        void ShowViewSettings();
        void ShowAssociatedModels();
    }
}
