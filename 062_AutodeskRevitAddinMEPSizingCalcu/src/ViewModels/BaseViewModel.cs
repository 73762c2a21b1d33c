/*
 * Base for the view models: SetProperty stores a value and raises PropertyChanged, named after the
 * calling property, only when Equals reports a difference, and returns whether it changed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;

public abstract class BaseViewModel : INotifyPropertyChanged {
    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    protected virtual bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string? propertyName = null) {
        if (Equals(backingStore, value)) return false;
        backingStore = value;
        OnPropertyChanged(propertyName);
        return true;
    }
}
