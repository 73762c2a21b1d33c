/*
 * Finds the host faces that each end of a free-form rebar should be trimmed or extended to, and
 * turns them into start and end constraints on the rebar data. The constructor first reads custom
 * constraints to build the host-face pool and the per-end ignore lists. For each end it either
 * reuses the existing constraint's targets or searches the candidate faces nearest to the bar
 * ends. FindConstraintTargets collects candidate faces once, picks the closest face per bar,
 * merges it into the start or end ComposedFace and calls CreateConstraint. The static members
 * handle two-arc circular stirrups: checking them, extending their arcs by constraint offsets and
 * creating constraints from host faces.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FreeFormRebar
{
	public class RebarConstraintFinder
	{
		#region members

		/// <summary>
		/// Supplies the document, the current constraints and the bar geometry, and receives every
		/// constraint this class creates.
		/// </summary>
		RebarTrimExtendData m_Data;

		/// <summary>
		/// Faces collected for the start end, together with the offset used when the start
		/// constraint is created.
		/// </summary>
		ComposedFace m_startTargetFaces;
		ComposedFace m_endTargetFaces;

		/// <summary>
		/// Faces of every candidate host element. This stays null until GetAllConstraintCandidates
		/// finds at least one face, and it is filled only once after that.
		/// </summary>
		List<FreeFormFace> m_ConstraintCandidateFaces;
		List<FreeFormFace> m_HostFaces;
		
		/// <summary>
		/// Extra element whose faces are added to the candidates on top of those referenced by the
		/// host faces.
		/// </summary>
		ElementId m_hostForConstraintCandidates;

		/// <summary>
		/// Whether the constraint for each end measures to cover or to the host face. They default
		/// to cover and are overwritten from an existing non-surface constraint.
		/// </summary>
		bool m_StartToCover = true;
		bool m_EndToCover = true;
		/// <summary>
		/// Set from the result of the first successful CreateStart/EndConstraint call. After that,
		/// CreateConstraint passes only newly found faces instead of all valid refs of the end's
		/// ComposedFace.
		/// </summary>
		bool m_bStartFacesSetOnce = false;
		bool m_bEndFacesSetOnce = false;

		/// <summary>
		/// Constraints captured only when the cycle counter changed. CreateConstraint reuses their
		/// cover mode and offset when it recreates a constraint.
		/// </summary>
		RebarConstraint m_initialStartConstraint;
		RebarConstraint m_initialEndConstraint;
		#endregion

		#region public methods
		/// <summary>
		/// The order of steps matters here. The ignore lists and host faces are filled first,
		/// because ProcessExistingConstraint throws when an existing target is in an ignore list,
		/// and SkipThisFace reads those lists during the search. If overrideExistingConstraints is
		/// true, short-circuiting skips ProcessExistingConstraint, so the out flag keeps its false
		/// value.
		/// </summary>
		public RebarConstraintFinder(RebarTrimExtendData data, RebarCurveContainer RebarGeometry, IList<int> handlesFromHostsWithConstraintCandidates, ElementId hostForConstraintCandidates = null, bool overrideExistingConstraints = false)
		{
			FoundNewFaces = false;
			m_Data = data;
			RebarUpdateCurvesData cData = data.GetRebarUpdateCurvesData();

			m_startTargetFaces = new ComposedFace();
			m_endTargetFaces = new ComposedFace();
			m_HostFaces = new List<FreeFormFace>();
			IgnoredStartFaces = new List<FreeFormFace>();
			IgnoredEndFaces = new List<FreeFormFace>();
			IgnoredHostFaces = new List<FreeFormFace>();
			bool bSearchForConstraint = false;

			if (cData.CycleCounterChanged)
			{
				m_initialStartConstraint = cData.GetStartConstraint();
				m_initialEndConstraint = cData.GetEndConstraint();
			}

			IList<RebarConstraint> customConstraints = cData.GetCustomConstraints();//custom constraints must be done first as they override normal constraints
			// Only custom constraints whose handle tag is in the given list take part. Their faces
			// feed both the ignore lists and the host-face pool.
			foreach (RebarConstraint constraint in customConstraints)
			{
				int handle = constraint.GetCustomHandleTag();
				if (handlesFromHostsWithConstraintCandidates != null && handlesFromHostsWithConstraintCandidates.Contains(handle))
				{
					List<int> invalidFaces = GetInvalidFaces(cData, constraint);
					List<FreeFormFace> faces = FreeFormFace.GetFreeFormFacesFromConstraint(constraint);
					// GetInvalidFaces returns target indices whose offset is zero. Each index
					// picks the face at the same position in the list built from the constraint,
					// and that face goes into the ignore list for its handle.
					foreach (int invalidFaceIndex in invalidFaces)
					{
						switch (handle)
						{
							case (int)EExtendType.Host:
								IgnoredHostFaces.Add(faces[invalidFaceIndex]);
								break;
							case (int)EExtendType.Start:
								IgnoredStartFaces.Add(faces[invalidFaceIndex]);
								break;
							case (int)EExtendType.End:
								// With the NumberWithSpacing layout, zero-offset end faces are not
								// ignored, so the last bar may still target them.
								if (cData.GetLayoutRule() != RebarLayoutRule.NumberWithSpacing)
								{
									IgnoredEndFaces.Add(faces[invalidFaceIndex]);
								}
								break;
						}
					}
					// Every face of the constraint is added, ignored or not. These faces decide
					// which elements GetAllConstraintCandidates scans.
					m_HostFaces.AddRange(faces);
				}
			}
			m_hostForConstraintCandidates = hostForConstraintCandidates;
			// Pass 0 handles the start end and pass 1 the end. A new search runs only when there
			// is no usable existing constraint, or when overriding.
			for (int iStartEnd = 0; iStartEnd < 2; iStartEnd++)
			{
				bool bStart = (iStartEnd == 0);
				if (overrideExistingConstraints || !ProcessExistingConstraint(bStart, out bSearchForConstraint))
				{
					FoundNewFaces = FindConstraintTargets(bStart, RebarGeometry.BarCurves);
				}
			}
			IList<int> changedHandles = cData.GetChangedCustomHandles();
			// A new search is requested when the existing end targets changed in count, or when
			// the bar count, layout, spacing, custom handles or lost targets changed.
			SearchForConstraints = bSearchForConstraint || cData.IsBarsNumberChanged || cData.IsLayoutChanged || cData.IsSpacingChanged || (changedHandles != null && changedHandles.Count > 0) || cData.StartConstraintLostTargets || cData.EndConstraintLostTargets;
		}
		#endregion

		#region properties

		public bool SearchForConstraints { get; set; }

		public bool FoundNewFaces { get; set; }

		public RebarTrimExtendData Data { get { return m_Data; } }

		public ComposedFace StartFaces
		{
			get { return m_startTargetFaces; }
			set { m_startTargetFaces = value; }
		}

		public ComposedFace EndFaces
		{
			get { return m_endTargetFaces; }
			set { m_endTargetFaces = value; }
		}

		public IList<FreeFormFace> HostFaces { get { return m_HostFaces; } }

		public List<FreeFormFace> IgnoredStartFaces { get; set; }
		public List<FreeFormFace> IgnoredEndFaces { get; set; }
		public List<FreeFormFace> IgnoredHostFaces { get; set; }

		public bool isNbWithSpacing { get; set; }
		#endregion

		#region methods
		/// <summary>
		/// Convenience overload for one bar. Callers usually pass barNb and barCount so
		/// SkipThisFace knows whether this bar is first or last in the set.
		/// </summary>
		public bool FindConstraintTargets(bool start, TrimExtendBarInfo BarCurve, ComposedFace newFaces = null, int barNb = -1, int barCount = -1)
		{
			return FindConstraintTargets(start, new List<TrimExtendBarInfo>() { BarCurve }, newFaces, barNb, barCount);
		}

		/// <summary>
		/// For each bar, the method measures from the bar's end point along its end tangent to
		/// every candidate face it does not skip, and keeps the nearest one. If no face gives a
		/// distance, it walks the bar's curves inward from that end and measures along each curve.
		/// The distinct faces it finds are merged into the end's ComposedFace and into newFaces,
		/// their cover distance is stored, and a constraint is created. It returns true only when
		/// candidates exist and at least one face was found.
		/// </summary>
		public bool FindConstraintTargets(bool start, List<TrimExtendBarInfo> BarCurves, ComposedFace newFaces = null, int barNb = -1, int barCount = -1)
		{
			if (GetAllConstraintCandidates())
			{
				List<FreeFormFace> closestFaces = new List<FreeFormFace>();
				int barIdx = -1;
				foreach (TrimExtendBarInfo barCurve in BarCurves)
				{
					double distance = Double.MaxValue;
					barIdx++;
					// The start uses the first curve's first point, and the end uses the last
					// curve's last point.
					XYZ start1 = (start ? barCurve.Bar.First().GetEndPoint(0) : barCurve.Bar.Last().GetEndPoint(1));
					// The BasisX of the derivative transform is the tangent at that end point. At
					// the start it points into the bar, so it is negated below to point outward,
					// away from the bar.
					var transform = (start ? barCurve.Bar.First().ComputeDerivatives(barCurve.Bar.First().GetEndParameter(0), false) : barCurve.Bar.Last().ComputeDerivatives(barCurve.Bar.Last().GetEndParameter(1), false));
					XYZ direction = transform.BasisX.Normalize();
					if (start)
					{
						direction = direction.Negate();
					}

					FreeFormFace faceForThisCurve = null;
					foreach (FreeFormFace constraintCandidateFace in m_ConstraintCandidateFaces)
					{
						// When barNb is -1, the loop index stands for the bar number and the list
						// size for the count. For example, with 3 bars, index 0 is checked against
						// start faces and index 2 against end faces.
						if (SkipThisFace(constraintCandidateFace, (barNb == -1 ? barIdx : barNb), barCount == -1 ? BarCurves.Count : barCount))
						{
							continue;
						}

						// An unbound line is used, so faces lying beyond the bar end along the
						// tangent can be reached.
						Line line = Line.CreateUnbound(start1, direction);
						double distanceToLine = constraintCandidateFace.MeasureDistanceToPointOnCurve(m_Data.GetRebarUpdateCurvesData().GetDocument(), line, start1);

						if (distanceToLine < distance)
						{
							faceForThisCurve = constraintCandidateFace;
							distance = distanceToLine;
						}
					}
					if (faceForThisCurve != null)
					{
						if (!FreeFormFace.IsFaceInList(closestFaces, faceForThisCurve))
						{
							closestFaces.Add(faceForThisCurve);
						}
					}
					else
					{
						if (start)
						{
							// Fallback for the start: curves are scanned from the first onward,
							// measured from each curve's start point. The scan stops at the first
							// curve where any face returned a distance below Double.MaxValue.
							for (int curveNumber = 0; curveNumber < barCurve.Bar.Count; curveNumber++)
							{
								foreach (FreeFormFace constraintCandidateFace in m_ConstraintCandidateFaces)
								{
									if (SkipThisFace(constraintCandidateFace, (barNb == -1 ? barIdx : barNb), barCount == -1 ? BarCurves.Count : barCount))
									{
										continue;
									}

									double distanceToCurve = constraintCandidateFace.MeasureDistanceToPointOnCurve(m_Data.GetRebarUpdateCurvesData().GetDocument(), barCurve.Bar[curveNumber], barCurve.Bar[curveNumber].GetEndPoint(0));
									if (distanceToCurve < distance)
									{
										faceForThisCurve = constraintCandidateFace;
										distance = distanceToCurve;
									}
								}
								if (distance < Double.MaxValue)
								{
									break;
								}
							}
						}
						else
						{
							// Fallback for the end, mirrored: curves are scanned from the last
							// backward, measured from each curve's end point.
							for (int curveNumber = barCurve.Bar.Count - 1; curveNumber >= 0; curveNumber--)
							{
								foreach (FreeFormFace constraintCandidateFace in m_ConstraintCandidateFaces)
								{
									if (SkipThisFace(constraintCandidateFace, (barNb == -1 ? barIdx : barNb), barCount == -1 ? BarCurves.Count : barCount))
									{
										continue;
									}

									double distanceToCurve = constraintCandidateFace.MeasureDistanceToPointOnCurve(m_Data.GetRebarUpdateCurvesData().GetDocument(), barCurve.Bar[curveNumber], barCurve.Bar[curveNumber].GetEndPoint(1));
									if (distanceToCurve < distance)
									{
										faceForThisCurve = constraintCandidateFace;
										distance = distanceToCurve;
									}
								}
								if (distance < Double.MaxValue)
								{
									break;
								}
							}
						}
						if (faceForThisCurve != null)
						{
							if (!FreeFormFace.IsFaceInList(closestFaces, faceForThisCurve))
							{
								closestFaces.Add(faceForThisCurve);
							}
						}
					}
				}

				// Faces are compared with IsFaceInList rather than by reference, so a face already
				// held for this end is not added a second time.
				foreach (FreeFormFace closestFace in closestFaces)
				{
					if (start)
					{
						if (!FreeFormFace.IsFaceInList(m_startTargetFaces.Faces, closestFace))
						{
							m_startTargetFaces.Faces.Add(closestFace);
						}
					}
					else
					{
						if (!FreeFormFace.IsFaceInList(m_endTargetFaces.Faces, closestFace))
						{
							m_endTargetFaces.Faces.Add(closestFace);
						}
					}

					if (newFaces != null)
					{
						if (!FreeFormFace.IsFaceInList(newFaces.Faces, closestFace))
						{
							newFaces.Faces.Add(closestFace);
						}
					}

					// The cover distance is read from the host's cover type for that face. It is 0
					// if the lookup fails.
					double coverdistance = GetCoverDistance(closestFace.Face);
					closestFace.CoverDistance = coverdistance;
					
				}

				// The constraint is built from the faces found in this call. CreateConstraint
				// decides whether to use only these or all faces of the end.
				if (closestFaces.Count > 0)
				{
					CreateConstraint(start, closestFaces);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Ignored start faces apply only to bar 0 and ignored end faces only to bar MaxBarNb-1,
		/// while ignored host faces apply to every bar. With a single bar (MaxBarNb 1), both end
		/// checks apply.
		/// </summary>
		public bool SkipThisFace(FreeFormFace face, int barNb, int MaxBarNb)
		{
			bool skipFace = false;
			// ignore faces that do not yield bilateral splices for first and last bars
			if (barNb == 0)
			{
				skipFace = FreeFormFace.IsFaceInList(IgnoredStartFaces, face);
			}
			if (barNb == (MaxBarNb - 1))
			{
				skipFace = skipFace || FreeFormFace.IsFaceInList(IgnoredEndFaces, face);
			}
			return skipFace || FreeFormFace.IsFaceInList(IgnoredHostFaces, face);
		}

		/// <summary>
		/// Works out the offsets of even and odd bars at a spliced end from the splice position,
		/// lap and stagger lengths, and whether this rebar comes before the connected rebar in the
		/// splice chain. Both offsets are 0 when there is no splice. Example: Stagger with stagger
		/// 4 and lap 2, first in chain, gives even 4/2+2/2 = 3 and odd -(2-1) = -1.
		/// </summary>
		private void getOffsetsFromSplice(Rebar rebar, int end, out double evenBarsOffset, out double oddBarsOffset)
		{
			evenBarsOffset = 0;
			oddBarsOffset = 0;
			RebarSplice splice = rebar.GetRebarSplice(end);
			if (splice == null)
				return;
			IList<ElementId> spliceChain = RebarSpliceUtils.GetSpliceChain(rebar);
			bool firstInChain = spliceChain.IndexOf(rebar.Id) < spliceChain.IndexOf(splice.ConnectedRebarId);
			double lapLength = rebar.GetLapLength(end);
			double staggerLength = rebar.GetSpliceStaggerLength(end);
			// With a near-zero stagger, a staggered splice puts both bar groups at half the lap.
			if (splice.SplicePosition == RebarSplicePosition.Stagger)
			{
				if (MathComparisonUtils.IsAlmostZero(staggerLength))
				{
					evenBarsOffset = lapLength / 2;
					oddBarsOffset = lapLength / 2;
				}
				else
				{
					if (firstInChain)
					{
						evenBarsOffset = staggerLength / 2 + lapLength / 2;
						oddBarsOffset = -1 * (staggerLength / 2 - lapLength / 2);
					}
					else
					{
						evenBarsOffset = -1 * (staggerLength / 2 - lapLength / 2);
						oddBarsOffset = (staggerLength + lapLength) / 2;
					}
				}
			}
			else if (splice.SplicePosition == RebarSplicePosition.Overlap)
			{
				if (MathComparisonUtils.IsAlmostZero(staggerLength))
				{
					if (firstInChain)
					{
						evenBarsOffset = 0;
						oddBarsOffset = 0;
					}
					else
					{
						evenBarsOffset = lapLength;
						oddBarsOffset = lapLength;
					}
				}
				else
				{
					if (firstInChain)
					{
						evenBarsOffset = 0;
						oddBarsOffset = -staggerLength;
					}
					else
					{
						evenBarsOffset = 0 + lapLength;
						oddBarsOffset = 0 + lapLength + staggerLength;
					}
				}
			}
			else
			{
				if (MathComparisonUtils.IsAlmostZero(staggerLength))
				{
					if (firstInChain)
					{
						evenBarsOffset = lapLength;
						oddBarsOffset = lapLength;
					}
					else
					{
						evenBarsOffset = 0;
						oddBarsOffset = 0;
					}
				}
				else
				{
					if (firstInChain)
					{
						evenBarsOffset = staggerLength + lapLength;
						oddBarsOffset = lapLength;
					}
					else
					{
						evenBarsOffset = -staggerLength;
						oddBarsOffset = 0;
					}
				}
			}
			return;
		}

		/// <summary>
		/// Loads the existing constraint's targets for one end into the matching ComposedFace. It
		/// returns false when there is no constraint, when a to-surface constraint has no Plane, or
		/// when a face constraint yields no faces, and the caller then searches for faces instead.
		/// </summary>
		public bool ProcessExistingConstraint(bool start, out bool InvalidTargets)
		{
			InvalidTargets = false;
			RebarConstraint constraint = null;
			if (start)
			{
				constraint = m_Data.GetRebarUpdateCurvesData().GetStartConstraint();
			}
			else
			{
				constraint = m_Data.GetRebarUpdateCurvesData().GetEndConstraint();
			}
			if (constraint == null)
			{
				return false;
			}
			else
			{
				if (constraint.IsToSurface())
				{
					// A to-surface constraint is replaced by a single FreeFormSurface built from
					// its plane, carrying the splice offsets for even and odd bars. This replaces
					// the end's ComposedFace instead of adding to it.
					Plane plane = constraint.GetSurfaceForConstraintToSurface() as Plane;
					if (plane == null)
						return false;
					Rebar r = m_Data.GetRebarUpdateCurvesData().GetDocument().GetElement(m_Data.GetRebarUpdateCurvesData().GetRebarId()) as Rebar;

					if (start)
					{
						double offset;
						double oddBarsOffset;
						getOffsetsFromSplice(r, 0, out offset, out oddBarsOffset);
						m_startTargetFaces = new ComposedFace();
						m_startTargetFaces.Faces.Add(new FreeFormSurface(plane, start, offset, oddBarsOffset));
					}
					else
					{
						double offset;
						double oddBarsOffset;
						getOffsetsFromSplice(r, 1, out offset, out oddBarsOffset);
						m_endTargetFaces = new ComposedFace();
						m_endTargetFaces.Faces.Add(new FreeFormSurface(plane, start, offset, oddBarsOffset));

					}
					return true;
				}
				else
				{
					IList<FreeFormFace> targetFaces = FreeFormFace.GetFreeFormFacesFromConstraint(constraint);
					if (targetFaces != null && targetFaces.Count > 0)
					{
						foreach (FreeFormFace targetFace in targetFaces)
						{
							// An existing target that has been marked as ignored is treated as an
							// error, not silently dropped, so the caller must handle
							// InvalidTrimExtendFaceException.
							if (FreeFormFace.IsFaceInList(IgnoredStartFaces, targetFace) || FreeFormFace.IsFaceInList(IgnoredEndFaces, targetFace) || FreeFormFace.IsFaceInList(IgnoredHostFaces, targetFace))
							{
								throw new InvalidTrimExtendFaceException();
							}
						}
						// When fewer or more faces are recovered than the constraint has targets,
						// the out flag tells the constructor to request a new search.
						InvalidTargets = (targetFaces.Count != constraint.NumberOfTargets);
						if (start)
						{
							foreach (FreeFormFace tf in targetFaces)
							{
								if (!FreeFormFace.IsFaceInList(m_startTargetFaces.Faces, tf))
								{
									m_startTargetFaces.Faces.Add(tf);
								}
							}
							m_StartToCover = constraint.IsToCover();
							// The stored offset follows the constraint's mode: the cover distance
							// when it measures to cover, otherwise the host-face distance.
							m_startTargetFaces.Offset = m_StartToCover ? constraint.GetDistanceToTargetCover() : constraint.GetDistanceToTargetHostFace();
						}
						else
						{
							foreach (FreeFormFace tf in targetFaces)
							{
								if (!FreeFormFace.IsFaceInList(m_endTargetFaces.Faces, tf))
								{
									m_endTargetFaces.Faces.Add(tf);
								}
							}
							m_EndToCover = constraint.IsToCover();
							m_endTargetFaces.Offset = m_EndToCover ? constraint.GetDistanceToTargetCover() : constraint.GetDistanceToTargetHostFace();

						}
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Collects the geometry of every bar from the data and applies the list check below.
		/// </summary>
		public static bool CurvesCanBeExtendedToACircle( RebarTrimExtendData data)
		{

			int n = data.GetRebarUpdateCurvesData().GetBarsNumber();
			IList<IList<Curve>> curveLists = new List<IList<Curve>>();
			for (int i = 0; i < n; i++)
			{
				IList<Curve> curves = data.GetRebarUpdateCurvesData().GetBarGeometry(i);
				curveLists.Add(curves);
			}
			return CurvesCanBeExtendedToACircle(curveLists);
		}

		/// <summary>
		/// Each bar must be exactly two arcs with the same center (within the intersection epsilon)
		/// and the same radius (within 1e-09). A null list fails, and an empty list passes because
		/// no bar breaks the rule.
		/// </summary>
		public static bool CurvesCanBeExtendedToACircle(IList<IList<Curve>> curveLists)
		{
			if (curveLists == null)
				return false;
			foreach (IList<Curve> curveList in curveLists)
			{
				if (curveList.Count != 2)
					return false;
				Arc firstArc = curveList.ElementAt(0) as Arc;
				Arc secondArc = curveList.ElementAt(1) as Arc;
				if (firstArc == null || secondArc == null)
					return false;
				if (!firstArc.Center.IsAlmostEqualTo(secondArc.Center, DoubleUtils.GetIntersectionEpsilon()))
					return false;
				if (!DoubleUtils.AreEqual(firstArc.Radius, secondArc.Radius, 1e-09))
					return false;
			}
			return true;
		}

		/// <summary>
		/// The start arc is lengthened backward from its end and the second arc forward from its
		/// start, by the offsets of host-face or cover constraints. When there is no start
		/// constraint, dInitialOffset is used for the start instead, and the end has no such
		/// fallback. Every bar that has two arcs is re-added to the data as a loop.
		/// </summary>
		public static void ExtendCurvesAlongCircle(RebarTrimExtendData data, double dInitialOffset = 0)
		{
			if (data == null || data.GetRebarUpdateCurvesData() == null)
			{
				return;
			}
			int n = data.GetRebarUpdateCurvesData().GetBarsNumber();
			RebarConstraint startConstraint = data.GetRebarUpdateCurvesData().GetStartConstraint();
			double dStartOffset = 0;
			if (startConstraint != null && startConstraint.IsToHostFaceOrCover())
			{
				if (startConstraint.IsToCover())
				{
					dStartOffset = startConstraint.GetDistanceToTargetCover();
				}
				else
				{
					dStartOffset = startConstraint.GetDistanceToTargetHostFace();
				}
			}
			else if (startConstraint == null)
			{
				dStartOffset = dInitialOffset;
			}

			RebarConstraint endConstraint = data.GetRebarUpdateCurvesData().GetEndConstraint();
			double dEndOffset = 0;
			if (endConstraint != null && endConstraint.IsToHostFaceOrCover())
			{
				if (endConstraint.IsToCover())
				{
					dEndOffset = endConstraint.GetDistanceToTargetCover();
				}
				else
				{
					dEndOffset = endConstraint.GetDistanceToTargetHostFace();
				}
			}

			for (int i = 0; i < n; i++)
			{
				IList<Curve> curves = data.GetRebarUpdateCurvesData().GetBarGeometry(i);
				Arc firstArc = curves.ElementAt(0) as Arc;
				Arc secondArc = curves.ElementAt(1) as Arc;

				// A bar is skipped when its first two curves are not both arcs, so it gets no new
				// geometry.
				if (firstArc == null || secondArc == null)
					continue;
				if (!DoubleUtils.AreEqual(dStartOffset, 0.0, 1e-09))
				{
					///ExtendArcLength
					double fullLength = firstArc.Length;
					double remainingLength = fullLength + dStartOffset;

					double arcCircumference = firstArc.Radius * 2 * Math.PI;
					// The target length is brought below the arc length plus one full circle.
					// Example: radius 1 gives a circumference of about 6.283. An arc of 3 with an
					// offset of 5 gives 8, which is already below 9.283, so the arc is bound to 8
					// radians ending at its old end.
					while (!DoubleUtils.IsLessThan(remainingLength, fullLength + arcCircumference, 1e-09))//reach consistency with rebar internal surface calculation
					{
						remainingLength -= arcCircumference;
					}
					// A negative length, for example from a large negative offset, leaves the arc
					// unchanged.
					if (!DoubleUtils.IsLessThan(remainingLength, 0.0, 1e-09))
					{
						double dStartRadian = remainingLength / firstArc.Radius;
						double p0z = firstArc.GetEndParameter(1) - dStartRadian;
						firstArc.MakeBound(p0z, firstArc.GetEndParameter(1));
					}
				}

				if (!DoubleUtils.AreEqual(dEndOffset, 0.0, 1e-09))
				{
					double fullLength = secondArc.Length;
					double remainingLength = fullLength + dEndOffset;

					double arcCircumference = secondArc.Radius * 2 * Math.PI;
					while (!DoubleUtils.IsLessThan(remainingLength, fullLength + arcCircumference, 1e-09))//reach consistency with rebar internal surface calculation
					{
						remainingLength -= arcCircumference;
					}
					if (!DoubleUtils.IsLessThan(remainingLength, 0.0, 1e-09))
					{
						double dEndRadian = remainingLength / secondArc.Radius;
						double p0z = secondArc.GetEndParameter(0) + dEndRadian;
						secondArc.MakeBound(secondArc.GetEndParameter(0), p0z);
					}
				}
				IList<Curve> newCurves = new List<Curve>();
				newCurves.Add(firstArc);
				newCurves.Add(secondArc);

				data.AddBarGeometry(CurveLoop.Create(newCurves));
			}
		}

		/// <summary>
		/// Creates a start and an end constraint for circular stirrups from the valid faces of the
		/// first custom Host constraint, but only when constraints are missing or being overridden.
		/// It returns a quarter of the circumference of the largest two-arc bar. Example: a radius
		/// of 1 gives 2π·0.25 ≈ 1.571. If no bar has two arcs, the radius stays -1 and the result
		/// is negative.
		/// </summary>
		public static double CreateStartEndConstraintsForCircularStirrups(RebarTrimExtendData data, bool overrideExistingConstraints)
		{
			RebarUpdateCurvesData cData = data.GetRebarUpdateCurvesData();
			if (cData == null)
			{
				return 0.0;
			}
			/* find maximum radius */
			double fRadius = -1;
			for (int i = 0; i < cData.GetBarsNumber(); i++)
			{
				IList<Curve> curves = cData.GetBarGeometry(i);
				if (curves.Count != 2)
					continue;
				if (!(curves.ElementAt(0) is Arc))
					continue;
				if (!(curves.ElementAt(1) is Arc))
					continue;
				Arc arc = curves.ElementAt(0) as Arc;
				if (fRadius == -1 || DoubleUtils.IsLessThan(fRadius, arc.Radius, 1e-09))
					fRadius = arc.Radius;
			}
			double fCurcumference = 2.0 * Math.PI * fRadius;

			IList<Reference> validRefs = new List<Reference>();
			if (cData.GetStartConstraint() == null || overrideExistingConstraints)
			{
				foreach (RebarConstraint constraint in cData.GetCustomConstraints())
				{
					if (constraint.GetCustomHandleTag() == (int)EExtendType.Host)
					{
						List<FreeFormFace> faces = FreeFormFace.GetFreeFormFacesFromConstraint(constraint);
						foreach (FreeFormFace face in faces)
						{
							if (RebarConstraint.IsReferenceAValidFaceForConstraint(cData.GetDocument(), face.Reference))
							{
								validRefs.Add(face.Reference);
							}
						}
						// Only the first custom constraint tagged Host is used.
						break;
					}
				}
				double startOffset = fCurcumference * (0.5 - 0.25); //subtract radian = half circle only extend half circle
				//only when existing Host-Constraint are available
				if (validRefs.Count > 0)
				{
					data.CreateStartConstraint(validRefs, false, startOffset);
				}
			}
			// The end constraint uses the refs gathered for the start. When the start constraint
			// already exists and there is no override, the list is empty, so no end constraint is
			// created either.
			if ((cData.GetEndConstraint() == null || overrideExistingConstraints) && validRefs.Count > 0)
			{
				data.CreateEndConstraint(validRefs, false, 0);
			}
			return fCurcumference * (0.5 - 0.25); //subtract radian = half circle only extend half circle
		}
		#endregion

		#region private methods
		/// <summary>
		/// Builds the start or end constraint from valid face references. When the cycle counter
		/// changed and an initial constraint was captured, that constraint's cover mode and offset
		/// win over this class's own settings. Without any valid ref nothing is created, and the
		/// once-set flag keeps its value.
		/// </summary>
		void CreateConstraint(bool start, List<FreeFormFace> newFaces = null)
		{
			bool bRecreateStartConstraints = m_Data.GetRebarUpdateCurvesData().CycleCounterChanged && m_initialStartConstraint != null;
			bool bRecreateEndConstraints = m_Data.GetRebarUpdateCurvesData().CycleCounterChanged && m_initialEndConstraint != null;
			List<Reference> newlyFoundFaces = (newFaces != null) ? newFaces.Where(xx => xx.Reference != null).Select(xx => xx.Reference).ToList() : new List<Reference>();
			if (start)
			{
				List<Reference> frefs = m_bStartFacesSetOnce ? newlyFoundFaces : StartFaces.ValidRefs; //only recreate constraint on new constraints found
				CheckForValidRefs(ref frefs);
				if (frefs.Count <= 0)
					return;
				m_bStartFacesSetOnce = m_Data.CreateStartConstraint(frefs, bRecreateStartConstraints ? m_initialStartConstraint.IsToCover() : m_StartToCover, bRecreateStartConstraints ? (m_initialStartConstraint.IsToCover() ? m_initialStartConstraint.GetDistanceToTargetCover() : m_initialStartConstraint.GetDistanceToTargetHostFace()) : StartFaces.Offset);
				return;
			}

			//end constraint
			List<Reference> erefs = m_bEndFacesSetOnce ? newlyFoundFaces : EndFaces.ValidRefs; //only recreate constraint on new constraints found
			CheckForValidRefs(ref erefs);
			if (erefs.Count <= 0)
				return;
			m_bEndFacesSetOnce = m_Data.CreateEndConstraint(erefs, bRecreateEndConstraints ? m_initialEndConstraint.IsToCover() : m_EndToCover, bRecreateEndConstraints ? (m_initialEndConstraint.IsToCover() ? m_initialEndConstraint.GetDistanceToTargetCover() : m_initialEndConstraint.GetDistanceToTargetHostFace()) : EndFaces.Offset);
		}

		/// <summary>
		/// Removes references that Revit will not accept as constraint faces, in place. Stepping i
		/// back after RemoveAt keeps the following item from being skipped.
		/// </summary>
		void CheckForValidRefs(ref List<Reference> refList)
		{
			for (int i = 0; i < refList.Count; i++)
			{
				if (!RebarConstraint.IsReferenceAValidFaceForConstraint(Document, refList[i]))
				{
					refList.RemoveAt(i);
					i--;
				}
			}
		}

		/// <summary>
		/// Walks solids and, recursively, geometry instances, passing each instance's transform
		/// down to its symbol geometry. It returns null rather than an empty list when no face has
		/// a reference, so callers must check for null.
		/// </summary>
		private List<FreeFormFace> GetFacesFromElement(GeometryElement geometryElement, Transform trf = null)
		{
			List<FreeFormFace> listFFF = new List<FreeFormFace>();

			if (geometryElement != null)
			{
				foreach (GeometryObject geometryObject in geometryElement)
				{
					Solid solid = geometryObject as Solid;

					if (solid != null)
					{
						listFFF.AddRange(GetFacesFromSolid(solid, (trf == null ? Transform.Identity : Transform.Identity * trf)));
					}
					else
					{
						GeometryInstance instance = geometryObject as GeometryInstance;

						if (instance != null)
						{
							var tmpTransform = instance.Transform;
							var listForFaces = GetFacesFromElement(instance.SymbolGeometry, tmpTransform);
							if (listForFaces != null && listForFaces.Count > 0)
							{
								foreach (var facesFromElement in listForFaces)
								{
									listFFF.Add(facesFromElement);
								}
							}
						}
					}
				}
			}
			if (listFFF.Count <= 0)
			{
				return null;
			}
			else
			{
				return listFFF;
			}
		}

		/// <summary>
		/// Only faces with a reference are kept, because constraints are built from references.
		/// </summary>
		private IList<FreeFormFace> GetFacesFromSolid(Solid solid, Transform transform)
		{
			IList<FreeFormFace> freeFormFaces = new List<FreeFormFace>();
			if (solid != null && solid.Faces != null && solid.Faces.Size > 0)
			{
				foreach (Face face in solid.Faces)
				{
					if (face.Reference != null)
					{
						freeFormFaces.Add(new FreeFormFace(face, transform));
					}
				}
			}
			return freeFormFaces;
		}

		/// <summary>
		/// Any failure in the host data or cover type lookup, such as a face with no cover type,
		/// gives a cover of 0.
		/// </summary>
		private double GetCoverDistance(Face face)
		{
			try
			{
				RebarHostData host = RebarHostData.GetRebarHostData(Document.GetElement(face.Reference));
				RebarCoverType coverType = host.GetCoverType(face.Reference);
				return coverType.CoverDistance;
			}
			catch
			{
				return 0.0;
			}
		}

		/// <summary>
		/// Returns the target indices of the constraint whose offset can be read and is zero within
		/// 1e-09. The constructor uses these indices to pick the faces to ignore.
		/// </summary>
		private List<int> GetInvalidFaces(RebarUpdateCurvesData cData, RebarConstraint constraint)
		{
			List<int> faceList = new List<int>();

			for (int i = 0; i < constraint.NumberOfTargets; i++)
			{
				double offset = 0.0;
				if (ConstraintsUtils.getOffsetFromConstraintAtTarget(cData, constraint, i, out offset) && DoubleUtils.IsZero(offset, 1e-09))
				{
					faceList.Add(i);
				}
			}
			return faceList;
		}

		/// <summary>
		/// Gathers the faces of every element referenced by the host faces, plus the extra host
		/// element, each element once. Options.ComputeReferences must be set so the faces carry the
		/// references that GetFacesFromSolid keeps. The result is cached once non-empty, while an
		/// empty result lets a later call try again.
		/// </summary>
		private bool GetAllConstraintCandidates()
		{
			if (CandidatesCollected)
			{
				return true;
			}

			if (Document == null)
			{
				return false;
			}

			List<ElementId> constraintCandidateElements = new List<ElementId>();

			if (m_HostFaces.Count > 0)
			{
				List<FreeFormFace> freeFormFaces = new List<FreeFormFace>();
				foreach (FreeFormFace freeFormFace in m_HostFaces)
				{
					ElementId ELEId = (freeFormFace.Reference != null ? freeFormFace.Reference.ElementId : null);
					if (ELEId != null && !constraintCandidateElements.Contains(ELEId))
						constraintCandidateElements.Add(ELEId);
				}
			}

			if (m_hostForConstraintCandidates != null && m_hostForConstraintCandidates != ElementId.InvalidElementId && !constraintCandidateElements.Contains(m_hostForConstraintCandidates))
				constraintCandidateElements.Add(m_hostForConstraintCandidates);

			Options hscOptions = new Options();
			hscOptions.ComputeReferences = true;
			foreach (var item in constraintCandidateElements)
			{
				GeometryElement geometryElement = (Document.GetElement(item)).get_Geometry(hscOptions);
				var hongFaces = GetFacesFromElement(geometryElement);
				if (hongFaces != null && hongFaces.Count > 0)
				{
					if (m_ConstraintCandidateFaces == null)
						m_ConstraintCandidateFaces = new List<FreeFormFace>();
					m_ConstraintCandidateFaces.AddRange(hongFaces);
				}
			}

			return CandidatesCollected;
		}

		private bool CandidatesCollected
		{
			// True only once at least one candidate face has been stored.
			get { return m_ConstraintCandidateFaces != null && m_ConstraintCandidateFaces.Count > 0; }
		}

		private Document Document
		{
			get
			{
				if (m_Data != null)
				{
					return m_Data.GetRebarUpdateCurvesData().GetDocument();
				}
				return null;
			}
		}
		#endregion
	}
}
