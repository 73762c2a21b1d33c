using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Automation;
using AddInJournalClient;
using Autodesk.Revit.UI;
using FabricationPartBrowser.Views.Controls;

namespace AddInJournalClient
{
  /// <summary>
  /// Ignore Combo Box special journal handling class
  /// </summary>
  [JournalControl(typeof(IgnoreComboBox))]
  public class WPFIgnoreComboBox : WPFJournalControl
  {
    /// <summary>
    /// Add Event Handlers
    /// </summary>
    public override void AddEventHandlers()
    {
      AddEventHandler(IgnoreComboBox.SelectionChangedEvent, "OnSelectionChanged");
    }

    /// <summary>
    /// Selection Changed Event Handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      try
      {
        IgnoreComboBox fabComboBox = sender as IgnoreComboBox;
        if(fabComboBox == null || !fabComboBox.IsEnabled)
          return;

        // When there is no valid selection index, just ignore it
        if (fabComboBox.SelectedIndex < 0)
          return;

        string automationId = AutomationProperties.GetAutomationId(fabComboBox);
        // The control's Name is used when no automation id is set, so a box can be matched by
        // either one.
        if (String.IsNullOrWhiteSpace(automationId))
        {
          automationId = fabComboBox.Name;
        }

        // Combo boxes identified as "tempcbname" are never journaled.
        if (automationId == "tempcbname")
          return;

        Record("Select", fabComboBox.SelectedIndex);
      }
      catch (Exception ex)
      {
        JournalWriter.WriteComment(ex.ToString());
      }
    }

    /// <summary>
    /// Select an item in combobox
    /// </summary>
    /// <param name="selectedIndexText"></param>
    public void Select(string selectedIndexText)
    {
      int selectedIndex;

      // A journal value that does not parse as an integer is dropped silently instead of throwing
      // during replay.
      if (!int.TryParse(selectedIndexText, out selectedIndex))
        return;

      IgnoreComboBox comboBox = Get<IgnoreComboBox>();
      if (comboBox == null)
        return;

      // The parsed value is applied without a range check, so an index beyond the current item
      // count reaches the control unchanged.
      comboBox.SelectedIndex = selectedIndex;
    }
  }
}
