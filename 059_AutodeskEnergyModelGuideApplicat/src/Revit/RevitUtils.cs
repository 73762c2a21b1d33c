/*
 * Reads energy-analysis settings, phases, levels, building types, construction sets and linked
 * models from a Revit document, turning them into lists and indices for selection controls. It
 * also configures the analytical 3D views. Read-only helpers query the document directly. Changes
 * to the model (view category overrides, link room bounding, window tiling) are wrapped in a
 * RevitTransaction and queued on the RevitTransactionManager, so they run when the manager
 * processes its queue, not at the call. The list getters and index getters work in pairs: each
 * index getter looks up the element named in EnergyDataSettings within the list built by its
 * matching getter. OpenAnalyticalViews combines the view helpers, and a shared JournalLogger
 * records progress and failures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.EnergyModelGuide.Application.Constants;
using Autodesk.EnergyModelGuide.Application.Models;
using static Autodesk.EnergyModelGuide.Application.Revit.Transactions.Delegates;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using AddInJournalClient;
using Autodesk.EnergyModelGuide.Application.Revit.Transactions;
using Autodesk.EnergyModelGuide.Application.Properties;
using System.Collections.ObjectModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Mechanical;

namespace Autodesk.EnergyModelGuide.Application.Revit
{
    /// <summary>
    /// All members are static, and the only state is the logger field at the end, so methods can be
    /// called in any order without setup.
    /// </summary>
    public class RevitUtils
    {
        /// <summary>
        /// Names keep the collector's order, and GetCurrentViewPhaseIndex searches this list by
        /// name, so both must be built from the same document for the index to point at the right
        /// entry.
        /// </summary>
        public static ObservableCollection<string> GetPhases(Document doc)
        {
            List<Phase> phaseElements = GetPhaseElements(doc);
            var phaseNames = phaseElements.Select(p => p.Name).ToList();
            return new ObservableCollection<string>(phaseNames);
        }

        /// <summary>
        /// Collects and returns all the Phase elements in given document (e.g. Existing, New, Demolished etc).
        /// </summary>
        public static List<Phase> GetPhaseElements(Document doc)
        {
            // The class filter passes only Phase elements, so the Cast cannot fail. Phases that
            // share a name each appear separately.
            List<Phase> collector = new FilteredElementCollector(doc).OfClass(typeof(Phase)).ToElements().Cast<Phase>().ToList();
            return collector;
        }

        /// <summary>
        /// Returns the index of the phase which is set in the EnergyDataSettings. If the phase is not defined or not in the list, returns the first index.  
        /// </summary>
        public static int GetCurrentViewPhaseIndex(UIDocument uiDoc, ObservableCollection<string> phases)
        {
            // Return current phase index
            var energySettings = EnergyDataSettings.GetEnergyDataSettings(uiDoc.Document);
            // The pattern match sends two cases to the fallback: a ProjectPhase id that resolves
            // to no element, and one that resolves to an element that is not a Phase.
            if (!(uiDoc.Document.GetElement(energySettings.ProjectPhase) is Phase currentPhase))
            {
                // If no phase is defined in the energy settings, return the first index by default
                if (phases.Count > 0)
                {
                    // The fallback selects the first entry. The -1 below is returned only for an
                    // empty list, so callers must treat -1 as "nothing selectable".
                    return 0;
                }
                return -1;
            }
            // IndexOf uses ordinal, case-sensitive string equality and returns the first match.
            // For example, with ["Existing", "New Construction"] and a project phase named "New
            // Construction", the result is 1.
            var index = phases.IndexOf(currentPhase.Name);
            if (index < 0)
            {
                // If the current phase ID is not in the list, return the first index by default
                if (phases.Count > 0)
                {
                    return 0;
                }
                return -1;
            }
            return index;
        }

        /// <summary>
        /// Collects and returns all the Level elements in given document.
        /// </summary>
        public static ObservableCollection<string> GetLevels(Document document)
        {
            // Level names are listed in collector order with duplicates kept, so two levels with
            // the same name give two identical entries, and the index lookup below always finds
            // the first.
            List<string> levelNames = new FilteredElementCollector(document)
                                           .OfClass(typeof(Level))
                                           .ToElements()
                                           .Cast<Level>()
                                           .Select(l => l.Name)
                                           .ToList();
            return new ObservableCollection<string>(levelNames);
        }

        /// <summary>
        /// Returns the index of the current level view, which is set in the EnergyDataSettings.
        /// </summary>
        public static int GetCurrentLevelIndex(UIDocument uiDoc, ObservableCollection<string> levelNames)
        {
            // Return current level index
            var energySettings = EnergyDataSettings.GetEnergyDataSettings(uiDoc.Document);
            // GroundPlane is an ElementId. It may refer to no element or to a non-Level element,
            // and both cases take the fallback below.
            var groundPlane = energySettings.GroundPlane;
            if (!(uiDoc.Document.GetElement(groundPlane) is Level currentLevel))
            {
                // If no level is defined in the energy settings, return the first index by default
                if (levelNames.Count > 0)
                {
                    return 0;
                }
                return -1;
            }
            // Same exact-name lookup as for phases. For example, with ["Level 1", "Level 2"] and a
            // ground plane named "Level 2", the result is 1. A renamed level missing from a stale
            // list gives 0.
            var index = levelNames.IndexOf(currentLevel.Name);
            if (index < 0)
            {
                // If the index is not in the list, return the first index by default
                if (levelNames.Count > 0)
                {
                    return 0;
                }
                return -1;
            }
            return index;
        }

        /// <summary>
        /// Collects and returns all the building types in project.
        /// </summary>
        public static ObservableCollection<string> GetBuildingTypes(Document doc)
        {
            // Collects distinct instance names in the order they are first seen, so several
            // instances with the same name produce one entry.
            List<string> buildingTypes = new List<string>();

            // Only placed instances of the Generic Model category are scanned, and each instance's
            // own Name is used as the building type label.
            FilteredElementCollector fec = new FilteredElementCollector(doc)
                .OfCategory(BuiltInCategory.OST_GenericModel)
                .WhereElementIsNotElementType();

            // Iterate through the generic model elements
            foreach (Element element in fec)
            {
                string name = element.Name;

                // Contains is a linear scan of the list built so far, so this step dedupes by
                // exact, case-sensitive name.
                if (!buildingTypes.Contains(name))
                {
                    buildingTypes.Add(name);
                }
            }
            return new ObservableCollection<string>(buildingTypes);
        }

        /// <summary>
        /// Returns the building type index, which is set in the EnergyDataSettings.
        /// </summary>
        public static int GetCurrentBuildingTypeIndex(UIDocument uiDoc, ObservableCollection<string> buildingTypes)
        {
            var energySettings = EnergyDataSettings.GetEnergyDataSettings(uiDoc.Document);
            // Spaces are removed from each list entry, which is then compared case-insensitively
            // with the enum's ToString. For example, an entry "Ab Cd" becomes "AbCd" and matches
            // an enum value whose name is "abcd" in any case. The first match wins. Unlike the
            // other index getters, there is no fallback to 0: an unmatched setting always gives
            // -1.
            var buildingTypeIndex = buildingTypes
                .Select((value, idx) => new { value, idx })
                .FirstOrDefault(x => x.value.Replace(" ", "").Equals(energySettings.BuildingType.ToString(), StringComparison.OrdinalIgnoreCase))
                ?.idx ?? -1;
            return buildingTypeIndex;
        }

        /// <summary>
        /// Collects and returns the construction types in project.
        /// </summary>
        public static List<ConceptualConstructionType> GetConceptualConstructionTypes(Document doc)
        {
            // The construction set id from the energy settings must resolve to an
            // MEPBuildingConstruction. Otherwise the `as` cast yields null and the calls below
            // cannot run.
            MEPBuildingConstruction mepBldgConstruct = doc.GetElement(EnergyDataSettings.GetBuildingConstructionSetElementId(doc)) as MEPBuildingConstruction;
            ICollection<Construction> constructions = mepBldgConstruct.GetConstructions(ConstructionType.ExteriorWall);
            Construction bldgConstruction = mepBldgConstruct.GetBuildingConstruction(ConstructionType.ExteriorWall);

            List<ConceptualConstructionType> conceptualConstructionTypes = new List<ConceptualConstructionType>();

            // Collects every ConceptualConstructionType element in the document, regardless of the
            // construction set read above.
            FilteredElementCollector fec = new FilteredElementCollector(doc)
                .OfClass(typeof(ConceptualConstructionType));

            // Iterate through the conceptual construction types
            foreach (Element element in fec)
            {
                // The class filter guarantees this cast succeeds, so the added entry is never
                // null.
                ConceptualConstructionType ccType = element as ConceptualConstructionType;
                conceptualConstructionTypes.Add(ccType);
                // Logs one line per type, with its name and family name, through the shared
                // logger.
                _logger.Info($"{ccType.Name}, {ccType.FamilyName}");
            }
            return conceptualConstructionTypes;
        }

        /// <summary>
        /// Collects and returns the schematic types in project.
        /// </summary>
        public static List<SchematicTypes> GetSchematicTypes(Document doc)
        {
            // Builds exactly ten entries, one per construction type, in the fixed order below.
            List<SchematicTypes> schematicTypes = new List<SchematicTypes>();

            MEPBuildingConstruction mepBldgConstruct = doc.GetElement(EnergyDataSettings.GetBuildingConstructionSetElementId(doc)) as MEPBuildingConstruction;
            ICollection<Construction> constructions = mepBldgConstruct.GetConstructions(ConstructionType.ExteriorWall);
            Construction bldgConstruction = mepBldgConstruct.GetBuildingConstruction(ConstructionType.ExteriorWall);
            // Each SchematicTypes gets the construction type, every construction available for it,
            // and the construction currently assigned to the building for that type.
            var ext = new SchematicTypes(ConstructionType.ExteriorWall, constructions, bldgConstruction);
            schematicTypes.Add(ext);

            constructions = mepBldgConstruct.GetConstructions(ConstructionType.InteriorWall);
            bldgConstruction = mepBldgConstruct.GetBuildingConstruction(ConstructionType.InteriorWall);
            var intr = new SchematicTypes(ConstructionType.InteriorWall, constructions, bldgConstruction);
            schematicTypes.Add(intr);

            // The remaining entries use ConstructionType values given by number. The sequence is
            // exterior wall, interior wall, then 3, 5, 2, 7, 9, 10, 4, 6, which is not numeric
            // order. Any consumer that relies on list position depends on this exact order.
            constructions = mepBldgConstruct.GetConstructions((ConstructionType)3);
            bldgConstruction = mepBldgConstruct.GetBuildingConstruction((ConstructionType)3);
            var t3 = new SchematicTypes((ConstructionType)3, constructions, bldgConstruction);
            schematicTypes.Add(t3);

            constructions = mepBldgConstruct.GetConstructions((ConstructionType)5);
            bldgConstruction = mepBldgConstruct.GetBuildingConstruction((ConstructionType)5);
            var t5 = new SchematicTypes((ConstructionType)5, constructions, bldgConstruction);
            schematicTypes.Add(t5);

            constructions = mepBldgConstruct.GetConstructions((ConstructionType)2);
            bldgConstruction = mepBldgConstruct.GetBuildingConstruction((ConstructionType)2);
            var t2 = new SchematicTypes((ConstructionType)2, constructions, bldgConstruction);
            schematicTypes.Add(t2);

            constructions = mepBldgConstruct.GetConstructions((ConstructionType)7);
            bldgConstruction = mepBldgConstruct.GetBuildingConstruction((ConstructionType)7);
            var t7 = new SchematicTypes((ConstructionType)7, constructions, bldgConstruction);
            schematicTypes.Add(t7);

            constructions = mepBldgConstruct.GetConstructions((ConstructionType)9);
            bldgConstruction = mepBldgConstruct.GetBuildingConstruction((ConstructionType)9);
            var t9 = new SchematicTypes((ConstructionType)9, constructions, bldgConstruction);
            schematicTypes.Add(t9);

            constructions = mepBldgConstruct.GetConstructions((ConstructionType)10);
            bldgConstruction = mepBldgConstruct.GetBuildingConstruction((ConstructionType)10);
            var t10 = new SchematicTypes((ConstructionType)10, constructions, bldgConstruction);
            schematicTypes.Add(t10);

            constructions = mepBldgConstruct.GetConstructions((ConstructionType)4);
            bldgConstruction = mepBldgConstruct.GetBuildingConstruction((ConstructionType)4);
            var t4 = new SchematicTypes((ConstructionType)4, constructions, bldgConstruction);
            schematicTypes.Add(t4);

            constructions = mepBldgConstruct.GetConstructions((ConstructionType)6);
            bldgConstruction = mepBldgConstruct.GetBuildingConstruction((ConstructionType)6);
            var t6 = new SchematicTypes((ConstructionType)6, constructions, bldgConstruction);
            schematicTypes.Add(t6);

            // The count is always ten. An empty constructions collection for a type still produces
            // an entry.
            return schematicTypes;
        }

        /// <summary>
        /// Opens the analytical spaces and surfaces views.
        /// </summary>
        public static void OpenAnalyticalViews(RevitTransactionManager transactionManager)
        {
            // The document and the active UI document both come from the manager, so views are
            // searched in the document the manager transacts against.
            var doc = transactionManager.Document;
            var uiDoc = transactionManager.Application.ActiveUIDocument;
            var viewFec = new FilteredElementCollector(doc).OfClass(typeof(View3D)).WhereElementIsNotElementType();
            // The two view names come from shared constants, so the names searched here match
            // those used by GetCategoriesForAnalyticalView.
            string[] viewNames = new string[2] { Global.AnalyticalSpaces, Global.AnalyticalSurfaces };
            var tileViews = false;
            foreach (string viewName in viewNames)
            {
                // The name comparison is exact and case-sensitive, and the first View3D with that
                // name is used.
                var view = viewFec.Cast<View3D>().FirstOrDefault(x => x.Name == viewName);
                if (view != null)
                {
                    // Set the view as current in the UI
                    if (uiDoc.GetOpenUIViews().FirstOrDefault(x => x.ViewId == view.Id) == null)
                    {
                        // A view change is requested only when the view is not already open. The
                        // request is wrapped in a journal event labelled with the view name, and
                        // only this path sets the tile flag.
                        JournalWriter.WriteAsyncEvent($"Request view changes - {viewName}", () => uiDoc.RequestViewChange(view));
                        tileViews = true;
                    }
                }
                else
                {
                    // A missing view is created through the shared RevitTransactions instance.
                    // This path does not set the tile flag.
                    RevitTransactions.Instance.CreateAnalyticalView(transactionManager, viewName);
                }

                // The flag is tested inside the loop and never reset. So once it is set, a tile
                // request is queued for that name and again for each later name. For example, if
                // the spaces view is closed and the surfaces view is open, two tile requests are
                // queued.
                if (tileViews)
                {
                    TileViews(transactionManager);
                }
            }
        }

        /// <summary>
        /// Gets the minimum area for the analytical surfaces from the EnergyDataSettings.
        /// </summary>
        public static double GetAnalyticalResolution(Document document)
        {
            // Reads the minimum-area parameter of the energy settings as a double in Revit's
            // internal units, with no conversion applied.
            var energySettings = EnergyDataSettings.GetEnergyDataSettings(document);
            var energyParam = energySettings.get_Parameter(BuiltInParameter.RBS_ENERGY_ANALYSIS_MIN_AREA);
            return energyParam.AsDouble();
        }
        
        /// <summary>
        /// Gets the conceptual mass elements boolean from the EnergyDataSettings.
        /// </summary>
        public static bool GetUseDetailedElements(Document document)
        {
            var energySettings = EnergyDataSettings.GetEnergyDataSettings(document);
            var energyParam = energySettings.get_Parameter(BuiltInParameter.RBS_ANALYSIS_USE_DETAILED_ELEMENTS);
            // The parameter is stored as an integer, and any non-zero value counts as true.
            return energyParam.AsInteger() != 0;
        }

        /// <summary>
        /// Gets the categories to be included in the analytical spaces and surfaces views.
        /// </summary>
        public static List<BuiltInCategory> GetCategoriesForAnalyticalView(string viewName)
        {
            // Comparison with the two view-name constants ignores case. Any other name gives an
            // empty list, and SetAnalyticalViewOverrides would then hide every hideable category
            // and show none.
            if (viewName.Equals(Global.AnalyticalSpaces, StringComparison.OrdinalIgnoreCase))
            {
                return GetAnalyticalSpacesCategories();
            }
            else if (viewName.Equals(Global.AnalyticalSurfaces, StringComparison.OrdinalIgnoreCase))
            {
                return GetAnalyticalSurfacesCategories();
            }
            return new List<BuiltInCategory>();
        }

        /// <summary>
        /// Mixes named BuiltInCategory members with values given by number. Each is turned into a
        /// category ElementId by SetAnalyticalViewOverrides.
        /// </summary>
        private static List<BuiltInCategory> GetAnalyticalSpacesCategories()
        {
            return new List<BuiltInCategory>
            {
                (BuiltInCategory)(-2008185),
                BuiltInCategory.OST_Ceilings,
                BuiltInCategory.OST_Columns,
                BuiltInCategory.OST_CurtainWallPanels,
                (BuiltInCategory)(-2000173),
                BuiltInCategory.OST_CurtainWallMullions,
                BuiltInCategory.OST_Doors,
                BuiltInCategory.OST_Floors,
                BuiltInCategory.OST_Mass,
                BuiltInCategory.OST_Roofs,
                (BuiltInCategory)(-2000996),
                BuiltInCategory.OST_StructuralColumns,
                BuiltInCategory.OST_Walls,
                BuiltInCategory.OST_Windows,
            };
        }
        /// <summary>
        /// Contains every entry of the spaces list except its first, plus a run of categories given
        /// by number. Unlike the spaces list it is public, so it can be called without going
        /// through the view name.
        /// </summary>
        public static List<BuiltInCategory> GetAnalyticalSurfacesCategories()
        {
            return new List<BuiltInCategory>
            {
                (BuiltInCategory)(-2008186),
                (BuiltInCategory)(-2008167),
                (BuiltInCategory)(-2008168),
                (BuiltInCategory)(-2008169),
                (BuiltInCategory)(-2008170),
                (BuiltInCategory)(-2008171),
                (BuiltInCategory)(-2008172),
                (BuiltInCategory)(-2008173),
                (BuiltInCategory)(-2008174),
                (BuiltInCategory)(-2008175),
                (BuiltInCategory)(-2008176),
                (BuiltInCategory)(-2008177),
                (BuiltInCategory)(-2008178),
                (BuiltInCategory)(-2008179),
                (BuiltInCategory)(-2008180),
                (BuiltInCategory)(-2008181),
                (BuiltInCategory)(-2008182),
                (BuiltInCategory)(-2008183),
                (BuiltInCategory)(-2008184),
                (BuiltInCategory)(-2008187),
                BuiltInCategory.OST_Ceilings,
                BuiltInCategory.OST_Columns,
                BuiltInCategory.OST_CurtainWallPanels,
                (BuiltInCategory)(-2000173),
                BuiltInCategory.OST_CurtainWallMullions,
                BuiltInCategory.OST_Doors,
                BuiltInCategory.OST_Floors,
                BuiltInCategory.OST_Mass,
                BuiltInCategory.OST_Roofs,
                (BuiltInCategory)(-2000996),
                BuiltInCategory.OST_StructuralColumns,
                BuiltInCategory.OST_Walls,
                BuiltInCategory.OST_Windows,
            };
        }

        /// <summary>
        /// Gets all the categories in the document.
        /// </summary>
        public static List<ElementId> GetAllCategories(Document doc)
        {
            // Each returned id is a category id from the document settings. On failure, the list
            // holds whatever was collected before the exception.
            List<ElementId> catIdList = new List<ElementId>();

            try
            {
                Categories areaCatsArch = doc.Settings.Categories;
                // Iterates the document's top-level category collection and skips null entries.
                foreach (Category currentCat in areaCatsArch)
                {
                    if (currentCat != null)
                    {
                        catIdList.Add(currentCat.Id);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so callers always get a list back,
                // possibly empty or partial.
                _logger.Exception("Failed to get analytical categories: " + ex.Message);
            }

            return catIdList;
        }

        public static void SetAnalyticalViewOverrides(RevitTransactionManager transactionManager, View3D view, List<BuiltInCategory> categoriesToInclude)
        {
            // The lambda captures the view and the category list, so it uses them as they are when
            // the queued transaction runs, not when this method is called.
            transactionManager.AddToTransactionQueue(new RevitTransaction(Resources.Transaction_OverrideAnalyticalViewProperties, (UIApplication del) =>
            {
                var doc = view.Document;
                // Analytical model categories are un-hidden at the view level first, because
                // per-category visibility alone would not show them while they are hidden as a
                // group.
                view.AreAnalyticalModelCategoriesHidden = false;

                // First, hide all categories
                var allCategoryIds = GetAllCategories(doc);
                // Hiding everything before showing the chosen categories is what leaves only those
                // visible. Running the loops the other way round would hide all categories.
                // CanCategoryBeHidden skips categories that do not accept a visibility change.
                foreach (var catId in allCategoryIds)
                {
                    if (view.CanCategoryBeHidden(catId))
                    {
                        view.SetCategoryHidden(catId, true);
                    }
                }

                // Then, show only the specified categories
                foreach (BuiltInCategory category in categoriesToInclude)
                {
                    // Numbered categories in the list are converted the same way as named ones.
                    // Any that cannot be hidden in this view are skipped silently.
                    var catId = new ElementId(category);
                    if (view.CanCategoryBeHidden(catId))
                    {
                        view.SetCategoryHidden(catId, false);
                    }
                }

                // The logged count is the number of categories requested, not the number whose
                // visibility actually changed.
                _logger.Info($"Configured view '{view.Name}' with {categoriesToInclude.Count} enabled categories");
            }));
        }
        /// <summary>
        /// Tiles the current open views.
        /// </summary>
        public static void TileViews(RevitTransactionManager transactionManager)
        {
            // Tile Windows is posted as a Revit command. Revit runs posted commands after the
            // current API call returns, not inside the queued transaction.
            var uiApp = transactionManager.Application;
            transactionManager.AddToTransactionQueue(new RevitTransaction(Resources.Transaction_TileViews, (UIApplication del) =>
            {
                RevitCommandId revitCommandId = RevitCommandId.LookupPostableCommandId(PostableCommand.TileWindows);
                // When the command is not available, nothing is posted and no error is reported.
                if (uiApp.CanPostCommand(revitCommandId))
                {
                    uiApp.PostCommand(revitCommandId);
                }
            }));
        }

        /// <summary>
        /// Gets the available linked models in the project.
        /// </summary>
        public static ObservableCollection<LinkedModel> GetLinkedModelNames(UIDocument activeUIDocument)
        {
            // One LinkedModel is added per link instance that passes the checks below. With no
            // links, the empty collection is returned.
            ObservableCollection<LinkedModel> linkedModels = new ObservableCollection<LinkedModel>();
            var doc = activeUIDocument.Document;
            IList<Element> linkedModelInstances = new FilteredElementCollector(doc)
                .OfClass(typeof(RevitLinkInstance))
                .ToElements();
            if (linkedModelInstances.Count == 0)
            {
                return linkedModels;
            }
            foreach (Element linkedModelInstance in linkedModelInstances)
            {
                // A link instance whose type does not resolve to a RevitLinkType is skipped.
                if (doc.GetElement((linkedModelInstance as RevitLinkInstance).GetTypeId()) is RevitLinkType linkedModelType)
                {
                    // Only links that are loaded and not unloaded locally are listed, so unloaded
                    // links never appear in the result.
                    if (linkedModelType.GetLinkedFileStatus() == LinkedFileStatus.Loaded && !linkedModelType.LocallyUnloaded)
                    {
                        // The room-bounding parameter is read from the link type, so every
                        // instance of the same linked file reports the same value.
                        Parameter param = linkedModelType.get_Parameter(BuiltInParameter.WALL_ATTR_ROOM_BOUNDING);
                        var linkedModel = new LinkedModel
                        {
                            Id = linkedModelInstance.Id,
                            TypeId = linkedModelInstance.GetTypeId(),
                            UniqueId = linkedModelInstance.UniqueId,
                            Name = linkedModelInstance.Name
                        };
                        // Only a stored value of exactly 1 counts as room bounding. A missing
                        // parameter or any other value gives false.
                        if (param != null && param.AsInteger() == 1)
                        {
                            linkedModel.IsRoomBounding = true;
                        }
                        else
                        {
                            linkedModel.IsRoomBounding = false;
                        }
                        linkedModels.Add(linkedModel);
                    }
                }
            }
            return linkedModels;
        }

        /// <summary>
        /// Returns the linked model instance based on the given type id.
        /// </summary>
        public static RevitLinkInstance GetLinkedModelByTypeId(UIDocument activeUIDocument, ElementId typeId)
        {
            var doc = activeUIDocument.Document;
            // Matches instances by type id, so when one linked file is placed several times, the
            // first instance found is returned.
            var linkedModels = new FilteredElementCollector(doc)
                .OfClass(typeof(RevitLinkInstance))
                .ToElements().Where(l => l.GetTypeId() == typeId);
            // Returns null when no instance has the given type id. Callers must check for null.
            if (linkedModels.Count() == 0)
            {
                return null;
            }
            return linkedModels.First() as RevitLinkInstance;
        }

        /// <summary>
        /// Returns true if the linked model is set as a room bounding element.
        /// </summary>
        public static bool IsRoomBoundingEnabled(UIDocument activeUIDocument, RevitLinkInstance linkedModel)
        {
            var doc = activeUIDocument.Document;
            // The instance's type must resolve to a RevitLinkType, or linkedModelType is null
            // before the parameter read.
            RevitLinkType linkedModelType = doc.GetElement(linkedModel.GetTypeId()) as RevitLinkType;
            Parameter param = linkedModelType.get_Parameter(BuiltInParameter.WALL_ATTR_ROOM_BOUNDING);
            // Uses the same rule as GetLinkedModelNames: true only when the parameter exists and
            // holds exactly 1.
            if (param != null && param.AsInteger() == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the linked model instance as room bounding or sets it to false.
        /// </summary>
        public static void SetRoomBounding(RevitTransactionManager transactionManager, RevitLinkInstance linkedModel, bool isRoomBounding)
        {
            // Adding the link's UniqueId to the transaction name gives each link's change a
            // distinct name in the queue.
            transactionManager.AddToTransactionQueue(new RevitTransaction(Resources.Transaction_ChangeLinkedModelRoomBounding + "_" + linkedModel.UniqueId, (UIApplication del) =>
            {
                // The document and type are resolved when the transaction runs. Because the
                // setting lives on the link type, it changes for every instance of that linked
                // file.
                var doc = transactionManager.Document;
                RevitLinkType linkedModelType = doc.GetElement(linkedModel.GetTypeId()) as RevitLinkType;
                Parameter param = linkedModelType.get_Parameter(BuiltInParameter.WALL_ATTR_ROOM_BOUNDING);
                // If the type has no room-bounding parameter, the transaction makes no change and
                // reports nothing.
                if (param != null)
                {
                    if (isRoomBounding)
                    {
                        param.Set(1);                       
                    }
                    else
                    {
                        param.Set(0);
                    }
                }
            }));
        }

        /// <summary>
        /// Gets the value for the perimeter zone divided state from the EnergyDataSettings.
        /// </summary>
        public static bool GetPerimeterZoneIsDivided(Document doc)
        {
            // When the settings element is missing, the result is false.
            var energySettings = EnergyDataSettings.GetEnergyDataSettings(doc);
            if (energySettings == null)
            {
                return false;
            }
            return energySettings.DividePerimeter;
        }

        /// <summary>
        /// Gets the value for the perimeter zone from the EnergyDataSettings.
        /// </summary>
        public static double GetPerimeterZone(Document document)
        {
            var energySettings = EnergyDataSettings.GetEnergyDataSettings(document);
            if (energySettings == null)
            {
                // Returns 20 when no settings exist. Otherwise it returns CoreOffset as stored, in
                // internal length units.
                return 20;
            }
            return energySettings.CoreOffset;
        }

        /// <summary>
        /// Gets the value for the conceptual mass glazing percentage from the EnergyDataSettings.
        /// </summary>
        public static double GetConceptualMassPercentageGlazing(Document document)
        {
            var energySettings = EnergyDataSettings.GetEnergyDataSettings(document);
            if (energySettings == null)
            {
                // Returns 40 when no settings exist. Otherwise it returns the stored glazing
                // percentage.
                return 40;
            }
            return energySettings.PercentageGlazing;
        }

        /// <summary>
        /// Gets the number of all elements, except for element types, in the project and linked files.
        /// If linked files are present, returns 100 thousand which is a good indicator of a complex project for analytical model generation.
        /// </summary>
        public static long GetNumberOfModelElements(Document doc)
        {
            // The collector is only enumerated when no links exist, because the link check below
            // returns first.
            var fec = new FilteredElementCollector(doc).WhereElementIsNotElementType();
            var linkedModels = new FilteredElementCollector(doc).OfClass(typeof(RevitLinkInstance)).ToElements();
            if (linkedModels != null && linkedModels.Count > 0)
            {
                // Any link instance, loaded or not, makes the result the fixed value 100000,
                // whatever the real element count.
                return 100000;
            }
            // Count enumerates every non-type element. For example, a host with 5,000 such
            // elements and no links gives 5000, and the same host with one link gives 100000.
            return fec.Count();
        }

        public static EnergyAnalysisDetailModel GetEnergyModel(Document doc)
        {
            return EnergyAnalysisDetailModel.GetMainEnergyAnalysisDetailModel(doc);
        }

        /// <summary>
        /// Validates that a given ElementId exists and is a Phase element.
        /// </summary>
        public static bool IsPhaseElement(Document doc, ElementId id)
        {
            // Any exception during lookup is treated as "not a phase". A null id result also gives
            // false through the type test.
            try
            {
                Element element = doc.GetElement(id);
                return element is Phase;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Validates that a given ElementId exists and is a Level element.
        /// </summary>
        public static bool IsLevelElement(Document doc, ElementId id)
        {
            // Same pattern as IsPhaseElement: true only when the id resolves to a Level, and false
            // on a missing element or any exception.
            try
            {
                Element element = doc.GetElement(id);
                return element is Level;
            }
            catch
            {
                return false;
            }
        }

        public static bool IsBuildingTypeElement(Document doc, ElementId id)
        {
            try
            {
                Element element = doc.GetElement(id);
                // A missing element or category gives false, either through the comparison or the
                // catch. Any element in the Generic Model category passes, whether an instance or
                // a type.
                return element?.Category?.Id == new ElementId(BuiltInCategory.OST_GenericModel);
            }
            catch
            {
                return false;
            }
        }

        public static bool IsSchematicTypeElement(Document doc, ElementId id)
        {
            try
            {
                Element element = doc.GetElement(id);
                // True only when the id resolves to a construction set element. A missing element
                // or a lookup error gives false.
                return element is MEPBuildingConstruction;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A single shared logger used by every static method here. As a static field, it is
        /// initialized before first access.
        /// </summary>
        private static readonly JournalLogger _logger = new JournalLogger();
    }
}
