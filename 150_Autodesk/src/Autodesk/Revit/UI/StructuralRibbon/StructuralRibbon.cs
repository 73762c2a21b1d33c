/*
 * Builds Revit ribbon content from a tree of plain descriptor objects, where each level is a List
 * of the next: tabs hold panels, panels hold items, and items hold child items.
 * StructuralRibbonTabs.Create walks the tabs. Each tab finds or creates the matching Revit tab and
 * panel and stores it on the panel descriptor. Each top-level item then creates its Revit control,
 * and nested items are added into pulldown buttons or combo boxes. With the Group flag set, items
 * whose names share a prefix before '.' or ':' become stacked items or radio button groups; a
 * static list ensures each group is built only once. Every level is sorted by Order with
 * OrderFlagsTools.Compare before creation, and the lookup methods let callers find items or panels
 * by name and toggle Enabled afterwards.
 */
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System;
using System.Windows.Media;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Exceptions;
using System.Diagnostics;


namespace Autodesk.Revit.UI.StructuralRibbon
{
  /// <summary>
  /// Descriptor for one ribbon control; its own list entries are child controls, such as pulldown
  /// members or combo box members. The Revit control it produces is kept in item once Create has
  /// run, and IsEnabled defaults to true.
  /// </summary>
  public class StructuralRibbonItem : List<StructuralRibbonItem>
  {
    /// <summary>
    /// Revit control built for this descriptor, or the shared RadioButtonGroup for a radio group
    /// member; null until creation.
    /// </summary>
    private RibbonItem item = null;
    private ImageSource image = null;
    private ImageSource largeImage = null;

    public StructuralRibbonItem() : base()
    {
      IsEnabled = true;
    }

    public bool IsSeparator { get; set; }
    public long Order { get; set; }
    public string Text { get; set; }
    public string Name { get; set; }
    public string AssemblyName { get; set; }
    public string ClassName { get; set; }
    public string ToolTipDescription { get; set; }
    public string ToolTip { get; set; }
    public bool IsEnabled { get; set; }
    /// <summary>
    /// Setting the image after creation also pushes it to the live control through a non-public
    /// getRibbonButton method found by reflection on the Revit item's runtime type. Before
    /// creation, or when that method is absent, only the stored value changes, and CreateItemData
    /// applies it later.
    /// </summary>
    public ImageSource Image 
    {
      set
      {
        image = value;
        if (item != null)
        {
          MethodInfo getRibbonButton = item.GetType().GetMethod("getRibbonButton", BindingFlags.NonPublic | BindingFlags.Instance);
          if (getRibbonButton != null)
          {
            var ribbonButton = getRibbonButton.Invoke(item, null);
            ((dynamic)ribbonButton).Image = image;
          }
        }
      }
      get
      {
        return image;
      }
    }
    /// <summary>
    /// Same as Image, for the large icon.
    /// </summary>
    public ImageSource LargeImage 
    {
      set
      {
        largeImage = value;
        if (item != null)
        {
          MethodInfo getRibbonButton = item.GetType().GetMethod("getRibbonButton", BindingFlags.NonPublic | BindingFlags.Instance);
          if (getRibbonButton != null)
          {
            var ribbonButton = getRibbonButton.Invoke(item, null);
            ((dynamic)ribbonButton).LargeImage = largeImage;
          }
        }
      }
      get
      {
        return largeImage;
      }
    }
    public ImageSource ToolTipImage { get; set; }
    public ContextualHelpType HelpType { get; set; }
    public string HelpPath { get; set; }
    public string KeyTip { get; set; }

    /// <summary>
    /// Returns the text before the first separator when the Group flag is set and the name contains
    /// the separator, otherwise null. The flag is taken from this instance's Order, while the name
    /// comes from the argument. Example: with Group set, "Loads.Point" gives "Loads", and "Loads"
    /// alone gives null.
    /// </summary>
    private string GetGroup(StructuralRibbonItem item, char separator = '.')
    {
      var flags = OrderFlagsTools.GetFlags(Order);
      if (flags.HasFlag(OrderFlags.Group) && !String.IsNullOrEmpty(item.Name))
      {
        var names = item.Name.Split(separator);
        if (names.Length > 1)
        {
          return names[0];
        }
      }
      return null;
    }

    /// <summary>
    /// Static, so group names are remembered across every panel and tab for the lifetime of the
    /// process; a listed name is never built again, even on a later Create call.
    /// </summary>
    private static List<string> groups = new List<string>();

    /// <summary>
    /// Creates the Revit control for this top-level item in panel, using strPanel (the descriptor
    /// panel it belongs to) to find the other members of its group. Any exception is written to
    /// Trace with only its message, and the caller moves on to the next item.
    /// </summary>
    internal void Create(RibbonPanel panel, StructuralRibbonPanel strPanel)
    {
      try
      {
        // The '.' form is tried first; ':' is used only when the name has no '.' prefix.
        var group = GetGroup(this);
        if (group == null)
        {
          group = GetGroup(this, ':');
        }
        if (group != null)
        {
          // The first group member reached builds the whole group, so later members return here.
          if (groups.Contains(group))
          {
            return;
          }
          groups.Add(group);
          var list = new List<StructuralRibbonItem>(strPanel.Where(ri => GetGroup(ri) == group));
          // Revit stacks only two or three items, so a '.' group of either size becomes a stack.
          // Example: "Loads.Point" and "Loads.Line" give a two-item stack, and each returned Revit
          // item is matched back to its descriptor by position.
          if (list.Count == 2)
          {
            var i = 0;
            foreach (var revitItem in panel.AddStackedItems(list[0].CreateItemData(), list[1].CreateItemData()))
            {
              list[i].item = revitItem;
              ++i;
            }
            list[0].FinalizeRibbonItem();
            list[1].FinalizeRibbonItem();
          }
          else if (list.Count == 3)
          {
            var i = 0;
            foreach (var revitItem in panel.AddStackedItems(list[0].CreateItemData(), list[1].CreateItemData(), list[2].CreateItemData()))
            {
              list[i].item = revitItem;
              ++i;
            }
            list[0].FinalizeRibbonItem();
            list[1].FinalizeRibbonItem();
            list[2].FinalizeRibbonItem();
          }
          else
          {
            // Otherwise the members are gathered again by ':' prefix, and more than one forms a
            // radio button group named after the prefix. Example: "Mode:A", "Mode:B", "Mode:C" and
            // "Mode:D" give a four-button group.
            list = new List<StructuralRibbonItem>(strPanel.Where(ri => GetGroup(ri, ':') == group));
            if (list.Count > 1)
            {
              var i = 0;
              var rbgd = new RadioButtonGroupData(group);
              var rbg = (RadioButtonGroup)panel.AddItem(rbgd);
              foreach (var ri in list)
              {
                // item must point at the group before CreateItemData runs, because that is what
                // makes CreateItemData return ToggleButtonData instead of PushButtonData.
                list[i].item = rbg;
                rbg.AddItem(list[i].CreateItemData() as ToggleButtonData);
                list[i].CreateItemData();
                ++i;
              }
              // Finalizing waits until every toggle button is in the group, since
              // FinalizeRibbonItem looks buttons up by name inside it.
              for (var j = 0; j < i; j++)
              {
                list[j].FinalizeRibbonItem();
              }
            }
            else
            {
              // With one or no ':' member, the item falls through and is added on its own.
              group = null;
            }
          }
        }
        if (group == null)
        {
          Predicate<StructuralRibbonItem> FindSeparator = (item) => { return item.IsSeparator; };

          if (IsSeparator)
          {
            // Separators at the very start or end of the panel are skipped. A separator is added
            // only while the Revit panel holds fewer items than the descriptor panel's
            // non-separator count. Example: five entries with one separator give a count of four,
            // so once four items exist, as on a rerun, no separator is added.
            if (strPanel.IndexOf(this) > 0 && strPanel.IndexOf(this) < strPanel.Count - 1)
            {
              var separatorCount = strPanel.FindAll(FindSeparator).Count;
              if (panel.GetItems().Count < strPanel.Count - separatorCount)
              {
                panel.AddSeparator();
              }
            }
          }
          else
          {
            // An item already on the panel with the same name is reused rather than added again,
            // so running Create twice leaves one control; only newly added items are finalized.
            this.item = panel.GetItems().FirstOrDefault(i => i.Name == this.Name);
            if (this.item == null)
            {
              this.item = panel.AddItem(CreateItemData());
              FinalizeRibbonItem();
            }
          }
        }
        // Children are sorted by Order and added under this item's Revit control, which is a
        // pulldown or combo box when children exist.
        Sort((i1, i2) => OrderFlagsTools.Compare(i1.Order, i2.Order));
        foreach (var item in this)
        {
          item.Create(this.item);
        }
      }
      catch(Exception ex)
      {
        System.Diagnostics.Trace.WriteLine(ex.Message);
      }
    }

    /// <summary>
    /// Chooses the Revit data type. An item with children, or without both AssemblyName and
    /// ClassName, becomes a combo box when it has neither Text nor LargeImage, and a pulldown
    /// button otherwise. A command item becomes a toggle button when item is already a
    /// RadioButtonGroup, and a push button otherwise. Tooltip text, description and image are
    /// copied onto whichever type was chosen.
    /// </summary>
    private RibbonItemData CreateItemData()
    {
      RibbonItemData data = null;
      if ((Count > 0) || String.IsNullOrEmpty(AssemblyName) || String.IsNullOrEmpty(ClassName))
      {
        if ((Text == null) && (LargeImage == null))
        {
          data = new ComboBoxData(Name);
          if (Image != null)
          {
            ((ComboBoxData)data).Image = Image;
          }
        }
        else
        {
          data = new PulldownButtonData(Name, Text);
          if (Image != null)
          {
            ((ButtonData)(PulldownButtonData)data).Image = Image;
          }
          if (LargeImage != null)
          {
            ((ButtonData)(PulldownButtonData)data).LargeImage = LargeImage;
          }
        }
      }
      else
      {
        var radio = item as RadioButtonGroup;
        if (radio != null)
        {
          data = new ToggleButtonData(Name, Text, AssemblyName, ClassName);
          if (Image != null)
          {
              ((ButtonData)(ToggleButtonData)data).Image = Image;
          }
          if (LargeImage != null)
          {
              ((ButtonData)(ToggleButtonData)data).LargeImage = LargeImage;
          }
        }
        else
        {
          data = new PushButtonData(Name, Text, AssemblyName, ClassName);
          if (Image != null)
          {
              ((ButtonData)(PushButtonData)data).Image = Image;
          }
          if (LargeImage != null)
          {
              ((ButtonData)(PushButtonData)data).LargeImage = LargeImage;
          }
        }
      }
      if (!String.IsNullOrEmpty(ToolTipDescription))
      {
        data.LongDescription = ToolTipDescription;
      }
      if (!String.IsNullOrEmpty(ToolTip))
      {
        data.ToolTip = ToolTip;
      }
      if (ToolTipImage != null)
      {
        data.ToolTipImage = ToolTipImage;
      }
      return data;
    }

    #region Finalize

    /// <summary>
    /// Applies settings that need a created control, so item must already be set; help is attached
    /// only when HelpPath is non-empty.
    /// </summary>
    private void FinalizeRibbonItem()
    {
      if (!String.IsNullOrEmpty(HelpPath))
      {
        var ch = new ContextualHelp(HelpType, HelpPath);
        item.SetContextualHelp(ch);
      }
      // Enabled is applied whether or not a help path is present.
      item.Enabled = IsEnabled;
      // Push buttons get the key tip and display flags directly.
      if (item is PushButton)
      {
        FinalizeButton(item as PushButton);
      }
      // In a radio group, item is the shared group, so only the toggle button with this
      // descriptor's Name is finalized.
      if (item is RadioButtonGroup)
      {
        var buttons = new List<ToggleButton>(((RadioButtonGroup)item).GetItems());
        foreach (var button in buttons.Where(b => b.Name == Name))
        {
          FinalizeButton(button);
        }
      }
      // A combo box gets one member per child descriptor, copying name, text, image and tooltip
      // values.
      if (item is ComboBox)
      {
        foreach (var cbitem in this)
        {
          var data = new ComboBoxMemberData(cbitem.Name, cbitem.Text);
          var comboBoxMember = ((ComboBox)item).AddItem(data);
          if (cbitem.Image != null)
          {
            comboBoxMember.Image = cbitem.Image;
          }
          if (!String.IsNullOrEmpty(cbitem.ToolTipDescription))
          {
            comboBoxMember.LongDescription = cbitem.ToolTipDescription;
          }
          if (!String.IsNullOrEmpty(cbitem.ToolTip))
          {
            comboBoxMember.ToolTip = cbitem.ToolTip;
          }
          if (cbitem.ToolTipImage != null)
          {
            comboBoxMember.ToolTipImage = cbitem.ToolTipImage;
          }
        }
      }
    }

    /// <summary>
    /// Sets KeyTip, and sets ShowText and ShowToolTipOnDisabled from the NoText and NoToolTip flags
    /// in Order, on the underlying button reached through the non-public getRibbonButton method.
    /// Any exception is swallowed, so these settings may quietly not apply.
    /// </summary>
    private void FinalizeButton(RibbonButton ribbonButton)
    {
      try
      {
        if (KeyTip != null)
        {
          MethodInfo getRibbonButton = ribbonButton.GetType().GetMethod("getRibbonButton", BindingFlags.NonPublic | BindingFlags.Instance);
          if (getRibbonButton != null)
          {
              var button = getRibbonButton.Invoke(ribbonButton, null);
              ((dynamic)button).KeyTip = KeyTip;
          }
        }

        var flags = OrderFlagsTools.GetFlags(Order);
        if (flags.HasFlag(OrderFlags.NoText) || flags.HasFlag(OrderFlags.NoToolTip))
        {
          MethodInfo getRibbonButton = ribbonButton.GetType().GetMethod("getRibbonButton", BindingFlags.NonPublic | BindingFlags.Instance);
          if (getRibbonButton != null)
          {
            var button = getRibbonButton.Invoke(ribbonButton, null);
            if (flags.HasFlag(OrderFlags.NoText))
            {
                ((dynamic)button).ShowText = false;
            }
            if (flags.HasFlag(OrderFlags.NoToolTip))
            {
                ((dynamic)button).ShowToolTipOnDisabled = false;
            }
          }
        }
      }
      catch
      {}
    }
    #endregion

    /// <summary>
    /// Adds this child into its parent's Revit control when the parent is a pulldown button or
    /// combo box; for other parent types nothing happens. An existing child with the same name is
    /// reused, a separator is added only when no named match exists, and grandchildren are created
    /// recursively under this child's control.
    /// </summary>
    internal void Create(RibbonItem ritem)
    {
      if (ritem is PulldownButton)
      {
        var ritems = (ritem as PulldownButton);
        item = ritems.GetItems().FirstOrDefault(i => i.Name == this.Name);
        if (item == null)
        {
          if (IsSeparator)
          {
            ritems.AddSeparator();
          }
          else
          {
            item = ritems.AddPushButton(CreateItemData() as PushButtonData);
            FinalizeRibbonItem();
          }
        }
        foreach (var item in this)
        {
          item.Create(this.item);
        }
      }
      if (ritem is ComboBox)
      {
        var ritems = (ritem as ComboBox);
        item = ritems.GetItems().FirstOrDefault(i => i.Name == this.Name);
        if (item == null)
        {
          if (IsSeparator)
          {
            ritems.AddSeparator();
          }
          else
          {
            item = ritems.AddItem(CreateItemData() as ComboBoxMemberData);
            FinalizeRibbonItem();
          }
        }
        foreach (var item in this)
        {
          item.Create(this.item);
        }
      }
    }

    /// <summary>
    /// The created Revit control; null before Create has run and for separators.
    /// </summary>
    public RibbonItem RevitItem 
    {
      get
      {
        return item;
      }
      internal set
      {
        item = value;
      }
    }
  }

  /// <summary>
  /// Descriptor for one ribbon panel whose entries are its top-level items.
  /// </summary>
  public class StructuralRibbonPanel : List<StructuralRibbonItem>
  {
    private RibbonPanel panel = null;

    public long Order { get; set; }
    public string Name { get; set; }
    public string Title { get; set; }
    public bool IsVisible { get; set; }

    /// <summary>
    /// RevitPanel must be set first, which StructuralRibbonTab.Create does; with no panel this
    /// returns without creating anything. Items are sorted by Order before creation, so separator
    /// positions and grouping follow that order.
    /// </summary>
    internal void Create(UIApplication application)
    {
      if (panel == null)
      {
        return;
      }
      Sort((i1, i2) => OrderFlagsTools.Compare(i1.Order, i2.Order));
      foreach (var item in this)
      {
        item.Create(panel, this);
      }
    }

    public RibbonPanel RevitPanel 
    {
      get
      {
        return panel;
      }
      internal set
      {
        panel = value;
      }
    }
  }

  /// <summary>
  /// Descriptor for one ribbon tab holding its panels.
  /// </summary>
  public class StructuralRibbonTab : List<StructuralRibbonPanel>
  {
    public string Name { get; set; }
    public string Title { get; set; }

    /// <summary>
    /// The names "addins" and "analyze", in any letter case, select Revit's built-in Add-Ins and
    /// Analyze tabs; any other name is a custom tab. In each case an existing panel with the same
    /// name is reused, and otherwise a new one is created and titled.
    /// </summary>
    internal void Create(UIApplication application)
    {
      Sort((p1, p2) => OrderFlagsTools.Compare(p1.Order, p2.Order));
      foreach (var panel in this)
      {
        if (Name.ToLower() == "addins")
        {
          panel.RevitPanel = application.GetRibbonPanels(Tab.AddIns).Find(p => p.Name == panel.Name);
          if(panel.RevitPanel == null)
          {
            panel.RevitPanel = application.CreateRibbonPanel(Tab.AddIns, panel.Name);
            panel.RevitPanel.Title = panel.Title;
          }
        }
        else if (Name.ToLower() == "analyze")
        {
          panel.RevitPanel = application.GetRibbonPanels(Tab.Analyze).Find(p => p.Name == panel.Name);
          if (panel.RevitPanel == null)
          {
            panel.RevitPanel = application.CreateRibbonPanel(Tab.Analyze, panel.Name);
            panel.RevitPanel.Title = panel.Title;
          }
        }
        else
        {
          try
          {
            // An exception here, for example when the tab already exists, is ignored so the panel
            // lookup still runs.
            application.CreateRibbonTab(Name);
          }
          catch
          {}
          panel.RevitPanel = application.GetRibbonPanels(Name).Find(p => p.Name == panel.Name);
          if (panel.RevitPanel == null)
          {
            panel.RevitPanel = application.CreateRibbonPanel(Name, panel.Name);
            panel.RevitPanel.Title = panel.Title;
          }
          else
          {
            // IsVisible is applied only to a panel that already existed in a custom tab; newly
            // created panels keep Revit's default.
            panel.RevitPanel.Visible = panel.IsVisible;
          }
        }
        panel.Create(application);
      }
    }
  }

  /// <summary>
  /// Root of the descriptor tree; Create builds every tab in list order, and the other methods
  /// search the tree by name.
  /// </summary>
  public class StructuralRibbonTabs : List<StructuralRibbonTab>
  {
    internal void Create(UIApplication application)
    {
      foreach (var tab in this)
      {
        tab.Create(application);
      }
    }

    public void EnableButton(string name, bool enable)
    {
      var item = FindItem(name);
      if(item != null)
      {
        // The stored flag is updated even before the Revit item exists, and FinalizeRibbonItem
        // applies it when the item is created.
        item.IsEnabled = enable;
        if (item.RevitItem != null)
        {
          item.RevitItem.Enabled = enable;
        }
      }
    }

    /// <summary>
    /// Searches depth-first through every tab, panel and item in list order and returns the first
    /// descriptor whose Name matches exactly, or null.
    /// </summary>
    public StructuralRibbonItem FindItem(string name)
    {
      foreach (var tab in this)
      {
        foreach (var panel in tab)
        {
          foreach (var root in panel)
          {
            var item = FindItem(name, root);
            if (item != null)
            {
              return item;
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Pre-order: the root is checked before its children, and the first match down the earliest
    /// branch wins.
    /// </summary>
    public StructuralRibbonItem FindItem(string name, StructuralRibbonItem root)
    {
      if (root == null)
      {
        return null;
      }
      if (root.Name == name)
      {
        return root;
      }
      StructuralRibbonItem item = null;
      foreach (var child in root)
      {
        item = FindItem(name, child);
        if (item != null)
        {
          return item;
        }
      }
      return null;
    }

    public StructuralRibbonPanel FindPanel(string name)
    {
      foreach (var tab in this)
      {
        foreach (var panel in tab)
        {
          if (panel.Name == name)
          {
            return panel;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Both names are compared exactly and case-sensitively, unlike the case-insensitive built-in
    /// tab check in StructuralRibbonTab.Create.
    /// </summary>
    public StructuralRibbonPanel FindPanel(string tabName, string panelName)
    {
      foreach (var tab in this)
      {
        if (tab.Name == tabName)
        {
          foreach (var panel in tab)
          {
            if (panel.Name == panelName)
            {
              return panel;
            }
          }
        }
      }
      return null;
    }
  }

  /// <summary>
  /// Bit values that can be combined; they are read out of an item's Order through
  /// OrderFlagsTools.GetFlags.
  /// </summary>
  [Flags]
  public enum OrderFlags
  {
    NoText = 1,
    Group = 2,
    NoToolTip = 4
  }
}
