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
            public static readonly ExternalServiceId ExternalResourceService = new ExternalServiceId(new Guid("8a5c2e1f-4b6d-4e3a-9c7b-1d0e2f3a4b51"));
            public static readonly ExternalServiceId ExternalResourceUIService = new ExternalServiceId(new Guid("8a5c2e1f-4b6d-4e3a-9c7b-1d0e2f3a4b52"));
            public static readonly ExternalServiceId ExtendedPropertiesUIService = new ExternalServiceId(new Guid("8a5c2e1f-4b6d-4e3a-9c7b-1d0e2f3a4b54"));
            public static readonly ExternalServiceId GeolocationServices = new ExternalServiceId(new Guid("8a5c2e1f-4b6d-4e3a-9c7b-1d0e2f3a4b53"));
            public static readonly ExternalServiceId ExternalDataManagerService = new ExternalServiceId(new Guid("3a6e2c1d-4b7f-4e8a-9c5d-0f1e2d3c4b5b"));
            public static readonly ExternalServiceId FormaOperationService = new ExternalServiceId(new Guid("5e2b7c41-8d3a-4f69-b0e1-7a9c2d4f6b18"));
            public static readonly ExternalServiceId ExternalDataTypeService = new ExternalServiceId(new Guid("3a6e2c1d-4b7f-4e8a-9c5d-0f1e2d3c4b5a"));
            public static readonly ExternalServiceId DirectContext3DService = new ExternalServiceId(new Guid("e9f1c0a2-6b3d-4f5e-8a7c-1d2e3f4a5b6c"));
            public static readonly ExternalServiceId EntitlementExternalService = new ExternalServiceId(new Guid("a92e5c7d-1b4f-4d8e-9a63-2c5f7e0b1d44"));
            public static readonly ExternalServiceId GenericRepoHelperService = new ExternalServiceId(new Guid("7c2b9e4f-1a3d-4c6e-b8f0-2d4a6c8e0f13"));
            public static readonly ExternalServiceId NumberingUIService = new ExternalServiceId(new Guid("B9D830F2-D3D6-4B57-8E0B-C9D28132EA62"));
            public static readonly ExternalServiceId ForgeSchemaService = new ExternalServiceId(new Guid("4d3b5a2e-9c1f-4e7b-8a60-3f2e1d0c9b84"));
            public static readonly ExternalServiceId IFCConfigurationUpgradeService = new ExternalServiceId(new Guid("6c4e2a9b-3d1f-4b7e-a852-0e9c7d3f1a26"));
            public static readonly ExternalServiceId FramingProfileService = new ExternalServiceId(new Guid("2c7d9e41-5a3b-4f86-9d10-8e4b6a2f1c73"));
            public static readonly ExternalServiceId TemporaryGraphicsHandlerService = new ExternalServiceId(new Guid("0b9b4f7e-6d3a-4b5c-9a11-6f2a4c1e0a01"));
        }
    }
}
