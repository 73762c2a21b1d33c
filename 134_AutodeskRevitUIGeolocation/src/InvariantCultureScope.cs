using System;
using System.Globalization;

namespace Autodesk.Revit.UI.Geolocation
{
    /// <summary>
    /// A RAII helper class for managing a given thread's culture.
    /// Switches to the invariant culture for the lifetime of the scope to ensure a proper
    /// ToString behavior (e.g. using "." for decimal separators) regardless of the users'
    /// Windows region settings, and restores the previous culture on dispose.
    /// </summary>
    internal class InvariantCultureScope : IDisposable
    {
        private CultureInfo _currentCulture;
        private bool _disposed;

        public InvariantCultureScope()
        {
            // The culture in force when the scope opens is saved so Dispose can restore it,
            // including when scopes are nested.
            _currentCulture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            // Repeated Dispose calls restore only once.
            if (_disposed)
            {
                return;
            }
            CultureInfo.CurrentCulture = _currentCulture;
            _disposed = true;
        }

    }
}
