/*
 * Builds Revit ribbon content for structural analysis from an in-memory model of tabs, panels and
 * buttons held in static fields of StructuralRibbonIntegrator. At startup StructuralRibbonControl
 * registers the analysis buttons and subscribes to Idling. The Idling handler then sets help data
 * and visibility rules on that model and calls StructuralRibbonIntegrator.Create to build the
 * ribbon. It also creates a VisibilityManager, which reapplies the rules whenever the Options
 * dialog opens. Helper methods find add-in module folders on disk, and OrderFlagsTools packs flags
 * and a sort order into one long value.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.Attributes;
using System.Windows.Media.Imaging;
using System.IO;
using System.Xml.Linq;

namespace Autodesk.Revit.UI.StructuralRibbon
{
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  [Journaling(JournalingMode.NoCommandData)]
  public class Application : IExternalApplication
  {
    /// <summary>
    /// There is nothing to release at shutdown, so it always reports success.
    /// </summary>
    public Result OnShutdown(UIControlledApplication application)
    {
      return Result.Succeeded;
    }

    /// <summary>
    /// Revit's startup entry point; all the work goes through the shared controller, so calling it
    /// more than once adds nothing.
    /// </summary>
    public Result OnStartup(UIControlledApplication application)
    {
      return StructuralRibbonControl.Initialize(application);
    }
  }

  /// <summary>
  /// Static controller that runs setup once and rebuilds the ribbon from the Idling event, because
  /// the main window is not ready at startup; its three flags decide what each Idling pass does.
  /// </summary>
  public class StructuralRibbonControl
  {
    /// <summary>
    /// Set by the first Idling pass; once it is set, later passes return early unless ResumeIdling
    /// has asked for a rebuild.
    /// </summary>
    static bool created = false;
    /// <summary>
    /// Guards Initialize so repeated startup calls add only one Idling handler, and makes
    /// ResumeIdling fail before setup has happened.
    /// </summary>
    static bool initialized = false;
    /// <summary>
    /// True between ResumeIdling and the next Idling pass, which then rebuilds the ribbon controls
    /// but skips the one-time static setup.
    /// </summary>
    static bool resumed = false;

    /// <summary>
    /// Starts at -1 so the first logged Idling task in the debug journal is numbered 0.
    /// </summary>
    static int _taskNum = -1;
    static VisibilityManager visiblityManager;
    static UIControlledApplication application;

    /// <summary>
    /// Entry point shared by Application.OnStartup and StructuralRibbonIntegrator.Startup; only the
    /// first call does anything, and every call returns Succeeded.
    /// </summary>
    public static Result Initialize(UIControlledApplication application)
    {
      if (initialized)
        return Result.Succeeded;

      initialized = true;

      // subscribe for the first Idling event to run our custom processing
      // that require the main Revit window handle to handle ribbon tabs creation
      StructuralRibbonControl.application = application;
      // The handler detaches itself after running, so it fires once per subscription.
      application.Idling += new EventHandler<IdlingEventArgs>(application_Idling);

      // For Structure and AEC products the analysis panel is registered now; the Idling pass
      // registers it again, and TabPanel and PushButton look up existing entries by name instead
      // of adding a second copy.
      if(application.ControlledApplication.Product == Autodesk.Revit.ApplicationServices.ProductType.Structure || application.ControlledApplication.Product == Autodesk.Revit.ApplicationServices.ProductType.AEC)
        InternalIntegration.StaticStructuralRibbon();
      
      return Result.Succeeded;
    }

    // "Idling" event handler to perform all our custom processing
    // that cannot be done at the application's "Startup" stage
    private static void application_Idling(object sender, IdlingEventArgs e)
    {
      // Runs the body on the first pass, or on a pass that follows ResumeIdling; any other pass
      // exits at once.
      if (created && !resumed)
        return;

      // Set before detaching, so that any Idling call still queued returns at the guard above.
      created = true;
      // to avoid raising this handler again
      application.Idling -= new EventHandler<IdlingEventArgs>(application_Idling);

      UIApplication uiApp = sender as UIApplication;

      // to avoid raising this handler again
      uiApp.Idling -= new EventHandler<IdlingEventArgs>(application_Idling);
      
      // One-time setup: register analysis items, set their help targets, and link the "Structural
      // Analysis" panel to the structural-analysis discipline flag.
      if(!resumed)
      {
        InternalIntegration.StaticStructuralRibbon();

        InternalIntegration.UpdateStaticItems();

        StructuralRibbonIntegrator.SetItemVisibility("Structural Analysis", StructuralRibbonIntegrator.RevitVisibilityOptions.StructuralAnalysis);
      }

      // Builds the ribbon controls from the model; this runs on the first pass and on every
      // resumed pass.
      StructuralRibbonIntegrator.Create(sender as UIApplication);

      if(!resumed)
      {
        // Created only once, because its constructor subscribes to DisplayingOptionsDialog and a
        // second instance would subscribe again.
        visiblityManager = new VisibilityManager(sender as UIApplication);
      }

      // Clears the resume request so the next Idling call returns early again.
      if (resumed)
        resumed = false;

      // Journal trace written only when this debug mode is set; the callback passed in is empty.
      if (Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("WebUI_ResultsExplorer_Test"))
      {
        _taskNum++;

        AddInJournalClient.JournalWriter.WriteAsyncEvent(string.Format("Results Explorer idling: Idling happened;  task = {0}", _taskNum), () =>
        {
        }, -1);
      }

    }
    
    /// <summary>
    /// Requests one more Idling pass to rebuild the ribbon controls; fails if Initialize has not
    /// run, because the stored application would still be null.
    /// </summary>
    public static Result ResumeIdling()
    {
      if (!initialized)
        return Result.Failed;

      resumed = true;
      application.Idling += new EventHandler<IdlingEventArgs>(application_Idling);

      return Result.Succeeded;
    }

  }

  /// <summary>
  /// Keeps ribbon visibility in line with the enabled disciplines: it applies the rules at creation
  /// time and again, through an external event, each time the Options dialog is shown.
  /// </summary>
  class VisibilityManager : IExternalEventHandler
  {
    /// <summary>
    /// Applies the current visibility at once, then hooks the Options dialog and creates the
    /// external event the hook uses. This runs inside the Idling handler, where Revit API calls are
    /// allowed.
    /// </summary>
    public VisibilityManager(UIApplication application)
    {
      StructuralRibbonIntegrator.SetVisibility(application.Application);
      application.DisplayingOptionsDialog += application_DisplayingOptionsDialog;

      externalEvent = ExternalEvent.Create(this);
    }

    /// <summary>
    /// Does not change visibility here; raising the event makes Revit call Execute later, in its
    /// own API context.
    /// </summary>
    void application_DisplayingOptionsDialog(object sender, DisplayingOptionsDialogEventArgs e)
    {
      externalEvent.Raise();
    }

    ExternalEvent externalEvent;

    void SetVisibility(Autodesk.Revit.ApplicationServices.Application application)
    {
      StructuralRibbonIntegrator.SetVisibility(application);
    }

    /// <summary>
    /// With no active document the null-conditional chain yields null, and SetVisibility then
    /// returns without doing anything.
    /// </summary>
    public void Execute(UIApplication application)
    {
      SetVisibility(application?.ActiveUIDocument?.Application?.Application);
    }

    /// <summary>
    /// Name Revit reports for this external event handler.
    /// </summary>
    public string GetName()
    {
      return "Dialog option event handler for Structural Ribbon";
    }
  }

  /// <summary>
  /// Module lookup and fixed help settings for the Robot Structural Analysis items.
  /// </summary>
  class InternalIntegration
  {
    /// <summary>
    /// Sets online help on the two pulldown entries, if they exist; a missing tab model or item is
    /// skipped without error.
    /// </summary>
    internal static void UpdateStaticItems()
    {
      StructuralRibbonTabs tabs = StructuralRibbonIntegrator.GetTabs();
      if (tabs == null) return;

      StructuralRibbonItem item = tabs.FindItem("AnalysisAndCodeCheck");
      if (item != null)
      {
        item.HelpType = ContextualHelpType.OnlineHelp;
        item.HelpPath = "ROBOT_STRUCTURAL_ANALYSIS";
      }

      item = tabs.FindItem("DReinfDesign");
      if (item != null)
      {
        item.HelpType = ContextualHelpType.OnlineHelp;
        item.HelpPath = "DReinfDesign";
      }
    }

    internal static bool IsNewResultsExplorer()
    {
      // new Explorer is always enabled unless EnableOldResultsExplorerUI = true 
      return ! Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("EnableOldResultsExplorerUI");
    }

    /// <summary>
    /// Computed once, when InternalIntegration is first used, and reused in every module path.
    /// </summary>
    public static string DedicatedVersionName = UIFrameworkServices.AutoNameService.getProductReleaseNumber();

    /// <summary>
    /// Builds &lt;CommonApplicationData&gt;\Autodesk Shared\Extensions
    /// &lt;release&gt;\Modules\RSA\&lt;moduleName&gt;; for example, "DRevit2Robot" ends in
    /// ...\Modules\RSA\DRevit2Robot. Whether the folder exists is not checked here.
    /// </summary>
    public static string GetModulePath(string moduleName)
    {
      string path1 = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
      string path2 = $"Autodesk Shared\\Extensions {DedicatedVersionName}\\Modules";
      string path = System.IO.Path.Combine(path1, path2, "RSA", moduleName);

      return path;
    }

    /// <summary>
    /// Registers the Structural Analysis panel with one "AnalysisAndCodeCheck" pulldown and its RSA
    /// link button. It prefers the full DRevit2Robot module over DRevit2RobotStarter, and adds
    /// nothing when neither folder exists.
    /// </summary>
    internal static void StaticStructuralRibbon() {
      // Check for the new module
      string moduleName1 = "DRevit2Robot";
      string robotModulePath = GetModulePath(moduleName1);

      string moduleName2 = "DRevit2RobotStarter";
      string starterRobotModulePath = GetModulePath(moduleName2);

      if (System.IO.Path.Exists(robotModulePath))
      {
        string tab3 = moduleName1;
        StructuralRibbonPanel panelRSA = StructuralRibbonIntegrator.AnalyzePanel("Structural Analysis", global::StructuralRibbon.Resources.Resources.PanelTitleStructuralAnalysis, 100);
        // The resource text stores line breaks as a literal backslash-n; Replace turns them into
        // real newlines for the two-line button label. The pulldown sits at order 100 and the link
        // button inside it at 102.
        StructuralRibbonIntegrator.PulldownButton(Tab.Analyze.ToString(), panelRSA.Name, "AnalysisAndCodeCheck", global::StructuralRibbon.Resources.Resources.PulldownButtonStructuralAnalysisCodeCheckText.Replace("\\n", "\n"), 100, System.IO.Path.Combine(robotModulePath, "Configuration", "REX_CAT_small.png"), System.IO.Path.Combine(robotModulePath, "Configuration", "REX_CAT.png"));
        StructuralRibbonIntegrator.PushButton(Tab.Analyze.ToString(), panelRSA.Name, "AnalysisAndCodeCheck", "RobotStructuralAnalysisLink", global::StructuralRibbon.Resources.Resources.PushButtonStructuralAnalysisRSALink, 102, System.IO.Path.Combine(robotModulePath, "DRevit2Robot.dll"), "REX.DRevit2Robot.DirectRevitAccess", System.IO.Path.Combine(robotModulePath, "Configuration", "REX_small.png"), System.IO.Path.Combine(robotModulePath, "Configuration", "REX.png"), global::StructuralRibbon.Resources.Resources.PushButtonToolTipStructuralAnalysisRSALink, null, null, tab3, ContextualHelpType.OnlineHelp);
      }
      else if (System.IO.Path.Exists(starterRobotModulePath))
      {
        string tab3 = moduleName2;
        StructuralRibbonPanel panelRSA = StructuralRibbonIntegrator.AnalyzePanel("Structural Analysis", global::StructuralRibbon.Resources.Resources.PanelTitleStructuralAnalysis, 100);
        StructuralRibbonIntegrator.PulldownButton(Tab.Analyze.ToString(), panelRSA.Name, "AnalysisAndCodeCheck", global::StructuralRibbon.Resources.Resources.PulldownButtonStructuralAnalysisCodeCheckText.Replace("\\n", "\n"), 100, System.IO.Path.Combine(starterRobotModulePath, "Configuration", "REX_CAT_small.png"), System.IO.Path.Combine(starterRobotModulePath, "Configuration", "REX_CAT.png"));
        StructuralRibbonIntegrator.PushButton(Tab.Analyze.ToString(), panelRSA.Name, "AnalysisAndCodeCheck", "RobotStructuralAnalysisLink", global::StructuralRibbon.Resources.Resources.PushButtonStructuralAnalysisRSALink, 102, System.IO.Path.Combine(starterRobotModulePath, "DRevit2RobotStarter.dll"), "REX.DRevit2RobotStarter.DirectRevitAccess", System.IO.Path.Combine(starterRobotModulePath, "Configuration", "REX_small.png"), System.IO.Path.Combine(starterRobotModulePath, "Configuration", "REX.png"), global::StructuralRibbon.Resources.Resources.PushButtonToolTipStructuralAnalysisRSALink, null, null, tab3, ContextualHelpType.OnlineHelp);
      }
    }


    void Test()
    {
      StructuralRibbonPanel panel = StructuralRibbonIntegrator.AnalyzePanel("Structural Analysis", "Structural Analysis", 100);

      StructuralRibbonIntegrator.PulldownButton(Tab.Analyze.ToString(), panel.Name, "AnalysisAndCodeCheck", "Analysis & Code Check", 100, (string)null, null, null, null, null, null,
        ContextualHelpType.None);

      StructuralRibbonIntegrator.PushButton(Tab.Analyze.ToString(), panel.Name, "AnalysisAndCodeCheck", "ReinforcementCodeCheck", "Reinforcement Code Check", 101, System.Reflection.Assembly.GetExecutingAssembly().Location,
        "Namespace.Command", (string)null, null, "ToolTip", "ToolTipDescription", null, "HelpPath", ContextualHelpType.None);

      StructuralRibbonPanel panel1 = StructuralRibbonIntegrator.AnalyzePanel("Structural Analysis", "Structural Analysis", 100);

      StructuralRibbonIntegrator.PulldownButton(Tab.Analyze.ToString(), panel1.Name, "AnalysisAndCodeCheck", "Analysis & Code Check", 100, (string)null, null, null, null, null, null,
        ContextualHelpType.None);

      StructuralRibbonIntegrator.PushButton(Tab.Analyze.ToString(), panel1.Name, "AnalysisAndCodeCheck", "RobotStructuralAnalysisLink", "Robot Structural Analysis Link", 102, System.Reflection.Assembly.GetExecutingAssembly().Location, "Namespace.Command", (string)null, null, null, null, null, null,
        ContextualHelpType.None);

      StructuralRibbonPanel panel2 = StructuralRibbonIntegrator.AnalyzePanel("Structural Analysis", "Structural Analysis", 100);

      StructuralRibbonIntegrator.PushButton(Tab.Analyze.ToString(), panel2.Name, "AnalyzeInCloud", "Analyze in Cloud", 200, System.Reflection.Assembly.GetExecutingAssembly().Location, "Namespace.Command", (string)null, null, null, null, null, null,
        ContextualHelpType.None);

      StructuralRibbonIntegrator.PushButton(Tab.Analyze.ToString(), panel2.Name, "Results", "Results", 300, System.Reflection.Assembly.GetExecutingAssembly().Location, "Namespace.Command", (string)null, null, null, null, null, null,
        ContextualHelpType.None);

      StructuralRibbonPanel panel3 = StructuralRibbonIntegrator.AnalyzePanel("Structural Analysis", "Structural Analysis", 100);
      if (!IsNewResultsExplorer()) // in old UI case ResultsManager button replaces ResultsExplorer
        StructuralRibbonIntegrator.PushButton(Tab.Analyze.ToString(), panel3.Name, "ResultsManager", "Results Manager", 400, System.Reflection.Assembly.GetExecutingAssembly().Location, "Namespace.Command", (string)null, null, null, null, null, null,
          ContextualHelpType.None);

      StructuralRibbonIntegrator.PushButton(Tab.Analyze.ToString(), panel3.Name, "ResultsExplorer", "Results Explorer", 500, System.Reflection.Assembly.GetExecutingAssembly().Location, "Namespace.Command", (string)null, null, null, null, null, null,
        ContextualHelpType.None);
    }


    /// <summary>
    /// Searches every folder below a base folder two levels above the executing assembly's folder.
    /// For an assembly at A\B\C\x.dll the search starts at A. Returns the first matching folder, or
    /// null if none match.
    /// </summary>
    public static string TryFindREXModuleLocation(string directoryPattern)
    {
      string basePath = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)));
      string[] directories = Directory.GetDirectories(basePath, directoryPattern, SearchOption.AllDirectories);

      if (directories.Length > 0)
      {
        return directories[0];
      }

      return null;
    }

    /// <summary>
    /// Looks for a matching folder directly under the folder two levels above the assembly. There
    /// it reads the XML file for the current UI culture, falling back to en-US. If the
    /// options/option/option/data/data.run chain is present, it creates a tab panel titled with the
    /// outer option's description attribute.
    /// </summary>
    public static StructuralRibbonItem TryLoadREXModule(string directoryPattern, string tabName, string panelName, string xmlFileName)
    {
      string basePath = FullPath(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"..\..\");
      string[] dir = Directory.GetDirectories(basePath, directoryPattern);
      if (dir.Length > 0)
      {
        string xmlFile = Path.Combine(dir[0], CultureInfo.CurrentUICulture.Name, xmlFileName);
        if (!File.Exists(xmlFile))
          xmlFile = Path.Combine(dir[0], "en-US", xmlFileName);

        if (File.Exists(xmlFile))
        {
          StructuralRibbonItem item = new StructuralRibbonItem();
          XDocument xDoc = XDocument.Load(xmlFile);
          var optionsElem = xDoc.Element("options");
          if (optionsElem != null)
          {
            var optionElem = optionsElem.Element("option");
            if (optionElem != null)
            {
              var optionElem2 = optionElem.Element("option");
              if (optionElem2 != null)
              {
                var dataElem = optionElem2.Element("data");
                if (dataElem != null)
                {
                  var dataRunElem = dataElem.Element("data.run");
                  if (dataRunElem != null)
                  {
                    StructuralRibbonIntegrator.TabPanel(tabName, panelName, optionElem.Attribute("description").Value.ToString(), 100);
                  }
                }
              }
            }
          }
        }
      }
      return null;
    }
    /// <summary>
    /// Turns a relative path into an absolute one: "C:\a\b\c" with "..\..\" gives "C:\a\". If
    /// relativePath is rooted or absolutePath is not, absolutePath is returned unchanged.
    /// </summary>
    public static string FullPath(string absolutePath, string relativePath)
    {
      if (!Path.IsPathRooted(relativePath) && Path.IsPathRooted(absolutePath))
      {
        // Going through Uri normalizes the ".." segments. LocalPath is unescaped, so spaces
        // stay as they are.
        Uri uri = new Uri(Path.Combine(absolutePath, relativePath));
        return Path.GetFullPath(uri.LocalPath);
      }
      return absolutePath;
    }
  }

  /// <summary>
  /// Packs OrderFlags into the high 32 bits of a long and a sort order into the low 32 bits.
  /// </summary>
  public static class OrderFlagsTools
  {
    /// <summary>
    /// Example: order 100 with a flags value of 1 gives 0x1_0000_0064, which is 4294967396.
    /// </summary>
    public static long MakeOrder(long order, OrderFlags flags)
    {
      return ((long)flags << 32) | order;
    }

    /// <summary>
    /// Compares only the low order part, so two values that differ only in their flags compare as
    /// equal.
    /// </summary>
    public static int Compare(long order1, long order2)
    {
      return GetOrder(order1).CompareTo(GetOrder(order2));
    }

    /// <summary>
    /// Shifts the flags back down; 4294967396 gives the flags value 1.
    /// </summary>
    public static OrderFlags GetFlags(long order)
    {
      return (OrderFlags)(order >> 32);
    }
    /// <summary>
    /// Keeps the low 32 bits and reads them as a signed int, so 4294967396 gives 100 and a low half
    /// of 0xFFFFFFFF gives -1.
    /// </summary>
    public static long GetOrder(long order)
    {
      return (int)(order & 0xFFFFFFFF);
    }

  }

  /// <summary>
  /// Static ribbon model and its registration API. Panels and buttons are looked up by name before
  /// being added, so registering the same name again returns the existing entry instead of
  /// duplicating it.
  /// </summary>
  public static class StructuralRibbonIntegrator
  {
    internal static StructuralRibbonTabs GetTabs()
    {
      return tabs;
    }

    /// <summary>
    /// Same entry point as Application.OnStartup, for callers that host the integrator themselves.
    /// </summary>
    public static Result Startup(UIControlledApplication application)
    {
      return StructuralRibbonControl.Initialize(application);
    }

    /// <summary>
    /// Bit flags that can be combined; an item is shown when at least one of its flagged
    /// disciplines is enabled, and None never shows it.
    /// </summary>
    [Flags]
    internal enum RevitVisibilityOptions
    {
      None = 0,
      Architecture = 0x1 << 0,
      Structure = 0x1 << 1,
      Piping = 0x1 << 2,
      StructuralAnalysis = 0x1 << 3
    }

    /// <summary>
    /// The one shared model that every registration call fills and that Create turns into ribbon
    /// controls.
    /// </summary>
    static StructuralRibbonTabs tabs = new StructuralRibbonTabs();
    /// <summary>
    /// Maps an item or panel name to the disciplines that make it visible; SetVisibility reads this
    /// map.
    /// </summary>
    static Dictionary<string, RevitVisibilityOptions> itemsVisibility = new Dictionary<string, RevitVisibilityOptions>();

    internal static void Create(UIApplication application)
    {
      tabs.Create(application);
    }

    internal static void UpdateCommands()
    {
      UIFramework.ShortcutsHelper.ReloadCommands();
    }

    public static void EnableItem(string internalName, bool suppress)
    {
      tabs.EnableButton(internalName, suppress);
    }

    /// <summary>
    /// Shortcut for a panel on the "Analyze" tab.
    /// </summary>
    public static StructuralRibbonPanel AnalyzePanel(string panelName, string panelTitle, long panelOrder)
    {
      return TabPanel("Analyze", panelName, panelTitle, panelOrder);
    }

    public static StructuralRibbonPanel AddInsPanel(string panelName, string panelTitle, long panelOrder)
    {
      return TabPanel("AddIns", panelName, panelTitle, panelOrder);
    }
    
    /// <summary>
    /// Finds or creates the tab and then the panel. A later call with the same panel name returns
    /// the existing panel and ignores the new title and order.
    /// </summary>
    public static StructuralRibbonPanel TabPanel(string tabName, string panelName, string panelTitle, long panelOrder)
    {
      // The "Structural Analysis" panel always takes its localized title from resources, whatever
      // title the caller passes.
      if(panelName == "Structural Analysis")
      {
          panelTitle = global::StructuralRibbon.Resources.Resources.PanelTitleStructuralAnalysis;
      }


      // find tab by name
      StructuralRibbonTab tab = tabs.Find(t => t.Name.ToLower() == tabName.ToLower());

      if (tab == null)
      {
        tab = new StructuralRibbonTab() { Name = tabName };
        tabs.Add(tab);
      }

      // find panel by name
      StructuralRibbonPanel panel = tab.Find(p => p.Name == panelName);

      if (panel == null)
      {
        panel = new StructuralRibbonPanel() { Name = panelName, Title = panelTitle, IsVisible = true, Order = panelOrder } ;
        tab.Add(panel);
      }

      return panel;
    }

    /// <summary>
    /// Only changes the model's flag. Returns false when either the tab or the panel is not found.
    /// </summary>
    public static bool TabPanelVisible(string tabName, string panelName, bool isVisible)
    {

      // find tab by name
      StructuralRibbonTab tab = tabs.Find(t => t.Name.ToLower() == tabName.ToLower());


      // find panel by name
      StructuralRibbonPanel panel = tab?.Find(p => p.Name == panelName);

      if (panel != null)
      {
        panel.IsVisible = isVisible;
        return true;
      }

      return false;
    }

    /// <summary>
    /// A null name sends this to the separator branch of the panel-level PushButton, and the
    /// separator keeps the given order.
    /// </summary>
    public static void AddSeparator(string tabName, string panelName, long order)
    {
      PushButton(tabName, panelName, null, null, order, null, null, (string)null, null, null, null, null, null, ContextualHelpType.None);
    }

    public static StructuralRibbonItem PushButton(string tabName, string panelName, string buttonName, string buttonText, long buttonOrder, string assemblyName, string className,
      string imagePath, string largeImagePath, string toolTip = null, string toolTipDescription = null, string tooltipImagePath = null, string helpPath = null, ContextualHelpType helpType = ContextualHelpType.None, string keyTip = null)
    {
      // Each non-null image path becomes a BitmapImage through a Uri, so the path must be an
      // absolute file path; a null path gives no image.
      return PushButton(tabName, panelName, buttonName, buttonText, buttonOrder, assemblyName, className, imagePath == null ? null : new BitmapImage(new Uri(imagePath)),
        largeImagePath == null ? null : new BitmapImage(new Uri(largeImagePath)), toolTip, toolTipDescription, tooltipImagePath == null ? null : new BitmapImage(new Uri(tooltipImagePath)), helpPath, helpType, keyTip);
    }

    /// <summary>
    /// Adds a command button directly to a panel. Returns null if the panel is missing or a
    /// separator was added, and returns the existing button unchanged if one with that name is
    /// already there.
    /// </summary>
    public static StructuralRibbonItem PushButton(string tabName, string panelName, string name, string text, long order, string assemblyPath, string commandId,
      System.Windows.Media.ImageSource image, System.Windows.Media.ImageSource largeImage, string toolTip = null, string longDescription = null, System.Windows.Media.ImageSource tooltipImage = null, string contextualHelpId = null,
      ContextualHelpType contextualHelpType = ContextualHelpType.None, string uiAutomationID = null)
    {
      StructuralRibbonPanel panel = tabs.FindPanel(tabName, panelName);

      if (panel != null)
      {
        if (string.IsNullOrEmpty(name))
        {
          panel.Add(new StructuralRibbonItem() { IsSeparator = true, Order = order });
        }
        else
        {
          StructuralRibbonItem item = panel.Find(i => i.Name == name);

          if (item == null)
          {
            item = new StructuralRibbonItem() { Name = name, Text = text, Order = order };
            item.AssemblyName = assemblyPath;
            item.ClassName = commandId;
            item.Image = image;
            item.LargeImage = largeImage;
            item.ToolTip = toolTip;
            item.ToolTipDescription = longDescription;
            item.ToolTipImage = tooltipImage;
            item.HelpPath = contextualHelpId;
            item.HelpType = contextualHelpType;
            // The uiAutomationID argument is stored in KeyTip.
            item.KeyTip = uiAutomationID;

            panel.Add(item);

            return item;
          }
          else return item;
        }
      }

      return null;
    }


    public static StructuralRibbonItem PushButton(string tabName, string panelName, string pulldownButtonName, string buttonName, string buttonText, long buttonOrder, string assemblyName, string className,
      string imagePath, string largeImagePath, string toolTip = null, string toolTipDescription = null, string tooltipImagePath = null, string helpPath = null, ContextualHelpType helpType = ContextualHelpType.None, string keyTip = null)
    {
      return PushButton(tabName, panelName, pulldownButtonName, buttonName, buttonText, buttonOrder, assemblyName, className, imagePath == null ? null : new BitmapImage(new Uri(imagePath)),
        largeImagePath == null ? null : new BitmapImage(new Uri(largeImagePath)), toolTip, toolTipDescription, tooltipImagePath == null ? null : new BitmapImage(new Uri(tooltipImagePath)), helpPath, helpType, keyTip);
    }

    /// <summary>
    /// Adds a button inside an existing pulldown found by itemsButtonName. Nothing is added, and
    /// null is returned, if the panel or the pulldown is missing.
    /// </summary>
    public static StructuralRibbonItem PushButton(string tabName, string panelName, string itemsButtonName, string buttonName, string buttonText, long buttonOrder, string assemblyName, string className,
      System.Windows.Media.ImageSource image, System.Windows.Media.ImageSource largeImage, string toolTip = null, string toolTipDescription = null, System.Windows.Media.ImageSource tooltipImage = null, string helpPath = null,
      ContextualHelpType helpType = ContextualHelpType.None, string keyTip = null)
    {
      StructuralRibbonPanel panel = tabs.FindPanel(tabName, panelName);

      if (panel != null)
      {
        StructuralRibbonItem itemsItem = panel.Find(i => i.Name == itemsButtonName);

        if (itemsItem != null)
        {
          if (string.IsNullOrEmpty(buttonName))
          {
            // Separators inside a pulldown are created without an Order value.
            itemsItem.Add(new StructuralRibbonItem() { IsSeparator = true });
          }
          else
          {
            StructuralRibbonItem item = itemsItem.Find(i => i.Name == buttonName);

            if (item == null)
            {
              item = new StructuralRibbonItem() { Name = buttonName, Text = buttonText, Order = buttonOrder };
              item.AssemblyName = assemblyName;
              item.ClassName = className;
              item.Image = image;
              item.LargeImage = largeImage;
              item.ToolTip = toolTip;
              item.ToolTipDescription = toolTipDescription;
              item.ToolTipImage = tooltipImage;
              item.HelpPath = helpPath;
              item.HelpType = helpType;
              item.KeyTip = keyTip;

              itemsItem.Add(item);
              return item;
            }
            else return item;
          }
        }
      }

      return null;
    }

    public static StructuralRibbonItem PulldownButton(string tabName, string panelName, string buttonName, string buttonText, long buttonOrder,
      string imagePath, string largeImagePath, string toolTip = null, string toolTipDescription = null, string tooltipImagePath = null,
      string helpPath = null, ContextualHelpType helpType = ContextualHelpType.None)
    {
      return PulldownButton(tabName, panelName, buttonName, buttonText, buttonOrder, imagePath == null ? null : new BitmapImage(new Uri(imagePath)),
        largeImagePath == null ? null : new BitmapImage(new Uri(largeImagePath)), toolTip, toolTipDescription, tooltipImagePath == null ? null : new BitmapImage(new Uri(tooltipImagePath)),
        helpPath, helpType);
    }

    /// <summary>
    /// Creates the pulldown container itself. It has no assembly or command class; its child
    /// buttons come from the pulldown overload of PushButton.
    /// </summary>
    public static StructuralRibbonItem PulldownButton(string tabName, string panelName, string Name, string Text, long Order, 
      System.Windows.Media.ImageSource image, System.Windows.Media.ImageSource largeImage, string toolTip = null, string toolTipDescription = null, System.Windows.Media.ImageSource tooltipImage = null,
      string helpPath = null, ContextualHelpType helpType = ContextualHelpType.None)
    {
      StructuralRibbonPanel panel = tabs.FindPanel(tabName, panelName);

      if (panel != null)
      {
        if (string.IsNullOrEmpty(Name))
        {
          panel.Add(new StructuralRibbonItem() { IsSeparator = true });
        }
        else
        {
          StructuralRibbonItem item = panel.Find(i => i.Name == Name);

          if (item == null)
          {
            item = new StructuralRibbonItem() { Name = Name, Text = Text, Order = Order };
            item.Image = image;
            item.LargeImage = largeImage;
            item.ToolTip = toolTip;
            item.ToolTipDescription = toolTipDescription;
            item.ToolTipImage = tooltipImage;
            item.HelpPath = helpPath;
            item.HelpType = helpType;

            panel.Add(item);

            return item;
          }
        }
      }

      return null;
    }
    
    /// <summary>
    /// For each registered name, sets the matching item's visibility, or failing that the matching
    /// panel's. Example: options set to StructuralAnalysis is visible only when
    /// IsStructuralAnalysisEnabled is true. A null application, or an entry with no Revit control
    /// attached, is skipped.
    /// </summary>
    internal static void SetVisibility(Autodesk.Revit.ApplicationServices.Application app)
    {
      if (app == null) return;

      foreach (string name in itemsVisibility.Keys)
      {
        var options = itemsVisibility[name];

        bool isVisible = ((app.IsArchitectureEnabled && ((options & RevitVisibilityOptions.Architecture) == RevitVisibilityOptions.Architecture)) || (app.IsPipingEnabled && ((options & RevitVisibilityOptions.Piping) == RevitVisibilityOptions.Piping)) || (app.IsStructureEnabled && ((options & RevitVisibilityOptions.Structure) == RevitVisibilityOptions.Structure)) || (app.IsStructuralAnalysisEnabled&& ((options & RevitVisibilityOptions.StructuralAnalysis) == RevitVisibilityOptions.StructuralAnalysis)));

        StructuralRibbonItem item = tabs.FindItem(name);

        if (item != null && item.RevitItem != null)
        {
          item.RevitItem.Visible = isVisible;
        }
        else
        {
          StructuralRibbonPanel panel = tabs.FindPanel(name);
          if (panel != null && panel.RevitPanel != null)
          {
            panel.RevitPanel.Visible = isVisible;
          }
        }
      }
    }

    /// <summary>
    /// Adds the name or overwrites its previous options, so the last call wins.
    /// </summary>
    internal static void SetItemVisibility(string itemName, RevitVisibilityOptions options)
    {
      if (!itemsVisibility.ContainsKey(itemName))
        itemsVisibility.Add(itemName, options);
      else
        itemsVisibility[itemName] = options;
    }
  }
}
