/*
 * Serves an MCP resource holding a JSON snapshot of the Revit process ID, the Revit and add-in
 * versions, the active document and the other open documents. The snapshot is cached. The
 * constructor seeds it with no documents and subscribes to document lifecycle events and view
 * activation, and each event rebuilds the snapshot through the API context. Reads and the
 * replacement of the snapshot share one lock, and DocumentChanged is raised when a rebuilt
 * snapshot differs from the cached one.
 */
using System.Collections.Immutable;
using System.ComponentModel;
using ModelContextProtocol.Server;
using System.Reflection;
using System.Text.Json.Serialization;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI.Events;

namespace Autodesk.MCP.Tools.Resources;

/// <summary>
/// Resource that exposes basic Revit information (such as process ID and
/// Revit version) to MCP clients.
/// </summary>
[McpServerResourceType]
public sealed class RevitInfoResource
{
    public const string ResourceUri = "revit://info";
    private readonly UIControlledApplication _application;
    private readonly Lock _lock = new();
    private RevitInfoResponse _cachedInfo;
    private readonly string _addinVersion;

    public event EventHandler DocumentChanged;

    public RevitInfoResource(UIControlledApplication application)
    {
        _application = application ?? throw new ArgumentNullException(nameof(application));
        // Version is null when the assembly has none, and the null-conditional then leaves the
        // add-in version null.
        _addinVersion = Assembly.GetExecutingAssembly().GetName().Version?.ToString();
        
        // This holds until UpdateDocumentState first succeeds, so a read before then reports no
        // documents.
        _cachedInfo = new RevitInfoResponse(
            ProcessId: Environment.ProcessId,
            RevitVersion: application.ControlledApplication.VersionNumber,
            AddinVersion: _addinVersion,
            ActiveDocument: null,
            OtherDocuments: ImmutableArray<DocumentMetadata>.Empty);

        _application.ControlledApplication.DocumentCreated += OnDocumentEvent;
        _application.ControlledApplication.DocumentOpened += OnDocumentEvent;
        _application.ControlledApplication.DocumentSaved += OnDocumentEvent;
        _application.ControlledApplication.DocumentSavedAs += OnDocumentEvent;
        _application.ControlledApplication.DocumentClosed += OnDocumentEvent;
        _application.ControlledApplication.DocumentSynchronizedWithCentral += OnDocumentEvent;
        _application.ControlledApplication.DocumentReloadedLatest += OnDocumentEvent;
        _application.ViewActivated += OnViewActivated;

        // Picks up documents already open when the resource is created, without waiting for an
        // event.
        UpdateDocumentState();
    }

    [McpServerResource(
        UriTemplate = ResourceUri,
        Title = "Revit Info",
        Name = "revit_info",
        MimeType = "application/json"
    )]
    [Description("Returns Revit process ID, version, and open document information.")]
    public string GetRevitInfo()
    {

        // Pairs with the lock in UpdateDocumentState, so the cached snapshot is read and replaced
        // one at a time.
        using (_lock.EnterScope())
        {
            return System.Text.Json.JsonSerializer.Serialize(_cachedInfo);
        }
    }

    private void OnDocumentEvent(object sender, EventArgs e) => UpdateDocumentState();

    private void OnViewActivated(object sender, EventArgs e) => UpdateDocumentState();

    private void UpdateDocumentState()
    {
        // If ApiContextAccessor is null, nothing is rebuilt and the cache keeps its previous
        // value. The callback also returns early on a null UIApplication.
        ToolServices.ApiContextAccessor?.ExecuteInApiContext(uiApp =>
        {
            if (uiApp == null)
                return;

            var currentDoc = uiApp.ActiveUIDocument?.Document;
            
            DocumentMetadata activeDocInfo = null;
            if (currentDoc != null)
            {
                activeDocInfo = BuildDocumentMetadata(currentDoc);
            }
            
            var otherDocs = new List<DocumentMetadata>();
            foreach (Autodesk.Revit.DB.Document doc in uiApp.Application.Documents)
            {
                // Every open document except the active one goes to OtherDocuments, and when no
                // document is active, all of them do.
                if (currentDoc == null || !doc.Equals(currentDoc))
                {
                    otherDocs.Add(BuildDocumentMetadata(doc));
                }
            }

            var newInfo = new RevitInfoResponse(
                ProcessId: Environment.ProcessId,
                RevitVersion: uiApp.Application.VersionNumber,
                AddinVersion: _addinVersion,
                ActiveDocument: activeDocInfo,
                OtherDocuments: [..otherDocs]);

            using (_lock.EnterScope())
            {
                // Records compare member by member, so the event fires only when this comparison
                // reports a difference. Handlers run while the lock is still held.
                if (_cachedInfo != newInfo)
                {
                    _cachedInfo = newInfo;
                    DocumentChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        });
    }

    private static DocumentMetadata BuildDocumentMetadata(Autodesk.Revit.DB.Document doc)
    {
        // An empty PathName becomes null, and a model outside the cloud gets no CloudLocation, so
        // WhenWritingNull drops both. A non-family, non-linked, non-cloud document with an empty
        // PathName therefore serializes as just its Name.
        return new DocumentMetadata(
            Name: doc.Title,
            IsFamily: doc.IsFamilyDocument,
            Linked: doc.IsLinked,
            FilePath: doc.PathName == "" ? null : doc.PathName,
            CloudLocation: doc.IsModelInCloud
                ? doc.GetCloudModelPath()?.CentralServerPath
                : null
        );
    }
    
    /// <summary>
    /// False flags and null paths are left out of the serialized JSON, which keeps each document
    /// entry short.
    /// </summary>
    private record DocumentMetadata(
        string Name,
        [property: JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)] bool IsFamily,
        [property: JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)] bool Linked,
        [property: JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)] string FilePath,
        [property: JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)] string CloudLocation
    );
    
    private record RevitInfoResponse(
        int ProcessId,
        string RevitVersion,
        string AddinVersion,
        DocumentMetadata ActiveDocument,
        ImmutableArray<DocumentMetadata> OtherDocuments
    );
}
