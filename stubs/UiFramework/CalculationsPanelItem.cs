// Stand-in for the CAD host's UI framework: CalculationsPanelItem, one entry of the background-calculations panel.
using System.ComponentModel;

namespace UIFramework;

public abstract class CalculationsPanelItem : INotifyPropertyChanged
{
    public enum Status
    {
        Unknown,
        Waiting,
        WaitingForLaunch,
        Running,
        Complete,
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public virtual Status ItemStatus => Status.Unknown;

    public virtual bool CanAbort { get; set; }

    public virtual bool Equals(CalculationsPanelItem other) => ReferenceEquals(this, other);

    public virtual bool restartCalculation() => false;

    protected void NotifyPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
