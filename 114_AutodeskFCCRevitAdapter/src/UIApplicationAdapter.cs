/*
 * Wraps the Revit UI application. Its active document, application and dockable panes are returned
 * as abstraction wrappers, and window handle and validity reads are forwarded.
 */
using System;
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IUIApplication"/>.
    /// </summary>
    public class UIApplicationAdapter : IUIApplication
    {
        private readonly Autodesk.Revit.UI.UIApplication _uiApplication;

        public UIApplicationAdapter(Autodesk.Revit.UI.UIApplication uiApplication)
        {
            _uiApplication = uiApplication ?? throw new ArgumentNullException(nameof(uiApplication));
        }
        
        public IUIDocument? ActiveUIDocument
        {
            get
            {
                // With no active document Revit reports null, and null is returned instead of a
                // wrapper; otherwise each read creates a new UIDocumentAdapter.
                var native = _uiApplication.ActiveUIDocument;
                return native == null ? null : new UIDocumentAdapter(native);
            }
        }

        public IApplication Application => new ApplicationAdapter(_uiApplication.Application);

        public IDockablePane? GetDockablePane(IDockablePaneId id)
        {
            // The abstraction id is rebuilt as a native DockablePaneId from its Guid before the
            // lookup.
            return new DockablePaneAdapter(_uiApplication.GetDockablePane(new DockablePaneId(id.Guid)));
        }

        public nint MainWindowHandle => _uiApplication.MainWindowHandle;

        public bool IsValidObject => _uiApplication.IsValidObject;

        public Autodesk.Revit.UI.UIApplication NativeUIApplication => _uiApplication;
    }
}
