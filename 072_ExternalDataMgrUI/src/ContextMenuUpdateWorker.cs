/*
 * Builds the context menu for a single row. m_rowString is expected as a server GUID and a server
 * name joined by '|'. Execute resolves the row id through the host's name-to-id map and skips
 * scenario-based coordination models and RVTLinkServerID links. It then converts the owning
 * server's content tools into InternalContentTool entries, with disabled states computed for that
 * one row. GetContentTools returns the list, which stays empty whenever the format, the lookup or
 * the scenario check rules the menu out.
 */
using System;
using System.Collections.Generic;
using Autodesk.CoordinationModelUI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using UserInterfaceUtility.Framework.APIHandlers;

namespace ExternalDataMgrUI
{
    internal class ContextMenuUpdateWorker : IExternalEventWorker
    {
        private static readonly Guid CoordinationModelServerID = CoordinationModelDataProvider.CoordinationModelServerID;
        private static readonly Guid RVTLinkServerID = new Guid("B9AC22AD-3594-4BF8-94A1-D14651D5B4BE");

        private readonly Document m_document;
        private readonly string m_rowString;
        private readonly Dictionary<Guid, IExternalDataManagerServer> m_extServers;
        private IList<InternalContentTool> m_toolsDefault = new List<InternalContentTool>();
        
        public ContextMenuUpdateWorker(Document doc, string rowsJson, Dictionary<Guid, IExternalDataManagerServer> extServers)
        {
            m_document = doc;
            m_rowString = rowsJson;
            m_extServers = extServers;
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
            try
            {
                // Anything other than exactly two parts yields no menu; for example, a value
                // containing two '|' splits into three parts and is ignored.
                var serverNameAndId = m_rowString.Split('|');
                if (2 == serverNameAndId.Length)
                {
                    var serverId = new Guid(serverNameAndId[0]);
                    var serverName = serverNameAndId[1];
                    // A name the host does not know for that server produces no menu.
                    if (ExternalDataMgrBrowserHost.Instance.GetIdFromServerNameToIdMap(serverId, serverName, out long rowId))
                    {
                        //don't show context menu for scenario based link row
                        var isScenarioBasedLink = false;
                        // Only coordination model and RVTLinkServerID rows are checked; rows from
                        // other servers are never treated as scenario based.
                        if (serverId == CoordinationModelServerID)
                        {
                            isScenarioBasedLink =
                                ScenarioBasedLinkUtils.IsScenarioBasedCoordinationModel(m_document, rowId);
                        }
                        else if (serverId == RVTLinkServerID)
                        {
                            isScenarioBasedLink = ScenarioBasedLinkUtils.IsScenarioBasedRevitLink(m_document, rowId);
                        }
                        if (isScenarioBasedLink)
                        {
                            return;
                        }

                        var server = m_extServers[serverId];
                        var serverTools = server.GetContentTools(m_document);
                        var rowIdList = new List<ExternalDataManagerDataItemId>() { new ExternalDataManagerDataItemId(rowId) };
                        // Disabled states are computed for just this one row.
                        var disabledCommandIds = ExternalDataMgrBrowserHost.Instance.CreateDisabledCommandsList(server,m_document,serverTools, rowIdList);
                        if (null != serverTools)
                        {
                            foreach (var externalDataTool in serverTools)
                            {
                                // false because a context menu always concerns a single row.
                                var internalTool = ExternalDataMgrBrowserHost.Instance.ConvertToInternalTool(externalDataTool, disabledCommandIds, false);
                                m_toolsDefault.Add(internalTool);
                            }
                        }
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException ex)
            {
                // Only Revit's ApplicationException is caught and journaled; tools added before it
                // remain in the list.
                App.UIApp.Application.WriteJournalComment(ex.Message, false);
            }
        }

        public string GetName()
        {
            return "ContextMenuUpdateWorker";
        }
    }
}
