// Stand-in for the CAD host's data-model API: ExternalResourceTypes, the host's own resource types (Guids numbered by the stand-in).
using System;

namespace Autodesk.Revit.DB
{
    public static class ExternalResourceTypes
    {
        public static class BuiltInExternalResourceTypes
        {
            private static ExternalResourceType Type(int n) => new ExternalResourceType(new Guid($"e5a0c3d2-0000-4000-8000-0000000000{n:x2}"));

            public static ExternalResourceType KeynoteTable => Type(1);
            public static ExternalResourceType AssemblyCodeTable => Type(2);
            public static ExternalResourceType RevitLink => Type(3);
            public static ExternalResourceType CADLink => Type(4);
            public static ExternalResourceType DecalImage => Type(5);
            public static ExternalResourceType MaterialTexture => Type(6);
            public static ExternalResourceType IFCLink => Type(7);
            public static ExternalResourceType PointCloud => Type(8);
            public static ExternalResourceType Image => Type(9);
            public static ExternalResourceType DWFMarkup => Type(10);
            public static ExternalResourceType TopographyLink => Type(11);
            public static ExternalResourceType ExtendedProperties => Type(12);
        }
    }
}
