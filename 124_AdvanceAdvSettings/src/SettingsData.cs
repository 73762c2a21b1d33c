/*
 * Holds a window's palette layout, opacity, color, background image and tooltip timing settings,
 * and reads and writes them as XML. Most numeric setters clamp their input into a fixed range, so
 * defaults, values copied in SetFrom and values read from XML all end up within bounds. The
 * two-argument constructor also watches the settings file. On each write to that file it reloads
 * the values on the window's dispatcher thread and then raises HasChanged. Dispose releases the
 * watcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.IO;
namespace Advance.AdvSettings
{
    /// <summary>
    /// Its public read/write properties are what XmlSerializer writes and reads; private fields and
    /// the HasChanged event are not part of the XML.
    /// </summary>
    public class SettingsData : IDisposable
    {
        private int m_nPaletteItemColumns;
        private double m_dPaletteItemWidth;
        private double m_dPaletteItemHeight;
        private double m_dPaletteCategoryWidth;
        private double m_dPaletteCategoryHeight;
        private double m_dPaletteCategoryOpacity;
        private double m_dOpacity;
        private double m_dPaletteTitleBarOpacity;
        private double m_dPaletteItemOpacity;
        private int m_nToolTipInitialDelay;
        private int m_nToolTipShowDuration;
        /// <summary>
        /// Created only by the two-argument constructor, so it stays null for instances made by the
        /// parameterless constructor, including the temporary one that XmlSerializer builds in
        /// Deserialize.
        /// </summary>
        private FileSystemWatcher m_Watcher;
        private string m_strFullFileName;
        /// <summary>
        /// Used only for its Dispatcher, so that reloads and HasChanged run on the UI thread; with
        /// no window, file changes are ignored.
        /// </summary>
        private Window m_Window;
        /// <summary>
        /// Bounds shared by PaletteCategoryWidth and PaletteCategoryHeight; a value of 10 is stored
        /// as 30 and 250 as 100.
        /// </summary>
        private const double m_dPaletteCategoryMinSize = 30;
        private const double m_dPaletteCategoryMaxSize = 100;
        /// <summary>
        /// Tooltip times have only a lower bound; any larger value is kept as given.
        /// </summary>
        private const int m_nMinToolTipInitialDelay = 100;
        private const int m_nMinToolTipShowDuration = 100;
        public event System.EventHandler HasChanged;
        /// <summary>
        /// Each default goes through its property setter, so it is clamped like any other input;
        /// Opacity 0.05 is already the lowest value that setter allows.
        /// </summary>
        public SettingsData()
        {
            Id = "";
            Version = 1;
            PaletteItemColumns = 2;
            PaletteItemWidth = 50;
            PaletteItemHeight = 50;
            PaletteCategoryWidth = 35;
            PaletteCategoryHeight = 35;
            Opacity = 0.05;
            PaletteItemOpacity = 0.2;
            TextColor = "#FF000000";
            BkgColor = "#99CC99";
            PaletteItemBkgColor = "#99CC99";
            Image = "Glass4.png";
            ToolTipInitialDelay = 1000;
            ToolTipShowDuration = 2500;
            PaletteCategoryOpacity= 0.3;
            PaletteCategoryBkgColor = "#99CCCC";
            PaletteTitleBarOpacity = 1;
        }
        /// <summary>
        /// The chained this() call sets the defaults before the watcher starts, so a change event
        /// never finds the fields unset.
        /// </summary>
        public SettingsData(string strFullFileName, Window window) : this()
        {
            m_Window = window;
            AddWatcher(strFullFileName);
        }
        /// <summary>
        /// Copies through the public setters rather than the fields, so every value from sd is
        /// clamped again; Deserialize relies on this to load into the existing instance, which
        /// keeps its watcher and event subscribers.
        /// </summary>
        public void SetFrom(SettingsData sd)
        {
            Id = sd.Id;
            Version = sd.Version;
            PaletteItemColumns = sd.PaletteItemColumns;
            PaletteItemWidth = sd.PaletteItemWidth;
            PaletteItemHeight = sd.PaletteItemHeight;
            PaletteCategoryWidth = sd.PaletteCategoryWidth;
            PaletteCategoryHeight = sd.PaletteCategoryHeight;
            Opacity = sd.Opacity;
            PaletteItemOpacity = sd.PaletteItemOpacity;
            TextColor = sd.TextColor;
            BkgColor = sd.BkgColor;
            PaletteItemBkgColor = sd.PaletteItemBkgColor;
            Image = sd.Image;
            ToolTipInitialDelay = sd.ToolTipInitialDelay;
            ToolTipShowDuration = sd.ToolTipShowDuration;
            PaletteCategoryOpacity = sd.PaletteCategoryOpacity;
            PaletteCategoryBkgColor= sd.PaletteCategoryBkgColor;
            PaletteTitleBarOpacity=sd.PaletteTitleBarOpacity;
        }
        /// <summary>
        /// The directory is found by cutting the file name off the end of the full path; for
        /// "C:\cfg\s.xml", Path becomes "C:\cfg\" and Filter becomes "s.xml". If setup throws, the
        /// exception is dropped and no events are raised.
        /// </summary>
        private void AddWatcher(string strFullFileName)
        {
            try
            {
                m_strFullFileName = strFullFileName;
                string strFile = Path.GetFileName(m_strFullFileName);
                m_Watcher = new FileSystemWatcher()
                {
                    Path = m_strFullFileName.Substring(0, m_strFullFileName.Length - strFile.Length),
                    Filter = strFile,
                    IncludeSubdirectories = false,
                    NotifyFilter = NotifyFilters.LastWrite
                };
                m_Watcher.Changed += new FileSystemEventHandler(Watcher_Changed);
                // Events start only after this flag is set, so the handler must be attached first.
                m_Watcher.EnableRaisingEvents = true;
            }
            catch(Exception ex) { }
        }
        /// <summary>
        /// FileSystemWatcher raises this on a worker thread, so the reload is queued to the
        /// window's dispatcher rather than run here.
        /// </summary>
        private void Watcher_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {
                if (e.ChangeType == WatcherChangeTypes.Changed)
                {
                    if (m_Window != null)
                        m_Window.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // Reload and notify happen in this order, so HasChanged subscribers
                            // read the new values.
                            Deserialize(m_strFullFileName);
                            RaiseHasChanged();
                        }));
                }
            }
            catch (Exception ex) { }
        }
        public int Version
        {
            get;
            set;
        }
        public string Id
        {
            get;
            set;
        }
        public double PaletteCategoryHeight
        {
            get
            {
                return m_dPaletteCategoryHeight;
            }
            set
            {
                if (value < m_dPaletteCategoryMinSize)
                    m_dPaletteCategoryHeight = m_dPaletteCategoryMinSize;
                else if (value > m_dPaletteCategoryMaxSize)
                    m_dPaletteCategoryHeight = m_dPaletteCategoryMaxSize;
                else
                    m_dPaletteCategoryHeight = value;
            }
        }
        public double PaletteCategoryWidth
        {
            get
            {
                return m_dPaletteCategoryWidth;
            }
            set
            {
                if (value < m_dPaletteCategoryMinSize)
                    m_dPaletteCategoryWidth = m_dPaletteCategoryMinSize;
                else if (value > m_dPaletteCategoryMaxSize)
                    m_dPaletteCategoryWidth = m_dPaletteCategoryMaxSize;
                else
                    m_dPaletteCategoryWidth = value;
            }
        }
        public double PaletteItemHeight
        {
            get
            {
                return m_dPaletteItemHeight;
            }
            set
            {
                // Item sizes are clamped to 40..150; 20 becomes 40 and 200 becomes 150.
                if (value < 40)
                    m_dPaletteItemHeight = 40;
                else if (value > 150)
                    m_dPaletteItemHeight = 150;
                else
                    m_dPaletteItemHeight = value;
            }
        }
        public double PaletteItemWidth
        {
            get
            {
                return m_dPaletteItemWidth;
            }
            set
            {
                if (value < 40)
                    m_dPaletteItemWidth = 40;
                else if (value > 150)
                    m_dPaletteItemWidth = 150;
                else
                    m_dPaletteItemWidth = value;
            }
        }
        public int PaletteItemColumns {
            get
            {
                return m_nPaletteItemColumns;
            }
            set
            {
                // Column count is kept between 1 and 4; 0 becomes 1 and 7 becomes 4.
                if (value < 1)
                    m_nPaletteItemColumns = 1;
                else if (value > 4)
                    m_nPaletteItemColumns = 4;
                else
                    m_nPaletteItemColumns = value;
            }
        }
        public double Opacity
        {
            get
            {
                return m_dOpacity; 
            }
            set
            {
                // All four opacity setters use the same 0.05..1 range; NaN fails both comparisons
                // and is stored unchanged.
                if (value < 0.05)
                    m_dOpacity = 0.05;
                else if (value > 1)
                    m_dOpacity = 1;
                else
                    m_dOpacity = value;
            }
        }
        public double PaletteTitleBarOpacity
        {
            get
            {
                return m_dPaletteTitleBarOpacity;
            }
            set
            {
                if (value < 0.05)
                    m_dPaletteTitleBarOpacity = 0.05;
                else if (value > 1)
                    m_dPaletteTitleBarOpacity = 1;
                else
                    m_dPaletteTitleBarOpacity = value;
            }
        }
        public double PaletteItemOpacity
        {
            get
            {
                return m_dPaletteItemOpacity;
            }
            set
            {
                if (value < 0.05)
                    m_dPaletteItemOpacity = 0.05;
                else if (value > 1)
                    m_dPaletteItemOpacity = 1;
                else
                    m_dPaletteItemOpacity = value;
            }
        }
        public double PaletteCategoryOpacity
        {
            get
            {
                return m_dPaletteCategoryOpacity;
            }
            set
            {
                if (value < 0.05)
                    m_dPaletteCategoryOpacity = 0.05;
                else if (value > 1)
                    m_dPaletteCategoryOpacity = 1;
                else
                    m_dPaletteCategoryOpacity = value;
            }
        }
        public string TextColor
        {
            get;
            set;
        }
        public string BkgColor
        {
            get;
            set;
        }
        public string PaletteItemBkgColor
        {
            get;
            set;
        }
        public string PaletteCategoryBkgColor
        {
            get;
            set;
        }
        public string Image
        {
            get;
            set;
        }
        public int ToolTipShowDuration
        {
            get
            {
                return m_nToolTipShowDuration;
            }
            set
            {
                if (value < m_nMinToolTipShowDuration)
                    m_nToolTipShowDuration = m_nMinToolTipShowDuration;
                else
                    m_nToolTipShowDuration= value;
            }
        }
        public int ToolTipInitialDelay
        {
            get
            {
                return m_nToolTipInitialDelay;
            }
            set
            {
                if (value < m_nMinToolTipInitialDelay)
                    m_nToolTipInitialDelay = m_nMinToolTipInitialDelay;
                else
                    m_nToolTipInitialDelay = value;
            }
        }
        /// <summary>
        /// Virtual so a derived class can change how it is saved; GetType() makes the serializer
        /// include a derived type's own public properties. File.Create replaces any existing file,
        /// and writing to the watched file raises a change event, which reloads it and raises
        /// HasChanged.
        /// </summary>
        public virtual void Serialize(string fileName)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(File.Create(fileName)))
                {
                    XmlSerializer readerWriter = new XmlSerializer(this.GetType());
                    readerWriter.Serialize(writer, this);
                    writer.Flush();
                }
            }
            catch (Exception e) { }
        }
        /// <summary>
        /// XmlSerializer creates a new instance with the parameterless constructor, so elements
        /// missing from the file keep their defaults. Each value read passes through the clamping
        /// setters, and SetFrom then copies the result into this object. If the file is missing or
        /// invalid, the exception is dropped and the current values stay as they were.
        /// </summary>
        public virtual void Deserialize(string fileName)
        {
            object obj = null;
            try
            {
                XmlSerializer readerWriter = new XmlSerializer(this.GetType());
                using (StreamReader reader = new StreamReader(fileName))
                {
                    obj = readerWriter.Deserialize(reader);
                    SetFrom((SettingsData)obj);
                }
            }
            catch (Exception e) { }
        }
        /// <summary>
        /// Public so that code changing properties directly can notify listeners too; the null
        /// check skips the call when nobody has subscribed.
        /// </summary>
        public void RaiseHasChanged()
        {
            if (HasChanged != null)
                HasChanged(this, new EventArgs());
        }
        /// <summary>
        /// Follows the standard dispose pattern: only the managed watcher is released, and only
        /// when called from Dispose(); derived classes can override this to release their own
        /// resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(disposing)
            {
                if (m_Watcher != null)
                    m_Watcher.Dispose();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
