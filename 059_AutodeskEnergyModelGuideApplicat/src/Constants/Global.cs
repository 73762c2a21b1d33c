using Autodesk.EnergyModelGuide.Application.Properties;
namespace Autodesk.EnergyModelGuide.Application.Constants;

/// <summary>
///     Constants and shared data objects used across multiple places in the code
/// </summary>
public static class Global
{
    #region Constants
    /// <summary>
    /// The GUID of the docking pane that is created - needs to be defined in the manifest as well
    /// </summary>
    public const string DockablePanelGuid = "{9E6DBF1E-059A-47DE-A872-794E0E756582}";

    /// <summary>
    /// The command Id for the "Energy Model Guide" command (needs to be defined in the manifest file as well)
    /// </summary>
    public const string RevitCommandId = "ID_ENERGY_MODEL_GUIDE";
    /// <summary>
    /// Revit help Id for MEP spaces
    /// </summary>
    public const string SpacesHelpId = "HID_OBJECTS_MEP_SPACE";

    /// <summary>
    /// The number of Revit elements above which we count the model as "large" and show a warning 
    /// </summary>
    public const long NumberOfElementsForWarningMessage = 100000;

    /// <summary>
    /// Milliseconds, passed as the tooltip initial show delay.
    /// </summary>
    public const int TooltipInitialShowDelay = 300; // milliseconds

    /// <summary>
    /// The minimum analytical resolution
    /// </summary>
    public const double MinAnalyticalResolution = 0.25d;

    /// <summary>
    /// The minimum analytical spaces resolution
    /// </summary>
    public const double MinAnalyticalSpaceResolution = 0.5d;

    /// <summary>
    /// A 0.25 tick over 0.25-10 gives 40 stops on the resolution slider.
    /// </summary>
    public const double AnalyticalResolutionTickFrequency = 0.25d;

    public const double MaxAnalyticalResolution = 10.0d;
    
    /// <summary>
    /// The same length unit as EnergySettingsValues.PerimeterDepth.
    /// </summary>
    public const double DefaultPerimeterZoneDepth = 20.0d;
    
    /// <summary>
    /// Percent, so 40 means 40% of wall area is glazed.
    /// </summary>
    public const int DefaultConceptualMassPercentageGlazing = 40;
    #endregion
    
    #region Properties
    public static string Transaction_CreateEam => Resources.Transaction_CreateEam;
    public static string Transaction_CreateAnalyticalView => Resources.Transaction_CreateAnalyticalView;
    public static string AnalyticalSpaces => Resources.AnalyticalSpaces;
    public static string AnalyticalSurfaces => Resources.AnalyticalSurfaces;
    /// <summary>
    /// Set on each command run from the document's length unit; shared static state for the whole
    /// panel.
    /// </summary>
    public static bool IsMetric { get; set; }
    #endregion
    
}
