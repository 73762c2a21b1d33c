/*
 * Splits access to the UI application in two: one interface initializes it and reports success,
 * and the other exposes it and whether initialization has happened.
 */
using System;

#nullable enable
namespace Autodesk.Revit.Issues.Management;

using Autodesk.Revit.APIUI.Wrappers;

public interface IUIApplicationProviderInitializer
{
    bool Initialize(IUIApplication uiApplication);
}

public interface IUIApplicationProvider
{
    [Obsolete("Do not use this, Revit anti-pattern")]
    IUIApplication? UIApplication { get; }
    bool IsInitialized { get; }
}
