using System;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using Autodesk.Revit.GeneratedUi.Framework.Automation;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// The base implementation for value input UI.
  /// </summary>
  /// <typeparam name="T">The data type of value being hosted.</typeparam>
  public abstract class ValueInput<T> : Item, IValueInput<T>
  {
    private T? _value;

    #region Properties

    /// <summary>
    /// Triggers when the value changes.
    /// </summary>
    public event EventHandler? ValueChanged;

    /// <inheritdoc />
    public T? Value
    {
      get => _value;
      // Program-side assignment goes through TrySetValue, which never writes to the journal.
      set => TrySetValue(value);
    }

    /// <inheritdoc />
    public T? ValueForUi
    {
      get => _value;
      // UI-side assignment goes through TrySetValueForUi, which records the change to the journal.
      set => TrySetValueForUi(value);
    }

    /// <inheritdoc />
    public string? ValueForUiAsString
    {
      get => ValueToString(_value);
      set => ((IItemWithValue)this).TrySetValueForUiAsString(value);
    }

    #endregion

    /// <summary>
    /// The member of the class.
    /// This method should work on bound value and despatch notifications.
    /// </summary>
    /// <param name="newValue">The input value.</param>
    internal virtual bool TrySetValue(T? newValue)
    {
      // Equal values return false without notifications, so bindings writing back the same value
      // cause no loop or journal entry.
      if (Equals(_value, newValue))
      {
        return false;
      }

      _value = newValue;
      // All three views of the value change together, so each is notified.
      NotifyPropertyChanged(nameof(Value));
      NotifyPropertyChanged(nameof(ValueForUi));
      NotifyPropertyChanged(nameof(ValueForUiAsString));
      ValueChanged?.Invoke(this, EventArgs.Empty);
      return true;
    }

    /// <summary>
    /// The member which is used by the UI to try to set the input value.
    /// </summary>
    /// <param name="newValue">The input value.</param>
    internal virtual bool TrySetValueForUi(T? newValue)
    {
      if (Equals(_value, newValue))
      {
        return false;
      }

      _value = newValue;

      // The journal gets the string form after the field is updated, so the recorded text is the
      // new value that replay will parse back.
      RecordToJournal(ValueForUiAsString);

      NotifyPropertyChanged(nameof(Value));
      NotifyPropertyChanged(nameof(ValueForUi));
      NotifyPropertyChanged(nameof(ValueForUiAsString));
      ValueChanged?.Invoke(this, EventArgs.Empty);
      return true;
    }

    /// <inheritdoc />
    bool? IItemWithValue.TrySetValueForUiAsString(string? text)
    {
      if (!TryStringToValue(text, out var value))
      {
        return false;
      }

      // Three results: false means the text could not be parsed, null means it parsed to the
      // current value, and true means the value changed.
      return TrySetValueForUi(value) ? true : default(bool?);
    }

    /// <summary>
    /// Converting value to a string.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    public virtual string? ValueToString(T? value)
    {
      // A null value becomes an empty string, never null.
      return value?.ToString() ?? string.Empty;
    }

    /// <summary>
    /// Converting a string to a value.
    /// </summary>
    /// <param name="text">The text to convert.</param>
    /// <param name="value">The output value.</param>
    /// <return>True if get a value.</return>
    public virtual bool TryStringToValue(string? text, out T? value)
    {
      value = default;
      if (text is null)
      {
        return false;
      }

      try
      {
        // For string targets the text is used as is, so an empty string stays a valid value.
        if (typeof(T) == typeof(string))
        {
          value = (T)(object)text;
          return true;
        }

        // Empty text maps to default, i.e. null, for reference and Nullable types instead of
        // failing conversion; for non-nullable value types it still goes through ChangeType and
        // fails.
        if ((text == string.Empty) && IsNullableType(typeof(T)))
        {
          return true;
        }

        // ChangeType runs with the current culture, and any conversion exception makes this return
        // false.
        value = (T?)Convert.ChangeType(text, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
        return true;
      }
      catch
      {
        // ignore conversion exceptions
      }

      return false;
    }

    /// <summary>
    /// If something has been changed. Here we need to record it to journal.
    /// </summary>
    protected void RecordToJournal(string? content)
    {
      // Null content writes no journal entry.
      if (content is null)
      {
        return;
      }

      AutomationSupport.OnEvent(new AutomationEventData
                                {
                                  DialogId = ParentDialog?.Id,
                                  ItemId = Id,
                                  Action = "ChangeValue",
                                  Value = content
                                });
    }

    /// <summary>
    /// Detects whether the given type is a nullable type.
    /// </summary>
    /// <param name="type">The type to check.</param>
    /// <return>True if the given type is a nullable type.</return>
    private static bool IsNullableType(Type? type)
    {
      if (type is null)
      {
        return false;
      }

      // Reference types and Nullable<T> count as nullable; e.g. int? is true and int is false.
      return !type.IsValueType || (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Nullable<>)));
    }
  }
}
