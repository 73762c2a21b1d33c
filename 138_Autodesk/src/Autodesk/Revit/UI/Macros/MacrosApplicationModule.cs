using System;
using System.Collections.Generic;

namespace Autodesk.Revit.UI.Macros
{
  /// <summary>
  /// Macro entry point. Initialize must run before use, because it binds the native UI application.
  /// Ribbon creation and lookup always throw here.
  /// </summary>
  public abstract class ApplicationEntryPoint : UIApplication, Autodesk.Revit.DB.Macros.IEntryPoint
  {
    private string m_addinFolder;

    public ApplicationEntryPoint()
    {
    }

    /// <summary>
    /// Initializes the entry point from the hosting UI application.
    /// </summary>
    /// <param name="obj">Value of the obj.</param>
    /// <param name="addinFolder">Value of the addinFolder.</param>
    public unsafe void Initialize(object obj, string addinFolder)
    {
      m_addinFolder = addinFolder;

      UIApplication pUiApplication = obj as UIApplication;
      if (null != pUiApplication)
      {
        setNativeUIApplication(pUiApplication.getProxyAsUIApplicationProxy().getNativeObjectAsUIApplication());
      }
      else
      {
        throw new Autodesk.Revit.Exceptions.ApplicationException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Source\\MacrosApplicationModule.cpp", 33, "Autodesk::Revit::UI::Macros::ApplicationEntryPoint::Initialize"), "obj is not of Autodesk.Revit.Application Type");
      }
    }

    /// <summary>
    /// Notifies the derived class that initialization has finished.
    /// </summary>
    public virtual void FinishInitializationEO()
    {
      FinishInitialization();
    }

    void Autodesk.Revit.DB.Macros.IEntryPoint.FinishInitialization()
    {
      FinishInitializationEO();
    }

    /// <summary>
    /// Notifies the derived class that the application is shutting down.
    /// </summary>
    public virtual void OnShutdownEO()
    {
      OnShutdown();
    }

    void Autodesk.Revit.DB.Macros.IEntryPoint.OnShutdown()
    {
      OnShutdownEO();
    }

    /// <summary>
    /// Null until Initialize has been called.
    /// </summary>
    public string AddinFolder
    {
      get
      {
        return m_addinFolder;
      }
    }

    // Specialized for macros 
    /// <summary>
    /// Creates a new custom tab in the Ribbon. Not supported in Macros.
    /// </summary>
    /// <param name="tabName">The name of the tab.</param>
    public override void CreateRibbonTab(string tabName)
    {
      throw new Autodesk.Revit.Exceptions.InvalidOperationException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Source\\MacrosApplicationModule.cpp", 39, "Autodesk::Revit::UI::Macros::ApplicationEntryPoint::CreateRibbonTab"), "The method CreateRibbonTab is not supported in Macros.");
    }

    // Specialized for macros
    /// <summary>
    /// Creates a custom panel on a specified Ribbon tab. Not supported in Macros.
    /// </summary>
    /// <param name="tab">The Ribbon tab will contain the new panel</param>
    /// <param name="panelName">The name of the new panel.</param>
    public override RibbonPanel CreateRibbonPanel(Tab tab, string panelName)
    {
      throw new Autodesk.Revit.Exceptions.InvalidOperationException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Source\\MacrosApplicationModule.cpp", 54, "Autodesk::Revit::UI::Macros::ApplicationEntryPoint::CreateRibbonPanel"), "The method CreateRibbonPanel is not supported in Macros.");
    }

    // Specialized for macros
    /// <summary>
    /// Creates a custom panel in the Modify tab. Not supported in Macros.
    /// </summary>
    /// <param name="panelName">The name of the new panel.</param>
    public override RibbonPanel CreateRibbonPanel(string panelName)
    {
      throw new Autodesk.Revit.Exceptions.InvalidOperationException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Source\\MacrosApplicationModule.cpp", 49, "Autodesk::Revit::UI::Macros::ApplicationEntryPoint::CreateRibbonPanel"), "The method CreateRibbonPanel is not supported in Macros.");
    }

    // Specialized for macros
    /// <summary>
    /// Creates a custom panel on the Ribbon tab. Not supported in Macros.
    /// </summary>
    /// <param name="tabName">The name of the Ribbon tab which will contain the new panel.</param>
    /// <param name="panelName">The name of the new panel.</param>
    public override RibbonPanel CreateRibbonPanel(string tabName, string panelName)
    {
      throw new Autodesk.Revit.Exceptions.InvalidOperationException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Source\\MacrosApplicationModule.cpp", 44, "Autodesk::Revit::UI::Macros::ApplicationEntryPoint::CreateRibbonPanel"), "The method CreateRibbonPanel is not supported in Macros.");
    }

    // Specialized for macros

    /// <summary>
    /// Retrieves a list of custom ribbon panels in the target tab. Not supported in Macros.
    /// </summary>
    /// <param name="tabName">The tab name to retrieve panels from.</param>
    public override List<RibbonPanel> GetRibbonPanels(string tabName)
    {
      throw new Autodesk.Revit.Exceptions.InvalidOperationException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Source\\MacrosApplicationModule.cpp", 59, "Autodesk::Revit::UI::Macros::ApplicationEntryPoint::GetRibbonPanels"), "The method GetRibbonPanels is not supported in Macros.");
    }

    // Specialized for macros

    /// <summary>
    /// Gets the list of custom ribbon panels in the target tab. Not supported in Macros.
    /// </summary>
    /// <param name="tab">The tab to retrieve panels from.</param>
    public override List<RibbonPanel> GetRibbonPanels(Tab tab)
    {
      throw new Autodesk.Revit.Exceptions.InvalidOperationException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Source\\MacrosApplicationModule.cpp", 69, "Autodesk::Revit::UI::Macros::ApplicationEntryPoint::GetRibbonPanels"), "The method GetRibbonPanels is not supported in Macros.");
    }
    // Specialized for macros

    /// <summary>
    /// Gets all the custom ribbon panels that you have created via the UI API. Not supported in Macros.
    /// </summary>
    public override List<RibbonPanel> GetRibbonPanels()
    {
      throw new Autodesk.Revit.Exceptions.InvalidOperationException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Source\\MacrosApplicationModule.cpp", 64, "Autodesk::Revit::UI::Macros::ApplicationEntryPoint::GetRibbonPanels"), "The method GetRibbonPanels is not supported in Macros.");
    }


    protected virtual void FinishInitialization() {}
    protected virtual void OnShutdown() {}

    /// <summary>
    /// Defaults to an empty string. Derived classes may override it.
    /// </summary>
    protected virtual string PrimaryCookie
    {
      get
      {
        return "";
      }
    }
  }

  internal class MacrosHelper
  {
    public static unsafe UIDocument GetDocument(MFCDoc* pMFCDoc)
    {
      return new UIDocument(pMFCDoc);
    }
  }
}
