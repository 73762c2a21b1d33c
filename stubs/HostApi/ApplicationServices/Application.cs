// Stand-in for the CAD host's data-model API: Application, the session with its open documents and events.
using System;
using System.Collections.Generic;
using Autodesk.ADPDesktopSDK.Facets;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application : APIObject
    {
        /// <summary>The background colour of the drawing area.</summary>
        public Autodesk.Revit.DB.Color BackgroundColor { get; set; } = new Autodesk.Revit.DB.Color(255, 255, 255);

        public string VersionNumber => "2027";

        /// <summary>The library paths set in the host's options, by name.</summary>
        public IDictionary<string, string> GetLibraryPaths() => LibraryPaths;

        /// <summary>The library paths set in the host's options (empty until a user sets one).</summary>
        public Dictionary<string, string> LibraryPaths { get; } = new Dictionary<string, string>();

        /// <summary>Whether the energy analysis features are available in this session.</summary>
        public bool IsEnergyAnalysisEnabled { get; set; } = true;

        /// <summary>The folder of the systems-analysis workflows and work files.</summary>
        public string SystemsAnalysisWorkfilesRootPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "SystemsAnalysis");

        /// <summary>The installed systems-analysis workflows (the .osw files of the root folder) by name.</summary>
        public IDictionary<string, string> GetSystemsAnalysisWorkflows() => !System.IO.Directory.Exists(SystemsAnalysisWorkfilesRootPath)
            ? new Dictionary<string, string>()
            : System.Linq.Enumerable.ToDictionary(System.IO.Directory.GetFiles(SystemsAnalysisWorkfilesRootPath, "*.osw"), f => System.IO.Path.GetFileNameWithoutExtension(f), f => f);

        /// <summary>The names of the installed systems-analysis workflows.</summary>
        public IList<string> GetSystemsAnalysisWorkflowNames() => new List<string>(GetSystemsAnalysisWorkflows().Keys);

        /// <summary>The shortest curve the host makes (in feet).</summary>
        public double ShortCurveTolerance => 0.00256;

        public string VersionBuild => "27.0.0.0";

        public string VersionName => "CAD Host 2027";

        /// <summary>The session's ini settings by section and key; the stand-in reads no ini file, so only what a test sets.</summary>
        public static IDictionary<(string Section, string Key), string> IniSettings { get; } = new Dictionary<(string, string), string>();

        public static string ReadRevitIniString(string section, string key) =>
            IniSettings.TryGetValue((section, key), out string value) ? value : string.Empty;

        public static int ReadRevitIniInteger(string section, string key, int defaultValue) =>
            int.TryParse(ReadRevitIniString(section, key), out int value) ? value : defaultValue;

        public string SubVersionNumber => "2027.0";

        public ProductType Product => ProductType.Revit;

        /// <summary>The disciplines the session's options turn on: all of them, as in the full product, unless a test changes them.</summary>
        public bool IsArchitectureEnabled { get; set; } = true;
        public bool IsStructureEnabled { get; set; } = true;
        public bool IsStructuralAnalysisEnabled { get; set; } = true;
        public bool IsPipingEnabled { get; set; } = true;

        /// <summary>Whether a user is signed in: nobody is here.</summary>
        public static bool IsLoggedIn => false;

        /// <summary>The signed-in user's id: empty, as nobody is signed in.</summary>
        public string LoginUserId => "";

        /// <summary>The user name the session records in journals: the operating system's.</summary>
        public string Username => System.Environment.UserName;

        /// <summary>Whether this session is a preview release: it is not.</summary>
        public static bool IsPreviewRelease() => false;

        /// <summary>Set when the host runs as a worker process (a background calculation), not the user's session.</summary>
        public static bool IsWorkerProcess { get; set; }

        public static bool IsPrimaryProcess() => !IsWorkerProcess;

        /// <summary>Frees the API objects the add-ins released: the stand-in's objects are freed by the runtime, so there is nothing to do.</summary>
        public void PurgeReleasedAPIObjects()
        {
        }

        public LanguageType Language { get; set; } = LanguageType.English_USA;

        public DocumentSet Documents { get; } = new DocumentSet();

        public Autodesk.Revit.Creation.Application Create { get; } = new Autodesk.Revit.Creation.Application();

        /// <summary>The comments written to the session's journal.</summary>
        public IList<string> Journal { get; } = new List<string>();

        /// <summary>The file the session's journal is recorded in; null when none is recorded.</summary>
        public string RecordingJournalFilename { get; set; }

        public event EventHandler<DocumentOpenedEventArgs> DocumentOpened;
        public event EventHandler<DocumentSynchronizingWithCentralEventArgs> DocumentSynchronizingWithCentral;
        public event EventHandler<DocumentSynchronizedWithCentralEventArgs> DocumentSynchronizedWithCentral;
        public event EventHandler<DocumentReadyToSaveToCentralEventArgs> DocumentReadyToSaveToCentral;
        public event EventHandler<ExtendedApiToConfigureEventArgs> ExtendedApiToConfigure;
        public event EventHandler<ApplicationInitializedEventArgs> ApplicationInitialized;
        public event EventHandler<DocumentClosingEventArgs> DocumentClosing;
        public event EventHandler<DocumentClosedEventArgs> DocumentClosed;
        public event EventHandler<DocumentCreatedEventArgs> DocumentCreated;
        public event EventHandler<DocumentSavedEventArgs> DocumentSaved;
        public event EventHandler<DocumentSavedAsEventArgs> DocumentSavedAs;
        public event EventHandler<DocumentReloadedLatestEventArgs> DocumentReloadedLatest;
        public event EventHandler<DocumentOpeningEventArgs> DocumentOpening;
        public event EventHandler<DocumentSavingEventArgs> DocumentSaving;
        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;
        public event EventHandler<DocumentReloadingLatestEventArgs> DocumentReloadingLatest;
        public event EventHandler<ExternalDataInstanceAddedIntoDocumentEventArgs> ExternalDataInstanceAddedIntoDocument;
        public event EventHandler<ExternalDataInstanceRemovingFromDocumentEventArgs> ExternalDataInstanceRemovingFromDocument;
        public event EventHandler<ExternalDataTypeUpdatedDataSourceIntoDocumentEventArgs> ExternalDataTypeUpdatedDataSourceIntoDocument;
        public event EventHandler<ExternalDataTypeServerFailureResolutionExecutingEventArgs> ExternalDataTypeServerFailureResolutionExecuting;

        /// <summary>Raised for a transaction that posted failures; the stand-in's transactions post none.</summary>
        public event EventHandler<FailuresProcessingEventArgs> FailuresProcessing;

        private readonly Dictionary<Type, Lazy<object>> m_services = new Dictionary<Type, Lazy<object>>();

        /// <summary>The in-house debug warnings posted in this session.</summary>
        public static IList<string> DebugWarnings { get; } = new System.Collections.ObjectModel.ObservableCollection<string>();

        public static void PostInHouseDbgWarn(string message, string owner, string date) => DebugWarnings.Add(message);

        public static void PostInHouseDbgWarn(string message) => DebugWarnings.Add(message);

        public static void PostInHouseDbgWarn(string message, string owner) => DebugWarnings.Add(message);

        public static void PostInHouseDbgWarn(string message, string owner, string date, int line, string file = null) => DebugWarnings.Add(message);

        /// <summary>The in-house debug notes posted in this session.</summary>
        public static IList<string> DebugInfos { get; } = new List<string>();

        public static void PostInHouseDbgInfo(string message, string owner, string date) => DebugInfos.Add(message);

        public static void PostInHouseDbgInfo(string message) => DebugInfos.Add(message);

        public static void PostInHouseDbgInfo(string message, string owner, string date, int line, string file = null) => DebugInfos.Add(message);

        /// <summary>The distance under which two points are the same (the host's short-curve tolerance).</summary>
        public double VertexTolerance => 0.0005233;

        /// <summary>The debug modes switched on for this session (none unless a test or the host sets one).</summary>
        public static ISet<string> DebugModes { get; } = new HashSet<string>();

        public static bool IsDebugModeSet(string name) => DebugModes.Contains(name);

        /// <summary>How deep this thread is in host callbacks that may call the API.</summary>
        [ThreadStatic] private static int s_apiContextDepth;

        public bool IsInAPIContext() => s_apiContextDepth > 0;

        /// <summary>Runs host code that calls add-ins in the API context (commands, events, external events).</summary>
        public T RunInAPIContext<T>(Func<T> body)
        {
            s_apiContextDepth++;
            try { return body(); }
            finally { s_apiContextDepth--; }
        }

        /// <summary>The analytics data sets the add-ins sent, with the sending add-in's id.</summary>
        public IList<(AddInId AddInId, Core Data)> AdpData { get; } = new List<(AddInId, Core)>();

        public void SendAdpData(AddInId addInId, Core data) => AdpData.Add((addInId, data ?? throw new System.ArgumentNullException(nameof(data))));

        /// <summary>Registers a service; it is created once, when first looked up, its constructor's parameters taken from the
        /// registered services and the session (the constructor with the most parameters that can all be had).</summary>
        public void AddInternalExtendedApiService<TInterface, TImplementation>() where TImplementation : TInterface =>
            m_services[typeof(TInterface)] = new Lazy<object>(() => CreateService(typeof(TImplementation)));

        /// <summary>Registers a service object made by the caller.</summary>
        public void AddInternalExtendedApiService<TInterface, TImplementation>(TImplementation service) where TImplementation : TInterface =>
            m_services[typeof(TInterface)] = new Lazy<object>(() => service);

        public void AddPublicExtendedApiService<TInterface, TImplementation>() where TImplementation : TInterface =>
            AddInternalExtendedApiService<TInterface, TImplementation>();

        public TInterface GetPublicExtendedApiService<TInterface>() => GetInternalExtendedApiService<TInterface>();

        /// <summary>The service types registered, in the order they were first registered.</summary>
        public IEnumerable<Type> ExtendedApiServices => m_services.Keys;

        public TInterface GetInternalExtendedApiService<TInterface>() =>
            m_services.TryGetValue(typeof(TInterface), out Lazy<object> service) ? (TInterface)service.Value : default;

        private object CreateService(Type type)
        {
            bool known(Type t) => t == typeof(Application) || t == typeof(ControlledApplication) || m_services.ContainsKey(t);
            System.Reflection.ConstructorInfo constructor = System.Linq.Enumerable.FirstOrDefault(
                System.Linq.Enumerable.OrderByDescending(type.GetConstructors(), c => c.GetParameters().Length),
                c => System.Linq.Enumerable.All(c.GetParameters(), p => known(p.ParameterType)))
                ?? throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), $"No constructor of {type.Name} takes services that are registered.");
            return constructor.Invoke(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(constructor.GetParameters(), p =>
                p.ParameterType == typeof(Application) ? this : p.ParameterType == typeof(ControlledApplication) ? new ControlledApplication(this) : m_services[p.ParameterType].Value)));
        }

        /// <summary>The host's start-up after the applications' OnStartup: services are configured, then the session is ready.</summary>
        public void Initialize()
        {
            ExtendedApiToConfigure?.Invoke(this, new ExtendedApiToConfigureEventArgs());
            ApplicationInitialized?.Invoke(this, new ApplicationInitializedEventArgs());
        }

        /// <summary>Whether a journal is being played back (never in the stand-in).</summary>
        public bool IsJournalPlaying() => false;

        public void WriteJournalComment(string comment, bool timeStamp) =>
            Journal.Add(timeStamp ? $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {comment}" : comment);

        /// <summary>Opens a model file (the stand-in's JSON model) and raises DocumentOpened.</summary>
        public Document OpenDocumentFile(string fileName)
        {
            DocumentOpening?.Invoke(this, new DocumentOpeningEventArgs(fileName));
            Document document;
            try
            {
                document = ModelFile.Read(this, fileName);
            }
            catch
            {
                DocumentOpened?.Invoke(this, new DocumentOpenedEventArgs(null, RevitAPIEventStatus.Failed));
                throw;
            }

            Documents.Items.Add(document);
            DocumentOpened?.Invoke(this, new DocumentOpenedEventArgs(document, RevitAPIEventStatus.Succeeded));
            return document;
        }

        /// <summary>A new family document from the template (a model file): its elements, with the family it defines.</summary>
        public Document NewFamilyDocument(string templateFileName)
        {
            Document document = NewDocument(templateFileName);
            document.IsFamilyDocument = true;
            var family = new Family { Name = document.Title, FamilyCategory = new Category(new ElementId(BuiltInCategory.OST_GenericModel), "Generic Models") };
            document.AddElement(family);
            document.OwnerFamily = family;
            return document;
        }

        /// <summary>A new project from the template (a model file).</summary>
        public Document NewProjectDocument(string templateFileName) => NewDocument(templateFileName);

        private Document NewDocument(string templateFileName)
        {
            if (!System.IO.File.Exists(templateFileName))
                throw new Exceptions.FileNotFoundException(new Exceptions.FunctionId(), "The template was not found: " + templateFileName);
            Document document = ModelFile.Read(this, templateFileName);
            document.PathName = "";
            document.Title = System.IO.Path.GetFileNameWithoutExtension(templateFileName);
            Documents.Items.Add(document);
            return document;
        }

        /// <summary>Opens the model at the path; a detach option opens it detached from its central model.</summary>
        public Document OpenDocumentFile(ModelPath modelPath, OpenOptions openOptions)
        {
            Document document = OpenDocumentFile(ModelPathUtils.ConvertModelPathToUserVisiblePath(modelPath));
            document.IsDetached = openOptions.DetachFromCentralOption != DetachFromCentralOption.DoNotDetach;
            return document;
        }

        /// <summary>Copies a model file without opening it.</summary>
        public void CopyModel(ModelPath sourceModelPath, string destFilePath, bool overwrite)
        {
            string source = ModelPathUtils.ConvertModelPathToUserVisiblePath(sourceModelPath);
            if (sourceModelPath.ServerPath || sourceModelPath.CloudPath)
                throw new Exceptions.RevitServerException(new Exceptions.FunctionId(), "No model server can be reached: " + source);
            if (!System.IO.File.Exists(source))
                throw new Exceptions.FileNotFoundException(new Exceptions.FunctionId(), "The model file was not found: " + source);
            if (System.IO.File.Exists(destFilePath) && !overwrite)
                throw new Exceptions.FileArgumentAlreadyExistsException(new Exceptions.FunctionId(), "The file exists already: " + destFilePath);
            try
            {
                System.IO.File.Copy(source, destFilePath, overwrite);
            }
            catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException)
            {
                throw new Exceptions.FileAccessException(new Exceptions.FunctionId(), e.Message);
            }
        }

        internal void RaiseExternalDataInstanceAddedIntoDocument(Document document, ElementId typeId, ElementId instanceId, ExternalDataType data) =>
            ExternalDataInstanceAddedIntoDocument?.Invoke(this, new ExternalDataInstanceAddedIntoDocumentEventArgs(document, typeId, instanceId,
                data?.GetProperty("ProjectId") ?? "", data?.GetProperty("ItemId") ?? ""));

        internal void RaiseDocumentClosing(Document document) => DocumentClosing?.Invoke(this, new DocumentClosingEventArgs(document));

        internal void RaiseDocumentClosed(int documentId = 0) => DocumentClosed?.Invoke(this, new DocumentClosedEventArgs { DocumentId = documentId });

        internal void RaiseDocumentSynchronizingWithCentral(Document document) =>
            DocumentSynchronizingWithCentral?.Invoke(this, new DocumentSynchronizingWithCentralEventArgs(document));

        internal void RaiseDocumentSynchronizedWithCentral(Document document) =>
            DocumentSynchronizedWithCentral?.Invoke(this, new DocumentSynchronizedWithCentralEventArgs(document));

        internal void RaiseDocumentReadyToSaveToCentral(DocumentReadyToSaveToCentralEventArgs args) =>
            DocumentReadyToSaveToCentral?.Invoke(this, args);

        /// <summary>The folders the host reads add-in manifests from, for the current user and for all users (under the host's temp folder here).</summary>
        public string CurrentUserAddinsLocation { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "host-addins", "user", "2027");
        public string AllUsersAddinsLocation { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "host-addins", "all", "2027");

        /// <summary>The signed-in user's data folder, where add-ins keep their files.</summary>
        public string CurrentUsersDataFolderPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "host-user-data");
    }
}
