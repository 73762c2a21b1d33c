using System;
using System.ComponentModel;
using System.Globalization;
using System.Numerics;
using System.Reflection;
using Autodesk.Revit.GeneratedUi.Framework.Automation;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;
using Autodesk.Revit.GeneratedUi.Framework.Properties;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// The view model of the numeric input, which stores and updates the editing text.
  /// </summary>
  public sealed class NumericInput<T> : NumericInputBase, IValueInput<T>, INumericInputUiAccessor, IDataErrorInfo where T : INumber<T>
  {
    private T? _value;

    /// <summary>
    /// Triggerred when Value changes.
    /// </summary>
    public event EventHandler? ValueChanged;

    /// <summary>
    /// The minimal value of the range of the input.
    /// </summary>
    public T MinValue { get; init; }

    /// <summary>
    /// The maximum value of the range of the input.
    /// </summary>
    public T MaxValue { get; init; }

    /// <summary>
    /// The function of incrementing/decrementing a value which is assigned by framework users.
    /// The true in the second Boolean input means Increment action while false means Decrement action.
    /// </summary>
    public Func<T, bool, T?> IncrementOrDecrementValue = (T value, bool increment) => value;

    /// <summary>
    /// The function of defining the string format from a number.
    /// </summary>
    public Func<T, string>? DefineNumberFormat;

    #region INumericInputUiAccessor

    /// <summary>
    /// Detects whether the value can increment.
    /// </summary>
    /// <return>True if the input editing text represents a number which does not overflow the maximum number.</return>
    bool INumericInputUiAccessor.CanIncrement()
    {
      // The check uses the text being edited, not Value, so it follows unsaved typing; text that
      // doesn't parse disables the step.
      if (TryStringToValue(GetEditingText(), out T? value))
      {
        if (IncrementOrDecrementValue != null)
        {
          // The step is allowed while its result is at most MaxValue, e.g. a max of 10 with a step
          // of 1 allows 9 but not 10.
          return (MaxValue.CompareTo(IncrementOrDecrementValue(value!, true)) >= 0);
        }
      }

      return false;
    }

    /// <summary>
    /// Detects whether the value can decrement.
    /// </summary>
    /// <return>True if the input editing text represents a number which does not overflow the minimum number.</return>
    bool INumericInputUiAccessor.CanDecrement()
    {
      if (TryStringToValue(GetEditingText(), out T? value))
      {
        if (IncrementOrDecrementValue != null)
        {
          // The step is allowed while its result is at least MinValue.
          return (MinValue.CompareTo(IncrementOrDecrementValue(value!, false)) <= 0);
        }
      }

      return false;
    }

    /// <summary>
    /// Increments the value.
    /// </summary>
    void INumericInputUiAccessor.Increment()
    {
      // Stepping rewrites only the editing text; Value changes only when that text is later
      // committed.
      if (TryStringToValue(GetEditingText(), out T? value))
      {
        if (IncrementOrDecrementValue != null)
        {
          ((ITextInputUiAccessor)this).EditingText = ValueToString(IncrementOrDecrementValue(value!, true));
        }
      }
    }

    /// <summary>
    /// Decrements the value.
    /// </summary>
    void INumericInputUiAccessor.Decrement()
    {
      if (TryStringToValue(GetEditingText(), out T? value))
      {
        if (IncrementOrDecrementValue != null)
        {
          ((ITextInputUiAccessor)this).EditingText = ValueToString(IncrementOrDecrementValue(value!, false));
        }
      }
    }

    #endregion

    #region IDataErrorInfo

    public string? Error
    {
      // There are no object-level errors; validation is per property only.
      get { return null; }
    }

    public string? this[string propertyName]
    {
      get
      {
        if (propertyName == nameof(ITextInputUiAccessor.EditingText))
        {
          // The indexer also updates IsInputNumeric, so that flag is only current after the view
          // has asked for EditingText errors.
          if (TryStringToValue(GetEditingText(), out var number))
          {
            IsInputNumeric = true;
            // The bounds are inclusive: equal to MinValue or MaxValue is valid.
            if ( number!.CompareTo(MinValue) < 0)
            {
              return string.Format(Resources.ValueMustBeGreaterThanOrEqualTo, MinValue);
            }

            if (number!.CompareTo(MaxValue) > 0)
            {
              return string.Format(Resources.ValueMustBeLessThanOrEqualTo, MaxValue);
            }
          }
          else
          {
            IsInputNumeric = false;
            return Resources.NotANumber;
          }
        }

        // Other properties, and in-range numbers, report no error.
        return null;
      }
    }

    #endregion

    public bool IsInputNumeric { get; private set; }

    /// <summary>
    /// The constructor to initialize the MinValue and MaxValue.
    /// </summary>
    public NumericInput()
    {
      try
      {
        // The numeric type's public static MinValue and MaxValue fields give the default range;
        // types without them keep default(T) for both bounds.
        var type = typeof(T);
        FieldInfo? fieldMin = type.GetField("MinValue", BindingFlags.Public | BindingFlags.Static);
        FieldInfo? fieldMax = type.GetField("MaxValue", BindingFlags.Public | BindingFlags.Static);
        if (fieldMin is not null)
        {
          // A MinValue initializer runs after this constructor, so it replaces these defaults.
          MinValue = (T)fieldMin.GetValue(null)!;
        }
        if (fieldMax is not null)
        {
          MaxValue = (T)fieldMax.GetValue(null)!;
        }
      }
      catch (Exception)
      {
        // Any reflection or cast failure is reported as one InvalidOperationException, and the
        // original exception is not kept.
        throw new InvalidOperationException(Resources.InvalidType);
      }
    }

    /// <inheritdoc />
    public T? Value
    {
      get => _value;
      set
      {
        // Program-side assignment: this path records nothing to the journal.
        if (!Equals(_value, value))
        {
          _value = value;
          NotifyPropertyChanged(nameof(Value));
          NotifyPropertyChanged(nameof(ValueForUi));
          NotifyPropertyChanged(nameof(ValueForUiAsString));
          ValueChanged?.Invoke(this, EventArgs.Empty);
          // Assign value to EditingText, so that it can be refresh in UI.
          ((ITextInputUiAccessor)this).EditingText = ValueForUiAsString;
        }
      }
    }

    /// <inheritdoc />
    public T? ValueForUi
    {
      get => _value;
      set
      {
        if (!Equals(_value, value))
        {
          _value = value;

          // The journal records the formatted text, which DefineNumberFormat may shape, so replay
          // must be able to parse that format.
          RecordToJournal(ValueForUiAsString);

          NotifyPropertyChanged(nameof(Value));
          NotifyPropertyChanged(nameof(ValueForUi));
          NotifyPropertyChanged(nameof(ValueForUiAsString));
          ValueChanged?.Invoke(this, EventArgs.Empty);
          // Assign value to EditingText, so that it can be refresh in UI.
          ((ITextInputUiAccessor)this).EditingText = ValueForUiAsString;
        }
      }
    }

    /// <inheritdoc />
    public string? ValueForUiAsString
    {
      get => ValueToString(_value);
      set => ((IItemWithValue)this).TrySetValueForUiAsString(value);
    }

    bool? IItemWithValue.TrySetValueForUiAsString(string? text)
    {
      // Text that doesn't parse leaves the value and editing text unchanged and returns false.
      if (!TryStringToValue(text, out var value))
      {
        return false;
      }

      if (!Equals(_value, value))
      {
        _value = value;

        RecordToJournal(ValueForUiAsString);

        NotifyPropertyChanged(nameof(Value));
        NotifyPropertyChanged(nameof(ValueForUi));
        NotifyPropertyChanged(nameof(ValueForUiAsString));
        ValueChanged?.Invoke(this, EventArgs.Empty);
        // Assign value to EditingText, so that it can be refresh in UI.
        ((ITextInputUiAccessor)this).EditingText = ValueForUiAsString;
        return true;
      }
      // Null means the text parsed to the current value, so there were no notifications or journal
      // entry.
      return null;
    }

    /// <inheritdoc />
    public string? ValueToString(T? value)
    {
      if (DefineNumberFormat is not null)
      {
        // When a custom format is set it takes precedence and gets the value even if that is
        // default.
        return DefineNumberFormat(value!);
      }

      return value?.ToString() ?? string.Empty;
    }

    /// <inheritdoc />
    public bool TryStringToValue(string? text, out T? value)
    {
      value = default;
      if (text is null)
      {
        return false;
      }

      try
      {
        // Parsing uses the current culture's number format, so journal text replayed under another
        // culture may fail to parse.
        value = (T?)Convert.ChangeType(text, typeof(T), CultureInfo.CurrentCulture.NumberFormat);
        return true;
      }
      catch
      {
        // ignore conversion exceptions
      }

      return false;
    }

    private void RecordToJournal(string? content)
    {
      if (content is null)
      {
        return;
      }

      // Writes the same "ChangeValue" entry as the other value inputs, so replay treats all value
      // inputs alike.
      AutomationSupport.OnEvent(new AutomationEventData
      {
        DialogId = ParentDialog?.Id,
        ItemId = Id,
        Action = "ChangeValue",
        Value = content
      });
    }

    /// <inheritdoc />
    protected sealed override Type GetKnownType()
    {
      return typeof(NumericInput<T>);
    }
  }
}
