/*
 * Runs one external data manager command through Revit's external-event path. Create checks the
 * request and resolves which server handles it, returning null rather than throwing when the
 * request is unusable. Execute journals the run and then runs either the built-in JSON export or
 * the server's OnCommand. After save-position, reload and scenario-reload commands it marks the
 * browser dirty, and it refreshes all views at the end. IsCommandRunning on
 * ExternalDataMgrBrowserHost.Instance is state shared with App.AppDocumentChanged, which only sets
 * IsDirty while the flag is true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AddInJournalClient;
using Autodesk.CoordinationModelUI;
using Autodesk.Revit.DB;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.UI;
using UserInterfaceUtility.Framework.APIHandlers;

namespace ExternalDataMgrUI
{
    internal class CommandHandlerWorker : IExternalEventWorker
    {
        private static readonly Guid ReloadScenarioCommandId = CoordinationModelDataProvider.ReloadScenario;
        private static readonly Guid CoordinationModelServerID = CoordinationModelDataProvider.CoordinationModelServerID;

        private readonly Document m_document;
        private readonly IExternalDataManagerServer m_server;
        private readonly ExternalDataManagerCommandId m_cmdId;
        private readonly IList<ExternalDataManagerDataItemId> m_dataIds;

        /// <summary>
        /// Private, so only Create builds instances. m_server is null when no host instance exists
        /// or the server is unknown, and Execute tolerates that through a null-conditional call.
        /// </summary>
        private CommandHandlerWorker(Document doc, Guid serverId, Guid cmdId, IList<long> rowIds)
        {
            m_document = doc;
            m_server = ExternalDataMgrBrowserHost.Instance?.GetServer(serverId);
            m_cmdId = new ExternalDataManagerCommandId(cmdId);
            // Converting row id to server item id
            m_dataIds = rowIds.Select(id => new ExternalDataManagerDataItemId(id)).ToList();
        }

        /// <summary>
        /// Returns null for an empty command id, null row ids, or an empty server id. There are two
        /// exceptions to the last rule: the scenario reload is routed to the coordination model
        /// server, and the internal export tool may run with no server. Any exception during
        /// construction is swallowed and also yields null.
        /// </summary>
        public static CommandHandlerWorker Create(Document doc, Guid serverId, Guid cmdId, IList<long> rowIds)
        {
            try
            {
                if (cmdId == Guid.Empty)
                {
                    return null;
                }
                if (rowIds == null)
                {
                    return null;
                }
                // We don't want to send built-in commands to external server,
                // because we have a post process to external server commands,
                // which has done after external commands implemented, so we just
                // leave here be an empty server ID for built-in commands implement
                var actualServerId = serverId;
                if (actualServerId == Guid.Empty && cmdId == ReloadScenarioCommandId)
                {
                    actualServerId = CoordinationModelServerID;
                }
                if (actualServerId == Guid.Empty && cmdId != ExternalDataMgrBrowserHost.InternalExportToolId)
                {
                    return null;
                }
                return new CommandHandlerWorker(doc, actualServerId, cmdId, rowIds);
            }
            catch (Exception)
            {
                // ignored
            }
            return null;
        }

        public void Execute(UIApplication uiApp)
        {
            // The journal entry names the command by looking it up on the host, and the body below
            // runs inside that journaled event.
            JournalWriter.WriteAsyncEvent("ExternalDataMgr command " + ExternalDataMgrBrowserHost.Instance?.GetCommandName(m_cmdId.Guid) + " executed", () =>
            {
                // Set before the command so DocumentChanged events raised during it only mark
                // IsDirty; cleared at the end, even when the command throws.
                ExternalDataMgrBrowserHost.Instance.IsCommandRunning = true;
                try
                {
                    if (m_cmdId.Guid == ExternalDataMgrBrowserHost.InternalExportToolId)
                    {
                        HandleFileExport();
                    }
                    else
                    {
                        // Scenario-based items are removed before the server sees them, so the
                        // server may receive fewer items than were selected.
                        m_server?.OnCommand(m_document, m_cmdId, ScenarioBasedLinkUtils.GetNonScenarioBasedItems(m_document, m_dataIds));
                    }
                    // The literal GUID is the one AddCommandIds maps to SAVE_POSITION_16. Together
                    // with Reload and the scenario reload, it leaves the browser marked dirty
                    // after the command.
                    if (m_cmdId.Guid == new Guid("4FE882D9-62B5-463B-B810-708C8B0D9BD7")
                        || m_cmdId.Guid == ExternalDataManagerCommands.BuiltInExternalDataManagerCommands.Reload.Guid
                        || m_cmdId.Guid == ReloadScenarioCommandId)
                    {
                        ExternalDataMgrBrowserHost.Instance.IsDirty = true;
                    }
                    if (m_cmdId.Guid == ReloadScenarioCommandId)
                    {
                        IFormaConnectedUIProvider fccP = uiApp.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
                        if (fccP != null)
                        {
                            fccP.UpdateFormaConnectedPanelUrl();
                        }
                    }
                }
                finally
                {
                    ExternalDataMgrBrowserHost.Instance.IsCommandRunning = false;
                    // Runs after IsCommandRunning is cleared, even when the command threw.
                    ExternalDataManagerUtils.UpdateAllViews(m_document);
                }
            }, -1);
        }

        /// <summary>
        /// Writes the host's data dump as UTF-8 with a byte order mark and overwrites any existing
        /// file. Cancelling the dialog writes nothing.
        /// </summary>
        private void HandleFileExport()
        {
            FileSaveDialog dlg = new FileSaveDialog("JSON files (*.json)|*.json");
            dlg.InitialFileName = "Export.json";
            if (dlg.Show() == ItemSelectionDialogResult.Confirmed)
            {
                string path = ModelPathUtils.ConvertModelPathToUserVisiblePath(dlg.GetSelectedModelPath());
                using (var sw = new StreamWriter(path, false, Encoding.UTF8))
                {
                    sw.Write(ExternalDataMgrBrowserHost.Instance.getDataDump());
                }
            }
        }

        public string GetName()
        {
            return "CommandHandlerWorker";
        }
    }
}
