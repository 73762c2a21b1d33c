/*
 * Browser that can reload or unload, and that signals when navigation starts and when it reloads.
 */
using System;

namespace Autodesk.Revit.Issues.Management.Browsing;

public interface IWebBrowser
{
    void Reload();
    void Unload();
    event EventHandler? NavigationStarting;
    event EventHandler Reloading;
}
