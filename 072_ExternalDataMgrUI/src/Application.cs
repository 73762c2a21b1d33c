/*
 * Provides the add-in's Revit entry point and the data shapes exchanged with the external data
 * manager browser. On startup App takes over the ID_LINKED_DWG command so that running it opens
 * ManageLinkDlg. It also listens for document and theme changes and forwards them to
 * ExternalDataMgrBrowserHost.Instance when one exists. UIControlApp is set at startup, but UIApp
 * is set only when the linked-DWG command runs. The structs are plain JSON payloads for table,
 * detail, toolbar and style settings, and BrowserHost supplies empty default answers for every
 * browser request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AddInJournalClient;
using Autodesk.CoordinationModelUI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using ExternalDataMgrUI.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using UserInterfaceUtility.Framework.APIHandlers;
using UserInterfaceUtility.Framework.Locale;

namespace ExternalDataMgrUI
{
    /// <summary>
    /// Revit external application; Revit calls OnStartup and OnShutdown once each per session.
    /// </summary>
    public class App : IExternalApplication
    {
        /// <summary>
        /// Win32 INI reader used by IsDebugModeEnabled. It copies at most size-1 characters into
        /// retVal and falls back to def when the key or section is absent.
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Gets the UI application.
        /// </summary>
        /// <value>The UI application.</value>
        public static UIApplication UIApp { get; protected set; }

        /// <summary>
        /// Gets the UI application.
        /// </summary>
        /// <value>The UI application.</value>
        public static UIControlledApplication UIControlApp { get; private set; }

        /// <summary>
        /// Get the current session language.
        /// </summary>
        public static string Language { get; protected set; }

        /// <summary>
        /// Requires OnStartup to have run, since UIControlApp is null until then.
        /// </summary>
        public static string GetCurrentUsersAddinsDataFolderPath()
        {
            return UIControlApp.ControlledApplication.CurrentUsersAddinsDataFolderPath;
        }

        /// <summary>
        /// Get active document.
        /// </summary>
        public static Document GetActiveDocument()
        {
            // Returns null until UIApp has been stored, and in this class that happens only in
            // OnManageLinkExecute.
            return UIApp?.ActiveUIDocument.Document;
        }

        public Result OnStartup(UIControlledApplication uiApp)
        {
            UIControlApp = uiApp;

            // Binding ID_LINKED_DWG overrides the built-in command. Revit now asks
            // CanManageLinkExecute whether the command is enabled and calls OnManageLinkExecute
            // when it runs.
            AddInCommandBinding linkedDwgCommandBinding = uiApp.CreateAddInCommandBinding(RevitCommandId.LookupCommandId("ID_LINKED_DWG"));
            linkedDwgCommandBinding.Executed += OnManageLinkExecute;
            linkedDwgCommandBinding.CanExecute += CanManageLinkExecute;
            // The DocumentChanged and ThemeChanged handlers are detached again in OnShutdown.
            uiApp.ControlledApplication.DocumentChanged += AppDocumentChanged;

            uiApp.ThemeChanged += ThemeChanged;

            // Language is converted once, from the name of the Revit language enum value, and is
            // not refreshed later in the session.
            Language = LocaleHelper.convertLanguage(uiApp.ControlledApplication.Language.ToString());
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication uiApp)
        {
            uiApp.ControlledApplication.DocumentChanged -= AppDocumentChanged;
            uiApp.ThemeChanged -= ThemeChanged;
            return Result.Succeeded;
        }

        /// <summary>
        /// Keeps the browser in step with model edits. While a CommandHandlerWorker command is
        /// running, each change only sets IsDirty, so repeated changes collapse into one flag.
        /// Otherwise an update event is raised at once for every change.
        /// </summary>
        public void AppDocumentChanged(object sender, DocumentChangedEventArgs args)
        {
            try
            {
                if (ExternalDataMgrBrowserHost.Instance != null)
                {
                    // Skip dirty refresh after exhibited command to avoid future runtime exception
                    if (ExternalDataMgrBrowserHost.Instance.IsCommandRunning)
                    {
                        ExternalDataMgrBrowserHost.Instance.IsDirty = true;
                    }
                    else
                    {
                        // OnCommand will post its own event, only raise one if their is not command running
                        ExternalDataMgrBrowserHost.Instance.RaiseUpdateDataEvent();
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException ex)
            {
                // Only Revit's ApplicationException is caught and journaled here; other exceptions
                // propagate to Revit.
                UIApp.Application.WriteJournalComment("Failed to post event in DocumentChanged: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Reads the current theme and passes it to the host as a two-element array: the tag
        /// "ThemeChanged" followed by the UITheme value. Nothing is sent when no host instance
        /// exists.
        /// </summary>
        public void ThemeChanged(Object sender, ThemeChangedEventArgs args)
        {
            try {
                UITheme themeValue = UIThemeManager.CurrentTheme;
                ExternalDataMgrBrowserHost.Instance?.HandleEvent(new Object[] { "ThemeChanged", themeValue });
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException ex)
            {
                UIApp.Application.WriteJournalComment("Failed to get CurrentTheme in ThemeChanged: " + ex.Message, false);
            }
        }

        private void CanManageLinkExecute(object sender, Autodesk.Revit.UI.Events.CanExecuteEventArgs e)
        {
            // Revit passes the UIApplication as the sender; any other sender is treated as an
            // error.
            if (!(sender is UIApplication uiApp))
            {
                throw new Exception("Invalid UIApplication.");
            }
            Document doc = uiApp.ActiveUIDocument?.Document;
            // Enabled only when a document is active, the document is writable, and
            // ExternalDataManagerUtils does not disable the link command for it. With no active UI
            // document, doc is null and the command is disabled.
            e.CanExecute = doc != null && !doc.IsReadOnly && !ExternalDataManagerUtils.IsLinkCommandDisabledInDocument(doc);
        }

        /// <summary>
        /// The event of ID_LINKED_DWG command executed will trigger this callback.
        /// </summary>
        /// <param name="sender">The UIApplication object.</param>
        /// <param name="e">The Executed event arguments.</param>
        private void OnManageLinkExecute(object sender, Autodesk.Revit.UI.Events.ExecutedEventArgs e)
        {
            if (!(sender is UIApplication uiApp))
            {
                throw new Exception("Invalid UIApplication.");
            }
            // The selection is captured before CompleteDocEditing runs, and it is null when no UI
            // document is active. It is passed to the dialog either way.
            List<ElementId> selectedIds = uiApp.ActiveUIDocument?.Selection.GetElementIds()?.ToList();
            // This is the only assignment of UIApp in this class, so GetActiveDocument depends on
            // this command having run at least once.
            UIApp = uiApp;
            Document doc = uiApp.ActiveUIDocument?.Document;
            if (doc != null)
            {
                // Any pending edit in the document is completed before the dialog opens.
                ExternalDataManagerUtils.CompleteDocEditing(doc);
            }
            ManageLinkDlg.ShowDialog(uiApp, selectedIds);
        }

        /// <summary>
        /// Returns true only when the key named by debugMode, in section ExternalDataMgr, equals
        /// exactly "1". debug.ini is looked for next to the current journal file and then in the
        /// process's current directory. The first file that exists is used even if it lacks the
        /// key. For example, a value of 1 gives true, while true, 01, an absent key or no file all
        /// give false.
        /// </summary>
        public static bool IsDebugModeEnabled(string debugMode)
        {
            // Before OnStartup there is no journal path to look at, so debug mode is reported off.
            if (UIControlApp == null)
            {
                return false;
            }

            // Check Revit journal folder first
            var path = Path.Combine(Path.GetDirectoryName(UIControlApp.ControlledApplication.RecordingJournalFilename), "debug.ini");
            if (!File.Exists(path))
            {
                // Then fall back to the current directory
                path = Path.Combine(Environment.CurrentDirectory, "debug.ini");
                if (!File.Exists(path))
                {
                    return false;
                }
            }

            // The buffer holds 254 characters plus the terminator; a longer value is truncated and
            // can never equal "1".
            var bufferSize = 255;
            var buffer = new StringBuilder(bufferSize);
            GetPrivateProfileString("ExternalDataMgr", debugMode, "", buffer, bufferSize, path);
            return buffer.ToString() == "1";
        }
    }

    /// <summary>
    /// Column layout for the browser table, identified by schemaId.
    /// </summary>
    public struct TableSchema
    {
        public string schemaId;
        public IList<ColumnDefinition> columnsDefinition;

        public TableSchema(string schemaIdValue, IList<ColumnDefinition> columnsDefinitionValue)
        {
            schemaId = schemaIdValue;
            columnsDefinition = columnsDefinitionValue;
        }
    }

    /// <summary>
    /// Detail-panel schema whose items are of type T; controlType carries the DetailContolType to
    /// use for them.
    /// </summary>
    public struct DetailSchema<T>
    {
        public string detailsSchemaId;
        public DetailContolType controlType;
        public IList<T> itemsDefinition;

        public DetailSchema(string detailsSchemaIdValue, DetailContolType controlTypeValue, IList<T> itemsDefinitionValue)
        {
            detailsSchemaId = detailsSchemaIdValue;
            controlType = controlTypeValue;
            itemsDefinition = itemsDefinitionValue;
        }
    }

    public struct ColumnDefinition
    {
        public string field;
        public string headerName;
        public int width;
        public int maxWidth;
        public int minWidth;
        public bool sortable;
        public bool enableTooltip;
        public string textAlign;
        public bool isEditor;
        public BrowserDataType dataType;
        /// <summary>
        /// A list of option lists made of key/value string pairs. It stays null unless set after
        /// construction.
        /// </summary>
        public IList<IList<KeyValuePair<string, string>>> choiceList;
        //This value will be populated into cell if the value check failed 
        public string invalidValue;

        /// <summary>
        /// Defaults: width 100 with a minimum of 50 and an effectively unlimited maximum of
        /// int.MaxValue. The column is also left-aligned, not sortable, has no tooltip, is
        /// read-only, holds string data and has an empty invalidValue.
        /// </summary>
        public ColumnDefinition(string fieldValue, string headerValue)
        {
            choiceList = null;
            field = fieldValue;
            headerName = headerValue;
            width = 100;
            maxWidth = int.MaxValue;
            minWidth = 50;
            sortable = false;
            enableTooltip = false;
            textAlign = "left";
            isEditor = false;
            dataType = BrowserDataType.String;
            invalidValue = "";
        }
    }

    /// <summary>
    /// Row counterpart of ColumnDefinition, without width, alignment or sorting settings.
    /// </summary>
    public struct RowDefinition
    {
        public string field;
        public string headerName;
        public bool isEditor;
        public bool enableTooltip;
        public BrowserDataType dataType;
        public IList<IList<KeyValuePair<string, string>>> choiceList;
        // This value will be populated into cell if the value check failed 
        public string invalidValue;

        /// <summary>
        /// Defaults to a read-only string row with no tooltip and no choices.
        /// </summary>
        public RowDefinition(string fieldValue, string headerValue)
        {
            choiceList = null;
            field = fieldValue;
            headerName = headerValue;
            enableTooltip = false;
            isEditor = false;
            dataType = BrowserDataType.String;
            invalidValue = "";
        }
    }

    /// <summary>
    /// One server's payload for the browser. data and preSelect are JSON text and are not parsed
    /// here.
    /// </summary>
    public struct ServerDataInfo
    {
        public Guid serverId;
        public string serverName;
        public string data;
        //pre-select items in UI panel, exmple "preSelect":[1,2,3]
        public string preSelect;

        public ServerDataInfo(Guid serverIdValue, string serverNameValue, string dataValue, string preSelectValue)
        {
            serverId = serverIdValue;
            serverName = serverNameValue;
            data = dataValue;
            preSelect = preSelectValue;
        }

        /// <summary>
        /// Defaults preSelect to an empty JSON array, so nothing is pre-selected.
        /// </summary>
        public ServerDataInfo(Guid serverIdValue, string serverNameValue, string dataValue)
            : this(serverIdValue, serverNameValue, dataValue, "[]")
        { }
    }

    /// <summary>
    /// Menu entry; menu holds nested entries and is null for a leaf.
    /// </summary>
    public struct InternalMenuItem
    {
        public string text;
        public string command;
        public bool disabled;
        public IList<InternalMenuItem> menu;

        public InternalMenuItem(string textValue, string commandValue)
        {
            text = textValue;
            command = commandValue;
            disabled = false;
            menu = null;
        }
    }

    /// <summary>
    /// Toolbar entry. The update workers use type values "dropdown", "default" and "divider", and
    /// menu stays null unless a dropdown is built.
    /// </summary>
    public struct InternalContentTool
    {
        public string type;
        public string text;
        public string icon;
        public string command;
        public bool disabled;
        public IList<InternalMenuItem> menu;

        public InternalContentTool(string typeValue, string textValue, string iconValue, string commandValue)
        {
            type = typeValue;
            text = textValue;
            icon = iconValue;
            command = commandValue;
            disabled = false;
            menu = null;
        }
    }

    public struct CustomizeStyle
    {
        public bool enableSnowmanButton;
        public bool enableCellDividerLine;
        public bool enableTypeFilter;
        public bool enableColumnSetting;
        public bool enableSidePanel;
        public bool enableErrorNotification;

        /// <summary>
        /// Because this is an explicit parameterless constructor, new CustomizeStyle() turns on
        /// error notification only. default(CustomizeStyle) bypasses it and leaves every flag
        /// false.
        /// </summary>
        public CustomizeStyle()
        {
            enableSnowmanButton = false;
            enableCellDividerLine = false;
            enableTypeFilter = false;
            enableColumnSetting = false;
            enableSidePanel = false;
            enableErrorNotification = true;
        }
    }

    /// <summary>
    /// COM-visible base class with no generated class interface. Each virtual member returns an
    /// empty default ("[]" for lists, an empty string, or a schema with null fields) or does
    /// nothing, so a subclass overrides only what it serves.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public abstract class BrowserHost
    {
        public virtual string getSchema()
        {
            // A default TableSchema serializes with a null schemaId and a null columnsDefinition.
            return JsonConvert.SerializeObject(new TableSchema());
        }

        public virtual string getData()
        {
            return "[]";
        }

        public virtual string getDetailsSchema(string rowsJson)
        {
            return "";
        }

        public virtual string getDetailsData(string rowsJson)
        {
            return "[]";
        }

        public virtual void onCommand(string cmdId, string rowsJson)
        {
        }

        public virtual void onValueChange(string rowId, string columnId, string newValue)
        {
        }

        public virtual void onValuesChange(string rowsJson, string columnId, string newValue)
        {

        }

        /// <summary>
        /// Returns an empty string for every input.
        /// </summary>
        public virtual string onValidateValue(string rowId, string columnId, string newValue)
        {
            return string.Empty;
        }

        public virtual string getContentToolsConfig(string rowsJson)
        {
            return "[]";
        }

        public virtual void dataChangeUpdateFinished()
        {

        }

        public virtual void selectionChangeUpdateFinished()
        {

        }

        public virtual string getContextMenuConfig(string rowId)
        {
            return "[]";
        }

        /// <summary>
        /// Uses the explicit CustomizeStyle constructor, so the JSON has enableErrorNotification
        /// true and every other flag false.
        /// </summary>
        public virtual string getCustomizeStyle()
        {
            var style = new CustomizeStyle();
            return JsonConvert.SerializeObject(style);
        }

        public virtual void logJournalComment(string jsonString)
        {
        }

        public virtual bool getIsLT()
        {
            return false;
        }

        public virtual string getLanguage()
        {
            return "en";
        }

        /// <summary>
        /// Always reports the Dark theme as its integer enum value, whatever UIThemeManager
        /// currently holds.
        /// </summary>
        public virtual int getCurrentTheme()
        {
            var themeType = UITheme.Dark;
            return (int)themeType;
        }

        /// <summary>
        /// Serializes a list with camel-case member names. Null or empty input returns "[]" without
        /// calling the serializer.
        /// </summary>
        public string List2Json<T>(IList<T> data)
        {
            var settingCamelCase = new JsonSerializerSettings() { ContractResolver = new CamelCasePropertyNamesContractResolver() };

            if (data == null || data.Count <= 0)
            {
                return "[]";
            }
            return JsonConvert.SerializeObject(data, settingCamelCase);
        }
    }
}
