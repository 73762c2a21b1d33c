using System;
using Autodesk.Revit.GeneratedUi.Framework.Automation;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// The model of commands on the dialog.
  /// </summary>
  public class SimpleCommand : Item, ICommandUiAccessor
  {
    private string _caption = string.Empty;
    /// <summary>
    /// IsDefault and IsCancel are plain flags for the view; only IsCancel changes behaviour here.
    /// </summary>
    private bool _isDefault;
    private bool _isCancel;

    /// <summary>
    /// Triggerred when the click on command happens.
    /// </summary>
    public event EventHandler? Execute;

    /// <summary>
    /// Gets or sets the caption of the UI.
    /// </summary>
    public string Caption
    {
      get => _caption;
      set
      {
        if (_caption != value)
        {
          _caption = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <summary>
    /// Gets or sets whether the command is default.
    /// </summary>
    public bool IsDefault
    {
      get => _isDefault;
      set
      {
        if (_isDefault != value)
        {
          _isDefault = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <summary>
    /// Gets or sets whether the command is the cancellation command.
    /// </summary>
    public bool IsCancel
    {
      get => _isCancel;
      set
      {
        if (_isCancel != value)
        {
          _isCancel = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <inheritdoc />
    void ICommandUiAccessor.RaiseExecute(object? sender, EventArgs e)
    {
      // A disabled command records nothing and runs no handlers.
      if (!IsEnabled)
      {
        return;
      }

      // Simple command recording must happen before external handlers are invoked,
      // especially for commands like Cancel whose Execute handler may exit the host process.
      AutomationSupport.OnEvent(new AutomationEventData
                                {
                                  DialogId = ParentDialog?.Id,
                                  ItemId = Id,
                                  Action = "Execute"
                                });

      // Handlers run after the journal entry, so the click is recorded even if a handler throws or
      // ends the process.
      Execute?.Invoke(sender, e);

      // Cancel closes the dialog after handlers run, passing the dialog's current Result, so a
      // handler can set Result first.
      if (IsCancel)
      {
        // The dialog is closed only when it exposes a UI accessor to supply the result.
        if (ParentDialog is IDialogUiAccessor dialogAccessor)
        {
          ParentDialog.Close(dialogAccessor.Result);
        }
      }
    }

    public override string ToString()
    {
      return !string.IsNullOrWhiteSpace(Caption) ? Caption : base.ToString()!;
    }

    /// <inheritdoc />
    protected sealed override Type GetKnownType()
    {
      return typeof(SimpleCommand);
    }
  }
}
