using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RebarSplice.Utils
{
  using RebarSplice = Autodesk.Revit.DB.Structure.RebarSplice;
  /// <summary>
  /// Helpers that split a rebar set into two lapped bars, reconnect them to the spliced neighbours
  /// and merge two spliced bars back into one. Most methods change the model and must run inside an
  /// open transaction.
  /// </summary>
  internal static class SpliceUtils
  {
    /// <summary>
    /// Clears the preferred constraint on every constrained handle, then regenerates so the bar's
    /// geometry reflects the change before callers read it. A null rebar does nothing.
    /// </summary>
    public static void removePreferredConstraints(this Rebar rebar)
    {
      if (rebar == null)
        return;

      RebarConstraintsManager constraintManager = rebar.GetRebarConstraintsManager();
      IList<RebarConstrainedHandle> handles = constraintManager.GetAllConstrainedHandles();
      foreach (RebarConstrainedHandle handle in handles)
      {
        constraintManager.RemovePreferredConstraintFromHandle(handle);
      }
      rebar.Document.Regenerate();
    }

    /// <summary>
    /// Undoes every per-position moved-bar transform, so the set lays out from its shape again. A
    /// null rebar does nothing.
    /// </summary>
    public static void resetMovedBars(this Rebar rebar)
    {
      if (rebar == null)
        return;

      for (int position = 0; position < rebar.NumberOfBarPositions; position++)
      {
        rebar.ResetMovedBarTransform(position);
      }
    }

    /// <summary>
    /// Get information about the bars involved in the splicing of the two splitted rebars.
    /// This is necessary in order to properly connect the splitted rebars to the neighboring ones.
    /// </summary>
    /// <param name="rebar"> Original rebar we want to split.</param>
    /// <param name="spliceTypeId"> RebarSpliceType used for the spliced bars.</param>
    /// <param name="split1"> First splitted rebar.</param>
    /// <param name="split2"> Second splitted rebar.</param>
    /// <returns> Nullable BarAndSpliceInfo: null if we can't properly compute this information.</returns>
    public static BarAndSpliceInfo? computeBarAndSpliceInfo(Rebar rebar, ElementId spliceTypeId, Rebar split1, Rebar split2)
    {
      if (split1 == null || split2 == null || rebar == null)
        return null;

      // All centreline reads in this file use the same arguments, so end points from different
      // bars can be compared directly.
      IList<Curve> split1Curves = split1.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);
      IList<Curve> split2Curves = split2.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);
      IList<Curve> origCurves = rebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);

      if (split1Curves.Count == 0 || split2Curves.Count == 0 || origCurves.Count == 0)
        return null;

      // The plane origin is the first curve's start point, which keeps the projection below tied
      // to the bars' own geometry.
      Plane split1Plane = Plane.CreateByNormalAndOrigin(split1.GetShapeDrivenAccessor().Normal, split1Curves[0].GetEndPoint(0));
      Plane split2Plane = Plane.CreateByNormalAndOrigin(split2.GetShapeDrivenAccessor().Normal, split2Curves[0].GetEndPoint(0));

      double dotProduct = split1Plane.Normal.DotProduct(split2Plane.Normal);
      // The two halves must share a normal, in either direction, or there is no common plane in
      // which to compare their ends.
      if (!MathComparisonUtils.IsAlmostEqual(Math.Abs(dotProduct), 1.0))
      {
        // If the splitted rebar is not in a plane parallel to the other, return
        return null;
      }
      // When the planes are parallel but apart, the second bar's curves are translated onto the
      // first plane, so the end-point tests below do not fail on an offset across the plane.
      split1Plane.Project(split2Plane.Origin, out UV uv, out double distance);
      if (!MathComparisonUtils.IsAlmostZero(distance))
      {
        // If there is still a distance, move the splitted bar towards the split1Plane
        XYZ projectionPnt = split1Plane.Origin + uv.U * split1Plane.XVec + uv.V * split1Plane.YVec;
        // The move vector runs from the second origin toward its projection on the first plane and
        // has length equal to that distance.
        XYZ distanceXYZ = distance * (projectionPnt - split2Plane.Origin).Normalize();
        Transform translation = Transform.CreateTranslation(distanceXYZ);
        for (int index = 0; index < split2Curves.Count; index++)
        {
          split2Curves[index] = split2Curves[index].CreateTransformed(translation);
        }
      }
      XYZ split1StartPnt = split1Curves[0].GetEndPoint(0);
      XYZ split1EndPnt = split1Curves[split1Curves.Count - 1].GetEndPoint(1);
      XYZ split2StartPnt = split2Curves[0].GetEndPoint(0);
      XYZ split2EndPnt = split2Curves[split2Curves.Count - 1].GetEndPoint(1);

      XYZ origStart = origCurves[0].GetEndPoint(0);
      XYZ origEnd = origCurves[origCurves.Count - 1].GetEndPoint(1);

      BarAndSpliceInfo spliceInfo = new BarAndSpliceInfo();
      spliceInfo.m_doc = rebar.Document;
      spliceInfo.m_barId = rebar.Id;

      RebarBarType barType = rebar.Document.GetElement(rebar.GetTypeId()) as RebarBarType;
      if (barType == null)
        return null;

      // The lap length comes from the original bar's type and the given splice type. The geometric
      // branch uses it to check how far the two halves overlap.
      double lapLength = barType.GetLapLength(spliceTypeId);
      // This loop tries to find which is the bar at the start of the original set of splitted rebars and which one is at the end.
      // It does so by trying to find out if the starting bar and the end bar are already splicing to something.
      // If that's the case, we make sure that the neighbor bar is splicing properly through the known end of the splitted rebars.
      // This way, we know right away which is the bar at the start and which bar is at the end.
      // If neither of the splitted rebars were splicing somewhere, we need to determine it geometrically, by computing the distance from the ends of both splitted rebars
      // to other rebars, and deciding which bar is closer.
      if ((split1.GetRebarSplice(0) != null && split1.GetRebarSplice(0).ConnectedRebarId == split2.Id) ||
          (split1.GetRebarSplice(1) != null && split1.GetRebarSplice(1).ConnectedRebarId == split2.Id))
      {
        Tuple<int, int> spliceEnds = null;
        if (split1.GetRebarSplice(0) != null && split1.GetRebarSplice(0).ConnectedRebarId == split2.Id)
        {
          spliceEnds = new Tuple<int, int>(0, split1.GetRebarSplice(0).ConnectedRebarEnd);
        }
        else
        {
          spliceEnds = new Tuple<int, int>(1, split1.GetRebarSplice(1).ConnectedRebarEnd);
        }

        // Check all possible cases.
        if (spliceEnds.Item1 == 0 && spliceEnds.Item2 == 0)
        {
          if (split1EndPnt.IsAlmostEqualTo(origStart) && split2EndPnt.IsAlmostEqualTo(origEnd))
          {
            spliceInfo.m_barAtStart = split1.Id;
            spliceInfo.m_barEndAtStart = 1;
            spliceInfo.m_barAtEnd = split2.Id;
            spliceInfo.m_barEndAtEnd = 1;
            return spliceInfo;
          }
          else if (split1EndPnt.IsAlmostEqualTo(origEnd) && split2EndPnt.IsAlmostEqualTo(origStart))
          {
            spliceInfo.m_barAtStart = split2.Id;
            spliceInfo.m_barEndAtStart = 1;
            spliceInfo.m_barAtEnd = split1.Id;
            spliceInfo.m_barEndAtEnd = 1;
            return spliceInfo;
          }
        }

        // split1's start joins split2's end, so split1's end and split2's start are free.
        if (spliceEnds.Item1 == 0 && spliceEnds.Item2 == 1)
        {
          if (split1EndPnt.IsAlmostEqualTo(origStart) && split2StartPnt.IsAlmostEqualTo(origEnd))
          {
            spliceInfo.m_barAtStart = split1.Id;
            spliceInfo.m_barEndAtStart = 1;
            spliceInfo.m_barAtEnd = split2.Id;
            spliceInfo.m_barEndAtEnd = 0;
            return spliceInfo;
          }
          else if (split1EndPnt.IsAlmostEqualTo(origEnd) && split2StartPnt.IsAlmostEqualTo(origStart))
          {
            spliceInfo.m_barAtStart = split2.Id;
            spliceInfo.m_barEndAtStart = 0;
            spliceInfo.m_barAtEnd = split1.Id;
            spliceInfo.m_barEndAtEnd = 1;
            return spliceInfo;
          }
        }

        // split1's end joins split2's start, so split1's start and split2's end are free.
        if (spliceEnds.Item1 == 1 && spliceEnds.Item2 == 0)
        {
          if (split1StartPnt.IsAlmostEqualTo(origStart) && split2EndPnt.IsAlmostEqualTo(origEnd))
          {
            spliceInfo.m_barAtStart = split1.Id;
            spliceInfo.m_barEndAtStart = 0;
            spliceInfo.m_barAtEnd = split2.Id;
            spliceInfo.m_barEndAtEnd = 1;
            return spliceInfo;
          }
          else if (split1StartPnt.IsAlmostEqualTo(origEnd) && split2EndPnt.IsAlmostEqualTo(origStart))
          {
            spliceInfo.m_barAtStart = split2.Id;
            spliceInfo.m_barEndAtStart = 1;
            spliceInfo.m_barAtEnd = split1.Id;
            spliceInfo.m_barEndAtEnd = 0;
            return spliceInfo;
          }
        }

        // Both are joined at their ends, so their starts are the free ends.
        if (spliceEnds.Item1 == 1 && spliceEnds.Item2 == 1)
        {
          if (split1StartPnt.IsAlmostEqualTo(origStart) && split2StartPnt.IsAlmostEqualTo(origEnd))
          {
            spliceInfo.m_barAtStart = split1.Id;
            spliceInfo.m_barEndAtStart = 0;
            spliceInfo.m_barAtEnd = split2.Id;
            spliceInfo.m_barEndAtEnd = 0;
            return spliceInfo;
          }
          else if (split1StartPnt.IsAlmostEqualTo(origEnd) && split2StartPnt.IsAlmostEqualTo(origStart))
          {
            spliceInfo.m_barAtStart = split2.Id;
            spliceInfo.m_barEndAtStart = 0;
            spliceInfo.m_barAtEnd = split1.Id;
            spliceInfo.m_barEndAtEnd = 0;
            return spliceInfo;
          }
        }

        // If this is reached, it means we can't use the chain of bars to determine configuration.
        return null;
      }
      else
      {
        // This is the case where neither of the splitted bars are already splicing somewhere. We need to determine geometrically who is where.
        if (split1StartPnt.IsAlmostEqualTo(origStart) || split2EndPnt.IsAlmostEqualTo(origEnd))
        {
          // The cast to Line assumes the lap segment is straight. An arc here gives null and
          // throws on Direction.
          XYZ direction = (split1Curves[split1Curves.Count - 1] as Line).Direction.Normalize();
          Line line = Line.CreateUnbound(split1EndPnt, direction);
          IntersectionResult intersect = line.Project(split2StartPnt);
          // To make sure the points are close enough to each other
          if (intersect != null && intersect.XYZPoint.IsAlmostEqualTo(split1EndPnt - direction * lapLength, 0.0005233832795))
          {
            spliceInfo.m_barAtStart = split1.Id;
            spliceInfo.m_barEndAtStart = 0;
            spliceInfo.m_barAtEnd = split2.Id;
            spliceInfo.m_barEndAtEnd = 1;
            return spliceInfo;
          }
        }

        if (split1StartPnt.IsAlmostEqualTo(origStart) || split2StartPnt.IsAlmostEqualTo(origEnd))
        {
          // Same test as above, but split2 is reversed, so its end rather than its start sits
          // inside the lap.
          XYZ direction = (split1Curves[split1Curves.Count - 1] as Line).Direction.Normalize();
          Line line = Line.CreateUnbound(split1EndPnt, direction);
          IntersectionResult intersect = line.Project(split2EndPnt);
          if (intersect != null && intersect.XYZPoint.IsAlmostEqualTo(split1EndPnt - direction * lapLength, 0.0005233832795))
          {
            spliceInfo.m_barAtStart = split1.Id;
            spliceInfo.m_barEndAtStart = 0;
            spliceInfo.m_barAtEnd = split2.Id;
            spliceInfo.m_barEndAtEnd = 0;
            return spliceInfo;
          }
        }

        if (split1EndPnt.IsAlmostEqualTo(origStart) || split2EndPnt.IsAlmostEqualTo(origEnd))
        {
          // Here split1 is reversed: the lap is on its first curve and runs forward from its
          // start.
          XYZ direction = (split1Curves[0] as Line).Direction.Normalize();
          Line line = Line.CreateUnbound(split1StartPnt, direction);
          IntersectionResult intersect = line.Project(split2StartPnt);
          if (intersect != null && intersect.XYZPoint.IsAlmostEqualTo(split1StartPnt + direction * lapLength, 0.0005233832795))
          {
            spliceInfo.m_barAtStart = split1.Id;
            spliceInfo.m_barEndAtStart = 1;
            spliceInfo.m_barAtEnd = split2.Id;
            spliceInfo.m_barEndAtEnd = 1;
            return spliceInfo;
          }
        }

        if (split1EndPnt.IsAlmostEqualTo(origStart) || split2StartPnt.IsAlmostEqualTo(origEnd))
        {
          XYZ direction = (split1Curves[0] as Line).Direction.Normalize();
          Line line = Line.CreateUnbound(split1StartPnt, direction);
          IntersectionResult intersect = line.Project(split2EndPnt);
          if (intersect != null && intersect.XYZPoint.IsAlmostEqualTo(split1StartPnt + direction * lapLength, 0.0005233832795))
          {
            spliceInfo.m_barAtStart = split1.Id;
            spliceInfo.m_barEndAtStart = 1;
            spliceInfo.m_barAtEnd = split2.Id;
            spliceInfo.m_barEndAtEnd = 0;
            return spliceInfo;
          }
        }

        // The remaining four cases mirror the first four with the two halves swapped.
        if (split2StartPnt.IsAlmostEqualTo(origStart) || split1EndPnt.IsAlmostEqualTo(origEnd))
        {
          XYZ direction = (split2Curves[split2Curves.Count - 1] as Line).Direction.Normalize();
          Line line = Line.CreateUnbound(split2EndPnt, direction);
          IntersectionResult intersect = line.Project(split1StartPnt);
          if (intersect != null && intersect.XYZPoint.IsAlmostEqualTo(split2EndPnt - direction * lapLength, 0.0005233832795))
          {
            spliceInfo.m_barAtStart = split2.Id;
            spliceInfo.m_barEndAtStart = 0;
            spliceInfo.m_barAtEnd = split1.Id;
            spliceInfo.m_barEndAtEnd = 1;
            return spliceInfo;
          }
        }

        if (split2StartPnt.IsAlmostEqualTo(origStart) || split1StartPnt.IsAlmostEqualTo(origEnd))
        {
          XYZ direction = (split2Curves[split2Curves.Count - 1] as Line).Direction.Normalize();
          Line line = Line.CreateUnbound(split2EndPnt, direction);
          IntersectionResult intersect = line.Project(split1EndPnt);
          if (intersect != null && intersect.XYZPoint.IsAlmostEqualTo(split2EndPnt - direction * lapLength, 0.0005233832795))
          {
            spliceInfo.m_barAtStart = split2.Id;
            spliceInfo.m_barEndAtStart = 0;
            spliceInfo.m_barAtEnd = split1.Id;
            spliceInfo.m_barEndAtEnd = 0;
            return spliceInfo;
          }
        }

        if (split2EndPnt.IsAlmostEqualTo(origStart) || split1EndPnt.IsAlmostEqualTo(origEnd))
        {
          XYZ direction = (split2Curves[0] as Line).Direction.Normalize();
          Line line = Line.CreateUnbound(split2StartPnt, direction);
          IntersectionResult intersect = line.Project(split1StartPnt);
          if (intersect != null && intersect.XYZPoint.IsAlmostEqualTo(split2StartPnt + direction * lapLength, 0.0005233832795))
          {
            spliceInfo.m_barAtStart = split2.Id;
            spliceInfo.m_barEndAtStart = 1;
            spliceInfo.m_barAtEnd = split1.Id;
            spliceInfo.m_barEndAtEnd = 1;
            return spliceInfo;
          }
        }

        if (split2EndPnt.IsAlmostEqualTo(origStart) || split1StartPnt.IsAlmostEqualTo(origEnd))
        {
          XYZ direction = (split2Curves[0] as Line).Direction.Normalize();
          Line line = Line.CreateUnbound(split2StartPnt, direction);
          IntersectionResult intersect = line.Project(split1EndPnt);
          if (intersect != null && intersect.XYZPoint.IsAlmostEqualTo(split2StartPnt + direction * lapLength, 0.0005233832795))
          {
            spliceInfo.m_barAtStart = split2.Id;
            spliceInfo.m_barEndAtStart = 1;
            spliceInfo.m_barAtEnd = split1.Id;
            spliceInfo.m_barEndAtEnd = 0;
            return spliceInfo;
          }
        }
      }

      // No ordering could be confirmed, so there is no configuration to return.
      return null;
    }

    /// <summary>
    /// Gets wich of the split rebars' end is connected to which of the split rebars end.
    /// The convention that is used is that A1-B2 corresponds to SplitEndConnection.StartEnd
    /// we always put the left (before split point used) as the first argument, and the right
    /// bar as the second argument. We also use the start and the end of the ORIGINAL bar and not of the split part.
    /// </summary>
    /// <param name="firstRebar">First rebar to test. Is tested at its start.</param>
    /// <param name="secondRebar">Second rebar to test. Is tested at its start.</param>
    /// <returns>SplitEndConnection</returns>
    public static SplitEndConnection getSplitEndConnection(Rebar firstRebar, Rebar secondRebar)
    {
      // Null input gives InvalidConnection rather than an exception.
      if (firstRebar == null || secondRebar == null)
        return SplitEndConnection.InvalidConnection;

      RebarSplice firstRebarSplice1 = firstRebar.GetRebarSplice(0);
      RebarSplice firstRebarSplice2 = firstRebar.GetRebarSplice(1);
      RebarSplice secondRebarSplice1 = secondRebar.GetRebarSplice(0);
      RebarSplice secondRebarSplice2 = secondRebar.GetRebarSplice(1);

      // A pairing counts only when each bar's splice names the other bar, so a one-sided splice is
      // ignored.
      bool firstRebarFirstSpliceOK = (firstRebarSplice1 != null && firstRebarSplice1.ConnectedRebarId == secondRebar.Id);
      bool firstRebarSecondSpliceOK = (firstRebarSplice2 != null && firstRebarSplice2.ConnectedRebarId == secondRebar.Id);
      bool secondRebarFirstSpliceOK = (secondRebarSplice1 != null && secondRebarSplice1.ConnectedRebarId == firstRebar.Id);
      bool secondRebarSecondSpliceOK = (secondRebarSplice2 != null && secondRebarSplice2.ConnectedRebarId == firstRebar.Id);
      // This means Start-Start, convetion described above.
      if (firstRebarFirstSpliceOK && secondRebarFirstSpliceOK)
        return SplitEndConnection.StartStart;

      // This means start-end, convetion described above.
      if (firstRebarFirstSpliceOK && secondRebarSecondSpliceOK)
        return SplitEndConnection.StartEnd;

      // This means end-Start, convetion described above.
      if (firstRebarSecondSpliceOK && secondRebarFirstSpliceOK)
        return SplitEndConnection.EndStart;

      // This means end-end, convetion described above.
      if (firstRebarSecondSpliceOK && secondRebarSecondSpliceOK)
        return SplitEndConnection.EndEnd;

      return SplitEndConnection.InvalidConnection;
    }

    /// <summary>
    /// Computes the two new splitted bars.
    /// </summary>
    /// <param name="rebarToSplit">The rebar we must split.</param>
    /// <param name="spliceOptions">Rebar spliceOptions used for this rebar. lapLength is a member of this class.</param>
    /// <param name="inputSplitPnt">Point used as the split point.</param>
    /// <param name="firstRebarCurves">List of Curves to initialize the first output rebar</param>
    /// <param name="secondRebarCurves">List of Curves to initialize the second output rebar</param>
    /// <returns>True if the method ran properly, false otherwise.</returns>
    public static bool ComputeSplitCurves(Rebar rebarToSplit, RebarSpliceOptions spliceOptions, XYZ inputSplitPnt, out IList<Curve> firstRebarCurves, out IList<Curve> secondRebarCurves)
    {
      // The out lists are always assigned, even on failure, so callers can rely on them being
      // non-null.
      firstRebarCurves = new List<Curve>();
      secondRebarCurves = new List<Curve>();
      if (rebarToSplit == null)
        return false;

      RebarBarType barType = rebarToSplit.Document.GetElement(rebarToSplit.GetTypeId()) as RebarBarType;
      if (barType == null)
        return false;

      // The lap length depends on both the bar type and the splice type, so a missing bar type
      // stops the split.
      double lapLength = barType.GetLapLength(spliceOptions.SpliceTypeId);
      IList<Curve> originalCurves = rebarToSplit.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);

      int splitCurveFoundIndex = -1;
      double minDist = double.MaxValue;
      XYZ splitPnt = null;
      // First, find the curve where we must split this rebar.
      for (int index = 0; index < originalCurves.Count; index++)
      {
        if (originalCurves[index] is Line)
        {
          IntersectionResult result = originalCurves[index].Project(inputSplitPnt);
          if (result == null)
            continue;
          double distanceToResult = result.XYZPoint.DistanceTo(inputSplitPnt);
          if (MathComparisonUtils.IsLessThan(distanceToResult, minDist))
          {
            splitCurveFoundIndex = index;
            minDist = distanceToResult;
            splitPnt = result.XYZPoint;
          }
        }
      }
      // No straight segment took a projection, so there is nowhere to split.
      if (splitCurveFoundIndex == -1 || splitPnt == null)
        return false;

      // We then have to create two new lists on Curves, one that will contain all of the curves before the split curve,
      // and a second one that will contain all of the curves after the split curve. This way, we can construct rebars from both lists afterwards.
      for (int index = 0; index < splitCurveFoundIndex; index++)
      {
        firstRebarCurves.Add(originalCurves[index]);
      }

      for (int index = splitCurveFoundIndex + 1; index < originalCurves.Count; index++)
      {
        secondRebarCurves.Add(originalCurves[index]);
      }

      // Compute the positions of the splitted bars ends, depending on the desired properties.
      XYZ startOfFirst = splitPnt;
      XYZ finalStartOfSecond = splitPnt;
      // The lap is placed relative to the split point. Example: with a lap of 2 and Centered, the
      // first piece runs 1 past the split point and the second starts 1 before it, so they overlap
      // by 2. Near_End keeps the first piece ending at the split point, and Far_End keeps the
      // second starting there. Any other position leaves both at the split point, with no overlap.
      switch (spliceOptions.SplicePosition)
      {
        case RebarSplicePosition.Centered:
          startOfFirst = splitPnt + (lapLength / 2) * (originalCurves[splitCurveFoundIndex] as Line).Direction;
          finalStartOfSecond = splitPnt - (lapLength / 2) * (originalCurves[splitCurveFoundIndex] as Line).Direction;
          break;
        case RebarSplicePosition.Near_End:
          startOfFirst = splitPnt;
          finalStartOfSecond = splitPnt - lapLength * (originalCurves[splitCurveFoundIndex] as Line).Direction;
          break;
        case RebarSplicePosition.Far_End:
          startOfFirst = splitPnt + lapLength * (originalCurves[splitCurveFoundIndex] as Line).Direction;
          finalStartOfSecond = splitPnt;
          break;
      }

      // Line.CreateBound throws if the two points coincide, for example if the split point lands
      // on the segment's start and no lap is added.
      firstRebarCurves.Add(Line.CreateBound(originalCurves[splitCurveFoundIndex].GetEndPoint(0), startOfFirst));
      // Insert at the top (i.e. first curve), to maintain the right orientation of the curves.
      secondRebarCurves.Insert(0, Line.CreateBound(finalStartOfSecond, originalCurves[splitCurveFoundIndex].GetEndPoint(1)));
      return (firstRebarCurves.Count > 0 && secondRebarCurves.Count > 0);
    }

    /// <summary>
    /// This method allows us to check if the bars are alternating, and move the new rebar up or down into the right position if needed.
    /// </summary>
    /// <param name="sourceRebar">Source rebar.</param>
    /// <param name="sourceBarNeighborEnd">Which end is connected to the rebar being processed.</param>
    /// <param name="newRebar">The newly created rebar.</param>
    /// <param name="newBarEnd">The end of the newly created rebar.</param>
    /// <param name="barUp">True if the newly created rebar is moving up, and false otherwise.</param>
    public static void fixSplicingToNeighbor(Rebar sourceRebar, int sourceBarNeighborEnd, Rebar newRebar, int newBarEnd, bool barUp)
    {
      // When the new bar connects through the opposite end index from the source, the bars
      // alternate, and end-of-bar constraints must be mirrored onto the other end.
      bool shouldBarAlternate = (sourceBarNeighborEnd != newBarEnd);
      RebarSplice neighborSplice = sourceRebar.GetRebarSplice(sourceBarNeighborEnd);
      if (neighborSplice == null)
        return;

      Rebar neighborBar = sourceRebar.Document.GetElement(neighborSplice.ConnectedRebarId) as Rebar;
      if (neighborBar == null)
        return;

      // Find the end of the neighbor bar that is spliced to the source bar.
      int neighborBarEnd = -1;
      // The neighbour's end is found from its own splice data, since the source splice records
      // only the source side.
      if (neighborBar.GetRebarSplice(0) != null && neighborBar.GetRebarSplice(0).ConnectedRebarId == sourceRebar.Id)
        neighborBarEnd = 0;
      else if (neighborBar.GetRebarSplice(1) != null && neighborBar.GetRebarSplice(1).ConnectedRebarId == sourceRebar.Id)
        neighborBarEnd = 1;
      if (neighborBarEnd == -1)
        return;

      RebarConstraintsManager manager = neighborBar.GetRebarConstraintsManager();
      // Every handle of the neighbour that pointed at the source bar is re-pointed at the new bar,
      // keeping binding, spacing and offset where a matching candidate exists.
      IList<RebarConstrainedHandle> handles = manager.GetAllHandles();
      // Try to replicate the original parameters.
      foreach (RebarConstrainedHandle handle in handles)
      {
        RebarConstraint currentConstraint = manager.GetCurrentConstraintOnHandle(handle);
        if (currentConstraint == null)
          continue;

        // We only modify if the handle constrains to our source bar.
        // If it constrains to a face or cover, we cannot replicate this, because we just split the rebar.
        if (!currentConstraint.IsToOtherRebar() || currentConstraint.GetTargetElement().Id != sourceRebar.Id)
          continue;

        // Candidates are requested against the new bar, which replaces the source in the chain.
        IList<RebarConstraint> candidates = manager.GetConstraintCandidatesForHandle(handle, newRebar.Id);

        // If the bar doesn't alternate, we just copy the constraint that targets the old source.
        // If it is alternating, a constraint to one bar end is replicated on the opposite bar end of the new bar.
        foreach (RebarConstraint candidate in candidates)
        {
          if (shouldBarAlternate)
          {
            if ((currentConstraint.GetTargetRebarConstraintType() == TargetRebarConstraintType.StartOfBar &&
                candidate.GetTargetRebarConstraintType() == TargetRebarConstraintType.EndOfBar) ||
                (currentConstraint.GetTargetRebarConstraintType() == TargetRebarConstraintType.EndOfBar &&
                candidate.GetTargetRebarConstraintType() == TargetRebarConstraintType.StartOfBar))
            {
              // An alternating bar-end constraint is copied across: a constraint to the start
              // becomes one to the end, and the reverse.
              candidate.SetToBindHandleWithTarget(currentConstraint.IsBindingHandleWithTarget());
              if (!currentConstraint.ConstrainsRebarEnds())
                candidate.SetToUseClearBarSpacing(currentConstraint.IsUsingClearBarSpacing());
              candidate.SetDistanceToTargetRebar(currentConstraint.GetDistanceToTargetRebar());
              manager.SetPreferredConstraint(candidate);
              // One candidate per handle is enough. Stop after the first one is applied.
              break;
            }
          }

          // Only need to be careful about the type of the targeted data: bar end, edge, rebar plane or out of plane extents.
          if (candidate.GetTargetRebarConstraintType() == currentConstraint.GetTargetRebarConstraintType())
          {
            // Bar end constraints of an alternating bar are handled above.
            if (shouldBarAlternate &&
                (currentConstraint.GetTargetRebarConstraintType() == TargetRebarConstraintType.StartOfBar ||
                 currentConstraint.GetTargetRebarConstraintType() == TargetRebarConstraintType.EndOfBar))
              continue;

            // Target is an edge
            if (currentConstraint.GetTargetRebarConstraintType() == TargetRebarConstraintType.Edge)
            {
              // Edge numbers count from the new bar's start. When the new bar joins at its end,
              // the number is shifted back by the segment count less one, so only edges near that
              // end pass.
              int edgeToTarget;
              // We need to find the right edge in the target.
              if (newBarEnd == 0)
              {
                edgeToTarget = candidate.GetTargetRebarEdgeNumber();
              }
              else
              {
                // The candidate's edge is equivalent to the edge number - max edge number of the new rebar + 1.
                edgeToTarget = candidate.GetTargetRebarEdgeNumber() - getNumSegments(newRebar) + 1;
              }
              // sanity check that the index is inside the allowed range. If not, we continue the loop.
              if (edgeToTarget < 0 || edgeToTarget >= getNumSegments(newRebar))
                continue;
            }

            // Only copy the constraint properties if the candidate is not on a bend.
            if (!candidate.TargetIsBarBend() && !candidate.TargetIsHookBend())
            {
              candidate.SetToBindHandleWithTarget(currentConstraint.IsBindingHandleWithTarget());
              if (!currentConstraint.ConstrainsRebarEnds())
                candidate.SetToUseClearBarSpacing(currentConstraint.IsUsingClearBarSpacing());
              candidate.SetDistanceToTargetRebar(currentConstraint.GetDistanceToTargetRebar());
            }

            manager.SetPreferredConstraint(candidate);
            break;
          }
        }
      }

      // Set the spliceOptions
      ReinforcementUtilities.ReinfUtilitiesWrapper.SetSpliceInfo(neighborBar, newRebar.Id, neighborBarEnd, !barUp, neighborSplice.SpliceTypeId, neighborSplice.SplicePosition);
      ReinforcementUtilities.ReinfUtilitiesWrapper.SetSpliceInfo(newRebar, neighborBar.Id, newBarEnd, barUp, neighborSplice.SpliceTypeId, neighborSplice.SplicePosition);
      ReinforcementUtilities.ReinfUtilitiesWrapper.SetNullSpliceInfo(sourceRebar, sourceBarNeighborEnd);
    }

    /// <summary>
    /// After the actual splitting, we must re-connect the new rebar to the rest of the bars.
    /// We must also check some things: is the original rebar alternating? Also, how do we connect those two new rebars ?
    /// For example, a rebar with a leader hook and a trailing hook is alternating. This means that
    /// that the two new rebars must alternate. The geometrical shape of the bars is not a sufficient criterion.
    /// </summary>
    /// <param name="originalToSplitInfo"> The details of the original rebar.</param>
    /// <param name="spliceOptions"> The rebar splice options. LapLength is a member of this class</param>
    /// <param name="splicePlane"> The plane associated with the splice. Used to transform a constraint if needed</param>
    public static void connectSplittedRebars(BarAndSpliceInfo originalToSplitInfo, RebarSpliceOptions spliceOptions, Plane splicePlane)
    {
      // Which half counts as first and which as second depends on the old chain, not just on
      // geometry.
      getFirstAndSecondBarFromOriginalInfo(originalToSplitInfo, out Rebar firstBar, out int firstBarConnectedEnd, out Rebar secondBar, out int secondBarConnectedEnd);
      Rebar origRebar = originalToSplitInfo.m_doc.GetElement(originalToSplitInfo.m_barId) as Rebar;
      IList<ElementId> chain = generateChainOfSplices(origRebar);

      // Defaults to alternating. When the original bar has splices, the value from end 1 wins over
      // end 0 because it is read last.
      bool shouldBarAlternate = true;
      for (int i = 0; i < 2; i++)
      {
        if (origRebar.GetRebarSplice(i) != null)
        {
          shouldBarAlternate = origRebar.GetRebarSplice(i).SpliceDirParallelToDistribPath;
        }
      }

      // A free-end shift needs the two halves physically offset. An isolated bar just stacks them,
      // while in a chain the earlier links are re-arranged first.
      if (RebarSpliceTypeUtils.GetShiftOption(origRebar.Document, spliceOptions.SpliceTypeId) == RebarSpliceShiftOption.ShiftFromFreeEnd)
      {
        if (chain.Count == 1)
        {
          arrangeRebar(firstBar, secondBar, BarAlternatingCondition.BarPlaneMovesUp);
          arrangeRebar(secondBar, firstBar, BarAlternatingCondition.OOPEMovesDown, true);
          shouldBarAlternate = true;
        }
        else
        {
          // Walks the chain from its start up to the original bar, re-arranging each shifted link
          // and rewriting both sides of its splice record.
          for (int i = 0; i < chain.Count - 1; i++)
          {
            if (chain[i] == origRebar.Id)
              break;
            Rebar currRebar = origRebar.Document.GetElement(chain[i]) as Rebar;
            Rebar nextBar = origRebar.Document.GetElement(chain[i + 1]) as Rebar;

            if (currRebar != null && nextBar != null)
            {
              RebarSplice spliceInfo = null;
              // If no splice of currRebar names nextBar, spliceInfo is left holding the end-1
              // splice, which may point elsewhere.
              for (int j = 0; j < 2; j++)
              {
                spliceInfo = currRebar.GetRebarSplice(j);
                if (spliceInfo != null && spliceInfo.ConnectedRebarId == nextBar.Id)
                {
                  break;
                }
              }

              if (spliceInfo != null)
              {
                bool parallel = !ReinforcementUtilities.ReinfUtilitiesWrapper.IsSpliceDirectionParallelToDistributionPath(spliceInfo);
                if (RebarSpliceTypeUtils.GetShiftOption(origRebar.Document, spliceInfo.SpliceTypeId) != RebarSpliceShiftOption.ShiftFromDistributionPath)
                {
                  arrangeRebar(currRebar, nextBar, parallel ? BarAlternatingCondition.BarPlaneMovesDown : BarAlternatingCondition.OOPEMovesDown);
                }
                ReinforcementUtilities.ReinfUtilitiesWrapper.SetSpliceInfo(currRebar, nextBar.Id, spliceInfo.SourceRebarEnd, parallel, spliceInfo.SpliceTypeId, spliceInfo.SplicePosition);
                // The original bar is about to be replaced, so its side of the record is left
                // alone.
                if (nextBar.Id != origRebar.Id)
                {
                  ReinforcementUtilities.ReinfUtilitiesWrapper.SetSpliceInfo(nextBar, currRebar.Id, spliceInfo.ConnectedRebarEnd, RebarSpliceTypeUtils.GetShiftOption(origRebar.Document, spliceInfo.SpliceTypeId) == RebarSpliceShiftOption.ShiftFromDistributionPath ? parallel : !parallel, spliceInfo.SpliceTypeId, spliceInfo.SplicePosition);
                }
              }
            }
          }

          // With no other shifting link in the chain, the halves are stacked the same way as an
          // isolated bar.
          if (!isSpliceChainShifting(origRebar, false, chain))
          {
            shouldBarAlternate = true;
            arrangeRebar(firstBar, secondBar, BarAlternatingCondition.BarPlaneMovesUp);
            arrangeRebar(secondBar, firstBar, BarAlternatingCondition.OOPEMovesDown, true);
          }
          else
          {
            // Otherwise the alternation is taken from the original bar's first splice, reading it
            // from the neighbour's side when that splice shifts from the distribution path.
            int origIndex = chain.IndexOf(origRebar.Id);
            for (int j = 0; j < 2; j++)
            {
              RebarSplice info = origRebar.GetRebarSplice(j);
              if (info != null)
              {
                if (RebarSpliceTypeUtils.GetShiftOption(origRebar.Document, info.SpliceTypeId) != RebarSpliceShiftOption.ShiftFromDistributionPath)
                {
                  shouldBarAlternate = !ReinforcementUtilities.ReinfUtilitiesWrapper.IsSpliceDirectionParallelToDistributionPath(info);
                }
                else if (origIndex > 0 && info.ConnectedRebarId == chain[origIndex - 1])
                {
                  Rebar previnChain = origRebar.Document.GetElement(info.ConnectedRebarId) as Rebar;
                  shouldBarAlternate = ReinforcementUtilities.ReinfUtilitiesWrapper.IsSpliceDirectionParallelToDistributionPath(previnChain.GetRebarSplice(info.ConnectedRebarEnd));
                }
                else
                {
                  shouldBarAlternate = !ReinforcementUtilities.ReinfUtilitiesWrapper.IsSpliceDirectionParallelToDistributionPath(info);
                }
                arrangeRebar(firstBar, secondBar, shouldBarAlternate ? BarAlternatingCondition.BarPlaneMovesDown : BarAlternatingCondition.OOPEMovesDown);
                break;
              }
            }
          }
        }
      }

      // The handle on the first bar's connected end is bound to the matching end of the second
      // bar, which closes the lap.
      RebarHandleType sourceBarHandleType = (firstBarConnectedEnd == 0) ? RebarHandleType.StartOfBar : RebarHandleType.EndOfBar;
      TargetRebarConstraintType secondBarConstraintType = (secondBarConnectedEnd == 1) ? TargetRebarConstraintType.EndOfBar : TargetRebarConstraintType.StartOfBar;

      // Try to replicate original constraints
      RebarConstraintsManager manager = firstBar.GetRebarConstraintsManager();
      IList<RebarConstrainedHandle> handles = manager.GetAllHandles();
      foreach (RebarConstrainedHandle handle in handles)
      {
        // Handle the connected bar end.
        if (handle.GetHandleType() == sourceBarHandleType)
        {
          IList<RebarConstraint> candidates = manager.GetConstraintCandidatesForHandle(handle, secondBar.Id);
          RebarBarType barType = secondBar.Document.GetElement(secondBar.GetTypeId()) as RebarBarType;
          if (barType == null)
            return;

          foreach (RebarConstraint candidate in candidates)
          {
            if (candidate.GetTargetRebarConstraintType() != secondBarConstraintType)
              continue;

            // Since we are constraining to bar end, we must bind
            candidate.SetToBindHandleWithTarget(true);
            manager.SetPreferredConstraint(candidate);
          }
        }

        else if (handle.GetHandleType() == RebarHandleType.RebarPlane)
        {
          IList<RebarConstraint> candidates = manager.GetConstraintCandidatesForHandle(handle, secondBar.Id);
          foreach (RebarConstraint candidate in candidates)
          {
            // Clear bar spacing. (shortest path where the two bars are overlapping)
            if (candidate.GetTargetRebarConstraintType() == TargetRebarConstraintType.RebarPlane)
            {
              // With a free-end shift, clear bar spacing puts the bar planes side by side instead
              // of on top of each other.
              candidate.SetToUseClearBarSpacing(RebarSpliceTypeUtils.GetShiftOption(origRebar.Document, spliceOptions.SpliceTypeId) == RebarSpliceShiftOption.ShiftFromFreeEnd);
              candidate.SetDistanceToTargetRebar(0);
              candidate.SetToBindHandleWithTarget(true);
              manager.SetPreferredConstraint(candidate);
              break;
            }
          }
        }

        // OOPE
        else if (handle.GetHandleType() == RebarHandleType.OutOfPlaneExtent)
        {
          IList<RebarConstraint> candidates = manager.GetConstraintCandidatesForHandle(handle, secondBar.Id);
          foreach (RebarConstraint candidate in candidates)
          {
            // Clear bar spacing. (shortest path where the two bars are overlapping)
            if (candidate.GetTargetRebarConstraintType() == TargetRebarConstraintType.OutOfPlaneExtent)
            {
              bool willBarStayInPlace = RebarSpliceTypeUtils.GetShiftOption(origRebar.Document, spliceOptions.SpliceTypeId) == RebarSpliceShiftOption.ShiftFromFreeEnd;
              candidate.SetToUseClearBarSpacing(willBarStayInPlace);
              candidate.SetDistanceToTargetRebar(0);
              candidate.SetToBindHandleWithTarget(true);
              if (willBarStayInPlace)
              {
                // With clear spacing, the OOPE side is flipped when the target-to-handle direction
                // runs against the layout direction. The test is inverted when the bars do not
                // alternate.
                XYZ dir = candidate.GetDirectionFromTargetToConstrainedHandle(true);
                XYZ layoutDir = firstBar.GetShapeDrivenAccessor().GetDistributionPath().Direction;
                double DotProduct = dir.DotProduct(layoutDir);

                if (!shouldBarAlternate)
                {
                  DotProduct *= -1;
                }
                if (ReinforcementUtilities.MathUtils.isStrictlyLessThan(DotProduct, 0))
                {
                  candidate.FlipSideForClearBarSpacingZeroDistanceConstraint();
                }
              }
              manager.SetPreferredConstraint(candidate);
              break;
            }
          }
        }
        // Edge at the split end
        else if (handle.GetHandleType() == RebarHandleType.Edge)
        {
          int edgeNum = handle.GetEdgeNumber();
          // Only the edge at the connected end is tied to the corresponding edge of the second
          // bar.
          int ruleOfFirstEdgeNum = (firstBarConnectedEnd == 0) ? 0 : getNumSegments(firstBar) - 1;
          // Check that the handle is an EdgeNumber one at the end connected at the source rebar.
          if (edgeNum == ruleOfFirstEdgeNum)
          {
            int targetEndOfSecondEdgeNum = (secondBarConnectedEnd == 1) ? getNumSegments(secondBar) - 1 : 0;
            IList<RebarConstraint> candidates = manager.GetConstraintCandidatesForHandle(handle, secondBar.Id);
            foreach (RebarConstraint candidate in candidates)
            {
              // Find the edge constraint
              if (candidate.GetTargetRebarConstraintType() == TargetRebarConstraintType.Edge)
              {
                int targetEdgeNum = candidate.GetTargetRebarEdgeNumber();
                if (targetEdgeNum == targetEndOfSecondEdgeNum)
                {
                  candidate.SetToUseClearBarSpacing(false);
                  candidate.SetDistanceToTargetRebar(0);
                  candidate.SetToBindHandleWithTarget(true);
                  manager.SetPreferredConstraint(candidate);
                  break;
                }
              }
            }
          }
        }
      }

      // With a distribution-path shift both bars share the same flag. Otherwise the second bar
      // takes the opposite flag.
      bool barAlternationSecondBar = RebarSpliceTypeUtils.GetShiftOption(origRebar.Document, spliceOptions.SpliceTypeId) == RebarSpliceShiftOption.ShiftFromDistributionPath ? shouldBarAlternate : !shouldBarAlternate;
      // Set the spliceOptions: we do it last so that they are not overwritten by lap position transformations.
      ReinforcementUtilities.ReinfUtilitiesWrapper.SetSpliceInfo(firstBar, secondBar.Id, firstBarConnectedEnd, shouldBarAlternate, spliceOptions.SpliceTypeId, spliceOptions.SplicePosition);
      ReinforcementUtilities.ReinfUtilitiesWrapper.SetSpliceInfo(secondBar, firstBar.Id, secondBarConnectedEnd, barAlternationSecondBar, spliceOptions.SpliceTypeId, spliceOptions.SplicePosition);

      // We have created new rebars that are now well connected to each other. We must then re-connect them to the rest of the bars they were previously connected to.
      // Get which of the new bars case that is
      ElementId barAtStart = originalToSplitInfo.m_barAtStart;
      ElementId barAtEnd = originalToSplitInfo.m_barAtEnd;
      // Fix splicing to barAtStart
      fixSplicingToNeighbor(origRebar, 0, (firstBar.Id == barAtStart) ? firstBar : secondBar, originalToSplitInfo.m_barEndAtStart, (firstBar.Id == barAtStart) ? shouldBarAlternate : barAlternationSecondBar);
      // Fix splicing to barAtEnd
      fixSplicingToNeighbor(origRebar, 1, (secondBar.Id == barAtEnd) ? secondBar : firstBar, originalToSplitInfo.m_barEndAtEnd, (secondBar.Id == barAtEnd) ? barAlternationSecondBar : shouldBarAlternate);
      // Split the chain
      chain = generateChainOfSplices(secondBar);
      int index = chain.IndexOf(secondBar.Id);

      // Before index, we must change just one spliceOptions to make sure the chain is preserved.
      bool done = false;
      // Walks backward from the new pair, copying the alternation flag over the
      // distribution-path-shift links. It stops at the first link with another shift option, which
      // keeps its own arrangement.
      for (int i = index - 2; i >= 0 && !done; i--)
      {
        ElementId currId = chain[i + 1];
        Rebar currRebar = secondBar.Document.GetElement(chain[i]) as Rebar;
        Rebar currRebarChain = secondBar.Document.GetElement(currId) as Rebar;
        for (int j = 0; j < 2; j++)
        {
          RebarSplice infoId = currRebar.GetRebarSplice(j);
          if (infoId != null && infoId.ConnectedRebarId == currId)
          {
            if (RebarSpliceTypeUtils.GetShiftOption(origRebar.Document, infoId.SpliceTypeId) != RebarSpliceShiftOption.ShiftFromDistributionPath)
            {
              done = true;
              break;
            }
            else
            {
              ReinforcementUtilities.ReinfUtilitiesWrapper.SetSpliceInfo(currRebar, currId, j, shouldBarAlternate, infoId.SpliceTypeId, infoId.SplicePosition);
              ReinforcementUtilities.ReinfUtilitiesWrapper.SetSpliceInfo(currRebarChain, currRebar.Id, infoId.ConnectedRebarEnd, shouldBarAlternate, infoId.SpliceTypeId, infoId.SplicePosition);

              // The bar's other splice is rewritten with the same flag, so both of its ends stay
              // consistent.
              RebarSplice holderInfo = currRebar.GetRebarSplice(1 - j);
              if (holderInfo != null)
              {
                ReinforcementUtilities.ReinfUtilitiesWrapper.SetSpliceInfo(currRebar, holderInfo.ConnectedRebarId, 1 - j, shouldBarAlternate, holderInfo.SpliceTypeId, holderInfo.SplicePosition);
              }
            }
          }
        }
      }

      // Same thing for the second part of the chain (after index)
      done = false;
      // Walks forward in the same way, using the second bar's flag.
      for (int i = index + 1; i < chain.Count && !done; i++)
      {
        ElementId currId = chain[i - 1];
        Rebar currRebar = secondBar.Document.GetElement(chain[i]) as Rebar;
        Rebar currRebarChain = secondBar.Document.GetElement(currId) as Rebar;
        for (int j = 0; j < 2; j++)
        {
          RebarSplice infoId = currRebar.GetRebarSplice(j);
          if (infoId != null && infoId.ConnectedRebarId == currId)
          {
            if (RebarSpliceTypeUtils.GetShiftOption(origRebar.Document, infoId.SpliceTypeId) != RebarSpliceShiftOption.ShiftFromDistributionPath)
            {
              done = true;
              break;
            }
            else
            {
              ReinforcementUtilities.ReinfUtilitiesWrapper.SetSpliceInfo(currRebar, currId, j, barAlternationSecondBar, infoId.SpliceTypeId, infoId.SplicePosition);
              ReinforcementUtilities.ReinfUtilitiesWrapper.SetSpliceInfo(currRebarChain, currRebar.Id, infoId.ConnectedRebarEnd, barAlternationSecondBar, infoId.SpliceTypeId, infoId.SplicePosition);

              RebarSplice holderInfo = currRebar.GetRebarSplice(1 - j);
              if (holderInfo != null)
              {
                ReinforcementUtilities.ReinfUtilitiesWrapper.SetSpliceInfo(currRebar, holderInfo.ConnectedRebarId, 1 - j, barAlternationSecondBar, holderInfo.SpliceTypeId, holderInfo.SplicePosition);
              }
            }
          }
        }
      }

      if (splicePlane != null)
      {
        IList<Curve> secondBarCurves = secondBar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);
        Line relevantLine = (secondBarConnectedEnd == 0) ? secondBarCurves.First() as Line : secondBarCurves.Last() as Line;

        // No surface-oriented constraints for curved rebars, since they look terrible
        if (!secondBar.GetShapeDrivenAccessor().UseRebarConstraintsToProduceVaryingBars && !MathComparisonUtils.IsAlmostEqual(1, Math.Abs(splicePlane.Normal.DotProduct(relevantLine.Direction))))
        {
          firstBar.GetShapeDrivenAccessor().UseRebarConstraintsToProduceVaryingBars = true;
          secondBar.GetShapeDrivenAccessor().UseRebarConstraintsToProduceVaryingBars = true;
        }
        // prefer surface constraint first.
        RebarConstraintsManager secondBarMan = secondBar.GetRebarConstraintsManager();
        RebarHandleType secondBarHandleType = (secondBarConnectedEnd == 0) ? RebarHandleType.StartOfBar : RebarHandleType.EndOfBar;
        RebarConstrainedHandle secondBarHandle = secondBarMan.GetAllHandles().Where(h => h.GetHandleType() == secondBarHandleType).FirstOrDefault();
        if (secondBarHandle != null)
        {
          // The plane is pushed along the bar, away from the connected end, by the lap offset that
          // matches the splice position. Example: with a lap of 2 and Centered, it moves 1.
          XYZ directionToMoveSplicePlane = (secondBarConnectedEnd == 0) ? -relevantLine.Direction : relevantLine.Direction;

          RebarBarType barType = secondBar.Document.GetElement(secondBar.GetTypeId()) as RebarBarType;
          if (barType == null)
            return;

          double lapLength = barType.GetLapLength(spliceOptions.SpliceTypeId);
          if (spliceOptions.SplicePosition == RebarSplicePosition.Centered)
          {
            splicePlane = Plane.CreateByNormalAndOrigin(splicePlane.Normal, splicePlane.Origin + directionToMoveSplicePlane * 0.5 * lapLength);
          }
          else if (spliceOptions.SplicePosition == RebarSplicePosition.Far_End)
          {
            splicePlane = Plane.CreateByNormalAndOrigin(splicePlane.Normal, splicePlane.Origin + directionToMoveSplicePlane * lapLength);
          }
          RebarConstraint surfaceConstraint = RebarConstraint.CreateConstraintToSurface(secondBarHandle, splicePlane);
          secondBarMan.SetPreferredConstraint(surfaceConstraint);
        }
      }
      // We possibly modified the position of both ends of the second bar, so we must Regenerate the document again.
      origRebar.Document.Regenerate();
    }

    /// <summary>
    /// Snaps the rebars in a SpliceChain, given one rebar in the chain. Recompute all constraints.
    /// This has the purpose of preventing the user to modify a constraint on a rebar that is spliced with
    /// another, or to modify the layout rule, which would cause unwanted behaviour.
    /// </summary>
    /// <param name="rebarInChain">Any rebar of the chain.</param>
    internal static void snapMainBarAsSpliceChain(Rebar rebarInChain)
    {
      IList<ElementId> chain = RebarSpliceUtils.GetSpliceChain(rebarInChain);
      // A chain of one bar has nothing to snap.
      if (chain.Count < 2)
        return;

      Rebar firstBar = rebarInChain.Document.GetElement(chain[0]) as Rebar;
      RebarConstraintsManager firstBarMan = firstBar.GetRebarConstraintsManager();

      // Recompute all constraints to make sure the bars are snapped to their host object. Then regenerate.
      firstBarMan.RecomputeConstraints(true);
      firstBar.Document.Regenerate();
    }

    /// <summary>
    /// Returns true if we have a multi_segments spliceOptions on which some bars are shifting, false if they are all not shifting.
    /// </summary>
    /// <param name="rebarToSplit">The rebar being splitted.</param>
    /// <param name="determineGeometrically">Used to determine whether the chain is shifting if we only have the new split bar, and not the info of the bars it splits to.</param>
    /// <param name="chain">(Optional, speeds up slightly the method): the chain to process.</param>
    /// <returns>True if we have a shifting spliceOptions on a bar of a chain, false otherwise</returns>
    private static bool isSpliceChainShifting(Rebar rebarToSplit, bool determineGeometrically, IList<ElementId> chain)
    {
      // Passing the chain saves rebuilding it.
      IList<ElementId> chainToProcess = (chain == null) ? generateChainOfSplices(rebarToSplit) : chain;

      for (int i = 0; i < chainToProcess.Count - 1; i++)
      {
        Rebar currRebar = rebarToSplit.Document.GetElement(chainToProcess[i]) as Rebar;
        if (currRebar != null)
        {
          ElementId nextBarId = chainToProcess[i + 1];
          // In geometric mode, a link counts as shifting when the next bar's start lies off the
          // current bar's plane. Otherwise it counts when a splice to the next bar has a
          // non-distribution-path shift option.
          if (determineGeometrically)
          {
            Rebar nextBar = rebarToSplit.Document.GetElement(nextBarId) as Rebar;
            if (nextBar != null)
            {
              XYZ currRebarStart = currRebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0)[0].GetEndPoint(0);
              XYZ nextRebarStart = nextBar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0)[0].GetEndPoint(0);
              Plane currPlane = Plane.CreateByNormalAndOrigin(currRebar.GetShapeDrivenAccessor().Normal, currRebarStart);
              currPlane.Project(nextRebarStart, out UV uv, out double distance);
              if (!MathComparisonUtils.IsAlmostZero(distance))
              {
                return true;
              }
            }
          }
          else
          {
            for (int j = 0; j < 2; j++)
            {
              RebarSplice info = currRebar.GetRebarSplice(j);
              if (info != null && RebarSpliceTypeUtils.GetShiftOption(rebarToSplit.Document, info.SpliceTypeId) != RebarSpliceShiftOption.ShiftFromDistributionPath && info.ConnectedRebarId == nextBarId)
              {
                return true;
              }
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Move an end of a rebar to be in the same plane as the end of the rebar at which it is constrained at.
    /// </summary>
    /// <param name="barToModify">rebar being touched</param>
    /// <param name="otherBar">Other rebar.</param>
    /// <param name="condition">The alternation/arrangement orientation. (BarPlaneMovesUp means barToModify moves up compared to otherBar)</param>
    /// <param name="modifyOtherBarOOPEConstraint">True if modifying otherBar's OOPE constraint. (only to be used for OOPE case)</param>
    public static void arrangeRebar(Rebar barToModify, Rebar otherBar, BarAlternatingCondition condition, bool modifyOtherBarOOPEConstraint = false)
    {
      // Each condition sets one up/down flag per handle kind. The Both conditions set both the
      // OOPE flag and the bar-plane flag.
      bool oopeMovesUp = (condition == BarAlternatingCondition.OOPEMovesUp || condition == BarAlternatingCondition.BothPlanesMoveUp);
      bool oopeMovesDown = (condition == BarAlternatingCondition.OOPEMovesDown || condition == BarAlternatingCondition.BothPlanesMoveDown);
      bool bpMovesUp = (condition == BarAlternatingCondition.BarPlaneMovesUp || condition == BarAlternatingCondition.BothPlanesMoveUp);
      bool bpMovesDown = (condition == BarAlternatingCondition.BarPlaneMovesDown || condition == BarAlternatingCondition.BothPlanesMoveDown);

      // Binds the plane or OOPE handle of barToModify to the matching extent of otherBar at zero
      // clear spacing. It then flips the side if the bar ended up on the wrong side.
      Action<bool> moveEnd = (bool outOfPlaneExtents) =>
      {
        // We move barToModify to be in the same plane as otherBar by using a constraint.
        RebarConstraintsManager barToModifyMan = barToModify.GetRebarConstraintsManager();

        RebarHandleType rebarHandleType = outOfPlaneExtents ? RebarHandleType.OutOfPlaneExtent : RebarHandleType.RebarPlane;
        RebarConstrainedHandle barToModifyRebarHandle = barToModifyMan.GetAllHandles().Where(h => h.GetHandleType() == rebarHandleType).FirstOrDefault();
        if (barToModifyRebarHandle == null)
          return;

        TargetRebarConstraintType targetRebarConstraintType = outOfPlaneExtents ? TargetRebarConstraintType.OutOfPlaneExtent : TargetRebarConstraintType.RebarPlane;
        RebarConstraint barToModifyConstraintOOPE = barToModifyMan.GetConstraintCandidatesForHandle(barToModifyRebarHandle, otherBar.Id).Where(c => c.IsToOtherRebar() && c.GetTargetRebarConstraintType() == targetRebarConstraintType).FirstOrDefault();
        if (barToModifyConstraintOOPE == null)
          return;

        barToModifyConstraintOOPE.SetToUseClearBarSpacing(true);
        barToModifyConstraintOOPE.SetDistanceToTargetRebar(0);
        barToModifyConstraintOOPE.SetToBindHandleWithTarget(true);
        barToModifyMan.SetPreferredConstraint(barToModifyConstraintOOPE);
        // Regenerate before reading geometry, so the side check sees the bound position.
        barToModify.Document.Regenerate();

        Line barToModifyDistributionPath = barToModify.GetShapeDrivenAccessor().GetDistributionPath();
        Line otherBarDistributionPath = otherBar.GetShapeDrivenAccessor().GetDistributionPath();

        XYZ userOOPEDirectionBarToModify = null;
        XYZ userOOPEDirectionOtherBar = null;

        // A single bar has no distribution path, so its normal, flipped to a positive X, Y or Z
        // component, stands in for the out-of-plane direction.
        if (barToModify.LayoutRule == RebarLayoutRule.Single)
        {
          // Determine the barToModifyUserOOPEDirection from the normal of the bar.
          XYZ barToModifyUserOOPEDirection = barToModify.GetShapeDrivenAccessor().Normal;
          double dotProduct = barToModifyUserOOPEDirection.DotProduct(XYZ.BasisZ);
          // For rebars normal to XY plane
          if (MathComparisonUtils.IsAlmostZero(dotProduct))
          {
            dotProduct = barToModifyUserOOPEDirection.DotProduct(XYZ.BasisY);
            // For rebars on the wall side
            if (MathComparisonUtils.IsAlmostZero(dotProduct))
            {
              dotProduct = barToModifyUserOOPEDirection.DotProduct(XYZ.BasisX);
            }
          }
          // In all cases, we must multiply by -1 if the dotProduct is negative, to have it facing out of the wall
          if (MathComparisonUtils.IsLessThan(dotProduct, 0.0))
          {
            barToModifyUserOOPEDirection = barToModifyUserOOPEDirection * -1;
          }

          userOOPEDirectionBarToModify = userOOPEDirectionOtherBar = barToModifyUserOOPEDirection;
        }
        else
        {
          // Both bars are distribution path-normal
          userOOPEDirectionBarToModify = barToModifyDistributionPath.Direction;
          userOOPEDirectionOtherBar = otherBarDistributionPath.Direction;
        }

        // Use the curves to compute the end positions, because the distribution path won't tell us if we are aligned with layers.
        // otherBarEndOfOOPE is the OOPE end pos in the direction of the normal/userOOPEDirection for the bar. We ignore the other end because
        // it is useless here.
        XYZ otherBarEndOfOOPE = otherBar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0)[0].GetEndPoint(0);
        if (outOfPlaneExtents)
        {
          // For an OOPE check the far extent is compared, found by stepping the array length along
          // the direction.
          otherBarEndOfOOPE += otherBar.GetShapeDrivenAccessor().ArrayLength * userOOPEDirectionOtherBar;
        }
        XYZ barToModifyEndOfOOPE = barToModify.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0)[0].GetEndPoint(0);
        if (outOfPlaneExtents)
        {
          barToModifyEndOfOOPE += barToModify.GetShapeDrivenAccessor().ArrayLength * barToModifyDistributionPath.Direction;
        }

        Plane barToModifyPlane = Plane.CreateByNormalAndOrigin(barToModify.GetShapeDrivenAccessor().Normal, barToModifyEndOfOOPE);

        barToModifyPlane.Project(otherBarEndOfOOPE, out UV uv, out double distance);
        // Move the bar only if you need to
        if (MathComparisonUtils.IsAlmostZero(distance))
          return;

        XYZ projectionPnt = barToModifyPlane.Origin + uv.U * barToModifyPlane.XVec + barToModifyPlane.YVec * uv.V;
        XYZ directionToMove = (projectionPnt - otherBarEndOfOOPE).Normalize();

        bool mustMoveInDirectionOversLayoutDirection = outOfPlaneExtents ? oopeMovesUp : bpMovesUp;
        bool mustMoveAgainstLayoutDirection = outOfPlaneExtents ? oopeMovesDown : bpMovesDown;

        // This clause is generic with the orientation of the user OOPE and the particular condition passed to the method
        if ((mustMoveInDirectionOversLayoutDirection && MathComparisonUtils.IsLessThan(directionToMove.DotProduct(userOOPEDirectionBarToModify), 0.0)) ||
            (mustMoveAgainstLayoutDirection && MathComparisonUtils.IsGreaterThan(directionToMove.DotProduct(userOOPEDirectionBarToModify), 0.0)))
        {
          barToModifyConstraintOOPE.FlipSideForClearBarSpacingZeroDistanceConstraint();
          barToModifyMan.SetPreferredConstraint(barToModifyConstraintOOPE);
          barToModify.Document.Regenerate();
        }
      };

      if ((oopeMovesUp || oopeMovesDown) && !modifyOtherBarOOPEConstraint)
      {
        moveEnd(true);
      }
      else if((oopeMovesUp || oopeMovesDown) && modifyOtherBarOOPEConstraint)
      {
        // We only modify if both rebars have OOPE constraints
        if (!barToModify.hasOOPE() || !otherBar.hasOOPE())
          return;
        // We move barToModify to be in the same plane as otherBar by moving the two ends.
        RebarConstraintsManager barToModifyMan = barToModify.GetRebarConstraintsManager();

        RebarConstrainedHandle barToModifyRebarHandle = barToModifyMan.GetAllHandles().Where(h => h.GetHandleType() == RebarHandleType.OutOfPlaneExtent).FirstOrDefault();

        RebarConstraintsManager otherBarMan = otherBar.GetRebarConstraintsManager();
        RebarConstrainedHandle otherBarRebarHandle = otherBarMan.GetAllHandles().Where(h => h.GetHandleType() == RebarHandleType.OutOfPlaneExtent).FirstOrDefault();
        // otherBar's OOPE is released first, so barToModify's handle can move one bar diameter
        // without being held back.
        otherBarMan.RemovePreferredConstraintFromHandle(otherBarRebarHandle);
        barToModify.Document.Regenerate();

        double valueToMove = oopeMovesUp ? barToModify.GetBendData().BarModelDiameter : -barToModify.GetBendData().BarModelDiameter;
        barToModifyRebarHandle.Move(valueToMove * barToModify.GetShapeDrivenAccessor().GetDistributionPath().Direction.Normalize());

        // otherBar's OOPE is then re-bound at zero clear spacing to the moved bar.
        RebarConstraint otherBarConstraintOOPE = otherBarMan.GetConstraintCandidatesForHandle(otherBarRebarHandle, barToModify.Id).Where(c => c.IsToOtherRebar() && c.GetTargetRebarConstraintType() == TargetRebarConstraintType.OutOfPlaneExtent).FirstOrDefault();
        if (otherBarConstraintOOPE != null)
        {
          otherBarConstraintOOPE.SetToUseClearBarSpacing(true);
          otherBarConstraintOOPE.SetDistanceToTargetRebar(0);
          otherBarConstraintOOPE.SetToBindHandleWithTarget(true);
          otherBarMan.SetPreferredConstraint(otherBarConstraintOOPE);
          otherBar.Document.Regenerate();
        }
      }

      if (bpMovesUp || bpMovesDown)
      {
        moveEnd(false);
      }
    }

    /// <summary>
    /// Transfers the constraints of the source bar to the split bars.
    /// </summary>
    /// <param name="originalToSplitInfo">BarAndSplice info of the original rebar and the two splitted rebars.</param>
    public static void transferConstraintsFromOriginalToSplit(BarAndSpliceInfo originalToSplitInfo)
    {
      Rebar origRebar = originalToSplitInfo.m_doc.GetElement(originalToSplitInfo.m_barId) as Rebar;
      getFirstAndSecondBarFromOriginalInfo(originalToSplitInfo, out Rebar firstBar, out int firstBarConnectedEnd, out Rebar secondBar, out int secondBarConnectedEnd);
      // 0 if the second bar takes the place of the start of the original bar, 1 if it takes the place of its end.
      int secondBarEnd = (secondBar.Id == originalToSplitInfo.m_barAtStart) ? 0 : 1;
      int firstBarFreeEnd = (firstBarConnectedEnd == 1) ? 0 : 1;
      int secondBarFreeEnd = 1 - secondBarConnectedEnd;
      int numEdgeSecondBar = (secondBarFreeEnd == 0) ? 0 : getNumSegments(secondBar) - 1;
      int numEdgeOrigBar = (secondBarEnd == 0) ? 0 : getNumSegments(origRebar) - 1;

      RebarConstraintsManager origBarMan = origRebar.GetRebarConstraintsManager();
      RebarConstraintsManager secondBarMan = secondBar.GetRebarConstraintsManager();

      IList<RebarConstrainedHandle> origHandles = origBarMan.GetAllConstrainedHandles();
      IList<RebarConstrainedHandle> secondBarHandles = secondBarMan.GetAllHandles();

      // In here, we try to copy all constraints that were to the original bar into the new bar.
      // The idea is to find constraints that targeted the original bar/hosts etc... and replace them with the new bar.
      foreach (RebarConstrainedHandle handle in origHandles)
      {
        RebarConstraint preferredConstraint = origBarMan.GetPreferredConstraintOnHandle(handle);
        if (preferredConstraint == null)
          continue;

        RebarHandleType originalHandleType = handle.GetHandleType();

        RebarConstrainedHandle newBarHandle = null;
        // Only need to look at these ones.
        // Edge case, at the end of the bar connected to the new bar.
        if (originalHandleType == RebarHandleType.Edge)
        {
          // Only the edge at the inherited end is carried over.
          if (handle.GetEdgeNumber() != numEdgeOrigBar)
            continue;

          newBarHandle = secondBarHandles.Where(h => h.GetHandleType() == originalHandleType && h.GetEdgeNumber() == numEdgeSecondBar).FirstOrDefault();
        }
        // Start and end handles are copied only from the original end the second bar now occupies.
        if (originalHandleType == RebarHandleType.StartOfBar && secondBarEnd != 0)
          continue;
        if (originalHandleType == RebarHandleType.EndOfBar && secondBarEnd != 1)
          continue;
        if (originalHandleType == RebarHandleType.StartOfBar || originalHandleType == RebarHandleType.EndOfBar)
        {
          RebarHandleType secondBarFreeHandleType = (secondBarFreeEnd == 0) ? RebarHandleType.StartOfBar : RebarHandleType.EndOfBar;
          newBarHandle = secondBarHandles.Where(h => h.GetHandleType() == secondBarFreeHandleType).FirstOrDefault();
        }
        if (originalHandleType == RebarHandleType.RebarPlane || originalHandleType == RebarHandleType.OutOfPlaneExtent)
        {
          newBarHandle = secondBarHandles.Where(h => h.GetHandleType() == originalHandleType).FirstOrDefault();
        }

        if (newBarHandle != null)
        {
          // Filter the candidates to make sure that the target constraint type is the same.
          RebarConstraint currentConstraint = origBarMan.GetCurrentConstraintOnHandle(handle);
          // Surface constraints are skipped here, since they are matched by target element.
          if (currentConstraint != null && !currentConstraint.IsToSurface() && currentConstraint.GetTargetElement() != null)
          {
            IList<RebarConstraint> candidates = secondBarMan.GetConstraintCandidatesForHandle(newBarHandle, currentConstraint.GetTargetElement().Id);
            RebarConstraint bestCandidate = ReinforcementUtilities.ReinfUtilitiesWrapper.FindMatchingTargetConstraint(currentConstraint, candidates);
            if (bestCandidate != null)
            {
              secondBarMan.SetPreferredConstraint(bestCandidate);
            }
          }
        }
      }

      // The original's other end is carried over to the first bar's free end, surfaces included.
      int origBarFreeEnd = 1 - secondBarEnd;
      RebarHandleType firstBarProperHandleType = (firstBarFreeEnd == 0) ? RebarHandleType.StartOfBar : RebarHandleType.EndOfBar;
      RebarHandleType origBarHandleType = (origBarFreeEnd == 0) ? RebarHandleType.StartOfBar : RebarHandleType.EndOfBar;

      // Now that the constraints are all fixed, we must take care of the property constraint of the handle at the free end of the split bars, otherwise it won't move properly.
      // Find both ends of the two bars
      RebarConstraintsManager firstBarMan = firstBar.GetRebarConstraintsManager();
      RebarConstrainedHandle firstBarHandle = firstBarMan.GetAllHandles().Where(h => h.GetHandleType() == firstBarProperHandleType).FirstOrDefault();
      RebarConstrainedHandle origBarHandle = origBarMan.GetAllConstrainedHandles().Where(h => h.GetHandleType() == origBarHandleType).FirstOrDefault();

      // Copy the orig bar end's constraint to the new bar free end's constraint
      RebarConstraint origBarEndConstraint = origBarMan.GetCurrentConstraintOnHandle(origBarHandle);
      if (origBarEndConstraint != null)
      {
        if (origBarEndConstraint.IsToSurface())
        {
          RebarConstraint replacement = RebarConstraint.CreateConstraintToSurface(firstBarHandle, origBarEndConstraint.GetSurfaceForConstraintToSurface());
          firstBarMan.SetPreferredConstraint(replacement);
        }
        else
        {
          IList<RebarConstraint> candidates = firstBarMan.GetConstraintCandidatesForHandle(firstBarHandle, origBarEndConstraint.GetTargetElement().Id);
          RebarConstraint bestCandidate = ReinforcementUtilities.ReinfUtilitiesWrapper.FindMatchingTargetConstraint(origBarEndConstraint, candidates);
          if (bestCandidate != null)
          {
            firstBarMan.SetPreferredConstraint(bestCandidate);
          }
        }
      }
      origRebar.Document.Regenerate();
    }

    private static void getFirstAndSecondBarFromOriginalInfo(BarAndSpliceInfo originalToSplitInfo, 
                                                        out Rebar firstRebar, out int firstBarConnectedEnd,
                                                        out Rebar secondRebar, out int secondBarConnectedEnd)
    {
      Rebar originalRebar = originalToSplitInfo.m_doc.GetElement(originalToSplitInfo.m_barId) as Rebar;

      // This is a bit weird since we don't anymore know which of the new split bars is supposed to be the first and the second.
      // This would wrecklessly break all chains, so instead we check the old chain, and change the values of which is the first and which is the second, if considered useful.
      IList<ElementId> chain = generateChainOfSplices(originalRebar);

      // Not actually splicing. We've already ordered everything for that case
      if (chain.Count == 1)
      {
        firstRebar = originalToSplitInfo.m_doc.GetElement(originalToSplitInfo.m_barAtStart) as Rebar;
        firstBarConnectedEnd = 1 - originalToSplitInfo.m_barEndAtStart;
        secondRebar = originalToSplitInfo.m_doc.GetElement(originalToSplitInfo.m_barAtEnd) as Rebar;
        secondBarConnectedEnd = 1 - originalToSplitInfo.m_barEndAtEnd;
        return;
      }
      // Get first and second bar. We do it based on wether the split rebar is a FreeEnd or BarEnd spliceOptions on the start or the end.
      bool bIsMiddleEnd = false;
      int currIndex = chain.IndexOf(originalRebar.Id);
      // The halves are swapped when the original joins its chain neighbour through its start, so
      // the bar that continues the chain comes second.
      if (currIndex > 0)
      {
        SplitEndConnection previousConnection = getSplitEndConnection(originalToSplitInfo.m_doc.GetElement(chain[currIndex - 1]) as Rebar, originalRebar);
        if (previousConnection == SplitEndConnection.StartEnd || previousConnection == SplitEndConnection.EndEnd)
        {
          bIsMiddleEnd = true;
        }
      }
      else
      {
        SplitEndConnection currConnection = getSplitEndConnection(originalRebar, originalToSplitInfo.m_doc.GetElement(chain[currIndex + 1]) as Rebar);
        if (currConnection == SplitEndConnection.StartEnd || currConnection == SplitEndConnection.StartStart)
        {
          bIsMiddleEnd = true;
        }
      }

      if (bIsMiddleEnd)
      {
        firstRebar = originalToSplitInfo.m_doc.GetElement(originalToSplitInfo.m_barAtEnd) as Rebar;
        firstBarConnectedEnd = 1 - originalToSplitInfo.m_barEndAtEnd;
        secondRebar = originalToSplitInfo.m_doc.GetElement(originalToSplitInfo.m_barAtStart) as Rebar;
        secondBarConnectedEnd = 1 - originalToSplitInfo.m_barEndAtStart;
      }
      else
      {
        firstRebar = originalToSplitInfo.m_doc.GetElement(originalToSplitInfo.m_barAtStart) as Rebar;
        firstBarConnectedEnd = 1 - originalToSplitInfo.m_barEndAtStart;
        secondRebar = originalToSplitInfo.m_doc.GetElement(originalToSplitInfo.m_barAtEnd) as Rebar;
        secondBarConnectedEnd = 1 - originalToSplitInfo.m_barEndAtEnd;
      }
    }

    /// <summary>
    /// Get the number of segments of a rebar.
    /// </summary>
    /// <param name="rebar">The rebar we must look at.</param>
    /// <returns>0 if something goes wrong or it is not rebarShapeDriven, otherwise the number of segments.</returns>
    public static int getNumSegments(Rebar rebar)
    {
      RebarShape shape = rebar.Document.GetElement(rebar.GetShapeId()) as RebarShape;
      if (shape == null)
        return 0;

      RebarShapeDefinition definition = shape.GetRebarShapeDefinition();
      if (definition == null)
        return 0;

      // A shape not defined by segments counts as one segment.
      int numCurves = 1;
      if (definition is RebarShapeDefinitionBySegments)
        numCurves = (definition as RebarShapeDefinitionBySegments).NumberOfSegments;

      return numCurves;
    }

    /// <summary>
    /// Generates the chain of splices from the rebar 
    /// </summary>
    /// <param name="rebar">Rebar.</param>
    /// <returns> An ordered list of the rebars</returns>
    internal static IList<ElementId> generateChainOfSplices(Rebar rebar)
    {
      IList<ElementId> tempChain = RebarSpliceUtils.GetSpliceChain(rebar);
      // The order returned by GetSpliceChain is reversed. Every index-based walk in this file
      // assumes this reversed order.
      return tempChain.Reverse().ToList();
    }

    /// <summary>
    /// Unify the two rebars into one.
    /// </summary>
    /// <param name="doc">The document.</param>
    /// <param name="startRebar">The first rebar (ordered).</param>
    /// <param name="endRebar">The second rebar (ordered).</param>
    /// <returns>The Id of the new rebar</returns> 
    internal static ElementId UnifyRebars(Document doc, ElementId startRebar, ElementId endRebar)
    {
      Rebar firstBar = doc.GetElement(startRebar) as Rebar;
      Rebar secondBar = doc.GetElement(endRebar) as Rebar;
      if (firstBar == null || secondBar == null)
        return ElementId.InvalidElementId;
      // Make sure the rebars are in the right order
      IList<ElementId> chain = generateChainOfSplices(firstBar);
      // The two bars are swapped when the end bar comes immediately before the start bar in the
      // chain.
      if (chain.Contains(endRebar) && chain.IndexOf(endRebar) == chain.IndexOf(startRebar) - 1)
      {
        firstBar = doc.GetElement(endRebar) as Rebar;
        secondBar = doc.GetElement(startRebar) as Rebar;
      }
      ElementId mainRebarId;

      using (SubTransaction subTrans = new SubTransaction(doc))
      {
        subTrans.Start();
        RebarBarType firstType = doc.GetElement(firstBar.GetTypeId()) as RebarBarType;
        RebarBarType secondType = doc.GetElement(secondBar.GetTypeId()) as RebarBarType;
        if (firstType == null || secondType == null)
        {
          subTrans.RollBack();
          return ElementId.InvalidElementId;
        }

        // Select big bar
        ElementId bigBar = firstType.Id;
        if (MathComparisonUtils.IsLessThan(firstType.BarModelDiameter, secondType.BarModelDiameter))
        {
          bigBar = secondType.Id;
          firstBar.ChangeTypeId(bigBar);
        }
        else
        {
          secondBar.ChangeTypeId(bigBar);
        }

        doc.Regenerate();

        bool firstBarSpliceMoving = false;
        bool secondBarSpliceMoving = false;
        // This is recorded before the merge, because the chain checked here no longer exists
        // afterwards.
        if (isOnlySpliceShiftingInChain(firstBar, secondBar))
        {
          firstBarSpliceMoving = true;
          for (int j = 0; j < 2; j++)
          {
            RebarSplice info = firstBar.GetRebarSplice(j);
            if (info != null && info.ConnectedRebarId == secondBar.Id)
            {
              secondBarSpliceMoving = ReinforcementUtilities.ReinfUtilitiesWrapper.IsSpliceDirectionParallelToDistributionPath(info);
              break;
            }
          }
        }

        int firstBarEnd, secondBarEnd;
        getBarEndsForUnify(firstBar, secondBar, out firstBarEnd, out secondBarEnd);
        // store All the info from the old rebars.
        // For rebar spliceOptions:
        RebarSpliceOptions tempSpliceInfo = new RebarSpliceOptions(doc, firstBar.GetRebarSplice(1 - firstBarEnd).SpliceTypeId, firstBar.GetRebarSplice(1 - firstBarEnd).SplicePosition);
        RebarShape firstBarShape = doc.GetElement(firstBar.GetShapeId()) as RebarShape;
        RebarShape secondBarShape = doc.GetElement(secondBar.GetShapeId()) as RebarShape;
        // Temp check
        if (firstBarShape == null || secondBarShape == null)
          return ElementId.InvalidElementId;

        IList<Curve> curvesOnPrimary = unifyCurves(firstBar, secondBar, firstBarEnd, secondBarEnd);

        // Temp verifications done
        Rebar mainBar = null;
        // The first bar is copied, so the merged bar inherits its parameters and host. Only the
        // first Rebar in the copy is used.
        List<ElementId> ids = ElementTransformUtils.CopyElement(doc, firstBar.Id, XYZ.Zero).ToList();
        // The copy might create more than one element.
        foreach (ElementId newId in ids)
        {
          mainBar = doc.GetElement(newId) as Rebar;
          // Only need to construct the first rebar
          if (mainBar != null)
            break;
        }
        if (mainBar == null)
        {
          subTrans.RollBack();
          return ElementId.InvalidElementId;
        }

        // Moved-bar transforms are cleared here and re-applied from the first bar later.
        resetMovedBars(mainBar);
        mainBar.EnableCrankLengthOverride(false);

        // Setup its geometry
        BarTerminationsData newTerminationData = new BarTerminationsData(doc);
        newTerminationData.HookTypeIdAtStart = firstBar.GetHookTypeId(firstBarEnd);
        newTerminationData.HookTypeIdAtEnd = secondBar.GetHookTypeId(secondBarEnd);
        newTerminationData.EndTreatmentTypeIdAtStart = firstBar.GetEndTreatmentTypeId(firstBarEnd);
        newTerminationData.EndTreatmentTypeIdAtEnd = secondBar.GetEndTreatmentTypeId(secondBarEnd);
        newTerminationData.CrankTypeIdAtStart = firstBar.GetCrankTypeId(firstBarEnd);
        newTerminationData.CrankTypeIdAtEnd = secondBar.GetCrankTypeId(secondBarEnd);
        // Get TerminationOrientationAtStart of appropriate shape for new rebar start
        newTerminationData.TerminationOrientationAtStart = (firstBarEnd == 0) ? firstBarShape.GetTerminationsData().TerminationOrientationAtStart : firstBarShape.GetTerminationsData().TerminationOrientationAtEnd;
        // Get TerminationOrientationAtEnd of appropriate shape for new rebar end
        newTerminationData.TerminationOrientationAtEnd = (secondBarEnd == 0) ? secondBarShape.GetTerminationsData().TerminationOrientationAtStart : secondBarShape.GetTerminationsData().TerminationOrientationAtEnd;
        newTerminationData.TerminationRotationAngleAtStart = firstBar.GetTerminationRotationAngle(firstBarEnd);
        newTerminationData.TerminationRotationAngleAtEnd = secondBar.GetTerminationRotationAngle(secondBarEnd);
        mainBar.GetShapeDrivenAccessor().SetRebarShapeFromCurves(firstBarShape.RebarStyle, firstBarShape.StirrupTieAttachment, curvesOnPrimary, firstBar.GetShapeDrivenAccessor().Normal, newTerminationData, null);
        // Bend radius overrides are at the layout level, so we don't try to copy them.
        mainBar.GetShapeDrivenAccessor().UseRebarConstraintsToProduceVaryingBars =
          firstBar.GetShapeDrivenAccessor().UseRebarConstraintsToProduceVaryingBars ||
          secondBar.GetShapeDrivenAccessor().UseRebarConstraintsToProduceVaryingBars;

        RebarConstraintsManager mainBarConstraintsMan = mainBar.GetRebarConstraintsManager();
        IList<RebarConstrainedHandle> constrainedHandles = mainBarConstraintsMan.GetAllHandles();
        // We need this to make sure the bar end geometry matches the secondBar end geometry.
        mainBar.GetRebarConstraintsManager().SetPreferredConstraintsToSurfaceForHandles(constrainedHandles);
        doc.Regenerate();
        // We get the id
        ElementId mainBarId = mainBar.Id;

        // The merged bar is checked against the two old bars as if they were halves split from it,
        // which tells which old bar sits at each end.
        BarAndSpliceInfo? unifiedToChainInfo = computeBarAndSpliceInfo(mainBar, tempSpliceInfo.SpliceTypeId, firstBar, secondBar);
        if (!unifiedToChainInfo.HasValue || !unifiedToChainInfo.HasValue || !unifiedToChainInfo.Value.ValidateValues())
        {
          subTrans.RollBack();
          return ElementId.InvalidElementId;
        }

        // We stop making sure the bar end geometry matches the secondBar end geometry.
        foreach (RebarConstrainedHandle handle in constrainedHandles)
        {
          mainBarConstraintsMan.RemovePreferredConstraintFromHandle(handle);
        }

        Rebar firstBarUnifiedInChain = unifiedToChainInfo.Value.m_barAtStart == firstBar.Id ? firstBar : secondBar;
        Rebar secondBarUnifiedInChain = unifiedToChainInfo.Value.m_barAtEnd == firstBar.Id ? firstBar : secondBar;
        // Copy bar end orientation.
        mainBar.SetTerminationOrientation(0, firstBarUnifiedInChain.GetTerminationOrientation(unifiedToChainInfo.Value.m_barEndAtStart));
        mainBar.SetTerminationRotationAngle(0, firstBarUnifiedInChain.GetTerminationRotationAngle(unifiedToChainInfo.Value.m_barEndAtStart));
        mainBar.SetTerminationOrientation(1, secondBarUnifiedInChain.GetTerminationOrientation(unifiedToChainInfo.Value.m_barEndAtEnd));
        mainBar.SetTerminationRotationAngle(1, secondBarUnifiedInChain.GetTerminationRotationAngle(unifiedToChainInfo.Value.m_barEndAtEnd));

        // Stagger, termination and crank overrides are copied per end, each from the old bar that
        // sat at that end.
        mainBar.SetStaggerOffset(firstBarUnifiedInChain.GetStaggerOffset(unifiedToChainInfo.Value.m_barEndAtStart), 0);
        mainBar.SetStaggerOffset(secondBarUnifiedInChain.GetStaggerOffset(unifiedToChainInfo.Value.m_barEndAtEnd), 1);
        doc.Regenerate();

        // Modify crank parameters if necessary, because they cannot be entered in the constructor
        if (firstBarUnifiedInChain.IsCrankLengthOverrideEnabled())
        {
          mainBar.EnableCrankLengthOverride(true);
          if (firstBarUnifiedInChain.GetCrankTypeId(unifiedToChainInfo.Value.m_barEndAtStart) != ElementId.InvalidElementId)
          {
            mainBar.SetCrankRatioOverride(0, firstBarUnifiedInChain.GetCrankRatio(unifiedToChainInfo.Value.m_barEndAtStart));
            mainBar.SetCrankOffsetLengthOverride(0, firstBarUnifiedInChain.GetCrankOffsetLength(unifiedToChainInfo.Value.m_barEndAtStart));
            mainBar.SetCrankLengthOverride(0, firstBarUnifiedInChain.GetCrankLength(unifiedToChainInfo.Value.m_barEndAtStart));
          }
        }
        if (secondBarUnifiedInChain.IsCrankLengthOverrideEnabled())
        {
          mainBar.EnableCrankLengthOverride(true);
          if (secondBarUnifiedInChain.GetCrankTypeId(unifiedToChainInfo.Value.m_barEndAtEnd) != ElementId.InvalidElementId)
          {
            mainBar.SetCrankRatioOverride(1, secondBarUnifiedInChain.GetCrankRatio(unifiedToChainInfo.Value.m_barEndAtEnd));
            mainBar.SetCrankOffsetLengthOverride(1, secondBarUnifiedInChain.GetCrankOffsetLength(unifiedToChainInfo.Value.m_barEndAtEnd));
            mainBar.SetCrankLengthOverride(1, secondBarUnifiedInChain.GetCrankLength(unifiedToChainInfo.Value.m_barEndAtEnd));
          }
        }
        doc.Regenerate();

        // Copy moved bars transforms.
        transferMovedBars(firstBar, mainBar);
        // Copy constraints to this new bar first.
        transferConstraintsToUnifiedRebar(unifiedToChainInfo.Value);
        // Fix splicing to the bar
        connectUnifiedBarToChain(unifiedToChainInfo.Value);
        // Fix rotation angle caused by hooks
        correctRotationAngle(doc, unifiedToChainInfo.Value.m_barAtStart, unifiedToChainInfo.Value.m_barEndAtStart, mainBarId, 0);
        correctRotationAngle(doc, unifiedToChainInfo.Value.m_barAtEnd, unifiedToChainInfo.Value.m_barEndAtEnd, mainBarId, 1);

        doc.Regenerate();

        // Correct BarEndOffset
        correctBarEndOffset(mainBar);

        // When this was the chain's only shifted splice, the merged bar is moved one bar diameter
        // along the layout axis. It moves down on the bar plane when parallel, otherwise on the
        // OOPE.
        if (firstBarSpliceMoving)
        {
          for (int j = 0; j < 2; j++)
          {
            RebarSplice info = mainBar.GetRebarSplice(j);
            if (info != null)
            {
              secondBarSpliceMoving = ReinforcementUtilities.ReinfUtilitiesWrapper.IsSpliceDirectionParallelToDistributionPath(info);
            }
          }
          bool shouldMoveBPDown = secondBarSpliceMoving;
          RebarConstrainedHandle adjustableHandle = mainBar.GetRebarConstraintsManager().GetAllHandles()
            .Where(h => h.GetHandleType() == (shouldMoveBPDown ? RebarHandleType.RebarPlane : RebarHandleType.OutOfPlaneExtent)).FirstOrDefault();
          if (adjustableHandle != null)
          {
            XYZ directionToMove = (mainBar.LayoutRule == RebarLayoutRule.Single) ? mainBar.GetShapeDrivenAccessor().Normal : mainBar.GetShapeDrivenAccessor().GetDistributionPath().Direction.Normalize();
            if (shouldMoveBPDown)
            {
              directionToMove *= -1;
            }

            RebarBarType barType = doc.GetElement(mainBar.GetTypeId()) as RebarBarType;
            adjustableHandle.Move(directionToMove * barType.BarModelDiameter);
            doc.Regenerate();
          }
        }

        // Transfer annotations to the main rebar
        RebarSpliceUtils.TransferAnnotationsBetweenRebars(doc, new List<ElementId> { startRebar, endRebar }, new List<ElementId> { mainBarId }, false, true);

        doc.Delete(startRebar);
        doc.Delete(endRebar);

        subTrans.Commit();

        mainRebarId = mainBarId;
      }

      return mainRebarId;
    }

    /// <summary>
    /// True only when the link between the two bars is the single non-distribution-path-shift link
    /// in the whole chain.
    /// </summary>
    private static bool isOnlySpliceShiftingInChain(Rebar startBar, Rebar endBar)
    {
      bool oneShift = false;
      for (int i = 0; i < 2; i++)
      {
        RebarSplice info = startBar.GetRebarSplice(i);
        if (info != null && info.ConnectedRebarId == endBar.Id && RebarSpliceTypeUtils.GetShiftOption(startBar.Document, info.SpliceTypeId) != RebarSpliceShiftOption.ShiftFromDistributionPath)
        {
          oneShift = true;
          break;
        }
      }

      if (!oneShift)
        return false;

      int shiftedOccurences = 0;
      IList<ElementId> chain = generateChainOfSplices(startBar);
      for (int i = 0; i < chain.Count - 1; i++)
      {
        Rebar currRebar = startBar.Document.GetElement(chain[i]) as Rebar;
        if (currRebar != null)
        {
          for (int j = 0; j < 2; j++)
          {
            RebarSplice info = currRebar.GetRebarSplice(j);
            if (info != null && info.ConnectedRebarId == chain[i + 1] && RebarSpliceTypeUtils.GetShiftOption(startBar.Document, info.SpliceTypeId) != RebarSpliceShiftOption.ShiftFromDistributionPath)
            {
              shiftedOccurences++;
            }
          }
          if (shiftedOccurences > 1)
            return false;
        }
      }

      return shiftedOccurences == 1;
    }

    private static void connectUnifiedBarToChain(BarAndSpliceInfo unifiedBarsToNewBarInfo)
    {
      Rebar startBar = unifiedBarsToNewBarInfo.m_doc.GetElement(unifiedBarsToNewBarInfo.m_barAtStart) as Rebar;
      Rebar endBar = unifiedBarsToNewBarInfo.m_doc.GetElement(unifiedBarsToNewBarInfo.m_barAtEnd) as Rebar;
      Rebar newBar = unifiedBarsToNewBarInfo.m_doc.GetElement(unifiedBarsToNewBarInfo.m_barId) as Rebar;
      IList<ElementId> chain = generateChainOfSplices(startBar);
      // With two bars or fewer, the chain was just the pair being merged.
      if (chain.Count <= 2)
        return;

      Document doc = unifiedBarsToNewBarInfo.m_doc;
      int indexStart = chain.IndexOf(startBar.Id);
      int indexEnd = chain.IndexOf(endBar.Id);
      int firstIndex = Math.Min(indexStart, indexEnd);
      // This is the chain entry two places after the first merged bar, or invalid when none
      // follows.
      ElementId aftertheUnify = (firstIndex + 2 < chain.Count) ? chain[firstIndex + 2] : ElementId.InvalidElementId;
      bool barAlternation = false;

      // Now do the first part
      Rebar shifterBar = doc.GetElement(chain[firstIndex]) as Rebar;
      Rebar constrainerBar = doc.GetElement(chain[firstIndex + 1]) as Rebar;
      bool doesShifterShift = false;
      for (int i = 0; i < 2; i++)
      {
        RebarSplice shifterInfo = shifterBar.GetRebarSplice(i);
        if (shifterInfo != null && shifterInfo.ConnectedRebarId == constrainerBar.Id && RebarSpliceTypeUtils.GetShiftOption(shifterBar.Document, shifterInfo.SpliceTypeId) == RebarSpliceShiftOption.ShiftFromDistributionPath)
        {
          doesShifterShift = true;
          break;
        }
      }

      // Without a distribution-path shift at the merge link, earlier links are re-arranged, and
      // the merged bar is aligned with its next neighbour.
      if (!doesShifterShift && aftertheUnify != ElementId.InvalidElementId)
      {
        for (int i = 0; i < firstIndex; i++)
        {
          Rebar currBar = doc.GetElement(chain[i]) as Rebar;
          Rebar currNextBar = doc.GetElement(chain[i + 1]) as Rebar;
          if (currBar != null && currNextBar != null)
          {
            RebarSplice neededInfo = null;
            RebarSplice testInfo0 = currBar.GetRebarSplice(0);
            RebarSplice testInfo1 = currBar.GetRebarSplice(1);
            if (testInfo0 != null && testInfo0.ConnectedRebarId == currNextBar.Id)
            {
              neededInfo = testInfo0;
            }
            else if (testInfo1 != null && testInfo1.ConnectedRebarId == currNextBar.Id)
            {
              neededInfo = testInfo1;
            }

            if (neededInfo != null)
            {
              bool parallel = !ReinforcementUtilities.ReinfUtilitiesWrapper.IsSpliceDirectionParallelToDistributionPath(neededInfo);
              if (RebarSpliceTypeUtils.GetShiftOption(doc, neededInfo.SpliceTypeId) != RebarSpliceShiftOption.ShiftFromDistributionPath)
              {
                arrangeRebar(currBar, currNextBar, parallel ? BarAlternatingCondition.BarPlaneMovesDown : BarAlternatingCondition.OOPEMovesDown);
              }
              ReinforcementUtilities.ReinfUtilitiesWrapper.SetSpliceInfo(currBar, currNextBar.Id, neededInfo.SourceRebarEnd, parallel, neededInfo.SpliceTypeId, neededInfo.SplicePosition);
              if (i + 1 != firstIndex)
                ReinforcementUtilities.ReinfUtilitiesWrapper.SetSpliceInfo(currNextBar, currBar.Id, neededInfo.ConnectedRebarEnd, !parallel, neededInfo.SpliceTypeId, neededInfo.SplicePosition);
            }
          }
        }

        // We also need to fix the shiftertoNextInfo which might have gone wrong because the two bars we are shifting might not be on the same plane.
        Rebar toNext = doc.GetElement(aftertheUnify) as Rebar;
        for (int i = 0; i < 2; i++)
        {
          RebarSplice toNextInfo = constrainerBar.GetRebarSplice(i);
          if (toNextInfo != null && toNextInfo.ConnectedRebarId == aftertheUnify)
          {
            barAlternation = ReinforcementUtilities.ReinfUtilitiesWrapper.IsSpliceDirectionParallelToDistributionPath(toNextInfo);
            if (RebarSpliceTypeUtils.GetShiftOption(doc, toNextInfo.SpliceTypeId) == RebarSpliceShiftOption.ShiftFromDistributionPath)
              break;

            arrangeRebar(newBar, toNext, barAlternation ? BarAlternatingCondition.BarPlaneMovesDown : BarAlternatingCondition.OOPEMovesDown);
            break;
          }
        }
      }
      else
      {
        // When the end-0 splice is missing, the end-1 splice is used.
        barAlternation = shifterBar.GetRebarSplice(0) != null ? ReinforcementUtilities.ReinfUtilitiesWrapper.IsSpliceDirectionParallelToDistributionPath(shifterBar.GetRebarSplice(0)) : ReinforcementUtilities.ReinfUtilitiesWrapper.IsSpliceDirectionParallelToDistributionPath(shifterBar.GetRebarSplice(1));
      }

      // We fix the spliceOptions of both bars.
      fixSplicingToNeighbor(startBar, unifiedBarsToNewBarInfo.m_barEndAtStart, newBar, 0, barAlternation);
      fixSplicingToNeighbor(endBar, unifiedBarsToNewBarInfo.m_barEndAtEnd, newBar, 1, barAlternation);
      shifterBar.Document.Regenerate();
    }

    /// <summary>
    /// This method tries to re-create the constraints of the firstBar and secondBar in the new rebar.
    /// Called at the end of the unify command.
    /// </summary>
    /// <param name="unifiedBarsToNewBarInfo">BarAndSpliceInfo struct containing the barAtStart, and BarEndAtStart...</param>
    private static void transferConstraintsToUnifiedRebar(BarAndSpliceInfo unifiedBarsToNewBarInfo)
    {
      Rebar startBar = unifiedBarsToNewBarInfo.m_doc.GetElement(unifiedBarsToNewBarInfo.m_barAtStart) as Rebar;
      Rebar endBar = unifiedBarsToNewBarInfo.m_doc.GetElement(unifiedBarsToNewBarInfo.m_barAtEnd) as Rebar;
      Rebar newBar = unifiedBarsToNewBarInfo.m_doc.GetElement(unifiedBarsToNewBarInfo.m_barId) as Rebar;
      IList<ElementId> chain = generateChainOfSplices(startBar);
      if (chain.Count < 2)
        return;

      // We know for certain startBar and endBar are actually consecutive, so we need to replicate the constraints of the one that comes first.
      int indexStart = chain.IndexOf(startBar.Id);
      int indexEnd = chain.IndexOf(endBar.Id);
      int firstIndex = Math.Min(indexStart, indexEnd);
      // The bar after the earlier index supplies the side constraints to replicate.
      Rebar firstBar = unifiedBarsToNewBarInfo.m_doc.GetElement(chain[firstIndex + 1]) as Rebar;

      int firstBarFreeEnd = (unifiedBarsToNewBarInfo.m_barAtStart == firstBar.Id) ? unifiedBarsToNewBarInfo.m_barEndAtStart : unifiedBarsToNewBarInfo.m_barEndAtEnd;
      bool firstBarIsAtStart = (unifiedBarsToNewBarInfo.m_barAtStart == firstBar.Id);
      int numEdgeFirstBar = (firstBarFreeEnd == 0) ? 0 : getNumSegments(firstBar) - 1;
      int numEdgeNewBar = (firstBarIsAtStart) ? 0 : getNumSegments(newBar) - 1;

      RebarConstraintsManager firstBarMan = firstBar.GetRebarConstraintsManager();
      RebarConstraintsManager newBarMan = newBar.GetRebarConstraintsManager();

      IList<RebarConstrainedHandle> firstBarHandles = firstBarMan.GetAllConstrainedHandles();
      IList<RebarConstrainedHandle> newBarHandles = newBarMan.GetAllHandles();

      RebarHandleType firstBarFreeHandleType = (firstBarFreeEnd == 0) ? RebarHandleType.StartOfBar : RebarHandleType.EndOfBar;
      foreach (RebarConstrainedHandle handle in firstBarHandles)
      {
        RebarConstraint constraintOnFirstBar = firstBarMan.GetPreferredConstraintOnHandle(handle);
        if (constraintOnFirstBar == null)
          continue;

        // We only handle the relevant cases for the handles we can consider.
        if (handle.IsEdgeHandle() && handle.GetEdgeNumber() != numEdgeFirstBar)
          continue;

        if (handle.GetHandleType() != RebarHandleType.RebarPlane && handle.GetHandleType() != RebarHandleType.Edge && handle.GetHandleType() != RebarHandleType.OutOfPlaneExtent &&
            handle.GetHandleType() != firstBarFreeHandleType)
          continue;
        RebarConstraint constraintOnHandle = firstBarMan.GetCurrentConstraintOnHandle(handle);
        if (constraintOnHandle == null)
          continue;

        // We only need to target rebars.
        if (!constraintOnHandle.IsToOtherRebar())
          continue;
        RebarConstrainedHandle bestHandle = null;
        if (!handle.IsEdgeHandle())
        {
          RebarHandleType newBarHndleType = handle.GetHandleType();
          if (handle.GetHandleType() == RebarHandleType.StartOfBar || handle.GetHandleType() == RebarHandleType.EndOfBar)
          {
            newBarHndleType = firstBarIsAtStart ? RebarHandleType.StartOfBar : RebarHandleType.EndOfBar;
          }

          bestHandle = newBarHandles.Where(h => h.GetHandleType() == newBarHndleType).FirstOrDefault();
        }
        else
        {
          bestHandle = newBarHandles.Where(h => h.GetHandleType() == RebarHandleType.Edge && h.GetEdgeNumber() == numEdgeNewBar).FirstOrDefault();
        }

        if (bestHandle != null)
        {
          // Filter the candidates to make sure that the target constraint type is the same.
          IList<RebarConstraint> candidates = newBarMan.GetConstraintCandidatesForHandle(bestHandle, constraintOnHandle.GetTargetElement().Id);
          RebarConstraint bestCandidate = ReinforcementUtilities.ReinfUtilitiesWrapper.FindMatchingTargetConstraint(constraintOnHandle, candidates);
          if (bestCandidate != null)
          {
            newBarMan.SetPreferredConstraint(bestCandidate);
          }
        }
      }

      // End, need to also handle lap position constraints
      // Find the handleTypes at the end we are fixing
      Rebar shifterBar = unifiedBarsToNewBarInfo.m_doc.GetElement(chain[firstIndex]) as Rebar;
      // The earlier bar's constraint is copied onto the merged bar's matching free end.
      int shiftEnd = (unifiedBarsToNewBarInfo.m_barAtStart == shifterBar.Id) ? unifiedBarsToNewBarInfo.m_barEndAtStart : unifiedBarsToNewBarInfo.m_barEndAtEnd;
      int shifterbarFreeEnd = (unifiedBarsToNewBarInfo.m_barAtStart == shifterBar.Id) ? 0 : 1;
      RebarHandleType shiftedBarHandleType = (shifterbarFreeEnd == 0) ? RebarHandleType.StartOfBar : RebarHandleType.EndOfBar;
      RebarHandleType shifterBarHandleType = (shiftEnd == 0) ? RebarHandleType.StartOfBar : RebarHandleType.EndOfBar;
      RebarConstraintsManager manager = shifterBar.GetRebarConstraintsManager();
      RebarConstrainedHandle shifterSplitHandle = manager.GetAllHandles().Where(h => h.GetHandleType() == shifterBarHandleType).FirstOrDefault();
      RebarConstrainedHandle newBarHandle = newBarHandles.Where(h => h.GetHandleType() == shiftedBarHandleType).FirstOrDefault();

      // Copy the orig bar end's constraint to the new bar free end's constraint
      RebarConstraint oldConstraintOnShifter = manager.GetCurrentConstraintOnHandle(shifterSplitHandle);
      if (oldConstraintOnShifter != null)
      {
        if (oldConstraintOnShifter.IsToSurface())
        {
          Surface targetSurface = oldConstraintOnShifter.GetSurfaceForConstraintToSurface();
          RebarConstraint replacement = RebarConstraint.CreateConstraintToSurface(newBarHandle, targetSurface);
          newBarMan.SetPreferredConstraint(replacement);
        }
        else
        {
          IList<RebarConstraint> candidates = newBarMan.GetConstraintCandidatesForHandle(newBarHandle, oldConstraintOnShifter.GetTargetElement().Id);
          RebarConstraint bestCandidate = ReinforcementUtilities.ReinfUtilitiesWrapper.FindMatchingTargetConstraint(oldConstraintOnShifter, candidates);
          if (bestCandidate != null)
          {
            newBarMan.SetPreferredConstraint(bestCandidate);
          }
        }
      }

      newBar.Document.Regenerate();
    }

    private static void getBarEndsForUnify(Rebar firstBar, Rebar secondBar, out int firstBarEnd, out int secondBarEnd)
    {
      SplitEndConnection info = getSplitEndConnection(firstBar, secondBar);

      // If nothing is connected, we compute the distance from firstBar Start and secondStart, firstEnd, secondEnd and return the closest connection:
      if (info == SplitEndConnection.InvalidConnection)
      {
        firstBarEnd = 0;
        secondBarEnd = 1;
        IList<Curve> firstCurves = firstBar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);
        IList<Curve> secondCurves = secondBar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);
        double max = -1;
        for (int fidx = 0; fidx < 2; fidx++)
        {
          XYZ firstPnt;
          if (fidx == 0)
          {
            firstPnt = firstCurves[0].GetEndPoint(0);
          }
          else
          {
            firstPnt = firstCurves[firstCurves.Count - 1].GetEndPoint(1);
          }

          for (int sidx = 0; sidx < 2; sidx++)
          {
            XYZ secondPnt;
            if (sidx == 0)
            {
              secondPnt = secondCurves[0].GetEndPoint(0);
            }
            else
            {
              secondPnt = secondCurves[secondCurves.Count - 1].GetEndPoint(1);
            }
            double distance = firstPnt.DistanceTo(secondPnt);
            if (MathComparisonUtils.IsAlmostEqual(max, -1.0) || MathComparisonUtils.IsLessThan(distance, max))
            {
              max = distance;
              firstBarEnd = fidx;
              secondBarEnd = sidx;
            }
          }
        }

        firstBarEnd = 1 - firstBarEnd;
        secondBarEnd = 1 - secondBarEnd;
        return;
      }

      // Convention for SplitEndConnection.(start)(end): (start) describes the end of firstBar we use, and (end) the end of secondBar we use.
      // For example, SplitEndConnection.StartEnd has start=0 and end=1.
      if (info == SplitEndConnection.StartStart)
      {
        firstBarEnd = 1;
        secondBarEnd = 1;
        return;
      }
      if (info == SplitEndConnection.StartEnd)
      {
        firstBarEnd = 1;
        secondBarEnd = 0;
        return;
      }
      if (info == SplitEndConnection.EndStart)
      {
        firstBarEnd = 0;
        secondBarEnd = 1;
        return;
      }
      firstBarEnd = 0;
      secondBarEnd = 0;
      return;
    }

    /// <summary>
    /// Unifies the curves of two rebars into one big array of curves.
    /// </summary>
    /// <param name="startBar">The first rebar.</param>
    /// <param name="endBar">The second rebar.</param>
    /// <param name="startBarEnd">The end of the firstBar parameter for connection.</param>
    /// <param name="endBarEnd">The end of the secondBar parameter for connection.</param>
    /// <returns>A list of curves for the new bar.</returns>
    private static IList<Curve> unifyCurves(Rebar startBar, Rebar endBar, int startBarEnd, int endBarEnd)
    {
      CurveLoop retLoopFirst = CurveLoop.Create(startBar.GetCenterlineCurves(false, true, true,
                                       MultiplanarOption.IncludeAllMultiplanarCurves, 0));
      CurveLoop retLoopSecond = CurveLoop.Create(endBar.GetCenterlineCurves(false, true, true,
                                       MultiplanarOption.IncludeAllMultiplanarCurves, 0));

      // Both loops are flipped so the first runs toward the join and the second runs away from it.
      if (startBarEnd == 1)
      {
        retLoopFirst.Flip();
      }

      if (endBarEnd == 0)
      {
        retLoopSecond.Flip();
      }

      // If the cases we look at are colinear, we cannot determine two planes, but it doesn't matter.
      IList<Curve>  curvesFirst = retLoopFirst.ToList();
      IList<Curve> curvesSecond = retLoopSecond.ToList();
      Plane firstPlane = Plane.CreateByNormalAndOrigin(startBar.GetShapeDrivenAccessor().Normal, curvesFirst[0].GetEndPoint(0));
      Plane secondPlane = Plane.CreateByNormalAndOrigin(endBar.GetShapeDrivenAccessor().Normal, curvesSecond[0].GetEndPoint(0));

      // Bars in non-parallel planes cannot be merged, so an empty list is returned.
      double dotProduct = firstPlane.Normal.DotProduct(secondPlane.Normal);
      if (!MathComparisonUtils.IsAlmostEqual(Math.Abs(dotProduct), 1.0))
      {
        return new List<Curve>();
      }
      firstPlane.Project(secondPlane.Origin, out UV uv, out double distance);
      XYZ projectionPnt = firstPlane.Origin + uv.U * firstPlane.XVec + uv.V * firstPlane.YVec;
      XYZ distanceXYZ = distance * (projectionPnt - secondPlane.Origin).Normalize();
      Transform translation = Transform.CreateTranslation(distanceXYZ);
      for (int index = 0; index < curvesSecond.Count; index++)
      {
        curvesSecond[index] = curvesSecond[index].CreateTransformed(translation);
      }
      // This curve connects the two bars.
      Line lineToAdd = Line.CreateBound(curvesFirst.Last().GetEndPoint(0), curvesSecond.First().GetEndPoint(1));
      curvesFirst.RemoveAt(curvesFirst.Count - 1);
      curvesSecond.RemoveAt(0);
      IList<Curve> retList = curvesFirst;
      retList.Add(lineToAdd);
      foreach (Curve curve in curvesSecond)
      {
        retList.Add(curve);
      }
      return retList;
    }

    /// <summary>
    /// Applies the user changes to other rebars.
    /// </summary>
    /// <param name="source">The rebar that was changed.</param>
    /// <param name="target">The affected rebar.</param>
    internal static void transferMovedBars(Rebar source, Rebar target)
    {
      for(int position = 0; position < target.NumberOfBarPositions; position++)
      {
        // Copy the transform of the firstBar's moved bars into the unified bar.
        if (position < source.NumberOfBarPositions)
        {
          target.MoveBarInSet(position, source.GetMovedBarTransform(position));
        }
      }
    }

    /// <summary>
    /// Copies a rotation angle from a source end of a rebar to a target rebar's corresponding end.
    /// This needs to be called if we need to copy a rotation angle of an end of a rebar to another.
    /// The case where this is needed is when we unify two rebars with rotation angles caused by a hook.
    /// For rebars caused by a splice, this is not needed.
    /// </summary>
    /// <param name="doc">The document.</param>
    /// <param name="originalRebarId">The rebar on which the rotation angle we need is on.</param>
    /// <param name="originalRebarEnd">The end on which the rotation angle we need is.</param>
    /// <param name="newRebarId">The new rebar.</param>
    /// <param name="newRebarEnd">The end on which the hook is on that we care about.</param>
    internal static void correctRotationAngle(Document doc, ElementId originalRebarId, int originalRebarEnd, ElementId newRebarId, int newRebarEnd)
    {
      if (doc == null)
        return;

      Rebar originalRebar = doc.GetElement(originalRebarId) as Rebar;
      if (originalRebar == null || ((originalRebar.GetHookTypeId(originalRebarEnd) == ElementId.InvalidElementId) && (originalRebar.GetCrankTypeId(originalRebarEnd) == ElementId.InvalidElementId)))
        return;

      Rebar newRebar = doc.GetElement(newRebarId) as Rebar;
      if (newRebar == null || ((newRebar.GetHookTypeId(newRebarEnd) == ElementId.InvalidElementId) && (newRebar.GetCrankTypeId(newRebarEnd) == ElementId.InvalidElementId)))
        return;

      IList<Curve> originalRebarCurves = originalRebar.GetCenterlineCurves(false, false, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);
      IList<Curve> newRebarCurves = newRebar.GetCenterlineCurves(false, false, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);

      // A hook or crank needs at least three curves, with the bend arc second from the end.
      if (originalRebarCurves.Count < 3 || newRebarCurves.Count < 3)
        return;

      XYZ originalHookNormal = (originalRebarEnd == 0) ? (originalRebarCurves[1] as Arc).Normal : (originalRebarCurves[originalRebarCurves.Count - 2] as Arc).Normal;
      XYZ newHookNormal = (newRebarEnd == 0) ? (newRebarCurves[1] as Arc).Normal : (newRebarCurves[newRebarCurves.Count - 2] as Arc).Normal;

      // Change the index and see if the normal is reversed.
      if (originalRebarEnd != newRebarEnd) newHookNormal *= -1;

      // we can compute the basis of the hook to find where the X-axis is for the original.
      Transform basis = (originalRebarEnd == 0) ? originalRebarCurves[2].ComputeDerivatives(0, true) : originalRebarCurves[originalRebarCurves.Count - 3].ComputeDerivatives(1, true);
      XYZ TX = basis.BasisX.Normalize();
      double angle = originalHookNormal.AngleOnPlaneTo(newHookNormal, TX);

      if (MathComparisonUtils.IsAlmostZero(angle))
        return;
      // Finally, set our new rotation angle to the angle plus the RotationAngle of the orignal rebar at the end.
      newRebar.SetTerminationRotationAngle(newRebarEnd, angle + originalRebar.GetTerminationRotationAngle(originalRebarEnd));
    }

    /// <summary>
    /// This method tries to fix the end offsets of the this rebar to line up the splice properly.
    /// </summary>
    /// <param name="barFromSpliceChain"> any bars in the splice chain</param>
    internal static void correctBarEndOffset(Rebar barFromSpliceChain)
    {
      if (barFromSpliceChain == null)
        return;

      IList<ElementId> chain = generateChainOfSplices(barFromSpliceChain);
      // For every connection of this chain
      for (int i = 0; i < chain.Count - 1; i++)
      {
        Rebar currRebar = barFromSpliceChain.Document.GetElement(chain[i]) as Rebar;
        Rebar nextRebar = barFromSpliceChain.Document.GetElement(chain[i + 1]) as Rebar;
        if (currRebar != null && nextRebar != null)
        {
          int currentRebarEnd = -1;
          int nextRebarEnd = -1;
          // Find the connected ends.
          for (int end = 0; end < 2; end++)
          {
            RebarSplice info = currRebar.GetRebarSplice(end);
            if (info != null && info.ConnectedRebarId == nextRebar.Id)
            {
              currentRebarEnd = end;
              for (int end2 = 0; end2 < 2; end2++)
              {
                RebarSplice info2 = nextRebar.GetRebarSplice(end2);
                if (info2 != null && info2.ConnectedRebarId == currRebar.Id)
                {
                  nextRebarEnd = end2;
                  break;
                }
              }
              break;
            }
          }
          // The type of the bar is very important since it is used to determine the lap length.
          double lapLength = currRebar.GetLapLength(currentRebarEnd);
          IList<Curve> curvesCurr = currRebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);
          IList<Curve> curvesNext = nextRebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);
          // The lines which matter we make them unbound so we can acutally compute an intersection.
          Curve spliceRelevantCurve = (currentRebarEnd == 0) ? curvesCurr[0] : curvesCurr[curvesCurr.Count - 1];
          XYZ originalPoint = spliceRelevantCurve.GetEndPoint(currentRebarEnd);
          spliceRelevantCurve.MakeUnbound();
          XYZ relevantNxtPoint = curvesNext[(nextRebarEnd == 0) ? 0 : curvesNext.Count - 1].GetEndPoint(nextRebarEnd);
          IntersectionResult result = spliceRelevantCurve.Project(relevantNxtPoint);
          // Result must not be null, so we make sure the projection exists.
          if (result != null)
          {
            XYZ projection = result.XYZPoint;
            double dist = originalPoint.DistanceTo(projection);
            // If the two lengths match, we don't have to do anything else.
            if (!MathComparisonUtils.IsAlmostEqual(lapLength, dist))
            {
              // The original offset is not acceptable.
              RebarConstraintsManager man = nextRebar.GetRebarConstraintsManager();
              RebarConstrainedHandle handle = man.GetAllConstrainedHandles().Where(h => h.GetHandleType() == ((nextRebarEnd == 0) ? RebarHandleType.StartOfBar : RebarHandleType.EndOfBar)).FirstOrDefault();
              // At this point, the handle should not be null. Otherwise, we skip this.
              if (handle != null)
              {
                RebarConstraint barEndConst = man.GetCurrentConstraintOnHandle(handle);
                if (barEndConst != null && barEndConst.IsToSurface())
                {
                  Surface surface = barEndConst.GetSurfaceForConstraintToSurface();
                  if (surface != null && surface is Plane)
                  {
                    // The good zero distance constraint we have to use is at the other end.
                    RebarConstraintsManager manCurr = currRebar.GetRebarConstraintsManager();
                    RebarConstrainedHandle handleCurr = manCurr.GetAllConstrainedHandles().Where(h => h.GetHandleType() == ((currentRebarEnd == 0) ? RebarHandleType.StartOfBar : RebarHandleType.EndOfBar)).FirstOrDefault();
                    // Same, here we skip if no handle can be found.
                    if (handleCurr != null)
                    {
                      RebarConstraint barEndConstCurr = manCurr.GetCurrentConstraintOnHandle(handleCurr);
                      if (barEndConstCurr != null && barEndConstCurr.IsToOtherRebar())
                      {
                        // We might have to flip which side we use, so we don't rely on the best offset and compute the result with both offsets.
                        bool offsetShouldBePositive = true;
                        // Optimization
                        if (!MathComparisonUtils.IsAlmostZero(barEndConstCurr.GetDistanceToTargetRebar()))
                        {
                          barEndConstCurr.SetDistanceToTargetRebar(0);
                          manCurr.SetPreferredConstraint(barEndConstCurr);
                          currRebar.Document.Regenerate();
                          curvesCurr = currRebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);
                          spliceRelevantCurve = (currentRebarEnd == 0) ? curvesCurr[0] : curvesCurr[curvesCurr.Count - 1];
                          originalPoint = spliceRelevantCurve.GetEndPoint(currentRebarEnd);
                          XYZ oppositeEnd = spliceRelevantCurve.GetEndPoint(1 - currentRebarEnd);
                          spliceRelevantCurve.MakeUnbound();
                          relevantNxtPoint = curvesNext[(nextRebarEnd == 0) ? 0 : curvesNext.Count - 1].GetEndPoint(nextRebarEnd);
                          result = spliceRelevantCurve.Project(relevantNxtPoint);
                          if (result == null)
                            continue;
                          projection = result.XYZPoint;
                          // The projection lies between the ends when the two distances sum to the
                          // segment length, and then the offset must be negative.
                          double dist2 = (projection - originalPoint).GetLength() + (projection - oppositeEnd).GetLength();
                          double dist1 = (originalPoint - oppositeEnd).GetLength();
                          if (MathComparisonUtils.IsAlmostEqual(dist2, dist1))
                          {
                            offsetShouldBePositive = false;
                          }
                        }
                        // Actually do the offset change
                        double distance = originalPoint.DistanceTo(projection);
                        // The offset is the lap length corrected by the measured gap.
                        barEndConstCurr.SetDistanceToTargetRebar(lapLength + (offsetShouldBePositive ? distance : -distance));
                        manCurr.SetPreferredConstraint(barEndConstCurr);
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      barFromSpliceChain.Document.Regenerate();
    }

    internal static bool TransformLapPosition(Document doc, ElementId sourceRebarId, int sourceEnd,
                                              ElementId targetRebarId, int targetEnd, Transform trf)
    {
      Rebar sourceRebar = doc.GetElement(sourceRebarId) as Rebar;
      RebarConstraintsManager sourceRebarConstraintsMan = sourceRebar.GetRebarConstraintsManager();
      RebarConstrainedHandle sourceRebarHandle = sourceRebarConstraintsMan.GetAllConstrainedHandles().FirstOrDefault(h => h.GetHandleType() == ((sourceEnd == 0) ? RebarHandleType.StartOfBar : RebarHandleType.EndOfBar));
      RebarConstrainedHandle originalSourceHandle = sourceRebarHandle;

      Rebar targetRebar = doc.GetElement(targetRebarId) as Rebar;
      RebarConstraintsManager targetRebarConstraintsMan = targetRebar.GetRebarConstraintsManager();
      RebarConstrainedHandle targetRebarHandle = targetRebarConstraintsMan.GetAllConstrainedHandles().FirstOrDefault(h => h.GetHandleType() == ((targetEnd == 0) ? RebarHandleType.StartOfBar : RebarHandleType.EndOfBar));


      RebarConstraint constraintFromSourceEnd = sourceRebarConstraintsMan.GetCurrentConstraintOnHandle(sourceRebarHandle);
      // If the source end is not bound to the target, the roles are swapped so the constrained
      // side is the target.
      if (!constraintFromSourceEnd.IsToOtherRebar() || constraintFromSourceEnd.GetTargetElement().Id != targetRebarId)
      {
        Rebar tempRebar = targetRebar;
        targetRebar = sourceRebar;
        sourceRebar = tempRebar;

        int tempInt = targetEnd;
        targetEnd = sourceEnd;
        sourceEnd = tempInt;

        RebarConstraintsManager tempMan = targetRebarConstraintsMan;
        targetRebarConstraintsMan = sourceRebarConstraintsMan;
        sourceRebarConstraintsMan = tempMan;

        RebarConstrainedHandle tempHandle = targetRebarHandle;
        targetRebarHandle = sourceRebarHandle;
        sourceRebarHandle = tempHandle;
      }

      Surface sourceRebarSurface = targetRebarHandle.GetHandleSurface();
      Plane planeBeingProjected = sourceRebarSurface as Plane;
      // The support only for this constraint now, because it looks strange for curved bars
      if (planeBeingProjected == null)
        return false;

      RebarSpliceGeometry spliceGeometry = sourceRebar.GetRebarSplice(sourceEnd).GetRebarSpliceGeometry();
      Plane relevantIncidence = Plane.CreateByNormalAndOrigin(spliceGeometry.SpliceNormal, spliceGeometry.SpliceOrigin);
      if (relevantIncidence == null)
        return false;

      // Find the incedence point 
      XYZ planeNormal = planeBeingProjected.Normal;
      XYZ transformedPlaneNormal = trf.OfVector(planeNormal);
      // Check if the transform contains a pure scale in one direction. If so
      // project the constrained point onto the plane after transformation.
      if (MathComparisonUtils.IsAlmostEqual(planeNormal.DotProduct(transformedPlaneNormal), 1))
      {
        XYZ transformedPoint = trf.OfPoint(relevantIncidence.Origin);
        XYZ transformedNormal = trf.OfVector(relevantIncidence.Normal);
        Plane transformedIncidencePlane = Plane.CreateByNormalAndOrigin(transformedNormal, transformedPoint);

        Line projectionLine = Line.CreateUnbound(planeBeingProjected.Origin, planeBeingProjected.Normal);
        XYZ oppositeOfProjection = ReinforcementUtilities.MathUtils.IntersectWithLine(relevantIncidence, projectionLine);
        if (oppositeOfProjection == null)
          return false;
        XYZ projectionOnPlane = ReinforcementUtilities.MathUtils.IntersectWithLine(transformedIncidencePlane, projectionLine);
        if (projectionOnPlane == null)
          return false;

        // Moves the original source handle, even after a swap.
        originalSourceHandle.Move(projectionOnPlane - oppositeOfProjection);
        doc.Regenerate();

        return true;
      }

      // Otherwise the target end is constrained to a transformed incidence plane, offset by the
      // lap and stagger for the splice position.
      sourceRebar.GetShapeDrivenAccessor().UseRebarConstraintsToProduceVaryingBars = true;
      targetRebar.GetShapeDrivenAccessor().UseRebarConstraintsToProduceVaryingBars = true;

      double lapLength = sourceRebar.GetLapLength(sourceEnd);
      double staggerLength = sourceRebar.GetSpliceStaggerLength(sourceEnd);

      IList<Curve> curvesTarget = targetRebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);
      if (curvesTarget.Count == 0)
        return false;

      Line curveTargetEnd = curvesTarget[targetEnd == 0 ? 0 : curvesTarget.Count - 1] as Line;

      // As we ignore the boolean based workflow for here, we need to process things ourselves using the splice data.

      RebarSplice splice = sourceRebar.GetRebarSplice(sourceEnd);
      XYZ incedencePointOffset = XYZ.Zero;
      if (splice.SplicePosition == RebarSplicePosition.Centered)
      {
        incedencePointOffset = curveTargetEnd.Direction.Normalize() * (lapLength / 2 + staggerLength / 2);
      }
      else if (splice.SplicePosition == RebarSplicePosition.Far_End)
      {
        incedencePointOffset = curveTargetEnd.Direction.Normalize() * (lapLength + staggerLength);
      }

      if (targetEnd == 0)
      {
        incedencePointOffset *= -1;
      }

      XYZ nextIncedencePt = trf.OfPoint(relevantIncidence.Origin) + incedencePointOffset;
      XYZ nextIncedenceNrm = trf.OfVector(relevantIncidence.Normal);
      Plane nextIncedencePlane = Plane.CreateByNormalAndOrigin(nextIncedenceNrm, nextIncedencePt);


      if (!RebarConstraint.IsValidSurfaceToConstraintHandleTo(targetRebarHandle, nextIncedencePlane))
      {
        return false;
      }
      targetRebarConstraintsMan.SetPreferredConstraint(RebarConstraint.CreateConstraintToSurface(targetRebarHandle, nextIncedencePlane));
      doc.Regenerate();

      replaceCOnstraintToSurfaceIfPossible(sourceRebar, targetRebar);

      return true;
    }

    // Remove EndTreatment from bars on side the splice occurs.
    internal static void removeEndTreatmentBetweenSpliceBars(BarAndSpliceInfo barAndSplInfo)
    {
      Rebar startRebar = barAndSplInfo.m_doc.GetElement(barAndSplInfo.m_barAtStart) as Rebar;
      Rebar endRebar = barAndSplInfo.m_doc.GetElement(barAndSplInfo.m_barAtEnd) as Rebar;
      if (startRebar == null || endRebar == null)
        return;
      startRebar.SetEndTreatmentTypeId(1 - barAndSplInfo.m_barEndAtStart, ElementId.InvalidElementId);
      endRebar.SetEndTreatmentTypeId(1 - barAndSplInfo.m_barEndAtEnd, ElementId.InvalidElementId);
    }

    private static RebarConstraint findAutomaticConstraintOrientedAsSplicePlane(Rebar rebar,
                                                                                RebarConstrainedHandle rebarHandle,
                                                                                Plane splicePlane)
    {
      if (rebar == null || rebarHandle == null || splicePlane == null)
        return null;

      Func<List<RebarConstraint>, RebarConstraint> processListConstraints = (listOfConstraints) =>
      {
        double distOnNormal = -1.0;
        RebarConstraint retConstraint = null;
        RebarBarType barType = rebar.Document.GetElement(rebar.GetTypeId()) as RebarBarType;
        double fBarModelDiameter = 0.0;
        if (barType != null)
        {
          // Half the diameter, the largest cover distance that counts as touching.
          fBarModelDiameter = barType.BarModelDiameter / 2.0;
        }
        foreach (RebarConstraint constraint in listOfConstraints)
        {
          if (constraint.IsToHostFaceOrCover())
          {
            Transform hostTransform = Transform.Identity;
            PlanarFace planarFace = constraint.GetTargetHostFaceAndTransform(0, hostTransform) as PlanarFace;
            if (ReferenceEquals(planarFace, null))
              continue;

            XYZ faceNormal = hostTransform.OfVector(planarFace.FaceNormal);
            if (ReinforcementUtilities.MathUtils.IsParallelTo(faceNormal, splicePlane.Normal))
            {
              if (constraint.IsToCover())
              {
                // A cover constraint within half a diameter is returned at once.
                if (!MathComparisonUtils.IsLessThan(Math.Abs(constraint.GetDistanceToTargetCover()), fBarModelDiameter))
                  continue;
                return constraint;
              }

              if (MathComparisonUtils.IsAlmostEqual(distOnNormal, -1.0))
              {
                retConstraint = constraint;
                distOnNormal = Math.Abs(constraint.IsToCover() ? constraint.GetDistanceToTargetCover() :
                                                         constraint.GetDistanceToTargetHostFace());
              }
              else
              {
                double candDist = Math.Abs(constraint.IsToCover() ? constraint.GetDistanceToTargetCover() :
                                                            constraint.GetDistanceToTargetHostFace());
                if (MathComparisonUtils.IsLessThan(candDist, distOnNormal))
                {
                  retConstraint = constraint;
                  distOnNormal = candDist;
                }
              }
            }
          }
        }
        return retConstraint;
      };

      List<RebarConstraint> candidatesForRebarHandle = rebar.GetRebarConstraintsManager().
                                                       GetAutomaticConstraintCandidatesForHandle(rebarHandle).ToList();
      RebarConstraint relevantConstraint = processListConstraints(candidatesForRebarHandle);
      if (relevantConstraint != null)
        return relevantConstraint;

      // Stirrups do not fall back to host-neighbour candidates.
      RebarShape shapeOfRebar = rebar.Document.GetElement(rebar.GetShapeId()) as RebarShape;
      if (shapeOfRebar == null || shapeOfRebar.RebarStyle == RebarStyle.StirrupTie)
        return null;

      candidatesForRebarHandle.Clear();
      ISet<ElementId> allHostsNeig = RebarHostData.GetRebarHostDirectNeighbors(rebar.Document.GetElement(rebar.GetHostId()));
      allHostsNeig.Add(rebar.GetHostId());
      foreach (ElementId hostNeig in allHostsNeig)
      {
        candidatesForRebarHandle.AddRange(rebar.GetRebarConstraintsManager().GetConstraintCandidatesForHandle(rebarHandle, hostNeig));
      }

      return processListConstraints(candidatesForRebarHandle);
    }

    /// <summary>
    /// This will replace hostface/cover constraints oriented as the splice plane by constraints to surface to the current splice plane.
    /// </summary>
    /// <param name="firstRebar">First rebar.</param>
    /// <param name="secondRebar">Second rebar.</param>
    internal static void replaceCOnstraintToSurfaceIfPossible(Rebar firstRebar, Rebar secondRebar)
    {
      if (firstRebar == null || secondRebar == null)
        return;

      int firstBarConnectedEnd = -1;
      int secondBarConnectedEnd = -1;
      RebarSpliceGeometry info = null;
      for (int i = 0; i < 2; i++)
      {
        RebarSplice spliceI = firstRebar.GetRebarSplice(i);
        if (spliceI != null && spliceI.ConnectedRebarId == secondRebar.Id)
        {
          firstBarConnectedEnd = i;
          secondBarConnectedEnd = spliceI.ConnectedRebarEnd;
          info = spliceI.GetRebarSpliceGeometry();
          break;
        }
      }

      if (firstBarConnectedEnd == -1 || secondBarConnectedEnd == -1 || info == null)
        return;

      // Get handle positions
      RebarHandleType endHandleTypeFirstBar = firstBarConnectedEnd == 0 ? RebarHandleType.StartOfBar : RebarHandleType.EndOfBar;
      RebarHandleType endHandleTypeSecondBar = secondBarConnectedEnd == 0 ? RebarHandleType.StartOfBar : RebarHandleType.EndOfBar;

      RebarConstrainedHandle firstBarEndHandle = firstRebar.GetRebarConstraintsManager().GetAllHandles().Where(h => h.GetHandleType() == endHandleTypeFirstBar).FirstOrDefault();
      RebarConstrainedHandle secondBarEndHandle = secondRebar.GetRebarConstraintsManager().GetAllHandles().Where(h => h.GetHandleType() == endHandleTypeSecondBar).FirstOrDefault();

      Rebar constrainerRebar = null;
      RebarConstraint otherConstraint = null;

      RebarConstraint constraintFirst = firstRebar.GetRebarConstraintsManager().GetCurrentConstraintOnHandle(firstBarEndHandle);
      // Only the end that is held by a surface is replaced.
      if (constraintFirst != null && constraintFirst.IsToSurface())
      {
        constrainerRebar = firstRebar;
        otherConstraint = findAutomaticConstraintOrientedAsSplicePlane(firstRebar, firstBarEndHandle,
                                                                       Plane.CreateByNormalAndOrigin(info.SpliceNormal, info.SpliceOrigin));
      }
      else
      {
        RebarConstraint constraintSecond= secondRebar.GetRebarConstraintsManager().GetCurrentConstraintOnHandle(secondBarEndHandle);
        if (constraintSecond != null && constraintSecond.IsToSurface())
        {
          constrainerRebar = secondRebar;
          otherConstraint = findAutomaticConstraintOrientedAsSplicePlane(secondRebar, secondBarEndHandle,
                                                                         Plane.CreateByNormalAndOrigin(info.SpliceNormal, info.SpliceOrigin));
        }
      }

      if (otherConstraint == null)
        return;
      constrainerRebar.GetRebarConstraintsManager().SetPreferredConstraint(otherConstraint);
      constrainerRebar.Document.Regenerate();
    }

    internal static void processBarShiftChangeInType(Document doc, ElementId spliceTypeId)
    {
      if (doc == null)
        return;

      Element splType = doc.GetElement(spliceTypeId);
      if (splType == null)
        return;

      FilteredElementCollector rebarsFilter = new FilteredElementCollector(doc);
      rebarsFilter.OfClass(typeof(Rebar));
      // Each chain is processed once, however many of its bars match.
      ISet<ElementId> solvedRebars = new HashSet<ElementId>();

      FilteredElementIterator it = rebarsFilter.GetElementIterator();
      while (!it.IsDone())
      {
        Rebar currRebar = it.Current as Rebar;
        // Make sure we don't process a rebar which was already processed
        if (currRebar != null && !solvedRebars.Contains(currRebar.Id) && currRebar.IsRebarShapeDriven())
        {
          for (int i = 0; i < 2; i++)
          {
            RebarSplice info = currRebar.GetRebarSplice(i);
            if (info != null && info.SpliceTypeId == spliceTypeId)
            {
              processBarShiftChangeInTypeForChain(doc, spliceTypeId, currRebar);
              List<ElementId> chain = generateChainOfSplices(currRebar).ToList();
              // Save all rebars that were processed in this chain
              chain.ForEach(barId => solvedRebars.Add(barId));
              break;
            }

          }
        }
        it.MoveNext();
      }
    }

    private static void processBarShiftChangeInTypeForChain(Document doc, ElementId spliceTypeId, Rebar rebar)
    {
      IList<ElementId> chain = generateChainOfSplices(rebar);
      if (chain.Count < 2)
        return;

      RebarSpliceShiftOption shift = RebarSpliceTypeUtils.GetShiftOption(doc, spliceTypeId);
      // Now do the first part
      for (int i = 0; i < chain.Count - 1; i++)
      {
        Rebar shifterBar = doc.GetElement(chain[i]) as Rebar;

        for (int j = 0; j < 2; j++)
        {
          RebarSplice info = shifterBar.GetRebarSplice(j);
          if (info != null && info.SpliceTypeId == spliceTypeId && info.ConnectedRebarId == chain[i + 1])
          {
            changeShiftForBarInChain(shifterBar, j, shift, chain);
          }
        }
      }
    }

    internal static void changeShiftForBarInChain(Rebar barInChain, int barEnd, RebarSpliceShiftOption newShift, IList<ElementId> spliceChain)
    {
      Document doc = barInChain.Document;
      RebarSplice relSplice = barInChain.GetRebarSplice(barEnd);

      if (spliceChain == null)
      {
        spliceChain = generateChainOfSplices(barInChain);
      }

      int firstIndex = spliceChain.IndexOf(barInChain.Id);

      Rebar constrainerBar = doc.GetElement(relSplice.ConnectedRebarId) as Rebar;
      RebarSplice relSplice1 = constrainerBar.GetRebarSplice(relSplice.ConnectedRebarEnd);
      int constrainerBarIndex = spliceChain.IndexOf(constrainerBar.Id);
      // The bars are ordered so barInChain comes first in the chain.
      if (constrainerBarIndex < firstIndex)
      {
        Rebar tempBar = constrainerBar;
        constrainerBar = barInChain;
        barInChain = tempBar;

        int tempIndex = constrainerBarIndex;
        constrainerBarIndex = firstIndex;
        firstIndex = tempIndex;

        RebarSplice tempSpliceInfo = relSplice1;
        relSplice1 = relSplice;
        relSplice = tempSpliceInfo;
      }
      bool rebarAlternation = false;
      // The chain begins shifting, so the bars are stacked and the chain's flags are split at this
      // bar.
      if (newShift != RebarSpliceShiftOption.ShiftFromDistributionPath && !isSpliceChainShifting(barInChain, true, spliceChain))
      {
        // Change the way the chain displays because it is about to shift
        rebarAlternation = true;
        arrangeRebar(barInChain, constrainerBar, BarAlternatingCondition.BarPlaneMovesUp);
        arrangeRebar(constrainerBar, barInChain, BarAlternatingCondition.OOPEMovesDown, true);
        // fix spliceOptions info.
        for (int i = 0; i <= firstIndex; i++)
        {
          Rebar barToFix = doc.GetElement(spliceChain[i]) as Rebar;
          for (int j = 0; j < 2; j++)
          {
            RebarSplice info = barToFix.GetRebarSplice(j);
            if (info != null)
            {
              ReinforcementUtilities.ReinfUtilitiesWrapper.SetSpliceInfo(barToFix, info.ConnectedRebarId, j, true, info.SpliceTypeId, info.SplicePosition);
            }
          }
        }
        for (int i = firstIndex + 1; i < spliceChain.Count; i++)
        {
          Rebar barToFix = doc.GetElement(spliceChain[i]) as Rebar;
          for (int j = 0; j < 2; j++)
          {
            RebarSplice info = barToFix.GetRebarSplice(j);
            if (info != null)
            {
              ReinforcementUtilities.ReinfUtilitiesWrapper.SetSpliceInfo(barToFix, info.ConnectedRebarId, j, false, info.SpliceTypeId, info.SplicePosition);
            }
          }
        }
      }
      else if (newShift == RebarSpliceShiftOption.ShiftFromDistributionPath)
      {
        // Make sure the bar plane and out of plane extents are back on the bars they target.
        RebarConstraintsManager manager = barInChain.GetRebarConstraintsManager();
        RebarConstrainedHandle relevantDPHandle = manager.GetAllHandles().Where(h => h.GetHandleType() == RebarHandleType.RebarPlane).FirstOrDefault();
        RebarConstrainedHandle usHandle = null;
        // Single and number-with-spacing layouts do not reset the OOPE handle.
        if (barInChain.LayoutRule != RebarLayoutRule.Single && barInChain.LayoutRule != RebarLayoutRule.NumberWithSpacing)
        {
          usHandle = manager.GetAllHandles().Where(h => h.GetHandleType() == RebarHandleType.OutOfPlaneExtent).FirstOrDefault();
        }

        RebarConstraint relDProut = manager.GetCurrentConstraintOnHandle(relevantDPHandle);
        relDProut.SetToUseClearBarSpacing(false);
        relDProut.SetDistanceToTargetRebar(0);
        manager.SetPreferredConstraint(relDProut);
        if (usHandle != null)
        {
          RebarConstraint usConstraint = manager.GetCurrentConstraintOnHandle(usHandle);
          usConstraint.SetToUseClearBarSpacing(false);
          usConstraint.SetDistanceToTargetRebar(0);
          manager.SetPreferredConstraint(usConstraint);
        }
        doc.Regenerate();
      }

      // Change the spliceOptions on the other bars, because the loops only handle bars before the one on which we call method
      if (!rebarAlternation)
      {
        for (int i = 0; i <= firstIndex; i++)
        {
          Rebar currBar = doc.GetElement(spliceChain[i]) as Rebar;
          // When firstIndex is the last entry, i + 1 runs past the chain.
          Rebar currNextBar = doc.GetElement(spliceChain[i + 1]) as Rebar;
          if (currBar != null && currNextBar != null)
          {
            RebarSplice neededInfo = currBar.GetRebarSplice(0);
            if (neededInfo == null || neededInfo.ConnectedRebarId != currNextBar.Id)
            {
              neededInfo = currBar.GetRebarSplice(1);
            }

            bool parallel = !ReinforcementUtilities.ReinfUtilitiesWrapper.IsSpliceDirectionParallelToDistributionPath(neededInfo);
            if (RebarSpliceTypeUtils.GetShiftOption(doc, neededInfo.SpliceTypeId) != RebarSpliceShiftOption.ShiftFromDistributionPath)
            {
              arrangeRebar(currBar, currNextBar, parallel ? BarAlternatingCondition.BarPlaneMovesDown : BarAlternatingCondition.OOPEMovesDown);
            }
            ReinforcementUtilities.ReinfUtilitiesWrapper.SetSpliceInfo(currBar, currNextBar.Id, neededInfo.SourceRebarEnd, parallel, neededInfo.SpliceTypeId, neededInfo.SplicePosition);
            if (i != firstIndex)
              ReinforcementUtilities.ReinfUtilitiesWrapper.SetSpliceInfo(currNextBar, currBar.Id, neededInfo.ConnectedRebarEnd,
                                                      RebarSpliceTypeUtils.GetShiftOption(doc, neededInfo.SpliceTypeId) == RebarSpliceShiftOption.ShiftFromDistributionPath ? parallel : !parallel, neededInfo.SpliceTypeId, neededInfo.SplicePosition);
          }
        }
      }

      // It is necessary to do a final movement if we are in the case where we now shift from the distribution paths
      if (newShift == RebarSpliceShiftOption.ShiftFromDistributionPath && !isSpliceChainShifting(barInChain, true, spliceChain))
      {
        // When several splices exist, end 1 decides.
        bool shouldMoveBPDown = false;
        for (int j = 0; j < 2; j++)
        {
          RebarSplice infoId = barInChain.GetRebarSplice(j);
          if (infoId != null)
          {
            shouldMoveBPDown = ReinforcementUtilities.ReinfUtilitiesWrapper.IsSpliceDirectionParallelToDistributionPath(infoId);
          }
        }
        // Get handle that is either the bar plane or OOPE
        RebarConstrainedHandle constHandle = barInChain.GetRebarConstraintsManager().GetAllHandles().Where(h => h.GetHandleType() == (shouldMoveBPDown ? RebarHandleType.RebarPlane : RebarHandleType.OutOfPlaneExtent)).FirstOrDefault();

        if (constHandle != null)
        {
          XYZ directionToMove = (barInChain.LayoutRule == RebarLayoutRule.Single) ? barInChain.GetShapeDrivenAccessor().Normal : barInChain.GetShapeDrivenAccessor().GetDistributionPath().Direction.Normalize();
          if (shouldMoveBPDown)
          {
            directionToMove *= -1;
          }
          RebarBarType barType = doc.GetElement(barInChain.GetTypeId()) as RebarBarType;
          constHandle.Move(directionToMove * barType.BarModelDiameter);
          doc.Regenerate();
        }
      }
    }

    public static bool hasOOPE(this Rebar rebar)
    {
      if (rebar == null)
        return false;
      IList<RebarConstrainedHandle> handles = rebar.GetRebarConstraintsManager().GetAllHandles();
      RebarConstrainedHandle oope = handles.Where(h => h.GetHandleType() == RebarHandleType.OutOfPlaneExtent).FirstOrDefault();
      return (oope != null);
    }
  }
}
