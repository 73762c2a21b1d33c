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
/// Provides information about the command that has been executed.
/// </summary>
public class ExecutedEventArgs : CommandEventArgs
{


  #region Constructors
  /// <summary>
  /// Constructor from a given proxy object.
  /// </summary>
  /// <param name="proxy">The proxy.</param>
  internal ExecutedEventArgs(object proxy)
    : base(proxy as ExecutedEventArgsProxy)
  {
  }

  #endregion

  #region Properties Implementation
  #region getProxyAsExecutedEventArgsProxy
  internal ExecutedEventArgsProxy getProxyAsExecutedEventArgsProxy()
  {
      // Yields null when the stored proxy is not an ExecutedEventArgsProxy, for example when the
      // constructor received a proxy of another type.
      return getProxy() as ExecutedEventArgsProxy;
  }
  #endregion

  #endregion
}
}
