namespace ModelBrowser.Properties
{
    /// <summary>
    /// The add-in's strings, read from its embedded resources in the UI culture.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ModelBrowser.Properties.Resources", typeof(Resources).Assembly);

        internal static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        internal static string String_EnableWorksets => ResourceManager.GetString("String_EnableWorksets", resourceCulture);

        internal static string String_NoC4REntitleContent => ResourceManager.GetString("String_NoC4REntitleContent", resourceCulture);

        internal static string String_NoC4REntitleMsg_ContactAdmin => ResourceManager.GetString("String_NoC4REntitleMsg_ContactAdmin", resourceCulture);

        internal static string String_HowDoIAccessC4R => ResourceManager.GetString("String_HowDoIAccessC4R", resourceCulture);

        internal static string String_Revit_WhatIsCloudModel => ResourceManager.GetString("String_Revit_WhatIsCloudModel", resourceCulture);

        internal static string String_Revit_SaveAsCloudModel_HostSaveButton => ResourceManager.GetString("String_Revit_SaveAsCloudModel_HostSaveButton", resourceCulture);

        internal static string String_Revit_SaveAsCloudModel_HostCancelButton => ResourceManager.GetString("String_Revit_SaveAsCloudModel_HostCancelButton", resourceCulture);

        internal static string String_Revit_SaveAsCloudModelDialogTitle => ResourceManager.GetString("String_Revit_SaveAsCloudModelDialogTitle", resourceCulture);

        internal static string String_EnableWorksharingHelpLinkResourceId => ResourceManager.GetString("String_EnableWorksharingHelpLinkResourceId", resourceCulture);
    }
}
