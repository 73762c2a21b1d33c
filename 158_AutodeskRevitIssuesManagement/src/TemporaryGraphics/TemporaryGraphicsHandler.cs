/*
 * Temporary-graphics server that identifies itself with fixed constants and handles clicks on
 * push-pin controls. OnClick asks the drawer which pin the clicked control index belongs to. When
 * there is a pin and the host object exposes push pins, it raises a selection for that pin's Guid.
 * ToRevit wraps this handler in an adapter for Revit.
 */
using System;
using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.DB.ExternalService;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.APIUI.Wrappers.Impl;
using Autodesk.Revit.Issues.Management.PushPins;

namespace Autodesk.Revit.Issues.Management.TemporaryGraphics
{
    public class TemporaryGraphicsHandler : ITemporaryGraphicsHandler
    {
        private readonly IPushPinDrawer _drawer;
        private readonly Browsing.IIssuesHostObjectAccessor _hostObject;

        public TemporaryGraphicsHandler(IPushPinDrawer drawer, Browsing.IIssuesHostObjectAccessor hostObject)
        {
            _drawer = drawer;
            _hostObject = hostObject;
        }

        public Guid GetServerId() => Constants.RiaTemporaryGraphicsServerGuid;

        public string GetName() => Constants.RiaTemporaryGraphicsServerName;

        public string GetVendorId() => Constants.RiaVendorId;

        public string GetDescription() => Constants.RiaTemporaryGraphicsServerDescription;

        public void OnClick(ITemporaryGraphicsCommandData data)
        {
            if (data is null)
                throw new ArgumentNullException(nameof(data));

            // Guid.Empty means the drawer has no pin for this control index.
            Guid pushPinOnView = _drawer.GetPushPinOnView(data.Index);
            // The click is ignored when there is no pin for the index or the host offers no
            // push-pin object.
            if (Guid.Empty != pushPinOnView && _hostObject.TryGetPushPins(out Browsing.IPushPinModificationHostObject pushPinModHost))
            {
                // The Guid is sent as its default hyphenated lowercase string.
                pushPinModHost.RaisePushPinSelected(pushPinOnView.ToString());
            }
        }

        public T ToRevit<T>() where T : class
        {
            // The cast succeeds only if T is a type the adapter can be assigned to; any other T
            // throws InvalidCastException.
            T pushPin = (T)(object)new TemporaryGraphicsHandlerAdapter(this);
            return pushPin;
        }
    }
}
