/*
 * Declares launching help for a given context identifier string.
 */
namespace Autodesk.Revit.Addin.Support.Model
{
    public interface IHelpLauncher
    {
        void Launch(string helpContextId);
    }
}
