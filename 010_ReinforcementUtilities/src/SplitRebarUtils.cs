/*
 * Splits a Revit rebar set into two or more sets at chosen bar positions, with each single split
 * done inside its own sub-transaction. The index-set overload sorts the indices and repeatedly
 * calls the single-index overload on the trailing set, shifting each index by the bars already cut
 * off. A single split can first merge a splice chain into one rebar, then copies the rebar twice
 * and rebuilds constraints for the rebar kind (shape driven, 3D path or morphed). It then trims
 * each copy to its share of bars, restores excluded and moved bars, moves annotations and
 * dependent constraints onto the copies, can re-splice and constrain them, and finally deletes the
 * original. The remaining helpers build spacing formulas, locate bar end points and copy
 * constraints from one rebar to another.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ReinforcementUtilities
{
    /// <summary>
    /// Holds no state; every method works only through the rebars and Document it is given. The
    /// single split opens a SubTransaction, so it must be called while a transaction is open on the
    /// document.
    /// </summary>
    internal static class SplitRebarUtils
    {
        /// <summary>
        /// Multiple rebar splitting:
        /// splits a rebar based on the set of bar indices; if constrainSplitSets is TRUE, then the resulting rebars after the first split 
        /// are constrained
        /// </summary>
        internal static IList<ElementId> SplitRebar(Document document, ElementId elementToSplit, ISet<int> barIndices, bool constrainSplitSets,
                                                      bool splitAllSetsInSpliceChain)
        {
            // Stays empty and is returned as-is when the element isn't a Rebar or has a Single
            // layout, because a set with one bar has nothing to split.
            IList<ElementId> ids = new List<ElementId>();

            if ((document.GetElement(elementToSplit) is not Rebar rebarToSplit) || rebarToSplit.LayoutRule == RebarLayoutRule.Single)
            {
                return ids;
            }

            // Indices are sorted ascending so that each split cuts the current trailing set. The
            // input is an ISet, so each index is already unique; for example {5, 2} becomes [2,
            // 5].
            var bars = barIndices.OrderBy(i => i).ToList();

            // Tracks the set that still holds the remaining indices. It starts as the original and
            // is moved to the trailing piece after each split.
            ElementId currentRebarId = rebarToSplit.Id;
            // Counts the original's bars already moved into leading sets. Subtracting it turns a
            // global bar index into an index local to the current trailing set.
            var prevIndicesOffset = 0;
            // Its Count is the number of leading ids a single split returns: one per rebar, or one
            // per chain member when the splice chain is split as a whole.
            IList<ElementId> currentElementIds = [elementToSplit];
            if (splitAllSetsInSpliceChain)
            {
                currentElementIds = RebarSpliceUtils.GetSpliceChain(rebarToSplit);
            }

            for (int i = 0; i < bars.Count; i++)
            {
                int currentIndexToSplit = bars[i];
                // Stops once the trailing set is gone or has shrunk to a single bar, and returns
                // the ids gathered so far.
                if (document.GetElement(currentRebarId) is not Rebar currentRebar || currentRebar.LayoutRule == RebarLayoutRule.Single)
                {
                    break;
                }

                // Example: a 10-bar set with indices [2, 5]. The first split uses local index 2
                // and leaves bars 0 to 2 in the first set and 7 bars in the trailing set, and the
                // offset becomes 3. The second split uses local index 5 - 3 = 2, which is original
                // bar 5.
                int localBarIndex = currentIndexToSplit - prevIndicesOffset;
                // An index on or past the last bar would leave an empty second set, so the current
                // trailing set is added unchanged and the method returns. On the first pass this
                // returns the original id.
                if (localBarIndex >= currentRebar.NumberOfBarPositions - 1)
                {
                    ids.Add(currentRebar.Id);
                    return ids;
                }

                // The int argument selects the single-index overload. It may return null (rollback
                // on a morphed or unknown rebar) or an empty list.
                IList<ElementId> splitElements = SplitRebar(document, currentRebarId, localBarIndex, constrainSplitSets, splitAllSetsInSpliceChain);
                // Treats the first currentElementIds.Count entries as the leading piece(s) of this
                // split. A null or short result adds nothing.
                for (int j = 0; j < currentElementIds.Count; j++)
                {
                    if (splitElements != null && j < splitElements.Count)
                    {
                        ids.Add(splitElements[j]);
                    }
                }

                // If more ids follow the leading ones, the first of them becomes the set that the
                // next index is cut from.
                if (i < bars.Count - 1 && splitElements != null && splitElements.Count > currentElementIds.Count)
                {
                    currentRebarId = splitElements[currentElementIds.Count];
                }
                else if (i == bars.Count - 1 && splitElements != null && splitElements.Count > currentElementIds.Count)
                {
                    // After the last index, every trailing id is appended, so the result ends with
                    // the final remaining set(s).
                    for (int j = currentElementIds.Count; j < splitElements.Count; j++)
                    {
                        ids.Add(splitElements[j]);
                    }
                }

                // Advances by the number of bars now in the leading set, which is the local index
                // plus one.
                prevIndicesOffset += localBarIndex + 1;
            }

            return ids;
        }

        /// <summary>
        /// Single rebar splitting:
        /// gets two sets of rebar as a result of a splitting a set given bar index (if constrainSplitSets is TRUE, then the individual sets are constrained)
        /// </summary>
        /// <remarks>
        ///  Internal use only
        /// </remarks>
        internal static IList<ElementId> SplitRebar(Document document, ElementId elementToSplit, int barIndex, bool constrainSplitSets,
                                                      bool splitAllSetsInSpliceChain)
        {
            // The result lists the first set then the second, or all spliced pieces when a chained
            // split re-splices them.
            IList<ElementId> ids = new List<ElementId>();

            // barIndex is the last bar kept in the first set, so at least one bar must remain for
            // the second set. With 4 bars, barIndex 3 returns empty and barIndex 2 is the highest
            // accepted.
            if ((document.GetElement(elementToSplit) is not Rebar rebarToSplit) || rebarToSplit.LayoutRule == RebarLayoutRule.Single ||
                barIndex >= rebarToSplit.NumberOfBarPositions - 1)
            {
                return ids;
            }

            // Filled only for a chained split: the distinct splice geometries along the chain and
            // their matching options, which are used later to splice the new sets back together.
            IList<RebarSpliceGeometry> spGeo = [];
            IList<RebarSpliceOptions> spOpt = [];

            IList<ElementId> currentSpliceChain = RebarSpliceUtils.GetSpliceChain(rebarToSplit);

            // A chain of one rebar is treated as a plain split even when a chained split was
            // requested.
            bool chainedSplitDo = splitAllSetsInSpliceChain && currentSpliceChain.Count > 1;

            using SubTransaction t = new SubTransaction(document);
            // Every change below is made inside this sub-transaction, so an early RollBack undoes
            // the merging, the splice removal and the copies.
            t.Start();

            if (chainedSplitDo)
            {
                foreach (var item in currentSpliceChain)
                {
                    if (document.GetElement(item) is Rebar r)
                    {
                        // Splice indices 0 and 1 are the two ends of a rebar.
                        for (int i = 0; i < 2; i++)
                        {
                            RebarSplice x = r.GetRebarSplice(i);
                            if (x != null)
                            {
                                RebarSpliceGeometry geometry = x.GetRebarSpliceGeometry();
                                if (geometry != null && geometry.IsValidObject && geometry.SpliceOrigin != null && geometry.SpliceNormal != null)
                                {
                                    // A splice joining two rebars is found from both of them, so
                                    // it is deduplicated by almost-equal origin and normal and
                                    // recorded once.
                                    bool isSame =
                                        spGeo.Any(existingGeo => existingGeo != null && existingGeo.SpliceOrigin != null &&
                                                                 existingGeo.SpliceNormal != null &&
                                                                 existingGeo.SpliceOrigin.IsAlmostEqualTo(geometry.SpliceOrigin) &&
                                                                 existingGeo.SpliceNormal.IsAlmostEqualTo(geometry.SpliceNormal));
                                    if (!isSame)
                                    {
                                        // Options and geometry are appended together, so spOpt[k]
                                        // and spGeo[k] describe the same splice.
                                        spOpt.Add(new RebarSpliceOptions(document, x.SpliceTypeId, x.SplicePosition));
                                        spGeo.Add(geometry);
                                    }
                                }
                            }
                        }
                    }
                }

                // Folds the chain into a single rebar by unifying each member in turn with the
                // result so far. From here on rebarToSplit is that merged rebar.
                ElementId representativeRebarForChain = currentSpliceChain[0];
                for (int i = 1; i < currentSpliceChain.Count; i++)
                {
                    ElementId tempRebar = currentSpliceChain[i];
                    representativeRebarForChain = RebarSpliceUtils.UnifyRebarsIntoOne(document, representativeRebarForChain, tempRebar);
                }

                rebarToSplit = document.GetElement(representativeRebarForChain) as Rebar;
            }

            // These flags are read before any changes; they choose the constraint routine and
            // which layout accessor is used below.
            bool isShapeDriven = rebarToSplit.IsRebarShapeDriven();
            // Both free-form kinds are detected by the server their accessor holds: a 3D path
            // server or a morphed server.
            bool is3DPath = rebarToSplit.IsRebarFreeForm() && rebarToSplit.GetFreeFormAccessor().HasValid3DPathServer();
            bool isMorphed = rebarToSplit.IsRebarFreeForm() && rebarToSplit.GetFreeFormAccessor().HasValidMorphedServer();

            //first, remove all existing splices on the beginning and end of the rebar that needs to be split
            for (int j = 0; j < 2; j++)
            {
                // Done before copying, so the copies are made from a rebar with no splice on
                // either end.
                if (rebarToSplit.GetRebarSplice(j) != null)
                {
                    rebarToSplit.RemoveSplice(j);
                }
            }

            //copying rebar to split twice so a new, second set can be created with the same shape and hook settings
            IList<ElementId> rebarCopy1Ids = ElementTransformUtils.CopyElement(document, rebarToSplit.Id, XYZ.Zero).ToList();
            // Both copies use a zero offset, so they start exactly on top of the original.
            IList<ElementId> rebarCopy2Ids = ElementTransformUtils.CopyElement(document, rebarToSplit.Id, XYZ.Zero).ToList();

            //yes, those foreach halves are the same and no, they can't be merged in a single one;
            //it's so each pair of rebars uses the same index, to be sorted in the resulting ElementId list
            Rebar firstRebar = null;
            // CopyElement can return several ids; the first one that resolves to a Rebar is taken
            // for each copy.
            foreach (var i in rebarCopy1Ids)
            {
                firstRebar = document.GetElement(i) as Rebar;
                if (firstRebar != null)
                {
                    break;
                }
            }

            Rebar secondRebar = null;
            foreach (var i in rebarCopy2Ids)
            {
                secondRebar = document.GetElement(i) as Rebar;
                if (secondRebar != null)
                {
                    break;
                }
            }

            //abort if there's an issue of creating copies of the same rebars
            if (firstRebar == null || secondRebar == null)
            {
                // If either copy is missing, all work is undone and an empty list is returned.
                t.RollBack();
                return ids;
            }

            //	logic:
            //	set every copy bar's transform to what the original ones were
            //		for the first set:
            //		N = barIdx + 1
            //		if N equals one						=> set to single
            //		if the layout is a fixed number		=> change to N bars
            //		for the second set:
            //		N = original#Bars - barIdx - 1;
            //		if N equals one						=> set to single
            //		if the layout is a fixed number		=> change to N bars

            for (int i = 0; i < firstRebar.NumberOfBarPositions; i++)
            {
                // Copies start with every bar included and unmoved. The original's exclusions and
                // moved bars are reapplied after resizing, with shifted indices for the second
                // set.
                firstRebar.SetBarIncluded(true, i);
                firstRebar.ResetMovedBarTransform(i);
            }
            for (int i = 0; i < secondRebar.NumberOfBarPositions; i++)
            {
                secondRebar.SetBarIncluded(true, i);
                secondRebar.ResetMovedBarTransform(i);
            }

            if (isShapeDriven)
            {
                // Shape driven is checked first. Each routine positions the copies' boundary
                // handles and constraints around the cut at barIndex.
                calculateShapeDrivenConstraints(rebarToSplit, firstRebar, secondRebar, barIndex);
            }
            else if (is3DPath)
            {
                calculate3DPathConstraints(rebarToSplit, firstRebar, secondRebar, barIndex);
            }
            else if (isMorphed)
            {
                // A failed morphed calculation rolls back and returns null rather than an empty
                // list, which the index-set overload checks for.
                if (!calculateMorphedConstraints(rebarToSplit, firstRebar, secondRebar, barIndex))
                {
                    t.RollBack();
                    return null;
                }
            }
            else
            {
                // Any other rebar kind posts an internal debug warning, rolls back and returns
                // null.
                Application.PostInHouseDbgWarn("SplitRebarUtils.SplitRebar: unexpected rebar type", "Sam Placeholder", "25 Sept 2025");
                t.RollBack();
                return null;
            }

            // Regenerates so that the handle moves and constraints take effect before the layouts
            // are changed.
            document.Regenerate();

            // Example: 10 bars with barIndex 3 gives a first set of 4 bars, and below a second set
            // of 10 - 3 - 1 = 6 bars.
            int firstIdx = barIndex + 1;
            // A one-bar piece is switched to a Single layout through the accessor that matches its
            // kind.
            if (firstIdx == 1)
            {
                if (isShapeDriven)
                {
                    firstRebar.GetShapeDrivenAccessor().SetLayoutAsSingle();
                }
                else
                {
                    firstRebar.GetFreeFormAccessor().SetLayoutAsSingle();
                }
            }
            // Only these two layouts have the bar count set directly. Arrangement layouts are
            // sized by the spacing formula below.
            if (firstRebar.LayoutRule == RebarLayoutRule.NumberWithSpacing || firstRebar.LayoutRule == RebarLayoutRule.FixedNumber)
            {
                firstRebar.NumberOfBarPositions = firstIdx;
            }

            // Counted on rebarToSplit, which is the merged rebar in a chained split.
            int secondIdx = rebarToSplit.NumberOfBarPositions - barIndex - 1;
            if (secondIdx == 1)
            {
                if (isShapeDriven)
                {
                    secondRebar.GetShapeDrivenAccessor().SetLayoutAsSingle();
                }
                else
                {
                    secondRebar.GetFreeFormAccessor().SetLayoutAsSingle();
                }
            }
            if (secondRebar.LayoutRule == RebarLayoutRule.NumberWithSpacing || secondRebar.LayoutRule == RebarLayoutRule.FixedNumber)
            {
                secondRebar.NumberOfBarPositions = secondIdx;
            }

            if (firstRebar.LayoutRule == RebarLayoutRule.Arrangement)
            {
                // With one spacing per gap, Take(barIndex) keeps the gaps between bars 0 and
                // barIndex. For 10 bars and barIndex 3 that is s0 to s2, and Skip below keeps s4
                // to s8, which drops s3, the gap at the cut.
                IList<double> currentSpacings = rebarToSplit.GetSpacingsBetweenBars();
                var firstSetSpacings = currentSpacings.Take(barIndex).ToList();
                // In the first set the variable count goes on the last spacing, since the flag
                // passed is false.
                firstRebar.SetLayoutFormula(constructCustomSpacingFormula(document, firstSetSpacings, false, true));
                if (isShapeDriven)
                {
                    // Shape-driven sets also need their array length to match, which is the sum of
                    // their spacings.
                    firstRebar.GetShapeDrivenAccessor().ArrayLength = firstSetSpacings.Sum();
                }
            }
            if (secondRebar.LayoutRule == RebarLayoutRule.Arrangement)
            {
                IList<double> currentSpacings = rebarToSplit.GetSpacingsBetweenBars();
                var secondSetSpacings = currentSpacings.Skip(barIndex + 1).ToList();
                // By default the second set varies at its start, next to the cut.
                bool isVariationOnStart = true;
                if (is3DPath | isMorphed)
                {
                    // flip the variation on the second set if right constraint is locked to the host
                    bool isRightHandleLocked = true;
                    // Only free-form rebars inspect the original formula. Any '?' or '%' in it is
                    // taken to mean the right handle isn't locked, which moves the variation to
                    // the end.
                    string formula = rebarToSplit.GetLayoutFormula(true);
                    foreach (var elem in formula)
                    {
                        if (elem == '?' || elem == '%')
                        {
                            isRightHandleLocked = false;
                            break;
                        }
                    }
                    isVariationOnStart = isRightHandleLocked;
                }
                secondRebar.SetLayoutFormula(constructCustomSpacingFormula(document, secondSetSpacings, isVariationOnStart, true));
                if (isShapeDriven)
                {
                    secondRebar.GetShapeDrivenAccessor().ArrayLength = secondSetSpacings.Sum();
                }
            }
            // Regenerates so the new bar counts exist before the bar-by-bar state is restored.
            document.Regenerate();

            // First-set bar i is original bar i, so its exclusion and moved-bar transform are
            // copied at the same index.
            for (int i = 0; i < firstRebar.NumberOfBarPositions; i++)
            {
                if (i < rebarToSplit.NumberOfBarPositions)
                {
                    if (!ReinforcementUtils.IsBarIncluded(rebarToSplit, i))
                    {
                        firstRebar.SetBarIncluded(false, i);
                    }
                    firstRebar.MoveBarInSet(i, rebarToSplit.GetMovedBarTransform(i));
                }
            }
            for (int i = 0; i < secondRebar.NumberOfBarPositions; i++)
            {
                // Second-set bar i is original bar i + barIndex + 1. With barIndex 3, second-set
                // bar 0 takes the state of original bar 4.
                if (i + barIndex + 1 < rebarToSplit.NumberOfBarPositions)
                {
                    if (!ReinforcementUtils.IsBarIncluded(rebarToSplit, i + barIndex + 1))
                    {
                        secondRebar.SetBarIncluded(false, i);
                    }
                    secondRebar.MoveBarInSet(i, rebarToSplit.GetMovedBarTransform(i + barIndex + 1));
                }
            }

            // This order, first set then second, is what the annotation, splice and
            // dependent-constraint steps below rely on.
            ids.Add(firstRebar.Id);
            ids.Add(secondRebar.Id);

            document.Regenerate();

            var idsToTransfer = new List<ElementId> { rebarToSplit.Id };
            // Moves the original's annotations onto both new sets, with the flags selecting which
            // annotation kinds are transferred.
            RebarSpliceUtils.TransferAnnotationsBetweenRebars(document, idsToTransfer, ids,
                                                              true, false); // point type annotations should be transfered

            var annotations = new List<MultiReferenceAnnotation>();
            // Dependents are gathered while the original still exists; they are used again after
            // re-splicing.
            var elemsWithDependency = ReinforcementUtils.GetAllDependentElements(document.GetElement(rebarToSplit.Id));
            foreach (var id in elemsWithDependency)
            {
                if (document.GetElement(id) is MultiReferenceAnnotation annotation)
                {
                    annotations.Add(annotation);
                }
            }
            foreach (var annotation in annotations)
            {
                if (annotation != null)
                {
                    var annotationOpt = annotation.GetMultiReferenceAnnotationOptions();
                    // When an annotation references anything, the original's id is replaced by
                    // both new ids. An empty list is written back unchanged.
                    var elements = annotationOpt.GetElementsToDimension().ToList();
                    if (elements.Count > 0)
                    {
                        elements.RemoveAll(x => x == rebarToSplit.Id);
                        elements.AddRange(ids);
                    }
                    annotationOpt.SetElementsToDimension(elements);
                    annotation.SetMultiReferenceAnnotationOptions(annotationOpt);
                }
            }

            // Direct constraining applies only to shape-driven, non-chained splits. A chained
            // split constrains the sets after they are re-spliced.
            if (constrainSplitSets && !chainedSplitDo && isShapeDriven)
            {
                constraintSets(firstRebar, secondRebar);
            }

            // Re-splices each new set using the first collected splice options and all collected
            // geometries. This needs at least one splice collected earlier, and 3D-path rebars
            // skip this step.
            if (chainedSplitDo && !is3DPath)
            {
                // then splice both sets together
                List<ElementId> newIds = new List<ElementId>();
                List<Rebar> newRebarsForConstraints = [];
                foreach (var id in ids)
                {
                    var splices = RebarSpliceUtils.SpliceRebar(document, id, spOpt[0], spGeo);
                    newIds.AddRange(splices);
                    if (splices.Count > 1) // if both rebars were indeed spliced together
                    {
                        // Re-reads the chain from the spliced result so that its first member and
                        // the order of its members are current.
                        currentSpliceChain = RebarSpliceUtils.GetSpliceChain(document.GetElement(splices[0]) as Rebar); // get updated splice chain
                        Rebar firstRebarOfChain = document.GetElement(currentSpliceChain[0]) as Rebar;
                        newRebarsForConstraints.Add(firstRebarOfChain);
                        // Side is 0 if the chain's first rebar is spliced at its start, 1 if only
                        // at its end, and -1 if at neither.
                        int side = firstRebarOfChain.GetRebarSplice(0) != null ? 0 : (firstRebarOfChain.GetRebarSplice(1) != null ? 1 : -1);
                        for (int i = 0; i < currentSpliceChain.Count; i++)
                        {
                            if (document.GetElement(currentSpliceChain[i]) is Rebar r && r.GetRebarSplice(side) != null)
                            {
                                // Restores the collected splice type and position by order along
                                // the chain. Member 0 uses entry 0 and member i uses entry i - 1,
                                // capped at the last entry; with 3 entries, member 4 uses entry 2.
                                int spOptIndex = i == 0 ? 0 : Math.Min(i - 1, spOpt.Count - 1);
                                r.GetRebarSplice(side).SplicePosition = spOpt[spOptIndex].SplicePosition;
                                r.GetRebarSplice(side).SpliceTypeId = spOpt[spOptIndex].SpliceTypeId;
                            }
                        }
                    }
                }

                // The result becomes every piece produced by re-splicing, replacing the two set
                // ids.
                ids.Clear();
                foreach (var id in newIds)
                {
                    ids.Add(id);
                }

                // Constraining needs exactly two chains, one from each new set.
                if (constrainSplitSets && isShapeDriven && newRebarsForConstraints.Count == 2)
                {
                    constraintSets(newRebarsForConstraints[0], newRebarsForConstraints[1]);
                }
            }

            // Dependent rebars constrained to the original are retargeted to the new ids before
            // the original disappears.
            foreach (var id in elemsWithDependency)
            {
                if (document.GetElement(id) is Rebar dependentRebar)
                {
                    applyOthersSetConstraintsToSplitedRebars(dependentRebar, rebarToSplit, ids);
                }
            }

            // Deleted last, because every step above still reads the original's bars, spacings,
            // constraints and id.
            document.Delete(rebarToSplit.Id);
            document.Regenerate();

            // Committing keeps all changes; the caller's outer transaction still decides whether
            // they persist.
            t.Commit();

            return ids;
        }

        /// <summary>
        /// Forwards to the morphed split helper; a false result makes the caller roll back.
        /// </summary>
        private static bool calculateMorphedConstraints(Rebar rebarToSplit, Rebar firstRebar, Rebar secondRebar, int barIndex)
        {
            return SplitMorphedRebarUtils.CalculateMorphedConstraints(rebarToSplit, firstRebar, secondRebar, barIndex);
        }

        /// <summary>
        /// Gives both free-form copies the original's constraints. The custom boundary handles
        /// tagged 3 and 4 have their distance reduced by the path length from that end to the cut,
        /// so each set's boundary lands at the cut.
        /// </summary>
        private static void calculate3DPathConstraints(Rebar rebarToSplit, Rebar firstRebar, Rebar secondRebar, int barIndex)
        {
            // Get the RCM from the bar to split to check for custom handle constraints
            RebarConstraintsManager barToSplitRCM = rebarToSplit.GetRebarConstraintsManager();

            // store original orientation options of bar to be split
            FreeFormSetOrientationOptions orientationOpt = rebarToSplit.GetFreeFormAccessor().FreeFormSetOrientationOptions;
            // Other orientation modes are switched to True for the calculation, and the stored
            // value is written back at the end.
            if (orientationOpt != FreeFormSetOrientationOptions.True && orientationOpt != FreeFormSetOrientationOptions.PreserveNewFaceOrientation)
            {
                rebarToSplit.GetFreeFormAccessor().FreeFormSetOrientationOptions = FreeFormSetOrientationOptions.True;
                rebarToSplit.Document.Regenerate();
            }

            // Returns the length along the custom distribution path from where pointOnPlane meets
            // the path to the path's end (whichRebar 0) or from the path's start to that point
            // (whichRebar 1). It returns 0 when no such point is found.
            Func<XYZ, int, double> ComputeDistance = delegate (XYZ pointOnPlane, int whichRebar)
            {
                IList<Curve> path = rebarToSplit.GetFreeFormAccessor().GetCustomDistributionPath();

                Line surface = null;
                XYZ faceNormal = null;

                // If the bar to split has RebarOrientation on host face
                // it will allow to follow the geometry of the element on which this rebar is applied 
                // This can be done on the first start element of the path that needs to be splitted
                // If the bar is not morphed, the path[0] and the last are one and the same
                // This method can be used for a free-form bar that does not require its first handle to be to covered
                if (orientationOpt == FreeFormSetOrientationOptions.PreserveNewFaceOrientation)
                {
                    // Only with face-following orientation: the custom handle tagged 5 supplies
                    // the host face whose normal orients the cutting plane.
                    RebarConstrainedHandle targetStartHandle = barToSplitRCM.GetAllConstrainedHandles().Where(h => h.IsCustomHandle() && h.GetCustomHandleTag() == 5)
                        .FirstOrDefault();
                    if (targetStartHandle != null)
                    {
                        RebarConstraint firstStartConstraint = barToSplitRCM.GetCurrentConstraintOnHandle(targetStartHandle);
                        if (firstStartConstraint != null)
                        {
                            Transform trfm = Transform.Identity;
                            // The face normal is moved into model space with the transform
                            // returned alongside the face.
                            PlanarFace planarFace = firstStartConstraint.GetTargetHostFaceAndTransform(0, trfm) as PlanarFace;
                            faceNormal = trfm.OfVector(planarFace.FaceNormal);
                            Plane sPlane = Plane.CreateByNormalAndOrigin(faceNormal, path.Last().GetEndPoint(1));
                            // The line is only used as a marker that face data was found; its
                            // non-null value selects the plane-intersection branch.
                            surface = Line.CreateBound(path.First().GetEndPoint(0), MathUtils.ProjectPoint(sPlane, path.Last().GetEndPoint(1)));
                        }
                    }
                }
                double distance = -1;
                int index = -1;
                XYZ projectionPoint = null;

                // in the case this bar is following the host since there is a reference to this face, we will use this approach to compute the lengths
                // in this series of curves will determine the one that intersects the face
                if (surface != null)
                {
                    // A plane through the point, using the face normal, is intersected with the
                    // path curves in order, and the first curve that crosses it is used.
                    Plane surfacePlane = Plane.CreateByNormalAndOrigin(faceNormal, pointOnPlane);
                    IList<XYZ> result = new List<XYZ>();
                    foreach (Curve curve in path)
                    {
                        result = ReinfUtilitiesWrapper.IntersectSurfaceWithCurve(surfacePlane, curve);
                        if (result.Count > 0)
                        {
                            index = path.IndexOf(curve);
                            break;
                        }
                    }
                    if (index == -1)
                    {
                        // With no crossing curve the distance is 0, so the constraint stays
                        // unchanged.
                        return 0.0;
                    }
                    foreach (var element in result)
                    {
                        // Among that curve's intersections, the one closest to the point is kept.
                        if (projectionPoint == null || MathComparisonUtils.IsLessThan(element.DistanceTo(surfacePlane.Origin), distance))
                        {
                            projectionPoint = element;
                            distance = element.DistanceTo(surfacePlane.Origin);
                        }
                    }
                }
                else
                {
                    // if not we will use the projection on all the curves to determine the resulting length
                    for (int j = 0; j < path.Count; j++)
                    {
                        // Without face data, the point is projected onto every curve and the
                        // nearest projection gives the curve and the point.
                        if (path[j].Project(pointOnPlane) is IntersectionResult proj)
                        {
                            if (projectionPoint == null || MathComparisonUtils.IsLessThan(proj.Distance, distance))
                            {
                                projectionPoint = proj.XYZPoint;
                                distance = proj.Distance;
                                index = j;
                            }
                        }
                    }
                }
                if (projectionPoint == null)
                {
                    return 0.0;
                }
                // Works on a clone so the rebar's path stays intact. The bound keeps [param, end]
                // for whichRebar 0 and [start, param] for whichRebar 1.
                Curve crv = path[index].Clone();
                double param = crv.Project(projectionPoint).Parameter;
                crv.MakeBound(whichRebar == 0 ? param : crv.GetEndParameter(0), whichRebar == 0 ? crv.GetEndParameter(1) : param);
                double dist = crv.Length;
                // Adds the full lengths of the curves after the hit curve (toward the end) or
                // before it (toward the start).
                if (whichRebar == 0)
                {
                    for (int k = index + 1; k < path.Count; k++)
                    {
                        dist += path[k].Length;
                    }
                }
                else
                {
                    for (int k = index - 1; k >= 0; k--)
                    {
                        dist += path[k].Length;
                    }
                }
                return dist;
            };

            RebarConstraintsManager firstRCM = firstRebar.GetRebarConstraintsManager();
            RebarConstraintsManager secondRCM = secondRebar.GetRebarConstraintsManager();

            // Number with Spacing layouts keep the right boundary constraint on both sets
            bool isNumberWithSpacing = rebarToSplit.LayoutRule == RebarLayoutRule.NumberWithSpacing;

            IList<RebarConstrainedHandle> allCons = barToSplitRCM.GetAllConstrainedHandles();
            foreach (var rCon in allCons)
            {
                RebarConstraint rebarConstraint = barToSplitRCM.GetCurrentConstraintOnHandle(rCon);
                if (rebarConstraint != null)
                {
                    // Left boundary: the first set is given the constraint before the distance is
                    // changed. The second set is then given it shifted by the path length from the
                    // start to bar barIndex + 1; for example, a cover distance of 0.1 and a path
                    // length of 2.0 becomes -1.9.
                    if (rCon.IsCustomHandle() && rCon.GetCustomHandleTag() == 3)
                    {
                        // Custom left boundary explicit constraint
                        firstRCM.SetPreferredConstraint(rebarConstraint);
                        // Move this constraint to the second rebar starting at the left boundary
                        XYZ pointOfInterest = GetPointOnBar(rebarToSplit, barIndex + 1, 0); // First point at the start
                        double distance = ComputeDistance(pointOfInterest, 1); // Compute distance of this target point
                                                                               // Subtract this distance to the constraint to verify the custom path
                        if (rebarConstraint.IsToCover())
                        {
                            rebarConstraint.SetDistanceToTargetCover(rebarConstraint.GetDistanceToTargetCover() - distance);
                        }
                        else
                        {
                            rebarConstraint.SetDistanceToTargetHostFace(rebarConstraint.GetDistanceToTargetHostFace() - distance);
                        }
                        // Assigned to the second rebar
                        secondRCM.SetPreferredConstraint(rebarConstraint);
                    }
                    else if (rCon.IsCustomHandle() && rCon.GetCustomHandleTag() == 4 && !isNumberWithSpacing)
                    {
                        // Custom right boundary explicit constraint
                        secondRCM.SetPreferredConstraint(rebarConstraint);
                        // Move this constraint to the first rebar ending in the right boundary
                        XYZ pointOfInterest = GetPointOnBar(rebarToSplit, barIndex, 0); // First point
                        double distance = ComputeDistance(pointOfInterest, 0);
                        if (rebarConstraint.IsToCover())
                        {
                            rebarConstraint.SetDistanceToTargetCover(rebarConstraint.GetDistanceToTargetCover() - distance);
                        }
                        else
                        {
                            rebarConstraint.SetDistanceToTargetHostFace(rebarConstraint.GetDistanceToTargetHostFace() - distance);
                        }
                        firstRCM.SetPreferredConstraint(rebarConstraint);
                    }
                    else
                    {
                        // Every other constrained handle is given to both sets unchanged.
                        firstRCM.SetPreferredConstraint(rebarConstraint);
                        secondRCM.SetPreferredConstraint(rebarConstraint);
                    }
                }
            }

            // Restores the orientation option that was changed at the start.
            if (orientationOpt != rebarToSplit.GetFreeFormAccessor().FreeFormSetOrientationOptions)
            {
                rebarToSplit.GetFreeFormAccessor().FreeFormSetOrientationOptions = orientationOpt;
                rebarToSplit.Document.Regenerate();
            }
        }

        /// <summary>
        /// Moves the boundary handles of the two shape-driven copies to the cut, then copies the
        /// remaining constraints from the original to each copy.
        /// </summary>
        private static void calculateShapeDrivenConstraints(Rebar rebarToSplit, Rebar firstRebar, Rebar secondRebar, int barIndex)
        {
            //recalculate constraints for both rebars:
            //for the first rebar, the first handle should be constrained to the same position, and the only one that changes is the second one (which we should already have)
            //for the second rebar, we need to account for both possible constraint positions
            if (rebarToSplit.LayoutRule != RebarLayoutRule.NumberWithSpacing)
            {
                // For layouts other than NumberWithSpacing, the first copy's out-of-plane extent
                // handle is moved from the original's last bar back to bar barIndex, which ends
                // the first set at the cut.
                RebarConstrainedHandle oldBoundaryHandle = firstRebar.GetRebarConstraintsManager().GetAllHandles()
                                  .Where(h => h.GetHandleType() == RebarHandleType.OutOfPlaneExtent)
                                                           .FirstOrDefault(); //if constraint can be set, set on the first rebar
                if (oldBoundaryHandle != null)
                {
                    // Example: with 10 bars and barIndex 3, the vector runs from bar 9's start
                    // point to bar 3's.
                    XYZ offsetVector =
                        GetPointOnBar(rebarToSplit, barIndex, 0) - GetPointOnBar(rebarToSplit, rebarToSplit.NumberOfBarPositions - 1, 0);
                    oldBoundaryHandle.Move(offsetVector);
                }
            }

            var newBoundaryHandle1 = secondRebar.GetRebarConstraintsManager().GetAllHandles()
                                                     .Where(h => h.GetHandleType() == RebarHandleType.RebarPlane)
                                                       .FirstOrDefault();
            if (newBoundaryHandle1 != null)
            {
                // The second copy's plane handle is moved from the original's bar 0 to bar
                // barIndex + 1, which is where the second set starts.
                XYZ offsetVector = GetPointOnBar(rebarToSplit, barIndex + 1, 0) - GetPointOnBar(rebarToSplit, 0, 0);
                newBoundaryHandle1.Move(offsetVector);
            }
            var newBoundaryHandle2 = secondRebar.GetRebarConstraintsManager().GetAllHandles()
                                                     .Where(h => h.GetHandleType() == RebarHandleType.StartOfBar)
                                                       .FirstOrDefault();
            if (newBoundaryHandle2 != null)
            {
                // The start and end handles are measured against the second copy's own bar 0 start
                // and end points.
                XYZ offsetVector = GetPointOnBar(rebarToSplit, barIndex + 1, 0) - GetPointOnBar(secondRebar, 0, 0);
                newBoundaryHandle2.Move(offsetVector);
            }
            var newBoundaryHandle3 = secondRebar.GetRebarConstraintsManager().GetAllHandles()
                                                     .Where(h => h.GetHandleType() == RebarHandleType.EndOfBar)
                                                       .FirstOrDefault();
            if (newBoundaryHandle3 != null)
            {
                XYZ offsetVector = GetPointOnBar(rebarToSplit, barIndex + 1, 1) - GetPointOnBar(secondRebar, 0, 1);
                newBoundaryHandle3.Move(offsetVector);
            }

            // The handles just moved are skipped, so the copied constraints don't pull them back
            // to the original's boundaries.
            transferConstraintsFromOriginalToSplit(firstRebar, rebarToSplit, RebarHandleType.OutOfPlaneExtent);
            transferConstraintsFromOriginalToSplit(secondRebar, rebarToSplit, RebarHandleType.RebarPlane);
        }

        /// <summary>
        /// Builds a layout formula of "count x spacing" terms joined by "; ". Spacings are listed
        /// in first-seen order, and equal values are merged even when they aren't adjacent. When
        /// constructWithVariation is true, "?" replaces the count of the first or the last unique
        /// spacing.
        /// </summary>
        public static string constructCustomSpacingFormula(Document document, List<double> spacings, bool placeVariationAtStartOfFormula,
                                                           bool constructWithVariation)
        {
            // First, count occurrences of each unique value
            Dictionary<double, int> counts = new Dictionary<double, int>();
            List<double> uniqueSpacings = new List<double>();

            foreach (double spacing in spacings)
            {
                if (!counts.ContainsKey(spacing))
                {
                    uniqueSpacings.Add(spacing);
                }
                counts[spacing] = counts.GetValueOrDefault(spacing, 0) + 1;
            }
            //Second, construct the custom spacing formula
            List<string> resultList = new List<string>();
            // Example with spacings [a, a, b] and variation at the start: "?xa" is added, and then
            // "1xb" is dropped, so the formula is "?xa". With [a, a, b, b] it is "?xa; 2xb".
            bool isLastReplacedWithV = false; //to prevent xvx1... occurrences in the resulting formula string
            for (int i = 0; i < uniqueSpacings.Count; i++)
            {
                // Start variation takes the first unique spacing and end variation takes the last;
                // otherwise the real count is used.
                string count = constructWithVariation &&
                               (placeVariationAtStartOfFormula && i == 0 || !placeVariationAtStartOfFormula && i == uniqueSpacings.Count - 1)
                    ? "?"
                    : counts[uniqueSpacings[i]].ToString();

                // The spacing is written as text in the document's units for reinforcement
                // spacing.
                string spacingStr = UnitFormatUtils.Format(document.GetUnits(), SpecTypeId.ReinforcementSpacing, uniqueSpacings[i], false);

                //if true, means that in the previous iteration, the string "1x" was replaced with "?", and this means that we need to skip it now
                if (isLastReplacedWithV)
                {
                    isLastReplacedWithV = false;
                    // Only the entry right after the "?" is skipped, and only when its count is 1.
                    if (count == "1")
                    {
                        continue;
                    }
                }

                resultList.Add($"{count}x{spacingStr}");

                if (count == "?")
                {
                    isLastReplacedWithV = true;
                }
            }

            string result = string.Join("; ", resultList);

            return result;
        }

        /// <summary>
        /// Ties the second set's plane handle to the first set: to its rebar plane if the first set
        /// is Single, otherwise to its out-of-plane extent. The first matching candidate is used.
        /// </summary>
        public static void constraintSets(Rebar firstRebar, Rebar secondRebar)
        {
            RebarConstraintsManager secondRebarCM = secondRebar.GetRebarConstraintsManager();
            var handle = secondRebar.GetRebarConstraintsManager().GetAllHandles().Where(h => h.GetHandleType() == RebarHandleType.RebarPlane)
                                                       .FirstOrDefault();
            IList<RebarConstraint> constraintCandidates = secondRebarCM.GetConstraintCandidatesForHandle(handle, firstRebar.Id);
            foreach (var constraint in constraintCandidates)
            {
                if (firstRebar.LayoutRule == RebarLayoutRule.Single && constraint.GetTargetRebarConstraintType() == TargetRebarConstraintType.RebarPlane
                    || (firstRebar.LayoutRule != RebarLayoutRule.Single && constraint.GetTargetRebarConstraintType() == TargetRebarConstraintType.OutOfPlaneExtent))
                {
                    // Binding is turned on unless the first set uses NumberWithSpacing.
                    if (firstRebar.LayoutRule != RebarLayoutRule.NumberWithSpacing)
                    {
                        constraint.SetToBindHandleWithTarget(true);
                    }
                    secondRebarCM.SetPreferredConstraint(constraint);
                    break;
                }
            }
        }

        // Returns premultiplied point on index'th bar in rebar
        internal static XYZ GetPointOnBar(Rebar rebar, int index, int end)
        {
            // Non-shape-driven rebars use no extra transform; shape-driven ones apply the bar's
            // position transform.
            Transform mvdBarTransform = Transform.Identity;

            if (rebar.IsRebarShapeDriven())
            {
                mvdBarTransform = rebar.GetShapeDrivenAccessor().GetBarPositionTransform(index);
            }

            // Takes the first centerline curve of that bar, so end 0 is its start point and end 1
            // is the end of that first segment only, not of the whole bar.
            IList<Curve> curves = rebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, index);
            Curve crv = curves[0];
            return MathUtils.TransformCurve(crv, mvdBarTransform).GetEndPoint(end);
        }

        /// <summary>
        /// Copies relevant constraints from the original rebar to an already split one
        /// </summary>
        /// <param name="currentRebar">the dependent element constrained to the original rebar</param>
        /// <param name="originalRebar">the element that was split</param>
        /// <param name="splitedRebars">the resulting split rebars</param>
        public static void applyOthersSetConstraintsToSplitedRebars(Rebar currentRebar, Rebar originalRebar, IList<ElementId> splitedRebars)
        {
            // Free-form dependents are left as they are.
            if (currentRebar.IsRebarFreeForm()) // not applicable for free form bars
            {
                return;
            }

            RebarConstraintsManager currentRebarCM = currentRebar.GetRebarConstraintsManager();

            // For each constrained handle
            IList<RebarConstrainedHandle> handles = currentRebarCM.GetAllConstrainedHandles();
            foreach (var handle in handles)
            {
                RebarConstraint handleConstraint = currentRebarCM.GetCurrentConstraintOnHandle(handle);
                // Only handles with a ToOtherRebar constraint that targets the original rebar are
                // retargeted.
                if (handleConstraint.GetConstraintType() == RebarConstraintType.ToOtherRebar &&
                    handleConstraint.GetTargetElement().Id == originalRebar.Id) // check if it the handle is constrained to the original rebar
                {
                    if (handleConstraint.GetTargetRebarConstraintType() == TargetRebarConstraintType.RebarPlane)
                    {
                        // A tie to the original's plane goes to the first new id, whose start
                        // matches the original's start.
                        IList<RebarConstraint> candidates = currentRebarCM.GetConstraintCandidatesForHandle(handle, splitedRebars[0]);
                        foreach (var candidate in candidates)
                        {
                            if (candidate.GetTargetRebarConstraintType() == TargetRebarConstraintType.RebarPlane)
                            {
                                candidate.SetToBindHandleWithTarget(handleConstraint.IsBindingHandleWithTarget());
                                // Clear bar spacing is copied only when the candidate doesn't
                                // constrain rebar ends.
                                if (!candidate.ConstrainsRebarEnds())
                                {
                                    candidate.SetToUseClearBarSpacing(handleConstraint.IsUsingClearBarSpacing());
                                }
                                currentRebarCM.SetPreferredConstraint(candidate);
                                break;
                            }
                        }
                    }

                    if (handleConstraint.GetTargetRebarConstraintType() == TargetRebarConstraintType.OutOfPlaneExtent)
                    {
                        // A dependent tied to the original's out-of-plane extent is moved to the
                        // last new set, which ends where the original ended. This index needs at
                        // least one split id.
                        IList<RebarConstraint> candidates = currentRebarCM.GetConstraintCandidatesForHandle(handle, splitedRebars[splitedRebars.Count - 1]);
                        foreach (var candidate in candidates)
                        {
                            if (candidate.GetTargetRebarConstraintType() == TargetRebarConstraintType.OutOfPlaneExtent)
                            {
                                // For NumberWithSpacing originals the binding flag isn't copied,
                                // and the candidate keeps its own default.
                                if (originalRebar.LayoutRule != RebarLayoutRule.NumberWithSpacing)
                                {
                                    candidate.SetToBindHandleWithTarget(handleConstraint.IsBindingHandleWithTarget());
                                }
                                if (!candidate.ConstrainsRebarEnds())
                                {
                                    candidate.SetToUseClearBarSpacing(handleConstraint.IsUsingClearBarSpacing());
                                }
                                currentRebarCM.SetPreferredConstraint(candidate);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Transfers constraints from original rebar to the split one(s), skipping one of the parameters
        /// </summary>
        /// <param name="newRebar">The newly split rebar</param>
        /// <param name="originalRebar">Its base element</param>
        /// <param name="skipHandle">The rebar handle to skip</param>
        public static void transferConstraintsFromOriginalToSplit(Rebar newRebar, Rebar originalRebar, RebarHandleType skipHandle)
        {
            // Uses the new rebar's handles, constrained or not, so that each original constrained
            // handle can find a counterpart of the same type.
            RebarConstraintsManager newRebarCM = newRebar.GetRebarConstraintsManager();
            RebarConstraintsManager originalRebarCM = originalRebar.GetRebarConstraintsManager();

            IList<RebarConstrainedHandle> originalHandles = originalRebarCM.GetAllConstrainedHandles();
            IList<RebarConstrainedHandle> newHandles = newRebarCM.GetAllHandles();

            foreach (var originalHandle in originalHandles)
            {
                // The caller passes the boundary handle it has already moved, so that handle keeps
                // its new position.
                if (originalHandle.GetHandleType() == skipHandle)
                {
                    continue;
                }

                // Get the constraint on the original handle
                RebarConstraint originalConstraint = originalRebarCM.GetPreferredConstraintOnHandle(originalHandle);
                if (originalConstraint == null)
                {
                    continue;
                }

                RebarHandleType originalHandleType = originalHandle.GetHandleType();
                // The first handle of the same type in the new rebar is taken as the counterpart.
                RebarConstrainedHandle matchingNewHandle = newHandles
                    .Where(h => h.GetHandleType() == originalHandleType)
                    .FirstOrDefault();

                if (matchingNewHandle is null)
                {
                    continue;
                }

                RebarConstraint currentOriginalConstraint = originalRebarCM.GetCurrentConstraintOnHandle(originalHandle);

                // Constraints to a surface, and constraints with no target element, are skipped;
                // only constraints to another element are carried over.
                if (currentOriginalConstraint == null || currentOriginalConstraint.IsToSurface()||
                    currentOriginalConstraint.GetTargetElement() == null)
                {
                    continue;
                }

                // Asks which constraints the new handle could have toward the same target element,
                // and the wrapper picks the one matching the original.
                IList<RebarConstraint> candidateConstraints =
                    newRebarCM.GetConstraintCandidatesForHandle(matchingNewHandle, currentOriginalConstraint.GetTargetElement().Id);

                 RebarConstraint matchingConstraint = ReinfUtilitiesWrapper.FindMatchingTargetConstraint(currentOriginalConstraint,
                                                                                                         candidateConstraints);
                if (matchingConstraint != null)
                {
                    newRebarCM.SetPreferredConstraint(matchingConstraint);
                }
            }
        }
    }
}
