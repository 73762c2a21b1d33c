using System;
using System.Windows;
using System.Windows.Controls;
using AddInJournalClient;
using FabricationPartBrowser;
using FabricationPartBrowser.Views.Controls;
using FabricationPartBrowser.Modules;

namespace AddInJournalClient
{
  /// <summary>
  /// Special journal handling for ServiceGroupComboBox
  /// </summary>
  [JournalControl(typeof(ServiceGroupComboBox))]
  public class WPFServiceGroupComboBox : WPFJournalControl
  {
    /// <summary>
    /// Add Event Handlers
    /// </summary>
    public override void AddEventHandlers()
    {
      AddEventHandler(ServiceGroupComboBox.SelectionChangedEvent, "OnSelectionChanged");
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
        ServiceGroupComboBox fabComboBox = sender as ServiceGroupComboBox;
        if(fabComboBox == null || !fabComboBox.IsEnabled)
          return;

        // When there is no valid selection index, just ignore it
        if (fabComboBox.SelectedIndex < 0)
          return;

        if (GlobalInfo.IsValidJournalingMode())
        {
          // The display value is recorded after the index so replay can match by name first.
          Record("Select", fabComboBox.SelectedIndex, fabComboBox.SelectedValue);
        }
      }
      catch (Exception ex)
      {
        JournalWriter.WriteComment(ex.ToString());
      }
    }

    /// <summary>
    /// Locate a palette whose index and name matches to the parameters
    /// </summary>
    /// <param name="paletteIndex"></param>
    /// <param name="paletteName"></param>
    /// <returns></returns>
    public int LocatePalette(string paletteIndex, string paletteName)
    {
      // -1 means that no item is found. 
      int closestIndex = -1;

      ServiceGroupComboBox comboBox = Get<ServiceGroupComboBox>();

      // loop over all items in combobox
      for (int i = 0; i < comboBox.Items.Count; i++)
      {
        object item = comboBox.Items[i];
        // Items are matched by their ToString text, so two palettes with the same text count as a
        // duplicate.
        if (paletteName == item.ToString())        // found item name in combo box
        {
          if (closestIndex < 0)
          {
            closestIndex = i;
          }
          else
          {
            // return -1 if more than one item contains the palette name
            closestIndex = -1;
            // A duplicate name makes the name ambiguous, and the recorded index is used instead.
            break;
          }
        }
      }

      // if palette cannot be located by its name, use the index instead
      if (closestIndex < 0)
      {
        // This throws when the index text is not an integer, and the parsed number is not checked
        // against Items.Count; for example, "7" in a five-item box goes on to fail at Items[7] in
        // the callers.
        closestIndex = Int32.Parse(paletteIndex);
      }

      return closestIndex;
    }

    /// <summary>
    /// Check the IsPaletteExcluded boolean and set to true
    /// </summary>
    /// <param name="paletteIndex"></param>
    /// <param name="paletteName"></param>
    /// <returns></returns>
    public void ExclusionCheck(string paletteIndex, string paletteName)
    {
      ServiceGroupComboBox comboBox = Get<ServiceGroupComboBox>();
      if (comboBox == null)
        return;

      int closestIndex = LocatePalette(paletteIndex, paletteName);

      if (closestIndex >= 0)
      {
        ServicePalette service = comboBox.Items[closestIndex] as ServicePalette;
        if (service != null)
        {
          // Setting IsPaletteExcluded on the data item, not on the check box, lets data binding
          // update the check box in the template.
          service.IsPaletteExcluded = true;
        }
      }
    }

    /// <summary>
    /// Check the IsPaletteExcluded boolean and set to false
    /// </summary>
    /// <param name="paletteIndex"></param>
    /// <param name="paletteName"></param>
    /// <returns></returns>
    public void ExclusionUncheck(string paletteIndex, string paletteName)
    {
      ServiceGroupComboBox comboBox = Get<ServiceGroupComboBox>();
      if (comboBox == null)
        return;

      int closestIndex = LocatePalette(paletteIndex, paletteName);

      if (closestIndex >= 0)
      {
        ServicePalette service = comboBox.Items[closestIndex] as ServicePalette;
        if (service != null)
        {
          service.IsPaletteExcluded = false;
        }
      }
    }

    /// <summary>
    /// Select the combo box item
    /// </summary>
    /// <param name="selectedIndex"></param>
    /// <param name="selectedString"></param>
    /// <returns></returns>
    public void Select(string selectedIndex, string selectedString)
    {
      ServiceGroupComboBox comboBox = Get<ServiceGroupComboBox>();
      if (comboBox == null)
        return;

      int closestIndex = LocatePalette(selectedIndex, selectedString);

      if (closestIndex >= 0)
      {
        // A negative result leaves the current selection unchanged instead of clearing it.
        comboBox.SelectedIndex = closestIndex;
      }
    }
  }
}
