/*
 * Holds one step's label, kind, position and target index. Raises PropertyChanged only when one of
 * the three status flags really changes, so bound views refresh just on real transitions.
 */
using System.ComponentModel;

namespace Autodesk.EnergyModelGuide.Application.ViewModels;

/// <summary>
/// Step model.
/// Contains data and properties for each step
/// </summary>
public class StepModel : INotifyPropertyChanged
{

    private bool _isActive;
    private bool _isCompleted;
    private bool _isCurrent;
    public event PropertyChangedEventHandler? PropertyChanged;
    private void OnPropertyChanged(string prop) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));

    public string Label { get; set; } = "";
    public StepType Step { get; set; }
    public StepPosition Position { get; set; }

    public int GoToStepIndex { get; set; } = 0;

    public bool IsActive
    {
        get => _isActive;
        // Setting the same value again, such as true when it is already true, raises no event;
        // IsCompleted and IsCurrent use the same guard.
        set { if (_isActive != value) { _isActive = value; OnPropertyChanged(nameof(IsActive)); } }
    }
    public bool IsCompleted
    {
        get => _isCompleted;
        set { if (_isCompleted != value) { _isCompleted = value; OnPropertyChanged(nameof(IsCompleted)); } }
    }
    public bool IsCurrent
    {
        get => _isCurrent;
        set { if (_isCurrent != value) { _isCurrent = value; OnPropertyChanged(nameof(IsCurrent)); } }
    }
    /// <summary>
    /// Recomputed from Position on each read, and no change event is raised for it.
    /// </summary>
    public bool IsLast => Position == StepPosition.Last;
}
