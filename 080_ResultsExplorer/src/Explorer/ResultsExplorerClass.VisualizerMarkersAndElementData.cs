/*
 * Draws analysis-visualization markers in Revit and fills VisualizationData with one element's
 * result metadata, units and values. The marker methods draw arrows for the global axes, the local
 * axes of curve elements and the span direction of face elements. They take optional pre-selected
 * geometry and keep only the wanted geometry type. If nothing is left, they collect bar or surface
 * ids and resolve geometry through Visualizer_GetGeometry. The SpatialFieldManager is fetched only
 * when the caller passes null. The three Visualizer_SetElementResult* methods share one
 * VisualizationData: SetElementResultData must run first, because it sizes and fills
 * PhysicalMeasureIdArr and PhysicalMeasureNameArr, which the values and units methods read.
 * Project_Header and Visualizer_SelectedElementAnalyticalId are the shared state read here.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.DB.Visual;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ResultsExplorer.Avf;
using ResultsExplorer.Dialog;
using ResultsExplorer.Resources;
using ResultsExplorer.Sdx;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ResultsExplorer.Explorer
{
    public partial class ResultsExplorerClass : Avf.AvfClient, System.Windows.Forms.IWin32Window, IDisposable
    {
        /// <summary>
        /// Draws the global X, Y and Z axes as three false-result visualizations, each along a
        /// fixed unit vector and with its own style.
        /// </summary>
        void Visualier_CreateGlobalSystem(UIApplication app, SpatialFieldManager sfm)
        {
            // The manager is resolved once here and reused by all three axis calls.
            if (sfm == null)
            {
                sfm = Visualizer_GetSpatialFieldManager(app);
            }

            StyleKey key = StyleKey.Default();
            XYZ x = new XYZ(1, 0, 0);
            XYZ y = new XYZ(0, 1, 0);
            XYZ z = new XYZ(0, 0, 1);

            // Each axis has its own EVisualization entry and uses style variant 0, so the axes can
            // be styled separately.
            key = GetStyle((int)EVisualization.GlobalSystemDirX, 0);
            Visualization_CreateFalseResultVisualization(sfm, SdxData.EFalsePhysical.I_FLS_GLOBAL_SYSTEM_DIR_X, x, key);

            key = GetStyle((int)EVisualization.GlobalSystemDirY, 0);
            Visualization_CreateFalseResultVisualization(sfm, SdxData.EFalsePhysical.I_FLS_GLOBAL_SYSTEM_DIR_Y, y, key);

            key = GetStyle((int)EVisualization.GlobalSystemDirZ, 0);
            Visualization_CreateFalseResultVisualization(sfm, SdxData.EFalsePhysical.I_FLS_GLOBAL_SYSTEM_DIR_Z, z, key);
        }

        void Visualier_CreateLocalSystem(UIApplication app, SpatialFieldManager sfm, Dictionary<long, KeyValuePair<GeometryObject, Reference>> elementGeometryReference)
        {
            // Draws the local X, Y and Z axes of each curve element; a selection that holds no
            // curves is treated as no selection at all, so every bar in the model gets its axes.
            IEnumerable<KeyValuePair<long, KeyValuePair<GeometryObject, Reference>>> geom = null;

            if (!elementGeometryReference.IsNullOrEmpty())
            {
                // Where is lazy, so Count() runs the filter, and the loop below runs it again.
                geom = elementGeometryReference.Where(pair => pair.Value.Key is Curve);
                if (geom == null || geom.Count() == 0)
                {
                    // For example, if only a surface is selected, every value is a Face, the
                    // filter is empty, and the code falls back to all bar elements.
                    elementGeometryReference = null;
                }
            }
            // The bar ids fill elementAnalyticalIds; only the first geometry map is used here, so
            // nodes resolved under id 0 are not drawn.
            if (elementGeometryReference.IsNullOrEmpty() && Visualizer_GetBarElementIds(app, out Dictionary<long, long> elementAnalyticalIds))
            {
                if (Visualizer_GetGeometry(app.ActiveUIDocument.Document, elementAnalyticalIds, out Dictionary<long, KeyValuePair<GeometryObject, Reference>> elementGeometry, out Dictionary<long, KeyValuePair<GeometryObject, Reference>> zeroElementGeometry))
                {
                    elementGeometryReference = elementGeometry;
                }
            }

            // If neither the selection nor the fallback produced any geometry, the method returns
            // without a message.
            if (elementGeometryReference.IsNullOrEmpty())
            {
                return;
            }
            // The filter is rebuilt because elementGeometryReference may have been replaced by the
            // fallback geometry.
            geom = elementGeometryReference.Where(pair => pair.Value.Key is Curve);
            if (geom == null || geom.Count() == 0)
            {
                Visualizer_ShowNoModelMessage(new KeyValuePair<string, string>(Resources.Resources.String_CaptionWarning, Resources.Resources.Dialog_Verification_NoResults_Part_Selection));
                return;
            }

            // The manager is requested only after it is confirmed that there is something to draw.
            if (sfm == null)
            {
                sfm = Visualizer_GetSpatialFieldManager(app);
            }

            StyleKey key = StyleKey.Default();

            foreach (KeyValuePair<long, KeyValuePair<GeometryObject, Reference>> local in geom)
            {
                long id = local.Key;

                Curve? curve = local.Value.Key as Curve;
                double begin = 0.0;

                // The dictionary key is used directly as the Revit element id of the element that
                // owns the curve.
                Element element = app.ActiveUIDocument.Document.GetElement(new ElementId(id));

                AnalyticalMember member = element as AnalyticalMember;
                BuiltInCategory category = (BuiltInCategory)element.Category.Id.Value;

                // An AnalyticalMember supplies its own transform; any other element gets a frame
                // from GetLocalPlane at parameter begin, which is 0.
                Transform t = Transform.Identity;
                if (member != null)
                {
                    t = member.GetTransform();
                }
                else
                {
                    t = GetLocalPlane(curve, element, begin);
                }

                XYZ x = t.BasisX;
                XYZ y = t.BasisY;
                XYZ z = t.BasisZ;

                key = GetStyle((int)EVisualization.LocalSystemDirX, 0);
                // Each axis arrow is attached to the element's curve and its reference, so it
                // appears on that member rather than at the origin.
                Visualization_CreateFalseResultVisualization(sfm, SdxData.EFalsePhysical.I_FLS_LOCAL_SYSTEM_DIR_X, local.Value.Key as Curve, local.Value.Value, x, key);

                key = GetStyle((int)EVisualization.LocalSystemDirY, 0);
                Visualization_CreateFalseResultVisualization(sfm, SdxData.EFalsePhysical.I_FLS_LOCAL_SYSTEM_DIR_Y, local.Value.Key as Curve, local.Value.Value, y, key);

                key = GetStyle((int)EVisualization.LocalSystemDirZ, 0);
                Visualization_CreateFalseResultVisualization(sfm, SdxData.EFalsePhysical.I_FLS_LOCAL_SYSTEM_DIR_Z, local.Value.Key as Curve, local.Value.Value, z, key);
            }
        }

        void Visualizer_CreateSpanDirection(UIApplication app, SpatialFieldManager sfm, Dictionary<long, KeyValuePair<GeometryObject, Reference>> elementGeometryReference)
        {
            // Draws the span direction on each face element, using the same selection fallback as
            // the local-system method but with Face geometry and surface ids.
            IEnumerable<KeyValuePair<long, KeyValuePair<GeometryObject, Reference>>> geom = null;
            if (!elementGeometryReference.IsNullOrEmpty())
            {
                geom = elementGeometryReference.Where(pair => pair.Value.Key is Face);
                if (geom == null || geom.Count() == 0)
                {
                    elementGeometryReference = null; // if no selection then show all result
                }
            }

            if (elementGeometryReference.IsNullOrEmpty() && Visualizer_GetSurfacesElementIds(app, out Dictionary<long, long> elementAnalyticalIds))
            {
                if (Visualizer_GetGeometry(app.ActiveUIDocument.Document, elementAnalyticalIds, out Dictionary<long, KeyValuePair<GeometryObject, Reference>> elementGeometry, out Dictionary<long, KeyValuePair<GeometryObject, Reference>> zeroElementGeometry))
                {
                    elementGeometryReference = elementGeometry;
                }
            }

            if (elementGeometryReference.IsNullOrEmpty())
            {
                // A non-empty Visualizer_SelectedElementAnalyticalId means the user picked
                // elements, so the part-selection warning is shown; otherwise the model has no
                // results to show.
                if (!CollectionExtensions.IsNullOrEmpty(Visualizer_SelectedElementAnalyticalId))
                {
                    Visualizer_ShowNoModelMessage(new KeyValuePair<string, string>(Resources.Resources.String_CaptionWarning, Resources.Resources.Dialog_Verification_NoResults_Part_Selection));
                    return;
                }
                else
                {
                    Visualizer_ShowNoModelMessage(new KeyValuePair<string, string>(Resources.Resources.String_CaptionWarning, Resources.Resources.Info_NoResults));
                    return;
                }
            }

            // Reached with surface geometry from the fallback or from a selection that contained
            // faces; an empty filter still yields the part-selection warning.
            geom = elementGeometryReference.Where(pair => pair.Value.Key is Face);
            if (geom == null || geom.Count() == 0)
            {
                Visualizer_ShowNoModelMessage(new KeyValuePair<string, string>(Resources.Resources.String_CaptionWarning, Resources.Resources.Dialog_Verification_NoResults_Part_Selection));
                return;
            }

            if (sfm == null)
            {
                sfm = Visualizer_GetSpatialFieldManager(app);
            }

            // One style is fetched before the loop and shared by every face.
            StyleKey key = GetStyle((int)EVisualization.SpanDirection, 0);

            foreach (KeyValuePair<long, KeyValuePair<GeometryObject, Reference>> local in geom)
            {
                long id = local.Key;

                // The direction comes from the X basis of the element's local coordinate system in
                // Project_Header, not from the Revit face, so each id drawn must be present in
                // Project_Header.Element.
                SdxLcs sdxLcs = Project_Header.Element[id].Lcs;
                XYZ x = new XYZ(sdxLcs.BasisX.X, sdxLcs.BasisX.Y, sdxLcs.BasisX.Z);

                // surfs
                Visualization_CreateFalseResultVisualization(sfm, SdxData.EFalsePhysical.I_FLS_SPAN_DIRECTION, local.Value.Key as Face, local.Value.Value, x, key);
            }
        }

        bool Visualizer_SetElementResultUnits(VisualizationData data, DialogDataProject dataProject, DialogDataView dataView)
        {
            // Gives each physical measure in data its list of (unit name, factor) pairs for the
            // selected analysis; returns false only when an argument is null.
            if (data == null || dataProject == null || dataView == null)
            {
                return false;
            }

            int count = data.PhysicalMeasureCount();
            // The array is sized before the loop, so a measure whose units are not found keeps a
            // null entry, and the method still returns true.
            data.PhysicalMeasureUnitsArr = new List<KeyValuePair<string, double>>[count];

            for (int i = 0; i < count; i++)
            {
                int physId = data.PhysicalMeasureIdArr[i];

                SdxData.EPhysical ephysId;

                // Ids below 4000 map directly onto EPhysical; 4000–4999, 5000–6000 and 6000–6999
                // become the generic node, bar and surface kinds, and 7000 and above become the
                // scalar kind. For example, id 5123 is treated as I_RES_OTHER_BAR.
                if (physId < 4000)
                {
                    ephysId = (SdxData.EPhysical)physId;
                }
                else if (physId >= 4000 && physId < 5000)
                {
                    ephysId = SdxData.EPhysical.I_RES_OTHER_NODE;
                }
                else if (physId >= 5000 && physId < 6000)
                {
                    ephysId = SdxData.EPhysical.I_RES_OTHER_BAR;
                }
                else if (physId >= 6000 && physId < 7000)
                {
                    ephysId = SdxData.EPhysical.I_RES_OTHER_SURF;
                }
                else
                {
                    ephysId = SdxData.EPhysical.I_RES_OTHER_SCALAR;
                }

                // The measure kind, not the physical id, selects the unit list, so all results of
                // one kind share units.
                SdxData.EMeasure emeasure = SdxData.PhysicalMeasure[ephysId];

                // This lookup does not depend on i, so if the selected analysis has no unit table,
                // every entry stays null.
                if (!dataProject.DataUnits.TryGetValue(dataView.SelectedAnalysisId, out Dictionary<int, List<KeyValuePair<string, double>>> physMeasureUnits))
                {
                    continue;
                }
                if (!physMeasureUnits.TryGetValue((int)emeasure, out List<KeyValuePair<string, double>> units))
                {
                    continue;
                }

                data.PhysicalMeasureUnitsArr[i] = units;
            }

            return true;
        }

        bool Visualizer_SetElementResultValues(VisualizationData data, Dictionary<int, SdxPhysical> result)
        {
            // Copies, for each measure, the values and points of this element (data.Id) into data;
            // it relies on the Id and Name arrays set by Visualizer_SetElementResultData.
            if (data is null || data.PhysicalMeasureIdArr.IsNullOrEmpty() || data.PhysicalMeasureNameArr.IsNullOrEmpty())
            {
                return false;
            }

            bool isEnvelop = false;
            // Single requires exactly one load case whose id matches the load case of the first
            // result, and ElementAt(0) requires result to be non-empty.
            if (Project_Header.LoadCase.Count > 0)
            {
                SdxLoadCase loadCase = Project_Header.LoadCase.Single(lc => lc.Id.Equals(result.Values.ElementAt(0).IdLoadCase));
                isEnvelop = loadCase.IsEnvelope;
            }

            data.m_MojeNowePunkty = new XYZ[data.PhysicalMeasureCount()][];
            data.PhysicalMeasureValuesArr = new double[data.PhysicalMeasureCount()][][];
            for (int i = 0; i < data.PhysicalMeasureCount(); i++)
            {
                int physId = data.PhysicalMeasureIdArr[i];

                // A measure that is missing from result stops the whole copy with false, and the
                // arrays filled so far stay as they are.
                if (!result.TryGetValue(physId, out SdxPhysical physical))
                {
                    return false;
                }

                // If this element has no values for the measure, its slot in
                // PhysicalMeasureValuesArr stays null and the next measure is tried.
                if (!physical.Value.TryGetValue((int)data.Id, out SortedList<int, SdxPhysicalValue> values))
                {
                    continue;
                }

                bool hasEnvelope = Project_Header.Result[(int)physical.Id].HasEnvelope;

                data.PhysicalMeasureValuesArr[i] = new double[values.Count][];
                // PointsArr and ValueDeformationArr are reallocated for every measure that has
                // values, so they end up holding the points of the last such measure;
                // m_MojeNowePunkty keeps a separate point array for each measure.
                data.PointsArr = new XYZ[values.Count];
                data.m_MojeNowePunkty[i] = new XYZ[values.Count];
                data.ValueDeformationArr = new XYZ[values.Count];
                // The point keys are expected to run from 1 to Count; key k goes to slot k−1. For
                // example, keys 1, 2, 3 fill slots 0, 1, 2 of a length-3 array, while a key of 4
                // would fall outside it.
                foreach (int key in values.Keys)
                {
                    SdxPhysicalValue vvalue = values[key];

                    double value = vvalue.Value;
                    data.PhysicalMeasureValuesArr[i][key - 1] = new double[]
                    {
                        value,
                    };

                    data.PointsArr[key - 1] = new XYZ(vvalue.Point.X, vvalue.Point.Y, vvalue.Point.Z);
                    // ValueXYZ is stored next to the scalar value as the per-point vector, for
                    // example a displacement.
                    data.ValueDeformationArr[key - 1] = new XYZ(vvalue.ValueXYZ.X, vvalue.ValueXYZ.Y, vvalue.ValueXYZ.Z);

                    data.m_MojeNowePunkty[i][key - 1] = new XYZ(vvalue.Point.X, vvalue.Point.Y, vvalue.Point.Z);
                }
            }
            return true;
        }

        bool Visualizer_SetElementResultData(VisualizationData data, Dictionary<int, SdxPhysical> result, Dictionary<int, StyleKey> styleName, Dictionary<int, string> unitName, Dictionary<int, double> unitMultiplier, Dictionary<int, double> scaleFactor, Dictionary<int, double> minValue, Dictionary<int, double> maxValue, bool isComplementary)
        {
            // Builds the per-measure metadata arrays for one element. Only result ids that the
            // element also lists are kept, in the order of result.Keys; the method returns false
            // if the element is unknown or no ids are shared.
            if (!Project_Header.Element.TryGetValue(data.Id, out SdxModelItem element))
            {
                return false;
            }

            List<int> keys = new List<int>();
            foreach (int key in result.Keys)
            {
                if (element.Result.Keys.Contains(key))
                {
                    keys.Add(key);
                }
            }

            // This check keeps zero-length arrays from being allocated when the element has none
            // of the requested results.
            if (keys.IsNullOrEmpty())
            {
                return false;
            }

            data.IdRevit = element.IdRevitMy;

            // All arrays are sized to the shared-key count and indexed in step, so index i refers
            // to the same measure in each of them.
            data.PhysicalMeasureIdArr = new int[keys.Count];
            data.PhysicalMeasureNameArr = new string[keys.Count];
            data.PhysicalMeasureStyleNameArr = new StyleKey[keys.Count];
            data.PhysicalMeasureUnitNameArr = new string[keys.Count];
            data.PhysicalMeasureScaleFactorArr = new double[keys.Count];

            data.IsPhysicalMeasureVectorArr = new bool[keys.Count];
            data.PhysicalMeasureVectorArr = new XYZ[keys.Count];
            data.PhysicalMeasureDisplayArr = new SdxData.EDisplaType[keys.Count];
            data.PhysicalMeasureAbsoluteMaximumArr = new double[keys.Count];
            for (int i = 0; i < keys.Count; i++)
            {
                int key = keys[i];

                SdxData.EPhysical ephysId = SdxData.EPhysical.I_NULL;

                // The same id ranges as in Visualizer_SetElementResultUnits map custom ids onto
                // the generic node, bar, surface or scalar kinds.
                if (key < 4000)
                {
                    ephysId = (SdxData.EPhysical)key;
                }
                else if (key >= 4000 && key < 5000)
                {
                    ephysId = SdxData.EPhysical.I_RES_OTHER_NODE;
                }
                else if (key >= 5000 && key < 6000)
                {
                    ephysId = SdxData.EPhysical.I_RES_OTHER_BAR;
                }
                else if (key >= 6000 && key < 7000)
                {
                    ephysId = SdxData.EPhysical.I_RES_OTHER_SURF;
                }
                else
                {
                    ephysId = SdxData.EPhysical.I_RES_OTHER_SCALAR;
                }

                // Built-in ids get a name from Visualizer_GetResultName, which also depends on
                // isComplementary; ids of 4000 and above use the name stored with the element's
                // own result.
                if (key < 4000)
                {
                    data.PhysicalMeasureNameArr[i] = Visualizer_GetResultName(key, isComplementary);
                }
                else
                {
                    data.PhysicalMeasureNameArr[i] = element.Result[key].PhysicalName;
                }

                data.PhysicalMeasureIdArr[i] = key;
                // styleName, unitName, scaleFactor, minValue and maxValue are read with the
                // indexer, so they must contain every shared key.
                data.PhysicalMeasureStyleNameArr[i] = styleName[key];
                data.PhysicalMeasureUnitNameArr[i] = unitName[key];
                data.PhysicalMeasureScaleFactorArr[i] = scaleFactor[key];
                data.IsPhysicalMeasureVectorArr[i] = element.Result[key].IsVector;
                data.PhysicalMeasureDisplayArr[i] = element.Result[key].DisplayType;

                SdxXyz sdxXyz = element.Result[key].Direction;
                // The stored direction is normalized so that only its orientation is kept.
                data.PhysicalMeasureVectorArr[i] = new XYZ(sdxXyz.X, sdxXyz.Y, sdxXyz.Z).Normalize();

                SdxData.EMeasure emeasure = SdxData.PhysicalMeasure[ephysId];
                // The absolute maximum is the larger of the two magnitudes. For example, min −12.5
                // and max 8 give 12.5.
                data.PhysicalMeasureAbsoluteMaximumArr[i] = Math.Max(Math.Abs(minValue[key]), Math.Abs(maxValue[key]));
            }

            // The element's local axes are stored as normalized basis vectors in X, Y, Z order.
            data.Lcs = new XYZ[]
            {
                new XYZ(element.Lcs.BasisX.X, element.Lcs.BasisX.Y, element.Lcs.BasisX.Z).Normalize(),
                new XYZ(element.Lcs.BasisY.X, element.Lcs.BasisY.Y, element.Lcs.BasisY.Z).Normalize(),
                new XYZ(element.Lcs.BasisZ.X, element.Lcs.BasisZ.Y, element.Lcs.BasisZ.Z).Normalize()
            };

            return true;
        }

        /// <summary>
        /// Get geometry of element based on it's analitical id
        /// </summary>
        /// <param name="document">current document</param>
        bool Visualizer_GetGeometry(Document document, Dictionary<long, long> elemAnalyticalId, out Dictionary<long, KeyValuePair<GeometryObject, Reference>> elemGeomRef, 
            out Dictionary<long, KeyValuePair<GeometryObject, Reference>> elemZeroGeomRef)
        {
            // Maps each analytical id to its geometry and reference. Id 0 stands for the node list
            // and is resolved into elemZeroGeomRef, which is filtered by visibility in the active
            // view and by the current selection. The method returns false for empty input, for a
            // hidden analytical model, or when only id 0 was requested and no visible node
            // survives the filter.
            elemGeomRef = null; 
            elemZeroGeomRef = null;
            if (elemAnalyticalId.IsNullOrEmpty())
            {
                return false;
            }

            elemGeomRef = new Dictionary<long, KeyValuePair<GeometryObject, Reference>>(elemAnalyticalId.Count);

            bool isZeroIdFound = false;
            foreach (long analyticalId in elemAnalyticalId.Keys)
            {
                // Id 0 is set aside here and handled after the loop through the node list.
                if (analyticalId == 0)
                {
                    isZeroIdFound = true;
                    continue;
                }

                if (Visualizer_GetGeometry(document, analyticalId, out GeometryObject geomObject, out Reference geomReference))
                {
                    elemGeomRef[analyticalId] = new KeyValuePair<GeometryObject, Reference>(geomObject, geomReference);
                }
                else
                {
                    // If the lookup fails, the id is still listed, but with a null reference.
                    elemGeomRef[analyticalId] = new KeyValuePair<GeometryObject, Reference>(geomObject, null);
                }
            }

            if (isZeroIdFound && Project_Header.Node.Count > 0)
            {
                const long analyticalNodeListId = 0;
                // The nodes are stored under list key 0 in Project_Header.Node.
                SortedList<long, SdxNode> nodeList = Project_Header.Node[analyticalNodeListId];

                List<long> keysList = new List<long>(nodeList.Count);
                foreach (long key in nodeList.Keys)
                {
                    // Each node's IdRelative is collected and then mapped to Revit element and
                    // analytical-model ids by the helper below.
                    keysList.Add(nodeList[key].IdRelative);
                }

                if (!RevitHelpers.GetVisibleModelElementId(document.ActiveView, typeof(AnalyticalElement), out List<long> visibleAnalyticalModel))
                {
                    HandleMessage(new KeyValuePair<string, string>(Resources.Resources.String_CaptionWarning, Resources.Resources.Info_AnalyticalModelHidden));
                    return false;
                }

                Dictionary<long, long> elementAnalyticalModelIds = RevitHelpers.GetElementAnalyticalModelIds(document, keysList);

                // The filter keeps pairs whose analytical-model id (the value) is visible in the
                // active view.
                IEnumerable<KeyValuePair<long, long>> elementAnalyticalModelIdsCaputed = elementAnalyticalModelIds.Where(pair => visibleAnalyticalModel.Contains(pair.Value));

                if (!Visualizer_SelectedElementAnalyticalId.IsNullOrEmpty())
                {
                    // A selection holding exactly one entry with value −1 leaves the visible set
                    // unfiltered; any other selection keeps only pairs equal to a selected
                    // key/value pair.
                    if (Visualizer_SelectedElementAnalyticalId.Count != 1 || !Visualizer_SelectedElementAnalyticalId.Values.Contains(-1))
                    {
                        elementAnalyticalModelIdsCaputed = elementAnalyticalModelIdsCaputed.Where(pair => Visualizer_SelectedElementAnalyticalId.Contains(pair));
                    }
                }

                // This warning applies only when id 0 was the sole requested id; otherwise an
                // empty node set still returns true.
                if (elemAnalyticalId.Count == 1 && elementAnalyticalModelIdsCaputed.Count() == 0)
                {
                    HandleMessage(new KeyValuePair<string, string>(Resources.Resources.String_CaptionWarning, Resources.Resources.Info_AnalyticalModelHiddenForSet));
                    return false;
                }

                elemZeroGeomRef = new Dictionary<long, KeyValuePair<GeometryObject, Reference>>(
                    elementAnalyticalModelIdsCaputed.Count());

                foreach (KeyValuePair<long, long> pair in elementAnalyticalModelIdsCaputed)
                {
                    // Geometry already resolved in the first loop is reused; otherwise it is
                    // fetched, and if both fail, a default pair with null geometry and null
                    // reference is stored.
                    if (!elemGeomRef.TryGetValue(pair.Key, out KeyValuePair<GeometryObject, Reference> geomReferenceValue) 
                        && Visualizer_GetGeometry(document, pair.Key, out GeometryObject geomObject, out Reference geomReference))
                    {
                        geomReferenceValue = new KeyValuePair<GeometryObject, Reference>(geomObject, geomReference);
                    }
                    elemZeroGeomRef[pair.Key] = geomReferenceValue;
                }
            }

            return true;
        }

        /// <summary>
        /// Get geometry of element based on it's analitical id
        /// </summary>
        /// <param name="document">current document</param>
        /// <param name="geomReference">Reference of defined geometry object</param>
        bool Visualizer_GetGeometry(Document document, long idRevit, out GeometryObject geomObject, out Reference geomReference)
        {
            // Id 0 returns true with both outputs null, so the caller stores an entry with no
            // geometry for it; an id that does not resolve to an element returns false.
            geomObject = null;
            geomReference = null;
            if (idRevit == 0)
            {
                return true;
            }

            Element element = document.GetElement(new ElementId(idRevit));
            if (element == null)
            {
                return false;
            }

            return RevitHelpers.GetGeometryObject(element, out geomObject, out geomReference);
        }
    }
}
