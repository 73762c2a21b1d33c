/*
 * Greedily joins loose curve pieces into chains whose pieces meet end to start within the drawing
 * tolerance. Both methods seed a chain with the first remaining piece and rescan the rest until a
 * pass adds nothing, then start the next chain. SplitIntoContinousCurveLoops keeps each piece as
 * its own curve, reversing copies that run the wrong way. ConnectCurves merges each chain's
 * control points into one curve.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace FreeFormRebar
{
    /// <summary>
    /// Joins loose curve pieces into chains that run end to start.
    /// </summary>
    public static class CurveCalculations
    {
        /// <summary>
        /// The pieces grouped into continuous chains: each chain grows at either end by a piece that
        /// touches it there (turned round where it runs the other way) until none is left that does.
        /// </summary>
        public static List<List<IntersectionInfo>> SplitIntoContinousCurveLoops(List<IntersectionInfo> pieces)
        {
            List<List<IntersectionInfo>> chains = new List<List<IntersectionInfo>>();
            // Null pieces and pieces without a curve are dropped, and working on a copy leaves the
            // caller's list untouched.
            List<IntersectionInfo> left = pieces.Where(p => p != null && p.CurveTrf != null).ToList();
            while (left.Count > 0)
            {
                List<IntersectionInfo> chain = new List<IntersectionInfo> { left[0] };
                left.RemoveAt(0);
                bool grown = true;
                // A piece may only match after another has joined, so passes repeat until one adds
                // nothing.
                while (grown)
                {
                    grown = false;
                    // Iterating over a snapshot lets matched pieces be removed from left inside
                    // the loop.
                    foreach (IntersectionInfo piece in left.ToList())
                    {
                        // The chain's ends are read again for each piece because the chain may
                        // already have grown in this pass.
                        XYZ start = chain[0].CurveTrf.GetEndPoint(0), end = chain[chain.Count - 1].CurveTrf.GetEndPoint(1);
                        XYZ pieceStart = piece.CurveTrf.GetEndPoint(0), pieceEnd = piece.CurveTrf.GetEndPoint(1);
                        // Appending is tried before prepending, so a piece touching both ends is
                        // appended; a triangle's third piece runs from the chain's end back to its
                        // start and closes it.
                        if (pieceStart.IsAlmostEqualTo(end, DoubleUtils.drawTolerance)) chain.Add(piece);
                        else if (pieceEnd.IsAlmostEqualTo(end, DoubleUtils.drawTolerance)) chain.Add(Reversed(piece));
                        else if (pieceEnd.IsAlmostEqualTo(start, DoubleUtils.drawTolerance)) chain.Insert(0, piece);
                        else if (pieceStart.IsAlmostEqualTo(start, DoubleUtils.drawTolerance)) chain.Insert(0, Reversed(piece));
                        else continue;
                        left.Remove(piece);
                        grown = true;
                    }
                }
                // A chain ends when no remaining piece touches it, and it need not be closed.
                chains.Add(chain);
            }
            return chains;
        }

        private static IntersectionInfo Reversed(IntersectionInfo piece)
        {
            // The piece is copied so the caller's piece keeps its original curve.
            IntersectionInfo reversed = new IntersectionInfo(piece);
            reversed.CurveTrf = piece.CurveTrf.CreateReversed();
            return reversed;
        }

        /// <summary>Straight pieces joined end to end; each chain becomes one curve through its points.</summary>
        public static List<Curve> ConnectCurves(List<FreeFormCurve> pieces)
        {
            List<Curve> curves = new List<Curve>();
            if (pieces == null)
                return curves;
            // Pieces with fewer than two control points have no two ends to match and are dropped.
            List<FreeFormCurve> left = pieces.Where(p => p != null && p.ControlPoints.Count >= 2).ToList();
            while (left.Count > 0)
            {
                List<XYZ> points = left[0].ControlPoints.ToList();
                left.RemoveAt(0);
                bool grown = true;
                while (grown)
                {
                    grown = false;
                    foreach (FreeFormCurve piece in left.ToList())
                    {
                        XYZ pieceStart = piece.GetEndPoint(0), pieceEnd = piece.GetEndPoint(1);
                        // The shared point is skipped so it is not repeated; chain A,B and piece
                        // B,C give A,B,C.
                        if (pieceStart.IsAlmostEqualTo(points[points.Count - 1], DoubleUtils.drawTolerance)) points.AddRange(piece.ControlPoints.Skip(1));
                        else if (pieceEnd.IsAlmostEqualTo(points[points.Count - 1], DoubleUtils.drawTolerance)) points.AddRange(Enumerable.Reverse(piece.ControlPoints).Skip(1));
                        else if (pieceEnd.IsAlmostEqualTo(points[0], DoubleUtils.drawTolerance)) points.InsertRange(0, piece.ControlPoints.Take(piece.ControlPoints.Count - 1));
                        else if (pieceStart.IsAlmostEqualTo(points[0], DoubleUtils.drawTolerance)) points.InsertRange(0, Enumerable.Reverse(piece.ControlPoints).Take(piece.ControlPoints.Count - 1));
                        else continue;
                        left.Remove(piece);
                        grown = true;
                    }
                }
                curves.Add(FreeFormCurve.Create(points).GetCurve());
            }
            return curves;
        }
    }
}
