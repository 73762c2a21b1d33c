/*
 * Turns a set of analysis measurements into SDX header entries: model items for surface elements,
 * plus the node, bar and surface envelope results. SetHeaderElementsSurfaces keeps only elements
 * in eight accepted categories and appends one SdxModelItem per element to Element. Each item gets
 * identity axes, one SdxResultItemInfo per measurement and at most one extra deformation entry.
 * The two SetDataForEnvelopes overloads run the same steps for a local ResultsPackage and a cloud
 * ResultsPackageDescriptor. They first add node envelope entries to Element[0], then build bar and
 * surface envelope items, and only then register the header results, so Element must already hold
 * an item when node results exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;


using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.ExtensibleStorage;

using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;

namespace ResultsExplorer.Sdx
{
    public partial class SdxHeader : SdxMultiFormatItem
    {

        /// <summary>
        /// Returns true on every path shown. Ids that GetElement resolves to null are skipped
        /// silently, as are elements outside the accepted categories, so the number of items
        /// appended to Element can be smaller than elements.Count.
        /// </summary>
        protected bool SetHeaderElementsSurfaces(ICollection<ElementId> elements, Document revitDoc, List<MeasurementDescription> measurements)
        {
            foreach (ElementId idEl in elements)
            {
                Element element = revitDoc.GetElement(idEl);
                if(element != null)
                {
                    // The category id value is cast straight to BuiltInCategory so it can be
                    // compared both with named members and with the raw negative ids below.
                    BuiltInCategory builtInCategory = (BuiltInCategory)element.Category.Id.Value;

                    // Eight categories are accepted: six given as raw ids, plus OST_Floors and
                    // OST_Walls. The empty branch means "keep going"; every other category reaches
                    // the continue and produces no model item.
                    if(builtInCategory == (BuiltInCategory)(-2009664)
                        ||	builtInCategory == (BuiltInCategory)(-2009643)
                        ||	builtInCategory == (BuiltInCategory)(-2009640)
                        ||	builtInCategory == (BuiltInCategory)(-2009639)
                        ||	builtInCategory == (BuiltInCategory)(-2000546)
                        ||	builtInCategory == (BuiltInCategory)(-2000545)
                        ||	builtInCategory == BuiltInCategory.OST_Floors
                        ||	builtInCategory == BuiltInCategory.OST_Walls
                        )
                    {

                    }
                    else
                    {
                        continue;
                    }

                    // borderBar is true for walls and for two of the raw ids. It is passed to
                    // SetModelItemResultInfo for each per-measurement entry, while the deformation
                    // entry below always passes false.
                    bool borderBar = builtInCategory == BuiltInCategory.OST_Walls
                                    || builtInCategory == (BuiltInCategory)(-2009640)
                                    || builtInCategory == (BuiltInCategory)(-2000545)
                                    ;

                    SdxModelItem line = SdxModelItem.Create(this);
                    // Only three of the eight accepted categories (the first raw id, floors and
                    // walls) get the Revit element id stored on the item. For the other five,
                    // IdRevit and IdRevitMy stay as SdxModelItem.Create left them.
                    if(builtInCategory != (BuiltInCategory)(-2009639)
                        && builtInCategory != (BuiltInCategory)(-2000546)
                        && builtInCategory != (BuiltInCategory)(-2009640)
                        && builtInCategory != (BuiltInCategory)(-2009643)
                        && builtInCategory != (BuiltInCategory)(-2000545))
                    {
                        line.IdRevit = idEl.Value;
                        line.IdRevitMy = idEl;
                    }
                    // The local coordinate system is the global identity frame, so surface results
                    // are not rotated per element.
                    line.Lcs = SdxLcs.Create(line);
                    line.Lcs.BasisX.Set(1.0, 0.0, 0.0);
                    line.Lcs.BasisY.Set(0.0, 1.0, 0.0);
                    line.Lcs.BasisZ.Set(0.0, 0.0, 1.0);

                    // countIcon is reset for each element and counts only measurements missing
                    // from ResultSurfaceToPhysical. For example, with measurements [mapped A,
                    // unmapped B, unmapped C], B gets IdPhysical = (int)I_RES_OTHER_SURF + 0 and C
                    // gets + 1, so unmapped entries on one item differ from each other.
                    int countIcon = 0;
                    foreach (MeasurementDescription measurenent in measurements)
                    {
                        // A mapped name takes its physical quantity from ResultSurfaceToPhysical
                        // and its display label from PhysicaName. Its IdPhysical is the enum value
                        // itself, with no offset.
                        if (SdxData.ResultSurfaceToPhysical.Keys.Contains(measurenent.Name))
                        {
                            SdxResultItemInfo resInfo = SdxResultItemInfo.Create(line);
                            SdxData.EPhysical physical = SdxData.ResultSurfaceToPhysical[measurenent.Name];
                            resInfo.Physical = physical;
                            resInfo.IdPhysical = (int)physical;
                            resInfo.PhysicalName = SdxData.PhysicaName[physical];

                            // Surface results are scalar entries with a fixed +Z direction,
                            // whatever the element's orientation.
                            resInfo.Direction.Set(0.0, 0.0, 1.0);
                            resInfo.IsVector = false;

                            this.SetModelItemResultInfo(line, resInfo, borderBar);

                            // DisplayType is set after SetModelItemResultInfo runs. A result type
                            // other than map, vector or diagram leaves DisplayType as the earlier
                            // calls set it.
                            if (measurenent.ResultType == MeasurementResultType.ResultTypeSurfaceMap) resInfo.DisplayType = SdxData.EDisplaType.MAP;
                            else if (measurenent.ResultType == MeasurementResultType.ResultTypeSurfaceVector) resInfo.DisplayType = SdxData.EDisplaType.VECTOR;
                            else if (measurenent.ResultType == MeasurementResultType.ResultTypeSurfaceDiagram) resInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;

                            line.Result.Add(resInfo);
                        }
                        else
                        {
                            // An unmapped measurement keeps its own name as the label and shares
                            // the I_RES_OTHER_SURF physical; only its IdPhysical is offset by
                            // countIcon.
                            SdxResultItemInfo resInfo = SdxResultItemInfo.Create(line);
                            resInfo.Physical = SdxData.EPhysical.I_RES_OTHER_SURF;
                            resInfo.PhysicalName = measurenent.Name;
                            resInfo.IdPhysical = (int)resInfo.Physical + countIcon;

                            resInfo.Direction.Set(0.0, 0.0, 1.0);
                            resInfo.IsVector = false;

                            this.SetModelItemResultInfo(line, resInfo, borderBar);

                            if (measurenent.ResultType == MeasurementResultType.ResultTypeSurfaceMap) resInfo.DisplayType = SdxData.EDisplaType.MAP;
                            else if (measurenent.ResultType == MeasurementResultType.ResultTypeSurfaceVector) resInfo.DisplayType = SdxData.EDisplaType.VECTOR;
                            else if (measurenent.ResultType == MeasurementResultType.ResultTypeSurfaceDiagram) resInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;

                            line.Result.Add(resInfo);
                            // The counter moves only on this branch, so mapped measurements
                            // between unmapped ones do not shift the offsets.
                            countIcon++;
                        }
                    }

                    // One deformation entry is added if any measurement with results is named
                    // Deformation, Displacement or Rotation. It is added at most once per element,
                    // even when all three names match.
                    if (measurements.Where(m => (m.HasResults == true && (m.Name == SurfaceResultType.Deformation.ToString() 
                    || m.Name == SurfaceResultType.Displacement.ToString() || m.Name == SurfaceResultType.Rotation.ToString()))).ToList().Count > 0)
                    {
                        SdxResultItemInfo resInfo = SdxResultItemInfo.Create(line);
                        resInfo.Physical = SdxData.EPhysical.I_RES_DEFORMATION;
                        resInfo.IdPhysical = (int)SdxData.EPhysical.I_RES_DEFORMATION;
                        // The label is a fixed string here rather than a PhysicaName lookup, and
                        // DisplayType is set directly to DEFORMATION instead of being derived from
                        // a result type.
                        resInfo.PhysicalName = "Deformation";

                        resInfo.DisplayType = SdxData.EDisplaType.DEFORMATION;

                        this.SetModelItemResultInfo(line, resInfo, false);

                        line.Result.Add(resInfo);
                    }

                    // Items are appended in the order of the input ids, after all their result
                    // entries are attached.
                    Element.Add(line);
                }
            }

            return true;
        }

        /// <summary>
        /// Works from a local ResultsPackage. The same steps in the cloud overload below read
        /// packageCloud.Elements instead of package.ElementIds, so a change to one overload usually
        /// has to be repeated in the other.
        /// </summary>
        public void SetDataForEnvelopes(ResultsPackage package, Document revitDoc)
        {
            // These flags only ask whether any measurement with results has the given result type,
            // and they decide which steps run. The name-filtered lists below decide what those
            // steps receive, so a flag can be true while its list is empty.
            bool isNodeEnvelope = package.Measurements.Where(m => (m.HasResults == true && m.ResultType == MeasurementResultType.ResultTypeNode)).ToList().Count > 0;
            bool isBarEnvelope = package.Measurements.Where(m => (m.HasResults == true && m.ResultType == MeasurementResultType.ResultTypeLinear)).ToList().Count > 0;
            bool isSurfaceEnvelope = package.Measurements.Where(m => (m.HasResults == true && m.ResultType == MeasurementResultType.ResultTypeSurfaceMap)).ToList().Count > 0;

            // Bar and surface envelopes accept every name of their result-type enums. Node
            // envelopes accept only the four names listed in arrayResNode.
            string[] arrayResBar = Enum.GetNames(typeof(LinearResultType));
            string[] arrayResSurf = Enum.GetNames(typeof(SurfaceResultType));
            string[] arrayResNode = new string[] { NodeResultType.Force.ToString(), NodeResultType.Moment.ToString(), NodeResultType.Displacement.ToString(), NodeResultType.Rotation.ToString() };

            var nodeEnvelope = package.Measurements.Where(m => (m.HasResults == true && m.ResultType == MeasurementResultType.ResultTypeNode && arrayResNode.Contains(m.Name))).ToList();
            var barEnvelope = package.Measurements.Where(m => (m.HasResults == true && m.ResultType == MeasurementResultType.ResultTypeLinear && arrayResBar.Contains(m.Name))).ToList();
            var surfaceEnvelope = package.Measurements.Where(m => (m.HasResults == true && m.ResultType == MeasurementResultType.ResultTypeSurfaceMap && arrayResSurf.Contains(m.Name))).ToList();

            if (isNodeEnvelope)
            {
                // All node envelope entries go onto the first model item in Element, not onto
                // per-node items. Element must therefore be non-empty whenever isNodeEnvelope is
                // true.
                SdxModelItem modelEl = this.Element[0];

                foreach(var env in nodeEnvelope)
                {
                    // Each of the four accepted names matches exactly one branch and expands to
                    // six physicals: X, Y and Z components, each with a BOTTOM and a TOP value.
                    // For example, Force yields FX, FY and FZ as bottom/top pairs.
                    List<SdxData.EPhysical> physicas = new List<SdxData.EPhysical>();

                    if (env.Name == NodeResultType.Force.ToString())
                    {
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_FX_TOP);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_FY_TOP);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_FZ_TOP);
                    }
                    else if(env.Name == NodeResultType.Moment.ToString())
                    {
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_MX_TOP);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_MY_TOP);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_MZ_TOP);
                    }
                    else if (env.Name == NodeResultType.Displacement.ToString())
                    {
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP);
                    }
                    else if(env.Name == NodeResultType.Rotation.ToString())
                    {
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP);
                    }

                    foreach(var phys in physicas)
                    {
                        int idphys = (int)phys;

                        // Result is checked by physical id before adding. Repeated measurement
                        // names, or a second call on the same header, therefore do not create
                        // duplicate entries on the first item.
                        if (!modelEl.Result.Keys.Contains(idphys))
                        {
                            SdxResultItemInfo resInfo = SdxResultItemInfo.Create(modelEl);
                            resInfo.Physical = phys;
                            resInfo.IdPhysical = idphys;
                            resInfo.PhysicalName = SdxData.PhysicaName[phys];
                            // Node envelope entries always pass false for the border flag and get
                            // their label from PhysicaName.
                            this.SetModelItemResultInfo(modelEl, resInfo, false);

                            modelEl.Result.Add(resInfo);
                        }
                    }
                }
            }

            // Bar items are created from all package element ids, with only the bar envelope
            // measurements passed along.
            if(isBarEnvelope)
            {
                this.SetHeaderElementsBarsEnvelope(package.ElementIds, revitDoc, barEnvelope);
            }

            if (isSurfaceEnvelope)
            {
                // Surface envelope items are built the same way as bar items, from the same
                // element id collection but with the surface list.
                if (isSurfaceEnvelope) this.SetHeaderElementsSurfacesEnvelope(package.ElementIds, revitDoc, surfaceEnvelope);
            }

            // Header results are registered only after all model-item steps above have finished,
            // node first, then bar, then surface.
            if(isNodeEnvelope)
            {
                this.SetHeaderResultsForNodeEnvelope(nodeEnvelope);
            }

            if (isBarEnvelope)
            {
                // Bars and surfaces share SetHeaderResultsForEnvelope. Nodes use a separate method
                // because their entries were attached to a single item.
                this.SetHeaderResultsForEnvelope(barEnvelope);
            }

            if (isSurfaceEnvelope)
            {
                this.SetHeaderResultsForEnvelope(surfaceEnvelope);
            }
        }

        /// <summary>
        /// The cloud counterpart of the overload above, with the same flags, name filters and call
        /// order. Only the element source differs: packageCloud.Elements.
        /// </summary>
        public void SetDataForEnvelopes(ResultsPackageDescriptor packageCloud, Document revitDoc)
        {
            bool isNodeEnvelope = packageCloud.Measurements.Where(m => (m.HasResults == true && m.ResultType == MeasurementResultType.ResultTypeNode)).ToList().Count > 0;
            bool isBarEnvelope = packageCloud.Measurements.Where(m => (m.HasResults == true && m.ResultType == MeasurementResultType.ResultTypeLinear)).ToList().Count > 0;
            bool isSurfaceEnvelope = packageCloud.Measurements.Where(m => (m.HasResults == true && m.ResultType == MeasurementResultType.ResultTypeSurfaceMap)).ToList().Count > 0;

            string[] arrayResBar = Enum.GetNames(typeof(LinearResultType));
            string[] arrayResSurf = Enum.GetNames(typeof(SurfaceResultType));
            string[] arrayResNode = new string[] { NodeResultType.Force.ToString(), NodeResultType.Moment.ToString(), NodeResultType.Displacement.ToString(), NodeResultType.Rotation.ToString() };

            var nodeEnvelope = packageCloud.Measurements.Where(m => (m.HasResults == true && m.ResultType == MeasurementResultType.ResultTypeNode && arrayResNode.Contains(m.Name))).ToList();
            var barEnvelope = packageCloud.Measurements.Where(m => (m.HasResults == true && m.ResultType == MeasurementResultType.ResultTypeLinear && arrayResBar.Contains(m.Name))).ToList();
            var surfaceEnvelope = packageCloud.Measurements.Where(m => (m.HasResults == true && m.ResultType == MeasurementResultType.ResultTypeSurfaceMap && arrayResSurf.Contains(m.Name))).ToList();

            if (isNodeEnvelope)
            {
                // As in the local overload, the node entries attach to Element[0], which must
                // exist when node results are present.
                SdxModelItem modelEl = this.Element[0];

                foreach (var env in nodeEnvelope)
                {
                    List<SdxData.EPhysical> physicas = new List<SdxData.EPhysical>();

                    if (env.Name == NodeResultType.Force.ToString())
                    {
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_FX_TOP);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_FY_TOP);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_FZ_TOP);
                    }
                    else if (env.Name == NodeResultType.Moment.ToString())
                    {
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_MX_TOP);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_MY_TOP);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_REACTION_MZ_TOP);
                    }
                    else if (env.Name == NodeResultType.Displacement.ToString())
                    {
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP);
                    }
                    else if (env.Name == NodeResultType.Rotation.ToString())
                    {
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM);
                        physicas.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP);
                    }

                    foreach (var phys in physicas)
                    {
                        int idphys = (int)phys;

                        // The existence check keeps each physical id unique on the first item,
                        // even when the local and cloud overloads both run on one header.
                        if (!modelEl.Result.Keys.Contains(idphys))
                        {
                            SdxResultItemInfo resInfo = SdxResultItemInfo.Create(modelEl);
                            resInfo.Physical = phys;
                            resInfo.IdPhysical = idphys;
                            resInfo.PhysicalName = SdxData.PhysicaName[phys];
                            this.SetModelItemResultInfo(modelEl, resInfo, false);

                            modelEl.Result.Add(resInfo);
                        }
                    }
                }
            }

            if (isBarEnvelope)
            {
                // Bar and surface envelope items come from the descriptor's element list.
                this.SetHeaderElementsBarsEnvelope(packageCloud.Elements, revitDoc, barEnvelope);
            }

            if (isSurfaceEnvelope)
            {
                if (isSurfaceEnvelope) this.SetHeaderElementsSurfacesEnvelope(packageCloud.Elements, revitDoc, surfaceEnvelope);
            }

            // Header results follow item creation in the same node, bar, surface order as the
            // local overload.
            if (isNodeEnvelope)
            {
                this.SetHeaderResultsForNodeEnvelope(nodeEnvelope);
            }

            if (isBarEnvelope)
            {
                this.SetHeaderResultsForEnvelope(barEnvelope);
            }

            if (isSurfaceEnvelope)
            {
                this.SetHeaderResultsForEnvelope(surfaceEnvelope);
            }
        }
    }
}
