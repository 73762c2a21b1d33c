// Stand-in for the add-in utility library's administrator settings (RevitAddInUtilty.Utility.AdminSettingsUtility): no administrator settings are deployed.
namespace RevitAddInUtilty.Utility
{
    public static class AdminSettingsUtility
    {
        /// <summary>Whether the administrator turned the additional add-in location on: never, as no settings are deployed here.</summary>
        public static bool IsAdditionalOptionEnabled() => false;
    }
}
