namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Values are explicit so stored or passed integers keep their meaning if members are
    /// reordered.
    /// </summary>
    internal enum AToastNotificationDuration
    {
        Short = 0,
        Long = 1,
        AlwaysOn = 2,
    }

    internal enum AToastNotificationIcon
    {
        Information = 0,
        /// <summary>The same icon under the name the geolocation UI uses.</summary>
        Info = Information,
        Success = 1,
        Warning = 2,
        Error = 3,
    }
}
