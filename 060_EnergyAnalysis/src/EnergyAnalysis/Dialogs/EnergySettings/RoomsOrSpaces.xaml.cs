/*
 * Builds the settings page for the Rooms and Spaces modes by adding rows through the dialog's grid
 * builder, section by section: filter, general settings, material thermal properties and advanced
 * settings. The rows edit the dialog's shared settings wrapper. The two type buttons reuse the
 * dialog's handlers, which commit and restart the batch around the other dialog.
 */
namespace EnergyAnalysis.Dialogs.EnergySettings;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Util;

/// <summary>
/// Interaction logic for RoomsOrSpaces.xaml
/// </summary>
public partial class RoomsOrSpaces : Page
{
  public RoomsOrSpaces(EnergySettingsDialog energySettingsDialog)
  {
    InitializeComponent();

    var builder = energySettingsDialog.MakeSettingsGridBuilder(propGrid);

    builder.AddTitle(Properties.Resources.StringEnergySettingsHeader_Filter);
    builder.AddElementChoiceSetting(
      BuiltInParameter.ENERGY_ANALYSIS_PHASE,
      Util.Util.GetPhases(energySettingsDialog.Document));

    builder.AddTitle(Properties.Resources.StringEnergySettingsHeader_GeneralSettings);
    builder.AddElementChoiceSetting(
      BuiltInParameter.ENERGY_ANALYSIS_LEVEL,
      Util.Util.GetLevels(energySettingsDialog.Document));
    // Building type uses its own row type, which pairs the choice with a button that opens the
    // building types dialog.
    builder.AddBuildingTypeChoiceSetting(BuiltInParameter.ENERGY_ANALYSIS_BUILDING_TYPE);

    builder.AddTitle(Properties.Resources.StringEnergySettingsHeader_MaterialThermalProperties);
    builder.AddButton(BuiltInParameter.ENERGY_ANALYSIS_MATERIAL,
      energySettingsDialog.Button_ShowConceptualTypesDialog);
    builder.AddButton(BuiltInParameter.ENERGY_ANALYSIS_WALL_TYPE,
      energySettingsDialog.Button_ShowSchematicTypesDialog);
    builder.AddBoolSetting(BuiltInParameter.RBS_ENERGY_ANALYSIS_INCLUDE_ADIABATIC_MATERIAL);

    builder.AddTitle(Properties.Resources.StringEnergySettingsHeader_AdvancedSettings);
    builder.AddEnumChoiceSetting<gbXMLExportComplexity>(BuiltInParameter.ENERGY_ANALYSIS_MODE_COMPLEXITY);
    builder.AddDoubleSetting(BuiltInParameter.ENERGY_ANALYSIS_PLENUM_CEILING_HEIGHT);

    builder.AddEnumChoiceSetting<gbXMLExportBuildingEnvelope>(
      BuiltInParameter.ENERGY_ANALYSIS_EXPORT_BUILDING_ENVELOPE);

    // Keeps the controls of the export range row so they can be indented and enabled only under
    // the envelope setting above.
    var rowBelowSetting = builder.AddDoubleSetting(BuiltInParameter.ENERGY_ANALYSIS_EXPORT_RANGE);
    
    // Only the first control of the row is indented, to show that it depends on the envelope
    // setting.
    builder.Indent(rowBelowSetting.First());
    
    // The export range row is enabled only while the building envelope parameter holds
    // gbXMLSurfacesAtAnGivenHeight; the predicate casts the raw value from IntParam to that enum
    // before comparing.
    builder.EnableConditionally(rowBelowSetting, energySettingsDialog.SettingsWrapper.IntParam,
      BuiltInParameter.ENERGY_ANALYSIS_EXPORT_BUILDING_ENVELOPE,
      (obj) => (gbXMLExportBuildingEnvelope)obj is gbXMLExportBuildingEnvelope.gbXMLSurfacesAtAnGivenHeight);
  }
}
