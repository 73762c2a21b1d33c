/*
 * Manages palette windows hosted under a native parent window and stores each one's placement,
 * side bar, auto-hide, minimize, magnetization and visibility through ASSettingsHandler under a
 * per-palette settings path. AdvPaletteManager is the COM-visible entry point: Initialize stores
 * the paths and parent handle and reopens the palettes whose stored IsVisible is 1. GetPalette
 * lazily creates one AdvPalette per lower-cased name and replays cached item states into it.
 * AdvPalette wraps one PaletteWindow, moves show, hide and item-state calls onto that window's
 * dispatcher thread when needed, and passes commands back through the manager to the host proxy.
 * Most public methods swallow exceptions, so failures become no-ops, false or empty results.
 */
#region namespaces
using System;

using System.Windows.Interop;
using System.IO;
using Autodesk.AdvanceSteel.ASSettings;
using System.Windows.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Runtime.InteropServices;

#endregion

namespace Advance.AdvPalette
{
    /// <summary>
    /// Wraps one PaletteWindow and its settings key; created and cached by
    /// AdvPaletteManager.GetPalette, which then calls CreatePaletteWindow before any other use.
    /// </summary>
    public class AdvPalette : IDisposable
    {
        /// <summary>
        /// Back reference used to forward commands and command-state queries to the host proxy;
        /// null until CreatePaletteWindow runs.
        /// </summary>
        private AdvPaletteManager m_PaletteManager;
        /// <summary>
        /// Null until CreatePaletteWindow finds the palette XML file; most members check for null
        /// and then do nothing.
        /// </summary>
        private PaletteWindow m_PW;
        /// <summary>
        /// Settings key for this palette, built in CreatePaletteWindow as the manager's path plus
        /// the palette name; every Save and Read method below writes or reads under it.
        /// </summary>
        private string m_strRegistryPath = "";
        private string m_strResourcePath = "";

        public AdvPalette() { }
        /// <summary>
        /// The resource path is only passed on to the PaletteWindow constructor, so it must be
        /// given here, before CreatePaletteWindow.
        /// </summary>
        public AdvPalette(string strResourcePath)
        {
            m_strResourcePath = strResourcePath;
        }

        /// <summary>
        /// Set by SetLocationInfo from the stored or passed side bar width.
        /// </summary>
        public double SideBarWidth { get; set; }

        public bool SideBarVisible { get; set; }

        public AdvPaletteManager PaletteManager
        {
            get
            {
                return m_PaletteManager;
            }
        }

        /// <summary>
        /// Builds the window only when paletteDataPath + strPaletteName + ".xml" exists; the parts
        /// are joined with no separator, so with "Data\" and "Bolts" the file checked is
        /// "Data\Bolts.xml". Returns false on a missing file or any exception, but the registry
        /// path and manager are stored first either way.
        /// </summary>
        public Boolean CreatePaletteWindow(System.IntPtr hwndParent, string paletteDataPath,string strUserDataPath, string strRegPath, string strPaletteName, AdvPaletteManager paletteManager)
        {
            Boolean bRet = false;
            try
            {
                // Plain concatenation, so strRegPath must already end with a separator for the
                // palette to get its own subkey.
                m_strRegistryPath = strRegPath + strPaletteName;
                m_PaletteManager = paletteManager;
 
                if (File.Exists(paletteDataPath + strPaletteName + ".xml"))
                {
                    m_PW = new PaletteWindow(paletteDataPath, strUserDataPath, m_strResourcePath, strPaletteName, this);
                    m_PW.HwndParent = hwndParent;
                    // Setting the native parent as owner keeps the WPF window above that parent
                    // window, as Win32 does for owned windows.
                    var helper = new WindowInteropHelper(m_PW);
                    helper.Owner = hwndParent;
                    // Runs last because it needs both m_PW and m_strRegistryPath to be set.
                    InitializeLocation();
                    bRet = true;
                }
            }
            catch (Exception /*ex*/)
            {

            }
            return bRet;
        }

        /// <summary>
        /// Loads the stored layout and applies it through SetLocationInfo. A missing value keeps
        /// its default: -1 for the edges and side bar width, which SetLocationInfo ignores because
        /// it only applies values above 0. An unparsable value becomes 0, since int.TryParse writes
        /// 0 on failure, and 0 is ignored the same way.
        /// </summary>
        private void InitializeLocation()
        {
            int nTop = -1;
            int nBottom = -1;
            int nLeft = -1;
            int nRight = -1;
            int nSideBarWidth = -1;
            int nSideBarVisible = 0;
            int nAutoHide = 0;
            int nMinimize = 0;
            // The side bar starts visible whenever the window has one, unless a stored
            // SideBarVisible value overrides it.
            if (m_PW.HasSideBar)
            {
                nSideBarVisible = 1;
            }
            object val = ASSettingsHandler.Instance.GetValue(m_strRegistryPath, "Left");
            if (val != null)
            {
                int.TryParse(val.ToString(), out nLeft);
            }
            val = ASSettingsHandler.Instance.GetValue(m_strRegistryPath, "Top");
            if (val != null)
            {
                int.TryParse(val.ToString(), out nTop);
            }
            val = ASSettingsHandler.Instance.GetValue(m_strRegistryPath, "Right");
            if (val != null)
            {
                int.TryParse(val.ToString(), out nRight);
            }
            val = ASSettingsHandler.Instance.GetValue(m_strRegistryPath, "Bottom");
            if (val != null)
            {
                int.TryParse(val.ToString(), out nBottom);
            }
            val = ASSettingsHandler.Instance.GetValue(m_strRegistryPath, "SideBarWidth");
            if (val != null)
            {
                int.TryParse(val.ToString(), out nSideBarWidth);
            }
            val = ASSettingsHandler.Instance.GetValue(m_strRegistryPath, "SideBarVisible");
            if (val != null)
            {
                int.TryParse(val.ToString(), out nSideBarVisible);
            }
            val = ASSettingsHandler.Instance.GetValue(m_strRegistryPath, "AutoHide");
            if (val != null)
            {
                int.TryParse(val.ToString(), out nAutoHide);
                // AutoHide on the window is changed only when a value is stored; otherwise the
                // window keeps its own setting.
                m_PW.AutoHide = (nAutoHide != 0);
            }
            // An auto-hidden palette always starts minimized and the stored Minimize value is not
            // read; when AutoHide is missing nAutoHide stays 0 and Minimize is read.
            if (nAutoHide == 0)
            {
                val = ASSettingsHandler.Instance.GetValue(m_strRegistryPath, "Minimize");
                if (val != null)
                {
                    int.TryParse(val.ToString(), out nMinimize);
                }
            }
            else
            {
                nMinimize = 1;
            }
            m_PW.IsMinimized = (nMinimize != 0);
            SetLocationInfo(nTop, nBottom, nLeft, nRight, nSideBarWidth, nSideBarVisible);
        }
        /// <summary>
        /// Shows or hides the window from any thread. The first show calls Show() because the
        /// window has not loaded yet; later shows only set Visibility. Hiding with bUpdateRegistry
        /// also detaches the palette from magnetized neighbours. With bUpdateRegistry false nothing
        /// is stored, which ShowPalettes uses for temporary hiding.
        /// </summary>
        public void ShowPaletteWindow(Boolean bShow, Boolean bUpdateRegistry)
        {
            try
            {
                if (m_PW != null)
                {

                    // A WPF window may only be touched on its dispatcher's thread, so calls from
                    // other threads take the Invoke branch below with the same logic.
                    if (m_PW.Dispatcher.CheckAccess())
                    {
                        if (bShow)
                        {
                            if (!m_PW.HasLoaded)
                            {
                                m_PW.Show();
                            }
                            else
                            {
                                m_PW.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            m_PW.Visibility = Visibility.Hidden;
                            if(bUpdateRegistry)
                            {
                                m_PW.MagnetDetach();
                            }
                        }
                    }
                    else
                    {
                        // Invoke is synchronous, so the calling thread waits and the IsVisible
                        // write below happens after the window has changed.
                        m_PW.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
                        {
                            if (bShow)
                            {
                                if (!m_PW.HasLoaded)
                                {
                                    m_PW.Show();
                                }
                                else
                                {
                                    m_PW.Visibility = Visibility.Visible;
                                }
                            }
                            else
                            {
                                m_PW.Visibility = Visibility.Hidden;
                                if (bUpdateRegistry)
                                {
                                    m_PW.MagnetDetach();
                                }
                            }
                        }));
                    }
                    // Runs on the calling thread for both branches; the settings write does not
                    // need the UI thread.
                    if(bUpdateRegistry)
                    {
                        ASSettingsHandler.Instance.SetValue(m_strRegistryPath, "IsVisible", bShow ? 1 : 0);
                    }
                }
            }
            catch (Exception /*ex*/)
            {

            }
        }

        /// <summary>
        /// Toggles the window from its current Visibility: Visible hides it, Hidden or Collapsed
        /// shows it. Unlike ShowPaletteWindow, a hide always detaches the magnet and IsVisible is
        /// always stored.
        /// </summary>
        public void SwitchPaletteOnOff()
        {
            try
            {
                if (m_PW != null)
                {

                    if (m_PW.Dispatcher.CheckAccess())
                    {
                        bool bShow = !(m_PW.Visibility == Visibility.Visible);
                        if (bShow)
                        {
                            if (!m_PW.HasLoaded)
                            {
                                m_PW.Show();
                            }
                            else
                            {
                                m_PW.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            m_PW.Visibility = Visibility.Hidden;
                            
                            m_PW.MagnetDetach();
                        
                        }
                        ASSettingsHandler.Instance.SetValue(m_strRegistryPath, "IsVisible", bShow ? 1 : 0);
                    }
                    else
                    {
                        m_PW.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
                        {
                            bool bShow = !(m_PW.Visibility == Visibility.Visible);
                            if (bShow)
                            {
                                if (!m_PW.HasLoaded)
                                {
                                    m_PW.Show();
                                }
                                else
                                {
                                    m_PW.Visibility = Visibility.Visible;
                                }
                            }
                            else
                            {
                                m_PW.Visibility = Visibility.Hidden;
                                m_PW.MagnetDetach();
                            }
                            ASSettingsHandler.Instance.SetValue(m_strRegistryPath, "IsVisible", bShow ? 1 : 0);
                        }));
                    }
                }
            }
            catch (Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Same show and hide logic as ShowPaletteWindow but with no dispatcher check, so the
        /// caller must already be on the window's thread; RestorePalettes reaches it through
        /// ShowPaletteInternal.
        /// </summary>
        public void ShowPaletteWindowInternal(Boolean bShow, Boolean bUpdateRegistry)
        {
            try
            {
                if (m_PW != null)
                {
                    if (bShow)
                    {
                        if (!m_PW.HasLoaded)
                        {
                            m_PW.Show();
                        }
                        else
                        {
                            m_PW.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        m_PW.Visibility = Visibility.Hidden;
                        if (bUpdateRegistry)
                        {
                            m_PW.MagnetDetach();
                        }
                    }
                    if(bUpdateRegistry)
                    {
                        ASSettingsHandler.Instance.SetValue(m_strRegistryPath, "IsVisible", bShow ? 1 : 0);
                    }
                }
            }
            catch (Exception /*ex*/)
            {

            }
        }

        public Boolean IsVisible()
        {
            return (m_PW.Visibility == Visibility.Visible);
        }

        /// <summary>
        /// Finds the first palette item whose command equals the fixed prefix followed by runName,
        /// compared in lower case; runName "Plate" is matched against the lower-cased prefix plus
        /// "plate". On a match it returns the item's Description and its category's Name and true;
        /// otherwise both strings stay empty and it returns false.
        /// </summary>
        public Boolean GetJointsData(string runName, out string categoryName, out string name)
        {
            Boolean bRet = false;
            categoryName = "";
            name = "";
            runName = ("^C^C_AstM4CrConByVb_ " + runName).ToLower();
            if(m_PW != null)
            {
                try
                {
                    // Only when FavoritesCategoryId is 0 is the first category skipped: favorit
                    // then becomes 1 and no later category is skipped. Any other id skips nothing.
                    int favorit = m_PW.PaletteData.FavoritesCategoryId;
                    foreach (PaletteCategory category in m_PW.CurrentCategories)
                    {
                        if(favorit == 0)
                        {
                            favorit++;
                            continue;
                        }
                        foreach (PaletteItem item in category.Items)
                        {
                            if (item.Command.ToLower() == runName)
                            {
                                name = item.Description;
                                categoryName = category.Name;
                                bRet = true;
                                // The break leaves only the item loop; the bRet check below ends
                                // the category loop as well.
                                break;
                            }
                        }
                        if(bRet)
                        {
                            break;
                        }
                    }
                }
                catch(Exception)
                {
                }
            } 
            return bRet;
        }

        /// <summary>
        /// Arguments are screen coordinates of the window edges. Top is applied only within (0,
        /// virtual screen height] with bottom also within that height, and height only when bottom
        /// is above 0 and the span exceeds MinHeight: top 100, bottom 700, MinHeight 200 gives Top
        /// 100 and Height 600. Left and width follow the same rules. Any exception is swallowed.
        /// </summary>
        public void SetLocationInfo(int top, int bottom, int left, int right, int sideBarWidth, int sideBar)
        {
            try
            {
                double width = SystemParameters.VirtualScreenWidth;
                double height = SystemParameters.VirtualScreenHeight;

                if (m_PW != null)
                {
                    if ((top > 0) && (top <= height) && (bottom <= height))
                    {
                        m_PW.Top = top;
                        if ((bottom > 0) && ((bottom - top) > m_PW.MinHeight))
                        {
                            m_PW.Height = bottom - top;
                        }
                    }
                    if ((left > 0) && (left <= width) && (right <= width))
                    {
                        m_PW.Left = left;
                        if ((right > 0) && ((right - left) > m_PW.MinWidth))
                        {
                            m_PW.Width = right - left;
                        }
                    }
                    // Recorded even when the window has no side bar or the width is not positive.
                    SideBarWidth = sideBarWidth;
                    SideBarVisible = (sideBar == 1);
                    // With a visible side bar the main grid takes the rest of the span: left 100,
                    // right 500, sideBarWidth 120 gives MainGrid width 280, the left column 280
                    // star units and the right column 120. With the side bar off the grid takes
                    // the whole span of 400.
                    if (m_PW.HasSideBar && m_PW.SideBar != null)
                    {
                        if ((sideBarWidth > 0))
                        {
                            if (sideBar == 1)
                            {
                                m_PW.MainGrid.Width = right - left - sideBarWidth;
                                m_PW.cdLeftColumn.Width = new GridLength(right - left - sideBarWidth, GridUnitType.Star);
                                m_PW.cdRightColumn.Width = new GridLength(sideBarWidth);
                            }
                            else
                            {
                                m_PW.MainGrid.Width = right - left;
                            }
                        }
                    }
                }
            }
            catch (Exception /*ex*/)
            {

            }
        }
        /// <summary>
        /// Writes under the same names that InitializeLocation reads back. It has no try block, so
        /// settings errors reach the caller.
        /// </summary>
        public void SaveLocationInfo(int top, int bottom, int left, int right, int sideBarWidth, int sideBar)
        {
            ASSettingsHandler.Instance.SetValue(m_strRegistryPath, "Left", left);
            ASSettingsHandler.Instance.SetValue(m_strRegistryPath, "Top", top);
            ASSettingsHandler.Instance.SetValue(m_strRegistryPath, "Bottom", bottom);
            ASSettingsHandler.Instance.SetValue(m_strRegistryPath, "Right", right);
            ASSettingsHandler.Instance.SetValue(m_strRegistryPath, "SideBarWidth", sideBarWidth);
            ASSettingsHandler.Instance.SetValue(m_strRegistryPath, "SideBarVisible", sideBar);
        }

        /// <summary>
        /// Read back in InitializeLocation, where any value other than 0 means auto-hide and forces
        /// minimized.
        /// </summary>
        public void SaveAutoHideInfo(int autohide)
        {
            ASSettingsHandler.Instance.SetValue(m_strRegistryPath, "AutoHide", autohide);
        }

        public void SaveMagnetizationInfo(string parentId, string childId)
        {
            ASSettingsHandler.Instance.SetValue(m_strRegistryPath, "ParentId", parentId);
            ASSettingsHandler.Instance.SetValue(m_strRegistryPath, "ChildId", childId);
        }

        /// <summary>
        /// Both outputs are empty strings when nothing is stored.
        /// </summary>
        public void ReadMagnetizationInfo(out string parentId, out string childId)
        {
            parentId = "";
            childId = "";
            object val = ASSettingsHandler.Instance.GetValue(m_strRegistryPath, "ParentId");
            if (val != null)
            {
                parentId = val.ToString();
            }
            val = ASSettingsHandler.Instance.GetValue(m_strRegistryPath, "ChildId");
            if (val != null)
            {
                childId = val.ToString();
            }
        }

        /// <summary>
        /// Only read back in InitializeLocation when AutoHide is 0.
        /// </summary>
        public void SaveMinimizeInfo(int minimize)
        {
            ASSettingsHandler.Instance.SetValue(m_strRegistryPath, "Minimize", minimize);
        }

        /// <summary>
        /// Sets an item's state on the UI thread, invoking synchronously when called from another
        /// thread; does nothing without a window.
        /// </summary>
        public void SetItemState(string strId, int nState)
        {
            try
            {
                if (m_PW != null)
                {
                    if(m_PW.Dispatcher.CheckAccess()) {
                        m_PW.SetItemState(strId, nState);
                    } else {
                        m_PW.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
                        {
                            m_PW.SetItemState(strId, nState);
                        }));
                    }
                }
            }
            catch (Exception /*ex*/)
            {

            }
        }

        /// <summary>
        /// No-op until the manager is set in CreatePaletteWindow.
        /// </summary>
        public void IssueCommand(string command)
        {
            if (m_PaletteManager != null)
            {
                m_PaletteManager.IssueCommand(command);
            }
        }

        public void IssueRevitCommand(string command, int nNoInputElem)
        {
            if (m_PaletteManager != null)
            {
                m_PaletteManager.IssueRevitCommand(command, nNoInputElem);
            }
        }
 
        /// <summary>
        /// Only the managed window is released; with disposing false nothing happens.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_PW != null)
                {
                    m_PW.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Reports 0 when there is no manager; otherwise the proxy supplies the value.
        /// </summary>
        internal void IsCommandActive(out int isCommandActive)
        {
            isCommandActive = 0;
            if(m_PaletteManager != null)
            {
                m_PaletteManager.PaletteManagerProxy.IsCommandActive(out isCommandActive);
            }
        }
    }

    /// <summary>
    /// The fixed Guid and ComVisible let COM clients create this manager; it owns every AdvPalette
    /// and the shared item-state cache.
    /// </summary>
    [Guid("E98CA264-8ECD-40BF-AE3B-AB99F3CF16F1")]
    [ComVisible(true)]
    public class AdvPaletteManager : IAdvPaletteManager, IAdvUXVersion
    {
        private string m_strRegistryPath = "";
        private string m_strDataPath = "";
        private string m_strResourcePath = "";
        private string m_strUserDataPath = "";
        private IntPtr m_HWNDParent = IntPtr.Zero;
        /// <summary>
        /// Keys are lower-cased palette names, so lookups ignore case.
        /// </summary>
        private Dictionary<string, AdvPalette> m_Palettes = new Dictionary<string, AdvPalette>();
        /// <summary>
        /// Latest state per item id, kept so palettes created later get the same states through
        /// SetAllItemStates.
        /// </summary>
        private ArrayList m_ItemStates = new ArrayList();
        /// <summary>
        /// Names of palettes to reopen: filled at startup by RestorePalettes and refilled whenever
        /// ShowPalettes(false) hides the open ones.
        /// </summary>
        private ArrayList m_VisiblePalettes = new ArrayList();
        private IAdvPaletteManagerProxy m_PaletteManagerProxy = null;

        /// <summary>
        /// Compared by exact equality in IsVersionCompatible.
        /// </summary>
        int m_nCurrentVersion = 2;

        /// <summary>
        /// Only an exact match is compatible: version 2 sets 1, and 1 or 3 sets 0.
        /// </summary>
        public void IsVersionCompatible(int nVersion, out int nIsCompatible)
        {
            nIsCompatible = (m_nCurrentVersion == nVersion) ? 1 : 0;
        }

        /// <summary>
        /// Until a proxy is set, IssueCommand and IssueRevitCommand do nothing.
        /// </summary>
        public void SetPaletteManagerProxy(IAdvPaletteManagerProxy paletteManagerProxy)
        {
            m_PaletteManagerProxy = paletteManagerProxy;
        }

        public IAdvPaletteManagerProxy PaletteManagerProxy
        {
            get
            {
                return m_PaletteManagerProxy;
            }
        }

        public void IssueCommand(string command)
        {
            try
            {
                if (m_PaletteManagerProxy != null)
                {
                    m_PaletteManagerProxy.IssueCommand(command);
                }
            }
            catch (Exception /*ex*/)
            {

            }
        }

        /// <summary>
        /// Uses the extended proxy interface when the host implements it; otherwise it falls back
        /// to the plain command and nNoInputElem is dropped.
        /// </summary>
        public void IssueRevitCommand(string command, int nNoInputElem)
        {
            try
            {
                if (m_PaletteManagerProxy != null)
                {
                    if(m_PaletteManagerProxy is IAdvPaletteManagerProxy2)
                    {
                        IAdvPaletteManagerProxy2 proxy = m_PaletteManagerProxy as IAdvPaletteManagerProxy2;
                        if(proxy != null)
                        {
                            proxy.IssueRevitCommand(command,nNoInputElem);
                        }
                    }
                    else
                    {
                        m_PaletteManagerProxy.IssueCommand(command);
                    }
                }
            }
            catch (Exception /*ex*/)
            {

            }
        }

        /// <summary>
        /// Reopens the palettes whose stored IsVisible is 1. strPaletteKey is the registry path
        /// without its first segment, so "HKEY_CURRENT_USER\Software\App\Palettes\" becomes
        /// "Software\App\Palettes\"; with no backslash, IndexOf gives -1 and the whole path is
        /// kept. Palettes are shown or, when bShowPalettes is false, created hidden, and either way
        /// their names are remembered for ShowPalettes(true).
        /// </summary>
        private void RestorePalettes(Boolean bShowPalettes)
        {
            try
            {
                string strPaletteKey = m_strRegistryPath.Substring(1 + m_strRegistryPath.IndexOf("\\"));
                List<string> subKeys = ASSettingsHandler.Instance.GetAllChildKeyNames("HKEY_CURRENT_USER\\" + strPaletteKey);
                Boolean bFound = (subKeys.Count > 0);
                foreach (string paletteKey in subKeys)
                {
                    object val = ASSettingsHandler.Instance.GetValue(m_strRegistryPath + paletteKey, "IsVisible");
                    if(val != null)
                    {
                        int nVisible = -1;
                        if (int.TryParse(val.ToString(), out nVisible))
                        {
                            if (nVisible == 1)
                            {
                                // bUpdateRegistry is false because the user's stored value is
                                // already right.
                                ShowPaletteInternal(paletteKey, bShowPalettes, false);
                                m_VisiblePalettes.Add(paletteKey);
                            }
                        }
                    }
                }
                // Machine-wide defaults are read only when the user key has no palette subkeys at
                // all.
                if(!bFound) {
                    subKeys = ASSettingsHandler.Instance.GetAllChildKeyNames("HKEY_LOCAL_MACHINE\\" + strPaletteKey);
                    foreach (string paletteKey in subKeys)
                    {
                        object val = ASSettingsHandler.Instance.GetValue("HKEY_LOCAL_MACHINE\\" + strPaletteKey + paletteKey, "IsVisible");
                        if (val != null)
                        {
                            int nVisible = -1;
                            if (int.TryParse(val.ToString(), out nVisible))
                            {
                                if (nVisible == 1)
                                {
                                    // bUpdateRegistry is true so the defaults are copied into the
                                    // user's IsVisible and later startups use the user branch.
                                    // With bShowPalettes false this also detaches the magnet and
                                    // stores 0.
                                    ShowPaletteInternal(paletteKey, bShowPalettes, true);
                                    m_VisiblePalettes.Add(paletteKey);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception /*ex*/)
            {

            }
        }

        /// <summary>
        /// Must run before any palette call, because GetPalette returns null while the data or
        /// registry path is empty. The user data path is set to the same folder as the data path.
        /// </summary>
        public void Initialize(System.IntPtr hWnd, string dataPath, string regPath, Boolean bShowPalettes)
        {
            try
            {
                m_HWNDParent = hWnd;
                m_strDataPath = dataPath;
                m_strRegistryPath = regPath;
                m_strUserDataPath = dataPath;
                RestorePalettes(bShowPalettes);
            }
            catch (Exception /*ex*/)
            {

            }
        }

        public void SwitchPaletteOnOff(string strPaletteName)
        {
            try
            {
                AdvPalette palette = GetPalette(strPaletteName);
                if (palette != null)
                {
                    palette.SwitchPaletteOnOff();
                }
            }
            catch (Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Always searches the palette named "ConnectionVaultData", creating it on first use; the
        /// palette's bool result is dropped, so callers see empty strings when nothing matches.
        /// </summary>
        public void GetJointsData(string runName, out string categoryName, out string name)
        {
            categoryName = "";
            name = "";
            try
            {
                AdvPalette palette = GetPalette("ConnectionVaultData");
                if (palette != null)
                {
                    palette.GetJointsData(runName, out categoryName, out name);
                }
            }
            catch (Exception /*ex*/)
            {

            }
        }

        /// <summary>
        /// Always stores the new visibility; use the three-argument overload to skip that.
        /// </summary>
        public void ShowPalette(string strPaletteName, Boolean bShow)
        {
            try
            {
                AdvPalette palette = GetPalette(strPaletteName);
                if (palette != null)
                {
                    palette.ShowPaletteWindow(bShow, true);
                }
            }
            catch (Exception /*ex*/)
            {
            }
        }

        public void ShowPalette(string strPaletteName, Boolean bShow, Boolean bUpdateRegistry)
        {
            try
            {
                AdvPalette palette = GetPalette(strPaletteName);
                if (palette != null)
                {
                    palette.ShowPaletteWindow(bShow, bUpdateRegistry);
                }
            }
            catch (Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// No thread marshalling; for callers already on the window's thread, as in
        /// RestorePalettes.
        /// </summary>
        public void ShowPaletteInternal(string strPaletteName, Boolean bShow, Boolean bUpdateRegistry)
        {
            try
            {
                AdvPalette palette = GetPalette(strPaletteName);
                if (palette != null)
                {
                    palette.ShowPaletteWindowInternal(bShow, bUpdateRegistry);
                }
            }
            catch (Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Hiding records which palettes are visible right now and hides only those; showing
        /// reopens the recorded names. Neither direction writes IsVisible, so the stored startup
        /// state stays as it was.
        /// </summary>
        public void ShowPalettes(Boolean bShow)
        {
            try
            {
                if (bShow)
                {
                    foreach (string name in m_VisiblePalettes)
                    {
                        AdvPalette palette = GetPalette(name);
                        if (palette != null)
                        {
                            palette.ShowPaletteWindow(bShow, false);
                        }
                    }
                }
                else
                {
                    m_VisiblePalettes.Clear();
                    foreach (KeyValuePair<string, AdvPalette> pair in m_Palettes)
                    {
                        if (pair.Value.IsVisible())
                        {
                            m_VisiblePalettes.Add(pair.Key);
                            pair.Value.ShowPaletteWindow(bShow, false);
                        }
                    }
                }
            }
            catch (Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Returns the cached palette or creates one, but only after Initialize has set both paths.
        /// The caller's casing is kept for the XML file name and settings key. If the window cannot
        /// be created, the new AdvPalette is still returned but not cached; its window is null, so
        /// its methods do nothing and the next lookup tries again.
        /// </summary>
        private AdvPalette GetPalette(string strPaletteName)
        {
            AdvPalette palette = null;
            try
            {
                if (string.IsNullOrEmpty(m_strDataPath) || string.IsNullOrEmpty(m_strRegistryPath))
                {
                    return palette;
                }

                m_Palettes.TryGetValue(strPaletteName.ToLowerInvariant(), out palette);
                if (palette == null)
                {
                    palette = new AdvPalette(m_strResourcePath);
                    if (palette.CreatePaletteWindow(m_HWNDParent, m_strDataPath, m_strUserDataPath, m_strRegistryPath, strPaletteName, this))
                    {
                        m_Palettes.Add(strPaletteName.ToLowerInvariant(), palette);
                        // A new palette must pick up states set before it existed, and it must be
                        // in m_Palettes first because SetAllItemStates looks it up there.
                        SetAllItemStates(strPaletteName);
                    }
                }
            }
            catch (Exception /*ex*/)
            {
            }
            return palette;
        }

        /// <summary>
        /// Replays every cached state into one palette in the order the items were first set.
        /// </summary>
        internal void SetAllItemStates(string strPaletteName)
        {
            try
            {
                AdvPalette palette = null;
                m_Palettes.TryGetValue(strPaletteName.ToLowerInvariant(), out palette);
                if (palette != null)
                {
                    for (int i = 0; i < m_ItemStates.Count; ++i)
                    {
                        ItemStateData item_state = (ItemStateData)m_ItemStates[i];
                        palette.SetItemState(item_state.strId, item_state.nState);
                    }
                }
            }
            catch (Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Applies the state to every existing palette, then updates the cache so later palettes
        /// get it too. Ids are compared case-sensitively: ("A", 1) then ("A", 0) leaves one entry
        /// with 0, while "a" would be a separate entry.
        /// </summary>
        public void SetItemState(string strId, int nState)
        {
            try
            {
                foreach (KeyValuePair<string, AdvPalette> pair in m_Palettes)
                {
                    pair.Value.SetItemState(strId, nState);
                }
                Boolean bAlreadyExists = false;
                for (int i = 0; i < m_ItemStates.Count; ++i)
                {
                    if (((ItemStateData)m_ItemStates[i]).strId == strId)
                    {
                        // ItemStateData is a value type stored boxed in the ArrayList, so a
                        // changed copy must be written back to the slot to replace the old entry.
                        ItemStateData item_state;
                        item_state.strId = strId;
                        item_state.nState = nState;
                        m_ItemStates[i] = item_state;
                        bAlreadyExists = true;
                        break;
                    }
                }
                if (!bAlreadyExists)
                {
                    ItemStateData item_state;
                    item_state.strId = strId;
                    item_state.nState = nState;
                    m_ItemStates.Add(item_state);
                }
            }
            catch (Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Only palettes created after this call get the new path, because GetPalette passes it to
        /// each new AdvPalette's constructor.
        /// </summary>
        public void SetResourcePath(string strResourcePath)
        {
            m_strResourcePath = strResourcePath;
        }

        /// <summary>
        /// One cached item state, stored in m_ItemStates and replayed by SetAllItemStates.
        /// </summary>
        private struct ItemStateData
        {
            public string strId;
            public int nState;
        }
    }
}
