/*
 * Creates, loads, converts and relates geolocations through a native service object. Every method
 * follows one marshalling recipe: strings become NUL-terminated UTF-8, enums become ints, and
 * value structs are converted to their Internal counterparts and passed by ref. Managed wrapper
 * objects are reduced to their handles, with null mapped to IntPtr.Zero. The native status goes
 * through CheckError, and PolymorphicFactory wraps the returned handle as the declared result
 * type. The CalcTransMatrix methods also yield residual information, converted back from its
 * internal form after the call returns.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using ObveLix.Internal;


namespace ObveLix {
  public class CPsGeolocService : CBase {
    public CPsGeolocService(IntPtr NewHandle) : base(NewHandle) { }

    /// <summary>
    /// Both geographic coordinates are converted into local copies, and those copies are passed by
    /// ref. Anything the native side writes into them therefore never reaches the caller's structs.
    /// AExtentRadius and ARotation pass through as raw doubles with no range check here.
    /// </summary>
    public CBasicGeolocation CreateBasicGeolocation(string AName, eUnitCodes AUnit, sGeographicCoordinate AGeographicReferencePoint, sGeographicCoordinate AGeographicExtentCenterPoint, double AExtentRadius, double ARotation) {
      byte[] AName_buf = System.Text.Encoding.UTF8.GetBytes(AName + "\0");
      int AUnit_ = (int)(AUnit);
      InternalGeographicCoordinate AGeographicReferencePoint_ = ObveLixWrapper.convertStructToInternal_GeographicCoordinate(AGeographicReferencePoint);
      InternalGeographicCoordinate AGeographicExtentCenterPoint_ = ObveLixWrapper.convertStructToInternal_GeographicCoordinate(AGeographicExtentCenterPoint);
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsGeolocService_CreateBasicGeolocation(Handle, AName_buf, AUnit_, ref AGeographicReferencePoint_, ref AGeographicExtentCenterPoint_, AExtentRadius, ARotation, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CBasicGeolocation>(LOC_Result);
    }

    /// <summary>
    /// Unlike CreateBasicGeolocation, the extent is given as a length and width rather than a
    /// center point and radius. The datum is named by an identifier string encoded the same way as
    /// AName.
    /// </summary>
    public CBasicGeolocation CreateBasicGeolocationWithDatum(string AName, eUnitCodes AUnit, string ADatumIdentifier, sGeographicCoordinate AGeographicReferencePoint, double AExtentLength, double AExtentWidth, double ARotation) {
      byte[] AName_buf = System.Text.Encoding.UTF8.GetBytes(AName + "\0");
      int AUnit_ = (int)(AUnit);
      byte[] ADatumIdentifier_buf = System.Text.Encoding.UTF8.GetBytes(ADatumIdentifier + "\0");
      InternalGeographicCoordinate AGeographicReferencePoint_ = ObveLixWrapper.convertStructToInternal_GeographicCoordinate(AGeographicReferencePoint);
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsGeolocService_CreateBasicGeolocationWithDatum(Handle, AName_buf, AUnit_, ADatumIdentifier_buf, ref AGeographicReferencePoint_, AExtentLength, AExtentWidth, ARotation, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CBasicGeolocation>(LOC_Result);
    }

    /// <summary>
    /// Four struct arguments are converted to internal layouts before the call. An sScaleOption for
    /// AScaleOption can come from the CPsHelper scale-option getters, which return that type.
    /// </summary>
    public CAdvancedGeolocation CreateAdvancedGeolocation(string AName, eUnitCodes AUnit, string ABaseCrsIdentifier, sCoordinate AReferencePoint, sCoordinate ALocalReferencePoint, sBoundingbox3d AExtent, double ARotation, sScaleOption AScaleOption) {
      byte[] AName_buf = System.Text.Encoding.UTF8.GetBytes(AName + "\0");
      int AUnit_ = (int)(AUnit);
      byte[] ABaseCrsIdentifier_buf = System.Text.Encoding.UTF8.GetBytes(ABaseCrsIdentifier + "\0");
      InternalCoordinate AReferencePoint_ = ObveLixWrapper.convertStructToInternal_Coordinate(AReferencePoint);
      InternalCoordinate ALocalReferencePoint_ = ObveLixWrapper.convertStructToInternal_Coordinate(ALocalReferencePoint);
      InternalBoundingbox3d AExtent_ = ObveLixWrapper.convertStructToInternal_Boundingbox3d(AExtent);
      InternalScaleOption AScaleOption_ = ObveLixWrapper.convertStructToInternal_ScaleOption(AScaleOption);
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsGeolocService_CreateAdvancedGeolocation(Handle, AName_buf, AUnit_, ABaseCrsIdentifier_buf, ref AReferencePoint_, ref ALocalReferencePoint_, ref AExtent_, ARotation, ref AScaleOption_, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CAdvancedGeolocation>(LOC_Result);
    }

    /// <summary>
    /// Each of the three object arguments may be null and then crosses as IntPtr.Zero. This wrapper
    /// does not require either ABaseGeolocationReference or ABaseGeolocation to be set; that check,
    /// if any, is left to native code.
    /// </summary>
    public CDerivedGeolocation CreateDerivedGeolocation(string AName, CReference ABaseGeolocationReference, CGeolocation ABaseGeolocation, CMatrix44d ADerivingOperation, sBoundingbox3d AExtent) {
      byte[] AName_buf = System.Text.Encoding.UTF8.GetBytes(AName + "\0");
      IntPtr ABaseGeolocationReference_h = IntPtr.Zero;
      if (ABaseGeolocationReference != null)
        ABaseGeolocationReference_h = ABaseGeolocationReference.GetHandle();
      IntPtr ABaseGeolocation_h = IntPtr.Zero;
      if (ABaseGeolocation != null)
        ABaseGeolocation_h = ABaseGeolocation.GetHandle();
      IntPtr ADerivingOperation_h = IntPtr.Zero;
      if (ADerivingOperation != null)
        ADerivingOperation_h = ADerivingOperation.GetHandle();
      InternalBoundingbox3d AExtent_ = ObveLixWrapper.convertStructToInternal_Boundingbox3d(AExtent);
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsGeolocService_CreateDerivedGeolocation(Handle, AName_buf, ABaseGeolocationReference_h, ABaseGeolocation_h, ADerivingOperation_h, ref AExtent_, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CDerivedGeolocation>(LOC_Result);
    }

    public CEngineeringGeolocation CreateEngineeringGeolocation(string AName, eUnitCodes AUnit, string AUniqueID, sBoundingbox3d AExtent) {
      byte[] AName_buf = System.Text.Encoding.UTF8.GetBytes(AName + "\0");
      int AUnit_ = (int)(AUnit);
      byte[] AUniqueID_buf = System.Text.Encoding.UTF8.GetBytes(AUniqueID + "\0");
      InternalBoundingbox3d AExtent_ = ObveLixWrapper.convertStructToInternal_Boundingbox3d(AExtent);
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsGeolocService_CreateEngineeringGeolocation(Handle, AName_buf, AUnit_, AUniqueID_buf, ref AExtent_, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CEngineeringGeolocation>(LOC_Result);
    }

    /// <summary>
    /// Converts each managed point into an InternalCoordinate array and pins both arrays so their
    /// addresses stay fixed during the native call. Each count is passed separately as UInt64. Both
    /// arrays must be non-null because their Length is read first. Their lengths are not compared
    /// here, so 4 source and 3 target points reach the native side as counts 4 and 3.
    /// </summary>
    public CMatrix44d CalcTransMatrix(sCoordinate[] ASourcePoints, sCoordinate[] ATargetPoints, double AUnitScaleFactor, eTransformationType ATransformationType, out sResidualInfo AResidualInformation) {
      InternalCoordinate[] ASourcePoints_ = new InternalCoordinate[ASourcePoints.Length];
      for (int ASourcePoints_idx = 0; ASourcePoints_idx < ASourcePoints.Length; ASourcePoints_idx++)
        ASourcePoints_[ASourcePoints_idx] = ObveLixWrapper.convertStructToInternal_Coordinate(ASourcePoints[ASourcePoints_idx]);
      // Pinning is required because the raw address from AddrOfPinnedObject stays valid only while
      // the garbage collector cannot move the array.
      GCHandle ASourcePoints_pin = GCHandle.Alloc(ASourcePoints_, GCHandleType.Pinned);
      InternalCoordinate[] ATargetPoints_ = new InternalCoordinate[ATargetPoints.Length];
      for (int ATargetPoints_idx = 0; ATargetPoints_idx < ATargetPoints.Length; ATargetPoints_idx++)
        ATargetPoints_[ATargetPoints_idx] = ObveLixWrapper.convertStructToInternal_Coordinate(ATargetPoints[ATargetPoints_idx]);
      GCHandle ATargetPoints_pin = GCHandle.Alloc(ATargetPoints_, GCHandleType.Pinned);
      int ATransformationType_ = (int)(ATransformationType);
      InternalResidualInfo AResidualInformation_;
      IntPtr LOC_Result = IntPtr.Zero;
      try {
        CheckError(ObveLixWrapper.PsGeolocService_CalcTransMatrix(Handle, (UInt64)ASourcePoints.Length, ASourcePoints_pin.AddrOfPinnedObject(), (UInt64)ATargetPoints.Length, ATargetPoints_pin.AddrOfPinnedObject(), AUnitScaleFactor, ATransformationType_, out AResidualInformation_, out LOC_Result));
      } finally {
        // Pins are released whether the call succeeds or CheckError throws.
        ASourcePoints_pin.Free();
        ATargetPoints_pin.Free();
      }
      // This line runs only when CheckError has not thrown, so the residual struct is converted
      // only after a successful call.
      AResidualInformation = ObveLixWrapper.convertInternalToStruct_ResidualInfo(AResidualInformation_);
      return ObveLixWrapper.PolymorphicFactory<CMatrix44d>(LOC_Result);
    }

    /// <summary>
    /// Takes a source geolocation handle and a target CRS identifier string instead of point
    /// arrays, so nothing needs pinning. The residuals come back the same way as in
    /// CalcTransMatrix.
    /// </summary>
    public CMatrix44d CalcTransMatrixGeoToCRS(CGeolocation ASourceGeolocation, string ATargetCrs, eTransformationType ATransformationType, out sResidualInfo AResidualInformation) {
      IntPtr ASourceGeolocation_h = IntPtr.Zero;
      if (ASourceGeolocation != null)
        ASourceGeolocation_h = ASourceGeolocation.GetHandle();
      byte[] ATargetCrs_buf = System.Text.Encoding.UTF8.GetBytes(ATargetCrs + "\0");
      int ATransformationType_ = (int)(ATransformationType);
      InternalResidualInfo AResidualInformation_;
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsGeolocService_CalcTransMatrixGeoToCRS(Handle, ASourceGeolocation_h, ATargetCrs_buf, ATransformationType_, out AResidualInformation_, out LOC_Result));
      AResidualInformation = ObveLixWrapper.convertInternalToStruct_ResidualInfo(AResidualInformation_);
      return ObveLixWrapper.PolymorphicFactory<CMatrix44d>(LOC_Result);
    }

    /// <summary>
    /// Both geolocations travel as handles, and either being null sends IntPtr.Zero.
    /// </summary>
    public CMatrix44d CalcTransMatrixGeoToGeo(CGeolocation ASourceGeolocation, CGeolocation ATargetGeolocation, eTransformationType ATransformationType, out sResidualInfo AResidualInformation) {
      IntPtr ASourceGeolocation_h = IntPtr.Zero;
      if (ASourceGeolocation != null)
        ASourceGeolocation_h = ASourceGeolocation.GetHandle();
      IntPtr ATargetGeolocation_h = IntPtr.Zero;
      if (ATargetGeolocation != null)
        ATargetGeolocation_h = ATargetGeolocation.GetHandle();
      int ATransformationType_ = (int)(ATransformationType);
      InternalResidualInfo AResidualInformation_;
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsGeolocService_CalcTransMatrixGeoToGeo(Handle, ASourceGeolocation_h, ATargetGeolocation_h, ATransformationType_, out AResidualInformation_, out LOC_Result));
      AResidualInformation = ObveLixWrapper.convertInternalToStruct_ResidualInfo(AResidualInformation_);
      return ObveLixWrapper.PolymorphicFactory<CMatrix44d>(LOC_Result);
    }

    /// <summary>
    /// The JSON text is passed whole as one NUL-terminated UTF-8 string. The resulting handle goes
    /// through PolymorphicFactory with CGeolocation as the requested type.
    /// </summary>
    public CGeolocation LoobveLixFromJson(string AGeolocationJson) {
      byte[] AGeolocationJson_buf = System.Text.Encoding.UTF8.GetBytes(AGeolocationJson + "\0");
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsGeolocService_LoobveLixFromJson(Handle, AGeolocationJson_buf, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CGeolocation>(LOC_Result);
    }

    /// <summary>
    /// The coordinate is converted and passed by ref. The reference and the referenced geolocation
    /// go as handles, and either may be null.
    /// </summary>
    public CControlPoint CreateControlPoint(string AName, sCoordinate ACoordinate, CReference AGeolocationReference, CGeolocation AReferencedGeolocation) {
      byte[] AName_buf = System.Text.Encoding.UTF8.GetBytes(AName + "\0");
      InternalCoordinate ACoordinate_ = ObveLixWrapper.convertStructToInternal_Coordinate(ACoordinate);
      IntPtr AGeolocationReference_h = IntPtr.Zero;
      if (AGeolocationReference != null)
        AGeolocationReference_h = AGeolocationReference.GetHandle();
      IntPtr AReferencedGeolocation_h = IntPtr.Zero;
      if (AReferencedGeolocation != null)
        AReferencedGeolocation_h = AReferencedGeolocation.GetHandle();
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsGeolocService_CreateControlPoint(Handle, AName_buf, ref ACoordinate_, AGeolocationReference_h, AReferencedGeolocation_h, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CControlPoint>(LOC_Result);
    }

    /// <summary>
    /// AGeolocationList is passed as a handle alongside the JSON. A list returned by LoobveLixList,
    /// for example, can supply it.
    /// </summary>
    public CControlPoint LoadControlPointFromJson(string AControlPointJson, CGeolocationList AGeolocationList) {
      byte[] AControlPointJson_buf = System.Text.Encoding.UTF8.GetBytes(AControlPointJson + "\0");
      IntPtr AGeolocationList_h = IntPtr.Zero;
      if (AGeolocationList != null)
        AGeolocationList_h = AGeolocationList.GetHandle();
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsGeolocService_LoadControlPointFromJson(Handle, AControlPointJson_buf, AGeolocationList_h, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CControlPoint>(LOC_Result);
    }

    /// <summary>
    /// Accepts a list such as one from CPsHelper.CreateIdentifieredJsonList and hands only its
    /// handle to the native call.
    /// </summary>
    public CGeolocationList LoobveLixList(CIdentifieredJsonList AIdentifieredJsonList) {
      IntPtr AIdentifieredJsonList_h = IntPtr.Zero;
      if (AIdentifieredJsonList != null)
        AIdentifieredJsonList_h = AIdentifieredJsonList.GetHandle();
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsGeolocService_LoobveLixList(Handle, AIdentifieredJsonList_h, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CGeolocationList>(LOC_Result);
    }

    /// <summary>
    /// Returns a wrapper around whatever handle the native call yields for the new name and target
    /// unit. The source is passed only as a handle, and ATargetUnit is cast to int without
    /// validation.
    /// </summary>
    public CGeolocation ConvertGeolocationLinearUnit(CGeolocation ASourceGeolocation, string AName, eUnitCodes ATargetUnit) {
      IntPtr ASourceGeolocation_h = IntPtr.Zero;
      if (ASourceGeolocation != null)
        ASourceGeolocation_h = ASourceGeolocation.GetHandle();
      byte[] AName_buf = System.Text.Encoding.UTF8.GetBytes(AName + "\0");
      int ATargetUnit_ = (int)(ATargetUnit);
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsGeolocService_ConvertGeolocationLinearUnit(Handle, ASourceGeolocation_h, AName_buf, ATargetUnit_, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CGeolocation>(LOC_Result);
    }
  }
}
