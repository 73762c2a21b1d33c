/*
 * Links one Advance Steel object and its IFC2X3 instance to a matching Revit element, if there is
 * one, and fills the IFC occurrence with Revit export data. The constructor finds the Revit
 * element id from the object's unique id and builds the IFC handle through RootConverter. When
 * that id is valid, it passes the handle to the beam helper or the column/member helper inside a
 * ProductWrapper, then exports related properties. Each helper sets isRevitElement and mLevelSet
 * once the element is added to the wrapper. Objects that never reach that point get an elevation
 * from their Advance Steel extents instead.
 */
#region Namespaces

using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

using CADAts = Autodesk.AdvanceSteel.CADAccess;
using Revit.IFC.Export.Utility;
using Revit.IFC.Common.Utility;
using Revit.IFC.Export.Toolkit;
using Autodesk.Revit.DB.IFC;
using Revit.IFC.Export.Exporter;
using Revit.IFC.Common.Enums;
using Revit.IFC.Export.Exporter.PropertySet;
using RvtAS_IFC.Converters;
using Autodesk.Revit.DB.Steel;
using EbInstanceModel;
using Autodesk.SteelConnections.ASIFC;
using Autodesk.SteelConnections.ASIFC.Converters;

#endregion

namespace RvtAS_IFC
{
    public partial class ConversionMapping
    {
        /// <summary>
        /// The occurrence handle that RootConverter returns in the constructor; the beam and
        /// column/member helpers add it to the wrapper and hang type, material and cache entries on
        /// it.
        /// </summary>
        public IFCAnyHandle IFCAnyHandle { get; set; }
        public P21Instance P21Instance { get; set; }
        public CADAts.FilerObject FilerObject { get; set; }
        public ElementId ElementId { get; set; }
        /// <summary>
        /// Becomes true only inside the beam or column/member helpers, right after
        /// wrapper.AddElement succeeds; the constructor reads it to choose between Revit placement
        /// and the extents-based elevation.
        /// </summary>
        bool isRevitElement = false;
        public bool IsRevitElement { get { return isRevitElement; } }

        /// <summary>
        /// Set true together with isRevitElement by the helpers; the public setter also lets
        /// outside code change it.
        /// </summary>
        bool mLevelSet = false;
        public bool IsLevelSet { get { return mLevelSet; } set { mLevelSet = value; } }

        /// <summary>
        /// Set only by setElevation, as a scaled length; stays 0 for objects linked to Revit and
        /// for objects without extents.
        /// </summary>
        double mElevation = 0;
        public double Elevation {  get { return mElevation; } }

        

        /// <summary>
        /// Work runs in a fixed order: id lookup, handle creation, Revit enrichment, then the
        /// elevation fallback. Any exception in the middle steps is caught and ignored, so the
        /// object keeps whatever was set before the throw.
        /// </summary>
        public ConversionMapping(CADAts.FilerObject filerObj, P21Instance p21Instance, Document doc, ExporterIFC exporterIFC)
        {
            FilerObject = filerObj;
            // Resolved from the Advance Steel unique id and may be InvalidElementId when no Revit
            // element corresponds; the enrichment step below is skipped in that case.
            this.ElementId = SteelElementProperties.GetRevitId(doc, filerObj.GetUniqueId());
            this.P21Instance = p21Instance;

            //Try to link the instances to Revit Elements if they exists in the current Revit document
            try
            {
                var element = doc.GetElement(ElementId);
                string elementGUID = null;
                // A GUID is derived from the Revit element only when the element exists and the
                // "IFCExportWithNullGuid" debug mode is not set; otherwise elementGUID stays null
                // for RootConverter.
                if (element != null && !Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("IFCExportWithNullGuid"))
                {
                    elementGUID = GUIDUtil.CreateGUID(element);
                }

                // The P21 instance is cast with "as", so a non-element instance reaches
                // RootConverter as null.
                IFCAnyHandle = RootConverter.ToIFCAnyHandle(p21Instance as IFC2X3.IfcElement, elementGUID);
                 
                // Only resolved Revit ids get wrapper, type, material and property data; all other
                // objects keep just the converted handle.
                if(ElementId != ElementId.InvalidElementId)
                {
                   using (Revit.IFC.Export.Utility.ProductWrapper wrapper = Revit.IFC.Export.Utility.ProductWrapper.Create(exporterIFC, true))
                    {
                        // Beams, columns and members get type objects and placement through the
                        // helpers; other element kinds skip straight to related properties.
                        if (p21Instance as IFC2X3.IfcBeam != null)
                        {
                            SetBeamCustomProperties(exporterIFC, doc, element, wrapper);
                        }
                        else if(p21Instance as IFC2X3.IfcColumn != null || p21Instance as IFC2X3.IfcMember != null)
                        {
                            SetColumnMemberCustomProperties(exporterIFC, doc, element, wrapper);
                        }
                       
                        
                        // Runs for every resolved element, including kinds that matched neither
                        // branch above, and uses the same wrapper the helpers filled.
                        Revit.IFC.Export.Utility.ExporterUtil.ExportRelatedProperties(exporterIFC, element, wrapper);
                    }
                }
                

            }
            catch
            {
                //The instance is not an Element or not found in the current Revit doc        
            }

            // Reached whether or not the try block threw, so a failed link still yields an
            // extents-based elevation.
            if (!IsRevitElement)
            {
                setElevation();
            }
   
        }


        /// <summary>
        /// Exports a beam occurrence through the Revit IFC toolkit: it names the handle, places it
        /// along the beam axis, relates it to a cached or new IfcBeamType, adds material
        /// associations and registers the element-to-handle mapping. An exception leaves the
        /// transaction uncommitted and reaches the constructor's catch.
        /// </summary>
        void SetBeamCustomProperties(ExporterIFC exporterIFC, Document doc, Element element, Revit.IFC.Export.Utility.ProductWrapper wrapper)
        {

            using (IFCTransaction transaction = new IFCTransaction(ASExporter.EDMFile))
            {
                string exportType = "BEAM";
                // "BEAM" is only the starting value; the toolkit returns the IFC type string it
                // accepts for this element, and that string is passed to CreateBeamType later.
                exportType = Revit.IFC.Export.Toolkit.IFCValidateEntry.GetValidIFCType(element, exportType);

                // Despite its name, catId holds the element's type id; when no type element is
                // found, the type, material and cache steps below are all skipped.
                ElementId catId = element.GetTypeId();
                Element elementType = doc.GetElement(catId);

                // Name, Description, ObjectType and Tag are written onto the handle before it is
                // added to the wrapper.
                SetRevitSpecificRootAttributes(exporterIFC, element);
                // transform

                var axis = BeamExporter.GetBeamAxisTransform(element);
                Curve revitCurve = null;
                Transform t = null;

                // Without an axis, t stays null and the PlacementSetter is created with no local
                // transform.
                if (axis != null)
                {
                    revitCurve = axis.Axis;
                    XYZ axisDirection = axis.AxisDirection;
                    t = axis.LCSAsTransform;
                }

                using (Revit.IFC.Export.Toolkit.PlacementSetter setter =
                        Revit.IFC.Export.Toolkit.PlacementSetter.Create(exporterIFC, element, null, t))
                {
                    using (IFCExtrusionCreationData extraParams = new IFCExtrusionCreationData())
                    {
                        // The flags are raised only after this call, so a throw here leaves the
                        // object marked as not linked to Revit.
                        wrapper.AddElement(element, IFCAnyHandle, setter, extraParams, true);

                        isRevitElement = true;
                        mLevelSet = true;

                        if (elementType != null)
                        {
                            var typeHandle = Revit.IFC.Export.Utility.ExporterCacheManager.ElementTypeToHandleCache.Find(catId);
                            // A cached type handle is only related to this occurrence; otherwise a
                            // new IfcBeamType is built from the type's name, description, tag and
                            // override values, registered with the wrapper and then related.
                            if (!Revit.IFC.Common.Utility.IFCAnyHandleUtil.IsNullOrHasNoValue(typeHandle))
                                Revit.IFC.Export.Utility.ExporterCacheManager.TypeRelationsCache.Add(typeHandle, IFCAnyHandle);
                            else
                            {
                                string guid = GUIDUtil.CreateGUID(elementType);
                                string typeName = NamingUtil.GetNameOverride(elementType, NamingUtil.GetIFCName(elementType));

                                string typeDescription = NamingUtil.GetDescriptionOverride(elementType, null);
                                string typeTag = NamingUtil.GetTagOverride(elementType, NamingUtil.CreateIFCElementId(elementType));
                                string applicableOccurrence = NamingUtil.GetOverrideStringValue(elementType, "IfcApplicableOccurence", null);
                                string elementTymanuallyOverriddenStyle = NamingUtil.GetOverrideStringValue(elementType, "IfcElementType", null);
                                typeHandle = Revit.IFC.Export.Toolkit.IFCInstanceExporter.CreateBeamType(exporterIFC.GetFile(), guid, Revit.IFC.Export.Utility.ExporterCacheManager.OwnerHistoryHandle, typeName, typeDescription, applicableOccurrence, null, null, typeTag, elementTymanuallyOverriddenStyle, exportType);
                                wrapper.RegisterHandleWithElementType(elementType as ElementType, typeHandle, null);
                                Revit.IFC.Export.Utility.ExporterCacheManager.TypeRelationsCache.Add(typeHandle, IFCAnyHandle);
                            }

                            //Validate and export materials
                            HashSet<ElementId> materialIds = GetMaterialIds(element);
                            if (materialIds != null)
                            {
                                Revit.IFC.Export.Utility.CategoryUtil.CreateMaterialAssociation(exporterIFC, IFCAnyHandle, materialIds);
                            }
                            
                            // Registration happens only inside the branch for an element with a
                            // type, so beams without a type element are not in
                            // ElementToHandleCache.
                            Revit.IFC.Export.Utility.ExporterCacheManager.ElementToHandleCache.Register(ElementId, IFCAnyHandle);
                        }
                    }
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Exports a column or member occurrence. An IfcColumnType or IfcMemberType is created once
        /// per original family symbol and kind, then cached in FamilySymbolToTypeInfoCache. Each
        /// occurrence is placed, given a material profile set usage or a plain material
        /// association, and related to that type. Elements that are not FamilyInstances pass
        /// through with only the transaction committed.
        /// </summary>
        void SetColumnMemberCustomProperties(ExporterIFC exporterIFC, Document doc, Element element, Revit.IFC.Export.Utility.ProductWrapper wrapper)
        {
            using (IFCTransaction transaction = new IFCTransaction(ASExporter.EDMFile))
            {
                using (IFCExtrusionCreationData extraParams = new IFCExtrusionCreationData())
                {
                    // Any instance that is not an IfcColumn is handled as an IfcMember, which
                    // matches the constructor's dispatch.
                    bool isColumn = P21Instance as IFC2X3.IfcColumn != null;
                    // Starts as the GlobalId of the occurrence; a new type object gets the guid of
                    // its original family symbol instead.
                    string dummyGuid = isColumn ? ((P21Instance as IFC2X3.IfcColumn)).GlobalId.Value : ((P21Instance as IFC2X3.IfcMember)).GlobalId.Value;
                    // Passed as the default name to GetColumnType or GetMemberType when the
                    // predefined type is chosen.
                    string exportType = isColumn ? "Column" : "Brace";

                    FamilyInstance familyInstance = element as FamilyInstance;
                    if(familyInstance != null)
                    {
                        IFCExportType exportIFCType = isColumn ? IFCExportType.IfcColumnType : IFCExportType.IfcMemberType;

                        SetRevitSpecificRootAttributes(exporterIFC, familyInstance);


                        Autodesk.Revit.DB.FamilySymbol originalSymbol = Autodesk.Revit.DB.IFC.ExporterIFCUtils.GetOriginalSymbol(familyInstance);
                        Autodesk.Revit.DB.FamilySymbol currentSymbol = familyInstance.Symbol;
                        // This return leaves the method before Commit, and the handle is never
                        // added to the wrapper.
                        if (originalSymbol == null || currentSymbol == null) { return; }

                        FamilyTypeInfo info = new FamilyTypeInfo();
                        // The cache key is the original symbol id plus the export kind, so all
                        // instances of one original symbol share one type object and one material
                        // set.
                        FamilyTypeInfo typeInfo =
                              ExporterCacheManager.FamilySymbolToTypeInfoCache.Find(originalSymbol.Id, false, exportIFCType);

                        if (typeInfo != null && typeInfo.IsValid())
                            info = typeInfo;
                        else
                        {


                            // Filled only when no valid cached info exists; the computed material
                            // ids are stored in info and reused by later instances through the
                            // cache.
                            var materialIds = GetMaterialIds(familyInstance);
                            if (materialIds != null)
                                info.MaterialIds = GetMaterialIds(familyInstance);

                            IFCAnyHandle styleHandle = null;
                            // The type object's GlobalId is derived from the original symbol,
                            // replacing the occurrence GlobalId set above.
                            dummyGuid = GUIDUtil.CreateGUID(originalSymbol);

                            // The name and override values are read from the current symbol, while
                            // the cache key and GUID come from the original symbol.
                            String originalSymbolName = currentSymbol.Name;

                            String name = NamingUtil.GetNameOverride(currentSymbol, originalSymbolName);
                            String description = NamingUtil.GetDescriptionOverride(currentSymbol, null);
                            String applicableOccurrence = NamingUtil.GetOverrideStringValue(currentSymbol, "IfcApplicableOccurrence", null);
                            String elementTymanuallyOverriddenStyle = NamingUtil.GetOverrideStringValue(currentSymbol, "IfcElementType", originalSymbolName);
                            String elementType = NamingUtil.GetTagOverride(currentSymbol, NamingUtil.CreateIFCElementId(currentSymbol));

                            // An empty set is passed both to the type creation and to the wrapper
                            // registration.
                            HashSet<IFCAnyHandle> propertySetHandles = new HashSet<IFCAnyHandle>();

                            if (isColumn)
                            {
                                styleHandle = IFCInstanceExporter.CreateColumnType(ASExporter.EDMFile,
                                   dummyGuid,
                                   ExporterCacheManager.OwnerHistoryHandle,
                                   name,
                                   description,
                                   applicableOccurrence,
                                   propertySetHandles,
                                   null,
                                   elementType,
                                   elementTymanuallyOverriddenStyle,
                                   FamilyInstanceExporter.GetColumnType(familyInstance, exportType));
                            }
                            else              //Ifc member
                            {
                                styleHandle = IFCInstanceExporter.CreateMemberType(ASExporter.EDMFile,
                                    dummyGuid,
                                    ExporterCacheManager.OwnerHistoryHandle,
                                    name,
                                    description,
                                    applicableOccurrence,
                                    propertySetHandles,
                                    null,
                                    elementType,
                                    elementTymanuallyOverriddenStyle,
                                    FamilyInstanceExporter.GetMemberType(familyInstance, exportType));
                            }


                            // Register handle with elementType
                            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(styleHandle))
                            {
                                // The wrapper, style and classification steps run only for a valid
                                // style handle; otherwise info.Style stays unset and no type
                                // relation is added later.
                                wrapper.RegisterHandleWithElementType(currentSymbol as ElementType, styleHandle, propertySetHandles);
                                info.Style = styleHandle;
                                CategoryUtil.CreateMaterialAssociation(exporterIFC, styleHandle, info.MaterialIds);

                                // add classification reference
                                ClassificationUtil.CreateClassification(exporterIFC, ASExporter.EDMFile, currentSymbol, styleHandle);
                                ClassificationUtil.CreateUniformatClassification(exporterIFC, ASExporter.EDMFile, originalSymbol, styleHandle);
                            }

                            // The info is cached even when the style handle is invalid, so later
                            // instances reuse it and do not try again.
                            ExporterCacheManager.FamilySymbolToTypeInfoCache.Register(originalSymbol.Id, false, exportIFCType, info);
                        }

                        bool exportedAsWallCouplerStyle = false;

                        // Unlike the beam path, placement is created from the element alone,
                        // without an axis transform.
                        using (Revit.IFC.Export.Toolkit.PlacementSetter setter = Revit.IFC.Export.Toolkit.PlacementSetter.Create(exporterIFC, element))
                        {
                            wrapper.AddElement(familyInstance, IFCAnyHandle, setter, extraParams, true);
                            isRevitElement = true;
                            mLevelSet = true;

                            IFCAnyHandle materialSetUsageHndl = ExporterCacheManager.MaterialSetCache.Find(currentSymbol.Id);
                            // The material set cached for the current symbol decides whether a
                            // profile set usage can replace the plain material association.
                            IFCAnyHandle materialSetHndl = ExporterCacheManager.MaterialSetCache.Find(currentSymbol.Id);


                            // Only columns are registered as space bounding elements, at the level
                            // the setter resolved.
                            if (exportIFCType == IFCExportType.IfcColumnType)
                            {
                                // register IfcColumn to be referenced by an IfcSpace inside it, if any
                                SpaceBoundingElementUtil.RegisterSpaceBoundingElementHandle(exporterIFC, IFCAnyHandle, familyInstance.Id, setter.LevelId);

                                // If this element has a StandardCase Representation, add an IfcMaterialProfileSetUsage
                                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(materialSetHndl) && RepresentationUtil.RepresentationForStandardCaseFromProduct(exportIFCType, IFCAnyHandle))
                                {
                                    IFCAnyHandle associatedMaterialSet = IFCInstanceExporter.CreateMaterialProfileSetUsage(ASExporter.EDMFile,
                                           materialSetHndl, null, null);
                                    CategoryUtil.CreateMaterialAssociation(exporterIFC, IFCAnyHandle, associatedMaterialSet);
                                    // Marks that the profile set usage stands in for the
                                    // face-based material association skipped below.
                                    exportedAsWallCouplerStyle = true;
                                }

                            }
                            else if (exportIFCType == IFCExportType.IfcMemberType)
                            {
                                // If this element has a StandardCase Representation, add an IfcMaterialProfileSetUsage
                                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(materialSetHndl) && RepresentationUtil.RepresentationForStandardCaseFromProduct(exportIFCType, IFCAnyHandle))
                                {
                                    IFCAnyHandle associatedMaterialSet = IFCInstanceExporter.CreateMaterialProfileSetUsage(ASExporter.EDMFile,
                                           materialSetHndl, null, null);
                                    CategoryUtil.CreateMaterialAssociation(exporterIFC, IFCAnyHandle, associatedMaterialSet);

                                    exportedAsWallCouplerStyle = true;
                                }
                            }
                        }


                        // Lets later lookups map this IFC handle back to the Revit family instance
                        // id.
                        ExporterCacheManager.HandleToElementCache.Register(IFCAnyHandle, familyInstance.Id);

                        // Uses the material ids from the cache or from the geometry just
                        // collected; reached only when no profile set usage was attached.
                        if (!exportedAsWallCouplerStyle)
                            CategoryUtil.CreateMaterialAssociation(exporterIFC, IFCAnyHandle, info.MaterialIds);

                        // Relates the occurrence to its type only when a valid style exists,
                        // either from the cache or newly created.
                        if (!IFCAnyHandleUtil.IsNullOrHasNoValue(info.Style))
                            ExporterCacheManager.TypeRelationsCache.Add(info.Style, IFCAnyHandle);

                    }
                }
                transaction.Commit();
            }

            
        }
        

        /// <summary>
        /// Elevation is the minimum Z of the Advance Steel geometric extents, scaled with
        /// Converters.Utils.ToScaledLength; objects that are not construction elements, or have no
        /// extents, keep 0.
        /// </summary>
        void setElevation()
        {
            if (FilerObject is Autodesk.AdvanceSteel.ConstructionTypes.ConstructionElement)
            {
                Autodesk.AdvanceSteel.Geometry.Extents ext = (FilerObject as Autodesk.AdvanceSteel.ConstructionTypes.ConstructionElement).GeomExtents;
                if (ext != null)
                {
                    mElevation = Converters.Utils.ToScaledLength(ext.MinPoint.z);
                }
            }
            
        }

        HashSet<ElementId> GetMaterialIds(Element element)
        {
            // Fine detail without hidden objects or references, so only visible geometry takes
            // part in the material search.
            Options opt = new Options();
            opt.IncludeNonVisibleObjects = false;
            opt.ComputeReferences = false;
            opt.DetailLevel = Autodesk.Revit.DB.ViewDetailLevel.Fine;
            GeometryElement geometry = element.get_Geometry(opt);

            return GetMaterialIds(geometry);
        }


        /// <summary>
        /// Walks the geometry, taking the material of each solid face and recursing into each
        /// GeometryInstance's symbol geometry. The HashSet removes duplicates and faces with
        /// InvalidElementId are skipped. For example, a solid whose six faces are four steel and
        /// two without material gives one steel id. An empty result is returned as null, so callers
        /// test for null, not for Count.
        /// </summary>
        HashSet<ElementId> GetMaterialIds(GeometryElement geometry)
        {
            HashSet<ElementId> meterialIds = new HashSet<ElementId>();
            foreach (GeometryObject geometryObject in geometry)
            {
                if (geometryObject is Solid)
                {
                    Solid solid = geometryObject as Solid;
                    foreach (Face face in solid.Faces)
                    {
                        if(face.MaterialElementId != ElementId.InvalidElementId)
                        {
                            meterialIds.Add(face.MaterialElementId);
                        }
                    }
                }
                else if(geometryObject is GeometryInstance)
                {
                    GeometryInstance geomInst = geometryObject as GeometryInstance;

                    // The recursion returns null when the nested geometry has no materials, hence
                    // the check before merging.
                    var matIds = GetMaterialIds( geomInst.SymbolGeometry);
                    if(matIds != null)
                    {
                        foreach(ElementId id in matIds)
                        {
                            meterialIds.Add(id);
                        }
                    }
                }
                
            }

            return meterialIds.Count > 0 ? meterialIds : null;
        }

        //Set Ifc Element so that it is visible in the Revit context
        void SetRevitSpecificRootAttributes(ExporterIFC exporterIFC, Element element)
        {
            // The same four root attributes are set for beams and for columns/members, each taking
            // a user override over the generated default.
            IFCAnyHandleUtil.SetAttribute(IFCAnyHandle, "Name", NamingUtil.GetNameOverride(element, NamingUtil.GetIFCName(element)));
            IFCAnyHandleUtil.SetAttribute(IFCAnyHandle, "Description", NamingUtil.GetDescriptionOverride(element, null));
            IFCAnyHandleUtil.SetAttribute(IFCAnyHandle, "ObjectType", NamingUtil.GetObjectTypeOverride(element, NamingUtil.CreateIFCObjectName(exporterIFC, element)));
            IFCAnyHandleUtil.SetAttribute(IFCAnyHandle, "Tag", NamingUtil.GetTagOverride(element, NamingUtil.CreateIFCElementId(element)));
        }

    }
}
