/*
 * Base for every dialog item; it keeps enabled, visible and alignment state with change
 * notifications, and gives the item's string form. Enabled and visible changes also raise their
 * own events after the property notification. Moving an item to another parent dialog first
 * removes it from the old dialog's automation items by Id, then adds it to the new one, so it is
 * not left registered with the old dialog. Subclasses report their type through GetKnownType,
 * which KnownType exposes as a string.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using Autodesk.Revit.GeneratedUi.Framework.Automation;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// The base implementation of <see cref="IItem" />.
  /// </summary>
  public abstract class Item : HasId, IItem
  {
    private bool _isEnabled = true;
    private bool _isVisible = true;
    private VerticalAlignment _verticalAlignment = VerticalAlignment.Stretch;
    private HorizontalAlignment _horizontalAlignment = HorizontalAlignment.Stretch;

    /// <inheritdoc />
    public event EventHandler? IsEnabledChanged;

    /// <inheritdoc />
    public event EventHandler? IsVisibleChanged;

    #region Implicit Conversion

    /// <summary>
    /// Allows implicit conversion from any <see cref="string" /> to a <see cref="StaticText" /> item.
    /// </summary>
    /// <param name="caption">The string value to convert.</param>
    public static implicit operator Item(string caption)
    {
      // Lets a plain string stand wherever an Item is expected; for example, passing "Name" yields
      // a StaticText whose Text is "Name".
      return new StaticText(caption);
    }

    #endregion

    /// <inheritdoc />
    public bool IsEnabled
    {
      get => _isEnabled;
      set
      {
        if (_isEnabled != value)
        {
          _isEnabled = value;
          NotifyPropertyChanged();
          // The dedicated event fires after the property notification, so its handlers already see
          // the new value stored.
          IsEnabledChanged?.Invoke(this, EventArgs.Empty);
        }
      }
    }

    /// <inheritdoc />
    public bool IsVisible
    {
      get => _isVisible;
      set
      {
        if (_isVisible != value)
        {
          _isVisible = value;
          NotifyPropertyChanged();
          IsVisibleChanged?.Invoke(this, EventArgs.Empty);
        }
      }
    }

    /// <inheritdoc />
    public VerticalAlignment VerticalAlignment
    {
      get => _verticalAlignment;
      set
      {
        if (_verticalAlignment != value)
        {
          _verticalAlignment = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <inheritdoc />
    public HorizontalAlignment HorizontalAlignment
    {
      get => _horizontalAlignment;
      set
      {
        if (_horizontalAlignment != value)
        {
          _horizontalAlignment = value;
          NotifyPropertyChanged();
        }
      }
    }

    public override string ToString()
    {
      // Uses the DataContext's text when one is set, otherwise the base class ToString.
      return DataContext != null ? DataContext.ToString()! : base.ToString()!;
    }

    /// <inheritdoc />
    [JsonIgnore]
    public override IDialog? ParentDialog
    {
      get => base.ParentDialog;
      set
      {
        if (ParentDialog != value)
        {
          // Removal runs against the old dialog before the base setter replaces it; each
          // null-conditional call skips when that dialog is null, as on first assignment or on
          // clearing.
          ParentDialog?.RemoveAutomationItem(Id);
          base.ParentDialog = value;
          ParentDialog?.AddAutomationItem(this);
        }
      }
    }

    /// <summary>
    /// Gets the known view model type.
    /// </summary>
    public string KnownType => GetKnownType().ToString();

    /// <summary>
    /// Gets the known view model type.
    /// </summary>
    /// <returns>The known type.</returns>
    protected abstract Type GetKnownType();
  }
}
