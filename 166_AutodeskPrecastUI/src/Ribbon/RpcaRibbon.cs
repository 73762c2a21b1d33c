namespace Autodesk.Precast.UI.Ribbon
{
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;

  /// <summary>
  /// RPCA ribbon.
  /// </summary>
  public class RpcaRibbon
  {
    /// <summary>
    /// The name of the RPCA tab in the ribbon.
    /// </summary>
    private const string concreteTab = "concrete";

    /// <summary>
    /// the instance.
    /// </summary>
    private static RpcaRibbon _theInstance;

    /// <summary>
    /// List of panels.
    /// </summary>
    private List<RpcaPanel> _thePanels = new List<RpcaPanel>();

    /// <summary>
    /// Prevents a default instance of the <see cref="RpcaRibbon" /> class from being created.
    /// </summary>
    private RpcaRibbon()
    {
      // Each event gets an empty handler so the Invoke calls below never meet a null delegate.
      this.TabDeactivated += new System.EventHandler(dummyEvent);
      this.TabActivated += new System.EventHandler(dummyEvent);
      this.TabPropertyChanged += new PropertyChangedEventHandler(dummyEvent);
      this.ThemeChanged += new PropertyChangedEventHandler(dummyEvent);
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    public static RpcaRibbon Instance
    {
      get
      {
        if (_theInstance == null)
        {
          _theInstance = new RpcaRibbon();
        }

        // Every access makes sure init has run, so the theme subscription exists before the
        // instance is used.
        if (!_theInstance.Initialized)
        {
          _theInstance.init();
        }

        return _theInstance;
      }
    }

    /// <summary>
    /// Gets a value indicating whether it is initialized or not.
    /// </summary>
    public bool Initialized { get; private set; }

    /// <summary>
    /// Gets the Id.
    /// </summary>
    public string Id
    {
      get
      {
        return concreteTab;
      }
    }

    public event PropertyChangedEventHandler TabPropertyChanged;
    public event System.EventHandler TabActivated;
    public event System.EventHandler TabDeactivated;
    public event PropertyChangedEventHandler ThemeChanged;

    /// <summary>
    /// Initalize the RPCA panel.
    /// </summary>
    public void init()
    {
      if (this.Initialized)
      {
        return;
      }

      // Set before subscribing so repeated calls never attach the theme handler twice.
      this.Initialized = true;
      UIFramework.ApplicationTheme.CurrentTheme.PropertyChanged += new PropertyChangedEventHandler(this.onThemeChanged);
    }

    /// <summary>
    /// Adds a panel.
    /// </summary>
    /// <param name="panel">Panel to add.</param>
    public void addPanel(RpcaPanel panel)
    {
      this._thePanels.Add(panel);

      // Tab ids are compared case-insensitively; with no concrete tab, the panel is only recorded
      // and shown later.
      var theTab = UIFramework.RevitRibbonControl.RibbonControl.Tabs.FirstOrDefault(tab => tab.Id.ToLower() == concreteTab.ToLower());

      if (theTab != null)
      {
        // All other own panels are taken out first so they can be reinserted in list order without
        // duplicates.
        foreach (RpcaPanel rpcaPanel in _thePanels.Where(p => p != panel).ToList())
        {
          if (theTab.Panels.Contains(rpcaPanel))
          {
            theTab.Panels.Remove(rpcaPanel);
          }
        }

        // The work-plane panel is found by an id containing "workplane", case-insensitive; without
        // one, panels go at the end of the tab.
        var workPlanePanel = theTab.Panels.FirstOrDefault(p => p.Source != null && p.Source.Id != null && p.Source.Id.ToLower().Contains("workplane"));

        int insertIndex;

        if (workPlanePanel != null)
        {
          insertIndex = theTab.Panels.IndexOf(workPlanePanel);
        }
        else
        {
          insertIndex = theTab.Panels.Count;
        }

        // Panels are inserted as one contiguous block in the order they were added; e.g. with the
        // work-plane panel at index 4, three panels land at 4, 5 and 6, pushing it to 7.
        for (int i = 0; i < _thePanels.Count; i++)
        {
          theTab.Panels.Insert(insertIndex + i, _thePanels[i]);
        }
      }
    }

    /// <summary>
    /// Removes a panel.
    /// </summary>
    /// <param name="panel">Panel to remove.</param>
    /// <returns>index of removed panel.</returns>
    public int removePanel(RpcaPanel panel)
    {
      this._thePanels.Remove(panel);

      var theTab = UIFramework.RevitRibbonControl.RibbonControl.Tabs.FirstOrDefault(tab => tab.Id.ToLower() == concreteTab.ToLower());
      if (theTab != null)
      {
        // Returns the tab position the panel held, or -1 if it was not on the tab or the tab is
        // missing.
        var index = theTab.Panels.IndexOf(panel);
        theTab.Panels.Remove(panel);
        return index;
      }

      return -1;
    }

    /// <summary>
    /// Removes a panel by Id.
    /// </summary>
    /// <param name="panelId">Id of panel to remove.</param>
    /// <returns>index of removed panel.</returns>
    public int removePanel(string panelId)
    {
      var panel = this.findPanel(panelId);
      int curIndex = -1;

      if (panel != null)
      {
        curIndex = this.removePanel(panel);
      }

      return curIndex;
    }

    /// <summary>
    /// Finds a panel.
    /// </summary>
    /// <param name="panelId">Panel id.</param>
    /// <returns>RPCA panel.</returns>
    public RpcaPanel findPanel(string panelId)
    {
      return this._thePanels.FirstOrDefault(item => item.Id == panelId);
    }

    /// <summary>
    /// Event for a deactivated ribbon.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event arguments.</param>
    private void  theTab_Deactivated(object sender, System.EventArgs e)
    {
      if (sender == null || e == null || !(sender is Autodesk.Windows.RibbonTab))
      {
        return;
      }

      // Handlers are forwarded only for RibbonTab senders with non-null arguments.
      this.TabDeactivated.Invoke(sender, e);
    }

    /// <summary>
    /// Event for an activated ribbon.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event arguments.</param>
    private void theTab_Activated(object sender, System.EventArgs e)
    {
      if (sender == null || e == null || !(sender is Autodesk.Windows.RibbonTab))
      {
        return;
      }

      this.TabActivated.Invoke(sender, e);
    }

    /// <summary>
    /// Event for a changed property.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event arguments.</param>
    private void theTab_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (sender == null || e == null || !(sender is Autodesk.Windows.RibbonTab) || string.IsNullOrEmpty(e.PropertyName))
      {
        return;
      }

      this.TabPropertyChanged.Invoke(sender, e);
    }

    /// <summary>
    /// Theme changed event.
    /// </summary>
    /// <param name="sender">sender.</param>
    /// <param name="e">event args.</param>
    private void onThemeChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only the whole-theme change is forwarded; other theme property changes are ignored.
      if (e.PropertyName == "ApplicationCurrentThemeChanged")
      {
        this.ThemeChanged.Invoke(sender, e);
      }
    }

    /// <summary>
    /// Dummy event.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event arguments.</param>
    public static void dummyEvent(object sender, object e)
    {
    }

    /// <summary>
    /// Clears the RPCA panel.
    /// </summary>
    internal void clear()
    {
      var theTab = UIFramework.RevitRibbonControl.RibbonControl.Tabs.FirstOrDefault(tab => tab.Id.ToLower() == concreteTab.ToLower());
      if (theTab != null)
      {
        foreach (RpcaPanel rpcaPanel in _thePanels)
        {
          theTab.Panels.Remove(rpcaPanel);
        }
      }

      // The list is emptied even when the tab is missing, so panels not on the tab are forgotten
      // too.
      this._thePanels.Clear();
    }

    /// <summary>
    /// Gets or sets the info field.
    /// </summary>
    public RpcaRibbonButton infoField { get; set; }

    /// <summary>
    /// Activates the panels.
    /// </summary>
    /// <param name="active">Activate or not.</param>
    public void activatePanels(bool active)
    {
      foreach (var rpcaPanel in _thePanels)
      {
        // Disabling keeps panels visible but greyed out, and affects only panels added through
        // addPanel.
        rpcaPanel.Panel.IsEnabled = active;
      }
    }
  }
}
