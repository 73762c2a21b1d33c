/*
 * Builds and loads identity for models stored in the cloud. GetModelPropsLoadInfo reads the hub,
 * project and cloud model URN from the open document and packs them into a PermanentId.
 * LoadPropsAsync later takes such an id, fetches the matching item through the Forge client and
 * wraps it in IssueModelProps. The two calls share nothing but the injected client.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.Issues.Management.Forge;
using Autodesk.Revit.Issues.Management.Forge.Entities;
using ModelVersion = Autodesk.Revit.Issues.Management.Forge.Entities.ModelVersion;

namespace Autodesk.Revit.Issues.Management.ModelProvision;

public class CloudPropsLoader : ICloudPropsLoader
{
    private readonly IForgeClient _forgeClient;

    public CloudPropsLoader(IForgeClient forgeClient)
    {
        _forgeClient = forgeClient ?? throw new ArgumentNullException(nameof(forgeClient));
    }

    public ModelPropsLoadInfo GetModelPropsLoadInfo(IDocument document)
    {
        if (document == null)
        {
            throw new ArgumentNullException(nameof(document));
        }

        // The tuple is deconstructed as hub, project, model URN. If any of the three is null or
        // empty, the document is treated as not a cloud model and NotCloudModelException is raised
        // instead of returning a partial id.
        var (hubId, projectId, modelUrn) = GetHubProjectAndModelUrn(document);
        if (string.IsNullOrEmpty(hubId) || string.IsNullOrEmpty(projectId) || string.IsNullOrEmpty(modelUrn))
        {
            throw new NotCloudModelException($"Could not obtain cloud properties (hubId, projectId, modelUrn) from {nameof(document)}. Document properties: IsWorkshared={document.IsWorkshared}, IsDetatched={document.IsDetached}");
        }

        // PermanentId takes hub, model URN and project in that order, which differs from the tuple
        // order above.
        var permanentId = new PermanentId(hubId!, modelUrn!, projectId!);
        // The first argument is true here and false in DesktopConnectorPropsLoader.
        return new ModelPropsLoadInfo(true, permanentId, document.PathName);
    }

    public async Task<IssueModelProps> LoadPropsAsync(PermanentId permanentId, CancellationToken cancellationToken = default)
    {
        // A null id yields a null result rather than an exception, unlike GetModelPropsLoadInfo.
        if (permanentId == null)
        {
            return null;
        }

        ModelVersion item = await _forgeClient.GetItem(permanentId.AccountId, permanentId.ProjectId, permanentId.ModelUrn, cancellationToken).ConfigureAwait(false);
        return new IssueModelProps(item);
    }

    private Tuple<string?, string?, string?> GetHubProjectAndModelUrn(IDocument document)
    {
        var projectId = document.GetProjectId();
        var hubId     = document.GetHubId();
        var modelUrn  = document.GetCloudModelUrn();

        return new Tuple<string?, string?, string?>(hubId, projectId, modelUrn);
    }
}
