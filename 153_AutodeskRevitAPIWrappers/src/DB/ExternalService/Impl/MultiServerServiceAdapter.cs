using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.API.Wrappers.DB.ExternalService.Impl;

/// <inheritdoc cref="IMultiServerService" />
[ExcludeFromCodeCoverage]
public class MultiServerServiceAdapter(MultiServerService instance) : RevitAdapter<MultiServerService>(instance), IMultiServerService
{
    /// <summary>
    /// Adds the server the adapter wraps, so the argument must be an adapter over a host server.
    /// </summary>
    public void AddServer(IExternalServer server)
    {
        Check.IsNotNull(server);
        Instance.AddServer(server.ToRevit<Autodesk.Revit.DB.ExternalService.IExternalServer>());
    }

    /// <inheritdoc />
    public IList<Guid> GetActiveServerIds() => Instance.GetActiveServerIds();

    /// <inheritdoc />
    public IList<Guid> GetRegisteredServerIds() => Instance.GetRegisteredServerIds();

    /// <summary>
    /// Returns null when no server of that id is registered.
    /// </summary>
    public IExternalServer GetServer(Guid serverId)
    {
        var server = Instance.GetServer(serverId);
        return server is null ? null! : new ExternalServerAdapter(server);
    }

    /// <inheritdoc />
    public void SetActiveServers(IList<Guid> serverIds) => Instance.SetActiveServers(serverIds);

    /// <inheritdoc />
    public void RemoveServer(Guid serverId) => Instance.RemoveServer(serverId);

    /// <inheritdoc />
    public void Dispose() => Instance.Dispose();
}
