/*
 * Adapts a managed IExternalDataTypeServer implementation to the proxy-typed
 * IExternalDataTypeServerBase interface, so that code working only in proxy types can drive it.
 * Every forwarding method follows the same path. Each proxy argument is passed with a local of the
 * matching managed type to an APIUtil helper. The managed server from
 * getManagedIExternalDataTypeServer is called with those locals. The result is turned back into a
 * proxy type through m_proxy, getProxy(), an enum cast or another APIUtil list helper. Strings,
 * ints, doubles and bools pass through unchanged. The only state is the managed instance held by
 * the base wrapper, and each forwarding method calls GC.KeepAlive(this) just before returning.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.ExternalData;
using Autodesk.Revit.DB.ExternalData;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB
{
  /// <summary>
  /// The wrapped server is stored by the base wrapper as m_managedInstance. This class adds only
  /// the data-type-specific methods, each of which reads that stored instance again on every call.
  /// </summary>
  internal class IExternalDataTypeServerManagedWrapper : ExternalService.IExternalServerManagedWrapper, IExternalDataTypeServerBase
  {
    /// <summary>
    /// The instance is handed to the base constructor through an 'as' cast to IExternalServer.
    /// getManagedIExternalDataTypeServer later casts the stored value back, so the same object is
    /// reached on every call.
    /// </summary>
    internal IExternalDataTypeServerManagedWrapper ( IExternalDataTypeServer managedInstance)
      : base(managedInstance as ExternalService.IExternalServer)
    {
    }

    /// <summary>
    /// Takes no arguments, so only the result needs converting. The managed list of
    /// ExternalDataPropertyInfo is passed with ret, by reference, to APIUtil.gr, and whatever ret
    /// holds afterwards is returned.
    /// </summary>
    public virtual IList<ExternalDataPropertyInfoProxy> GetTypePropertiesNames()
    {
      IList<ExternalDataPropertyInfoProxy> ret = null;
      IList<ExternalDataPropertyInfo> ret_unmanaged = getManagedIExternalDataTypeServer().GetTypePropertiesNames();
      ret = null;
      _api_publictype_tag_ilist ret_elemType = default(_api_publictype_tag_ilist);
      APIUtil.gr(ret_unmanaged, ref ret, ret_elemType);
      // Keeps this wrapper reachable until the managed call and the result conversion have
      // finished, so the garbage collector cannot reclaim it while its own method is still
      // running.
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// File-path overload: doc, linkOptions and initialTrf are each converted through their own
    /// APIUtil helper, and filePath is forwarded as given.
    /// </summary>
    public virtual ExternalDataTypeProxy GetNewExternalDataType ( DocumentProxy doc, String filePath, CoordinationModelLinkOptionsProxy linkOptions, TransformProxy initialTrf)
    {
      ExternalDataType ret;

      Transform initialTrf_iface = null;
      Document doc_iface = null;
      APIUtil.hd(doc, ref doc_iface);
      CoordinationModelLinkOptions linkOptions_iface = null;
      APIUtil.hk(linkOptions, ref linkOptions_iface);
      initialTrf_iface = null;
      APIUtil.gy(initialTrf, ref initialTrf_iface);
      ret = getManagedIExternalDataTypeServer().GetNewExternalDataType(doc_iface, filePath, linkOptions_iface, initialTrf_iface); 
      ExternalDataTypeProxy ret_iface;
      // A null managed result maps to a null proxy instead of being dereferenced for m_proxy, so
      // callers must accept null as a valid answer.
      ret_iface = (ret)==null ? null : ret.m_proxy; 
      GC.KeepAlive(this);
      return ret_iface;
    }

    /// <summary>
    /// Overload taking account, project, file and view identifiers as plain strings, which are
    /// forwarded untouched. The other arguments are converted exactly as in the file-path overload.
    /// </summary>
    public virtual ExternalDataTypeProxy GetNewExternalDataType ( DocumentProxy doc, String accountId, String projectId, String fileId, String viewName, CoordinationModelLinkOptionsProxy linkOptions, TransformProxy initialTrf, out String exceptionMessage)
    {
      ExternalDataType ret;

      String exceptionMessage_iface;

      Transform initialTrf_iface = null;
      Document doc_iface = null;
      APIUtil.hd(doc, ref doc_iface);
      CoordinationModelLinkOptions linkOptions_iface = null;
      APIUtil.hk(linkOptions, ref linkOptions_iface);
      initialTrf_iface = null;
      APIUtil.gy(initialTrf, ref initialTrf_iface);
      exceptionMessage_iface = null;
      // The managed server must assign exceptionMessage_iface through its out parameter. The value
      // assigned before this call never reaches the caller unless the server leaves it as it is.
      ret = getManagedIExternalDataTypeServer().GetNewExternalDataType(doc_iface, accountId, projectId, fileId, viewName, linkOptions_iface, initialTrf_iface, out exceptionMessage_iface); 
      ExternalDataTypeProxy ret_iface;
      ret_iface = (ret)==null ? null : ret.m_proxy; 
      // The managed out value becomes the caller's out value whether or not a data type came back.
      // A null return can therefore be paired with a message explaining it.
      exceptionMessage = exceptionMessage_iface;
      GC.KeepAlive(this);
      return ret_iface;
    }

    /// <summary>
    /// Overload driven by an existing data object: curData goes through APIUtil.hb. The isLocal
    /// flag is forwarded as is, and the U1 attribute marshals it as a single byte.
    /// </summary>
    public virtual ExternalDataTypeProxy GetNewExternalDataType ( DocumentProxy doc, [MarshalAs(UnmanagedType.U1)]bool isLocal, ExternalDataTypeProxy curData)
    {
      ExternalDataType ret;

      ExternalDataType curData_unmanaged = null;
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      curData_unmanaged = null;
      APIUtil.hb(curData, ref curData_unmanaged);
      ret = getManagedIExternalDataTypeServer().GetNewExternalDataType(doc_unmanaged, isLocal, curData_unmanaged); 
      ExternalDataTypeProxy ret_unmanaged;
      ret_unmanaged = (ret)==null ? null : ret.m_proxy; 
      GC.KeepAlive(this);
      return ret_unmanaged;
    }

    /// <summary>
    /// Notification with nothing to hand back. Both arguments are converted and the managed server
    /// is told that the data was removed from the document.
    /// </summary>
    public virtual void DataRemoved ( DocumentProxy doc, ExternalDataTypeProxy data)
    {
      ExternalDataType data_unmanaged = null;
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      getManagedIExternalDataTypeServer().DataRemoved(doc_unmanaged, data_unmanaged); 
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Converts four reference arguments through four different helpers, one per type. displayStyle
    /// is not converted by a helper but cast directly.
    /// </summary>
    public virtual void Draw ( DocumentProxy doc, ViewProxy view, DisplayStyleProxy displayStyle, ExternalDataTypeProxy data, ElementIdProxy handleInstanceId)
    {
      ElementId handleInstanceId_unmanaged = null;
      ExternalDataType data_unmanaged = null;
      View view_unmanaged = null;
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      view_unmanaged = null;
      APIUtil.hi(view, ref view_unmanaged);
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      handleInstanceId_unmanaged = null;
      APIUtil.gz(handleInstanceId, ref handleInstanceId_unmanaged);
      // The (DisplayStyle) cast reinterprets the proxy enum's underlying integer with no name
      // lookup. The two enums must keep identical numeric values, or a style would arrive as a
      // different member.
      getManagedIExternalDataTypeServer().Draw(doc_unmanaged, view_unmanaged, (DisplayStyle)displayStyle, data_unmanaged, handleInstanceId_unmanaged); 
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Same argument handling as Draw without the style and handle id. The Outline result is
    /// converted with getProxy() rather than m_proxy.
    /// </summary>
    public virtual OutlineProxy GetOutline ( DocumentProxy doc, ViewProxy view, ExternalDataTypeProxy data)
    {
      Outline ret;

      ExternalDataType data_unmanaged = null;
      View view_unmanaged = null;
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      view_unmanaged = null;
      APIUtil.hi(view, ref view_unmanaged);
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      ret = getManagedIExternalDataTypeServer().GetOutline(doc_unmanaged, view_unmanaged, data_unmanaged);
      OutlineProxy ret_iface;
      // Null is preserved here as well: a null Outline from the server becomes a null
      // OutlineProxy.
      ret_iface = (ret)==null ? null : ret.getProxy(); 
      GC.KeepAlive(this);
      return ret_iface;
    }

    /// <summary>
    /// Unlike most methods, this one takes a handle type id rather than a handle instance id,
    /// converted through APIUtil.gz like the instance ids elsewhere.
    /// </summary>
    public virtual ExternalDataTypeStatusProxy GetStatus ( DocumentProxy doc, ElementIdProxy handleTypeId, ExternalDataTypeProxy data)
    {
      ExternalDataType data_unmanaged = null;
      ElementId handleTypeId_unmanaged = null;
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      handleTypeId_unmanaged = null;
      APIUtil.gz(handleTypeId, ref handleTypeId_unmanaged);
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      ExternalDataTypeStatus ret = getManagedIExternalDataTypeServer().GetStatus(doc_unmanaged, handleTypeId_unmanaged, data_unmanaged); 
      GC.KeepAlive(this);
      // The status enum is cast back by underlying value, so ExternalDataTypeStatus and
      // ExternalDataTypeStatusProxy must share numeric values.
      return (ExternalDataTypeStatusProxy)ret;
    }

    /// <summary>
    /// The only data-type query here with no document argument: just the handle type id and the
    /// current data are converted before the call.
    /// </summary>
    public virtual ExternalDataTypeProxy GetLatestExternalData ( ElementIdProxy handleTypeId, ExternalDataTypeProxy data)
    {
      ExternalDataType ret;

      ExternalDataType data_unmanaged = null;
      ElementId handleTypeId_unmanaged = null;
      handleTypeId_unmanaged = null;
      APIUtil.gz(handleTypeId, ref handleTypeId_unmanaged);
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      ret = getManagedIExternalDataTypeServer().GetLatestExternalData(handleTypeId_unmanaged, data_unmanaged); 
      ExternalDataTypeProxy ret_unmanaged;
      ret_unmanaged = (ret)==null ? null : ret.m_proxy; 
      GC.KeepAlive(this);
      return ret_unmanaged;
    }

    /// <summary>
    /// Void counterpart of UpdateToLatestExternalData with the same three arguments. Nothing is
    /// returned, so the caller gets no success flag from this path.
    /// </summary>
    public virtual void RequestUpdateToLatestExternalData ( DocumentProxy doc, ElementIdProxy handleTypeId, ExternalDataTypeProxy data)
    {
      ElementId handleTypeId_unmanaged = null;
      ExternalDataType data_unmanaged = null;
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      handleTypeId_unmanaged = null;
      APIUtil.gz(handleTypeId, ref handleTypeId_unmanaged);
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      getManagedIExternalDataTypeServer().RequestUpdateToLatestExternalData(doc_unmanaged, handleTypeId_unmanaged, data_unmanaged); 
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The managed bool result is returned unchanged and marshalled as one byte by the return
    /// attribute.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool UpdateToLatestExternalData ( DocumentProxy doc, ElementIdProxy handleTypeId, ExternalDataTypeProxy data)
    {

      ExternalDataType data_unmanaged = null;
      ElementId handleTypeId_unmanaged = null;
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      handleTypeId_unmanaged = null;
      APIUtil.gz(handleTypeId, ref handleTypeId_unmanaged);
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      bool ret = getManagedIExternalDataTypeServer().UpdateToLatestExternalData(doc_unmanaged, handleTypeId_unmanaged, data_unmanaged); 
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Notification for unloaded data, keyed by document, handle type id and data object. There is
    /// no result to convert.
    /// </summary>
    public virtual void DataUnloaded ( DocumentProxy doc, ElementIdProxy handleTypeId, ExternalDataTypeProxy data)
    {
      ElementId handleTypeId_unmanaged = null;
      ExternalDataType data_unmanaged = null;
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      handleTypeId_unmanaged = null;
      APIUtil.gz(handleTypeId, ref handleTypeId_unmanaged);
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      getManagedIExternalDataTypeServer().DataUnloaded(doc_unmanaged, handleTypeId_unmanaged, data_unmanaged); 
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Both the current and the new data objects go through the same APIUtil.hb helper into
    /// separate locals. The managed server receives them in the order current, then new.
    /// </summary>
    public virtual void DataReloaded ( DocumentProxy doc, ElementIdProxy handleTypeId, ExternalDataTypeProxy curData, ExternalDataTypeProxy newData)
    {
      ElementId handleTypeId_unmanaged = null;
      ExternalDataType newData_unmanaged = null, curData_unmanaged = null;
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      handleTypeId_unmanaged = null;
      APIUtil.gz(handleTypeId, ref handleTypeId_unmanaged);
      curData_unmanaged = null;
      APIUtil.hb(curData, ref curData_unmanaged);
      newData_unmanaged = null;
      APIUtil.hb(newData, ref newData_unmanaged);
      getManagedIExternalDataTypeServer().DataReloaded(doc_unmanaged, handleTypeId_unmanaged, curData_unmanaged, newData_unmanaged); 
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Screen coordinates and the pick tolerance are forwarded as raw numbers. The managed list of
    /// object ids is passed with ret, by reference, to APIUtil.go, and ret is returned afterwards.
    /// </summary>
    public virtual IList<int> PickPoint ( DocumentProxy doc, ViewProxy view, ExternalDataTypeProxy data, ElementIdProxy handleInstanceId, int xCoord, int yCoord, double pickEps)
    {
      IList<int> ret;

      ElementId handleInstanceId_unmanaged = null;
      ExternalDataType data_unmanaged = null;
      View view_unmanaged = null;
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      view_unmanaged = null;
      APIUtil.hi(view, ref view_unmanaged);
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      handleInstanceId_unmanaged = null;
      APIUtil.gz(handleInstanceId, ref handleInstanceId_unmanaged);
      IList<int> ret_unmanaged = getManagedIExternalDataTypeServer().PickPoint(doc_unmanaged, view_unmanaged, data_unmanaged, handleInstanceId_unmanaged, xCoord, yCoord, pickEps); 
      ret = null;
      _api_publictype_tag_ilist ret_elemType = default(_api_publictype_tag_ilist);
      APIUtil.go(ret_unmanaged, ref ret, ret_elemType);
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// The two corner coordinates are passed in the order min x, min y, max x, max y. No ordering
    /// check happens here, so a box given with min greater than max reaches the managed server as
    /// given.
    /// </summary>
    public virtual IList<int> PickBox ( DocumentProxy doc, ViewProxy view, ExternalDataTypeProxy data, ElementIdProxy handleInstanceId, int xCoordMin, int yCoordMin, int xCoordMax, int yCoordMax)
    {
      IList<int> ret;

      ElementId handleInstanceId_unmanaged = null;
      ExternalDataType data_unmanaged = null;
      View view_unmanaged = null;
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      view_unmanaged = null;
      APIUtil.hi(view, ref view_unmanaged);
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      handleInstanceId_unmanaged = null;
      APIUtil.gz(handleInstanceId, ref handleInstanceId_unmanaged);
      IList<int> ret_unmanaged = getManagedIExternalDataTypeServer().PickBox(doc_unmanaged, view_unmanaged, data_unmanaged, handleInstanceId_unmanaged, xCoordMin, yCoordMin, xCoordMax, yCoordMax); 
      ret = null;
      _api_publictype_tag_ilist ret_elemType = default(_api_publictype_tag_ilist);
      APIUtil.go(ret_unmanaged, ref ret, ret_elemType);
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Here an int list travels toward the server: objectIds is converted through APIUtil.gn into
    /// objectIds_unmanaged, and color goes through its own helper APIUtil.hj.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool OverrideGraphicsColor ( DocumentProxy doc, ViewProxy view, ExternalDataTypeProxy data, ElementIdProxy handleInstanceId, IList<int> objectIds, ColorProxy color)
    {

      IList<int> objectIds_unmanaged = null;
      ExternalDataType data_unmanaged = null;
      View view_unmanaged = null;
      ElementId handleInstanceId_unmanaged = null;
      Color color_unmanaged = null;
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      view_unmanaged = null;
      APIUtil.hi(view, ref view_unmanaged);
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      handleInstanceId_unmanaged = null;
      APIUtil.gz(handleInstanceId, ref handleInstanceId_unmanaged);
      objectIds_unmanaged = null;
      _api_publictype_tag_ilist objectIds_elemType = default(_api_publictype_tag_ilist);
      // The tag value passed alongside each list is simply the default of
      // _api_publictype_tag_ilist. The same pattern appears for every list argument and list
      // result in this class.
      APIUtil.gn(objectIds, ref objectIds_unmanaged, objectIds_elemType);
      color_unmanaged = null;
      APIUtil.hj(color, ref color_unmanaged);
      bool ret = getManagedIExternalDataTypeServer().OverrideGraphicsColor(doc_unmanaged, view_unmanaged, data_unmanaged, handleInstanceId_unmanaged, objectIds_unmanaged, color_unmanaged); 
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Per-data parameter listing: only the data object is converted, and the resulting property
    /// list follows the same APIUtil.gr path as GetTypePropertiesNames.
    /// </summary>
    public virtual IList<ExternalDataPropertyInfoProxy> GetAllParameters(ExternalDataTypeProxy data)
    {
      IList<ExternalDataPropertyInfoProxy> ret = null;
      ExternalDataType data_unmanaged = null;
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      IList<ExternalDataPropertyInfo> ret_unmanaged = getManagedIExternalDataTypeServer().GetAllParameters(data_unmanaged); 
      ret = null;
      _api_publictype_tag_ilist ret_elemType = default(_api_publictype_tag_ilist);
      APIUtil.gr(ret_unmanaged, ref ret, ret_elemType);
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Mirrors OverrideGraphicsColor without a color argument. The same object-id list conversion
    /// is used, and the server's bool comes back unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool ResetGraphicsColorOverride(DocumentProxy doc, ViewProxy view, ExternalDataTypeProxy data, ElementIdProxy handleInstanceId, IList<int> objectIds)
    {

      IList<int> objectIds_unmanaged = null;
      ExternalDataType data_unmanaged = null;
      View view_unmanaged = null;
      ElementId handleInstanceId_unmanaged = null;
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      view_unmanaged = null;
      APIUtil.hi(view, ref view_unmanaged);
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      handleInstanceId_unmanaged = null;
      APIUtil.gz(handleInstanceId, ref handleInstanceId_unmanaged);
      objectIds_unmanaged = null;
      _api_publictype_tag_ilist objectIds_elemType = default(_api_publictype_tag_ilist);
      APIUtil.gn(objectIds, ref objectIds_unmanaged, objectIds_elemType);
      bool ret = getManagedIExternalDataTypeServer().ResetGraphicsColorOverride(doc_unmanaged, view_unmanaged, data_unmanaged, handleInstanceId_unmanaged, objectIds_unmanaged); 
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// The selected flag comes first and is forwarded with no conversion. Unlike Preselected, no
    /// view is passed, so the call applies to the document, the data and the handle instance.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool Selected([MarshalAs(UnmanagedType.U1)]bool selected, DocumentProxy doc, ExternalDataTypeProxy data, ElementIdProxy handleInstanceId, IList<int> objectIds)
    {

      IList<int> objectIds_unmanaged = null;
      ExternalDataType data_unmanaged = null;
      ElementId handleInstanceId_unmanaged = null;
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      handleInstanceId_unmanaged = null;
      APIUtil.gz(handleInstanceId, ref handleInstanceId_unmanaged);
      objectIds_unmanaged = null;
      _api_publictype_tag_ilist objectIds_elemType = default(_api_publictype_tag_ilist);
      APIUtil.gn(objectIds, ref objectIds_unmanaged, objectIds_elemType);
      bool ret = getManagedIExternalDataTypeServer().Selected(selected, doc_unmanaged, data_unmanaged, handleInstanceId_unmanaged, objectIds_unmanaged); 
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Takes a single object id as a plain int rather than a list. That id therefore needs no
    /// conversion, while the view, data and handle instance id are converted.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool Preselected([MarshalAs(UnmanagedType.U1)]bool preselected, DocumentProxy doc, ViewProxy view, ExternalDataTypeProxy data, ElementIdProxy handleInstanceId, int objectId)
    {

      ElementId handleInstanceId_unmanaged = null;
      ExternalDataType data_unmanaged = null;
      View view_unmanaged = null;
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      view_unmanaged = null;
      APIUtil.hi(view, ref view_unmanaged);
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      handleInstanceId_unmanaged = null;
      APIUtil.gz(handleInstanceId, ref handleInstanceId_unmanaged);
      bool ret = getManagedIExternalDataTypeServer().Preselected(preselected, doc_unmanaged, view_unmanaged, data_unmanaged, handleInstanceId_unmanaged, objectId); 
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// objectKey is forwarded as a plain int. The result list of property infos is converted
    /// through APIUtil.gr exactly as in GetAllParameters.
    /// </summary>
    public virtual IList<ExternalDataPropertyInfoProxy> GetObjectParameters(ExternalDataTypeProxy data, int objectKey)
    {
      IList<ExternalDataPropertyInfoProxy> ret = null;
      ExternalDataType data_unmanaged = null;
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      IList<ExternalDataPropertyInfo> ret_unmanaged = getManagedIExternalDataTypeServer().GetObjectParameters(data_unmanaged, objectKey); 
      ret = null;
      _api_publictype_tag_ilist ret_elemType = default(_api_publictype_tag_ilist);
      APIUtil.gr(ret_unmanaged, ref ret, ret_elemType);
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Category and internal name strings are forwarded untouched, and the server's string result,
    /// null included, is returned unchanged.
    /// </summary>
    public virtual string GetParameterValue(ExternalDataTypeProxy data, int objectKey, String paramCategory, String paramInternalName)
    {

      ExternalDataType data_unmanaged = null;
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      String ret = getManagedIExternalDataTypeServer().GetParameterValue(data_unmanaged, objectKey, paramCategory, paramInternalName); 
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Returns the server's external id string for the given object key with no conversion of the
    /// result.
    /// </summary>
    public virtual string GetExternalObjectId(ExternalDataTypeProxy data, int objectKey)
    {

      ExternalDataType data_unmanaged = null;
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      String ret = getManagedIExternalDataTypeServer().GetExternalObjectId(data_unmanaged, objectKey); 
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Same shape as GetExternalObjectId but calls the server's GetExternalObjectOriginalId. The
    /// key and the returned string pass through unchanged.
    /// </summary>
    public virtual string GetExternalObjectOriginalId(ExternalDataTypeProxy data, int objectKey)
    {

      ExternalDataType data_unmanaged = null;
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      String ret = getManagedIExternalDataTypeServer().GetExternalObjectOriginalId(data_unmanaged, objectKey); 
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Takes an external object id string and returns the server's int key directly. Whatever the
    /// server returns for an unknown id is passed through as is.
    /// </summary>
    public virtual int GetObjectKey(ExternalDataTypeProxy data, String externalObjectId)
    {

      ExternalDataType data_unmanaged = null;
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      int ret = getManagedIExternalDataTypeServer().GetObjectKey(data_unmanaged, externalObjectId); 
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Only the document is converted; the call has no result, so this method just forwards the
    /// notification.
    /// </summary>
    public virtual void UpdateOnDocumentOpened(DocumentProxy doc)
    {
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      getManagedIExternalDataTypeServer().UpdateOnDocumentOpened(doc_unmanaged); 
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Builds a data object from a plain source id string. As with the other creators, a null
    /// managed result maps to a null proxy.
    /// </summary>
    public virtual ExternalDataTypeProxy CreateExternalDataTypeFromSourceId(DocumentProxy doc, String sourceId)
    {
      ExternalDataType ret;

      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      ret = getManagedIExternalDataTypeServer().CreateExternalDataTypeFromSourceId(doc_unmanaged, sourceId); 
      ExternalDataTypeProxy ret_unmanaged;
      ret_unmanaged = (ret)==null ? null : ret.m_proxy; 
      GC.KeepAlive(this);
      return ret_unmanaged;
    }

    /// <summary>
    /// Category lookup by object key. The key goes to the server unchanged, and the category string
    /// comes back exactly as returned.
    /// </summary>
    public virtual string GetObjectCategory(ExternalDataTypeProxy data, int objectKey)
    {

      ExternalDataType data_unmanaged = null;
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      String ret = getManagedIExternalDataTypeServer().GetObjectCategory(data_unmanaged, objectKey); 
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// The polygon points are converted as a list of UVProxy through APIUtil.gs. selectInside is
    /// marshalled as one byte, and the resulting id list goes through APIUtil.go.
    /// </summary>
    public virtual IList<int> PickPolygon(DocumentProxy doc, ViewProxy view, ExternalDataTypeProxy data, ElementIdProxy handleInstanceId, IList<UVProxy> screenPolygonPoints, [MarshalAs(UnmanagedType.U1)]bool selectInside)
    {
      IList<int> ret;

      ElementId handleInstanceId_unmanaged = null;
      ExternalDataType data_unmanaged = null;
      View view_unmanaged = null;
      IList<UV> screenPolygonPoints_unmanaged = null;
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      view_unmanaged = null;
      APIUtil.hi(view, ref view_unmanaged);
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      handleInstanceId_unmanaged = null;
      APIUtil.gz(handleInstanceId, ref handleInstanceId_unmanaged);
      screenPolygonPoints_unmanaged = null;
      _api_publictype_tag_ilist screenPolygonPoints_elemType = default(_api_publictype_tag_ilist);
      APIUtil.gs(screenPolygonPoints, ref screenPolygonPoints_unmanaged, screenPolygonPoints_elemType);
      IList<int> ret_unmanaged = getManagedIExternalDataTypeServer().PickPolygon(doc_unmanaged, view_unmanaged, data_unmanaged, handleInstanceId_unmanaged, screenPolygonPoints_unmanaged, selectInside); 
      ret = null;
      _api_publictype_tag_ilist ret_elemType = default(_api_publictype_tag_ilist);
      APIUtil.go(ret_unmanaged, ref ret, ret_elemType);
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// No arguments, so the call is a direct pass-through of the server's topic id string.
    /// </summary>
    public virtual string GetTopicId()
    {
      String ret = getManagedIExternalDataTypeServer().GetTopicId(); 
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// The input point goes through APIUtil.hg. The out point is filled by the server through its
    /// own out parameter and then turned into a proxy.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool AdjustLocalPointForMirroring(DocumentProxy doc, ViewProxy view, ElementIdProxy handleInstanceId, XYZProxy inPoint, out XYZProxy adjustedPoint)
    {

      ElementId handleInstanceId_unmanaged = null;
      View view_unmanaged = null;
      XYZ inPoint_unmanaged = null;
      XYZ adjustedPoint_unmanaged = null;
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      view_unmanaged = null;
      APIUtil.hi(view, ref view_unmanaged);
      handleInstanceId_unmanaged = null;
      APIUtil.gz(handleInstanceId, ref handleInstanceId_unmanaged);
      inPoint_unmanaged = null;
      APIUtil.hg(inPoint, ref inPoint_unmanaged);
      bool ret = getManagedIExternalDataTypeServer().AdjustLocalPointForMirroring(doc_unmanaged, view_unmanaged, handleInstanceId_unmanaged, inPoint_unmanaged, out adjustedPoint_unmanaged);
      // adjustedPoint is assigned whatever the bool result is, so the caller's out value reflects
      // the server's out value even when false is returned. A null point stays null.
      adjustedPoint = (adjustedPoint_unmanaged == null) ? null : adjustedPoint_unmanaged.getProxy();
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// curveLoopPoints is a list of point lists, one inner list per loop, converted as a whole
    /// through APIUtil.gt. The selected ids return through APIUtil.go.
    /// </summary>
    public virtual IList<int> SelectBySketchCurves(DocumentProxy doc, ExternalDataTypeProxy data, ElementIdProxy handleInstanceId, IList<IList<XYZProxy>> curveLoopPoints)
    {
      IList<int> ret;

      ElementId handleInstanceId_unmanaged = null;
      ExternalDataType data_unmanaged = null;
      IList<IList<XYZ>> curveLoopPoints_unmanaged = null;
      Document doc_unmanaged = null;
      APIUtil.hd(doc, ref doc_unmanaged);
      data_unmanaged = null;
      APIUtil.hb(data, ref data_unmanaged);
      handleInstanceId_unmanaged = null;
      APIUtil.gz(handleInstanceId, ref handleInstanceId_unmanaged);
      curveLoopPoints_unmanaged = null;
      _api_publictype_tag_ilist curveLoopPoints_elemType = default(_api_publictype_tag_ilist);
      APIUtil.gt(curveLoopPoints, ref curveLoopPoints_unmanaged, curveLoopPoints_elemType);
      IList<int> ret_unmanaged = getManagedIExternalDataTypeServer().SelectBySketchCurves(doc_unmanaged, data_unmanaged, handleInstanceId_unmanaged, curveLoopPoints_unmanaged); 
      ret = null;
      _api_publictype_tag_ilist ret_elemType = default(_api_publictype_tag_ilist);
      APIUtil.go(ret_unmanaged, ref ret, ret_elemType);
      GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Because of the 'as' cast, this returns null when the stored instance is not an
    /// IExternalDataTypeServer. Every forwarding method calls through the result directly, so the
    /// constructor's argument must implement that interface.
    /// </summary>
    internal IExternalDataTypeServer getManagedIExternalDataTypeServer()
    {
      return m_managedInstance as IExternalDataTypeServer;
    }
  }
}
