/*
 * Single-instance WPF child window of Revit's main window, shown when the profile host is
 * unreachable; ShowDlg activates an open one, OnClosed clears the static reference so the next
 * call builds a new window, and Escape closes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CommonAdditionalUI
{
   /// <summary>
   /// Interaction logic for ProfileErrorDlg.xaml
   /// </summary>
   public partial class ProfileErrorDlg : Autodesk.UI.Windows.ChildWindow
   {
      public ProfileErrorDlg()
      {
         InitializeComponent();
         // The window is parented to Revit only after App.OnStartup has run.
         if (App.UIControlApp != null)
            base.SetParent(App.UIControlApp.MainWindowHandle);
      }

      private static ProfileErrorDlg m_instance = null;
      public static void ShowDlg()
      {
         if (m_instance != null) {
            m_instance.Activate();
         }
         else {
            m_instance = new ProfileErrorDlg();
            m_instance.Show();
         }
      }

      /// <summary>
      /// Closes the shared static instance, which may not be the window this is called on.
      /// </summary>
      public void CloseDialog()
      {
         m_instance?.Close();
      }

      protected override void OnClosed(EventArgs e)
      {
         base.OnClosed(e);
         m_instance = null;
      }

      private void OnKeyDown(object sender, KeyEventArgs e)
      {
         if (e.Key == Key.Escape)
            this.Close();
      }
   }
}
