/*
 * Exposes the native handle of the Revit main window.
 */
using System;

namespace Autodesk.Revit.Addin.Support.Model
{
    public interface IRevitMainWindowAccessor
    {
        IntPtr MainWindowHandle { get; }
    }
}
