using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.DB.ExternalService;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary> A Wrapper around Autodesk.Revit.UI.ITemporaryGraphicsHandler </summary>
    [ExcludeFromCodeCoverage]
    public class TemporaryGraphicsHandlerAdapter : RevitAdapter<ITemporaryGraphicsHandler>, RevitApi.UI.ITemporaryGraphicsHandler
    {
        /// <summary>
        /// Creates a new instance of the TemporaryGraphicsHandlerAdapter that will delegate all required calls to
        /// the provided Revit instance.
        /// </summary>
        /// <param name="instance">The Revit implementation.</param>
        public TemporaryGraphicsHandlerAdapter(ITemporaryGraphicsHandler instance)
            : base(instance)
        {
        }

        /// <inheritdoc/>
        public Guid GetServerId() => ((IExternalServer)Instance).GetServerId();

        /// <inheritdoc/>
        public RevitApi.DB.ExternalService.ExternalServiceId GetServiceId() => RevitApi.DB.ExternalService.ExternalServices.BuiltInExternalServices.TemporaryGraphicsHandlerService;

        /// <inheritdoc/>
        public string GetName() => ((IExternalServer)Instance).GetName();

        /// <inheritdoc/>
        public string GetVendorId() => ((IExternalServer)Instance).GetVendorId();

        /// <inheritdoc/>
        public string GetDescription() => ((IExternalServer)Instance).GetDescription();

        /// <inheritdoc/>
        public void OnClick(RevitApi.UI.TemporaryGraphicsCommandData data)
        {
            // The host callback is wrapped and forwarded to the wrapper overload, so both entry
            // points end in the same handler call.
            OnClick(new TemporaryGraphicsCommandDataAdapter(data));
        }

        /// <inheritdoc/>
        public void OnClick(ITemporaryGraphicsCommandData data)
        {
            // The add-in handler receives wrapped command data.
            Instance.OnClick(data);
        }
    }
}
