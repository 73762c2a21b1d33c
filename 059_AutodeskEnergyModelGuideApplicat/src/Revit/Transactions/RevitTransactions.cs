/*
 * Queues named Revit transaction bodies on a lazily created singleton. The bodies build an energy
 * analysis model, set up a filtered 3D analytical view, or write energy settings and building
 * constructions. Each public method wraps a lambda in a RevitTransaction and enqueues it on the
 * manager passed in. Nothing in the model changes until RunSingleTransaction dequeues the entry,
 * starts a Transaction on the manager's Document and invokes the lambda. An exception escaping a
 * lambda makes the manager roll back, raise TransactionRolledBack and clear the rest of the queue.
 * After a commit, the Global names used by the first two methods let the manager raise
 * EnergyModelCreated or AnalyticalViewsCreated.
 */
using System;
using System.Linq;
using Autodesk.EnergyModelGuide.Application.Constants;
using Autodesk.EnergyModelGuide.Application.Models;
using Autodesk.EnergyModelGuide.Application.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;

namespace Autodesk.EnergyModelGuide.Application.Revit.Transactions;

public class RevitTransactions
{
    #region Singleton

    /// <summary>
    /// Shared static logger, used by the queued lambdas and by Get3DViewFamilyTypeId to record
    /// failures before they throw.
    /// </summary>
    private static readonly JournalLogger _logger = new();

    // Instantiated with Lazy Loading
    private static readonly Lazy<RevitTransactions> _instance 
        = new(() => new RevitTransactions());
    /// <summary>
    /// Lazy&lt;T&gt; with its default thread-safety mode runs the factory at most once, on the
    /// first read of Instance. Later reads return that same object.
    /// </summary>
    public static RevitTransactions Instance => _instance.Value;

    /// <summary>
    /// The private constructor makes Instance the only way to obtain an object of this class.
    /// </summary>
    private RevitTransactions() {  }
    #endregion

    #region Properties
    public RevitTransactionManager TransactionManager { get; set; }
    #endregion

    #region Transactions

    /// <summary>
    /// transaction definition for creating energy model
    /// </summary>
    /// <param name="transactionManager">transaction manager containing transaction information</param>
    public void CreateEam(RevitTransactionManager transactionManager)
    {
        // The body runs later, inside a transaction named Global.Transaction_CreateEam. After that
        // transaction commits, the manager matches this name and raises EnergyModelCreated.
        transactionManager.AddToTransactionQueue(new RevitTransaction(
            Global.Transaction_CreateEam,
            uiApp =>
            {
                try
                {
                    // The Document is read when the lambda runs, not when it is queued. The model
                    // is therefore created in whichever document the manager holds at that moment.
                    var doc = transactionManager.Document;
                    var energyModel = EnergyAnalysisDetailModel.Create(doc);
                    // A created model that is not a valid object is treated as a failure. Throwing
                    // here sends control to the catch below, so the transaction is not committed.
                    if (!energyModel.IsValidObject)
                    {
                        _logger.Exception("Energy model is not valid");
                        throw new Autodesk.Revit.Exceptions.InvalidOperationException(Resources.Error_EnergyModelNotValid);
                    }
                }
                catch (Exception ex)
                {
                    // This catch logs the failure, shows it to the user in a dialog, and rethrows.
                    // The rethrow lets RunSingleTransaction roll back and clear the queue. For an
                    // invalid model, the failure is logged twice: once above and once here.
                    _logger.Exception($"Failed to create energy model: {ex.Message}");
                    TaskDialog.Show(Resources.Error, ex.Message);
                    throw;
                }
            }));
    }

    /// <summary>
    /// Queues a body that reuses the 3D view named viewName or creates it. The body then shows only
    /// the categories that RevitUtils lists for that name. The
    /// Global.Transaction_CreateAnalyticalView name makes the manager raise AnalyticalViewsCreated
    /// after a commit.
    /// </summary>
    public void CreateAnalyticalView(RevitTransactionManager transactionManager, string viewName)
    {
        transactionManager.AddToTransactionQueue(new RevitTransaction(
            Global.Transaction_CreateAnalyticalView
            , uiApp =>
            {
                // Like CreateEam, this body reads the Document when it runs, not when it is
                // queued.
                var doc = transactionManager.Document;
                
                // Get 3D view type to create new view
                var isometric = new FilteredElementCollector(doc)
                    .OfClass(typeof(View3D))
                    .WhereElementIsNotElementType()
                    .Cast<View3D>().FirstOrDefault(x => x.Name == viewName);

                // The lookup matches only non-type View3D elements whose name equals viewName
                // exactly. If none matches, a new isometric view is created.
                if (isometric == null)
                {
                    // Get3DViewFamilyTypeId throws when the document has no 3D view family type.
                    // That exception escapes the lambda, so the whole transaction is rolled back.
                    isometric = View3D.CreateIsometric(doc, RevitTransactions.Get3DViewFamilyTypeId(doc));
                    // Name, discipline and display style are set only on a newly created view. A
                    // reused view keeps its own settings for these.
                    isometric.Name = viewName;
                    isometric.Discipline = ViewDiscipline.Mechanical;
                    isometric.DisplayStyle = DisplayStyle.Shading;
                }

                // Analytical model categories are unhidden on every run, whether the view was
                // found or created.
                isometric.AreAnalyticalModelCategoriesHidden = false;
                
                // The values returned here are later turned into ElementIds, so each one
                // identifies a category that should stay visible.
                var myIncluded = RevitUtils.GetCategoriesForAnalyticalView(viewName);
                var all = RevitUtils.GetAllCategories(doc);
                
                // Every category is hidden first, and the listed ones are then unhidden. Reversing
                // the two loops would leave the view with everything hidden. Categories the view
                // cannot hide are skipped so that SetCategoryHidden is only called where it is
                // allowed.
                foreach (var myCategory in all)
                {
                    if (isometric.CanCategoryBeHidden(myCategory))
                        isometric.SetCategoryHidden(myCategory, true);
                }

                // The CanCategoryBeHidden check skips listed categories that this view cannot
                // toggle. Those keep whatever state they already had.
                foreach (var myCategory in myIncluded)
                {
                    // Each listed value is wrapped in an ElementId so it can be compared with the
                    // view's categories.
                    var catId = new ElementId(myCategory);
                    if (isometric.CanCategoryBeHidden(catId))
                        isometric.SetCategoryHidden(catId, false);
                }
            }));
    }

    /// <summary>
    /// get the default three D view family type
    /// </summary>
    /// <param name="doc">document to retrieve the 3dviewfamilytype from</param>
    static ElementId Get3DViewFamilyTypeId(Document doc)
    {
        // Collects every ViewFamilyType in the document and returns the first one whose family is
        // ThreeDimensional, in collector order.
        var typeCollector = new FilteredElementCollector(doc);
        typeCollector.OfClass(typeof(ViewFamilyType));

        foreach (var viewFamilyType in typeCollector)
        {
            // The pattern match skips any collected element that is not a ViewFamilyType.
            if( viewFamilyType is ViewFamilyType v && v.ViewFamily == ViewFamily.ThreeDimensional)
            {
                return viewFamilyType.Id;
            }
        }

        // Reached only when no 3D family type exists. The exception aborts the caller and, inside
        // a queued body, causes a rollback.
        _logger.Exception("No 3D view family type found");
        throw new Autodesk.Revit.Exceptions.InvalidOperationException(Resources.Error_No3DViewFamilyTypeFound);
    }

    /// <summary>
    /// transaction for writing the energy settings to the document
    /// </summary>
    /// <param name="transactionManager">transaction manager containing transaction information</param>
    /// <param name="energySettingsValues">data to apply to the document</param>
    public void WriteEnergySettings(RevitTransactionManager transactionManager, EnergySettingsValues energySettingsValues)
    {
            // Unlike the other methods, this one reads the document and its construction lists
            // immediately, when the body is queued. The lambda then uses those captured objects
            // when it runs.
            var doc = transactionManager.Document;

            // The as cast yields null if the settings element is not an MEPBuildingConstruction.
            // In that case the GetConstructions calls below throw before anything is queued.
            var buildingConstructionType = doc.GetElement(EnergyDataSettings.GetBuildingConstructionSetElementId(doc)) as MEPBuildingConstruction;

            // All ten construction lists are fetched up front and captured by the lambda, one list
            // per ConstructionType that is written below.
            var constructionsExteriorWalls = buildingConstructionType.GetConstructions(ConstructionType.ExteriorWall);
            var constructionsInteriorWalls =   buildingConstructionType.GetConstructions(ConstructionType.InteriorWall);
            var constructionsRoofs = buildingConstructionType.GetConstructions(ConstructionType.Roof);
            var constructionsFloors =  buildingConstructionType.GetConstructions(ConstructionType.Floor);
            var constructionsSlabs =  buildingConstructionType.GetConstructions(ConstructionType.Slab);
            var constructionsSkylights =  buildingConstructionType.GetConstructions(ConstructionType.Skylight);
            var constructionsGlazing =  buildingConstructionType.GetConstructions(ConstructionType.ExteriorWindow);
            var constructionsUndergroundWalls =  buildingConstructionType.GetConstructions(ConstructionType.UndergroundWall);
            var constructionsCeilings =  buildingConstructionType.GetConstructions(ConstructionType.Ceiling);
            var constructionsDoors =  buildingConstructionType.GetConstructions(ConstructionType.Door);

            // The transaction is named by Resources.Transaction_UpdateEnergySettings rather than
            // by a Global constant.
            transactionManager.AddToTransactionQueue(new RevitTransaction(
                Resources.Transaction_UpdateEnergySettings,
                uiApp =>
                {
                    // The construction is chosen by exact, case-sensitive name equality, and the
                    // first match wins. If no name matches, FirstOrDefault returns null and that
                    // null is what gets passed on.
                    var constructionExteriorWall =
                        constructionsExteriorWalls.FirstOrDefault(c =>
                            c.Name == energySettingsValues.SchematicTypeExteriorWall);
                    buildingConstructionType.SetBuildingConstruction(ConstructionType.ExteriorWall, constructionExteriorWall);

                    var constructionInteriorWall =
                        constructionsInteriorWalls.FirstOrDefault(c =>
                            c.Name == energySettingsValues.SchematicTypeInteriorWall);
                    buildingConstructionType.SetBuildingConstruction(ConstructionType.InteriorWall,
                        constructionInteriorWall);

                    var constructionRoof =
                        constructionsRoofs.FirstOrDefault(c => c.Name == energySettingsValues.SchematicTypeRoof);
                    buildingConstructionType.SetBuildingConstruction(ConstructionType.Roof, constructionRoof);

                    var constructionFloor =
                        constructionsFloors.FirstOrDefault(c => c.Name == energySettingsValues.SchematicTypeFloor);
                    buildingConstructionType.SetBuildingConstruction(ConstructionType.Floor, constructionFloor);

                    var constructionSlab =
                        constructionsSlabs.FirstOrDefault(c => c.Name == energySettingsValues.SchematicTypeSlab);
                    buildingConstructionType.SetBuildingConstruction(ConstructionType.Slab, constructionSlab);

                    var constructionSkylight = constructionsSkylights.FirstOrDefault(c =>
                        c.Name == energySettingsValues.SchematicTypeSkylight);
                    buildingConstructionType.SetBuildingConstruction(ConstructionType.Skylight, constructionSkylight);

                    var constructionGlazing =
                        constructionsGlazing.FirstOrDefault(c =>
                            c.Name == energySettingsValues.SchematicTypeGlazing);
                    buildingConstructionType.SetBuildingConstruction(ConstructionType.ExteriorWindow, constructionGlazing);

                    // Underground wall, ceiling and door are assigned only when a name is given. A
                    // null or empty name leaves their current construction unchanged, whereas the
                    // seven types above are always assigned.
                    if (!string.IsNullOrEmpty(energySettingsValues.SchematicTypeUndergroundWall))
                    {
                        var constructionUndergroundWall = constructionsUndergroundWalls.FirstOrDefault(c =>
                            c.Name == energySettingsValues.SchematicTypeUndergroundWall);
                        buildingConstructionType.SetBuildingConstruction(ConstructionType.UndergroundWall,
                            constructionUndergroundWall);
                    }

                    if (!string.IsNullOrEmpty(energySettingsValues.SchematicTypeCeiling))
                    {
                        var constructionCeiling =
                            constructionsCeilings.FirstOrDefault(c =>
                                c.Name == energySettingsValues.SchematicTypeCeiling);
                        buildingConstructionType.SetBuildingConstruction(ConstructionType.Ceiling,
                            constructionCeiling);
                    }

                    if (!string.IsNullOrEmpty(energySettingsValues.SchematicTypeDoor))
                    {
                        var constructionDoor =
                            constructionsDoors.FirstOrDefault(c => c.Name == energySettingsValues.SchematicTypeDoor);
                        buildingConstructionType.SetBuildingConstruction(ConstructionType.Door, constructionDoor);
                    }

                    // The override flag is turned on for all ten construction types, including the
                    // three whose assignment may have been skipped above.
                    buildingConstructionType.SetBuildingConstructionOverride(ConstructionType.ExteriorWall, true);

                    buildingConstructionType.SetBuildingConstructionOverride(ConstructionType.InteriorWall, true);

                    buildingConstructionType.SetBuildingConstructionOverride(ConstructionType.Roof, true);

                    buildingConstructionType.SetBuildingConstructionOverride(ConstructionType.Floor, true);

                    buildingConstructionType.SetBuildingConstructionOverride(ConstructionType.Slab, true);

                    buildingConstructionType.SetBuildingConstructionOverride(ConstructionType.Skylight, true);

                    buildingConstructionType.SetBuildingConstructionOverride(ConstructionType.ExteriorWindow, true);

                    buildingConstructionType.SetBuildingConstructionOverride(ConstructionType.UndergroundWall, true);

                    buildingConstructionType.SetBuildingConstructionOverride(ConstructionType.Ceiling, true);

                    buildingConstructionType.SetBuildingConstructionOverride(ConstructionType.Door, true);

                    // Project phase, perimeter division, core offset, ground plane and glazing
                    // percentage are copied directly from the input values.
                    var energyAnalyticalModel = EnergyDataSettings.GetEnergyDataSettings(doc);
                    energyAnalyticalModel.ProjectPhase = energySettingsValues.Phase;
                    energyAnalyticalModel.DividePerimeter = energySettingsValues.PerimeterIsDivided;
                    energyAnalyticalModel.CoreOffset = energySettingsValues.PerimeterDepth;
                    energyAnalyticalModel.GroundPlane = energySettingsValues.GroundFloorLevel;
                    energyAnalyticalModel.PercentageGlazing = energySettingsValues.ConceptualPercentageGlazing;
                    // The analysis type is always forced to ConceptualMassesAndBuildingElements,
                    // regardless of the input.
                    energyAnalyticalModel.AnalysisType = AnalysisMode.ConceptualMassesAndBuildingElements;

                    var useDetailedElements = energyAnalyticalModel.get_Parameter(
                        BuiltInParameter.ANALYTICAL_USE_DETAIL_MODEL);
                    // The boolean is stored as an integer parameter value: true becomes 1 and
                    // false becomes 0.
                    useDetailedElements.Set(energySettingsValues.UseDetailedElements ? 1 : 0);

                    //maintain backwards compatibility for ConceptualResolution setting
                    var conceptualResolution = energyAnalyticalModel.get_Parameter(
                        BuiltInParameter.ANALYTICAL_CONCEPTUAL_MODEL_RESOLUTION);
                    // The older resolution parameter receives the raw input value, with no lower
                    // bound applied.
                    conceptualResolution.Set(energySettingsValues.AnalyticalResolution);

                    // The double parameter is clamped to at least 0.5. For example, an input of
                    // 0.25 is written as 0.5, while an input of 2.0 is written unchanged.
                    var conceptualResolutionDouble = energySettingsValues.AnalyticalResolution;
                    if (conceptualResolutionDouble < 0.5)
                        conceptualResolutionDouble = 0.5;

                    var analyticalResolution = energyAnalyticalModel.get_Parameter(
                        BuiltInParameter.ANALYTICAL_CONCEPTUAL_MODEL_RESOLUTION_DOUBLE_PARAM);
                    analyticalResolution.Set(conceptualResolutionDouble);

                    // The building type is set last, after all the parameter writes.
                    energyAnalyticalModel.BuildingType = energySettingsValues.BuildingType;
                }));
    }
    #endregion
}
