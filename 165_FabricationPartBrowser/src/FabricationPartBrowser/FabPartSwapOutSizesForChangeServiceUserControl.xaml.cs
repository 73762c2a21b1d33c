/*
 * A swap-out sizes control bound to the change-service view model instead of the change-size one.
 */
using FabricationPartBrowser.ViewModels;

namespace FabricationPartBrowser
{
    public class FabPartSwapOutSizesForChangeServiceUserControl : FabPartSwapOutSizesUserControl
    {
        public FabPartSwapOutSizesForChangeServiceUserControl() : base()
        {
            InitializeComponent();
            // Runs after the base constructor's assignment, so this view model replaces it.
            this.DataContext = ViewModelStore.Instance.FabPartSwapOutSizesForChangeServiceViewModel;
        }
    }
}
