using System.ComponentModel;

namespace Autodesk.EnergyModelGuide.Application.ViewModels;

/// <summary>
/// Low-level class used for sharing properties and events (model).
/// </summary>
public class BaseVM : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;
    protected void OnPropertyChanged(string name)
    {
        // Copying the event to a local means a handler removed between the null check and the call
        // cannot cause a null dereference.
        var h = PropertyChanged;
        h?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
