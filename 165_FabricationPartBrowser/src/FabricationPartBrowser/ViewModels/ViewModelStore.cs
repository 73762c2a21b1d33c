/*
 * Holds a single shared instance of each fabrication view model, reached through Instance, so the
 * dialogs and panes all read and write the same state. The store is created lazily on first
 * access, and every view model is created along with it.
 */
using FabricationPartBrowser.Forms;
using FabricationPartBrowser.Modules;
using System;

namespace FabricationPartBrowser.ViewModels
{
    public class ViewModelStore
    {
        private ViewModelStore()
        {
        }
        /// <summary>
        /// Lazy creates the store once, on first use, and by default does so thread-safely.
        /// </summary>
        private static Lazy<ViewModelStore> m_instance = new Lazy<ViewModelStore>(() => new ViewModelStore());
        public static ViewModelStore Instance
        {
            get
            {
                return m_instance.Value;
            }
        }
        /// <summary>
        /// These are get-only auto-properties, so each view model is created once with the store
        /// and lives as long as the store does.
        /// </summary>
        public FabPartSwapOutServicesViewModel FabPartSwapOutServicesViewModel { get; } = new FabPartSwapOutServicesViewModel();
        public FabPartSwapOutSizesForChangeSizeViewModel FabPartSwapOutSizesForChangeSizeViewModel { get; } =
          new FabPartSwapOutSizesForChangeSizeViewModel();
        public FabPartSwapOutSizesForChangeServiceViewModel FabPartSwapOutSizesForChangeServiceViewModel { get; } =
          new FabPartSwapOutSizesForChangeServiceViewModel();
        public ItemFoldersViewModel ItemFoldersViewModel { get; } = new ItemFoldersViewModel();
        public ConfigurationsViewModel ConfigurationsViewModel { get; } = new ConfigurationsViewModel();
        public SettingsViewModel SettingsViewModel { get; } = new SettingsViewModel();
        public RouteFillSettingsViewModel RouteFillSettingsViewModel { get; } = new RouteFillSettingsViewModel();

        public FabServicesFluidSettingsViewModel FabServicesFluidSettingsViewModel { get; } = new FabServicesFluidSettingsViewModel();
    }
}
