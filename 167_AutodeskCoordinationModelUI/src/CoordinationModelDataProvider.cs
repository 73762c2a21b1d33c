using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.IO;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.CoordinationModelDB;
using System.Windows.Interop;
using System.Windows;
using Autodesk.CoordinationModelUI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.FCC.FormaConnected;
using ShellIcon = Autodesk.Windows.ComponentManager;
using static Autodesk.Revit.UI.ExternalDataManagerCommands;

namespace Autodesk.CoordinationModelUI
{
    /// <summary>
    /// Provide support for registering external data types of links from the cloud, as well as creating, reloading and unloading such links.
    /// This server class is simple for now, as only one type of external data is supported; we may want to support csv files in the future.
    /// </summary>
    public class CoordinationModelDataProvider : IManageLinkServerBase, IExternalDataManagerServer
    {
        // The server ID, which must be unique for the server providing the service.  Hardcoding it so that it 
        // returns the same ID after Revit has been restarted. 
        public static readonly Guid CoordinationModelServerID = new Guid("AA717425-BB1F-429A-B5D4-9414DA81CB8C");
        /// <summary>
        /// Scenario reference models are stored under this separate server ID, which is queried
        /// alongside the cloud link server.
        /// </summary>
        public static readonly Guid FormaSpaceModelServerID = new Guid("AA7D64A4-2C60-4F24-B7D3-5E4A9A1F3A10");

        // The commands for external data manager.
        public static readonly Guid AddLocal = new Guid("bc9b72db-b5fa-400a-b885-160c1f47f2fe");
        public static readonly Guid AddCloud = new Guid("b67c0516-f160-4ae6-9bef-eab087d055df");
        public static readonly Guid PlaceInstanceMain = new Guid("43D36E69-E40A-4DE8-A9D3-A5FE7B050DAD");
        public static readonly Guid PlaceInstanceO2O = new Guid("6ABEFFCA-8AF9-4852-B6AF-33FCE3C3BDDA");
        public static readonly Guid PlaceInstanceSO = new Guid("F249BF63-F045-44B8-8D13-9E36C8699226");
        public static readonly Guid ReloadScenario = new Guid("7E8F9A1B-2C3D-4E5F-A6B7-C8D9E0F1A2B3");

        // Custom attributes
        public static readonly string PATHTYPE_RELATIVE = "RelativePathType";
        public static readonly string PATHTYPE_ABSOLUTE = "AbsolutePathType";

        private Document m_document = null;

        private List<NavisworksLinkStatus> Links = new List<NavisworksLinkStatus>();

        public string GetName()
        {
            return "Coordination Model Provider";
        }

        public string GetDescription()
        {
            return "Coordination Model Server";
        }

        public string GetVendorId()
        {
            return "ADSK";
        }


        /// <summary>
        /// The id identifying the server.
        /// </summary>
        /// <returns></returns>
        public Guid GetServerId()
        {
            return CoordinationModelServerID;
        }
        /// <summary>
        /// Provide the information that the link server is an External Data Manager Service.
        /// </summary>
        /// <returns></returns>
        public ExternalServiceId GetServiceId()
        {
            return ExternalServices.BuiltInExternalServices.ExternalDataManagerService;
        }

        public string GetTitle()
        {
            return Properties.Resources.String_LinksManagementWindowTitle;
        }

        /// <summary>
        /// Register external data manager commands.
        /// </summary>
        public static void RegisterCommands()
        {
            // Register "Place Instance" command.
            ExternalDataManagerCommand placeInstanceCmd = new
                ExternalDataManagerCommand(new
                ExternalDataManagerCommandId(PlaceInstanceMain));
            // The main Place Instance entry is registered as not executable, so it acts only as
            // the parent of the origin-to-origin and shared-origin sub-commands.
            placeInstanceCmd.Executable = false;
            placeInstanceCmd.Name = Properties.Resources.String_PlaceInstanceCommand;
            ExternalDataManagerCommand.RegisterCommand(placeInstanceCmd);

            // The same command object is reused: only Id and Name change before each
            // RegisterCommand call, so anything not reset carries over to the next registration.
            placeInstanceCmd.Id = new
                ExternalDataManagerCommandId(PlaceInstanceO2O);
            placeInstanceCmd.Name = Properties.Resources.String_OriginToOriginPositioningText;
            placeInstanceCmd.Executable = true;
            ExternalDataManagerCommand.RegisterCommand(placeInstanceCmd);

            placeInstanceCmd.Id = new
                ExternalDataManagerCommandId(PlaceInstanceSO);
            placeInstanceCmd.Name = Properties.Resources.String_SharedPositioningText;
            // Executable is still true here because it was set for the origin-to-origin
            // registration and the object is shared.
            ExternalDataManagerCommand.RegisterCommand(placeInstanceCmd);

            // Register "Add Local" command.
            ExternalDataManagerCommand addLocalCmd = new
                ExternalDataManagerCommand(new
                ExternalDataManagerCommandId(AddLocal));
            addLocalCmd.Name = Properties.Resources.String_AddLocal;
            ExternalDataManagerCommand.RegisterCommand(addLocalCmd);

            // Register "Add Cloud" command.
            ExternalDataManagerCommand addCloudCmd = new
                ExternalDataManagerCommand(new
                ExternalDataManagerCommandId(AddCloud));
            addCloudCmd.Name = Properties.Resources.String_AddAutodeskDocs;
            ExternalDataManagerCommand.RegisterCommand(addCloudCmd);

            ExternalDataManagerCommand reloadScenarioCmd = new
                ExternalDataManagerCommand(new
                ExternalDataManagerCommandId(ReloadScenario));
            reloadScenarioCmd.Name = Properties.Resources.String_ReloadScenario;
            reloadScenarioCmd.SupportMultiItems = true;
            ExternalDataManagerCommand.RegisterCommand(reloadScenarioCmd);
        }
        /// <summary>
        /// Commands used to add the external resource.  The two commands declared here are those used to support the 
        /// "Plus" button in the External Data Manager user interface.  
        /// </summary>
        /// <returns>
        /// Returns the two commands used to support adding Navisworks Links and Linked Folders.
        /// </returns>
        public IList<ExternalDataManagerCommandId> GetCommandsForAdd()
        {
            List<ExternalDataManagerCommandId> ids = new List<ExternalDataManagerCommandId>()
                {
                    new ExternalDataManagerCommandId(AddLocal),
                    new ExternalDataManagerCommandId(AddCloud)
                };
            return ids;
        }

        /// <summary>
        /// A function for setting up whether a particular command is enabled. 
        /// </summary>
        /// <remarks>
        /// Currently this function supports only disabling other commands when the "Add Autodesk Docs Link" command is enabled 
        /// or the "Add Link From File..." command is enabled, for reasons due to UI/UX.  Currently "Add Link From File..." is disabled by default,
        /// meaning that the "Show" command is disabled as well.  The Reload, Unload, Remove, Reload From commands are meant for an existing link, so they will
        /// be disabled if no data items are selected.  
        /// </remarks>
        /// <param name="document">The current Revit document that is the target of reloading the external data types.
        /// </param>
        /// <param name="commandId">The external data manager command is one of the built-in commands that required by the External Data Manager (excluing "Add From File").</param>
        /// <param name="dataId">The array of selected data item identifiers</param>
        /// <returns>
        /// True if the command is active, false if disabled.
        /// </returns>
        public bool IsCommandEnabled(Document document, ExternalDataManagerCommandId commandId, IList<ExternalDataManagerDataItemId> dataIds)
        {
            if (document == null)
                return false;

            // For adding a new link, we can consider enabling it when a file is unloaded. 
            // For now, disable commands based upon the multi-select criteria set forth in the jira. 
            if (commandId.Guid == AddCloud)
                return !CoordinationModelUIApplication.GetDisableCloudFunctionality();
            if (commandId.Guid == AddLocal)
                return true;
            if (commandId.Guid == ReloadScenario)
                return IsDocumentConnectedToScenario(document);

            // For others, only enable when some data is selected.
            if (dataIds.Count == 0)
                return false;

            // For Reload, Unload, Remove, Show commands, they are enabled when data is selected.
            if (dataIds.Count > 1)
            {
                // Disallow reload... when multiple files are selected.  Same for show, and placing instance.
                if (commandId.Guid == BuiltInExternalDataManagerCommands.ReloadFrom.Guid ||
                    commandId.Guid == PlaceInstanceMain ||
                    commandId.Guid == PlaceInstanceO2O ||
                    commandId.Guid == PlaceInstanceSO ||
                    commandId.Guid == BuiltInExternalDataManagerCommands.Show.Guid
                    )
                {
                    return false;
                }
            }

            // These lookups use m_document, which GetData or GetContentTools cached, not the
            // document argument. That cache must be set before this method gives correct results.
            IDictionary<ElementId, ExternalDataType> dict = ExternalDataTypeManager.GetExternalDataTypes(m_document, BIM360ExternalDataTypeServer.Id);
            IDictionary<ElementId, ExternalDataType> dictForma = ExternalDataTypeManager.GetExternalDataTypes(m_document, FormaSpaceModelServerID);

            bool bEnableReload = false;

            foreach (ExternalDataManagerDataItemId dataId in dataIds)
            {
                var eleId = new ElementId(dataId.Id);
                if (dict.ContainsKey(eleId))
                {
                    var eletype = BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer().GetStatus(m_document, eleId, dict[eleId]);
                    if (eletype == ExternalDataTypeStatus.Loaded)
                    {
                        bEnableReload = true;
                        // With a single loaded item, Show is decided here and returns at once: it
                        // is enabled only if at least one placed instance of the type exists.
                        if ((dataIds.Count == 1) && (commandId.Guid == BuiltInExternalDataManagerCommands.Show.Guid))
                        {
                            List<ElementId> links = ExternalDataTypeManager.GetInstancesOfExternalDataType(document, dict[eleId]).ToList();
                            return links != null && links.Count > 0;
                        }
                    }
                    else if (dataIds.Count == 1 && (commandId.Guid == PlaceInstanceMain ||
                        commandId.Guid == PlaceInstanceO2O ||
                        commandId.Guid == PlaceInstanceSO ||
                        commandId.Guid == BuiltInExternalDataManagerCommands.Show.Guid))
                    {
                        // A single cloud model that is not loaded cannot be placed or shown,
                        // because there is no loaded data to place or instances to select.
                        return false;
                    }
                    continue;
                }
                if (dictForma.ContainsKey(eleId))
                {
                    var eletype = GetFormaModelStatus(m_document, eleId, dictForma[eleId]);
                    if (eletype == LinkedFileStatus.Loaded)
                    {
                        bEnableReload = true;
                        if (dataIds.Count == 1 && commandId.Guid == BuiltInExternalDataManagerCommands.Show.Guid)
                        {
                            List<ElementId> links = ExternalDataTypeManager.GetInstancesOfExternalDataType(document, dictForma[eleId]).ToList();
                            return links != null && links.Count > 0;
                        }
                    }
                    else if ((dataIds.Count == 1) && (
                        (commandId.Guid == PlaceInstanceMain) ||
                        (commandId.Guid == PlaceInstanceO2O) ||
                        (commandId.Guid == PlaceInstanceSO) ||
                        (commandId.Guid == BuiltInExternalDataManagerCommands.Show.Guid)))
                    {
                        // A single scenario model that is not loaded gets the same rule as a cloud
                        // model: it cannot be placed or shown.
                        return false;
                    }

                    // Reload From is never offered for scenario reference models, whatever their
                    // status. It is disabled whenever any selected item is one.
                    if (commandId.Guid == BuiltInExternalDataManagerCommands.ReloadFrom.Guid)
                        return false;

                    continue;
                }
            }
            // For Unload command, disable it if no objects can be unloaded. 
            if (commandId.Guid == BuiltInExternalDataManagerCommands.Unload.Guid)
            {
                // Unload is enabled only if at least one selected item is currently loaded.
                // Selections made up only of unloaded or unknown items leave it off.
                return bEnableReload;
            }

            // Every remaining command, including items not found in either dictionary, falls
            // through to enabled.
            return true;
        }

        /// <summary>
        /// Get all Navisworks and Linked Folder types in the document, as ExternalDataManagerDataItems.
        /// </summary>
        public IList<ExternalDataManagerDataItem> GetData(Document document)
        {
            // The document is cached here because IsCommandEnabled reads m_document rather than
            // its own argument.
            m_document = document;
            IList<ExternalDataManagerDataItem> dataItems = new List<ExternalDataManagerDataItem>();
            // Display names must be unique across both cloud models and scenario models. The first
            // item with a name wins, and later duplicates are left out of the list with only a
            // debug warning.
            HashSet<string> namesHash = new HashSet<string>();

            IDictionary<ElementId, ExternalDataType> dict = ExternalDataTypeManager.GetExternalDataTypes(m_document, BIM360ExternalDataTypeServer.Id);

            foreach (var kv in dict)
            {
                var dataId = new ExternalDataManagerDataItemId(kv.Key.Value);
                var dataItem = new ExternalDataManagerDataItem(dataId);
                var props = kv.Value.GetPropertiesInformation();
                string strPropValue;
                if (props.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ModelName.ToString(), out strPropValue))
                {
                    dataItem.Name = strPropValue;

                    if (props.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ViewName.ToString(), out strPropValue))
                    {
                        if (!string.IsNullOrEmpty(strPropValue))
                        {
                            // A folder link is shown as "name:project/folder". This line assumes
                            // the Project_Name property is present whenever Folder_Name is
                            // non-empty.
                            dataItem.Name = dataItem.Name + ":" + props[BIM360ExternalDataTypeServer.LinkProperties.ProjectId.ToString()] + "/" + strPropValue;
                        }
                    }

                    if (props.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.Path.ToString(), out strPropValue))
                    {
                        dataItem.Path = strPropValue;
                    }

                    double fileSize = 0;
                    if (props.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.Size.ToString(), out strPropValue))
                    {
                        // The slice drops the unit text plus one separator character. For "12.5
                        // MB" with a two-character unit, Substring(0, 7 - 1 - 2) gives "12.5". The
                        // length check keeps that count from going negative.
                        if (!string.IsNullOrEmpty(strPropValue) && strPropValue.Length > Properties.Resources.String_Megabytes.Length)
                        {
                            // strip off the "Megabytes" units from the file size
                            var strippedStrPropValue = strPropValue.Substring(0, strPropValue.Length - 1 - Properties.Resources.String_Megabytes.Length);
                            if (double.TryParse(strippedStrPropValue, out fileSize))
                            {
                                // Size is stored in bytes. For example, 12.5 MB becomes 12.5 *
                                // 1024 * 1024 = 13107200.
                                dataItem.Size = (int)(fileSize * 1024 * 1024);
                            }
                        }
                    }

                    dataItem.Count = ExternalDataTypeManager.GetInstancesOfExternalDataType(document, kv.Value).ToList().Count;

                    if (props.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.DisplayVersion.ToString(), out strPropValue))
                    {
                        dataItem.Version = strPropValue;
                    }

                    ExternalDataTypeStatus eDataTypeStatus = BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer().GetStatus(m_document, kv.Key, kv.Value);
                    dataItem.Status = ConvertToLinkedFileStatus(eDataTypeStatus);

                    // When the Path_Type property is missing and the type is not a valid Autodesk
                    // Docs link, strPropValueUN stays null. The path type then converts to an
                    // empty string and is not editable.
                    if (props.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.PathType.ToString(), out string strPropValueUN))
                    {
                        // Ignore...
                    }
                    else
                    {
                        if (!Utilities.IsValidAutodeskDocsLink(kv.Value))
                        {
                            //If this is not a valid AutodeskDocsLink, and the path Type is not filled out, make a journal warning.
                            Revit.ApplicationServices.Application.PostInHouseDbgWarn("The model is missing the path type property.", "Alex Sample", "June 2022");
                        }
                        else
                        {
                            // Autodesk Docs links without a stored path type are treated as cloud
                            // models, so they get the cloud prefix and a fixed path type.
                            strPropValueUN = "Cloud";
                        }
                    }

                    if ((strPropValueUN == "Cloud") && !string.IsNullOrWhiteSpace(dataItem.Path))
                    {
                        // The prefix is added only for display, and only to non-blank cloud paths.
                        // The stored Path property is left unchanged.
                        dataItem.Path = @"Cloud Models://" + dataItem.Path;
                    }

                    var pathTypeIsEditable = GetPathTypeEditable(strPropValueUN, kv.Value, document);

                    dataItem.PathType = ConvertPathType(strPropValueUN, pathTypeIsEditable);

                    // Cloud models are added before scenario models, so a scenario model whose
                    // name matches a cloud model is the one left out.
                    if (!namesHash.Contains(dataItem.Name))
                    {
                        namesHash.Add(dataItem.Name);
                        dataItems.Add(dataItem);
                    }
                    else
                    {
                        Revit.ApplicationServices.Application.PostInHouseDbgWarn("Duplicate coordination model names.", "Chris Example", "3/4/2025");
                    }
                }
            }
            // Scenario reference models come from a separate server ID and are listed after the
            // cloud models with no path, size or version.
            var dictForma = ExternalDataTypeManager.GetExternalDataTypes(m_document, FormaSpaceModelServerID);

            // The scenario name is looked up once and shared by every scenario model in the list.
            string scenarioName = GetActiveScenarioName(document);
            
            foreach (var kv in dictForma)
            {
                var dataId = new ExternalDataManagerDataItemId(kv.Key.Value);
                var dataItem = new ExternalDataManagerDataItem(dataId);
                var props = kv.Value.GetPropertiesInformation();
                // Use DisplayName from ExternalDataType directly, with fallback
                dataItem.Name = kv.Value.DisplayName ?? "Scenario Reference Model";
                dataItem.Path = "";
                dataItem.Size = 0;
                dataItem.Count = ExternalDataTypeManager.GetInstancesOfExternalDataType(document, kv.Value).ToList().Count;
                dataItem.Version = "";
                // Scenario model status comes from GetFormaModelStatus, not from the cloud link
                // server, because these types are not registered with that server.
                dataItem.Status = GetFormaModelStatus(m_document, kv.Key, kv.Value);

                // Set PathType to "Cloud" for Forma scenario models to ensure proper route detection
                dataItem.PathType = Properties.Resources.String_Cloud;

                // Set the scenario name for Forma scenario models
                dataItem.ScenarioName = scenarioName;

                if (!namesHash.Contains(dataItem.Name))
                {
                    namesHash.Add(dataItem.Name);
                    dataItems.Add(dataItem);
                }
                else
                {
                    Revit.ApplicationServices.Application.PostInHouseDbgWarn("Duplicate Forma scenario model names.", "Chris Example", "10/23/2025");
                }
            }
            return dataItems;
        }

        /// <summary>
        /// Only these path type values, matched exactly, are recognised. Anything else, including
        /// null, is not editable.
        /// </summary>
        private static bool GetPathTypeEditable(string pathType, ExternalDataType edt, Document document)
        {
            if (pathType == "Cloud")
            {
                return false;
            }
            else if (pathType == "Relative")
            {
                return true;
            }
            else if (pathType == "Absolute")
            {
                // An absolute path is editable only when the link and the document share a path
                // root. A relative path cannot span two drives or shares.
                if (!string.IsNullOrEmpty(edt?.DataSource) && !string.IsNullOrEmpty(document.PathName))
                {
                    return Path.GetPathRoot(edt?.DataSource) == Path.GetPathRoot(document.PathName);
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Editable path types map to the fixed PATHTYPE keys, which OnPathTypesChanged compares
        /// against. Non-editable ones map to localized display text. Unknown values give an empty
        /// string.
        /// </summary>
        private static string ConvertPathType(string strPropValue, bool isEditable)
        {
            string rvPathType = "";
            switch (strPropValue)
            {
                case "Absolute":
                    if (isEditable)
                    {
                        rvPathType = PATHTYPE_ABSOLUTE;
                    }
                    else
                    {
                        rvPathType = Properties.Resources.String_AbsolutePathTypeText;
                    }
                    break;
                case "Relative":
                    if (isEditable)
                    {
                        rvPathType = PATHTYPE_RELATIVE;
                    }
                    else
                    {
                        rvPathType = Properties.Resources.String_RelativePathTypeText;
                    }
                    break;
                case "Cloud":
                    rvPathType = Properties.Resources.String_Cloud;
                    break;
                default:
                    break;
            }
            return rvPathType;
        }
        /// <summary>
        /// Any status not listed, including Unknown, is reported as NotSupported.
        /// </summary>
        private static LinkedFileStatus ConvertToLinkedFileStatus(ExternalDataTypeStatus edTypeStatus)
        {
            var newStatus = LinkedFileStatus.NotSupported;
            switch (edTypeStatus)
            {
                case ExternalDataTypeStatus.Loaded:
                    newStatus = LinkedFileStatus.Loaded;
                    break;
                case ExternalDataTypeStatus.Unloaded:
                    newStatus = LinkedFileStatus.Unloaded;
                    break;
                case ExternalDataTypeStatus.Missing:
                    newStatus = LinkedFileStatus.Missing;
                    break;
                case ExternalDataTypeStatus.LinkPermissionDenied:
                    newStatus = LinkedFileStatus.PermissionDenied;
                    break;

                case ExternalDataTypeStatus.Unknown:    /* Intentional fallthrough */
                default:
                    newStatus = LinkedFileStatus.NotSupported;
                    break;
            }
            return newStatus;
        }

        /// <summary>
        /// Scenario models have no load state of their own. An empty data source means Missing,
        /// having any placed instance means Loaded, and otherwise the model is Unloaded.
        /// </summary>
        private static LinkedFileStatus GetFormaModelStatus(Document doc, ElementId typeId, ExternalDataType edt)
        {
            if (string.IsNullOrEmpty(edt.DataSource))
            {
                return LinkedFileStatus.Missing;
            }

            var instances = ExternalDataTypeManager.GetInstancesOfExternalDataType(doc, edt);
            if (instances != null && instances.Count > 0)
            {
                return LinkedFileStatus.Loaded;
            }

            return LinkedFileStatus.Unloaded;
        }

        /// <summary>
        /// Gets the active scenario name for a document.
        /// </summary>
        /// <param name="doc">The document to get the scenario name for.</param>
        /// <returns>The scenario name, or empty string if not available.</returns>
        public static string GetActiveScenarioName(Document doc)
        {
            // Only cloud-hosted documents can have an active scenario. Every failed step below,
            // and any exception, yields an empty string rather than an error.
            if (doc == null || !doc.IsModelInCloud)
            {
                return string.Empty;
            }

            try
            {
                IFormaConnectedUIProvider formaConnectedAPI = doc.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
                if (formaConnectedAPI == null)
                {
                    return string.Empty;
                }

                ScenarioBasicInfo activeScenarioInfo = formaConnectedAPI.GetActiveScenario(doc);
                if (activeScenarioInfo == null)
                {
                    return string.Empty;
                }

                if (string.IsNullOrEmpty(activeScenarioInfo.ScenarioFileUrn))
                {
                    return string.Empty;
                }

                // The active scenario info holds only identifiers, so the scenario is fetched
                // again by project and file URN to get its name.
                Scenario scenario = formaConnectedAPI.GetScenario(activeScenarioInfo.ProjectId, activeScenarioInfo.ScenarioFileUrn);
                return scenario?.Name ?? string.Empty;
            }
            catch
            {
                // If any error occurs, return empty string
                return string.Empty;
            }
        }

        /// <summary>
        /// Implement the functionality whenever a command has been triggered.
        /// </summary>
        /// <remarks>
        /// Also available so far:
        /// - Unload all the navisworks link instances in a Revit document.
        /// - Reload all the navisworks link instances in a Revit document.        
        /// </remarks>
        /// <param name="document"></param>
        /// <param name="commandId"></param>
        /// <param name="dataIds"></param>
        public void OnCommand(Document document, ExternalDataManagerCommandId commandId, IList<ExternalDataManagerDataItemId> dataIds)
        {
            // A null document ignores every command. Command IDs not matched below are also
            // ignored without a message.
            if (document == null)
                return;

            if (commandId.Guid == AddCloud)
            {
                OnAddCloudCommand(document);
            }
            else if (commandId.Guid == AddLocal)
            {
                OnAddLocalCommand(document);

            }
            else if (commandId.Guid == BuiltInExternalDataManagerCommands.Reload.Guid)
            {
                OnReloadCommand(document, dataIds);
            }
            else if (commandId.Guid == BuiltInExternalDataManagerCommands.ReloadFrom.Guid)
            {
                OnReloadFromCommand(document, dataIds);
            }
            else if (commandId.Guid == BuiltInExternalDataManagerCommands.Unload.Guid)
            {
                OnUnloadCommand(document, dataIds);
            }
            else if (commandId.Guid == BuiltInExternalDataManagerCommands.Remove.Guid)
            {
                OnRemoveCommand(document, dataIds);
            }
            else if (commandId.Guid == PlaceInstanceMain)
            {
                OnPlaceInstanceCommand(document, dataIds, CoordinationModelDataProvider.PlacementType.Main);
            }
            else if (commandId.Guid == PlaceInstanceO2O)
            {
                OnPlaceInstanceCommand(document, dataIds, CoordinationModelDataProvider.PlacementType.OriginToOrigin);
            }
            else if (commandId.Guid == PlaceInstanceSO)
            {
                OnPlaceInstanceCommand(document, dataIds, CoordinationModelDataProvider.PlacementType.SharedOrigin);
            }
            else if (commandId.Guid == BuiltInExternalDataManagerCommands.Show.Guid)
            {
                OnShowCommand(document, dataIds);
            }
            else if (commandId.Guid == ReloadScenario)
            {
                OnReloadScenarioCommand(document);
            }
        }

        /// <summary>
        /// Invoked when the path type has been changed. The links in the dataIds need to be updated in Revit, and in the external data registry.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="dataIds"></param>
        public void OnPathTypeChanged(Document document, ExternalDataManagerDataItemId dataId, string newPathType)
        {
            // A single-item change is wrapped in a list so that one code path handles both single
            // and multi-select edits.
            List<ExternalDataManagerDataItemId> dataIds = new List<ExternalDataManagerDataItemId>() { dataId };
            OnPathTypesChanged(document, dataIds, newPathType);
        }
        /// <summary>
        /// Handle the event for multi-select
        /// </summary>
        /// <param name="document"></param>
        /// <param name="dataIds"></param>
        /// <param name="newPathType"></param>
        public void OnPathTypesChanged(Document document, IList<ExternalDataManagerDataItemId> dataIds, string newPathType)
        {
            // Only cloud link types are looked up. Scenario models and unknown IDs are skipped
            // without notice.
            var dictionary = ExternalDataTypeManager.GetExternalDataTypes(document, BIM360ExternalDataTypeServer.Id);
            foreach (ExternalDataManagerDataItemId dataId in dataIds)
            {
                ElementId id = new ElementId(dataId.Id);
                if (dictionary.TryGetValue(id, out ExternalDataType edt))
                {
                    // The stored type is converted with isEditable true, so it compares as a
                    // PATHTYPE key, the same form the UI sends back for editable items.
                    string savedPathType = ConvertPathType(edt.GetProperty(BIM360ExternalDataTypeServer.LinkProperties.PathType.ToString()), true);
                    if (newPathType != savedPathType)
                    {
                        if (newPathType == PATHTYPE_RELATIVE)
                        {
                            string szRPath = PathUtilities.MakeRelativePathToDocument(document, edt.GetProperty(BIM360ExternalDataTypeServer.LinkProperties.Path.ToString()));
                            // The relative path is saved only if the conversion actually produced
                            // an unrooted path. If it did not, the stored path and type stay as
                            // they were.
                            if (!Path.IsPathRooted(szRPath))
                            {
                                edt.SetProperty(BIM360ExternalDataTypeServer.LinkProperties.Path.ToString(), szRPath);
                                edt.SetProperty(BIM360ExternalDataTypeServer.LinkProperties.PathType.ToString(), "Relative");
                            }
                        }
                        else if (newPathType == PATHTYPE_ABSOLUTE)
                        {
                            string szAPath = PathUtilities.MakeAbsolutePathFromDocument(document, edt.GetProperty(BIM360ExternalDataTypeServer.LinkProperties.Path.ToString()));
                            // The absolute path is saved only if the conversion produced a rooted
                            // path. Otherwise the properties are left unchanged.
                            if (Path.IsPathRooted(szAPath))
                            {
                                edt.SetProperty(BIM360ExternalDataTypeServer.LinkProperties.Path.ToString(), szAPath);
                                edt.SetProperty(BIM360ExternalDataTypeServer.LinkProperties.PathType.ToString(), "Absolute");
                            }
                        }
                        // This runs for every changed item, including ones where the conversion
                        // was rejected above and no property was altered.
                        ExternalDataTypeManager.UpdateExternalDataTypeForLink(document, id, edt);
                    }
                }
            }
        }
        /// <summary>
        /// Get the preview image to display, right now always return nothing.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="dataId"></param>
        /// <returns></returns>
        public IntPtr GetPreviewImage(Document document, ExternalDataManagerDataItemId dataId)
        {
            return IntPtr.Zero;
        }
        /// <summary>
        /// Get the preview image to display, right now always return null.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="dataId"></param>
        /// <returns></returns>
        public string GetPreviewImageFile(Document document, ExternalDataManagerDataItemId dataId)
        {
            return null;
        }
        /// <summary>
        /// Get the buildin content tools
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public IList<ExternalDataManagerTool> GetContentTools(Document document)
        {
            // Caches the document for IsCommandEnabled, in the same way GetData does.
            this.m_document = document;
            ExternalDataManagerTool reloadTool = new ExternalDataManagerTool(BuiltInExternalDataManagerCommands.Reload);
            IList<ExternalDataManagerCommandId> subCommands = new List<ExternalDataManagerCommandId> { BuiltInExternalDataManagerCommands.ReloadFrom };
            // Reload From is attached as a child of Reload, so it appears under the Reload button
            // rather than as a button of its own.
            reloadTool.SetChildCommandIds(subCommands);

            ExternalDataManagerTool unloadTool = new ExternalDataManagerTool(BuiltInExternalDataManagerCommands.Unload);
            ExternalDataManagerTool removeTool = new ExternalDataManagerTool(BuiltInExternalDataManagerCommands.Remove);

            ExternalDataManagerTool placeInstanceTool = new ExternalDataManagerTool(new ExternalDataManagerCommandId(PlaceInstanceMain));
            IList<ExternalDataManagerCommandId> placeInstanceSubCommands =
                new List<ExternalDataManagerCommandId> { new ExternalDataManagerCommandId(PlaceInstanceO2O),
                        new ExternalDataManagerCommandId(PlaceInstanceSO) };
            placeInstanceTool.SetChildCommandIds(placeInstanceSubCommands);

            // Add a show button to show the selected link instance                   
            ExternalDataManagerTool showTool = new ExternalDataManagerTool(BuiltInExternalDataManagerCommands.Show);
            // This list order is the order of the tool buttons.
            List<ExternalDataManagerTool> retValue = new List<ExternalDataManagerTool> { reloadTool, unloadTool, removeTool, placeInstanceTool, showTool };
            return retValue;
        }

        /// <summary>
        /// Our navisworks link provider will not be able to provide enough information to search for links in all documents if opening family documents.    
        /// </summary>
        public bool IsEnabledInFamilyDocuments()
        {
            // Links are not listed for family documents.
            return false;
        }

        /// <summary>
        /// The handler for context menu item of add Navisworks link from "Autodesk Docs"
        /// </summary>
        /// <param name="document"> The document containing the external Navisworks link instance. </param>
        private void OnAddCloudCommand(Document document)
        {
            // Both add commands pass the same GUID. The final flag selects the local file picker
            // (true) or the cloud picker (false).
            ExternalDataTypeManager.OnAddLink_Click(document, new Guid("4ba88162-e72e-4901-b446-1e25081ad74a"), false);
        }
        /// <summary>
        /// The handler for context menu item of add Navisworks link from "From File"
        /// </summary>
        /// <param name="document"> The document containing the external Navisworks link instance. </param>
        private void OnAddLocalCommand(Document document)
        {
            ExternalDataTypeManager.OnAddLink_Click(document, new Guid("4ba88162-e72e-4901-b446-1e25081ad74a"), true);
        }
        /// <summary>
        /// Reload the Navisworks link.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="eleId"></param>
        private void OnReloadCommand(Document document, IList<ExternalDataManagerDataItemId> dataIds)
        {
            var dict = ExternalDataTypeManager.GetExternalDataTypes(document, BIM360ExternalDataTypeServer.Id);

            //  Rebind Navisworks Link Data and Reload Navisworks link instances.
            foreach (ExternalDataManagerDataItemId dataId in dataIds)
            {
                ElementId elementId = new ElementId(dataId.Id);
                // The reload is requested before the login check below, so an expired login is
                // reported only after the attempt.
                ExternalDataTypeManager.ReloadLink(document, elementId, false);

                // Only cloud link types get the login check and graphics refresh. Other IDs are
                // just reloaded.
                if (dict.ContainsKey(elementId))
                {
                    var dat = dict[elementId];
                    var ptrTypeMy = dat.GetProperty(BIM360ExternalDataTypeServer.LinkProperties.PathType.ToString());
                    if (ptrTypeMy == "Cloud")
                    {
                        if (Authenticator.IsLoginValid() == false)
                        {
                            CoordinationModelUIApplication.ShowAuthenticationErrorDialog();
                        }
                    }
                    SortedSet<ElementId> set = new SortedSet<ElementId>();
                    set.Add(elementId);
                    // Each element is refreshed on its own set so that its graphics redraw after
                    // the reload.
                    LightboxClientManager.GetInstance().RequestGraphicalUpdateForElements(document, set);
                }
            }
        }
        /// <summary>
        /// Reload the Navisworks link.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="eleId"></param>
        private void OnReloadFromCommand(Document document, IList<ExternalDataManagerDataItemId> dataIds)
        {
            //  Rebind Navisworks Link Data and Reload Navisworks link instances.
            foreach (ExternalDataManagerDataItemId dataId in dataIds)
            {
                ElementId eleId = new ElementId(dataId.Id);
                // The true flag asks for a new source, unlike Reload, which passes false.
                ExternalDataTypeManager.ReloadLink(document, eleId, true);
            }
        }

        /// <summary>
        /// Unload the Navisworks link.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="eleId"></param>
        private void OnUnloadCommand(Document document, IList<ExternalDataManagerDataItemId> dataIds)
        {
            foreach (ExternalDataManagerDataItemId dataId in dataIds)
            {
                ElementId eleId = new ElementId(dataId.Id);
                ExternalDataTypeManager.UnloadLink(document, eleId);
            }
        }
        /// <summary>
        /// Remove the Navisworks link.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="eleId"></param>
        private void OnRemoveCommand(Document document, IList<ExternalDataManagerDataItemId> dataIds)
        {
            foreach (ExternalDataManagerDataItemId dataId in dataIds)
            {
                ElementId eleId = new ElementId(dataId.Id);
                // Removal is by type, so every placed instance of the type is affected.
                ExternalDataTypeManager.RemoveLinkType(document, eleId);               
            }
        }
        private enum PlacementType { Main, OriginToOrigin, SharedOrigin };
        /// <summary>
        /// PlaceInstance
        /// </summary>
        /// <param name="document"></param>
        /// <param name="dataIds"></param>
        /// <param name="placementType"></param>
       private void OnPlaceInstanceCommand(Document document, IList<ExternalDataManagerDataItemId> dataIds, CoordinationModelDataProvider.PlacementType placementType)
        {
            var dictionary = ExternalDataTypeManager.GetExternalDataTypes(document, BIM360ExternalDataTypeServer.Id);
            foreach (ExternalDataManagerDataItemId dataId in dataIds)
            {
                ElementId id = new ElementId(dataId.Id);
                // Only cloud link types can be placed. Selected scenario models are skipped.
                if (dictionary.ContainsKey(id))
                {
                    ExternalDataType edt = dictionary[id];
                    // Main leaves the stored initial transform as it is. Origin to origin resets
                    // it to identity, and shared origin uses the project position.
                    switch (placementType)
                    {
                        case CoordinationModelDataProvider.PlacementType.OriginToOrigin:
                            edt.SetInitialTransform(Transform.Identity);
                            break;
                        case CoordinationModelDataProvider.PlacementType.SharedOrigin:
                            var tf = BIM360ExternalDataTypeServer.GetProjectPositionTransform(document);
                            edt.SetInitialTransform(tf);
                            break;
                    }
                    ExternalDataTypeManager.AddLink(document, edt);
                }
            }
        }
        /// <summary>
        /// The handler for context menu item of show navisworks link
        /// </summary>
        /// <param name="document"> The document containing the external Navisworks link instance. </param>
        /// <param name="dataId"> The specific id of Navisworks link to be visited. </param>
        private void OnShowCommand(Document document, IList<ExternalDataManagerDataItemId> dataIds)
        {
            // A set is used so that instances shared by several selected types are shown only
            // once.
            HashSet<ElementId> ids = new();
            foreach (ExternalDataManagerDataItemId dataId in dataIds)
            {
                ElementId id = new ElementId(dataId.Id);
                var ext = ExternalDataTypeManager.GetExternalDataType(document, id);
                if (ext != null)
                {
                    var links = ExternalDataTypeManager.GetInstancesOfExternalDataType(document, ext);
                    if (links != null)
                    {
                        ids = ids.Union(links).ToHashSet();
                    }
                }
            }
            // This is called even when no instances were found, in which case it receives an empty
            // set.
            CoordinationModelUIApplication.ShowElements(document, ids);
        }

        /// <summary>
        /// Reloads the scenario from the cloud without forcing a re-download.
        /// Uses SyncWithScenarioData with SyncImmediately=true to sync with the scenario,
        /// then refreshes the view.
        /// </summary>
        private void OnReloadScenarioCommand(Document document)
        {
            if (document == null)
                return;

            try
            {
                // Get FormaConnectedAPI from document
                if (document.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>() is IFormaConnectedUIProvider formaConnectedAPI)
                {
                    // Create SyncWithScenarioData with SyncImmediately=true
                    SyncWithScenarioData syncUIData = new SyncWithScenarioData();
                    // SyncImmediately asks for the sync to run straight away instead of being
                    // deferred.
                    syncUIData.SyncImmediately = true;
                    
                    // Sync with scenario directly without closing and reopening
                    FormaScenarioOperationUtil.SyncWithScenario(document, syncUIData);
                }

                // Refresh the active view
                try
                {
                    var uidoc = new UIDocument(document);
                    uidoc.RefreshActiveView();
                    uidoc.UpdateAllOpenViews();
                }
                catch
                {
                    // Ignore refresh errors
                }
            }
            catch (Exception ex)
            {
                // Sync failures are written only to the journal. No dialog is shown.
                CoordinationModelUIApplication.WriteJournalComment("Failed to reload scenario: " + ex.Message);
            }
        }

        /// <summary>
        /// Determines if a document is connected to a Forma connected scenario.
        /// </summary>
        /// <param name="doc">The document to check.</param>
        /// <returns>True if the document is connected to a scenario, false otherwise.</returns>
        public static bool IsDocumentConnectedToScenario(Document doc)
        {
            // This repeats the checks in GetActiveScenarioName but stops before fetching the
            // scenario, so a scenario that cannot be loaded still counts as connected.
            if (doc == null || !doc.IsModelInCloud)
            {
                return false;
            }

            try
            {
                IFormaConnectedUIProvider formaConnectedAPI = doc.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
                if (formaConnectedAPI == null)
                {
                    return false;
                }

                ScenarioBasicInfo activeScenarioInfo = formaConnectedAPI.GetActiveScenario(doc);
                if (activeScenarioInfo == null)
                {
                    return false;
                }

                if (string.IsNullOrEmpty(activeScenarioInfo.ScenarioFileUrn))
                {
                    return false;
                }

                return true;
            }
            catch
            {
                // If any error occurs, return false
                return false;
            }
        }

    }
}
