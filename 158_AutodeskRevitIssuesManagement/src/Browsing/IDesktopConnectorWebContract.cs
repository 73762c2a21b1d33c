/*
 * Tells the web page whether the desktop connector is available.
 */
namespace Autodesk.Revit.Issues.Management.Browsing;

public interface IDesktopConnectorWebContract
{
    bool IsDesktopConnectorAvailable { get;  }
}
