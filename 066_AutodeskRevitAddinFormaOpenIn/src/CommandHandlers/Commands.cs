using Autodesk.Revit.Addin.FormaOpenIn.Commands;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.IO;
using System.Text;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.FCC.FormaConnected;


namespace Autodesk.Revit.Addin.FormaOpenIn.CommandHandlers
{
  /// <summary>
  /// An base class of command handler. It provides the base functionality
  /// to register/unregister the command handler.
  /// </summary>
  public abstract class CommandHandlerBase
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="cmdId"> string of the custom command in form of 'ID_DEBUG_LINK_FORMACONNECTED'</param>
    public CommandHandlerBase(string cmdId)
    {
      m_cmdId = cmdId;
    }

    /// <summary>
    /// Register the command handler - must get called when add-in startup.
    /// </summary>
    /// <param name="application"> UIControlled Application associated with add-in </param>
    public void Register(UIControlledApplication application)
    {
      // Register the relevant commands and associate it with its command handler.
      m_revitCommand = RevitCommandId.LookupCommandId(m_cmdId);
      // An id that cannot be looked up leaves m_revitCommand null, which makes Unregister a no-op.
      if (m_revitCommand != null)
      {
        AddInCommandBinding commandBinding = null;
        // A failed binding creation is treated like a null binding and handled in the else branch.
        try
        {
          commandBinding = application.CreateAddInCommandBinding(m_revitCommand);
        }
        catch
        {
          commandBinding = null;
        }
        if (commandBinding != null)
        {
          // The Execute event is triggered when this command is executed
          // Command was designed to always work, Execution is disabled if no docs are open
          commandBinding.Executed += new EventHandler<ExecutedEventArgs>((sender, e) =>
          {
            // The handler runs only when the sender is a UIApplication; any other sender is
            // ignored.
            var uiApp = sender as UIApplication;
            if (uiApp != null)
            {
              this.ExecuteCommand(uiApp);
            }
          });

          // The CanExecute event is triggered at idle time to update the state
          // of the button - while commands are expected to be lightweight, please
          // avoid unnecessary computation in this call
          commandBinding.CanExecute += new EventHandler<CanExecuteEventArgs>((sender, e) =>
          {
            var uiApp = sender as UIApplication;
            // The active document check comes first so CanExecuteCommand overrides run only when a
            // document is open.
            e.CanExecute = uiApp != null && uiApp.ActiveUIDocument != null && this.CanExecuteCommand(uiApp);
          });
        }
        else
        {
          // Command ID is registered but won't be able to handle it
          m_revitCommand = null;
        }
      }
    }

    /// <summary>
    /// Unregister the command handler by removing its command binding.
    /// </summary>
    /// <param name="application"> UIControlled Application associated with add-in </param>
    public void Unregister(UIControlledApplication application)
    {
      // Skipped when lookup or binding failed, since no binding was added for this handler.
      if (m_revitCommand != null)
      {
        // Unregister the command handler
        application.RemoveAddInCommandBinding(m_revitCommand);
      }
    }

    /// <summary>
    /// Override this to execute the command using the current ui application.
    /// </summary>
    /// <param name="uiApp">UIApplication associated with add-in</param>
    protected abstract void ExecuteCommand(UIApplication uiApp);

    /// <summary>
    /// Override this to enable or disable the command using the current ui application.
    /// </summary>
    /// <param name="uiApp">UIApplication associated with add-in</param>
    /// <returns>True if the command is enabled.</returns>
    protected virtual bool CanExecuteCommand(UIApplication uiApp) => true;

    /// <summary>
    /// RevitCommandId associated with this command handler.
    /// </summary>
    private RevitCommandId m_revitCommand;
    private string m_cmdId;
  }

  /// <summary>
  /// Handle the retrieval and dumping of the FormaConnected info for current document
  /// </summary>
  public class DumpFormaConnectedCommandHandler : CommandHandlerBase
  {
    private static readonly string REVIT_COMMAND_ID = "ID_DEBUG_DUMP_FORMA_CONNECTED";
    /// <summary>
    /// Never read or written by the code here; it stays InvalidElementId.
    /// </summary>
    private static ElementId s_Demo_Element_Id = ElementId.InvalidElementId;

    /// <summary>
    /// Default modeless constructor
    /// </summary>
    public DumpFormaConnectedCommandHandler() : base(REVIT_COMMAND_ID)
    {
    }

    /// <summary>
    /// Return whether we can trigger FormaConnected dump
    /// </summary>
    protected override bool CanExecuteCommand(UIApplication uiApp)
    {
      if (uiApp.ActiveUIDocument != null)
      {
        Document doc = uiApp.ActiveUIDocument.Document;
        // Dump is offered only for non-family, writable documents that have no open transaction.
        return !doc.IsFamilyDocument && !doc.IsReadOnly && !doc.IsModifiable;
      }
      return false;
    }

    protected override void ExecuteCommand(UIApplication uiApp)
    {
      var document = uiApp.ActiveUIDocument?.Document;
      if (document == null)
      {
        return;
      }
      // Without the FormaConnected UI service the command does nothing and shows no dialog.
      var formaConnectedUiService = document.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
      if (formaConnectedUiService != null)
      {
        FileSaveDialog saveDlg = new FileSaveDialog("JSON files (*.json)|*.json");
        saveDlg.InitialFileName = "ExportFormaConnected.json";
        // Cancelling the dialog writes nothing.
        if (saveDlg.Show() == ItemSelectionDialogResult.Confirmed)
        {
          // The chosen model path is turned into a plain file path; the writer overwrites any
          // existing file (append is false) and writes UTF-8.
          string filePath = ModelPathUtils.ConvertModelPathToUserVisiblePath(saveDlg.GetSelectedModelPath());
          using StreamWriter ostr = new StreamWriter(filePath, false, Encoding.UTF8);
          ostr.Write(formaConnectedUiService.GetDumpedScenarioInfoMap());
        }
      }
    }
  }
}
