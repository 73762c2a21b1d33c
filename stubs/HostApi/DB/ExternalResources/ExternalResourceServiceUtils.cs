// Stand-in for the CAD host's data-model API: ExternalResourceServiceUtils, ids of the host's built-in resource servers.
using System;

namespace Autodesk.Revit.DB
{
    public static class ExternalResourceServiceUtils
    {
        public static Guid GetExtendedPropertiesServerId() => new Guid("6c1e3a5b-2f47-4d8e-9b0a-7e5d4c3b2a19");
    }
}
