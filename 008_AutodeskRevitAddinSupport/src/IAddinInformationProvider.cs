/*
 * Exposes the add-in's folder and two version strings as read-only properties for injection.
 */
namespace Autodesk.Revit.Addin.Support
{
    public interface IAddinInformationProvider
    {
        string AddinFolder { get; }

        string FileVersion { get; }

        string InformationVersion { get; }
    }
}
