/*
 * Code-behind for a wizard step page that only loads its XAML layout; MainPage builds it lazily
 * and shares its view model.
 */
using System.Windows.Controls;
namespace Autodesk.EnergyModelGuide.Application.Views.Pages;

public partial class CreateConstructions : Page
{
    #region constructor
    /// <summary
    /// 
    /// 
    /// >
    /// Constructor
    /// </summary>
    /// 
    /// 
    /// <
    public CreateConstructions()
    {
        InitializeComponent();
    }
    #endregion
}
