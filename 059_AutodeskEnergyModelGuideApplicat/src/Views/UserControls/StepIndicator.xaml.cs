/*
 * User control whose code-behind does nothing beyond loading its XAML layout through
 * InitializeComponent, so its appearance comes entirely from that markup and its data context.
 */
using System.Windows.Controls;
namespace Autodesk.EnergyModelGuide.Application.Views.UserControls
{
    /// <summary>
    /// Interaction logic for StepIndicator.xaml
    /// </summary>
    public partial class StepIndicator : UserControl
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
        public StepIndicator()
        {
            InitializeComponent();
        }
        #endregion
    }
}
