// Stand-in for the vendor's desktop window library: WindowSettings, a window's saved placement, kept in memory per settings key.
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Windows;

namespace Autodesk.UI.Windows.Settings
{
    public abstract class WindowSettings
    {
        private static readonly Dictionary<string, Dictionary<string, object>> s_saved = new Dictionary<string, Dictionary<string, object>>();

        protected WindowSettings(Window window) => Window = window;

        public Window Window { get; }

        /// <summary>The key the settings are saved under.</summary>
        public string SettingsKey { get; set; } = string.Empty;

        public Rect WindowBounds { get; set; } = Rect.Empty;

        public bool WindowMaximized { get; set; }

        /// <summary>A setting by property name: the saved value, else the property's default setting value.</summary>
        public object this[string name]
        {
            get
            {
                if (s_saved.TryGetValue(SettingsKey, out var values) && values.TryGetValue(name, out object value))
                    return value;
                var property = GetType().GetProperty(name);
                var fallback = property?.GetCustomAttributes(typeof(DefaultSettingValueAttribute), true) is { Length: > 0 } attributes ? ((DefaultSettingValueAttribute)attributes[0]).Value : null;
                return fallback == null ? null : TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(fallback);
            }
            set
            {
                if (!s_saved.TryGetValue(SettingsKey, out var values))
                    s_saved[SettingsKey] = values = new Dictionary<string, object>();
                values[name] = value;
            }
        }

        public void Apply() => OnApplySettings();

        public void Save() => OnSaveSettings();

        protected virtual void OnApplySettings()
        {
        }

        protected virtual void OnSaveSettings()
        {
        }
    }
}
