/*
 * Exports the Advance Steel fabrication objects attached to a Revit document into the IFC file
 * that the Revit exporter is writing. ExportASElements opens the attached steel document and
 * gathers its objects. It narrows them to those shown in the export filter view and drops any
 * whose Revit element has modified geometry, then runs the steel IFC conversion with a resolver
 * that stands in stub beams for objects Revit already exported. The converted products are wrapped
 * in mappings, placed on levels by elevation, have GUIDs and descriptions copied onto Revit's own
 * handles, and leftover relationships are converted. The static scale factors, caches, product
 * wrapper and context are shared across these steps, and ResetConverter clears them once the
 * conversion pass ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB.Steel;

using IFC2X3;
using EbInstanceModel;

using Utility = Revit.IFC.Common.Utility;
using ExportUtil = Revit.IFC.Export.Utility;
using IFCPlugin;
using ASCADLinkMgd;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.UserSystem;
using Autodesk.SteelConnections.ASIFC.Properties;
using Autodesk.SteelConnectionsDB;
using Autodesk.SteelConnectionsDB.Utils;
using Autodesk.SteelConnections.ASIFC.Converters;
using RvtAS_IFC;
using SteelModelManager = Autodesk.SteelConnectionsDB.SteelModelManager;

namespace Autodesk.SteelConnections.ASIFC
{
  public class ASExporter
  {
    /// <summary>
    /// Factor from the document's length display unit to millimetres, e.g. 304.8 when lengths are
    /// shown in feet; set per export and put back to 1.0 by ResetConverter.
    /// </summary>
    static public double lengthScaleFactor = 1.0;
    static public double areaScaleFactor = 1.0;
    static public double volumeScaleFactor = 1.0;
    public const double dblTol = 1.0e-5;

    /// <summary>
    /// The IFC file of the running export; assigned only once there is at least one steel object
    /// left to export.
    /// </summary>
    public static IFCFile EDMFile = null;

    public static IFCProductWrapper productWrapper = null;

    public static IFCAnyHandle geometricContext = null;

    /// <summary>
    /// Maps the instance number (EIN) of a steel-side IFC object to the Revit IFC handle made for
    /// it; filled through RegisterToCache, and ConvertRelationships skips relationships whose EIN
    /// already has an entry here.
    /// </summary>
    public static Dictionary<UInt32, IFCAnyHandle> conversionCache = new Dictionary<UInt32, IFCAnyHandle>();

    /// <summary>
    /// Records, for each stub IfcBeam created by the fallback resolver, the Revit element it stands
    /// in for.
    /// </summary>
    public static Dictionary<UInt32, ElementId> stubBeamEinToRevitId = new Dictionary<UInt32, ElementId>();

    public static void ExportASElements(ExporterIFC exporterIFC, Document rvtDocument)
    {
      // Stays null unless the document has steel attachments with both a document and a database;
      // any exception here is swallowed, so the method returns with nothing exported.
      Autodesk.AdvanceSteel.DocumentManagement.Document asDoc = null;
      try
      {
        SteelAttDocument steelAttDoc = SteelModelManager.Instance.GetAttachments(rvtDocument);
        if ( steelAttDoc is not null && steelAttDoc.ASDoc is not null && steelAttDoc.Db is not null )
        {
          // The steel document must be made current, with its database set, before
          // DatabaseManager.Open is used on its object ids below.
          Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.SetCurrentDocument(steelAttDoc.ASDoc);
          steelAttDoc.ASDoc.CurrentDatabase = steelAttDoc.Db;
          asDoc = steelAttDoc.ASDoc;
        }
      }
      catch { }

      if (asDoc == null) return;

      try
      {
        var selectedObj = new List<ObjectId>(ConverterUtils.GetAllRelevantASElements(asDoc, false).ToList());
        if(selectedObj != null && selectedObj.Count > 0)
        {
          var cache = ExportUtil.ExporterCacheManager.ExportOptionsCache;
          var viewForexport = cache.FilterViewForExport;
          // The view filter applies only when a filter view is set and a separate link is not
          // being exported; otherwise every gathered object goes on.
          if( viewForexport != null && !cache.ExportingSeparateLink() )
          {
            List<ObjectId> filteredSelObj = new List<ObjectId>();
            // Collects the ids of the Revit elements in the filter view; a steel object is kept
            // only if its Revit element, or its parent for a subelement, is among them.
            var fCollector = new FilteredElementCollector(viewForexport.Document, viewForexport.Id); 
            var elemIds = fCollector.ToElementIds();

            using (var xAction = new FabricationReadOnlyTransaction(rvtDocument))
            {
              foreach (var asObjId in selectedObj)
              {
                var fObj = DatabaseManager.Open(asObjId);
                var eleId =
                      SteelElementProperties.GetRevitId(rvtDocument, fObj.GetUniqueId());

                Subelement subElementDb = null;

                // An object with no Revit element of its own is treated as a subelement: its
                // parent's id is used for the view test and its subelement record supplies a
                // category to check.
                if (eleId == ElementId.InvalidElementId)
                {
                  // check subelement
                  eleId = SteelModelUtilities.GetParentForSubelement(rvtDocument, fObj.GetUniqueId());
                  subElementDb = SteelModelUtilities.GetRvtSubelementFromASObjHandle(rvtDocument, asObjId.Handle);
                }

                if (eleId != ElementId.InvalidElementId && elemIds.Contains(eleId))
                {
                  bool hideByCategory = false;
                  if( subElementDb != null)
                  {
                    var subCategory = subElementDb.Category;
                    // Walks up the category chain, and any hidden level hides the object; e.g. a
                    // visible subcategory under a hidden parent category is still hidden.
                    while (subCategory != null && !hideByCategory)
                    {
                      hideByCategory = !subCategory.get_Visible(viewForexport);
                      subCategory = subCategory.Parent;
                    }
                  }
                  if (!hideByCategory)
                    filteredSelObj.Add(asObjId);
                }
              }
            }
            // Under a view filter the list is replaced outright and may now be empty, which skips
            // the export below.
            selectedObj = filteredSelObj;
          }
        }


        // Runs whether or not the view filter was applied.
        selectedObj = FilterASElementsWithoutVoidsOrCuts(selectedObj, rvtDocument);

        if (selectedObj != null && selectedObj.Count > 0)
        {
          EDMFile = exporterIFC.GetFile();
          if (EDMFile == null)
            return;

          // Prepare the product wrapper similar to Element conversion
          productWrapper = IFCProductWrapper.Create(exporterIFC, true);

          // Normal context creation (no ObjectId parameter)
          geometricContext = exporterIFC.Get3DContextHandle("");

          // Prepare unit scale factors based on Revit document units
          IFCPlugin.ExportUnitType exportUnit = rvtDocument.DisplayUnitSystem ==
            DisplayUnit.METRIC ? IFCPlugin.ExportUnitType.Metric : IFCPlugin.ExportUnitType.Imperial;
          Units docUnitSystem = rvtDocument.GetUnits();
          // Each factor converts one display unit of the document to the steel exporter's unit;
          // with imperial feet this gives 304.8 for length, about 0.0929 for area and about 0.0283
          // for volume.
          lengthScaleFactor =
              UnitUtils.Convert(1.0, docUnitSystem.GetFormatOptions(SpecTypeId.Length).GetUnitTypeId(), UnitTypeId.Millimeters);
          areaScaleFactor =
            UnitUtils.Convert(1.0, docUnitSystem.GetFormatOptions(SpecTypeId.Area).GetUnitTypeId(), UnitTypeId.SquareMeters);
          volumeScaleFactor =
            UnitUtils.Convert(1.0, docUnitSystem.GetFormatOptions(SpecTypeId.Volume).GetUnitTypeId(), UnitTypeId.CubicMeters);

          Utility.RevitStatusBar statusBar = Utility.RevitStatusBar.Create();
          statusBar.ForceSet(Resources.IFCExportFabricationElementsStart);

          IFC ifcExporter = new IFC();
          // Used when the steel exporter needs a product for an object it did not convert. It
          // returns a stub IfcBeam carrying the steel object's GUID only for an entity whose Revit
          // element is already in Revit's element-to-handle cache. The stub is added to the
          // early-binding model and recorded in stubBeamEinToRevitId. A missing object, an
          // unexported element or any exception yields null.
          ContextIFC.Instance.FallbackProductResolver = (asObjId) =>
          {
            try
            {
              using (FilerObject fObj = DatabaseManager.Open(asObjId))
              {
                if (fObj == null || !fObj.IsKindOf(FilerObject.eObjectType.kEntity))
                  return null;

                ElementId revitId = SteelElementProperties.GetRevitId(rvtDocument, fObj.GetUniqueId());
                if (revitId == ElementId.InvalidElementId)
                  return null;

                Dictionary<ElementId, System.Tuple<IFCAnyHandle, ExportUtil.IFCExportInfoPair>> elementIdToHandleAndInfo =
                  ExportUtil.ExporterCacheManager.ElementToHandleCache.ElementIdToHandleAndInfo;
                if (!elementIdToHandleAndInfo.ContainsKey(revitId))
                  return null;

                var stubBeam = new IfcBeam();
                stubBeam.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(fObj);
                EarlyBindingInstanceModel.Add(stubBeam);
                stubBeamEinToRevitId[stubBeam.EIN] = revitId;
                return stubBeam;
              }
            }
            catch (System.Exception)
            {
              return null;
            }
          };
          // Returns steel objects paired with their IFC products; pairs with a null product are
          // skipped below.
          var asIfcProds = ifcExporter.RunIFCExport(IFCPlugin.ViewType.kCoordination,
            "",
            exportUnit,
            selectedObj);

          if (asIfcProds != null)
          {
            var mappings = new List<ConversionMapping>();
            int index = 0;

            using (Autodesk.AdvanceSteel.DocumentManagement.DocumentAccess dAccess = new Autodesk.AdvanceSteel.DocumentManagement.DocumentAccess(asDoc, true))
            {
              foreach (var fObjIfcPair in asIfcProds)
              {
                if (fObjIfcPair.Value != null)
                {
                  // Counts only non-null products, so the progress shown can stay below
                  // asIfcProds.Count.
                  index++;
                  var mapping = new ConversionMapping(fObjIfcPair.Key, fObjIfcPair.Value, rvtDocument, exporterIFC);
                  mappings.Add(mapping);
                  statusBar.Set(Resources.IFCExportProcessFabricationElements, index, 
                    asIfcProds.Count, 
                    mapping.ElementId);
                }
              }
              // Committed only after every mapping has been built inside the document access
              // scope.
              dAccess.Commit();
            }

            statusBar.ForceSet(Resources.IFCExportFabricationElementsComplete);
            // Each of these steps reads the complete mapping list, so they run only after all
            // mappings exist.
            RelateToLevelsByElevation(exporterIFC, mappings);
            SyncASPropertiesToRevitHandles(mappings);
            ConvertRelationships();
          }
        }
      }
      catch { }
      // Avoid leaving any unintended side effects for subsequent IFC exports.
      ResetConverter();
    }

    /// <summary>
    /// Returns null when the EIN has not been registered.
    /// </summary>
    static public Autodesk.Revit.DB.IFC.IFCAnyHandle GetHandleFromCache(
      UInt32 ein)
    {
      Autodesk.Revit.DB.IFC.IFCAnyHandle handle = null;
      ASExporter.conversionCache.TryGetValue(ein, out handle);
      return handle;
    }

    /// <summary>
    /// Items not yet placed are assigned to levels. With no levels, each goes into the product
    /// wrapper with a null level. Otherwise levels are taken in GetLevelsByElevation order, and
    /// each claims items whose elevation lies between its elevation and elevation plus
    /// DistanceToNextLevel, with no upper bound when that distance is zero. E.g. a level at 0 with
    /// distance 3000 takes an item at 1500. Whatever is left goes to the first level in that list.
    /// </summary>
    static private void RelateToLevelsByElevation(ExporterIFC exporterIFC, List<ConversionMapping> mappings)
    {
      var levelCache = ExportUtil.ExporterCacheManager.LevelInfoCache;
      var unsortedItems = mappings.Where(xx => !xx.IsLevelSet).ToList();
      Debug.WriteLine("Remains {0} unsorted out of {1} converted ", unsortedItems.Count, mappings.Count);
      if (unsortedItems.Count > 0)
      {
        if (levelCache.GetLevelsByElevation().Count == 0)
        {
          foreach (var item in unsortedItems)
          {
            try
            {
              productWrapper.AddElement(item.IFCAnyHandle, null, productWrapper.FindExtrusionCreationParameters(item.IFCAnyHandle), true);
              item.IsLevelSet = true;
            }
            catch { }
          }
        }
        else
        {
          //We are going to sort each of the elements into the chosen level by stepping by elevation.
          foreach (var elemId in levelCache.GetLevelsByElevation())
          {
            Autodesk.Revit.DB.IFC.IFCLevelInfo levelInfo = levelCache.GetLevelInfo(elemId);
            if(levelInfo != null)
            { 
              var foundElements = unsortedItems.Where(xx => ConverterUtils.Between(xx.Elevation, levelInfo.Elevation,
                          ConverterUtils.IsZero(levelInfo.DistanceToNextLevel) ? double.MaxValue : (levelInfo.Elevation + levelInfo.DistanceToNextLevel)));
              // The query is lazy and is evaluated again by Count() and foreach; items whose
              // linking throws keep IsLevelSet false and stay unsorted.
              if (foundElements.Count() > 0)
              {
                foreach (var item in foundElements)
                {
                  try
                  {
                    LinkSteelElementToLevel(item, levelInfo);
                  }
                  catch { }
                }

                // Removing placed items stops a later level from claiming them again and allows
                // the loop to stop early once all are placed.
                unsortedItems.RemoveAll(xx => xx.IsLevelSet);
                if (unsortedItems.Count() == 0)
                  break;
              }
            }
          }
          
          // brutal force all unsorted items into the lowest level 
          if(unsortedItems.Count() > 0)
          {
            Autodesk.Revit.DB.IFC.IFCLevelInfo levelInfo = levelCache.GetLevelInfo(levelCache.GetLevelsByElevation().First());
            foreach (var item in unsortedItems)
            {
              try
              {
                LinkSteelElementToLevel(item, levelInfo);
              }
              catch { }
            }
          }
        }
      }
    }

    /// <summary>
    /// Only an IfcProduct gets its placement made relative to the level. IsLevelSet becomes true
    /// only after AddElement returns, so an exception leaves the item unsorted for the caller's
    /// next attempt.
    /// </summary>
    private static void LinkSteelElementToLevel(ConversionMapping item, Autodesk.Revit.DB.IFC.IFCLevelInfo levelInfo)
    {
      if (item.P21Instance is IfcProduct)
      {
        item.relateToLevelPlacement(levelInfo);
      }

      productWrapper.AddElement(item.IFCAnyHandle, levelInfo, productWrapper.FindExtrusionCreationParameters(item.IFCAnyHandle), true);

      item.IsLevelSet = true;
    }

    /// <summary>
    /// Scans the early-binding model from Interval up to Index in steps of Interval, looking at
    /// relationships only. Each relationship with no cached handle is converted through
    /// ToIFCAnyHandle, with two exceptions. A property relation for a common beam, column or member
    /// property set is skipped. A material relation left with no related objects after beams,
    /// columns, members, subtractions and virtual elements are removed is also skipped.
    /// </summary>
    private static void ConvertRelationships()
    { // remained relationship to convert
      uint interval = EarlyBindingInstanceModel.Interval;
      for (uint index = interval; index <= EarlyBindingInstanceModel.Index; index += interval)
      {
        IfcRelationship relation =
          EarlyBindingInstanceModel.Get(index) as IfcRelationship;
        if (relation != null)
        {
          IFCAnyHandle ifcProduct = GetHandleFromCache(relation.EIN);
          if (ifcProduct == null)
          {
            try
            {
              // check if we should ignore the connection attached property to beam
              IfcRelDefinesByProperties propertyAssoc =
                relation as IfcRelDefinesByProperties;
              if (propertyAssoc != null &&
                propertyAssoc.RelatingPropertyDefinition != null &&
                propertyAssoc.RelatingPropertyDefinition.Name != null)
              {
                // The property set name must match exactly; any other set is converted.
                if (propertyAssoc.RelatingPropertyDefinition.Name.Value == "Pset_BeamCommon" ||
                    propertyAssoc.RelatingPropertyDefinition.Name.Value == "Pset_ColumnCommon" ||
                    propertyAssoc.RelatingPropertyDefinition.Name.Value == "Pset_MemberCommon")
                  continue;
              }
              else
              {
                IfcRelAssociatesMaterial materialRelation =
                   relation as IfcRelAssociatesMaterial;
                if (materialRelation != null)
                {
                  // This changes the relation itself, so the removed objects are no longer related
                  // even if the relation is converted.
                  materialRelation.RelatedObjects.RemoveAll(xx =>
                    xx is IfcBeam || xx is IfcColumn || xx is IfcMember || xx is IfcFeatureElementSubtraction || xx is IfcVirtualElement
                    );

                  if (materialRelation.RelatedObjects?.Count == 0) continue;
                }
              }

              ifcProduct = relation.ToIFCAnyHandle();
            }
            catch { }
          }
        }
      }
    }

    /// <summary>
    /// Inserts or overwrites, so the last handle registered for an EIN wins.
    /// </summary>
    public static void RegisterToCache(UInt32 ein, IFCAnyHandle handle)
    {
      if (!ASExporter.conversionCache.ContainsKey(ein))
        ASExporter.conversionCache.Add(ein, handle);
      else
        ASExporter.conversionCache[ein] = handle;
    }

    /// <summary>
    /// Copies the steel product's GlobalId onto the handle Revit already created for the mapped
    /// element, so both exports share one GUID. Nothing happens for a null input, an empty GUID, an
    /// unmapped element, a missing handle or a GUID that already matches.
    /// </summary>
    private static void SetIFCGUIDOnRevitElement(IfcProduct ifcProduct, ConversionMapping mapping)
    {
      if (ifcProduct == null) return;
      if (mapping == null) return;

      string ifcGUID = ifcProduct.GlobalId?.Value;
      if (string.IsNullOrEmpty(ifcGUID))
        return;

      // Check if the element has already been mapped
      if (mapping.ElementId == ElementId.InvalidElementId)
        return;

      // Get the Revit element
      Dictionary<ElementId, System.Tuple<IFCAnyHandle, ExportUtil.IFCExportInfoPair>> elementIdToHandleAndInfo = 
        ExportUtil.ExporterCacheManager.ElementToHandleCache.ElementIdToHandleAndInfo;
      if (!elementIdToHandleAndInfo.ContainsKey(mapping.ElementId))
        return;

      IFCAnyHandle hostObjectHandle = elementIdToHandleAndInfo[mapping.ElementId].Item1;
      if (Utility.IFCAnyHandleUtil.IsNullOrHasNoValue(hostObjectHandle))
        return;

      // Check if the GUID is already set
      string existingGUID = Utility.IFCAnyHandleUtil.GetStringAttribute(hostObjectHandle, "GlobalId");
      if (existingGUID == ifcGUID)
        return;
      ExportUtil.ExporterUtil.SetGlobalId(hostObjectHandle, ifcGUID);

    }

    /// <summary>
    /// Copies the steel product's Description onto Revit's handle for the same element, under the
    /// same mapping and handle checks as the GUID copy.
    /// </summary>
    private static void SetDescriptionOnRevitElement(IfcProduct ifcProduct, ConversionMapping mapping)
    {
      if (ifcProduct == null || mapping == null)
        return;

      // Only apply description if exporting for COBie
      if (!ExportUtil.ExporterCacheManager.ExportOptionsCache.ExportAs2x3COBIE24DesignDeliverable)
        return;

      string description = ifcProduct.Description?.Value;
      if (string.IsNullOrEmpty(description))
        return;

      // Check if the element has already been mapped
      if (mapping.ElementId != ElementId.InvalidElementId)
      {
        Dictionary<ElementId, System.Tuple<IFCAnyHandle, ExportUtil.IFCExportInfoPair>> elementIdToHandleAndInfo = 
          ExportUtil.ExporterCacheManager.ElementToHandleCache.ElementIdToHandleAndInfo;
        if (elementIdToHandleAndInfo.ContainsKey(mapping.ElementId))
        {
          IFCAnyHandle hostObjectHandle = elementIdToHandleAndInfo[mapping.ElementId].Item1;
          if (!Utility.IFCAnyHandleUtil.IsNullOrHasNoValue(hostObjectHandle))
          {
            // Description must be defined under ifcProduct as attribute none property
            Utility.IFCAnyHandleUtil.SetAttribute(hostObjectHandle, "Description", description);
          }
        }
      }
    }

    /// <summary>
    /// Only beams, columns and members with a mapped Revit element get their GUID and description
    /// synced; other product types are left as converted.
    /// </summary>
    private static void SyncASPropertiesToRevitHandles(List<ConversionMapping> mappings)
    {
      foreach (var mapping in mappings)
      {

        if(mapping.P21Instance is IfcBeam || 
          mapping.P21Instance is IfcColumn ||
          mapping.P21Instance is IfcMember)
        {
          var p21 = mapping.P21Instance as IfcProduct;
          if (mapping.ElementId != ElementId.InvalidElementId)
          {
            SetIFCGUIDOnRevitElement(p21, mapping);
            SetDescriptionOnRevitElement(p21, mapping);
          }
        }
      }
    }

    /// <summary>
    /// Drops entities whose Revit element has modified geometry according to
    /// HasRevitModifiedGeometry. Non-entities and objects with no Revit element pass through. The
    /// input order is kept.
    /// </summary>
    private static List<ObjectId> FilterASElementsWithoutVoidsOrCuts(
      List<ObjectId> selectedObj, Document rvtDocument)
    {
      var filteredList = new List<ObjectId>();
      using (var xAction = new FabricationReadOnlyTransaction(rvtDocument))
      {
        foreach (var asObjId in selectedObj)
        {
          var fObj = DatabaseManager.Open(asObjId);
          if (fObj.IsKindOf(FilerObject.eObjectType.kEntity))
          {
            var eleId =
                  SteelElementProperties.GetRevitId(rvtDocument, fObj.GetUniqueId());
            if (eleId != ElementId.InvalidElementId)
            {
              var ele = rvtDocument.GetElement(eleId);
              if(ele != null && ExportUtil.GeometryUtil.HasRevitModifiedGeometry(ele))
              {
                continue;
              }
            }
          }
          filteredList.Add(asObjId);
        }
        return filteredList;
      }
    }

    // Clears static state between IFC exports to ensure consecutive exports behave like the first.
    private static void ResetConverter()
    {
      // The early-binding model is reset first; the caches get new empty dictionaries and the
      // scale factors go back to 1.0.
      EarlyBindingInstanceModel.Reset();

      // Reset caches & counters
      conversionCache = new Dictionary<uint, IFCAnyHandle>();
      stubBeamEinToRevitId = new Dictionary<uint, Autodesk.Revit.DB.ElementId>();
      lengthScaleFactor = areaScaleFactor = volumeScaleFactor = 1.0;
      geometricContext = null;

      //since we set this to provide correct references we should unset it.
      if(ContextIFC.Instance is not null)
        ContextIFC.Instance.FallbackProductResolver = null;

      // The wrapper created for this export is disposed here.
      if(productWrapper is not null)
        productWrapper.Dispose();
    }
  }
}
