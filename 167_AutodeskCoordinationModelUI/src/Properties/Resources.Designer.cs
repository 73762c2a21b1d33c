namespace Autodesk.CoordinationModelUI.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>The strongly-typed texts of Resources.resx.</summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager =>
            resourceMan ??= new ResourceManager("Autodesk.CoordinationModelUI.Properties.Resources", typeof(Resources).Assembly);

        internal static CultureInfo Culture { get; set; }

        internal static string String_AbsolutePathTypeText => ResourceManager.GetString("String_AbsolutePathTypeText", Culture);
        internal static string String_AddAutodeskDocs => ResourceManager.GetString("String_AddAutodeskDocs", Culture);
        internal static string String_AddLocal => ResourceManager.GetString("String_AddLocal", Culture);
        internal static string String_Cloud => ResourceManager.GetString("String_Cloud", Culture);
        internal static string String_LinksManagementWindowTitle => ResourceManager.GetString("String_LinksManagementWindowTitle", Culture);
        internal static string String_Megabytes => ResourceManager.GetString("String_Megabytes", Culture);
        internal static string String_OriginToOriginPositioningText => ResourceManager.GetString("String_OriginToOriginPositioningText", Culture);
        internal static string String_PlaceInstanceCommand => ResourceManager.GetString("String_PlaceInstanceCommand", Culture);
        internal static string String_RelativePathTypeText => ResourceManager.GetString("String_RelativePathTypeText", Culture);
        internal static string String_ReloadScenario => ResourceManager.GetString("String_ReloadScenario", Culture);
        internal static string String_SharedPositioningText => ResourceManager.GetString("String_SharedPositioningText", Culture);
    }
}
