using System;
using Autodesk.Revit.APIUI.Wrappers;

#nullable enable
namespace Autodesk.Revit.Issues.Management;

public interface IApplication : IDisposable
{
    Result OnStartup(IUIControlledApplication application);
    Result OnShutdown(IUIControlledApplication uiControlledApplication);

    /// <summary>
    /// Contains app state changing throughout its lifecycle
    /// </summary>
    IApplicationState State { get; }
}
