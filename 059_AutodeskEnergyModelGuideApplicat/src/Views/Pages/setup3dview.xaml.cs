/*
 * Code-behind for a wizard step page that only loads its XAML layout; MainPage creates it lazily.
 */
using System.Windows.Controls;
namespace Autodesk.EnergyModelGuide.Application.Views.Pages;

public partial class Setup3dView : Page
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
    public Setup3dView()
    {
        InitializeComponent();
    }
    #endregion
}
