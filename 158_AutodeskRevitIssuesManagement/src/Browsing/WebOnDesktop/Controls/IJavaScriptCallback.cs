/*
 * Disposable handle to a page callback; check CanExecute first, then run it with any arguments.
 */
using System;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

public interface IJavaScriptCallback:IDisposable
{
    bool CanExecute { get; }
    void ExecuteAsync(params object[] args);
}
