using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.GenericProxy;
using Autodesk.Revit.Proxy.ProxyHelper;
using Autodesk.Revit.Proxy.Services;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Runtime;

using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Adapts a managed IExternalDataManagerServer so native code can call it through
  /// IExternalDataManagerServerBase. Each method converts proxy arguments to public types, calls
  /// the managed instance, and converts results back.
  /// </summary>
  internal class IExternalDataManagerServerManagedWrapper : IExternalServerManagedWrapper, Autodesk.Revit.Proxy.UI.IExternalDataManagerServerBase
  {
    internal IExternalDataManagerServerManagedWrapper(IExternalDataManagerServer managedInstance) : base(managedInstance as IExternalServer)
    {
    }
    
    /// <summary>
    /// string IExternalDataManagerServerBase.GetTitle()
    /// Gets the title of the service.
    /// </summary>
    public virtual string GetTitle() 
    {
      // Throws if the managed instance does not implement IExternalDataManagerServer, since the
      // getter casts with "as" and returns null on a mismatch.
      var returnVal = getManagedIExternalDataManagerServer().GetTitle();
      GC.KeepAlive(this);
      return returnVal;
    }


    /// <summary>
    /// IList<ExternalDataManagerDataItemProxy> IExternalDataManagerServerBase.GetData(DocumentProxy document)
    /// Returns list of the data items belonging to the specified Revit document.
    /// </summary>
    /// <param name="document">Autodesk.Revit.DB.Document to return the list of data items for.</param>
    /// <returns>List of data items belonging to the document.</returns>
    /// <remarks>The result is usually cached by Revit (in the rvt file) and so it may not reflect the current state of the data.
    ///   It is updated after the service calls NotifyDataChange or when the user runs the GetData command.
    /// </remarks>
    public virtual IList<ExternalDataManagerDataItemProxy> GetData(Autodesk.Revit.Proxy.DB.DocumentProxy document) 
    {
      IList<ExternalDataManagerDataItemProxy> returnVal = null;   // nulltype;
      Autodesk.Revit.DB.Document document_local = null;   // "Autodesk.Revit.DB.Document"
      // The document proxy is converted before the call so the add-in only ever sees the public
      // Document type.
      Module1.ConvertDocumentProxyToPublic(document, ref document_local);
      // The list from the add-in is passed straight to the converter below; whether null or empty
      // lists are accepted is decided there.
      IList<Autodesk.Revit.UI.ExternalDataManagerDataItem> returnValItf = getManagedIExternalDataManagerServer().GetData(document_local);

      returnVal = null;   // "System.Collections.Generic.IList`1[[Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemProxy, RevitAPIUI, Version=27.4.0.0, Culture=neutral, PublicKeyToken=null]]"/"System.Collections.Generic.IList`1[[Autodesk.Revit.UI.ExternalDataManagerDataItem, RevitAPIUI, Version=27.4.0.0, Culture=neutral, PublicKeyToken=null]]"
      // This tag local is only a type selector for the converter overload and carries no data.
      _api_publictype_tag_ilist _returnValItf_arg;
      // Converts public items to proxies and writes them into returnVal by ref.
      Module1.ExternalDataItemListToProxy(returnValItf, ref returnVal, _returnValItf_arg);
      // Keeps the wrapper alive until the managed call and the conversion are both complete.
      GC.KeepAlive(this);
      return returnVal;
    }

    /// <summary>
    /// IList<ExternalDataManagerCommandIdProxy> IExternalDataManagerServerBase.GetCommandsForAdd()
    /// Returns the list of command IDs this service supports (usually just one).
    /// </summary>
    /// <returns>List of command IDs for this service.</returns>
    /// <remarks>Revit calls this methods every time the user opens the External Data Manager dialog.
    /// </remarks>
    public virtual IList<ExternalDataManagerCommandIdProxy> GetCommandsForAdd() 
    {
      IList<ExternalDataManagerCommandIdProxy> returnVal = null ;
      // Called every time the dialog opens, so it should return quickly.
      IList<Autodesk.Revit.UI.ExternalDataManagerCommandId> returnValItf = getManagedIExternalDataManagerServer().GetCommandsForAdd();

      returnVal = null;   // "System.Collections.Generic.IList`1[[Autodesk.Revit.Proxy.UI.ExternalDataManagerCommandIdProxy, RevitAPIUI, Version=27.4.0.0, Culture=neutral, PublicKeyToken=null]]"/"System.Collections.Generic.IList`1[[Autodesk.Revit.UI.ExternalDataManagerCommandId, RevitAPIUI, Version=27.4.0.0, Culture=neutral, PublicKeyToken=null]]"
      _api_publictype_tag_ilist _returnValItf_arg0;
      // Same list conversion as GetData, for command IDs.
      Module1.ExternalDataManagerCommandIdListToProxy(returnValItf, ref returnVal, _returnValItf_arg0);
      GC.KeepAlive(this);
      return returnVal;
    }

    /// <summary>
    /// void IExternalDataManagerServerBase.OnCommand(DocumentProxy document, ExternalDataManagerCommandIdProxy commandId, IList<ExternalDataManagerDataItemIdProxy> dataIds)
    /// Called by Revit when user executes a command.
    /// </summary>
    /// <param name="document">The document that client should execute the command for.</param>
    /// <param name="commandId">Command ID to execute.</param>
    /// <param name="dataIds">List of data items to execute the command for (may be empty if the command is "Add" or similar).</param>
    /// <remarks>This method is called directly, regardless of what was returned from IsCommandEnabled.
    /// </remarks>
    public virtual void OnCommand(Autodesk.Revit.Proxy.DB.DocumentProxy document, ExternalDataManagerCommandIdProxy commandId, IList<ExternalDataManagerDataItemIdProxy> dataIds) 
    {
      IList<Autodesk.Revit.UI.ExternalDataManagerDataItemId> dataIds_local = null ;
      Autodesk.Revit.UI.ExternalDataManagerCommandId commandId_local = null;  // "Autodesk.Revit.UI.ExternalDataManagerCommandId"
      Autodesk.Revit.DB.Document _local__IN__prototypedocument_local = null;   // "Autodesk.Revit.DB.Document"
      // All three arguments are converted before the add-in is invoked, so a conversion failure
      // means the command never runs.
      Module1.ConvertDocumentProxyToPublic(document, ref _local__IN__prototypedocument_local);
      commandId_local = null;   // "Autodesk.Revit.UI.ExternalDataManagerCommandId"
      Module1.ToPublicExternalDataManagerCommandId(commandId, ref commandId_local);
      dataIds_local = null;   // "System.Collections.Generic.IList`1[[Autodesk.Revit.UI.ExternalDataManagerDataItemId, RevitAPIUI, Version=27.4.0.0, Culture=neutral, PublicKeyToken=null]]"/"System.Collections.Generic.IList`1[[Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemIdProxy, RevitAPIUI, Version=27.4.0.0, Culture=neutral, PublicKeyToken=null]]"
      _api_publictype_tag_ilist _dataIds_local_arg;
      // dataIds may be empty for commands such as "Add"; the converter receives it unchanged.
      Module1.ExternalDataItemIdListFromProxy(dataIds, ref dataIds_local, _dataIds_local_arg);
      // Runs whatever IsCommandEnabled returned; the enabled check is not repeated here.
      getManagedIExternalDataManagerServer().OnCommand(_local__IN__prototypedocument_local, commandId_local, dataIds_local);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// bool IExternalDataManagerServerBase.IsCommandEnabled(DocumentProxy document, ExternalDataManagerCommandIdProxy commandId, IList<ExternalDataManagerDataItemIdProxy> dataIds)
    /// Called by Revit to determine if the command should be enabled for the given document + data item.
    /// </summary>
    /// <param name="document">Document to check the command for.</param>
    /// <param name="commandId">Command ID to check.</param>
    /// <param name="dataIds">List of data items to check the command for (may be empty if the command is "Add" or similar).</param>
    /// <returns>True if the command is available, false if not.</returns>
    public virtual bool IsCommandEnabled(Autodesk.Revit.Proxy.DB.DocumentProxy document, ExternalDataManagerCommandIdProxy commandId, IList<ExternalDataManagerDataItemIdProxy> dataIds) 
    {
      bool returnVal = false;   // boolean
      IList<Autodesk.Revit.UI.ExternalDataManagerDataItemId> dataIds_local = null ;
      Autodesk.Revit.UI.ExternalDataManagerCommandId commandId_local = null;  // "Autodesk.Revit.UI.ExternalDataManagerCommandId"
      Autodesk.Revit.DB.Document _local__IN__prototypedocument_local = null;   // "Autodesk.Revit.DB.Document"
      Module1.ConvertDocumentProxyToPublic(document, ref _local__IN__prototypedocument_local);
      commandId_local = null;   // "Autodesk.Revit.UI.ExternalDataManagerCommandId"
      Module1.ToPublicExternalDataManagerCommandId(commandId, ref commandId_local);
      dataIds_local = null;   // "System.Collections.Generic.IList`1[[Autodesk.Revit.UI.ExternalDataManagerDataItemId, RevitAPIUI, Version=27.4.0.0, Culture=neutral, PublicKeyToken=null]]"/"System.Collections.Generic.IList`1[[Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemIdProxy, RevitAPIUI, Version=27.4.0.0, Culture=neutral, PublicKeyToken=null]]"
      _api_publictype_tag_ilist _dataIds_local_arg;
      // Converts the ID list the same way as in OnCommand, so both calls see the same items.
      Module1.ExternalDataItemIdListFromProxy(dataIds, ref dataIds_local, _dataIds_local_arg);
      // Returns the add-in's answer unchanged; false is also the default if the call throws before
      // assignment.
      returnVal = getManagedIExternalDataManagerServer().IsCommandEnabled(_local__IN__prototypedocument_local, commandId_local, dataIds_local);
      GC.KeepAlive(this);
      return returnVal;
    }

    /// <summary>
    /// ICOMInterop.HBITMAP IExternalDataManagerServerBase.GetPreviewImage(DocumentProxy document, ExternalDataManagerDataItemIdProxy dataId)
    /// Returns the preview image for the specified data item.
    /// </summary>
    /// <param name="document">Document with the data item.</param>
    /// <param name="dataId">ID of the data item to return the preview image for.</param>
    /// <returns>Bitmap handle (HBITMAP).</returns>
    /// <remarks>
    /// This method is called by Revit so the client application that implements this method must not use UI from another application (e.g. Revit).
    /// </remarks>
    public virtual nint GetPreviewImage(Autodesk.Revit.Proxy.DB.DocumentProxy document, ExternalDataManagerDataItemIdProxy dataId) 
    {
      nint returnVal = default(nint) ;  // "HBITMAP"
      Autodesk.Revit.UI.ExternalDataManagerDataItemId dataId_local = null;    // "Autodesk.Revit.UI.ExternalDataManagerDataItemId"
      Autodesk.Revit.DB.Document _local__IN__prototypedocument_local = null;   // "Autodesk.Revit.DB.Document"
      Module1.ConvertDocumentProxyToPublic(document, ref _local__IN__prototypedocument_local);
      dataId_local = null;   // "Autodesk.Revit.UI.ExternalDataManagerDataItemId"
      Module1.ToPublicExternalDataManagerDataItemId(dataId, ref dataId_local);
      // The HBITMAP handle passes through as a raw nint with no copy or ownership change on this
      // layer.
      nint returnValItf = getManagedIExternalDataManagerServer().GetPreviewImage(_local__IN__prototypedocument_local, dataId_local);

      returnVal = default(nint);   // "HBITMAP"
      // The default assignment just above is overwritten at once; the handle is returned as given.
      returnVal = returnValItf;
      GC.KeepAlive(this);
      return returnVal;
    }

    /// <summary>
    /// Returns the full path to a 128x128 image representing the data item at the given revit document.
    /// </summary>
    /// <param name="document">The revit document that contains the data item.</param>
    /// <param name="dataId">phe id of the data item, one of those that was returned by GetData().</param>
    /// <returns>The full path to a 128x128 preview image.
    /// The use can override the 128x128 in External Data Managers during registration by setting EDM_METADATA_PREVIEW_IMAGE_FILE_SCALE with any of
    /// Attr_PreviewImageFileScale_256x256, Attr_PreviewImageFileScale_512x512, or Attr_PreviewImageFileScale_1024x1024 
    /// The custom Uri is competely freeform and can be anything from http://....., ftp:....., file://....., or straight file path.
    /// </returns>
    /// <remarks>
    /// This method is called by Revit so the client application that implements this method must not use UI from another application (e.g. Revit).
    /// </remarks>
    public virtual string GetPreviewImageFile(Autodesk.Revit.Proxy.DB.DocumentProxy document, ExternalDataManagerDataItemIdProxy dataId) 
    {
      Autodesk.Revit.DB.Document _local__IN__prototypedocument_local = null;   // "Autodesk.Revit.DB.Document"
      Module1.ConvertDocumentProxyToPublic(document, ref _local__IN__prototypedocument_local);
      Autodesk.Revit.UI.ExternalDataManagerDataItemId dataId_local = null;
      Module1.ToPublicExternalDataManagerDataItemId(dataId, ref dataId_local);
      // The path or URI string is returned exactly as given, with no validation.
      var returnVal = getManagedIExternalDataManagerServer().GetPreviewImageFile(_local__IN__prototypedocument_local, dataId_local);
      GC.KeepAlive(this);
      return returnVal;
    }

    /// <summary>
    /// IList<ExternalDataManagerToolProxy> IExternalDataManagerServerBase.GetContentTools(DocumentProxy document)
    /// Returns list of the custom tools to show in the External Data Manager's To do list for the specified document.
    /// </summary>
    /// <param name="document">The Revit document (family instance, project, etc).</param>
    /// <returns>List of the tools.</returns>
    /// <remarks>This method will be called once when loading the model/family.  If you need dynamic control, then use the refresh button in the To do list, or an updater mechanism which talks to Revit
    /// using ExternalDataManagerUtils singleton.</remarks>
    public virtual IList<ExternalDataManagerToolProxy> GetContentTools(Autodesk.Revit.Proxy.DB.DocumentProxy document) 
    {
      IList<ExternalDataManagerToolProxy> returnVal = null;   // nulltype;
      Autodesk.Revit.DB.Document document_local = null;   // "Autodesk.Revit.DB.Document"
      Module1.ConvertDocumentProxyToPublic(document, ref document_local);
      // Called once per document load, so a tool list that changes needs an explicit refresh.
      IList<Autodesk.Revit.UI.ExternalDataManagerTool> returnValItf = getManagedIExternalDataManagerServer().GetContentTools(document_local);

      returnVal = null;   // "System.Collections.Generic.IList`1[[Autodesk.Revit.Proxy.UI.ExternalDataManagerToolProxy, RevitAPIUI, Version=27.4.0.0, Culture=neutral, PublicKeyToken=null]]"/"System.Collections.Generic.IList`1[[Autodesk.Revit.UI.ExternalDataManagerTool, RevitAPIUI, Version=27.4.0.0, Culture=neutral, PublicKeyToken=null]]"
      _api_publictype_tag_ilist _returnValItf_arg2;
      // Converts the public tools to proxies for the native caller.
      Module1.ExternalDataToolListToProxy(returnValItf, ref returnVal, _returnValItf_arg2);
      GC.KeepAlive(this);
      return returnVal;
    }

    /// <summary>
    /// bool IExternalDataManagerServerBase.IsEnabledInFamilyDocuments()
    /// Called by Revit when loading a document to determine if external data management should be enabled for a document.
    /// </summary>
    /// <returns>boolean.</returns>
    /// <remarks>This method is called once for each document to determine if this service is enabled for it.  For cpp documents Revit calls GetContentTools once if this returns true.  For families Revit
    /// calls GetContentTools multiple times, each time for a different nested FamilySymbol
    /// </remarks>
    public virtual bool IsEnabledInFamilyDocuments() 
    {
      // Decided per document when it loads, so a later change in the answer does not affect
      // documents already open.
      var returnVal = getManagedIExternalDataManagerServer().IsEnabledInFamilyDocuments();
      GC.KeepAlive(this);
      return returnVal;
    }

    /// <summary>
    /// Returns null when the wrapped instance is not an IExternalDataManagerServer; every caller
    /// dereferences this without a check.
    /// </summary>
    internal IExternalDataManagerServer getManagedIExternalDataManagerServer()
    {
      return m_managedInstance as IExternalDataManagerServer;
    }
  }
}
