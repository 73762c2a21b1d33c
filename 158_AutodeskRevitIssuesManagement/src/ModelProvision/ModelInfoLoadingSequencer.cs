/*
 * Loads the issue model properties for one open document in a fixed order. The document hash is
 * first resolved to load info by running GetModelLoadInfoRevitEvent through the scoped Revit event
 * queue, then the props and region are fetched, and finally a scoped background job is queued to
 * fill the viewable identifiers cache for the model.
 */
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.Issues.Management.Background;
using Autodesk.Revit.Issues.Management.Caching;
using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Revit.Issues.Management.ModelProvision
{
    public class ModelInfoLoadingSequencer : IModelInfoLoadingSequencer
    {
        private readonly IPropsProvider _propsProvider;
        private readonly IScopedRevitEventQueue _scopedRevitEventQueue;
        private readonly IBackgroundQueue _backgroundQueue;

        public ModelInfoLoadingSequencer(
            IPropsProvider propsProvider,
            IScopedRevitEventQueue scopedRevitEventQueue,
            IBackgroundQueue backgroundQueue)
        {
            _propsProvider = Ensure.IsNotNull(propsProvider, nameof(propsProvider));
            _scopedRevitEventQueue = Ensure.IsNotNull(scopedRevitEventQueue, nameof(scopedRevitEventQueue));
            _backgroundQueue = Ensure.IsNotNull(backgroundQueue, nameof(backgroundQueue));
        }

        public async Task<IssueModelProps> LoadInfo(
            int documentHash,
            CancellationToken cancellationToken = default)
        {
            var loadInfo =
                await _scopedRevitEventQueue.ExecuteAsync<GetModelLoadInfoRevitEvent, int, ModelPropsLoadInfo>(
                        documentHash,
                        cancellationToken
                    )
                    .ConfigureAwait(false);

            // Needs the load info from the previous step, so these two awaits cannot be reordered
            // or run together.
            var modelProps = await _propsProvider.GetProps(loadInfo, cancellationToken).ConfigureAwait(false);

            // The returned props do not depend on this job; it resolves IViewableIdentifiersCache
            // from the job's own service provider and asks it for the identifiers of the model's
            // account and file name.
            await _backgroundQueue.AddScopedAsync
                    (
                        async (sp, ct) =>
                        {
                            var (accountId, projectId, filename, version, itemId, versionUrn) =
                                DocsDataHelper.GetDocsData(modelProps);

                            var cache = sp.GetRequiredService<IViewableIdentifiersCache>();
                            await cache.GetViewableIdentifiers(accountId, filename, ct).ConfigureAwait(false);
                        }
                    )
                    .ConfigureAwait(false);

            return modelProps;
        }
    }
}
