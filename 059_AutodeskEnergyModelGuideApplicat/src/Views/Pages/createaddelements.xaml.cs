/*
 * Code-behind for a wizard step page whose constructor only loads its XAML layout; MainPage builds
 * it on demand.
 */
using System.Windows.Controls;
namespace Autodesk.EnergyModelGuide.Application.Views.Pages;

public partial class CreateAddElements : Page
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
    public CreateAddElements()
    {
        InitializeComponent();
    }
    #endregion
}
