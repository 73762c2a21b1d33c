// Stand-in for the CAD host's external services: ExternalServices, the ids of the host's own services.
using System;

namespace Autodesk.Revit.DB.ExternalService
{
    public static class ExternalServices
    {
        public static class BuiltInExternalServices
        {
            public static readonly ExternalServiceId RebarSpliceService = new ExternalServiceId(new Guid("5f9ea2c4-7a3b-4d61-8e0c-2b1d9f6a0c81"));
            public static readonly ExternalServiceId RebarUpdateService = new ExternalServiceId(new Guid("1c8f4e7a-3b52-4a90-b6d1-7e0f2c9a5d63"));
            public static readonly ExternalServiceId TemporaryGraphicsHandlerService = new ExternalServiceId(new Guid("0b9b4f7e-6d3a-4b5c-9a11-6f2a4c1e0a01"));
        }
    }
}
