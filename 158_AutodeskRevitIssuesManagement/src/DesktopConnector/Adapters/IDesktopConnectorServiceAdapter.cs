/*
 * Adapter over the desktop connector service, plus a factory that produces it. It checks
 * availability, lists drives and property definitions, resolves items by workspace path, relative
 * path or permanent id, reads chosen properties for items, and lists folder contents. Bulk lookups
 * return one result per input, so failures can be matched back to their inputs. The adapter is
 * disposable.
 */
using System;
using System.Collections.Generic;
using Autodesk.DesktopConnector.API;

namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters;

/// <summary>
/// Adapter that presents the subset of functionality required by the plugin from the
/// <see cref="Autodesk.DesktopConnector.API.DesktopConnectorService"/>.
/// </summary>
internal interface IDesktopConnectorServiceAdapter : IDisposable
{
    bool IsAvailable();
    IEnumerable<IDriveAdapter> GetDrives();
    IEnumerable<IPropertyDefinitionAdapter> GetPropertyDefinitions(Guid driveId);
    IEnumerable<IWorkspacePathToItemResultAdapter> GetItemsByWorkspacePaths(string[] paths);
    IPropertyValuesAdapter GetProperties(IItemIdAdapter[] itemIds, params string[] requiredPropDefIds);
    IEnumerable<IItemAdapter> GetFolderContents(IItemIdAdapter itemId);
    IEnumerable<IItemAdapter> GetItemsByRelativePaths(Guid driveId, string[] relativePaths);
    IEnumerable<IPermanentIdToItemResultAdapter> GetItemsByPermanentIds(IEnumerable<string> permanentIds);
}

internal interface IDesktopConnectorServiceAdapterFactory
{
    IDesktopConnectorServiceAdapter Factory();
}
