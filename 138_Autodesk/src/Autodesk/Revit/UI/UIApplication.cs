/*
 * Fronts a UI session: most members forward to the UIApplicationProxy in m_proxy, which the
 * constructors set or leave null. Ribbon tabs and panels are added to the shared
 * RevitRibbonControl, and each panel made through the API is also recorded in a static map keyed
 * first by tab id and then by panel name. Command, binding and event members check their arguments
 * and then pass the command's proxy or the handler to m_proxy. Each event's add accessor builds a
 * helper over this instance. It then gives the proxy a bridge that casts the raw arguments to the
 * matching proxy type before the helper handles them. Add-ins load through a static loader
 * delegate that must be set before LoadAddIn is called.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Revit.UI.Events;
using UIFramework;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Represents an active session of the host's user interface: its ribbon, its active document,
  /// its commands, dockable panes and events.
  /// </summary>
  public class UIApplication : IDisposable
  {
    private const String SourceFile = "F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIUIApplicationHandwritten.cpp";

    /// <summary>
    /// Handlers are registered with the proxy under this enum's integer value (0, 1, 2 in
    /// declaration order), so reordering the members changes which command event a handler is
    /// attached to.
    /// </summary>
    internal enum CommandEventType
    {
      BeforeExecuted,
      Executed,
      CanExecute
    }

    /// <summary>
    /// The panels created through the API, by tab id and then by panel name.
    /// </summary>
    private static Dictionary<string, Dictionary<string, RibbonPanel>> s_ribbonItemDictionary;

    /// <summary>
    /// Made lazily on first read, so readers never see null, even after
    /// ReleaseUIApplicationSingleton cleared the backing field; the next read after a clear starts
    /// with an empty map.
    /// </summary>
    internal static Dictionary<string, Dictionary<string, RibbonPanel>> RibbonItemDictionary
    {
      get { return s_ribbonItemDictionary ??= new Dictionary<string, Dictionary<string, RibbonPanel>>(); }
    }

    /// <summary>
    /// Only the record is dropped; nothing here removes tabs or panels from the ribbon control, so
    /// they stay on screen while this map forgets them.
    /// </summary>
    internal static void ReleaseUIApplicationSingleton()
    {
      s_ribbonItemDictionary = null;
    }

    /// <summary>
    /// Nearly every member goes through this proxy. It is null after the protected constructor, or
    /// when the object constructor receives something other than a UIApplicationProxy, and members
    /// that dereference it then throw NullReferenceException.
    /// </summary>
    internal UIApplicationProxy m_proxy;

    /// <summary>
    /// Builds the proxy through UIApplicationProxy.ForApplication and stores this object in
    /// Instance, so the last UIApplication built from an Application becomes the static Instance;
    /// the other two constructors leave Instance as it was.
    /// </summary>
    public UIApplication(Application application)
    {
      m_proxy = UIApplicationProxy.ForApplication(application);
      Instance = this;
    }

    /// <summary>The session's UI application: the one last made for a session.</summary>
    public static UIApplication Instance { get; private set; }

    /// <summary>The add-in whose code runs now (the host sets it while it calls into an add-in).</summary>
    public AddInId ActiveAddInId { get; internal set; }

    /// <summary>The external applications the host has loaded.</summary>
    public ExternalApplicationArray LoadedApplications => new ExternalApplicationArray(APIExternalApplications.g_ExternalApplications ?? new System.Collections.ArrayList());

    /// <summary>
    /// Takes the proxy as a plain object; an object of any other type leaves m_proxy null, and
    /// Instance is not changed.
    /// </summary>
    internal UIApplication(object proxy)
    {
      m_proxy = proxy as UIApplicationProxy;
    }

    /// <summary>
    /// For derived classes; m_proxy stays null until setNativeUIApplication supplies a proxy.
    /// </summary>
    protected UIApplication()
    {
    }

    internal UIApplicationProxy getProxyAsUIApplicationProxy()
    {
      return m_proxy;
    }

    /// <summary>
    /// Replaces the proxy that every later call goes through; Instance and any UIDocument wrappers
    /// already handed out are not touched.
    /// </summary>
    internal void setNativeUIApplication(UIApplicationProxy proxy)
    {
      m_proxy = proxy;
    }

    public Application Application => m_proxy.Application;

    public UIDocument ActiveUIDocument
    {
      get
      {
        // A new UIDocument wrapper is made on each read, so two reads give different objects over
        // the same proxy; the result is null when the proxy has no active document.
        UIDocumentProxy document = m_proxy.ActiveUIDocument;
        return document == null ? null : new UIDocument(document);
      }
    }

    /// <summary>
    /// Always IntPtr.Zero, so callers that need a parent window get no handle.
    /// </summary>
    public IntPtr MainWindowHandle => IntPtr.Zero;

    public bool IsValidObject => m_proxy.IsValidObject;

    /// <summary>
    /// Opens a model file and makes it the active document.
    /// </summary>
    public UIDocument OpenAndActivateDocument(string fileName)
    {
      Module1.ofo(fileName, "fileName");
      Document document = Application.OpenDocumentFile(fileName);
      // The opened document's proxy is made the active one before ActiveUIDocument is read back,
      // so the returned wrapper is over the document that was just opened.
      m_proxy.ActiveUIDocument = new UIDocumentProxy(document);
      return ActiveUIDocument;
    }

    /// <summary>Opens a model (a cloud model too) and makes it the active one.</summary>
    public UIDocument OpenAndActivateDocument(ModelPath modelPath, OpenOptions openOptions, bool detachAndPrompt)
    {
      Document document = Application.OpenDocumentFile(modelPath, openOptions);
      m_proxy.ActiveUIDocument = new UIDocumentProxy(document);
      return ActiveUIDocument;
    }

    /// <summary>Whether the status bar shows that the active model is connected to a scenario.</summary>
    public bool ScenarioConnectionIndicatorShown { get; private set; }

    /// <summary>
    /// Only records the flag that ScenarioConnectionIndicatorShown reads back.
    /// </summary>
    public void ShowScenarioConnectionIndicator(bool show) => ScenarioConnectionIndicatorShown = show;

    #region Ribbon
    public virtual void CreateRibbonTab(string tabName)
    {
      Module1.ofo(tabName, "tabName");
      // String == is an ordinal, case-sensitive comparison, so the first two tests catch only the
      // exact spellings "Add-Ins" and "Analyze"; any other clash depends on FindTab.
      if (tabName == "Add-Ins" || tabName == "Analyze" || RevitRibbonControl.RibbonControl.FindTab(tabName) != null)
      {
        throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId(SourceFile, 330, "Autodesk::Revit::UI::UIApplication::CreateRibbonTab"), "Tab " + tabName + " already exists.", "tabName");
      }
      Autodesk.Windows.RibbonTab tab = new Autodesk.Windows.RibbonTab();
      // The one name serves as id, name and title; the id is the key that createPanel and
      // RibbonItemDictionary use for this tab's panels.
      tab.Id = tabName;
      tab.Name = tabName;
      tab.Title = tabName;
      RevitRibbonControl.RibbonControl.Tabs.Add(tab);
      // Uses assignment rather than Add, so an entry still under this name, for example one kept
      // from before a tab was removed, is replaced by an empty map instead of throwing.
      RibbonItemDictionary[tabName] = new Dictionary<string, RibbonPanel>();
    }

    public virtual RibbonPanel CreateRibbonPanel(string panelName)
    {
      // Without a tab argument, the panel goes on the Add-Ins tab.
      return CreateRibbonPanel(Tab.AddIns, panelName);
    }

    public virtual RibbonPanel CreateRibbonPanel(Tab tab, string panelName)
    {
      return createPanel(Module1.GetRibbonTabByEnum(tab), panelName);
    }

    public virtual RibbonPanel CreateRibbonPanel(string tabName, string panelName)
    {
      // The tab is looked up by name; if the lookup gives null, createPanel throws "The tab does
      // not exist."
      return createPanel(Module1.GetRibbonTabByName(tabName), panelName);
    }

    public virtual List<RibbonPanel> GetRibbonPanels()
    {
      // Defaults to the Add-Ins tab, the same tab CreateRibbonPanel(panelName) uses.
      return GetRibbonPanels(Tab.AddIns);
    }

    public virtual List<RibbonPanel> GetRibbonPanels(Tab tab)
    {
      return Module1.GetPanelsForTab(Module1.GetRibbonTabByEnum(tab));
    }

    public virtual List<RibbonPanel> GetRibbonPanels(string tabName)
    {
      return Module1.GetPanelsForTab(Module1.GetRibbonTabByName(tabName));
    }

    /// <summary>
    /// Shared by all three CreateRibbonPanel overloads. It rejects a missing tab and gives the tab
    /// a map if it has none yet, which a built-in tab needs on first use because CreateRibbonTab
    /// only maps tabs it creates. It then checks the name, adds the native panel to the tab and
    /// records the wrapper.
    /// </summary>
    private RibbonPanel createPanel(Autodesk.Windows.RibbonTab targetTab, string panelName)
    {
      Module1.ofo(panelName, "panelName");
      if (targetTab == null)
      {
        throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId(SourceFile, 340, "Autodesk::Revit::UI::UIApplication::CreateRibbonPanel"), "The tab does not exist.", "tabName");
      }
      if (!RibbonItemDictionary.ContainsKey(targetTab.Id))
      {
        RibbonItemDictionary[targetTab.Id] = new Dictionary<string, RibbonPanel>();
      }
      // Called before the panel is built or added, so if it throws, neither the ribbon nor the map
      // has changed.
      Module1.VerifyPanelNameExclusive(targetTab.Id, panelName);

      Autodesk.Windows.RibbonPanel ribbonPanel = new Autodesk.Windows.RibbonPanel();
      // The title is set on the panel's Source, so the Source is created first.
      ribbonPanel.Source = new Autodesk.Windows.RibbonPanelSource();
      ribbonPanel.Source.Title = panelName;
      // The wrapper keeps both the native panel and the id of the tab it belongs to.
      RibbonPanel panel = new RibbonPanel(ribbonPanel, targetTab.Id);
      panel.Name = panelName;
      targetTab.Panels.Add(ribbonPanel);
      // Add, not assignment: a second panel with the same name under the same tab id makes this
      // throw ArgumentException.
      RibbonItemDictionary[targetTab.Id].Add(panelName, panel);
      return panel;
    }
    #endregion

    #region Commands
    public void PostCommand(RevitCommandId commandId)
    {
      if (null == commandId)
      {
        throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId(SourceFile, 400, "Autodesk::Revit::UI::UIApplication::PostCommand"), "commandId");
      }
      // Checked again here rather than only by callers, so posting a command that is already
      // posted, or that cannot be posted, throws instead of queuing it twice.
      if (!m_proxy.CanPostCommand(commandId.getProxy()))
      {
        throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId(SourceFile, 404, "Autodesk::Revit::UI::UIApplication::PostCommand"), "The command is already posted or cannot be posted.", "commandId");
      }
      m_proxy.PostCommand(commandId.getProxy());
    }

    public bool CanPostCommand(RevitCommandId commandId)
    {
      // The non-throwing form of the PostCommand check: null gives false rather than
      // ArgumentNullException.
      return commandId != null && m_proxy.CanPostCommand(commandId.getProxy());
    }

    public AddInCommandBinding CreateAddInCommandBinding(RevitCommandId revitCommandId)
    {
      if (null == revitCommandId)
      {
        throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId(SourceFile, 420, "Autodesk::Revit::UI::UIApplication::CreateAddInCommandBinding"), "revitCommandId");
      }
      // The checks run in order: null, then CanHaveBinding, then HasBinding; the binding is
      // registered with the proxy only after all three pass.
      if (!revitCommandId.CanHaveBinding)
      {
        throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId(SourceFile, 424, "Autodesk::Revit::UI::UIApplication::CreateAddInCommandBinding"), "The command can not have a binding.", "revitCommandId");
      }
      if (revitCommandId.HasBinding)
      {
        throw new Autodesk.Revit.Exceptions.InvalidOperationException(new FunctionId(SourceFile, 428, "Autodesk::Revit::UI::UIApplication::CreateAddInCommandBinding"), "The command is already bound.");
      }
      m_proxy.AddBinding(revitCommandId.getProxy());
      // The returned binding holds both the command id and this session.
      return new AddInCommandBinding(revitCommandId, this);
    }

    public void RemoveAddInCommandBinding(RevitCommandId revitCommandId)
    {
      if (null == revitCommandId)
      {
        throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId(SourceFile, 440, "Autodesk::Revit::UI::UIApplication::RemoveAddInCommandBinding"), "revitCommandId");
      }
      // Only null is checked; unlike creation, there is no HasBinding test before the proxy is
      // called.
      m_proxy.RemoveBinding(revitCommandId.getProxy());
    }

    internal void registerCommandEvent(RevitCommandId commandId, CommandEventType eventType, Delegate handler)
    {
      // The event type is passed as its integer, so the order of CommandEventType must match what
      // the proxy expects.
      m_proxy.AddCommandHandler(commandId.getProxy(), (int)eventType, handler);
    }

    internal void unRegisterCommandEvent(RevitCommandId commandId, CommandEventType eventType, Delegate handler)
    {
      m_proxy.RemoveCommandHandler(commandId.getProxy(), (int)eventType, handler);
    }
    #endregion

    #region Add-ins
    /// <summary>The host's add-in loader: loads and starts the add-ins a manifest file names (the host sets it at start-up).</summary>
    internal static Action<string> AddInManifestLoader { get; set; }

    /// <summary>Loads and starts the add-ins of a manifest file; with <paramref name="journal"/> the load is written to the journal.</summary>
    public void LoadAddIn(string manifestPath, bool journal)
    {
      Module1.ofo(manifestPath, "manifestPath");
      // The file check runs before the loader check, so a missing manifest fails with
      // ArgumentException whether or not a loader has been set.
      if (!System.IO.File.Exists(manifestPath))
        throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId(), "The manifest " + manifestPath + " does not exist.", "manifestPath");
      // Fails with InvalidOperationException when the host never set AddInManifestLoader.
      Action<string> loader = AddInManifestLoader ?? throw new Autodesk.Revit.Exceptions.InvalidOperationException(new FunctionId(), "The host loads no add-ins.");
      // The journal comment is written before loading, so it is present even if the loader throws.
      if (journal)
        Application.WriteJournalComment("Load add-in " + manifestPath, true);
      loader(manifestPath);
    }

    /// <summary>Loads the add-in manifests a bundle's PackageContents.xml names as components (paths relative to the bundle folder).</summary>
    public void LoadPackageContents(string packageContentsPath, bool journal)
    {
      Module1.ofo(packageContentsPath, "packageContentsPath");
      // The bundle folder comes from the full path, so a relative packageContentsPath is first
      // resolved against the current directory.
      string bundle = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(packageContentsPath));
      System.Xml.Linq.XDocument package = System.Xml.Linq.XDocument.Load(packageContentsPath);
      // The element name carries no XML namespace, so only un-namespaced ComponentEntry elements
      // are matched, at any depth.
      foreach (System.Xml.Linq.XElement entry in package.Descendants("ComponentEntry"))
      {
        string module = (string)entry.Attribute("ModuleName");
        // Entries without a ModuleName, or whose name does not end in .addin in any letter case,
        // are skipped.
        if (module != null && module.EndsWith(".addin", StringComparison.OrdinalIgnoreCase))
          LoadAddIn(System.IO.Path.Combine(bundle, module.TrimStart('.', '/', '\\').Replace('\\', System.IO.Path.DirectorySeparatorChar)), journal);
      }
    }
    #endregion

    #region Dockable panes
    public void RegisterDockablePane(DockablePaneId id, string title, IDockablePaneProvider provider)
    {
      // id is tested before provider, so when both are null the exception names "id".
      if (null == id || null == provider)
      {
        throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId(SourceFile, 460, "Autodesk::Revit::UI::UIApplication::RegisterDockablePane"), null == id ? "id" : "provider");
      }
      Module1.ofo(title, "title");
      // Duplicate ids are rejected before the provider is called, so SetupDockablePane never runs
      // for them.
      if (DockablePane.PaneExists(id))
      {
        throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId(SourceFile, 466, "Autodesk::Revit::UI::UIApplication::RegisterDockablePane"), "A pane with this id is already registered.", "id");
      }
      DockablePaneProviderData data = new DockablePaneProviderData();
      // The provider fills a fresh data object, which is then registered together with the title
      // under the id.
      provider.SetupDockablePane(data);
      DockablePane.Register(id, title, data);
    }

    public DockablePane GetDockablePane(DockablePaneId id)
    {
      // Throws InvalidOperationException for an unregistered id rather than returning null.
      return DockablePane.Find(id) ?? throw new Autodesk.Revit.Exceptions.InvalidOperationException(new FunctionId(SourceFile, 475, "Autodesk::Revit::UI::UIApplication::GetDockablePane"), "The pane is not registered.");
    }
    #endregion

    #region Events
    /// <summary>
    /// Every public event subscribes through here: the proxy receives the event name, the
    /// subscriber's delegate and a bridge that takes a raw sender and raw arguments.
    /// </summary>
    private void addEvent(string name, Delegate value, Action<object, object> bridge) => m_proxy.AddEventHandler(name, value, bridge);

    /// <summary>
    /// Removal passes only the name and the delegate; the helper and bridge made when the handler
    /// was added are not referenced here.
    /// </summary>
    private void removeEvent(string name, Delegate value) => m_proxy.RemoveEventHandler(name, value);

    public event EventHandler<IdlingEventArgs> Idling
    {
      // Each subscription makes its own helper, and the bridge casts the raw arguments to
      // IdlingEventArgsProxy, so arguments of any other non-null type raise InvalidCastException.
      // The events below all follow this pattern, each with its own helper and proxy type.
      add { UIApplicationIdlingEventHelper helper = new UIApplicationIdlingEventHelper(this); addEvent("Idling", value, (s, a) => helper.IdlingEventHandler(s, (IdlingEventArgsProxy)a)); }
      remove { removeEvent("Idling", value); }
    }

    public event EventHandler<ViewActivatedEventArgs> ViewActivated
    {
      add { UIApplicationViewActivatedEventHelper helper = new UIApplicationViewActivatedEventHelper(this); addEvent("ViewActivated", value, (s, a) => helper.ViewActivatedEventHandler(s, (ViewActivatedEventArgsProxy)a)); }
      remove { removeEvent("ViewActivated", value); }
    }

    public event EventHandler<ViewActivatingEventArgs> ViewActivating
    {
      add { UIApplicationViewActivatingEventHelper helper = new UIApplicationViewActivatingEventHelper(this); addEvent("ViewActivating", value, (s, a) => helper.ViewActivatingEventHandler(s, (ViewActivatingEventArgsProxy)a)); }
      remove { removeEvent("ViewActivating", value); }
    }

    public event EventHandler<DialogBoxShowingEventArgs> DialogBoxShowing
    {
      add { UIApplicationDialogBoxShowingEventHelper helper = new UIApplicationDialogBoxShowingEventHelper(this); addEvent("DialogBoxShowing", value, (s, a) => helper.DialogBoxShowingEventHandler(s, (DialogBoxShowingEventArgsProxy)a)); }
      remove { removeEvent("DialogBoxShowing", value); }
    }

    public event EventHandler<ApplicationClosingEventArgs> ApplicationClosing
    {
      add { UIApplicationApplicationClosingEventHelper helper = new UIApplicationApplicationClosingEventHelper(this); addEvent("ApplicationClosing", value, (s, a) => helper.ApplicationClosingEventHandler(s, (ApplicationClosingEventArgsProxy)a)); }
      remove { removeEvent("ApplicationClosing", value); }
    }

    public event EventHandler<SelectionChangedEventArgs> SelectionChanged
    {
      add { UIApplicationSelectionChangedEventHelper helper = new UIApplicationSelectionChangedEventHelper(this); addEvent("SelectionChanged", value, (s, a) => helper.SelectionChangedEventHandler(s, (SelectionChangedEventArgsProxy)a)); }
      remove { removeEvent("SelectionChanged", value); }
    }

    public event EventHandler<DockableFrameVisibilityChangedEventArgs> DockableFrameVisibilityChanged
    {
      add { UIApplicationDockableFrameVisibilityChangedEventHelper helper = new UIApplicationDockableFrameVisibilityChangedEventHelper(this); addEvent("DockableFrameVisibilityChanged", value, (s, a) => helper.DockableFrameVisibilityChangedEventHandler(s, (DockableFrameVisibilityChangedEventArgsProxy)a)); }
      remove { removeEvent("DockableFrameVisibilityChanged", value); }
    }

    public event EventHandler<TagByExampleEventArgs> TagByExample
    {
      add { UIApplicationTagByExampleEventHelper helper = new UIApplicationTagByExampleEventHelper(this); addEvent("TagByExample", value, (s, a) => helper.TagByExampleEventHandler(s, (TagByExampleEventArgsProxy)a)); }
      remove { removeEvent("TagByExample", value); }
    }

    public event EventHandler<DisplayingOptionsDialogEventArgs> DisplayingOptionsDialog
    {
      add { UIApplicationDisplayingOptionsDialogEventHelper helper = new UIApplicationDisplayingOptionsDialogEventHelper(this); addEvent("DisplayingOptionsDialog", value, (s, a) => helper.DisplayingOptionsDialogEventHandler(s, (DisplayingOptionsDialogEventArgsProxy)a)); }
      remove { removeEvent("DisplayingOptionsDialog", value); }
    }

    /// <summary>The host asks the add-ins to show one of its dialogs (the event's dialog options say which).</summary>
    internal event EventHandler<ManagedCallEventArgs> ManagedCall
    {
      add
      {
        // Unlike the other events there is no helper: the bridge converts the raw sender through
        // Module1.ConvertObjectFromProxy, wraps the raw arguments in ManagedCallEventArgs and
        // calls the proxy's current public handler, which the as-cast skips if it is not an
        // EventHandler<ManagedCallEventArgs>.
        addEvent("ManagedCall", value, (s, a) =>
        {
          object sender = null;
          global::Module1.ConvertObjectFromProxy(s, ref sender);
          (m_proxy.getCurrentPublicEventHandler() as EventHandler<ManagedCallEventArgs>)?.Invoke(sender, new ManagedCallEventArgs(a));
        });
      }
      remove { removeEvent("ManagedCall", value); }
    }

    public event EventHandler<ThemeChangedEventArgs> ThemeChanged
    {
      add { UIApplicationThemeChangedEventHelper helper = new UIApplicationThemeChangedEventHelper(this); addEvent("ThemeChanged", value, (s, a) => helper.ThemeChangedEventHandler(s, (ThemeChangedEventArgsProxy)a)); }
      remove { removeEvent("ThemeChanged", value); }
    }
    #endregion

    /// <summary>
    /// Only suppresses finalization; m_proxy is neither disposed nor cleared, so the object stays
    /// usable afterwards.
    /// </summary>
    public void Dispose()
    {
      GC.SuppressFinalize(this);
    }
  }
}
