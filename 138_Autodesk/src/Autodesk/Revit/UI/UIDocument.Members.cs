using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
  public partial class UIDocument
  {
    /// <summary>The document over a native document address: a handle to its proxy.</summary>
    internal unsafe UIDocument(MFCDoc* pMFCDoc) : this(System.Runtime.InteropServices.GCHandle.FromIntPtr((nint)pMFCDoc).Target)
    {
    }

    public Document Document => getProxy().Document;

    public View ActiveView
    {
      get { return Document.ActiveView; }
      set { ViewChangeImpl(value, true); }
    }

    public Selection.Selection Selection => m_pSelection ??= new Selection.Selection(new Autodesk.Revit.Proxy.UI.Selection.SelectionProxy(getProxy()));

    internal void ViewChangeImpl(View view, bool immediate)
    {
      if (null == view)
      {
        throw new Autodesk.Revit.Exceptions.ArgumentNullException(new Autodesk.Revit.Exceptions.FunctionId(), "view");
      }
      if (view.Document != Document)
      {
        throw new Autodesk.Revit.Exceptions.InvalidOperationException(new Autodesk.Revit.Exceptions.FunctionId(), "The view does not belong to this document.");
      }
      Document.ActiveView = view;
    }

    internal void PromptForFamilyInstancePlacementInternal(FamilySymbol familySymbol, PromptForFamilyInstancePlacementOptions options)
    {
      throw new Autodesk.Revit.Exceptions.InvalidOperationException(new Autodesk.Revit.Exceptions.FunctionId(), "Placing a family instance needs a user at the screen.");
    }
  }
}
