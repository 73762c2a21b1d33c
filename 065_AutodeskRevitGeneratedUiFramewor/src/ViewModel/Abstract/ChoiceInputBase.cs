using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel.Abstract;

/// <summary>
/// Base for inputs whose value of type S is picked from a list of options of type T. The option
/// list is owned here and only changes through AddOption, RemoveOption and ClearOptions.
/// </summary>
public abstract class ChoiceInputBase<T, S> : ValueInput<S>
{
    public ChoiceInputBase() : base()
    {
        // The read-only wrapper is a live view over _choiceOptions, so every later add or remove
        // is seen by bound UI.
        ChoiceOptions = new ReadOnlyObservableCollection<T>(_choiceOptions);
    }

    public ReadOnlyObservableCollection<T> ChoiceOptions { get; }

    private readonly ObservableCollection<T> _choiceOptions = [];

    /// <summary>
    /// Adds a new option to this choice.
    /// </summary>
    /// <param name="option">The new option</param>
    /// <exception cref="ArgumentNullException">If the provided option is null</exception>
    public void AddOption(T option)
    {
        ArgumentNullException.ThrowIfNull(option);
        _choiceOptions.Add(option);
    }

    /// <summary>
    /// Removes an option from this choice.
    /// </summary>
    /// <param name="option">The option to remove</param>
    /// <returns>True if option was found and successfully removed;<br/>
    /// otherwise, false. This method also returns false if option is
    /// not found in the original collection.
    /// </returns>
    /// <exception cref="ArgumentNullException">If the provided option is null</exception>
    public bool RemoveOption(T option)
    {
        ArgumentNullException.ThrowIfNull(option);
        return _choiceOptions.Remove(option);
    }

    /// <summary>
    /// Removes all options from this collection.
    /// </summary>
    public void ClearOptions()
    {
        _choiceOptions.Clear();
    }

    /// <summary>
    /// True for primitives, string and decimal. A null value throws here, since GetType is called
    /// on it.
    /// </summary>
    protected static bool IsBaseType(object value)
    {
        var objectType = value.GetType();
        return objectType.IsPrimitive ||
               objectType == typeof(string) ||
               objectType == typeof(decimal);
    }

    protected sealed override Type GetKnownType() { return typeof(ChoiceInputBase<T, S>); }
}
