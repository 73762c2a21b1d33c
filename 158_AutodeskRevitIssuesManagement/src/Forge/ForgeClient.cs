/*
 * Wraps the data management, coordination and issues services and an issue snapshot uploader
 * behind IForgeClient, turning their responses into this project's own entity types. Each public
 * method makes one remote call, except FilterDeletedFolders, which sends one command per batch.
 * Each method maps its arguments into the service's request shape and copies the fields it needs
 * from the reply. The only shared state is the four injected clients and the logger, all set once
 * in the constructor, and every await uses ConfigureAwait(false).
 */
using Autodesk.AccIssuesV1.Generated.Client;
using Autodesk.Extensions;
using Autodesk.Forge.Dm.Client;
using Autodesk.Forge.Dm.Client.Entities.Requests;
using Autodesk.Forge.Dm.Client.Entities.Responses;
using Autodesk.Http.JsonApi;
using Autodesk.JsonApi;
using Autodesk.JsonApi.Model;
using Autodesk.Nucleus.CoordinationApp.Client.V1;
using Microsoft.Extensions.Logging;
using Autodesk.Revit.Issues.Management.Forge.Entities;
using AccItemType = Autodesk.AccIssuesV1.Generated.Client.ItemType;
using AccUser = Autodesk.AccIssuesV1.Generated.Client.User;

namespace Autodesk.Revit.Issues.Management.Forge;

/// <summary>
/// Provides access to the Forge API endpoints related to issues management.
/// </summary>
public sealed class ForgeClient : IForgeClient
{
    /// <summary>
    /// Used for hub and item lookups and for the folder-deletion command.
    /// </summary>
    private readonly IForgeDmClient _forgeDmClient;
    /// <summary>
    /// Used for 2D issue positions, 2D viewable transforms and tip bubble metadata.
    /// </summary>
    private readonly ICoordinationAppClientV1 _coordinationAppClient;
    /// <summary>
    /// Used only by CreateIssue.
    /// </summary>
    private readonly IAccIssuesV1Client _issuesClient;
    private readonly IIssueSnapshotUploader _snapshotUploader;
    private readonly ILogger<ForgeClient> _logger;

    private const string Start = $"Start";
    private const string End = $"End";

    /// <summary>
    /// Each dependency goes through Check.IsNotNull before it is stored, and the fields are
    /// readonly, so they cannot be swapped after construction.
    /// </summary>
    public ForgeClient(ILogger<ForgeClient> logger,
        IForgeDmClient forgeDmClient,
        ICoordinationAppClientV1 coordinationAppClient,
        IAccIssuesV1Client issuesClient,
        IIssueSnapshotUploader snapshotUploader)
    {
        Check.IsNotNull(logger, nameof(logger));
        Check.IsNotNull(forgeDmClient, nameof(forgeDmClient));
        Check.IsNotNull(coordinationAppClient, nameof(coordinationAppClient));
        Check.IsNotNull(issuesClient, nameof(issuesClient));
        Check.IsNotNull(snapshotUploader, nameof(snapshotUploader));
        _logger = logger;
        _forgeDmClient = forgeDmClient;
        _coordinationAppClient = coordinationAppClient;
        _issuesClient = issuesClient;
        _snapshotUploader = snapshotUploader;
    }

    /// <summary>
    /// Checks that both IDs are non-empty GUIDs and that the snapshot is present, then hands off to
    /// the uploader and returns its URN unchanged.
    /// </summary>
    public async Task<string> UploadIssueSnapshot(Guid projectId, Guid issueId, byte[] snapshot, CancellationToken cancellationToken)
    {
        Check.IsNotEqual(projectId, Guid.Empty, nameof(projectId));
        Check.IsNotEqual(issueId, Guid.Empty, nameof(issueId));
        Check.IsNotNull(snapshot, nameof(snapshot));

        string snapshotUrn = await _snapshotUploader.UploadIssueSnapshot(projectId, issueId, snapshot, cancellationToken)
            .ConfigureAwait(false);

        return snapshotUrn;
    }

    public async Task<Entities.Region> GetRegion(string hubId, CancellationToken cancellationToken)
    {
        // The hub ID is passed to the service without a local check; only the hub's Region
        // attribute is read from the reply.
        GetHubResponse hub = await _forgeDmClient.GetHubAsync(hubId, cancellationToken)
            .ConfigureAwait(false);

        // The region keeps the hub's code in upper case, so any casing of a region name works.
        return new Entities.Region(hub.Attributes.Region);
    }

    public async Task<Entities.Acc2DIssuesPositionsResponse> GetAcc2DIssuesPositions(Guid projectId,
        IReadOnlyCollection<Acc2DIssueItem> requestedIssues, CancellationToken cancellationToken)
    {
        // The requested items are passed as a lazy Select that keeps only IssueId and LineageUrn,
        // so the coordination client enumerates them when it builds its request.
        Autodesk.Nucleus.CoordinationApp.Entities.V1.Acc2dIssuesPositionsResponse response = await _coordinationAppClient
            .Get2DIssuesPosition(
                projectId,
                requestedIssues.Select(ri => new Autodesk.Nucleus.CoordinationApp.Entities.V1.Acc2dIssueItem()
                {
                    IssueId = ri.IssueId, LineageUrn = ri.LineageUrn
                }),
                cancellationToken)
            .ConfigureAwait(false);

        // Results and errors are mapped independently from the reply's Data and Errors, so their
        // lengths come from the reply, not from the number of requested issues; each placement
        // transform is copied into a new array.
        return new Entities.Acc2DIssuesPositionsResponse()
        {
            Results = response.Data.Select(r => new Entities.Acc2DIssuePosition()
            {
                IssueId = r.IssueId,
                PlacementTransform = r.PlacementTransform.ToArray()
            }).ToArray(),
            Errors = response.Errors.Select(e => new Entities.Acc2DIssuePositionError()
            {
                IssueId = e.IssueId,
                Title = e.Title,
                Type = e.Type,
                Detail = e.Detail,
            }).ToArray()
        };
    }

    public async Task<TwoDimensionalViewableTransforms> GetTwoDimensionalViewableTransforms(Guid projectId,
        string versionUrn, string viewableId, CancellationToken cancellationToken)
    {
        // The version URN and viewable ID are passed through unchanged; no conversion happens
        // here.
        Autodesk.Nucleus.CoordinationApp.Entities.V1.TwoDimensionalViewableResponse response =
            await _coordinationAppClient.GetTwoDimensionalViewableTransforms(projectId,
                    versionUrn, viewableId, cancellationToken)
                .ConfigureAwait(false);

        // Both transforms are copied as flat arrays; a missing one stays null.
        return new TwoDimensionalViewableTransforms()
        {
            UnitToLmvPageTransform = response.Data.UnitToLmvPageTransform?.ToArray(),
            LmvPageToLocalTransform = response.Data.LmvPageToLocalTransform?.ToArray(),
        };
    }

    public async Task<IReadOnlyCollection<string>> FilterDeletedFolders(string projectId,
        IReadOnlyCollection<string> folderUrns, CancellationToken cancellationToken)
    {
        // Caps how many folder URNs go into one CheckDeletedFolder command; for example, 7000 URNs
        // would be sent as batches of 3000, 3000 and 1000.
        const int maxBatch = 3000;
        var result = new List<string>();

        // ProcessBatches runs one ExecuteCommand per batch and gathers the replies into an array,
        // which is read only after every batch has completed.
        JsonApiResponse[] batchResponse = await folderUrns
            .Split(maxBatch)
            .ProcessBatches(batch => _forgeDmClient.ExecuteCommand(CreateCommandRequest(batch), cancellationToken))
            .ConfigureAwait(false);

        // Each batch response lists the batch's folders that are not deleted, comma-separated, in
        // data.isDeleted of its System attributes; each listed folder URN is one entry. A response
        // without that path throws rather than being skipped.
        result.AddRange(batchResponse.SelectMany(r => r
            .System
            .Attributes["data"]["isDeleted"]
            .ToObject<string>()!
            .Split(',', StringSplitOptions.RemoveEmptyEntries)));

        // The result holds only URNs reported by the service, so a folder missing from every reply
        // is treated as deleted by the caller.
        return result;

        // Local function that captures projectId and builds one JSON:API command document for a
        // single batch.
        CommandRequest CreateCommandRequest(IEnumerable<string> folderUrnsBatch)
        {
            CommandRequest request = new CommandRequest
            {
                Project = projectId,
                Document = new ApiDocument
                {
                    Resources = new[]
                    {
                        new ApiResource
                        {
                            // The resource is a command whose extension names the
                            // CheckDeletedFolder type at version 1.0.0; each URN in the batch
                            // becomes a "folders" identifier in the "resources" relationship,
                            // which is marked as a collection.
                            Type = "commands",
                            Attributes = new Newtonsoft.Json.Linq.JObject
                            {
                                { "extension", new Newtonsoft.Json.Linq.JObject
                                {
                                    { "type", "commands:autodesk.core:CheckDeletedFolder" },
                                    { "version", "1.0.0" }
                                }
                                }
                            },
                            Relationships = new Dictionary<string, ApiRelationship>
                            {
                                {
                                    "resources", new ApiRelationship
                                    {
                                        Data = folderUrnsBatch.Select(folderUrn => new ApiResourceIdentifier(folderUrn, "folders"))
                                            .ToArray(),
                                        IsCollection = true
                                    }
                                }
                            }
                        }
                    },
                    IsCollection = false
                }
            };

            return request;
        }
    }

    public async Task<ModelVersion> GetItem(string hubId, string projectId,
        string itemId, CancellationToken cancellationToken)
    {
        // The returned model describes the item's tip version, not any particular version the
        // caller may have in mind.
        GetItemResponse item = await _forgeDmClient.GetItemAsync(hubId, projectId, itemId, cancellationToken)
            .ConfigureAwait(false);

        // AccountId is the hub ID passed in. FilePath joins PathInProject and DisplayName with a
        // slash: a path "Project Files/Models" and a name "A.rvt" give "Project
        // Files/Models/A.rvt".
        return new ModelVersion
        {
            AccountId = hubId,
            ProjectId = projectId,
            ItemId = item.ResourceId,
            VersionId = item.TipVersionId,
            VersionNumber = item.TipVersionNumber,
            FileName = item.DisplayName,
            FolderPath = item.PathInProject,
            FilePath = item.PathInProject + "/" + item.DisplayName,
            ParentId = item.ParentFolderId
        };
    }

    public async Task<IReadOnlyDictionary<string, IReadOnlyCollection<ViewableIdentifier>>>
        GetViewableIdentifiers(Guid projectId,
            IReadOnlyCollection<string> versionUrns,
            CancellationToken cancellationToken)
    {
        // All version URNs go out in a single metadata request, with no batching.
        Autodesk.Nucleus.CoordinationApp.Entities.V1.TipBubbleMetadataResponse response = await _coordinationAppClient
            .GetTipBubbleMetadata(projectId, versionUrns, cancellationToken)
            .ConfigureAwait(false);

        // An entry whose value is null, or whose viewables list is null or empty, is dropped, so
        // callers must treat a missing key as "no viewables". The null-forgiving operators in the
        // value selector rely on this filter.
        var data = response.Data
            .Where(x => x.Value?.Viewables != null && x.Value.Viewables.Any())
            .ToDictionary(
                x => x.Key,
                x => (IReadOnlyCollection<ViewableIdentifier>)x.Value!.Viewables!
                    .Select(v => new ViewableIdentifier(v.ViewableGuid,
                        v.ViewableId,
                        v.ViewableName,
                        v.IsRevitPhase))
                    .ToList());

        // Keys are taken as the reply gives them; they are not matched against the requested
        // version URNs.
        return data;
    }

    /// <summary>
    /// With no assignee the issue is created unassigned.
    /// </summary>
    public async Task<Guid> CreateIssue(string region, Guid projectId, AccIssuePushpin pushpin, AccIssuePushpinCamera view,
        AccNewIssueAttributes newIssueAttributes, CancellationToken cancellationToken)
    {
        // The pushpin is 3D or 2D according to Is3D, and the position, eye and target are passed
        // as X, Y, Z triples. Status is null when absent; otherwise it is parsed ignoring case,
        // and a value matching no enum member makes Enum.Parse throw before any request is sent.
        // Custom attributes are converted only when present.
        var request = new CreateIssueMinimalDefinition
        {
            Data = new CreateIssueMinimalRequestDefinition()
            {
                Attributes = new CreateIssueMinimalAttributesDefinition
                {
                    Title = newIssueAttributes.Title,
                    IssueSubtypeId = newIssueAttributes.IssueTypeId,
                    Description = newIssueAttributes.Description,
                    PushpinAttributes = new CreateIssuePushpinAttributesDefinition
                    {
                        ObjectId = pushpin.ExternalId,
                        ObjectName = pushpin.ViewableName,
                        Type = pushpin.Is3D ? AccItemType.ThreeDVectorPushpin : AccItemType.TwoDVectorPushpin,
                        Location = new ThreeDimensionalLocationDefinition
                        {
                            Position = new[] { pushpin.PositionX, pushpin.PositionY, pushpin.PositionZ },
                            CameraPosition = new[] { view.EyeX, view.EyeY, view.EyeZ },
                            TargetPosition = new[] { view.TargetX, view.TargetY, view.TargetZ },
                            FieldOfView = view.OrthographicHeightOrFieldOfView,
                            ViewableId = pushpin.ViewableId,
                            ViewableGuid = pushpin.ViewableGuid,
                            ExternalItemUrn = pushpin.ExternalItemUrn,
                            ExternalVersionUrn = pushpin.ExternalVersionUrn,
                            ExternalVersionNumber = pushpin.ExternalVersionNumber
                        }
                    },
                    RootCauseId = newIssueAttributes.RootCauseId,
                    Status = newIssueAttributes.Status == null ? null : Enum.Parse<CreateIssueMinimalAttributesDefinitionStatus>(newIssueAttributes.Status, true),
                    OriginatingSystemId = new System.Guid("00000000-0000-0000-0000-000000000000"),
                    LocationDetails = newIssueAttributes.LocationDetails,
                    Assignees = string.IsNullOrEmpty(newIssueAttributes.AssignedTo)
                        ? Array.Empty<IssueAssigneeRequestDefinition>()
                        : new[]
                        {
                            new IssueAssigneeRequestDefinition
                            {
                                // When AssignedToType is null, the assignee type defaults to
                                // "user"; either way it is parsed ignoring case. This branch is
                                // reached only when AssignedTo is non-empty; otherwise the
                                // assignee array is empty.
                                Id = newIssueAttributes.AssignedTo, Type = Enum.Parse<AccUser>(newIssueAttributes.AssignedToType ?? "user", true), NotificationType = null
                            }
                        },
                    CustomAttributes = newIssueAttributes.CustomAttributes == null ? null : IssueAttributesConverter.CustomAttributeCollectionFromAccNewIssueCustomAttributesArray(newIssueAttributes.CustomAttributes)
                }
            }
        };

        // The viewable name goes to the issues client as a separate argument, in addition to being
        // the pushpin's object name.
        var issue = await _issuesClient
            .AddIssueAsync(region, projectId, request, pushpin.ViewableName, cancellationToken)
            .ConfigureAwait(false);

        // Only the ID of the new issue is returned; the rest of the created issue is discarded.
        return issue.Data.Id;
    }
}
