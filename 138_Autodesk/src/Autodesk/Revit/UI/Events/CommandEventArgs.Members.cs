using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Events
{
  public partial class CommandEventArgs
  {
    /// <summary>The command the event is about, or null when the host did not name it.</summary>
    public RevitCommandId CommandId
    {
      get
      {
        Autodesk.Revit.Proxy.UI.RevitCommandIdProxy command = getProxyAsCommandEventArgsProxy().CommandId;
        return command == null ? null : new RevitCommandId(command);
      }
    }

    public Document ActiveDocument => getProxyAsCommandEventArgsProxy().ActiveDocument;
  }

  public partial class CanExecuteEventArgs
  {
    /// <summary>Set by the handlers: whether the command may run now.</summary>
    public bool CanExecute
    {
      get { return getProxyAsCanExecuteEventArgsProxy().CanExecute; }
      set { getProxyAsCanExecuteEventArgsProxy().CanExecute = value; }
    }

    public bool IsChecked
    {
      get { return getProxyAsCanExecuteEventArgsProxy().IsChecked; }
      set { getProxyAsCanExecuteEventArgsProxy().IsChecked = value; }
    }

    /// <summary>Set by the handlers: whether the command may run while an element is being edited.</summary>
    public bool IsAllowedInEditMode
    {
      get { return getProxyAsCanExecuteEventArgsProxy().IsAllowedInEditMode; }
      set { getProxyAsCanExecuteEventArgsProxy().IsAllowedInEditMode = value; }
    }
  }
}
