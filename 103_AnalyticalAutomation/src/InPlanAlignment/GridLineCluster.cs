/*
 * Groups line-shaped elements in plan into grid-line clusters, in two stages. Directions are
 * collected with AddNewDirDataPoint, and RunGridLineDirClustering reduces them to reference lines,
 * one per direction whose accumulated count exceeds one. Element points are collected with
 * AddNewDataPoint. For one reference line, RunGridLineClustering keeps the points whose lines run
 * within AngleDeviation of it and tries a range of cluster counts in parallel. Each try seeds
 * parallel lines across the spread of points, moves them with a weighted k-means loop, then merges
 * lines lying closer than MinimumDistBetweenClusters. The static tolerances are shared by every
 * instance and are set by ComputeTolerances, which should run before clustering.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Analytical.DSExtension.Extension;
using LineSegment = Analytical.DSExtension.Extension.LineSegment;
using plane = Autodesk.DesignScript.Geometry.Plane;
using uv = Autodesk.DesignScript.Geometry.UV;

namespace AnalyticalAutomation.InPlanAlignment
{
    internal class GridLineCluster
    {
        /// <summary>
        /// Base spacing in feet; ComputeTolerances converts it with the converter and scales it by
        /// factorForClusterDistance.
        /// </summary>
        public static double MinDistanceBetweenClustersInFeet = 1.0;
        /// <summary>
        /// These three are zero until ComputeTolerances assigns them; with a zero spacing,
        /// CalculateMinimumNumberOfClusters would divide by zero.
        /// </summary>
        public static double MinimumDistBetweenClusters { get; set; }
        public static double MaximumDistanceFromElementToCluster { get; set; }
        public static double AngleDeviation { get; set; }

        /// <summary>
        /// Points to cluster; RunGridLineClustering works on filtered copies, so a run does not
        /// change these.
        /// </summary>
        private List<DataPoint> DataPoints =
            new List<DataPoint>();
        /// <summary>
        /// Maps an index into DirDataPoints to the angle of the first point stored there;
        /// AddNewDirDataPoint matches new angles against these values.
        /// </summary>
        private Dictionary<int, double> m_mpLineDirections =
            new Dictionary<int, double>();

        /// <summary>
        /// One entry per distinct direction; its prLength holds the total length and the count of
        /// lines folded into it.
        /// </summary>
        private List<DirDataPoint> DirDataPoints = new List<DirDataPoint>();
        private BaseDirectionClusters m_directionClusteringData = new BaseDirectionClusters();

        /// <summary>
        /// Base angle tolerance, multiplied by factorForDeviation in ComputeTolerances.
        /// </summary>
        private const double AngleTol = 1.0;
        /// <summary>
        /// Snap tolerance passed to Utils.GetRational when dropping clusters whose line
        /// coefficients coincide.
        /// </summary>
        private const double m_ClusterSnapTol = 0.01;
        /// <summary>
        /// Fraction used both to widen each seeding region on each side and to take ten percent off
        /// the minimum cluster count.
        /// </summary>
        private const double RegionOverlap = 0.1;

        public plane RefPlane { get; set; }
        /// <summary>
        /// Holds the direction clusters stored by RunGridLineDirClustering under key 0.0.
        /// </summary>
        public BaseDirectionClusters DirectionClusteringData
        {
            get { return m_directionClusteringData; }
        }

        /// <summary>
        /// A null plane leaves RefPlane unset.
        /// </summary>
        public GridLineCluster(plane refPlane)
        {
            if (refPlane != null)
            {
                RefPlane = refPlane;
            }
        }

        /// <summary>
        /// Returns null when there are no points, or when fewer than two run along dir. Otherwise
        /// it returns the distribution for the smallest tried count whose points all ended within
        /// MaximumDistanceFromElementToCluster of a cluster, or, if no count managed that, the
        /// distribution for the largest count.
        /// </summary>
        public ClusterDistribution RunGridLineClustering(Tuple<double, double, double> dir)
        {
            if (!DataPoints.Any())
            {
                return null;
            }

            var vctSubsetDataPts = new List<DataPoint>();
            // The subset holds copies whose Lines are rebuilt as lines through each start point
            // along dir.
            FilterDataPointsBasedOnDirection(dir, ref vctSubsetDataPts);
            if (vctSubsetDataPts.Count() < 2)
            {
                return null;
            }

            var mpClusters = new ConcurrentBag<Tuple<int, ClusterDistribution, bool>>();
            // Example: points spread over 20 units with spacing 2 give a minimum of 9 clusters and
            // a maximum of ceil(13.5) = 14, so counts 9 through 14 are tried.
            int nMinNumClusters = CalculateMinimumNumberOfClusters(dir, vctSubsetDataPts);
            int nMaxNumClusters = (int)Math.Ceiling(nMinNumClusters * 1.5);
            // Each count runs independently. Break after a success stops higher counts from
            // starting, while Parallel.For still completes every lower count, so the lowest
            // successful count is always collected.
            Parallel.For(nMinNumClusters, nMaxNumClusters + 1, (n, loopState) =>
            {
                bool bAllPointsWithinTolerance = false;
                // Each iteration works on its own copies because OptimiseClusters and
                // VerifyClusters overwrite NearestClusterIndex on the points they get; shared
                // points would be changed by concurrent iterations.
                var vctClonedDataPts = new List<DataPoint>();
                foreach (var pt in vctSubsetDataPts)
                {
                    vctClonedDataPts.Add(new DataPoint(pt));
                }

                var cluster = new ClusterDistribution();
                InitiateRegionalClusters(dir, n, vctClonedDataPts, cluster.Clusters, false);
                // Objective is the weighted mean squared distance before VerifyClusters merges any
                // clusters.
                cluster.Objective = OptimiseClusters(vctClonedDataPts, ref cluster.Clusters);
                cluster.Clusters = VerifyClusters(cluster.Clusters, ref vctClonedDataPts, ref bAllPointsWithinTolerance);

                // After VerifyClusters, NearestClusterIndex is a position in cluster.Clusters, so
                // DataPointDistribution maps that position to the ids of the points assigned to
                // it.
                for (int i = 0; i < vctClonedDataPts.Count(); ++i)
                {
                    if (cluster.DataPointDistribution.ContainsKey(vctClonedDataPts[i].NearestClusterIndex))
                    {
                        cluster.DataPointDistribution[vctClonedDataPts[i].NearestClusterIndex].Add(vctClonedDataPts[i].Id);
                    }
                    else
                    {
                        cluster.DataPointDistribution[vctClonedDataPts[i].NearestClusterIndex] = new List<long> { vctClonedDataPts[i].Id };
                    }
                }

                mpClusters.Add(Tuple.Create(n, cluster, bAllPointsWithinTolerance));
                if (bAllPointsWithinTolerance)
                {
                    loopState.Break();
                }

                return;
            });

            // Sorting by count restores the order that the concurrent bag does not keep.
            var vctClusters = mpClusters.ToList().OrderBy(x => x.Item1);
            if (vctClusters == null || vctClusters.Count() == 0)
            {
                return null;
            }

            var vctOptimalCluster = vctClusters.FirstOrDefault(x => x.Item3);
            if (vctOptimalCluster != null)
            {
                return vctOptimalCluster.Item2;
            }

            // No count met the tolerance, so the largest count tried is used.
            return vctClusters.Last().Item2;
        }

        /// <summary>
        /// Runs weighted k-means on line coefficients. Each point goes to its nearest cluster line,
        /// and each cluster that is not high priority moves to the weight-averaged coefficients of
        /// its points. This repeats until no assignment changes or eleven passes have run. Clusters
        /// whose coefficients snap to the same rational tuple are then reduced to the first one,
        /// and the caller's list is replaced through ref. Per-cluster Variance is set, and the
        /// weighted mean squared distance of points to their lines is returned.
        /// </summary>
        public double OptimiseClusters(List<DataPoint> vctDataPts, ref List<ClusterCentre> vctClusters)
        {
            int nClusterCount = vctClusters.Count();
            foreach (var dataPt in vctDataPts)
            {
                var tpNearestCluster = FindNearestCluster(dataPt, vctClusters);
                dataPt.NearestClusterIndex = tpNearestCluster.Item1;
                dataPt.NearestClusterDistance = tpNearestCluster.Item2;
            }

            bool bNeedToChange = true;
            int nLoopCounter = 0;
            while (bNeedToChange)
            {
                // The counter starts at 0 and the loop stops once it exceeds 10, so at most eleven
                // passes run.
                if (nLoopCounter > 10)
                {
                    break;
                }

                bNeedToChange = false;
                var nSumX = new List<double>(new double[nClusterCount]);
                var nSumY = new List<double>(new double[nClusterCount]);
                var nSumZ = new List<double>(new double[nClusterCount]);
                var nWeights = new List<double>(new double[nClusterCount]);
                for (int i = 0; i < vctDataPts.Count(); ++i)
                {
                    var dataPt = vctDataPts.ElementAt(i);
                    // Only the first line of each point feeds the weighted average.
                    var (x, y, z) = dataPt.Lines.First();
                    double nX = x;
                    double nY = y;
                    double nZ = z;
                    double nWeight = dataPt.Weight;
                    nSumX[dataPt.NearestClusterIndex] += nX * nWeight;
                    nSumY[dataPt.NearestClusterIndex] += nY * nWeight;
                    nSumZ[dataPt.NearestClusterIndex] += nZ * nWeight;
                    nWeights[dataPt.NearestClusterIndex] += nWeight;
                }

                for (int i = 0; i < nClusterCount; ++i)
                {
                    // High-priority clusters stay where they were seeded, and a cluster with no
                    // weight keeps its location instead of dividing by zero.
                    if (nWeights[i] != 0 && !vctClusters[i].IsHighPriorityCluster)
                    {
                        var nX = nSumX[i] / nWeights[i];
                        var nY = nSumY[i] / nWeights[i];
                        var nZ = nSumZ[i] / nWeights[i];

                        // Example: points with C = -4 (weight 1) and C = -6 (weight 3) and equal A
                        // and B give C = (-4 - 18) / 4 = -5.5.
                        vctClusters[i].ClusterLocation = new LineSegment(new Tuple<double, double, double>(nX, nY, nZ));
                    }
                }

                foreach (var dataPt in vctDataPts)
                {
                    var tpNearestCluster = FindNearestCluster(dataPt, vctClusters);
                    // This reassignment does not refresh NearestClusterDistance.
                    if (dataPt.NearestClusterIndex != tpNearestCluster.Item1)
                    {
                        bNeedToChange = true;
                    }
                    dataPt.NearestClusterIndex = tpNearestCluster.Item1;
                }

                nLoopCounter++;
            }

            var vctNewClusters = new List<ClusterCentre>();
            var mpClusters = new HashSet<Tuple<int, int, int>>();
            foreach (var pCluster in vctClusters)
            {
                // Coefficients within m_ClusterSnapTol of each other snap to the same key, so
                // near-identical clusters keep only the first, and ClusterId is renumbered to the
                // position in the new list.
                var prRational = Utils.GetRational(pCluster.ClusterLocation.LineCoefficients, m_ClusterSnapTol);
                if (!mpClusters.Contains(prRational))
                {
                    mpClusters.Add(prRational);
                    pCluster.ClusterId = vctNewClusters.Count();
                    vctNewClusters.Add(pCluster);
                }
            }

            vctClusters = vctNewClusters;
            // Indices are recomputed because dropping duplicates shifts positions.
            foreach (var dataPt in vctDataPts)
            {
                var tpNearestCluster = FindNearestCluster(dataPt, vctClusters);
                dataPt.NearestClusterIndex = tpNearestCluster.Item1;
            }

            var nTotalDist = 0.0;
            var nTotalWeight = 0.0;
            // Sized by the original count, which is never smaller than the deduplicated count.
            var vctDist = new List<double>(new double[nClusterCount]);
            var vctWeight = new List<double>(new double[nClusterCount]);
            for (int i = 0; i < vctDataPts.Count(); ++i)
            {
                var dataPt = vctDataPts[i];
                var (A, B, C) = vctClusters[dataPt.NearestClusterIndex].ClusterLocation.LineCoefficients;
                double nA = A;
                double nB = B;
                double nC = C;
                // Perpendicular distance from the start point to Ax + By + C = 0. Example: line
                // (0, 1, -5) and point (3, 8) give |8 - 5| / 1 = 3, which adds 9 times the weight.
                var nDist = Math.Abs((nA * dataPt.StartPoint.X + nB * dataPt.StartPoint.Y + nC) / Math.Sqrt(Math.Pow(nA, 2) + Math.Pow(nB, 2)));
                var nWeight = dataPt.Weight;
                var nAddDist = Math.Pow(nDist, 2) * dataPt.Weight;
                nTotalDist += nAddDist;
                nTotalWeight += nWeight;
                vctDist[dataPt.NearestClusterIndex] += nAddDist;
                vctWeight[dataPt.NearestClusterIndex] += nWeight;
            }

            // Dividing by total weight gives a weighted mean, so objectives stay comparable
            // between subsets with different weights.
            nTotalDist /= nTotalWeight;
            for (int i = 0; i < vctClusters.Count(); ++i)
            {
                vctClusters[i].Variance = vctDist[i] / vctWeight[i];
            }

            return nTotalDist;
        }

        /// <summary>
        /// Linear scan over each cluster's line coefficients. A later cluster replaces the current
        /// best only when Utils.IsLessThan ranks it closer, and an empty list returns index -1 with
        /// Double.MaxValue.
        /// </summary>
        public Tuple<int, double> FindNearestCluster(DataPoint dataPt, List<ClusterCentre> vctClusters)
        {
            var nMinDist = Double.MaxValue;
            var nMinDistIdx = -1;
            for (int i = 0; i < vctClusters.Count; ++i)
            {
                var tpClusterLoc = vctClusters[i].ClusterLocation.LineCoefficients;
                var nClusterDist = Utils.DistanceFromPointToLine(dataPt.StartPoint, tpClusterLoc);
                if (Utils.IsLessThan(nClusterDist, nMinDist))
                {
                    nMinDist = nClusterDist;
                    nMinDistIdx = i;
                }
            }

            return new Tuple<int, double>(nMinDistIdx, nMinDist);
        }

        /// <summary>
        ///     We have high priority clusters (for example, gridlines or room separation lines).
        ///     These will not be optimised.
        /// </summary>
        /// <param name="dataPoints">Data points that will be used to generate the high priority clusters</param>
        private List<ClusterCentre> ComputeHighPriorityClusters(List<DataPoint> dataPoints)
        {
            var newClusterCentres = new List<ClusterCentre>();
            if (dataPoints.Count == 0)
            {
                return newClusterCentres;
            }

            for (int i = 0; i < dataPoints.Count; ++i)
            {
                if (dataPoints[i] == null || dataPoints[i].Lines.Count == 0)
                {
                    continue;
                }

                newClusterCentres.Add(new ClusterCentre(new LineSegment(dataPoints[i].Lines.First())) { IsHighPriorityCluster = true });
            }

            return newClusterCentres;
        }

        /// <summary>
        /// Adds high-priority clusters first, with ids from 0, built from the points whose Weight
        /// exceeds 1.01. It then splits the range of offsets relative to dir into nNumClusters
        /// equal, slightly overlapping regions and seeds one cluster per non-empty region. An empty
        /// region seeds nothing, so fewer than nNumClusters regional clusters can result. The
        /// ClusterId values set here are renumbered later by OptimiseClusters.
        /// </summary>
        public void InitiateRegionalClusters(Tuple<double, double, double> dir, int nNumClusters, List<DataPoint> vctDataPts, List<ClusterCentre> vctClusters, bool useRandomAsignement = false)
        {
            var (vMin, vMax) = ComputeVBounds(dir, vctDataPts);
            var vMin1 = vMin;
            // Example: offsets from 0 to 30 with 3 clusters give regions of width 10.
            double nDelta = (vMax - vMin1) / nNumClusters;
            List<List<int>> vctRegions = FindRegions(dir, vctDataPts, nNumClusters, nDelta);
            var vctHighPriorityDataPts = vctDataPts.Where(x => x.Weight > 1.01).ToList();
            var vctAutoGeneratedClusters = ComputeHighPriorityClusters(vctHighPriorityDataPts);
            for (int i = 0; i < vctAutoGeneratedClusters.Count; ++i)
            {
                var cc = vctAutoGeneratedClusters[i];
                cc.ClusterId = i;
                vctClusters.Add(cc);
            }

            // dir is read as line coefficients, and its A and B become the A and B of every seed
            // line.
            var (a, b, c) = dir;
            double nPerpA = a;
            double nPerpB = b;
            var rnd = new Random();
            for (int i = 0; i < nNumClusters; ++i)
            {
                var vctRegion = vctRegions[i];
                if (vctRegion.Any())
                {
                    int idx;
                    DataPoint dataPt;
                    // Without random assignment, the seed is the first point placed in the region.
                    if (useRandomAsignement)
                    {
                        int nRndIdx = (int)(rnd.NextDouble() * (vctRegion.Count - 1));
                        idx = vctRegion[nRndIdx];
                    }
                    else
                    {
                        idx = vctRegion[0];
                    }

                    dataPt = vctDataPts[idx];
                    // C is chosen so the line passes through the start point, parallel to dir.
                    // Example: dir (0, 1, 0) and a point at (3, 5) give (0, 1, -5), the line y =
                    // 5.
                    var line = new LineSegment(new Tuple<double, double, double>(nPerpA, nPerpB, -nPerpA * dataPt.StartPoint.X - nPerpB * dataPt.StartPoint.Y));
                    var cc = new ClusterCentre(line);
                    cc.ClusterId = vctClusters.Count + i;
                    vctClusters.Add(cc);
                }
            }
        }

        /// <summary>
        /// Divides the spread of offsets by the cluster spacing, rounds, then takes off ten percent
        /// and truncates. Example: a spread of 6 with spacing 2 gives 3, then 3 - 0.3 = 2.7, so 2.
        /// Any result below one becomes one.
        /// </summary>
        private int CalculateMinimumNumberOfClusters(Tuple<double, double, double> refDir, List<DataPoint> vctDataPts)
        {
            var (nMin, nMax) = ComputeVBounds(refDir, vctDataPts);
            var nMin1 = (int)Math.Round((nMax - nMin) / MinimumDistBetweenClusters);
            if (nMin1 < 1)
            {
                return 1;
            }

            nMin1 = (int)Math.Max(1.0, nMin1 - nMin1 * RegionOverlap);
            return nMin1;
        }

        /// <summary>
        /// Each region spans delta, widened on both sides by RegionOverlap times delta. Example:
        /// minimum 0 and delta 10 give [-1, 11], [9, 21] and so on. A point goes to the first
        /// region containing its V coordinate, so a point at 10 lands only in region 0, and no
        /// point is placed twice.
        /// </summary>
        private List<List<int>> FindRegions(Tuple<double, double, double> refDir, List<DataPoint> vctDataPts, int numClusters, double delta)
        {
            var (m, _) = ComputeVBounds(refDir, vctDataPts);
            double nMin = m;
            var vctStartEndPts = new List<(double StartPt, double EndPt)>();
            for (int i = 0; i < numClusters; ++i)
            {
                double nMin1 = nMin + i * delta - delta * RegionOverlap;
                var nMax = nMin + (i + 1) * delta + delta * RegionOverlap;
                vctStartEndPts.Add((nMin1, nMax));
            }

            var line = new LineSegment(refDir);
            var vctRegions = Enumerable.Range(0, numClusters).Select(i => new List<int>(numClusters)).ToList();
            for (int i = 0; i < vctDataPts.Count(); ++i)
            {
                DataPoint dataPt = vctDataPts[i];
                // Uses the same V coordinate as ComputeVBounds, so region limits and point
                // positions share one scale.
                var nNodeDist = line.UVTransform(uv.ByCoordinates(dataPt.StartPoint.X, dataPt.StartPoint.Y)).V;
                for (int j = 0; j < numClusters; ++j)
                {
                    if (vctStartEndPts[j].StartPt <= nNodeDist && nNodeDist <= vctStartEndPts[j].EndPt)
                    {
                        vctRegions[j].Add(i);
                        break;
                    }
                }
            }

            return vctRegions;
        }

        /// <summary>
        /// Null is ignored; the point is stored as given and copied only when a run filters it.
        /// </summary>
        public void AddNewDataPoint(DataPoint loc)
        {
            if (loc == null)
            {
                return;
            }

            DataPoints.Add(loc);
        }

        /// <summary>
        /// Folds the new direction into the first stored direction whose angle lies within
        /// AngleDeviation, adding its length and one to the count; the stored angle stays that of
        /// the first point. With no match, the point is stored and its index is mapped to its
        /// angle. New angles are compared only with stored angles, so the order of calls can change
        /// the grouping.
        /// </summary>
        public void AddNewDirDataPoint(DirDataPoint pt)
        {
            if (pt == null)
            {
                return;
            }

            int nMpIndex = -1;
            foreach (var pElement in m_mpLineDirections)
            {
                if (Utils.AlmostEqual(pElement.Value, pt.Angle, AngleDeviation))
                {
                    nMpIndex = pElement.Key;
                    break;
                }
            }
            if (nMpIndex == -1)
            {
                int nSize = DirDataPoints.Count();
                DirDataPoints.Add(pt);
                m_mpLineDirections[nSize] = pt.Angle;
            }
            else
            {
                var tpLocation = DirDataPoints[nMpIndex];
                var (nLength, nCount) = tpLocation.prLength;
                // The new point's own count is not added; each fold adds exactly one.
                tpLocation.prLength = new Tuple<double, int>(pt.prLength.Item1 + nLength, nCount + 1);
            }
        }

        /// <summary>
        /// Keeps the directions whose accumulated count exceeds one and makes each a
        /// DirClusterCentre numbered in order. The list is stored in DirectionClusteringData under
        /// key 0.0, and one reference line per kept angle is returned from
        /// Utils.GetLineInDirection. With no stored directions, the result is an empty list.
        /// </summary>
        public List<Tuple<double, double, double>> RunGridLineDirClustering()
        {
            var refLines = new List<Tuple<double, double, double>>();
            if (!DirDataPoints.Any())
            {
                return refLines;
            }

            var vctDirDataPts = new List<DirDataPoint>();
            foreach (var directionPt in DirDataPoints)
            {
                if (directionPt.prLength.Item2 > 1)
                {
                    vctDirDataPts.Add(directionPt);
                }
            }

            var vctClusters = new List<DirClusterCentre>();
            for (int i = 0; i < vctDirDataPts.Count(); ++i)
            {
                var pt = vctDirDataPts[i];
                DirClusterCentre newClusters = new DirClusterCentre();
                newClusters.Angle = pt.Angle;
                newClusters.ClusterId = i;
                vctClusters.Add(newClusters);
            }

            m_directionClusteringData.mpClusters.Add(0.0, vctClusters);
            foreach (var cluster in vctClusters)
            {
                refLines.Add(Utils.GetLineInDirection(cluster.Angle));
            }
            return refLines;
        }

        /// <summary>
        /// Returns the smallest and largest V coordinate of the start points relative to dir; an
        /// empty list returns (Double.MaxValue, Double.MinValue), with the minimum above the
        /// maximum.
        /// </summary>
        private Tuple<double, double> ComputeVBounds(Tuple<double, double, double> dir,
                                         List<DataPoint> vctSubset)
        {
            var refLine = new LineSegment(dir);
            Tuple<double, double> vBound = new Tuple<double, double>(Double.MaxValue, Double.MinValue);
            foreach (var subset in vctSubset)
            {
                var nLoc = refLine.UVTransform(uv.ByCoordinates(subset.StartPoint.X, subset.StartPoint.Y)).V;
                vBound = new Tuple<double, double>(Math.Min(vBound.Item1, nLoc), Math.Max(vBound.Item2, nLoc));
            }

            return vBound;
        }

        /// <summary>
        /// Builds the subset for one direction. Each point gets a copy with Objective, StartPoint,
        /// Weight and Id, and for every original line within AngleDeviation of lineDir, a line
        /// through StartPoint along lineDir is added. Points with no such line are left out, and
        /// the copies carry no cluster assignment. Returns the indices in DataPoints of the kept
        /// points.
        /// </summary>
        private List<int> FilterDataPointsBasedOnDirection(Tuple<double, double, double> lineDir, ref List<DataPoint> vctSubset)
        {
            var vctIndices = new List<int>();
            // The geometry vectors are disposed by the using blocks.
            using (var currDirVector = Utils.GetVectorFromLine(lineDir))
            {
                for (int i = 0; i < DataPoints.Count(); ++i)
                {
                    DataPoint newDataPoint = DataPoints[i];
                    var newDataPt = new DataPoint();
                    newDataPt.Objective = newDataPoint.Objective;
                    newDataPt.StartPoint = newDataPoint.StartPoint;
                    newDataPt.Weight = newDataPoint.Weight;
                    newDataPt.Id = newDataPoint.Id;
                    // Every matching line yields coefficients built from the same two points, and
                    // the set keeps one entry per distinct tuple.
                    var mpLines = new HashSet<Tuple<double, double, double>>();
                    foreach (var line in newDataPoint.Lines)
                    {
                        using (var pointDirVector = Utils.GetVectorFromLine(line))
                        {
                            if (Utils.IsLessThan(Utils.GetAproximateAngle(currDirVector.AngleWithVector(pointDirVector)), AngleDeviation))
                            {
                                mpLines.Add(Utils.ComputeLineCoefficients(newDataPoint.StartPoint,
                                                                    newDataPoint.StartPoint.Add(currDirVector)));
                            }
                        }
                    }

                    if (mpLines.Count() > 0)
                    {
                        foreach (var line in mpLines)
                        {
                            newDataPt.Lines.Add(line);
                        }
                        vctSubset.Add(newDataPt);
                        vctIndices.Add(i);
                    }
                }
            }

            return vctIndices;
        }

        /// <summary>
        /// Returns null when Utils.GetClustersMergeLine finds no line; the merged cluster is high
        /// priority if either input was.
        /// </summary>
        private ClusterCentre MergeClusters(ClusterCentre cc1, ClusterCentre cc2)
        {
            var tpLine = Utils.GetClustersMergeLine(cc1, cc2);
            if (tpLine != null)
            {
                return new ClusterCentre(new LineSegment(tpLine)) { IsHighPriorityCluster = cc1.IsHighPriorityCluster || cc2.IsHighPriorityCluster };
            }
            return null;
        }

        /// <summary>
        /// Merges pairs of clusters closer than MinimumDistBetweenClusters when every point
        /// assigned to either lies within MaximumDistanceFromElementToCluster of the merge line;
        /// two high-priority clusters are never paired. Scheduled merges are applied, points are
        /// reassigned, and the method calls itself on the result. Each merging pass leaves fewer
        /// clusters than it got, so the recursion ends at the first pass with nothing to merge.
        /// </summary>
        private List<ClusterCentre> VerifyClusters(List<ClusterCentre> clusters,
                       ref List<DataPoint> vctSubsetDataPts,
                       ref bool allPointsWithinTolerance)
        {
            allPointsWithinTolerance = true;
            var updatedClusters = new List<ClusterCentre>();
            Dictionary<int, List<int>> mpClustersToBeMerged = new Dictionary<int, List<int>>();
            for (int idx = 0; idx < clusters.Count(); ++idx)
            {
                // A cluster already scheduled as an earlier cluster's partner is handled by that
                // merge, so it is neither scanned nor copied here.
                if (mpClustersToBeMerged.Values.Where(x => x.Contains(idx)).Any())
                {
                    continue;
                }

                var highPriorityCluster = clusters[idx].IsHighPriorityCluster;
                bool changeNotReqrd = true;
                var clusterLine = clusters[idx].ClusterLocation.LineCoefficients;

                for (int jdx = idx + 1; jdx < clusters.Count(); ++jdx)
                {
                    var hasHighPriority = clusters[jdx].IsHighPriorityCluster;
                    if (highPriorityCluster && hasHighPriority)
                    {
                        continue;
                    }

                    var otherClusterLine = clusters[jdx].ClusterLocation.LineCoefficients;
                    if (Utils.IsLessThan(Utils.DistanceBetweenLines(clusterLine, otherClusterLine), MinimumDistBetweenClusters))
                    {
                        bool bWithinTol = true;
                        // Points are gathered by their current NearestClusterIndex, which at this
                        // stage refers to positions in clusters.
                        var vct1 = vctSubsetDataPts.Where(x => x.NearestClusterIndex == idx).ToList();
                        vct1.AddRange(vctSubsetDataPts.Where(x => x.NearestClusterIndex == jdx).ToList());

                        var line = Utils.GetClustersMergeLine(clusters[idx], clusters[jdx]);
                        if (line != null)
                        {
                            foreach (var dataPt in vct1)
                            {
                                if (Utils.IsLessThan(MaximumDistanceFromElementToCluster, Utils.DistanceFromPointToLine(dataPt.StartPoint, line)))
                                {
                                    bWithinTol = false;
                                    break;
                                }
                            }

                            if (bWithinTol)
                            {
                                // Only the first partner in each list is used when merging below,
                                // so any further partners added here are kept as separate clusters
                                // for the next pass.
                                if (mpClustersToBeMerged.ContainsKey(idx))
                                {
                                    mpClustersToBeMerged[idx].Add(jdx);
                                    changeNotReqrd = false;
                                }
                                else if (!mpClustersToBeMerged.Values.Where(x => x.Contains(jdx)).Any())
                                {
                                    mpClustersToBeMerged.Add(idx, new List<int> { jdx });
                                    changeNotReqrd = false;
                                }
                            }
                        }
                    }
                }

                if (changeNotReqrd)
                {
                    var pCluster = new ClusterCentre(clusters[idx]);
                    // These ids count from 1, while NearestClusterIndex holds 0-based list
                    // positions.
                    pCluster.ClusterId = updatedClusters.Count() + 1;
                    updatedClusters.Add(pCluster);
                }
            }

            if (mpClustersToBeMerged.Any())
            {
                foreach (var merge in mpClustersToBeMerged)
                {
                    // Each key merges only with its first partner.
                    var cc = MergeClusters(clusters[merge.Key], clusters[merge.Value.First()]);
                    if (cc != null)
                    {
                        cc.ClusterId = updatedClusters.Count() + 1;
                        updatedClusters.Add(cc);
                    }
                }

                var mergedPartners = new HashSet<int>(mpClustersToBeMerged.Select(m => m.Value.First()));
                foreach (var other in mpClustersToBeMerged.SelectMany(m => m.Value.Skip(1)).Distinct())
                {
                    if (!mergedPartners.Contains(other))
                    {
                        var pOther = new ClusterCentre(clusters[other]);
                        pOther.ClusterId = updatedClusters.Count() + 1;
                        updatedClusters.Add(pOther);
                    }
                }

                // Positions have changed, so points are reassigned before the recursive call,
                // which reads NearestClusterIndex to gather points.
                foreach (var dataPt in vctSubsetDataPts)
                {
                    var tpClusterDist = FindNearestCluster(dataPt, updatedClusters);
                    dataPt.NearestClusterIndex = tpClusterDist.Item1;
                }

                // The recursive result replaces this level's clusters; the loop below then sets
                // the flag and the point assignments against them.
                updatedClusters = VerifyClusters(updatedClusters, ref vctSubsetDataPts, ref allPointsWithinTolerance);
            }

            // Runs on the final list, so NearestClusterIndex points into the returned clusters;
            // the flag turns false if Utils.IsLessThan does not rank any point's nearest distance
            // below the limit.
            foreach (var point in vctSubsetDataPts)
            {
                var tpClusterDist = FindNearestCluster(point, updatedClusters);
                if (!Utils.IsLessThan(tpClusterDist.Item2, MaximumDistanceFromElementToCluster))
                {
                    allPointsWithinTolerance = false;
                }
                point.NearestClusterIndex = tpClusterDist.Item1;
            }

            return updatedClusters;
        }

        /// <summary>
        /// Sets the shared tolerances for all instances. Example: a converted spacing of 1 with
        /// factorForClusterDistance 2 gives MinimumDistBetweenClusters 2 and
        /// MaximumDistanceFromElementToCluster 2 / 2 + 0.1 = 1.1, and factorForDeviation 3 gives
        /// AngleDeviation 3.
        /// </summary>
        internal static void ComputeTolerances(double factorForClusterDistance, double factorForDeviation)
        {
            MinimumDistBetweenClusters = DynamoCoreExtensionsTeltaLia.Converter.FromRevit(MinDistanceBetweenClustersInFeet) * factorForClusterDistance;
            MaximumDistanceFromElementToCluster = MinimumDistBetweenClusters / 2 + MinimumDistBetweenClusters * 0.05;
            AngleDeviation = AngleTol * factorForDeviation;
        }
    }
}
