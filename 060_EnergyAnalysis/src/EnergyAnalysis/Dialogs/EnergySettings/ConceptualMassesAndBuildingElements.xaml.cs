/*
 * Builds the energy-settings page for conceptual masses and building elements by filling the
 * page's property grid through a settings-grid builder supplied by the owning dialog. Rows appear
 * in the order they are added, each group headed by a title. Phase and level choices come from the
 * dialog's document. The phase rows are indented and enabled only while the "only the following
 * are included" flag is false. The thermal-property buttons call handlers on the owning dialog.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EnergyAnalysis.Dialogs.EnergySettings.Util;
using Autodesk.Revit.DB;

namespace EnergyAnalysis.Dialogs.EnergySettings
{
    /// <summary>
    /// Interaction logic for ConceptualMassesAndBuildingElements.xaml
    /// </summary>
    public partial class ConceptualMassesAndBuildingElements : global::System.Windows.Controls.Page
    {
        public ConceptualMassesAndBuildingElements(EnergySettingsDialog energySettingsDialog)
        {
            // Must run before the builder is made, because it creates the propGrid control the
            // builder writes into.
            InitializeComponent();

            SettingsGridBuilder gridBuilder = energySettingsDialog.MakeSettingsGridBuilder(propGrid);

            gridBuilder.AddTitle(Properties.Resources.StringEnergySettingsHeader_Filter);
            gridBuilder.AddBoolSetting(BuiltInParameter.IES_PARAM_ONLY_THE_FOLLOWING_ARE_INCLUDED_IN_THE_ENERGY_ANALYSIS);
            // The returned list holds the framework elements created for the phase row, so they
            // can be indented and enabled or disabled as a group.
            List<FrameworkElement> namesAndControls = gridBuilder.AddElementChoiceSetting(BuiltInParameter.IES_PARAM_ENERGY_ANALYSIS_PHASE, Util.Util.GetPhases(energySettingsDialog.Document));

            // Only the first returned element is indented, which offsets the phase row under the
            // filter flag.
            gridBuilder.Indent(namesAndControls.First());
            // The predicate negates the flag's value, so the phase row is enabled only while the
            // filter flag is false. For example, a flag value of true disables the row.
            gridBuilder.EnableConditionally(namesAndControls, energySettingsDialog.SettingsWrapper.BoolParam, BuiltInParameter.IES_PARAM_ONLY_THE_FOLLOWING_ARE_INCLUDED_IN_THE_ENERGY_ANALYSIS, (obj) => !(bool)obj);

            gridBuilder.AddTitle(Properties.Resources.StringEnergySettingsHeader_GeneralSettings);
            gridBuilder.AddElementChoiceSetting(BuiltInParameter.IES_PARAM_ANALYTICAL_BOTTOM_LEVEL_FOR_NON_STRUCTURAL_WALLS, Util.Util.GetLevels(energySettingsDialog.Document));
            gridBuilder.AddDoubleSetting(BuiltInParameter.IES_PARAM_GAP_TOLERANCE_DISTANCE_FOR_COINCIDENT_SPACE_BOUNDARIES);
            gridBuilder.AddDoubleSetting(BuiltInParameter.IES_PARAM_INTERNAL_SPACE_FACE_SPACING_1);
            // The ratio value and its enabled flag are separate rows, and no conditional enabling
            // links them.
            gridBuilder.AddDoubleSetting(BuiltInParameter.ENERGY_SETTINGS_RATIO_GLOBAL);
            gridBuilder.AddBoolSetting(BuiltInParameter.ENERGY_SETTINGS_RATIO_ENABLED_GLOBAL);
            gridBuilder.AddBuildingTypeChoiceSetting(BuiltInParameter.IES_PARAM_BUILDING_TYPE);

            gridBuilder.AddTitle(Properties.Resources.StringEnergySettingsHeader_AssignToUnconditioned);
            gridBuilder.AddDoubleSetting(BuiltInParameter.IES_PARAM_ANALYTICAL_TOLERANCE_MAX);
            gridBuilder.AddDoubleSetting(BuiltInParameter.IES_PARAM_ANALYTICAL_TOLERANCE_MIN);

            gridBuilder.AddTitle(Properties.Resources.StringEnergySettingsHeader_MaterialThermalProperties);
            // Each button is tied to a parameter and to a handler on the owning dialog, which
            // opens the matching types dialog.
            gridBuilder.AddButton(BuiltInParameter.ENERGY_SETTINGS_THERMAL_PROPERTIES_SET, energySettingsDialog.Button_ShowConceptualTypesDialog);
            gridBuilder.AddButton(BuiltInParameter.ENERGY_SETTINGS_BUILDING_ELEMENTS_THERMAL_PROPERTIES_SET, energySettingsDialog.Button_ShowSchematicTypesDialog);
            gridBuilder.AddBoolSetting(BuiltInParameter.ENERGY_SETTINGS_USE_MATERIAL_THERMAL_PROPERTIES);

            gridBuilder.AddTitle(Properties.Resources.StringEnergySettingsHeader_ConceptualMass);
            gridBuilder.AddDoubleSetting(BuiltInParameter.ENERGY_SETTINGS_GAP_TOLERANCE);
            gridBuilder.AddDoubleSetting(BuiltInParameter.ENERGY_SETTINGS_MASS_AREA_GAP_TOLERANCE);
        }
    }
}
