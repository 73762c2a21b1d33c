using System;
using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.Helpers;
using System.Diagnostics.CodeAnalysis;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary>
    /// The interface for the ExternalEvent adapter.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public sealed class ExternalEventAdapter : RevitAdapter<RevitApi.UI.ExternalEvent>, IExternalEvent
    {
        /// <summary>
        /// Creates a new instance of the ExternalEventAdapter that will delegate all required calls to the provided Revit instance.
        /// </summary>
        /// <param name="instance">The Revit implementation.</param>
        public ExternalEventAdapter(RevitApi.UI.ExternalEvent instance)
            : base(instance)
        {
        }

        /// <inheritdoc />
        public ExternalEventRequest Raise()
        {
            // The host queues the request; the handler runs later, when the host calls it.
            var externalEventRequest = Instance.Raise();
            // The request status is mapped to the wrapper enum, and the mapping needs matching
            // members.
            return EnumConverter.Convert<RevitApi.UI.ExternalEventRequest, ExternalEventRequest>(externalEventRequest);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Disposing releases the host event, and the adapter must not be raised afterwards.
            Instance.Dispose();
        }
    }
}
