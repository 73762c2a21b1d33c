/*
 * Code-behind for a wizard step page that only loads its XAML layout; MainPage builds it lazily
 * from a factory.
 */
using System.Windows.Controls;
namespace Autodesk.EnergyModelGuide.Application.Views.Pages;

public partial class CreateBuildingSpaces : Page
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
    public CreateBuildingSpaces()
    {
        InitializeComponent();
    }
    #endregion
}
