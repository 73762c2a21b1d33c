/*
 * Wraps a Revit element and its document as an external element keyed by a GUID, exposing a
 * coordinate system, a material and a modeler body. getCS picks an origin and normal by element
 * kind, then moves the origin to the bounding-box centre and scales three perpendicular axes by
 * half-extents. GetModeler forwards to GetModelerImpl, which wraps one selected solid in a
 * RevitModeler tagged with the GUID and may apply the inverse of a stored transform. With a null
 * element or document, CS gives identity, Material gives an empty string and GetModeler gives
 * null.
 */
using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.SteelConnections.ASRvtModeler;
using Autodesk.SteelConnections.ASRvtGeomConversions;
using Autodesk.Revit.DB;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.SteelConnectionsDB.Utils;


namespace Autodesk.SteelConnectionsDB
{
  class ExternalConElemenImpl : IExternalElement
  {
    private Autodesk.Revit.DB.Element _rvtElem;
    private Autodesk.Revit.DB.Document _rvtDoc;
    /// <summary>
    /// GUID that tags the built modeler and is the key for looking up a stored transform in the
    /// attachment document.
    /// </summary>
    private Guid _uid = Guid.Empty;

    public ExternalConElemenImpl(Guid uid, Autodesk.Revit.DB.Element rvtElem, Autodesk.Revit.DB.Document rvtDoc)
    {
      _uid = uid;
      _rvtElem = rvtElem;
      _rvtDoc = rvtDoc;
    }

    public Matrix3d CS
    {
      get { return getCS(); }
    }

    public string Material
    {
      get { return getMaterial(); }
    }

    /// <summary>
    /// Reads Material from the object data derived from the element; a missing element, document or
    /// object data yields an empty string.
    /// </summary>
    string getMaterial()
    {
      if (_rvtElem == null || _rvtDoc == null)
        return string.Empty;

      FamilyProfile.ObjectData objData = _rvtElem.GetObjectData(_rvtDoc);
      if (objData != null)
        return objData.Material;

      return string.Empty;
    }

    Matrix3d getCS()
    {
      if (_rvtElem == null || _rvtDoc == null)
        return Matrix3d.kIdentity;

      // Defaults for the case where no branch matches or a branch cannot compute geometry;
      // bValidCScomputed then stays false and identity is returned.
      Vector3d asRvtNorm = Vector3d.kZAxis;
      Point3d asRvtPoint = Point3d.kOrigin;
      bool bValidCScomputed = false;
      if ((_rvtElem as Autodesk.Revit.DB.Floor != null) ||
      (_rvtElem as Autodesk.Revit.DB.Wall != null))
      {
        Polyline3d contour;
        double t;
        HelperMethods.GetContourFromElement(_rvtElem, out contour, out t);
        // Shifts the contour along its normal by the returned t, so the origin and normal below
        // come from the shifted contour; t of zero leaves it in place.
        if (Math.Abs(t) > 0.0)
        {
          Matrix3d transl = new Matrix3d();
          transl.SetToTranslation(t * contour.Normal);
          contour.TransformBy(transl);
        }

        asRvtPoint = contour.GravityCenter;
        asRvtNorm = contour.Normal;
        bValidCScomputed = true;
      }
      else if (_rvtElem as Autodesk.Revit.DB.WallFoundation != null)
      {
        Options opt = new Options();
        opt.ComputeReferences = true;

        GeometryElement gElem = _rvtElem.get_Geometry(opt);
        // Only the first solid is used; with none, no coordinate system is computed and identity
        // results.
        Solid solBase = gElem.OfType<Solid>().FirstOrDefault();
        if (solBase != null)
        {
          PlanarFace pFace = HelperMethods.GetPlanarFace(solBase);
          asRvtNorm = pFace.FaceNormal.ToVector();
          asRvtPoint = pFace.Origin.ToPoint();
          bValidCScomputed = true;
        }
      }
      else if (_rvtElem as FamilyInstance != null)
      {
        FamilyInstance rvtFI = (FamilyInstance)_rvtElem;
        // A footing takes only its location point, so the normal stays the Z axis; a footing
        // without a point location gives identity.
        if (rvtFI.StructuralType == StructuralType.Footing)
        {
          Autodesk.Revit.DB.LocationPoint rvtLocationPnt = _rvtElem.Location as Autodesk.Revit.DB.LocationPoint;
          if (rvtLocationPnt != null)
          {
            asRvtPoint = rvtLocationPnt.Point.ToPoint();
            bValidCScomputed = true;
          }
        }
        else
        {
          StructuralElementDefinitionData data = null;
          StructuralSectionUtils.GetStructuralElementDefinitionData(_rvtDoc, _rvtElem.Id, ref data);
          if (data != null && data.Curve != null)
          {
            Point3d pStart = data.Curve.GetEndPoint(0).ToPoint();
            Point3d pEnd = data.Curve.GetEndPoint(1).ToPoint();
            // Midpoint of the curve ends, e.g. ends (0,0,0) and (4,2,0) give (2,1,0); a bounding
            // box below replaces this origin.
            asRvtPoint = new Point3d((pStart.x + pEnd.x) / 2, (pStart.y + pEnd.y) / 2, (pStart.z + pEnd.z) / 2);
            asRvtNorm = data.Normal.ToVector();
            bValidCScomputed = true;
          }
        }
      }

      Matrix3d matRes = Matrix3d.kIdentity;

      if (bValidCScomputed)
      {
        // asSize2 is perpendicular to the normal and asSize3, the normal crossed with asSize2, is
        // perpendicular to both, giving three mutually perpendicular axes.
        Vector3d asSize2 = asRvtNorm.GetPerpVector();
        Vector3d asSize3 = asRvtNorm.CrossProduct(asSize2);
        
        // Box is taken for the document's active view; a null box falls back to length 200.0 on
        // all three axes.
        var boxXYZ = _rvtElem.get_BoundingBox(_rvtElem.Document.ActiveView);
        if (boxXYZ != null)
        {
          var boxTransform = boxXYZ.Transform;
          Point3d bboxMaxPnt = boxTransform.OfPoint(boxXYZ.Max).ToPoint();
          Point3d bboxMinPnt = boxTransform.OfPoint(boxXYZ.Min).ToPoint();
          // The box centre overrides the origin found per element kind.
          asRvtPoint = bboxMaxPnt + (bboxMinPnt - bboxMaxPnt) / 2;

          Autodesk.AdvanceSteel.Geometry.Plane plXY = new Autodesk.AdvanceSteel.Geometry.Plane(bboxMaxPnt, asSize2);
          Autodesk.AdvanceSteel.Geometry.Plane plXZ = new Autodesk.AdvanceSteel.Geometry.Plane(bboxMaxPnt, asSize3);
          Autodesk.AdvanceSteel.Geometry.Plane plYZ = new Autodesk.AdvanceSteel.Geometry.Plane(bboxMaxPnt, asRvtNorm);

          // Projecting the min corner onto the two planes through the max corner that are normal
          // to the other two axes leaves a distance along this axis only. That distance is halved
          // and scaled by 304.8, e.g. an extent of 2.0 gives 304.8. A zero result falls back to
          // 200.0.
          double dsizeX = bboxMaxPnt.DistanceTo(bboxMinPnt.OrthoProject(plXZ).OrthoProject(plYZ)) / 2 * 304.8;
          asSize2 = asSize2 * ((dsizeX > 0) ? dsizeX : 200.0);

          double dsizeY = bboxMaxPnt.DistanceTo(bboxMinPnt.OrthoProject(plXY).OrthoProject(plYZ)) / 2 * 304.8;
          asSize3 = asSize3 * ((dsizeY > 0) ? dsizeY : 200.0);

          double dsizeZ = bboxMaxPnt.DistanceTo(bboxMinPnt.OrthoProject(plXY).OrthoProject(plXZ)) / 2 * 304.8;
          asRvtNorm = asRvtNorm * ((dsizeZ > 0) ? dsizeZ : 200.0);
        }
        else
        {
          asSize2 = asSize2 * 200.0;
          asSize3 = asSize3 * 200.0;
          asRvtNorm = asRvtNorm * 200.0;
        }

        // The origin is scaled by the same 304.8 factor as the axis lengths, so origin and axes
        // share one scale.
        matRes.SetCoordSystem((asRvtPoint * 304.8), asSize2, asSize3, asRvtNorm);
      }
      
      return matRes;
    }
    
    /// <summary>
    /// Passes bIgnoreTrick as false, so a stored transform is applied whenever one exists.
    /// </summary>
    public IModeler GetModeler(int modelerType, BodyContext.eBodyContext bodyCtx, out Matrix3d matStart2WCS)
    {
      return GetModelerImpl(modelerType, bodyCtx, false, out matStart2WCS);
    }

    public IModeler GetModelerImpl(int modelerType, BodyContext.eBodyContext bodyCtx, bool bIgnoreTrick, out Matrix3d matStart2WCS)
    {
      matStart2WCS = Matrix3d.kIdentity;

      // matStart2WCS is identity on every path. Only the Revit modeler type is served; any other
      // type yields null.
      if (_rvtElem == null || _rvtDoc == null || modelerType != RevitModeler.ModelerType)
        return null;

      IModeler modelerRes = null;
     
      // First-time display reads Medium detail and every other context reads Fine; non-visible
      // objects are included in the geometry passed to solid selection.
      Options opt = new Options() {
        ComputeReferences = true,
        DetailLevel = bodyCtx == BodyContext.eBodyContext.kFirstTimeDisplayed ? ViewDetailLevel.Medium : ViewDetailLevel.Fine,
        IncludeNonVisibleObjects = true };
      var solids = default(IEnumerable<Solid>);
      var fgElement = _rvtElem.get_Geometry(opt);
      solids = SteelModelUtilities.GetSolidsFromGeometryElem(fgElement);
      Solid sol = SteelModelUtilities.SelectSolidForFabricationHostBody(_rvtDoc, _rvtElem, solids);

      if (sol != null)
      {
        RevitModeler model = new RevitModeler();
        model.SetTag(_uid, 0);
        // A clone of the solid goes to the modeler, so the transform below does not alter the
        // element's own geometry.
        model.AcquireBody(SolidUtils.Clone(sol));

        SteelAttDocument attDoc = SteelModelManager.Instance.GetAttachments(_rvtDoc);
        if (attDoc != null && !bIgnoreTrick)
        {
          Autodesk.Revit.DB.Transform tStartConverted;
          // The return value is ignored; only a non-null out transform decides whether the body is
          // moved, and it is moved by that transform's inverse.
          attDoc.HasUiTrickTransform(_uid, out tStartConverted);
          if (tStartConverted != null)
          {
            Matrix3d convMatrix = tStartConverted.Inverse.ToMatrix3d(); 
            model.TransformBy(convMatrix);
          }
        }
  
        ExternalElementHistoryHelper.ConnectHistory(model, bodyCtx);

        modelerRes = model;
      }

      return modelerRes;
    }
  }

}
