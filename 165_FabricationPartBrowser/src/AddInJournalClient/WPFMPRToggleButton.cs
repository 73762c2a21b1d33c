using AddInJournalClient;
using FabricationPartBrowser;
using FabricationPartBrowser.Views.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace AddInJournalClient
{
  /// <summary>
  /// MPRToggleButton special journal handling class
  /// </summary>
  [JournalControl(typeof(MPRToggleButton))]
  public class WPFMPRToggleButton : WPFJournalControl
  {
    /// <summary>
    /// Add Event Handlers
    /// </summary>
    public override void AddEventHandlers()
    {
      AddEventHandler(MPRToggleButton.ClickEvent, "OnClick");
    }

    /// <summary>
    /// RoutedEvent for controlling toggle button
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnClick(object sender, RoutedEventArgs e)
    {
      try
      {
        ToggleButton button = sender as ToggleButton;
        if(button == null || !button.IsEnabled)
          return;
        if (GlobalInfo.IsValidJournalingMode())
        {
          // A click is recorded without its resulting checked state, so replay toggles the button
          // and depends on it starting in the same state.
          Record("Click");
        }
      }
      catch (Exception ex)
      {
        JournalWriter.WriteComment(ex.ToString());
      }
    }

    /// <summary>
    /// Inject click event on the selected control
    /// </summary>
    public void Click()
    {
      var button = Get<ToggleButton>();

      // Since the ToggleButton has been clicked, but we will need to release the button state.
      ReflectionUtil.Invoke(button, "AutomationButtonBaseClick");
    }
  }
}
