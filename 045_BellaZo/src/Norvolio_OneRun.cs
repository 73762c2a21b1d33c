/*
 * Builds a handrail joint along a run of selected beams as an Advance Steel IRule. Query reads the
 * beams and two picked points and groups consecutive beams into HandRail_linear_SegmentData
 * segments in m_objLineSegs. It also makes two UserDefinedPoint markers and sets the joint inputs
 * to the beams followed by the start and end markers. Save and Load write and read the rule
 * settings plus one keyed block per segment, and Load rebuilds m_objLineSegs from the joint inputs
 * in the same beam order. CreateObjects walks the segments to make kick plates, posts and their
 * bolts or welds, then builds rail levels from the per-segment heights, adds optional closure
 * fittings and welds rails to posts, collecting every created object in one list handed to the
 * joint.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Contours;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Profiles;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using ProjectData = Microsoft.VisualBasic.CompilerServices.ProjectData;

namespace BellaZo
{
    /// <summary>
    /// Query sets the joint inputs as beams first, then the start marker, then the end marker. Load
    /// and CreateObjects depend on that order: they take the markers as the last two inputs and the
    /// support beams as consecutive inputs from the first.
    /// </summary>
    public class Norvolio_OneRun :Autodesk.AdvanceSteel.ConstructionTypes.IRule
    {
		/// <summary>
		/// Backing field for JointId. Query, Load and CreateObjects all open the joint through it,
		/// so it must hold the joint's id before any of them runs.
		/// </summary>
		private ObjectId mJointID;
		public int m_iHandrailType;
		/// <summary>
		/// Length taken off the lower rail levels by GetRailPoints at an end whose connection type
		/// is 1; the hand-rail level keeps the full offset. Load falls back to 100 for data saved
		/// before version 3.
		/// </summary>
		public double m_dRailInsertLength;
		/// <summary>
		/// Set from the user's pick in Query, then replaced by the first segment's start point once
		/// the segment has adjusted it.
		/// </summary>
		public Point3d m_ptStartPoint;
		/// <summary>
		/// Set from the user's pick in Query, then replaced by the last segment's end point, which
		/// is projected onto that segment's beam work plane.
		/// </summary>
		public Point3d m_ptEndPoint;
		/// <summary>
		/// Chooses how rails are built in CreateObjects. Values 0 and 1 make one bent PolyBeam per
		/// level, and 2 splits the rail using corner shortenings, fittings and welds. With 1 the
		/// hand rail gets closure bend points from GetRailPoints, and no separate closure fittings
		/// are made.
		/// </summary>
		public int m_iRailConType;
		public double m_dMaxSpacing;
		/// <summary>
		/// Bend radius for rails and closure fittings. Load raises a smaller saved value up to the
		/// hand-rail type's StandardRadius.
		/// </summary>
		public double m_dStandardBendRadius;
		/// <summary>
		/// Distance from the run start to where the rails begin; Query also copies it into the
		/// first segment's StartOffset.
		/// </summary>
		public double m_dOffsetStart;
		/// <summary>
		/// A value of 1 adds a start closure (a fitting unless RailConType is 1) and shortens the
		/// lower rails by the insert length; 2 starts every rail with no offset.
		/// </summary>
		public int m_iStartConType;
		public double m_dOffsetEnd;
		/// <summary>
		/// Same meaning as m_iStartConType, applied at the end of the last segment.
		/// </summary>
		public int m_iEndConType;
		/// <summary>
		/// Weld type passed to every CreateWeldAt call and to the corner-shortened rail creation.
		/// </summary>
		public int m_iWeld;
		public double m_dWeldSize;
		/// <summary>
		/// This group of bolt settings is used for post-to-beam bolts; the KP group below is used
		/// only for kick-plate fixings.
		/// </summary>
		public string m_sBoltType;
		public string m_sBoltGrade;
		public string m_sBoltSet;
		public double m_dBoltDiam;
		public double m_dBoltHoleTol;
		public string m_sBoltTypeKP;
		public string m_sBoltGradeKP;
		public string m_sBoltSetKP;
		public double m_dBoltDiamKP;
		public double m_dBoltHoleTolKP;
		/// <summary>
		/// Cast to the bolt pattern's assembly location when kick plates are bolted to posts;
		/// post-to-beam bolts pass 0 instead.
		/// </summary>
		public int m_iKPBoltFix;
		public int m_iCurrentLineSegmentIndex;
		/// <summary>
		/// The run's segments in order. Each segment is linked to its predecessor through
		/// SetPreviousSegData, and GetRailPoints walks that link by index, so list order must match
		/// the chain.
		/// </summary>
		public List<HandRail_linear_SegmentData> m_objLineSegs;


		/// <summary>
		/// Number of selected objects taken in Query and saved as BeamCount. Load slices the inputs
		/// by each segment's SupportBeamCount rather than by this value.
		/// </summary>
		public int m_iNoOfBeams = 0;
		/// <summary>
		/// Filled by Load with one entry per segment from the saved PostIndexStart and PostIndexEnd
		/// items. Each call appends without clearing the lists.
		/// </summary>
		public List<int> m_lstPostIndexStart;
		public List<int> m_lstPostIndexEnd;

		/// <summary>
		/// Starts with no joint and empty lists; Query or Load fills the segment list.
		/// </summary>
		public Norvolio_OneRun()
		{
			mJointID = null;
			m_objLineSegs = new List<HandRail_linear_SegmentData>();
			m_lstPostIndexStart = new List<int>();
			m_lstPostIndexEnd = new List<int>();
		}

		/// <summary>
		/// Interactive setup. It selects beams, picks a start and an end point, loads defaults,
		/// groups the beams into segments and registers the beams plus two marker points as the
		/// joint inputs. A failed pick or a bad result throws InvalidOperationException with a
		/// message read by resource id.
		/// </summary>
		public void Query(IUI UI)
		{
			ClassTypeFilter typeFilter = new ClassTypeFilter();
			typeFilter.AppendAcceptedClass(FilerObject.eObjectType.kBeam);
			eUIErrorCodes errorCode = (eUIErrorCodes)0;
			IEnumerable<FilerObject> selectedObjects = UI.SelectObjects(190040, ref errorCode);
			// The unsigned subtraction folds error codes 1 and 2 into one test. Those codes and a
			// filter mismatch abort the command.
			if ((uint)(errorCode - 1) <= 1u || errorCode == eUIErrorCodes.eFiltersMismatched)
			{
				throw new InvalidOperationException((string)AstCrtlDb.Instance.readGUI_PRP(190041));
			}
			Point3d startPoint = UI.AcquirePoint(false, new Point3d(0.0, 0.0, 0.0), true, true, 190042, ref errorCode);
			// The cast to object makes this a reference null test, so a cancelled pick throws
			// before anything is stored.
			if ((object)startPoint == null)
			{
				throw new InvalidOperationException((string)AstCrtlDb.Instance.readGUI_PRP(190044));
			}
			m_ptStartPoint = startPoint;
			Point3d endPoint = UI.AcquirePoint(false, new Point3d(0.0, 0.0, 0.0), true, true, 190043, ref errorCode);
			if ((object)endPoint == null)
			{
				throw new InvalidOperationException((string)AstCrtlDb.Instance.readGUI_PRP(190044));
			}
			m_ptEndPoint = endPoint;
			// Identical start and end points give no run direction, so they are rejected.
			if (endPoint.Subtract(startPoint).IsZeroLength())
			{
				throw new InvalidOperationException((string)AstCrtlDb.Instance.readGUI_PRP(190045));
			}
			// Must run before DefaultSeg is built, because the template takes m_dMaxSpacing and
			// m_dStandardBendRadius from the values loaded here.
			loadDefaultValues();
			// Template copied by CreateNewSegment each time a new segment is opened.
			HandRail_linear_SegmentData DefaultSeg = new HandRail_linear_SegmentData(300.0, 300.0, m_dMaxSpacing, m_dStandardBendRadius);
			// A value of -1 means there is no segment yet. The first CreateNewSegment call moves
			// it to 0 and skips linking to a predecessor.
			int SegmentIndex = -1;
			m_iNoOfBeams = checked(selectedObjects.Count());
			int lastIndex = checked(selectedObjects.Count() - 1);
			// After the first object, each object either extends the current segment or opens a
			// new one. A PolyBeam always opens one. A straight Beam opens one when the current
			// segment already holds exactly one bent beam, or when it fails the axis alignment
			// check against the segment's last straight beam.
			for (int i = 0; i <= lastIndex; i++)
			{
				// The first object always opens segment 0, which carries the picked start point
				// and the run's start offset.
				if (i == 0)
				{
					CreateNewSegment(DefaultSeg, ref SegmentIndex);
					m_objLineSegs[SegmentIndex].HRPostType = Norvolio_Enums.mwPostType.mwPostType_Top;
					m_objLineSegs[SegmentIndex].StartPoint_Seg = m_ptStartPoint;
					m_objLineSegs[SegmentIndex].StartOffset = m_dOffsetStart;
					m_objLineSegs[SegmentIndex].ManualGauge = Common.GetBasedOneObjectType(selectedObjects.ElementAtOrDefault(i));
					m_objLineSegs[SegmentIndex].AddSupportBeam = selectedObjects.ElementAtOrDefault(i);
				}
				else
				{
					FilerObject beam = selectedObjects.ElementAtOrDefault(i);
					if (beam.IsKindOf(FilerObject.eObjectType.kPolyBeam))
					{
						// Before a new segment opens, the current last segment has its points
						// initialised with false, but only when more than one segment exists. The
						// final segment is initialised with true after the loop.
						if (m_objLineSegs.Count > 1)
						{
							m_objLineSegs[checked(m_objLineSegs.Count - 1)].InitialisStartPreviousEndPoints(false);
						}
						CreateNewSegment(DefaultSeg, ref SegmentIndex);
						m_objLineSegs[SegmentIndex].HRPostType = Norvolio_Enums.mwPostType.mwPostType_Top;
						m_objLineSegs[SegmentIndex].ManualGauge = Common.GetBasedOneObjectType(beam);
						m_objLineSegs[SegmentIndex].AddSupportBeam = beam;
					}
					else if (beam.IsKindOf(FilerObject.eObjectType.kBeam))
					{
						// A segment holding exactly one bent beam takes no further beams, so the
						// next straight beam opens a new segment.
						if (m_objLineSegs[SegmentIndex].get_SupportBeamCount(Norvolio_Enums.eMW_SupportBeamCountType.BentBeamCount) == 1)
						{
							if (m_objLineSegs.Count > 1)
							{
								m_objLineSegs[checked(m_objLineSegs.Count - 1)].InitialisStartPreviousEndPoints(false);
							}
							CreateNewSegment(DefaultSeg, ref SegmentIndex);
							m_objLineSegs[SegmentIndex].HRPostType = Norvolio_Enums.mwPostType.mwPostType_Top;
							m_objLineSegs[SegmentIndex].ManualGauge = Common.GetBasedOneObjectType(beam);
							m_objLineSegs[SegmentIndex].AddSupportBeam = beam;
						}
						else if (m_objLineSegs[SegmentIndex].get_SupportBeamCount(Norvolio_Enums.eMW_SupportBeamCountType.StraightBeamCount) > 0)
						{
							// A beam aligned by axis with the segment's last beam joins the same
							// segment; one that fails the check closes this segment and opens the
							// next.
							if (GeometryFunctions.CheckBeamAlignByAxis((Beam)beam, m_objLineSegs[SegmentIndex].LastSupportBeam))
							{
								m_objLineSegs[SegmentIndex].AddSupportBeam = beam;
							}
							else
							{
								if (m_objLineSegs.Count >= 1)
								{
									m_objLineSegs.Last().InitialisStartPreviousEndPoints(false);
								}
								CreateNewSegment(DefaultSeg, ref SegmentIndex);
								m_objLineSegs[SegmentIndex].HRPostType = Norvolio_Enums.mwPostType.mwPostType_Top;
								m_objLineSegs[SegmentIndex].ManualGauge = Common.GetBasedOneObjectType(beam);
								m_objLineSegs[SegmentIndex].AddSupportBeam = beam;
							}
						}
						else
						{
							// Reached when the segment has no straight beams and its bent beam
							// count is not one; the beam simply joins it.
							m_objLineSegs[SegmentIndex].AddSupportBeam = beam;
						}
					}
				}
			}
			// At least one object must be selected, because with none SegmentIndex is still -1
			// here. Only the last segment gets the end offset and the end point projected onto its
			// beam work plane.
			m_objLineSegs[SegmentIndex].EndOffset = m_dOffsetEnd;
			m_objLineSegs[SegmentIndex].EndPoint_Seg = m_objLineSegs[SegmentIndex].GetPointOnBeamWorkPlane(m_ptEndPoint);
			m_objLineSegs[SegmentIndex].InitialisStartPreviousEndPoints(true);
			// Making PreviousSegmentLength equal to SegmentLength marks every segment as
			// unchanged. CreateObjects then respaces a segment's posts only after the two lengths
			// differ.
			m_objLineSegs.ForEach(delegate (HandRail_linear_SegmentData a)
			{
				a.PreviousSegmentLength = a.SegmentLength;
			});
			// The segments may have moved the picked points, so the markers are built from the
			// segments' own start and end points.
			m_ptStartPoint = m_objLineSegs[0].StartPoint_Seg;
			m_ptEndPoint = m_objLineSegs[checked(m_objLineSegs.Count - 1)].EndPoint_Seg;
			// The markers are written to the database so they can serve as joint inputs. They are
			// appended after the beams, start then end, which is the order Load and CreateObjects
			// read them in.
			UserDefinedPoint startMarker = new UserDefinedPoint(m_ptStartPoint);
			((FilerObject)startMarker).WriteToDb();
			UserDefinedPoint endMarker = new UserDefinedPoint(m_ptEndPoint);
			((FilerObject)endMarker).WriteToDb();
			IEnumerable<FilerObject> jointInputs = selectedObjects.Concat((IEnumerable<FilerObject>)new FilerObject[2]
			{
				(FilerObject)startMarker,
				(FilerObject)endMarker
			});
			// The sequence holds the beams plus the two markers, so a count above two means at
			// least one beam was selected.
			if (jointInputs.Count() > 2)
			{
				IJoint joint = (IJoint)(object)DatabaseManager.Open(JointId);
				if (!Information.IsNothing(joint))
				{
					// Each input is registered with the same flag value 1, one array entry per
					// input.
					joint.SetInputObjects(jointInputs, jointInputs.Select((FilerObject o) => 1).ToArray());
				}
			}
			else
			{
				throw new InvalidOperationException((string)AstCrtlDb.Instance.readGUI_PRP(190046));
			}
		}

		/// <summary>
		/// Writes version 4, then the rule settings, then one block per segment whose keys carry
		/// the prefix Seg_n_. For example, the second segment's start offset is stored as
		/// Seg_1_StartOffset. Load reads the same keys and gates items that older versions lack.
		/// </summary>
		public void Save(IFiler Filer)
		{
			// Load compares this number against 2, 3 and 4 to decide which items exist, so a new
			// item needs a higher version and a matching gate in Load.
			Filer.WriteVersion(4);
			Filer.WriteItem((object)m_iHandrailType, "HandRailType");
			Filer.WriteItem((object)m_iNoOfBeams, "BeamCount");
			Filer.WriteItem((object)m_iStartConType, "StartConType");
			Filer.WriteItem((object)m_dOffsetStart, "StartOff");
			Filer.WriteItem((object)m_iEndConType, "EndConType");
			Filer.WriteItem((object)m_dOffsetEnd, "EndOff");
			Filer.WriteItem((object)m_dRailInsertLength, "RailInsertLength");
			Filer.WriteItem((object)m_iKPBoltFix, "KPBoltFix");
			Filer.WriteItem((object)m_iRailConType, "RailConType");
			Filer.WriteItem((object)m_dMaxSpacing, "MaxSpacing");
			Filer.WriteItem((object)m_dStandardBendRadius, "BendRadius");
			Filer.WriteItem((object)m_iWeld, "Weld");
			Filer.WriteItem((object)m_dWeldSize, "WeldSize");
			Filer.WriteItem((object)m_sBoltType, "BoltType");
			Filer.WriteItem((object)m_sBoltSet, "BoltSetName");
			Filer.WriteItem((object)m_sBoltGrade, "BoltGrade");
			Filer.WriteItem((object)m_dBoltDiam, "BoltDiameter");
			Filer.WriteItem((object)m_dBoltHoleTol, "BoltTol");
			Filer.WriteItem((object)m_sBoltTypeKP, "BoltTypeKP");
			Filer.WriteItem((object)m_sBoltSetKP, "BoltSetNameKP");
			Filer.WriteItem((object)m_sBoltGradeKP, "BoltGradeKP");
			Filer.WriteItem((object)m_dBoltDiamKP, "BoltDiameterKP");
			Filer.WriteItem((object)m_dBoltHoleTolKP, "BoltTolKP");
			// SegmentCount tells Load how many Seg_n_ blocks to read.
			Filer.WriteItem((object)m_objLineSegs.Count, "SegmentCount");
			int postIndex = 0;
			int SEG = 0;
			// Blocks are written in list order, so Seg_n_ matches list index n, and Load relinks
			// each segment to block n - 1.
			foreach (HandRail_linear_SegmentData objLineSeg in m_objLineSegs)
			{
				string prefix = "Seg_" + SEG + "_";
				Filer.WriteItem((object)objLineSeg.PanelName, prefix + "PanelName");
				Filer.WriteItem((object)objLineSeg.ManualGauge, prefix + "SegManualGauge");
				Filer.WriteItem((object)objLineSeg.SegmentLength, prefix + "SegmentLength");
				Filer.WriteItem((object)objLineSeg.PreviousSegmentLength, prefix + "PrevSegmentLength");
				Filer.WriteItem((object)objLineSeg.StartOffset, prefix + "StartOffset");
				Filer.WriteItem((object)objLineSeg.EndOffset, prefix + "EndOffset");
				Filer.WriteItem((object)objLineSeg.BendRadius, prefix + "BendRadius");
				Filer.WriteItem((object)objLineSeg.MaxSpacing, prefix + "MaxSpace");
				Filer.WriteItem((object)objLineSeg.BendLengthPrevious, prefix + "BendLength1");
				Filer.WriteItem((object)objLineSeg.BendLengthNext, prefix + "BendLength2");
				Filer.WriteItem((object)objLineSeg.PostHaveBeenMoved, prefix + "ManualMoved");
				Filer.WriteItem((object)objLineSeg.WhichBeam, prefix + "WhichBeam");
				Filer.WriteItem((object)objLineSeg.HRLocation, prefix + "HRLocation");
				Filer.WriteItem((object)objLineSeg.HRPostType, prefix + "HRPostType");
				Filer.WriteItem((object)objLineSeg.HRKPType, prefix + "HRKPType");
				Filer.WriteItem((object)objLineSeg.PostsPerpendicular, prefix + "PostPerp");
				Filer.WriteItem((object)objLineSeg.KPStartOffset, prefix + "KPStOffset");
				Filer.WriteItem((object)objLineSeg.KPEndOffset, prefix + "KPEdOffset");
				Filer.WriteItem((object)objLineSeg.KPVertOffset, prefix + "KPVertOffset");
				Filer.WriteItem((object)objLineSeg.KPFlip, prefix + "KPFlip");
				Filer.WriteItem((object)objLineSeg.KPWeld, prefix + "KPWeld");
				Filer.WriteItem((object)objLineSeg.HRKPProfile, prefix + "KPProfile");
				Filer.WriteItem((object)objLineSeg.PostCount, prefix + "PostCount");
				Filer.WriteItem((object)postIndex, prefix + "PostIndexStart");
				// Every post distance is written under Seg_n_Post-k_Distance; for example,
				// Seg_0_Post-2_Distance is the third post of the first segment. With PostCount 0
				// the loop writes nothing. Load reads these distances only when ManualMoved is
				// true and recomputes the posts otherwise.
				int lastPost = checked(objLineSeg.PostCount - 1);
				for (int k = 0; k <= lastPost; k = checked(k + 1))
				{
					double Output = 0.0;
					string postPrefix = prefix + "Post-" + k + "_";
					objLineSeg.GetPostData(k, ref Output);
					Filer.WriteItem((object)Output, postPrefix + "Distance");
				}
				Filer.WriteItem((object)postIndex, prefix + "PostIndexEnd");
				// SupportBeamCount lets Load give each segment its own consecutive slice of the
				// joint inputs.
				Filer.WriteItem((object)objLineSeg.get_SupportBeamCount(Norvolio_Enums.eMW_SupportBeamCountType.AllBeamCount), prefix + "SupportBeamCount");
				SEG = checked(SEG + 1);
			}
		}

		/// <summary>
		/// Rebuilds the settings and segments from the filer. The joint must already hold its
		/// inputs, because the markers are taken as the last two inputs and each segment's beams as
		/// the next inputs from the front.
		/// </summary>
		public void Load(IFiler Filer)
		{
			IEnumerable<FilerObject> inputObjects = (DatabaseManager.Open(JointId) as IJoint).InputObjects;
			// Start marker then end marker, as Query appended them. The as cast yields null if
			// those inputs are not UserDefinedPoint objects.
			UserDefinedPoint userDefinedPoint = inputObjects.ElementAt(checked(inputObjects.Count() - 2)) as UserDefinedPoint;
			UserDefinedPoint userDefinedPoint2 = inputObjects.ElementAt(checked(inputObjects.Count() - 1)) as UserDefinedPoint;
			int version = Filer.ReadVersion();
			m_iHandrailType = Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem("HandRailType")));
			// GetHandRailType returns null when no row has this key, and the StandardRadius and
			// AngleBendOffset lookups below then fail. The saved type key must therefore exist in
			// the table.
			DataRow handRailType = GetHandRailType(m_iHandrailType);
			m_iNoOfBeams = Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem("BeamCount")));
			m_iStartConType = Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem("StartConType")));
			m_dOffsetStart = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem("StartOff")));
			m_iEndConType = Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem("EndConType")));
			m_dOffsetEnd = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem("EndOff")));
			// Version 3 added the rail insert length and the kick-plate bolt fixing. Older data
			// gets 100 and 2, the same values as the fixed fallbacks in loadDefaultValues.
			if (version >= 3)
			{
				m_dRailInsertLength = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem("RailInsertLength")));
				m_iKPBoltFix = Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem("KPBoltFix")));
			}
			else
			{
				m_dRailInsertLength = 100.0;
				m_iKPBoltFix = 2;
			}
			m_iRailConType = Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem("RailConType")));
			m_dMaxSpacing = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem("MaxSpacing")));
			double savedRadius = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem("BendRadius")));
			double standardRadius = Conversions.ToDouble(handRailType["StandardRadius"]);
			// The radius is never loaded below the type's standard radius. With StandardRadius
			// 140, a saved 100 loads as 140 and a saved 200 stays 200.
			m_dStandardBendRadius = ((savedRadius <= standardRadius) ? standardRadius : savedRadius);
			m_iWeld = Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem("Weld")));
			m_dWeldSize = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem("WeldSize")));
			m_sBoltType = Conversions.ToString(Filer.ReadItem("BoltType"));
			m_sBoltSet = Conversions.ToString(Filer.ReadItem("BoltSetName"));
			m_sBoltGrade = Conversions.ToString(Filer.ReadItem("BoltGrade"));
			m_dBoltDiam = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem("BoltDiameter")));
			m_dBoltHoleTol = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem("BoltTol")));
			// Data older than version 3 has no separate kick-plate bolt settings, so they come
			// from the same AstorSettings defaults that loadDefaultValues uses.
			if (version >= 3)
			{
				m_sBoltTypeKP = Conversions.ToString(Filer.ReadItem("BoltTypeKP"));
				m_sBoltSetKP = Conversions.ToString(Filer.ReadItem("BoltSetNameKP"));
				m_sBoltGradeKP = Conversions.ToString(Filer.ReadItem("BoltGradeKP"));
				m_dBoltDiamKP = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem("BoltDiameterKP")));
				m_dBoltHoleTolKP = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem("BoltTolKP")));
			}
			else
			{
				m_sBoltTypeKP = AstorSettings.Instance.GetDefaultString("C401_Norm");
				m_sBoltSetKP = AstorSettings.Instance.GetDefaultString("C401_Garnitur");
				m_sBoltGradeKP = AstorSettings.Instance.GetDefaultString("C401_Material");
				m_dBoltDiamKP = AstorSettings.Instance.GetDefaultDouble("C401_Diameter");
				m_dBoltHoleTolKP = AstorSettings.Instance.GetDefaultDouble("C401_HoleTolerance");
			}
			// Running position in inputObjects; each segment consumes SupportBeamCount inputs
			// starting here.
			int beamIndex = 0;
			int segmentCount = Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem("SegmentCount")));
			int lastSegment = checked(segmentCount - 1);
			for (int i = 0; i <= lastSegment; i = checked(i + 1))
			{
				string prefix = "Seg_" + i + "_";
				HandRail_linear_SegmentData segment = new HandRail_linear_SegmentData();
				// Only the first segment takes its start point from the start marker; later
				// segments are linked to their predecessor instead.
				if (i == 0)
				{
					segment.StartPoint_Seg = userDefinedPoint.Point;
				}
				else
				{
					// The predecessor is passed by ref and stored back, so the list holds whatever
					// SetPreviousSegData leaves in the variable.
					HandRail_linear_SegmentData previousSegment = m_objLineSegs[checked(i - 1)];
					segment.SetPreviousSegData(ref previousSegment);
					m_objLineSegs[checked(i - 1)] = previousSegment;
				}
				// Each segment gets the run's hand-rail type before its own values are read.
				segment.HandRailType = m_iHandrailType;
				segment.PanelName = (string)Filer.ReadItem(prefix + "PanelName");
				segment.SegmentLength = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "SegmentLength")));
				segment.PreviousSegmentLength = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "PrevSegmentLength")));
				segment.StartOffset = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "StartOffset")));
				segment.EndOffset = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "EndOffset")));
				segment.BendRadius = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "BendRadius")));
				segment.MaxSpacing = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "MaxSpace")));
				// SegManualGauge exists from version 2; older segments keep the value from the
				// parameterless constructor.
				if (version >= 2)
				{
					segment.ManualGauge = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "SegManualGauge")));
				}
				double bendLength1 = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "BendLength1")));
				double bendLength2 = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "BendLength2")));
				double angleBendOffset = Conversions.ToDouble(handRailType["AngleBendOffset"]);
				segment.BendLengthPrevious = bendLength1;
				segment.BendLengthNext = bendLength2;
				segment.WhichBeam = Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "WhichBeam")));
				segment.HRPostType = (Norvolio_Enums.mwPostType)Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "HRPostType")));
				segment.HRKPType = Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "HRKPType")));
				segment.HRKPProfile = (string)Filer.ReadItem(prefix + "KPProfile");
				segment.KPStartOffset = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "KPStOffset")));
				segment.KPEndOffset = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "KPEdOffset")));
				// PostPerp exists from version 4. Older segments use 0, which makes CreateObjects
				// and GetRailPoints raise posts and rails along Z.
				if (version >= 4)
				{
					segment.PostsPerpendicular = Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "PostPerp")));
				}
				else
				{
					segment.PostsPerpendicular = 0;
				}
				segment.KPVertOffset = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "KPVertOffset")));
				segment.KPFlip = Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "KPFlip")));
				segment.KPWeld = Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "KPWeld")));
				segment.HRLocation = (Norvolio_Enums.mwHrLocation)Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "HRLocation")));
				int supportBeamCount = Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "SupportBeamCount")));
				// Example: SupportBeamCount values 2 then 1 give segment 0 inputs 0 and 1 and
				// segment 1 input 2. A count of 0 leaves the loop empty and the index unchanged.
				int lastBeamIndex = checked(beamIndex + supportBeamCount - 1);
				for (int k = beamIndex; k <= lastBeamIndex; k = checked(k + 1))
				{
					segment.AddSupportBeam = inputObjects.ElementAtOrDefault(k);
				}
				beamIndex = checked(beamIndex + supportBeamCount);
				// ManualMoved is saved as a number and turned back into a bool through Int32.
				segment.PostHaveBeenMoved = Convert.ToBoolean(Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "ManualMoved"))));
				m_lstPostIndexStart.Add(Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "PostIndexStart"))));
				m_lstPostIndexEnd.Add(Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "PostIndexEnd"))));
				// Moved posts are restored from their saved distances, and other segments
				// recompute their post locations. In both branches only the last segment gets its
				// end point from the end marker, projected onto its beam work plane, before its
				// posts are set.
				if (segment.PostHaveBeenMoved)
				{
					if (i == checked(segmentCount - 1))
					{
						segment.EndPoint_Seg = segment.GetPointOnBeamWorkPlane(userDefinedPoint2.Point);
					}
					// PostCount is read only for segments with moved posts.
					int postCount = Convert.ToInt32(RuntimeHelpers.GetObjectValue(Filer.ReadItem(prefix + "PostCount")));
					int lastPost = checked(postCount - 1);
					for (int j = 0; j <= lastPost; j = checked(j + 1))
					{
						string postPrefix = prefix + "Post-" + j + "_";
						double distance = Convert.ToDouble(RuntimeHelpers.GetObjectValue(Filer.ReadItem(postPrefix + "Distance")));
						segment.SetPostData(j, distance);
					}
				}
				else
				{
					if (i == checked(segmentCount - 1))
					{
						segment.EndPoint_Seg = segment.GetPointOnBeamWorkPlane(userDefinedPoint2.Point);
					}
					segment.CreatePostLocations();
				}
				// Overwriting, rather than always appending, keeps index i matched to segment i
				// when the list already holds entries, which the i - 1 lookup above relies on.
				if (i < m_objLineSegs.Count)
				{
					m_objLineSegs[i] = segment;
				}
				else
				{
					m_objLineSegs.Add(segment);
				}
				segment = null;
			}
		}

		/// <summary>
		/// Builds a general page, a bolt page and one page per segment. The property names passed
		/// here are the same keys that Save writes and Load reads, including the Seg_n_ prefixes.
		/// </summary>
		public void GetRulePages(IRuleUIBuilder Builder)
		{
			Builder.SheetPromptId = 190074;
			Builder.FirstPageBitmapIdx = 190000;
			Builder.SheetDimension = (IRuleUIBuilder.eSheetDimension)1;
			int page = Builder.BuildRulePage(190075, -1, 190001);
			// Selector lists are named after rule tables, such as RULE_Norvolio_HandrailType,
			// which GetHandRailType also reads.
			Builder.AddSelectorCustom(page, (string)AstCrtlDb.Instance.readUPS_PRP(190078), "HandRailType", "RULE_Norvolio_HandrailType");
			Builder.AddSelectorCustom(page, (string)AstCrtlDb.Instance.readUPS_PRP(190079), "StartConType", "RULE_Norvolio_EndConType");
			Builder.AddTextBox(page, (string)AstCrtlDb.Instance.readUPS_PRP(190080), "StartOff", typeof(double));
			Builder.AddSelectorCustom(page, (string)AstCrtlDb.Instance.readUPS_PRP(190082), "EndConType", "RULE_Norvolio_EndConType");
			Builder.AddTextBox(page, (string)AstCrtlDb.Instance.readUPS_PRP(190083), "EndOff", typeof(double));
			Builder.AddTextBox(page, (string)AstCrtlDb.Instance.readUPS_PRP(190085), "BendRadius", typeof(double));
			Builder.AddTextBox(page, (string)AstCrtlDb.Instance.readUPS_PRP(190105), "RailInsertLength", typeof(double));
			Builder.AddSelectorCustom(page, (string)AstCrtlDb.Instance.readUPS_PRP(190088), "RailConType", "RULE_Norvolio_RailConType");
			Builder.AddSelector(page, (IRuleUIBuilder.eSelectorType)2, (string)AstCrtlDb.Instance.readUPS_PRP(190086), "Weld", Enumerable.Empty<string>());
			Builder.AddTextBox(page, (string)AstCrtlDb.Instance.readUPS_PRP(190087), "WeldSize", typeof(double));
			// Post-to-beam bolts and kick-plate bolts get separate selectors, matching the two
			// groups of bolt fields.
			int boltPage = Builder.BuildRulePage(190077, -1, 190002);
			Builder.AddBoltSelector(boltPage, (string)AstCrtlDb.Instance.readUPS_PRP(190089), "BoltType", "BoltGrade", "BoltDiameter", "BoltSetName");
			Builder.AddTextBox(boltPage, (string)AstCrtlDb.Instance.readUPS_PRP(190090), "BoltTol", typeof(double));
			Builder.AddBoltSelector(boltPage, (string)AstCrtlDb.Instance.readUPS_PRP(190112), "BoltTypeKP", "BoltGradeKP", "BoltDiameterKP", "BoltSetNameKP");
			Builder.AddTextBox(boltPage, (string)AstCrtlDb.Instance.readUPS_PRP(190113), "BoltTolKP", typeof(double));
			Builder.AddSelectorCustom(boltPage, (string)AstCrtlDb.Instance.readUPS_PRP(190114), "KPBoltFix", "RULE_Norvolio_KickPlateBoltAss");
			// One page per segment, numbered like the Seg_n_ keys; with no segments the loop is
			// skipped.
			int lastSegment = checked(m_objLineSegs.Count - 1);
			for (int i = 0; i <= lastSegment; i = checked(i + 1))
			{
				int segmentPage = Builder.BuildRulePage(190076, -1, 190003);
				Builder.AddTextBox(segmentPage, (string)AstCrtlDb.Instance.readUPS_PRP(190091), "Seg_" + i + "_StartOffset", typeof(double));
				Builder.AddTextBox(segmentPage, (string)AstCrtlDb.Instance.readUPS_PRP(190092), "Seg_" + i + "_EndOffset", typeof(double));
				Builder.AddTextBox(segmentPage, (string)AstCrtlDb.Instance.readUPS_PRP(190084), "Seg_" + i + "_MaxSpace", typeof(double));
				Builder.AddTextBox(segmentPage, (string)AstCrtlDb.Instance.readUPS_PRP(190104), "Seg_" + i + "_SegManualGauge", typeof(double));
				Builder.AddCheckBox(segmentPage, (string)AstCrtlDb.Instance.readUPS_PRP(190126), $"Seg_{i}_PostPerp");
				Builder.AddSelectorCustom(segmentPage, (string)AstCrtlDb.Instance.readUPS_PRP(190093), "Seg_" + i + "_HRPostType", "RULE_Norvolio_PostType");
				Builder.AddSelectorCustom(segmentPage, (string)AstCrtlDb.Instance.readUPS_PRP(190094), "Seg_" + i + "_HRLocation", "RULE_Norvolio_PostSide");
				Builder.AddSelectorCustom(segmentPage, (string)AstCrtlDb.Instance.readUPS_PRP(190097), "Seg_" + i + "_HRKPType", "RULE_Norvolio_KickPlateBracket");
				Builder.AddSelector(segmentPage, (IRuleUIBuilder.eSelectorType)0, (string)AstCrtlDb.Instance.readUPS_PRP(190098), "Seg_" + i + "_KPProfile", new List<string>
			{
				"F"
			});
				Builder.AddTextBox(segmentPage, (string)AstCrtlDb.Instance.readUPS_PRP(190099), "Seg_" + i + "_KPStOffset", typeof(double));
				Builder.AddTextBox(segmentPage, (string)AstCrtlDb.Instance.readUPS_PRP(190100), "Seg_" + i + "_KPEdOffset", typeof(double));
				Builder.AddCheckBox(segmentPage, (string)AstCrtlDb.Instance.readUPS_PRP(190102), "Seg_" + i + "_KPFlip");
				Builder.AddCheckBox(segmentPage, (string)AstCrtlDb.Instance.readUPS_PRP(190103), "Seg_" + i + "_KPWeld");
				// Bend lengths are offered on every segment except the last. With three segments,
				// segments 0 and 1 show them and segment 2 does not; a single segment shows none.
				if (i == 0)
				{
					if (m_objLineSegs.Count > 1)
					{
						Builder.AddTextBox(segmentPage, (string)AstCrtlDb.Instance.readUPS_PRP(190095), "Seg_" + i + "_BendLength1", typeof(double));
						Builder.AddTextBox(segmentPage, (string)AstCrtlDb.Instance.readUPS_PRP(190096), "Seg_" + i + "_BendLength2", typeof(double));
					}
				}
				else if (i != checked(m_objLineSegs.Count - 1))
				{
					Builder.AddTextBox(segmentPage, (string)AstCrtlDb.Instance.readUPS_PRP(190095), "Seg_" + i + "_BendLength1", typeof(double));
					Builder.AddTextBox(segmentPage, (string)AstCrtlDb.Instance.readUPS_PRP(190096), "Seg_" + i + "_BendLength2", typeof(double));
				}
			}
		}

		/// <summary>
		/// Generates all parts from m_objLineSegs and the joint inputs. Any exception is printed
		/// and swallowed, and the objects created so far are still passed to the joint. The early
		/// return for too few inputs skips that hand-over.
		/// </summary>
		public void CreateObjects()
		{
			// The joint is opened by JointId; its inputs are the beams followed by the two markers
			// that Query wrote.
			IJoint joint = DatabaseManager.Open(JointId) as IJoint;
			IEnumerable<FilerObject> inputObjects = joint.InputObjects;
			List<CreatedObjectInformation> createdObjects = new List<CreatedObjectInformation>();
			try
			{
				// Two or fewer inputs means there is no beam besides the markers, so nothing is
				// built.
				if (inputObjects.Count() <= 2)
				{
					return;
				}
				UserDefinedPoint startMarker = inputObjects.ElementAt(checked(inputObjects.Count() - 2)) as UserDefinedPoint;
				UserDefinedPoint endMarker = inputObjects.ElementAt(checked(inputObjects.Count() - 1)) as UserDefinedPoint;
				// Lookup tables are read once for the whole run. AMPostOffsets goes to each post
				// creator and is also searched by slope for sloped bolts. Brackets are matched by
				// key, and grating offsets by rail type and grating index.
				DataTable postOffsets = Common.GetDatabaseData("AMPostOffsets");
				DataTable kickPlateBrackets = Common.GetDatabaseData("KickPlateBracket");
				DataTable gratingOffsets = Common.GetDatabaseData("KPGratingOffset");
				DataRow handRailType = GetHandRailType(m_iHandrailType);
				DataRow bracketRow = null;
				string material = Conversions.ToString(handRailType["Material"]);
				DataRow gratingRow = null;
				// Comma-separated label lists from the type row. For angle and rail bends, index 0
				// is used for the hand rail and index 1 for mid rails. Horizontal labels are
				// indexed by closure kind at the run ends and always use index 0 for rail bends.
				string[] angleBendLabels = handRailType["AngleBendLabelDef"].ToString().Split(',');
				string[] railBendLabels = handRailType["RailBendLabelDef"].ToString().Split(',');
				string[] horizBendLabels = handRailType["HorizBendLabelDef"].ToString().Split(',');
				// Running numbers passed by ref to the create and finalise helpers, so numbering
				// continues across segments.
				int segIndex = 0;
				int postNo = 0;
				int fittingNo = 0;
				int weldNo = 0;
				int boltNo = 0;
				int kickPlateNo = 0;
				// segHeights gets at most one list of level heights per segment, and segPosts gets
				// exactly one post list per segment. The rail and weld stages index both by
				// segment.
				ArrayList segHeights = new ArrayList();
				ArrayList segPosts = new ArrayList();
				// Declared outside the loop, so a segment whose kick-plate branch sets no axis
				// keeps the previous segment's value.
				Beam.eRefAxis refAxis = default(Beam.eRefAxis);
				foreach (HandRail_linear_SegmentData seg in m_objLineSegs)
				{
					List<FilerObject> posts = new List<FilerObject>();
					// The post record drives post type, kick-plate distance, bolting and hole
					// layout for every post in this segment.
					DataRow postRecord = seg.PostDataRecord;
					bool heightsAdded = false;
					// The first and last segments project the markers onto their beam work planes
					// and store the result back into the markers.
					if (segIndex == 0)
					{
						seg.StartPoint_Seg = seg.GetPointOnBeamWorkPlane(startMarker.Point);
						startMarker.Point = seg.StartPoint_Seg;
					}
					if (segIndex == checked(m_objLineSegs.Count - 1))
					{
						seg.EndPoint_Seg = seg.GetPointOnBeamWorkPlane(endMarker.Point);
						endMarker.Point = seg.EndPoint_Seg;
					}
					// Posts are respaced only when the segment length differs from the recorded
					// one; Query sets the two equal.
					if (seg.PreviousSegmentLength != seg.SegmentLength)
					{
						seg.ReSpacePostLocations();
					}
					// Post type comes from the segment's post record. Type 4 skips the bracket and
					// grating lookups, so bracketRow and gratingRow keep the previous segment's
					// rows or stay null.
					int postType = Conversions.ToInteger(postRecord["HandRailType"]);
					if (postType != 4)
					{
						// First throws InvalidOperationException when no row matches, and the
						// outer catch turns that into a printed message.
						bracketRow = kickPlateBrackets.AsEnumerable()
							.Where((DataRow myRow) => myRow.Field<int>("Key") == seg.HRKPType)
							.Select((DataRow myRow) => myRow).First();
						string gratingIndex = Conversions.ToString(bracketRow["GratingIndex"]);
						gratingRow = gratingOffsets.AsEnumerable()
							.Where((DataRow myRow) => myRow.Field<int>("HandRailType") == postType && Operators.CompareString(myRow.Field<string>("GratingIndex"), gratingIndex, false) == 0)
							.Select((DataRow myRow) => myRow).First();
					}
					StraightBeam kickPlate = null;
					// A kick plate is made only when the segment has a bracket type and the post
					// record's PostToKPBack is above -1.
					if (seg.HRKPType != 0 && Operators.ConditionalCompareObjectGreater(postRecord["PostToKPBack"], -1, false))
					{
						double postToKPBack = Conversions.ToDouble(postRecord["PostToKPBack"]);
						double offsetToCentre = Conversions.ToDouble(gratingRow["OffsetToCentre"]);
						Point3d kpStart = null;
						Point3d kpEnd = null;
						// KPFlip and the post type choose which side of the posts the kick plate
						// sits on: the back distance is negated and the reference axis switches
						// between kMidLeft and kMidRight. Other KPFlip values leave kpStart and
						// kpEnd null.
						if (seg.KPFlip == 0 || seg.KPFlip == 1)
						{
							switch (postType)
							{
								case 0:
								case 2:
									if (seg.KPFlip == 0)
									{
										kpStart = seg.get_KPStartPoint(postToKPBack, -offsetToCentre, null);
										kpEnd = seg.get_KPEndPoint(postToKPBack, -offsetToCentre, null);
										refAxis = Beam.eRefAxis.kMidLeft;
									}
									else
									{
										kpStart = seg.get_KPStartPoint(-postToKPBack, -offsetToCentre, null);
										kpEnd = seg.get_KPEndPoint(-postToKPBack, -offsetToCentre, null);
										refAxis = Beam.eRefAxis.kMidRight;
									}
									break;
								case 1:
								case 3:
									{
										Norvolio_Enums.mwHrLocation hRLocation = seg.HRLocation;
										// The unsigned compare accepts HRLocation values 0 and 1,
										// plus mwSideLeft; other locations set no points.
										if ((uint)hRLocation <= 1u || hRLocation == Norvolio_Enums.mwHrLocation.mwSideLeft)
										{
											// When the side vector runs with the work-plane
											// vector, the plate goes to the negative side with
											// kMidRight; otherwise it goes to the positive side
											// with kMidLeft.
											if (seg.VectorSegSide.IsCodirectionalTo(seg.GetVectorOnBeamWorkPlane(), new Tol(0.0001, 0.0001)))
											{
												kpStart = seg.get_KPStartPoint(-postToKPBack, -offsetToCentre, null);
												kpEnd = seg.get_KPEndPoint(-postToKPBack, -offsetToCentre, null);
												refAxis = Beam.eRefAxis.kMidRight;
											}
											else
											{
												kpStart = seg.get_KPStartPoint(postToKPBack, -offsetToCentre, null);
												kpEnd = seg.get_KPEndPoint(postToKPBack, -offsetToCentre, null);
												refAxis = Beam.eRefAxis.kMidLeft;
											}
										}
										break;
									}
							}
						}
						// The kick plate's own axis is world Z, and its material comes from the
						// hand-rail type row.
						kickPlate = new StraightBeam(seg.HRKPProfile, kpStart, kpEnd, Vector3d.kZAxis);
						((AtomicElement)kickPlate).Material = material;
						((Beam)kickPlate).RefAxis = refAxis;
						FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref kickPlate, ref createdObjects, "Kickprofile", ref kickPlateNo);
					}
					// With PostCount 0, lastPost is -1 and no post is attempted.
					int lastPost = checked(seg.PostCount - 1);
					for (int postIndex = 0; postIndex <= lastPost; postIndex = checked(postIndex + 1))
					{
						string error = "";
						// Segments carried by exactly one bent beam get no posts from this loop;
						// the fallback after it still records their heights.
						if (seg.get_SupportBeamCount(Norvolio_Enums.eMW_SupportBeamCountType.BentBeamCount) != 1)
						{
							// A new creator is made for each post, bound to the segment's support
							// beam. FoundData must succeed before the creator is configured;
							// otherwise its error is printed.
							CreatePostAtStraightBeam postCreator = new CreatePostAtStraightBeam(seg.GetSupportBeam.GetObjectId(), 0.0);
							if (postCreator.FoundData(ref error))
							{
								postCreator.Material = material;
								// Posts stand perpendicular to the beam only when
								// PostsPerpendicular is above 0; otherwise the creator keeps its
								// own orientation.
								if (seg.PostsPerpendicular > 0)
								{
									postCreator.SetPostPerpToBeam(seg.VectorPerp);
								}
								// Rail diameters come from the DSTV H1 value of the hand-rail and
								// mid-rail profiles.
								ProfileType handRailProfile = ProfilesManager.GetProfileType(new ProfileName(handRailType["HandRailProfile"].ToString()));
								ProfileType midRailProfile = ProfilesManager.GetProfileType(new ProfileName(handRailType["MidRailProfile"].ToString()));
								postCreator.BallDiameter = Conversions.ToDouble(handRailType["BallDiameter"]);
								postCreator.RailDiameters(handRailProfile.GetDSTVValues().H1, midRailProfile.GetDSTVValues().H1);
								// PostData returns one height step per rail level, which are
								// summed later to place rails and welds. Only the first result in
								// each segment is kept for the rails.
								List<double> heights = postCreator.PostData(postRecord, Conversions.ToString(handRailType["PostProfile"]), postOffsets, bracketRow, gratingRow);
								if (!heightsAdded)
								{
									segHeights.Add(heights);
									heightsAdded = true;
								}
								bool created = false;
								SpecialPart post = null;
								Plane postPlane = null;
								// Defaults for the post direction, the bolt ray direction and the
								// bolt Y axis. Rail types 1 and 3 replace the ray direction and Y
								// axis once the post exists.
								Vector3d segLength = seg.VectorSegLength;
								double startValue = postCreator.StartValue;
								Vector3d rayDirection = Vector3d.kZAxis;
								Vector3d boltYVector = GeometryFunctions.GetVectorInverse(seg.VectorSegSide, false);
								object railType = postRecord["HandRailType"];
								CreatedObjectInformation postInfo;
								// In every branch the post goes at the segment's post point, moved
								// back along the work-plane vector by SegPostAdjustment. Type 4
								// posts also get a plane transformed into a frame aligned with the
								// horizontal run, and that non-null postPlane later triggers the
								// slope offset for their bolts.
								if (Operators.ConditionalCompareObjectEqual(railType, 4, false))
								{
									// The end point is dropped to the start's height, so a sloped
									// run still gives a level direction; sideDirection is its
									// horizontal perpendicular.
									Vector3d flatDirection = GeometryFunctions.GetVectorBetweenPoints(seg.StartPoint_Seg, new Point3d(seg.EndPoint_Seg.x, seg.EndPoint_Seg.y, seg.StartPoint_Seg.z)).Normalize();
									Vector3d sideDirection = flatDirection.CrossProduct(Vector3d.kZAxis).Normalize();
									Matrix3d alignCoordSys = Matrix3d.GetAlignCoordSys(seg.StartPoint_Seg, flatDirection, sideDirection, Vector3d.kZAxis, Point3d.kOrigin, Vector3d.kXAxis, Vector3d.kYAxis, Vector3d.kZAxis);
									postPlane = new Plane(seg.StartPoint_Seg, seg.VectorPerp);
									postPlane.TransformBy(alignCoordSys);
									postInfo = postCreator.Create(GeometryFunctions.GetPointInDirection(seg[postIndex][0], seg.GetVectorOnBeamWorkPlane(), -seg.SegPostAdjustment), GeometryFunctions.GetVectorInverse(seg.GetSegmentVector, false), postPlane, ref postNo, ref post, ref created);
								}
								else if (Operators.ConditionalCompareObjectEqual(railType, 3, false))
								{
									// For types 3 and 1, the run vector is flipped when the side
									// vector runs with the work-plane vector. After creation, the
									// bolt ray points sideways and the bolt Y axis follows the
									// post's Z axis.
									if (seg.VectorSegSide.IsCodirectionalTo(seg.GetVectorOnBeamWorkPlane(), new Tol(0.0001, 0.0001)))
									{
										segLength = GeometryFunctions.GetVectorInverse(segLength, false);
									}
									postInfo = postCreator.Create(GeometryFunctions.GetPointInDirection(seg[postIndex][0], seg.GetVectorOnBeamWorkPlane(), -seg.SegPostAdjustment), segLength, null, ref postNo, ref post, ref created);
									rayDirection = seg.VectorSegSide;
									boltYVector = GeometryFunctions.GetMatrixComponent(((ActiveConstructionElement)post).CS, Norvolio_Enums.norvalin_eMatrixVectors.norvalin_ZVector);
								}
								else if (Operators.ConditionalCompareObjectEqual(railType, 1, false))
								{
									if (seg.VectorSegSide.IsCodirectionalTo(seg.GetVectorOnBeamWorkPlane(), new Tol(0.0001, 0.0001)))
									{
										segLength = GeometryFunctions.GetVectorInverse(segLength, false);
									}
									postInfo = postCreator.Create(GeometryFunctions.GetPointInDirection(seg[postIndex][0], seg.GetVectorOnBeamWorkPlane(), -seg.SegPostAdjustment), segLength, null, ref postNo, ref post, ref created);
									rayDirection = seg.VectorSegSide;
									boltYVector = GeometryFunctions.GetMatrixComponent(((ActiveConstructionElement)post).CS, Norvolio_Enums.norvalin_eMatrixVectors.norvalin_ZVector);
								}
								else
								{
									// Other types face along the run when KPFlip is above 0 and
									// against it otherwise.
									postInfo = postCreator.Create(GeometryFunctions.GetPointInDirection(seg[postIndex][0], seg.GetVectorOnBeamWorkPlane(), -seg.SegPostAdjustment), (seg.KPFlip > 0) ? segLength : GeometryFunctions.GetVectorInverse(segLength, false), null, ref postNo, ref post, ref created);
								}
								// Bolts and kick-plate fixings are made only for posts that the
								// creator actually created.
								if (created)
								{
									posts.Add(post);
									createdObjects.Add(postInfo);
									if (Operators.ConditionalCompareObjectEqual(postRecord["PostBolted"], 1, false))
									{
										// Each straight support beam is tried in turn with a ray
										// that starts at the post origin moved startValue along
										// the post's Z axis. The first beam the ray hits gets the
										// bolt and the search stops; beams it misses are skipped.
										int lastBeam = checked(seg.get_SupportBeamCount(Norvolio_Enums.eMW_SupportBeamCountType.StraightBeamCount) - 1);
										for (int i = 0; i <= lastBeam; i = checked(i + 1))
										{
											IntersectionRay ray = new IntersectionRay((Beam)(object)seg.get_GetSupportBeamByIndex(i, Norvolio_Enums.eMW_SupportBeamCountType.StraightBeamCount), 500.0, 500.0);
											ray.BodyResolution = BodyContext.eBodyContext.kDetailed;
											Point3d rayStart = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetMatrixOrigin(((ActiveConstructionElement)post).CS), GeometryFunctions.GetMatrixComponent(((ActiveConstructionElement)post).CS, Norvolio_Enums.norvalin_eMatrixVectors.norvalin_ZVector), startValue);
											int hint = 0;
											if (!ray.IntersectWith(rayStart, rayDirection, ref hint))
											{
												continue;
											}
											List<FilerObject> boltObjects = new List<FilerObject>();
											boltObjects.Add(seg.get_GetSupportBeamByIndex(i, Norvolio_Enums.eMW_SupportBeamCountType.StraightBeamCount));
											boltObjects.Add(post);
											// The bolt sits at the highest Z point of the ray's
											// intersection with the beam.
											Point3d boltPoint = ray.GetHighestZPoint;
											// On sloped type 4 posts the bolt is moved along the
											// run by an offset looked up by slope. The slope is
											// rounded to whole degrees and must satisfy AngleMin
											// <= angle < AngleMax, and the post key must equal one
											// entry of the comma-separated PostKeys. The run vector is
											// flipped when it points down, so the shift always
											// goes uphill.
											if (Operators.ConditionalCompareObjectEqual(postRecord["HandRailType"], 4, false) && !Information.IsNothing(postPlane))
											{
												// Worked example: a normal at 60 degrees to the XY
												// plane gives slope = 180 - (60 + 90) = 30 degrees,
												// so angle is "30". A row with AngleMin 30 and
												// AngleMax 35 would then match.
												double normalAngle = postPlane.Normal.GetAngleTo(Plane.kXYPlane);
												double rightAngle = Math.PI / 2.0;
												double slope = Math.PI - (normalAngle + rightAngle);
												string angle = Math.Round(GeometryFunctions.ToDegrees(slope), 0).ToString();
												List<DataRow> offsetRows = postOffsets.AsEnumerable()
													.Where((DataRow D) => Conversions.ToBoolean(Operators.CompareObjectLessEqual(D["AngleMin"], angle, false)) && Conversions.ToBoolean(Operators.CompareObjectGreater(D["AngleMax"], angle, false)) && D["PostKeys"].ToString().Split(',').Select((string K) => K.Trim()).Contains(Conversions.ToString(postRecord["Key"])))
													.ToList();
												if (offsetRows.Count > 0)
												{
													boltPoint = GeometryFunctions.GetPointInDirection(boltPoint, (seg.VectorSegLength.z < 0.0) ? GeometryFunctions.GetVectorInverse(seg.VectorSegLength, false) : seg.VectorSegLength, Conversions.ToDouble(offsetRows.First()["Offset"]));
												}
											}
											// Post bolts use the post record's hole counts and
											// spacings and assembly location 0.
											CreateBoltAt(ref createdObjects, boltPoint, seg.VectorSegLength.Normalize(), boltYVector.Normalize(), m_sBoltType, m_sBoltSet, m_sBoltGrade, m_dBoltDiam, m_dBoltHoleTol, Conversions.ToInteger(postRecord["HoleNX"]), Conversions.ToInteger(postRecord["HoleNY"]), Conversions.ToDouble(postRecord["HoleDX"]), Conversions.ToDouble(postRecord["HoleDY"]), boltObjects, 0, ref boltNo);
											break;
										}
									}
									if (!Information.IsNothing(kickPlate))
									{
										// The fixing point starts at the post origin and moves
										// OffsetToCentre against VectorPerp. It then moves
										// HealToHole plus half the post profile's H1 along the
										// chosen run direction, and finally PostToKPBack along the
										// post's Y axis. For example, HealToHole 30 and H1 60 give
										// 30 + 30 = 60 along the run.
										double centreOffset = Conversions.ToDouble(gratingRow["OffsetToCentre"]);
										double heelToHole = Conversions.ToDouble(bracketRow["HealToHole"]);
										double halfPostWidth = ProfilesManager.GetProfileType(new ProfileName(handRailType["PostProfile"].ToString())).GetDSTVValues().H1 / 2.0;
										Point3d fixingPoint = GeometryFunctions.GetMatrixOrigin(((ActiveConstructionElement)post).CS);
										fixingPoint = GeometryFunctions.GetPointInDirection(fixingPoint, new Vector3d(seg.VectorPerp).Normalize().Negate(), centreOffset);
										Vector3d fixingDirection = null;
										// Bracket Direction 2, compared with any other value,
										// picks the run direction or its inverse. For types 0 and
										// 2 the choice is combined with KPFlip, and for types 1
										// and 3 with the side test. Other post types leave
										// fixingDirection null.
										switch (postType)
										{
											case 0:
											case 2:
												if (Operators.ConditionalCompareObjectEqual(bracketRow["Direction"], 2, false))
												{
													fixingDirection = (seg.KPFlip > 0) ? seg.VectorSegLength : GeometryFunctions.GetVectorInverse(seg.VectorSegLength, false);
												}
												else
												{
													fixingDirection = (seg.KPFlip > 0) ? GeometryFunctions.GetVectorInverse(seg.VectorSegLength, false) : seg.VectorSegLength;
												}
												break;
											case 1:
											case 3:
												if (seg.VectorSegSide.IsCodirectionalTo(seg.GetVectorOnBeamWorkPlane(), new Tol(0.0001, 0.0001)))
												{
													fixingDirection = Operators.ConditionalCompareObjectEqual(bracketRow["Direction"], 2, false) ? seg.VectorSegLength : GeometryFunctions.GetVectorInverse(seg.VectorSegLength, false);
												}
												else
												{
													fixingDirection = Operators.ConditionalCompareObjectEqual(bracketRow["Direction"], 2, false) ? GeometryFunctions.GetVectorInverse(seg.VectorSegLength, false) : seg.VectorSegLength;
												}
												break;
										}
										fixingPoint = GeometryFunctions.GetPointInDirection(fixingPoint, fixingDirection, heelToHole + halfPostWidth);
										fixingPoint = GeometryFunctions.GetPointInDirection(fixingPoint, GeometryFunctions.GetMatrixComponent(((ActiveConstructionElement)post).CS, Norvolio_Enums.norvalin_eMatrixVectors.norvalin_YVector), Conversions.ToDouble(postRecord["PostToKPBack"]));
										List<FilerObject> fixingObjects = new List<FilerObject>();
										fixingObjects.Add(kickPlate);
										fixingObjects.Add(post);
										// KPWeld 0 bolts the plate with one column of NYDirection
										// bolts at DYDirection spacing, using the kick-plate bolt
										// settings and m_iKPBoltFix. KPWeld 1 welds it, and any
										// other value adds no fixing.
										switch (seg.KPWeld)
										{
											case 0:
												CreateBoltAt(ref createdObjects, fixingPoint, seg.VectorSegLength.Normalize(), seg.VectorPerp.Normalize(), m_sBoltTypeKP, m_sBoltSetKP, m_sBoltGradeKP, m_dBoltDiamKP, m_dBoltHoleTolKP, 1, Conversions.ToInteger(bracketRow["NYDirection"]), 1.0, Conversions.ToDouble(bracketRow["DYDirection"]), fixingObjects, m_iKPBoltFix, ref boltNo);
												break;
											case 1:
												Common.CreateWeldAt(ref createdObjects, m_iWeld, m_dWeldSize, post, kickPlate, fixingPoint, Vector3d.kXAxis, Vector3d.kYAxis, ref weldNo);
												break;
										}
									}
								}
							}
							else
							{
								DebugUtilities.PrintMessage(AstCrtlDb.Instance.readGUI_PRP(190050), true);
								DebugUtilities.PrintMessage(error, true);
							}
						}
					}
					// When no post was created, a creator is still built, only to obtain the level
					// heights, so segHeights gets an entry for this segment.
					if (posts.Count == 0)
					{
						CreatePostAtStraightBeam postCreator2 = new CreatePostAtStraightBeam(seg.GetSupportBeam.GetObjectId(), 0.0);
						string Error2 = "";
						if (postCreator2.FoundData(ref Error2))
						{
							ProfileType handRailProfile2 = ProfilesManager.GetProfileType(new ProfileName(handRailType["HandRailProfile"].ToString()));
							ProfileType midRailProfile2 = ProfilesManager.GetProfileType(new ProfileName(handRailType["MidRailProfile"].ToString()));
							postCreator2.BallDiameter = Conversions.ToDouble(handRailType["BallDiameter"]);
							postCreator2.RailDiameters(handRailProfile2.GetDSTVValues().H1, midRailProfile2.GetDSTVValues().H1);
							List<double> heights2 = postCreator2.PostData(postRecord, Conversions.ToString(handRailType["PostProfile"]), postOffsets, bracketRow, gratingRow);
							if (!heightsAdded)
							{
								segHeights.Add(heights2);
								heightsAdded = true;
							}
						}
						else
						{
							DebugUtilities.PrintMessage(AstCrtlDb.Instance.readGUI_PRP(190050), true);
							DebugUtilities.PrintMessage(Error2, true);
						}
					}
					// The post list is stored even when empty, keeping segPosts one-to-one with
					// the segments.
					segPosts.Add(posts);
					segIndex = checked(segIndex + 1);
				}
				// Set for each level below; after the loop they hold the hand rail's end points,
				// because the hand rail is the last level built.
				Point3d railStart = null;
				Point3d railEnd = null;
				int handRailNo = 0;
				int midRailNo = 0;
				PolyBeam railBeam = null;
				List<FilerObject> rails = new List<FilerObject>();
				if (segHeights.Count > 0)
				{
					// The number of rail levels is taken from the first segment's heights. The
					// last level is the hand rail and every lower level is a mid rail. With no
					// heights, no rails are made and a message is printed.
					int lastLevel = checked(((List<double>)segHeights[0]).Count - 1);
					for (int level = 0; level <= lastLevel; level = checked(level + 1))
					{
						string railName;
						bool isHandRail = false;
						PolyBeamByCorners polyBeamByCorners;
						if (level == lastLevel)
						{
							polyBeamByCorners = new PolyBeamByCorners(Conversions.ToString(handRailType["HandRailProfile"]));
							railName = "HR_HandRail";
							isHandRail = true;
						}
						else
						{
							polyBeamByCorners = new PolyBeamByCorners(Conversions.ToString(handRailType["MidRailProfile"]));
							railName = "HR_MidRail";
						}
						polyBeamByCorners.Material = material;
						int railNo;
						// RailConType 0 and 1 make one PolyBeam per level with rounded corners.
						// Type 2 splits it using corner shortenings from each segment's bend
						// lengths and adds bend fittings and welds. Other values create no rails.
						switch (m_iRailConType)
						{
							case 0:
							case 1:
								{
									List<Point3d> railPoints = GetRailPoints(level, segHeights, m_dRailInsertLength);
									railStart = railPoints.First();
									railEnd = railPoints.Last();
									polyBeamByCorners.AddPoints = railPoints;
									polyBeamByCorners.BendRadius = m_dStandardBendRadius;
									polyBeamByCorners.CornerShortening = false;
									polyBeamByCorners.OffSet = 0.0;
									polyBeamByCorners.InitialiseGeometry();
									// railNo is passed by ref and copied back to the counter for
									// its kind, so hand rails and mid rails are numbered
									// independently.
									railNo = isHandRail ? handRailNo : midRailNo;
									if (polyBeamByCorners.Create(ref createdObjects, ref railBeam, railName, ref railNo))
									{
										rails.Add(railBeam);
									}
									if (isHandRail)
									{
										handRailNo = railNo;
									}
									else
									{
										midRailNo = railNo;
									}
									break;
								}
							case 2:
								{
									List<Point3d> railPoints2 = GetRailPoints(level, segHeights, m_dRailInsertLength);
									railStart = railPoints2.First();
									railEnd = railPoints2.Last();
									polyBeamByCorners.AddPoints = railPoints2;
									polyBeamByCorners.BendRadius = m_dStandardBendRadius;
									polyBeamByCorners.CornerShortening = true;
									// One shortening pair per segment, in list order, taken from
									// the bend lengths set on the segment pages.
									polyBeamByCorners.AddCornerShortenings = (from y in m_objLineSegs
																			  select new CornerShorteningValues(y.BendLengthPrevious, y.BendLengthNext)).ToList();
									polyBeamByCorners.OffSet = 0.0;
									polyBeamByCorners.InitialiseGeometry();
									List<FilerObject> railParts = new List<FilerObject>();
									railNo = isHandRail ? handRailNo : midRailNo;
									if (polyBeamByCorners.Create(ref createdObjects, ref railParts, angleBendLabels[isHandRail ? 0 : 1], railBendLabels[isHandRail ? 0 : 1], horizBendLabels[0], m_iWeld, m_dWeldSize, ref weldNo, railName, ref railNo, ref fittingNo))
									{
										rails.AddRange(railParts);
									}
									if (isHandRail)
									{
										handRailNo = railNo;
									}
									else
									{
										midRailNo = railNo;
									}
									break;
								}
						}
					}
				}
				else
				{
					DebugUtilities.PrintMessage(AstCrtlDb.Instance.readGUI_PRP(190049), true);
				}
				// Closure fittings are added only when RailConType is not 1, because with 1
				// GetRailPoints already adds closure bend points to the hand rail itself.
				if (m_iRailConType != 1)
				{
					if (m_iStartConType == 1)
					{
						int bendIndex = -1;
						// Index 0 is used when the first segment's posts are perpendicular or its
						// start plane is parallel to XY. Index 0 then calls CreateCBAtPoint, while
						// index 1 calls CreateACBAtPoint with the run's slope and fills #TYPE and
						// #ANGLE in the label.
						bendIndex = ((m_objLineSegs.First().PostsPerpendicular == 0) ? ((!m_objLineSegs.First().PlaneAtStart.IsParallel(Plane.kXYPlane, new Tol(0.0001, 0.0001))) ? 1 : 0) : 0);
						string label = horizBendLabels[bendIndex];
						double bendAngle = 0.0;
						if (bendIndex == 1)
						{
							string bendType = "";
							bendAngle = m_objLineSegs.First().VectorSegLength.GetAngleTo(Plane.kXYPlane);
							// The lower end gets Btm, so a rising first segment gives Btm at the
							// start. A slope of 0.2 rad fills #ANGLE with 11.5, which is 11.459
							// degrees rounded to one decimal.
							bendType = (m_objLineSegs.First().StartPoint_Seg.z < m_objLineSegs.First().EndPoint_Seg.z) ? "Btm" : "Top";
							label = label.Replace("#TYPE", bendType).Replace("#ANGLE", Math.Round(GeometryFunctions.ToDegrees(bendAngle), 1).ToString());
						}
						SpecialPart specialPart = null;
						switch (bendIndex)
						{
							case 0:
								specialPart = NorvolioSTDComponents.CreateCBAtPoint(railStart, Conversions.ToString(handRailType["HandRailProfile"]), GeometryFunctions.GetVectorInverse(m_objLineSegs.First().VectorSegLength, false), null, new Vector3d(300.0, 0.0, 0.0), new Vector3d(0.0, 457.0, 0.0), m_dStandardBendRadius, Norvolio_Enums.mwBendType.mwBendClosure, label, material);
								break;
							case 1:
								specialPart = NorvolioSTDComponents.CreateACBAtPoint(railStart, Conversions.ToString(handRailType["HandRailProfile"]), GeometryFunctions.GetVectorInverse(m_objLineSegs.First().VectorSegLength, false), null, bendAngle, new Vector3d(0.0, 457.0, 0.0), m_dStandardBendRadius, Norvolio_Enums.mwBendType.mwBendClosure, label, material);
								break;
						}
						// The fitting is welded to the first entry of rails at the rail's start,
						// but only when finalising succeeded.
						if (FinaliseObjects.FinalizeObjectAsCreatedObjectInformation(ref specialPart, ref createdObjects, "HR_Fitting", ref fittingNo))
						{
							Common.CreateWeldAt(ref createdObjects, m_iWeld, m_dWeldSize, rails[0], specialPart, railStart, Vector3d.kXAxis, Vector3d.kYAxis, ref weldNo);
						}
					}
					// Same as the start closure, but at the last segment's end with the run vector
					// not inverted. Its Btm/Top test compares z the other way round, so again the
					// lower end gets Btm.
					if (m_iEndConType == 1)
					{
						int endBendIndex = -1;
						endBendIndex = ((m_objLineSegs.Last().PostsPerpendicular == 0) ? ((!m_objLineSegs.Last().PlaneAtStart.IsParallel(Plane.kXYPlane, new Tol(0.0001, 0.0001))) ? 1 : 0) : 0);
						string endLabel = horizBendLabels[endBendIndex];
						double endBendAngle = 0.0;
						if (endBendIndex == 1)
						{
							string endBendType = "";
							endBendAngle = m_objLineSegs.Last().VectorSegLength.GetAngleTo(Plane.kXYPlane);
							endBendType = (m_objLineSegs.Last().EndPoint_Seg.z < m_objLineSegs.Last().StartPoint_Seg.z) ? "Btm" : "Top";
							endLabel = endLabel.Replace("#TYPE", endBendType).Replace("#ANGLE", Math.Round(GeometryFunctions.ToDegrees(endBendAngle), 1).ToString());
						}
						SpecialPart specialPart2 = null;
						switch (endBendIndex)
						{
							case 0:
								specialPart2 = NorvolioSTDComponents.CreateCBAtPoint(railEnd, Conversions.ToString(handRailType["HandRailProfile"]), m_objLineSegs.Last().VectorSegLength, null, new Vector3d(300.0, 0.0, 0.0), new Vector3d(0.0, 457.0, 0.0), m_dStandardBendRadius, Norvolio_Enums.mwBendType.mwBendClosure, endLabel, material);
								break;
							case 1:
								specialPart2 = NorvolioSTDComponents.CreateACBAtPoint(railEnd, Conversions.ToString(handRailType["HandRailProfile"]), m_objLineSegs.Last().VectorSegLength, null, endBendAngle, new Vector3d(0.0, 457.0, 0.0), m_dStandardBendRadius, Norvolio_Enums.mwBendType.mwBendClosure, endLabel, material);
								break;
						}
						if (FinaliseObjects.FinalizeObjectAsCreatedObjectInformation(ref specialPart2, ref createdObjects, "HR_Fitting", ref fittingNo))
						{
							Common.CreateWeldAt(ref createdObjects, m_iWeld, m_dWeldSize, rails[0], specialPart2, railEnd, Vector3d.kXAxis, Vector3d.kYAxis, ref weldNo);
						}
					}
				}
				// Each post is welded to the rail at every level. Heights are summed as the loop
				// runs, and each weld point is the post origin raised by the running sum along
				// postUp; heights 400 and 500 give welds at 400 and 900.
				int lastSegment = checked(segPosts.Count - 1);
				for (int j = 0; j <= lastSegment; j = checked(j + 1))
				{
					List<FilerObject> segmentPosts = (List<FilerObject>)segPosts[j];
					List<double> heights = (List<double>)segHeights[j];
					Vector3d postUp = null;
					// postUp follows the inverted VectorPerp for perpendicular posts and Z
					// otherwise, the same rule GetRailPoints uses to raise the rails.
					postUp = ((m_objLineSegs[j].PostsPerpendicular == 1) ? GeometryFunctions.GetVectorInverse(m_objLineSegs[j].VectorPerp, false).Normalize() : Vector3d.kZAxis);
					int lastPost = checked(segmentPosts.Count - 1);
					for (int i = 0; i <= lastPost; i = checked(i + 1))
					{
						SpecialPart segmentPost = (SpecialPart)(object)segmentPosts[i];
						double height = 0.0;
						int lastHeight = checked(heights.Count - 1);
						for (int k = 0; k <= lastHeight; k = checked(k + 1))
						{
							height += heights[k];
							// The top level welds to rails[Math.Round(rails.Count / 2.0)] and
							// lower levels weld to the first rail. Math.Round rounds halves to
							// even, so 2 rails give index 1, 3 give 2 and 5 give 2.
							if (k == checked(heights.Count - 1))
							{
								Common.CreateWeldAt(ref createdObjects, m_iWeld, m_dWeldSize, rails[checked((int)Math.Round(rails.Count / 2.0))], segmentPost, GeometryFunctions.GetPointInDirection(GeometryFunctions.GetMatrixOrigin(((ActiveConstructionElement)segmentPost).CS), postUp, height), Vector3d.kXAxis, Vector3d.kYAxis, ref weldNo);
							}
							else
							{
								Common.CreateWeldAt(ref createdObjects, m_iWeld, m_dWeldSize, rails.First(), segmentPost, GeometryFunctions.GetPointInDirection(GeometryFunctions.GetMatrixOrigin(((ActiveConstructionElement)segmentPost).CS), postUp, height), Vector3d.kXAxis, Vector3d.kYAxis, ref weldNo);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are printed, not rethrown, so the joint keeps whatever was created before
				// the failure.
				ProjectData.SetProjectError(ex);
				DebugUtilities.PrintMessage(ex.Message, true);
				ProjectData.ClearProjectError();
			}
			// Reached after success or after a caught exception, but not after the early return
			// for too few inputs.
			joint.SetCreatedObjects((IEnumerable<CreatedObjectInformation>)createdObjects, true);
		}

		/// <summary>
		/// Rule table name; loadDefaultValues reads the same table without the AstorRules prefix.
		/// </summary>
		public string GetTableName()
		{
			return "AstorRules.RULE_Norvolio_Handrail";
		}

		public ObjectId JointId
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
		/// Fills every setting from the first RULE_Norvolio_Handrail row whose Comment is exactly
		/// Default or DEFAULT; other casings do not match. Without that table or row, fixed values
		/// and AstorSettings bolt defaults are used, and both bolt groups get the same defaults. A
		/// message is printed in either case.
		/// </summary>
		private void loadDefaultValues()
		{
			bool found = false;
			if (AstorRules.Instance.TableExist("RULE_Norvolio_Handrail"))
			{
				DataRow[] rows = AstorRules.Instance.ReadTable("RULE_Norvolio_Handrail").Select("Comment = 'Default' OR Comment = 'DEFAULT'");
				if (rows.Length > 0)
				{
					DataRow row = rows[0];
					m_iHandrailType = Conversions.ToInteger(row["HandRailType"]);
					m_iRailConType = Conversions.ToInteger(row["RailConType"]);
					m_dOffsetStart = Conversions.ToDouble(row["StartOff"]);
					m_iStartConType = Conversions.ToInteger(row["StartConType"]);
					m_dOffsetEnd = Conversions.ToDouble(row["EndOff"]);
					m_iEndConType = Conversions.ToInteger(row["EndConType"]);
					m_dRailInsertLength = Conversions.ToDouble(row["RailInsertLength"]);
					m_iKPBoltFix = Conversions.ToInteger(row["KPBoltFix"]);
					m_dMaxSpacing = Conversions.ToDouble(row["MaxSpacing"]);
					m_dStandardBendRadius = Conversions.ToDouble(row["BendRadius"]);
					m_iWeld = Conversions.ToInteger(row["Weld"]);
					m_dWeldSize = Conversions.ToDouble(row["WeldSize"]);
					m_dBoltDiam = Conversions.ToDouble(row["BoltDiameter"]);
					m_dBoltHoleTol = Conversions.ToDouble(row["BoltTol"]);
					m_sBoltType = Conversions.ToString(row["BoltType"]);
					m_sBoltSet = Conversions.ToString(row["BoltSetName"]);
					m_sBoltGrade = Conversions.ToString(row["BoltGrade"]);
					m_dBoltDiamKP = Conversions.ToDouble(row["BoltDiameterKP"]);
					m_dBoltHoleTolKP = Conversions.ToDouble(row["BoltTolKP"]);
					m_sBoltTypeKP = Conversions.ToString(row["BoltTypeKP"]);
					m_sBoltSetKP = Conversions.ToString(row["BoltSetNameKP"]);
					m_sBoltGradeKP = Conversions.ToString(row["BoltGradeKP"]);
					found = true;
					DebugUtilities.PrintMessage(AstCrtlDb.Instance.readGUI_PRP(190047), true);
				}
			}
			// The fallback runs when the table is missing or has no default row.
			if (!found)
			{
				m_iHandrailType = 0;
				m_iRailConType = 0;
				m_dOffsetStart = 300.0;
				m_iStartConType = 1;
				m_dOffsetEnd = 300.0;
				m_iEndConType = 1;
				m_dRailInsertLength = 100.0;
				m_iKPBoltFix = 2;
				m_dMaxSpacing = 2000.0;
				m_dStandardBendRadius = 140.0;
				m_iWeld = 3;
				m_dWeldSize = 3.0;
				m_dBoltDiam = AstorSettings.Instance.GetDefaultDouble("C401_Diameter");
				m_dBoltHoleTol = AstorSettings.Instance.GetDefaultDouble("C401_HoleTolerance");
				m_sBoltType = AstorSettings.Instance.GetDefaultString("C401_Norm");
				m_sBoltSet = AstorSettings.Instance.GetDefaultString("C401_Garnitur");
				m_sBoltGrade = AstorSettings.Instance.GetDefaultString("C401_Material");
				m_dBoltDiamKP = AstorSettings.Instance.GetDefaultDouble("C401_Diameter");
				m_dBoltHoleTolKP = AstorSettings.Instance.GetDefaultDouble("C401_HoleTolerance");
				m_sBoltTypeKP = AstorSettings.Instance.GetDefaultString("C401_Norm");
				m_sBoltSetKP = AstorSettings.Instance.GetDefaultString("C401_Garnitur");
				m_sBoltGradeKP = AstorSettings.Instance.GetDefaultString("C401_Material");
				DebugUtilities.PrintMessage(AstCrtlDb.Instance.readGUI_PRP(190048), true);
			}
		}

		/// <summary>
		/// Creates a bolt pattern at BoltInsertPoint with the given X and Y directions and writes
		/// it to the database before setting counts, spacings and bolt data. It then connects the
		/// pattern to ConnectionObjects, adjusts the hole on the first solid, and finalises it into
		/// CreatedEntityCollection while advancing BoltNo.
		/// </summary>
		private void CreateBoltAt(ref List<CreatedObjectInformation> CreatedEntityCollection, Point3d BoltInsertPoint, Vector3d BoltXVector, Vector3d BoltYVector, string BoltAssembly, string BoltSet, string BoltMaterial, double Diameter, double HoleTolerance, int BoltXCount, int BoltYCount, double BoltXCenter, double BoltYCenter, List<FilerObject> ConnectionObjects, int KPBoltFixing, ref int BoltNo)
		{
			InfinitMidScrewBoltPattern infinitMidScrewBoltPattern = new InfinitMidScrewBoltPattern(BoltInsertPoint, BoltXVector, BoltYVector);
			if (Information.IsNothing((object)infinitMidScrewBoltPattern))
			{
				return;
			}
			((FilerObject)infinitMidScrewBoltPattern).WriteToDb();
			((CountableScrewBoltPattern)infinitMidScrewBoltPattern).Nx = BoltXCount;
			((CountableScrewBoltPattern)infinitMidScrewBoltPattern).Ny = BoltYCount;
			((CountableScrewBoltPattern)infinitMidScrewBoltPattern).Dy = BoltYCenter;
			((CountableScrewBoltPattern)infinitMidScrewBoltPattern).Dx = BoltXCenter;
			((ScrewBoltPattern)infinitMidScrewBoltPattern).Standard = BoltAssembly;
			((ScrewBoltPattern)infinitMidScrewBoltPattern).BoltAssembly = BoltSet;
			((ScrewBoltPattern)infinitMidScrewBoltPattern).Grade = BoltMaterial;
			((ScrewBoltPattern)infinitMidScrewBoltPattern).ScrewDiameter = Diameter;
			((ScrewBoltPattern)infinitMidScrewBoltPattern).HoleTolerance = HoleTolerance;
			// The set drops duplicate connection objects before Connect; its order need not match
			// ConnectionObjects.
			HashSet<FilerObject> hashSet = new HashSet<FilerObject>();
			hashSet.UnionWith(ConnectionObjects);
			// The first solid among the inputs, if there is one, gets a custom hole definition
			// below; without a solid the pattern keeps its default holes.
			int solidIndex = -1;
			int lastObject = checked(ConnectionObjects.Count - 1);
			for (int i = 0; i <= lastObject; i = checked(i + 1))
			{
				if (ConnectionObjects[i].IsKindOf(FilerObject.eObjectType.kSolid))
				{
					solidIndex = i;
					break;
				}
			}
			((BoltPattern)infinitMidScrewBoltPattern).Connect(hashSet.ToArray(), (AtomicElement.eAssemblyLocation)KPBoltFixing);
			IEnumerable<ObjectId> entities = Enumerable.Empty<ObjectId>();
			((AtomicElement)infinitMidScrewBoltPattern).GetConnectedElements(ref entities, 1);
			// The hole definition index is the solid's position among the pattern's connected
			// elements, found by object id.
			int holeIndex = -1;
			if (solidIndex >= 0)
			{
				int lastEntity = checked(entities.Count() - 1);
				for (int j = 0; j <= lastEntity; j = checked(j + 1))
				{
					if (entities.ElementAtOrDefault(j).Equals(ConnectionObjects[solidIndex].GetObjectId()))
					{
						holeIndex = j;
						break;
					}
				}
				HoleDefinition holeDefinition = ((ScrewBoltPattern)infinitMidScrewBoltPattern).GetHoleDefinition(holeIndex);
				holeDefinition.ChangedByUser = 1;
				holeDefinition.ConnElemIndex = 1;
				holeDefinition.HoleType = (Hole.eHoleType)1;
				// The hole is sized to the bolt diameter with the given tolerance.
				holeDefinition.HoleDiameter = Diameter;
				holeDefinition.Direction = (Hole.eSlottedHoleOrientation)1;
				holeDefinition.HoleTolerance = HoleTolerance;
				((ScrewBoltPattern)infinitMidScrewBoltPattern).SetHoleDefinition(holeIndex, holeDefinition);
			}
			FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref infinitMidScrewBoltPattern, ref CreatedEntityCollection, "Bolt", ref BoltNo);
		}

		/// <summary>
		/// Returns one level's rail polyline from the run start to the run end. The list is built
		/// backwards, from the end point through the corners of segments last to 1 and then the
		/// start point, and reversed before returning.
		/// </summary>
		private List<Point3d> GetRailPoints(int Level, ArrayList SegHeights, double RailInsertLen)
		{
			List<Point3d> list = new List<Point3d>();
			double startOffset = 0.0;
			double endOffset = 0.0;
			// Both RailConType branches compute the same offsets, and other values leave both
			// offsets 0. The hand rail (last level) uses the full offsets for connection types 0
			// and 1, lower levels are shortened by RailInsertLen for type 1, and type 2 gives 0.
			// With StartOff 300, insert 100 and StartConType 1, the hand rail starts at 300 and
			// the mid rails at 200.
			switch (m_iRailConType)
			{
				case 0:
				case 2:
					{
						if (Level == checked(((List<double>)SegHeights[0]).Count - 1))
						{
							switch (m_iStartConType)
							{
								case 0:
									startOffset = m_dOffsetStart;
									break;
								case 1:
									startOffset = m_dOffsetStart;
									break;
								case 2:
									startOffset = 0.0;
									break;
							}
							switch (m_iEndConType)
							{
								case 0:
									endOffset = m_dOffsetEnd;
									break;
								case 1:
									endOffset = m_dOffsetEnd;
									break;
								case 2:
									endOffset = 0.0;
									break;
							}
						}
						else
						{
							switch (m_iStartConType)
							{
								case 0:
									startOffset = m_dOffsetStart;
									break;
								case 1:
									startOffset = m_dOffsetStart - RailInsertLen;
									break;
								case 2:
									startOffset = 0.0;
									break;
							}
							switch (m_iEndConType)
							{
								case 0:
									endOffset = m_dOffsetEnd;
									break;
								case 1:
									endOffset = m_dOffsetEnd - RailInsertLen;
									break;
								case 2:
									endOffset = 0.0;
									break;
							}
						}
						break;
					}
				case 1:
					{
						if (Level == checked(((List<double>)SegHeights[0]).Count - 1))
						{
							switch (m_iStartConType)
							{
								case 0:
									startOffset = m_dOffsetStart;
									break;
								case 1:
									startOffset = m_dOffsetStart;
									break;
								case 2:
									startOffset = 0.0;
									break;
							}
							switch (m_iEndConType)
							{
								case 0:
									endOffset = m_dOffsetEnd;
									break;
								case 1:
									endOffset = m_dOffsetEnd;
									break;
								case 2:
									endOffset = 0.0;
									break;
							}
						}
						else
						{
							switch (m_iStartConType)
							{
								case 0:
									startOffset = m_dOffsetStart;
									break;
								case 1:
									startOffset = m_dOffsetStart - RailInsertLen;
									break;
								case 2:
									startOffset = 0.0;
									break;
							}
							switch (m_iEndConType)
							{
								case 0:
									endOffset = m_dOffsetEnd;
									break;
								case 1:
									endOffset = m_dOffsetEnd - RailInsertLen;
									break;
								case 2:
									endOffset = 0.0;
									break;
							}
						}
						break;
					}
			}
			// Perpendicular posts raise the rails along the inverted VectorPerp and others along
			// Z, decided separately for the first and last segment.
			Vector3d endUp = null;
			if (m_objLineSegs.Last().PostsPerpendicular == 1)
			{
				endUp = GeometryFunctions.GetVectorInverse(m_objLineSegs.Last().VectorPerp, false).Normalize();
			}
			else
			{
				endUp = Vector3d.kZAxis;
			}
			Vector3d startUp = null;
			if (m_objLineSegs.First().PostsPerpendicular == 1)
			{
				startUp = GeometryFunctions.GetVectorInverse(m_objLineSegs.First().VectorPerp, false).Normalize();
			}
			else
			{
				startUp = Vector3d.kZAxis;
			}
			// The end point is raised to this level's height and pulled back along the run by
			// endOffset; the start point below is raised and pushed forward by startOffset.
			Point3d railEndPoint = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(m_objLineSegs.Last().EndPoint_Seg, endUp, Common.GetSumAtLevel((List<double>)SegHeights[checked(m_objLineSegs.Count - 1)], Level)), GeometryFunctions.GetVectorInverse(m_objLineSegs.Last().VectorSegLength, false), endOffset);
			Point3d railStartPoint = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(m_objLineSegs.First().StartPoint_Seg, startUp, Common.GetSumAtLevel((List<double>)SegHeights[0], Level)), m_objLineSegs.First().VectorSegLength, startOffset);
			List<Point3d> startBendPoints = null;
			List<Point3d> endBendPoints = null;
			// With RailConType 1, the hand rail at an end with connection type 1 finishes in
			// closure bend points from GetCBPointsFromEnd instead of a single point. They are
			// sized by the height between this level and the level below.
			if (Level == checked(((List<double>)SegHeights[0]).Count - 1) && m_iRailConType == 1)
			{
				if (m_iEndConType == 1)
				{
					endBendPoints = NorvolioSTDComponents.GetCBPointsFromEnd(railEndPoint, m_objLineSegs.Last().VectorSegLength, Common.GetSumAtLevel((List<double>)SegHeights[checked(m_objLineSegs.Count - 1)], Level) - Common.GetSumAtLevel((List<double>)SegHeights[checked(m_objLineSegs.Count - 1)], Level - 1), true);
					list.AddRange(endBendPoints);
				}
				else
				{
					list.Add(railEndPoint);
				}
			}
			else
			{
				list.Add(railEndPoint);
			}
			// Corners are added from the last segment down to segment 1, matching the backward
			// build of the list.
			int lastSegment = checked(m_objLineSegs.Count - 1);
			for (int segIndex = lastSegment; segIndex >= 1; segIndex = checked(segIndex + -1))
			{
				HandRail_linear_SegmentData objPSeg = m_objLineSegs[segIndex];
				Point3d cornerPoint = null;
				Vector3d segUp = null;
				if (objPSeg.PostsPerpendicular == 1)
				{
					segUp = GeometryFunctions.GetVectorInverse(objPSeg.VectorPerp, false).Normalize();
				}
				else
				{
					segUp = Vector3d.kZAxis;
				}
				Vector3d previousUp = null;
				if (objPSeg.PreviousSegData.PostsPerpendicular == 1)
				{
					previousUp = GeometryFunctions.GetVectorInverse(objPSeg.PreviousSegData.VectorPerp, false).Normalize();
				}
				else
				{
					previousUp = Vector3d.kZAxis;
				}
				// When this segment's VectorPerp is not parallel to its predecessor's, the corner
				// is where this segment's line at rail height meets the predecessor's raised end
				// plane. VectorPerp is tried first as the plane normal, then VectorSegSide. If
				// both miss, no corner is added.
				if (!objPSeg.VectorPerp.IsParallelTo(objPSeg.PreviousSegData.VectorPerp))
				{
					Point3d lineEnd = new Point3d(GeometryFunctions.GetPointInDirection(objPSeg.EndPoint_Seg, segUp, Common.GetSumAtLevel((List<double>)SegHeights[segIndex], Level)));
					Point3d lineStart = new Point3d(GeometryFunctions.GetPointInDirection(objPSeg.StartPoint_Seg, segUp, Common.GetSumAtLevel((List<double>)SegHeights[segIndex], Level)));
					new Plane(GeometryFunctions.GetPointInDirection(objPSeg.PreviousSegData.EndPoint_Seg, previousUp, Common.GetSumAtLevel((List<double>)SegHeights[checked(segIndex - 1)], Level)), objPSeg.PreviousSegData.VectorPerp).IntersectWith(new Line3d(lineEnd, lineStart), out cornerPoint, new Tol(0.001, 0.001));
					if (Information.IsNothing((object)cornerPoint))
					{
						new Plane(GeometryFunctions.GetPointInDirection(objPSeg.PreviousSegData.EndPoint_Seg, previousUp, Common.GetSumAtLevel((List<double>)SegHeights[checked(segIndex - 1)], Level)), objPSeg.PreviousSegData.VectorSegSide).IntersectWith(new Line3d(lineEnd, lineStart), out cornerPoint, new Tol(0.001, 0.001));
					}
				}
				else
				{
					// Parallel neighbours use this segment's start point raised to the level
					// height as the corner.
					cornerPoint = GeometryFunctions.GetPointInDirection(objPSeg.StartPoint_Seg, segUp, Common.GetSumAtLevel((List<double>)SegHeights[segIndex], Level));
				}
				if (!Information.IsNothing((object)cornerPoint))
				{
					list.Add(cornerPoint);
				}
			}
			if (Level == checked(((List<double>)SegHeights[0]).Count - 1) && m_iRailConType == 1)
			{
				if (m_iStartConType == 1)
				{
					startBendPoints = NorvolioSTDComponents.GetCBPointsFromEnd(railStartPoint, GeometryFunctions.GetVectorInverse(m_objLineSegs.First().VectorSegLength, false), Common.GetSumAtLevel((List<double>)SegHeights[0], Level) - Common.GetSumAtLevel((List<double>)SegHeights[0], checked(Level - 1)), true);
					// Reversed here because the whole list is reversed once more before returning.
					startBendPoints.Reverse();
					list.AddRange(startBendPoints);
				}
				else
				{
					list.Add(railStartPoint);
				}
			}
			else
			{
				list.Add(railStartPoint);
			}
			// The list was gathered end first, so reversing it puts the run start first.
			list.Reverse();
			return list;
		}

		/// <summary>
		/// Returns the first RULE_Norvolio_HandrailType row with this Key, or null when the table
		/// is missing or has no match. Callers index the row without a null check.
		/// </summary>
		private DataRow GetHandRailType(int HandrailKey)
		{
			DataRow row = null;
			DataTable table = null;
			if (AstorRules.Instance.TableExist("RULE_Norvolio_HandrailType"))
			{
				table = AstorRules.Instance.ReadTable("RULE_Norvolio_HandrailType");
				if (!Information.IsNothing(table))
				{
					// The filter is built from the integer key; key 2, for example, gives Key = 2.
					DataRow[] array = table.Select("Key = " + HandrailKey);
					if (array.Length > 0)
					{
						row = array[0];
					}
				}
			}
			return row;
		}

		/// <summary>
		/// Appends a copy of DefaultSeg, links it to the current last segment when one exists, and
		/// moves SegmentIndex to the new segment. Panel names are one-based, so from SegmentIndex
		/// -1 the new segment is index 0, named Handrail Panel 1.
		/// </summary>
		private void CreateNewSegment(HandRail_linear_SegmentData DefaultSeg, ref int SegmentIndex)
		{
			HandRail_linear_SegmentData newSegment = new HandRail_linear_SegmentData(DefaultSeg);
			if (SegmentIndex >= 0)
			{
				// The predecessor is passed by ref and written back, so the list keeps whatever
				// SetPreviousSegData leaves in the variable.
				HandRail_linear_SegmentData previousSegment = m_objLineSegs[SegmentIndex];
				newSegment.SetPreviousSegData(ref previousSegment);
				m_objLineSegs[SegmentIndex] = previousSegment;
			}
			m_objLineSegs.Add(newSegment);
			SegmentIndex = checked(SegmentIndex + 1);
			m_objLineSegs[SegmentIndex].PanelName = "Handrail Panel " + checked(SegmentIndex + 1);
		}
	}
}
