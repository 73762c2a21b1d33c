/*
 * Builds the header's result definitions and per-element reaction entries from Revit analysis
 * measurements, and sets a model item's local coordinate system from an analytical member.
 * SetHeaderResultsForEnvelope maps each measurement name to a base physical quantity, expands it
 * into a BOTTOM and TOP pair, and registers one result definition per physical id not yet in the
 * header's Result collection. The three reaction methods resolve element ids against the Revit
 * document and filter them by built-in category. For each match they attach vector result item
 * infos to a model item with Revit id 0 and a global LCS, then add that item to the header's
 * Element collection. SetElementLcsBar does not use the header's collections and only writes into
 * the model item it is given.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using static ResultsExplorer.Sdx.SdxData;

namespace ResultsExplorer.Sdx
{
    public partial class SdxHeader : SdxMultiFormatItem
    {
        /// <summary>
        /// Set result definitions.
        /// </summary>
        /// <param name="measurements"></param>
        /// <returns></returns>
        protected bool SetHeaderResultsForEnvelope(IList<MeasurementDescription> measurements)
        {
            // An empty list is the only case that returns false. Any non-empty list returns true,
            // even when no measurement maps to an envelope physical and nothing is added.
            if (measurements.Count == 0) 
            {
                return false;
            }
            // Each measurement goes through two steps. Its name picks a base physical from the bar
            // or surface table chosen by its result type, and that base physical is then expanded
            // into its envelope pair.
            foreach (MeasurementDescription md in measurements)
            {
                // I_NULL stays for result types other than BarEnd and Surface. It matches no case
                // in the expansion switch below, so such measurements add nothing.
                EPhysical physMember = EPhysical.I_NULL;
                // The result type decides which name table is consulted; the same name could map
                // to different physicals in the bar and surface tables.
                switch (md.ResultType)
                {
                    case (MeasurementResultType.BarEnd):
                        {
                            // The name is indexed directly, without the key check the reaction
                            // methods make, so every BarEnd measurement's name must be a key of
                            // ResultBarToPhysical.
                            physMember = SdxData.ResultBarToPhysical[md.Name];
                            break;
                        }
                    case (MeasurementResultType.Surface):
                        {
                            // As above, every Surface measurement's name must be a key of
                            // ResultSurfaceToPhysical.
                            physMember = SdxData.ResultSurfaceToPhysical[md.Name];
                            break;
                        }
                    default: { break; }
                }
                // Ends up with either zero or two entries. For every base physical listed below,
                // the BOTTOM variant is added first and the TOP variant second.
                List<EPhysical> physEnvelope = new List<EPhysical>();
                switch (physMember)
                {
                    /////////////////////////////////////////
                    // BAR END
                    case EPhysical.I_EVT_FORCE_BAR_FX:
                        {
                            // Example: a BarEnd measurement mapped to I_EVT_FORCE_BAR_FX yields
                            // [I_EVT_FORCE_BAR_FX_BOTTOM, I_EVT_FORCE_BAR_FX_TOP]. Both become
                            // separate result definitions below.
                            physEnvelope.Add(EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_FORCE_BAR_FX_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_FORCE_BAR_FY:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_FORCE_BAR_FY_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_FORCE_BAR_FZ:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_FORCE_BAR_FZ_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_FORCE_BAR_MX:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_FORCE_BAR_MX_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_FORCE_BAR_MY:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_FORCE_BAR_MY_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_FORCE_BAR_MZ:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_FORCE_BAR_MZ_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_DISPLACEMENT_BAR_UX:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_DISPLACEMENT_BAR_UY:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_DISPLACEMENT_BAR_UZ:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_ROTATION_BAR_RX:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_ROTATION_BAR_RX_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_ROTATION_BAR_RX_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_ROTATION_BAR_RY:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_ROTATION_BAR_RY_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_ROTATION_BAR_RY_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_ROTATION_BAR_RZ:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_ROTATION_BAR_RZ_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_ROTATION_BAR_RZ_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_STRESS_BAR_SMAX:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_STRESS_BAR_SMAX_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_STRESS_BAR_SMAX_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_STRESS_BAR_SMAX_MY:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_STRESS_BAR_SMAX_MY_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_STRESS_BAR_SMAX_MY_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_STRESS_BAR_SMAX_MZ:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_STRESS_BAR_SMIN:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_STRESS_BAR_SMIN_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_STRESS_BAR_SMIN_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_STRESS_BAR_SMIN_MY:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_STRESS_BAR_SMIN_MY_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_STRESS_BAR_SMIN_MY_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_STRESS_BAR_SMIN_MZ:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_STRESS_BAR_SFX:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_STRESS_BAR_SFX_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_STRESS_BAR_SFX_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_STRESS_BAR_SHEAR_Y:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_TOP);
                            break;
                        }
                    case EPhysical.I_EVT_STRESS_BAR_SHEAR_Z:
                        {
                            physEnvelope.Add(EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM);
                            physEnvelope.Add(EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_TOP);
                            break;
                        }
                    /////////////////////////////////////////
                    // SURFACE
                    case EPhysical.I_FRT_DETAILED_NXX:
                        {
                            // Surface results use the same BOTTOM-then-TOP pairing as bars. This
                            // block covers the detailed forces, moments and stresses, and ends
                            // with nodal displacements UX to UZ.
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_NXX_BOTTOM);
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_NXX_TOP);
                            break;
                        }
                    case EPhysical.I_FRT_DETAILED_NYY:
                        {
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_NYY_BOTTOM);
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_NYY_TOP);
                            break;
                        }
                    case EPhysical.I_FRT_DETAILED_NXY:
                        {
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_NXY_BOTTOM);
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_NXY_TOP);
                            break;
                        }
                    case EPhysical.I_FRT_DETAILED_MXX:
                        {
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_MXX_BOTTOM);
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_MXX_TOP);
                            break;
                        }
                    case EPhysical.I_FRT_DETAILED_MYY:
                        {
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_MYY_BOTTOM);
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_MYY_TOP);
                            break;
                        }
                    case EPhysical.I_FRT_DETAILED_MXY:
                        {
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_MXY_BOTTOM);
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_MXY_TOP);
                            break;
                        }
                    case EPhysical.I_FRT_DETAILED_QXX:
                        {
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_QXX_BOTTOM);
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_QXX_TOP);
                            break;
                        }
                    case EPhysical.I_FRT_DETAILED_QYY:
                        {
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_QYY_BOTTOM);
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_QYY_TOP);
                            break;
                        }
                    case EPhysical.I_FRT_DETAILED_SXX:
                        {
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_SXX_BOTTOM);
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_SXX_TOP);
                            break;
                        }
                    case EPhysical.I_FRT_DETAILED_SYY:
                        {
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_SYY_BOTTOM);
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_SYY_TOP);
                            break;
                        }
                    case EPhysical.I_FRT_DETAILED_SXY:
                        {
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_SXY_BOTTOM);
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_SXY_TOP);
                            break;
                        }
                    case EPhysical.I_FRT_DETAILED_TXX:
                        {
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_TXX_BOTTOM);
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_TXX_TOP);
                            break;
                        }
                    case EPhysical.I_FRT_DETAILED_TYY:
                        {
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_TYY_BOTTOM);
                            physEnvelope.Add(EPhysical.I_FRT_DETAILED_TYY_TOP);
                            break;
                        }
                    case EPhysical.I_FRT_DISPLACEMENT_NODE_UX:
                        {
                            physEnvelope.Add(EPhysical.I_FRT_DISPLACEMENT_NODE_UX_BOTTOM);
                            physEnvelope.Add(EPhysical.I_FRT_DISPLACEMENT_NODE_UX_TOP);
                            break;
                        }
                    case EPhysical.I_FRT_DISPLACEMENT_NODE_UY:
                        {
                            physEnvelope.Add(EPhysical.I_FRT_DISPLACEMENT_NODE_UY_BOTTOM);
                            physEnvelope.Add(EPhysical.I_FRT_DISPLACEMENT_NODE_UY_TOP);
                            break;
                        }
                    case EPhysical.I_FRT_DISPLACEMENT_NODE_UZ:
                        {
                            physEnvelope.Add(EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_BOTTOM);
                            physEnvelope.Add(EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_TOP);
                            break;
                        }
                    // Base physicals with no case here, such as I_NULL or a reaction physical from
                    // the surface table, leave the list empty, so the measurement adds no
                    // definition.
                    default:
                        { break; }
                }
                // The physical's integer value is used as the key of the Result collection, so the
                // same value serves as the duplicate check.
                foreach (EPhysical phys in physEnvelope)
                {
                    int id = (int)phys;
                    // Physicals already registered are skipped, whether they came from an earlier
                    // measurement in this call or from an earlier call. For example, two FX bar
                    // measurements give two definitions, not four.
                    if (!this.Result.Keys.Contains(id))
                    {
                        // The definition is created against the Result collection and then filled
                        // in. IdPhysical mirrors Physical as an int, so it agrees with the key
                        // tested above.
                        SdxResultInfo resultInfo = SdxResultInfo.Create(this.Result);

                        resultInfo.Physical = phys;
                        resultInfo.IdPhysical = (int)resultInfo.Physical;
                        // HasEnvelope and the PhysicalMeasure lookup are both keyed on the
                        // expanded BOTTOM or TOP physical, not the base one, so PhysicalMeasure
                        // must hold an entry for each variant.
                        resultInfo.HasEnvelope = HasEnvelope(resultInfo.Physical);
                        resultInfo.MeasureType = (int)SdxData.PhysicalMeasure[resultInfo.Physical];
                        this.Result.Add(resultInfo);
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Set reaction on bars.
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="revitDoc"></param>
        /// <param name="measurements"></param>
        /// <returns></returns>
        protected bool SetHeaderElementsReactionsBars(ICollection<ElementId> elements, Document revitDoc, List<MeasurementDescription> measurements)
        {
            // Every id is resolved against revitDoc and ids with no element are skipped. The
            // method returns true whatever it finds.
            foreach (ElementId eid in elements)
            {
                Element element = revitDoc.GetElement(eid);
                if (element != null)
                {
                    // The category id value is cast straight to BuiltInCategory, so only built-in
                    // categories can match the comparisons below.
                    BuiltInCategory category = (BuiltInCategory)element.Category.Id.Value;
                    // Accepts both physical framing categories and analytical member categories.
                    // This is the same bar set that SetElementLcsBar handles through analytical
                    // members, minus StructuralFoundation.
                    if ((category == BuiltInCategory.OST_AnalyticalMember) ||
                        (category == BuiltInCategory.OST_StructuralColumns) ||
                        (category == BuiltInCategory.OST_StructuralFraming) ||
                        (category == BuiltInCategory.OST_ColumnAnalytical) ||
                        (category == BuiltInCategory.OST_BraceAnalytical) ||
                        (category == BuiltInCategory.OST_BeamAnalytical))
                    {
                        SdxModelItem modelItem = null;
                        // Looks up key 0 first and only creates an item when none is stored there.
                        // A new item also gets IdRevit 0 and a global LCS rather than one derived
                        // from the element.
                        if (this.Element.Keys.Contains(0))
                        {
                            modelItem = this.Element[0];
                        }
                        else
                        {
                            modelItem = SdxModelItem.Create(this);
                            modelItem.IdRevit = 0;
                            modelItem.Lcs = SdxLcs.Global(modelItem);
                        }
                        // Only measurements named in the bar table produce entries; the rest are
                        // ignored here. Each match appends a new result item info, and no check is
                        // made for one already present on the item.
                        foreach (MeasurementDescription md in measurements)
                        {
                            if (SdxData.ResultBarToPhysical.Keys.Contains(md.Name))
                            {
                                SdxResultItemInfo resultItemInfo = SdxResultItemInfo.Create(modelItem);
                                SdxData.EPhysical phys = SdxData.ResultBarToPhysical[md.Name];
                                resultItemInfo.Physical = phys;
                                resultItemInfo.IdPhysical = (int)phys;
                                // Reaction entries are given the vector display type.
                                resultItemInfo.DisplayType = EDisplaType.VECTOR;
                                resultItemInfo.PhysicalName = SdxData.PhysicaName[phys];
                                // SetModelItemResultInfo is called with false before the info
                                // joins the item's Result collection, so it runs while the item
                                // does not yet hold this entry.
                                SetModelItemResultInfo(modelItem, resultItemInfo, false);
                                modelItem.Result.Add(resultItemInfo);
                            }
                        }
                        // Element.Add runs once for every matching element, including when the
                        // item was taken from key 0.
                        Element.Add(modelItem);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Set results on supports (surfaces).
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="revitDoc"></param>
        /// <param name="measurements"></param>
        /// <returns></returns>
        protected bool SetHeaderElementsReactionsSurfaces(ResultsPackageTypes packageType, ICollection<ElementId> elements, Document revitDoc, List<MeasurementDescription> measurements)
        {
            // Follows the same flow as SetHeaderElementsReactionsBars, but for panel, floor, wall
            // and foundation categories, using the surface table and the package type.
            foreach (ElementId eid in elements)
            {
                Element element = revitDoc.GetElement(eid);
                if (element != null)
                {
                    BuiltInCategory category = (BuiltInCategory)element.Category.Id.Value;
                    if ((category == BuiltInCategory.OST_AnalyticalPanel) ||
                        (category == BuiltInCategory.OST_Floors) ||
                        (category == BuiltInCategory.OST_Walls) ||
                        (category == BuiltInCategory.OST_StructuralFoundation))
                    {
                        // Uses the same key 0 lookup and fallback creation as the bar method.
                        SdxModelItem modelItem = null;
                        if (this.Element.Keys.Contains(0))
                        {
                            modelItem = this.Element[0];
                        }
                        else
                        {
                            modelItem = SdxModelItem.Create(this);
                            modelItem.IdRevit = 0;
                            modelItem.Lcs = SdxLcs.Global(modelItem);
                        }
                        foreach (MeasurementDescription md in measurements)
                        {
                            // Names missing from the surface table are skipped here, so unlike
                            // SetHeaderResultsForEnvelope this path tolerates unknown names.
                            if (SdxData.ResultSurfaceToPhysical.Keys.Contains(md.Name))
                            {
                                SdxResultItemInfo resultItemInfo = SdxResultItemInfo.Create(modelItem);
                                SdxData.EPhysical phys = SdxData.ResultSurfaceToPhysical[md.Name];
                                // For point packages, the vertical reaction FZ is replaced by the
                                // point-reaction physical, so its id and name come from
                                // I_LTD_REACTIONS_POINT. For any other package type or physical,
                                // the mapped value is kept.
                                if ((packageType == ResultsPackageTypes.Point) && (phys == EPhysical.I_EVT_REACTION_FZ))
                                {
                                    phys = EPhysical.I_LTD_REACTIONS_POINT;
                                }
                                resultItemInfo.Physical = phys;
                                resultItemInfo.IdPhysical = (int)phys;
                                resultItemInfo.DisplayType = EDisplaType.VECTOR;
                                // PhysicaName is indexed with the physical after the swap, so it
                                // must contain I_LTD_REACTIONS_POINT as well as every value of the
                                // surface table.
                                resultItemInfo.PhysicalName = SdxData.PhysicaName[phys];
                                SetModelItemResultInfo(modelItem, resultItemInfo, false);
                                modelItem.Result.Add(resultItemInfo);
                            }
                        }
                        // As in the bar method, Element.Add runs once for every matching element.
                        Element.Add(modelItem);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Adds reaction, displacement and rotation entries for load elements and foundations.
        /// isEnvelope chooses between BOTTOM/TOP pairs and single values. Unlike the two methods
        /// above, each matching element gets its own new model item instead of the one under key 0,
        /// and measurement names are matched as literal strings. Returns true in all cases.
        /// </summary>
        protected bool SetHeaderElementsReactions(bool isEnvelope, ICollection<ElementId> elements, Document revitDoc, List<MeasurementDescription> measurements)
        {
            foreach (ElementId eid in elements)
            {
                Element element = revitDoc.GetElement(eid);
                if (element != null)
                {
                    // Elements in categories other than the three load categories and
                    // StructuralFoundation are skipped.
                    BuiltInCategory category = (BuiltInCategory)element.Category.Id.Value;

                    // Boundary conditions
                    if ((category == BuiltInCategory.OST_PointLoads) ||
                       (category == BuiltInCategory.OST_LineLoads) ||
                       (category == BuiltInCategory.OST_AreaLoads))
                    {
                        BoundaryConditions bc = element as BoundaryConditions;
                        SdxModelItem modelItem = SdxModelItem.Create(this);
                        modelItem.IdRevit = 0;
                        modelItem.Lcs = SdxLcs.Global(modelItem);
                        // A separate list is built for each measurement and turned into result
                        // items right away. The item's entries therefore follow the order of the
                        // measurements and, within one measurement, the order below.
                        foreach (MeasurementDescription md in measurements)
                        {
                            List<SdxData.EPhysical> listPhys = new List<SdxData.EPhysical>();
                            // Names are compared case-sensitively against the four strings. Any
                            // other name leaves the list empty and adds nothing for that
                            // measurement.
                            switch (md.Name)
                            {
                                case "Force":
                                    {
                                        // Envelope mode gives six physicals per measurement, a
                                        // BOTTOM and a TOP for each of the three axes. For
                                        // example, Force and Moment together give twelve result
                                        // items.
                                        if (isEnvelope)
                                        {
                                            listPhys.Add(EPhysical.I_EVT_REACTION_FX_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_FX_TOP);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_FY_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_FY_TOP);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_FZ_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_FZ_TOP);
                                        }
                                        else
                                        {
                                            // Without envelope, Force gives four entries: the
                                            // three axis reactions plus the point reaction.
                                            // Moment, Displacement and Rotation give three each,
                                            // so Force and Displacement together give seven items.
                                            listPhys.Add(EPhysical.I_EVT_REACTION_FX);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_FY);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_FZ);
                                            listPhys.Add(EPhysical.I_LTD_REACTIONS_POINT);
                                        }
                                        break;
                                    }
                                case "Moment":
                                    {
                                        if (isEnvelope)
                                        {
                                            listPhys.Add(EPhysical.I_EVT_REACTION_MX_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_MX_TOP);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_MY_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_MY_TOP);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_MZ_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_MZ_TOP);
                                        }
                                        else
                                        {
                                            listPhys.Add(EPhysical.I_EVT_REACTION_MX);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_MY);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_MZ);
                                        }
                                        break;
                                    }
                                // Displacement uses the nodal displacement physicals UX, UY and UZ
                                // rather than any reaction physical.
                                case "Displacement":
                                    {
                                        if (isEnvelope)
                                        {
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP);
                                        }
                                        else
                                        {
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UX);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UY);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UZ);
                                        }
                                        break;
                                    }
                                case "Rotation":
                                    {
                                        // Rotation also draws on the nodal displacement family,
                                        // using its RX, RY and RZ members.
                                        if (isEnvelope)
                                        {
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP);
                                        }
                                        else
                                        {
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RX);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RY);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RZ);
                                        }
                                        break;
                                    }
                                default: { break; }
                            }

                            // Each physical becomes one vector result info on this element's own
                            // item, added in list order.
                            foreach (SdxData.EPhysical phys in listPhys)
                            {
                                SdxResultItemInfo resultItemInfo = SdxResultItemInfo.Create(modelItem);
                                resultItemInfo.Physical = phys;
                                resultItemInfo.IdPhysical = (int)phys;
                                resultItemInfo.DisplayType = EDisplaType.VECTOR;
                                resultItemInfo.PhysicalName = SdxData.PhysicaName[phys];
                                resultItemInfo.DisplayType = EDisplaType.VECTOR;
                                // As in the other methods, the info is passed to
                                // SetModelItemResultInfo before it is added to the item's Result
                                // collection.
                                SetModelItemResultInfo(modelItem, resultItemInfo, false);
                                modelItem.Result.Add(resultItemInfo);
                            }
                        }
                        // Added once per load element, so each load element contributes its own
                        // item.
                        Element.Add(modelItem);
                    }
                    // Foundations
                    else if (category == BuiltInCategory.OST_StructuralFoundation)
                    {
                        // A new item is created for each foundation element, again with IdRevit 0
                        // and a global LCS.
                        SdxModelItem modelItem = SdxModelItem.Create(this);
                        modelItem.IdRevit = 0;
                        modelItem.Lcs = SdxLcs.Global(modelItem);
                        foreach (MeasurementDescription md in measurements)
                        {
                            List<EPhysical> listPhys = new List<EPhysical>();
                            switch (md.Name)
                            {
                                case "Force":
                                    {
                                        if (isEnvelope)
                                        {
                                            listPhys.Add(EPhysical.I_EVT_REACTION_FX_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_FX_TOP);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_FY_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_FY_TOP);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_FZ_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_FZ_TOP);
                                        }
                                        else
                                        {
                                            listPhys.Add(EPhysical.I_EVT_REACTION_FX);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_FY);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_FZ);
                                            listPhys.Add(EPhysical.I_LTD_REACTIONS_POINT);
                                        }
                                        break;
                                    }
                                case "Moment":
                                    {
                                        if (isEnvelope)
                                        {
                                            listPhys.Add(EPhysical.I_EVT_REACTION_MX_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_MX_TOP);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_MY_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_MY_TOP);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_MZ_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_MZ_TOP);
                                        }
                                        else
                                        {
                                            listPhys.Add(EPhysical.I_EVT_REACTION_MX);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_MY);
                                            listPhys.Add(EPhysical.I_EVT_REACTION_MZ);
                                        }
                                        break;
                                    }
                                case "Displacement":
                                    {
                                        if (isEnvelope)
                                        {
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP);
                                        }
                                        else
                                        {
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UX);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UY);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UZ);
                                        }
                                        break;
                                    }
                                case "Rotation":
                                    {
                                        if (isEnvelope)
                                        {
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP);
                                        }
                                        else
                                        {
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RX);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RY);
                                            listPhys.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RZ);
                                        }
                                        break;
                                    }
                                default: { break; }
                            }

                            // Turns each physical into a vector result info in list order, with no
                            // check for physicals already on the item.
                            foreach (EPhysical phys in listPhys)
                            {
                                SdxResultItemInfo resultItemInfo = SdxResultItemInfo.Create(modelItem);
                                resultItemInfo.Physical = phys;
                                resultItemInfo.IdPhysical = (int)phys;
                                resultItemInfo.DisplayType = EDisplaType.VECTOR;
                                resultItemInfo.PhysicalName = SdxData.PhysicaName[phys];
                                SetModelItemResultInfo(modelItem, resultItemInfo, false);
                                modelItem.Result.Add(resultItemInfo);
                            }
                        }
                        Element.Add(modelItem);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Sets modelItem.Lcs according to the element's category. Load elements get an identity
        /// frame at the origin, and bar and foundation elements get a frame from their analytical
        /// member. Any other category, or a bar-type element with no analytical member found,
        /// leaves the existing LCS untouched.
        /// </summary>
        public void SetElementLcsBar(SdxModelItem modelItem, Element elem)
        {
            // elem must have a category, because its id is read directly.
            BuiltInCategory category = (BuiltInCategory)elem.Category.Id.Value;
            if ((category == BuiltInCategory.OST_PointLoads) ||
                (category == BuiltInCategory.OST_LineLoads) ||
                (category == BuiltInCategory.OST_AreaLoads))
            {
                // A new LCS replaces any existing one. Its basis is set to the global X, Y and Z
                // axes with origin (0, 0, 0).
                modelItem.Lcs = SdxLcs.Create(modelItem);
                modelItem.Lcs.BasisX.Set(1, 0, 0);
                modelItem.Lcs.BasisY.Set(0, 1, 0);
                modelItem.Lcs.BasisZ.Set(0, 0, 1);
                modelItem.Lcs.Origin.Set(0, 0, 0);
            }
            else if ((category == BuiltInCategory.OST_AnalyticalMember) ||
                (category == BuiltInCategory.OST_StructuralColumns) ||
                (category == BuiltInCategory.OST_StructuralFraming) ||
                (category == BuiltInCategory.OST_StructuralFoundation) ||
                (category == BuiltInCategory.OST_ColumnAnalytical) ||
                (category == BuiltInCategory.OST_BraceAnalytical) ||
                (category == BuiltInCategory.OST_BeamAnalytical))
            {
                FamilyInstance framingElement = null;
                if ((category != BuiltInCategory.OST_ColumnAnalytical) &&
                    (category != BuiltInCategory.OST_BraceAnalytical) &&
                    (category != BuiltInCategory.OST_BeamAnalytical))
                {
                    framingElement = elem as FamilyInstance;
                }
                // This branch reads the curve and transform from the analytical member, either the
                // element itself or the analytical member associated with it.
                AnalyticalMember member = (elem as AnalyticalMember);
                // Physical elements are not AnalyticalMember, so their analytical counterpart is
                // looked up through the document's association manager.
                if (member == null)
                {
                    AnalyticalToPhysicalAssociationManager assocManager = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(elem.Document);
                    if (assocManager != null)
                    {
                        // Takes the first associated id that resolves to an AnalyticalMember,
                        // passing over ids whose element is missing or of another type.
                        // FirstOrDefault gives null when none qualifies.
                        member = assocManager.GetAssociatedElementIds(elem.Id)
                            .Select(id => elem.Document.GetElement(id) as AnalyticalMember)
                            .FirstOrDefault(m => m != null);
                    }
                }
                // Without an analytical member there is no curve or transform, so the method
                // returns and modelItem keeps the LCS it already had.
                if (member == null)
                {
                    return;
                }
                Curve axis = member.GetCurve();
                Autodesk.Revit.DB.Transform trans = Autodesk.Revit.DB.Transform.Identity;
                // The member's transform supplies the three basis vectors; its origin is not used.
                trans = member.GetTransform();
                modelItem.Lcs = SdxLcs.Create(modelItem);
                // Each axis is copied component by component into the new LCS.
                modelItem.Lcs.BasisX.Set(trans.BasisX.X, trans.BasisX.Y, trans.BasisX.Z);
                modelItem.Lcs.BasisY.Set(trans.BasisY.X, trans.BasisY.Y, trans.BasisY.Z);
                modelItem.Lcs.BasisZ.Set(trans.BasisZ.X, trans.BasisZ.Y, trans.BasisZ.Z);
                // The origin is the start point of the analytical curve, GetEndPoint(0), not the
                // transform origin. For example, a member running from (0, 0, 3) to (5, 0, 3) gets
                // origin (0, 0, 3).
                XYZ curveStart = axis.GetEndPoint(0);
                modelItem.Lcs.Origin.Set(curveStart.X, curveStart.Y, curveStart.Z);
            }
        }
    }
}
