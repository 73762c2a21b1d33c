/*
 * Decides how a document's model properties are loaded and loads them. GetModelPropsLoadInfo
 * classifies a document as cloud or Desktop Connector and asks the matching loader for load info;
 * GetProps later takes that info, loads the props through the same kind of loader, and stamps the
 * region looked up for the account.
 */
using Autodesk.Extensions;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.Issues.Management.Caching;
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.ModelProvision
{
    public class PropsProvider : IPropsProvider
    {
        private readonly ICloudPropsLoader _cloudPropsLoader;
        private readonly IDesktopConnectorPropsLoader _desktopConnectorPropsLoader;
        private readonly IRegionCache _regionCache;
        
        public PropsProvider(ICloudPropsLoader cloudPropsLoader, IDesktopConnectorPropsLoader desktopConnectorPropsLoader, IRegionCache regionCache)
        {
            _cloudPropsLoader = cloudPropsLoader;
            _desktopConnectorPropsLoader = desktopConnectorPropsLoader;
            _regionCache = regionCache;
        }

        public ModelPropsLoadInfo GetModelPropsLoadInfo(IDocument document)
        {
            if (document is null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            // A workshared model detached from its central is rejected; ModelErrorsFactory turns
            // this into the not-cloud-workshared message.
            if (document.IsWorkshared && document.IsDetached)
            {
                throw new NotCloudModelException();
            }

            // Workshared counts as cloud: a workshared, attached model not in the cloud still goes
            // to the cloud loader, and only non-workshared local models use Desktop Connector.
            var isInCloud = document.IsModelInCloud || document.IsWorkshared;

            if (!isInCloud)
            {
                return _desktopConnectorPropsLoader.GetModelPropsLoadInfo(document);
            }

            return _cloudPropsLoader.GetModelPropsLoadInfo(document);
        }

        public async Task<IssueModelProps> GetProps(ModelPropsLoadInfo loadInfo, CancellationToken cancellationToken)
        {
            if (loadInfo == null)
            {
                throw new ArgumentNullException(nameof(loadInfo));
            }
            
            // LoadInfo already includes AccountId, which we can use to fetch the Region.
            var loadPropsTask = loadInfo.IsInCloud
                ? _cloudPropsLoader.LoadPropsAsync(loadInfo.PermanentId, cancellationToken)
                : Task.FromResult(_desktopConnectorPropsLoader.LoadProps(loadInfo));
            
            // The Desktop Connector load runs synchronously in the ternary above, so it finishes,
            // or throws, before this region lookup starts; the cloud load runs alongside it.
            var getRegionTask = _regionCache.GetRegion(loadInfo.PermanentId.AccountId, cancellationToken);

            await Task.WhenAll(loadPropsTask, getRegionTask).ConfigureAwait(false);
            
            var modelProps = await loadPropsTask.ConfigureAwait(false);
            var region = await getRegionTask.ConfigureAwait(false);
            
            modelProps.Region = region.ToString();

            return modelProps;
        }
    }
}
