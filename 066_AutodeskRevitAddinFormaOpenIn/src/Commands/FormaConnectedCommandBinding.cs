using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;
using System.Linq;

namespace Autodesk.Revit.Addin.FormaOpenIn.Commands
{
  /// <summary>
  /// A class to manage activating/deactivating commands of the FormaConnected pane
  /// </summary>
  public sealed class FormaConnectedCommandBinding
  {
    /// <summary>
    /// Create a binding between the given command and FormaConnected panel
    /// </summary>
    public FormaConnectedCommandBinding(UIControlledApplication application, string cmdId, DockablePaneId panelId)
    {   
      // Get the command associated with this command id
      RevitCommandId commandId = RevitCommandId.LookupCommandId(cmdId);
      // An unknown command id leaves the binding unset, so OnShutDown does nothing and the command
      // is never handled here.
      if (commandId == null)
      {
        return;
      }

      m_panelId = panelId;
      m_commandBinding = application?.CreateAddInCommandBinding(commandId);

      // Creation yields null only through the null-conditional on application; no handlers are
      // attached in that case.
      if (m_commandBinding == null)
      {
        return;
      }

      // Register the dependency function to manage whether the command is available or not
      m_commandBinding.CanExecute += CanExecute;

      // Register the function to execute when the command is activated
      m_commandBinding.Executed += Execute;
    }

    /// <summary>
    /// Release the binding
    /// </summary>
    /// <remarks>
    /// OnShutDown is preferred to the destructor in 'Revit world'
    /// </remarks>
    internal void OnShutDown()
    {
      if (m_commandBinding == null)
      {
        return;
      }
      // Handlers are detached before the binding is dropped so the command no longer reaches this
      // instance after shutdown.
      m_commandBinding.CanExecute -= CanExecute;
      m_commandBinding.Executed -= Execute;
      m_commandBinding = null;
    }

    /// <summary>
    /// Check whether the document is valid to apply operations to
    /// </summary>
    private static bool IsDocumentValidForCommand(Document document)
    {
      // IsModifiable is true while a transaction is open, so the command stays off during edits as
      // well as for family, read-only or edit-mode documents.
      return !document.IsFamilyDocument && !document.IsReadOnly && !document.IsModifiable && !Utilities.IsInEditMode(document);
    }

    /// <summary>
    /// Callback to run when availability of the command needs to be determined
    /// </summary>
    private void CanExecute(object sender, CanExecuteEventArgs args)
    {
      // Defaults to disabled so every early return leaves the command unavailable.
      args.CanExecute = false;

      // Look for active documents and activate from there
      if (args.ActiveDocument == null)
      {
        return;
      }

      // Providers are disabled, keep command in disabled state
      if (Utilities.IsFormaConnectedClientDisabled(Application.UIApp?.Application))
      {
        return;
      }

      // Only reached with an active document and the client not disabled.
      args.CanExecute = IsDocumentValidForCommand(args.ActiveDocument);
    }

    /// <summary>
    /// Call back to run when the command is actived - this is where we show the panel
    /// </summary>
    private void Execute(object sender, ExecutedEventArgs args)
    {
      // Look for active documents and activate from there
      if (args.ActiveDocument == null)
      {
        // With no active document the panel is not shown.
        return;
      }

      // Show pane
      Util.TogglePanel(m_panelId, true);
    }

    /// <summary>
    /// The command binding for the command called when a user click
    /// the corresponding ribbon item.
    /// </summary>
    private AddInCommandBinding m_commandBinding;
    private DockablePaneId m_panelId;
  }
}
