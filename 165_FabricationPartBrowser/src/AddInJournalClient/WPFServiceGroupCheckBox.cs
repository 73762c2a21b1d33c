/*
 * Records checking and unchecking of checkboxes that sit inside the items of a
 * ServiceGroupComboBox. From the checkbox, it walks up the visual tree to the ComboBoxItem, takes
 * that item's ServicePalette, and finds the combo box that owns the item. The entry is then
 * recorded against the combo box, not the checkbox, as ExclusionCheck or ExclusionUncheck with the
 * palette index and name. WPFServiceGroupComboBox replays those entries by matching the name first
 * and falling back to the index.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Windows.Media;
using AddInJournalClient;
using FabricationPartBrowser;
using FabricationPartBrowser.Views.Controls;
using FabricationPartBrowser.Modules;

namespace AddInJournalClient
{
  /// <summary>
  /// ServiceGroupCheckBox special journal handling class
  /// </summary>
  [JournalControl(typeof(ServiceGroupCheckBox))]
  public class WPFServiceGroupCheckBox : WPFJournalControl
  {
    /// <summary>
    /// Add Event Handlers
    /// </summary>
    public override void AddEventHandlers()
    {
      // Both events are routed CheckBox events, so one class covers both state changes.
      AddEventHandler(CheckBox.CheckedEvent, "OnChecked");
      AddEventHandler(CheckBox.UncheckedEvent, "OnUnchecked");
    }

    /// <summary>
    /// Find UI element
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="childElement"></param>
    /// <returns></returns>
    private static T FindParent<T>(DependencyObject childElement)
        where T : DependencyObject
    {
      // The search starts at the element's parent, so the element itself never matches. It returns
      // the nearest ancestor of type T, or null if the root is reached first.
      T foundElement = null;
      DependencyObject parent = VisualTreeHelper.GetParent(childElement);
      while (parent != null && foundElement == null)
      {
        T parentElement = parent as T;
        if (parentElement != null)
        {
          foundElement = parentElement;
        }
        else
        {
          parent = VisualTreeHelper.GetParent(parent);
        }
      }
      return foundElement;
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
        if(chkBox == null || !chkBox.IsEnabled)
          return;

        // A checkbox that is not inside a combo box item is not journaled.
        ComboBoxItem cbi = FindParent<ComboBoxItem>(chkBox);
        if (cbi == null)
          return;

        ServicePalette service = cbi.DataContext as ServicePalette;
        if (service == null)
          return;

        // This finds the ItemsControl that generated the container, which is required to be a
        // ServiceGroupComboBox.
        ServiceGroupComboBox cb = ItemsControl.ItemsControlFromItemContainer(cbi) as ServiceGroupComboBox;
        if (cb == null)
          return;

        if (GlobalInfo.IsValidJournalingMode())
        {
          // The index is passed as a string. Replay uses it only when the name matches no item or
          // more than one item.
          Record(cb, "ExclusionCheck", service.PaletteIndex.ToString(), service.Name);
        }

      }
      catch (Exception ex)
      {
        JournalWriter.WriteComment(ex.ToString());
      }
    }

    /// <summary>
    /// Unchecked Event Handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnUnchecked(object sender, RoutedEventArgs e)
    {
      try
      {
        CheckBox chkBox = sender as CheckBox;
        if(chkBox == null || !chkBox.IsEnabled)
          return;

        ComboBoxItem cbi = FindParent<ComboBoxItem>(chkBox);
        if (cbi == null)
          return;

        ServicePalette service = cbi.DataContext as ServicePalette;
        if (service == null)
          return;

        ServiceGroupComboBox cb = ItemsControl.ItemsControlFromItemContainer(cbi) as ServiceGroupComboBox;
        if (cb == null)
          return;

        if (GlobalInfo.IsValidJournalingMode())
        {
          // Mirror of the checked case, with the replay setting IsPaletteExcluded to false.
          Record(cb, "ExclusionUncheck", service.PaletteIndex.ToString(), service.Name);
        }
      }
      catch (Exception ex)
      {
        JournalWriter.WriteComment(ex.ToString());
      }
    }
  }
}
