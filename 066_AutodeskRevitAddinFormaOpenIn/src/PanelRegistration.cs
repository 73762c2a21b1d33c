/*
 * Holds one web panel's fixed settings (GUID, title, command id, URI builder), along with the pane
 * id, panel and command binding that are assigned after construction, and resolves the URI the
 * panel should load.
 */
using Autodesk.Revit.Addin.FormaOpenIn.Commands;
using Autodesk.Revit.Addin.FormaOpenIn.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using Autodesk.Revit.WebUI;
using Autodesk.Revit.WebUI.Oui;

using System;
using System.Threading.Tasks;

namespace Autodesk.Revit.Addin.FormaOpenIn;

public class PanelRegistration
{
    public enum PanelType
    {
        FormaConnected,
        ContextualData
    }

    public PanelRegistration(Guid panelGuid, string title, OuiUriBuilder ouiBuilder, string commandId)
    {
        PanelGuid = panelGuid;
        Title = title;
        CommandId = commandId;
        OuiBuilder = ouiBuilder;
    }

    /// <summary>
    /// Left unset by the constructor, like Panel and CommandBinding below, so callers must assign
    /// these before use.
    /// </summary>
    public DockablePaneId PaneId { get; set; }

    public FormaConnected Panel { get; set; }
    public FormaConnectedCommandBinding CommandBinding { get; set; }
    public OuiUriBuilder OuiBuilder { get; }
    public string CommandId { get; }
    public string Title { get; }
    public Guid PanelGuid { get; }

    public async Task<string> GetUriAsync(Autodesk.Revit.ApplicationServices.Application application)
    {
        // Specialized builders return their own URI directly and skip the cloud-configured lookup.
        if (OuiBuilder is ManageScenariosUriBuilder moBuilder)
        {
            return await moBuilder.GetManageScenariosUriAsync(application);
        }

        if (OuiBuilder is ContextualDataPanelUriBuilder cBuilder)
        {
            return await cBuilder.GetContextDataPanelUriAsync(application);
        }

        var urlTuple =
            await OuiBuilder.GetCloudConfiguredUriAsync(application);

        // Uses the cloud-configured URI (first tuple item) unless it is null or empty, then falls
        // back to the builder's local URI.
        return !string.IsNullOrEmpty(urlTuple.Item1) ? urlTuple.Item1 : OuiBuilder.GetUri(application);
    }
}
