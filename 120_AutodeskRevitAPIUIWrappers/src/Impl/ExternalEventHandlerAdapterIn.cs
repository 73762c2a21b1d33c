using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers.Factories;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary>
    /// The ExternalEventHandler IN adapter.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ExternalEventHandlerAdapterIn : RevitApi.UI.IExternalEventHandler
    {
        /// <summary>
        /// The instance of the IExternalEventHandler being wrapped.
        /// </summary>
        private readonly IExternalEventHandler _instance;

        /// <summary>
        /// The ViewFactory instance.
        /// </summary>
        private readonly IViewFactory _viewFactory;

        /// <summary>
        /// Creates a new instance of the ExternalEventHandlerAdapterIn.
        /// </summary>
        /// <param name="instance">The instance of the IExternalEventHandler being wrapped.</param>
        /// <param name="viewFactory">The ViewFactory instance.</param>
        public ExternalEventHandlerAdapterIn(IExternalEventHandler instance, IViewFactory viewFactory)
        {
            _viewFactory = viewFactory;
            _instance = instance;
        }

        /// <inheritdoc />
        public void Execute(RevitApi.UI.UIApplication app)
        {
            // A new application adapter is made for each execution, because the host passes its
            // application only inside this callback.
            var application = new UIApplicationAdapter(app, _viewFactory);

            _instance.Execute(application);
        }

        /// <inheritdoc />
        public string GetName()
        {
            // The name is passed through unchanged for the host to use.
            return _instance.GetName();
        }
    }
}
