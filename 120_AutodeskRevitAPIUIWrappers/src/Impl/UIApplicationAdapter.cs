using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.ApplicationServices;
using Autodesk.Revit.API.Wrappers.ApplicationServices.Impl;
using Autodesk.Revit.API.Wrappers.Factories;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary>
    /// The interface for the UIApplication adapter.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UIApplicationAdapter : RevitAdapter<RevitApi.UI.UIApplication>, IUIApplication
    {
        /// <summary>
        /// The ViewFactory instance.
        /// </summary>
        private readonly IViewFactory _viewFactory;

        /// <summary>
        /// Creates a new instance of the UIApplicationAdapter that will delegate all required calls to the provided Revit instance.
        /// </summary>
        /// <param name="instance">The Revit implementation.</param>
        /// <param name="viewFactory">The viewFactory instance.</param>
        public UIApplicationAdapter(RevitApi.UI.UIApplication instance, IViewFactory viewFactory)
            : base(instance)
        {
            _viewFactory = viewFactory;
        }

        /// <inheritdoc/>
        public IUIDocument ActiveUIDocument => Instance.ActiveUIDocument != null
            ? new UIDocumentAdapter(Instance.ActiveUIDocument, _viewFactory)
            : null;

        /// <inheritdoc/>
        public IApplication Application => new ApplicationAdapter(Instance.Application);

        /// <inheritdoc/>
        public nint MainWindowHandle => Instance.MainWindowHandle;

        /// <inheritdoc/>
        public IDockablePane GetDockablePane(IDockablePaneId id)
        {
            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }

            var dockablePane = Instance.GetDockablePane(id.ToRevit<RevitApi.UI.DockablePaneId>());

            return new DockablePaneAdapter(dockablePane);
        }

        /// <inheritdoc />
        public bool IsValidObject => Instance.IsValidObject;
    }
}
