/*
 * Declares two enums that list the style kinds and update kinds for Oui metadata.
 */
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;

namespace Autodesk.Revit.WebUI.Oui.OuiMetadata
{
    public enum OuiStyleKind
    {
        Palette, Dialog, Document, Popup, Overlay, Headless
    }

    public enum OuiUpdateKind
    {
        Optional, Reload, HostRestart, None
    }
}
