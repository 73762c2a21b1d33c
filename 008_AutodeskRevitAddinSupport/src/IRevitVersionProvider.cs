/*
 * Exposes the Revit year as a string through one read-only property.
 */
namespace Autodesk.Revit.Addin.Support
{
    public interface IRevitVersionProvider
    {
        string RevitYear { get; }
    }
}
