// Stand-in for the CAD host's UI framework: ApplicationTheme, the current UI theme, which tells when it changes.
using System.ComponentModel;

namespace UIFramework;

public class ApplicationTheme : INotifyPropertyChanged
{
    public static ApplicationTheme CurrentTheme { get; } = new ApplicationTheme();

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>Tells the listeners that the theme changed.</summary>
    public void RaiseThemeChanged() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ApplicationCurrentThemeChanged"));
}
