/*
 * Keeps the settings dialog's placement per user through ApplicationSettingsBase. Each property
 * reads and writes the settings store under its own name and returns the attribute's default until
 * a value is saved.
 */
using System.Configuration;
using System.Windows;

namespace FabricationPartBrowser.Properties
{
    /// <summary>The user's saved settings: where and how large the fabrication settings dialog was last shown.</summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Default is the one shared instance, wrapped by Synchronized so it can be reached from
        /// more than one thread.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("100")]
        public double WindowTop { get => (double)this[nameof(WindowTop)]; set => this[nameof(WindowTop)] = value; }

        [UserScopedSetting, DefaultSettingValue("100")]
        public double WindowLeft { get => (double)this[nameof(WindowLeft)]; set => this[nameof(WindowLeft)] = value; }

        [UserScopedSetting, DefaultSettingValue("600")]
        public double WindowHeight { get => (double)this[nameof(WindowHeight)]; set => this[nameof(WindowHeight)] = value; }

        [UserScopedSetting, DefaultSettingValue("800")]
        public double WindowWidth { get => (double)this[nameof(WindowWidth)]; set => this[nameof(WindowWidth)] = value; }

        /// <summary>
        /// The default string is converted to the WindowState enum when the setting is first read.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Normal")]
        public WindowState WindowState { get => (WindowState)this[nameof(WindowState)]; set => this[nameof(WindowState)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool WindowDefault { get => (bool)this[nameof(WindowDefault)]; set => this[nameof(WindowDefault)] = value; }
    }
}
