/*
 * Keeps a set of external servers keyed by GUID. Servers are added as objects and afterwards
 * fetched, activated or removed by id. Registered and active ids are read as separate lists. It is
 * IDisposable, so whoever holds it must dispose it.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.API.Wrappers.DB.ExternalService
{
    public interface IMultiServerService : IDisposable, IRevitAdapter
    {
        void AddServer(IExternalServer server);
        IList<Guid> GetActiveServerIds();
        IList<Guid> GetRegisteredServerIds();
        IExternalServer GetServer(Guid serverId);
        void SetActiveServers(IList<Guid> serverIds);
        void RemoveServer(Guid serverId);
    }
}
