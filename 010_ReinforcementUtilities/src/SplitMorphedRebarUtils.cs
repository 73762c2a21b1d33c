using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using ConstraintToRebarEdgeProperties = Autodesk.Revit.DB.Structure.ConstraintToRebarEdgeProperties;
using RebarBarType = Autodesk.Revit.DB.Structure.RebarBarType;

namespace ReinforcementUtilities
{
	internal static class SplitMorphedRebarUtils
	{
		/// <summary>
		/// Splits the constraints of a morphed rebar set at barIndex: bars 0..barIndex keep their
		/// place in firstRebar, the rest in secondRebar. Returns false when no target edge or
		/// offset can be found.
		/// </summary>
		public static bool CalculateMorphedConstraints(
			Rebar rebarToSplit,
			Rebar firstRebar,
			Rebar secondRebar,
			int barIndex)
		{
			SplitMorphedRebarInfo info = CalculateDefinitionHandles(rebarToSplit, barIndex, firstRebar, secondRebar);

			if (null == info)
			{
				Application.PostInHouseDbgWarn(
					"Could not calculate definition handles for split morphed rebar",
					"Alex Example", "24 Sept 2025");
				return false;
			}

			// Let the rebars update their constraints after being modified.
			// Currently, we can't fix their constraints ourselves without this step.
			rebarToSplit.Document.Regenerate();

			// The set handle offsets are measured after regeneration, so this must follow
			// Regenerate.
			if (!CalculateStartEndOfSetHandles(info, rebarToSplit, barIndex, firstRebar, secondRebar))
			{
				return false;
			}

			RebarConstraintsManager rebarConstraintsManager =
				rebarToSplit.GetRebarConstraintsManager();

			RebarConstraintsManager firstRebarConstraintsManager =
				firstRebar.GetRebarConstraintsManager();

			RebarConstraintsManager secondRebarConstraintsManager =
				secondRebar.GetRebarConstraintsManager();

			IList<RebarConstrainedHandle> allConstrainedHandles =
				rebarConstraintsManager.GetAllConstrainedHandles();

			// Replicate the definition handles of the original rebar; these will have
			// certain constraints attached to them by default.
			// We need to clone these constraints.
			foreach (RebarConstrainedHandle rebarConstrainedhandle in allConstrainedHandles)
			{
				// Target and set handles were given their constraints above; copying the original
				// ones would overwrite them.
				if (rebarConstrainedhandle.IsCustomHandle() &&
					(rebarConstrainedhandle.GetCustomHandleTag() == (int)CustomRebarConstraintTag.kTargetHandle ||
					 rebarConstrainedhandle.GetCustomHandleTag() == (int)CustomRebarConstraintTag.kStartOfSetHandle ||
					rebarConstrainedhandle.GetCustomHandleTag() == (int)CustomRebarConstraintTag.kEndOfSetHandle))
				{
					// We need to set explicitly by code the constraint on those handles
					continue;
				}

				RebarConstraint constraint = rebarConstraintsManager.GetCurrentConstraintOnHandle(rebarConstrainedhandle);

				if (null != constraint)
				{
					firstRebarConstraintsManager.SetPreferredConstraint(constraint);
					secondRebarConstraintsManager.SetPreferredConstraint(constraint);
				}
			}

			return true;
		}

		/// <summary>
		/// Maps each bar position to the target bar edge it follows, sets the target handle
		/// constraints for both new sets, and records which edges and offsets bound the split.
		/// Returns null when an edge can't be matched.
		/// </summary>
		private static SplitMorphedRebarInfo CalculateDefinitionHandles(
			Rebar rebarToSplit,
			int barIndex,
			Rebar firstRebar,
			Rebar secondRebar)
		{
			SplitMorphedRebarInfo info = new SplitMorphedRebarInfo();
			RebarConstraintsManager rebarConstraintsManager =
				rebarToSplit.GetRebarConstraintsManager();

			RebarConstraintsManager firstRebarConstraintsManager =
				firstRebar.GetRebarConstraintsManager();

			RebarConstraintsManager secondRebarConstraintsManager =
				secondRebar.GetRebarConstraintsManager();

			IList<RebarConstrainedHandle> allConstrainedHandles =
				rebarConstraintsManager.GetAllConstrainedHandles();
			foreach (RebarConstrainedHandle rebarConstrainedhandle in allConstrainedHandles)
			{
				RebarBarType rebarToSplitBarType =
					rebarToSplit.Document.GetElement(rebarToSplit.GetTypeId()) as RebarBarType;

				if (!rebarConstrainedhandle.IsCustomHandle())
				{
					continue;
				}

				RebarConstraint constraint = rebarConstraintsManager.GetCurrentConstraintOnHandle(rebarConstrainedhandle);

				if (null == constraint)
				{
					continue;
				}

				CustomRebarConstraintTag tag = (CustomRebarConstraintTag)rebarConstrainedhandle.GetCustomHandleTag();

				switch (tag)
				{
					case CustomRebarConstraintTag.kTargetHandle:
						info.targetBar = rebarToSplit.Document.GetElement(constraint.GetTargetElement(0).Id) as Rebar;
						if (null == info.targetBar)
						{
							break;
						}
						IDictionary<int, (int targetEdgeIndex, bool isFillet)> indexOfTargetEdgeToFirstRebar =
							new Dictionary<int, (int, bool)>();

						IDictionary<int, (int targetEdgeIndex, bool isFillet)> indexOfTargetEdgeToSecondRebar =
							new Dictionary<int, (int, bool)>();

						IList<ConstraintToRebarEdgeProperties> sourceEdges =
							constraint.GetConstraintToRebarEdgeProperties();

						// With zero or one edge property every bar maps to that single edge; an
						// empty list makes sourceEdges[0] throw.
						if (sourceEdges.Count <= 1)
						{
							for (int i = 0; i <= barIndex; i++)
							{
								indexOfTargetEdgeToFirstRebar[i] = (sourceEdges[0].GetTargetRebarEdge().TargetEdgeIndex, false);
							}

							for (int i = barIndex + 1; i < rebarToSplit.NumberOfBarPositions; i++)
							{
								indexOfTargetEdgeToSecondRebar[i - barIndex - 1] = (sourceEdges[0].GetTargetRebarEdge().TargetEdgeIndex, false);
							}
						}
						else
						{
							RebarBarType targetBarType =
								info.targetBar.Document.GetElement(info.targetBar.GetTypeId()) as RebarBarType;

							// We need to know the curves of the target bar
							IList<Curve> targetCurves = info.targetBar.GetCenterlineCurves(
								false, false, false, MultiplanarOption.IncludeAllMultiplanarCurves, 0);

							// We also need the target bar curves translated so that they match up with the source bar
							// They don't by default, as target can be at a completely different position
							IList<Curve> translatedTargetCurves = info.targetBar.GetCenterlineCurves(
								false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);

							if (info.targetBar.IsRebarShapeDriven())
							{
								for (int i = 0; i < targetCurves.Count; i++)
								{
									targetCurves[i] = targetCurves[i].CreateTransformed(
										info.targetBar.GetShapeDrivenAccessor().GetBarPositionTransform(0));
								}

								for (int i = 0; i < translatedTargetCurves.Count; i++)
								{
									translatedTargetCurves[i] = translatedTargetCurves[i].CreateTransformed(
										info.targetBar.GetShapeDrivenAccessor().GetBarPositionTransform(0));
								}
							}

							Curve startHookCurve = null;
							Curve endHookCurve = null;

							// Hook curves are taken out of the loop so CurveLoop.Create sees only
							// the main shape; each hook is kept and scored again with the first or
							// last edge.
							if (info.targetBar.GetHookTypeId(0) != Autodesk.Revit.DB.ElementId.InvalidElementId)
							{
								targetCurves.RemoveAt(0);
								startHookCurve = targetCurves.FirstOrDefault();
								targetCurves.RemoveAt(0);
							}

							if (info.targetBar.GetHookTypeId(1) != Autodesk.Revit.DB.ElementId.InvalidElementId)
							{
								targetCurves.RemoveAt(targetCurves.Count - 1);
								endHookCurve = targetCurves.LastOrDefault();
								targetCurves.RemoveAt(targetCurves.Count - 1);
							}

							// A crank takes three curves from the start and one more, which is
							// kept as the end hook curve.
							if (info.targetBar.GetCrankTypeId(0) != Autodesk.Revit.DB.ElementId.InvalidElementId)
							{
								targetCurves.RemoveAt(0);
								targetCurves.RemoveAt(0);
								targetCurves.RemoveAt(0);
								endHookCurve = targetCurves.LastOrDefault();
								targetCurves.RemoveAt(targetCurves.Count - 1);
							}

							if (info.targetBar.GetCrankTypeId(1) != Autodesk.Revit.DB.ElementId.InvalidElementId)
							{
								targetCurves.RemoveAt(targetCurves.Count - 1);
								targetCurves.RemoveAt(targetCurves.Count - 1);
								targetCurves.RemoveAt(targetCurves.Count - 1);
								startHookCurve = targetCurves.FirstOrDefault();
								targetCurves.RemoveAt(0);
							}

							CurveLoop targetCurveLoop = CurveLoop.Create(targetCurves);

							// Without a plane the bar points can't be projected, so edge matching
							// is abandoned.
							if (!targetCurveLoop.HasPlane())
							{
								Application.PostInHouseDbgWarn(
									"Expected valid curve loop plane here",
									"Alex Example", "24 Sept 2025");
								return null;
							}

							// For each bar in the source rebar, we find the target edge to which it's normal sticks out
							for (int i = 0; i < rebarToSplit.NumberOfBarPositions; ++i)
							{
								XYZ pointOnBar = SplitRebarUtils.GetPointOnBar(rebarToSplit, i, 0);
								// Points are projected onto the target plane so the measured
								// distance is in-plane only.
								pointOnBar = MathUtils.ProjectPoint(targetCurveLoop.GetPlane(), pointOnBar);

								bool stop = false;
								double closestDist = -1;
								int indexWithClosestDist = -1;
								int j = 0;
								bool isFillet = false;

								for (int ti = 0; ti < translatedTargetCurves.Count && !stop; ti++)
								{
									IList<Curve> curves = new List<Curve>();
									if (ti == 0 && startHookCurve != null)
									{
										curves.Add(startHookCurve);
									}
									if (ti == translatedTargetCurves.Count - 1 && endHookCurve != null)
									{
										curves.Add(endHookCurve);
									}
									// j runs ahead of ti whenever one translated edge spans two
									// plain target curves, so targetCurves must hold at least as
									// many curves as are read here.
									curves.Add(targetCurves[j++]);

									if (ti < translatedTargetCurves.Count - 1)
									{
										Curve nextCurve = translatedTargetCurves[ti + 1];
										XYZ currentTangent = translatedTargetCurves[ti].ComputeDerivatives(1.0, true).BasisX.Normalize();
										XYZ nextTangent = nextCurve.ComputeDerivatives(0.0, true).BasisX.Normalize();

										if (!MathUtils.IsParallelTo(currentTangent, nextTangent))
										{
											// If we don't simplify this segment into a line,
											// it likely means that the original edge was comprised of multiple curves.
											// We need to check both to see which one has
											// equal distance from the source bar's normal.
											curves.Add(targetCurves[j++]);
										}
									}

									foreach (Curve curve in curves)
									{
										curve.MakeUnbound();
										// We calculate the distance from the target edge to the source bar
										IntersectionResult res = curve.Project(pointOnBar);

										if (res != null)
										{
											// We take into account the bars' diameters when comparing to the
											// distance set in the source bar's edge constraint properties
											foreach (ConstraintToRebarEdgeProperties normalSource in sourceEdges)
											{
												if (normalSource.GetTargetRebarEdge().TargetEdgeIndex == ti)
												{
													// Distance between centerlines, minus both bar
													// radii, compared with the stored edge offset; zero
													// means the bar sits exactly where its constraint
													// puts it.
													double diff = System.Math.Abs(
													res.Distance -
													targetBarType.BarModelDiameter / 2 -
													rebarToSplitBarType.BarModelDiameter / 2 -
													System.Math.Abs(normalSource.DistanceToTargetRebar));

													// closestDist of -1 marks that no candidate has been
													// scored yet, so the first matching edge is always
													// taken.
													if (MathComparisonUtils.IsAlmostEqual(closestDist, -1) ||
													MathComparisonUtils.IsLessThan(diff, closestDist))
													{
														closestDist = diff;
														indexWithClosestDist = ti;
														// A fillet is an arc in the plain target curves
														// where the translated curve at that edge index is
														// not an arc, so the edge index stays that of the
														// straight segment.
														isFillet = curve is Arc && translatedTargetCurves[ti] is not Arc;
													}

													// An exact match ends the search for this bar; later
													// edges are not scored.
													if (MathComparisonUtils.IsAlmostZero(diff))
													{
														stop = true;
														break;
													}
												}
											}
											if (stop)
											{
												break;
											}
										}
									}
								}

								if (-1 == indexWithClosestDist)
								{
									string message = $"Could not find target edge for bar index {i} when splitting morphed rebar";
									Application.PostInHouseDbgWarn(
										message,
										"Alex Example", "24 Sept 2025");
									return null;
								}

								// Bars up to and including barIndex go to the first set; later
								// bars are re-indexed from 0 in the second set.
								if (i <= barIndex)
								{
									indexOfTargetEdgeToFirstRebar[i] = (indexWithClosestDist, isFillet);
								}
								else
								{
									indexOfTargetEdgeToSecondRebar[i - barIndex - 1] = (indexWithClosestDist, isFillet);
								}
							}
						}

						if (indexOfTargetEdgeToFirstRebar.Count > 1)
						{
							/*
							 *     ----
							 * ----    .
							 * ----    .
							 *     <-G->
							 *
							 * E--------
							 *          .
							 *<----F---->
							 * +Fillet at G, setting tangents for filleted curves creates a degenerated curve loop
							 * The fix below deals with that, by changing the edge index to that of the source
							 */
							if (indexOfTargetEdgeToFirstRebar.Last().Value.isFillet)
							{
								// The first set's keys run 0..barIndex in order, so Count - 2 is
								// the bar just before the last one.
								var prevValue = indexOfTargetEdgeToFirstRebar[indexOfTargetEdgeToFirstRebar.Count - 2];
								indexOfTargetEdgeToFirstRebar[indexOfTargetEdgeToFirstRebar.Count - 1] =
									(prevValue.targetEdgeIndex, true);
							}
						}

						if (indexOfTargetEdgeToSecondRebar.Count > 1)
						{
							/*
							 *<----F---->
							 *     ----
							 * ----    .
							 * ----    .
							 *     <-G->
							 *
							 * E--------
							 *          .
							 * +Fillet at F, setting tangents for filleted curves creates a degenerated curve loop
							 * The fix below deals with that, by changing the edge index to that of the target
							 */
							if (indexOfTargetEdgeToSecondRebar.First().Value.isFillet)
							{
								indexOfTargetEdgeToSecondRebar[0] =
									(indexOfTargetEdgeToSecondRebar[1].targetEdgeIndex, true);
							}
						}

						// Both maps must hold at least one entry here; with barIndex at the last
						// bar position the second map is empty and First() throws.
						info.endOfFirstRebarSetTargetIndex =
							indexOfTargetEdgeToFirstRebar.Last().Value.targetEdgeIndex;

						info.startOfSecondRebarTargetIndex =
							indexOfTargetEdgeToSecondRebar.First().Value.targetEdgeIndex;

						info.isFirstRebarSetEndingOnFillet = indexOfTargetEdgeToFirstRebar.Last().Value.isFillet;
						info.isSecondRebarSetStartingOnFillet = indexOfTargetEdgeToSecondRebar.First().Value.isFillet;

						foreach (ConstraintToRebarEdgeProperties normalSource in sourceEdges)
						{
							// Store the distances between the bars
							// to re-create the constraints more accurately
							if (normalSource.GetTargetRebarEdge().TargetEdgeIndex == info.endOfFirstRebarSetTargetIndex)
							{
								info.offsetFromTargetEdgeForFirstRebar = normalSource.DistanceToTargetRebar;
							}
							if (normalSource.GetTargetRebarEdge().TargetEdgeIndex == info.startOfSecondRebarTargetIndex)
							{
								info.offsetFromTargetEdgeForSecondRebar = normalSource.DistanceToTargetRebar;
							}
						}

						IList<ConstraintToRebarEdgeProperties> constraintFirstRebar=
							new List<ConstraintToRebarEdgeProperties>();
						IList<ConstraintToRebarEdgeProperties> constraintSecondRebar =
							new List<ConstraintToRebarEdgeProperties>();
						ISet<int> addedConstraintsIndexFirstRebar = new HashSet<int>();
						ISet<int> addedConstraintsIndexSecondRebar = new HashSet<int>();

						// Each target edge is added once per set even when many bars map to it,
						// giving each new set only the edges its own bars touch.
						for (int i = 0; i <= barIndex; i++)
						{
							if (!addedConstraintsIndexFirstRebar.Contains(indexOfTargetEdgeToFirstRebar[i].targetEdgeIndex))
							{
								foreach (ConstraintToRebarEdgeProperties constraintProperty in sourceEdges)
								{
									if (constraintProperty.GetTargetRebarEdge().TargetEdgeIndex == indexOfTargetEdgeToFirstRebar[i].targetEdgeIndex)
									{
										addedConstraintsIndexFirstRebar.Add(indexOfTargetEdgeToFirstRebar[i].targetEdgeIndex);
										constraintFirstRebar.Add(constraintProperty);
									}
								}
							}
						}
						for (int i = barIndex + 1; i < rebarToSplit.NumberOfBarPositions; i++)
						{
							if (!addedConstraintsIndexSecondRebar.Contains(indexOfTargetEdgeToSecondRebar[i - barIndex - 1].targetEdgeIndex))
							{
								foreach (ConstraintToRebarEdgeProperties constraintProperty in sourceEdges)
								{
									if (constraintProperty.GetTargetRebarEdge().TargetEdgeIndex == indexOfTargetEdgeToSecondRebar[i - barIndex - 1].targetEdgeIndex)
									{
										addedConstraintsIndexSecondRebar.Add(indexOfTargetEdgeToSecondRebar[i - barIndex - 1].targetEdgeIndex);
										constraintSecondRebar.Add(constraintProperty);
									}
								}
							}
						}

						// The new sets get their own edge constraint on the target handle, built
						// from the filtered edge list rather than the original one.
						firstRebarConstraintsManager.SetPreferredConstraint(
							RebarConstraint.CreateConstraintToRebarEdge(
							constraint.GetRebarConstrainedHandle(), constraintFirstRebar));

						secondRebarConstraintsManager.SetPreferredConstraint(
							RebarConstraint.CreateConstraintToRebarEdge(
							constraint.GetRebarConstrainedHandle(), constraintSecondRebar));

						break;
					// Start and end handle constraints are copied with zero distance here;
					// CalculateStartEndOfSetHandles later replaces the distance on the side where
					// the split happens.
					case CustomRebarConstraintTag.kStartOfSetHandle:
					case CustomRebarConstraintTag.kEndOfSetHandle:
						// Distance from set handles should be 0
						// so that they are coincident with the definition points of the source rebar
						constraint.SetDistanceToCustomTarget(0);

						firstRebarConstraintsManager.SetPreferredConstraint(constraint);
						secondRebarConstraintsManager.SetPreferredConstraint(constraint);
						break;
				}
			}

			return info;
		}

		/// <summary>
		/// Sets how far the first set ends before, and the second set starts after, the split
		/// point, measured along the target edge from the edge's ends.
		/// </summary>
		private static bool CalculateStartEndOfSetHandles(
			SplitMorphedRebarInfo splitMorphedRebarInfo,
			Rebar rebarToSplit,
			int barIndex,
			Rebar firstRebar,
			Rebar secondRebar)
		{
			if (splitMorphedRebarInfo == null ||
				null == splitMorphedRebarInfo.targetBar)
			{
				Application.PostInHouseDbgWarn(
					"Invalid arguments, Could not calculate start/end handles for split morphed rebar",
					"Alex Example", "24 Sept 2025");
				return false;
			}
			Rebar rebarTarget = splitMorphedRebarInfo.targetBar;

			RebarConstraintsManager rebarConstraintsManager =
				rebarToSplit.GetRebarConstraintsManager();

			RebarConstraintsManager firstRebarConstraintsManager =
				firstRebar.GetRebarConstraintsManager();

			RebarConstraintsManager secondRebarConstraintsManager =
				secondRebar.GetRebarConstraintsManager();

			IList<RebarConstrainedHandle> allConstrainedHandles =
				rebarConstraintsManager.GetAllConstrainedHandles();

			IList<Curve> translatedTargetCurves = rebarTarget.GetCenterlineCurves(
				false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);

			IList<Curve> targetCurves = rebarTarget.GetCenterlineCurves(
				false, false, false, MultiplanarOption.IncludeAllMultiplanarCurves, 0);

			if (rebarTarget.IsRebarShapeDriven())
			{
				for (int i = 0; i < targetCurves.Count; i++)
				{
					targetCurves[i] = targetCurves[i].CreateTransformed(
						rebarTarget.GetShapeDrivenAccessor().GetBarPositionTransform(0));
				}
			}

			CurveLoop targetCurveLoop = CurveLoop.Create(targetCurves);

			foreach (RebarConstrainedHandle rebarConstrainedhandle in allConstrainedHandles)
			{
				RebarConstraint constraint = rebarConstraintsManager.GetCurrentConstraintOnHandle(rebarConstrainedhandle);

				if (null == constraint || !rebarConstrainedhandle.IsCustomHandle())
				{
					continue;
				}

				CustomRebarConstraintTag tag = (CustomRebarConstraintTag)rebarConstrainedhandle.GetCustomHandleTag();
				if (tag != CustomRebarConstraintTag.kStartOfSetHandle &&
					tag != CustomRebarConstraintTag.kEndOfSetHandle)
				{
					continue;
				}

				bool isStartOfSet = (tag == CustomRebarConstraintTag.kStartOfSetHandle);

				// We need to set explicitly by code the constraint on those handles
				if (isStartOfSet)
				{
					// The original start handle stays on the first set and the end handle on the
					// second; only the sides meeting at the split get a new distance.
					firstRebarConstraintsManager.SetPreferredConstraint(constraint);
				}
				else
				{
					secondRebarConstraintsManager.SetPreferredConstraint(constraint);
				}

				if (isStartOfSet && splitMorphedRebarInfo.isSecondRebarSetStartingOnFillet)
				{
					/*
					 *     ----
					 * ----    .
					 * ----    .
					 *     <-G--
					 *
					 * E--------
					 *          .
					 *  --HERE-->
					 * +Fillet after G, if we don't set the distance on the start constraint to 0
					 * the second rebar will start after the fillet
					 * when in fact that distance belongs to the first rebar.
					 */
					constraint.SetDistanceToCustomTarget(0);
					secondRebarConstraintsManager.SetPreferredConstraint(constraint);
					continue;
				}
				else if (!isStartOfSet && splitMorphedRebarInfo.isFirstRebarSetEndingOnFillet)
				{
					/*
					 *     ----
					 * ----    .
					 * ----    .
					 *     <-G--
					 *
					 * E--------
					 *          .
					 *  --HERE-->
					 * +Fillet after G, if we don't set the distance on the end constraint to 0
					 * the first rebar will end at the fillet
					 * when in fact that distance belongs to the second rebar.
					 */
					constraint.SetDistanceToCustomTarget(0);
					firstRebarConstraintsManager.SetPreferredConstraint(constraint);
					continue;
				}

				RebarBarType rebarToSplitBarType =
					rebarToSplit.Document.GetElement(rebarToSplit.GetTypeId()) as RebarBarType;

				RebarBarType targetType =
					rebarTarget.Document.GetElement(rebarTarget.GetTypeId()) as RebarBarType;

				Curve translatedTargetCurve =
					translatedTargetCurves[isStartOfSet ? splitMorphedRebarInfo.startOfSecondRebarTargetIndex :
					splitMorphedRebarInfo.endOfFirstRebarSetTargetIndex];

				XYZ rebarPoint = SplitRebarUtils.GetPointOnBar(rebarToSplit, isStartOfSet ? (barIndex + 1) : barIndex, 0);
				if (targetCurveLoop.HasPlane())
				{
					rebarPoint = MathUtils.ProjectPoint(targetCurveLoop.GetPlane(), rebarPoint);
				}

				if (translatedTargetCurve is Arc arc)
				{
					double offsetFromTarget =
						isStartOfSet ? splitMorphedRebarInfo.offsetFromTargetEdgeForSecondRebar :
										splitMorphedRebarInfo.offsetFromTargetEdgeForFirstRebar;

					if (!MathComparisonUtils.IsAlmostZero(offsetFromTarget))
					{
						/*
						 * We should take the bar diameter into account when creating the offset.
						 * Currently, we use the same formula with the else clause
						 * so the distance set to offsetFromTarget represents the distance between definition point and filleted line.
						 */
						XYZ tangentAtCenterLocation = arc.ComputeDerivatives(0.5, true).BasisX.CrossProduct(arc.Normal).Normalize();
						XYZ source = RebarInterfaceImpl.s_ffrDBInterface.GetDefaultInteriorDirForSegment(
							rebarTarget, 0, isStartOfSet ? splitMorphedRebarInfo.startOfSecondRebarTargetIndex : splitMorphedRebarInfo.endOfFirstRebarSetTargetIndex);

						XYZ normal = arc.Normal;
						if (MathComparisonUtils.IsLessThan(tangentAtCenterLocation.DotProduct(source), 0))
						{
							normal *= -1;
						}
						translatedTargetCurve = arc.CreateOffset(
							isStartOfSet ? splitMorphedRebarInfo.offsetFromTargetEdgeForSecondRebar :
										   splitMorphedRebarInfo.offsetFromTargetEdgeForFirstRebar, normal);
					}
				}

				Curve newTranslatedTargetCurve = translatedTargetCurve.Clone();

				if (newTranslatedTargetCurve is Line)
				{
					// If we are at a corner, we need to make sure we take the bars diameters into account
					newTranslatedTargetCurve.MakeUnbound();
				}

				// On an unbound line the projection parameter can lie outside the segment, so the
				// distance is still taken from the edge's real end parameter.
				IntersectionResult wrongIntersection = newTranslatedTargetCurve.Project(rebarPoint);
				double rebarRadius = rebarToSplitBarType.BarModelDiameter / 2;
				double finalValueForDistance = 0;

				if (translatedTargetCurve is Line)
				{
					if (isStartOfSet && splitMorphedRebarInfo.startOfSecondRebarTargetIndex > 0)
					{
						Line prevLine = translatedTargetCurves[splitMorphedRebarInfo.startOfSecondRebarTargetIndex - 1] as Line;
						if (null != prevLine &&
							MathUtils.IsOrthogonalTo((translatedTargetCurve as Line).Direction, prevLine.Direction, false))
						{
							// Means we are at a corner, we need to take the radius of the other rebar into account
							rebarRadius += targetType.BarModelDiameter / 2;
						}
					}
					if (!isStartOfSet && splitMorphedRebarInfo.endOfFirstRebarSetTargetIndex < translatedTargetCurves.Count - 1)
					{
						Line nextLine = translatedTargetCurves[splitMorphedRebarInfo.endOfFirstRebarSetTargetIndex + 1] as Line;
						if (null != nextLine &&
							MathUtils.IsOrthogonalTo((translatedTargetCurve as Line).Direction, nextLine.Direction, false))
						{
							// Means we are at a corner, we need to take the radius of the other rebar into account
							rebarRadius += targetType.BarModelDiameter / 2;
						}
					}
					// For a line the parameter is a length, so the distance runs from the segment
					// start to the first bar of the second set, or from the last bar of the first
					// set to the segment end, minus the radius.
					finalValueForDistance = isStartOfSet ? (wrongIntersection.Parameter - translatedTargetCurve.GetEndParameter(0) - rebarRadius) :
														   (translatedTargetCurve.GetEndParameter(1) - wrongIntersection.Parameter - rebarRadius);
				}
				else if (translatedTargetCurve is Arc)
				{
					Arc targetArc = (translatedTargetCurve as Arc);
					// Arc parameters are angles; multiplying by the radius gives arc length, e.g.
					// 0.5 rad on a radius of 2 gives 1, minus the bar radius.
					finalValueForDistance = isStartOfSet ? (wrongIntersection.Parameter - translatedTargetCurve.GetEndParameter(0)) * targetArc.Radius - rebarRadius :
														   (translatedTargetCurve.GetEndParameter(1) - wrongIntersection.Parameter) * targetArc.Radius - rebarRadius;
				}
				else
				{
					Application.PostInHouseDbgWarn(
						"Expected line or arc target segment here",
						"Alex Example", "24 Sept 2025");
					return false;
				}

				constraint.SetDistanceToCustomTarget(finalValueForDistance);

				// They will be overwritten here to include the new distance set on the constraint
				if (isStartOfSet)
				{
					secondRebarConstraintsManager.SetPreferredConstraint(constraint);
				}
				else
				{
					firstRebarConstraintsManager.SetPreferredConstraint(constraint);
				}
			}

			return true;
		}
	}
}
