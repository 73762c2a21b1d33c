namespace Autodesk.AECDM.Revit.Conversion.Tools
{
    /// <summary>
    /// Names shared by the converters and the providers that call them.
    /// </summary>
    public static class Constants
    {
        public static class Formats
        {
            /// <summary>
            /// Custom identifiers of the geometry elements a converter writes, one per format.
            /// </summary>
            public static class Identifiers
            {
                public const string Mixed = "mixed";
            }
        }
    }
}
