using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.CoordinationModelDB
{
  /// <summary>
  /// Coalesces adjacent open road-mass polyline segments into merged
  /// centerline+halfWidth shapes. Two segments merge when one end of one lies
  /// within min(EndpointMergeMaxFt, min(halfWidth) / 2) of one end of another.
  /// Chains grow by concatenation; junctions (three or more endpoints within
  /// that radius) break the chain. Closed loops trace back to their seed.
  ///
  /// No coverage dedup: parallel offsets coexist.
  /// </summary>
  internal sealed class RoadPolylineMerger
  {
    // The radius at which two endpoints are considered shared is the
    // smaller of EndpointMergeMaxFt and half of halfWidth.
    // Tying the ratio to halfWidth keeps narrow roads from accidentally
    // skipping past wide-road vertices.
    private const double EndpointMergeMaxFt = 1.0;

    /// <summary>
    /// Minimum direction length used to treat a segment as having a direction.
    /// </summary>
    private const double SegmentDirEps = 1e-12;

    public void AddPolyline(IReadOnlyList<XYZ> centerline, double halfWidth, bool closed)
    {
      // Fewer than two points or a non-positive width cannot form a segment and are dropped; the
      // point list is copied so later changes by the caller do not reach it.
      if (centerline == null || centerline.Count < 2) return;
      if (halfWidth <= 0.0) return;

      m_inputs.Add(new Input
      {
        Centerline = new List<XYZ>(centerline),
        HalfWidth = halfWidth,
        Closed = closed
      });
    }

    public List<MergedPolyline> Build()
    {
      // --- Stage A: extract closed inputs -----------------------------------

      var outClosed = new List<MergedPolyline>();
      var openIndices = new List<int>();
      for (var i = 0; i < m_inputs.Count; i++)
      {
        // Closed inputs go to the output unchanged and never take part in merging.
        if (m_inputs[i].Closed)
          outClosed.Add(ToMerged(m_inputs[i].Centerline, m_inputs[i].HalfWidth, closed: true));
        else
          openIndices.Add(i);
      }

      if (openIndices.Count == 0)
        return outClosed;

      // --- Stage B: cluster every endpoint ----------------------------------

      ClusterEndpoints(openIndices, out var endpointToCluster, out var clusterDegree);

      // --- Stage C: pair up seg ends at degree-2 clusters -------------------

      var pairing = ComputePairings(openIndices, endpointToCluster, clusterDegree);

      // --- Stage D: walk chains ---------------------------------------------

      TraverseChains(openIndices, pairing, outClosed);

      return outClosed;
    }

    // Compute the radius at which two endpoints are considered shared.
    private static double EpsFor( double halfWidth)
    {
      // For example, halfWidth 0.6 gives a radius of 0.3 and halfWidth 5 gives 1.0.
      return Math.Min(EndpointMergeMaxFt, halfWidth * 0.5);
    }

    private static double Dist2D(XYZ a, XYZ b)
    {
      var dx = a.X - b.X;
      var dy = a.Y - b.Y;
      return Math.Sqrt(dx * dx + dy * dy);
    }

    // Return the position of an end of an open segment.
    private XYZ EndPntPos( List<int> openIndices, int endId)
    {
      // Endpoint ids are 2*k for the start and 2*k+1 for the end of open segment k.
      var segmentIndex = endId / 2;
      var pts = m_inputs[openIndices[segmentIndex]].Centerline;
      return (endId % 2 == 0) ? pts[0] : pts[^1];
    }

    // Identify all distinct points in the network.
    private void ClusterEndpoints(List<int> openIndices, out int[] endPntToCluster,
      out int[] clusterDegree)
    {
      var endPntCount = 2 * openIndices.Count;
      var parent = new int[endPntCount];

      int Find( int by)
      {
        while (parent[by] != by)
        {
          // Path halving keeps later Find calls short.
          parent[by] = parent[parent[by]];
          by = parent[by];
        }

        return by;
      }

      void Union(int a, int cd)
      {
        var cx = Find(a);
        var cy = Find(cd);
        // Union is transitive, so a chain of close points can join endpoints that are farther
        // apart than the radius.
        if (cx != cy) parent[cx] = cy;
      }

      for (var i = 0; i < endPntCount; i++) parent[i] = i;

      // O(N^2) pairwise; N is small in practice.
      for (var ep1Id = 0; ep1Id < endPntCount; ep1Id++)
      {
        var ep1Pt = EndPntPos(openIndices, ep1Id);

        var ep1Eps =
          EpsFor(m_inputs[openIndices[ep1Id / 2]].HalfWidth);

        for (var ep2Id = ep1Id + 1; ep2Id < endPntCount; ep2Id++)
        {
          var ep1Ep2 = EndPntPos(openIndices, ep2Id);

          var ep2Eps =
            EpsFor(m_inputs[openIndices[ep2Id / 2]].HalfWidth);

          // Use the tighter of the two tolerances to decide whether the ends are shared points
          // because the start of a wide road may be very close to the start of a narrow road
          // but the width may be very different, so we must be careful NOT to attach them together.
          var ep1Ep2Eps = Math.Min(ep1Eps, ep2Eps);

          // Measured in plan only; Z is ignored.
          if (Dist2D(ep1Pt, ep1Ep2) <= ep1Ep2Eps)
            Union(ep1Id, ep2Id);
        }
      }

      endPntToCluster = new int[endPntCount];
      var rootToCluster = new Dictionary<int, int>();
      var nextClusterId = 0;
      for (var i = 0; i < endPntCount; i++)
      {
        var root = Find(i);
        if (!rootToCluster.TryGetValue(root, out var cid))
        {
          cid = nextClusterId++;
          rootToCluster[root] = cid;
        }

        endPntToCluster[i] = cid;
      }

      // Degree counting: every endpoint contributes one to its cluster
      // (both ends of a segment may share a cluster).
      clusterDegree = new int[nextClusterId];
      for (var i = 0; i < endPntCount; i++)
        clusterDegree[endPntToCluster[i]]++;
    }

    private int[] ComputePairings(List<int> openIndices, int[] endpointToCluster,
      int[] clusterDegree)
    {
      var endPntCount = 2 * openIndices.Count;
      var pairing = new int[endPntCount];
      for (var i = 0; i < endPntCount; i++) pairing[i] = -1;

      var firstAtClusterId = new Dictionary<int, int>();
      for (var endPntId = 0; endPntId < endPntCount; endPntId++)
      {
        var cid = endpointToCluster[endPntId];
        // Only clusters with exactly two endpoints pair; degree 1 (free tip) and degree 3 or more
        // (junction) stay -1 and end chains.
        if (clusterDegree[cid] != 2) continue;

        if (firstAtClusterId.TryGetValue(cid, out var first))
        {
          pairing[endPntId] = first;
          pairing[first] = endPntId;
        }
        else
        {
          firstAtClusterId[cid] = endPntId;
        }
      }

      return pairing;
    }

    private void TraverseChains(List<int> openIndices, int[] pairing,
      List<MergedPolyline> output)
    {
      var segCount = openIndices.Count;
      var visited = new bool[segCount];

      // Chain starts: endpoints with no partner (chain tips or junction dead-ends).
      for (var endPntId = 0; endPntId < 2 * segCount; endPntId++)
      {
        var segIdx = endPntId / 2;
        if (visited[segIdx]) continue;
        if (pairing[endPntId] != -1) continue;

        var merged = WalkChain(openIndices, pairing, endPntId, visited,
          out var closed);
        // The merged shape takes the half width of the segment the walk started from.
        if (merged.Count >= 2)
          output.Add(ToMerged(merged, m_inputs[openIndices[segIdx]].HalfWidth, closed));
      }

      // Remaining unvisited segments are pure closed loops (no partner anywhere).
      for (var segIdx = 0; segIdx < segCount; segIdx++)
      {
        if (visited[segIdx]) continue;

        var merged = WalkChain(openIndices, pairing, 2 * segIdx, visited, out var _);
        if (merged.Count >= 2)
          output.Add(ToMerged(merged, m_inputs[openIndices[segIdx]].HalfWidth, closed: true));
      }
    }

    // Walk a chain starting from one of its free ends. Returns the merged polyline and
    // whether the chain closed back to its seed.
    private List<XYZ> WalkChain(List<int> openIndices, int[] pairing, int startEnd,
      bool[] visited, out bool closed)
    {
      closed = false;
      var merged = new List<XYZ>();

      var curEnd = startEnd;
      while (true)
      {
        var segIdx = curEnd / 2;
        // Meeting a visited segment means the walk has come back to its seed, so the chain is a
        // loop.
        if (visited[segIdx]) { closed = true; break; }
        visited[segIdx] = true;

        var pts = m_inputs[openIndices[segIdx]].Centerline;
        // Entering at the end (odd id) means the points are walked backward.
        var reversed = (curEnd % 2 == 1);
        // The shared point at each joint was already added by the previous segment, so it is
        // skipped to avoid duplicate vertices.
        var skipFirst = merged.Count > 0;

        if (reversed)
        {
          for (var i = pts.Count - 1 - (skipFirst ? 1 : 0); i >= 0; i--)
            merged.Add(pts[i]);
        }
        else
        {
          for (var i = (skipFirst ? 1 : 0); i < pts.Count; i++)
            merged.Add(pts[i]);
        }

        // The opposite end of this segment.
        var otherEnd = reversed ? 2 * segIdx : 2 * segIdx + 1;
        if (pairing[otherEnd] == -1) break;
        curEnd = pairing[otherEnd];
      }

      return merged;
    }

    private static MergedPolyline ToMerged(List<XYZ> centerline, double halfWidth,
      bool closed)
    {
      return new MergedPolyline
      {
        Centerline = centerline,
        HalfWidth = halfWidth,
        Closed = closed
      };
    }

    private readonly List<Input> m_inputs = new List<Input>();

    private sealed class Input
    {
      public List<XYZ> Centerline;
      public double HalfWidth;
      public bool Closed;
    }

    public struct MergedPolyline
    {
      public List<XYZ> Centerline;
      public double HalfWidth;
      public bool Closed;
    }
  }
}
