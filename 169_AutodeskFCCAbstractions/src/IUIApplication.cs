/*
 * Exposes the active UI document (nullable), the application, dockable panes by id, the main
 * window handle and validity.
 */
using System;

namespace Autodesk.FCC.Abstractions
{
    public interface IUIApplication
    {
        IUIDocument? ActiveUIDocument { get; }
        
        IApplication Application { get; }

        IDockablePane GetDockablePane(IDockablePaneId id);

        public IntPtr MainWindowHandle { get; }

        public bool IsValidObject { get; }
    }
}
