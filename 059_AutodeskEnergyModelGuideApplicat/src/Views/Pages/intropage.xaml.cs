/*
 * Code-behind for the first wizard step, index 0 in MainPage's factories, which MainPage also
 * shows when asked for an out-of-range step index.
 */
using System.Windows.Controls;
namespace Autodesk.EnergyModelGuide.Application.Views.Pages
{
    /// <summary>
    /// Interaction logic for IntroPage.xaml
    /// </summary>
    public partial class IntroPage : Page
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
        public IntroPage()
        {
            InitializeComponent();
        }
        #endregion
    }
}
