using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers.Factories;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary>
    /// The interface for the ExternalEventStatic adapter.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ExternalEventStaticAdapter : IExternalEventStatic
    {
        /// <summary>
        /// The ViewFactory instance.
        /// </summary>
        private readonly IViewFactory _viewFactory;

        /// <summary>
        /// Creates a new instance of the ExternalEventStaticAdapter.
        /// </summary>
        /// <param name="viewFactory">The ViewFactory instance.</param>
        public ExternalEventStaticAdapter(IViewFactory viewFactory)
        {
            _viewFactory = viewFactory;
        }

        /// <inheritdoc/>
        public IExternalEvent Create(IExternalEventHandler handler)
        {
            // The handler is wrapped so that the host can invoke an add-in handler written against
            // the wrapper interface.
            var handle = new ExternalEventHandlerAdapterIn(handler, _viewFactory);
            // This must run in a valid host API context, since the host restricts where external
            // events can be created.
            var createdEvent = RevitApi.UI.ExternalEvent.Create(handle);

            return new ExternalEventAdapter(createdEvent);
        }
    }
}
