namespace Autodesk.EnergyModelGuide.Application.Properties {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.EnergyModelGuide.Application.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        public static string AddDetailedElements {
            get {
                return ResourceManager.GetString("AddDetailedElements", resourceCulture);
            }
        }
        public static string AddMassing {
            get {
                return ResourceManager.GetString("AddMassing", resourceCulture);
            }
        }
        public static string AddSpaces {
            get {
                return ResourceManager.GetString("AddSpaces", resourceCulture);
            }
        }
        public static string AdjustAnalyticalResolution {
            get {
                return ResourceManager.GetString("AdjustAnalyticalResolution", resourceCulture);
            }
        }
        public static string AnalyticalSpaces {
            get {
                return ResourceManager.GetString("AnalyticalSpaces", resourceCulture);
            }
        }
        public static string AnalyticalSpacesAndSurfaces {
            get {
                return ResourceManager.GetString("AnalyticalSpacesAndSurfaces", resourceCulture);
            }
        }
        public static string AnalyticalSurfaces {
            get {
                return ResourceManager.GetString("AnalyticalSurfaces", resourceCulture);
            }
        }
        public static string Apply {
            get {
                return ResourceManager.GetString("Apply", resourceCulture);
            }
        }
        public static string BuildingType {
            get {
                return ResourceManager.GetString("BuildingType", resourceCulture);
            }
        }
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        public static string Ceiling {
            get {
                return ResourceManager.GetString("Ceiling", resourceCulture);
            }
        }
        public static string ConceptualGlazingPercentage {
            get {
                return ResourceManager.GetString("ConceptualGlazingPercentage", resourceCulture);
            }
        }
        public static string ConceptualPercentageGlazing {
            get {
                return ResourceManager.GetString("ConceptualPercentageGlazing", resourceCulture);
            }
        }
        public static string ConfigureA3dViewForEam {
            get {
                return ResourceManager.GetString("ConfigureA3dViewForEam", resourceCulture);
            }
        }
        public static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        public static string CreateEam {
            get {
                return ResourceManager.GetString("CreateEam", resourceCulture);
            }
        }
        public static string CreateInitialEAM {
            get {
                return ResourceManager.GetString("CreateInitialEAM", resourceCulture);
            }
        }
        public static string CreatingAnEnergyAnalyticalModelMay {
            get {
                return ResourceManager.GetString("CreatingAnEnergyAnalyticalModelMay", resourceCulture);
            }
        }
        public static string DefineGroundPlane {
            get {
                return ResourceManager.GetString("DefineGroundPlane", resourceCulture);
            }
        }
        public static string DefinePerimeterZoneDepth {
            get {
                return ResourceManager.GetString("DefinePerimeterZoneDepth", resourceCulture);
            }
        }
        public static string DockablePanelTitle {
            get {
                return ResourceManager.GetString("DockablePanelTitle", resourceCulture);
            }
        }
        public static string Door {
            get {
                return ResourceManager.GetString("Door", resourceCulture);
            }
        }
        public static string EnableTheUseOfDetailedElements {
            get {
                return ResourceManager.GetString("EnableTheUseOfDetailedElements", resourceCulture);
            }
        }
        public static string EnergyModelGuide {
            get {
                return ResourceManager.GetString("EnergyModelGuide", resourceCulture);
            }
        }
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        public static string Error_CouldNotOpenPane {
            get {
                return ResourceManager.GetString("Error_CouldNotOpenPane", resourceCulture);
            }
        }
        public static string Error_EnergyModelNotValid {
            get {
                return ResourceManager.GetString("Error_EnergyModelNotValid", resourceCulture);
            }
        }
        public static string Error_No3DViewFamilyTypeFound {
            get {
                return ResourceManager.GetString("Error_No3DViewFamilyTypeFound", resourceCulture);
            }
        }
        public static string ExteriorWall {
            get {
                return ResourceManager.GetString("ExteriorWall", resourceCulture);
            }
        }
        public static string Fastest {
            get {
                return ResourceManager.GetString("Fastest", resourceCulture);
            }
        }
        public static string Floor {
            get {
                return ResourceManager.GetString("Floor", resourceCulture);
            }
        }
        public static string ForConceptualMassingSpecify {
            get {
                return ResourceManager.GetString("ForConceptualMassingSpecify", resourceCulture);
            }
        }
        public static string GetStarted {
            get {
                return ResourceManager.GetString("GetStarted", resourceCulture);
            }
        }
        public static string Glazing {
            get {
                return ResourceManager.GetString("Glazing", resourceCulture);
            }
        }
        public static string HelpAddSpaces {
            get {
                return ResourceManager.GetString("HelpAddSpaces", resourceCulture);
            }
        }
        public static string HelpBuildingTypes {
            get {
                return ResourceManager.GetString("HelpBuildingTypes", resourceCulture);
            }
        }
        public static string HelpConceptualMassing {
            get {
                return ResourceManager.GetString("HelpConceptualMassing", resourceCulture);
            }
        }
        public static string HelpFamilies {
            get {
                return ResourceManager.GetString("HelpFamilies", resourceCulture);
            }
        }
        public static string HelpHideElements {
            get {
                return ResourceManager.GetString("HelpHideElements", resourceCulture);
            }
        }
        public static string HelpTargetPercentageGlazing {
            get {
                return ResourceManager.GetString("HelpTargetPercentageGlazing", resourceCulture);
            }
        }
        public static string HideElements {
            get {
                return ResourceManager.GetString("HideElements", resourceCulture);
            }
        }
        public static string HighRes {
            get {
                return ResourceManager.GetString("HighRes", resourceCulture);
            }
        }

        public static global::System.Drawing.Icon Icon {
            get {
                object obj = ResourceManager.GetObject("Icon", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        public static string InteriorWall {
            get {
                return ResourceManager.GetString("InteriorWall", resourceCulture);
            }
        }
        public static string LearnMoreAbout {
            get {
                return ResourceManager.GetString("LearnMoreAbout", resourceCulture);
            }
        }
        public static string Level {
            get {
                return ResourceManager.GetString("Level", resourceCulture);
            }
        }
        public static string Levels {
            get {
                return ResourceManager.GetString("Levels", resourceCulture);
            }
        }
        public static string LinkedModelInEam {
            get {
                return ResourceManager.GetString("LinkedModelInEam", resourceCulture);
            }
        }
        public static string LinkedModelsThatAreMarked {
            get {
                return ResourceManager.GetString("LinkedModelsThatAreMarked", resourceCulture);
            }
        }
        public static string LowRes {
            get {
                return ResourceManager.GetString("LowRes", resourceCulture);
            }
        }
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        public static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }

        public static global::System.Drawing.Bitmap PanelImage {
            get {
                object obj = ResourceManager.GetObject("PanelImage", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static string PerimeterZoneDivision {
            get {
                return ResourceManager.GetString("PerimeterZoneDivision", resourceCulture);
            }
        }
        public static string Phase {
            get {
                return ResourceManager.GetString("Phase", resourceCulture);
            }
        }
        public static string Previous {
            get {
                return ResourceManager.GetString("Previous", resourceCulture);
            }
        }
        public static string ProjectPhase {
            get {
                return ResourceManager.GetString("ProjectPhase", resourceCulture);
            }
        }
        public static string PropertiesOfSchematic {
            get {
                return ResourceManager.GetString("PropertiesOfSchematic", resourceCulture);
            }
        }
        public static string PropertiesOfSchematicTypes {
            get {
                return ResourceManager.GetString("PropertiesOfSchematicTypes", resourceCulture);
            }
        }
        public static string Roof {
            get {
                return ResourceManager.GetString("Roof", resourceCulture);
            }
        }
        public static string RoomBoundingLinkedModels {
            get {
                return ResourceManager.GetString("RoomBoundingLinkedModels", resourceCulture);
            }
        }
        public static string SchematicTypes {
            get {
                return ResourceManager.GetString("SchematicTypes", resourceCulture);
            }
        }
        public static string SelectTheBuildingType {
            get {
                return ResourceManager.GetString("SelectTheBuildingType", resourceCulture);
            }
        }
        public static string SelectTheElementsInThe3D {
            get {
                return ResourceManager.GetString("SelectTheElementsInThe3D", resourceCulture);
            }
        }
        public static string SetBuildingType {
            get {
                return ResourceManager.GetString("SetBuildingType", resourceCulture);
            }
        }
        public static string SetPerimeterZone {
            get {
                return ResourceManager.GetString("SetPerimeterZone", resourceCulture);
            }
        }
        public static string SetUp {
            get {
                return ResourceManager.GetString("SetUp", resourceCulture);
            }
        }
        public static string SetUpTheRevitProject {
            get {
                return ResourceManager.GetString("SetUpTheRevitProject", resourceCulture);
            }
        }
        public static string SpecifyTheLevelBelowWhich {
            get {
                return ResourceManager.GetString("SpecifyTheLevelBelowWhich", resourceCulture);
            }
        }
        public static string Skylight {
            get {
                return ResourceManager.GetString("Skylight", resourceCulture);
            }
        }
        public static string Slab {
            get {
                return ResourceManager.GetString("Slab", resourceCulture);
            }
        }
        public static string Slowest {
            get {
                return ResourceManager.GetString("Slowest", resourceCulture);
            }
        }
        public static string SpacesCanAlsoBeAdded {
            get {
                return ResourceManager.GetString("SpacesCanAlsoBeAdded", resourceCulture);
            }
        }
        public static string SpacesContainDefinedInformation {
            get {
                return ResourceManager.GetString("SpacesContainDefinedInformation", resourceCulture);
            }
        }
        public static string SurfaceType_Ceiling {
            get {
                return ResourceManager.GetString("SurfaceType_Ceiling", resourceCulture);
            }
        }
        public static string SurfaceType_ExposedFloor {
            get {
                return ResourceManager.GetString("SurfaceType_ExposedFloor", resourceCulture);
            }
        }
        public static string SurfaceType_ExteriorWall {
            get {
                return ResourceManager.GetString("SurfaceType_ExteriorWall", resourceCulture);
            }
        }
        public static string SurfaceType_InteriorFloor {
            get {
                return ResourceManager.GetString("SurfaceType_InteriorFloor", resourceCulture);
            }
        }
        public static string SurfaceType_InteriorWall {
            get {
                return ResourceManager.GetString("SurfaceType_InteriorWall", resourceCulture);
            }
        }
        public static string SurfaceType_RaisedFloor {
            get {
                return ResourceManager.GetString("SurfaceType_RaisedFloor", resourceCulture);
            }
        }
        public static string SurfaceType_Roof {
            get {
                return ResourceManager.GetString("SurfaceType_Roof", resourceCulture);
            }
        }
        public static string SurfaceType_Shade {
            get {
                return ResourceManager.GetString("SurfaceType_Shade", resourceCulture);
            }
        }
        public static string SurfaceType_SlabOnGrade {
            get {
                return ResourceManager.GetString("SurfaceType_SlabOnGrade", resourceCulture);
            }
        }
        public static string SurfaceType_SurfaceAir {
            get {
                return ResourceManager.GetString("SurfaceType_SurfaceAir", resourceCulture);
            }
        }
        public static string SurfaceType_UndergroundCeiling {
            get {
                return ResourceManager.GetString("SurfaceType_UndergroundCeiling", resourceCulture);
            }
        }
        public static string SurfaceType_UndergroundSlab {
            get {
                return ResourceManager.GetString("SurfaceType_UndergroundSlab", resourceCulture);
            }
        }
        public static string SurfaceType_UndergroundWall {
            get {
                return ResourceManager.GetString("SurfaceType_UndergroundWall", resourceCulture);
            }
        }
        public static string SurfaceTypeGroup {
            get {
                return ResourceManager.GetString("SurfaceTypeGroup", resourceCulture);
            }
        }
        public static string OpeningTypeGroup {
            get {
                return ResourceManager.GetString("OpeningTypeGroup", resourceCulture);
            }
        }
        public static string OpeningType_FixedWindow {
            get {
                return ResourceManager.GetString("OpeningType_FixedWindow", resourceCulture);
            }
        }
        public static string OpeningType_OperableWindow {
            get {
                return ResourceManager.GetString("OpeningType_OperableWindow", resourceCulture);
            }
        }
        public static string OpeningType_FixedSkylight {
            get {
                return ResourceManager.GetString("OpeningType_FixedSkylight", resourceCulture);
            }
        }
        public static string OpeningType_OperableSkylight {
            get {
                return ResourceManager.GetString("OpeningType_OperableSkylight", resourceCulture);
            }
        }
        public static string OpeningType_SlidingDoor {
            get {
                return ResourceManager.GetString("OpeningType_SlidingDoor", resourceCulture);
            }
        }
        public static string OpeningType_NonSlidingDoor {
            get {
                return ResourceManager.GetString("OpeningType_NonSlidingDoor", resourceCulture);
            }
        }
        public static string OpeningType_Air {
            get {
                return ResourceManager.GetString("OpeningType_Air", resourceCulture);
            }
        }
        public static string TheHeatingAndCoolingLoads {
            get {
                return ResourceManager.GetString("TheHeatingAndCoolingLoads", resourceCulture);
            }
        }
        public static string ThisQuickStartGuideWill {
            get {
                return ResourceManager.GetString("ThisQuickStartGuideWill", resourceCulture);
            }
        }
        public static string ToCreateAnEam {
            get {
                return ResourceManager.GetString("ToCreateAnEam", resourceCulture);
            }
        }
        public static string Transaction_ChangeLinkedModelRoomBounding {
            get {
                return ResourceManager.GetString("Transaction_ChangeLinkedModelRoomBounding", resourceCulture);
            }
        }
        public static string Transaction_CreateAnalyticalView {
            get {
                return ResourceManager.GetString("Transaction_CreateAnalyticalView", resourceCulture);
            }
        }
        public static string Transaction_CreateEam {
            get {
                return ResourceManager.GetString("Transaction_CreateEam", resourceCulture);
            }
        }
        public static string Transaction_OverrideAnalyticalViewProperties {
            get {
                return ResourceManager.GetString("Transaction_OverrideAnalyticalViewProperties", resourceCulture);
            }
        }
        public static string Transaction_TileViews {
            get {
                return ResourceManager.GetString("Transaction_TileViews", resourceCulture);
            }
        }
        public static string Transaction_UpdateEnergySettings {
            get {
                return ResourceManager.GetString("Transaction_UpdateEnergySettings", resourceCulture);
            }
        }
        public static string GlazingPercentageMaxError {
            get {
                return ResourceManager.GetString("GlazingPercentageMaxError", resourceCulture);
            }
        }
        public static string GlazingPercentageNegativeError {
            get {
                return ResourceManager.GetString("GlazingPercentageNegativeError", resourceCulture);
            }
        }
        public static string TTip_ConceptualGlazing {
            get {
                return ResourceManager.GetString("TTip_ConceptualGlazing", resourceCulture);
            }
        }
        public static string TTip_ConceptualGlazing_ShortDesc {
            get {
                return ResourceManager.GetString("TTip_ConceptualGlazing_ShortDesc", resourceCulture);
            }
        }
        public static string TTip_Depth {
            get {
                return ResourceManager.GetString("TTip_Depth", resourceCulture);
            }
        }
        public static string TTip_Depth_ShortDesc {
            get {
                return ResourceManager.GetString("TTip_Depth_ShortDesc", resourceCulture);
            }
        }
        public static string TTip_DetailedElements {
            get {
                return ResourceManager.GetString("TTip_DetailedElements", resourceCulture);
            }
        }
        public static string TTip_DetailedElements_ShortDesc {
            get {
                return ResourceManager.GetString("TTip_DetailedElements_ShortDesc", resourceCulture);
            }
        }
        public static string TTip_Level {
            get {
                return ResourceManager.GetString("TTip_Level", resourceCulture);
            }
        }
        public static string TTip_Level_ShortDesc {
            get {
                return ResourceManager.GetString("TTip_Level_ShortDesc", resourceCulture);
            }
        }
        public static string TTip_PerimeterZone {
            get {
                return ResourceManager.GetString("TTip_PerimeterZone", resourceCulture);
            }
        }
        public static string TTip_PerimeterZone_LongDesc {
            get {
                return ResourceManager.GetString("TTip_PerimeterZone_LongDesc", resourceCulture);
            }
        }
        public static string TTip_PerimeterZone_ShortDesc {
            get {
                return ResourceManager.GetString("TTip_PerimeterZone_ShortDesc", resourceCulture);
            }
        }
        public static string TTip_Phase {
            get {
                return ResourceManager.GetString("TTip_Phase", resourceCulture);
            }
        }
        public static string TTip_Phase_LongDesc {
            get {
                return ResourceManager.GetString("TTip_Phase_LongDesc", resourceCulture);
            }
        }
        public static string TTip_Phase_ShortDesc {
            get {
                return ResourceManager.GetString("TTip_Phase_ShortDesc", resourceCulture);
            }
        }
        public static string Types {
            get {
                return ResourceManager.GetString("Types", resourceCulture);
            }
        }
        public static string UndergroundWall {
            get {
                return ResourceManager.GetString("UndergroundWall", resourceCulture);
            }
        }
        public static string UnitMetres {
            get {
                return ResourceManager.GetString("UnitMetres", resourceCulture);
            }
        }
        public static string UnitMillimetres {
            get {
                return ResourceManager.GetString("UnitMillimetres", resourceCulture);
            }
        }
        public static string UnitsFeet {
            get {
                return ResourceManager.GetString("UnitsFeet", resourceCulture);
            }
        }
        public static string UseDetailedElements {
            get {
                return ResourceManager.GetString("UseDetailedElements", resourceCulture);
            }
        }
        public static string UseFamiliesIeWallsFloors {
            get {
                return ResourceManager.GetString("UseFamiliesIeWallsFloors", resourceCulture);
            }
        }
        public static string UseGuide {
            get {
                return ResourceManager.GetString("UseGuide", resourceCulture);
            }
        }
        public static string UseTheMassingToolsToDevelop {
            get {
                return ResourceManager.GetString("UseTheMassingToolsToDevelop", resourceCulture);
            }
        }
        public static string Validate {
            get {
                return ResourceManager.GetString("Validate", resourceCulture);
            }
        }
        public static string ValidationAndRefinement {
            get {
                return ResourceManager.GetString("ValidationAndRefinement", resourceCulture);
            }
        }
        public static string ViewAnalytical {
            get {
                return ResourceManager.GetString("ViewAnalytical", resourceCulture);
            }
        }
        public static string YouCanFilterThePhase {
            get {
                return ResourceManager.GetString("YouCanFilterThePhase", resourceCulture);
            }
        }
        public static string YourEnergyAnalyticalModelIsBeingCreated {
            get {
                return ResourceManager.GetString("YourEnergyAnalyticalModelIsBeingCreated", resourceCulture);
            }
        }
    }
}
