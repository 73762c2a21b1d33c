/*
 * Serializes and deserializes any type to and from strings, with optional compression.
 */
namespace Autodesk.Revit.Issues.Management.DesktopConnector.Internals;

internal interface IGenericSerializer
{
    T Deserialize<T>(string input, bool decompress);
    string Serialize<T>(T input, bool compress);
}
