/*
 * Implements an Advance Steel joint rule that turns a picked run of supporting beams into a
 * paneled handrail with posts, rails, kickplates, bolts, welds and end brackets. Query collects
 * the beams and two picked points and groups consecutive beams into HandRail_linear_SegmentData
 * segments held in m_objLineSegs. It then stores the beams, followed by a start and an end
 * UserDefinedPoint, as the joint's input objects. Save and Load move the rule fields and
 * per-segment values through the filer under "Seg_i_" keys, which GetRulePages reuses for its
 * sheet controls, and Load rebuilds the segments by slicing the input objects with the saved
 * support-beam counts. CreateObjects builds every panel of every segment, then the corner joints
 * between neighbouring segments, and hands all the objects to the joint; both Load and
 * CreateObjects rely on the two points being the last two input objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using CS = Autodesk.AdvanceSteel.ConstructionTypes;
using DB = Autodesk.AdvanceSteel.CADLink.Database;
using G = Autodesk.AdvanceSteel.Geometry;
using M = Autodesk.AdvanceSteel.Modelling;
using PIK = Autodesk.AdvanceSteel.DotNetRoots.Units.Unit.eUnitType;
using SEL = Autodesk.AdvanceSteel.ConstructionTypes.IRuleUIBuilder.eSelectorType;
using BTL = Autodesk.AdvanceSteel.ConstructionTypes;
using Hol = Autodesk.AdvanceSteel.Contours.Hole;

using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.Profiles;
using Autodesk.AdvanceSteel.Modelling;
using Microsoft.VisualBasic.CompilerServices;


namespace BellaZo
{
    public class Norvolio_Paneled : BTL.IRule
    {

        /// <summary>
        /// Backing store for JointId, null until assigned. Query, Load and CreateObjects each open
        /// the joint through it with DatabaseManager.Open and cast the result to IJoint.
        /// </summary>
        private DB.ObjectId mJointID;
        /// <summary>
        /// Key of the row GetHandRailType reads from RULE_Norvolio_HandrailType. That row supplies
        /// the rail, mid-rail and post profiles, the material, the ball diameter, the bend offsets
        /// and the bracket label definitions that CreateObjects uses.
        /// </summary>
        public int m_iHandrailType;
        /// <summary>
        /// GetRailPoints subtracts this from a start or end offset whose connection type is 1, on
        /// every rail level except the last. For example, an offset of 81.2 with 100 gives -18.8,
        /// so that rail end sits 18.8 behind the segment point instead of 81.2 ahead of it.
        /// </summary>
        public double m_dRailInsertLength;
        /// <summary>
        /// Holds the picked start point during Query. It is then replaced by segment 0's
        /// StartPoint_Seg once the segments are initialised, so the UserDefinedPoint written to the
        /// database holds the adjusted location.
        /// </summary>
        public G.Point3d m_ptStartPoint = null;
        /// <summary>
        /// Holds the picked end point during Query. It is then replaced by the last segment's
        /// EndPoint_Seg, which Query has already projected onto that segment's beam work plane.
        /// </summary>
        public G.Point3d m_ptEndPoint = null;
        /// <summary>
        /// Rail build mode read by CreateObjects and by both GetRailPoints overloads. Modes 0 and 1
        /// build one polybeam per rail level without corner shortening, mode 2 builds with corner
        /// shortening, fittings and welds, and any other value builds no rails. Mode 1 also
        /// suppresses the end brackets and, on the last rail level, replaces connection-type-1 ends
        /// with bend points.
        /// </summary>
        public int m_iRailConType;
        /// <summary>
        /// Bend radius applied to every rail and curve bracket. Load raises a saved value that is
        /// below the handrail type's StandardRadius up to that radius.
        /// </summary>
        public double m_dStandardBendRadius;
        /// <summary>
        /// Weld type passed to Common.CreateWeldAt for post-to-rail, bracket-to-rail and
        /// post-to-kickplate welds, and to the mode 2 rail Create call.
        /// </summary>
        public int m_iWeld;
        /// <summary>
        /// Weld size that goes with m_iWeld in every weld call.
        /// </summary>
        public double m_dWeldSize;
        /// <summary>
        /// Bolt standard, set, grade, diameter and hole tolerance used by CreateBoltAt for the
        /// bolts that join a post to a support beam.
        /// </summary>
        public string m_sBoltType;
        public string m_sBoltGrade;
        public string m_sBoltSet;
        public double m_dBoltDiam;
        public double m_dBoltHoleTol;
        /// <summary>
        /// A second bolt configuration, used only for the kickplate-to-post connection when a
        /// segment's KPWeld is 0.
        /// </summary>
        public string m_sBoltTypeKP;
        public string m_sBoltGradeKP;
        public string m_sBoltSetKP;
        public double m_dBoltDiamKP;
        public double m_dBoltHoleTolKP;
        /// <summary>
        /// Cast to AtomicElement.eAssemblyLocation inside CreateBoltAt for kickplate bolts;
        /// post-to-beam bolts always pass 0 instead.
        /// </summary>
        public int m_iKPBoltFix;
        /// <summary>
        /// Minimum offset for corner joints. CreateObjects builds joint posts and rails between
        /// segments j and j + 1 only when segment j's EndOffset and segment j + 1's StartOffset are
        /// both at least this value. Query leaves both offsets at 0, so with the fallback tolerance
        /// of 300 no corner joint is built until the offsets are edited.
        /// </summary>
        public double m_dCornerTol;
        public int m_iCurrentLineSegmentIndex;



        /// <summary>
        /// Ordered handrail segments. The list index i matches the "Seg_i_" prefix of the filer
        /// keys and sheet controls, and each segment after the first is linked to its predecessor
        /// through SetPreviousSegData.
        /// </summary>
        public List<HandRail_linear_SegmentData> m_objLineSegs;


        /// <summary>
        /// Number of beams selected in Query, saved as BeamCount and restored by Load. The build
        /// itself works from the per-segment support beam counts instead.
        /// </summary>
        public int m_iNoOfBeams;
        /// <summary>
        /// Per-segment PostIndexStart and PostIndexEnd values, appended by Load in segment order.
        /// Each Load call appends one entry per segment to each list.
        /// </summary>
        public List<int> m_lstPostIndexStart;
        public List<int> m_lstPostIndexEnd;


        /// <summary>
        /// Starts with no joint id and empty lists. Query and Load append segments to
        /// m_objLineSegs, so a fresh instance begins with zero segments.
        /// </summary>
        public Norvolio_Paneled()
        {

            mJointID = null;
            m_objLineSegs = new List<HandRail_linear_SegmentData>();
            m_lstPostIndexStart = new List<int>();
            m_lstPostIndexEnd = new List<int>();
        }

        /// <summary>
        /// Interactive setup. It asks for the beams and the two end points, loads defaults, splits
        /// the beams into segments in selection order, and registers the beams plus both points as
        /// the joint's inputs. A cancelled or empty prompt throws InvalidOperationException with a
        /// message read from the GUI text table.
        /// </summary>
        public void Query(BTL.IUI UI)
        {
            ClassTypeFilter objClassFilter = new ClassTypeFilter();
            objClassFilter.AppendAcceptedClass(FilerObject.eObjectType.kStraightBeam);
            // One result variable is passed by ref to all three prompts. Only the beam prompt
            // tests it; the point prompts are judged by whether they return null.
            BTL.eUIErrorCodes selectionResult = default(BTL.eUIErrorCodes);

            // The selection order becomes the segment order. Through SetInputObjects it is also
            // the order in which Load later slices the input beams back into segments.
            var selectedObjects = UI.SelectObjects(190040, ref selectionResult);
            // ("Select Beams for handrail at Railing level")
            if (selectionResult == BTL.eUIErrorCodes.eUIRetError || selectionResult == BTL.eUIErrorCodes.eUIRetCancel || selectionResult == BTL.eUIErrorCodes.eUIRetNone)
                throw new InvalidOperationException(AstCrtlDb.Instance.readGUI_PRP(190041)); //"No beams were selected"
            // The picked start point is used as picked here. CreateObjects later projects it onto
            // the first segment's beam work plane and writes it back to the stored point.
            G.Point3d startPoint = UI.AcquirePoint(false, new G.Point3d(0.0d, 0.0d, 0.0d), true, true, 190042, ref selectionResult); //"Pick Handrail start point"
            if (startPoint is null)
                throw new InvalidOperationException(AstCrtlDb.Instance.readGUI_PRP(190044)); // "No Start point was selected"
            m_ptStartPoint = startPoint;
            G.Point3d endPoint = UI.AcquirePoint(false, new G.Point3d(0.0d, 0.0d, 0.0d), true, true, 190043, ref selectionResult); //"Pick Handrail end point"
            if (endPoint is null)
                throw new InvalidOperationException(AstCrtlDb.Instance.readGUI_PRP(190044));
            m_ptEndPoint = endPoint;
            // The zero-length test runs on the raw picks before any segment exists, so two picks
            // at the same location stop Query with an exception.
            if (endPoint.Subtract(startPoint).IsZeroLength())
                throw new InvalidOperationException(AstCrtlDb.Instance.readGUI_PRP(190045));
            //"Start Point and End Point are at Same Location. Cannot generate zero length Handrail.");


            loadDefaultValues();




            // Template that CreateNewSegment copies for every new segment, so all segments start
            // from the same constructor values before the per-segment fields below are set.
            // Defaults are already loaded at this point.
            var startSeg = new HandRail_linear_SegmentData(0.0d, 0.0d, 1);
            // A value of -1 means there is no segment yet. CreateNewSegment increments it by ref,
            // so after each call it indexes the segment just appended, which is always the last
            // one in the list.
            int segIndx = -1;
            // Recorded for Save under the BeamCount key.
            m_iNoOfBeams = selectedObjects.Count();


            // Grouping traced for four beams: straight A, straight B aligned with A, bent C,
            // straight D. A opens segment 0 and B joins it. C opens segment 1. D opens segment 2
            // because segment 1 holds exactly one bent beam.
            for (int n = 0, loopTo = selectedObjects.Count() - 1; n <= loopTo; n++) // Each Railing selected Beam
            {
                // The first beam always opens segment 0, which is the only segment that receives
                // the picked start point in this loop.
                if (n == 0)
                {
                    CreateNewSegment(startSeg, ref segIndx);
                    m_objLineSegs[segIndx].HRPostType = Norvolio_Enums.mwPostType.mwPostType_Top;
                    m_objLineSegs[segIndx].StartPoint_Seg = m_ptStartPoint;
                    // Offsets start at 0 and connection type 1 is set at both ends. The sheet can
                    // change these values later, and the corner joint test in CreateObjects
                    // compares the offsets with m_dCornerTol.
                    m_objLineSegs[segIndx].StartOffset = 0.0d;
                    m_objLineSegs[segIndx].EndOffset = 0.0d;
                    m_objLineSegs[segIndx].ConnType_Start = 1;
                    m_objLineSegs[segIndx].ConnType_End = 1;
                    // ManualGauge is taken from the beam through Common.GetBasedOneObjectType. The
                    // same assignment is repeated for every segment opened below.
                    m_objLineSegs[segIndx].ManualGauge = Common.GetBasedOneObjectType(selectedObjects.ElementAtOrDefault(n));
                    // Assigning AddSupportBeam registers the beam with the segment. The segment's
                    // support beam counts drive the grouping tests below and become the saved
                    // SupportBeamCount.
                    m_objLineSegs[segIndx].AddSupportBeam = selectedObjects.ElementAtOrDefault(n);

                }
                else
                {
                    var currentSeg = selectedObjects.ElementAtOrDefault(n);
                    // A bent beam always starts a new segment of its own.
                    if (currentSeg.IsKindOf(FilerObject.eObjectType.kBentBeam))
                    {
                        // In this branch and in the branch after a bent beam, the current last
                        // segment is initialised with false only when two or more segments already
                        // exist. The misaligned-beam branch below runs the same call whenever any
                        // segment exists.
                        if (m_objLineSegs.Count > 1)
                            m_objLineSegs[m_objLineSegs.Count - 1].InitialisStartPreviousEndPoints(false);
                        CreateNewSegment(startSeg, ref segIndx);
                        m_objLineSegs[segIndx].HRPostType = Norvolio_Enums.mwPostType.mwPostType_Top;
                        m_objLineSegs[segIndx].ConnType_Start = 1;
                        m_objLineSegs[segIndx].ConnType_End = 1;
                        m_objLineSegs[segIndx].ManualGauge = Common.GetBasedOneObjectType(currentSeg);
                        m_objLineSegs[segIndx].AddSupportBeam = currentSeg;
                    }
                    else if (currentSeg.IsKindOf(FilerObject.eObjectType.kStraightBeam))
                    {
                        // A straight beam that follows a segment holding exactly one bent beam
                        // opens a new segment, so a bent beam never shares its segment with the
                        // straight beams after it.
                        if (m_objLineSegs[segIndx].get_SupportBeamCount(Norvolio_Enums.eMW_SupportBeamCountType.BentBeamCount) == 1)
                        {
                            if (m_objLineSegs.Count > 1)
                                m_objLineSegs[m_objLineSegs.Count - 1].InitialisStartPreviousEndPoints(false);
                            CreateNewSegment(startSeg, ref segIndx);
                            m_objLineSegs[segIndx].HRPostType = Norvolio_Enums.mwPostType.mwPostType_Top;
                            m_objLineSegs[segIndx].ConnType_Start = 1;
                            m_objLineSegs[segIndx].ConnType_End = 1;
                            m_objLineSegs[segIndx].ManualGauge = Common.GetBasedOneObjectType(currentSeg);
                            m_objLineSegs[segIndx].AddSupportBeam = currentSeg;
                        }
                        else if (m_objLineSegs[segIndx].get_SupportBeamCount(Norvolio_Enums.eMW_SupportBeamCountType.StraightBeamCount) > 0)
                        {

                            // A straight beam that follows straight beams joins the current
                            // segment only when GeometryFunctions.CheckBeamAlignByAxis accepts it
                            // against the segment's last support beam. Otherwise the run turns a
                            // corner and a new segment begins.
                            if (GeometryFunctions.CheckBeamAlignByAxis((M.Beam)currentSeg, m_objLineSegs[segIndx].LastSupportBeam))
                            {
                                m_objLineSegs[segIndx].AddSupportBeam = currentSeg;
                            }
                            else
                            {
                                // Here the initialisation runs whenever any segment exists,
                                // including segment 0.
                                if (m_objLineSegs.Count >= 1)
                                    m_objLineSegs.Last().InitialisStartPreviousEndPoints(false);
                                CreateNewSegment(startSeg, ref segIndx);
                                m_objLineSegs[segIndx].HRPostType = Norvolio_Enums.mwPostType.mwPostType_Top;
                                m_objLineSegs[segIndx].ConnType_Start = 1;
                                m_objLineSegs[segIndx].ConnType_End = 1;
                                m_objLineSegs[segIndx].ManualGauge = Common.GetBasedOneObjectType(currentSeg);
                                m_objLineSegs[segIndx].AddSupportBeam = currentSeg;
                            }
                        }
                        else
                        {

                            // Reached when the current segment has no straight beams and its
                            // bent-beam count is not 1. The beam is added without an alignment
                            // test.
                            m_objLineSegs[segIndx].AddSupportBeam = currentSeg;
                        }
                    }
                }
            }

            // The last segment's end is fixed after the loop: offset 0, the picked end point
            // projected onto its beam work plane, and then initialisation with true.
            m_objLineSegs[segIndx].EndOffset = 0.0d;
            m_objLineSegs[segIndx].EndPoint_Seg = m_objLineSegs[segIndx].GetPointOnBeamWorkPlane(m_ptEndPoint);
            m_objLineSegs[segIndx].InitialisStartPreviousEndPoints(true);
            // Equal lengths mark the post layout as current. CreateObjects respaces a segment's
            // posts only when SegmentLength later differs from PreviousSegmentLength.
            m_objLineSegs.ForEach((a) => a.PreviousSegmentLength = a.SegmentLength);
            // The fields now hold the segment points, which can differ from the raw picks after
            // projection and initialisation.
            m_ptStartPoint = m_objLineSegs[0].StartPoint_Seg;
            m_ptEndPoint = m_objLineSegs[m_objLineSegs.Count - 1].EndPoint_Seg;

            // Both points are written to the database so they can become input objects. Load and
            // CreateObjects read them back as the second-last and last inputs.
            var StartPoint = new M.UserDefinedPoint(m_ptStartPoint);
            StartPoint.WriteToDb();
            var EndPoint = new M.UserDefinedPoint(m_ptEndPoint);
            EndPoint.WriteToDb();
            // The order matters: beams first in selection order, then the start point, then the
            // end point. Load walks the beams by index and takes the two points from the tail.
            var inputobjs = selectedObjects.Concat(new FilerObject[] { StartPoint, EndPoint });
            // More than two inputs means there is at least one beam besides the two points.
            // Otherwise the rule stops with an exception.
            if (inputobjs.Count() > 2)
            {
                // If the joint cannot be opened or cast to IJoint, no inputs are set and no error
                // is raised.
                var datajoint = Autodesk.AdvanceSteel.CADAccess.DatabaseManager.Open(JointId) as BTL.IJoint;
                if ((object)datajoint != null)
                {
                    // Every input object receives a flag value of 1, one entry per object, built
                    // with Enumerable.Repeat to match the input count.
                    datajoint.SetInputObjects(inputobjs, Enumerable.Repeat(1, inputobjs.Count()).ToArray());
                }
            }
            else
                throw new InvalidOperationException(AstCrtlDb.Instance.readGUI_PRP(190046));
            // ("Unable to Generate correct input object definition"),
        }


        /// <summary>
        /// Writes the rule fields and each segment's values as named filer items. Load reads the
        /// same keys and GetRulePages binds sheet controls to them, so renaming a key means
        /// changing all three methods.
        /// </summary>
        public void Save(BTL.IFiler Filer)
        {
            // Version 2 adds the Seg_i_PostPerp item. Load reads that item only when the stored
            // version is at least 2.
            const int SaveStateDataVersion = 2;
            Filer.WriteVersion(SaveStateDataVersion);
            Filer.WriteItem(m_iHandrailType, "HandRailType");
            Filer.WriteItem(m_objLineSegs.Count, "SegmentCount");
            Filer.WriteItem(m_iNoOfBeams, "BeamCount");
            Filer.WriteItem(m_iRailConType, "RailConType");
            Filer.WriteItem(m_iWeld, "Weld");
            Filer.WriteItem(m_dWeldSize, "WeldSize");
            Filer.WriteItem(m_dRailInsertLength, "RailInsertLength");
            Filer.WriteItem(m_iKPBoltFix, "KPBoltFix");
            Filer.WriteItem(m_sBoltType, "BoltType");
            Filer.WriteItem(m_sBoltSet, "BoltSetName");
            Filer.WriteItem(m_sBoltGrade, "BoltGrade");
            Filer.WriteItem(m_dBoltDiam, "BoltDiameter");
            Filer.WriteItem(m_dBoltHoleTol, "BoltTol");
            Filer.WriteItem(m_sBoltTypeKP, "BoltTypeKP");
            Filer.WriteItem(m_sBoltSetKP, "BoltSetNameKP");
            Filer.WriteItem(m_sBoltGradeKP, "BoltGradeKP");
            Filer.WriteItem(m_dBoltDiamKP, "BoltDiameterKP");
            Filer.WriteItem(m_dBoltHoleTolKP, "BoltTolKP");
            Filer.WriteItem(m_dCornerTol, "CornerTol");
            Filer.WriteItem(m_dStandardBendRadius, "BendRadius");

            Filer.WriteItem(m_objLineSegs.Count, "SegmentCount");
            int postIndex = 0;
            int i = 0;
            // Segments Data
            foreach (HandRail_linear_SegmentData seg in m_objLineSegs)
            {
                // Per-segment key prefix. For example, the second segment (i = 1) writes items
                // such as Seg_1_PanelName and Seg_1_MaxSpace.
                string segkey = "Seg_" + i.ToString() + "_";
                Filer.WriteItem(seg.PanelName, segkey + "PanelName");
                Filer.WriteItem(seg.Panelised, segkey + "Panelised");
                Filer.WriteItem(seg.ConnType_Start, segkey + "StartConType");
                Filer.WriteItem(seg.ConnType_End, segkey + "EndConType");
                Filer.WriteItem(seg.MaxPanelLength, segkey + "MaxPanelLength");
                Filer.WriteItem(seg.PysicalClear, segkey + "PhysicalClear");
                Filer.WriteItem(seg.ManualGauge, segkey + "SegManualGauge");
                Filer.WriteItem(seg.SegmentLength, segkey + "SegmentLength");
                Filer.WriteItem(seg.PreviousSegmentLength, segkey + "PrevSegmentLength");
                Filer.WriteItem(seg.StartOffset, segkey + "StartOffset");
                Filer.WriteItem(seg.EndOffset, segkey + "EndOffset");
                Filer.WriteItem(seg.BendRadius, segkey + "BendRadius");
                Filer.WriteItem(seg.MaxSpacing, segkey + "MaxSpace");
                // BendLengthPrevious and BendLengthNext are stored under BendLength1 and
                // BendLength2, the same names the sheet's bend length boxes use.
                Filer.WriteItem(seg.BendLengthPrevious, segkey + "BendLength1");   //BendLength1
                Filer.WriteItem(seg.BendLengthNext, segkey + "BendLength2");   //BendLength2
                // In Load, ManualMoved decides whether the saved post distances below are restored
                // or the posts are recomputed from the geometry.
                Filer.WriteItem(seg.PostHaveBeenMoved, segkey + "ManualMoved");
                Filer.WriteItem(seg.WhichBeam, segkey + "WhichBeam");
                Filer.WriteItem(seg.HRLocation, segkey + "HRLocation");          // HRLocation
                Filer.WriteItem(seg.HRPostType, segkey + "HRPostType");          // HRPostType
                Filer.WriteItem(seg.HRKPType, segkey + "HRKPType");              // HRKPTypes
                Filer.WriteItem(seg.PostsPerpendicular, segkey + "PostPerp");
                Filer.WriteItem(seg.KPStartOffset, segkey + "KPStOffset");               // StrOff
                Filer.WriteItem(seg.KPEndOffset, segkey + "KPEdOffset");                 // EdOff
                Filer.WriteItem(seg.KPVertOffset, segkey + "KPVertOffset");
                Filer.WriteItem(seg.KPFlip, segkey + "KPFlip");
                Filer.WriteItem(seg.KPWeld, segkey + "KPWeld");
                Filer.WriteItem(seg.HRKPProfile, segkey + "KPProfile");         // KickPlateProfile
                // PostCount tells Load how many Post-p_Distance items to read back for a segment
                // whose posts were moved.
                Filer.WriteItem(seg.PostCount, segkey + "PostCount");

                // The postIndex value is written before and after the post items as PostIndexStart
                // and PostIndexEnd. Load appends both to m_lstPostIndexStart and
                // m_lstPostIndexEnd.
                Filer.WriteItem(postIndex, segkey + "PostIndexStart");

                // One item is written per post; the first post of segment 0 is stored as
                // Seg_0_Post-0_Distance. With a PostCount of 0 the loop writes nothing.
                for (int p = 0, loopTo = seg.PostCount - 1; p <= loopTo; p++)   // Post Joints
                {
                    double postDistance = 0.0d;
                    string postkey = segkey + "Post-" + p.ToString() + "_";
                    // GetPostData fills postDistance through the ref argument.
                    seg.GetPostData(p, ref postDistance); // Post Joints
                    Filer.WriteItem(postDistance, postkey + "Distance");                    // Distance from Base Height
                }

                Filer.WriteItem(postIndex, segkey + "PostIndexEnd");

                // AllBeamCount counts every support beam, bent and straight. Load uses this count
                // to take the next run of input objects for the segment, so the saved counts must
                // follow the input order.
                Filer.WriteItem(seg.get_SupportBeamCount(Norvolio_Enums.eMW_SupportBeamCountType.AllBeamCount), segkey + "SupportBeamCount");
                i += 1;
            }

        }

        /// <summary>
        /// Restores the state written by Save and rebuilds the segment list. Each segment's support
        /// beams are reattached from the joint's input objects, and its posts are either restored
        /// from saved distances or recalculated.
        /// </summary>
        public void Load(BTL.IFiler Filer)
        {
            // The input objects are read before any filer item because the start and end points
            // come from them.
            var dbjoint = Autodesk.AdvanceSteel.CADAccess.DatabaseManager.Open(JointId) as BTL.IJoint;
            var inObjects = dbjoint.InputObjects;
            // The last two inputs are the UserDefinedPoints that Query appended. With fewer than
            // two inputs, ElementAt throws.
            var startPoint = inObjects.ElementAt(inObjects.Count() - 2) as M.UserDefinedPoint;
            var endPoint = inObjects.ElementAt(inObjects.Count() - 1) as M.UserDefinedPoint;
            int dataVersion = Filer.ReadVersion();
            m_iHandrailType = Conversions.ToInteger(Filer.ReadItem("HandRailType"));
            // The handrail type row must exist, because its StandardRadius is read a few lines
            // below.
            DataRow info = GetHandRailType(m_iHandrailType);
            double rad = Conversions.ToDouble(Filer.ReadItem("BendRadius"));
            double standardRadius = Conversions.ToDouble(info["StandardRadius"]);
            // The saved bend radius is never allowed below the type's standard radius. A saved 100
            // with a standard of 140 gives 140; a saved 200 gives 200.
            m_dStandardBendRadius = rad <= standardRadius ? standardRadius : rad;
            m_iNoOfBeams = Conversions.ToInteger(Filer.ReadItem("BeamCount"));
            m_iRailConType = Conversions.ToInteger(Filer.ReadItem("RailConType"));
            m_iWeld = Conversions.ToInteger(Filer.ReadItem("Weld"));
            m_dWeldSize = Conversions.ToDouble(Filer.ReadItem("WeldSize"));
            m_dRailInsertLength = Conversions.ToDouble(Filer.ReadItem("RailInsertLength"));
            m_iKPBoltFix = Conversions.ToInteger(Filer.ReadItem("KPBoltFix"));
            m_sBoltType = Conversions.ToString(Filer.ReadItem("BoltType"));
            m_sBoltSet = Conversions.ToString(Filer.ReadItem("BoltSetName"));
            m_sBoltGrade = Conversions.ToString(Filer.ReadItem("BoltGrade"));
            m_dBoltDiam = Conversions.ToDouble(Filer.ReadItem("BoltDiameter"));
            m_dBoltHoleTol = Conversions.ToDouble(Filer.ReadItem("BoltTol"));
            m_dCornerTol = Conversions.ToDouble(Filer.ReadItem("CornerTol"));
            m_sBoltTypeKP = Conversions.ToString(Filer.ReadItem("BoltTypeKP"));
            m_sBoltSetKP = Conversions.ToString(Filer.ReadItem("BoltSetNameKP"));
            m_sBoltGradeKP = Conversions.ToString(Filer.ReadItem("BoltGradeKP"));
            m_dBoltDiamKP = Conversions.ToDouble(Filer.ReadItem("BoltDiameterKP"));
            m_dBoltHoleTolKP = Conversions.ToDouble(Filer.ReadItem("BoltTolKP"));
            // Running index into inObjects; the segments consume the beams in order.
            int supportBeamIndex = 0;

            int segCount = Conversions.ToInteger(Filer.ReadItem("SegmentCount"));
            // Segments are rebuilt in saved order, and each one after the first is linked to the
            // segment built just before it.
            for (int i = 0, loopTo = segCount - 1; i <= loopTo; i++)
            {
                string segkey = "Seg_" + i.ToString() + "_";
                var segData = new HandRail_linear_SegmentData();
                // Only segment 0 takes its start from the stored start point.
                if (i == 0)
                    segData.StartPoint_Seg = startPoint.Point;
                else
                {
                    var previousSeg = m_objLineSegs[i - 1];
                    // SetPreviousSegData takes the previous segment by ref. Whatever previousSeg
                    // refers to after the call is stored back at index i - 1.
                    segData.SetPreviousSegData(ref previousSeg);
                    m_objLineSegs[i - 1] = previousSeg;
                }

                // HandRailType comes from the rule field, not from a per-segment item.
                segData.HandRailType = m_iHandrailType;    // Handrail Type e.g Flush etc
                segData.PanelName = (string)Filer.ReadItem(segkey + "PanelName");
                segData.Panelised = Conversions.ToInteger(Filer.ReadItem(segkey + "Panelised"));
                segData.ConnType_Start = Conversions.ToInteger(Filer.ReadItem(segkey + "StartConType"));          // Start Connection Type
                segData.ConnType_End = Conversions.ToInteger(Filer.ReadItem(segkey + "EndConType"));        // End Connection Type
                segData.PysicalClear = Conversions.ToDouble(Filer.ReadItem(segkey + "PhysicalClear"));
                segData.MaxPanelLength = Conversions.ToDouble(Filer.ReadItem(segkey + "MaxPanelLength"));
                segData.SegmentLength = Conversions.ToDouble(Filer.ReadItem(segkey + "SegmentLength"));
                segData.PreviousSegmentLength = Conversions.ToDouble(Filer.ReadItem(segkey + "PrevSegmentLength"));
                segData.StartOffset = Conversions.ToDouble(Filer.ReadItem(segkey + "StartOffset"));
                segData.EndOffset = Conversions.ToDouble(Filer.ReadItem(segkey + "EndOffset"));
                segData.BendRadius = Conversions.ToDouble(Filer.ReadItem(segkey + "BendRadius"));
                segData.MaxSpacing = Conversions.ToDouble(Filer.ReadItem(segkey + "MaxSpace"));
                segData.ManualGauge = Conversions.ToDouble(Filer.ReadItem(segkey + "SegManualGauge"));
                double bl1 = Conversions.ToDouble(Filer.ReadItem(segkey + "BendLength1"));
                double bl2 = Conversions.ToDouble(Filer.ReadItem(segkey + "BendLength2"));
                var tempvar = Conversions.ToDouble(info["AngleBendOffset"]);
                segData.BendLengthPrevious = bl1;
                segData.BendLengthNext = bl2;
                segData.WhichBeam = Conversions.ToInteger(Filer.ReadItem(segkey + "WhichBeam"));
                segData.HRPostType = (Norvolio_Enums.mwPostType)Conversions.ToInteger(Filer.ReadItem(segkey + "HRPostType"));
                segData.HRKPType = Conversions.ToInteger(Filer.ReadItem(segkey + "HRKPType"));
                segData.HRKPProfile = (string)Filer.ReadItem(segkey + "KPProfile");
                segData.KPStartOffset = Conversions.ToDouble(Filer.ReadItem(segkey + "KPStOffset"));                // StrOff
                segData.KPEndOffset = Conversions.ToDouble(Filer.ReadItem(segkey + "KPEdOffset"));                  // EdOff
                // Data saved before version 2 has no PostPerp item, so those segments load with
                // PostsPerpendicular set to 0.
                if (dataVersion >= 2)
                {
                    segData.PostsPerpendicular = Conversions.ToInteger(Filer.ReadItem(segkey + "PostPerp"));
                }
                else
                    segData.PostsPerpendicular = 0;
                segData.KPVertOffset = Conversions.ToDouble(Filer.ReadItem(segkey + "KPVertOffset"));
                segData.KPFlip = Conversions.ToInteger(Filer.ReadItem(segkey + "KPFlip"));
                segData.KPWeld = Conversions.ToInteger(Filer.ReadItem(segkey + "KPWeld"));
                segData.HRLocation = (Norvolio_Enums.mwHrLocation)Conversions.ToInteger(Filer.ReadItem(segkey + "HRLocation"));
                // Each segment's beams are a contiguous slice of inObjects. With saved counts 2
                // and 3, segment 0 takes inputs 0 and 1, segment 1 takes inputs 2 to 4, and
                // supportBeamIndex ends at 5. A count of 0 adds nothing.
                int supportBeamCount = Conversions.ToInteger(Filer.ReadItem(segkey + "SupportBeamCount"));

                int loopFrom = supportBeamIndex;
                int loopTo1 = supportBeamIndex + supportBeamCount - 1;
                for (int j = loopFrom, loopTo2 = loopTo1; j <= loopTo2; j++)
                    segData.AddSupportBeam = inObjects.ElementAtOrDefault(j);
                supportBeamIndex += supportBeamCount;

                // Stored as an int, converted to Int32 and then to Boolean, so any non-zero value
                // means the posts were moved by hand.
                segData.PostHaveBeenMoved = Convert.ToBoolean(Convert.ToInt32(Filer.ReadItem(segkey + "ManualMoved")));       // Manually moved
                m_lstPostIndexStart.Add(Conversions.ToInteger(Filer.ReadItem(segkey + "PostIndexStart")));     // Post Index Start
                m_lstPostIndexEnd.Add(Conversions.ToInteger(Filer.ReadItem(segkey + "PostIndexEnd")));       // Post Index End
                // Moved posts are restored item by item; otherwise CreatePostLocations
                // recalculates them. In both branches the last segment's end point is projected
                // onto its beam work plane first.
                if (segData.PostHaveBeenMoved)
                {
                    if (i == segCount - 1)
                        segData.EndPoint_Seg = segData.GetPointOnBeamWorkPlane(endPoint.Point);
                    // PostCount is read only in this branch. The loop restores
                    // Seg_i_Post-j_Distance for j from 0 to PostCount - 1 through SetPostData.
                    int postCount = Conversions.ToInteger(Filer.ReadItem(segkey + "PostCount"));
                    for (int j = 0, loopTo3 = postCount - 1; j <= loopTo3; j++)
                    {
                        string postkey = segkey + "Post-" + j.ToString() + "_";
                        var DistanceFromHeight = Conversions.ToDouble(Filer.ReadItem(postkey + "Distance"));        // Post Joints
                        segData.SetPostData(j, DistanceFromHeight);
                    }
                }
                else
                {
                    if (i == segCount - 1)
                        segData.EndPoint_Seg = segData.GetPointOnBeamWorkPlane(endPoint.Point);
                    // When the posts were not moved by hand, their positions are recomputed from
                    // the segment geometry.
                    segData.CreatePostLocations();
                }

                // Replaces the entry at index i if one exists, otherwise appends. Load therefore
                // works whether m_objLineSegs is empty or already holds segments, and any entries
                // beyond segCount stay in the list.
                if (i < m_objLineSegs.Count)
                    m_objLineSegs[i] = segData;
                else
                    m_objLineSegs.Add(segData);
                segData = null;
            }
        }

        /// <summary>
        /// Builds the property sheet: a general page, a bolt page, then two pages per segment. Each
        /// control is bound to a filer key written by Save, such as Seg_0_MaxSpace.
        /// </summary>
        public void GetRulePages(BTL.IRuleUIBuilder Builder)
        {
            Builder.SheetPromptId = 190074; // "Edit values in the sheet below :";
            Builder.FirstPageBitmapIdx = 190037;
            Builder.SheetDimension = BTL.IRuleUIBuilder.eSheetDimension.esdSmall;
            int general_tab = Builder.BuildRulePage(190075, -1, 190038); //'General
            Builder.AddSelectorCustom(general_tab, AstCrtlDb.Instance.readUPS_PRP(190078), "HandRailType", "RULE_Norvolio_HandrailType"); // 'Handrail Type
            Builder.AddSelectorCustom(general_tab, AstCrtlDb.Instance.readUPS_PRP(190088), "RailConType", "RULE_Norvolio_RailConType");  // Rail Startup
            Builder.AddTextBox(general_tab, AstCrtlDb.Instance.readUPS_PRP(190125), "RailInsertLength", typeof(double), PIK.kDistance);
            // An updatable selector that starts with an empty value list.
            Builder.AddSelector(general_tab, SEL.esUpdatableSelector, AstCrtlDb.Instance.readUPS_PRP(190086),
                "Weld", new string[] { });  //  "Weld: ");
            Builder.AddTextBox(general_tab, AstCrtlDb.Instance.readUPS_PRP(190087), "WeldSize", typeof(double), PIK.kDistance);
            Builder.AddTextBox(general_tab, AstCrtlDb.Instance.readUPS_PRP(190109), "CornerTol", typeof(double), PIK.kDistance);
            int bolt_tab = Builder.BuildRulePage(190077, -1, 190002); //"Bolt Page"
            // AddBoltSelector binds one control to the four bolt keys. The KP selector below does
            // the same for the kickplate bolt keys.
            Builder.AddBoltSelector(bolt_tab, AstCrtlDb.Instance.readUPS_PRP(190089), "BoltType", "BoltGrade", "BoltDiameter", "BoltSetName");
            Builder.AddTextBox(bolt_tab, AstCrtlDb.Instance.readUPS_PRP(190090), "BoltTol", typeof(double), PIK.kDistance);
            Builder.AddBoltSelector(bolt_tab, AstCrtlDb.Instance.readUPS_PRP(190112), "BoltTypeKP", "BoltGradeKP", "BoltDiameterKP", "BoltSetNameKP");
            Builder.AddTextBox(bolt_tab, AstCrtlDb.Instance.readUPS_PRP(190113), "BoltTolKP", typeof(double), PIK.kDistance);
            Builder.AddSelectorCustom(bolt_tab, AstCrtlDb.Instance.readUPS_PRP(190114), "KPBoltFix", "RULE_Norvolio_KickPlateBoltAss");

            // Adds two pages per segment, both keyed by the segment index, so three segments give
            // six extra pages.
            for (int sgI = 0, loopTo = m_objLineSegs.Count - 1; sgI <= loopTo; sgI++)                       // Create Seg Page tab
            {
                int easecond_tab = Builder.BuildRulePage(190106, -1, 190039);
                Builder.AddTextBox(easecond_tab, AstCrtlDb.Instance.readUPS_PRP(190110), "Seg_" + sgI.ToString() + "_" + "MaxPanelLength", typeof(double), PIK.kDistance);
                Builder.AddTextBox(easecond_tab, AstCrtlDb.Instance.readUPS_PRP(190111), "Seg_" + sgI.ToString() + "_" + "PhysicalClear", typeof(double), PIK.kDistance);  //'Physical Clear
                Builder.AddTextBox(easecond_tab, AstCrtlDb.Instance.readUPS_PRP(190116), "Seg_" + sgI.ToString() + "_" + "BendRadius", typeof(double), PIK.kDistance);
                Builder.AddTextBox(easecond_tab, AstCrtlDb.Instance.readUPS_PRP(190117), "Seg_" + sgI.ToString() + "_" + "StartOffset", typeof(double), PIK.kDistance);
                Builder.AddTextBox(easecond_tab, AstCrtlDb.Instance.readUPS_PRP(190118), "Seg_" + sgI.ToString() + "_" + "EndOffset", typeof(double), PIK.kDistance);
                Builder.AddTextBox(easecond_tab, AstCrtlDb.Instance.readUPS_PRP(190115), "Seg_" + sgI.ToString() + "_" + "MaxSpace", typeof(double), PIK.kDistance);
                Builder.AddCheckBox(easecond_tab, AstCrtlDb.Instance.readUPS_PRP(190126), "Seg_" + sgI.ToString() + "_" + "PostPerp");
                Builder.AddSelectorCustom(easecond_tab, AstCrtlDb.Instance.readUPS_PRP(190093), "Seg_" + sgI.ToString() + "_" + "HRPostType", "RULE_Norvolio_PostType");
                Builder.AddSelectorCustom(easecond_tab, AstCrtlDb.Instance.readUPS_PRP(190094), "Seg_" + sgI.ToString() + "_" + "HRLocation", "RULE_Norvolio_PostSide");     // 'Post Location
                Builder.AddSelectorCustom(easecond_tab, AstCrtlDb.Instance.readUPS_PRP(190079), "Seg_" + sgI.ToString() + "_" + "StartConType", "RULE_Norvolio_EndConType");    // 'StartConType
                Builder.AddSelectorCustom(easecond_tab, AstCrtlDb.Instance.readUPS_PRP(190082), "Seg_" + sgI.ToString() + "_" + "EndConType", "RULE_Norvolio_EndConType");    // 'EndConType
                int third_tab = Builder.BuildRulePage(190107, -1, 190040);  //'Panel Settings
                Builder.AddTextBox(third_tab, AstCrtlDb.Instance.readUPS_PRP(190122), "Seg_" + sgI.ToString() + "_" + "SegManualGauge", typeof(double), PIK.kDistance);
                Builder.AddSelectorCustom(third_tab, AstCrtlDb.Instance.readUPS_PRP(190097), "Seg_" + sgI.ToString() + "_" + "HRKPType", "RULE_Norvolio_KickPlateBracket");
                // A read-only selector that shows the segment's KPProfile, with a fixed one-entry
                // list.
                Builder.AddSelector(third_tab, SEL.esReadOnlySelector, AstCrtlDb.Instance.readUPS_PRP(190098), "Seg_" + sgI.ToString() + "_" + "KPProfile", new string[] { "F" }); // "Kickplate Profile
                Builder.AddTextBox(third_tab, AstCrtlDb.Instance.readUPS_PRP(190120), "Seg_" + sgI.ToString() + "_" + "KPStOffset", typeof(double), PIK.kDistance);   // Start Position
                Builder.AddTextBox(third_tab, AstCrtlDb.Instance.readUPS_PRP(190121), "Seg_" + sgI.ToString() + "_" + "KPEdOffset", typeof(double), PIK.kDistance); // End Position
                Builder.AddCheckBox(third_tab, AstCrtlDb.Instance.readUPS_PRP(190102), "Seg_" + sgI.ToString() + "_" + "KPFlip");
                Builder.AddCheckBox(third_tab, AstCrtlDb.Instance.readUPS_PRP(190103), "Seg_" + sgI.ToString() + "_" + "KPWeld");
                // Bend length boxes appear on segment 0 only when there is more than one segment,
                // and on any other segment only when it is not the last. With three segments,
                // segments 0 and 1 get them; with one segment, none does.
                switch (sgI)
                {
                    case 0:
                        {
                            if (m_objLineSegs.Count > 1)
                            {
                                Builder.AddTextBox(third_tab, AstCrtlDb.Instance.readUPS_PRP(190123), "Seg_" + sgI.ToString() + "_" + "BendLength1", typeof(double), PIK.kDistance); // Bend Length 1
                                Builder.AddTextBox(third_tab, AstCrtlDb.Instance.readUPS_PRP(190124), "Seg_" + sgI.ToString() + "_" + "BendLength2", typeof(double), PIK.kDistance); // Bend Length 2
                            }

                            break;
                        }

                    default:
                        {
                            if (sgI != m_objLineSegs.Count - 1)
                            {
                                Builder.AddTextBox(third_tab, AstCrtlDb.Instance.readUPS_PRP(190123), "Seg_" + sgI.ToString() + "_" + "BendLength1", typeof(double), PIK.kDistance);   // Bend Length 1
                                Builder.AddTextBox(third_tab, AstCrtlDb.Instance.readUPS_PRP(190124), "Seg_" + sgI.ToString() + "_" + "BendLength2", typeof(double), PIK.kDistance);  // Bend Length 2
                            }

                            break;
                        }
                }
            }
        }





        /// <summary>
        /// Builds the whole handrail from the queried or loaded segments. For each segment it
        /// places panel posts between each pair of stored post locations, adds optional kickplates,
        /// bolts and welds, then rails and end brackets. It then builds corner posts and joint
        /// rails between neighbouring segments whose offsets meet the corner tolerance. All created
        /// objects go into one collection that is handed to the joint at the end.
        /// </summary>
        public void CreateObjects()
        {
            // Assumes JointId opens as an IJoint whose inputs end with the start and end points.
            var dataJoint = Autodesk.AdvanceSteel.CADAccess.DatabaseManager.Open(JointId) as BTL.IJoint;
            var inputObjects = dataJoint.InputObjects;
            // Collects every created object. The collection is passed to SetCreatedObjects even
            // when the catch block ends the build early, so a partly built handrail keeps the
            // parts made so far.
            var CreatedEntityCollection = new List<BTL.CreatedObjectInformation>();
            // Declared outside the loops, so a kickplate branch that matches no case keeps the
            // axis chosen for an earlier kickplate.
            M.Beam.eRefAxis kickRefAxis = default(M.Beam.eRefAxis);          // Reference axis of the panel kickplate
            M.Beam.eRefAxis jointKickRefAxis = default(M.Beam.eRefAxis);     // Reference axis of the joint kickplate
            // Set per side in the corner joint loop: mwPostAtEnd for the first segment and
            // mwPostAtStart for the second.
            Norvolio_Enums.mwCnrPostLocation endORstart = default(Norvolio_Enums.mwCnrPostLocation);
            try
            {
                // At least one beam besides the two points is needed; otherwise nothing is built
                // and an empty collection is set on the joint.
                if (inputObjects.Count() > 2)
                {
                    var startPoint = inputObjects.ElementAt(inputObjects.Count() - 2) as M.UserDefinedPoint;
                    var endPoint = inputObjects.ElementAt(inputObjects.Count() - 1) as M.UserDefinedPoint;
                    // The lookup tables are read once and shared by every segment and every corner
                    // joint.
                    var postSettings = Common.GetDatabaseData("AMPostOffsets");
                    var kickPlateBracket = Common.GetDatabaseData("KickPlateBracket");  // Bolt Settings for any Kick Plate Objects inc Brackets.
                    var kickPlateDimensions = Common.GetDatabaseData("KPGratingOffset"); // Store Grating Offsets and Flat Holes Locations from offset.
                    // The handrail type row. If the key has no row, the first column read throws
                    // and the catch block ends the build.
                    var mainHR_Data = this.GetHandRailType(m_iHandrailType);
                    DataRow myRow = null;            // Data to retrieved Kickplate Data Row
                    // The handrail type's Material column is applied to kickplates, posts, joint
                    // rails and brackets.
                    string selectedPostProfile = Conversions.ToString(mainHR_Data["Material"]);
                    int postHandRailType = 0;   // Handrail type stored in the post data record
                    string GratingIndex = "";   // Grating Type e.g 22mm
                    DataRow boltData = null;         // Kickplate grating offsets
                    // Comma-separated label definitions. For the angle and rail bend labels, index
                    // 0 serves the top rail and index 1 the mid rails. In horizBendlength, index 0
                    // names the straight bracket and index 1 the angled one.
                    var angleBendlength = mainHR_Data["AngleBendLabelDef"].ToString().Split(',');
                    var railBendlength = mainHR_Data["RailBendLabelDef"].ToString().Split(',');
                    var horizBendlength = mainHR_Data["HorizBendLabelDef"].ToString().Split(',');

                    // Index of the segment being built, used to recognise the first and the last
                    // segment.
                    int segprocount = 0;
                    // Running counters shared by all segments and joints and passed by ref, so
                    // part numbering continues across the whole handrail. Top rails and mid rails
                    // keep separate counters.
                    int postCounter = 0;
                    int fittingCounter = 0;
                    int weldCounter = 0;
                    int boltcounter = 0;
                    int kickCounter = 0;
                    int topCounter = 0;
                    int midCounter = 0;

                    foreach (HandRail_linear_SegmentData seg1 in m_objLineSegs)                           // Each segment Data stored
                    {
                        var segData = seg1;
                        // The segment's post record, a DataRow whose columns steer the offsets,
                        // kickplates and bolts below: Length, HandRailType, PostToKPBack,
                        // PostBolted, HoleNX, HoleNY, HoleDX, HoleDY and Key.
                        var secondrow = segData.PostDataRecord;
                        var ProfileHR = ProfilesManager.GetProfileType(new ProfileName(mainHR_Data["HandRailProfile"].ToString()));
                        var ProfileMR = ProfilesManager.GetProfileType(new ProfileName(mainHR_Data["MidRailProfile"].ToString()));

                        // Startstd is 0 when the segment's start plane is parallel to the XY plane
                        // within 0.0001, and 1 otherwise. On a sloped segment the clear, the
                        // section height and the bend offset are each divided by the cosine of the
                        // slope.
                        int Startstd = segData.PlaneAtStart.IsParallel(G.Plane.kXYPlane, new G.Tol(0.0001d, 0.0001d)) ? 0 : 1;
                        double tempAngle = segData.VectorSegLength.GetAngleTo(G.Plane.kXYPlane);
                        // Converts a length measured square to the posts into a length along the
                        // slope. For example, a clear of 20 on a 30 degree slope becomes 20 /
                        // 0.866 = 23.09.
                        double physicalClear = Startstd > 0 ? segData.PysicalClear / Math.Cos(tempAngle) : segData.PysicalClear;
                        double ballD = Convert.ToDouble(mainHR_Data["BallDiameter"]);                                     // From Handrail Type Database
                        // H1 of the handrail profile is its section height, stretched in the same
                        // way on a slope.
                        double KP_s_off = Startstd > 0 ? ProfileHR.GetDSTVValues().H1 / Math.Cos(tempAngle) : ProfileHR.GetDSTVValues().H1;      // Handrail section height
                        double kp_Hoff = Convert.ToDouble(mainHR_Data["HorizBendOffset"]);
                        kp_Hoff = Startstd > 0 ? kp_Hoff / Math.Cos(tempAngle) : kp_Hoff;                                     // Vertical Horizontal Gap
                        double startoff = 0.0d;     // For Creation of Points
                        double endoff = 0.0d;
                        // Bend length from the post record. A positive value replaces the ball
                        // diameter in the connection type 0 offsets below.
                        double bendoff = Convert.ToDouble(secondrow["Length"]);
                        // The first segment snaps its start onto the beam work plane and writes it
                        // back to the stored point. Only the last segment does the same for its
                        // end point. A single segment does both.
                        if (segprocount == 0)
                        {
                            segData.StartPoint_Seg = segData.GetPointOnBeamWorkPlane(startPoint.Point);
                            startPoint.Point = segData.StartPoint_Seg;
                        }
                        if (segprocount == m_objLineSegs.Count - 1)
                        {
                            segData.EndPoint_Seg = segData.GetPointOnBeamWorkPlane(endPoint.Point);
                            endPoint.Point = segData.EndPoint_Seg;
                        }
                        // Posts are respaced only when the segment length has changed since it was
                        // last stored; Query sets both lengths equal.
                        if (segData.PreviousSegmentLength != segData.SegmentLength)
                            segData.ReSpacePostLocations();
                        postHandRailType = Conversions.ToInteger(secondrow["HandRailType"]);
                        // Type 4 skips the kickplate lookups, so myRow and boltData keep the rows
                        // found for an earlier segment, or null for the first segment.
                        if (postHandRailType != 4) // Not Using Base plates on Melririx Flush Handrail
                        {
                            // First() throws if no bracket row has this key, and the exception
                            // ends the build through the catch block.
                            myRow = kickPlateBracket.AsEnumerable().Where((row) => row.Field<int>("Key") == segData.HRKPType).Select((row) => row).First();
                            GratingIndex = Conversions.ToString(myRow["GratingIndex"]);                         // Store the Kickplate type from database
                            // The grating index is compared as a binary string, so the text in
                            // both tables must match exactly.
                            boltData = kickPlateDimensions.AsEnumerable().Where((row) => row.Field<int>("HandRailType") == postHandRailType && Operators.CompareString(row.Field<string>("GratingIndex"), GratingIndex, false) == 0).Select((row) => row).First();  // Store the Kickplate grating offsets
                        }

                        // Sets the start offset from the first post to the rail start. Type 0 uses
                        // half the bend length, or half the ball diameter when the bend length is
                        // 0, plus half the clear; ball 60 and clear 20 give 40. Type 1 uses
                        // kp_Hoff plus half the section height plus half the clear; 50, 42.4 and
                        // 20 give 81.2. Any other type leaves 0.
                        switch (segData.ConnType_Start)
                        {
                            case 0: // Sidekick
                                {
                                    if (bendoff > 0)
                                        startoff = 0.0d + bendoff / 2.0d + physicalClear / 2.0d;
                                    else
                                        startoff = 0.0d + ballD / 2.0d + physicalClear / 2.0d;
                                    break;
                                }

                            case 1: // End Device
                                {
                                    startoff = kp_Hoff + KP_s_off / 2.0d + physicalClear / 2.0d;        // Horizontal offset from post to bent + section height / 2 + Physical Clear /2 = Start Offset
                                    break;
                                }
                        }

                        // Applies the same rule to the end offset, using ConnType_End.
                        switch (segData.ConnType_End)
                        {
                            case 0:                    // Sidekick
                                {
                                    if (bendoff > 0)
                                        endoff = 0.0d + bendoff / 2.0d + physicalClear / 2.0d;
                                    else
                                        endoff = 0.0d + ballD / 2.0d + physicalClear / 2.0d;
                                    break;
                                }

                            case 1:                    // End Device
                                {
                                    endoff = kp_Hoff + KP_s_off / 2.0d + physicalClear / 2.0d;        // Horizontal offset from post to bent + section height / 2 + Physical Clear /2 = End Offset
                                    break;
                                }
                        }

                        int postcount = 0;
                        // Builds one panel per pair of consecutive stored posts. PostCount 4 gives
                        // panels 0 to 2; fewer than two posts gives no panel at all.
                        for (int P = 0; P <= segData.PostCount - 2; P++) // Each panel between two posts
                        {
                            var sv = segData.VectorSegLength;
                            // Element 0 of each post entry is the post location.
                            var sp = segData[P][0];
                            // The rail runs from sp moved forward by startoff to ep moved back by
                            // endoff.
                            var pt = GeometryFunctions.GetPointInDirection(sp, sv, startoff);               // Creation Point for Railing at Start
                            var ep = segData[P + 1][0];
                            var epp = GeometryFunctions.GetPointInDirection(ep, GeometryFunctions.GetVectorInverse(sv, false), endoff);       // Creation Point for Railing at End

                            // The first panel records corner entries for the segment start: index
                            // 0 at sp moved back by startoff, and index 100 at sp moved back by
                            // half the clear plus half the section height. Each entry stores its
                            // distance to StartPoint_Seg, and the corner joint later reads the
                            // panel start and panel end entries.
                            if (P == 0)                                 // Handrail Start Cnr Post Location
                            {
                                var locpt = GeometryFunctions.GetPointInDirection(sp, GeometryFunctions.GetVectorInverse(sv, false), startoff);
                                segData.SetCnrPostData(0, Norvolio_Enums.mwCnrPostLocation.mwPostAtStart, locpt, locpt.DistanceTo(segData.StartPoint_Seg));
                                var locpt1 = GeometryFunctions.GetPointInDirection(sp, sv, -(physicalClear / 2.0d) - KP_s_off / 2.0d);
                                // Panel Start
                                segData.SetCnrPostData(100, Norvolio_Enums.mwCnrPostLocation.mw_PanelStart, locpt1, locpt1.DistanceTo(segData.StartPoint_Seg));
                            }

                            // The last panel records the matching end entries, index 1 and index
                            // 200, measured to EndPoint_Seg. A segment with two posts has a single
                            // panel that records both sets.
                            if (P == segData.PostCount - 2)
                            {
                                var locpt = GeometryFunctions.GetPointInDirection(ep, sv, endoff);
                                segData.SetCnrPostData(1, Norvolio_Enums.mwCnrPostLocation.mwPostAtEnd, locpt, locpt.DistanceTo(segData.EndPoint_Seg));
                                // Panel End
                                var locpt1 = GeometryFunctions.GetPointInDirection(ep, GeometryFunctions.GetVectorInverse(sv, false), -(physicalClear / 2.0d) - KP_s_off / 2.0d);
                                segData.SetCnrPostData(200, Norvolio_Enums.mwCnrPostLocation.mw_PanelEnd, locpt1, locpt1.DistanceTo(segData.EndPoint_Seg));
                            }
                            double segmentLength = pt.DistanceTo(epp);
                            int m_gap_div = 0;                        // Denominator for segment Distances
                            // Number of post intervals: long division of the rounded lengths, plus
                            // one when there is a remainder. A length of 2500 with MaxSpacing 1000
                            // gives 2 + 1 = 3 intervals of 833.33. A length of 3000 gives exactly
                            // 3, and any length up to MaxSpacing gives 1.
                            if (segmentLength > segData.MaxSpacing)
                                m_gap_div = (int)((long)Math.Round(segmentLength) / (long)Math.Round(segData.MaxSpacing) + (segmentLength % segData.MaxSpacing > 0.0d ? 1 : 0));
                            else
                                m_gap_div = 1;
                            double PostDistance = segmentLength / m_gap_div;
                            // createdObjs collects this panel's posts. railObjcontainer receives
                            // one rail-height list per post whose data was found, and
                            // kickObjContainer receives one entry per post position.
                            var createdObjs = new List<FilerObject>();          // Posts created in this panel
                            var railObjs = new List<FilerObject>();             // Rails created in this panel
                            var railObjcontainer = new ArrayList();               // Post rail heights
                            var kickObjContainer = new ArrayList();               // For Post Joint Creation
                            M.StraightBeam kickplateBeam = null;

                            // A kickplate is built for the panel when the segment's bracket type
                            // is not 0 and PostToKPBack is above -1, so a value of -1 disables it.
                            if (segData.HRKPType != 0 && Operators.ConditionalCompareObjectGreater(secondrow["PostToKPBack"], -1, false))                            // Kickplate Main Beam to be made
                            {
                                double postKickBack = Conversions.ToDouble(secondrow["PostToKPBack"]);       // Distance from Center of post to Center of Kickplate
                                double bracketOffst = Conversions.ToDouble(boltData["OffsetToCentre"]);
                                G.Point3d kicksp = null;
                                G.Point3d kicksp1 = null;
                                // The kickplate side follows KPFlip, the post handrail type and,
                                // for some types, whether the side vector points the same way as
                                // the beam work-plane vector. A positive PostToKPBack pairs with
                                // kMidLeft and a negative one with kMidRight, and the bracket
                                // offset is always negated. The three HRLocation cases give
                                // identical results.
                                switch (segData.KPFlip)
                                {
                                    case 0:
                                        {
                                            switch (postHandRailType)
                                            {
                                                case 0:     // Sidekick
                                                case 2:
                                                    {
                                                        kicksp = segData.get_KPStartPoint(postKickBack, -bracketOffst, sp);
                                                        kicksp1 = segData.get_KPEndPoint(postKickBack, -bracketOffst, ep);
                                                        kickRefAxis = M.Beam.eRefAxis.kMidLeft;
                                                        break;
                                                    }

                                                case 1:     // End
                                                case 3: // Melririx 3.0
                                                    {
                                                        switch (segData.HRLocation) // Built on which side of post start position. Right or Left
                                                        {
                                                            case Norvolio_Enums.mwHrLocation.mwSideRight:
                                                            case Norvolio_Enums.mwHrLocation.mwSideCentre:
                                                                {
                                                                    if (segData.VectorSegSide.IsCodirectionalTo(segData.GetVectorOnBeamWorkPlane(), new G.Tol(0.0001d, 0.0001d)))
                                                                    {
                                                                        kicksp = segData.get_KPStartPoint(-postKickBack, -bracketOffst, sp);
                                                                        kicksp1 = segData.get_KPEndPoint(-postKickBack, -bracketOffst, ep);
                                                                        kickRefAxis = M.Beam.eRefAxis.kMidRight;
                                                                    }
                                                                    else
                                                                    {
                                                                        kicksp = segData.get_KPStartPoint(postKickBack, -bracketOffst, sp);
                                                                        kicksp1 = segData.get_KPEndPoint(postKickBack, -bracketOffst, ep);
                                                                        kickRefAxis = M.Beam.eRefAxis.kMidLeft;
                                                                    }

                                                                    break;
                                                                }

                                                            case Norvolio_Enums.mwHrLocation.mwSideLeft:
                                                                {
                                                                    if (segData.VectorSegSide.IsCodirectionalTo(segData.GetVectorOnBeamWorkPlane(), new G.Tol(0.0001d, 0.0001d)))
                                                                    {
                                                                        kicksp = segData.get_KPStartPoint(-postKickBack, -bracketOffst, sp);
                                                                        kicksp1 = segData.get_KPEndPoint(-postKickBack, -bracketOffst, ep);
                                                                        kickRefAxis = M.Beam.eRefAxis.kMidRight;
                                                                    }
                                                                    else
                                                                    {
                                                                        kicksp = segData.get_KPStartPoint(postKickBack, -bracketOffst, sp);
                                                                        kicksp1 = segData.get_KPEndPoint(postKickBack, -bracketOffst, ep);
                                                                        kickRefAxis = M.Beam.eRefAxis.kMidLeft;
                                                                    }

                                                                    break;
                                                                }
                                                        }

                                                        break;
                                                    }
                                            }

                                            break;
                                        }

                                    // With KPFlip 1, types 0, 1 and 2 always take the negative
                                    // distance with kMidRight. Only type 3 keeps the side test.
                                    case 1:
                                        {
                                            switch (postHandRailType)
                                            {
                                                case 0:
                                                case 1:
                                                case 2:
                                                    {
                                                        kicksp = segData.get_KPStartPoint(-postKickBack, -bracketOffst, sp);
                                                        kicksp1 = segData.get_KPEndPoint(-postKickBack, -bracketOffst, ep);
                                                        kickRefAxis = M.Beam.eRefAxis.kMidRight;
                                                        break;
                                                    }

                                                case 3: // Norvolio 3.0
                                                    {
                                                        switch (segData.HRLocation) // Built on which side of post start position. Right or Left
                                                        {
                                                            case Norvolio_Enums.mwHrLocation.mwSideRight:
                                                            case Norvolio_Enums.mwHrLocation.mwSideCentre:
                                                                {
                                                                    if (segData.VectorSegSide.IsCodirectionalTo(segData.GetVectorOnBeamWorkPlane(), new G.Tol(0.0001d, 0.0001d)))
                                                                    {
                                                                        kicksp = segData.get_KPStartPoint(-postKickBack, -bracketOffst, sp);
                                                                        kicksp1 = segData.get_KPEndPoint(-postKickBack, -bracketOffst, ep);
                                                                        kickRefAxis = M.Beam.eRefAxis.kMidRight;
                                                                    }
                                                                    else
                                                                    {
                                                                        kicksp = segData.get_KPStartPoint(postKickBack, -bracketOffst, sp);
                                                                        kicksp1 = segData.get_KPEndPoint(postKickBack, -bracketOffst, ep);
                                                                        kickRefAxis = M.Beam.eRefAxis.kMidLeft;
                                                                    }
                                                                    break;
                                                                }

                                                            case Norvolio_Enums.mwHrLocation.mwSideLeft:
                                                                {
                                                                    if (segData.VectorSegSide.IsCodirectionalTo(segData.GetVectorOnBeamWorkPlane(), new G.Tol(0.0001d, 0.0001d)))
                                                                    {
                                                                        kicksp = segData.get_KPStartPoint(-postKickBack, -bracketOffst, sp);
                                                                        kicksp1 = segData.get_KPEndPoint(-postKickBack, -bracketOffst, ep);
                                                                        kickRefAxis = M.Beam.eRefAxis.kMidRight;
                                                                    }
                                                                    else
                                                                    {
                                                                        kicksp = segData.get_KPStartPoint(postKickBack, -bracketOffst, sp);
                                                                        kicksp1 = segData.get_KPEndPoint(postKickBack, -bracketOffst, ep);
                                                                        kickRefAxis = M.Beam.eRefAxis.kMidLeft;
                                                                    }

                                                                    break;
                                                                }
                                                        }

                                                        break;
                                                    }
                                            }

                                            break;
                                        }
                                }

                                // The kickplate is a straight beam between the two computed
                                // points, with the Z axis as its orientation vector, finalised
                                // under the Kickprofile label.
                                kickplateBeam = new M.StraightBeam(segData.HRKPProfile, kicksp, kicksp1, G.Vector3d.kZAxis);
                                kickplateBeam.Material = selectedPostProfile;
                                kickplateBeam.RefAxis = kickRefAxis;
                                FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref kickplateBeam, ref CreatedEntityCollection, "Kickprofile", ref kickCounter);
                            }

                            // There are m_gap_div + 1 post positions: the first at pt, the last at
                            // epp, and the rest spaced PostDistance apart. With 3 intervals of
                            // 833.33, posts sit at 0, 833.33, 1666.67 and 2500 from pt.
                            for (int p = 0; p <= m_gap_div; p++)      // Each post position along the panel
                            {
                                bool railHeightsStored = false;
                                string warningMessage = "";
                                G.Point3d tempPt = null;
                                if (p == 0)
                                    tempPt = pt;
                                else if (p == m_gap_div)
                                    tempPt = epp;
                                else
                                    tempPt = GeometryFunctions.GetPointInDirection(pt, sv, PostDistance * p);
                                // The post helper is built on the segment's support beam.
                                // FoundData must succeed before a post is created; otherwise the
                                // warning is printed and this position is skipped.
                                var myPostObj = new CreatePostAtStraightBeam(segData.GetSupportBeam.GetObjectId(), 0.0d);
                                if (myPostObj.FoundData(ref warningMessage))
                                {
                                    myPostObj.Material = selectedPostProfile;
                                    // Perpendicular posts are turned to the segment's VectorPerp
                                    // instead of keeping the default direction.
                                    if (segData.PostsPerpendicular > 0)
                                        myPostObj.SetPostPerpToBeam(segData.VectorPerp);

                                    // initialise data for hanging rail tabs
                                    myPostObj.BallDiameter = ballD;
                                    myPostObj.RailDiameters(ProfileHR.GetDSTVValues().H1, ProfileMR.GetDSTVValues().H1);
                                    // The returned object is the post's list of rail heights. It
                                    // is later cast to List<double> for the rail points and the
                                    // welds.
                                    var postData = myPostObj.PostData(secondrow, Conversions.ToString(mainHR_Data["PostProfile"]), postSettings, myRow, boltData);
                                    // railHeightsStored is reset for every position, so every post
                                    // whose data was found adds its own height list.
                                    if (!railHeightsStored)
                                    {
                                        railObjcontainer.Add(postData);
                                        railHeightsStored = true;
                                    }

                                    bool created = false;
                                    M.SpecialPart com = null;
                                    G.Plane boltPlane = null;
                                    // planePoint is the direction passed to Create. For types 1
                                    // and 3 it is inverted when the side vector matches the beam
                                    // work-plane vector. For other types except 4 it is inverted
                                    // unless KPFlip is set.
                                    var planePoint = segData.VectorSegLength;
                                    double startVal2 = myPostObj.StartValue;
                                    // The bolt ray direction and the bolt Y axis default to Z and
                                    // the inverted side vector. Types 1 and 3 replace them with
                                    // the side vector and the created post's Z axis.
                                    var normalvec1 = G.Vector3d.kZAxis;
                                    var normalvec2 = GeometryFunctions.GetVectorInverse(segData.VectorSegSide, false);
                                    BTL.CreatedObjectInformation createdEntity = null;
                                    object railTypeValue = secondrow["HandRailType"];
                                    // Type 4 builds a coordinate system whose X axis is the
                                    // horizontal direction from segment start to end. It gives
                                    // Create a bolt plane through the start point with normal
                                    // VectorPerp, transformed into that system, and uses the
                                    // inverted segment vector as the post direction.
                                    if (Operators.ConditionalCompareObjectEqual(railTypeValue, 4, false)) // Flush
                                    {
                                        var storedx = GeometryFunctions.GetVectorBetweenPoints(segData.StartPoint_Seg, new G.Point3d(segData.EndPoint_Seg.x, segData.EndPoint_Seg.y, segData.StartPoint_Seg.z)).Normalize(); // Xaxis for Alignment of Bolts for Flush Beams
                                        var storedy = storedx.CrossProduct(G.Vector3d.kZAxis).Normalize(); // Yaxis
                                        var tempca = G.Matrix3d.GetAlignCoordSys(segData.StartPoint_Seg, storedx, storedy, G.Vector3d.kZAxis, G.Point3d.kOrigin, G.Vector3d.kXAxis, G.Vector3d.kYAxis, G.Vector3d.kZAxis); // Coordinate System
                                        boltPlane = new G.Plane(segData.StartPoint_Seg, segData.VectorPerp);
                                        boltPlane.TransformBy(tempca);
                                        // In every branch the post is moved back along the beam
                                        // work-plane vector by SegPostAdjustment.
                                        createdEntity = myPostObj.Create(GeometryFunctions.GetPointInDirection(tempPt, segData.GetVectorOnBeamWorkPlane(), -segData.SegPostAdjustment), GeometryFunctions.GetVectorInverse(segData.GetSegmentVector, false), boltPlane, ref postCounter, ref com, ref created);
                                    }
                                    else if (Operators.ConditionalCompareObjectEqual(railTypeValue, 3, false)) // Melririx 3.0
                                    {
                                        if (segData.VectorSegSide.IsCodirectionalTo(segData.GetVectorOnBeamWorkPlane(), new G.Tol(0.0001d, 0.0001d)))
                                            planePoint = GeometryFunctions.GetVectorInverse(planePoint, false);

                                        createdEntity = myPostObj.Create(GeometryFunctions.GetPointInDirection(tempPt, segData.GetVectorOnBeamWorkPlane(), -segData.SegPostAdjustment), planePoint, null, ref postCounter, ref com, ref created);
                                        normalvec1 = segData.VectorSegSide;
                                        normalvec2 = GeometryFunctions.GetMatrixComponent(com.CS, Norvolio_Enums.norvalin_eMatrixVectors.norvalin_ZVector);
                                    }
                                    else if (Operators.ConditionalCompareObjectEqual(railTypeValue, 1, false)) // Melririx 2.0
                                    {
                                        if (segData.VectorSegSide.IsCodirectionalTo(segData.GetVectorOnBeamWorkPlane(), new G.Tol(0.0001d, 0.0001d)))
                                            planePoint = GeometryFunctions.GetVectorInverse(planePoint, false);

                                        createdEntity = myPostObj.Create(GeometryFunctions.GetPointInDirection(tempPt, segData.GetVectorOnBeamWorkPlane(), -segData.SegPostAdjustment), planePoint, null, ref postCounter, ref com, ref created);
                                        normalvec1 = segData.VectorSegSide;
                                        normalvec2 = GeometryFunctions.GetMatrixComponent(com.CS, Norvolio_Enums.norvalin_eMatrixVectors.norvalin_ZVector);
                                    }
                                    else
                                    {
                                        createdEntity = myPostObj.Create(GeometryFunctions.GetPointInDirection(tempPt, segData.GetVectorOnBeamWorkPlane(), -segData.SegPostAdjustment), segData.KPFlip > 0 ? planePoint : GeometryFunctions.GetVectorInverse(planePoint, false), null, ref postCounter, ref com, ref created);
                                    }

                                    // Only a post that was actually created is collected, bolted
                                    // and connected to a kickplate.
                                    if (created)
                                    {
                                        createdObjs.Add(com);
                                        CreatedEntityCollection.Add(createdEntity);
                                        // When PostBolted is 1, the straight support beams are
                                        // tried in order and the bolt goes to the first beam the
                                        // ray hits. Each post therefore gets at most one bolt
                                        // group.
                                        if (Operators.ConditionalCompareObjectEqual(secondrow["PostBolted"], 1, false))
                                        {
                                            for (int hb = 0, loopTo3 = segData.get_SupportBeamCount(Norvolio_Enums.eMW_SupportBeamCountType.StraightBeamCount) - 1; hb <= loopTo3; hb++)                                                     // Each useable beam support Segment for bolt creation
                                            {
                                                var intr = new IntersectionRay((M.Beam)segData.get_GetSupportBeamByIndex(hb, Norvolio_Enums.eMW_SupportBeamCountType.StraightBeamCount), 500.0d, 500.0d);
                                                intr.BodyResolution = Autodesk.AdvanceSteel.Modeler.BodyContext.eBodyContext.kDetailed;
                                                // The ray starts at the post origin, moved along the
                                                // post's Z axis by StartValue, and runs along
                                                // normalvec1.
                                                var postPt = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetMatrixOrigin(com.CS), GeometryFunctions.GetMatrixComponent(com.CS, Norvolio_Enums.norvalin_eMatrixVectors.norvalin_ZVector), startVal2);
                                                var planeNormVec = normalvec1;
                                                int bit = 0;
                                                if (intr.IntersectWith(postPt, planeNormVec, ref bit))
                                                {
                                                    var conObjs = new List<FilerObject>();
                                                    conObjs.Add(segData.get_GetSupportBeamByIndex(hb, Norvolio_Enums.eMW_SupportBeamCountType.StraightBeamCount));
                                                    conObjs.Add(com);
                                                    // The bolt point is the highest intersection point
                                                    // found on the beam.
                                                    G.Point3d largestPt = intr.GetHighestZPoint;
                                                    // For type 4 with a bolt plane, an offset row
                                                    // applies when AngleMin is at most the angle,
                                                    // AngleMax is above it, and PostKeys lists this
                                                    // post's Key. When no row matches, the point stays
                                                    // where it is.
                                                    if (Operators.ConditionalCompareObjectEqual(secondrow["HandRailType"], 4, false) && !(boltPlane is null))         // Vary bolt location due to offsetting Hand-rails moving upwards on 30 degree inclinations
                                                    {
                                                        var normalAngle = boltPlane.Normal.GetAngleTo(G.Plane.kXYPlane);
                                                        double checkHeight = Math.PI / 2.0d;
                                                        // tmpCal = pi - (normalAngle + pi/2) = pi/2 -
                                                        // normalAngle. A normal 60 degrees from the XY plane
                                                        // gives 30, rounded to a whole degree for the
                                                        // lookup.
                                                        double tmpCal = Math.PI - (normalAngle + checkHeight);
                                                        string angleToSearch = Math.Round(GeometryFunctions.ToDegrees(tmpCal), 0).ToString();
                                                        // The key must equal one entry of the comma-separated
                                                        // PostKeys, so key 5 does not match "15,".
                                                        var myAngleRow = postSettings.AsEnumerable().Where((D) => Conversions.ToBoolean(Operators.CompareObjectLessEqual(D["AngleMin"], angleToSearch, false)) && Conversions.ToBoolean(Operators.CompareObjectGreater(D["AngleMax"], angleToSearch, false)) && D["PostKeys"].ToString().Split(',').Select((K) => K.Trim()).Contains(Conversions.ToString(secondrow["Key"]))).ToList();
                                                        // The first matching row's Offset moves the point
                                                        // along the segment vector, turned so that its Z
                                                        // component is not negative.
                                                        if (myAngleRow.Count > 0)
                                                            largestPt = GeometryFunctions.GetPointInDirection(largestPt, segData.VectorSegLength.z < 0.0d ? GeometryFunctions.GetVectorInverse(segData.VectorSegLength, false) : segData.VectorSegLength, Conversions.ToDouble(myAngleRow.First()["Offset"]));
                                                    }
                                                    // Creates the post-to-beam bolt with the main bolt
                                                    // settings and the hole layout from the post record,
                                                    // using assembly location 0.
                                                    CreateBoltAt(ref CreatedEntityCollection, largestPt, segData.VectorSegLength.Normalize(), normalvec2.Normalize(), m_sBoltType, m_sBoltSet, m_sBoltGrade, m_dBoltDiam, m_dBoltHoleTol, Conversions.ToInteger(secondrow["HoleNX"]), Conversions.ToInteger(secondrow["HoleNY"]), Conversions.ToDouble(secondrow["HoleDX"]), Conversions.ToDouble(secondrow["HoleDY"]), conObjs, 0, ref boltcounter);
                                                    break;
                                                }
                                            }
                                        }
                                        // Connects the post to this panel's kickplate when one was
                                        // built.
                                        if (!(kickplateBeam is null))
                                        {
                                            double segKickStart = Conversions.ToDouble(boltData["OffsetToCentre"]);         // Distance from Center of Kickplate to Edge of Plate on side of hand-rail post.
                                            double gratingHeightCnr = Conversions.ToDouble(myRow["HealToHole"]);     // distance from top edge opposite hole to top of kickplate
                                            double targetPostHeight = ProfilesManager.GetProfileType(new ProfileName(mainHR_Data["PostProfile"].ToString())).GetDSTVValues().H1 / 2.0d;            // Half the height of intended post profile
                                            var bckofs = GeometryFunctions.GetMatrixOrigin(com.CS);                             // Post Base Center Bottom Point with no offsets
                                            // The connection point starts at the post base origin
                                            // and moves against VectorPerp by the bracket's
                                            // OffsetToCentre. It then moves along the segment by
                                            // HealToHole plus half the post profile height, and
                                            // along the post's Y axis by PostToKPBack. With 30,
                                            // 25, an 80 profile and 60, that is 30 back, 65 along
                                            // and 60 sideways.
                                            bckofs = GeometryFunctions.GetPointInDirection(bckofs, new G.Vector3d(segData.VectorPerp).Normalize().Negate(), segKickStart);                    // Move Depth to edge and half of hole pattern location
                                            G.Vector3d vecAlongSegIn = null;
                                            // Chooses the along-segment direction. For types 0 to
                                            // 2 it depends on the bracket row's Direction and on
                                            // KPFlip; for type 3 it depends on Direction and on
                                            // the side test. Any other type leaves it null.
                                            switch (postHandRailType)
                                            {
                                                case 0:
                                                case 1:
                                                case 2:
                                                    {
                                                        if (Operators.ConditionalCompareObjectEqual(myRow["Direction"], 2, false))
                                                            vecAlongSegIn = segData.KPFlip > 0 ? segData.VectorSegLength : GeometryFunctions.GetVectorInverse(segData.VectorSegLength, false);
                                                        else
                                                            vecAlongSegIn = segData.KPFlip > 0 ? GeometryFunctions.GetVectorInverse(segData.VectorSegLength, false) : segData.VectorSegLength;
                                                        break;
                                                    }

                                                case 3:
                                                    {
                                                        if (segData.VectorSegSide.IsCodirectionalTo(segData.GetVectorOnBeamWorkPlane(), new G.Tol(0.0001d, 0.0001d)))
                                                        {
                                                            if (Operators.ConditionalCompareObjectEqual(myRow["Direction"], 2, false))
                                                                vecAlongSegIn = segData.VectorSegLength;
                                                            else
                                                                vecAlongSegIn = GeometryFunctions.GetVectorInverse(segData.VectorSegLength, false);
                                                        }
                                                        else if (Operators.ConditionalCompareObjectEqual(myRow["Direction"], 2, false))
                                                            vecAlongSegIn = GeometryFunctions.GetVectorInverse(segData.VectorSegLength, false);
                                                        else
                                                            vecAlongSegIn = segData.VectorSegLength;
                                                        break;
                                                    }
                                            }

                                            bckofs = GeometryFunctions.GetPointInDirection(bckofs, vecAlongSegIn, gratingHeightCnr + targetPostHeight);   // Adjust to allow for offset from top edge
                                            bckofs = GeometryFunctions.GetPointInDirection(bckofs, GeometryFunctions.GetMatrixComponent(com.CS, Norvolio_Enums.norvalin_eMatrixVectors.norvalin_YVector), Conversions.ToDouble(secondrow["PostToKPBack"]));
                                            var conObjs = new List<FilerObject>();
                                            conObjs.Add(kickplateBeam);
                                            conObjs.Add(com);
                                            // Create Bolt Fixings with CNC Edits.
                                            switch (segData.KPWeld)
                                            {
                                                // KPWeld 0 bolts with the kickplate bolt settings:
                                                // one column, NYDirection rows spaced DYDirection
                                                // apart, and assembly location m_iKPBoltFix. KPWeld
                                                // 1 welds the post to the kickplate at the same
                                                // point instead. Any other value adds neither.
                                                case 0:
                                                    {
                                                        CreateBoltAt(ref CreatedEntityCollection, bckofs, segData.VectorSegLength.Normalize(), segData.VectorPerp.Normalize(), m_sBoltTypeKP, m_sBoltSetKP, m_sBoltGradeKP, m_dBoltDiamKP, m_dBoltHoleTolKP, 1, Conversions.ToInteger(myRow["NYDirection"]), 1.0d, Conversions.ToDouble(myRow["DYDirection"]), conObjs, m_iKPBoltFix, ref boltcounter);
                                                        break;
                                                    }

                                                case 1:
                                                    {
                                                        Common.CreateWeldAt(ref CreatedEntityCollection, m_iWeld, m_dWeldSize, com, kickplateBeam, bckofs, G.Vector3d.kXAxis, G.Vector3d.kYAxis, ref weldCounter);
                                                        break;
                                                    }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A post whose data cannot be found is reported and skipped,
                                    // and the remaining positions still run.
                                    DebugUtilities.PrintMessage("Error in CreatePost ErrLn 705", true);
                                    DebugUtilities.PrintMessage(warningMessage, true);
                                }

                                // Adds createdObjs for this position. The weld step later pairs
                                // kickObjContainer[io] with railObjcontainer[io].
                                kickObjContainer.Add(createdObjs);
                            }

                            // Rail Creation
                            G.Point3d railSP = null;
                            G.Point3d railEP = null;
                            M.PolyBeam railBeam = null;
                            // The rail end connection types come from the segment.
                            int railsegstartcon = segData.ConnType_Start;
                            int railsegendcon = segData.ConnType_End;

                            // Without a height list, no rails are made for the panel; only a debug
                            // message is printed.
                            if (railObjcontainer.Count > 0)                                                               // Create Rails
                            {
                                // Builds one rail per height level, taken from the first stored
                                // list. The last index uses the handrail profile and counts as the
                                // top rail, and the others use the mid-rail profile. Three heights
                                // give two mid rails and one top rail.
                                for (int j = 0, loopTo5 = ((List<double>)railObjcontainer[0]).Count - 1; j <= loopTo5; j++)    // Each Height Level in YZ Plane
                                {
                                    string postHandRail = "";
                                    bool isTopRail = false;
                                    PolyBeamByCorners myHRObj = null;
                                    if (j == ((List<double>)railObjcontainer[0]).Count - 1)
                                    {
                                        myHRObj = new PolyBeamByCorners(Conversions.ToString(mainHR_Data["HandRailProfile"]));
                                        postHandRail = "HR_HandRail";
                                        isTopRail = true;
                                    }
                                    else
                                    {
                                        myHRObj = new PolyBeamByCorners(Conversions.ToString(mainHR_Data["MidRailProfile"]));
                                        postHandRail = "HR_MidRail";
                                    }

                                    G.Vector3d railPostVec = null;
                                    // Rail levels are offset along the inverted VectorPerp for
                                    // perpendicular posts and along Z otherwise.
                                    if (segData.PostsPerpendicular == 1)
                                        railPostVec = GeometryFunctions.GetVectorInverse(segData.VectorPerp, false).Normalize();
                                    else
                                        railPostVec = G.Vector3d.kZAxis;

                                    int railCounter;
                                    // Modes 0 and 1 build one polybeam per level. When Create
                                    // returns false, the level is skipped without adding anything
                                    // to railObjs.
                                    switch (m_iRailConType)
                                    {
                                        case 0:
                                        case 1:
                                            {
                                                var points = GetRailPoints(j, railObjcontainer, railsegstartcon, railsegendcon, startoff, endoff, sp, ep, sv, m_dRailInsertLength, railPostVec);
                                                railSP = points.First();
                                                railEP = points.Last();
                                                myHRObj.AddPoints = points;
                                                myHRObj.BendRadius = m_dStandardBendRadius;
                                                myHRObj.CornerShortening = false;
                                                myHRObj.OffSet = 0.0d;
                                                myHRObj.InitialiseGeometry();
                                                // The top or mid counter is passed by ref and
                                                // written back, so numbering continues across
                                                // panels.
                                                railCounter = isTopRail ? topCounter : midCounter;
                                                bool railMade = myHRObj.Create(ref CreatedEntityCollection, ref railBeam, postHandRail, ref railCounter);
                                                if (isTopRail) topCounter = railCounter; else midCounter = railCounter;
                                                if (!railMade)
                                                    continue;
                                                railObjs.Add(railBeam);
                                                continue;
                                            }

                                        // Mode 2 applies corner shortening with one entry per
                                        // segment, taken from every segment's bend lengths. Here
                                        // Create can return several rail parts and also adds
                                        // fittings and welds.
                                        case 2:
                                            {
                                                var railPoints = GetRailPoints(j, railObjcontainer, railsegstartcon, railsegendcon, startoff, endoff, sp, ep, sv, m_dRailInsertLength, railPostVec);
                                                railSP = railPoints.First();
                                                railEP = railPoints.Last();
                                                myHRObj.AddPoints = railPoints;
                                                myHRObj.BendRadius = m_dStandardBendRadius;
                                                myHRObj.CornerShortening = true;
                                                var segdat = m_objLineSegs.Select((lineSeg) => new CornerShorteningValues(lineSeg.BendLengthPrevious, lineSeg.BendLengthNext)).ToList();
                                                myHRObj.AddCornerShortenings = segdat;
                                                myHRObj.OffSet = 0.0d;
                                                myHRObj.InitialiseGeometry();
                                                var tempRails = new List<FilerObject>();
                                                railCounter = isTopRail ? topCounter : midCounter;
                                                if (myHRObj.Create(ref CreatedEntityCollection, ref tempRails, angleBendlength[isTopRail ? 0 : 1], railBendlength[isTopRail ? 0 : 1], horizBendlength[0], m_iWeld, m_dWeldSize, ref weldCounter, postHandRail, ref railCounter, ref fittingCounter))
                                                    railObjs.AddRange(tempRails);
                                                if (isTopRail) topCounter = railCounter; else midCounter = railCounter;
                                                break;
                                            }

                                        // Any other mode builds no rail for the level.
                                        default:
                                            continue;
                                    }
                                }
                            }
                            else
                            {
                                // Error found end of Creation of Hand-rail rails and bolted fixings
                                DebugUtilities.PrintMessage("Zero SegHeights at Rail Creation", true);
                            }

                            // End brackets are skipped in mode 1 and built only at ends whose
                            // connection type is 1. railSP and railEP hold the points of the last
                            // level processed, which is the top rail.
                            if (m_iRailConType != 1) // 1 = through rails
                            {
                                // Create Curve Brackets for RailSegments
                                if (railsegstartcon == 1)
                                {
                                    int nameOffsetIndexBasedOnStart = -1;
                                    // Selects the bracket kind. Non-perpendicular posts pick 0
                                    // (straight) on a level start plane and 1 (angled) otherwise;
                                    // perpendicular posts always pick 0. The end bracket below
                                    // also tests PlaneAtStart.
                                    if (segData.PostsPerpendicular == 0)
                                        nameOffsetIndexBasedOnStart = segData.PlaneAtStart.IsParallel(G.Plane.kXYPlane, new G.Tol(0.0001d, 0.0001d)) ? 0 : 1;
                                    else
                                    {
                                        nameOffsetIndexBasedOnStart = 0;
                                    }

                                    // The label comes from horizBendlength. For an angled bracket,
                                    // #TYPE becomes Btm when the segment rises from start to end
                                    // and Top otherwise, and #ANGLE becomes the slope in degrees
                                    // rounded to one decimal, such as 34.9 for 34.87.
                                    string curveBracketName = horizBendlength[nameOffsetIndexBasedOnStart];
                                    double curveAngle = 0.0d;
                                    if (nameOffsetIndexBasedOnStart == 1)
                                    {
                                        string tempType = "";
                                        curveAngle = sv.GetAngleTo(G.Plane.kXYPlane);
                                        tempType = sp.z < ep.z ? "Btm" : "Top";
                                        curveBracketName = curveBracketName.Replace("#TYPE", tempType);
                                        curveBracketName = curveBracketName.Replace("#ANGLE", Math.Round(GeometryFunctions.ToDegrees(curveAngle), 1).ToString());
                                    }

                                    M.SpecialPart conBracket = null;
                                    switch (nameOffsetIndexBasedOnStart)
                                    {
                                        case 0: // Straight 90 Degree Bracket
                                            {
                                                // A straight bracket at the rail start, facing back
                                                // along the segment, built with the fixed vectors
                                                // (300, 0, 0) and (0, 457, 0).
                                                conBracket = NorvolioSTDComponents.CreateCBAtPoint(railSP, Conversions.ToString(mainHR_Data["HandRailProfile"]), GeometryFunctions.GetVectorInverse(sv, false), null, new G.Vector3d(300.0d, 0.0d, 0.0d), new G.Vector3d(0.0d, 457.0d, 0.0d), m_dStandardBendRadius, Norvolio_Enums.mwBendType.mwBendClosure, curveBracketName, selectedPostProfile);
                                                break;
                                            }

                                        case 1: // Angled Bracket
                                            {
                                                // The angled bracket takes the slope angle in place
                                                // of the first vector.
                                                conBracket = NorvolioSTDComponents.CreateACBAtPoint(railSP, Conversions.ToString(mainHR_Data["HandRailProfile"]), GeometryFunctions.GetVectorInverse(sv, false), null, curveAngle, new G.Vector3d(0.0d, 457.0d, 0.0d), m_dStandardBendRadius, Norvolio_Enums.mwBendType.mwBendClosure, curveBracketName, selectedPostProfile);
                                                break;
                                            }
                                    }

                                    // Welded to the panel's first rail at the rail start, and only
                                    // when finalising succeeds. If railObjs is empty, the index
                                    // throws and the catch block ends the build.
                                    if (FinaliseObjects.FinalizeObjectAsCreatedObjectInformation(ref conBracket, ref CreatedEntityCollection, "HR_Fitting", ref fittingCounter))
                                        Common.CreateWeldAt(ref CreatedEntityCollection, m_iWeld, m_dWeldSize, railObjs[0], conBracket, railSP, G.Vector3d.kXAxis, G.Vector3d.kYAxis, ref weldCounter);

                                }
                                if (railsegendcon == 1)
                                {
                                    int nameOffsetIndexBasedOnEnd = -1;
                                    if (segData.PostsPerpendicular == 0)
                                        nameOffsetIndexBasedOnEnd = segData.PlaneAtStart.IsParallel(G.Plane.kXYPlane, new G.Tol(0.0001d, 0.0001d)) ? 0 : 1;
                                    else
                                    {
                                        nameOffsetIndexBasedOnEnd = 0;
                                    }

                                    string curveBracketName = horizBendlength[nameOffsetIndexBasedOnEnd];
                                    double curveAngle = 0.0d;
                                    if (nameOffsetIndexBasedOnEnd == 1)
                                    {
                                        string tempType = "";
                                        curveAngle = sv.GetAngleTo(G.Plane.kXYPlane);
                                        // At the end the comparison is reversed: Btm when the end
                                        // lies lower than the start.
                                        tempType = ep.z < sp.z ? "Btm" : "Top";
                                        curveBracketName = curveBracketName.Replace("#TYPE", tempType);
                                        curveBracketName = curveBracketName.Replace("#ANGLE", Math.Round(GeometryFunctions.ToDegrees(curveAngle), 1).ToString());
                                    }

                                    M.SpecialPart conBracket = null;
                                    switch (nameOffsetIndexBasedOnEnd)
                                    {
                                        case 0: // Straight 90 Degree Bracket
                                            {
                                                // At the end the bracket faces forward along the
                                                // segment.
                                                conBracket = NorvolioSTDComponents.CreateCBAtPoint(railEP, Conversions.ToString(mainHR_Data["HandRailProfile"]), sv, null, new G.Vector3d(300.0d, 0.0d, 0.0d), new G.Vector3d(0.0d, 457.0d, 0.0d), m_dStandardBendRadius, Norvolio_Enums.mwBendType.mwBendClosure, curveBracketName, selectedPostProfile);
                                                break;
                                            }

                                        case 1: // Angled Bracket
                                            {
                                                conBracket = NorvolioSTDComponents.CreateACBAtPoint(railEP, Conversions.ToString(mainHR_Data["HandRailProfile"]), sv, null, curveAngle, new G.Vector3d(0.0d, 457.0d, 0.0d), m_dStandardBendRadius, Norvolio_Enums.mwBendType.mwBendClosure, curveBracketName, selectedPostProfile);
                                                break;
                                            }
                                    }

                                    if (FinaliseObjects.FinalizeObjectAsCreatedObjectInformation(ref conBracket, ref CreatedEntityCollection, "HR_Fitting", ref fittingCounter))
                                        Common.CreateWeldAt(ref CreatedEntityCollection, m_iWeld, m_dWeldSize, railObjs[0], conBracket, railEP, G.Vector3d.kXAxis, G.Vector3d.kYAxis, ref weldCounter);


                                }
                            }

                            // Welds each post to the rails level by level. cumulativeDepth adds up
                            // the heights, so heights 100, 400 and 500 give welds at 100, 500 and
                            // 1000 from the post origin along vecPerp0. All levels but the last
                            // weld to railObjs[0]. The last weld goes to railObjs[Math.Round(Count
                            // / 2.0)], which with round-half-to-even is index 0 for one rail, 1
                            // for two, 2 for three and 2 for five.
                            int createdObjscount = kickObjContainer.Count - 1;
                            for (int io = 0, loopTo6 = createdObjscount; io <= loopTo6; io++)
                            {
                                var kickPlatebeamCollection = (List<FilerObject>)kickObjContainer[io];
                                var kickpDistances = (List<double>)railObjcontainer[io];
                                G.Vector3d vecPerp0 = null;
                                if (segData.PostsPerpendicular == 1)
                                    vecPerp0 = GeometryFunctions.GetVectorInverse(segData.VectorPerp, false).Normalize();
                                else
                                    vecPerp0 = G.Vector3d.kZAxis;
                                for (int nc = 0, loopTo7 = kickPlatebeamCollection.Count - 1; nc <= loopTo7; nc++)
                                {
                                    // The entries are the posts of this position, cast to
                                    // SpecialPart.
                                    var kickPlatebeam = (M.SpecialPart)kickPlatebeamCollection[nc];
                                    double cumulativeDepth = 0.0d;
                                    for (int i = 0, loopTo8 = kickpDistances.Count - 1; i <= loopTo8; i++)
                                    {
                                        cumulativeDepth += kickpDistances[i];
                                        if (i == kickpDistances.Count - 1)
                                        {
                                            Common.CreateWeldAt(ref CreatedEntityCollection, m_iWeld, m_dWeldSize, railObjs[(int)Math.Round(railObjs.Count / 2.0d)], kickPlatebeam, GeometryFunctions.GetPointInDirection(GeometryFunctions.GetMatrixOrigin(kickPlatebeam.CS), vecPerp0, cumulativeDepth), G.Vector3d.kXAxis, G.Vector3d.kYAxis, ref weldCounter);
                                        }
                                        else
                                        {
                                            Common.CreateWeldAt(ref CreatedEntityCollection, m_iWeld, m_dWeldSize, railObjs.First(), kickPlatebeam, GeometryFunctions.GetPointInDirection(GeometryFunctions.GetMatrixOrigin(kickPlatebeam.CS), vecPerp0, cumulativeDepth), G.Vector3d.kXAxis, G.Vector3d.kYAxis, ref weldCounter);
                                        }
                                    }

                                }
                            }
                            postcount += 1;
                        }        // End of Post nos
                        // Moves on to the next segment; the last-segment test above depends on
                        // this count.
                        segprocount += 1;
                    }             // Each Segment

                    // Joint Post to Post

                    for (int j = 0, loopTo9 = m_objLineSegs.Count - 2; j <= loopTo9; j++)
                    {
                        // For example, with a tolerance of 300, offsets 350 and 400 build a joint,
                        // while 350 and 0 do not.
                        if (!(m_objLineSegs[j].EndOffset < m_dCornerTol | m_objLineSegs[j + 1].StartOffset < m_dCornerTol))    // Joint posts only where both ends keep the corner tolerance
                        {
                            int blockcount = 0;                    // First Object
                            // postscollection gets at most one height list per side.
                            // postCollectionPerp and railAngleTypes get one entry per side: index
                            // 0 for segment j and index 1 for segment j + 1.
                            var postscollection = new ArrayList();                    // Store posobjects per segment
                            var postCollectionPerp = new ArrayList();
                            var railAngleTypes = new List<int>(); // Stores the Angle type for joint rail to external rails to create correct brackets.
                            // The joint rail takes the start connection type of segment j and the
                            // end connection type of segment j + 1.
                            int F_int = m_objLineSegs[j].ConnType_Start; // First Seg Start Connection
                            int S_int = m_objLineSegs[j + 1].ConnType_End;  // Last Seg End Connection
                            int segCounter = j; // Store Seg Counter

                            G.Point3d railJoinStartPoint;
                            G.Point3d railJoinEndPoint;
                            M.PolyBeam railJoinBeam;
                            // Runs two passes: k = j builds the posts at the end of segment j, and
                            // k = j + 1 builds those at the start of segment j + 1.
                            for (int k = segCounter, loopTo10 = j + 1; k <= loopTo10; k++)
                            {
                                var spData = m_objLineSegs[k];
                                G.Point3d sp = null;
                                G.Point3d ep = null;
                                var dataRow1 = spData.PostDataRecord;
                                if (k == j)
                                {
                                    endORstart = Norvolio_Enums.mwCnrPostLocation.mwPostAtEnd;
                                    Conversions.ToDouble(m_objLineSegs[k + 1].PostDataRecord["PostToKPBack"]);
                                    // sp is the panel end corner of segment j, and ep is its
                                    // orthogonal projection onto PlaneAtEndLen. These two points
                                    // bound the joint kickplate.
                                    sp = spData.get_PostCnr(0, Norvolio_Enums.mwCnrPostLocation.mw_PanelEnd)[0];
                                    ep = sp.OrthoProject(spData.PlaneAtEndLen);
                                }
                                else if (k == j + 1)
                                {
                                    endORstart = Norvolio_Enums.mwCnrPostLocation.mwPostAtStart;
                                    Conversions.ToDouble(m_objLineSegs[k - 1].PostDataRecord["PostToKPBack"]);
                                    // For segment j + 1 the roles swap: ep is its panel start
                                    // corner, and sp is the projection onto PlaneAtStartLen.
                                    ep = spData.get_PostCnr(0, Norvolio_Enums.mwCnrPostLocation.mw_PanelStart)[0];
                                    sp = ep.OrthoProject(spData.PlaneAtStartLen);
                                }
                                var createdObjsPerp = new List<FilerObject>();
                                bool boltConnectionFound = false;
                                // postHandRailType, myRow and boltData are shared with the panel
                                // loop and overwritten here. Type 4 keeps the rows from before.
                                postHandRailType = Conversions.ToInteger(dataRow1["HandRailType"]);
                                if (postHandRailType != 4) // Branch Offset for flush shapes
                                {
                                    myRow = kickPlateBracket.AsEnumerable().Where((row) => row.Field<int>("Key") == spData.HRKPType).Select((row) => row).First();
                                    GratingIndex = Conversions.ToString(myRow["GratingIndex"]);                         // Store the Kickplate type from database
                                    boltData = kickPlateDimensions.AsEnumerable().Where((row) => row.Field<int>("HandRailType") == postHandRailType && Operators.CompareString(row.Field<string>("GratingIndex"), GratingIndex, false) == 0).Select((row) => row).First();  // Store the Kickplate grating offsets
                                }

                                double postKickBck = Conversions.ToDouble(dataRow1["PostToKPBack"]);       // Distance from Center of post to Center of Kickplate
                                M.StraightBeam kickplateBeam = null;
                                // Applies the same kickplate condition as the panel loop, using
                                // the joint points.
                                if (spData.HRKPType != 0 && Operators.ConditionalCompareObjectGreater(dataRow1["PostToKPBack"], -1, false))
                                {
                                    double bracketOffst = Conversions.ToDouble(boltData["OffsetToCentre"]);
                                    G.Point3d kicksp = null;
                                    G.Point3d kicksp1 = null;
                                    switch (spData.KPFlip)
                                    {
                                        case 0:
                                            {
                                                switch (postHandRailType)
                                                {
                                                    case 0:
                                                    case 2:
                                                        {
                                                            kicksp = spData.get_KPStartPoint(postKickBck, -bracketOffst, sp); // Gap between hand-rail / Post gap to direction of Seg
                                                            kicksp1 = spData.get_KPEndPoint(postKickBck, -bracketOffst, ep);
                                                            jointKickRefAxis = M.Beam.eRefAxis.kMidLeft;
                                                            break;
                                                        }

                                                    case 1:
                                                    case 3:
                                                        {
                                                            switch (spData.HRLocation) // Built on which side of post start position. Right or Left
                                                            {
                                                                case Norvolio_Enums.mwHrLocation.mwSideRight:
                                                                case Norvolio_Enums.mwHrLocation.mwSideCentre:
                                                                    {
                                                                        if (spData.VectorSegSide.IsCodirectionalTo(spData.GetVectorOnBeamWorkPlane(), new G.Tol(0.0001d, 0.0001d)))
                                                                        {
                                                                            kicksp = spData.get_KPStartPoint(-postKickBck, -bracketOffst, sp);
                                                                            kicksp1 = spData.get_KPEndPoint(-postKickBck, -bracketOffst, ep);
                                                                            jointKickRefAxis = M.Beam.eRefAxis.kMidRight;
                                                                        }
                                                                        else
                                                                        {
                                                                            kicksp = spData.get_KPStartPoint(postKickBck, -bracketOffst, sp);
                                                                            kicksp1 = spData.get_KPEndPoint(postKickBck, -bracketOffst, ep);
                                                                            jointKickRefAxis = M.Beam.eRefAxis.kMidLeft;
                                                                        }

                                                                        break;
                                                                    }

                                                                case Norvolio_Enums.mwHrLocation.mwSideLeft:
                                                                    {
                                                                        if (spData.VectorSegSide.IsCodirectionalTo(spData.GetVectorOnBeamWorkPlane(), new G.Tol(0.0001d, 0.0001d)))
                                                                        {
                                                                            kicksp = spData.get_KPStartPoint(-postKickBck, -bracketOffst, sp);
                                                                            kicksp1 = spData.get_KPEndPoint(-postKickBck, -bracketOffst, ep);
                                                                            jointKickRefAxis = M.Beam.eRefAxis.kMidRight;
                                                                        }
                                                                        else
                                                                        {
                                                                            kicksp = spData.get_KPStartPoint(postKickBck, -bracketOffst, sp);
                                                                            kicksp1 = spData.get_KPEndPoint(postKickBck, -bracketOffst, ep);
                                                                            jointKickRefAxis = M.Beam.eRefAxis.kMidLeft;
                                                                        }

                                                                        break;
                                                                    }
                                                            }
                                                            break;
                                                        }
                                                }
                                                break;
                                            }

                                        // Unlike the panel kickplate, type 1 here follows the side
                                        // test in both KPFlip states. Only types 0 and 2 always
                                        // take the negative distance with kMidRight.
                                        case 1:
                                            {
                                                switch (postHandRailType)
                                                {
                                                    case 0:
                                                    case 2:
                                                        {
                                                            kicksp = spData.get_KPStartPoint(-postKickBck, -bracketOffst, sp);
                                                            kicksp1 = spData.get_KPEndPoint(-postKickBck, -bracketOffst, ep);
                                                            jointKickRefAxis = M.Beam.eRefAxis.kMidRight;
                                                            break;
                                                        }

                                                    case 1:
                                                    case 3: // Direction of Kickplate Change to build with post in same locations
                                                        {
                                                            switch (spData.HRLocation) // Built on which side of post start position. Right or Left
                                                            {
                                                                case Norvolio_Enums.mwHrLocation.mwSideRight:
                                                                case Norvolio_Enums.mwHrLocation.mwSideCentre:
                                                                    {
                                                                        if (spData.VectorSegSide.IsCodirectionalTo(spData.GetVectorOnBeamWorkPlane(), new G.Tol(0.0001d, 0.0001d)))
                                                                        {
                                                                            kicksp = spData.get_KPStartPoint(-postKickBck, -bracketOffst, sp);
                                                                            kicksp1 = spData.get_KPEndPoint(-postKickBck, -bracketOffst, ep);
                                                                            jointKickRefAxis = M.Beam.eRefAxis.kMidRight;
                                                                        }
                                                                        else
                                                                        {
                                                                            kicksp = spData.get_KPStartPoint(postKickBck, -bracketOffst, sp);
                                                                            kicksp1 = spData.get_KPEndPoint(postKickBck, -bracketOffst, ep);
                                                                            jointKickRefAxis = M.Beam.eRefAxis.kMidLeft;
                                                                        }

                                                                        break;
                                                                    }

                                                                case Norvolio_Enums.mwHrLocation.mwSideLeft:
                                                                    {
                                                                        if (spData.VectorSegSide.IsCodirectionalTo(spData.GetVectorOnBeamWorkPlane(), new G.Tol(0.0001d, 0.0001d)))
                                                                        {
                                                                            kicksp = spData.get_KPStartPoint(-postKickBck, -bracketOffst, sp);
                                                                            kicksp1 = spData.get_KPEndPoint(-postKickBck, -bracketOffst, ep);
                                                                            jointKickRefAxis = M.Beam.eRefAxis.kMidRight;
                                                                        }
                                                                        else
                                                                        {
                                                                            kicksp = spData.get_KPStartPoint(postKickBck, -bracketOffst, sp);
                                                                            kicksp1 = spData.get_KPEndPoint(postKickBck, -bracketOffst, ep);
                                                                            jointKickRefAxis = M.Beam.eRefAxis.kMidLeft;
                                                                        }

                                                                        break;
                                                                    }
                                                            }
                                                            break;
                                                        }
                                                }

                                                break;
                                            }
                                    }

                                    // The joint kickplate is finalised under the same Kickprofile
                                    // label and counter as the panel kickplates.
                                    kickplateBeam = new M.StraightBeam(spData.HRKPProfile, kicksp, kicksp1, G.Vector3d.kZAxis);
                                    kickplateBeam.Material = selectedPostProfile;
                                    kickplateBeam.RefAxis = jointKickRefAxis;
                                    FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref kickplateBeam, ref CreatedEntityCollection, "Kickprofile", ref kickCounter);
                                }
                                // Creates one post per corner entry at the chosen location. A
                                // segment holding exactly one bent beam gets no corner posts.
                                for (int p = 0, loopTo11 = spData.get_PostCnrCount(endORstart) - 1; p <= loopTo11; p++)
                                {
                                    string warningMessage = "";
                                    if (spData.get_SupportBeamCount(Norvolio_Enums.eMW_SupportBeamCountType.BentBeamCount) != 1)
                                    {
                                        var myPostObj = new CreatePostAtStraightBeam(spData.GetSupportBeam.GetObjectId(), 0.0d);
                                        if (myPostObj.FoundData(ref warningMessage))
                                        {
                                            myPostObj.Material = selectedPostProfile;
                                            if (spData.PostsPerpendicular > 0)
                                                myPostObj.SetPostPerpToBeam(spData.VectorPerp);

                                            // initialise data for hanging rail tabs
                                            var m_HRProfile = ProfilesManager.GetProfileType(new ProfileName(mainHR_Data["HandRailProfile"].ToString()));
                                            var m_MRProfile = ProfilesManager.GetProfileType(new ProfileName(mainHR_Data["MidRailProfile"].ToString()));
                                            myPostObj.BallDiameter = Conversions.ToDouble(mainHR_Data["BallDiameter"]);
                                            myPostObj.RailDiameters(m_HRProfile.GetDSTVValues().H1, m_MRProfile.GetDSTVValues().H1);
                                            var postData = myPostObj.PostData(dataRow1, Conversions.ToString(mainHR_Data["PostProfile"]), postSettings, myRow, boltData);
                                            // Only the first found post on each side adds its
                                            // heights to postscollection.
                                            if (!(boltConnectionFound))
                                            {
                                                postscollection.Add(postData);
                                                boltConnectionFound = true;
                                            }

                                            bool created = false;
                                            M.SpecialPart com = null;
                                            G.Plane boltPlane = null;
                                            var planePoint = spData.VectorSegLength;
                                            double firstpostOffset = myPostObj.StartValue;
                                            var normalvec1 = G.Vector3d.kZAxis;
                                            var normalvec2 = GeometryFunctions.GetVectorInverse(spData.VectorSegSide, false);
                                            BTL.CreatedObjectInformation createdEntityPerp = null;
                                            object railTypeValue = dataRow1["HandRailType"];
                                            if (Operators.ConditionalCompareObjectEqual(railTypeValue, 4, false))
                                            {
                                                var storedx = GeometryFunctions.GetVectorBetweenPoints(spData.StartPoint_Seg, new G.Point3d(spData.EndPoint_Seg.x, spData.EndPoint_Seg.y, spData.StartPoint_Seg.z)).Normalize(); // Xaxis for Alignment of Bolts for Flush Beams
                                                var storedy = storedx.CrossProduct(G.Vector3d.kZAxis).Normalize(); // Yaxis
                                                var tempca = G.Matrix3d.GetAlignCoordSys(spData.StartPoint_Seg, storedx, storedy, G.Vector3d.kZAxis, G.Point3d.kOrigin, G.Vector3d.kXAxis, G.Vector3d.kYAxis, G.Vector3d.kZAxis); // Coordinate System
                                                boltPlane = new G.Plane(spData.StartPoint_Seg, spData.VectorPerp);
                                                boltPlane.TransformBy(tempca);
                                                // Each post sits at corner entry p, moved back along
                                                // the beam work-plane vector by SegPostAdjustment,
                                                // using the same type branches as the panel posts.
                                                createdEntityPerp = myPostObj.Create(GeometryFunctions.GetPointInDirection(spData.get_PostCnr(p, endORstart)[0], spData.GetVectorOnBeamWorkPlane(), -spData.SegPostAdjustment), GeometryFunctions.GetVectorInverse(spData.GetSegmentVector, false), boltPlane, ref postCounter, ref com, ref created);
                                            }
                                            else if (Operators.ConditionalCompareObjectEqual(railTypeValue, 3, false)) // Melririx 3.0
                                            {
                                                if (spData.VectorSegSide.IsCodirectionalTo(spData.GetVectorOnBeamWorkPlane(), new G.Tol(0.0001d, 0.0001d)))
                                                    planePoint = GeometryFunctions.GetVectorInverse(planePoint, false);

                                                createdEntityPerp = myPostObj.Create(GeometryFunctions.GetPointInDirection(spData.get_PostCnr(p, endORstart)[0], spData.GetVectorOnBeamWorkPlane(), -spData.SegPostAdjustment), planePoint, null, ref postCounter, ref com, ref created);
                                                normalvec1 = spData.VectorSegSide;
                                                normalvec2 = GeometryFunctions.GetMatrixComponent(com.CS, Norvolio_Enums.norvalin_eMatrixVectors.norvalin_ZVector);
                                            }
                                            else if (Operators.ConditionalCompareObjectEqual(railTypeValue, 1, false)) // Melririx 2.0
                                            {
                                                if (spData.VectorSegSide.IsCodirectionalTo(spData.GetVectorOnBeamWorkPlane(), new G.Tol(0.0001d, 0.0001d)))
                                                    planePoint = GeometryFunctions.GetVectorInverse(planePoint, false);

                                                createdEntityPerp = myPostObj.Create(GeometryFunctions.GetPointInDirection(spData.get_PostCnr(p, endORstart)[0], spData.GetVectorOnBeamWorkPlane(), -spData.SegPostAdjustment), planePoint, null, ref postCounter, ref com, ref created);
                                                normalvec1 = spData.VectorSegSide;
                                                normalvec2 = GeometryFunctions.GetMatrixComponent(com.CS, Norvolio_Enums.norvalin_eMatrixVectors.norvalin_ZVector);
                                            }
                                            else
                                            {
                                                createdEntityPerp = myPostObj.Create(GeometryFunctions.GetPointInDirection(spData.get_PostCnr(p, endORstart)[0], spData.GetVectorOnBeamWorkPlane(), -spData.SegPostAdjustment), spData.KPFlip > 0 ? planePoint : GeometryFunctions.GetVectorInverse(planePoint, false), null, ref postCounter, ref com, ref created);
                                            }
                                            if (created)
                                            {
                                                createdObjsPerp.Add(com);
                                                CreatedEntityCollection.Add(createdEntityPerp);
                                                // Bolting follows the panel rule: the bolt goes to
                                                // the first straight support beam the ray hits, then
                                                // the search stops.
                                                if (Operators.ConditionalCompareObjectEqual(dataRow1["PostBolted"], 1, false))
                                                {
                                                    for (int hb = 0, loopTo12 = spData.get_SupportBeamCount(Norvolio_Enums.eMW_SupportBeamCountType.StraightBeamCount) - 1; hb <= loopTo12; hb++)                                                     // Each useable beam support Segment for bolt creation
                                                    {
                                                        var intr = new IntersectionRay((M.Beam)spData.get_GetSupportBeamByIndex(hb, Norvolio_Enums.eMW_SupportBeamCountType.StraightBeamCount), 500.0d, 500.0d);
                                                        intr.BodyResolution = Autodesk.AdvanceSteel.Modeler.BodyContext.eBodyContext.kDetailed;
                                                        var postPt = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetMatrixOrigin(com.CS), GeometryFunctions.GetMatrixComponent(com.CS, Norvolio_Enums.norvalin_eMatrixVectors.norvalin_ZVector), firstpostOffset);
                                                        var planeNormVec = normalvec1;
                                                        int bit = 0;
                                                        if (intr.IntersectWith(postPt, planeNormVec, ref bit))
                                                        {
                                                            var connectionObjs = new List<FilerObject>();
                                                            connectionObjs.Add(spData.get_GetSupportBeamByIndex(hb, Norvolio_Enums.eMW_SupportBeamCountType.StraightBeamCount));
                                                            connectionObjs.Add(com);
                                                            G.Point3d largestPt = intr.GetHighestZPoint;
                                                            if (Operators.ConditionalCompareObjectEqual(dataRow1["HandRailType"], 4, false) && !(boltPlane is null))         // Vary bolt location due to offsetting Hand-rails moving upwards on 30 degree inclinations
                                                            {
                                                                var normalAngle = boltPlane.Normal.GetAngleTo(G.Plane.kXYPlane);
                                                                double checkHeight = Math.PI / 2.0d;
                                                                double tmpCal = Math.PI - (normalAngle + checkHeight);
                                                                string angleToSearch = Math.Round(GeometryFunctions.ToDegrees(tmpCal), 0).ToString();
                                                                var myAngleRow = postSettings.AsEnumerable().Where((D) => Conversions.ToBoolean(Operators.CompareObjectLessEqual(D["AngleMin"], angleToSearch, false)) && Conversions.ToBoolean(Operators.CompareObjectGreater(D["AngleMax"], angleToSearch, false)) && D["PostKeys"].ToString().Split(',').Select((K) => K.Trim()).Contains(Conversions.ToString(dataRow1["Key"]))).ToList();
                                                                if (myAngleRow.Count > 0)
                                                                    largestPt = GeometryFunctions.GetPointInDirection(largestPt, spData.VectorSegLength.z < 0.0d ? GeometryFunctions.GetVectorInverse(spData.VectorSegLength, false) : spData.VectorSegLength, Conversions.ToDouble(myAngleRow.First()["Offset"]));
                                                            }
                                                            CreateBoltAt(ref CreatedEntityCollection, largestPt, spData.VectorSegLength.Normalize(), normalvec2.Normalize(), m_sBoltType, m_sBoltSet, m_sBoltGrade, m_dBoltDiam, m_dBoltHoleTol, Conversions.ToInteger(dataRow1["HoleNX"]), Conversions.ToInteger(dataRow1["HoleNY"]), Conversions.ToDouble(dataRow1["HoleDX"]), Conversions.ToDouble(dataRow1["HoleDY"]), connectionObjs, 0, ref boltcounter);
                                                            break;
                                                        }
                                                    }
                                                }
                                                if (!(kickplateBeam is null))   // Bolt Connect between Post plate and Kickplate
                                                {
                                                    double segKickStart = Conversions.ToDouble(boltData["OffsetToCentre"]);         // Distance from Center of Kickplate to Edge of Plate on side of hand-rail post.
                                                    double gratingHeightCnr = Conversions.ToDouble(myRow["HealToHole"]);     // distance from top edge opposite hole to top of kickplate
                                                    double targetPostHeight = ProfilesManager.GetProfileType(new ProfileName(mainHR_Data["PostProfile"].ToString())).GetDSTVValues().H1 / 2.0d;            // Half the height of intended post profile
                                                    var bckofs = GeometryFunctions.GetMatrixOrigin(com.CS);                             // Post Base Center Bottom Point with no offsets
                                                    bckofs = GeometryFunctions.GetPointInDirection(bckofs, new G.Vector3d(spData.VectorPerp).Normalize().Negate(), segKickStart);                    // Move Depth to edge and half of hole pattern location
                                                    G.Vector3d vecAlongSegIn = null;
                                                    // Here types 0 and 2 choose the direction from
                                                    // Direction and KPFlip, while types 1 and 3 use
                                                    // Direction and the side test.
                                                    switch (postHandRailType)
                                                    {
                                                        case 0:
                                                        case 2:
                                                            {
                                                                if (Operators.ConditionalCompareObjectEqual(myRow["Direction"], 2, false))
                                                                    vecAlongSegIn = spData.KPFlip > 0 ? spData.VectorSegLength : GeometryFunctions.GetVectorInverse(spData.VectorSegLength, false);
                                                                else
                                                                    vecAlongSegIn = spData.KPFlip > 0 ? GeometryFunctions.GetVectorInverse(spData.VectorSegLength, false) : spData.VectorSegLength;
                                                                break;
                                                            }

                                                        case 1:
                                                        case 3:
                                                            {
                                                                if (spData.VectorSegSide.IsCodirectionalTo(spData.GetVectorOnBeamWorkPlane(), new G.Tol(0.0001d, 0.0001d)))
                                                                {
                                                                    if (Operators.ConditionalCompareObjectEqual(myRow["Direction"], 2, false))
                                                                        vecAlongSegIn = spData.VectorSegLength;
                                                                    else
                                                                        vecAlongSegIn = GeometryFunctions.GetVectorInverse(spData.VectorSegLength, false);
                                                                }
                                                                else if (Operators.ConditionalCompareObjectEqual(myRow["Direction"], 2, false))
                                                                    vecAlongSegIn = GeometryFunctions.GetVectorInverse(spData.VectorSegLength, false);
                                                                else
                                                                    vecAlongSegIn = spData.VectorSegLength;
                                                                break;
                                                            }
                                                    }

                                                    bckofs = GeometryFunctions.GetPointInDirection(bckofs, vecAlongSegIn, gratingHeightCnr + targetPostHeight);   // Adjust to allow for offset from top edge
                                                    bckofs = GeometryFunctions.GetPointInDirection(bckofs, GeometryFunctions.GetMatrixComponent(com.CS, Norvolio_Enums.norvalin_eMatrixVectors.norvalin_YVector), Conversions.ToDouble(dataRow1["PostToKPBack"]));
                                                    var connectionObjs = new List<FilerObject>();
                                                    connectionObjs.Add(kickplateBeam);
                                                    connectionObjs.Add(com);
                                                    switch (spData.KPWeld)
                                                    {
                                                        case 0:
                                                            {
                                                                CreateBoltAt(ref CreatedEntityCollection, bckofs, spData.VectorSegLength.Normalize(), spData.VectorPerp.Normalize(), m_sBoltTypeKP, m_sBoltSetKP, m_sBoltGradeKP, m_dBoltDiamKP, m_dBoltHoleTolKP, 1, Conversions.ToInteger(myRow["NYDirection"]), 1.0d, Conversions.ToDouble(myRow["DYDirection"]), connectionObjs, m_iKPBoltFix, ref boltcounter);
                                                                break;
                                                            }

                                                        case 1:
                                                            {
                                                                Common.CreateWeldAt(ref CreatedEntityCollection, m_iWeld, m_dWeldSize, com, kickplateBeam, bckofs, G.Vector3d.kXAxis, G.Vector3d.kYAxis, ref weldCounter);
                                                                break;
                                                            }
                                                    }


                                                }
                                            }
                                        }
                                        else
                                        {
                                            DebugUtilities.PrintMessage(AstCrtlDb.Instance.readGUI_PRP(190050), true);  // Error creating post
                                            DebugUtilities.PrintMessage(warningMessage, true);
                                        }

                                    }
                                }

                                // When no corner post was created on this side, the post helper
                                // still runs to obtain a height list without creating a post, so
                                // the joint rail can still get its levels.
                                if (createdObjsPerp.Count == 0)
                                {
                                    var myPostObj = new CreatePostAtStraightBeam(spData.GetSupportBeam.GetObjectId(), 0.0d);
                                    var warningMessage = "";
                                    if (myPostObj.FoundData(ref warningMessage))
                                    {
                                        var m_HRProfile = ProfilesManager.GetProfileType(new ProfileName(mainHR_Data["HandRailProfile"].ToString()));
                                        var m_MRProfile = ProfilesManager.GetProfileType(new ProfileName(mainHR_Data["MidRailProfile"].ToString()));
                                        myPostObj.BallDiameter = Conversions.ToDouble(mainHR_Data["BallDiameter"]);
                                        myPostObj.RailDiameters(m_HRProfile.GetDSTVValues().H1, m_MRProfile.GetDSTVValues().H1);
                                        var postData = myPostObj.PostData(dataRow1, Conversions.ToString(mainHR_Data["PostProfile"]), postSettings, myRow, boltData);
                                        if (!(boltConnectionFound))
                                        {
                                            postscollection.Add(postData);
                                            boltConnectionFound = true;
                                        }
                                    }
                                    else
                                    {
                                        DebugUtilities.PrintMessage(AstCrtlDb.Instance.readGUI_PRP(190050), true);  // Error creating post
                                        DebugUtilities.PrintMessage(warningMessage, true);
                                    }
                                }

                                // Per-side entries are added even when empty, which keeps index 0
                                // for segment j and index 1 for segment j + 1.
                                postCollectionPerp.Add(createdObjsPerp);
                                railAngleTypes.Add(spData.PostsPerpendicular);
                                blockcount += 1;
                            }

                            // Create Joint Rails

                            railJoinStartPoint = null;
                            railJoinEndPoint = null;
                            railJoinBeam = null;
                            var railJoinObjs = new List<FilerObject>();
                            // These two segments are passed to the joint overload of GetRailPoints
                            // and also orient the joint brackets.
                            var segMidData = new List<HandRail_linear_SegmentData>() { m_objLineSegs[j], m_objLineSegs[j + 1] };
                            if (postscollection.Count > 0)                                                               // Create Rails
                            {
                                // Rail levels follow the first side's height list, and the joint
                                // overload uses fixed offsets of 300 at both ends.
                                for (int jkj = 0, loopTo14 = ((List<double>)postscollection[0]).Count - 1; jkj <= loopTo14; jkj++)    // Each Height Level in YZ Plane
                                {
                                    string postMidHandRail = "";
                                    bool isTopRail = false;
                                    PolyBeamByCorners railJoint = null;
                                    if (jkj == ((List<double>)postscollection[0]).Count - 1)
                                    {
                                        railJoint = new PolyBeamByCorners(Conversions.ToString(mainHR_Data["HandRailProfile"]));
                                        postMidHandRail = "HR_HandRail";
                                        isTopRail = true;
                                    }
                                    else
                                    {
                                        railJoint = new PolyBeamByCorners(Conversions.ToString(mainHR_Data["MidRailProfile"]));
                                        postMidHandRail = "HR_MidRail";
                                    }
                                    // Joint rails receive the handrail type's material.
                                    railJoint.Material = selectedPostProfile;
                                    int railCounter;
                                    switch (m_iRailConType)
                                    {
                                        case 0:
                                        case 1:
                                            {
                                                var points = GetRailPoints(jkj, postscollection, F_int, S_int, 300, 300, segMidData, m_dRailInsertLength);
                                                railJoinStartPoint = points.First();
                                                railJoinEndPoint = points.Last();
                                                railJoint.AddPoints = points;
                                                railJoint.BendRadius = m_dStandardBendRadius;
                                                railJoint.CornerShortening = false;
                                                railJoint.OffSet = 0.0d;
                                                railJoint.InitialiseGeometry();
                                                railCounter = isTopRail ? topCounter : midCounter;
                                                bool railMade = railJoint.Create(ref CreatedEntityCollection, ref railJoinBeam, postMidHandRail, ref railCounter);
                                                if (isTopRail) topCounter = railCounter; else midCounter = railCounter;
                                                if (!railMade)
                                                    continue;
                                                railJoinObjs.Add(railJoinBeam);
                                                continue;
                                            }

                                        case 2:
                                            {
                                                var railPoints = GetRailPoints(jkj, postscollection, F_int, S_int, 300, 300, segMidData, m_dRailInsertLength);
                                                railJoinStartPoint = railPoints.First();
                                                railJoinEndPoint = railPoints.Last();
                                                railJoint.AddPoints = railPoints;
                                                railJoint.BendRadius = m_dStandardBendRadius;
                                                railJoint.CornerShortening = true;
                                                var segdat = m_objLineSegs.Select((lineSeg) => new CornerShorteningValues(lineSeg.BendLengthPrevious, lineSeg.BendLengthNext)).ToList();
                                                railJoint.AddCornerShortenings = segdat;
                                                railJoint.OffSet = 0.0d;
                                                railJoint.InitialiseGeometry();
                                                var tempRails = new List<FilerObject>();
                                                railCounter = isTopRail ? topCounter : midCounter;
                                                if (railJoint.Create(ref CreatedEntityCollection, ref tempRails, angleBendlength[isTopRail ? 0 : 1], railBendlength[isTopRail ? 0 : 1], horizBendlength[0], m_iWeld, m_dWeldSize, ref weldCounter, postMidHandRail, ref railCounter, ref fittingCounter))
                                                    railJoinObjs.AddRange(tempRails);
                                                if (isTopRail) topCounter = railCounter; else midCounter = railCounter;
                                                break;
                                            }

                                        default:
                                            continue;
                                    }
                                }
                            }
                            else
                            {
                                // Error found end of Creation of Hand-rail rails and bolted fixings
                                DebugUtilities.PrintMessage(AstCrtlDb.Instance.readGUI_PRP(190049), true);
                            }

                            // Create Curve Brackets for RailSegments
                            if (m_iRailConType != 1 && F_int == 1)
                            {
                                // Joint brackets follow the panel rules: the start bracket is
                                // oriented by segment j, the end bracket by segment j + 1, and
                                // both are welded to the first joint rail.
                                var spDataStart = segMidData.First();
                                int nameOffsetIndexBasedOnStart = -1;
                                if (spDataStart.PostsPerpendicular == 0)
                                    nameOffsetIndexBasedOnStart = spDataStart.PlaneAtStart.IsParallel(G.Plane.kXYPlane, new G.Tol(0.0001d, 0.0001d)) ? 0 : 1;
                                else
                                {
                                    nameOffsetIndexBasedOnStart = 0;
                                }

                                string curveBracketName = horizBendlength[nameOffsetIndexBasedOnStart];
                                double curveAngle = 0.0d;
                                if (nameOffsetIndexBasedOnStart == 1)       // Extra For Naming Purposes. Angled Curve Index Naming and Angle Bend Radius
                                {
                                    string tempType = "";
                                    curveAngle = spDataStart.VectorSegLength.GetAngleTo(G.Plane.kXYPlane);
                                    // Btm when segment j rises from its start to its end.
                                    tempType = spDataStart.StartPoint_Seg.z < spDataStart.EndPoint_Seg.z ? "Btm" : "Top";
                                    curveBracketName = curveBracketName.Replace("#TYPE", tempType);
                                    curveBracketName = curveBracketName.Replace("#ANGLE", Math.Round(GeometryFunctions.ToDegrees(curveAngle), 1).ToString());
                                }

                                M.SpecialPart conBracket = null;
                                switch (nameOffsetIndexBasedOnStart)
                                {
                                    case 0: // Straight 90 Degree Bracket
                                        {
                                            conBracket = NorvolioSTDComponents.CreateCBAtPoint(railJoinStartPoint, Conversions.ToString(mainHR_Data["HandRailProfile"]), GeometryFunctions.GetVectorInverse(spDataStart.VectorSegLength, false), null, new G.Vector3d(300.0d, 0.0d, 0.0d), new G.Vector3d(0.0d, 457.0d, 0.0d), m_dStandardBendRadius, Norvolio_Enums.mwBendType.mwBendClosure, curveBracketName, selectedPostProfile);
                                            break;
                                        }

                                    case 1: // Angled Bracket
                                        {
                                            conBracket = NorvolioSTDComponents.CreateACBAtPoint(railJoinStartPoint, Conversions.ToString(mainHR_Data["HandRailProfile"]), GeometryFunctions.GetVectorInverse(spDataStart.VectorSegLength, false), null, curveAngle, new G.Vector3d(0.0d, 457.0d, 0.0d), m_dStandardBendRadius, Norvolio_Enums.mwBendType.mwBendClosure, curveBracketName, selectedPostProfile);
                                            break;
                                        }
                                }

                                if (FinaliseObjects.FinalizeObjectAsCreatedObjectInformation(ref conBracket, ref CreatedEntityCollection, "HR_Fitting", ref fittingCounter))
                                    Common.CreateWeldAt(ref CreatedEntityCollection, m_iWeld, m_dWeldSize, railJoinObjs[0], conBracket, railJoinStartPoint, G.Vector3d.kXAxis, G.Vector3d.kYAxis, ref weldCounter);


                            }

                            // The end bracket uses the second segment's plane, slope and
                            // direction.
                            if (m_iRailConType != 1 && S_int == 1)
                            {
                                var spDataEnd = segMidData.Last();
                                int nameOffsetIndexBasedOnEnd = -1;
                                if (spDataEnd.PostsPerpendicular == 0)
                                    nameOffsetIndexBasedOnEnd = spDataEnd.PlaneAtStart.IsParallel(G.Plane.kXYPlane, new G.Tol(0.0001d, 0.0001d)) ? 0 : 1;
                                else
                                {
                                    nameOffsetIndexBasedOnEnd = 0;
                                }

                                string curveBracketName = horizBendlength[nameOffsetIndexBasedOnEnd];
                                double curveAngle = 0.0d;
                                if (nameOffsetIndexBasedOnEnd == 1)       // Extra For Naming Purposes. Angled Curve Index Naming and Angle Bend Radius
                                {
                                    string tempType = "";
                                    curveAngle = spDataEnd.VectorSegLength.GetAngleTo(G.Plane.kXYPlane);
                                    tempType = spDataEnd.EndPoint_Seg.z < spDataEnd.StartPoint_Seg.z ? "Btm" : "Top";
                                    curveBracketName = curveBracketName.Replace("#TYPE", tempType);
                                    curveBracketName = curveBracketName.Replace("#ANGLE", Math.Round(GeometryFunctions.ToDegrees(curveAngle), 1).ToString());
                                }

                                M.SpecialPart conBracket = null;
                                switch (nameOffsetIndexBasedOnEnd)
                                {
                                    case 0: // Straight 90 Degree Bracket
                                        {
                                            conBracket = NorvolioSTDComponents.CreateCBAtPoint(railJoinEndPoint, Conversions.ToString(mainHR_Data["HandRailProfile"]), spDataEnd.VectorSegLength, null, new G.Vector3d(300.0d, 0.0d, 0.0d), new G.Vector3d(0.0d, 457.0d, 0.0d), m_dStandardBendRadius, Norvolio_Enums.mwBendType.mwBendClosure, curveBracketName, selectedPostProfile);
                                            break;
                                        }

                                    case 1: // Angled Bracket
                                        {
                                            conBracket = NorvolioSTDComponents.CreateACBAtPoint(railJoinEndPoint, Conversions.ToString(mainHR_Data["HandRailProfile"]), spDataEnd.VectorSegLength, null, curveAngle, new G.Vector3d(0.0d, 457.0d, 0.0d), m_dStandardBendRadius, Norvolio_Enums.mwBendType.mwBendClosure, curveBracketName, selectedPostProfile);
                                            break;
                                        }
                                }

                                if (FinaliseObjects.FinalizeObjectAsCreatedObjectInformation(ref conBracket, ref CreatedEntityCollection, "HR_Fitting", ref fittingCounter))
                                    Common.CreateWeldAt(ref CreatedEntityCollection, m_iWeld, m_dWeldSize, railJoinObjs[0], conBracket, railJoinEndPoint, G.Vector3d.kXAxis, G.Vector3d.kYAxis, ref weldCounter);


                            }

                            // Weld posts to the joint rails
                            int createdObjscount = postCollectionPerp.Count - 1;
                            // Applies the same level-by-level welding as for panel posts, using
                            // side nc's posts, its height list from postscollection and its
                            // perpendicular flag. The side index nc must exist in postscollection.
                            for (int nc = 0, loopTo15 = createdObjscount; nc <= loopTo15; nc++)
                            {
                                var kickPlatebeamCollection = (List<FilerObject>)postCollectionPerp[nc];
                                var kickpDistances = (List<double>)postscollection[nc];
                                G.Vector3d vecPerp0 = null;
                                if (railAngleTypes[nc] == 1)
                                    vecPerp0 = GeometryFunctions.GetVectorInverse(segMidData[nc].VectorPerp, false).Normalize();
                                else
                                    vecPerp0 = G.Vector3d.kZAxis;
                                for (int io = 0, loopTo16 = kickPlatebeamCollection.Count - 1; io <= loopTo16; io++)
                                {
                                    var kickPlatebeam = (M.SpecialPart)kickPlatebeamCollection[io];
                                    double cumulativeDepth = 0.0d;
                                    for (int i = 0, loopTo17 = kickpDistances.Count - 1; i <= loopTo17; i++)
                                    {
                                        cumulativeDepth += kickpDistances[i];
                                        if (i == kickpDistances.Count - 1)
                                        {
                                            Common.CreateWeldAt(ref CreatedEntityCollection, m_iWeld, m_dWeldSize, railJoinObjs[(int)Math.Round(railJoinObjs.Count / 2.0d)], kickPlatebeam, GeometryFunctions.GetPointInDirection(GeometryFunctions.GetMatrixOrigin(kickPlatebeam.CS), vecPerp0, cumulativeDepth), G.Vector3d.kXAxis, G.Vector3d.kYAxis, ref weldCounter);
                                        }
                                        else
                                        {
                                            Common.CreateWeldAt(ref CreatedEntityCollection, m_iWeld, m_dWeldSize, railJoinObjs.First(), kickPlatebeam, GeometryFunctions.GetPointInDirection(GeometryFunctions.GetMatrixOrigin(kickPlatebeam.CS), vecPerp0, cumulativeDepth), G.Vector3d.kXAxis, G.Vector3d.kYAxis, ref weldCounter);
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the build and is only printed; objects created so far stay in
                // the collection.
                DebugUtilities.PrintMessage(ex.Message, true);
            }

            // Registers every object gathered so far with the joint.
            dataJoint.SetCreatedObjects(CreatedEntityCollection, true);
        }

        /// <summary>
        /// Returns the qualified table name. loadDefaultValues reads its default row from the same
        /// table, named without the AstorRules prefix.
        /// </summary>
        public string GetTableName()
        {
            return "AstorRules.RULE_Norvolio_Handrail_P";
        }
        /// <summary>
        /// Must hold the joint's id before Query, Load or CreateObjects run, since each of them
        /// opens the joint with it.
        /// </summary>
        public DB.ObjectId JointId
        {
            get
            {
                return mJointID;
            }

            set
            {
                mJointID = value;
            }
        }

        /// <summary>
        /// Loads defaults from the first row of RULE_Norvolio_Handrail_P whose Comment is Default
        /// or DEFAULT. Without the table or such a row, it falls back to fixed values and the
        /// default bolt settings from AstorSettings. It does not assign m_iKPBoltFix.
        /// </summary>
        private void loadDefaultValues()
        {
            bool foundDefaults = false;
            if (AstorRules.Instance.TableExist("RULE_Norvolio_Handrail_P"))
            {
                // When several rows are marked as default, only the first one is used.
                var drs = AstorRules.Instance.ReadTable("RULE_Norvolio_Handrail_P").Select("Comment = 'Default' OR Comment = 'DEFAULT'");
                if (drs.Length > 0)
                {
                    var defRow = drs[0];
                    m_iHandrailType = Conversions.ToInteger(defRow["HandRailType"]);
                    m_iRailConType = Conversions.ToInteger(defRow["RailConType"]);
                    m_dRailInsertLength = Conversions.ToDouble(defRow["RailInsertLength"]);
                    m_dStandardBendRadius = Conversions.ToDouble(defRow["BendRadius"]);
                    m_iWeld = Conversions.ToInteger(defRow["Weld"]);
                    m_dWeldSize = Conversions.ToDouble(defRow["WeldSize"]);
                    m_dCornerTol = Conversions.ToDouble(defRow["CornerTol"]);
                    m_dBoltDiam = Conversions.ToDouble(defRow["BoltDiameter"]);
                    m_dBoltHoleTol = Conversions.ToDouble(defRow["BoltTol"]);
                    m_sBoltType = Conversions.ToString(defRow["BoltType"]);
                    m_sBoltSet = Conversions.ToString(defRow["BoltSetName"]);
                    m_sBoltGrade = Conversions.ToString(defRow["BoltGrade"]);
                    m_dBoltDiamKP = Conversions.ToDouble(defRow["BoltDiameterKP"]);
                    m_dBoltHoleTolKP = Conversions.ToDouble(defRow["BoltTolKP"]);
                    m_sBoltTypeKP = Conversions.ToString(defRow["BoltTypeKP"]);
                    m_sBoltSetKP = Conversions.ToString(defRow["BoltSetNameKP"]);
                    m_sBoltGradeKP = Conversions.ToString(defRow["BoltGradeKP"]);
                    foundDefaults = true;
                    DebugUtilities.PrintMessage(AstCrtlDb.Instance.readGUI_PRP(190047), true); // " Database defaults selected");
                }
            }

            // The fallback values are handrail type 0, rail mode 0, bend radius 140, insert length
            // 100, weld type 3 of size 3, and corner tolerance 300. Both bolt sets copy the same
            // values from AstorSettings.
            if (foundDefaults == false)
            {
                m_iHandrailType = 0;
                m_iRailConType = 0;
                m_dStandardBendRadius = 140.0d;
                m_dRailInsertLength = 100.0d;
                m_iWeld = 3;
                m_dWeldSize = 3.0d;
                m_dBoltDiam = AstorSettings.Instance.GetDefaultDouble("C401_Diameter");
                m_dBoltHoleTol = AstorSettings.Instance.GetDefaultDouble("C401_HoleTolerance");
                m_dCornerTol = 300.0d;
                m_sBoltType = AstorSettings.Instance.GetDefaultString("C401_Norm");
                m_sBoltSet = AstorSettings.Instance.GetDefaultString("C401_Garnitur");
                m_sBoltGrade = AstorSettings.Instance.GetDefaultString("C401_Material");
                m_dBoltDiamKP = AstorSettings.Instance.GetDefaultDouble("C401_Diameter");
                m_dBoltHoleTolKP = AstorSettings.Instance.GetDefaultDouble("C401_HoleTolerance");
                m_sBoltTypeKP = AstorSettings.Instance.GetDefaultString("C401_Norm");
                m_sBoltSetKP = AstorSettings.Instance.GetDefaultString("C401_Garnitur");
                m_sBoltGradeKP = AstorSettings.Instance.GetDefaultString("C401_Material");
                DebugUtilities.PrintMessage(AstCrtlDb.Instance.readGUI_PRP(190048), true); // "Defaults Initiated");
            }
        }


        // General Function Below


        /// <summary>
        /// Returns a collection of points from the two lists supplied. The level counter restricts
        /// the values to one at a time. Specifies the point on the YZ plane for creating bulges etc properly.
        /// </summary>
        /// <param name="Level">Zero Counter for Data used in iterations</param>
        /// <param name="SegHeights">Cumulative Heights of Posts. Can be a relative datum.</param>
        /// <param name="StartConType">Start Connection Type Intergers.</param>
        /// <param name="EndConType">End connection Type Integers.</param>
        /// <param name="OffsetStart">Offset of the rail start from the start post.</param>
        /// <param name="OffsetEnd">Offset of the rail end from the end post.</param>
        /// <param name="Seg_Start">Starting Point of the Railing Length Segment.</param>
        /// <param name="Seg_End">End point of the Railing Length Segment.</param>
        /// <param name="SegDirection">Length Maker of Segment.</param>
        /// <param name="RailInsertLen">Distance from post End to Rail end</param>
        /// <param name="SegPostVec">Vector in the direction of posts from the Segment Rail-Length Curve.</param>
        private List<G.Point3d> GetRailPoints(int Level, ArrayList SegHeights, int StartConType, int EndConType, double OffsetStart, double OffsetEnd, G.Point3d Seg_Start, G.Point3d Seg_End, G.Vector3d SegDirection, double RailInsertLen, G.Vector3d SegPostVec)
        {
            // Builds the rail points for one level of a panel. Both ends are lifted along
            // SegPostVec by the level height, the start is moved forward by dofSt and the end back
            // by dofEd, and the list is returned ordered from start to end.
            var CollOut = new List<G.Point3d>();
            double dofSt = 0.0d;     // Depth of Connection End to start of rail
            double dofEd = 0.0d;     // Depth of Connection End to end of rail
            // Despite its name, lowestLevel is true for the last level index, which is the level
            // CreateObjects builds with the handrail profile.
            bool lowestLevel = Level == ((List<double>)SegHeights[0]).Count - 1;
            // Modes 0, 1 and 2 share one table. Connection types 0 and 1 use the offset and type 2
            // uses 0; on levels other than the last, type 1 also subtracts RailInsertLen. An
            // offset of 81.2 with an insert of 100 gives 81.2 on the last level and -18.8 on the
            // others. Other modes leave both values at 0.
            switch (m_iRailConType)
            {
                case 0: // Sidekick
                case 2:
                    {
                        if (lowestLevel) // Lowest Point on Rail
                        {
                            switch (StartConType)
                            {
                                case 0:
                                    {
                                        dofSt = OffsetStart;
                                        break;
                                    }

                                case 1:
                                    {
                                        dofSt = OffsetStart;
                                        break;
                                    }

                                case 2:
                                    {
                                        dofSt = 0.0d;
                                        break;
                                    }
                            }

                            switch (EndConType)
                            {
                                case 0:
                                    {
                                        dofEd = OffsetEnd;
                                        break;
                                    }

                                case 1:
                                    {
                                        dofEd = OffsetEnd;
                                        break;
                                    }

                                case 2:
                                    {
                                        dofEd = 0.0d;
                                        break;
                                    }
                            }
                        }
                        else   // All other levels
                        {
                            switch (StartConType)
                            {
                                case 0:
                                    {
                                        dofSt = OffsetStart;
                                        break;
                                    }

                                case 1:
                                    {
                                        dofSt = OffsetStart - RailInsertLen;
                                        break;
                                    }

                                case 2:
                                    {
                                        dofSt = 0.0d;
                                        break;
                                    }
                            }

                            switch (EndConType)
                            {
                                case 0:
                                    {
                                        dofEd = OffsetEnd;
                                        break;
                                    }

                                case 1:
                                    {
                                        dofEd = OffsetEnd - RailInsertLen;
                                        break;
                                    }

                                case 2:
                                    {
                                        dofEd = 0.0d;
                                        break;
                                    }
                            }
                        }

                        break;
                    }

                case 1: // Through
                    {
                        if (lowestLevel)
                        {
                            switch (StartConType)
                            {
                                case 0:
                                    {
                                        dofSt = OffsetStart;
                                        break;
                                    }

                                case 1:
                                    {
                                        dofSt = OffsetStart;
                                        break;
                                    }

                                case 2:
                                    {
                                        dofSt = 0.0d;
                                        break;
                                    }
                            }

                            switch (EndConType)
                            {
                                case 0:
                                    {
                                        dofEd = OffsetEnd;
                                        break;
                                    }

                                case 1:
                                    {
                                        dofEd = OffsetEnd;
                                        break;
                                    }

                                case 2:
                                    {
                                        dofEd = 0.0d;
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            switch (StartConType)
                            {
                                case 0:
                                    {
                                        dofSt = OffsetStart;
                                        break;
                                    }

                                case 1:
                                    {
                                        dofSt = OffsetStart - RailInsertLen;
                                        break;
                                    }

                                case 2:
                                    {
                                        dofSt = 0.0d;
                                        break;
                                    }
                            }

                            switch (EndConType)
                            {
                                case 0:
                                    {
                                        dofEd = OffsetEnd;
                                        break;
                                    }

                                case 1:
                                    {
                                        dofEd = OffsetEnd - RailInsertLen;
                                        break;
                                    }

                                case 2:
                                    {
                                        dofEd = 0.0d;
                                        break;
                                    }
                            }
                        }

                        break;
                    }
            }

            // Both ends are raised by the value GetSumAtLevel gives for the first height list at
            // this level.
            var HeightStartPt = GeometryFunctions.GetPointInDirection(Seg_End, SegPostVec, Common.GetSumAtLevel((List<double>)SegHeights[0], Level));
            var endPt = GeometryFunctions.GetPointInDirection(HeightStartPt, GeometryFunctions.GetVectorInverse(SegDirection, false), dofEd);
            var startPt = GeometryFunctions.GetPointInDirection(Seg_Start, SegPostVec, Common.GetSumAtLevel((List<double>)SegHeights[0], Level));
            var fromStartPt = GeometryFunctions.GetPointInDirection(startPt, SegDirection, dofSt);
            List<G.Point3d> afterBendPoints = null;
            List<G.Point3d> frontBendPoints = null;
            // Through rails on the last level replace a type 1 end with bend points from
            // GetCBPointsFromEnd, sized by the height difference between this level and the one
            // before it.
            if (m_iRailConType == 1 && lowestLevel) // Through rail creation for curve
            {
                if (EndConType == 1)
                {
                    afterBendPoints = NorvolioSTDComponents.GetCBPointsFromEnd(endPt, SegDirection, Common.GetSumAtLevel((List<double>)SegHeights[0], Level) - Common.GetSumAtLevel((List<double>)SegHeights[0], Level - 1), true);
                    CollOut.AddRange(afterBendPoints);
                }
                else
                {
                    CollOut.Add(endPt);
                }
            }
            else
                CollOut.Add(endPt);
            // Points are gathered end first. The front bend points are reversed before they are
            // added because the whole list is reversed at the end.
            if (m_iRailConType == 1 && lowestLevel) // Through rail creation for curve
            {
                if (StartConType == 1)
                {
                    frontBendPoints = NorvolioSTDComponents.GetCBPointsFromEnd(fromStartPt, GeometryFunctions.GetVectorInverse(SegDirection, false), Common.GetSumAtLevel((List<double>)SegHeights[0], Level) - Common.GetSumAtLevel((List<double>)SegHeights[0], Level - 1), true);
                    frontBendPoints.Reverse();
                    CollOut.AddRange(frontBendPoints);
                }
                else
                {
                    CollOut.Add(fromStartPt);
                }
            }
            else
                CollOut.Add(fromStartPt);
            // The reversal puts the points in start-to-end order, so [end, start] becomes [start,
            // end].
            CollOut.Reverse();
            return CollOut;
        }


        /// <summary>
        /// Returns a collection of railpoints with post offsets applied from the two lists supplied. The level counter restricts
        /// the values to one at a time. Specifies the point on the YZ plane for creating bulges etc properly.
        /// </summary>
        /// <param name="Level">Zero Counter for Data used in iterations</param>
        /// <param name="SegHeights">Cumulative Heights of Posts. Can be a relative datum.</param>
        /// <param name="StartCon">Start Connection Type Intergers.</param>
        /// <param name="EndCon">End connection Type Integers.</param>
        /// <param name="Startoff">Offset of the rail start from the start post.</param>
        /// <param name="Endoff">Offset of the rail end from the end post.</param>
        /// <param name="Segs">Collection of Segment Data.</param>
        /// <param name="RailInsertLen">Distance from post End to Rail end</param>
        private List<G.Point3d> GetRailPoints(int Level, ArrayList SegHeights, int StartCon, int EndCon, int Startoff, int Endoff, List<HandRail_linear_SegmentData> Segs, double RailInsertLen)
        {
            // Builds the rail points for one level of a corner joint between Segs.First() and
            // Segs.Last(). The rail starts near the first segment's panel end corner, ends near
            // the last segment's panel start corner, and passes through a corner point in between.
            var CollOut = new List<G.Point3d>();
            double dofSt = 0.0d;     // Depth of Connection End to start of rail
            double dofEd = 0.0d;     // Depth of Connection End to end of rail
            bool lowestLevel = Level == ((List<double>)SegHeights[0]).Count - 1;
            // Uses the same offset table as the panel overload; CreateObjects passes 300 for both
            // offsets.
            switch (m_iRailConType)
            {
                case 0:     // Sidekick
                case 2:
                    {
                        if (lowestLevel) // Lowest Point on Rail
                        {
                            switch (StartCon)
                            {
                                case 0:
                                    {
                                        dofSt = Startoff;
                                        break;
                                    }

                                case 1:
                                    {
                                        dofSt = Startoff;
                                        break;
                                    }

                                case 2:
                                    {
                                        dofSt = 0.0d;
                                        break;
                                    }
                            }

                            switch (EndCon)
                            {
                                case 0:
                                    {
                                        dofEd = Endoff;
                                        break;
                                    }

                                case 1:
                                    {
                                        dofEd = Endoff;
                                        break;
                                    }

                                case 2:
                                    {
                                        dofEd = 0.0d;
                                        break;
                                    }
                            }
                        }
                        else   // All other levels
                        {
                            switch (StartCon)
                            {
                                case 0:
                                    {
                                        dofSt = Startoff;
                                        break;
                                    }

                                case 1:
                                    {
                                        dofSt = Startoff - RailInsertLen;
                                        break;
                                    }

                                case 2:
                                    {
                                        dofSt = 0.0d;
                                        break;
                                    }
                            }

                            switch (EndCon)
                            {
                                case 0:
                                    {
                                        dofEd = Endoff;
                                        break;
                                    }

                                case 1:
                                    {
                                        dofEd = Endoff - RailInsertLen;
                                        break;
                                    }

                                case 2:
                                    {
                                        dofEd = 0.0d;
                                        break;
                                    }
                            }
                        }

                        break;
                    }

                case 1: // Rail Piece Rail
                    {
                        if (lowestLevel)
                        {
                            switch (StartCon)
                            {
                                case 0:
                                    {
                                        dofSt = Startoff;
                                        break;
                                    }

                                case 1:
                                    {
                                        dofSt = Startoff;
                                        break;
                                    }

                                case 2:
                                    {
                                        dofSt = 0.0d;
                                        break;
                                    }
                            }

                            switch (EndCon)
                            {
                                case 0:
                                    {
                                        dofEd = Endoff;
                                        break;
                                    }

                                case 1:
                                    {
                                        dofEd = Endoff;
                                        break;
                                    }

                                case 2:
                                    {
                                        dofEd = 0.0d;
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            switch (StartCon)
                            {
                                case 0:
                                    {
                                        dofSt = Startoff;
                                        break;
                                    }

                                case 1:
                                    {
                                        dofSt = Startoff - RailInsertLen;
                                        break;
                                    }

                                case 2:
                                    {
                                        dofSt = 0.0d;
                                        break;
                                    }
                            }

                            switch (EndCon)
                            {
                                case 0:
                                    {
                                        dofEd = Endoff;
                                        break;
                                    }

                                case 1:
                                    {
                                        dofEd = Endoff - RailInsertLen;
                                        break;
                                    }

                                case 2:
                                    {
                                        dofEd = 0.0d;
                                        break;
                                    }
                            }
                        }

                        break;
                    }
            }

            // Three reference points: the first segment's panel end corner, the first segment's
            // end point shared with the next segment, and the last segment's panel start corner.
            var endPoints = new List<G.Point3d>();
            endPoints.Add(Segs.First().get_PostCnrPoints(Norvolio_Enums.mwCnrPostLocation.mw_PanelEnd).First());
            endPoints.Add(Segs.First().EndPoint_Seg);
            endPoints.Add(Segs.Last().get_PostCnrPoints(Norvolio_Enums.mwCnrPostLocation.mw_PanelStart).First());
            G.Vector3d vecPerpOut = null;
            // Each end is lifted along its own segment's direction: the inverted VectorPerp for
            // perpendicular posts, Z otherwise.
            if (Segs.Last().PostsPerpendicular == 1)
                vecPerpOut = GeometryFunctions.GetVectorInverse(Segs.Last().VectorPerp, false).Normalize();
            else
                vecPerpOut = G.Vector3d.kZAxis;
            G.Vector3d vecPerpIn = null;
            if (Segs.First().PostsPerpendicular == 1)
                vecPerpIn = GeometryFunctions.GetVectorInverse(Segs.First().VectorPerp, false).Normalize();
            else
                vecPerpIn = G.Vector3d.kZAxis;
            // The end point uses the last height list and moves back along the last segment by
            // dofEd. The start uses the first height list and moves forward along the first
            // segment by dofSt.
            var endPtOut = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(endPoints.Last(), vecPerpOut, Common.GetSumAtLevel((List<double>)SegHeights[SegHeights.Count - 1], Level)), GeometryFunctions.GetVectorInverse(Segs.Last().VectorSegLength, false), dofEd);
            var endPtIn = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(endPoints.First(), vecPerpIn, Common.GetSumAtLevel((List<double>)SegHeights[0], Level)), Segs.First().VectorSegLength, dofSt);
            List<G.Point3d> afterBendPoints = null;
            List<G.Point3d> frontBendPoints = null;

            if (m_iRailConType == 1 && lowestLevel) // Through rail creation for curve
            {
                if (EndCon == 1)
                {
                    afterBendPoints = NorvolioSTDComponents.GetCBPointsFromEnd(endPtOut, Segs.Last().VectorSegLength, Common.GetSumAtLevel((List<double>)SegHeights[Segs.Count - 1], Level) - Common.GetSumAtLevel((List<double>)SegHeights[Segs.Count - 1], Level - 1), true);
                    CollOut.AddRange(afterBendPoints);
                }
                else
                {
                    CollOut.Add(endPtOut);
                }
            }
            else
                CollOut.Add(endPtOut);

            // Post Offsets
            for (int postsDone = Segs.Count - 1, loopTo = 1; postsDone >= loopTo; postsDone += -1)
            {
                // Adds one corner point for each later segment; with the two segments
                // CreateObjects passes, only index 1 runs.
                var tempSegObj = Segs[postsDone];
                G.Point3d resultPt = null;
                G.Vector3d vecPerp = null;
                if (tempSegObj.PostsPerpendicular == 1)
                    vecPerp = GeometryFunctions.GetVectorInverse(tempSegObj.VectorPerp, false).Normalize();
                else
                    vecPerp = G.Vector3d.kZAxis;
                // When the two segments' VectorPerp directions differ, the corner is where the
                // line between the lifted neighbouring reference points meets a plane through the
                // lifted middle point. That plane is tried first with normal VectorPerp, then with
                // the previous segment's side vector. When the directions are parallel, the corner
                // is simply the middle point lifted by this segment's height.
                if (!(tempSegObj.VectorPerp.IsParallelTo(tempSegObj.PreviousSegData.VectorPerp))) // Only for non parallel post angles
                {
                    var start = new G.Point3d(GeometryFunctions.GetPointInDirection(endPoints[postsDone], vecPerp, Common.GetSumAtLevel((List<double>)SegHeights[postsDone], Level)));
                    var end = new G.Point3d(GeometryFunctions.GetPointInDirection(endPoints[postsDone - 1], vecPerp, Common.GetSumAtLevel((List<double>)SegHeights[postsDone], Level)));
                    new G.Plane(GeometryFunctions.GetPointInDirection(endPoints[1], vecPerp, Common.GetSumAtLevel((List<double>)SegHeights[postsDone - 1], Level)), tempSegObj.VectorPerp).IntersectWith(new G.Line3d(start, end), out resultPt, new G.Tol(0.001d, 0.001d));
                    if (resultPt is null)
                    {
                        new G.Plane(GeometryFunctions.GetPointInDirection(endPoints[1], vecPerp, Common.GetSumAtLevel((List<double>)SegHeights[postsDone - 1], Level)), tempSegObj.PreviousSegData.VectorSegSide).IntersectWith(new G.Line3d(start, end), out resultPt, new G.Tol(0.001d, 0.001d));
                    }
                }
                else
                {
                    resultPt = GeometryFunctions.GetPointInDirection(endPoints[1], vecPerp, Common.GetSumAtLevel((List<double>)SegHeights[postsDone], Level));
                }

                // A corner with no intersection is left out, so the rail then runs straight from
                // its start to its end.
                if (!(resultPt is null)) // Adding to point collection
                {
                    CollOut.Add(resultPt);
                }
            }
            if (m_iRailConType == 1 && lowestLevel) // Through rail creation for curve
            {
                if (StartCon == 1)
                {
                    frontBendPoints = NorvolioSTDComponents.GetCBPointsFromEnd(endPtIn, GeometryFunctions.GetVectorInverse(Segs.First().VectorSegLength, false), Common.GetSumAtLevel((List<double>)SegHeights[0], Level) - Common.GetSumAtLevel((List<double>)SegHeights[0], Level - 1), true);
                    frontBendPoints.Reverse();
                    CollOut.AddRange(frontBendPoints);
                }
                else
                {
                    CollOut.Add(endPtIn);
                }
            }
            else
                CollOut.Add(endPtIn);
            // The points were gathered from end to start, so the reversal returns start, corner,
            // end.
            CollOut.Reverse();
            return CollOut;
        }



        /// <summary>
        /// Get the Data from DB table for Hand-rail type
        /// </summary>
        /// <param name="HandrailKey">Hand-rail Type Key in the Database</param>
        private DataRow GetHandRailType(int HandrailKey)
        {
            // Returns the first row whose Key equals HandrailKey, or null when the table is
            // missing, cannot be read, or has no such key.
            DataRow output = null;
            DataTable drs = null;
            if (AstorRules.Instance.TableExist("RULE_Norvolio_HandrailType"))
            {
                drs = AstorRules.Instance.ReadTable("RULE_Norvolio_HandrailType");
                if (!(drs is null))
                {
                    // The filter string is built from the integer key, for example "Key = 2".
                    var qResult = drs.Select("Key = " + HandrailKey.ToString());
                    if (qResult.Length > 0)
                        output = qResult[0];
                }
            }

            return output;
        }



        /// <summary>
        /// Create new Segment to be more detailed in collection of Segments. Based on starting a new segment between selected profile
        /// </summary>
        /// <param name="DefaultSeg">Default Seg to base new Segment on.</param>
        /// <param name="SegmentIndex">Array Number in Collection array m_objLineSegs</param>
        private void CreateNewSegment(HandRail_linear_SegmentData DefaultSeg, ref int SegmentIndex)        // Track Input beams and post numbers
        {
            // Copies the template, links the copy to the current last segment through
            // SetPreviousSegData, appends it and advances SegmentIndex. Starting from -1, the
            // first call yields index 0 with the name Handrail Panel 1, and the next yields index
            // 1 with Handrail Panel 2.
            var newSeg = new HandRail_linear_SegmentData(DefaultSeg);
            if (SegmentIndex >= 0)       // Second or more segment made
            {
                var previousSeg = m_objLineSegs[SegmentIndex];
                newSeg.SetPreviousSegData(ref previousSeg);
                // Stores whatever the by-ref call left in previousSeg back at the same index.
                m_objLineSegs[SegmentIndex] = previousSeg;
            }

            m_objLineSegs.Add(newSeg);
            SegmentIndex = SegmentIndex + 1;
            m_objLineSegs[SegmentIndex].PanelName = "Handrail Panel " + (SegmentIndex + 1).ToString();
        }
        /// <summary>
        /// Creates a bolt pattern connecting the supplied objects and adds it to the created objects.
        /// </summary>
        /// <param name="CreatedEntityCollection">Objects Collection for writing to joint for Rebuilding.</param>
        /// <param name="BoltInsertPoint">Center Location to be placed on base beam at attached Edge or center.</param>
        /// <param name="BoltXVector">X Vector to create bolt Plane. Normalise if required</param>
        /// <param name="BoltYVector">Y Vector to create bolt Plane. Normalise if required</param>
        /// <param name="BoltAssembly">Bolt type/BoltAssve</param>
        /// <param name="BoltSet">Bolt Set</param>
        /// <param name="BoltMaterial">Bolt Grade</param>
        /// <param name="Diameter">Bolt Size</param>
        /// <param name="HoleTolerance">Hole Tolerance around holes</param>
        /// <param name="BoltXCount">Bolt Number in horizontal setting to create holes.</param>
        /// <param name="BoltYCount">Bolt Number in vertical setting to create holes.</param>
        /// <param name="BoltXCenter">Distance between each hole in X.</param>
        /// <param name="BoltYCenter">Distance between each hole in Y.</param>
        /// <param name="ConnectionObjects">Objects connected by the bolt pattern.</param>
        /// <param name="KPBoltFixing">Bolt Fixing type from existing DB</param>
        /// <param name="BoltNo">Bolt Number for running number</param>

        private void CreateBoltAt(ref List<BTL.CreatedObjectInformation> CreatedEntityCollection, G.Point3d BoltInsertPoint, G.Vector3d BoltXVector, G.Vector3d BoltYVector, string BoltAssembly, string BoltSet, string BoltMaterial, double Diameter, double HoleTolerance, int BoltXCount, int BoltYCount, double BoltXCenter, double BoltYCenter, List<FilerObject> ConnectionObjects, int KPBoltFixing, ref int BoltNo)
        {
            // Creates a bolt pattern at the given point, writes it to the database and sets its
            // layout and bolt properties. It then connects the pattern to the distinct connection
            // objects, redefines the hole on the first plate among them, and adds the pattern to
            // the created objects under the Bolt label.
            var bolted = new InfinitMidScrewBoltPattern(BoltInsertPoint, BoltXVector, BoltYVector);
            if ((object)bolted != null)
            {
                // The pattern is written to the database before its properties are set and before
                // Connect is called.
                bolted.WriteToDb();
                bolted.Nx = BoltXCount;
                bolted.Ny = BoltYCount;
                bolted.Dy = BoltYCenter;
                bolted.Dx = BoltXCenter;
                // The BoltAssembly argument becomes the Standard, and the BoltSet argument becomes
                // the BoltAssembly.
                bolted.Standard = BoltAssembly;
                bolted.BoltAssembly = BoltSet;
                bolted.Grade = BoltMaterial;
                bolted.ScrewDiameter = Diameter;
                bolted.HoleTolerance = HoleTolerance;
                // The HashSet drops duplicate objects before Connect.
                var connctF = new HashSet<FilerObject>();
                connctF.UnionWith(ConnectionObjects);
                int beamIndex = -1;
                // Finds the first plate among the connection objects; only that object's hole is
                // redefined.
                for (int p = 0, loopTo = ConnectionObjects.Count - 1; p <= loopTo; p++)
                {
                    if (ConnectionObjects[p].IsKindOf(FilerObject.eObjectType.kPlate))
                    {
                        beamIndex = p;
                        break;
                    }
                }

                // KPBoltFixing is cast to the assembly location; post-to-beam bolts pass 0.
                bolted.Connect(connctF.ToArray(), (BTL.AtomicElement.eAssemblyLocation)KPBoltFixing);
                var atmrElement = Enumerable.Empty<DB.ObjectId>();
                bolted.GetConnectedElements(ref atmrElement, 1);
                int BeamOffset = -1;
                if (beamIndex >= 0)
                {
                    // Maps the plate to its index among the pattern's connected elements, which
                    // can differ from its index in ConnectionObjects.
                    for (int elemId = 0, loopTo1 = atmrElement.Count() - 1; elemId <= loopTo1; elemId++)
                    {
                        if (atmrElement.ElementAtOrDefault(elemId).Equals(ConnectionObjects[beamIndex].GetObjectId()))
                        {
                            BeamOffset = elemId;
                            break;
                        }
                    }
                    // The plate's hole becomes a round hole of the bolt diameter with the given
                    // tolerance, marked as changed by the user.
                    var holeDef = bolted.GetHoleDefinition(BeamOffset);
                    holeDef.ChangedByUser = 1;
                    holeDef.ConnElemIndex = 1;
                    holeDef.HoleType = Hol.eHoleType.kRound;
                    holeDef.HoleDiameter = Diameter;
                    holeDef.Direction = Hol.eSlottedHoleOrientation.kVerticalY;
                    holeDef.HoleTolerance = HoleTolerance;
                    bolted.SetHoleDefinition(BeamOffset, holeDef);
                }
                // Finalised under the Bolt label, with the running number passed by ref so
                // numbering continues across calls.
                FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref bolted, ref CreatedEntityCollection, "Bolt", ref BoltNo);
            }
        }

    }
}
