using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

/// <summary>
/// View-model for a single row in the duct/pipe sizing
/// schedule, binding a <see cref="Profile"/> to the row's computed fields.
/// </summary>
public class SizeRow : BaseViewModel
{
    private bool _isRelaxedBySlider;
    private double _velocity;
    private double _friction;

    public required Profile Profile { get; set; }

    /// <summary>
    /// Identifier used in analytics journaling (see <c>AddInJournalClient</c>).
    /// </summary>
    public string JournalingId => Profile switch
    {
        RectangularProfile r  => $"Duct_{r.Width}x{r.Height}",
        CircularProfile    c  => $"Duct_D{c.Diameter}",
        OvalProfile        o  => $"Duct_Oval_{o.Width}x{o.Height}",
        _                                   => "Duct_" + Profile.GetType().Name
    };

    ///<summary>
    /// TRUE if the row's value is only valid if the association 'preferred sizes' isn't enforced, i.e. the slider is used to select it.
    ///</summary>
    public bool IsRelaxedBySlider
    {
        get => _isRelaxedBySlider;
        set => SetProperty(ref _isRelaxedBySlider, value);
    }

    /// <summary>
    /// Requests that attached bindings refresh in response to a unit setting change.
    /// </summary>
    public void RefreshUnits()
    {
        // Dotted names are raised so bindings to the nested profile properties pick up unit
        // changes. The profile values themselves are unchanged.
        OnPropertyChanged("Profile.Width");
        OnPropertyChanged("Profile.Height");
        OnPropertyChanged("Profile.EquivalentDiameter");
        OnPropertyChanged("Profile.Ratio");
        OnPropertyChanged(nameof(JournalingId));
        OnPropertyChanged(nameof(Velocity));
        OnPropertyChanged(nameof(Friction));
    }

    public double Velocity
    {
        get => _velocity;
        set => SetProperty(ref _velocity, value);
    }

    public double Friction
    {
        get => _friction;
        set => SetProperty(ref _friction, value);
    }

}
