/*
 * A disposable external event whose Raise call reports an ExternalEventRequest outcome.
 */
#region Namespaces

using System;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IExternalEvent : IRevitAdapter, IDisposable
    {
        ExternalEventRequest Raise();
    }
}
