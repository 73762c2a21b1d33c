// Stand-in for the CAD host's external services: ExternalServices, the ids of the host's own services.
using System;

namespace Autodesk.Revit.DB.ExternalService
{
    public static class ExternalServices
    {
        public static class BuiltInExternalServices
        {
            public static readonly ExternalServiceId TemporaryGraphicsHandlerService = new ExternalServiceId(new Guid("0b9b4f7e-6d3a-4b5c-9a11-6f2a4c1e0a01"));
        }
    }
}
