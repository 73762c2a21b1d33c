/*
 * Gives a native COM client a way to open the content switch window modally. InitWindow sets the
 * thread cultures and the resource culture from the host product's locale, then builds the window,
 * which loads its registry data in its constructor, and gives it the native owner. Show must
 * follow InitWindow: if the window was never created, ShowDialog's failure is swallowed and
 * nothing appears.
 */
using System;
using System.Runtime.InteropServices;

using System.Windows;
using System.Windows.Markup;
using System.Windows.Interop;
using System.Globalization;
using System.Threading;
using Autodesk.AutoCAD.Runtime.SystemObjects;

namespace Autodesk.AdvanceSteel.ASContentSwitch
{
    /// <summary>
    /// Fixed COM identities; native clients locate the interface and the class by these GUIDs.
    /// </summary>
    [Guid("64F46463-5F37-4DD1-BC4B-C7A574D8BC9A")]
    [ComVisible(true)]
    public interface IContentSwitchLoader
    {
        void InitWindow(IntPtr parentWindow);
        void Show();
    }

    [Guid("F7D28DA2-E19B-40B3-A10C-36C275B5A7E5")]
    [ComVisible(true)]
    public class ContentSwitchLoader : IContentSwitchLoader
    {
        private ContentSwitchWindow m_window;

        public void InitWindow(IntPtr parentWindow)
        {
            try
            {
                // An invalid locale ID throws here and leaves m_window null.
                CultureInfo customCulture = new CultureInfo(DynamicLinker.ProductLcid);
                Thread.CurrentThread.CurrentUICulture = customCulture;
                Thread.CurrentThread.CurrentCulture = customCulture;
                MainResources.Culture = customCulture;

                m_window = new ContentSwitchWindow();

                System.Windows.Interop.WindowInteropHelper wih = new System.Windows.Interop.WindowInteropHelper(m_window);
                // Making the native host window the owner keeps the modal dialog in front of it.
                wih.Owner = parentWindow;

                m_window.ShowInTaskbar = false;
            }
            catch (Exception)
            {
            }
        }

        // Show dialog function - to be called after the initialization
        public void Show()
        {
            try
            {
                m_window.ShowDialog();
            }
            catch (Exception)
            {
            }
        }
    }
}
