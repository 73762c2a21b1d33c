/*
 * Exercises the issue services that the shared fixture registers, each resolved by interface from
 * its service provider. The tests cover provisioning of a cloud document's model properties, 3D
 * issue creation with a push pin and snapshot, a direct snapshot upload, deleted-folder filtering,
 * region caching and an issue the service refuses. Each test calls a service and then reads back
 * what reached the fixture's Data. The fixture is shared by the whole class, so issues, added
 * folders and cached regions outlast a test, and every assertion is written to hold whichever test
 * runs first.
 */
using Autodesk.AccIssuesV1.Generated.Client;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.Issues.Management.Caching;
using Autodesk.Revit.Issues.Management.Forge;
using Autodesk.Revit.Issues.Management.Forge.Entities;
using Autodesk.Revit.Issues.Management.IssueCreation;
using Autodesk.Revit.Issues.Management.ModelProvision;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Issues.Tests;

public class IssuesCloudTests : IClassFixture<CloudFixture>
{
    /// <summary>
    /// Used both as inputs and as expected values: the project id keys issue creation and, with a
    /// "b." prefix, folder filtering; the hub id is the account id that provisioning must report
    /// and the key the region cache is asked for.
    /// </summary>
    private const string ProjectId = "2c9e4d10-6b7a-4f3e-8a55-158000000002";
    private const string HubId = "b.7a1f0c52-3e4b-4c8d-9f21-158000000001";
    private readonly CloudFixture _cloud;

    public IssuesCloudTests(CloudFixture cloud) => _cloud = cloud;

    [Fact]
    public async Task A_cloud_document_is_provisioned_with_its_hub_item_version_and_region()
    {
        var document = new Autodesk.Revit.ApplicationServices.Application().OpenDocumentFile(Path.Combine(AppContext.BaseDirectory, "issues.json"));
        var provider = _cloud.Services.GetRequiredService<IPropsProvider>();

        // Load info is taken from the document synchronously, before any await; GetProps then
        // turns it into the full property set checked below.
        var loadInfo = provider.GetModelPropsLoadInfo(new DocumentAdapter(document));
        var props = await provider.GetProps(loadInfo, CancellationToken.None);

        Assert.True(loadInfo.IsInCloud);
        Assert.Equal(HubId, props.PermanentId.AccountId);
        Assert.Equal("urn:adsk.wipprod:dm.lineage:Issues158Model", props.PermanentId.ModelUrn);
        Assert.Equal("Sample.rvt", props.FileName);
        Assert.Equal("urn:adsk.wipprod:fs.file:vf.Issues158Model?version=2", props.VersionId);
        Assert.Equal("2", props.VersionNumber);
        Assert.Equal("urn:adsk.wipprod:fs.folder:co.ProjectFiles158", props.ParentId);
        Assert.Equal("US", props.Region);
    }

    [Fact]
    public async Task An_issue_is_created_with_its_push_pin_and_its_snapshot()
    {
        var snapshot = new byte[] { 0xFF, 0xD8, 1, 2, 3, 0xFF, 0xD9 };
        // Create3DIssue returns the new issue id with a message, and the test treats a null
        // message as success.
        var (issueId, message) = await _cloud.Services.GetRequiredService<IIssueCreator>()
            .Create3DIssue(Context(snapshot), Attributes("Crack in wall"), CancellationToken.None);

        Assert.Null(message);
        var stored = _cloud.Data.Issues[issueId]["attributes"];
        Assert.Equal("Crack in wall", (string)stored["title"]);
        Assert.Equal("open", (string)stored["status"]);
        var pushpin = stored["pushpinAttributes"];
        Assert.Equal("ThreeDVectorPushpin", (string)pushpin["type"]);
        Assert.Equal("wall-uid-10", (string)pushpin["objectId"]);
        // The pin's position comes from the Picked3DReference in Context (1.5, 2.5, 3.5), not from
        // the whole numbers passed in Pushpin().
        Assert.Equal(new[] { 1.5, 2.5, 3.5 }, pushpin["location"]["position"].AsArray().Select(v => (double)v));
        Assert.Equal("3d-view-000001", (string)pushpin["location"]["viewableId"]);
        // The snapshot went to object storage and the issue points at it.
        string snapshotUrn = (string)stored["snapshotUrn"];
        Assert.StartsWith("urn:adsk.objects:os.object:wip.dm.prod/", snapshotUrn);
        // Uploads is keyed by object name, so the URN prefix is cut off, and the stored bytes must
        // equal the snapshot exactly.
        Assert.Equal(snapshot, _cloud.Data.Uploads[snapshotUrn.Substring("urn:adsk.objects:os.object:".Length)]);
    }

    [Fact]
    public async Task The_snapshot_upload_completes_the_signed_upload_with_the_parts_etag()
    {
        var forge = _cloud.Services.GetRequiredService<IForgeClient>();
        // The issue is created without a snapshot, so its snapshotUrn can match the returned URN
        // only through the upload below.
        var issueId = await forge.CreateIssue("US", Guid.Parse(ProjectId), Pushpin(), Camera(), Attributes("Snapshot only"), CancellationToken.None);
        // Holds 5000 bytes counting 0 to 255 over and over, since the byte cast keeps the low
        // eight bits; only its length reaches an assertion.
        var image = Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray();

        string urn = await forge.UploadIssueSnapshot(Guid.Parse(ProjectId), issueId, image, CancellationToken.None);

        var objectName = urn.Substring("urn:adsk.objects:os.object:".Length);
        var stored = _cloud.Data.Objects[objectName];
        Assert.Equal(image.Length, (int)stored["size"]);
        Assert.Equal("image/jpeg", (string)stored["contentType"]);
        Assert.EndsWith("immutable, stale-if-error=86400", (string)stored["cacheControl"]);
        Assert.Equal(urn, (string)_cloud.Data.Issues[issueId]["attributes"]["snapshotUrn"]);
    }

    [Fact]
    public async Task Every_folder_that_is_not_deleted_is_kept_and_the_deleted_one_dropped()
    {
        const string files = "urn:adsk.wipprod:fs.folder:co.ProjectFiles158", old = "urn:adsk.wipprod:fs.folder:co.RecycleBin158", drawings = "urn:adsk.wipprod:fs.folder:co.Drawings158";
        // Added only when absent, because the fixture's folder list outlives this test.
        if (_cloud.Data.Find("folders", drawings) == null)
            _cloud.Data.Root["folders"].AsArray().Add(new System.Text.Json.Nodes.JsonObject { ["id"] = drawings, ["path"] = "Drawings", ["deleted"] = false });

        var kept = await _cloud.Services.GetRequiredService<IForgeClient>()
            .FilterDeletedFolders("b." + ProjectId, new[] { files, old, drawings }, CancellationToken.None);

        // The folder that is dropped is old, so the fixture data must mark it deleted; the kept
        // ones stay in input order.
        Assert.Equal(new[] { files, drawings }, kept);
    }

    [Fact]
    public async Task A_region_is_fetched_once_and_then_served_from_the_cache()
    {
        var cache = _cloud.Services.GetRequiredService<IRegionCache>();
        var first = await cache.GetRegion(HubId, CancellationToken.None);
        var second = await cache.GetRegion(HubId, CancellationToken.None);

        // The cache yields the lower-case Region("us"), while provisioning above reports "US".
        Assert.Equal(new Region("us"), first);
        Assert.Equal(first, second);
        // The hub is asked for once in the whole session, whichever test asked first.
        Assert.Equal(1, _cloud.Data.Requests.Count(r => r.Contains("/project/v1/hubs/")));
    }

    [Fact]
    public async Task An_issue_the_service_refuses_fails_with_the_services_answer()
    {
        var creator = _cloud.Services.GetRequiredService<IIssueCreator>();

        var error = await Assert.ThrowsAsync<ApiException>(() =>
            creator.Create3DIssue(Context(new byte[] { 1 }), Attributes(" "), CancellationToken.None));

        Assert.Equal(422, error.StatusCode);
        Assert.Contains("An issue needs a title.", error.Response);
    }

    /// <summary>
    /// Its values agree with the creation test's assertions: wall-uid-10 and (1.5, 2.5, 3.5) become
    /// the pin's object and position, and 3d-view-000001 becomes its viewable id.
    /// </summary>
    private static CreateIssue3DContext Context(byte[] snapshot) => new CreateIssue3DContext(
        Guid.Parse(ProjectId),
        new Picked3DReference("wall-uid-10", 1.5, 2.5, 3.5),
        "urn:adsk.wipprod:dm.lineage:Issues158Model",
        2,
        "urn:adsk.wipprod:fs.file:vf.Issues158Model?version=2",
        "3d-view-000001",
        "6f1d3c2a-0001-4b8e-9c7d-3dview000001",
        "{3D}",
        "Project Files/Sample.rvt",
        "US",
        Camera(),
        snapshot);

    private static AccIssuePushpin Pushpin() => new AccIssuePushpin("wall-uid-10", "urn:adsk.wipprod:dm.lineage:Issues158Model",
        "urn:adsk.wipprod:fs.file:vf.Issues158Model?version=2", 2, "3d-view-000001", "6f1d3c2a-0001-4b8e-9c7d-3dview000001", "{3D}", 1, 2, 3, true);

    private static AccIssuePushpinCamera Camera() => new AccIssuePushpinCamera(0, 0, 0, 0, 0, 1, 10, 10, 10, 0, 0, 0, 0, 0, 0, 0, 0, 1, 1.5, false, 45);

    private static AccNewIssueAttributes Attributes(string title) => new AccNewIssueAttributes(
        title, "Seen on site", "open", null, null, null, null, "Level 1", null, null, null, null, Array.Empty<string>(), null);
}
