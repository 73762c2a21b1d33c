/*
 * Helpers for IFC unit tests that read IFC2X3 placements, directions, solids and half-space clips
 * back into Advance Steel matrices and planes, then check them against expected values. They also
 * add shortenings, holes, notches and other features to Advance Steel beams, each inside a locked
 * document and a transaction. A third group searches the entities referenced by an instance key
 * for material and property relations. All numeric comparisons share one static tolerance, so
 * setting Tol changes every later assertion and IsEqual result. GetCutPlanes builds on GetMatrix3d
 * and GetPlane, and its result can be compared with an expected set through MatchPlanes.
 */
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Geometry;
using EbInstanceModel;
using IFC2X3;
using IFCPlugin;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System;
using System.Collections.Generic;

using System.Linq;

namespace IFCUnitTests
{
  /// <summary>
  /// Stateless apart from the shared tolerance; every member is static and works on objects passed
  /// in by the caller.
  /// </summary>
  class IFCUtilities
  {
    /// <summary>
    /// Absolute tolerance in model units, 0.001 by default. It is read by every Assert.AreEqual
    /// here and by IsEqual, and because it is static a value set by one test stays in force for the
    /// tests that run after it.
    /// </summary>
    private static double _Tol = 0.001;

    public static double Tol
    {
      get { return _Tol; }
      set { _Tol = value; }
    }


    /// <summary>
    /// Only a local placement produces a matrix; any other placement kind returns null. Only
    /// RelativePlacement is used, so a parent placement in PlacementRelTo does not enter the
    /// result.
    /// </summary>
    public static Matrix3d GetMatrix3d(IfcObjectPlacement placement)
    {
      Matrix3d mat = null;
      if (placement is IfcLocalPlacement)
      {
        IfcLocalPlacement localPlac = (placement as IfcLocalPlacement);
        IfcAxis2Placement3D place3d = localPlac.RelativePlacement.AIfcAxis2Placement3D;
        mat = GetMatrix3d(place3d);
      }
      return mat;
    }


    /// <summary>
    /// Builds a coordinate system with RefDirection as X and Axis as Z, both normalized, and Y
    /// taken as Z cross X. Example: Axis (0,0,2) and RefDirection (3,0,0) normalize to (0,0,1) and
    /// (1,0,0), which gives Y = (0,1,0).
    /// </summary>
    public static Matrix3d GetMatrix3d(IfcAxis2Placement3D placement3d)
    {
      Point3d ptLoc = new Point3d(placement3d.Location.Coordinates[0], placement3d.Location.Coordinates[1], placement3d.Location.Coordinates[2]);
      Vector3d vecDir = new Vector3d(placement3d.Axis.DirectionRatios[0], placement3d.Axis.DirectionRatios[1], placement3d.Axis.DirectionRatios[2]);
      Vector3d vecRef = new Vector3d(placement3d.RefDirection.DirectionRatios[0], placement3d.RefDirection.DirectionRatios[1], placement3d.RefDirection.DirectionRatios[2]);
      // The stored direction ratios need not be unit length, so both are normalized before the
      // cross product and before they are passed to SetCoordSystem.
      vecRef.Normalize();
      vecDir.Normalize();
      Vector3d vecY = vecDir.CrossProduct(vecRef);

      Matrix3d mat = new Matrix3d();
      mat.SetCoordSystem(ptLoc, vecRef, vecY, vecDir);

      return mat;
    }

    /// <summary>
    /// Turns a placement into a plane through its Location whose normal is the normalized Axis.
    /// RefDirection is read but does not affect the plane.
    /// </summary>
    public static Plane GetPlane(IfcAxis2Placement3D placement3d, bool bAgreement)
    {
      Point3d ptLoc = new Point3d(placement3d.Location.Coordinates[0], placement3d.Location.Coordinates[1], placement3d.Location.Coordinates[2]);
      Vector3d vecDir = new Vector3d(placement3d.Axis.DirectionRatios[0], placement3d.Axis.DirectionRatios[1], placement3d.Axis.DirectionRatios[2]);
      Vector3d vecRef = new Vector3d(placement3d.RefDirection.DirectionRatios[0], placement3d.RefDirection.DirectionRatios[1], placement3d.RefDirection.DirectionRatios[2]);
      vecDir.Normalize();
      // With the agreement flag set, the normal is reversed. Example: Axis (0,0,5) with bAgreement
      // true gives the normal (0,0,-1).
      if (bAgreement)
      {
        vecDir *= -1.0;
      }

      return new Plane(ptLoc, vecDir);
    }


    /// <summary>
    /// The planes of the half spaces the product's body is clipped by, in world coordinates (normal
    /// reversed where the agreement flag is set); null when the body is not clipped.
    /// </summary>
    public static Plane[] GetCutPlanes(IfcProduct product)
    {
      List<Plane> planes = new List<Plane>();
      Matrix3d toWorld = GetMatrix3d(product.ObjectPlacement);
      // Every item of every representation is inspected, and the planes from all of them are
      // collected into one list.
      foreach (IfcRepresentation rep in product.Representation.Representations)
      {
        foreach (IfcRepresentationItem item in rep.Items)
        {
          IfcBooleanResult result = item as IfcBooleanResult;
          // Nested boolean results are walked down their first operands. At each level the second
          // operand is checked for a half-space whose base surface is a plane; the walk ends at
          // the first operand that is not itself a boolean result.
          while (result != null)
          {
            IfcHalfSpaceSolid halfSpace = result.SecondOperand.Value as IfcHalfSpaceSolid;
            IfcPlane surface = halfSpace == null ? null : halfSpace.BaseSurface as IfcPlane;
            if (surface != null)
            {
              // The plane is expressed in the product's placement and is transformed by that
              // placement's matrix.
              planes.Add(GetPlane(surface.Position, halfSpace.AgreementFlag).TransformBy(toWorld));
            }
            result = result.FirstOperand.Value as IfcBooleanResult;
          }
        }
      }
      // An empty list becomes null rather than an empty array. MatchPlanes treats both as a count
      // of zero.
      return planes.Count == 0 ? null : planes.ToArray();
    }

    /// <summary>
    /// The check fails outright unless the placement is local. When there is no parent placement,
    /// nothing further is asserted.
    /// </summary>
    public static void TestIFCLocalPlacementRelative(Point3d ptExpected, IfcObjectPlacement placement)
    {
      Assert.IsTrue(placement is IfcLocalPlacement);
      IfcLocalPlacement localPlac = (placement as IfcLocalPlacement);

      if (localPlac.PlacementRelTo != null)
      {
        Matrix3d rel = localPlac.PlacementRelTo.ToMatrix3D();
        Matrix3d loc = localPlac.RelativePlacement.AIfcAxis2Placement3D.ToMatrix3D();
        // The origin is carried through the product of the parent matrix and the relative matrix,
        // giving the placement's origin in the parent's frame.
        Point3d pt = new Point3d();
        pt.TransformBy(rel * loc);

        Assert.AreEqual(ptExpected.x, pt.x, Tol);
        Assert.AreEqual(ptExpected.y, pt.y, Tol);
        Assert.AreEqual(ptExpected.z, pt.z, Tol);
      }
    }

    /// <summary>
    /// Fails the test for any placement that is not local. Otherwise it checks the relative axis
    /// placement.
    /// </summary>
    public static void TestIFCLocalPlacement3D(Point3d pt, Vector3d vecX, Vector3d vecZ, IfcObjectPlacement placement)
    {
      if (placement is IfcLocalPlacement)
      {
        IfcLocalPlacement localPlac = (placement as IfcLocalPlacement);
        TestIFCAxisPlacement3D(pt, vecX, vecZ, localPlac.RelativePlacement.AIfcAxis2Placement3D);
      }
      else
      {
        Assert.IsTrue(false);
      }
    }

    /// <summary>
    /// The first vector is compared with Axis and the second with RefDirection, in that order.
    /// </summary>
    public static void TestIFCAxisPlacement3D(Point3d pt, Vector3d vecX, Vector3d vecZ, IfcAxis2Placement3D placement)
    {
      IfcAxis2Placement3D place3d = placement;
      TestIFCLocation(pt, place3d.Location);
      TestIFCDirection(vecX, place3d.Axis);
      TestIFCDirection(vecZ, place3d.RefDirection);
    }

    /// <summary>
    /// Requires exactly three coordinates, each matching the expected point within Tol.
    /// </summary>
    public static void TestIFCLocation(Point3d pt, IfcCartesianPoint ifcLocation)
    {
      IfcLengthMeasure[] lens = ifcLocation.Coordinates.ToArray();
      Assert.IsTrue(3 == lens.Length);
      Assert.AreEqual(pt.x, lens[0], Tol);
      Assert.AreEqual(pt.y, lens[1], Tol);
      Assert.AreEqual(pt.z, lens[2], Tol);
    }

    public static void TestIFCDirection(Vector3d vec, IfcDirection ifcDirection)
    {
      REAL[] reals = ifcDirection.DirectionRatios.ToArray();
      Assert.IsTrue(3 == reals.Length);
      Assert.AreEqual(vec.x, reals[0], Tol);
      Assert.AreEqual(vec.y, reals[1], Tol);
      Assert.AreEqual(vec.z, reals[2], Tol);
    }

    /// <summary>
    /// The 2D form requires exactly two coordinates. The expected point's z must itself be 0 within
    /// Tol, because the IFC point has no third value to compare with it.
    /// </summary>
    public static void TestIFCLocation2D(Point3d pt, IfcCartesianPoint ifcLocation)
    {
      IfcLengthMeasure[] lens = ifcLocation.Coordinates.ToArray();
      Assert.IsTrue(2 == lens.Length);
      Assert.AreEqual(pt.x, lens[0], Tol);
      Assert.AreEqual(pt.y, lens[1], Tol);
      Assert.AreEqual(pt.z, 0.0, Tol);
    }

    /// <summary>
    /// Same rule as TestIFCLocation2D, applied to direction ratios: exactly two values, and the
    /// expected vector's z must be 0.
    /// </summary>
    public static void TestIFCDirection2D(Vector3d vec, IfcDirection ifcDirection)
    {
      REAL[] reals = ifcDirection.DirectionRatios.ToArray();
      Assert.IsTrue(2 == reals.Length);
      Assert.AreEqual(vec.x, reals[0], Tol);
      Assert.AreEqual(vec.y, reals[1], Tol);
      Assert.AreEqual(vec.z, 0.0, Tol);
    }

    /// <summary>
    /// Looks only at the first representation. That representation must hold exactly one item, an
    /// extruded area solid, whose Depth is compared with the expected length.
    /// </summary>
    public static void TestExtrusionLength(double dExpectedLength, IfcProduct obj)
    {
      IfcRepresentation repr = obj.Representation.Representations[0];
      Assert.IsTrue(1 == repr.Items.Count);
      Assert.IsTrue(repr.Items[0] is IfcExtrudedAreaSolid);
      IfcExtrudedAreaSolid eas = (repr.Items[0] as IfcExtrudedAreaSolid);
      Assert.AreEqual(dExpectedLength, (double)eas.Depth, Tol);
    }

    /// <summary>
    /// Same single-item rule as TestExtrusionLength, applied to a revolved area solid and its
    /// Angle.
    /// </summary>
    public static void TestRevolutionAngle(double dExpectedAngle, IfcProduct obj)
    {
      IfcRepresentation repr = obj.Representation.Representations[0];
      Assert.IsTrue(1 == repr.Items.Count);
      Assert.IsTrue(repr.Items[0] is IfcRevolvedAreaSolid);
      IfcRevolvedAreaSolid ras = (repr.Items[0] as IfcRevolvedAreaSolid);
      Assert.AreEqual(dExpectedAngle, (double)ras.Angle, Tol);
    }

    /// <summary>
    /// Strictly less than the tolerance. With the default 0.001, the values 1.0 and 1.0005 count as
    /// equal, while 1.0 and 1.002 do not.
    /// </summary>
    public static bool IsEqual(double dVal1, double dVal2)
    {
      return Math.Abs(dVal1 - dVal2) < _Tol;
    }

    public static bool CheckExpectedDirection(IfcDirection ifcDirection, Vector3d vExpected)
    {
      REAL[] reals = ifcDirection.DirectionRatios.ToArray();
      // The &= steps do not short-circuit, so all three components are compared even after an
      // earlier one fails.
      bool bOk = (3 == reals.Length);
      bOk &= IsEqual(reals[0], vExpected.x);
      bOk &= IsEqual(reals[1], vExpected.y);
      bOk &= IsEqual(reals[2], vExpected.z);
      return bOk;
    }

    /// <summary>
    /// Checks, in order, the location, the extrusion direction, Axis and RefDirection, and stops at
    /// the first mismatch. It returns false instead of asserting.
    /// </summary>
    public static bool CheckExpectedPlacementAndExtrusion(IfcLocalPlacement placement, IfcDirection ifcExtrusion, Point3d ptLocation, Vector3d vExpectedExtrusion, Vector3d vAxis, Vector3d vRef)
    {
      IfcLengthMeasure[] vecLocs = placement.RelativePlacement.AIfcAxis2Placement3D.Location.Coordinates.ToArray();
      bool bOk = IsEqual(vecLocs[0], ptLocation.x) && IsEqual(vecLocs[1], ptLocation.y) && IsEqual(vecLocs[2], ptLocation.z);

      if (bOk)
      {
        bOk = CheckExpectedDirection(ifcExtrusion, vExpectedExtrusion);
      }

      if (bOk)
      {
        bOk = CheckExpectedDirection(placement.RelativePlacement.AIfcAxis2Placement3D.Axis, vAxis);
      }

      if (bOk)
      {
        bOk = CheckExpectedDirection(placement.RelativePlacement.AIfcAxis2Placement3D.RefDirection, vRef);
      }

      return bOk;
    }

    /// <summary>
    /// Shortens the chosen beam end at the given plane. The document is locked around the
    /// transaction, and the transaction scope closes before the document is unlocked.
    /// </summary>
    public static void AddShortening(ObjectId idBeam, Autodesk.AdvanceSteel.Modelling.Beam.eEnd end, Plane plWCS)
    {
      Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.LockCurrentDocument();
      using (Autodesk.AdvanceSteel.CADAccess.TransactionManager.StartTransaction())
      {
        var beam = (Autodesk.AdvanceSteel.Modelling.Beam)Autodesk.AdvanceSteel.CADAccess.DatabaseManager.Open(idBeam);

        Autodesk.AdvanceSteel.Modelling.BeamShortening beamShort = new Autodesk.AdvanceSteel.Modelling.BeamShortening();
        // The shortening is attached to the beam first and is only then positioned with Set.
        beam.AddFeature(beamShort);

        Point3d ptPlane;
        Vector3d vDir, vUp, vNormal;
        // Of the plane's coordinate system, only the origin and the normal are used. The normal
        // gives the cutting direction for the chosen end.
        plWCS.GetCoordSystem(out ptPlane, out vDir, out vUp, out vNormal);

        beamShort.Set(ptPlane, vNormal, end);
      }
      Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.UnlockCurrentDocument();
    }

    /// <summary>
    /// Adds one feature that the caller has already built, using the same lock, transaction and
    /// open sequence as the other beam edits.
    /// </summary>
    public static void AddFeature(ObjectId idBeam, Autodesk.AdvanceSteel.ConstructionTypes.FeatureObject fo)
    {
      Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.LockCurrentDocument();
      using (Autodesk.AdvanceSteel.CADAccess.TransactionManager.StartTransaction())
      {
        var beam = (Autodesk.AdvanceSteel.Modelling.Beam)Autodesk.AdvanceSteel.CADAccess.DatabaseManager.Open(idBeam);

        beam.AddFeature(fo);
      }
      Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.UnlockCurrentDocument();
    }

    /// <summary>
    /// All features go in within one transaction, in the order the sequence yields them. An empty
    /// sequence still locks the document, opens the beam and unlocks.
    /// </summary>
    public static void AddFeatures(ObjectId idBeam, IEnumerable<Autodesk.AdvanceSteel.ConstructionTypes.FeatureObject> feats)
    {
      Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.LockCurrentDocument();
      using (Autodesk.AdvanceSteel.CADAccess.TransactionManager.StartTransaction())
      {
        var beam = (Autodesk.AdvanceSteel.Modelling.Beam)Autodesk.AdvanceSteel.CADAccess.DatabaseManager.Open(idBeam);

        foreach (var fo in feats)
        {
          beam.AddFeature(fo);
        }
      }
      Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.UnlockCurrentDocument();
    }

    /// <summary>
    /// Places a single simple hole at the end of the beam, using the given coordinate system.
    /// </summary>
    public static void AddHole(ObjectId idBeam, Matrix3d matCS, double dRadius)
    {
      Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.LockCurrentDocument();
      using (Autodesk.AdvanceSteel.CADAccess.TransactionManager.StartTransaction())
      {
        var beam = (Autodesk.AdvanceSteel.Modelling.Beam)Autodesk.AdvanceSteel.CADAccess.DatabaseManager.Open(idBeam);
        var hole = new Autodesk.AdvanceSteel.Modelling.ConnectionHoleBeam(beam, matCS, Autodesk.AdvanceSteel.Modelling.Beam.eEnd.kEnd);

        // A one-by-one rectangular arrangement with zero spacing, so exactly one hole is produced
        // at the origin of matCS.
        hole.Arranger = new Autodesk.AdvanceSteel.Arrangement.RectangularArranger(new Matrix2d(), 0.0, 0.0, 1, 1);
        // A simple hole built from dRadius. The head diameter, depth, slot width and angle are all
        // zero, and the hole is not left-threaded.
        hole.Hole = BuildHole(Autodesk.AdvanceSteel.Contours.Hole.eHoleType.kSimple, dRadius, 0.0, 0.0, 0.0, 0.0, false);
  
        beam.AddFeature(hole);
      }
      Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.UnlockCurrentDocument();
    }

    public static void AddMultiContourNotch(ObjectId idBeam, Polyline3d plLine)
    {
      Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.LockCurrentDocument();
      using (Autodesk.AdvanceSteel.CADAccess.TransactionManager.StartTransaction())
      {
        var beam = (Autodesk.AdvanceSteel.Modelling.Beam)Autodesk.AdvanceSteel.CADAccess.DatabaseManager.Open(idBeam);
        // The polyline's normal becomes the notch's Z direction, and any vector perpendicular to
        // it serves as the notch's X direction.
        Vector3d vPerpZ = plLine.Normal;
        var mfeat = new Autodesk.AdvanceSteel.Modelling.BeamMultiContourNotch(beam, Autodesk.AdvanceSteel.Modelling.Beam.eEnd.kEnd, plLine, vPerpZ, vPerpZ.GetPerpVector());

        beam.AddFeature(mfeat);
      }
      Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.UnlockCurrentDocument();
    }

    public static void AddCircularMultiContourNotch(ObjectId idBeam, Matrix3d matPosWCS, double dRadius)
    {
      Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.LockCurrentDocument();
      using (Autodesk.AdvanceSteel.CADAccess.TransactionManager.StartTransaction())
      {
        var beam = (Autodesk.AdvanceSteel.Modelling.Beam)Autodesk.AdvanceSteel.CADAccess.DatabaseManager.Open(idBeam);
        Point3d pt;
        Vector3d vX, vY, vZ;
        // Only the origin, X and Z of the matrix are passed to the circular notch; Y is extracted
        // but not used.
        matPosWCS.GetCoordSystem(out pt, out vX, out vY, out vZ);
        var mfeat = new Autodesk.AdvanceSteel.Modelling.BeamMultiContourNotch(beam, Autodesk.AdvanceSteel.Modelling.Beam.eEnd.kEnd, pt, vZ, vX, dRadius);

        beam.AddFeature(mfeat);
      }
      Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.UnlockCurrentDocument();
    }

    /// <summary>
    /// Builds a hole object for the requested type. Each branch sets only the values that type
    /// uses, and any type not listed returns null.
    /// </summary>
    private static Autodesk.AdvanceSteel.Contours.Hole BuildHole(Autodesk.AdvanceSteel.Contours.Hole.eHoleType ht, double dDiameter, double dHeadDiameter, double dDepth, double dSlotWidth, double dAngle, bool bLeftThreaded)
    {
      Autodesk.AdvanceSteel.Contours.Hole hole = null;
      switch (ht)
      {
        case Autodesk.AdvanceSteel.Contours.Hole.eHoleType.kSimple:
          hole = new Autodesk.AdvanceSteel.Contours.Hole(dDiameter);
          break;
        case Autodesk.AdvanceSteel.Contours.Hole.eHoleType.kCountersunk60:
          var hole_Countersunk60 = new Autodesk.AdvanceSteel.Contours.ExtendedHole(Autodesk.AdvanceSteel.Contours.Hole.eHoleType.kCountersunk60);
          hole_Countersunk60.Diameter = dDiameter;
          hole_Countersunk60.SunkDepth = dDepth;
          hole_Countersunk60.Alpha_e = dAngle;
          hole = hole_Countersunk60;
          break;
        case Autodesk.AdvanceSteel.Contours.Hole.eHoleType.kCountersunk90:
          var hole_Countersunk90 = new Autodesk.AdvanceSteel.Contours.ExtendedHole(Autodesk.AdvanceSteel.Contours.Hole.eHoleType.kCountersunk90);
          hole_Countersunk90.Diameter = dDiameter;
          hole_Countersunk90.Alpha_e = dAngle;
          hole_Countersunk90.SunkDepth = dDepth;
          hole_Countersunk90.HeadDiameter = dHeadDiameter;
          hole = hole_Countersunk90;
          break;
        case Autodesk.AdvanceSteel.Contours.Hole.eHoleType.kCounterborebore:
          var hole_Counterborebore = new Autodesk.AdvanceSteel.Contours.ExtendedHole(Autodesk.AdvanceSteel.Contours.Hole.eHoleType.kCounterborebore);
          hole_Counterborebore.Diameter = dDiameter;
          hole_Counterborebore.SunkDepth = dDepth;
          hole = hole_Counterborebore;
          break;
        case Autodesk.AdvanceSteel.Contours.Hole.eHoleType.kCounterbore:
          hole = new Autodesk.AdvanceSteel.Contours.ExtendedHole(Autodesk.AdvanceSteel.Contours.Hole.eHoleType.kCounterbore);
          hole.Diameter = dDiameter;
          break;
        case Autodesk.AdvanceSteel.Contours.Hole.eHoleType.kSlotted:
          // The second size is the slot width plus the diameter. Example: diameter 20 and slot
          // width 30 give 50.
          hole = new Autodesk.AdvanceSteel.Contours.SlottedHole(dDiameter, dSlotWidth + dDiameter, Autodesk.AdvanceSteel.Contours.SlottedHole.eDirection.kXaxis);
          break;
        case Autodesk.AdvanceSteel.Contours.Hole.eHoleType.kTapping:
          var hole_Tapping = new Autodesk.AdvanceSteel.Contours.ExtendedHole(Autodesk.AdvanceSteel.Contours.Hole.eHoleType.kTapping);
          hole_Tapping.Diameter = dDiameter;
          hole_Tapping.Alpha_e = dAngle;
          hole_Tapping.SunkDepth = dDepth;
          // IsTappingRight is the opposite of bLeftThreaded.
          if (bLeftThreaded)
          {
            hole_Tapping.IsTappingRight = false;
          }
          else
          {
            hole_Tapping.IsTappingRight = true;
          }

          hole = hole_Tapping;
          break;
      }
      return hole;
    }

    /// <summary>
    /// Returns true only when both arrays have the same count and each current plane equals some
    /// expected plane within tol. Null counts as zero, so null against an empty array matches.
    /// </summary>
    public static bool MatchPlanes(Plane[] expected, Plane[] current, Tol tol)
    {
      int nExpected = 0;
      if (null != expected)
      {
        nExpected = expected.Length;
      }

      int nCurrent = 0;
      if (null != current)
      {
        nCurrent = current.Length;
      }

      bool bRes = false;
      if (nExpected == nCurrent)
      {
        bRes = true;
        for (int i = 0; i < nCurrent; ++i)
        {
          bool bMatch = false;
          for (int j = 0; j < nExpected; ++j)
          {
            if (current[i].IsEqualTo(expected[j], tol))
            {
              bMatch = true;
              break;
            }
          }

          if (!bMatch)
          {
            bRes = false;
            break;
          }
        }
      }

      return bRes;
    }

    /// <summary>
    /// True at the first material association among the entities referenced by key whose material
    /// name equals strName, compared with string equality and so case-sensitive.
    /// </summary>
    public static bool TestMaterial(uint key, string strName)
    {
      bool bFound = false;
      // Get saved entities
      IDictionary<uint, P21Instance> references = EarlyBindingInstanceModel.GetReferencedEntities(key);
      foreach (var res in references)
      {
        if (res.Value is IfcRelAssociatesMaterial)
        {
          IfcRelAssociatesMaterial ifcMat = res.Value as IfcRelAssociatesMaterial;
          IfcMaterialSelect item = ifcMat.RelatingMaterial;
          if (strName == (string)item.AIfcMaterial.Name)
          {
            bFound = true;
            break;
          }
        }
      }

      return bFound;
    }


    /// <summary>
    /// Searches the property relations referenced by key for a property named strPropName. A null
    /// or empty relation name or set name accepts any name. The search stops at the first relation
    /// in which the property is found, and returns whether it was found.
    /// </summary>
    public static bool TestProperties(uint key, string strPropName, dynamic propValue, string strPropRelaName = "", string strPropSetName = "")
    {
      bool bFound = false;
      // Get saved entities
      IDictionary<uint, P21Instance> references = EarlyBindingInstanceModel.GetReferencedEntities(key);
      foreach (var res in references)
      {
        if (res.Value is IfcRelDefinesByProperties)
        {
          IfcRelDefinesByProperties ifcProp = res.Value as IfcRelDefinesByProperties;
          bool bCheckRelaName = (string.IsNullOrEmpty(strPropRelaName) || strPropRelaName == (string)ifcProp.Name);
          if (bCheckRelaName && null != ifcProp.RelatingPropertyDefinition)
          {
            IfcPropertySet ifcSet = ifcProp.RelatingPropertyDefinition as IfcPropertySet;
            bool bCheckSetName = (string.IsNullOrEmpty(strPropSetName) || strPropSetName == (string)ifcSet.Name);
            if (bCheckSetName)
            {
              foreach (var prop in ifcSet.HasProperties)
              {
                if ((string)prop.Name == strPropName)
                {
                  if (prop is IfcPropertySingleValue)
                  {
                    IfcPropertySingleValue ifcSingle = prop as IfcPropertySingleValue;
                    // A null or empty expected value matches a single value that has no text.
                    if ((propValue == null || (propValue is string && propValue == "")) && null == ifcSingle.NominalValue.AIfcText)
                    {
                      bFound = true;
                      break;
                    }

                    if (propValue is string && ifcSingle.NominalValue.AIfcText == propValue)
                    {
                      bFound = true;
                      break;
                    }

                    // For int, double and bool, reaching this point means the property was found.
                    // A differing value fails the assertion instead of making the search continue.
                    if (propValue is int)
                    {
                      int nnVal = (int)ifcSingle.NominalValue.AIfcInteger;
                      Assert.AreEqual(nnVal, propValue, _Tol);
                      bFound = true;
                      break;
                    }
                    else if (propValue is double)
                    {
                      double nnVal = (double)ifcSingle.NominalValue.AIfcReal;
                      Assert.AreEqual(nnVal, propValue, _Tol);
                      bFound = true;
                      break;
                    }
                    else if (propValue is bool)
                    {
                      bool nnVal = (bool)ifcSingle.NominalValue.AIfcBoolean;
                      Assert.AreEqual(nnVal, propValue);
                      bFound = true;
                      break;
                    }

                    // An expected value that is not null, a string, an int, a double or a bool
                    // fails the test here.
                    Assert.IsTrue(false);
                  }
                  else if (prop is IfcPropertyEnumeratedValue)
                  {
                    IfcPropertyEnumeratedValue ifcEnum = prop as IfcPropertyEnumeratedValue;
                    // Strings are compared with each value's label member and doubles with its
                    // real member.
                    foreach (var val in ifcEnum.EnumerationValues)
                    {
                      IfcValue enumVal = val;
                      if ((propValue is string && enumVal.AIfcLabel == propValue) || (propValue is double && enumVal.AIfcReal == propValue))
                      {
                        bFound = true;
                        break;
                      }

                      Assert.IsTrue(false);
                    }
                  }
                  else if (prop is IfcPropertyListValue)
                  {
                    IfcPropertyListValue ifcEnum = prop as IfcPropertyListValue;
                    // List values are compared the same way as enumerated values: the label member
                    // for strings, the real member for doubles.
                    foreach (var val in ifcEnum.ListValues)
                    {
                      IfcValue enumVal = val;

                      if ((propValue is string && enumVal.AIfcLabel == propValue) || (propValue is double && enumVal.AIfcReal == propValue))
                      {
                        bFound = true;
                        break;
                      }

                      Assert.IsTrue(false);
                    }
                  }
                  else
                  {
                    // A property with the requested name that is neither a single, an enumerated
                    // nor a list value fails the test.
                    Assert.IsTrue(false);
                  }
                }
              }
            }
          }
        }

        // Stops scanning the remaining referenced entities once a match is found in this relation.
        if (bFound)
        {
          break;
        }
      }
      return bFound;
    }
  }
}
