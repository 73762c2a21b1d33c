using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI
{
  public partial class UIDocument
  {
    /// <summary>The document over a native document address: a handle to its proxy.</summary>
    internal unsafe UIDocument(MFCDoc* pMFCDoc) : this(System.Runtime.InteropServices.GCHandle.FromIntPtr((nint)pMFCDoc).Target)
    {
    }

    public Document Document => getProxy().Document;

    /// <summary>The UI session the document is shown in.</summary>
    public UIApplication Application => new UIApplication(UIApplicationProxy.ForApplication(Document.Application));

    public View ActiveView
    {
      get { return Document.ActiveView; }
      set { ViewChangeImpl(value, true); }
    }

    /// <summary>The active view; every view of the stand-in document is graphical.</summary>
    public View ActiveGraphicalView => ActiveView;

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
      // The view active until now has been open all along.
      if (Document.ActiveView != null) getProxy().OpenView(Document.ActiveView);
      if (Document.ActiveView != view && Document.Application != null)
      {
        // The host tells the add-ins before and after the active view changes.
        UIApplicationProxy session = UIApplicationProxy.ForApplication(Document.Application);
        session.RaiseEvent("ViewActivating", session, new ViewActivatingEventArgsProxy { Document = Document });
        Document.ActiveView = view;
        session.RaiseEvent("ViewActivated", session, new ViewActivatedEventArgsProxy { Document = Document, CurrentActiveView = view });
      }
      Document.ActiveView = view;
      getProxy().OpenView(view);
    }

    /// <summary>The windows the document's views are open in.</summary>
    public IList<UIView> GetOpenUIViews() => getProxy().OpenViews.Select(window => new UIView(window)).ToList();

    /// <summary>Redraws the active view now; while a command runs, the host otherwise redraws only after it ends.</summary>
    public void RefreshActiveView()
    {
      if (ActiveView != null) getProxy().OpenView(ActiveView).Redraw();
    }

    public void UpdateAllOpenViews()
    {
      foreach (UIViewProxy window in getProxy().OpenViews) window.Redraw();
    }

    internal void PromptForFamilyInstancePlacementInternal(FamilySymbol familySymbol, PromptForFamilyInstancePlacementOptions options)
    {
      throw new Autodesk.Revit.Exceptions.InvalidOperationException(new Autodesk.Revit.Exceptions.FunctionId(), "Placing a family instance needs a user at the screen.");
    }
  }
}
