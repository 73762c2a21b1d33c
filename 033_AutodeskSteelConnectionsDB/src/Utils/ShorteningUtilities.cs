/*
 * Works out how far a steel Revit column or beam must be extended at each end, and writes such an
 * extension into the element's steel properties. For a column it compares section size with its
 * base and top offsets; for a beam it compares its curve length with its start and end cutbacks.
 * Two small helpers pick which end a slanted column's extension goes to and turn an Advance Steel
 * point and normal into a Revit plane.
 */
using Autodesk.Revit.DB;
using System;
using Autodesk.AdvanceSteel.DatabaseServices;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.SteelConnections.ASRvtGeomConversions;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.Revit.DB.Steel;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.Arrangement;

namespace Autodesk.SteelConnectionsDB.Utils
{
    class ShorteningUtilities
    {
        /// <summary>
        /// Both outputs stay 0 for a null element, one that is not a FamilyInstance, non-steel
        /// material, or an element that is neither a column nor a beam. For example, a column with
        /// height 0.5 ft and width 0.3 ft has radius 0.5 and threshold 0.25. A base offset of 0.1
        /// then gives dExtStart 0.25, and a top offset of 0.4 gives dExtEnd 0. A beam 10 ft long
        /// with a start cutback of 0.2 gets dExtStart 5.
        /// </summary>
        public static void ComputeLengthenNeeds(Autodesk.Revit.DB.Document doc, Element rvtElem, out double dExtStart, out double dExtEnd)
        {
            dExtStart = dExtEnd = 0.0;

            if (rvtElem != null)
            {
                FamilyInstance fi = rvtElem as FamilyInstance;
                if (fi == null) return;

                if (fi.StructuralMaterialType != Autodesk.Revit.DB.Structure.StructuralMaterialType.Steel) return;

                if (fi.IsColumn())
                {
                    Parameter secHeightParam = fi.Symbol != null ? fi.Symbol.get_Parameter(BuiltInParameter.STRUCTURAL_SECTION_COMMON_HEIGHT) : null;
                    Parameter secWidthParam = fi.Symbol != null ? fi.Symbol.get_Parameter(BuiltInParameter.STRUCTURAL_SECTION_COMMON_WIDTH) : null;
                    // A missing symbol or parameter counts as 0; with radius 0 the extension set
                    // below is 0 as well.
                    double radius = Math.Max(secHeightParam != null ? secHeightParam.AsDouble() : 0.0, secWidthParam != null ? secWidthParam.AsDouble() : 0.0);

                    double baseOffset = 0.0, topOffset = 0.0;
                    GetColumnOffsets(doc, rvtElem.Id, out baseOffset, out topOffset);

                    if (baseOffset < radius / 2.0) dExtStart = radius / 2.0;
                    if (topOffset < radius / 2.0) dExtEnd = radius / 2.0;
                }
                else if (fi.IsBeam())
                {
                    double cLen = 0.0;

                    // A location that is not a curve leaves cLen at 0, so any extension computed
                    // for the beam is 0.
                    var loc = fi.Location as LocationCurve;
                    if (loc != null)
                        cLen = loc.Curve.Length;

                    Parameter startOffParam = fi.get_Parameter(BuiltInParameter.STRUCTURAL_BEAM_START_CUTBACK);
                    Parameter endOffparam = fi.get_Parameter(BuiltInParameter.STRUCTURAL_BEAM_END_CUTBACK);

                    if (startOffParam != null)
                    {
                        double soff = startOffParam.AsDouble();
                        if (soff < cLen / 2.0) dExtStart = cLen / 2.0;
                    }
                    if (endOffparam != null)
                    {
                        double eoff = endOffparam.AsDouble();
                        if (eoff < cLen / 2.0) dExtEnd = cLen / 2.0;
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the element again by id and reads the offsets by their display names through
        /// LookupParameter. A missing parameter, or one without a value, leaves its output at 0. It
        /// returns false only for a non-FamilyInstance, and ComputeLengthenNeeds ignores the return
        /// value.
        /// </summary>
        static private bool GetColumnOffsets(Autodesk.Revit.DB.Document doc, ElementId elemId, out double baseOffset, out double topOffset)
        {
            baseOffset = topOffset = 0.0;

            Autodesk.Revit.DB.Element rvtElem = doc.GetElement(elemId);
            FamilyInstance fi = rvtElem as FamilyInstance;
            if (fi == null) return false;

            // Default column
            String[] strOffsetParasNames = new String[2] { "Base Offset", "Top Offset" };
            foreach (var sParam in strOffsetParasNames)
            {
                {
                    Autodesk.Revit.DB.Parameter colOffParam = fi.LookupParameter(sParam);
                    if (colOffParam != null && colOffParam.HasValue)
                    {
                        double dColumOffset = colOffParam.AsDouble();
                        if (sParam == "Base Offset")
                            baseOffset = dColumOffset;
                        else
                            topOffset = dColumOffset;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// SetNeededExtension takes index 0 for the start and 1 for the end. Nothing happens when
        /// the element has no steel element properties.
        /// </summary>
        static public void ApplyExtension(Autodesk.Revit.DB.Document doc, Element rvtElem, bool bStart, double dExt)
        {
            if (rvtElem != null)
            {
                SteelElementProperties sep = Autodesk.Revit.DB.Steel.SteelElementProperties.GetSteelElementProperties(rvtElem);
                if (sep != null)
                    sep.SetNeededExtension(bStart ? 0 : 1, dExt);
            }
        }

        /// <summary>
        /// True only for a non-null slanted column.
        /// </summary>
        static public bool ShouldReverseASBeamFakeExtensionEnd(Autodesk.Revit.DB.FamilyInstance fi)
        {
            // In this context, 'true' results in the end of the elements getting the fake extension (instead of the start of the elements)
            //
            return fi != null && fi.IsSlantedColumn;
        }

        /// <summary>
        /// The point is converted and scaled to feet, but the normal is only converted, since a
        /// direction carries no length unit. Both then go through the optional transform. The plane
        /// is created only when the point lies within Revit's length limits; otherwise plOut stays
        /// null, so callers must test it.
        /// </summary>
        static public void getRvtPlaneFrom(Point3d pt3dAdvs, Vector3d vNormalAdvs, Autodesk.Revit.DB.Transform trf, out Autodesk.Revit.DB.Plane plOut)
        {
            plOut = null;
            Autodesk.Revit.DB.XYZ ptXyz = GeometryConversion.ScaleToFeet(GeometryConversion.ToXYZ(pt3dAdvs));
            Autodesk.Revit.DB.XYZ vNormalXyz = GeometryConversion.ToXYZ(vNormalAdvs);
            if (trf != null)
            {
                ptXyz = trf.OfPoint(ptXyz);
                vNormalXyz = trf.OfVector(vNormalXyz);
            }
            if (Autodesk.Revit.DB.XYZ.IsWithinLengthLimits(ptXyz))
            {
                plOut = Autodesk.Revit.DB.Plane.CreateByNormalAndOrigin(vNormalXyz, ptXyz);
            }
        }
    }
}
