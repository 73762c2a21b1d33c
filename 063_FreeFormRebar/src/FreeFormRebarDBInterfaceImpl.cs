/*
 * Gives the reinforcement utilities a default interior direction for one segment of one bar. The
 * static helper takes shortcuts for coplanar, lapped-circle and spiral rebar, and otherwise reuses
 * the morphed server's per-segment computation.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace FreeFormRebar
{
    internal class FreeFormRebarDBInterfaceImpl : ReinforcementUtilities.FreeFormRebarDBInterface
    {
        public FreeFormRebarDBInterfaceImpl() : base()
        {}
        /// <summary>
        /// A rebar whose bars all share one plane gets that plane's unit normal, whatever bar or
        /// segment is asked for.
        /// </summary>
        internal static Autodesk.Revit.DB.XYZ getDefaultInteriorDir(Autodesk.Revit.DB.Structure.Rebar rebarTarget, int barIndex, int segmentIndex)
        {
            Autodesk.Revit.DB.XYZ defaultNormal = new Autodesk.Revit.DB.XYZ();
            string rebarVersion = "";

            // This plane is only a placeholder; the out argument below overwrites it.
            Autodesk.Revit.DB.Plane rebarCoplanarPlane = 
                Autodesk.Revit.DB.Plane.CreateByNormalAndOrigin(Autodesk.Revit.DB.XYZ.BasisZ, Autodesk.Revit.DB.XYZ.Zero);
            if (ReinforcementUtilities.ReinfUtilitiesWrapper.IsRebarFreeFromWithAllBarsInSamePlane(rebarTarget, out rebarCoplanarPlane))
            {
                    return rebarCoplanarPlane.Normal.Normalize();
            }
            if (ReinforcementUtilities.ReinfUtilitiesWrapper.isLappedCircle(rebarTarget) ||
                ReinforcementUtilities.ReinfUtilitiesWrapper.isSpiral(rebarTarget))
            {
                return ReinforcementUtilities.ReinfUtilitiesWrapper.ComputeInteriorDirectionForLappedCircleOrSpiral(rebarTarget, barIndex);
            }

            // getting all constraint contributing to the unique bar fail
            Autodesk.Revit.DB.Structure.ConstraintToRebarEdgeProperties constraint0 = new Autodesk.Revit.DB.Structure.ConstraintToRebarEdgeProperties(rebarTarget,segmentIndex);

            int nb_points = -1;
            // A single constraint for segmentIndex limits the returned data to that one segment.
            List<BarSegmentData> segmentsData = 
            RebarMorphedServer.getBarSegmentsData(rebarTarget, barIndex, new List<Autodesk.Revit.DB.Structure.ConstraintToRebarEdgeProperties>() { constraint0 }, 
                                                          false, 0/*nouse*/, false, ref nb_points, out defaultNormal, out rebarVersion);
            // Anything other than one segment with one interior direction yields the zero vector
            // instead of an exception.
            if (segmentsData == null || segmentsData.Count != 1) return new Autodesk.Revit.DB.XYZ();
            if (segmentsData[0] == null || segmentsData[0].InteriorDirections.Count != 1) return new Autodesk.Revit.DB.XYZ();

            return segmentsData[0].InteriorDirections[0];
        }
        /// <summary>
        /// Forwards to the static helper so both paths give the same result.
        /// </summary>
        Autodesk.Revit.DB.XYZ ReinforcementUtilities.FreeFormRebarDBInterface.GetDefaultInteriorDirForSegment(Autodesk.Revit.DB.Structure.Rebar rebarTarget, int barIndex, int segmentIndex)
        {
            return getDefaultInteriorDir(rebarTarget, barIndex, segmentIndex);
        }
    }
}
