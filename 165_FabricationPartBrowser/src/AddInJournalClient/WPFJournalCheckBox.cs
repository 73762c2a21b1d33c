using System;
using System.Windows;
using System.Windows.Controls;
using AddInJournalClient;
using FabricationPartBrowser;
using FabricationPartBrowser.Views.Controls;

namespace AddInJournalClient
{
  /// <summary>
  /// JournalCheckBox special journal handling class
  /// </summary>
  [JournalControl(typeof(JournalCheckBox))]
  public class WPFJournalCheckBox : WPFJournalControl
  {
    /// <summary>
    /// Add Event Handlers
    /// </summary>
    public override void AddEventHandlers()
    {
      AddEventHandler(CheckBox.CheckedEvent, "OnChecked");
      AddEventHandler(CheckBox.UncheckedEvent, "OnUnchecked");
    }

    /// <summary>
    /// Checked Event Handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnChecked(object sender, RoutedEventArgs e)
    {
      try
      {
        CheckBox chkBox = sender as CheckBox;
        // Changes on a disabled box are not recorded, so replay never tries to drive a control the
        // user could not reach.
        if(chkBox == null || !chkBox.IsEnabled)
          return;
        if (GlobalInfo.IsValidJournalingMode())
        {
          // "Check" and "Uncheck" name the replay methods below, which set IsChecked directly.
          Record("Check");
        }
      }
      catch (Exception ex)
      {
        JournalWriter.WriteComment(ex.ToString());
      }
    }

    /// <summary>
    /// UnChecked Event Handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnUnchecked(object sender, RoutedEventArgs e)
    {
      try
      {
        CheckBox chkBox = sender as CheckBox;
        if (chkBox == null || !chkBox.IsEnabled)
          return;
        if (GlobalInfo.IsValidJournalingMode())
        {
          Record("Uncheck");
        }
      }
      catch (Exception ex)
      {
        JournalWriter.WriteComment(ex.ToString());
      }
    }

    /// <summary>
    /// Check the journalcheckbox
    /// </summary>
    public void Check()
    {
      // Setting IsChecked raises Checked again during replay, and recording it a second time
      // depends on whether IsValidJournalingMode is true while replaying.
      Get<JournalCheckBox>().IsChecked = true;
    }

    /// <summary>
    /// Uncheck the journalcheckbox
    /// </summary>
    public void Uncheck()
    {
      Get<JournalCheckBox>().IsChecked = false;
    }
  }
}
