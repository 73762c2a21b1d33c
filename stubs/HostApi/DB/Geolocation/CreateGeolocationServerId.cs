// Stand-in for the CAD host's data-model API: CreateGeolocationServerId, the id the host expects of the creating server.
using System;

namespace Autodesk.Revit.DB.Geolocation
{
    public static class CreateGeolocationServerId
    {
        public static readonly Guid CreateGeolocationServerGUID = new Guid("b2f6c0e4-7d1a-4c3e-9f58-3a0d6e2b7c41");
    }
}
