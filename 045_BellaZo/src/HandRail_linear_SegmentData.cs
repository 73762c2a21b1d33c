/*
 * Models one straight run of a handrail between a start and an end point and lays out post
 * positions along it, at a maximum spacing for normal rails or a maximum panel length for
 * panelised ones. Points are snapped onto a working plane taken from the straight support beams
 * added to the segment. Setting the end point rebuilds the direction vectors and the length, then
 * respaces the posts. Segments are chained through a previous-segment link, so a new segment can
 * move its start and the previous segment's end to where they meet, then re-lay the previous
 * posts. HRLocation reads the row that HRPostType loads, and each added beam's planes use the
 * adjustment that HRPostType computes, so HRPostType should be set after the handrail type and
 * before either of those.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Profiles;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace BellaZo
{
    /// <summary>
    /// Holds the geometry, post list, support beams and handrail settings of a single linear
    /// segment, plus a link to the segment before it in the chain.
    /// </summary>
    public class HandRail_linear_SegmentData
    {
        /// <summary>
        /// Set only through PanelName; no constructor assigns it, so it starts as null.
        /// </summary>
        private string m_sPanelName;
        private double m_dPysicalClear;

        /// <summary>
        /// Holds an mwRailType value cast to int; the create, respace and kick-plate point methods
        /// switch on it.
        /// </summary>
        private int m_bPanelised;
        /// <summary>
        /// Connection type codes for each end, stored as plain ints and copied by the copy
        /// constructor.
        /// </summary>
        private int m_dConTypeStart;
        private int m_dConTypeEnd;
        private Vector3d m_vPanelSeg_XVec;   //Owning lines direction vector
        private Vector3d m_vPanelSeg_PerpVec;   //Owning lines Perpendicular vector
        private Vector3d m_vPanelSeg_SideVec;   //Owning lines Side vector
        /// <summary>
        /// Segment ends; both start as null and the end is normally replaced through the
        /// EndPoint_Seg setter so vectors, length and posts stay in step.
        /// </summary>
        private Point3d m_ptStartPoint_Seg;
        private Point3d m_ptEndPoint_Seg;
        /// <summary>
        /// Distances along the segment kept clear of posts at each end; the area that posts are
        /// spread over is the length minus both offsets.
        /// </summary>
        private double m_dStartOffset;
        private double m_dEndOffset;
        private double m_dBendRadius;
        private double m_dMaxSpacing;  //Normal max post spacing
        /// <summary>
        /// Never given a value by a constructor, so it is 0 until ManualGauge is set; half of it is
        /// passed to Common.GetPlanes for each straight beam.
        /// </summary>
        private double m_dManualGauge;
        private double m_dMaxPanelLength;  //Max Panel Length if required
        private double m_AngleToWorld;
        private double m_dDistanceSmallest;
        /// <summary>
        /// Passed by ref to GeometryFunctions.GetPointFarFromPlane when the end point is picked
        /// from a beam's two ends.
        /// </summary>
        private double m_dDistanceLargest;
        private int m_bPostsPerpendicularToBeam;
        /// <summary>
        /// Current length of the rail line; m_dSegmentLengthPrevious latches the first non-zero
        /// value assigned through SegmentLength.
        /// </summary>
        private double m_dSegmentLength;
        private double m_dSegmentLengthPrevious;
        private int m_iHRLocation;
        /// <summary>
        /// Offset handed to Common.GetPlanes for every straight beam; computed in the HRPostType
        /// setter, so it is 0 for any beam added before that.
        /// </summary>
        private double m_SegPostAdjustment;
        /// <summary>
        /// Used as the key into the HandRailType table when HRPostType is set, so it must be
        /// assigned first.
        /// </summary>
        private int m_iHandrailType;
        private int m_iHRPostType;
        private int m_iHRKpType;
        private string m_sHRKpProfile;
        private double m_dKPStartOffset;
        private double m_dKPEndOffset;
        private double m_dKPVertOffset;
        private int m_iKPFlip;
        private int m_iKPWeld;
        /// <summary>
        /// Row of the PostType table chosen by HRPostType; HRLocation and GetPointOnBeamWorkPlane
        /// read it.
        /// </summary>
        private DataRow m_MyPostDataRow;

        private bool m_bTakeOffsetFromGaugeOfBeam;
        /// <summary>
        /// When true, the CreatePostLocations paths leave the post list alone; the respace paths
        /// ignore it.
        /// </summary>
        private bool m_bPostHaveBeenMoved;
        /// <summary>
        /// Line posts in creation order, numbered from 1 by SetPostData; m_lstCnrPost holds corner
        /// posts tagged with an mwCnrPostLocation value.
        /// </summary>
        private List<Post_Point_Data> m_lstPost;
        private List<Post_Point_Data> m_lstCnrPost;
        /// <summary>
        /// Straight beams paired by index with their end-minus-start vectors and with
        /// m_lstWorkingPlanes.
        /// </summary>
        private List<FilerObject> m_lstStraightBeams;
        private List<Vector3d> m_lstStraightBeamVectors;
        private List<FilerObject> m_lstBentBeams;
        private List<Vector3d> m_lstBentBeamVectors;
        /// <summary>
        /// Index into m_lstWorkingPlanes and both beam lists; every plane lookup in this class goes
        /// through it.
        /// </summary>
        private int m_iWhichBeam;
        /// <summary>
        /// Which plane of a beam's plane list the rail is snapped onto; HRLocation picks it from
        /// the handrail type and location.
        /// </summary>
        private Norvolio_Enums.eMW_HandRailPlane m_iWhichPlane;
        /// <summary>
        /// Holds one List&lt;Plane&gt; per straight beam added, in the same order as
        /// m_lstStraightBeams.
        /// </summary>
        private ArrayList m_lstWorkingPlanes;
        /// <summary>
        /// Overwritten by each straight beam added, so it reflects the result of the last
        /// Common.GetPlanes call.
        /// </summary>
        private bool m_bFoundWebPlanes;
        private double m_dBendLengthPrevious;
        private double m_dBendLengthNext;
        /// <summary>
        /// Preceding segment in the chain, or null for the first one; set through
        /// SetPreviousSegData.
        /// </summary>
        private HandRail_linear_SegmentData m_PreviousSegData;

        /// <summary>
        /// Sets the defaults that every constructor repeats: 2000 maximum spacing, 3000 maximum
        /// panel length, 140 bend radius, 300 bend lengths, no points and empty lists.
        /// </summary>
        public HandRail_linear_SegmentData()
        {
            m_dPysicalClear = 60d;
            m_bPanelised = 0;
            m_dConTypeStart = 0;
            m_dConTypeEnd = 0;
            m_ptStartPoint_Seg = null;
            m_ptEndPoint_Seg = null;
            m_dStartOffset = 0.0d;
            m_dEndOffset = 0.0d;
            m_dBendRadius = 140d;
            m_dMaxSpacing = 2000d;
            m_dMaxPanelLength = 3000d;
            m_dDistanceSmallest = 1000000.0d;
            m_dDistanceLargest = 0.0d;
            m_bPostsPerpendicularToBeam = 0;
            m_dSegmentLength = 0.0d;
            m_dSegmentLengthPrevious = 0.0d;
            m_iHRLocation = 1;
            m_iHandrailType = 0;
            m_iHRKpType = 0;
            m_sHRKpProfile = "AS-NZS Flat - CF#@§@#CF 100x6.0";
            m_dKPStartOffset = 0.0d;
            m_dKPEndOffset = 0.0d;
            m_dKPVertOffset = 0.0d;
            m_iKPFlip = 0;
            m_iKPWeld = 0;
            m_bTakeOffsetFromGaugeOfBeam = true;
            m_lstPost = new List<Post_Point_Data>();
            m_lstCnrPost = new List<Post_Point_Data>();
            m_lstStraightBeams = new List<FilerObject>();
            m_lstStraightBeamVectors = new List<Vector3d>();
            m_lstBentBeams = new List<FilerObject>();
            m_lstBentBeamVectors = new List<Vector3d>();
            m_iWhichBeam = 0;
            m_iWhichPlane = Norvolio_Enums.eMW_HandRailPlane.RightOffsetFromInsert;
            m_lstWorkingPlanes = new ArrayList();
            m_bFoundWebPlanes = false;
            m_dBendLengthPrevious = 300.0d;
            m_dBendLengthNext = 300.0d;
        }

        /// <summary>
        /// Starts from the defaults and copies offsets, end points, spacing, bend radius, panel
        /// mode and connection types from another segment; beams, planes, posts and the previous
        /// link are not taken over.
        /// </summary>
        public HandRail_linear_SegmentData(HandRail_linear_SegmentData PreviousClassObject)
        {
            m_dPysicalClear = 60d;
            m_bPanelised = 0;
            m_dConTypeStart = 0;
            m_dConTypeEnd = 0;
            m_ptStartPoint_Seg = null;
            m_ptEndPoint_Seg = null;
            m_dStartOffset = 0.0d;
            m_dEndOffset = 0.0d;
            m_dBendRadius = 140d;
            m_dMaxSpacing = 2000d;
            m_dMaxPanelLength = 3000d;
            m_dDistanceSmallest = 1000000.0d;
            m_dDistanceLargest = 0.0d;
            m_bPostsPerpendicularToBeam = 0;
            m_dSegmentLength = 0.0d;
            m_dSegmentLengthPrevious = 0.0d;
            m_iHRLocation = 1;
            m_iHandrailType = 0;
            m_iHRKpType = 0;
            m_sHRKpProfile = "AS-NZS Flat - CF#@§@#CF 100x6.0";
            m_dKPStartOffset = 0.0d;
            m_dKPEndOffset = 0.0d;
            m_dKPVertOffset = 0.0d;
            m_iKPFlip = 0;
            m_iKPWeld = 0;
            m_bTakeOffsetFromGaugeOfBeam = true;
            m_lstPost = new List<Post_Point_Data>();
            m_lstCnrPost = new List<Post_Point_Data>();
            m_lstStraightBeams = new List<FilerObject>();
            m_lstStraightBeamVectors = new List<Vector3d>();
            m_lstBentBeams = new List<FilerObject>();
            m_lstBentBeamVectors = new List<Vector3d>();
            m_iWhichBeam = 0;
            m_iWhichPlane = Norvolio_Enums.eMW_HandRailPlane.RightOffsetFromInsert;
            m_lstWorkingPlanes = new ArrayList();
            m_bFoundWebPlanes = false;
            m_dBendLengthPrevious = 300.0d;
            m_dBendLengthNext = 300.0d;

            // Offsets are assigned before the end point because the EndPoint_Seg setter respaces
            // posts with them; MaxSpacing and Panelised still hold their defaults at that moment.
            StartOffset = PreviousClassObject.StartOffset;
            EndOffset = PreviousClassObject.EndOffset;
            StartPoint_Seg = PreviousClassObject.StartPoint_Seg;
            EndPoint_Seg = PreviousClassObject.EndPoint_Seg;
            MaxSpacing = PreviousClassObject.MaxSpacing;
            BendRadius = PreviousClassObject.BendRadius;
            Panelised = PreviousClassObject.Panelised;
            ConnType_Start = PreviousClassObject.ConnType_Start;
            ConnType_End = PreviousClassObject.ConnType_End;
        }

        /// <summary>
        /// Starts from the defaults and sets only the two end offsets and the panel mode; no points
        /// are set, so no posts are made.
        /// </summary>
        public HandRail_linear_SegmentData(double StOffset, double EdOffset, int SetAsPanalised)
        {
            m_dPysicalClear = 60d;
            m_bPanelised = 0;
            m_dConTypeStart = 0;
            m_dConTypeEnd = 0;
            m_ptStartPoint_Seg = null;
            m_ptEndPoint_Seg = null;
            m_dStartOffset = 0.0d;
            m_dEndOffset = 0.0d;
            m_dBendRadius = 140.0d;
            m_dMaxSpacing = 2000.0d;
            m_dMaxPanelLength = 3000.0d;
            m_dDistanceSmallest = 1000000.0d;
            m_dDistanceLargest = 0.0d;
            m_bPostsPerpendicularToBeam = 0;
            m_dSegmentLength = 0.0d;
            m_dSegmentLengthPrevious = 0.0d;
            m_iHRLocation = 1;
            m_iHandrailType = 0;
            m_iHRKpType = 0;
            m_sHRKpProfile = "AS-NZS Flat - CF#@§@#CF 100x6.0";
            m_dKPStartOffset = 0.0d;
            m_dKPEndOffset = 0.0d;
            m_dKPVertOffset = 0.0d;
            m_iKPFlip = 0;
            m_iKPWeld = 0;
            m_bTakeOffsetFromGaugeOfBeam = true;
            m_lstPost = new List<Post_Point_Data>();
            m_lstCnrPost = new List<Post_Point_Data>();
            m_lstStraightBeams = new List<FilerObject>();
            m_lstStraightBeamVectors = new List<Vector3d>();
            m_lstBentBeams = new List<FilerObject>();
            m_lstBentBeamVectors = new List<Vector3d>();
            m_iWhichBeam = 0;
            m_iWhichPlane = Norvolio_Enums.eMW_HandRailPlane.RightOffsetFromInsert;
            m_lstWorkingPlanes = new ArrayList();
            m_bFoundWebPlanes = false;
            m_dBendLengthPrevious = 300.0d;
            m_dBendLengthNext = 300.0d;

            StartOffset = StOffset;
            EndOffset = EdOffset;
            Panelised = SetAsPanalised;
        }

        /// <summary>
        /// Starts from the defaults and sets offsets, maximum post spacing and bend radius without
        /// any points.
        /// </summary>
        public HandRail_linear_SegmentData(double StOffset, double EdOffset, double PanelMaxSpacing, double PanelBendRadius)
        {
            m_dPysicalClear = 60d;
            m_bPanelised = 0;
            m_dConTypeStart = 0;
            m_dConTypeEnd = 0;
            m_ptStartPoint_Seg = null;
            m_ptEndPoint_Seg = null;
            m_dStartOffset = 0.0d;
            m_dEndOffset = 0.0d;
            m_dBendRadius = 140.0d;
            m_dMaxSpacing = 2000.0d;
            m_dMaxPanelLength = 3000.0d;
            m_dDistanceSmallest = 1000000.0d;
            m_dDistanceLargest = 0.0d;
            m_bPostsPerpendicularToBeam = 0;
            m_dSegmentLength = 0.0d;
            m_dSegmentLengthPrevious = 0.0d;
            m_iHRLocation = 1;
            m_iHandrailType = 0;
            m_iHRKpType = 0;
            m_sHRKpProfile = "AS-NZS Flat - CF#@§@#CF 100x6.0";
            m_dKPStartOffset = 0.0d;
            m_dKPEndOffset = 0.0d;
            m_dKPVertOffset = 0.0d;
            m_iKPFlip = 0;
            m_iKPWeld = 0;
            m_bTakeOffsetFromGaugeOfBeam = true;
            m_lstPost = new List<Post_Point_Data>();
            m_lstCnrPost = new List<Post_Point_Data>();
            m_lstStraightBeams = new List<FilerObject>();
            m_lstStraightBeamVectors = new List<Vector3d>();
            m_lstBentBeams = new List<FilerObject>();
            m_lstBentBeamVectors = new List<Vector3d>();
            m_iWhichBeam = 0;
            m_iWhichPlane = Norvolio_Enums.eMW_HandRailPlane.RightOffsetFromInsert;
            m_lstWorkingPlanes = new ArrayList();
            m_bFoundWebPlanes = false;
            m_dBendLengthPrevious = 300.0d;
            m_dBendLengthNext = 300.0d;

            StartOffset = StOffset;
            EndOffset = EdOffset;
            MaxSpacing = PanelMaxSpacing;
            BendRadius = PanelBendRadius;
        }

        /// <summary>
        /// Starts from the defaults and sets only the maximum post spacing and bend radius.
        /// </summary>
        public HandRail_linear_SegmentData(double PanelMaxSpacing, double PanelBendRadius)
        {
            m_dPysicalClear = 60d;
            m_bPanelised = 0;
            m_dConTypeStart = 0;
            m_dConTypeEnd = 0;
            m_ptStartPoint_Seg = null;
            m_ptEndPoint_Seg = null;
            m_dStartOffset = 0.0d;
            m_dEndOffset = 0.0d;
            m_dBendRadius = 140d;
            m_dMaxSpacing = 2000d;
            m_dMaxPanelLength = 3000d;
            m_dDistanceSmallest = 1000000.0d;
            m_dDistanceLargest = 0.0d;
            m_bPostsPerpendicularToBeam = 0;
            m_dSegmentLength = 0.0d;
            m_dSegmentLengthPrevious = 0.0d;
            m_iHRLocation = 1;
            m_iHandrailType = 0;
            m_iHRKpType = 0;
            m_sHRKpProfile = "AS-NZS Flat - CF#@§@#CF 100x6.0";
            m_dKPStartOffset = 0.0d;
            m_dKPEndOffset = 0.0d;
            m_dKPVertOffset = 0.0d;
            m_iKPFlip = 0;
            m_iKPWeld = 0;
            m_bTakeOffsetFromGaugeOfBeam = true;
            m_lstPost = new List<Post_Point_Data>();
            m_lstCnrPost = new List<Post_Point_Data>();
            m_lstStraightBeams = new List<FilerObject>();
            m_lstStraightBeamVectors = new List<Vector3d>();
            m_lstBentBeams = new List<FilerObject>();
            m_lstBentBeamVectors = new List<Vector3d>();
            m_iWhichBeam = 0;
            m_iWhichPlane = Norvolio_Enums.eMW_HandRailPlane.RightOffsetFromInsert;
            m_lstWorkingPlanes = new ArrayList();
            m_bFoundWebPlanes = false;
            m_dBendLengthPrevious = 300.0d;
            m_dBendLengthNext = 300.0d;

            MaxSpacing = PanelMaxSpacing;
            BendRadius = PanelBendRadius;
        }

        /// <summary>
        /// Starts from the defaults, sets both points and offsets, then lays out posts; no beam
        /// exists yet, so no plane snapping takes place and posts get null points.
        /// </summary>
        public HandRail_linear_SegmentData(Point3d StPt, double StOffset, double PanelMaxSpacing, double PanelBendRadius, Point3d EdPt, double EdOffset)
        {
            m_dPysicalClear = 60d;
            m_bPanelised = 0;
            m_dConTypeStart = 0;
            m_dConTypeEnd = 0;
            m_ptStartPoint_Seg = null;
            m_ptEndPoint_Seg = null;
            m_dStartOffset = 0.0d;
            m_dEndOffset = 0.0d;
            m_dBendRadius = 140d;
            m_dMaxSpacing = 2000d;
            m_dMaxPanelLength = 3000d;
            m_dDistanceSmallest = 1000000.0d;
            m_dDistanceLargest = 0.0d;
            m_bPostsPerpendicularToBeam = 0;
            m_dSegmentLength = 0.0d;
            m_dSegmentLengthPrevious = 0.0d;
            m_iHRLocation = 1;
            m_iHandrailType = 0;
            m_iHRKpType = 0;
            m_sHRKpProfile = "AS-NZS Flat - CF#@§@#CF 100x6.0";
            m_dKPStartOffset = 0.0d;
            m_dKPEndOffset = 0.0d;
            m_dKPVertOffset = 0.0d;
            m_iKPFlip = 0;
            m_iKPWeld = 0;
            m_bTakeOffsetFromGaugeOfBeam = true;
            m_lstPost = new List<Post_Point_Data>();
            m_lstCnrPost = new List<Post_Point_Data>();
            m_lstStraightBeams = new List<FilerObject>();
            m_lstStraightBeamVectors = new List<Vector3d>();
            m_lstBentBeams = new List<FilerObject>();
            m_lstBentBeamVectors = new List<Vector3d>();
            m_iWhichBeam = 0;
            m_iWhichPlane = Norvolio_Enums.eMW_HandRailPlane.RightOffsetFromInsert;
            m_lstWorkingPlanes = new ArrayList();
            m_bFoundWebPlanes = false;
            m_dBendLengthPrevious = 300.0d;
            m_dBendLengthNext = 300.0d;

            StartOffset = StOffset;
            EndOffset = EdOffset;
            // The start goes in first so that the end point setter can compute vectors and length;
            // at that point it respaces with the default 2000 spacing because MaxSpacing is
            // assigned after it.
            StartPoint_Seg = StPt;
            EndPoint_Seg = EdPt;
            MaxSpacing = PanelMaxSpacing;
            BendRadius = PanelBendRadius;
            // Runs the layout again with the spacing just given, writing over the posts the end
            // point setter made.
            CreatePostLocations();
        }

        /// <summary>
        /// Dispatches on Panelised to the normal or the panel layout; a value matching neither mode
        /// leaves the posts as they are.
        /// </summary>
        public void CreatePostLocations()
        {
            switch (Panelised)
            {
                case (int)Norvolio_Enums.mwRailType.Normal:
                    {
                        CreatePostLocationsNormal();
                        break;
                    }
                case (int)Norvolio_Enums.mwRailType.Panelised:
                    {
                        CreatePanelSegments();
                        break;
                    }
            }
        }

        /// <summary>
        /// Lays out panel joints from the start offset every MaxPanelLength or less, reusing
        /// existing post entries and appending new ones; entries beyond the new count are kept.
        /// </summary>
        private void CreatePanelSegments()
        {
            // Posts the user has moved are kept, so the whole layout is skipped.
            if (!m_bPostHaveBeenMoved)
            {
                double DistanceGiven = MaxPanelLength;
                // Measured from the points rather than SegmentLength; e.g. a 5600 run with offsets
                // of 100 and 100 gives 5400.
                double SegmentArea = StartPoint_Seg.DistanceTo(EndPoint_Seg) - StartOffset - EndOffset;
                var Xnum = 0;

                // Only a non-positive area whose start offset lies past SegmentLength is skipped;
                // a non-positive area with the offset inside the length still goes through the
                // else branch with Xnum forced to 1.
                if (SegmentArea <= 0 && StartOffset > SegmentLength)
                {

                }
                else
                {
                    // Rounded integer division plus one more panel if any remainder is left; e.g.
                    // 5400 and 3000 give 1 plus 1, so 2 panels. A length that rounds to 0 makes
                    // the long division throw.
                    Xnum = (int)((long)Math.Round(SegmentArea) / (long)Math.Round(DistanceGiven) + (SegmentArea % DistanceGiven > 0 ? 1 : 0));

                    // A run no longer than one panel is a single panel, with joints only at its
                    // two ends.
                    if (SegmentArea <= DistanceGiven)
                        Xnum = 1;

                    // Equal panel widths; with 2 panels over 5400 each is 2700.
                    var Spacing = SegmentArea / Xnum;
                    // Runs from 0 to Xnum inclusive, giving Xnum + 1 joints; e.g. 100, 2800 and
                    // 5500 for the case above.
                    for (int i = 0, loopTo = Xnum; i <= loopTo; i++)
                    {
                        // Existing entries are moved in place, keeping their other data, before
                        // any new ones are added.
                        if (i <= m_lstPost.Count - 1)
                        {
                            m_lstPost[i].PostDistance = i * Spacing + StartOffset;
                            m_lstPost[i].PostPoint = GetPointOnBeamWorkPlane(GeometryFunctions.GetPointInDirection(StartPoint_Seg, m_vPanelSeg_XVec, i * Spacing + StartOffset));
                        }
                        else
                        {
                            // Post indices are 1-based, so loop step i becomes PostIndex i + 1.
                            SetPostData(i + 1, i * Spacing + StartOffset);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lays out line posts between the two offsets no further apart than MaxSpacing, reusing
        /// and appending entries like the panel layout and keeping any surplus.
        /// </summary>
        private void CreatePostLocationsNormal()
        {
            // Moved posts are left as they are.
            if (!m_bPostHaveBeenMoved)
            {
                int PostCountRev = 0;
                double DistanceGiven = MaxSpacing;
                // The usable length is the distance between the current points less both offsets.
                double SegmentArea = StartPoint_Seg.DistanceTo(EndPoint_Seg) - StartOffset - EndOffset;

                // A run too short for the offsets still gets one post at the start offset while
                // that offset lies within the segment; e.g. a 150 run with 100 at each end gives
                // one post at 100.
                if (SegmentArea <= 0 && StartOffset <= SegmentLength)
                {
                    // ' Only one post at start offset --> ACTUALLY ONLY WANT ONE POST
                    if (m_lstPost.Count == 0)
                    {
                        // No post yet, so post 1 is created at the start offset.
                        SetPostData(1, StartOffset);
                    }
                    else
                    {
                        // Moves the first existing post rather than adding one; any later posts
                        // stay in the list.
                        m_lstPost[0].PostDistance = StartOffset;
                        m_lstPost[0].PostPoint = GetPointOnBeamWorkPlane(GeometryFunctions.GetPointInDirection(StartPoint_Seg, m_vPanelSeg_XVec, StartOffset));
                    }
                }
                else if (SegmentArea <= 0 && StartOffset > SegmentLength)
                {
                    //  Do Nothing
                }
                else
                {
                    // Interval count is the rounded integer division plus one; e.g. 5400 and 2000
                    // give 2 + 1 = 3 intervals.
                    PostCountRev = (int)((long)Math.Round(SegmentArea) / (long)Math.Round(DistanceGiven) + 1L);

                    // Caps the count at one interval when the area fits within a single spacing;
                    // e.g. an area of exactly 2000 would give 2 by the formula but stays at 1.
                    if (SegmentArea <= DistanceGiven)
                        PostCountRev = 1;

                    // Equal spacing over the area; 5400 over 3 intervals gives 1800.
                    double Spacing = SegmentArea / PostCountRev;
                    // PostCountRev + 1 posts are placed, e.g. 100, 1900, 3700 and 5500, so posts
                    // sit on both offsets.
                    for (int i = 0, loopTo = PostCountRev; i <= loopTo; i++)
                    {
                        if (i <= m_lstPost.Count - 1)
                        {
                            m_lstPost[i].PostDistance = i * Spacing + StartOffset;
                            m_lstPost[i].PostPoint = GetPointOnBeamWorkPlane(GeometryFunctions.GetPointInDirection(StartPoint_Seg, m_vPanelSeg_XVec, i * Spacing + StartOffset));
                        }
                        else
                        {
                            // A new post entry numbered i + 1 is appended at the computed
                            // distance.
                            SetPostData(i + 1, i * Spacing + StartOffset);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same dispatch as CreatePostLocations, but the respace paths also trim surplus posts and
        /// do not check PostHaveBeenMoved; the EndPoint_Seg setter calls this one.
        /// </summary>
        public void ReSpacePostLocations()
        {
            switch (Panelised)
            {
                case (int)Norvolio_Enums.mwRailType.Normal:
                    {
                        ReSpacePostLocationsNormal();
                        break;
                    }
                case (int)Norvolio_Enums.mwRailType.Panelised:
                    {
                        ReSpacePanelSegments();
                        break;
                    }
            }
        }

        /// <summary>
        /// Panel respacing over SegmentLength rather than over the point distance; it clears the
        /// list when nothing fits and trims entries past the new joint count.
        /// </summary>
        private void ReSpacePanelSegments()
        {
            double DistanceGiven = MaxPanelLength;
            // Uses the stored SegmentLength, which the EndPoint_Seg setter has already updated
            // before calling here.
            double SegmentArea = SegmentLength - StartOffset - EndOffset;

            // Both non-positive branches clear every post, so a panelised segment shorter than its
            // offsets has no joints.
            if (SegmentArea <= 0 && StartOffset <= SegmentLength)
                m_lstPost.Clear();
            else if (SegmentArea <= 0 && StartOffset > SegmentLength)
                m_lstPost.Clear();
            else
            {
                // Same panel count rule as CreatePanelSegments; e.g. an area of 6000 with 3000
                // panels has no remainder and gives exactly 2.
                var Xnum = (int)((long)Math.Round(SegmentArea) / (long)Math.Round(DistanceGiven) + (SegmentArea % DistanceGiven > 0 ? 1 : 0));

                if (SegmentArea <= DistanceGiven)
                    Xnum = 1;

                var Spacing = SegmentArea / Xnum;
                // Inclusive loop, so Xnum + 1 joints are placed, including one at each offset.
                for (int i = 0, loopTo = Xnum; i <= loopTo; i++)
                {
                    double j = i * Spacing + StartOffset;
                    if (i <= m_lstPost.Count - 1)
                    {
                        m_lstPost[i].PostDistance = j;
                        m_lstPost[i].PostPoint = GetPointOnBeamWorkPlane(GeometryFunctions.GetPointInDirection(StartPoint_Seg, m_vPanelSeg_XVec, j));
                    }
                    else
                    {
                        SetPostData(i + 1, j);
                    }
                }

                // Removes leftover entries when the segment has shrunk, so the list holds exactly
                // Xnum + 1 joints.
                if (m_lstPost.Count > Xnum + 1)
                    m_lstPost.RemoveRange(Xnum + 1, m_lstPost.Count - (Xnum + 1));
            }
        }

        /// <summary>
        /// Line post respacing over SegmentLength; the short-segment case keeps exactly one post,
        /// the out-of-range case clears them, and the normal case trims to PostCountRev + 1.
        /// </summary>
        private void ReSpacePostLocationsNormal()
        {
            int PostCountRev = 0;

            double DistanceGiven = MaxSpacing;
            // Usable length between the offsets, taken from SegmentLength.
            double SegmentArea = SegmentLength - StartOffset - EndOffset;

            // Single-post case: the start offset still lies on the segment even though the offsets
            // overlap.
            if (SegmentArea <= 0 && StartOffset <= SegmentLength)
            {
                // Only one post at start offset --> ACTUALLY ONLY WANT ONE POST
                if (m_lstPost.Count == 0)
                {
                    SetPostData(1, StartOffset);
                }
                else
                {
                    m_lstPost[0].PostDistance = StartOffset;
                    m_lstPost[0].PostPoint = GetPointOnBeamWorkPlane(GeometryFunctions.GetPointInDirection(StartPoint_Seg, m_vPanelSeg_XVec, StartOffset));
                }

                // Drops every post after the first so only that post at the start offset remains.
                if (m_lstPost.Count > 1)
                    // remove all but one
                    m_lstPost.RemoveRange(1, m_lstPost.Count - 1);
            }
            else if (SegmentArea <= 0 && StartOffset > SegmentLength)
                m_lstPost.Clear();
            else
            {
                // Same count rule as CreatePostLocationsNormal: rounded integer division plus one
                // interval.
                PostCountRev = (int)((long)Math.Round(SegmentArea) / (long)Math.Round(DistanceGiven) + 1L);

                // Keeps a run within one spacing to a single interval, i.e. two posts at the
                // offsets.
                if (SegmentArea <= DistanceGiven)
                    PostCountRev = 1;

                // Spacing Needed
                double Spacing = SegmentArea / PostCountRev;

                // Add in posts
                for (int i = 0, loopTo = PostCountRev; i <= loopTo; i++)
                {
                    double j = i * Spacing + StartOffset;
                    if (i <= m_lstPost.Count - 1)
                    {
                        m_lstPost[i].PostDistance = j;
                        m_lstPost[i].PostPoint = GetPointOnBeamWorkPlane(GeometryFunctions.GetPointInDirection(StartPoint_Seg, m_vPanelSeg_XVec, j));
                    }
                    else
                    {
                        SetPostData(i + 1, j);
                    }
                }

                // Shrinking the segment leaves surplus entries, which are cut so the list holds
                // PostCountRev + 1 posts.
                if (m_lstPost.Count > PostCountRev + 1)
                    m_lstPost.RemoveRange(PostCountRev + 1, m_lstPost.Count - (PostCountRev + 1));
            }
        }

        /// <summary>
        /// Moves this segment's start and the previous segment's end to the point where this
        /// segment meets the previous rail line, then re-lays the previous posts; the last segment
        /// also lays out its own posts.
        /// </summary>
        public void InitialisStartPreviousEndPoints(bool IsLastSegment)
        {
            Point3d Intersection = null;
            // Both lengths in the tolerance are 0.0001, used for both intersections below.
            Tol Tolerance = new Tol(0.0001, 0.0001);
            // The first segment has no previous one, so it skips straight to the last-segment
            // check.
            if (!ReferenceEquals(m_PreviousSegData, null))
            {
                // Both plane lists are read at this segment's beam index, so the previous segment
                // needs at least that many straight beams as well.
                List<Plane> PositionPlanes = (List<Plane>)m_lstWorkingPlanes[m_iWhichBeam];
                List<Plane> BeamWebPlanes = (List<Plane>)m_PreviousSegData.m_lstWorkingPlanes[m_iWhichBeam];

                // Compares the planes at index 5 of both lists, with the 0.0001 tolerance, to pick
                // which plane to cut the previous rail line with.
                if (PositionPlanes[5].IsParallel(BeamWebPlanes[5], new Tol(0.0001, 0.0001)))
                {
                    // Cuts the previous rail line with this segment's chosen plane; when they do
                    // not meet, both segments are left unchanged.
                    if (PositionPlanes[(int)m_iWhichPlane].IntersectWith(m_PreviousSegData.RailLine, out Intersection, Tolerance))
                    {
                        // The field is written directly, so this segment's vectors, length and
                        // posts are not rebuilt here.
                        m_ptStartPoint_Seg = Intersection;
                        // Going through the setter snaps the point onto the previous segment's
                        // plane and respaces its posts before the CreatePostLocations call below.
                        m_PreviousSegData.EndPoint_Seg = Intersection;

                        //Recalc Previous Segment Post Location from Given point
                        m_PreviousSegData.CreatePostLocations();
                    }
                    else
                    {
                        // No Intersection do nothing
                    }
                }
                else
                {
                    // Needs both points already set; GetTestPlane checks the same planes again
                    // with a looser tolerance and otherwise builds a plane through the previous
                    // end point normal to this segment.
                    var Plane = GetTestPlane(m_ptEndPoint_Seg.Subtract(m_ptStartPoint_Seg));
                    // Same update as above, using the test plane instead of this segment's chosen
                    // plane.
                    if (Plane.IntersectWith(m_PreviousSegData.RailLine, out Intersection, Tolerance))
                    {
                        m_ptStartPoint_Seg = Intersection;
                        m_PreviousSegData.EndPoint_Seg = Intersection;

                        //Recalc Previous Segment Post Location from Given point
                        m_PreviousSegData.CreatePostLocations();
                    }
                    else
                    {
                        // No Intersection do nothing
                    }
                }
            }

            // Only the last segment lays out its own posts here; earlier ones have theirs re-laid
            // when the next segment runs this method.
            if (IsLastSegment)
                CreatePostLocations();
        }

        public int HRKPType
        {
            get
            {
                return m_iHRKpType;
            }

            set
            {
                m_iHRKpType = value;
            }
        }

        public string HRKPProfile
        {
            get
            {
                return m_sHRKpProfile;
            }

            set
            {
                m_sHRKpProfile = value;
            }
        }

        public int HandRailType
        {
            set
            {
                m_iHandrailType = value;
            }
        }

        public int ConnType_Start
        {
            get
            {
                return m_dConTypeStart;
            }

            set
            {
                m_dConTypeStart = value;
            }
        }

        public int ConnType_End
        {
            get
            {
                return m_dConTypeEnd;
            }

            set
            {
                m_dConTypeEnd = value;
            }
        }

        public int PostsPerpendicular
        {
            get
            {
                return m_bPostsPerpendicularToBeam;
            }

            set
            {
                m_bPostsPerpendicularToBeam = value;
            }
        }

        public double PysicalClear
        {
            get
            {
                return m_dPysicalClear;
            }
            set
            {
                m_dPysicalClear = value;
            }
        }

        /// <summary>
        /// The setter loads the matching PostType row and derives m_SegPostAdjustment, so it has
        /// side effects beyond storing the value.
        /// </summary>
        public Norvolio_Enums.mwPostType HRPostType
        {
            get
            {
                return (Norvolio_Enums.mwPostType)m_iHRPostType;
            }

            // Set HandRailType before this setter, because the handrail row is looked up by
            // m_iHandrailType.
            set
            {
                m_iHRPostType = (int)value;

                // Common.GetDatabaseData is read twice on every assignment; its results are
                // queried as DataTables.
                var FStdPostType = Common.GetDatabaseData("PostType");
                var FStdHandRailType = Common.GetDatabaseData("HandRailType");

                // Column 0 is matched against the post type; First throws when no row matches, and
                // the same applies to the handrail lookup below.
                m_MyPostDataRow = FStdPostType.AsEnumerable().Where(myRow => myRow.Field<int>(0) == m_iHRPostType).Select(myRow => myRow).First();
                var handrailRow = FStdHandRailType.AsEnumerable().Where(myRow => myRow.Field<int>(0) == m_iHandrailType).Select(myRow => myRow).First();

                // Compares as Visual Basic would, so a database value equal to the enum's number
                // counts as a match.
                if (Operators.ConditionalCompareObjectEqual(m_MyPostDataRow["HandRailType"], Norvolio_Enums.mwHandRailType.HandRail, false))
                {
                    var ProRef = ProfilesManager.GetProfileType(new ProfileName(handrailRow["PostProfile"].ToString()));
                    // Post adjustment is half the H1 DSTV value of the profile named in the
                    // handrail row's PostProfile column.
                    m_SegPostAdjustment = ProRef.GetDSTVValues().H1 / 2d;
                }
                else
                {
                    // Other post types take their adjustment straight from the YOffset column.
                    m_SegPostAdjustment = Conversions.ToDouble(m_MyPostDataRow["YOffset"]);
                }
            }
        }

        public bool PostHaveBeenMoved
        {
            get
            {
                return m_bPostHaveBeenMoved;
            }

            set
            {
                m_bPostHaveBeenMoved = value;
            }
        }

        /// <summary>
        /// Exposed as an indexer named Post; only the upper bound is checked, so a negative index
        /// throws.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Post")]
        public Post_Point_Data this[int Index]
        {
            get
            {
                Post_Point_Data Pt = null;

                // Past the end returns a fresh Post_Point_Data marked by SetErrorPostPoint rather
                // than throwing.
                if (Index > m_lstPost.Count - 1)
                {
                    Pt = new Post_Point_Data();
                    Pt.SetErrorPostPoint();
                }
                else
                {
                    Pt = m_lstPost[Index];
                }

                return Pt;
            }
        }

        /// <summary>
        /// Returns the Index-th corner post of one location type, ordered by PostIndex.
        /// </summary>
        public Post_Point_Data get_PostCnr(int Index, Norvolio_Enums.mwCnrPostLocation EndFilter)
        {
            Post_Point_Data Pt = null;

            // The bound check uses the count of all corner posts, so Index must also fall within
            // the filtered list or the lookup below throws.
            if (Index > m_lstCnrPost.Count - 1)
            {
                Pt = new Post_Point_Data();
                Pt.SetErrorPostPoint();
            }
            else
            {
                // Keeps only corner posts whose PostType equals the requested location.
                var lstPts = m_lstCnrPost.Where(pt => pt.PostType == (int)EndFilter).ToList();

                // Sorted by PostIndex so callers see the posts in numbered order regardless of the
                // order they were added.
                Pt = lstPts.OrderBy(xyz => xyz.PostIndex).ToList()[Index];
            }

            return Pt;
        }

        /// <summary>
        /// Prefers a bent beam whenever any exist; both lists are read at m_iWhichBeam, which must
        /// be in range.
        /// </summary>
        public FilerObject GetSupportBeam
        {
            get
            {
                // One bent beam is enough to switch the lookup to the bent list.
                if (get_SupportBeamCount(Norvolio_Enums.eMW_SupportBeamCountType.BentBeamCount) > 0)
                {
                    return m_lstBentBeams[m_iWhichBeam];
                }
                else
                {
                    return m_lstStraightBeams[m_iWhichBeam];
                }
            }
        }

        /// <summary>
        /// Straight or bent lookup by type; any other type, AllBeamCount included, falls back to
        /// the bent list.
        /// </summary>
        public FilerObject get_GetSupportBeamByIndex(int Index, Norvolio_Enums.eMW_SupportBeamCountType BeamSupType)
        {
            switch (BeamSupType)
            {
                case Norvolio_Enums.eMW_SupportBeamCountType.StraightBeamCount:
                    {
                        return m_lstStraightBeams[Index];
                    }

                case Norvolio_Enums.eMW_SupportBeamCountType.BentBeamCount:
                    {
                        return m_lstBentBeams[Index];
                    }

                default:
                    {
                        return m_lstBentBeams[Index];
                    }
            }
        }

        /// <summary>
        /// End minus start, so its length equals the segment's length.
        /// </summary>
        public Vector3d GetSegmentVector
        {
            get
            {
                return EndPoint_Seg.Subtract(StartPoint_Seg);
            }
        }

        /// <summary>
        /// Returns the size of the straight list, the bent list or both; a type outside these three
        /// gives 0.
        /// </summary>
        public int get_SupportBeamCount(Norvolio_Enums.eMW_SupportBeamCountType BeamCountType)
        {
            int bc = 0;

            switch (BeamCountType)
            {
                case Norvolio_Enums.eMW_SupportBeamCountType.StraightBeamCount:
                    {
                        bc = m_lstStraightBeams.Count;
                        break;
                    }

                case Norvolio_Enums.eMW_SupportBeamCountType.BentBeamCount:
                    {
                        bc = m_lstBentBeams.Count;
                        break;
                    }

                case Norvolio_Enums.eMW_SupportBeamCountType.AllBeamCount:
                    {
                        bc = m_lstStraightBeams.Count + m_lstBentBeams.Count;
                        break;
                    }
            }

            return bc;
        }

        /// <summary>
        /// Routes the object by its kind to the straight or bent setter; objects of any other kind
        /// are dropped.
        /// </summary>
        public FilerObject AddSupportBeam
        {
            set
            {
                // Straight beams also build working planes and may set the segment end points.
                if (value.IsKindOf(FilerObject.eObjectType.kStraightBeam))
                {
                    AddStraightBeam = (StraightBeam)value;
                }
                else if (value.IsKindOf(FilerObject.eObjectType.kBentBeam))
                {
                    AddBentBeam = (BentBeam)value;
                }
            }
        }

        /// <summary>
        /// Null when no straight beam has been added.
        /// </summary>
        public StraightBeam LastSupportBeam
        {
            get
            {
                return m_lstStraightBeams.Count > 0 ? (StraightBeam)m_lstStraightBeams[m_lstStraightBeams.Count - 1] : null;
            }
        }

        /// <summary>
        /// Adds a straight beam and its plane list, then places this segment's points on that beam
        /// according to whether a start point and a previous segment exist.
        /// </summary>
        private StraightBeam AddStraightBeam
        {
            set
            {
                m_lstStraightBeams.Add(value);
                // Direction is end minus start, unnormalised; GetSupportDirectionVector returns
                // it.
                m_lstStraightBeamVectors.Add(value.GetPointAtEnd().Subtract(value.GetPointAtStart()));

                var WorkPlane = new List<Plane>();
                // Planes depend on m_SegPostAdjustment, so HRPostType should already be set; only
                // the last beam's result is kept in m_bFoundWebPlanes.
                m_bFoundWebPlanes = Common.GetPlanes(value, ref WorkPlane, m_SegPostAdjustment, ManualGauge / 2d, null);

                // Plane lists stay index-aligned with m_lstStraightBeams.
                m_lstWorkingPlanes.Add(WorkPlane);

                // Projected with the planes at m_iWhichBeam, which is the new beam's own list only
                // if that index points to it.
                Point3d Pt1 = GetPointOnBeamWorkPlane(value.GetPointAtStart());
                Point3d Pt2 = GetPointOnBeamWorkPlane(value.GetPointAtEnd());

                var Points = new List<Point3d>();
                Points.Add(Pt1);
                Points.Add(Pt2);

                // First segment with a known start: the start is snapped onto the plane and the
                // end becomes whichever beam end lies farthest from a plane through the start.
                if (!Information.IsNothing(StartPoint_Seg) && Information.IsNothing(m_PreviousSegData))
                {
                    StartPoint_Seg = GetPointOnBeamWorkPlane(StartPoint_Seg);
                    // With no previous segment, GetTestPlane returns a plane through the start
                    // point normal to the beam direction.
                    EndPoint_Seg = GetPointOnBeamWorkPlane(GeometryFunctions.GetPointFarFromPlane(Points, GetTestPlane(Pt2.Subtract(Pt1)), ref m_dDistanceLargest));
                }
                else if (!Information.IsNothing(StartPoint_Seg) && !Information.IsNothing(m_PreviousSegData))
                {
                    // Chained segment with a known start: only the end is picked, and the end
                    // point setter snaps it.
                    EndPoint_Seg = GeometryFunctions.GetPointFarFromPlane(Points, GetTestPlane(Pt2.Subtract(Pt1)), ref m_dDistanceLargest);
                }

                else if (Information.IsNothing(StartPoint_Seg) && !Information.IsNothing(m_PreviousSegData))
                {
                    // Chained segment with no start: the start is found where the beam line meets
                    // the previous segment's chosen plane.
                    var TestLine = new Line3d(Pt1, Pt2);
                    Point3d InterSect = new Point3d();
                    // Uses the previous segment's list at this segment's beam index but the
                    // previous segment's own plane choice.
                    if (((List<Plane>)m_PreviousSegData.m_lstWorkingPlanes[m_iWhichBeam])[m_PreviousSegData.WhichPlane].IntersectWith(TestLine, out InterSect, new Tol(0.0001, 0.0001)))
                    {
                        StartPoint_Seg = InterSect;
                    }
                    else
                    {
                        // No intersection: the first beam end is dropped square onto the test
                        // plane instead.
                        StartPoint_Seg = Pt1.OrthoProject(GetTestPlane(Pt2.Subtract(Pt1)));
                    }

                    // The previous end is moved to the shared point, which respaces the previous
                    // posts through its setter.
                    m_PreviousSegData.EndPoint_Seg = StartPoint_Seg;
                    // The end is set last, so the setter sees both points and builds vectors,
                    // length and posts.
                    EndPoint_Seg = GeometryFunctions.GetPointFarFromPlane(Points, GetTestPlane(Pt2.Subtract(Pt1)), ref m_dDistanceLargest);
                }
            }
        }

        /// <summary>
        /// Bent beams are only stored; no vectors, planes or points are made for them.
        /// </summary>
        private BentBeam AddBentBeam
        {
            set
            {
                m_lstBentBeams.Add(value);
            }
        }

        /// <summary>
        /// Result of the most recent Common.GetPlanes call, false until a straight beam has been
        /// added.
        /// </summary>
        public bool FoundPlanes
        {
            get
            {
                return m_bFoundWebPlanes;
            }
        }

        public int PostCount
        {
            get
            {
                return m_lstPost.Count;
            }
        }

        /// <summary>
        /// Number of corner posts of the given location type; the ordering does not change the
        /// count.
        /// </summary>
        public int get_PostCnrCount(Norvolio_Enums.mwCnrPostLocation EndFilter)
        {
            var lstPts = m_lstCnrPost.Where(pt => pt.PostType == (int)EndFilter).ToList();

            return lstPts.OrderBy(xyz => xyz.PostIndex).ToList().Count;
        }

        /// <summary>
        /// Collects element 0 of each matching corner post's own indexer, ordered by PostIndex.
        /// </summary>
        public List<Point3d> get_PostCnrPoints(Norvolio_Enums.mwCnrPostLocation EndFilter)
        {
            var lstPts = m_lstCnrPost.Where(pt => pt.PostType == (int)EndFilter).ToList();

            return lstPts.OrderBy(xyz => xyz.PostIndex).ToList().Select(ptx => ptx[0]).ToList();
        }

        /// <summary>
        /// Looks a post up by its PostIndex, not its list position; an unknown index gives 0
        /// through FirstOrDefault, e.g. index 0, since laid-out posts are numbered from 1.
        /// </summary>
        public void GetPostData(int Index, ref double Distance)
        {
            Distance = m_lstPost.Where(pt => pt.PostIndex == Index).Select(ptx => ptx.PostDistance).FirstOrDefault();
        }

        /// <summary>
        /// Same lookup over the corner posts; a PostIndex shared across location types returns the
        /// first one added.
        /// </summary>
        public void GetPostCnrData(int Index, ref double Distance)
        {
            Distance = m_lstCnrPost.Where(pt => pt.PostIndex == Index).Select(ptx => ptx.PostDistance).FirstOrDefault();
        }

        /// <summary>
        /// Appends a line post at a distance along the segment from its start; the segment vectors
        /// must already exist, so the end point must have been set.
        /// </summary>
        public void SetPostData(int PostIndex, double PostDistance)
        {
            Post_Point_Data Pt = new Post_Point_Data();
            {
                // The point is stepped PostDistance along m_vPanelSeg_XVec from the start and then
                // snapped; with no working planes yet the snapped point is null.
                Pt.SetPost(PostIndex, GetPointOnBeamWorkPlane(GeometryFunctions.GetPointInDirection(StartPoint_Seg, m_vPanelSeg_XVec, PostDistance)), PostDistance);
            }

            m_lstPost.Add(Pt);
        }

        /// <summary>
        /// Appends a corner post at a given point rather than a distance; the distance is stored as
        /// passed.
        /// </summary>
        public void SetCnrPostData(int PostIndex, Norvolio_Enums.mwCnrPostLocation CnrType, Point3d ActualPoint, double PostDistance)
        {
            Post_Point_Data Pt = new Post_Point_Data();
            {
                Pt.PostType = (int)CnrType;
                // Only the point is snapped onto the working plane; the type tag is set first.
                Pt.SetPost(PostIndex, GetPointOnBeamWorkPlane(ActualPoint), PostDistance);
            }

            m_lstCnrPost.Add(Pt);
        }

        /// <summary>
        /// Stores the location and, from the handrail type in the loaded post row, picks the plane
        /// the rail is snapped to.
        /// </summary>
        public Norvolio_Enums.mwHrLocation HRLocation
        {
            get
            {
                return (Norvolio_Enums.mwHrLocation)m_iHRLocation;
            }
            set
            {
                m_iHRLocation = (int)value;
                // m_MyPostDataRow comes from HRPostType, so that setter must run before this one.
                object hrType = m_MyPostDataRow["HandRailType"];

                // HandRail and CreasedHandRail use the web planes; any other handrail type uses
                // the planes offset from the insert.
                if (Conversions.ToBoolean(Operators.CompareObjectEqual(hrType, Norvolio_Enums.mwHandRailType.HandRail, false)) || Conversions.ToBoolean(Operators.CompareObjectEqual(hrType, Norvolio_Enums.mwHandRailType.CreasedHandRail, false)))
                {
                    // A location outside these three cases leaves m_iWhichPlane unchanged.
                    switch (m_iHRLocation)
                    {
                        case (int)Norvolio_Enums.mwHrLocation.SystemLine:
                            {
                                m_iWhichPlane = Norvolio_Enums.eMW_HandRailPlane.SystemLineInserts;
                                break;
                            }
                        case (int)Norvolio_Enums.mwHrLocation.Right:
                            {
                                m_iWhichPlane = Norvolio_Enums.eMW_HandRailPlane.RightWeb;
                                break;
                            }
                        case (int)Norvolio_Enums.mwHrLocation.Left:
                            {
                                m_iWhichPlane = Norvolio_Enums.eMW_HandRailPlane.LeftWeb;
                                break;
                            }
                    }
                }
                else
                {
                    // Same mapping for other handrail types, except that the sides use the offset
                    // planes.
                    switch (m_iHRLocation)
                    {
                        case (int)Norvolio_Enums.mwHrLocation.SystemLine:
                            {
                                m_iWhichPlane = Norvolio_Enums.eMW_HandRailPlane.SystemLineInserts;
                                break;
                            }
                        case (int)Norvolio_Enums.mwHrLocation.Right:
                            {
                                m_iWhichPlane = Norvolio_Enums.eMW_HandRailPlane.RightOffsetFromInsert;
                                break;
                            }
                        case (int)Norvolio_Enums.mwHrLocation.Left:
                            {
                                m_iWhichPlane = Norvolio_Enums.eMW_HandRailPlane.LeftOffsetFromInsert;
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Row chosen by the last HRPostType assignment, or null before that.
        /// </summary>
        public DataRow PostDataRecord
        {
            get
            {
                return m_MyPostDataRow;
            }
        }

        /// <summary>
        /// Exposes the plane choice as an int so it can index a plane list directly.
        /// </summary>
        public int WhichPlane
        {
            get
            {
                return (int)m_iWhichPlane;
            }

            set
            {
                m_iWhichPlane = (Norvolio_Enums.eMW_HandRailPlane)value;
            }
        }

        public int WhichBeam
        {
            get
            {
                return m_iWhichBeam;
            }

            set
            {
                m_iWhichBeam = value;
            }
        }

        /// <summary>
        /// Normal of the chosen plane for the current beam; at least m_iWhichBeam + 1 straight
        /// beams must have been added.
        /// </summary>
        public Vector3d GetVectorOnBeamWorkPlane()
        {
            return ((List<Plane>)m_lstWorkingPlanes[m_iWhichBeam])[(int)m_iWhichPlane].Normal;
        }

        /// <summary>
        /// Snaps a point onto the chosen working plane and then onto plane 5 of the current beam's
        /// list. Returns null until a straight beam has added its planes; the end point setter
        /// then keeps the point as given.
        /// </summary>
        public Point3d GetPointOnBeamWorkPlane(Point3d InitalPoint)
        {
            Point3d PosPoint_1 = null;

            // Working planes exist only once AddStraightBeam has run, so the first straight beam
            // is also present below.
            if (m_lstWorkingPlanes.Count > 0)
            {
                List<Plane> WorkingPlane = (List<Plane>)m_lstWorkingPlanes[m_iWhichBeam];
                // Two candidate points: the input on the chosen plane, then dropped onto the plane
                // at index 5 or at index 6.
                Point3d InitalPointProjA = InitalPoint.OrthoProject(WorkingPlane[(int)m_iWhichPlane]).OrthoProject(WorkingPlane[5]);
                Point3d InitalPointProjB = InitalPoint.OrthoProject(WorkingPlane[(int)m_iWhichPlane]).OrthoProject(WorkingPlane[6]);

                // The gap between the two candidates decides whether their choice matters at all.
                Vector3d Vec = InitalPointProjA.Subtract(InitalPointProjB);
                double ChkDist = Vec.GetLength();
                // The test always uses the first straight beam, whatever m_iWhichBeam is.
                var TestBeam = (StraightBeam)m_lstStraightBeams[0];

                Point3d Cent = null;
                Vector3d X0 = null;
                Vector3d X1 = null;
                Vector3d X2 = null;
                // Only the X1 and X2 axes of the beam's coordinate system are used.
                TestBeam.CS.GetCoordSystem(out Cent, out X0, out X1, out X2);

                // The choice applies only when the candidates are under 30 apart and the first
                // beam's profile has DSTV type kU; e.g. 20 apart on such a beam goes on, while 30
                // or more always takes the index 5 projection.
                if (ChkDist < 30d && TestBeam.GetProfType().GetDSTVValues().DSTVType == ProfileDSTVValues.eDSTVType.kU)
                {
                    // The gap must point along X1 or X2 of the beam; both tests run because the
                    // operator is a non-short-circuit Or.
                    if (Vec.IsCodirectionalTo(X1) | Vec.IsCodirectionalTo(X2))
                    {
                        // Column 3 of the post record set to 1 selects the index 6 projection; any
                        // other value keeps index 5.
                        if (Operators.ConditionalCompareObjectEqual(PostDataRecord[3], 1, false))
                        {
                            PosPoint_1 = InitalPoint.OrthoProject(WorkingPlane[(int)m_iWhichPlane]).OrthoProject(WorkingPlane[6]);
                        }
                        else
                        {
                            PosPoint_1 = InitalPoint.OrthoProject(WorkingPlane[(int)m_iWhichPlane]).OrthoProject(WorkingPlane[5]);
                        }
                    }
                    else
                    {
                        PosPoint_1 = InitalPoint.OrthoProject(WorkingPlane[(int)m_iWhichPlane]).OrthoProject(WorkingPlane[5]);
                    }
                }
                else
                {
                    PosPoint_1 = InitalPoint.OrthoProject(WorkingPlane[(int)m_iWhichPlane]).OrthoProject(WorkingPlane[5]);
                }
            }

            return PosPoint_1;
        }

        /// <summary>
        /// Direction of the current straight beam, stored when it was added; bent beams have no
        /// entry.
        /// </summary>
        public Vector3d GetSupportDirectionVector
        {
            get
            {
                return m_lstStraightBeamVectors[m_iWhichBeam];
            }
        }

        /// <summary>
        /// Built from the raw fields on each call; null points give a line built from nulls.
        /// </summary>
        public Line3d RailLine
        {
            get
            {
                return new Line3d(m_ptStartPoint_Seg, m_ptEndPoint_Seg);
            }
        }

        /// <summary>
        /// Plain store: unlike EndPoint_Seg it does not snap, rebuild vectors or respace, so set
        /// the start before the end.
        /// </summary>
        public Point3d StartPoint_Seg
        {
            get
            {
                return m_ptStartPoint_Seg;
            }
            set
            {
                // Null is ignored, so a failed lookup leaves the old start in place.
                if (!Information.IsNothing(value))
                {
                    // Sets start of line to start of plines
                    m_ptStartPoint_Seg = value;
                }
            }
        }

        /// <summary>
        /// Kick-plate start point: three GetPointInDirection steps, KPStartOffset along the
        /// segment, then Offset along the side vector, then VertOff along the perpendicular.
        /// </summary>
        public Point3d get_KPStartPoint(double Offset, double VertOff, Point3d OverridingPoint = null)
        {
            Point3d PrvLinePt = null;

            switch (Panelised)
            {
                case (int)Norvolio_Enums.mwRailType.Normal:
                    {
                        // Normal rails begin the steps from the segment start point.
                        PrvLinePt = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(m_ptStartPoint_Seg, VectorSegLength, KPStartOffset), VectorSegSide, Offset), VectorPerp, VertOff);
                        break;
                    }

                case (int)Norvolio_Enums.mwRailType.Panelised:
                    {
                        // Panelised rails begin from OverridingPoint, so callers must pass it; it
                        // defaults to null.
                        PrvLinePt = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(OverridingPoint, VectorSegLength, KPStartOffset), VectorSegSide, Offset), VectorPerp, VertOff);
                        break;
                    }
            }

            // Null when Panelised is neither mode.
            return PrvLinePt;
        }

        /// <summary>
        /// Midway between the current start and end points; both must be set.
        /// </summary>
        public Point3d MidPoint_Seg
        {
            get
            {
                return GeometryFunctions.GetMidPointBetween(StartPoint_Seg, EndPoint_Seg);
            }
        }

        public Point3d EndPoint_Seg
        {
            get
            {
                return m_ptEndPoint_Seg;
            }
            // Null is ignored. Every real change snaps the point when planes exist, rebuilds the direction vectors,
            // updates SegmentLength and respaces the posts, in that order, because respacing reads
            // the new length and vectors.
            set
            {
                if (!Information.IsNothing(value))
                {
                    // Set a Point
                    m_ptEndPoint_Seg = GetPointOnBeamWorkPlane(value) ?? value;

                    // Any time the Points changes, find Vectors
                    if (!Information.IsNothing(StartPoint_Seg) && !Information.IsNothing(EndPoint_Seg))
                    {
                        // The side and perpendicular vectors are derived from this one, so it is
                        // computed first.
                        m_vPanelSeg_XVec = GeometryFunctions.GetVectorBetweenPoints(m_ptStartPoint_Seg, m_ptEndPoint_Seg);
                        // Horizontal side vector; for a run along +X, X cross Z gives -Y, and a
                        // run along Z gives a zero vector.
                        m_vPanelSeg_SideVec = m_vPanelSeg_XVec.CrossProduct(Vector3d.kZAxis);
                        // Completes the frame; for the +X run, +X cross -Y gives -Z.
                        m_vPanelSeg_PerpVec = m_vPanelSeg_XVec.CrossProduct(m_vPanelSeg_SideVec);

                        // Length is stored before respacing because ReSpacePostLocations reads
                        // SegmentLength.
                        SegmentLength = StartPoint_Seg.DistanceTo(EndPoint_Seg);

                        // Respacing runs even when posts were moved, because the respace paths
                        // skip the PostHaveBeenMoved check.
                        ReSpacePostLocations();
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of get_KPStartPoint, stepping back by KPEndOffset from the end point, or from
        /// OverridingPoint when panelised.
        /// </summary>
        public Point3d get_KPEndPoint(double Offset, double VertOff, Point3d OverridingPoint = null)
        {
            Point3d OriginEnd = null;

            switch (Panelised)
            {
                case (int)Norvolio_Enums.mwRailType.Normal:
                    {
                        // The negative distance steps from the end back toward the start before
                        // the side and vertical steps.
                        OriginEnd = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(m_ptEndPoint_Seg, VectorSegLength, -KPEndOffset), VectorSegSide, Offset), VectorPerp, VertOff);
                        break;
                    }

                case (int)Norvolio_Enums.mwRailType.Panelised:
                    {
                        OriginEnd = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(OverridingPoint, VectorSegLength, -KPEndOffset), VectorSegSide, Offset), VectorPerp, VertOff);
                        break;
                    }
            }

            return OriginEnd;
        }

        /// <summary>
        /// The first non-zero length assigned is also latched into PreviousSegmentLength.
        /// </summary>
        public double SegmentLength
        {
            get
            {
                return m_dSegmentLength;
            }

            set
            {
                // e.g. setting 5000 and then 4200 leaves PreviousSegmentLength at 5000 until it is
                // set directly.
                m_dSegmentLength = value;
                if (PreviousSegmentLength == 0.0d)
                    PreviousSegmentLength = value;
            }
        }

        /// <summary>
        /// Stays at the first length unless assigned directly; 0 means no length has been set yet.
        /// </summary>
        public double PreviousSegmentLength
        {
            get
            {
                return m_dSegmentLengthPrevious;
            }

            set
            {
                m_dSegmentLengthPrevious = value;
            }
        }

        /// <summary>
        /// Changing the mode does not re-lay posts; call CreatePostLocations or
        /// ReSpacePostLocations afterwards.
        /// </summary>
        public int Panelised
        {
            get
            {
                return m_bPanelised;
            }
            set
            {
                m_bPanelised = value;
            }
        }

        /// <summary>
        /// Plain store; posts move only at the next layout or end point change.
        /// </summary>
        public double StartOffset
        {
            get
            {
                return m_dStartOffset;
            }

            set
            {
                m_dStartOffset = value;
            }
        }

        /// <summary>
        /// Distance along the segment from the start used by get_KPStartPoint.
        /// </summary>
        public double KPStartOffset
        {
            get
            {
                return m_dKPStartOffset;
            }

            set
            {
                m_dKPStartOffset = value;
            }
        }

        public double EndOffset
        {
            get
            {
                return m_dEndOffset;
            }

            set
            {
                m_dEndOffset = value;
            }
        }

        public double KPEndOffset
        {
            get
            {
                return m_dKPEndOffset;
            }

            set
            {
                m_dKPEndOffset = value;
            }
        }

        public double KPVertOffset
        {
            get
            {
                return m_dKPVertOffset;
            }

            set
            {
                m_dKPVertOffset = value;
            }
        }

        public int KPFlip
        {
            get
            {
                return m_iKPFlip;
            }

            set
            {
                m_iKPFlip = value;
            }
        }

        public int KPWeld
        {
            get
            {
                return m_iKPWeld;
            }

            set
            {
                m_iKPWeld = value;
            }
        }

        /// <summary>
        /// Half of this value is passed to Common.GetPlanes when a straight beam is added, so set
        /// it before adding beams.
        /// </summary>
        public double ManualGauge
        {
            get
            {
                return m_dManualGauge;
            }

            set
            {
                m_dManualGauge = value;
            }
        }

        /// <summary>
        /// Carried over by the copy constructor and set by several other constructors; nothing in
        /// this class reads it back.
        /// </summary>
        public double BendRadius
        {
            get
            {
                return m_dBendRadius;
            }

            set
            {
                m_dBendRadius = value;
            }
        }

        /// <summary>
        /// Both bend lengths default to 300 and are only stored here.
        /// </summary>
        public double BendLengthPrevious
        {
            get
            {
                return m_dBendLengthPrevious;
            }

            set
            {
                m_dBendLengthPrevious = value;
            }
        }

        public double BendLengthNext
        {
            get
            {
                return m_dBendLengthNext;
            }

            set
            {
                m_dBendLengthNext = value;
            }
        }

        /// <summary>
        /// Spacing limit for normal rails; panelised rails use MaxPanelLength instead.
        /// </summary>
        public double MaxSpacing
        {
            get
            {
                return m_dMaxSpacing;
            }

            set
            {
                m_dMaxSpacing = value;
            }
        }

        /// <summary>
        /// Panel length limit for panelised rails, 3000 by default and set only through this
        /// property.
        /// </summary>
        public double MaxPanelLength
        {
            get
            {
                return m_dMaxPanelLength;
            }

            set
            {
                m_dMaxPanelLength = value;
            }
        }

        /// <summary>
        /// Planes through each end built with VectorPerp; the end point must have been set for that
        /// vector to exist.
        /// </summary>
        public Plane PlaneAtStart
        {
            get
            {
                return new Plane(m_ptStartPoint_Seg, VectorPerp);
            }
        }

        public Plane PlaneAtEnd
        {
            get
            {
                return new Plane(m_ptEndPoint_Seg, VectorPerp);
            }
        }

        /// <summary>
        /// Planes through each end built with the segment direction, i.e. cutting across the rail.
        /// </summary>
        public Plane PlaneAtStartLen
        {
            get
            {
                return new Plane(m_ptStartPoint_Seg, VectorSegLength);
            }
        }

        public Plane PlaneAtEndLen
        {
            get
            {
                return new Plane(m_ptEndPoint_Seg, VectorSegLength);
            }
        }

        /// <summary>
        /// Zero until the end point setter has run with both points present.
        /// </summary>
        public Vector3d VectorPerp
        {
            get
            {
                return m_vPanelSeg_PerpVec;
            }
        }

        public Vector3d VectorSegLength
        {
            get
            {
                return m_vPanelSeg_XVec;
            }
        }

        public Vector3d VectorSegSide
        {
            get
            {
                return m_vPanelSeg_SideVec;
            }
        }

        /// <summary>
        /// Links the previous segment; it is read by AddStraightBeam,
        /// InitialisStartPreviousEndPoints and GetTestPlane.
        /// </summary>
        public void SetPreviousSegData(ref HandRail_linear_SegmentData Value)
        {
            m_PreviousSegData = Value;
        }

        /// <summary>
        /// Read-only view of the link; it is changed only through SetPreviousSegData.
        /// </summary>
        public HandRail_linear_SegmentData PreviousSegData
        {
            get
            {
                return m_PreviousSegData;
            }
        }

        /// <summary>
        /// Value computed by the HRPostType setter, 0 before it runs.
        /// </summary>
        public double SegPostAdjustment
        {
            get
            {
                return m_SegPostAdjustment;
            }
        }

        /// <summary>
        /// Set to true by every constructor and has no setter.
        /// </summary>
        public bool GaugeFromBeam
        {
            get
            {
                return m_bTakeOffsetFromGaugeOfBeam;
            }
        }

        public string PanelName
        {
            get
            {
                return m_sPanelName;
            }
            set
            {
                m_sPanelName = value;
            }
        }

        /// <summary>
        /// Picks the plane used to trim a segment start: the previous segment's chosen plane when
        /// the index 5 planes are parallel, otherwise a plane normal to PlaneVect.
        /// </summary>
        private Plane GetTestPlane(Vector3d PlaneVect)
        {
            Plane pl = null;

            // Without a previous segment the plane passes through this segment's own start point.
            if (!Information.IsNothing(m_PreviousSegData))
            {
                // Each list is read at its own segment's beam index, unlike
                // InitialisStartPreviousEndPoints, which uses this segment's index for both.
                List<Plane> planes1 = (List<Plane>)m_lstWorkingPlanes[m_iWhichBeam];
                List<Plane> planes2 = (List<Plane>)m_PreviousSegData.m_lstWorkingPlanes[m_PreviousSegData.m_iWhichBeam];

                // The second tolerance length is 0.001 here, looser than the 0.0001 used in
                // InitialisStartPreviousEndPoints.
                if (planes1[5].IsParallel((planes2)[5], new Tol(0.0001, 0.001)))
                    pl = (planes2)[(int)m_PreviousSegData.m_iWhichPlane];
                else
                    pl = new Plane(m_PreviousSegData.m_ptEndPoint_Seg, PlaneVect);

            }
            else
            {
                // The start point must already be set for this plane to be defined.
                pl = new Plane(m_ptStartPoint_Seg, PlaneVect);
            }

            return pl;
        }
    }
}
