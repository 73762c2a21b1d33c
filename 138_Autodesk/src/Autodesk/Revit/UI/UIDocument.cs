using Autodesk.Revit.UI.Selection;
namespace Autodesk.Revit.UI
{
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Windows;
using System.Linq;
using System;
/// <summary>
/// Represents an active Revit project document displayed in the user interface window.
/// </summary>
/// <remarks>
/// This class provides user interface related services on a Document object.
/// </remarks>
public partial class UIDocument : IDisposable
{

  #region Class Members
  #region Properties
  #region IsValidObject
  /// <summary>
  /// Indicates the validity of this object. Some operations, such as starting a new transaction
  /// and modifying the Revit database, are invalid if the UIDocument has been invalidated.
  /// </summary>
  /// <remarks>
  /// Whenever the contents of the Revit database are replaced, the UIDocument at that
  /// point becomes invalid. In these circumstances, any transaction commit will fail.
  /// This property can be tested prior to making modifications to the Revit database
  /// in order to test the validity of the UIDocument.
  /// </remarks>
  public bool IsValidObject
  {
    get
    {
      // Asks the native side on every read, so the answer reflects the document's current state.
      bool value = getProxyAsUIDocumentProxy().IsValidObject;
      System.GC.KeepAlive(this);
      return value;
    }
  }
  #endregion
  #endregion

  #region Methods
  #region GetRevitUIFamilyLoadOptions
  /// <summary>
  /// Gets the current Revit UI Family Load Options. This object
  /// is used in the Family.ReloadFamily(Document) method when
  /// reloading a family to determine what to do if a family being imported
  /// already exists in a project.
  /// </summary>
  /// <returns>The current Revit UI Family Load Options</returns>
  public static IFamilyLoadOptions GetRevitUIFamilyLoadOptions()
  {
    return Document.GetRevitUIFamilyLoadOptions();
  }
  #endregion

  #region RequestViewChange
  /// <summary>
  /// Set current active view to specific view.
  /// </summary>
  /// <param name="view">The view to be displayed.
  /// If it's null reference an ArgumentException will be thrown.
  /// If the Document that the view is associated to does not match the Document of this UIDocument,
  /// an InvalidOperationException will be thrown.</param>
  /// <summary>Zooms the active view to the elements within the outline; there is no screen here, so only the elements are checked.</summary>
  public void ShowElementsWithOutline(System.Collections.Generic.ICollection<ElementId> elementIds, Outline outline)
  {
    if (elementIds == null || System.Linq.Enumerable.Any(elementIds, id => Document.GetElement(id) == null))
      throw new Autodesk.Revit.Exceptions.ArgumentException(new Autodesk.Revit.Exceptions.FunctionId(), "An element is not in the document.", "elementIds");
  }

  public void RequestViewChange(View view)
  {
    ViewChangeImpl(view, false);
  }
  #endregion

  #region PromptPlacement
  /// <summary>
  /// Calling this method will prompt the user to place a new family instance.
  /// </summary>
  /// <param name="familySymbol">A FamilySymbol specifying the type of family instance to place.
  /// If the FamilySymbol's Document does not match the UIDocument's Document, an exception will be thrown.</param>
  /// <remarks>
  /// This method will do nothing if the FamilySymbol is not a Family which 
  /// can be instantiated by the user (i.e. IsUserCreated == true).
  /// The UIDocument's Document must match the FamilySymbol's Document. 
  /// If it does not, this method will throw an InvalidOperation exception. 
  /// An exception will also be thrown if the Document of the family does not
  /// have a current Level (Document.ActiveView is not a plan or 3D view).
  /// </remarks>
  public void PromptForFamilyInstancePlacement(FamilySymbol familySymbol)
  {
    // No extra placement options are passed.
    PromptForFamilyInstancePlacementInternal(familySymbol, null);
  }
  #endregion
  #endregion

  #region Constructors
  /// <summary>
  /// Internal constructor from a given proxy object.
  /// </summary>
  /// <param name="proxy">The proxy referenced to the UIDocument object.</param>
  internal UIDocument(object proxy)
  {
    // A proxy of any other type leaves m_proxy null.
    m_proxy = proxy as UIDocumentProxy;
  }

  /// <summary>
  /// Constructor with args: document.
  /// </summary>
  /// <param name="document">The associated Document object.</param>
  /// <remarks>
  /// If this constructor is used to create a new UIDocument object,
  /// the Document object should not be deleted until all business with
  /// this UIDocument has been finished. Deletion order is helpful to
  /// avoid exception happening inside Document's destructor or any other
  /// following clean-up actions. For example: MyDocument.Dispose() 
  /// should be ahead of MyDocument = NULL;
  /// </remarks>
  public UIDocument(Document document)
  {
    m_proxy = Module1.pdu(document);

    System.GC.KeepAlive(this);
  }


  internal UIDocument()
  {
    m_proxy = Module1.pdu();

    System.GC.KeepAlive(this);
  }
  #endregion
  #endregion

  #region Attributes

  private Selection.Selection m_pSelection;

  internal UIDocumentProxy m_proxy;
  #endregion

  #region Class Members
  #region Methods
  #region ReleaseUnmanagedResources
  /// <summary>
  /// Reached only from Dispose(true). It releases the proxy and stops finalization.
  /// </summary>
  private void ReleaseUnmanagedResources()
  {
    ReleaseUnmanagedResources(true);
    GC.SuppressFinalize(this);
  }
  #endregion

  #region FinalizeUnmanagedResources
  private void FinalizeUnmanagedResources()
  {
    // Finalizer path: passing false means the proxy, a managed object that may already be
    // finalized, is left untouched.
    ReleaseUnmanagedResources(false);
  }
  #endregion
  #endregion
  #endregion

  #region Properties Implementation
  #region getProxy
  internal UIDocumentProxy getProxy()
  {
      return m_proxy;
  }
  #endregion

  #region getProxyAsUIDocumentProxy
  internal UIDocumentProxy getProxyAsUIDocumentProxy()
  {
      return getProxy();
  }
  #endregion

  #region Dispose
  protected virtual void Dispose(bool disposing)
  {
    if (disposing)
    {
      this.ReleaseUnmanagedResources();
    }
    else
    {
      this.FinalizeUnmanagedResources();
    }

  }

  #endregion

  #region ReleaseUnmanagedResources
  protected virtual void ReleaseUnmanagedResources(bool disposing) 
  {
    if (disposing)
    {
      // Copied to a local so the null check and Dispose see the same reference.
      UIDocumentProxy proxy = m_proxy;
      if (null != proxy)
      {
        proxy.Dispose();
      }
    }
    System.GC.KeepAlive(this);
  }

  #endregion

  #region Dispose
  public void Dispose()
  {
    Dispose(true);
    // SuppressFinalize has already run inside Dispose(true). Calling it again has no further
    // effect.
    System.GC.SuppressFinalize(this);
    System.GC.KeepAlive(this);
  }
  #endregion

  #endregion
}
}
