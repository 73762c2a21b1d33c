/*
 * Chooses which views an export covers: the listed view ids, the active view, or only the part
 * visible on screen.
 */
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Tools.Interoperability;

public enum ViewExportMode
{
    [Description("Export list of views by Ids.")]
    ByViewList = 0,

    [Description("Export current active view.")]
    CurrentView = 1,

    [Description("Export visible portion of current window as user sees it on screen.")]
    VisibleRegion = 2,
}
