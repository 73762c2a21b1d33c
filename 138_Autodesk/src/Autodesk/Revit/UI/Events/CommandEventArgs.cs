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
/// Provides information about the command that is about to be or has been executed.
/// </summary>
public partial class CommandEventArgs : RevitEventArgs
{


  #region Constructors
  /// <summary>
  /// Constructor from a given proxy object.
  /// </summary>
  /// <param name="proxy">The proxy.</param>
  internal CommandEventArgs(object proxy)
    : base(proxy as CommandEventArgsProxy)
  {
  }

  #endregion

  #region Properties Implementation
  #region getProxyAsCommandEventArgsProxy
  internal CommandEventArgsProxy getProxyAsCommandEventArgsProxy()
  {
      // The as-cast yields null if the stored proxy is not a CommandEventArgsProxy. Derived
      // classes pass narrower proxy types through this base.
      return getProxy() as CommandEventArgsProxy;
  }
  #endregion

  #endregion
}
}
