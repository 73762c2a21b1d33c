using System;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
namespace TrimmerConnection
{
	public partial class TrimmerConnectionDouble : ASBaseLibrary.ASRuleBase, TrimmerConnectionDouble._TrimmerConnectionDouble
	{
		/// <summary>
		/// tempEnd is compared with 1 and 2 and is also cast to eBeamEnd, so it must convert
		/// through Conversions.ToInteger. Cleat is a by-value object parameter, so the beam
		/// assigned to it here reaches the caller only through m_ResultObjects and BoltsArray. The
		/// late-bound GetOuterCS calls may write MainMember and tempEnd back, and later code uses
		/// whatever those calls returned.
		/// </summary>
		private void CreatingObj(object MainMember, object SecondaryMember, object CleatRole, object Cleat, object tempEnd, object SEL)
		{
			string ClassName;
			string SectionName;
			bool SwapCSKSec;
			double CleatOffset;
			// The comparison is binary and case-sensitive, so any SEL other than exactly "ONE",
			// including "TWO", takes the second class, size, orientation swap and back mark. Later
			// blocks test "ONE" and "TWO" separately, so a third value would get the second cleat
			// settings and the non-"ONE" sign choices, but no Move shift, no bolt inversion and no
			// end setout.
			if (Operators.ConditionalCompareObjectEqual(SEL, "ONE", false))
			{
				ClassName = TrimmerCleatClass;
				SectionName = TrimmerCleatSize;
				SwapCSKSec = SwapCleatOrient;
				CleatOffset = BackMarkSecondary;
			}
			else
			{
				ClassName = TrimmerCleatClass2;
				SectionName = TrimmerCleatSize2;
				SwapCSKSec = SwapCleatOrient2;
				CleatOffset = BackMarkSecondary2;
			}
			DSCGEOMCOMLib.CS3d CLEAT1SC;
			DSCGEOMCOMLib.CS3d CrossSC = new DSCGEOMCOMLib.CS3dClass();
			DSCGEOMCOMLib.CS3d holeCS = new DSCGEOMCOMLib.CS3dClass();
			DSCGEOMCOMLib.CS3d ConsCS = new DSCGEOMCOMLib.CS3dClass();
			DSCGEOMCOMLib.CS3d ORIGINALCLEATCROSSSEC = new DSCGEOMCOMLib.CS3dClass();
			DSCGEOMCOMLib.CS3d mainHleCS = new DSCGEOMCOMLib.CS3dClass();
			DSCGEOMCOMLib.CS3d clreHleCS = new DSCGEOMCOMLib.CS3dClass();
			DSCGEOMCOMLib.CS3d ConsCS3 = new DSCGEOMCOMLib.CS3dClass();
			AstSTEELAUTOMATIONLib.Role tempRole;
			AstSTEELAUTOMATIONLib.StraightBeam tempStraightBeam = default(AstSTEELAUTOMATIONLib.StraightBeam);
			DSCGEOMCOMLib.CS3d SCSSC = new DSCGEOMCOMLib.CS3dClass();
			DSCGEOMCOMLib.CS3d PPCS2 = new DSCGEOMCOMLib.CS3dClass();
			AstSTEELAUTOMATIONLib.StraightBeam PackPlateBeam = default(AstSTEELAUTOMATIONLib.StraightBeam);
			AstSTEELAUTOMATIONLib.plate HPlage = default(AstSTEELAUTOMATIONLib.plate);
			// GetOuterCS is called late-bound with both arguments flagged for copy-back, which
			// emulates ByRef: if the call changes MainMember or tempEnd, the new values replace
			// the locals. The result becomes CLEAT1SC, the working cleat CS that is turned,
			// re-origined and later replaced.
			object[] tempOuterArgs = new object[]{MainMember, tempEnd};
			bool[] tempOuterCopy = new bool[]{true, true};
			object tempOuterCS = NewLateBinding.LateGet(SecondaryMember, null, "GetOuterCS", tempOuterArgs, null, null, tempOuterCopy);
			if (tempOuterCopy[0]) MainMember = RuntimeHelpers.GetObjectValue(tempOuterArgs[0]);
			if (tempOuterCopy[1]) tempEnd = RuntimeHelpers.GetObjectValue(tempOuterArgs[1]);
			CLEAT1SC = (DSCGEOMCOMLib.CS3d) tempOuterCS;
			((DSCGEOMCOMLib.ICS3d) CrossSC).setFrom(CLEAT1SC);
			// eOppositeMemEnd is tempEnd cast to the end enum, and it is used only to choose the
			// sign mult for the cleat side offset.
			AstSTEELAUTOMATIONLib.eBeamEnd eOppositeMemEnd = (AstSTEELAUTOMATIONLib.eBeamEnd) Conversions.ToInteger(tempEnd);
			DSCGEOMCOMLib.Vector3d vxSC = new DSCGEOMCOMLib.Vector3dClass();
			DSCGEOMCOMLib.Point3d PT1SC = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d PT2SC = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d refPT = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d refAxisPt = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Vector3d refAxisVec = new DSCGEOMCOMLib.Vector3dClass();
			// Countersunk bolts on the secondary are turned off whenever UseRCR is set, so under
			// RCR no pack plate is built and the "CSK" bolt type is never chosen.
			bool UseCSKBolt1 = UseCSKBoltSec;
			if (UseRCR)
            {
				UseCSKBolt1 = false;
			}
			// The start and end cross-section centres give the member's axis direction. The same
			// two variables are later reset to the cleat origin and reused as the cleat end
			// points.
			PT1SC = ASBaseLibrary.GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam) SecondaryMember, AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart);
			PT2SC = ASBaseLibrary.GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam) SecondaryMember, AstSTEELAUTOMATIONLib.eBeamEnd.kBeamEnd);
			object tempGetMemRefCSFromLongMark = SecondaryMember;
			// The reference axis is requested at the lower-left profile corner. Only the point and
			// vector arguments are flagged for copy-back, so the enum argument is never written
			// back. refAxisPt, once projected, becomes the cleat origin.
			object[] tempArgs = new object[]{AstSTEELAUTOMATIONLib.eProfRefAxis.kLowerLeft, refAxisPt, refAxisVec};
			bool[] tempArgsOpt = new bool[]{false, true, true};
			Microsoft.VisualBasic.CompilerServices.NewLateBinding.LateCall(tempGetMemRefCSFromLongMark, null, "getRefAxisWCS", tempArgs, null, null, tempArgsOpt, true);
			if (tempArgsOpt[1]) refAxisPt = (DSCGEOMCOMLib.Point3d) Microsoft.VisualBasic.CompilerServices.Conversions.ChangeType(RuntimeHelpers.GetObjectValue(tempArgs[1]), typeof(DSCGEOMCOMLib.Point3d));
			if (tempArgsOpt[2]) refAxisVec = (DSCGEOMCOMLib.Vector3d) Microsoft.VisualBasic.CompilerServices.Conversions.ChangeType(RuntimeHelpers.GetObjectValue(tempArgs[2]), typeof(DSCGEOMCOMLib.Vector3d));
			DSCGEOMCOMLib.Vector3d normal1;
			// When tempEnd equals 1, the axis runs from the end centre toward the start centre and
			// is anchored at the end centre. Otherwise it runs from start to end and is anchored
			// at the start centre.
			if (Operators.ConditionalCompareObjectEqual(tempEnd, 1, false))
			{
				normal1 = PT1SC.Subtract(PT2SC);
				refPT.setFrom(PT2SC);
			}
			else
			{
				normal1 = PT2SC.Subtract(PT1SC);
				refPT.setFrom(PT1SC);
			}
			ASBaseLibrary.Axis axis1 = new ASBaseLibrary.Axis(normal1, refPT);
			DSCGEOMCOMLib.Point3d SecSCPoint = new DSCGEOMCOMLib.Point3dClass();
			// The axis is intersected with the main member's normal body, and SecSCPoint receives
			// the hit point through the ref argument. The plane through that point, with the axis
			// as its normal, is this side's trimmer plane.
			axis1.IntersectWithBeam((AstSTEELAUTOMATIONLib.IBeam) MainMember, ref SecSCPoint, AstSTEELAUTOMATIONLib.eBodyContext.kBodyNormal, true, true);
			DSCGEOMCOMLib.plane trimmerPlane1 = new DSCGEOMCOMLib.planeClass();
			trimmerPlane1.CreateFromPointAndNormal(SecSCPoint, normal1);
			// The reference-axis point is projected orthogonally onto the trimmer plane, which
			// puts the cleat origin where the member's lower-left reference line meets that plane.
			refPT.setFrom(refAxisPt);
			refPT.orthoProject(trimmerPlane1);
			((DSCGEOMCOMLib.ICS3d) CLEAT1SC).Origin = refPT;
			string Orientation;
			// With a tolerance of 1, an outer-CS origin lying on the trimmer plane makes the
			// connection "short", and any larger distance makes it "long". The string goes to
			// getCleat and also sets the contour depth of a formed end.
			if (trimmerPlane1.PointIsOnPlaneTol(((DSCGEOMCOMLib.ICS3d) CrossSC).Origin, 1))
				Orientation = "short";
			else
				Orientation = "long";
			// For hot-rolled members, the orientation is decided again from a second line. That
			// line starts at the middle cross-section centre, is offset by half the profile height
			// along the end CS Z axis, and runs along the member. The test is inverted here: an
			// origin on this plane gives "long" and an origin off it gives "short".
			if (HotRolledExist)
			{
				DSCGEOMCOMLib.Point3d SecOriPoint = new DSCGEOMCOMLib.Point3dClass();
				DSCGEOMCOMLib.CS3d ORICS2 = new DSCGEOMCOMLib.CS3dClass();
				DSCGEOMCOMLib.Vector3d transVec = new DSCGEOMCOMLib.Vector3dClass();
				DSCGEOMCOMLib.CS3d CS2 = new DSCGEOMCOMLib.CS3dClass();
				DSCGEOMCOMLib.Point3d PT1 = new DSCGEOMCOMLib.Point3dClass();
				DSCGEOMCOMLib.Point3d PT2 = new DSCGEOMCOMLib.Point3dClass();
				DSCGEOMCOMLib.Vector3d xVC = new DSCGEOMCOMLib.Vector3dClass();
				DSCGEOMCOMLib.Vector3d yVC = new DSCGEOMCOMLib.Vector3dClass();
				DSCGEOMCOMLib.Vector3d zVC = new DSCGEOMCOMLib.Vector3dClass();
				PT1 = ASBaseLibrary.GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam) SecondaryMember, AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart);
				PT2 = ASBaseLibrary.GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam) SecondaryMember, AstSTEELAUTOMATIONLib.eBeamEnd.kBeamEnd);
				// This uses the same direction rule as the first axis, normalized to a unit X. Y
				// is the end CS Z axis and Z is X × Y.
				if (Operators.ConditionalCompareObjectEqual(tempEnd, 1, false))
				{
					xVC = PT1.Subtract(PT2);
				}
				else
				{
					xVC = PT2.Subtract(PT1);
				}
				xVC.Normalize();
				CS2.XAxis = xVC;
				yVC.setFrom((DSCGEOMCOMLib.Vector3d) NewLateBinding.LateGet(NewLateBinding.LateGet(SecondaryMember, null, "getSysCSEnd", new object[0], null, null, null), null, "ZAxis", new object[0], null, null, null));
				CS2.YAxis = yVC;
				CS2.ZAxis = CS2.XAxis.CrossProduct(CS2.YAxis);
				ORICS2.setFrom(CS2);
				transVec.setFrom(ORICS2.YAxis);
				transVec.Normalize();
				// transVec is scaled to half the secondary profile height, so a profile 200 high
				// moves the point 100 along Y.
				transVec.Multiply(Conversions.ToDouble(NewLateBinding.LateGet(NewLateBinding.LateGet(SecondaryMember, null, "getProfType", new object[0], null, null, null), null, "getGeometricalData", new object[]{AstSTEELAUTOMATIONLib.eProfCommonData.kProfHeight}, null, null, null)) / 2d);
				SecOriPoint.setFrom(ASBaseLibrary.GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam) SecondaryMember, AstSTEELAUTOMATIONLib.eBeamEnd.kBeamMiddle));
				SecOriPoint.Add(transVec);
				ASBaseLibrary.Axis axis2 = new ASBaseLibrary.Axis(ORICS2.XAxis, SecOriPoint);
				DSCGEOMCOMLib.Point3d tempPOint = new DSCGEOMCOMLib.Point3dClass();
				axis2.IntersectWithBeam((AstSTEELAUTOMATIONLib.IBeam) MainMember, ref tempPOint, AstSTEELAUTOMATIONLib.eBodyContext.kBodyNormal, true, true);
				DSCGEOMCOMLib.plane trimmerPlane2 = new DSCGEOMCOMLib.planeClass();
				trimmerPlane2.CreateFromPointAndNormal(tempPOint, ORICS2.XAxis);
				// The projected point becomes ORICS2's origin, and only the plane test below sets
				// the result of this block.
				SecOriPoint.orthoProject(trimmerPlane2);
				ORICS2.Origin = SecOriPoint;
				if (!trimmerPlane2.PointIsOnPlaneTol(((DSCGEOMCOMLib.ICS3d) CrossSC).Origin, 1))
					Orientation = "short";
				else
					Orientation = "long";
			}

			// getCleat runs with the final Orientation before any CleatMatch field is read. All
			// gauge lines, thicknesses, end distances, names and bolt flags used below are read
			// from CleatMatch after this call.
			CleatMatch.getCleat((AstSTEELAUTOMATIONLib.StraightBeam) MainMember, (AstSTEELAUTOMATIONLib.StraightBeam) SecondaryMember, Orientation);
			// The pack thickness starts as CleatMatch.PPThickness. It is replaced by
			// HPlateThickness when a rectangular pack plate is used.
			double PPThicknessSecRef = CleatMatch.PPThickness;
			// With AutoformOut, the flange gauge line inside CleatMatch is reduced by the
			// secondary thickness, for example 40 − 2 = 38. This happens before the values are
			// saved, so the write-back at the end keeps the reduction.
			if (Operators.CompareString(AutoFormDirection, "AutoformOut", false) == 0)
				CleatMatch.CltGuageLineFlang = CleatMatch.CltGuageLineFlang - CleatMatch.SecMemThick;
			// GLWeb1 and GLWeb2 save the two gauge-line fields so the back-mark overrides below
			// can be undone when the method ends.
			double GLWeb1 = CleatMatch.CltGuageLineWeb;
			double GLWeb2 = CleatMatch.CltGuageLineFlang;
			// Non-standard cleats take their gauge lines from the back marks: the per-side
			// secondary value chosen by SEL, and BackMarkMain. Hot-rolled ones also take the edge
			// distances, which are not among the values written back at the end.
			if (!StandardCleat)
			{
				CleatMatch.CltGuageLineWeb = CleatOffset;
				CleatMatch.CltGuageLineFlang = BackMarkMain;
				if (HotRolledExist)
				{
					CleatMatch.EndDistTop = EdgeDistanceTop;
					CleatMatch.EndDistBot = EdgeDistanceBottom;
				}
			}
			// CLEAT1SC gets a quarter turn about Z, then a half turn about X. The hole,
			// construction, main-hole, cleat-hole and pack-plate CSs all start from this turned
			// CS, before CLEAT1SC is replaced by the member end CS.
			CLEAT1SC.RotateCSAroundZ(Math.PI / 2);
			CLEAT1SC.RotateCSAroundX(Math.PI);
			((DSCGEOMCOMLib.ICS3d) holeCS).setFrom(CLEAT1SC);
			((DSCGEOMCOMLib.ICS3d) ConsCS).setFrom(CLEAT1SC);
			((DSCGEOMCOMLib.ICS3d) mainHleCS).setFrom(CLEAT1SC);
			((DSCGEOMCOMLib.ICS3d) clreHleCS).setFrom(CLEAT1SC);
			((DSCGEOMCOMLib.ICS3d) PPCS2).setFrom(CLEAT1SC);
			// PT1SC and PT2SC are reset to the cleat origin and then pushed along the cleat X
			// axis. vxSC is normalized again before each Multiply because Multiply scales it in
			// place.
			vxSC.setFrom(((DSCGEOMCOMLib.ICS3d) CLEAT1SC).XAxis);
			PT1SC.setFrom(((DSCGEOMCOMLib.ICS3d) CLEAT1SC).Origin);
			PT2SC.setFrom(((DSCGEOMCOMLib.ICS3d) CLEAT1SC).Origin);
			if (StandardCleat || HotRolledExist == false)
			{
				vxSC.Normalize();
				vxSC.Multiply((CleatMatch.GaugeLineWeb2 + CleatMatch.EndDistTop));
				PT1SC.Add(vxSC);
				vxSC.Normalize();
				vxSC.Multiply((CleatMatch.GaugeLineWeb1 - CleatMatch.EndDistBot));
				PT2SC.Add(vxSC);
			}
			else
			{
				// Hot-rolled non-standard cleats are centred on the gauge midpoint and spaced by
				// FixingBoltCentres. With gauges 30 and 90, centres 70 and end distances 25, the
				// midpoint is 60, so PT1SC is at 60 + 35 + 25 = 120 and PT2SC is at 60 − 35 − 25 =
				// 0.
				double gaugeDiff = CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1;
				vxSC.Normalize();
				vxSC.Multiply((CleatMatch.GaugeLineWeb2 - gaugeDiff / 2 + FixingBoltCentres / 2 + CleatMatch.EndDistTop));
				PT1SC.Add(vxSC);
				vxSC.Normalize();
				vxSC.Multiply((CleatMatch.GaugeLineWeb1 + gaugeDiff / 2 - FixingBoltCentres / 2 - CleatMatch.EndDistBot));
				PT2SC.Add(vxSC);
			}
			// The member end CS receives the cleat origin and becomes the new CLEAT1SC. BtSC stays
			// as the source of the member's X and Y axes for every later offset.
			DSCGEOMCOMLib.CS3d BtSC = new DSCGEOMCOMLib.CS3dClass();
			BtSC = (DSCGEOMCOMLib.CS3d) NewLateBinding.LateGet(SecondaryMember, null, "getSysCSEnd", new object[0], null, null, null);
			((DSCGEOMCOMLib.ICS3d) BtSC).Origin = ((DSCGEOMCOMLib.ICS3d) CLEAT1SC).Origin;
			((DSCGEOMCOMLib.ICS3d) CLEAT1SC).setFrom(BtSC);
			DSCGEOMCOMLib.Vector3d yVec1 = new DSCGEOMCOMLib.Vector3dClass();
			// A mirrored cross section reverses the cleat's Y axis.
			if (Conversions.ToBoolean(NewLateBinding.LateGet(SecondaryMember, null, "CrossSectionMirrored", new object[0], null, null, null)))
			{
				yVec1.setFrom(((DSCGEOMCOMLib.ICS3d) CLEAT1SC).YAxis);
				yVec1.Multiply(-1);
				((DSCGEOMCOMLib.ICS3d) CLEAT1SC).YAxis = yVec1;
			}
			// For tempEnd 1, a half turn about Z is added before the quarter turn about Y that
			// every case gets.
			if (Operators.ConditionalCompareObjectEqual(tempEnd, 1, false))
				((DSCGEOMCOMLib.ICS3d) CLEAT1SC).RotateCSAroundZ(Math.PI);
			((DSCGEOMCOMLib.ICS3d) CLEAT1SC).RotateCSAroundY(Math.PI / 2);
			// Both cleat end points move along the member Y axis by the member thickness, for
			// example 2 for a section 2 thick.
			yVec1.setFrom(BtSC.YAxis);
			yVec1.Normalize();
			yVec1.Multiply(CleatMatch.SecMemThick);
			PT2SC.Add(yVec1);
			PT1SC.Add(yVec1);
			bool HSSPROFILE1 = false;
			// Sections whose name starts with "ULT" are treated as HSS, and the match is
			// case-sensitive. A section name shorter than three characters makes Substring throw.
			if (Operators.CompareString(Conversions.ToString(NewLateBinding.LateGet(NewLateBinding.LateGet(SecondaryMember, null, "getProfType", new object[0], null, null, null), null, "getSectionName", new object[0], null, null, null)).Substring(0, 3), "ULT", false) == 0)
			{
				HSSPROFILE1 = true;
			}
			else
			{
				HSSPROFILE1 = false;
			}
			// A rectangular pack plate is used only when CleatMatch names no plate ("none") and
			// the section is not HSS. This test also sets the PackPlateTabExist member.
			if (Operators.CompareString(CleatMatch.PlateName, "none", false) == 0 & !HSSPROFILE1)
			{
				PPThicknessSecRef = HPlateThickness;
				PackPlateTabExist = true;
			}
			else
			{
				PackPlateTabExist = false;
			}

			// Pack plates exist only for a plain cleat (no formed end) with countersunk bolts on
			// the secondary. For an HSS section with no named plate, no plate part is made, but
			// the cleat ends still move out by the pack thickness.
			if (WCPExist1 == false)
			{
				if (UseCSKBolt1)
				{
					if (Operators.CompareString(CleatMatch.PlateName, "none", false) == 0 & HSSPROFILE1)
					{
						DSCGEOMCOMLib.Vector3d vxPIECE = new DSCGEOMCOMLib.Vector3dClass();
						vxPIECE.setFrom(((DSCGEOMCOMLib.ICS3d) BtSC).YAxis);
						vxPIECE.Normalize();
						vxPIECE.Multiply(PPThicknessSecRef);
						PT1SC.Add(vxPIECE);
						PT2SC.Add(vxPIECE);
					}
					else
					{
						// In this case, the cleat ends move by the pack thickness. The plate ends
						// are laid out along ConsCS's X axis from its origin. ConsCS still holds
						// the turned cleat CS from before CLEAT1SC was replaced, so it must be
						// read here, before it is reset further down.
						DSCGEOMCOMLib.Point3d PT1Piece = new DSCGEOMCOMLib.Point3dClass();
						DSCGEOMCOMLib.Point3d PT2Piece = new DSCGEOMCOMLib.Point3dClass();
						DSCGEOMCOMLib.Vector3d yVecPiece = new DSCGEOMCOMLib.Vector3dClass();
						yVecPiece.setFrom(((DSCGEOMCOMLib.ICS3d) BtSC).YAxis);
						yVecPiece.Normalize();
						yVecPiece.Multiply(PPThicknessSecRef);
						PT1SC.Add(yVecPiece);
						PT2SC.Add(yVecPiece);
						yVecPiece.setFrom(((DSCGEOMCOMLib.ICS3d) ConsCS).XAxis);
						PT2Piece.setFrom(((DSCGEOMCOMLib.ICS3d) ConsCS).Origin);
						PT1Piece.setFrom(((DSCGEOMCOMLib.ICS3d) ConsCS).Origin);
						yVecPiece.Normalize();
						// With gauges 30 and 90 and pack end distances of 15, PT2Piece sits 105
						// along that axis and PT1Piece sits 15.
						yVecPiece.Multiply(CleatMatch.GaugeLineWeb2 + CleatMatch.PPTopEndDist);
						PT2Piece.Add(yVecPiece);
						yVecPiece.Normalize();
						yVecPiece.Multiply(CleatMatch.GaugeLineWeb1 - CleatMatch.PPBotEndDist);
						PT1Piece.Add(yVecPiece);
						// The plate ends then move along the member Y axis by half the pack
						// thickness plus the member thickness. For example, a pack 6 thick and a
						// member 2 thick give 5.
						yVecPiece.setFrom(((DSCGEOMCOMLib.ICS3d) BtSC).YAxis);
						yVecPiece.Normalize();
						yVecPiece.Multiply(PPThicknessSecRef / 2 + CleatMatch.SecMemThick);
						PT2Piece.Add(yVecPiece);
						PT1Piece.Add(yVecPiece);
						// ConsCS becomes the end-based cleat CS. The plate ends move along the
						// member X axis by the web gauge line, reversed for tempEnd 1, and ConsCS
						// gets a quarter turn about X for the plate section.
						ConsCS.setFrom(CLEAT1SC);
						yVecPiece.setFrom(((DSCGEOMCOMLib.ICS3d) BtSC).XAxis);
						yVecPiece.Normalize();
						if (Operators.ConditionalCompareObjectEqual(tempEnd, 1, false))
							yVecPiece.Multiply(-1);
						yVecPiece.Multiply(CleatMatch.CltGuageLineWeb);
						PT1Piece.Add(yVecPiece);
						PT2Piece.Add(yVecPiece);
						ConsCS.RotateCSAroundX(Math.PI / 2);
						// Given the enclosing test, this branch is the "none" and non-HSS case,
						// which needs a rectangular plate. The else branch handles a named
						// pack-plate profile.
						if (Operators.CompareString(CleatMatch.PlateName, "none", false) == 0 & HSSPROFILE1 == false)
						{
							DSCGEOMCOMLib.CS3d tempColCS = new DSCGEOMCOMLib.CS3dClass();
							DSCGEOMCOMLib.Vector3d tempVC = new DSCGEOMCOMLib.Vector3dClass();
							tempColCS.setFrom(ConsCS);
							// The plate length spans the gauges plus an end distance at each end.
							// Gauges 30 and 90 with an end distance of 20 give 60 + 40 = 100.
							double PiecLength = CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1 + HPlateEndDistance + HPlateEndDistance;
							double PiecWidth = HPlateWidth;
							double PiecHeight = PPThicknessSecRef;
							// CSZ starts at minus the pack thickness t in two cases: mirrored with
							// tempEnd 1, and unmirrored with any other tempEnd. In the other two
							// cases it starts at 0. It is then pushed away from zero by the member
							// thickness, so with t = 6 and thickness 2 it ends at +2 or −8. A zero
							// pack thickness always ends at +2, because −0 equals 0.
							double CSZ = 0;
							if (Conversions.ToBoolean(NewLateBinding.LateGet(SecondaryMember, null, "CrossSectionMirrored", new object[0], null, null, null)))
								CSZ = -PPThicknessSecRef;
							if (!Conversions.ToBoolean(Operators.CompareObjectEqual(tempEnd, 1, false)))
							{
								if (Conversions.ToBoolean(NewLateBinding.LateGet(SecondaryMember, null, "CrossSectionMirrored", new object[0], null, null, null)))
								{
									CSZ = 0;
								}
								else
								{
									CSZ = -PPThicknessSecRef;
								}
							}
							if (CSZ == 0)
							{
								CSZ = CSZ + CleatMatch.SecMemThick;
							}
							else
							{
								CSZ = CSZ - CleatMatch.SecMemThick;
							}
						
							// With Move on, side "ONE" uses MoveFirst and side "TWO" uses
							// MoveSecon. MoveDist is added on whichever side of zero CSZ already
							// lies, so −8 with MoveDist 3 becomes −11.
							if (Move && Conversions.ToBoolean(Operators.AndObject(MoveFirst, Operators.CompareObjectEqual(SEL, "ONE", false))))
							{
								if (UseCSKBolt1)
								{
									if (CSZ > 0)
									{
										CSZ = CSZ + MoveDist;
									}
									else
									{
										CSZ = CSZ - MoveDist;
									}
								}
							}
							if (Move && Conversions.ToBoolean(Operators.AndObject(MoveSecon, Operators.CompareObjectEqual(SEL, "TWO", false))))
							{
								if (UseCSKBolt1)
								{
									if (CSZ > 0)
									{
										CSZ = CSZ + MoveDist;
									}
									else
									{
										CSZ = CSZ - MoveDist;
									}
								}
							}

							// The plate CS is shifted to the gauge midpoint along X: −90 + 30 =
							// −60 for gauges 30 and 90. It is then shifted by the web gauge line
							// in Y and by CSZ in Z.
							tempVC.Create(-CleatMatch.GaugeLineWeb2 + ((CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2), CleatMatch.CltGuageLineWeb, CSZ);
							tempColCS.TranslateCS(tempVC);
							// The plate role turns on bow, spring-back and unfolding computations.
							// The plate is then created from its length, width, thickness and the
							// shifted CS.
							AstSTEELAUTOMATIONLib.Role tempPackPlateRole = ASBaseLibrary.ConstructionHelpers.ConstructRole(NSPackPlateModelRole, AstSTEELAUTOMATIONLib.eClassType.kPlateClass, false);
							((AstSTEELAUTOMATIONLib.IRole) tempPackPlateRole).set_Attribute(AstSTEELAUTOMATIONLib.eAttributeCodes.DoBowPartComputation, 1);
							((AstSTEELAUTOMATIONLib.IRole) tempPackPlateRole).set_Attribute(AstSTEELAUTOMATIONLib.eAttributeCodes.DoSpringBackComputation, 1);
							((AstSTEELAUTOMATIONLib.IRole) tempPackPlateRole).set_Attribute(AstSTEELAUTOMATIONLib.eAttributeCodes.DoUnfolding, 1);
							HPlage = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreatePlateRectangular(tempPackPlateRole, PiecLength, PiecWidth, PiecHeight, (AstSTEELAUTOMATIONLib.ICS3d) (object) tempColCS);
							((AstSTEELAUTOMATIONLib.IPlate) HPlage).Material = NSPackPlateMaterial;
							((AstSTEELAUTOMATIONLib.IPlate) HPlage).Coating = NSPackPlateCoating;
							((AstSTEELAUTOMATIONLib.IPlate) HPlage).Denotation = NSPackPlateName;
							// ItemNumber is set only when the commodity is non-empty, while the
							// other properties are always assigned.
							if (Operators.CompareString(NSPackPlateCommodity, "", false) != 0)
							{
								((AstSTEELAUTOMATIONLib.IPlate) HPlage).ItemNumber = NSPackPlateCommodity;
							}
							((AstSTEELAUTOMATIONLib.IPlate) HPlage).Note = NSPackPlateOthers;
							((AstSTEELAUTOMATIONLib.IPlate) HPlage).MainPartPrefix = PackPlatePrefix;
							((AstSTEELAUTOMATIONLib.IAstObjectsArr) m_ResultObjects).Add((AstSTEELAUTOMATIONLib.IAstObject) HPlage);
						}
						else
						{
							// A named pack plate is created as a straight beam between the two
							// piece points, using CleatMatch's plate class and section. It gets
							// the same side-dependent MoveDist shift along the member Y axis.
							AstSTEELAUTOMATIONLib.Role PartRole = ASBaseLibrary.ConstructionHelpers.ConstructRole(PackPlateModelRole, AstSTEELAUTOMATIONLib.eClassType.kBeamStraightClass, false);
							TrimmerConnection.EnableBeamAttributes(ref PartRole);
							if (Move && Conversions.ToBoolean(Operators.AndObject(MoveFirst, Operators.CompareObjectEqual(SEL, "ONE", false))))
							{
								if (UseCSKBolt1)
								{
									DSCGEOMCOMLib.Vector3d MovVC = new DSCGEOMCOMLib.Vector3dClass();
									MovVC.setFrom(BtSC.YAxis);
									MovVC.Normalize();
									MovVC.Multiply(MoveDist);
									PT1Piece.Add(MovVC);
									PT2Piece.Add(MovVC);
								}
							}
							if (Move && Conversions.ToBoolean(Operators.AndObject(MoveSecon, Operators.CompareObjectEqual(SEL, "TWO", false))))
							{
								if (UseCSKBolt1)
								{
									DSCGEOMCOMLib.Vector3d MovVC = new DSCGEOMCOMLib.Vector3dClass();
									MovVC.setFrom(BtSC.YAxis);
									MovVC.Normalize();
									MovVC.Multiply(MoveDist);
									PT1Piece.Add(MovVC);
									PT2Piece.Add(MovVC);
								}
							}
							PackPlateBeam = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateStraightBeam(CleatMatch.PlateClassName, CleatMatch.PlateName, PartRole, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT1Piece, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT2Piece, (AstSTEELAUTOMATIONLib.ICS3d) (object) ConsCS);
							((AstSTEELAUTOMATIONLib.IStraightBeam) PackPlateBeam).Material = PackPlateMaterial;
							((AstSTEELAUTOMATIONLib.IStraightBeam) PackPlateBeam).Coating = PackPlateCoating;
							((AstSTEELAUTOMATIONLib.IStraightBeam) PackPlateBeam).Denotation = PackPlateName;
							if (Operators.CompareString(PackPlateCommodity, "", false) != 0)
							{
								((AstSTEELAUTOMATIONLib.IStraightBeam) PackPlateBeam).ItemNumber = PackPlateCommodity;
							}
							((AstSTEELAUTOMATIONLib.IStraightBeam) PackPlateBeam).Note = PackPlateOthers;
							((AstSTEELAUTOMATIONLib.IStraightBeam) PackPlateBeam).MainPartPrefix = PackPlatePrefix;
							((AstSTEELAUTOMATIONLib.IAstObjectsArr) m_ResultObjects).Add((AstSTEELAUTOMATIONLib.IAstObject) PackPlateBeam);
						}
					}
				}
			}
			// The points are swapped for tempEnd 1 and swapped again for a mirrored section, so
			// when both hold the original order is kept.
			if (Operators.ConditionalCompareObjectEqual(tempEnd, 1, false))
			{
				DSCGEOMCOMLib.Point3d tempPOINT = new DSCGEOMCOMLib.Point3dClass();
				tempPOINT.setFrom(PT1SC);
				PT1SC.setFrom(PT2SC);
				PT2SC.setFrom(tempPOINT);
			}
			if (Conversions.ToBoolean(NewLateBinding.LateGet(SecondaryMember, null, "CrossSectionMirrored", new object[0], null, null, null)))
			{
				DSCGEOMCOMLib.Point3d tempPOINT = new DSCGEOMCOMLib.Point3dClass();
				tempPOINT.setFrom(PT1SC);
				PT1SC.setFrom(PT2SC);
				PT2SC.setFrom(tempPOINT);
			}
			// subPT keeps PT1SC after the swaps but before any Move shift, and it is the base
			// point for the end setout of the shortening below.
			DSCGEOMCOMLib.Point3d subPT = new DSCGEOMCOMLib.Point3dClass();
			subPT.setFrom(PT1SC);
			// In the formed-end branch no cleat beam is made. The end is built as a straight beam
			// and welded to the member in the shop, the member is shortened, and two contours are
			// cut.
			if (WCPExist1)
			{
				DSCGEOMCOMLib.Point3d TPOINT1 = new DSCGEOMCOMLib.Point3dClass();
				DSCGEOMCOMLib.Point3d TPOINT2 = new DSCGEOMCOMLib.Point3dClass();
				DSCGEOMCOMLib.CS3d WEBSC = new DSCGEOMCOMLib.CS3dClass();
				TPOINT1.setFrom(PT1SC);
				TPOINT2.setFrom(PT2SC);
				WEBSC.setFrom(CLEAT1SC);
				// With AutoformIn, the points move back by the member thickness, which reverses
				// the earlier offset. PT00 and PT11 then record them for the weld and contour
				// points.
				if (Operators.CompareString(AutoFormDirection, "AutoformIn", false) == 0)
				{
					yVec1.setFrom(BtSC.YAxis);
					yVec1.Normalize();
					yVec1.Multiply(-CleatMatch.SecMemThick);
					TPOINT2.Add(yVec1);
					TPOINT1.Add(yVec1);
				}
				DSCGEOMCOMLib.Point3d PT00 = new DSCGEOMCOMLib.Point3dClass();
				DSCGEOMCOMLib.Point3d PT11 = new DSCGEOMCOMLib.Point3dClass();
				PT00.setFrom(TPOINT1);
				PT11.setFrom(TPOINT2);
				// For any other direction the two points are swapped, so the beam below runs from
				// PT00 to PT11. With AutoformIn it runs from PT11 to PT00.
				if (Operators.CompareString(AutoFormDirection, "AutoformIn", false) != 0)
				{
					DSCGEOMCOMLib.Point3d TPOINT3 = new DSCGEOMCOMLib.Point3dClass();
					TPOINT3.setFrom(TPOINT1);
					TPOINT1.setFrom(TPOINT2);
					TPOINT2.setFrom(TPOINT3);
				}
				tempRole = ASBaseLibrary.ConstructionHelpers.ConstructRole(FormedEndModelRole, AstSTEELAUTOMATIONLib.eClassType.kBeamStraightClass, false);
				TrimmerConnection.EnableBeamAttributes(ref tempRole);
				// The formed end uses CleatMatch's class and section, not the ones chosen by SEL.
				// It is set to the lower-left reference axis with BeamOffsetX 2.
				tempStraightBeam = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateStraightBeam(CleatMatch.ClassName, CleatMatch.SectionName, tempRole, (AstSTEELAUTOMATIONLib.IPoint3d) (object) TPOINT2, (AstSTEELAUTOMATIONLib.IPoint3d) (object) TPOINT1, (AstSTEELAUTOMATIONLib.ICS3d) (object) WEBSC);
				((AstSTEELAUTOMATIONLib.IStraightBeam) tempStraightBeam).Material = FormedEndMaterial;
				((AstSTEELAUTOMATIONLib.IStraightBeam) tempStraightBeam).Coating = FormedEndCoating;
				((AstSTEELAUTOMATIONLib.IStraightBeam) tempStraightBeam).Denotation = FormedEndName;
				if (Operators.CompareString(FormedEndCommodity, "", false) != 0) {
					((AstSTEELAUTOMATIONLib.IStraightBeam) tempStraightBeam).ItemNumber = FormedEndCommodity;
				}
				((AstSTEELAUTOMATIONLib.IStraightBeam) tempStraightBeam).Note = FormedEndOthers;
				((AstSTEELAUTOMATIONLib.IStraightBeam) tempStraightBeam).BeamOffsetX = 2;
				((AstSTEELAUTOMATIONLib.IStraightBeam) tempStraightBeam).SetBeamRefAxis(AstSTEELAUTOMATIONLib.eProfRefAxis.kLowerLeft);
				((AstSTEELAUTOMATIONLib.IAstObjectsArr) m_ResultObjects).Add((AstSTEELAUTOMATIONLib.IAstObject) tempStraightBeam);
				DSCGEOMCOMLib.Point3d tempPT = new DSCGEOMCOMLib.Point3dClass();
				// For the weld point, an unmirrored section takes PT11 for tempEnd 1 and PT00
				// otherwise. A mirrored section takes PT00, except PT11 when tempEnd is 2.
				if (Operators.ConditionalCompareObjectEqual(tempEnd, 1, false))
				{
					tempPT.setFrom(PT11);
				}
				else
				{
					tempPT.setFrom(PT00);
				}
				if (Conversions.ToBoolean(NewLateBinding.LateGet(SecondaryMember, null, "CrossSectionMirrored", new object[0], null, null, null)))
				{
					tempPT.setFrom(PT00);
				}
				if (Conversions.ToBoolean(Operators.AndObject(NewLateBinding.LateGet(SecondaryMember, null, "CrossSectionMirrored", new object[0], null, null, null), Operators.CompareObjectEqual(tempEnd, 2, false))))
				{
					tempPT.setFrom(PT11);
				}
				// A fillet weld with the value 6, placed at that point in the end CS, joins the
				// secondary member and the formed end in the shop.
				AstSTEELAUTOMATIONLib.Role WeldRole = ASBaseLibrary.ConstructionHelpers.ConstructRole("weld", AstSTEELAUTOMATIONLib.eClassType.kWeldPattern, false);
				AstSTEELAUTOMATIONLib.Weld weld = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateWeld(WeldRole, AstSTEELAUTOMATIONLib.eWeldType.kFilletWeld, 6, (AstSTEELAUTOMATIONLib.IPoint3d) (object) tempPT, (AstSTEELAUTOMATIONLib.ICS3d) (object) WEBSC);
				AstSTEELAUTOMATIONLib.AstObjectsArr weldA1 = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateObjectsArray();
				((AstSTEELAUTOMATIONLib.IAstObjectsArr) weldA1).Add((AstSTEELAUTOMATIONLib.IAstObject) SecondaryMember);
				((AstSTEELAUTOMATIONLib.IAstObjectsArr) weldA1).Add((AstSTEELAUTOMATIONLib.IAstObject) tempStraightBeam);
				((AstSTEELAUTOMATIONLib.IWeld) weld).Connect(weldA1, AstSTEELAUTOMATIONLib.eAssembleLocation.kInShop);
				((AstSTEELAUTOMATIONLib.IAstObjectsArr) m_ResultObjects).Add((AstSTEELAUTOMATIONLib.IAstObject) weld);
				// The outer CS is fetched again with copy-back. The shortening plane passes
				// through TPOINT2, uses the outer CS Z axis as its normal, and is applied at
				// tempEnd.
				DSCGEOMCOMLib.plane INPLCTrimmerPlane1 = new DSCGEOMCOMLib.planeClass();
				DSCGEOMCOMLib.CS3d refCS = new DSCGEOMCOMLib.CS3dClass();
				object[] tempOuterArgs2 = new object[]{MainMember, tempEnd};
				bool[] tempOuterCopy2 = new bool[]{true, true};
				object tempOuterCS2 = NewLateBinding.LateGet(SecondaryMember, null, "GetOuterCS", tempOuterArgs2, null, null, tempOuterCopy2);
				if (tempOuterCopy2[0]) MainMember = RuntimeHelpers.GetObjectValue(tempOuterArgs2[0]);
				if (tempOuterCopy2[1]) tempEnd = RuntimeHelpers.GetObjectValue(tempOuterArgs2[1]);
				refCS = (DSCGEOMCOMLib.CS3d) tempOuterCS2;
				INPLCTrimmerPlane1.CreateFromPointAndNormal(TPOINT2, refCS.ZAxis);
				object[] tempShortArgs = new object[]{tempEnd, INPLCTrimmerPlane1};
				bool[] tempShortCopy = new bool[]{true, true};
				object tempShortObj = NewLateBinding.LateGet(SecondaryMember, null, "addBeamShortening", tempShortArgs, null, null, tempShortCopy);
				if (tempShortCopy[0]) tempEnd = RuntimeHelpers.GetObjectValue(tempShortArgs[0]);
				if (tempShortCopy[1]) INPLCTrimmerPlane1 = (DSCGEOMCOMLib.plane) Conversions.ChangeType(RuntimeHelpers.GetObjectValue(tempShortArgs[1]), typeof(DSCGEOMCOMLib.plane));
				AstSTEELAUTOMATIONLib.BeamShortening tempShort = (AstSTEELAUTOMATIONLib.BeamShortening) tempShortObj;
				((AstSTEELAUTOMATIONLib.IAstObjectsArr) m_ResultObjects).Add((AstSTEELAUTOMATIONLib.IAstObject) tempShort);
				// ConsCS3 is built the same way as the hot-rolled CS: X runs along the member by
				// the tempEnd rule, Y is the end CS Z axis, and Z is X × Y. SCSSC keeps a copy.
				DSCGEOMCOMLib.Point3d CNPTC1 = new DSCGEOMCOMLib.Point3dClass();
				DSCGEOMCOMLib.Point3d CNPTC2 = new DSCGEOMCOMLib.Point3dClass();
				DSCGEOMCOMLib.Vector3d xyVC1 = new DSCGEOMCOMLib.Vector3dClass();
				DSCGEOMCOMLib.Vector3d xyVC2 = new DSCGEOMCOMLib.Vector3dClass();
				DSCGEOMCOMLib.Vector3d xyVC3 = new DSCGEOMCOMLib.Vector3dClass();
				CNPTC1 = ASBaseLibrary.GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam) SecondaryMember, AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart);
				CNPTC2 = ASBaseLibrary.GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam) SecondaryMember, AstSTEELAUTOMATIONLib.eBeamEnd.kBeamEnd);
				if (Operators.ConditionalCompareObjectEqual(tempEnd, 1, false))
				{
					xyVC1 = CNPTC1.Subtract(CNPTC2);
				}
				else
				{
					xyVC1 = CNPTC2.Subtract(CNPTC1);
				}
				xyVC1.Normalize();
				((DSCGEOMCOMLib.ICS3d) ConsCS3).XAxis = xyVC1;
				xyVC2.setFrom((DSCGEOMCOMLib.Vector3d) NewLateBinding.LateGet(NewLateBinding.LateGet(SecondaryMember, null, "getSysCSEnd", new object[0], null, null, null), null, "ZAxis", new object[0], null, null, null));
				((DSCGEOMCOMLib.ICS3d) ConsCS3).YAxis = xyVC2;
				((DSCGEOMCOMLib.ICS3d) ConsCS3).ZAxis = ((DSCGEOMCOMLib.ICS3d) ConsCS3).XAxis.CrossProduct(((DSCGEOMCOMLib.ICS3d) ConsCS3).YAxis);
				((DSCGEOMCOMLib.ICS3d) SCSSC).setFrom(ConsCS3);
				// For the first contour point, an unmirrored section takes PT11 for tempEnd 1 and
				// PT00 for 2. A mirrored section takes PT00 for 1 and PT11 for 2. Any other
				// tempEnd keeps PT11.
				DSCGEOMCOMLib.Point3d contourPt = new DSCGEOMCOMLib.Point3dClass();
				xyVC3 = new DSCGEOMCOMLib.Vector3dClass();
				contourPt.setFrom(PT11);
				if (Operators.ConditionalCompareObjectEqual(tempEnd, 1, false))
				{
					contourPt.setFrom(PT11);
				}
				if (Conversions.ToBoolean(Operators.AndObject(NewLateBinding.LateGet(SecondaryMember, null, "CrossSectionMirrored", new object[0], null, null, null), Operators.CompareObjectEqual(tempEnd, 1, false))))
				{
					contourPt.setFrom(PT00);
				}
				if (Operators.ConditionalCompareObjectEqual(tempEnd, 2, false))
				{
					contourPt.setFrom(PT00);
				}
				if (Conversions.ToBoolean(Operators.AndObject(NewLateBinding.LateGet(SecondaryMember, null, "CrossSectionMirrored", new object[0], null, null, null), Operators.CompareObjectEqual(tempEnd, 2, false))))
				{
					contourPt.setFrom(PT11);
				}
				// The contour size is 6 for "short". For "long", the on-plane test is repeated
				// with a line offset half the secondary height along +Y, and off the plane still
				// gives 6. Otherwise, a main profile higher than 206 or wider than 70 gives 90,
				// and anything else gives 70. For example, height 250 gives 90, and 200 high by 60
				// wide gives 70.
				double tempVar = 0;
				if (Operators.CompareString(Orientation, "short", false) == 0)
				{
					tempVar = 6;
				}

				if (Operators.CompareString(Orientation, "long", false) == 0)
				{
					CNPTC1 = new DSCGEOMCOMLib.Point3dClass();
					DSCGEOMCOMLib.CS3d XCS1 = new DSCGEOMCOMLib.CS3dClass();
					DSCGEOMCOMLib.Vector3d TVC = new DSCGEOMCOMLib.Vector3dClass();
					double LD1 = Conversions.ToDouble(NewLateBinding.LateGet(NewLateBinding.LateGet(MainMember, null, "getProfType", new object[0], null, null, null), null, "getGeometricalData", new object[]{AstSTEELAUTOMATIONLib.eProfCommonData.kProfHeight}, null, null, null));
					double LD2 = Conversions.ToDouble(NewLateBinding.LateGet(NewLateBinding.LateGet(SecondaryMember, null, "getProfType", new object[0], null, null, null), null, "getGeometricalData", new object[]{AstSTEELAUTOMATIONLib.eProfCommonData.kProfHeight}, null, null, null));
					double LD3 = Conversions.ToDouble(NewLateBinding.LateGet(NewLateBinding.LateGet(MainMember, null, "getProfType", new object[0], null, null, null), null, "getGeometricalData", new object[]{AstSTEELAUTOMATIONLib.eProfCommonData.kWidth}, null, null, null));
					XCS1.setFrom(ConsCS3);
					TVC.setFrom(XCS1.YAxis);
					TVC.Normalize();
					TVC.Multiply(LD2 / 2);
					CNPTC1.setFrom(ASBaseLibrary.GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam) SecondaryMember, AstSTEELAUTOMATIONLib.eBeamEnd.kBeamMiddle));
					CNPTC1.Add(TVC);
					ASBaseLibrary.Axis axis3 = new ASBaseLibrary.Axis(XCS1.XAxis, CNPTC1);
					CNPTC2 = new DSCGEOMCOMLib.Point3dClass();
					axis3.IntersectWithBeam((AstSTEELAUTOMATIONLib.IBeam) MainMember, ref CNPTC2, AstSTEELAUTOMATIONLib.eBodyContext.kBodyNormal, true, true);
					DSCGEOMCOMLib.plane INTZPlane1 = new DSCGEOMCOMLib.planeClass();
					INTZPlane1.CreateFromPointAndNormal(CNPTC2, XCS1.XAxis);
					CNPTC1.orthoProject(INTZPlane1);
					XCS1.Origin = CNPTC1;
					if (!INTZPlane1.PointIsOnPlaneTol(((DSCGEOMCOMLib.ICS3d) CrossSC).Origin, 1))
					{
						tempVar = 6;
					}
					else if (LD1 > 206 | LD3 > 70)
					{
						tempVar = 90;
					}
					else
					{
						tempVar = 70;
					}
				}
				// The contour CS origin moves back along X by the contour size, for example 70
				// against X. CreateContour then receives that size, the value 25, this CS and
				// tempEnd.
				xyVC3.setFrom(ConsCS3.XAxis);
				xyVC3.Normalize();
				xyVC3.Multiply(-tempVar);
				contourPt.Add(xyVC3);
				ConsCS3.Origin = contourPt;
				CreateContour((AstSTEELAUTOMATIONLib.StraightBeam) SecondaryMember, tempVar, 25, ConsCS3, (AstSTEELAUTOMATIONLib.eBeamEnd) Conversions.ToInteger(tempEnd));
				// For tempEnd 1 or 2, the second contour point is the opposite of the first.
				// Unmirrored 1 takes PT00, unmirrored 2 takes PT11, mirrored 1 takes PT11, and
				// mirrored 2 takes PT00.
				if (Conversions.ToBoolean(Operators.OrObject(NewLateBinding.LateGet(SecondaryMember, null, "CrossSectionMirrored", new object[0], null, null, null), Operators.CompareObjectEqual(tempEnd, 2, false))))
				{
					contourPt.setFrom(PT11);
				}
				else
				{
					contourPt.setFrom(PT00);
				}
				if (Conversions.ToBoolean(Operators.AndObject(Operators.CompareObjectEqual(tempEnd, 2, false), NewLateBinding.LateGet(SecondaryMember, null, "CrossSectionMirrored", new object[0], null, null, null))))
				{
					contourPt.setFrom(PT00);
				}
				// The same sizing rule applies here, but the line is offset half the secondary
				// height toward −Y, on the opposite side of the section.
				double tempVar2 = 0;
				if (Operators.CompareString(Orientation, "short", false) == 0)
				{
					tempVar2 = 6;
				}
				if (Operators.CompareString(Orientation, "long", false) == 0)
				{
					CNPTC1 = new DSCGEOMCOMLib.Point3dClass();
					DSCGEOMCOMLib.CS3d XCS1 = new DSCGEOMCOMLib.CS3dClass();
					DSCGEOMCOMLib.Vector3d TVC = new DSCGEOMCOMLib.Vector3dClass();
					double LD2 = Conversions.ToDouble(NewLateBinding.LateGet(NewLateBinding.LateGet(SecondaryMember, null, "getProfType", new object[0], null, null, null), null, "getGeometricalData", new object[]{AstSTEELAUTOMATIONLib.eProfCommonData.kProfHeight}, null, null, null));
					XCS1.setFrom(ConsCS3);
					TVC.setFrom(XCS1.YAxis);
					TVC.Normalize();
					TVC.Multiply(-LD2 / 2);
					CNPTC1.setFrom(ASBaseLibrary.GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam) SecondaryMember, AstSTEELAUTOMATIONLib.eBeamEnd.kBeamMiddle));
					CNPTC1.Add(TVC);
					ASBaseLibrary.Axis axis3 = new ASBaseLibrary.Axis(XCS1.XAxis, CNPTC1);
					CNPTC2 = new DSCGEOMCOMLib.Point3dClass();
					axis3.IntersectWithBeam((AstSTEELAUTOMATIONLib.IBeam) MainMember, ref CNPTC2, AstSTEELAUTOMATIONLib.eBodyContext.kBodyNormal, true, true);
					DSCGEOMCOMLib.plane INTZPlane1 = new DSCGEOMCOMLib.planeClass();
					INTZPlane1.CreateFromPointAndNormal(CNPTC2, XCS1.XAxis);
					CNPTC1.orthoProject(INTZPlane1);
					XCS1.Origin = CNPTC1;
					double LDL1 = Conversions.ToDouble(NewLateBinding.LateGet(NewLateBinding.LateGet(MainMember, null, "getProfType", new object[0], null, null, null), null, "getGeometricalData", new object[]{AstSTEELAUTOMATIONLib.eProfCommonData.kProfHeight}, null, null, null));
					double LDL3 = Conversions.ToDouble(NewLateBinding.LateGet(NewLateBinding.LateGet(MainMember, null, "getProfType", new object[0], null, null, null), null, "getGeometricalData", new object[]{AstSTEELAUTOMATIONLib.eProfCommonData.kWidth}, null, null, null));
					if (!INTZPlane1.PointIsOnPlaneTol(((DSCGEOMCOMLib.ICS3d) CrossSC).Origin, 1))
					{
						tempVar2 = 6;
					}
					else if (LDL1 > 206 | LDL3 > 70)
					{
						tempVar2 = 90;
					}
					else
					{
						tempVar2 = 70;
					}
				}
				// ConsCS3's origin is set to the new point. A half turn about X then keeps its X
				// axis and flips Y and Z before the second contour is cut.
				xyVC3.setFrom(ConsCS3.XAxis);
				xyVC3.Normalize();
				xyVC3.Multiply(-tempVar2);
				contourPt.Add(xyVC3);
				ConsCS3.Origin = contourPt;
				ConsCS3.RotateCSAroundX(Math.PI);
				CreateContour((AstSTEELAUTOMATIONLib.StraightBeam) SecondaryMember, tempVar2, 25, ConsCS3, (AstSTEELAUTOMATIONLib.eBeamEnd) Conversions.ToInteger(tempEnd));
			}
			else
			{
				if (Move && Conversions.ToBoolean(Operators.AndObject(MoveFirst, Operators.CompareObjectEqual(SEL, "ONE", false))))
				{
					DSCGEOMCOMLib.Vector3d MovVC = new DSCGEOMCOMLib.Vector3dClass();
					MovVC.setFrom(BtSC.YAxis);
					MovVC.Normalize();
					MovVC.Multiply(MoveDist);
					PT2SC.Add(MovVC);
					PT1SC.Add(MovVC);
				}
				if (Move && Conversions.ToBoolean(Operators.AndObject(MoveSecon, Operators.CompareObjectEqual(SEL, "TWO", false))))
				{
					DSCGEOMCOMLib.Vector3d MovVC = new DSCGEOMCOMLib.Vector3dClass();
					MovVC.setFrom(BtSC.YAxis);
					MovVC.Normalize();
					MovVC.Multiply(MoveDist);
					PT2SC.Add(MovVC);
					PT1SC.Add(MovVC);
				}
				// maxThick is the larger of thick1 and thick2 (thick2 when they are equal). It is
				// the side offset used when SwapCleatSide moves the cleat.
				double maxThick;
				if (thick1 > thick2)
                {
					maxThick = thick1;
				}
                else
                {
					maxThick = thick2;
                }
				// mult starts at −1 for a mirrored section. It flips again when side "ONE" has
				// eOppositeMemEnd at kBeamStart, or when any other side has it at kBeamEnd. For
				// example, an unmirrored side "ONE" at kBeamStart gives −1.
				int mult = 1;
				if (Conversions.ToBoolean(NewLateBinding.LateGet(SecondaryMember, null, "CrossSectionMirrored", new object[0], null, null, null)))
					mult = -1;
				if (Operators.ConditionalCompareObjectEqual(SEL, "ONE", false))
                {
					if (eOppositeMemEnd == AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart)
					{
						mult *= -1;
					}
                }
				else
                {
                    if (eOppositeMemEnd == AstSTEELAUTOMATIONLib.eBeamEnd.kBeamEnd)
                    {
						mult *= -1;
					}
                }
					
				// Standard cleats use CleatMatch's class and section and the caller's CleatRole.
				// SwapCleatSide moves both ends by maxThick·mult along the cleat Y axis, negative
				// for side "ONE", and builds the beam from PT1SC to PT2SC instead of PT2SC to
				// PT1SC. For example, thickness 8 with mult 1 on side "ONE" moves the ends by −8.
				if (StandardCleat)
				{
					tempRole = ASBaseLibrary.ConstructionHelpers.ConstructRole(CleatModelRole, AstSTEELAUTOMATIONLib.eClassType.kBeamStraightClass, false);
					TrimmerConnection.EnableBeamAttributes(ref tempRole);
					if (SwapCleatSide)
					{
						if (Operators.ConditionalCompareObjectEqual(SEL, "ONE", false))
						{
							yVec1.setFrom(((DSCGEOMCOMLib.ICS3d) CLEAT1SC).YAxis);
							yVec1.Normalize();
							yVec1.Multiply(-maxThick * mult);
							PT2SC.Add(yVec1);
							PT1SC.Add(yVec1);
						}
						else
						{
							yVec1.setFrom(((DSCGEOMCOMLib.ICS3d) CLEAT1SC).YAxis);
							yVec1.Normalize();
							yVec1.Multiply(maxThick * mult);
							PT2SC.Add(yVec1);
							PT1SC.Add(yVec1);
						}
						Cleat = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateStraightBeam(CleatMatch.ClassName, CleatMatch.SectionName, (AstSTEELAUTOMATIONLib.Role) CleatRole, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT1SC, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT2SC, (AstSTEELAUTOMATIONLib.ICS3d) (object) CLEAT1SC);
					}
					else
					{
						Cleat = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateStraightBeam(CleatMatch.ClassName, CleatMatch.SectionName, (AstSTEELAUTOMATIONLib.Role) CleatRole, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT2SC, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT1SC, (AstSTEELAUTOMATIONLib.ICS3d) (object) CLEAT1SC);
					}
					// Cleat is typed object, so its properties are set through late binding.
					// ItemNumber is set only for a non-empty commodity.
					NewLateBinding.LateSet(Cleat, null, "Material", new object[]{CleatMaterial}, null, null);
					NewLateBinding.LateSet(Cleat, null, "Coating", new object[]{CleatCoating}, null, null);
					NewLateBinding.LateSet(Cleat, null, "Denotation", new object[]{CleatName}, null, null);
					if (Operators.CompareString(CleatCommodity, "", false) != 0)
					{
						NewLateBinding.LateSet(Cleat, null, "ItemNumber", new object[]{CleatCommodity}, null, null);
					}
					NewLateBinding.LateSet(Cleat, null, "Note", new object[]{CleatOthers}, null, null);
					NewLateBinding.LateSet(Cleat, null, "MainPartPrefix", new object[]{CleatPrefix}, null, null);
				}
				else
				{
					// Non-standard cleats use the class and section chosen from SEL at the top of
					// the method.
					tempRole = ASBaseLibrary.ConstructionHelpers.ConstructRole(CleatAltModelRole, AstSTEELAUTOMATIONLib.eClassType.kBeamStraightClass, false);
					TrimmerConnection.EnableBeamAttributes(ref tempRole);
					// Swapped hot-rolled cleats also move by −OffsetCleat along the cleat X axis.
					// The main-member bolt CS gets the same −OffsetCleat in its Y for this case.
					if (SwapCleatSide && HotRolledExist)
                    {
						yVec1.setFrom(((DSCGEOMCOMLib.ICS3d) CLEAT1SC).XAxis);
						yVec1.Normalize();
						yVec1.Multiply(-OffsetCleat);
						PT2SC.Add(yVec1);
						PT1SC.Add(yVec1);
					}

					// With SwapCSKSec, the cleat CS gets a quarter turn about X before the beam is
					// created and the same turn again afterwards, so CLEAT1SC ends a half turn
					// from where it was. ORIGINALCLEATCROSSSEC copies that state. The turn is
					// +90°·mult for "ONE" with swap and for other sides without swap, and
					// −90°·mult otherwise. The swapped cases also take the maxThick offset and run
					// PT2SC to PT1SC.
					if (SwapCSKSec)
					{
						if (Operators.ConditionalCompareObjectEqual(SEL, "ONE", false))
						{
							if (SwapCleatSide)
							{
								yVec1.setFrom(((DSCGEOMCOMLib.ICS3d) CLEAT1SC).YAxis);
								yVec1.Normalize();
								yVec1.Multiply(-maxThick * mult);
								PT2SC.Add(yVec1);
								PT1SC.Add(yVec1);
								((DSCGEOMCOMLib.ICS3d) CLEAT1SC).RotateCSAroundX(Math.PI / 2 * mult);
								Cleat = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateStraightBeam(ClassName, SectionName, (AstSTEELAUTOMATIONLib.Role) CleatRole, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT2SC, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT1SC, (AstSTEELAUTOMATIONLib.ICS3d) (object) CLEAT1SC);
								((DSCGEOMCOMLib.ICS3d) CLEAT1SC).RotateCSAroundX(Math.PI / 2 * mult);
							}
							else
							{
								((DSCGEOMCOMLib.ICS3d) CLEAT1SC).RotateCSAroundX(-Math.PI / 2 * mult);
								Cleat = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateStraightBeam(ClassName, SectionName, (AstSTEELAUTOMATIONLib.Role) CleatRole, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT1SC, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT2SC, (AstSTEELAUTOMATIONLib.ICS3d) (object) CLEAT1SC);
								((DSCGEOMCOMLib.ICS3d) CLEAT1SC).RotateCSAroundX(-Math.PI / 2 * mult);
							}
						}
						else if (SwapCleatSide)
						{
							yVec1.setFrom(((DSCGEOMCOMLib.ICS3d) CLEAT1SC).YAxis);
							yVec1.Normalize();
							yVec1.Multiply(maxThick * mult);
							PT2SC.Add(yVec1);
							PT1SC.Add(yVec1);
							((DSCGEOMCOMLib.ICS3d) CLEAT1SC).RotateCSAroundX(-Math.PI / 2 * mult);
							Cleat = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateStraightBeam(ClassName, SectionName, (AstSTEELAUTOMATIONLib.Role) CleatRole, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT2SC, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT1SC, (AstSTEELAUTOMATIONLib.ICS3d) (object) CLEAT1SC);
							((DSCGEOMCOMLib.ICS3d) CLEAT1SC).RotateCSAroundX(-Math.PI / 2 * mult);
						}
						else
						{
							((DSCGEOMCOMLib.ICS3d) CLEAT1SC).RotateCSAroundX(Math.PI / 2 * mult);
							Cleat = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateStraightBeam(ClassName, SectionName, (AstSTEELAUTOMATIONLib.Role) CleatRole, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT1SC, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT2SC, (AstSTEELAUTOMATIONLib.ICS3d) (object) CLEAT1SC);
							((DSCGEOMCOMLib.ICS3d) CLEAT1SC).RotateCSAroundX(Math.PI / 2 * mult);
						}
					}
					else if (SwapCleatSide)
					{
						if (Operators.ConditionalCompareObjectEqual(SEL, "ONE", false))
						{
							yVec1.setFrom(((DSCGEOMCOMLib.ICS3d) CLEAT1SC).YAxis);
							yVec1.Normalize();
							yVec1.Multiply(-maxThick * mult);
							PT2SC.Add(yVec1);
							PT1SC.Add(yVec1);
						}
						else
						{
							yVec1.setFrom(((DSCGEOMCOMLib.ICS3d) CLEAT1SC).YAxis);
							yVec1.Normalize();
							yVec1.Multiply(maxThick * mult);
							PT2SC.Add(yVec1);
							PT1SC.Add(yVec1);
						}
						Cleat = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateStraightBeam(ClassName, SectionName, (AstSTEELAUTOMATIONLib.Role) CleatRole, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT1SC, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT2SC, (AstSTEELAUTOMATIONLib.ICS3d) (object) CLEAT1SC);
					}
					else
					{
						Cleat = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateStraightBeam(ClassName, SectionName, (AstSTEELAUTOMATIONLib.Role) CleatRole, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT2SC, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT1SC, (AstSTEELAUTOMATIONLib.ICS3d) (object) CLEAT1SC);
					}
					NewLateBinding.LateSet(Cleat, null, "Material", new object[]{CleatAltMaterial}, null, null);
					NewLateBinding.LateSet(Cleat, null, "Coating", new object[]{CleatAltCoating}, null, null);
					NewLateBinding.LateSet(Cleat, null, "Denotation", new object[]{CleatAltName}, null, null);
					if (Operators.CompareString(CleatAltCommodity, "", false) != 0)
					{
						NewLateBinding.LateSet(Cleat, null, "ItemNumber", new object[]{CleatAltCommodity}, null, null);
					}
					NewLateBinding.LateSet(Cleat, null, "Note", new object[]{CleatAltOthers}, null, null);
					NewLateBinding.LateSet(Cleat, null, "MainPartPrefix", new object[]{CleatPrefix}, null, null);
				}
				
				((DSCGEOMCOMLib.ICS3d) ORIGINALCLEATCROSSSEC).setFrom(CLEAT1SC);
				// ORIGINALCLEATCROSSSEC keeps the final cleat CS. The cleat is set to the
				// lower-left reference axis through late binding before it is recorded.
				NewLateBinding.LateCall(Cleat, null, "SetBeamRefAxis", new object[]{AstSTEELAUTOMATIONLib.eProfRefAxis.kLowerLeft}, null, null, null, true);
				((AstSTEELAUTOMATIONLib.IAstObjectsArr) m_ResultObjects).Add((AstSTEELAUTOMATIONLib.IAstObject) Cleat);
			}
			// Without a formed end, the secondary member is shortened at a plane set out from the
			// main member. holePt is where a line meets the main member: it runs along the end CS
			// X axis and is lifted half the section height along the Z axis from the middle
			// cross-section centre.
			if (WCPExist1 == false)
			{
				DSCGEOMCOMLib.Vector3d vx = new DSCGEOMCOMLib.Vector3dClass();
				vx.setFrom(((DSCGEOMCOMLib.ICS3d) BtSC).XAxis);
				vx.Normalize();
				if (Operators.ConditionalCompareObjectEqual(tempEnd, 1, false))
				{
					vx.Multiply(-1);
				}
				DSCGEOMCOMLib.Point3d origin1 = new DSCGEOMCOMLib.Point3dClass();
				DSCGEOMCOMLib.CS3d MemSyCS = new DSCGEOMCOMLib.CS3dClass();
				DSCGEOMCOMLib.Vector3d TransVC = new DSCGEOMCOMLib.Vector3dClass();
				double SecMemHeight = Conversions.ToDouble(NewLateBinding.LateGet(NewLateBinding.LateGet(SecondaryMember, null, "getProfType", new object[0], null, null, null), null, "getGeometricalData", new object[]{AstSTEELAUTOMATIONLib.eProfCommonData.kProfHeight}, null, null, null));
				MemSyCS.setFrom((DSCGEOMCOMLib.CS3d) NewLateBinding.LateGet(SecondaryMember, null, "getSysCSEnd", new object[0], null, null, null));
				TransVC.setFrom(MemSyCS.ZAxis);
				TransVC.Normalize();
				TransVC.Multiply(SecMemHeight / 2);
				origin1.setFrom(ASBaseLibrary.GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam) SecondaryMember, AstSTEELAUTOMATIONLib.eBeamEnd.kBeamMiddle));
				origin1.Add(TransVC);
				ASBaseLibrary.Axis axis4 = new ASBaseLibrary.Axis(MemSyCS.XAxis, origin1);
				DSCGEOMCOMLib.Point3d holePt = new DSCGEOMCOMLib.Point3dClass();
				axis4.IntersectWithBeam((AstSTEELAUTOMATIONLib.IBeam) MainMember, ref holePt, AstSTEELAUTOMATIONLib.eBodyContext.kBodyNormal, true, true);
				// subPT moves along the member X axis, reversed for tempEnd 1, by the web gauge
				// line. For non-standard cleats that value is the back mark set earlier.
				vx.Multiply(CleatMatch.CltGuageLineWeb);
				subPT.Add(vx);
				DSCGEOMCOMLib.Point3d holePt2 = new DSCGEOMCOMLib.Point3dClass();
				DSCGEOMCOMLib.plane trimmerPlane2 = new DSCGEOMCOMLib.planeClass();
				object[] tempOuterArgs3 = new object[]{MainMember, tempEnd};
				bool[] tempOuterCopy3 = new bool[]{true, true};
				// The outer CS is fetched again with copy-back and replaces CLEAT1SC. yVec1
				// becomes its unit −Z, and its Z is the plane normal below.
				object tempOuterCS3 = NewLateBinding.LateGet(SecondaryMember, null, "GetOuterCS", tempOuterArgs3, null, null, tempOuterCopy3);
				if (tempOuterCopy3[0]) MainMember = RuntimeHelpers.GetObjectValue(tempOuterArgs3[0]);
				if (tempOuterCopy3[1]) tempEnd = RuntimeHelpers.GetObjectValue(tempOuterArgs3[1]);
				CLEAT1SC = (DSCGEOMCOMLib.CS3d) tempOuterCS3;
				holePt2.setFrom(holePt);
				yVec1.setFrom(CLEAT1SC.ZAxis);
				yVec1.Normalize();
				yVec1.Multiply(-1);
				string SecEndSetout = default(string);
				double EndDistanceSt = default(double);
				double ClearanceSt = default(double);
				// The setout settings come from the side's own fields. For any SEL other than
				// "ONE" or "TWO", SecEndSetout stays null, no setout below matches, and the plane
				// goes through holePt itself.
				if (Operators.ConditionalCompareObjectEqual(SEL, "ONE", false))
				{
					SecEndSetout = SecEndSetout1;
					ClearanceSt = Clearance1;
					EndDistanceSt = Conversions.ToDouble(EndDistance1);
				}
				if (Operators.ConditionalCompareObjectEqual(SEL, "TWO", false))
				{
					SecEndSetout = SecEndSetout2;
					ClearanceSt = Clearance2;
					EndDistanceSt = EndDistance2;
				}
				// "Enddiststd" and "EnddistNonStd" flip yVec1 back to +Z and place the plane at
				// subPT, moved by the standard or the given end distance (for example 35 along
				// +Z). "Clearance" keeps −Z and moves holePt by the clearance. All three
				// comparisons are case-sensitive.
				if (Operators.CompareString(SecEndSetout, "Enddiststd", false) == 0)
				{
					yVec1.Multiply(-1);
					yVec1.Multiply(CleatMatch.SecMemEndDist);
					subPT.Add(yVec1);
					holePt2.setFrom(subPT);
				}
				if (Operators.CompareString(SecEndSetout, "EnddistNonStd", false) == 0)
				{
					yVec1.Multiply(-1);
					yVec1.Multiply(EndDistanceSt);
					subPT.Add(yVec1);
					holePt2.setFrom(subPT);
				}
				if (Operators.CompareString(SecEndSetout, "Clearance", false) == 0)
				{
					yVec1.Multiply(ClearanceSt);
					holePt2.Add(yVec1);
				}
				// The shortening plane uses the fresh outer CS Z axis as its normal and is applied
				// through addBeamShortening with copy-back.
				trimmerPlane2.CreateFromPointAndNormal(holePt2, CLEAT1SC.ZAxis);
				object[] tempShortArgs2 = new object[]{tempEnd, trimmerPlane2};
				bool[] tempShortCopy2 = new bool[]{true, true};
				object tempShortObj2 = NewLateBinding.LateGet(SecondaryMember, null, "addBeamShortening", tempShortArgs2, null, null, tempShortCopy2);
				if (tempShortCopy2[0]) tempEnd = RuntimeHelpers.GetObjectValue(tempShortArgs2[0]);
				if (tempShortCopy2[1]) trimmerPlane2 = (DSCGEOMCOMLib.plane) Conversions.ChangeType(RuntimeHelpers.GetObjectValue(tempShortArgs2[1]), typeof(DSCGEOMCOMLib.plane));
				AstSTEELAUTOMATIONLib.BeamShortening tempShort = (AstSTEELAUTOMATIONLib.BeamShortening) tempShortObj2;
				((AstSTEELAUTOMATIONLib.IAstObjectsArr) m_ResultObjects).Add((AstSTEELAUTOMATIONLib.IAstObject) tempShort);
			}
			// Bolts go through the secondary member only when CleatMatch says so. Under RCR, a
			// weld between the member and the cleat is made instead.
			if (CleatMatch.BoltExistOnSecondary)
			{
				if (UseRCR == false)
				{
					// Inverting a side's bolt (BoltInvertSec1 for "ONE", BoltInvertSec2 for "TWO")
					// gives the hole CS a half turn about Z, but only when the bolts are not
					// countersunk.
					if (Conversions.ToBoolean(Operators.AndObject(Operators.AndObject(BoltInvertSec1, Operators.CompareObjectEqual(SEL, "ONE", false)), Operators.NotObject(UseCSKBolt1))))
					{
						clreHleCS.RotateCSAroundZ(Math.PI);
					}
					if (Conversions.ToBoolean(Operators.AndObject(Operators.AndObject(BoltInvertSec2, Operators.CompareObjectEqual(SEL, "TWO", false)), Operators.NotObject(UseCSKBolt1))))
					{
						clreHleCS.RotateCSAroundZ(Math.PI);
					}
					// clreHleCS starts from the turned cleat CS that was saved before the end CS
					// took over. After two quarter turns, it moves to the web gauge line and the
					// gauge midpoint, negative for an inverted side. For example, gauges 30 and 90
					// give ±60.
					clreHleCS.RotateCSAroundY(Math.PI / 2);
					clreHleCS.RotateCSAroundX(Math.PI / 2);
					AstSTEELAUTOMATIONLib.Bolt tempBolt;
					AstSTEELAUTOMATIONLib.Role tempRole1 = ASBaseLibrary.ConstructionHelpers.ConstructRole(BoltModelRole, AstSTEELAUTOMATIONLib.eClassType.kInfinitmidScrewBoltPattern, false);
					TrimmerConnection.EnableBoltAttributes(ref tempRole1);
					DSCGEOMCOMLib.Vector3d VC = new DSCGEOMCOMLib.Vector3dClass();
					if (Conversions.ToBoolean(Operators.AndObject(Operators.OrObject(Operators.AndObject(BoltInvertSec1, Operators.CompareObjectEqual(SEL, "ONE", false)), Operators.AndObject(BoltInvertSec2, Operators.CompareObjectEqual(SEL, "TWO", false))), Operators.NotObject(UseCSKBolt1))))
					{
						if (Conversions.ToBoolean(Operators.AndObject(BoltInvertSec1, Operators.CompareObjectEqual(SEL, "ONE", false))))
						{
							VC.Create(-CleatMatch.CltGuageLineWeb, -(CleatMatch.GaugeLineWeb1 + ((CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2)), 0);
						}
						if (Conversions.ToBoolean(Operators.AndObject(BoltInvertSec2, Operators.CompareObjectEqual(SEL, "TWO", false))))
						{
							VC.Create(-CleatMatch.CltGuageLineWeb, -(CleatMatch.GaugeLineWeb1 + ((CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2)), 0);
						}
					}
					else
					{
						VC.Create(-CleatMatch.CltGuageLineWeb, (CleatMatch.GaugeLineWeb1 + ((CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2)), 0);
					}
					clreHleCS.TranslateCS(VC);
					// Countersunk bolts switch the bolt type to "CSK" only when there is no formed
					// end.
					string tempBoltType = BoltType;
					if (UseCSKBolt1 &  WCPExist1==false)
                    {
						tempBoltType = "CSK";
					}
					// A mirrored section and a tempEnd other than 1 each add a half turn about Y,
					// so when both hold they cancel.
					if (Conversions.ToBoolean(NewLateBinding.LateGet(SecondaryMember, null, "CrossSectionMirrored", new object[0], null, null, null)))
					{
						clreHleCS.RotateCSAroundY(Math.PI);
					}
					if (Conversions.ToBoolean(Operators.NotObject(Operators.CompareObjectEqual(tempEnd, 1, false))))
					{
						clreHleCS.RotateCSAroundY(Math.PI);
					}
					// The pattern call passes GaugeLineWeb2 − GaugeLineWeb1 (60 for gauges 30 and
					// 90) and CleatMatch's bolt diameter. The hole tolerance is then set to 2 and
					// assembly is on site.
					tempBolt = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateBoltInfinitMid(tempRole1, BoltGrade, tempBoltType, 0, CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1, 1, 2, CleatMatch.BoltFlangeDia, (AstSTEELAUTOMATIONLib.ICS3d) (object) clreHleCS);
					((AstSTEELAUTOMATIONLib.IBolt) tempBolt).BoltSet = BoltAssembly;
					((AstSTEELAUTOMATIONLib.IBolt) tempBolt).Coating = BoltCoating;
					((AstSTEELAUTOMATIONLib.IBolt) tempBolt).AssemblyLocation = AstSTEELAUTOMATIONLib.eAssembleLocation.kOnSite;
					((AstSTEELAUTOMATIONLib.IBolt) tempBolt).BoltSet = BoltAssembly;
					((AstSTEELAUTOMATIONLib.IBolt) tempBolt).SetHoleTolerance(2, true);
					// The bolted parts are the member first, then whichever pack plate was made
					// for countersunk bolts, then the cleat.
					AstSTEELAUTOMATIONLib.AstObjectsArr weldA1 = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateObjectsArray();
					((AstSTEELAUTOMATIONLib.IAstObjectsArr) weldA1).Add((AstSTEELAUTOMATIONLib.IAstObject) SecondaryMember);
					if (UseCSKBolt1 &  Operators.CompareString(CleatMatch.PlateName, "none", false) != 0)
					{
						((AstSTEELAUTOMATIONLib.IAstObjectsArr) weldA1).Add((AstSTEELAUTOMATIONLib.IAstObject) PackPlateBeam);
					}
					if (UseCSKBolt1 &  Operators.CompareString(CleatMatch.PlateName, "none", false) == 0 & !HSSPROFILE1)
					{
						((AstSTEELAUTOMATIONLib.IAstObjectsArr) weldA1).Add((AstSTEELAUTOMATIONLib.IAstObject) HPlage);
					}
					((AstSTEELAUTOMATIONLib.IAstObjectsArr) weldA1).Add((AstSTEELAUTOMATIONLib.IAstObject) Cleat);
					((AstSTEELAUTOMATIONLib.IBolt) tempBolt).Connect(weldA1, AstSTEELAUTOMATIONLib.eAssembleLocation.kOnSite);
					((AstSTEELAUTOMATIONLib.IAstObjectsArr) m_ResultObjects).Add((AstSTEELAUTOMATIONLib.IAstObject) tempBolt);
					// The pack plate's hole is widened by setting the tolerance to the difference
					// between its hole diameter and the bolt diameter. For a named plate, 22 − 20
					// gives 2; a rectangular plate uses HPlateHoleDia minus the bolt diameter.
					if (UseCSKBolt1 &  Operators.CompareString(CleatMatch.PlateName, "none", false) != 0)
					{
						AstSTEELAUTOMATIONLib.BoltHoleDefinition ColHole = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateBoltHoleParameter();
						((AstSTEELAUTOMATIONLib.IBoltHoleDefinition) ColHole).HoleTolerance = CleatMatch.PPHoledia - CleatMatch.BoltFlangeDia;
						((AstSTEELAUTOMATIONLib.IBolt) tempBolt).ChangeHole((AstSTEELAUTOMATIONLib.IAstObject) PackPlateBeam, ColHole);
					}
					if (UseCSKBolt1 &  Operators.CompareString(CleatMatch.PlateName, "none", false) == 0 & !HSSPROFILE1)
					{
						AstSTEELAUTOMATIONLib.BoltHoleDefinition ColHole = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateBoltHoleParameter();
						((AstSTEELAUTOMATIONLib.IBoltHoleDefinition) ColHole).HoleTolerance = HPlateHoleDia - CleatMatch.BoltFlangeDia;
						((AstSTEELAUTOMATIONLib.IBolt) tempBolt).ChangeHole((AstSTEELAUTOMATIONLib.IAstObject) HPlage, ColHole);
					}
				}
				else
				{
					// The RCR weld CS gets two quarter turns, then moves by −CleatHeight, the
					// gauge midpoint, and the member thickness. The thickness is positive for a
					// mirrored section with tempEnd 1 or an unmirrored one with any other tempEnd,
					// and negative otherwise.
					PPCS2.RotateCSAroundY(Math.PI / 2);
					PPCS2.RotateCSAroundX(Math.PI / 2);
					DSCGEOMCOMLib.Vector3d vect = new DSCGEOMCOMLib.Vector3dClass();
					double LSign = CleatMatch.SecMemThick;
					if (Conversions.ToBoolean(Operators.NotObject(NewLateBinding.LateGet(SecondaryMember, null, "CrossSectionMirrored", new object[0], null, null, null))))
					{
						LSign *= -1;
					}
					if (!Conversions.ToBoolean(Operators.CompareObjectEqual(tempEnd, 1, false)))
					{
						LSign *= -1;
					}
					vect.Create(-CleatMatch.CleatHeight, (CleatMatch.GaugeLineWeb1 + ((CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2)), LSign);
					PPCS2.TranslateCS(vect);
					DSCGEOMCOMLib.Point3d PT1 = new DSCGEOMCOMLib.Point3dClass();
					PT1.setFrom(PPCS2.Origin);
					// This is a shop weld whose upper and lower seams come from the UW_ and LW_
					// settings, followed by the weld info. It joins the member and the cleat.
					AstSTEELAUTOMATIONLib.Role role1 = ASBaseLibrary.ConstructionHelpers.ConstructRole("Weld", AstSTEELAUTOMATIONLib.eClassType.kAstWeldLevel1, true);
					AstSTEELAUTOMATIONLib.Weld wel1 = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateWeld(role1, AstSTEELAUTOMATIONLib.eWeldType.kFilletWeld, 6, (AstSTEELAUTOMATIONLib.IPoint3d) (object) PT1, (AstSTEELAUTOMATIONLib.ICS3d) (object) PPCS2);
					((AstSTEELAUTOMATIONLib.IWeld) wel1).AssemblyLocation = AstSTEELAUTOMATIONLib.eAssembleLocation.kInShop;
					((AstSTEELAUTOMATIONLib.IWeld) wel1).ChangeSeamType(AstSTEELAUTOMATIONLib.eWeldSeam.kUpperSeam, (AstSTEELAUTOMATIONLib.eWeldType) Conversions.ToInteger(UW_WeldType), (AstSTEELAUTOMATIONLib.eWeldSurface) Conversions.ToInteger(UW_SurfaceShape), (AstSTEELAUTOMATIONLib.eWeldSeamExecType) Conversions.ToInteger(UW_WeldPreparation), UW_Thickness, LW_DistFromUpper);
					((AstSTEELAUTOMATIONLib.IWeld) wel1).ChangeSeamType(AstSTEELAUTOMATIONLib.eWeldSeam.kLowerSeam, (AstSTEELAUTOMATIONLib.eWeldType) Conversions.ToInteger(LW_WeldType), (AstSTEELAUTOMATIONLib.eWeldSurface) Conversions.ToInteger(LW_SurfaceShape), (AstSTEELAUTOMATIONLib.eWeldSeamExecType) Conversions.ToInteger(LW_WeldPreparation), LW_Thickness, LW_DistFromUpper);
					((AstSTEELAUTOMATIONLib.IWeld) wel1).ChangeWeldInfos(WeldSingleLength, WeldContinuous, WeldText);
					AstSTEELAUTOMATIONLib.AstObjectsArr PartArray1 = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateObjectsArray();
					((AstSTEELAUTOMATIONLib.IAstObjectsArr) PartArray1).Add((AstSTEELAUTOMATIONLib.IAstObject) SecondaryMember);
					((AstSTEELAUTOMATIONLib.IAstObjectsArr) PartArray1).Add((AstSTEELAUTOMATIONLib.IAstObject) Cleat);
					((AstSTEELAUTOMATIONLib.IWeld) wel1).Connect(PartArray1, AstSTEELAUTOMATIONLib.eAssembleLocation.kInShop);
					((AstSTEELAUTOMATIONLib.IAstObjectsArr) m_ResultObjects).Add((AstSTEELAUTOMATIONLib.IAstObject) wel1);
				}
			}
			// Side "ONE" leaves its formed end or cleat in BoltsArray for the main-member bolt
			// that a later "TWO" call creates.
			if (Operators.ConditionalCompareObjectEqual(SEL, "ONE", false))
			{
				if (WCPExist1)
				{
					((AstSTEELAUTOMATIONLib.IAstObjectsArr) BoltsArray).Add((AstSTEELAUTOMATIONLib.IAstObject) tempStraightBeam);
				}
				else
				{
					((AstSTEELAUTOMATIONLib.IAstObjectsArr) BoltsArray).Add((AstSTEELAUTOMATIONLib.IAstObject) Cleat);
				}
			}
			// Main-member bolts are made only on side "TWO", and only when CleatMatch has bolts on
			// the main member.
			if (Operators.ConditionalCompareObjectEqual(SEL, "TWO", false) && CleatMatch.BoltExistOnMain)
			{
				// mainHleCS is the turned cleat CS. Mirroring, a tempEnd other than 1 and
				// AutoformOut each add a half turn about Y before the translation. The same three
				// turns are repeated after it, so they cancel in orientation while the translation
				// in between uses the turned axes.
				mainHleCS.RotateCSAroundZ(Math.PI / 2);
				if (Conversions.ToBoolean(NewLateBinding.LateGet(SecondaryMember, null, "CrossSectionMirrored", new object[0], null, null, null)))
				{
					mainHleCS.RotateCSAroundY(Math.PI);
				}
				if (Conversions.ToBoolean(Operators.NotObject(Operators.CompareObjectEqual(tempEnd, 1, false))))
				{
					mainHleCS.RotateCSAroundY(Math.PI);
				}
				if (Operators.CompareString(AutoFormDirection, "AutoformOut", false) == 0)
				{
					mainHleCS.RotateCSAroundY(Math.PI);
				}
				AstSTEELAUTOMATIONLib.Bolt tempBolt;
				AstSTEELAUTOMATIONLib.Role tempRole1 = ASBaseLibrary.ConstructionHelpers.ConstructRole(BoltModelRole, AstSTEELAUTOMATIONLib.eClassType.kInfinitmidScrewBoltPattern, false);
				TrimmerConnection.EnableBoltAttributes(ref tempRole1);
				DSCGEOMCOMLib.Vector3d VC = new DSCGEOMCOMLib.Vector3dClass();
				// maxMove follows only MoveSecon, since this block runs for side "TWO".
				double maxMove = 0;
				if(Move && MoveSecon == true)
                {
					maxMove = MoveDist;
                }

				// The X offset is the flange gauge line plus the member thickness plus maxMove,
				// plus the pack thickness when bolts are countersunk and there is no formed end. Y
				// is the negative gauge midpoint. For example, 38 + 2 + 6 + 0 = 46 in X and −60 in
				// Y for gauges 30 and 90.
				if (UseCSKBolt1 & WCPExist1 == false)
				{
					VC.Create(CleatMatch.CltGuageLineFlang + CleatMatch.SecMemThick + PPThicknessSecRef + maxMove, -CleatMatch.GaugeLineWeb2 + ((CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2), 0);
				}
				else
				{
					VC.Create(CleatMatch.CltGuageLineFlang + CleatMatch.SecMemThick + maxMove, -CleatMatch.GaugeLineWeb2 + ((CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2), 0);
				}

				mainHleCS.TranslateCS(VC);

				// A swapped cleat moves the bolt CS back across by twice the flange gauge line
				// plus the thickness, for example −(76 + 2) = −78. Hot-rolled non-standard cleats
				// also move by −OffsetCleat in Y.
				if (SwapCleatSide == true)
				{
					if(HotRolledExist && !StandardCleat)
                    {
						vxSC.Create(CleatMatch.CltGuageLineFlang * -2 - CleatMatch.SecMemThick, -OffsetCleat, 0);
						mainHleCS.TranslateCS(vxSC);
					}
					else
                    {
						vxSC.Create(CleatMatch.CltGuageLineFlang * -2 - CleatMatch.SecMemThick, 0, 0);
						mainHleCS.TranslateCS(vxSC);
					}
				}
				// Without BoltInvertMain1, a half turn about Y is added, and the next three turns
				// undo the earlier three.
				if (!BoltInvertMain1)
				{
					mainHleCS.RotateCSAroundY(Math.PI);
				}
				if (Conversions.ToBoolean(NewLateBinding.LateGet(SecondaryMember, null, "CrossSectionMirrored", new object[0], null, null, null)))
				{
					mainHleCS.RotateCSAroundY(Math.PI);
				}
				if (Conversions.ToBoolean(Operators.NotObject(Operators.CompareObjectEqual(tempEnd, 1, false))))
				{
					mainHleCS.RotateCSAroundY(Math.PI);
				}
				if (Operators.CompareString(AutoFormDirection, "AutoformOut", false) == 0)
				{
					mainHleCS.RotateCSAroundY(Math.PI);
				}
				// The spacing follows the cleat length: the gauge difference in the plain case,
				// and FixingBoltCentres for hot-rolled non-standard cleats.
				if (StandardCleat || HotRolledExist == false)
				{
					tempBolt = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateBoltInfinitMid(tempRole1, BoltGrade, BoltType, 0, CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1, 1, 2, CleatMatch.BoltFlangeDia, (AstSTEELAUTOMATIONLib.ICS3d) (object) mainHleCS);
				}
				else
				{
					tempBolt = ((AstSTEELAUTOMATIONLib.IJoint) base.ThisJoint).CreateBoltInfinitMid(tempRole1, BoltGrade, BoltType, 0, FixingBoltCentres, 1, 2, CleatMatch.BoltFlangeDia, (AstSTEELAUTOMATIONLib.ICS3d) (object) mainHleCS);
				}
				mainHleCS.RotateCSAroundY(Math.PI);
				((AstSTEELAUTOMATIONLib.IBolt) tempBolt).BoltSet = BoltAssembly;
				((AstSTEELAUTOMATIONLib.IBolt) tempBolt).Coating = BoltCoating;
				((AstSTEELAUTOMATIONLib.IBolt) tempBolt).AssemblyLocation = AstSTEELAUTOMATIONLib.eAssembleLocation.kOnSite;
				((AstSTEELAUTOMATIONLib.IBolt) tempBolt).BoltSet = BoltAssembly;
				((AstSTEELAUTOMATIONLib.IBolt) tempBolt).SetHoleTolerance(2, true);
				((AstSTEELAUTOMATIONLib.IAstObjectsArr) BoltsArray).Add((AstSTEELAUTOMATIONLib.IAstObject) MainMember);
				if (WCPExist1)
				{
					((AstSTEELAUTOMATIONLib.IAstObjectsArr) BoltsArray).Add((AstSTEELAUTOMATIONLib.IAstObject) tempStraightBeam);
				}
				else
				{
					((AstSTEELAUTOMATIONLib.IAstObjectsArr) BoltsArray).Add((AstSTEELAUTOMATIONLib.IAstObject) Cleat);
				}
				((AstSTEELAUTOMATIONLib.IBolt) tempBolt).Connect(BoltsArray, AstSTEELAUTOMATIONLib.eAssembleLocation.kOnSite);
				((AstSTEELAUTOMATIONLib.IAstObjectsArr) m_ResultObjects).Add((AstSTEELAUTOMATIONLib.IAstObject) tempBolt);
			}
			// The saved gauge lines are written back so the back-mark overrides do not carry into
			// later uses of CleatMatch. The AutoformOut reduction and the edge-distance changes
			// remain.
			CleatMatch.CltGuageLineWeb = GLWeb1;
			CleatMatch.CltGuageLineFlang = GLWeb2;
		}
	}
}
