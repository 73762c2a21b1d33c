/*
 * Builds the browser toolbar for the current row selection as an external-event worker. Execute
 * first composes fixed tools: an Add dropdown gathered from every registered server's add
 * commands, plus a scenario reload button when the document is connected to a scenario. If all
 * selected rows belong to one server, it appends a divider and that server's own tools. Their
 * disabled states are computed from the rows that are not scenario based. Callers read the result
 * through GetContentTools after Execute; the list only grows, so running Execute again would
 * append a second copy.
 */
using System;
using System.Collections.Generic;
using Autodesk.CoordinationModelUI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using ExternalDataMgrUI.Properties;
using Newtonsoft.Json;
using UserInterfaceUtility.Framework.APIHandlers;
using System.Linq;

namespace ExternalDataMgrUI
{
    internal class ContentToolsUpdateWorker : IExternalEventWorker
    {
        private static readonly Guid CoordinationModelServerID = CoordinationModelDataProvider.CoordinationModelServerID;
        private static readonly Guid RVTLinkServerID = new Guid("B9AC22AD-3594-4BF8-94A1-D14651D5B4BE");
        private static readonly Guid ReloadScenarioCommandId = CoordinationModelDataProvider.ReloadScenario;

        private readonly Document m_document;
        private readonly string m_rowsJson;
        private readonly Dictionary<Guid, IExternalDataManagerServer> m_extServers;
        private readonly Dictionary<Guid, InternalCommand> m_allCommands;
        /// <summary>
        /// Filled by Execute and returned as is by GetContentTools; it stays empty until Execute
        /// runs.
        /// </summary>
        private IList<InternalContentTool> m_toolsDefault = new List<InternalContentTool>();

        public ContentToolsUpdateWorker(Document doc, string rowsJson, Dictionary<Guid, IExternalDataManagerServer> extServers, Dictionary<Guid, InternalCommand> allCommands)
        {
            m_document = doc;
            m_rowsJson = rowsJson;
            m_extServers = extServers;
            m_allCommands = allCommands;
        }
        public IList<InternalContentTool> GetContentTools()
        {
            return m_toolsDefault;
        }

        public void Execute(UIApplication uiApp)
        {
            if (ExternalDataMgrBrowserHost.Instance == null)
            {
                return;
            }
            //compose fixed tools
            try
            {
                // m_rowsJson is a JSON array of row strings. getServerAndRows groups them by
                // owning server, and that grouping decides whether custom tools are added.
                var rows = JsonConvert.DeserializeObject<IList<string>>(m_rowsJson);
                var serverAndRows = ExternalDataMgrBrowserHost.Instance.getServerAndRows(rows);

                //add tool
                var addTool = new InternalContentTool(
                   "dropdown",
                   Resource.String_Tool_Add,
                   "ADD_16",
                   ExternalDataManagerCommands.BuiltInExternalDataManagerCommands.Add.Guid.ToString()
               );
                var addMenu = new List<InternalMenuItem>();
                foreach (var pair in m_extServers)
                {
                    var server = pair.Value;
                    var addCommands = server.GetCommandsForAdd();
                    // A server with exactly one add command gets a plain item that runs that
                    // command directly. Servers with no add commands are left out of the menu.
                    if (1 == addCommands.Count)
                    {
                        var addMenuItem = new InternalMenuItem(server.GetTitle(), addCommands[0].Guid.ToString());
                        if (!server.IsCommandEnabled(m_document, addCommands[0],
                            new List<ExternalDataManagerDataItemId>()))
                        {
                            //add a check to see if the menu item is disabled in the UIDocument
                            addMenuItem.disabled = true;
                        }
                        addMenu.Add(addMenuItem);
                    }
                    else if (1 < addCommands.Count)
                    {
                        // With several add commands, the entry becomes a parent whose command is
                        // "Parent_Of_" plus the first command GUID. Its submenu holds only the
                        // commands found in m_allCommands, each checked for enablement against an
                        // empty item list.
                        var addMenuItem = new InternalMenuItem(server.GetTitle(), "Parent_Of_" + addCommands[0].Guid);
                        IList<InternalMenuItem> subMenu = new List<InternalMenuItem>();
                        foreach (var addCmdId in addCommands)
                        {
                            if (m_allCommands
                                .TryGetValue(addCmdId.Guid, out InternalCommand internalCommand))
                            {
                                var subMenuItem = new InternalMenuItem(internalCommand.name, internalCommand.id.ToString());
                                if (!server.IsCommandEnabled(m_document, addCmdId,
                                    new List<ExternalDataManagerDataItemId>()))
                                {
                                    //add a check to see if the menu item is disabled in the UIDocument
                                    subMenuItem.disabled = true;
                                }
                                subMenu.Add(subMenuItem);
                            }
                        }

                        addMenuItem.menu = subMenu;
                        addMenu.Add(addMenuItem);
                    }
                }

                addTool.menu = addMenu;
                // Add is disabled when the menu is empty or every top-level entry is disabled.
                // Parent entries are never marked disabled, so any server with several add
                // commands keeps Add enabled. Example: with two single-command servers, one
                // disabled and one enabled, Add stays enabled.
                addTool.disabled = addMenu.Count < 1 || !addMenu.Exists(item => !item.disabled);
                m_toolsDefault.Add(addTool);

                // The scenario reload button appears whenever the document is connected to a
                // scenario, regardless of the selection.
                if (CoordinationModelDataProvider.IsDocumentConnectedToScenario(m_document))
                {
                    var reloadScenarioTool = new InternalContentTool(
                        "default",
                        Resource.String_Tool_ReloadScenario,
                        "RELOAD_16",
                        ReloadScenarioCommandId.ToString()
                        );
                    m_toolsDefault.Add(reloadScenarioTool);
                }

                //compose custom tools
                if (1 == serverAndRows.Count)
                {
                    // Custom tools are added only when the selection maps to exactly one server; a
                    // mixed or empty selection keeps just the fixed tools.
                    var serverId = serverAndRows.Keys.First();
                    var rowIds = serverAndRows[serverId];
                    var server = m_extServers[serverId];

                    var isDocumentConnectedToScenario = CoordinationModelDataProvider.IsDocumentConnectedToScenario(m_document);

                    //don't provide any external server command if all selected CC or RVT link are scenario based
                    if (serverId == CoordinationModelServerID &&
                            isDocumentConnectedToScenario &&
                            ScenarioBasedLinkUtils.AreAllCoordinationModelsScenarioBased(m_document, rowIds) ||
                        serverId == RVTLinkServerID &&
                            isDocumentConnectedToScenario &&
                            ScenarioBasedLinkUtils.AreAllRevitLinksScenarioBased(m_document, rowIds))
                    {
                        // Because && binds tighter than ||, this returns when three things hold:
                        // the server is the coordination model or RVTLinkServerID server, the
                        // document is scenario-connected, and every selected row is scenario
                        // based. The fixed tools already added are kept.
                        return;
                    }

                    var serverTools = server.GetContentTools(m_document);
                    IList<ExternalDataManagerDataItemId> rowIdList = rowIds.Select(id => new ExternalDataManagerDataItemId(id)).ToList();
                    //filter out scenario based link and don't call the server for the disabled status
                    rowIdList = ScenarioBasedLinkUtils.GetNonScenarioBasedItems(m_document, rowIdList);
                    // The server is asked about disabled states only for rows that are not
                    // scenario based.
                    var disabledCommandIds = ExternalDataMgrBrowserHost.Instance.CreateDisabledCommandsList(server,
                        m_document, serverTools, rowIdList);
                    //add a divider
                    if (null != serverTools && serverTools.Count > 0)
                    {
                        // The divider separates the fixed tools from the server's tools and is
                        // skipped when the server supplies none.
                        m_toolsDefault.Add(new InternalContentTool("divider", "", "", ""));
                    }

                    // Tells ConvertToInternalTool whether more than one row is selected;
                    // scenario-based rows still count toward this.
                    var selectedMoreThanOneLink = rowIds.Count > 1;
                    //add tools
                    if (null != serverTools)
                    {
                        foreach (var externalDataTool in serverTools)
                        {
                            var internalTool = ExternalDataMgrBrowserHost.Instance.ConvertToInternalTool(externalDataTool, disabledCommandIds, selectedMoreThanOneLink);
                            m_toolsDefault.Add(internalTool);
                        }
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException ex)
            {
                // Only Revit's ApplicationException is caught and journaled; tools added before
                // the failure stay in the list.
                App.UIApp.Application.WriteJournalComment(ex.Message, false);
            }
        }
        public string GetName()
        {
            return "ContentToolsUpdateWorker";
        }
    }
}
