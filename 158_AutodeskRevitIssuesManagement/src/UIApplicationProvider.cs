/*
 * Holds the Revit UI application once it has been set. Reading UIApplication before initialization
 * throws InvalidOperationException.
 */
using System;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Issues.Management;

public class UIApplicationProvider : IUIApplicationProvider, IUIApplicationProviderInitializer
{
    public IUIApplication UIApplication => _uiApplication ?? throw new InvalidOperationException(
        $"The {nameof(UIApplication)} cannot be accessed before initialization");

    public bool IsInitialized => _uiApplication != null;

    public bool Initialize(IUIApplication uiApplication)
    {
        // Only the first non-null value is kept. A later call never replaces it, and a null
        // argument leaves it unset and returns false.
        if (_uiApplication == null)
        {
            _uiApplication = uiApplication;
        }

        return _uiApplication != null;
    }

    private IUIApplication _uiApplication;
}
