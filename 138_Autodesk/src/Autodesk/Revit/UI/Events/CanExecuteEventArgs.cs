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
/// Provides information on whether a command is allowed to be executed or not.
/// </summary>
public partial class CanExecuteEventArgs : CommandEventArgs
{


  #region Constructors
  /// <summary>
  /// Constructor from a given proxy object.
  /// </summary>
  /// <param name="proxy">The proxy.</param>
  internal CanExecuteEventArgs(object proxy)
    : base(proxy as CanExecuteEventArgsProxy)
  {
  }

  #endregion

  #region Properties Implementation
  #region getProxyAsCanExecuteEventArgsProxy
  internal CanExecuteEventArgsProxy getProxyAsCanExecuteEventArgsProxy()
  {
      // Yields null when the stored proxy is not a CanExecuteEventArgsProxy, for example when the
      // constructor received a proxy of another type.
      return getProxy() as CanExecuteEventArgsProxy;
  }
  #endregion
  #endregion
}
}
