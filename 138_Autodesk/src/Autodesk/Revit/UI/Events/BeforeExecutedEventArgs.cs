namespace Autodesk.Revit.UI.Events
{
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
/// <summary>
/// Provides information about the command that is about to be executed.
/// </summary>
public class BeforeExecutedEventArgs : CommandEventArgs
{


  #region Constructors
  /// <summary>
  /// Constructor from a given proxy object.
  /// </summary>
  /// <param name="proxy">The proxy.</param>
  internal BeforeExecutedEventArgs(object proxy)
    : base(proxy as BeforeExecutedEventArgsProxy)
  {
    Cancellable = true;
  }

  #endregion

  /// <summary>Whether the command's journal data is used; an add-in that replays the command itself clears it.</summary>
  public bool UsingCommandData { get; set; } = true;

  #region Properties Implementation
  #region getProxyAsBeforeExecutedEventArgsProxy
  internal BeforeExecutedEventArgsProxy getProxyAsBeforeExecutedEventArgsProxy()
  {
      // Yields null when the stored proxy is not a BeforeExecutedEventArgsProxy, for example when
      // the constructor received a proxy of another type.
      return getProxy() as BeforeExecutedEventArgsProxy;
  }
  #endregion

  #endregion
}
}
