using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.FabricationPart;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.FabricationPart;
using Autodesk.Revit.Proxy.GenericProxy;
using Autodesk.Revit.Proxy.ProxyHelper;
using Autodesk.Revit.Proxy.Services;
using Autodesk.Revit.Proxy.Services.DB.Events;
using Autodesk.Revit.Proxy.Structure;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Runtime;
using Autodesk.Revit.UI.Details;

using System;

namespace Autodesk.Revit.UI
{
    internal class IFormaUIMLCallbackManagedWrapper : Autodesk.Revit.DB.ExternalService.IExternalServerManagedWrapper, Autodesk.Revit.Proxy.UI.IFormaUIMLCallbackBase
  {
    /// <summary>
    /// Adapts a managed IFormaUIMLCallback so native code can call it through
    /// IFormaUIMLCallbackBase.
    /// </summary>
    internal IFormaUIMLCallbackManagedWrapper(IFormaUIMLCallback managedInstance) : base(managedInstance as IExternalServer)
    {
    }
    
    /// <summary>
    /// void IFormaUIMLCallbackBase.DataSetInEditor(DocumentProxy document, ElementIdProxy viewId, XYZProxy areaCenter, bool canceled)
    /// Forma notification that FormaArea was set in the editor.
    /// </summary>
    /// <param name="document">The Revit document.</param>
    /// <param name="viewId">The view in which the area tool is invoked.</param>
    /// <param name="areaCenter">The location of the selected region.</param>
    /// <param name="canceled">Determen if the opertation was canceled.</param>
    public virtual void DataSetInEditor(Autodesk.Revit.Proxy.DB.DocumentProxy document, ElementIdProxy viewId, XYZProxy areaCenter, bool canceled) 
    {
      Autodesk.Revit.DB.XYZ areaCenter_local = null ;   // "Autodesk.Revit.DB.XYZ"
      Autodesk.Revit.DB.ElementId viewId_local = null;    // "Autodesk.Revit.DB.ElementId"
      Autodesk.Revit.DB.Document _local__IN__prototypedocument_local = null;   // "Autodesk.Revit.DB.Document"
      // Arguments are converted in order: document, then view id, then point. A failure stops the
      // call before the add-in runs.
      Module1.ConvertDocumentProxyToPublic(document, ref _local__IN__prototypedocument_local);
      viewId_local = null;   // "Autodesk.Revit.DB.ElementId"
      Module1.ToPublicElementId(viewId, ref viewId_local);
      areaCenter_local = null;   // "Autodesk.Revit.DB.XYZ"
      Module1.ToPublicXYZ(areaCenter, ref areaCenter_local);
      // canceled is a plain bool and is passed without conversion.
      getManagedIFormaUIMLCallback().DataSetInEditor(_local__IN__prototypedocument_local, viewId_local, areaCenter_local, canceled);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// void IFormaUIMLCallbackBase.PrepareEditorData(DocumentProxy document)
    /// Forma notification to prepare the editor's data
    /// </summary>
    /// <param name="document">The Revit document.</param>
    public virtual void PrepareEditorData(Autodesk.Revit.Proxy.DB.DocumentProxy document) 
    {
      Autodesk.Revit.DB.Document document_local = null;   // "Autodesk.Revit.DB.Document"
      Module1.ConvertDocumentProxyToPublic(document, ref document_local);
      getManagedIFormaUIMLCallback().PrepareEditorData(document_local);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// void IFormaUIMLCallbackBase.CleanEditorData()
    /// Forma notification to clear the editor's data
    /// </summary>
    public virtual void CleanEditorData() 
    {
      // Takes no arguments, so there is nothing to convert; it only forwards the call.
      getManagedIFormaUIMLCallback().CleanEditorData();
      GC.KeepAlive(this);
    }

    /// <summary>
    /// XYZProxy IFormaUIMLCallbackBase.EditorRequestWaitingForDataGraphics(XYZProxy pointerLineStart, XYZProxy pointerLineEnd)
    /// Forma notification to get a point we the editor should paint the point and rope graphics when waiting for data
    /// </summary>
    public virtual Autodesk.Revit.Proxy.DB.XYZProxy EditorRequestWaitingForDataGraphics(Autodesk.Revit.Proxy.DB.XYZProxy pointerLineStart, Autodesk.Revit.Proxy.DB.XYZProxy pointerLineEnd) 
    {
      Autodesk.Revit.DB.XYZ pointerLineStart_local = null;    // "Autodesk.Revit.DB.XYZ"
      Autodesk.Revit.DB.XYZ pointerLineEnd_local = null;    // "Autodesk.Revit.DB.XYZ"
      pointerLineStart_local = null;   // "Autodesk.Revit.DB.XYZ"
      Module1.ToPublicXYZ(pointerLineStart, ref pointerLineStart_local);
      pointerLineEnd_local = null;   // "Autodesk.Revit.DB.XYZ"
      Module1.ToPublicXYZ(pointerLineEnd, ref pointerLineEnd_local);
      // Both line endpoints are converted before the managed call.
      Autodesk.Revit.DB.XYZ returnValItf = getManagedIFormaUIMLCallback().EditorRequestWaitingForDataGraphics(pointerLineStart_local, pointerLineEnd_local);

      Autodesk.Revit.Proxy.DB.XYZProxy proxy = null;
      // A null point from the add-in is returned as a null proxy instead of throwing.
      if (returnValItf != null)
      {
        proxy = returnValItf.getProxy();
      }
      GC.KeepAlive(this);
      return proxy;
    }

    internal IFormaUIMLCallback getManagedIFormaUIMLCallback()
    {
      // Returns null if the instance lacks IFormaUIMLCallback.
      return m_managedInstance as IFormaUIMLCallback;
    }
  }
}
