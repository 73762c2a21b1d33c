/*
 * Presents a native Forma editor callback wrapper as the public IFormaUIMLCallback, so it can be
 * given to code that takes one, such as FormaUIMLManager.RegisterExtCallback. All four methods
 * pass their Document, ElementId and XYZ arguments unchanged to getProxy() through dynamic
 * dispatch.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.GenericProxy;
using Autodesk.Revit.Proxy.ProxyHelper;
using Autodesk.Revit.Proxy.Services;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Runtime;
using System;

namespace Autodesk.Revit.UI
{
    internal class IFormaUIMLCallbackProxy : IExternalServerProxy, IFormaUIMLCallback
    {
    public void CleanEditorData() => ((dynamic)getProxy()).CleanEditorData();
    public void DataSetInEditor(Document document, ElementId viewId, XYZ areaCenter, bool canceled) => ((dynamic)getProxy()).DataSetInEditor(document, viewId, areaCenter, canceled);
    /// <summary>
    /// The dynamic result is converted to XYZ at run time: a null result stays null, and a result
    /// of any other type throws.
    /// </summary>
    public XYZ EditorRequestWaitingForDataGraphics(XYZ pointerLineStart, XYZ pointerLineEnd) => ((dynamic)getProxy()).EditorRequestWaitingForDataGraphics(pointerLineStart, pointerLineEnd);
    public void PrepareEditorData(Document document) => ((dynamic)getProxy()).PrepareEditorData(document);

        internal IFormaUIMLCallbackProxy(Object pNativeWrapper) : base(pNativeWrapper as IFormaUIMLCallbackNativeWrapper)
        {
        }

        /// <summary>
        /// Returns the underlying native wrapper object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.IFormaUIMLCallbackNativeWrapper getProxyAsIFormaUIMLCallbackBase()
        {
            return getProxy() as Autodesk.Revit.Proxy.UI.IFormaUIMLCallbackNativeWrapper;
        }
    }
}
