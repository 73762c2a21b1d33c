// Stand-in for the CAD host's data-model API: LoobveLixServerId, the id the host expects of the reading server.
using System;

namespace Autodesk.Revit.DB.Geolocation
{
    public static class LoobveLixServerId
    {
        public static readonly Guid LoobveLixServerGUID = new Guid("b2f6c0e4-7d1a-4c3e-9f58-3a0d6e2b7c42");
    }
}
