/*
 * Connects a web-based grid to the external data manager servers and the Revit document. The
 * constructor records every server and command once, and SetNewDialog builds the column schemas
 * for the current dialog. UpdateData asks each server for its items and turns them into per-server
 * JSON rows with sanitized, unique row names. It also rebuilds a map from those names back to item
 * ids, and getData and GetData serve the cached rows to the page. Page callbacks pass row ids of
 * the form "serverGuid|rowName", which are resolved through that map before commands, value edits,
 * thumbnails or tool lists reach the servers. Work is sent to the dialog's Dispatcher or to
 * ExternalEventsManager depending on whether the dialog is modal. UpdateData must have run before
 * any row-based call can resolve a row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.ADPDesktopSDK;
using Autodesk.ADPDesktopSDK.Facets;
using AddInJournalClient;
using UserInterfaceUtility.Framework.APIHandlers;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Autodesk.CoordinationModelUI.CoordinationModelDataProvider;

namespace ExternalDataMgrUI
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ExternalDataMgrBrowserHost : BrowserHost
    {
        /// <summary>
        /// Dialog whose Dispatcher runs work on the UI thread. Most entry points return early while
        /// it is null, which is the state SetNewDialog(null) leaves behind.
        /// </summary>
        ManageLinkDlg m_hostDlg;
        /// <summary>
        /// Control that HandleEvent posts messages to. It is replaced together with the dialog in
        /// SetNewDialog.
        /// </summary>
        WebBrowserControl m_browserControl;

        /// <summary>
        /// Server id to server, filled only in the constructor. UpdateData iterates it, GetServer
        /// reads it, and its count is checked against the cached data list.
        /// </summary>
        private readonly Dictionary<Guid, IExternalDataManagerServer> m_extServers = new Dictionary<Guid, IExternalDataManagerServer>();
        /// <summary>
        /// Every known command by guid. It supplies display names, the multi-item flag and the
        /// executable flag used when tool buttons are built.
        /// </summary>
        private readonly Dictionary<Guid, InternalCommand> m_allCommands = new Dictionary<Guid, InternalCommand>();
		/// <summary>
		/// Maps each "add" command to the server that offers it, so onCommand can run an add
		/// command on that server whatever rows are picked. If two servers list the same add
		/// command, the server enumerated later wins.
		/// </summary>
		private readonly Dictionary<Guid, Guid> m_addCommandServerIdMap = new Dictionary<Guid, Guid>();

        /// <summary>
        /// Worker parked by onCommand when a place command must wait until the modal dialog has
        /// closed.
        /// </summary>
        internal CommandHandlerWorker m_cmdWorker;

        /// <summary>
        /// Fixed server ids that onCommand compares with the resolved server to choose how a
        /// command is dispatched. The coordination-model id is taken from the provider class
        /// instead of a literal.
        /// </summary>
        static readonly Guid ImageLinkServerId = new Guid("d8f6dcb2-f031-4531-b9b4-557c7fb8f1a4");
        static readonly Guid PDFLinkServerId = new Guid("a17c032d-eac9-4baa-843a-f7d88a4d9292");
        static readonly Guid LinkTopoServerId = new Guid("238762ea-f491-4d6d-8f73-c1e08bdea27c");
        static readonly Guid CoordinationModelServerID = Autodesk.CoordinationModelUI.CoordinationModelDataProvider.CoordinationModelServerID;
        static readonly Guid RVTLinkServerID = new Guid("B9AC22AD-3594-4BF8-94A1-D14651D5B4BE");
        /// <summary>
        /// Command id given to the extra Export tool, which getContentToolsConfig adds only in a
        /// specific debug mode.
        /// </summary>
        internal static readonly Guid InternalExportToolId = new Guid("b7811ff3-d539-4a74-8189-fa2dadb33cc2");
        /// <summary>
        /// Reload-scenario command id. onCommand routes this command to the coordination-model
        /// server when the picked rows name no single server.
        /// </summary>
        static readonly Guid ReloadScenarioCommandId = Autodesk.CoordinationModelUI.CoordinationModelDataProvider.ReloadScenario;
        /// <summary>
        /// Schema ids written into the table and details schemas so the page can tell the two
        /// apart.
        /// </summary>
        static readonly string DataReferencingSchemaID = "0997dcd9-30a5-472a-9f09-14a3a99caa9a";
        static readonly string DataReferencingDetailsSchemaID = "1f84d7e8-60fb-4589-b8d1-9afa6d692474";
        /// <summary>
        /// Server id that onCommand groups with the topo and coordination-model servers for
        /// asynchronous execution in a modal dialog.
        /// </summary>
        static readonly Guid ExtendedPropertiesId = new Guid("55798201-A489-484B-BE88-B3BC50CA055A");
        /// <summary>
        /// Element ids that UpdateData walks to flag rows whose types are selected. It must be
        /// non-null before UpdateData runs, because it is iterated without a check.
        /// </summary>
        internal IList<Autodesk.Revit.DB.ElementId> m_selection;

        /// <summary>
        /// One entry per server that returned data. UpdateData replaces it wholesale, and every
        /// reader takes a lock on it first.
        /// </summary>
        IList<ServerDataInfo> m_serverDataList = new List<ServerDataInfo>();

        /// <summary>
        /// Filled in place by setTableSchema and setDetailsSchema, then serialized on request by
        /// getSchema and getDetailsSchema.
        /// </summary>
        private TableSchema m_tableSchema;
        private DetailSchema<RowDefinition> m_detailsSchema;

        /// <summary>
        /// Component name and type stamped on every ADP component facet sent by logJournalComment.
        /// </summary>
        private const string dataRefrenceComponentName = "Rvt.DataReference";
        private const string dataRefrenceComponentType = "waypoint";

        /// <summary>
        /// Backing field for IsCommandRunning. Only a change of value has any effect.
        /// </summary>
        bool m_isCommandRunning = false;
        /// <summary>
        /// Each flag lets at most one asynchronous journal event of its kind be pending. The
        /// event's completion callback clears the flag.
        /// </summary>
        bool m_uiUpdateAsyncJournalPending = false;
        bool m_selectionChangeAsyncJournalPending = false;

        /// <summary>
        /// Per server, maps a sanitized row name to the item id the server reported. UpdateData
        /// rebuilds it, and every row-id lookup goes through it.
        /// </summary>
        Dictionary<Guid, Dictionary<string, long>> m_serverNameToIdMap = new Dictionary<Guid, Dictionary<string, long>>();

        /// <summary>
        /// The most recently constructed host. RaiseUpdateDataEvent marks this instance dirty.
        /// </summary>
        public static ExternalDataMgrBrowserHost Instance { get; private set; }

        /// <summary>
        /// New guid per host, used as the AddInId when ADP data is sent.
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();

        /// <summary>
        /// Starts true, so the first non-forced UpdateData loads data. UpdateData clears it when it
        /// finishes, and RaiseUpdateDataEvent sets it again.
        /// </summary>
        public bool IsDirty { get; set; } = true;

        /// <summary>
        /// Reads the server and command registries once, so servers registered later are not seen
        /// by this host. The style is set and the schemas are built before the instance is
        /// published through Instance.
        /// </summary>
        public ExternalDataMgrBrowserHost(ManageLinkDlg dlg, WebBrowserControl browserControl)
        {
            var servers = ExternalDataManagerUtils.GetServers();
            foreach (var server in servers)
            {
                // A server id repeated in GetServers keeps only the last server with that id.
                m_extServers[server.GetServerId()] = server;
                var addCommandIds = server.GetCommandsForAdd();
                foreach (var commandId in addCommandIds)
                {
                    m_addCommandServerIdMap[commandId.Guid] = server.GetServerId();
                }
            }

            var allCommands = ExternalDataManagerUtils.GetAllCommands();
            foreach (var command in allCommands)
            {
                // Copies each command's id, name, multi-item flag and executable flag. A repeated
                // guid keeps the last command.
                m_allCommands[command.Id.Guid] = new InternalCommand(command.Id.Guid, command.Name, command.SupportMultiItems, command.Executable);
            }

            setCustomizeStyle();
            SetNewDialog(dlg, browserControl);
            Instance = this;
        }

        /// <summary>
        /// With a null dialog, drops the cached rows and name map and calls the utility close hook,
        /// so lookups fail until the next UpdateData. With a dialog, rebuilds both schemas, because
        /// the scenario and LT checks inside them depend on the active document at that moment.
        /// </summary>
        public void SetNewDialog(ManageLinkDlg dlg, WebBrowserControl browserControl)
        {
            m_hostDlg = dlg;
            m_browserControl = browserControl;
            if (dlg == null)
            {
                // Clean up static data to avoid memory leak
                lock (m_serverDataList)
                {
                    // Each collection is cleared under its own lock, matching the locks the
                    // readers take.
                    m_serverDataList.Clear();
                }
                lock (m_serverNameToIdMap)
                {
                    m_serverNameToIdMap.Clear();
                }
                ExternalDataManagerUtils.OnClose();
            }
            else
            {
                // Create schema file, which specify the UI column/row definitions
                setTableSchema();
                setDetailsSchema();
            }
        }

        /// <summary>
        /// One grid row built by UpdateData from a server item. Id holds the sanitized,
        /// per-server-unique name that the page later sends back after the server guid.
        /// </summary>
        internal class InternalExternalDataManagerDataItem
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public string Path { get; set; }
            public int Size { get; set; }
            public LinkedFileStatus Status { get; set; }
            public string ReferenceType { get; set; }
            public string PathType { get; set; }
            public string Resolution { get; set; }
            public string Version { get; set; }
            public string LocalAlias { get; set; }
            /// <summary>
            /// The count column and the count detail row both declare -1 as their invalid value.
            /// </summary>
            public int Count { get; set; }
            public int PositionsNotSaved { get; set; }
            /// <summary>
            /// ScenarioDisplayName carries the scenario name itself, while ScenarioName carries
            /// only tooltip text, or empty when the item has no scenario.
            /// </summary>
            public string ScenarioDisplayName { get; set; }
            public string ScenarioName { get; set; }
        }

		/// <summary>
		/// Copy of a cached entry used by getDataDump, so scenario fields can be stripped from data
		/// without changing the cached ServerDataInfo objects.
		/// </summary>
		private class ServerDataInfoDump
        {
			public Guid serverId { get; set; }
            public string serverName { get; set; }
            public string data { get; set; }
		}

        /// <summary>
        /// Width presets passed to CreateColumn and CreateChoiceColumn as the default, maximum and
        /// minimum widths of a column.
        /// </summary>
        private static class ColumnWidth
        {
            public const int ExtraSmall = 64;
            public const int Small = 88;
            public const int Medium = 152;
            public const int Large = 184;
            public const int ExtraLarge = 256;

            public const int MaxSmall = 160;
            public const int MaxMedium = 200;
            public const int MaxLarge = 600;
            public const int MinSmall = 64;
            public const int MinMedium = 88;
            public const int MinLarge = 136;
        }

        /// <summary>
        /// Builds a plain column definition. invalidValue is assigned only when a value is given,
        /// so other columns keep the definition's own default.
        /// </summary>
        private ColumnDefinition CreateColumn(string id, string header, BrowserDataType dataType, int width, int maxWidth, int minWidth,
            string textAlign = "left", bool sortable = false, bool enableTooltip = false, string invalidValue = null)
        {
            ColumnDefinition definition = new ColumnDefinition(id, header)
            {
                width = width,
                maxWidth = maxWidth,
                minWidth = minWidth,
                dataType = dataType,
                textAlign = textAlign,
                sortable = sortable,
                enableTooltip = enableTooltip,
            };
            if (invalidValue != null)
            {
                definition.invalidValue = invalidValue;
            }
            return definition;
        }

        /// <summary>
        /// Builds a Choice column. choiceList holds groups of key and display-text pairs, and the
        /// chosen key is what onValueChange receives as newValue.
        /// </summary>
        private ColumnDefinition CreateChoiceColumn(string id, string header, int width, int maxWidth, int minWidth, 
                                                    IList<IList<KeyValuePair<string, string>>> choiceList, string textAlign = "left", bool sortable = false)
        {
            ColumnDefinition definition = new ColumnDefinition(id, header)
            {
                width = width,
                maxWidth = maxWidth,
                minWidth = minWidth,
                dataType = BrowserDataType.Choice,
                textAlign = textAlign,
                sortable = sortable,
                choiceList = choiceList
            };
            return definition;
        }

        /// <summary>
        /// Builds the grid columns in display order. The scenario column appears only for documents
        /// connected to a scenario, and the positions column only outside LT.
        /// </summary>
        private void setTableSchema()
        {
            IList<ColumnDefinition> columnDefinitions = new List<ColumnDefinition>();

            // Determine whether the active document is connected to a Fusion Model Life Cycle (Formarly known as AEC OS)
            bool isDocConnectedToScenario = false;

            // Any exception from the scenario check is treated as "not connected", so the schema
            // is still built.
            try
            {
                Document doc = App.UIApp?.ActiveUIDocument?.Document;
                isDocConnectedToScenario = doc != null && Autodesk.CoordinationModelUI.CoordinationModelDataProvider.IsDocumentConnectedToScenario(doc);
            }
			catch
            {
                isDocConnectedToScenario = false;
            }

            // The name column uses the grid's tree-group id and is sortable. It is the widest
            // preset.
            columnDefinitions.Add(CreateColumn("__tree_data_group__", ExternalDataMgrUI.Properties.Resource.String_Column_Name, BrowserDataType.String, ColumnWidth.ExtraLarge, ColumnWidth.MaxLarge, ColumnWidth.MinLarge, "left", true));
            // The status column is a fixed-width icon column. Equal width, max and min stop it
            // from being resized.
            columnDefinitions.Add(CreateColumn("status", ExternalDataMgrUI.Properties.Resource.String_Column_Status, BrowserDataType.Icon, ColumnWidth.ExtraSmall, ColumnWidth.ExtraSmall, ColumnWidth.ExtraSmall, "center", true, enableTooltip: true));
            if (isDocConnectedToScenario)
            {

                // The table's scenario column is an icon whose tooltip comes from the row's
                // scenarioName value, which UpdateData fills with tooltip text.
                columnDefinitions.Add(CreateColumn("scenarioName", ExternalDataMgrUI.Properties.Resource.String_Column_Scenario_Name, BrowserDataType.Icon, ColumnWidth.Small, ColumnWidth.Small, ColumnWidth.Small, "center", true, enableTooltip: true));

            }
            // Picking a choice sends the key, for example "OverlayReferenceType", through
            // onValueChange to onReferenceTypeChanged.
            columnDefinitions.Add(CreateChoiceColumn("referenceType", ExternalDataMgrUI.Properties.Resource.String_Column_Reference_Type, ColumnWidth.Medium, ColumnWidth.MaxSmall, ColumnWidth.MinLarge,
                                                     new List<IList<KeyValuePair<string, string>>>() { 
                                                         new List<KeyValuePair<string, string>>() { 
                                                             { new KeyValuePair<string, string>("OverlayReferenceType", ExternalDataMgrUI.Properties.Resource.String_Reference_Type_Overlay) },
                                                             { new KeyValuePair<string, string>("AttachmentReferenceType", ExternalDataMgrUI.Properties.Resource.String_Reference_Type_Attachment) },
                                                     } }, "left", true));
            columnDefinitions.Add(CreateColumn("path", ExternalDataMgrUI.Properties.Resource.String_Column_Saved_Path, BrowserDataType.String, ColumnWidth.Large, ColumnWidth.MaxLarge, ColumnWidth.MinLarge, "left", false, true));
            // Picking a choice sends "AbsolutePathType" or "RelativePathType" through
            // onValueChange to onPathTypeChanged.
            columnDefinitions.Add(CreateChoiceColumn("pathType", ExternalDataMgrUI.Properties.Resource.String_Column_Path_Type, ColumnWidth.Medium, ColumnWidth.MaxSmall, ColumnWidth.MinLarge,
                                                     new List<IList<KeyValuePair<string, string>>>() { 
                                                         new List<KeyValuePair<string, string>>() { 
                                                             { new KeyValuePair<string, string>("AbsolutePathType", ExternalDataMgrUI.Properties.Resource.String_Path_Type_Absolute) },
                                                             { new KeyValuePair<string, string>("RelativePathType", ExternalDataMgrUI.Properties.Resource.String_Path_Type_Relative) },
                                                     } }, "left", false));
            columnDefinitions.Add(CreateColumn("size", ExternalDataMgrUI.Properties.Resource.String_Column_File_Size, BrowserDataType.Number, ColumnWidth.Small, ColumnWidth.MaxSmall, ColumnWidth.MinSmall, "right", false));
            if (!getIsLT())
            {
                columnDefinitions.Add(CreateColumn("positionsNotSaved", ExternalDataMgrUI.Properties.Resource.String_Column_Positions_Not_Saved, BrowserDataType.Boolean, ColumnWidth.Medium, ColumnWidth.MaxSmall, ColumnWidth.MinMedium, "center"));
            }
            // A count of -1 is declared as the invalid value.
            columnDefinitions.Add(CreateColumn("count", ExternalDataMgrUI.Properties.Resource.String_Column_Count, BrowserDataType.Number, ColumnWidth.Small, ColumnWidth.MaxSmall, ColumnWidth.MinSmall, "right", false, invalidValue: "-1"));
            columnDefinitions.Add(CreateColumn("resolution", ExternalDataMgrUI.Properties.Resource.String_Column_Resolution, BrowserDataType.String, ColumnWidth.Small, ColumnWidth.MaxSmall, ColumnWidth.MinSmall, "right"));
            columnDefinitions.Add(CreateColumn("version", ExternalDataMgrUI.Properties.Resource.String_Column_Version, BrowserDataType.String, ColumnWidth.Small, ColumnWidth.MaxSmall, ColumnWidth.MinSmall, "right"));
            columnDefinitions.Add(CreateColumn("localAlias", ExternalDataMgrUI.Properties.Resource.String_Column_Local_Alias, BrowserDataType.String, ColumnWidth.Medium, ColumnWidth.MaxMedium, ColumnWidth.MinLarge, "right"));

            // The schema id and column list are written last, after all conditional columns have
            // been decided.
            m_tableSchema.schemaId = DataReferencingSchemaID;
            m_tableSchema.columnsDefinition = columnDefinitions;
        }
        /// <summary>
        /// Builds the side-panel list of fields for the selected rows, using the same keys as the
        /// table columns. The exception is the scenario row, which reads scenarioDisplayName so the
        /// panel shows the actual scenario name instead of tooltip text.
        /// </summary>
        private void setDetailsSchema()
        {
            IList<RowDefinition> columnDefinitions = new List<RowDefinition>();

            // Determine whether the active document is connected to a Fusion Model Life Cycle (Formarly known as AEC OS)
            bool isDocConnectedToScenario = false;

            // Same fallback as in setTableSchema: a failing scenario check hides the scenario row.
            try
            {
                Document doc = App.UIApp?.ActiveUIDocument?.Document;
                isDocConnectedToScenario = doc != null && Autodesk.CoordinationModelUI.CoordinationModelDataProvider.IsDocumentConnectedToScenario(doc);
            }
            catch
            {
                isDocConnectedToScenario = false;
            }

            RowDefinition status = new RowDefinition("status", ExternalDataMgrUI.Properties.Resource.String_Column_Status);
            status.dataType = BrowserDataType.String;

            columnDefinitions.Add(status);

            RowDefinition size = new RowDefinition("size", ExternalDataMgrUI.Properties.Resource.String_Column_File_Size);
            size.dataType = BrowserDataType.Number;

            columnDefinitions.Add(size);

            RowDefinition referenceType = new RowDefinition("referenceType", ExternalDataMgrUI.Properties.Resource.String_Column_Reference_Type);
            referenceType.dataType = BrowserDataType.Choice;
            referenceType.choiceList = new List<IList<KeyValuePair<string, string>>>() { 
                                              new List<KeyValuePair<string, string>>() { 
                                                     { new KeyValuePair<string, string>("OverlayReferenceType", ExternalDataMgrUI.Properties.Resource.String_Reference_Type_Overlay) },
                                                     { new KeyValuePair<string, string>("AttachmentReferenceType", ExternalDataMgrUI.Properties.Resource.String_Reference_Type_Attachment) }
                                              } };
            columnDefinitions.Add(referenceType);

            RowDefinition resolution = new RowDefinition("resolution", ExternalDataMgrUI.Properties.Resource.String_Column_Resolution);
            resolution.dataType = BrowserDataType.String;

            columnDefinitions.Add(resolution);

            if (!getIsLT())
            {
	            RowDefinition positionsNotSaved = new RowDefinition("positionsNotSaved", ExternalDataMgrUI.Properties.Resource.String_Column_Positions_Not_Saved);
	            positionsNotSaved.dataType = BrowserDataType.Boolean;

	            columnDefinitions.Add(positionsNotSaved);
            }

            RowDefinition version = new RowDefinition("version", ExternalDataMgrUI.Properties.Resource.String_Column_Version);
            version.dataType = BrowserDataType.String;

            columnDefinitions.Add(version);

            RowDefinition localAlias = new RowDefinition("localAlias", ExternalDataMgrUI.Properties.Resource.String_Column_Local_Alias);
            localAlias.dataType = BrowserDataType.String;

            columnDefinitions.Add(localAlias);

            RowDefinition count = new RowDefinition("count", ExternalDataMgrUI.Properties.Resource.String_Column_Count);
            count.dataType = BrowserDataType.Number;
            // Matches the table's count column, which also treats -1 as invalid.
            count.invalidValue = "-1";
            columnDefinitions.Add(count);

            RowDefinition pathType = new RowDefinition("pathType", ExternalDataMgrUI.Properties.Resource.String_Column_Path_Type);
            pathType.dataType = BrowserDataType.Choice;
            pathType.choiceList = new List<IList<KeyValuePair<string, string>>>() { 
                                              new List<KeyValuePair<string, string>>() { 
                                                     { new KeyValuePair<string, string>("AbsolutePathType", ExternalDataMgrUI.Properties.Resource.String_Path_Type_Absolute) },
                                                     { new KeyValuePair<string, string>("RelativePathType", ExternalDataMgrUI.Properties.Resource.String_Path_Type_Relative) }}};
            columnDefinitions.Add(pathType);

            RowDefinition path = new RowDefinition("path", ExternalDataMgrUI.Properties.Resource.String_Column_Saved_Path);
            path.dataType = BrowserDataType.String;
            path.enableTooltip = true;

            columnDefinitions.Add(path);

            // The scenario row is added last, so it appears at the bottom of the panel when
            // present.
            if (isDocConnectedToScenario)
            {
                RowDefinition scenarioName = new RowDefinition("scenarioDisplayName", ExternalDataMgrUI.Properties.Resource.String_Column_Scenario_Name);
                scenarioName.dataType = BrowserDataType.String;

                columnDefinitions.Add(scenarioName);
            }
            m_detailsSchema.detailsSchemaId = DataReferencingDetailsSchemaID;
            // The list control type makes the panel show label/value rows for the fields defined
            // above.
            m_detailsSchema.controlType = DetailContolType.List;
            m_detailsSchema.itemsDefinition = columnDefinitions;
        }

        private void setCustomizeStyle()
        {
            // Turns on four grid features. getCustomizeStyle serializes the flags for the page.
            m_customizeStyle.enableSnowmanButton = true;
            m_customizeStyle.enableColumnSetting = true;
            m_customizeStyle.enableSidePanel = true;
            m_customizeStyle.enableTypeFilter = true;
        }

        public override string getSchema()
        {
            // Serializes the schema that setTableSchema last built.
            return JsonConvert.SerializeObject(m_tableSchema);
        }
        public override string getData()
        {
            // Returns every cached server entry. A count mismatch is only journaled, for example
            // when a server was skipped in a family document or its GetData failed.
            lock (m_serverDataList)
            {
                if (m_serverDataList.Count != m_extServers.Count)
                {
                    App.UIApp.Application.WriteJournalComment("Data list count does not match server count!", true);
                }
                return List2Json(m_serverDataList);
            }
        }

        /// <summary>
        /// Same cache as getData, but with scenario fields removed from each server's data when the
        /// document is not connected to a scenario. The check runs at call time.
        /// </summary>
        internal string getDataDump()
        {
            lock (m_serverDataList)
            {
                if (m_serverDataList.Count != m_extServers.Count)
                {
                    App.UIApp.Application.WriteJournalComment("Data list count does not match server count!", true);
                }
                // Determine whether the active document is connected to a Fusion Model Life Cycle (Formarly known as AEC OS)
                bool isDocConnectedToScenario = false;
                try
                {
                    Document doc = App.UIApp?.ActiveUIDocument?.Document;
                    isDocConnectedToScenario = doc != null && Autodesk.CoordinationModelUI.CoordinationModelDataProvider.IsDocumentConnectedToScenario(doc);
                }
                catch
                {
                    isDocConnectedToScenario = false;
                }

				// The projection creates new objects, so stripping never alters the cached
				// strings.
				var newList = m_serverDataList.Select(s => new ServerDataInfoDump()
                {
                    serverId = s.serverId,
                    serverName = s.serverName,
                    data = isDocConnectedToScenario ? s.data : StripScenarioFieldsFromDataJson(s.data),
                }).ToList();

                return JsonConvert.SerializeObject(newList);
            }
        }

        // Removes scenarioName/scenarioDisplayName properties from the provider's JSON payload when the
        // document is not part of a CM scenario. This prevents ADP Home and the schema/UI from forcing the
        // Scenario Name column when this feature is not enabled.
        private static string StripScenarioFieldsFromDataJson(string dataJson)
        {
            // Null, empty or whitespace data is passed through unchanged.
            if (string.IsNullOrWhiteSpace(dataJson))
            {
                return dataJson;
            }

            try
            {
                JToken token = JToken.Parse(dataJson);
                RemoveScenarioFieldsRecursive(token);
                // Re-serialized without indentation. Input that cannot be parsed falls to the
                // catch and is returned as given.
                return token.ToString(Formatting.None);
            }
            catch
            {
                return dataJson;
            }
        }

        /// <summary>
        /// Removes scenarioName and scenarioDisplayName properties, ignoring case, at every nesting
        /// depth. For example, [{"Name":"A","ScenarioName":"x"}] becomes [{"Name":"A"}]. Primitive
        /// tokens are left alone.
        /// </summary>
        private static void RemoveScenarioFieldsRecursive(JToken token)
        {
            if (token == null)
            {
                return;
            }

            if (token is JObject jo)
            {
                // The matches are collected first, because removing properties while enumerating
                // them would invalidate the enumeration.
                var propsToRemove = jo.Properties()
                    .Where(p => string.Equals(p.Name, "scenarioName", StringComparison.OrdinalIgnoreCase)
                             || string.Equals(p.Name, "scenarioDisplayName", StringComparison.OrdinalIgnoreCase))
                    .ToList();

                foreach (var p in propsToRemove)
                {
                    p.Remove();
                }

                // Recursion runs on a snapshot of the remaining values, so nested objects and
                // arrays are cleaned as well.
                foreach (var child in jo.Properties().Select(p => p.Value).ToList())
                {
                    RemoveScenarioFieldsRecursive(child);
                }
                return;
            }

            if (token is JArray ja)
            {
                foreach (var child in ja.ToList())
                {
                    RemoveScenarioFieldsRecursive(child);
                }
            }
        }
        /// <summary>
        /// Runs on the UI thread and waits. While an earlier completion event is still pending,
        /// further notifications write nothing, so bursts of updates produce one journal event.
        /// </summary>
        public override void dataChangeUpdateFinished()
        {
            m_hostDlg.Dispatcher.Invoke(
               new Action(
                  () =>
                  {
                      if (m_uiUpdateAsyncJournalPending)
                      {
                          return;
                      }
                      m_uiUpdateAsyncJournalPending = true;
                      JournalWriter.WriteAsyncEvent(
                         "ExternalDataMgr UI update completed.", () => { m_uiUpdateAsyncJournalPending = false; }, -1);
                  }));
        }

        /// <summary>
        /// Same single-pending-event rule as dataChangeUpdateFinished, with a separate flag so the
        /// two event kinds do not block each other.
        /// </summary>
        public override void selectionChangeUpdateFinished()
        {
            m_hostDlg.Dispatcher.Invoke(
               new Action(
                  () =>
                  {
                      if (m_selectionChangeAsyncJournalPending)
                      {
                          return;
                      }
                      m_selectionChangeAsyncJournalPending = true;
                      JournalWriter.WriteAsyncEvent(
                         "ExternalDataMgr selection changed.", () => { m_selectionChangeAsyncJournalPending = false; }, -1);
                  }));
        }

        public override string getDetailsSchema(string rowsJson)
        {
            // Returns the same schema whatever rows are passed.
            return JsonConvert.SerializeObject(m_detailsSchema);
        }

        public string getData(string serverListJson) // Function overload by json parameter
        {
            // Expects a JSON array of server guids. Duplicates collapse in the hash set, and the
            // cached order is kept in the result.
            IList<Guid> serverIds = JsonConvert.DeserializeObject<IList<Guid>>(serverListJson);
            return GetData(serverIds.ToHashSet());
        }

        /// <summary>
        /// Resolves the picked rows to one server and builds a worker for it. In a modal dialog,
        /// place commands close the dialog first, and the topo, coordination-model and
        /// extended-properties commands run asynchronously. Other modal commands run synchronously
        /// on the Dispatcher. In a modeless dialog, commands go through ExternalEventsManager,
        /// except place commands, which run directly.
        /// </summary>
        public override void onCommand(string cmdId, string rowsJson)
        {
            if (m_hostDlg == null)
                return;

            if (String.IsNullOrEmpty(cmdId) || String.IsNullOrEmpty(rowsJson))
                return;

            Guid serverId = Guid.Empty;
            // Guid.Parse throws for a command id that is not a guid. Nothing here catches it.
            Guid cmdIdGuid = Guid.Parse(cmdId);

            Guid addServerId;
            // Add commands are bound to their server whatever rows are picked.
            if (m_addCommandServerIdMap.TryGetValue(cmdIdGuid, out addServerId))
			{
				serverId = addServerId;
            }

            IList<string> pickedRowIds = JsonConvert.DeserializeObject<IList<string>>(rowsJson);
            // Rows whose name is not in the current map are dropped silently.
            Dictionary<Guid, IList<long>> serverAndRows = getServerAndRows(pickedRowIds);

            // For example, one row from server X and one from server Y with a non-add command
            // yields two keys, so nothing runs.
            if (serverAndRows.Count > 1 && Guid.Empty == serverId)
            {
                // If selected rows from different server, Add command are not executable.
                return;
            }

            Guid realServerId = Guid.Empty;
            IList<long> pickedRows = new List<long>();

            // An add command keeps an empty pickedRows even when rows are selected.
            if (Guid.Empty != serverId)
            {
                realServerId = serverId;
            }
            else if (serverAndRows.Count == 1)
            {
                realServerId = serverAndRows.Keys.First();
                pickedRows = serverAndRows[realServerId];
            }
            else if (cmdIdGuid == ReloadScenarioCommandId)
            {
                realServerId = CoordinationModelServerID;

            }
            // A null worker means nothing can be executed for this server and command pair.
            CommandHandlerWorker worker = CommandHandlerWorker.Create(App.GetActiveDocument(), realServerId, cmdIdGuid, pickedRows);
            if (null == worker)
            {
                // No command can be executed.
                return;
            }

            // Only the built-in PlaceInstance command on the image or PDF server counts as a place
            // command.
            bool modelLinkPlaceCommand = (realServerId == ImageLinkServerId || realServerId == PDFLinkServerId)
                && Autodesk.Revit.UI.ExternalDataManagerCommands.BuiltInExternalDataManagerCommands.PlaceInstance.Guid == cmdIdGuid;
            if (m_hostDlg.IsModal)
            {
                if (modelLinkPlaceCommand)
                {
                    // Since its selected item is not from UI
                    // Image placing command can not be executed in the event
                    // Close the dialog to execute it in Idle event.
                    // m_cmdWorker will be executed after the dialog is closed
                    m_cmdWorker = worker;
                    // The dialog is closed on the UI thread. The parked worker is picked up after
                    // the dialog has closed.
                    m_hostDlg.Dispatcher.Invoke(new Action(() =>
                    {
                        m_hostDlg.Close();
                    }));
                }
                else if (realServerId == LinkTopoServerId || realServerId == CoordinationModelServerID || realServerId == ExtendedPropertiesId)
                {
                    // Some commands, like reloading, need to be done out of transaction group, so these commands can't be done here
                    // They also need not be executed in command context, so we can safely execute it async
                    m_hostDlg.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        worker.Execute(App.UIApp);
                    }));

                }
                else
                {
                    // Some commands, like reloading, need to be done before the transaction group, so these commands are handled with this branch
                    m_hostDlg.Dispatcher.Invoke(new Action(() =>
                    {
                        worker.Execute(App.UIApp);
                    }));
                }
            }
            else
            {
                if (modelLinkPlaceCommand)
                {
                    // Since its executed as a result of Idle event, no other command active.
                    // The command can be executed directly on the Dispatcher.
                    m_hostDlg.Dispatcher.Invoke(new Action(() =>
                    {
                        worker.Execute(App.UIApp);
                    }));
                }
                else
                {
                    // A modeless dialog has no modal context to run in, so the worker is queued as
                    // an external event instead.
                    ExternalEventsManager.Instance.Execute(worker);
                }
            }
        }
        /// <summary>
        /// Converts the page's "serverGuid|rowName" id to the stored item id. Rows that cannot be
        /// resolved are ignored. A path-type change is routed to that row's server, while a
        /// reference-type change goes to the shared utility with no server.
        /// </summary>
        public override void onValueChange(string rowId, string columnId, string newValue)
        {
            if (String.IsNullOrEmpty(rowId) || String.IsNullOrEmpty(columnId))
                return;

            var (serverId, rowName) = ExtractServerIdAndName(rowId);
            if (GetIdFromServerNameToIdMap(serverId, rowName, out long pureId) == false)
            {
                return;
            }
            // The item id is passed as a decimal string and parsed back in the handlers.
            var pureRowId = pureId.ToString();
            if (columnId == "pathType")
            {
                onPathTypeChanged(serverId.ToString(), pureRowId, newValue);
            }
            if (columnId == "referenceType")
            {
                onReferenceTypeChanged(pureRowId, newValue);
            }
        }

        /// <summary>
        /// Applies one new value to many rows. Malformed or empty JSON returns quietly, and rows
        /// that cannot be resolved are dropped. Path-type changes are grouped per server inside one
        /// transaction group. For example, "S1|a", "S1|b" and "S2|c" produce one call for S1 with
        /// two ids and one call for S2 with one id.
        /// </summary>
        public override void onValuesChange(string rowsJson, string columnId, string newValue)
        {
            if (string.IsNullOrEmpty(rowsJson) || string.IsNullOrEmpty(columnId))
            {
                return;
            }

            // Deserialize the list of row IDs
            List<string> rowIds = null;
            try
            {
                rowIds = JsonConvert.DeserializeObject<List<string>>(rowsJson);
            }
            catch
            {
                return;
            }

            if (rowIds == null || rowIds.Count == 0)
            {
                return;
            }

            // Extract server IDs and names, then get pure IDs
            var validRowInfo = new List<(Guid serverId, string rowName, long pureId)>();
            foreach (var rowId in rowIds)
            {
                var (serverId, rowName) = ExtractServerIdAndName(rowId);
                if (GetIdFromServerNameToIdMap(serverId, rowName, out long pureId))
                {
                    validRowInfo.Add((serverId, rowName, pureId));
                }
            }

            if (validRowInfo.Count == 0)
            {
                return;
            }

            if (columnId == "pathType")
            {
                // Group by server ID and handle each group with its pure IDs
                var groupedByServer = validRowInfo.GroupBy(info => info.serverId);
                // The group spans every server's change, so an exception from any server rolls all
                // of them back before it is rethrown.
                using (var tg = new TransactionGroup(App.UIApp.ActiveUIDocument.Document, "Change Path Types"))
                {
                    tg.Start();
                    try
                    {
                        foreach (var group in groupedByServer)
                        {
                            var serverGuid = group.Key.ToString();
                            var pureIds = group.Select(info => info.pureId.ToString()).ToList();
                            onPathTypesChanged(serverGuid, pureIds, newValue);
                        }
                        // Assimilate merges the inner transactions into a single undoable step.
                        tg.Assimilate();
                    }
                    catch
                    {
                        tg.RollBack();
                        throw;
                    }
                }
            }
            else if (columnId == "referenceType")
            {
                // For reference type, most servers don't have multiple handling,
                // so we just call the single row method for each row
                var pureIds = validRowInfo.Select(info => info.pureId.ToString()).ToList();
                // All ids go to the utility in one call, whatever server they came from.
                onReferenceTypesChanged(pureIds, newValue);
            }
        }
        public void onCancel()
        {
            if (m_hostDlg == null)
                return;

            // Queues the close on the UI thread and returns at once.
            m_hostDlg.Dispatcher.BeginInvoke(new Action(() =>
            {
                m_hostDlg.Close();
            }));
        }
        /// <summary>
        /// Returns a JSON-encoded "data:image/png;base64,..." string, or an empty non-JSON string
        /// when there is no dialog, the row cannot be resolved, or the worker produced no image.
        /// The worker runs synchronously on the UI thread before its result is read.
        /// </summary>
        public string getThumbnail(string rowIdIn)
        {
            if (m_hostDlg == null)
                return String.Empty;

            if (String.IsNullOrEmpty(rowIdIn))
                return String.Empty;

            var (serverId, rowName) = ExtractServerIdAndName(rowIdIn);
            {
                if (GetIdFromServerNameToIdMap(serverId, rowName, out long pureId) == true)
                {
                    string rowId = pureId.ToString();
                    ThumbnailUpdateWorker worker = new ThumbnailUpdateWorker(rowId);
                    m_hostDlg.Dispatcher.Invoke(new Action(() =>
                    {
                        worker.Execute(App.UIApp);
                    }));
                    string thumbnail = worker.GetImageThumbnail();
                    // An empty thumbnail falls through to the empty return below.
                    if (thumbnail != String.Empty)
                    {
                        // Return in json format
                        return JsonConvert.SerializeObject("data:image/png;base64," + thumbnail);
                    }
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns "[]" without a dialog or rows. In a family document, only servers enabled for
        /// family documents contribute tools. The worker runs synchronously on the UI thread, and
        /// the debug flag adds the Export tool at the end.
        /// </summary>
        public override string getContentToolsConfig(string rowsJson)
        {
            if (m_hostDlg == null || String.IsNullOrEmpty(rowsJson))
                return "[]";

            Document doc = App.UIApp.ActiveUIDocument.Document;
            Dictionary<Guid, IExternalDataManagerServer> servers;

            if (doc.IsFamilyDocument)
            {
                // Only link Data Server commands can be executed in Family document
                servers = m_extServers.Where(s => s.Value.IsEnabledInFamilyDocuments()).ToDictionary(s => s.Key, s => s.Value);
            }
            else
            {
                servers = m_extServers;
            }

            // The worker receives the filtered servers together with every known command, so tools
            // can be named and typed from m_allCommands.
            var worker = new ContentToolsUpdateWorker(doc, rowsJson, servers, m_allCommands);
            m_hostDlg.Dispatcher.Invoke(new Action(() =>
            {
                worker.Execute(App.UIApp);
            }));

            var contentTools = worker.GetContentTools();
            if (Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("EnableManageLinksGridExport"))
            {
                InternalContentTool exportTool = new InternalContentTool("default", "Export", "", InternalExportToolId.ToString());
                contentTools.Add(exportTool);
            }

            return List2Json(contentTools);
        }

        /// <summary>
        /// Like getContentToolsConfig, but for a single row's context menu. All servers are passed,
        /// with no family-document filter.
        /// </summary>
        public override string getContextMenuConfig(string rowId)
        {
            if (m_hostDlg == null || String.IsNullOrEmpty(rowId))
                return "[]";

            Document doc = App.UIApp.ActiveUIDocument.Document;
            var worker = new ContextMenuUpdateWorker(doc, rowId, m_extServers);
            m_hostDlg.Dispatcher.Invoke(new Action(() =>
            {
                worker.Execute(App.UIApp);
            }));

            var contextMenu = worker.GetContentTools();
            return List2Json(contextMenu);
        }

        // Function Parameters:
        //
        // none
        //
        // Return: this class will be parsed to a json string and passed to JS. e.g. 
        // {"enableSnowmanButton":true,"enableColumnSetting":true,"enableSidePanel":true}
        private CustomizeStyle m_customizeStyle = new CustomizeStyle();
        public override string getCustomizeStyle()
        {
            // Serializes the flags set in setCustomizeStyle, which the constructor always runs
            // first.
            return JsonConvert.SerializeObject(m_customizeStyle);
        }

        public void onHelp(string contextID)
        {
            // Opens contextual help for the id the page supplies.
            ContextualHelp contextualHelp = new ContextualHelp(ContextualHelpType.ContextId, contextID);
            contextualHelp.Launch();
        }

        /// <summary>
        /// Flattens a JSON object into string attributes and forwards them to the ADP overload. For
        /// example, {"action":"open","count":3} gives action="open" and count="3". Invalid JSON, or
        /// a missing controlled application, is only journaled or ignored, and nothing is sent.
        /// </summary>
        public override void logJournalComment(string jsonString)
        {
            UIControlledApplication uiCApp = App.UIControlApp;
            if (uiCApp == null || jsonString == null)
            {
                return;
            }

            // Parse whole metadata into individual attributes    
            JObject jMetadata = null;
            try
            {
                jMetadata = JObject.Parse(jsonString);
            }
            catch (JsonReaderException ex)
            {
                uiCApp.ControlledApplication.WriteJournalComment(
                    string.Format("Invalid json is sent to ADP: {0}", ex.Message), true);
            }
            catch (Exception ex)
            {
                uiCApp.ControlledApplication.WriteJournalComment(
                    string.Format("Collect ADP analytical data failed: {0}", ex.Message), true);
            }

            if (jMetadata == null)
            {
                return;
            }

            // Only top-level properties become attributes. A nested object or array is stored as
            // its JSON text.
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            foreach (KeyValuePair<string, JToken> prop in jMetadata)
            {
                if (prop.Value != null && (JToken)prop.Value != null)
                {
                    attributes[prop.Key] = prop.Value.ToString();
                }
            }

            logJournalComment(attributes);
            return;
        }

        /// <summary>
        /// Builds an ADP Core facet scoped to application and session with the Event type. It adds
        /// a component facet carrying the fixed component name and type plus every attribute, and
        /// sends it under this host's Id. Any failure is written to the journal instead of
        /// propagating.
        /// </summary>
        private void logJournalComment(Dictionary<string, string> attributes)
        {
            UIControlledApplication uiCApp = App.UIControlApp;
            AddInId addInId = new AddInId(this.Id);
            if (uiCApp == null || uiCApp.ControlledApplication == null ||
                addInId == null || attributes == null)
            {
                return;
            }

            try
            {
                // Create ADP Core Facet
                Autodesk.ADPDesktopSDK.Facets.Core coreFacet = new Autodesk.ADPDesktopSDK.Facets.Core(null);
                // The two scope flags are combined with a bitwise OR and cast back to the enum
                // type.
                coreFacet.Scope = (Autodesk.ADPDesktopSDK.Facets.Core.ScopeEnum)(
                    Autodesk.ADPDesktopSDK.Facets.Core.ScopeEnum.Application |
                    Autodesk.ADPDesktopSDK.Facets.Core.ScopeEnum.Session);
                coreFacet.Type = Autodesk.ADPDesktopSDK.Facets.Core.TypeEnum.Event;

                // Create ADP Component Facet
                Autodesk.ADPDesktopSDK.Facets.Component compFacet = coreFacet.Facet<Autodesk.ADPDesktopSDK.Facets.Component>();
                compFacet.ComponentName = ExternalDataMgrBrowserHost.dataRefrenceComponentName;
                compFacet.ComponentType = ExternalDataMgrBrowserHost.dataRefrenceComponentType;

                // Add attributes to collect        
                foreach (KeyValuePair<string, string> attr in attributes)
                {
                    compFacet.SetComponentAttribute(attr.Key, attr.Value);
                }

                uiCApp.ControlledApplication.SendAdpData(addInId, coreFacet);
            }
            catch (Exception ex)
            {
                uiCApp.ControlledApplication.WriteJournalComment(
                    string.Format("Collect Data Referencing ADP analytical data failed: {0}", ex.Message), true);
            }
        }

        /// <summary>
        /// Single-row form that reuses the multi-row path.
        /// </summary>
        private void onPathTypeChanged(string serverGuid, string rowId, string pathType)
        {
            List<string> rowIds = new List<string>() { rowId };
            onPathTypesChanged(serverGuid, rowIds, pathType);
        }

        /// <summary>
        /// Runs synchronously on the UI thread. Ids that are not numeric are skipped. Only the
        /// native server whose id string equals serverGuid is called; both strings come from
        /// Guid.ToString, so their formats match.
        /// </summary>
        private void onPathTypesChanged(string serverGuid, List<string> rowIds, string pathType)
        {
            m_hostDlg.Dispatcher.Invoke(new Action(() =>
            {
                Document doc = App.UIApp.ActiveUIDocument.Document;
                List<ExternalDataManagerDataItemId> dataIds = new List<ExternalDataManagerDataItemId>();
                foreach (string rowId in rowIds)
                {
                    if (long.TryParse(rowId, out long id))
                    {
                        dataIds.Add(new ExternalDataManagerDataItemId(id));
                    }
                }

                var nativeServers = ExternalDataManagerUtils.GetNativeServers();
                foreach (var server in nativeServers)
                {
                    if (serverGuid == server.GetServerId().ToString())
                    {
                        server.OnPathTypesChanged(doc, dataIds, pathType);
                    }
                }
            }));
        }

        /// <summary>
        /// Single-row form that reuses the multi-row path.
        /// </summary>
        private void onReferenceTypeChanged(string rowId, string referenceType)
        {
            List<string> rowIds = new List<string>() { rowId };
            onReferenceTypesChanged(rowIds, referenceType);
        }

        /// <summary>
        /// Runs synchronously on the UI thread. Ids that are not numeric are skipped, and the rest
        /// go to the utility in one call without a server.
        /// </summary>
        private void onReferenceTypesChanged(List<string> rowIds, string referenceType)
        {
            m_hostDlg.Dispatcher.Invoke(new Action(() =>
            {
                Document doc = App.UIApp.ActiveUIDocument.Document;
                List<long> ids = new List<long>();
                foreach (string rowId in rowIds)
                {
                    if (long.TryParse(rowId, out long id))
                    {
                        ids.Add(id);
                    }
                }

                ExternalDataManagerUtils.OnReferenceTypesChanged(doc, ids, referenceType);
            }));
        }

        /// <summary>
        /// Returns the document's text for mixed values: the custom text when custom is on,
        /// otherwise the standard value. Returns an empty string when the document has no such
        /// settings.
        /// </summary>
        public string getVariesValue()
        {
            Document doc = App.UIApp.ActiveUIDocument.Document;
            string value = string.Empty;
            MultipleValuesIndicationSettings multipleValuesIndicationSettings = MultipleValuesIndicationSettings.GetMultipleValuesIndicationSettings(doc);
            if (multipleValuesIndicationSettings != null)
            {
                if (multipleValuesIndicationSettings.Custom)
                {
                    value = multipleValuesIndicationSettings.CustomValue;
                }
                else
                {
                    value = multipleValuesIndicationSettings.Value;
                }
            }

            return value;
        }

        public override bool getIsLT()
        {
            // Returns false when the application is not available, so LT-only hiding applies only
            // when LT is positively detected.
            return App.UIApp != null && App.UIApp.Application != null && App.UIApp.Application.Product == Autodesk.Revit.ApplicationServices.ProductType.LT;
        }

        public override string getLanguage()
        {
            return App.Language;
        }

        //This method is used to get current theme of Revit. The purpose is to synchronize the UI theme.
        public override int getCurrentTheme()
        {
            // Falls back to Light when the theme manager throws. The enum is returned as its
            // integer value for the page.
            UITheme theme = UITheme.Light;
            try
            {
                theme = UIThemeManager.CurrentTheme;
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException e)
            {
                App.UIApp.Application.WriteJournalComment("Failed to getCurrentTheme: " + e.Message, false);
            }

            return (int)theme;
        }

        /// <summary>
        /// When the flag changes from true to false while IsDirty is set, a data refresh is raised
        /// at once. Setting the current value again does nothing.
        /// </summary>
        public bool IsCommandRunning
        {
            get
            {
                return m_isCommandRunning;
            }
            set
            {
                if (m_isCommandRunning != value)
                {
                    m_isCommandRunning = value;
                    if (value == false && IsDirty)
                    {
                        RaiseUpdateDataEvent();
                    }
                }
            }
        }

        /// <summary>
        /// Serializes all parameters as one JSON array and posts it to the page. For example,
        /// HandleEvent("DataChanged") posts ["DataChanged"]. An InvalidOperationException is
        /// reported as a debug warning, not rethrown.
        /// </summary>
        public void HandleEvent(params object[] parameters)
        {
            if(m_browserControl != null)
            {
                try
                {
                    string str = JsonConvert.SerializeObject(parameters);
                    m_browserControl.PostWebMessage(str);
                }
                catch (System.InvalidOperationException ex)
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Error when executing js callback: " + ex.Message, "Owner of external data manager", "2024/05/31");
                }
            }    
        }

        internal IExternalDataManagerServer GetServer(Guid serverId)
        {
            // Returns null for an unknown server id.
            if (m_extServers.ContainsKey(serverId))
            {
                return m_extServers[serverId];
            }
            else
            {
                return null;
            }
        }

        internal string GetCommandName(Guid cmdId)
        {
            // Returns an empty string for an unknown command id.
            if (m_allCommands.ContainsKey(cmdId))
            {
                return m_allCommands[cmdId].name;
            }
            else
            {
                return String.Empty;
            }
        }

    // Called in Hook file when changing selection
    private string GetData(HashSet<Guid> servers)
        {
            // Keeps only the cached entries whose server is requested, in cache order. Unknown ids
            // contribute nothing, and the result is serialized directly with JsonConvert.
            IList<ServerDataInfo> trimmedDataList = new List<ServerDataInfo>();
            lock (m_serverDataList)
            {
                if (m_serverDataList.Count != m_extServers.Count)
                {
                    App.UIApp.Application.WriteJournalComment("Data list count does not match server count!", true);
                }
                foreach (ServerDataInfo info in m_serverDataList)
                {
                    if (servers.Contains(info.serverId))
                    {
                        trimmedDataList.Add(info);
                    }
                }
            }
            return JsonConvert.SerializeObject(trimmedDataList);
        }

        /// <summary>
        /// Marks the latest instance dirty, then reloads. In a modal dialog, the worker runs
        /// synchronously on the UI thread; otherwise it is queued as an external event. Without a
        /// dialog, nothing happens.
        /// </summary>
        internal void RaiseUpdateDataEvent()
        {
            if (m_hostDlg == null)
                return;

            Instance.IsDirty = true;

            var worker = new UpdateDataWorker();
            if (m_hostDlg.IsModal)
            {
                m_hostDlg.Dispatcher.Invoke(new Action(() =>
                {
                    worker.Execute(App.UIApp);
                }));
            }
            else
            {
                ExternalEventsManager.Instance.Execute(worker);
            }
        }
        internal void UpdateData(bool force)
        {
            // A clean host skips reloading unless the caller forces it.
            if (IsDirty == false && force == false)
            {
                return;
            }

            lock (m_serverDataList)
            {
                // The old data and map are cleared under their locks, so readers that run before
                // the swap below find nothing.
                m_serverDataList.Clear();
            }
            lock (m_serverNameToIdMap)
            {
                m_serverNameToIdMap.Clear();
            }

            // Determine whether the active document is connected to a Fusion Model Life Cycle (Formarly known as AEC OS)
            IList<ServerDataInfo> dataList = new List<ServerDataInfo>();
            // The scenario state and the active scenario name are read once and applied to every
            // server's items.
            Document doc = App.UIApp.ActiveUIDocument.Document;
            bool isDocConnectedToScenario = Autodesk.CoordinationModelUI.CoordinationModelDataProvider.IsDocumentConnectedToScenario(doc);
            string activeScenarioName = isDocConnectedToScenario
                ? Autodesk.CoordinationModelUI.CoordinationModelDataProvider.GetActiveScenarioName(doc)
                : string.Empty;

            // Collects the type ids of selected image, import and DirectShape instances. Items
            // whose id equals one of these type ids are reported as selected.
            List<ElementId> selectedLinkTypeIds = new List<ElementId>();
            foreach (ElementId eId in m_selection)
            {
                Element e = doc.GetElement(eId);
                if (e is ImageInstance || e is ImportInstance || e is DirectShape)
                {
                    selectedLinkTypeIds.Add(e.GetTypeId());
                }
            }

            Dictionary<Guid, Dictionary<string, long>> serverNameToIdMap = new Dictionary<Guid, Dictionary<string, long>>();
            foreach (var pair in m_extServers)
            {
                var server = pair.Value;
                // In a family document, servers not enabled for family documents are skipped and
                // produce no entry.
                if (doc.IsFamilyDocument && server.IsEnabledInFamilyDocuments() == false)
                {
                    continue;
                }
                IList<ExternalDataManagerDataItem> data;
                try
                {
                    data = server.GetData(doc);
                }
                catch (Autodesk.Revit.Exceptions.ApplicationException ex)
                {
                    App.UIApp.Application.WriteJournalComment(string.Format("GetData in ExternalDataMgrBrowserHost.UpdateData failed: {0}", ex.Message), true);
                    continue;
                }
                IList<InternalExternalDataManagerDataItem> internalData = new List<InternalExternalDataManagerDataItem>();
                Dictionary<string, long> nameIdDict = new Dictionary<string, long>();
                var selectedLinkNames = new List<string>();
                foreach (ExternalDataManagerDataItem i in data)
                {
                    // For scenario-based Revit link rows in a connected document, the server's own
                    // item is overwritten: the scenario name is set, and path and reference type
                    // are blanked.
                    if (server.GetServerId() == RVTLinkServerID
                        && isDocConnectedToScenario
                        && !string.IsNullOrWhiteSpace(activeScenarioName)
                        && ScenarioBasedLinkUtils.IsScenarioBasedRevitLink(doc, i.GetId().Id))
                    {
                        i.ScenarioName = activeScenarioName;
                        i.Path = string.Empty;
                        i.ReferenceType = string.Empty;
                    }

                    var internalItem = new InternalExternalDataManagerDataItem()
                    {
                        Name = i.Name,
                        Path = i.Path,
                        Size = i.Size,
                        Status = i.Status,
                        ReferenceType = i.ReferenceType,
                        PathType = i.PathType,
                        Resolution = i.Resolution,
                        Version = i.Version,
                        LocalAlias = i.LocalAlias,
                        Count = i.Count,
                        PositionsNotSaved = i.PositionsNotSaved,
                        ScenarioDisplayName = i.ScenarioName,
                        ScenarioName = string.IsNullOrWhiteSpace(i.ScenarioName) ? string.Empty : ExternalDataMgrUI.Properties.Resource.String_Tooltip_Scenario_ConnectedToFormaScenario,
                    };

                    // Note that because of asynchronous update arch in ExternalDataManager,
                    // Apparemtly item id generated here can be modified before ExternalDataManager->UpdateData executed
                    // So ExternalDataManager::ServerNameToIdMap is updated repeatedly. It need to be refined in future
                    var idName = i.Name;
                    // Replaces ( ) . , and \ with underscores. For example, "Wall (A).rvt" becomes
                    // "Wall _A__rvt".
                    idName = idName.Replace('(', '_').Replace(')', '_').Replace('.', '_').Replace(',', '_').Replace('\\', '_');
                    var baseIdName = idName;
                    int sufix = 1;
                    // Repeated names within one server get numbered suffixes. For example, three
                    // items named "a_rvt" become "a_rvt", "a_rvt_1" and "a_rvt_2".
                    while (nameIdDict.ContainsKey(idName))
                    {
                        idName = $"{baseIdName}_{sufix}";
                        ++sufix;
                    }
                    internalItem.Id = idName;
                    internalData.Add(internalItem);
                    // This entry is what GetIdFromServerNameToIdMap later resolves from the page's
                    // row name.
                    nameIdDict[idName] = i.GetId().Id;
                    // The item id is compared as an element id against the selected type ids
                    // gathered above.
                    if (selectedLinkTypeIds.Contains(new ElementId(i.GetId().Id)))
                    {
                        selectedLinkNames.Add(internalItem.Id);
                    }
                }
                serverNameToIdMap[server.GetServerId()] = nameIdDict;

                string json = List2Json(internalData);
                ServerDataInfo info;
                // Only a forced update passes the selected row names to ServerDataInfo.
                if (force)
                {
                    info = new ServerDataInfo(server.GetServerId(), server.GetTitle(), json, JsonConvert.SerializeObject(selectedLinkNames));
                }
                else
                {
                    info = new ServerDataInfo(server.GetServerId(), server.GetTitle(), json);
                }
                dataList.Add(info);
            }
            // The new list and map are installed whole under their locks, so readers see either
            // the old state or the complete new one.
            lock (m_serverDataList)
            {
                m_serverDataList = dataList;
            }
            lock (m_serverNameToIdMap)
            {
                m_serverNameToIdMap = serverNameToIdMap;
            }

            App.UIApp.Application.WriteJournalComment("Manage Links Data Updated.", true);
            IsDirty = false;
            // Only a non-forced update tells the page that the data changed.
            if (!force)
            {
                HandleEvent("DataChanged");
            }
        }
        /// <summary>
        /// Builds one toolbar button from a server tool. A known command sets the text and command
        /// id. A command with children becomes "dropdown" when not executable and "split" when
        /// executable. The button is disabled when the command is listed as disabled, or when
        /// several items are picked and the command lacks multi-item support. Unknown commands keep
        /// empty text and command.
        /// </summary>
        internal InternalContentTool ConvertToInternalTool(ExternalDataManagerTool tool, IList<ExternalDataManagerCommandId> disabledCommandIds, bool isMultiSelected)
        {
            InternalContentTool contentTool = new InternalContentTool("default", "", GetIconForTool(tool.CommandId.Guid), "");
            InternalCommand commandInfo;
            if (m_allCommands.TryGetValue(tool.CommandId.Guid, out commandInfo))
            {
                contentTool.text = commandInfo.name;
                contentTool.command = commandInfo.id.ToString();

                // Only a list command with executable button need to be present as split button
                // Other list command will be present as dropdown button
                var childComs = tool.GetChildCommandIds();
                if (childComs.Count > 0)
                {
                    if (!commandInfo.executable)
                    {
                        contentTool.type = "dropdown";
                    }
                    else
                    {
                        contentTool.type = "split";
                    }
                }
                if (disabledCommandIds.Contains(tool.CommandId))
                {
                    contentTool.disabled = true;
                }
                else if (!commandInfo.supportMultiItems & isMultiSelected)
                {
                    // If multi items are selected while command doesn't support multi item, disable it.
                    contentTool.disabled = true;
                }
            }
            // Children missing from m_allCommands are left out of the menu. Each child added
            // follows the same two disabling rules.
            var childCommands = tool.GetChildCommandIds();
            IList<InternalMenuItem> menu = new List<InternalMenuItem>();
            foreach (var commandId in childCommands)
            {
                if (m_allCommands.TryGetValue(commandId.Guid, out commandInfo))
                {
                    InternalMenuItem menuItem = new InternalMenuItem(commandInfo.name, commandInfo.id.ToString());
                    if (disabledCommandIds.Contains(commandId))
                    {
                        menuItem.disabled = true;
                    }
                    else if (!commandInfo.supportMultiItems & isMultiSelected)
                    {
                        // If multi items are selected while command doesn't support multi item, disable it.
                        menuItem.disabled = true;
                    }
                    menu.Add(menuItem);
                }
            }
            contentTool.menu = menu;
            return contentTool;

        }
        /// <summary>
        /// Asks the server whether each tool's command, and each child command, is enabled for
        /// these items. The commands that are not enabled are collected. Null tools give an empty
        /// list.
        /// </summary>
        internal IList<ExternalDataManagerCommandId> CreateDisabledCommandsList(IExternalDataManagerServer server, Document document, IList<ExternalDataManagerTool> tools, IList<ExternalDataManagerDataItemId> dataIds)
        {
            IList<ExternalDataManagerCommandId> disabledCommandIds = new List<ExternalDataManagerCommandId>();
            if (null == tools)
            {
                return disabledCommandIds;
            }
            foreach (var tool in tools)
            {
                if (!server.IsCommandEnabled(document, tool.CommandId, dataIds))
                {
                    disabledCommandIds.Add(tool.CommandId);
                }
                if (tool.GetChildCommandIds() != null)
                {
                    foreach (var childCommand in tool.GetChildCommandIds())
                    {
                        if (!server.IsCommandEnabled(document, childCommand, dataIds))
                        {
                            disabledCommandIds.Add(childCommand);
                        }
                    }
                }
            }

            return disabledCommandIds;
        }
        private string GetIconForTool(Guid cmdId)
        {
            string icon;
            // Built-in commands get their own icon. Any other command falls back to "DEFAULT_16".
            if (AddCommandIds.BuiltInToolIcons.TryGetValue(cmdId, out icon))
            {
                return icon;
            }

            return "DEFAULT_16";
        }

        // pickedRowIds is allowed to be NULL, pickedId contains server guid
        // This func will return a dictionary, indexed by server guid, containing all pickedRowIds for that server
        public Dictionary<Guid, IList<long>> getServerAndRows(IList<string> pickedRowIds)
        {
            // Row ids that cannot be resolved are skipped, so the result can be empty even for a
            // non-empty input.
            Dictionary<Guid, IList<long>> serverAndRows = new Dictionary<Guid, IList<long>>();
         
            if (pickedRowIds == null)
            {
                return serverAndRows;
            }

            // For example, "S1|a", "S1|b" and "S2|c" give S1 mapped to the ids of a and b, and S2
            // mapped to the id of c.
            foreach(var s in pickedRowIds)
            {
                var (serverId, rowName) = ExtractServerIdAndName(s);
                if (GetIdFromServerNameToIdMap(serverId, rowName, out long pureId) == true)
                {
                    if (serverAndRows.ContainsKey(serverId))
                    {
                        serverAndRows[serverId].Add(pureId);
                    }
                    else
                    {
                        IList<long> pickedRows = new List<long>() { pureId };
                        serverAndRows.Add(serverId, pickedRows);
                    }
                }
            }
            return serverAndRows;
        }

        /// <summary>
        /// Returns Guid.Empty with an empty name unless the id splits into exactly two parts. An
        /// unparsable guid part still returns the name with Guid.Empty, which then fails the map
        /// lookup. For example, "a|b|c" gives (Guid.Empty, "").
        /// </summary>
        private (Guid, string) ExtractServerIdAndName(string rowId)
        {
            // Original row id format:
            // serverGuid|rowName   e.g.: "F8AE72DE-E59D-B8BB-1629-121EC3A9B487|RFA_Wall01.rfa", 
            // We extract the externalDataID and id name, store them
            string[] splits = rowId.Split('|');
            if (splits.Length == 2)
            {
                Guid.TryParse(splits[0], out Guid serverIdValue);
                return (serverIdValue, splits[1]);
            }
            else    // Should never happen
            {
                return (Guid.Empty, string.Empty);
            }
        }

        /// <summary>
        /// Resolves a row name through the map UpdateData installed last. It returns false with -1
        /// when either the server or the name is missing, which is always the case before the first
        /// UpdateData or after SetNewDialog(null).
        /// </summary>
        public bool GetIdFromServerNameToIdMap(Guid serverId, string name, out long idValue)
        {
            if (m_serverNameToIdMap.TryGetValue(serverId, out var nameToIdMap)
                && nameToIdMap.TryGetValue(name, out idValue))
            {
                return true;
            }
            idValue = -1;
            return false;
        }
    }
}
