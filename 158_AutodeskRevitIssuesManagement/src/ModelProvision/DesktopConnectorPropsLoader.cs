/*
 * Resolves model identity and file properties through the desktop connector for models opened from
 * a local path. GetModelPropsLoadInfo maps the document's path to connector properties and builds
 * a PermanentId from them. LoadProps goes the other way: it turns that id back into connector
 * properties and fills IssueModelProps with the file name, slash-normalized paths and the folder
 * path relative to the project's workspace root.
 */
using System;
using System.Linq;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.Issues.Management.DesktopConnector;
using Autodesk.Revit.Issues.Management.Helpers;

namespace Autodesk.Revit.Issues.Management.ModelProvision;

public class DesktopConnectorPropsLoader : IDesktopConnectorPropsLoader
{
    protected readonly IDesktopConnectorFacade _desktopConnector;
    protected readonly IPathAdapter _pathAdapter;

    public DesktopConnectorPropsLoader(IDesktopConnectorFacade desktopConnector, IPathAdapter pathAdapter)
    {
        _desktopConnector = desktopConnector;
        _pathAdapter = pathAdapter;
    }

    public ModelPropsLoadInfo GetModelPropsLoadInfo(IDocument document)
    {
        if (document == null)
        {
            throw new ArgumentNullException(nameof(document));
        }

        var path = document.PathName;
        // A document without a path has nothing to look up, so it is rejected with
        // DocumentPathNullOrEmptyException.
        if (string.IsNullOrEmpty(path))
        {
            throw new DocumentPathNullOrEmptyException();
        }

        // Only one path is queried, so only the first returned value is used; an empty result
        // makes First throw InvalidOperationException. The connector's item id takes the second
        // PermanentId position, the one CloudPropsLoader fills with the model URN.
        IFileForgeProperties forgeProperties = _desktopConnector.GetFileForgePropertiesByFilePaths(new[] { path }).Values.First();
        var                  id              = new PermanentId(forgeProperties.ForgeHubId!, forgeProperties.ForgeItemId!, forgeProperties.ForgeProjectId!);
        var                  info            = new ModelPropsLoadInfo(false, id, path);

        return info;
    }

    public IssueModelProps LoadProps(ModelPropsLoadInfo loadInfo)
    {
        if (loadInfo == null)
        {
            throw new ArgumentNullException(nameof(loadInfo));
        }

        PermanentIdTriplet triplet = loadInfo.PermanentId.ToTriplet();

        try
        {
            IFileForgeProperties forgeProperties = _desktopConnector.GetFileForgePropertiesByPermanentId(triplet);

            string fileName    = _pathAdapter.GetFileName(forgeProperties.FullPath);
            string path        = _pathAdapter.GetDirectoryName(forgeProperties.FullPath);
            string docsPath    = GetDocsFolderPath(path, loadInfo);

            return new IssueModelProps(loadInfo.PermanentId)
            {
                ParentId = forgeProperties.ForgeParentId,
                FileName = fileName,
                FilePath = forgeProperties.FullPath.Replace('\\', '/'),
                IsLoaded = true,
                FolderPath = docsPath.Replace('\\', '/'),
                ModelType = ModelType.DesktopConnector,
                VersionId = forgeProperties.ForgeVersionId
            };
        }
        catch (FileForgePropertiesNotFoundException)
        {
            // A model the connector cannot find yields null instead of propagating the exception.
            return null;
        }
    }

    private string GetDocsFolderPath(string filepath, ModelPropsLoadInfo loadInfo)
    {
        // An empty directory skips the project-root lookup and gives an empty folder path.
        if (string.IsNullOrWhiteSpace(filepath))
        {
            return string.Empty;
        }

        IItemFacade projectRoot = _desktopConnector.GetRootForProject(loadInfo.PermanentId.AccountId, loadInfo.PermanentId.ProjectId);
        // Every occurrence of the workspace path is removed, not only a leading one. For directory
        // C:\W\Proj\Docs and workspace C:\W\Proj the result is \Docs, which LoadProps turns into
        // /Docs.
        var         docsPath    = filepath.Replace(projectRoot.WorkspacePath, string.Empty);
        return docsPath;
    }
}
