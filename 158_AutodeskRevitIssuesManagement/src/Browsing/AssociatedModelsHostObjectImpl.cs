/*
 * Serves the associated-models browser page with folder listings and with the models currently
 * selected for the active issues context. It reads folder listings from the desktop connector and
 * the selection from application state. GetFolderContents lists one project folder and splits its
 * files by workspace path length: only paths shorter than 260 characters go to the Forge property
 * lookup, and longer ones come back marked "PATH_TOO_LONG". GetSelectedItems builds DTOs from the
 * models held in application state, and OnOpen hands the user's chosen items to SetSelectedModels
 * as PermanentIds. Most failures come back as a result carrying error text rather than as an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.Issues.Management.DesktopConnector;
using Autodesk.Revit.Issues.Management.Helpers;
using Autodesk.Revit.Issues.Management.Localization;
using Autodesk.Revit.Issues.Management.ModelProvision;
using Autodesk.Revit.Issues.Management.ModelProvision.DTO;
using Microsoft.Extensions.Logging;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    public class AssociatedModelsHostObjectImpl : IAssociatedModelsHostObjectImpl
    {
        private IApplicationState _applicationState;
        private IDesktopConnectorFacade _desktopConnector;
        private IPathAdapter _pathAdapter;
        private ILogger<AssociatedModelsHostObjectImpl> _logger;
        /// <summary>
        /// Turns an error recorded on the issues context into user-facing text, which both listing
        /// methods return in place of items.
        /// </summary>
        private IModelErrorsFactory _modelErrorsFactory;

        public AssociatedModelsHostObjectImpl(
            IApplicationState applicationState,
            IDesktopConnectorFacade desktopConnector,
            IPathAdapter pathAdapter,
            ILogger<AssociatedModelsHostObjectImpl> logger,
            IModelErrorsFactory modelErrorsFactory)
        {
            _applicationState = applicationState;
            _desktopConnector = desktopConnector;
            _pathAdapter = pathAdapter;
            _logger = logger;
            _modelErrorsFactory = modelErrorsFactory;
        }

        /// <summary>
        /// A null relativePath means the project root. Items come back in this order: folders, then
        /// files that have Forge properties, then long-path files.
        /// </summary>
        public AssociatedModelResultsDto GetFolderContents(string relativePath)
        {
            try
            {
                var issuesContext = _applicationState.CurrentIssuesContext;
                // This exception is raised inside the try, so the general catch below turns it
                // into the localized generic error instead of letting it reach the caller.
                if (issuesContext is null)
                {
                    throw new InvalidOperationException("Cannot get folder contents when CurrentIssuesContext is null");
                }
                // An errored context short-circuits before any desktop connector call, and the
                // factory's message becomes the result's error text.
                if (issuesContext.HasError)
                {
                    var modelError = _modelErrorsFactory.CreateError(issuesContext.Error);
                    return new AssociatedModelResultsDto(modelError.Text);
                }

                var activeModel = issuesContext.Model;
                // The root is resolved even when a path is given, because ComposeFolderPath strips
                // the root's workspace path from every item.
                var projectRoot = _desktopConnector.GetRootForProject(activeModel.PermanentId.AccountId, activeModel.PermanentId.ProjectId);
                if (relativePath is null)
                {
                    relativePath = projectRoot.RelativePath;
                }

                var items = _desktopConnector.GetFolderContents(relativePath).ToList();
                // Files are keyed by WorkspacePath so Forge results can be matched back to them.
                // Two files with the same workspace path make ToDictionary throw, and the general
                // catch turns that into the generic error.
                var files = items.Where(i => !i.IsFolder).ToDictionary(i => i.WorkspacePath);

                // The cut is on path length: a 259-character path is looked up, while a
                // 260-character one skips the lookup and is reported with an error code below.
                var filePathsShortPath = files.Keys.Where(k => k.Length < 260).ToList().AsReadOnly();
                // This query is lazy and is enumerated only once, by the long-path loop below.
                var filePathsLongPath = files.Keys.Where(k => k.Length >= 260);

                var fileForgeProperties = _desktopConnector.GetFileForgePropertiesByFilePaths(filePathsShortPath);

                // Folders have no Forge properties, so they take their account and project ids
                // from the active model.
                var serializable = items.Where(i => i.IsFolder)
                    .Select(i => new AssociatedModelDto
                    {
                        AccountId = activeModel.PermanentId.AccountId,
                        ProjectId = activeModel.PermanentId.ProjectId,
                        Region = activeModel.Region,
                        DisplayName = i.Name,
                        FolderPath = ComposeFolderPath(i, projectRoot),
                        RelativePath = i.RelativePath,
                        WorkspacePath = i.WorkspacePath,
                        IsFolder = i.IsFolder
                    })
                    .ToList();

                // Only paths present in the lookup result are listed. A short-path file missing
                // from that result does not appear in the output at all.
                foreach (var file in fileForgeProperties)
                {
                    // The lookup key must equal a workspace path passed in, otherwise this indexer
                    // throws and the generic error is returned.
                    var fileFacade = files[file.Key];
                    var forgeProperties = file.Value;
                    serializable.Add(new AssociatedModelDto
                    {
                        AccountId = forgeProperties.ForgeHubId,
                        ProjectId = forgeProperties.ForgeProjectId,
                        ItemId = forgeProperties.ForgeItemId,
                        Region = activeModel.Region,
                        DisplayName = fileFacade.Name,
                        FolderPath = ComposeFolderPath(fileFacade, projectRoot),
                        RelativePath = fileFacade.RelativePath,
                        WorkspacePath = fileFacade.WorkspacePath,
                        IsFolder = fileFacade.IsFolder
                    });
                }

                // Long-path files carry the active model's ids, no ItemId, and the "PATH_TOO_LONG"
                // code in Error.
                foreach (var longPathFilePath in filePathsLongPath)
                {
                    var longPathFileFacade = files[longPathFilePath];
                    serializable.Add(new AssociatedModelDto
                    {
                        AccountId = activeModel.PermanentId.AccountId,
                        ProjectId = activeModel.PermanentId.ProjectId,
                        Region = activeModel.Region,
                        DisplayName = longPathFileFacade.Name,
                        FolderPath = ComposeFolderPath(longPathFileFacade, projectRoot),
                        RelativePath = longPathFileFacade.RelativePath,
                        WorkspacePath = longPathFileFacade.WorkspacePath,
                        IsFolder = longPathFileFacade.IsFolder,
                        Error = "PATH_TOO_LONG",
                    });
                }

                _logger.LogInformation("RIA: AssociatedModelsHostObject.GetFolderContents: Completed successfully");
                return new AssociatedModelResultsDto(serializable);
            }
            catch (DesktopConnectorFacadeException dcex)
            {
                // Desktop connector failures pass their own message to the page, while any other
                // exception gets the localized generic text. By this point relativePath may
                // already hold the root path.
                _logger.LogError(dcex, "RIA: AssociatedModelsHostObject.GetFolderContents: Error loading project structure from '{RelativePath}'", relativePath);
                return new AssociatedModelResultsDto(dcex.Message);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "RIA: AssociatedModelsHostObject.GetFolderContents: Error loading project structure from '{RelativePath}'", relativePath);
                return new AssociatedModelResultsDto(AddinResources.AssociatedModelsGenericError);
            }
        }

        public bool IsDesktopConnectorAvailable => _desktopConnector.IsDesktopConnectorAvailable();

        public async Task<AssociatedModelResultsDto> GetSelectedItems(CancellationToken cancellationToken)
        {
            var items = new List<AssociatedModelDto>();
            var issuesContext = _applicationState.CurrentIssuesContext;
            // Unlike GetFolderContents, this check sits outside the try, so a missing context
            // throws to the caller.
            if (issuesContext is null)
            {
                throw new InvalidOperationException("Cannot get selected items when CurrentIssuesContext is null");
            }
            if (issuesContext.HasError)
            {
                var modelError = _modelErrorsFactory.CreateError(issuesContext.Error);
                return new AssociatedModelResultsDto(modelError.Text);
            }

            var activeModel = issuesContext.Model;
            try
            {
                var projectRoot = _desktopConnector.GetRootForProject(activeModel.PermanentId.AccountId, activeModel.PermanentId.ProjectId);
                // ConfigureAwait(false) lets the rest of the method continue without returning to
                // the calling context.
                var relatedObjects = await _applicationState.GetSelectedModels(cancellationToken).ConfigureAwait(false);
                foreach (var related in relatedObjects)
                {
                    // Stored folder paths use forward slashes and are converted before being
                    // combined with local root paths, for example "A/B/" becomes "A\B\".
                    var relativeFolderPath = related.FolderPath.Replace("/", "\\", StringComparison.InvariantCulture);
                    // The relative and workspace paths are rebuilt as root path plus folder plus
                    // file name, not read from the connector.
                    items.Add(new AssociatedModelDto
                    {
                        AccountId = related.PermanentId.AccountId,
                        ProjectId = related.PermanentId.ProjectId,
                        ItemId = related.PermanentId.ModelUrn,
                        Region = related.Region,
                        DisplayName = related.FileName,
                        FolderPath = relativeFolderPath,
                        RelativePath = _pathAdapter.Combine(projectRoot.RelativePath, relativeFolderPath, related.FileName),
                        WorkspacePath = _pathAdapter.Combine(projectRoot.WorkspacePath, relativeFolderPath, related.FileName),
                        IsFolder = false,
                    });
                }

                _logger.LogInformation("RIA: AssociatedModelsHostObject.GetSelectedItems: Completed successfully");
                return new AssociatedModelResultsDto(items);
            }
            catch (DesktopConnectorFacadeException dcex)
            {
                // Only desktop connector exceptions are caught here; any other exception
                // propagates to the caller.
                _logger.LogError(dcex, "RIA: AssociatedModelsHostObject.GetSelectedItems: Error loading selected items for '{ActiveModelFileName}'", activeModel.FileName);
                return new AssociatedModelResultsDto(dcex.Message);
            }
        }

        public Task OnOpen(AssociatedModelDto[] selectedItems, System.Threading.CancellationToken cancellationToken)
        {
            // The PermanentId constructor takes its arguments in the order account, item, project.
            // A null array makes Select throw ArgumentNullException.
            var selectedModels = selectedItems.Select(i => new PermanentId(i.AccountId, i.ItemId, i.ProjectId)).ToList();
            _applicationState.SetSelectedModels(selectedModels);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Removes the project root's workspace path and then the item's name. For example, a root
        /// of "C:\W\P" and an item "C:\W\P\Docs\a.rvt" named "a.rvt" yields "\Docs\".
        /// </summary>
        private static string ComposeFolderPath(IItemFacade item, IItemFacade projectRoot)
        {
            return item.WorkspacePath.Replace(projectRoot.WorkspacePath, string.Empty, StringComparison.InvariantCulture)
                .Replace(item.Name, string.Empty, StringComparison.InvariantCulture);
        }
    }
}
