/*
 * Turns a fixed list of DLL paths into a lookup from lowercased file name to absolute path on
 * disk, where the paths are relative to AddInLoadContext.RootDirectory. The three path sets are
 * read once, during the class's static initialization. BuildCoreAssembliesMap checks that each
 * file exists and keeps the first path seen for each file name. IsCoreAssembly and
 * GetCoreAssemblyPath only query that finished map, so their answers reflect the files found under
 * the root directory when the class was first used. Because the map is built in a static
 * initializer, AddInLoadContext.RootDirectory has to be set before any member of this class is
 * touched.
 */
using AddInLoader.Interfaces;
using AddInLoader.Utilities;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;

namespace AddInLoader 
{
    /// <summary>
    /// Utility class for managing core assembly mappings and path resolution.
    /// Core assemblies are special DLLs that should not be loaded by add-ins
    /// but instead should remain accessible for the loader to use.
    /// </summary>
    internal static class CoreAssemblyUtils
    {
        /// <summary>
        /// Entries are bare file names or subfolder paths relative to the root directory. Only the
        /// file name part becomes the lookup key; the folder part only decides where on disk the
        /// file is looked for. This set is merged last, so any file name already taken by the other
        /// two sets is skipped here and reported as a duplicate.
        /// </summary>
        private static readonly ImmutableHashSet<string> RevitCoreSharedAssemblies = ImmutableHashSet.Create
        (   
            //This DLL is necessary to make the UIFramework part interact well with the nwd file.
            "AdWindows.dll",

            "Autodesk.UI.Themes.dll",
            "Autodesk.UI.Windows.dll",
            "Autodesk.UI.Windows.WebOnDesktop.dll",
            "Autodesk.Weave.Wpf.dll",

            // Shared for .NET Core
            "AdpSDKCSharpWrapper.dll",
            "EcotectAPI.dll",
            "RS.Enterprise.Common.Client.Helper.dll",
            "RS.Enterprise.Common.ClientServer.DataContract.dll",
            "RS.Enterprise.Common.ClientServer.Helper.dll",
            "RS.Enterprise.Common.ClientServer.PermissionSource.dll",
            "RS.Enterprise.Common.ClientServer.Proxy.dll",
            "RS.Enterprise.Common.ClientServer.ServiceContract.Local.dll",
            "RS.Enterprise.Common.ClientServer.ServiceContract.Model.dll",
            "RS.Enterprise.Utility.dll",
            "Autodesk.RevitServer.Social.dll",
            "Autodesk.C4R.Model.Client.dll",
            "Autodesk.C4R.Model.Common.dll",
            "Autodesk.C4R.Versioning.Client.dll",
            "Autodesk.Management.Client.dll",
            "Autodesk.Revit.Config.Client.dll",
            "Autodesk.RevitServer.Storage.dll",

            @"Addins\PnIDModeler\Autodesk.Storage.Client.dll",
            @"Addins\PnIDModeler\Autodesk.ProcessPower.P360.Data.dll",
            @"Addins\PnIDModeler\Autodesk.AspNetCore.dll",

            @"Addins\ConnectedDesktop\Autodesk.DesktopConnector.API.dll"
        );

        /// <summary>
        /// Mostly add-in DLLs under the Addins subfolder, plus a few directly under the root and
        /// one under Generator. It is merged second. For a file name it shares with
        /// RevitCoreSharedAssemblies, the path listed here wins. For a file name it shares with
        /// RevitCoreAssemblies, the path listed here loses.
        /// </summary>
        private static readonly ImmutableHashSet<string> RevitAdditionsCoreAssemblies = ImmutableHashSet.Create
        (
            // AddInsManager
            @"Addins\AddInsManager\Autodesk.Addin.AddInsManager.dll",
            @"Addins\AddInsManager\Autodesk.AddInsManagerDB.dll",
            // Aecdm
            @"Addins\AECDM\Autodesk.Revit.AECDMTransmitter.dll",
            @"Addins\AECDM\Autodesk.Revit.AECDMTransmitter.UI\Autodesk.Revit.AECDMTransmitter.UI.dll",
            // AlignAnnotation
            @"Addins\AlignMultipleAnnotations\Autodesk.AlignMultipleAnnotations.dll",
            // AnalyticalAutomationTools
            @"Addins\AnalyticalAutomationTools\Autodesk.AnalyticalAutomationTools.dll",
            // AnnoCleanup
            @"Addins\AnnotationCleanup\Autodesk.AnnotationCleanup.dll",
            // AssistantPlugin
            @"Addins\Assistant\Autodesk.Assistant.Loader.dll",
            @"Addins\Assistant\Autodesk.Assistant.ServerRegistry.dll",
            // ATFTranslationServer
            @"Addins\ATFTranslationServer\Autodesk.ATFTranslationServer.DBApplication.dll",
            // AutodeskGeneratedUI
            @"Addins\Autodesk.Revit.GeneratedUi\Autodesk.Revit.GeneratedUi.Application.dll",
            // Autoloader
            @"Addins\AutoLoader\Autodesk.AutoLoader.Application.dll",
            // BatchPrint
            @"Addins\BatchPrint\Autodesk.BatchPrint.Application.dll",
            @"Addins\BatchPrint\Autodesk.BatchPrint.Utilities.dll",
            @"Addins\BatchPrint\BatchPrint.dll",
            // CivilAlignments
            @"Addins\CivilAlignments\AecAlignmentCLR.dll",
            @"Addins\CivilAlignments\Autodesk.CivilAlignments.Application.dll",
            @"Addins\CivilAlignments\Autodesk.CivilAlignments.DBApplication.dll",
            // CloudWorksharing
            @"Addins\CloudWorksharing\Autodesk.Revit.CloudWorksharing.DocumentManagement.dll",
            @"Addins\CloudWorksharing\Autodesk.Revit.CloudWorksharing.ModelOperations.dll",
            // CloudWorksharingUI
            @"Addins\CloudWorksharingUI\Autodesk.Revit.CloudWorksharing.UI.Abstractions.dll",
            @"Addins\CloudWorksharingUI\Autodesk.Revit.CloudWorksharing.UI.dll",
            // CommonAdditionalUI
            @"Addins\CommonAdditionalUI\Autodesk.CommonAdditionalUI.Application.dll",
            // ConnectedDesktop
            @"Addins\ConnectedDesktop\ConnectedDesktopDB.dll",
            @"Addins\ConnectedDesktop\ConnectedDesktopUI.dll",
            // CoordinationModel
            @"Addins\CoordinationModel\Autodesk.CoordinationModel.NavisworksApplication.dll",
            @"Addins\CoordinationModel\Autodesk.CoordinationModelDB.dll",
            @"Addins\CoordinationModel\Autodesk.CoordinationModelUI.dll",
            // DynamoPlayerForRevit
            @"Addins\DynamoPlayerForRevit\Autodesk.DynamoPlayerForRevit.Application.dll",
            // ElectricalElementsUI
            @"Addins\ElectricalAnalysis\Autodesk.ElectricalAnalyticalPowerDistributableNodeUI.Application.dll",
            @"Addins\ElectricalAnalysis\Autodesk.ElectricalConductorCableUI.Application.dll",
            // EnergyAnalysis
            @"Addins\EnergyAnalysis\Autodesk.EnergyAnalysis.Application.dll",
            // EnergyModelGuide
            @"Addins\EnergyModelGuide\Autodesk.EnergyModelGuide.Application.dll",
            // eTransmitForRevit
            @"Addins\eTransmitForRevit\eTransmitForRevit.dll",
            @"Addins\eTransmitForRevit\eTransmitForRevitDB.dll",
            // ExtendedAPIs
            @"Addins\ExtendedAPIs\Autodesk.Revit.ApplicationExtensions.Abstractions.dll",
            @"Addins\ExtendedAPIs\Autodesk.Revit.ApplicationExtensions.dll",
            @"Addins\ExtendedAPIs\Autodesk.Revit.CloudConfiguration.dll",
            @"Addins\ExtendedAPIs\Autodesk.Revit.CloudWorksharing.Clients.dll",
            @"Addins\ExtendedAPIs\Autodesk.Revit.CloudWorksharing.DocumentExtensions.dll",
            @"Addins\ExtendedAPIs\Autodesk.Revit.CloudWorksharing.ModelData.dll",
            @"Addins\ExtendedAPIs\Autodesk.Revit.CloudWorksharing.ModelEditingPermissions.dll",
            @"Addins\ExtendedAPIs\Autodesk.Revit.CloudWorksharingAPI.dll",
            @"Addins\ExtendedAPIs\Autodesk.Revit.DocumentExtensions.Abstractions.dll",
            @"Addins\ExtendedAPIs\Autodesk.Revit.DocumentExtensions.dll",
            @"Addins\ExtendedProperties\Autodesk.ExtendedProperties.DBApplication.dll",
            @"Addins\ExtendedProperties\Autodesk.ExtendedProperties.Model.dll",
            @"Addins\ExtendedProperties\Autodesk.ExtendedProperties.UIApplication.dll",
            // ExternalDataMgr
            @"Addins\ExternalDataMgr\Autodesk.ExternalDataMgrUI.Application.dll",
            // FabricationPartBrowser
            @"Addins\FabricationPartBrowser\FabricationPartBrowser.dll",
            // FCC
            @"Addins\FCC\Source\FCC.Abstraction\Autodesk.FCC.Abstractions.dll",
            @"Addins\FCC\Source\FCC.RevitWrapper\Autodesk.FCC.RevitWrapper.dll",
            // FormaAnalysisUI
            @"Addins\FormaAnalysisUI\Autodesk.Addin.FormaAnalysisUI.dll",
            // FormaOpenIn
            @"Addins\FormaOpenIn\Autodesk.Addin.FormaOpenIn.dll",
            @"Addins\FormaOpenIn\Autodesk.ScenarioClient.dll",
            // FormItConverter
            @"Addins\FormItConverter\ATFWrapper.dll",
            @"Addins\FormItConverter\AXMImporter.dll",
            @"Addins\FormItConverter\AXMImporterAddon.dll",
            @"Addins\FormItConverter\FormItConversionAnalytics.dll",
            @"Addins\FormItConverter\FormItConverterRibbon.dll",
            @"Addins\FormItConverter\FormItDotNetWrapper.dll",
            @"Addins\FormItConverter\RFAToAXMAddon.dll",
            @"Addins\FormItConverter\WSMDotNetWrapper.dll",
            // GenerativeDesignForRevit
            @"Addins\GenerativeDesignForRevit\Autodesk.GenerativeDesignForRevit.Application.dll",
            // Geolocation
            @"Addins\Geolocation\Autodesk.Revit.Geolocation.DBApplication.dll",
            @"Addins\Geolocation\Autodesk.Revit.Geolocation.UIApplication.dll",
            // HCLoadsAnalysis
            @"Addins\HCLoadsAnalysis\Autodesk.HCLoadsAnalysis.Application.dll",
            // HostFinishAutomation
            @"Addins\HostFinishAutomation\Autodesk.HostFinishAutomation.Application.dll",
            // IFCExporterUI
            @"Addins\IFCExporterUI\Autodesk.IFC.Export.UI.dll",
            // IFCUpgrader
            @"Addins\IFCUpgrader\Autodesk.IFC.Export.Upgrader.dll",
            // IssuesManagement
            @"Addins\IssuesManagement\Autodesk.Revit.Addin.Support.dll",
            @"Addins\IssuesManagement\Autodesk.Revit.API.Wrappers.dll",
            @"Addins\IssuesManagement\Autodesk.Revit.APIUI.Wrappers.dll",
            @"Addins\IssuesManagement\Autodesk.Revit.Issues.Management.dll",
            @"Addins\IssuesManagement\Autodesk.Revit.SSONETUI.Wrappers.dll",
            // Keynote
            @"Addins\Keynote\KeynoteDBServer.dll",
            @"Addins\Keynote\KeynoteUIServer.dll",
            // LCASUIClient
            @"Addins\LCASUIClient\Autodesk.LCASUIClient.dll",
            // Lightbox
            @"Addins\Lightbox\Autodesk.LightboxDB.dll",
            @"Addins\Lightbox\Autodesk.LightboxUI.dll",
            // LoadAutodeskFamily
            @"Addins\LoadAutodeskFamily\Autodesk.LoadAutodeskFamily.Application.dll",
            // MacroManagerUI
            @"Addins\MacroManagerUI\Autodesk.MacroManagerUI.dll",
            // MemberForces
            @"Addins\MemberForces\Autodesk.MemberForces.Application.dll",
            // MEPCalculation
            @"Addins\MEPCalculation\Autodesk.MEP.FittingCalculation.DBApplication.dll",
            @"Addins\MEPCalculation\Autodesk.MEP.FittingCalculationCLI.Application.dll",
            @"Addins\MEPCalculation\Autodesk.MEP.FittingCalculationUI.Application.dll",
            @"Addins\MEPCalculation\Autodesk.MEP.PressureLossReport.Application.dll",
            @"Addins\MEPCalculation\Autodesk.MEP.SegmentCalculation.DBApplication.dll",
            // MEPSizingCalculator
            @"Addins\MEPSizingCalculator\Autodesk.Addin.MEPSizingCalculator.dll",
            // ModelBrowser
            @"Addins\ModelBrowser\Autodesk.Entitlement.Utilities.dll",
            @"Addins\ModelBrowser\Autodesk.RevitApplicationHome.Application.dll",
            @"Addins\ModelBrowser\Autodesk.RevitApplicationHome.Utilities.dll",
            // Numbering
            @"Addins\Numbering\Autodesk.NumberingUI.dll",
            // OrderData
            @"Addins\OrderData\Autodesk.OrderData.dll",
            // ParametersServiceDB
            @"Addins\ParametersServiceDB\Autodesk.ParametersService.DB.dll",
            // PnIDModeler
            @"Addins\PnIDModeler\Autodesk.PnIDModeler.Application.dll",
            @"Addins\PnIDModeler\Autodesk.PnIDModeler.Client.dll",
            // PointCloudSnappingServer
            @"Addins\PointCloudSnappingServer\Autodesk.PointCloudSnappingServer.Application.dll",
            // ProjectBrowser
            @"Addins\ProjectBrowser\Autodesk.Revit.ProjectBrowser.Application.dll",
            // RaaSForRevit
            @"Addins\RaaSForRevit\Autodesk.Revit.CloudRendering.Application.dll",
            @"Addins\RaaSForRevit\Autodesk.Revit.CloudRendering.SPD.Exporter.dll",
            @"Addins\RaaSForRevit\Autodesk.Revit.CloudRendering.SPD.InternalAccess.dll",
            @"Addins\RaaSForRevit\Autodesk.Revit.CloudRendering.SPD.Utils.dll",
            @"Addins\RaaSForRevit\NeonRenderingServiceAPI.dll",
            // ReinforcementRebar
            @"Addins\Rebar\Autodesk.BendingDetails.DB.dll",
            @"Addins\Rebar\Autodesk.BendingDetails.UI.dll",
            @"Addins\Rebar\Autodesk.FreeFormRebar.DB.dll",
            @"Addins\Rebar\Autodesk.RebarSplice.DB.dll",
            @"Addins\Rebar\Autodesk.RebarSplice.UI.dll",
            @"Addins\Rebar\Autodesk.Reinforcement.Utilities.dll",
            @"Addins\Rebar\Autodesk.ReinforcementNumbering.Application.dll",
            // ResetTitleBlockPositions
            @"Addins\ResetTitleBlockPositions\Autodesk.ResetTitleBlockPositions.dll",
            // ResultsManagerExplorer
            @"Addins\ResultsManagerExplorer\Autodesk.ResultsBuilder.DBApplication.dll",
            @"Addins\ResultsManagerExplorer\Autodesk.ResultsExplorer.Application.dll",
            @"Addins\ResultsManagerExplorer\Autodesk.ResultsManager.Application.dll",
            @"Addins\ResultsManagerExplorer\Autodesk.StructuralRibbon.Application.dll",
            // RevisionsOnSheetUI
            @"Addins\RevisionsOnSheetUI\Autodesk.RevisionsOnSheetUI.dll",
            // RouteAnalysis
            @"Addins\RouteAnalysis\Autodesk.RouteAnalysis.Application.dll",
            @"Addins\RouteAnalysis\Autodesk.RouteAnalysis.DBApplication.dll",
            @"Addins\RouteAnalysis\Simulex.Net.dll",
            // SectionProperties
            @"Addins\SectionProperties\Autodesk.SectionProperties.Application.dll",
            // SharedViews
            @"Addins\SharedViews\Autodesk.Revit.SharedViews.Application.dll",
            // SiteLinker
            @"Addins\SiteLinker\Autodesk.LinkTopography.Commands.Application.dll",
            @"Addins\SiteLinker\Autodesk.LinkTopography.Parser.dll",
            @"Addins\SiteLinker\Autodesk.LinkTopography.Parser.LMVTKInterop.dll",
            // SiteUI
            @"Addins\SiteUI\Autodesk.SiteUI.dll",
            // SpaceNaming
            @"Addins\SpaceNaming\Autodesk.SpaceNaming.Application.dll",
            // SteelConnections             
            @"Addins\SteelConnections\Autodesk.SteelConnections.ASDynamicProfiles.dll",
            @"Addins\SteelConnections\Autodesk.SteelConnections.ASIFC.dll",
            @"Addins\SteelConnections\Autodesk.SteelConnections.ASRvtFamilyMapping.dll",
            @"Addins\SteelConnections\Autodesk.SteelConnections.ASRvtGeomConversions.dll",
            @"Addins\SteelConnections\Autodesk.SteelConnections.ASRvtModeler.dll",
            @"Addins\SteelConnections\Autodesk.SteelConnectionsDB.dll",
            @"Addins\SteelConnections\Autodesk.SteelConnectionsUI.dll",
            // TotalCarbonAnalysis
            @"Addins\TotalCarbonAnalysis\Autodesk.TotalCarbonAnalysis.Abstractions.dll",
            @"Addins\TotalCarbonAnalysis\Autodesk.TotalCarbonAnalysis.Application.dll",
            @"Addins\TotalCarbonAnalysis\Autodesk.TotalCarbonAnalysis.Domain.dll",
            // TwinmotionForRevit
            @"Addins\TwinmotionForRevit\Autodesk.DatasmithFacadeWrapper.dll",
            @"Addins\TwinmotionForRevit\Autodesk.DatasmithRevitExporter.dll",
            @"Addins\TwinmotionForRevit\Autodesk.DatasmithRevitExporterResources.dll",
            @"Addins\TwinmotionForRevit\Autodesk.TwinmotionForRevit.dll",
            // UnifiedParameters
            @"Addins\UnifiedParameters\Autodesk.UnifiedParameters.Application.dll",
            // ViewPositions
            @"Addins\ViewPositions\Autodesk.ViewPositionsUI.dll",
            // ViewSheetSet
            @"Addins\ViewSheetSet\Autodesk.ViewSheetSetUI.dll",
            // WorkSharingMonitor
            @"Addins\WorkSharingMonitor\Autodesk.WorksharingMonitor.Application.dll",
            @"Addins\WorkSharingMonitor\Autodesk.WorksharingMonitor.Utilities.dll",
            @"Addins\WorkSharingMonitor\WorksharingMonitor.dll",

            // Special CoreAssemblies for Revit (not under Addins).

            // ADPCollector
            "Autodesk.ADPSharedComponents.ADPCollector.dll",

            // Generator
            "Autodesk.LoadAutodeskFamily.Utility.dll",
            "Autodesk.Revit.CloudWorksharingAPI.Abstractions.dll",
            "Autodesk.Revit.DB.SharpGLTFWrapper.dll",
            "Autodesk.Revit.FCC.Abstractions.dll",
            "Autodesk.Revit.GeneratedUi.Framework.dll",

            // Environment Switcher
            "EnvironmentSwitcher.dll",
            "EnvironmentSwitcherCLR.dll",
            
            // GenUIAppGenerator
            @"Generator\Autodesk.Revit.GeneratedUi.Generator.Wpf.dll",
            
            // Scenario & Slate
            "ScenarioMicroApps.dll",
            
            // WebUI
            "WebUI.dll"           
        );

        /// <summary>
        /// Merged first, so every file name here takes precedence over the same file name in the
        /// other two sets. Nearly all entries are bare names expected directly in the root
        /// directory. Sentiment.dll is looked for in the Sentiment subfolder but is still keyed as
        /// sentiment.dll.
        /// </summary>
        private static readonly ImmutableHashSet<string> RevitCoreAssemblies = ImmutableHashSet.Create(
            // AddInJournalClient
            "AddInJournalClient.dll",
            // AddInJournalEngine
            "AddInJournalEngine.dll",
            // AddInJournaling
            "AddInJournaling.dll",
            // AddInLoader
            "AddInLoader.dll",
            // AddInManager
            "AddInManager.dll",
            // AddInManagerUI
            "AddInManagerUI.dll",
            // AnalysisAppsDBAPI
            "AnalysisAppsDBAPI.dll",
            // APIDBAPI
            "APIDBAPI.dll",
            // APIInterop
            "APIInterop.dll",
            // APIUIAPI
            "APIUIAPI.dll",
            // ArrayElemsDBAPI
            "ArrayElemsDBAPI.dll",
            // AssemblyDBAPI
            "AssemblyDBAPI.dll",
            // ATFRevitCoreAPI
            "ATFRevitCoreAPI.dll",
            // Autodesk.Revit.CloudConfiguration.Abstractions
            "Autodesk.Revit.CloudConfiguration.Abstractions.dll",
            // Autodesk.Revit.CloudWorksharing.DocumentManagement.Abstractions
            "Autodesk.Revit.CloudWorksharing.DocumentManagement.Abstractions.dll",
            // Autodesk.Revit.CloudWorksharing.ModelData.Abstractions
            "Autodesk.Revit.CloudWorksharing.ModelData.Abstractions.dll",
            // Autodesk.Revit.CloudWorksharing.ModelEditingPermissions.Abstractions
            "Autodesk.Revit.CloudWorksharing.ModelEditingPermissions.Abstractions.dll",
            // Autodesk.Revit.CloudWorksharing.Shared.Abstractions
            "Autodesk.Revit.CloudWorksharing.Shared.Abstractions.dll",
            // Autodesk.Revit.DB.Geolocation.Services.Abstractions
            "Autodesk.Revit.DB.Geolocation.Services.Abstractions.dll",
            // Autodesk.Revit.UI.Geolocation.Abstractions
            "Autodesk.Revit.UI.Geolocation.Abstractions.dll",
            // BuildingSystemsDBAPI
            "BuildingSystemsDBAPI.dll",
            // BuildingSystemsUIAPI
            "BuildingSystemsUIAPI.dll",
            // C4RNET
            "C4RNET.dll",
            // CompositionServices
            "CompositionServices.dll",
            // ConceptualEnergyAnalysisInterop
            "ConceptualEnergyAnalysisInterop.dll",
            // CurtainGridFamilyDBAPI
            "CurtainGridFamilyDBAPI.dll",
            // DBManagedServices
            "DBManagedServices.dll",
            // DesktopMFCAPI
            "DesktopMFCAPI.dll",
            // DetailDBAPI
            "DetailDBAPI.dll",
            // DetailUIAPI
            "DetailUIAPI.dll",
            // DPartDBAPI
            "DPartDBAPI.dll",
            // ElementGroupDBAPI
            "ElementGroupDBAPI.dll",
            // EnergyAnalysisDBAPI
            "EnergyAnalysisDBAPI.dll",
            // EnergyAnalysisInterop
            "EnergyAnalysisInterop.dll",
            // EssentialsDBAPI
            "EssentialsDBAPI.dll",
            // EssentialsUIAPI
            "EssentialsUIAPI.dll",
            // FamilyDBAPI
            "FamilyDBAPI.dll",
            // FeatureFlagsInterop
            "FeatureFlagsInterop.dll",
            // FormaUIAPI
            "FormaUIAPI.dll",
            // GeolocationServicesDBAPI
            "GeolocationServicesDBAPI.dll",
            // GeomUtilAPI
            "GeomUtilAPI.dll",
            // GraphicsAPI
            "GraphicsAPI.dll",
            // HostObjDBAPI
            "HostObjDBAPI.dll",
            // InfrastructureDBAPI
            "InfrastructureDBAPI.dll",
            // InterfaceAPI
            "InterfaceAPI.dll",
            // InterfaceUtilAPI
            "InterfaceUtilAPI.dll",
            // IntfATFAPI
            "IntfATFAPI.dll",
            // IntfIFCAPI
            "IntfIFCAPI.dll",
            // LegendComponentDBAPI
            "LegendComponentDBAPI.dll",
            // MassingDBAPI
            "MassingDBAPI.dll",
            // MaterialDBAPI
            "MaterialDBAPI.dll",
            // NumberingDBAPI
            "NumberingDBAPI.dll",
            // NumberingUIAPI
            "NumberingUIAPI.dll",
            // PersistenceDBAPI
            "PersistenceDBAPI.dll",
            // PointCloudAccessAPI
            "PointCloudAccessAPI.dll",
            // RebarDBAPI
            "RebarDBAPI.dll",
            // RebarUIStartUpAPI
            "RebarUIStartUpAPI.dll",
            // Revit.IFC.Common
            "Revit.IFC.Common.dll",
            // Revit.IFC.Export
            "Revit.IFC.Export.dll",
            // Revit.IFC.Import.Core
            "Revit.IFC.Import.Core.dll",
            // Revit.IFC.Import
            "Revit.IFC.Import.dll",
            // RevitAddInUtility
            "RevitAddInUtility.dll",
            // RevitAPI
            "RevitAPI.dll",
            // RevitAPIBrowserUtils
            "RevitAPIBrowserUtils.dll",
            // RevitAPIExtData
            "RevitAPIExtData.dll",
            // RevitAPIFoundation
            "RevitAPIFoundation.dll",
            // RevitAPIIFC
            "RevitAPIIFC.dll",
            // RevitAPIMacros
            "RevitAPIMacros.dll",
            // RevitAPIMacrosInterop
            "RevitAPIMacrosInterop.dll",
            // RevitAPIMacrosInteropAPI
            "RevitAPIMacrosInteropAPI.dll",
            // RevitAPISteel
            "RevitAPISteel.dll",
            // RevitAPIUI
            "RevitAPIUI.dll",
            // RevitAPIUIMacros
            "RevitAPIUIMacros.dll",
            // RevitAPIUIMacrosInterop
            "RevitAPIUIMacrosInterop.dll",
            // RevitAPIUIMacrosInteropAPI
            "RevitAPIUIMacrosInteropAPI.dll",
            // RevitDBAPI
            "RevitDBAPI.dll",
            // RevitDBCoreAPI
            "RevitDBCoreAPI.dll",
            // RevitMFCAPI
            "RevitMFCAPI.dll",
            // RevitNET
            "RevitNET.dll",
            // RevitUIAPI
            "RevitUIAPI.dll",
            // RoomAreaPlanDBAPI
            "RoomAreaPlanDBAPI.dll",
            // RSCloudClientInterop
            "RSCloudClientInterop.dll",
            // RSCloudClientRevitService
            "RSCloudClientRevitService.dll",
            // RSEnterpriseClient
            "RSEnterpriseClient.dll",
            // RSEnterpriseClientInterop
            "RSEnterpriseClientInterop.dll",
            // RSEnterpriseClientRevitService
            "RSEnterpriseClientRevitService.dll",
            // SculptingDBAPI
            "SculptingDBAPI.dll",
            // Sentiment
            @"Sentiment\Sentiment.dll",
            // SiteDBAPI
            "SiteDBAPI.dll",
            // SSONET
            "SSONET.dll",
            // SSONETUI
            "SSONETUI.dll",
            // StairRampDBAPI
            "StairRampDBAPI.dll",
            // StructuralAnalysisDBAPI
            "StructuralAnalysisDBAPI.dll",
            // StructuralDBAPI
            "StructuralDBAPI.dll",
            // TextEngineAPI
            "TextEngineAPI.dll",
            // UIFramework
            "UIFramework.dll",
            // UIFrameworkInterop
            "UIFrameworkInterop.dll",
            // UIFrameworkRes
            "UIFrameworkRes.dll",
            // UIFrameworkServices
            "UIFrameworkServices.dll",
            // UtilityAPI
            "UtilityAPI.dll"
        );

        // Built after all core assembly sets above have been initialized.
        private static readonly ImmutableDictionary<string, string> CoreAssembliesMap = ImmutableDictionary.ToImmutableDictionary(BuildCoreAssembliesMap());

        /// <summary>
        /// Determines if an assembly name is a Core Assembly that should not be loaded by add-ins.
        /// </summary>
        internal static bool IsCoreAssembly(string assemblyName)
        {
            // Null, empty or whitespace input answers false instead of reaching ToLower, which
            // would throw on null.
            if (string.IsNullOrWhiteSpace(assemblyName))
                return false;

            // The input is lowercased and trimmed to match how keys are stored, so "  RevitAPI.DLL
            // " matches the key revitapi.dll. Unlike GetCoreAssemblyPath, no directory part is
            // removed here: "Sentiment\Sentiment.dll" gives false while "Sentiment.dll" gives
            // true. A name without the .dll extension never matches. A listed name also counts
            // only if its file was found on disk when the map was built.
            return CoreAssembliesMap.ContainsKey(assemblyName.ToLower().Trim());
        }

        /// <summary>
        /// Gets the full path to a Core Assembly DLL.
        /// </summary>
        /// <param name="assemblyName">Assembly name, optionally with a path (e.g., "RevitAPI.dll")</param>
        /// <returns>Full path to the Core Assembly DLL, or null if not found</returns>
        internal static string GetCoreAssemblyPath(string assemblyName)
        {
            // Same empty-input rule as IsCoreAssembly, except that the miss value here is null
            // rather than false.
            if (string.IsNullOrWhiteSpace(assemblyName))
                return null;

            // Any directory in the argument is dropped before the lookup, so only the file name
            // decides the result. For example, "D:\other\RevitAPI.dll" resolves to the path
            // registered for revitapi.dll under the root directory, not to anything in D:\other.
            var fileName = Path.GetFileName(assemblyName).ToLower().Trim();
            // Null is returned both for names that were never listed and for listed names whose
            // file was missing when the map was built; callers cannot tell these two cases apart.
            return CoreAssembliesMap.TryGetValue(fileName, out string path) ? path : null;
        }

        /// <summary>
        /// Runs once, from the initializer of CoreAssembliesMap. Static fields initialize in
        /// textual order and that field is declared after the three sets, so the sets are already
        /// assigned by the time this runs. If the map were moved above them, this method would
        /// receive null sets. The overload's null check skips those without logging, and the map
        /// would end up empty.
        /// </summary>
        private static Dictionary<string, string> BuildCoreAssembliesMap()
        {
            // Keys are inserted already lowercased, and both lookup methods lowercase their input.
            // Matching therefore does not depend on this comparer being carried into the immutable
            // dictionary built from the result.
            var coreAssemblyPaths = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

            // The call order sets precedence, because the overload keeps the first path registered
            // for a file name. A name in RevitCoreAssemblies beats the same name in the two later
            // sets. RevitAdditionsCoreAssemblies beats RevitCoreSharedAssemblies.
            BuildCoreAssembliesMap(RevitCoreAssemblies, coreAssemblyPaths);
            BuildCoreAssembliesMap(RevitAdditionsCoreAssemblies, coreAssemblyPaths);
            BuildCoreAssembliesMap(RevitCoreSharedAssemblies, coreAssemblyPaths);

            return coreAssemblyPaths;
        }

        /// <summary>
        /// Adds the Core Assembly filenames of a set to the dictionary, mapped to their full paths.
        /// This is called during static initialization.
        /// </summary>
        private static void BuildCoreAssembliesMap(ImmutableHashSet<string> coreAssemblies, Dictionary<string, string> coreAssembliesMap)
        {
            // A null set adds nothing to the map and logs nothing.
            if (coreAssemblies == null)
                return;

            // During early initialization, AddInLoadContext.Logger may not be set yet
            // Use local safe logging function
            void LogError(string message)
            {
                // Both the duplicate message and the missing-file message go through this helper,
                // so any error raised before a logger is assigned is simply dropped.
                AddInLoadContext.Logger?.ReportError($"{message}");
            }

            if (coreAssembliesMap == null)
                coreAssembliesMap = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

            // An ImmutableHashSet enumerates in hash order, not in the order its entries are
            // written. If two entries in the same set share a file name, their position in the
            // source list does not decide which one is kept.
            foreach (var dllPath in coreAssemblies)
            {
                // Blank entries are skipped without logging.
                if (string.IsNullOrWhiteSpace(dllPath))
                    continue;

                // The key is the lowercased file name alone; for example,
                // @"Addins\Keynote\KeynoteDBServer.dll" becomes keynotedbserver.dll. Two DLLs in
                // different folders that share a file name therefore cannot both be registered,
                // and the later one is reported as a duplicate.
                var dllName = Path.GetFileName(dllPath).ToLower().Trim();

                // Guard against duplicate registration
                if (coreAssembliesMap.ContainsKey(dllName))
                {
                    // This check runs before the file-existence check and only sees names already
                    // added to the map. A name whose earlier file was missing was never added, so
                    // a later entry with the same name can still register its own path.
                    LogError($"Core assembly '{dllName}' is already registered. Skipping duplicate registration.");
                    continue;
                }

                // Resolution yields null when nothing exists at the expected location. Such an
                // entry is left out, so lookups for it answer false or null rather than a path to
                // a file that is not there.
                var fullPath = ResolveCoreAssemblyFullPath(dllPath);
                if (string.IsNullOrWhiteSpace(fullPath))
                    continue;

                // TryAdd never overwrites an existing key, which matches the first-wins rule
                // already enforced by the duplicate check above.
                coreAssembliesMap.TryAdd(dllName, fullPath);
            }


            // Anchors a listed relative path at AddInLoadContext.RootDirectory and confirms that
            // something exists there before the entry is registered.
            string ResolveCoreAssemblyFullPath(string dllPath)
            {
                // GetFullPath normalizes the combined path into an absolute one. With root
                // directory R, @"Addins\Keynote\KeynoteDBServer.dll" becomes
                // R\Addins\Keynote\KeynoteDBServer.dll. If RootDirectory is null, Path.Combine
                // throws. Because this runs inside the static initializer, the exception then
                // leaves the whole class unusable.
                var fullPath = Path.GetFullPath(Path.Combine(AddInLoadContext.RootDirectory, dllPath));

                // Path.Exists is true for a file or a directory. A directory carrying the DLL's
                // name would therefore also pass this check.
                if (!Path.Exists(fullPath))
                {
                    // A missing file is reported only when
                    // RegressionUtils.RunCoreAssemblyValidations is set. Otherwise the entry is
                    // dropped without any message.
                    if (RegressionUtils.RunCoreAssemblyValidations)
                        LogError($"Please assign this error to the owner of '{dllPath}'. " +
                            $"The file {dllPath} is marked as a CoreAssembly and can't be found at the expected location: {fullPath}. " +
                            $"If the add-in is under development, consider marking its project files with <NotACoreAssembly>True</NotACoreAssembly>.");

                    // Returning null tells the caller to skip the entry, so a listed DLL that is
                    // absent from disk is simply not treated as core.
                    return null;
                }

                // This normalized absolute path is the value GetCoreAssemblyPath later returns for
                // the entry's file name.
                return fullPath;
            }
        }
    }
}
