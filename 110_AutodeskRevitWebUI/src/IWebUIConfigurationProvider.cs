/*
 * Declares a contract for supplying a base URI as a string.
 */
namespace Autodesk.Revit.WebUI;

public interface IWebUIConfigurationProvider
{
    string GetBaseUri();
}
