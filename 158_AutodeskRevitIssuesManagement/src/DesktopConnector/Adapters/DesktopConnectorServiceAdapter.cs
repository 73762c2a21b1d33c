/*
 * Puts the Desktop Connector service behind adapter interfaces. One service instance, created in
 * the constructor, serves every call, and each result item is wrapped in its adapter type through
 * a LINQ projection. Ids passed in are unwrapped back to connector ItemIds before they reach the
 * service, and Dispose releases the service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.DesktopConnector.API;

namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters
{
    [ExcludeFromCodeCoverage]
    internal sealed class DesktopConnectorServiceAdapter : IDesktopConnectorServiceAdapter, IDisposable
    {
        /// <summary>
        /// Owned by this adapter for its whole lifetime and released in Dispose.
        /// </summary>
        private readonly Autodesk.DesktopConnector.API.DesktopConnectorService _service;

        public DesktopConnectorServiceAdapter() => _service = new Autodesk.DesktopConnector.API.DesktopConnectorService();

        /// <inheritdoc />
        public bool IsAvailable()
        {
            // Any exception from Discover is reported as unavailable, so the reason is lost, and
            // Discover runs again on every check.
            try
            {
                _service.Discover();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc />
        public IEnumerable<IItemAdapter> GetFolderContents(IItemIdAdapter itemId)
        {
            // itemId must not be null, because Unwrap is called on it directly.
            var enItemId = itemId.Unwrap();
            // The service call runs here, but the ItemAdapter wrappers are created lazily, and new
            // ones are made on each enumeration of the result.
            return _service.GetFolderContents(enItemId).Select(i => new ItemAdapter(i));
        }

        /// <inheritdoc />
        public IEnumerable<IDriveAdapter> GetDrives() => _service.GetDrives().Select(d => new DriveAdapter(d));

        public IEnumerable<IWorkspacePathToItemResultAdapter> GetItemsByWorkspacePaths(string[] paths)
        {
            return _service.GetItemsByWorkspacePaths(paths).Select(wp => new WorkspacePathToItemResultAdapter(wp));
        }

        /// <inheritdoc />
        public IEnumerable<IPropertyDefinitionAdapter> GetPropertyDefinitions(Guid driveId)
        {
            return _service.GetPropertyDefinitions(driveId).Select(pd => new PropertyDefinitionAdapter(pd));
        }

        public IPropertyValuesAdapter GetProperties(IItemIdAdapter[] itemIds, string[] requiredPropDefIds)
        {
            // This is a lazy projection: each Unwrap runs only when the sequence is enumerated,
            // not at this line.
            var mappedIds = itemIds.Select(i => i.Unwrap());
            return new PropertyValuesAdapter(_service.GetProperties(mappedIds, requiredPropDefIds));
        }

        /// <inheritdoc />
        public IEnumerable<IItemAdapter> GetItemsByRelativePaths(Guid driveId, string[] relativePaths)
        {
            return _service.GetItemsByRelativePaths(driveId, relativePaths).Select(i => new ItemAdapter(i));
        }

        public IEnumerable<IPermanentIdToItemResultAdapter> GetItemsByPermanentIds(IEnumerable<string> permanentIds)
        {
            return _service.GetItemsByPermanentIds(permanentIds).Select(i => new PermanentIdToItemResultAdapter(i));
        }

        public void Dispose()
        {
            _service?.Dispose();
        }
    }
}
