/*
 * Computes a surface-distributed bar set from three custom handles (host, start and end surfaces)
 * and serves those handles' names and positions. GenerateCurves first sorts the constraint faces
 * through ProcessConstraints. It then intersects the host faces with the start faces and with the
 * end faces into two offset chains. RebarSetsUtils aligns these chains and interpolates bars
 * between them. TrimExtendCurves wraps the computed bars in a RebarCurveContainer and passes it,
 * with the same three tags, to a RebarConstraintFinder. Both GenerateCurves and TrimExtendCurves
 * turn any exception into a false return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.Structure;
using FreeFormRebar.Properties;

namespace FreeFormRebar
{
    /// <summary>
    /// Computes a set whose bars lie on host surfaces, running from a start surface to an end
    /// surface: the bars are the lines interpolated across the host faces between the set's start
    /// (where the host faces meet the start faces) and its end (where they meet the end faces).
    /// </summary>
    class RebarSurfaceServer : IRebarUpdateServer
    {
        public bool GenerateCurves(RebarCurvesData data)
        {
            try
            {
                RebarUpdateCurvesData updateData = data.GetRebarUpdateCurvesData();
                // The document's short-curve tolerance is handed to DoubleUtils through a static
                // setter before any geometry is computed in this call.
                DoubleUtils.SetShortCurveLenghtTollerance(updateData.GetDocument().Application.ShortCurveTolerance);
                // When only workshop instructions changed, the method returns true without
                // building any curves.
                if (ConstraintsUtils.areOnlyWorkshopInstructionsChanged(updateData))
                {
                    return true;
                }

                ComposedFace hostFaces, startFaces, endFaces;
                string errorMessage;
                // errorMessage is filled only when a face group is empty or the host faces span
                // several elements. An unreadable face, a missing offset or an unknown tag fail
                // with an empty message.
                if (!ProcessConstraints(updateData, out hostFaces, out startFaces, out endFaces, out errorMessage))
                {
                    updateData.ErrorMessage = errorMessage;
                    return false;
                }

                // The set starts where the host faces meet the start faces and ends where they
                // meet the end faces; each chain is offset by the faces' covers.
                List<IntersectionInfo> startCurves = data.GetOffsettedIntersectionBetweenFaces(hostFaces, startFaces);
                // The end chain is computed only if the start chain exists. A null from either
                // stops generation with no error message.
                List<IntersectionInfo> endCurves = startCurves == null ? null : data.GetOffsettedIntersectionBetweenFaces(hostFaces, endFaces);
                if (startCurves == null || endCurves == null)
                {
                    return false;
                }

                // Math.Max asks for at least two bars: a bar count of 0 or 1 becomes 2, while 5
                // stays 5. The host offset passed here is the one the last host constraint left in
                // ProcessConstraints.
                RebarSetsUtils sets = new RebarSetsUtils(Math.Max(2, updateData.GetBarsNumber()), data, startCurves, endCurves,
                                                         updateData.GetLayoutRule(), hostFaces.Faces, hostFaces.Offset);
                // Alignment of the start and end chains comes before the lines are interpolated
                // between them. Bar geometry is created only if interpolation succeeds.
                sets.AllignStartEndRebars();
                if (!sets.GenerateInterpolatingLines())
                {
                    return false;
                }
                return sets.CreateBarGeometrySet();
            }
            catch (Exception)
            {
                // Any exception during generation ends as a plain failure, with no error message
                // set.
                return false;
            }
        }

        /// <summary>
        /// Sorts the faces of the custom handles' constraints into host, start and end faces, each
        /// set with its offset (the largest, with its sign, for start and end). All three must have
        /// faces, and the host faces must belong to one element.
        /// </summary>
        public bool ProcessConstraints(RebarUpdateCurvesData updateData, out ComposedFace hostFaces, out ComposedFace startFaces, out ComposedFace endFaces, out string errorMessage)
        {
            // All three groups are created before any early return, so the out parameters are
            // never null for the caller.
            hostFaces = new ComposedFace();
            startFaces = new ComposedFace();
            endFaces = new ComposedFace();
            errorMessage = "";
            foreach (RebarConstraint constraint in updateData.GetCustomConstraints())
            {
                for (int targetIdx = 0; targetIdx < constraint.NumberOfTargets; targetIdx++)
                {
                    FreeFormFace face = new FreeFormFace(constraint, targetIdx, -1);
                    double offset;
                    // A single target whose face is null, or whose offset cannot be read, rejects
                    // the whole set.
                    if (face.Face == null || !ConstraintsUtils.getOffsetFromConstraintAtTarget(updateData, constraint, targetIdx, out offset))
                    {
                        return false;
                    }
                    // Tags are read as EExtendType, the same values GetCustomHandles registers.
                    // The default branch is reached only by a tag outside 0 to 2.
                    switch ((EExtendType)constraint.GetCustomHandleTag())
                    {
                        case EExtendType.Host:
                            // Each host face keeps its own offset. The group offset ends up as the
                            // offset of the last host face seen.
                            face.Offset = offset;
                            hostFaces.Faces.Add(face);
                            hostFaces.Offset = offset;
                            break;
                        case EExtendType.Start:
                            startFaces.Faces.Add(face);
                            // Start and end groups keep the offset of greatest magnitude, with its
                            // sign. For example, offsets 0.1, -0.3 and 0.2 leave -0.3.
                            if (Math.Abs(offset) > Math.Abs(startFaces.Offset)) startFaces.Offset = offset;
                            break;
                        case EExtendType.End:
                            endFaces.Faces.Add(face);
                            if (Math.Abs(offset) > Math.Abs(endFaces.Offset)) endFaces.Offset = offset;
                            break;
                        default:
                            return false;
                    }
                }
            }
            // The checks run in the order host, start, end, then host elements, so only the first
            // problem found is reported.
            if (hostFaces.Faces.Count == 0)
            {
                errorMessage = Resources.string_no_host_faces_selected;
                return false;
            }
            if (startFaces.Faces.Count == 0)
            {
                errorMessage = Resources.string_no_start_faces_selected;
                return false;
            }
            if (endFaces.Faces.Count == 0)
            {
                errorMessage = Resources.string_no_end_faces_selected;
                return false;
            }
            // The host faces must resolve to a single distinct element id. Faces taken from two
            // different elements give two ids and fail.
            if (hostFaces.Faces.Select(f => f.Reference.ElementId).Distinct().Count() > 1)
            {
                errorMessage = Resources.string_host_faces_from_diff_elems;
                return false;
            }
            return true;
        }

        /// <summary>Trims or extends the bars to the host, start and end faces they were made from.</summary>
        public bool TrimExtendCurves(RebarTrimExtendData data)
        {
            try
            {
                // This step returns true at once when DebugModes.isTrimExtendEnabled() is false or
                // only workshop instructions changed. The bars are then left untouched by it.
                if (!DebugModes.isTrimExtendEnabled() || ConstraintsUtils.areOnlyWorkshopInstructionsChanged(data.GetRebarUpdateCurvesData()))
                {
                    return true;
                }
                DoubleUtils.SetShortCurveLenghtTollerance(data.GetRebarUpdateCurvesData().GetDocument().Application.ShortCurveTolerance);
                // The container reads every bar, with its diameter, from the data before the
                // finder is built around it.
                RebarCurveContainer curveContainer = new RebarCurveContainer(data);
                RebarConstraintFinder finder = new RebarConstraintFinder(data, curveContainer,
                    new List<int> { (int)EExtendType.Host, (int)EExtendType.Start, (int)EExtendType.End });
                return TrimExtendUtils.ExecuteTrimExtend(curveContainer, finder);
            }
            catch (InvalidTrimExtendFaceException)
            {
                // InvalidTrimExtendFaceException is the only failure that sets a message; every
                // other exception falls through to a silent false.
                data.GetRebarUpdateCurvesData().ErrorMessage = Resources.string_trim_extend_invalid_faces;
                return false;
            }
            catch
            {
                return false;
            }
        }

        public bool GetCustomHandles(RebarHandlesData data)
        {
            // The three handles are registered with tags 0, 1 and 2, the values that
            // GenerateCurves, GetCustomHandleName and GetHandlesPosition switch on.
            data.AddCustomHandle((int)EExtendType.Host);
            data.AddCustomHandle((int)EExtendType.Start);
            data.AddCustomHandle((int)EExtendType.End);
            return true;
        }

        public bool GetCustomHandleName(RebarHandleNameData handleNameData)
        {
            switch ((EExtendType)handleNameData.GetCustomHandleTag())
            {
                case EExtendType.Host:
                    handleNameData.SetCustomHandleName(Resources.string_host_surface);
                    return true;
                case EExtendType.Start:
                    handleNameData.SetCustomHandleName(Resources.string_start_surface);
                    return true;
                case EExtendType.End:
                    handleNameData.SetCustomHandleName(Resources.string_end_surface);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>The host handle at the middle bar's middle, the start and end handles at the middles of the first and last bars.</summary>
        public bool GetHandlesPosition(RebarHandlePositionData data)
        {
            int count = data.GetNumberOfBars();
            // With no bars there is nowhere to place the handles, so positioning fails.
            if (count == 0)
            {
                return false;
            }
            // count / 2 is integer division. With 5 bars the host handle sits on bar index 2, and
            // with 4 bars also on index 2. With a single bar, all three handles share bar 0.
            data.SetPosition((int)EExtendType.Host, Middle(data.GetBarGeometry(count / 2)));
            data.SetPosition((int)EExtendType.Start, Middle(data.GetBarGeometry(0)));
            data.SetPosition((int)EExtendType.End, Middle(data.GetBarGeometry(count - 1)));
            return true;
        }

        private static XYZ Middle(IList<Curve> bar)
        {
            return FreeFormCurveUtils.Evaluate(bar, 0.5);
        }

        public string GetDescription()
        {
            return "External server that calculates reinforcement on surfaces";
        }

        public string GetName()
        {
            return "Surface Distribution Server";
        }

        public Guid GetServerId()
        {
            // This fixed id is what identifies the server to the rebar update service; a different
            // value would register a different server.
            return new Guid("5B2F8C41-0E6D-4A37-9F12-63C0D4E8A1B5");
        }

        public ExternalServiceId GetServiceId()
        {
            return ExternalServices.BuiltInExternalServices.RebarUpdateService;
        }

        public string GetVendorId()
        {
            return "ADSK";
        }
    }
}
