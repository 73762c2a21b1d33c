/*
 * Journals a FabListBox and replays it. The three recording handlers each turn the current
 * selection into a flat payload of index and display-name pairs and write it under an entry name.
 * The replay methods MouseLeftButtonUp and KeyDownEnter read that payload back, restore the
 * selection, and pass the chosen item to FabPartOperation. Recording goes through the inherited
 * Record and JournalWriter, and replay looks up the list box with Get<FabListBox>().
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Revit.DB;
using FabricationPartBrowser;
using FabricationPartBrowser.Modules;
using FabricationPartBrowser.Views.Controls;

namespace AddInJournalClient
{
  /// <summary>
  /// List Box Special Journal Interface
  /// </summary>
  [JournalControl(typeof(FabListBox))]
  public class WPFBrowserListBox : WPFJournalListBox
  {
    /// <summary>
    /// Add Event Handlers
    /// </summary>
    public override void AddEventHandlers()
    {
      // Each string names a public handler method of this class, so renaming a handler means
      // changing its string here as well.
      AddEventHandler(FabListBox.SelectionChangedEvent, "OnSelectionChanged");
      AddEventHandler(FabListBox.MouseLeftButtonUpEvent, "OnMouseLeftButtonUp");
      AddEventHandler(FabListBox.KeyDownEvent, "OnKeyDownEvent");
    }

    /// <summary>
    /// Selection Changed Event Handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnSelectionChanged(object sender, RoutedEventArgs e)
    {
      // Any exception is written into the journal as a comment instead of being rethrown, so a
      // recording failure does not escape the UI event.
      try
      {
        FabListBox fabListItem = sender as FabListBox;
        if (fabListItem == null || !fabListItem.IsEnabled)
          return;

        // A selection change is recorded only while the control has focus and journaling is
        // active.
        if (this.IsControlFocused(true) && GlobalInfo.IsValidJournalingMode())
        {
          // Two slots per selected item. For example, items at positions 3 and 7 named "A" and "B"
          // give [3, "A", 7, "B"].
          object[] inputLines = new object[2 * fabListItem.SelectedItems.Count];
          int i = 0;
          for (int ii = 0; ii < fabListItem.SelectedItems.Count; ii++)
          {
            int index = fabListItem.Items.IndexOf(fabListItem.SelectedItems[ii]);
            string name = fabListItem.SelectedItems[ii].ToString();
            inputLines[i++] = index;
            inputLines[i++] = name;
          }
          // i is 0 only when nothing is selected, so an empty selection writes no entry.
          if (i > 0)
          {
            Record("SelectItems", inputLines);
          }
        }
      }
      catch (Exception ex)
      {
        // Keeps the stack trace in the journal for diagnosis.
        JournalWriter.WriteComment(ex.ToString());
      }
    }

    /// <summary>
    /// Mouse Left Button Up Event Handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnMouseLeftButtonUp(object sender, MouseEventArgs e)
    {
      try
      {
        FabListBox fabListItem = sender as FabListBox;
        if(fabListItem == null || !fabListItem.IsEnabled)
          return;

        // Unlike OnSelectionChanged, this handler does not check focus.
        if (GlobalInfo.IsValidJournalingMode())
        {
          object item = fabListItem.SelectedItem;

          // A click that leaves nothing selected is not recorded.
          if (fabListItem.SelectedItems.Count == 0)
            return;

          object[] inputLines = new object[2 * fabListItem.SelectedItems.Count];
          int i = 0;
          for (int ii = 0; ii < fabListItem.SelectedItems.Count; ii++)
          {
            int index = fabListItem.Items.IndexOf(fabListItem.SelectedItems[ii]);
            string name = fabListItem.SelectedItems[ii].ToString();
            inputLines[i++] = index;
            inputLines[i++] = name;
          }
          if (i > 0)
          {
            // The entry name matches the replay method MouseLeftButtonUp below.
            Record("MouseLeftButtonUp", inputLines);
          }
        }
      }
      catch (Exception ex)
      {
        JournalWriter.WriteComment(ex.ToString());
      }
    }

    /// <summary>
    /// Mouse Left Button Up Handler
    /// </summary>
    /// <param name="items"></param>
    public void MouseLeftButtonUp(params string[] items)
    {
      // Replays a recorded click. Only the first pair is used (for example "3", "A"), and
      // GetSelectedIndex resolves it against the current items.
      FabListBox fabItemListBox = Get<FabListBox>();

      // Replay acts only in single-selection mode. In any other mode the entry is ignored.
      if (fabItemListBox.SelectionMode == SelectionMode.Single)
      {
        if (items.Length > 0)
        {
          // Get a selected index
          int selectedIndex = GetSelectedIndex(fabItemListBox.Items, items[0], items[1]);

          // set selected index
          fabItemListBox.SelectedIndex = selectedIndex;

          // The item is read back after the index is set, so it reflects what GetSelectedIndex
          // resolved. A null result means the item is not a ServiceButtonBase, and nothing is
          // dispatched.
          ServiceButtonBase selectedListItem = fabItemListBox.SelectedItem as ServiceButtonBase;

          if (selectedListItem != null)
          {
            // Service buttons are dispatched on their own data. Item-file buttons also need the
            // current service's id.
            if (selectedListItem is FabricationPartBrowser.Modules.ServiceButton)
            {
              ServiceButton serviceButton = selectedListItem as ServiceButton;
              FabPartOperation.OnButtonCodeMouseLeftButtonUp(serviceButton.fabServiceButton);
            }
            else if (selectedListItem is ItemFileServiceButton)
            {
              ItemFileServiceButton itemFileButton = selectedListItem as ItemFileServiceButton;
              // If the browser control or its current service is unavailable, the item-file action
              // is skipped without any message.
              if (FabricationPartBrowser.FabPartUtility.FabUserControl != null)
              {
                FabricationService service = FabricationPartBrowser.FabPartUtility.FabUserControl.GetCurrentService();
                if (service != null)
                {
                  FabPartOperation.OnItemFileLeftButtonUp(service.ServiceId, itemFileButton.m_itemFile);
                }
              }
            }
          }
        }
        else
        {
          // An empty payload clears the selection, matching a recording made with nothing
          // selected.
          fabItemListBox.SelectedIndex = -1;
        }
      }
    }

    /// <summary>
    /// Event handling for key down event
    /// </summary>
    public void OnKeyDownEvent(object sender, KeyEventArgs e)
    {
      try
      {
        FabListBox fabListItem = sender as FabListBox;
        if(fabListItem == null || !fabListItem.IsEnabled)
          return;

        // Other keys are ignored.
        if (e.Key == System.Windows.Input.Key.Enter)    // event handling only when enter key is pressed
        {
          object[] inputLines = new object[2 * fabListItem.SelectedItems.Count];
          int i = 0;

          for (int ii = 0; ii < fabListItem.SelectedItems.Count; ii++)
          {
            int index = fabListItem.Items.IndexOf(fabListItem.SelectedItems[ii]);
            string name = fabListItem.SelectedItems[ii].ToString();
            inputLines[i++] = index;
            inputLines[i++] = name;
          }
   
          // Here the journaling-mode check comes after the payload is built, but the result is the
          // same: no entry for an empty selection or when journaling is off.
          if ( (i > 0) && GlobalInfo.IsValidJournalingMode() )
          {
            Record("KeyDownEnter", inputLines);
          }
        }
      }
      catch (Exception ex)
      {
        JournalWriter.WriteComment(ex.ToString());
      }
    }

    /// <summary>
    /// Key Down Enter Handler
    /// </summary>
    /// <param name="items"></param>
    public void KeyDownEnter(params string[] items)
    {
      // Mirrors MouseLeftButtonUp, except that it calls the Enter-key operations on
      // FabPartOperation.
      FabListBox fabItemListBox = Get<FabListBox>();

      if (fabItemListBox.SelectionMode == SelectionMode.Single)    // event handling only when single selection mode
      {
        if (items.Length > 0)
        {
          // Get a selected index
          int selectedIndex = GetSelectedIndex(fabItemListBox.Items, items[0], items[1]);

          // set selected index
          fabItemListBox.SelectedIndex = selectedIndex;

          ServiceButtonBase selectedListItem = fabItemListBox.SelectedItem as ServiceButtonBase;

          if (selectedListItem != null)
          {
            if (selectedListItem is FabricationPartBrowser.Modules.ServiceButton)
            {
              ServiceButton serviceButton = selectedListItem as ServiceButton;
              FabPartOperation.OnButtonCodeEnterKeyDown(serviceButton.fabServiceButton );
            }
            else if (selectedListItem is ItemFileServiceButton)
            {
              ItemFileServiceButton itemFileButton = selectedListItem as ItemFileServiceButton;
              if (FabricationPartBrowser.FabPartUtility.FabUserControl != null)
              {
                FabricationService service = FabricationPartBrowser.FabPartUtility.FabUserControl.GetCurrentService();
                if (service != null)
                {
                  FabPartOperation.OnItemFileEnterKeyDown(service.ServiceId, itemFileButton.m_itemFile);
                }
              }
            }
          }
        }
        else
        {
          // An empty payload clears the selection.
          fabItemListBox.SelectedIndex = -1;
        }
      }
    }
  }
}
