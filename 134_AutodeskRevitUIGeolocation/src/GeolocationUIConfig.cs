using System;

namespace Autodesk.Revit.UI.Geolocation
{
    /// <summary>
    /// How a caller wants the geolocation dialog shown: its owner window and title. A zero parent
    /// means the host's main window, an empty title the dialog's own.
    /// </summary>
    public class GeolocationUIConfig
    {
        public IntPtr Parent { get; set; } = IntPtr.Zero;

        public string Title { get; set; } = string.Empty;
    }
}
