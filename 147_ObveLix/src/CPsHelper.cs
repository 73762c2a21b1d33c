/*
 * Offers native-backed helper factories for scale options, references, transform matrices,
 * transformed extents, coordinate reference systems and identifier JSON lists. Value results such
 * as sScaleOption and sBoundingbox3d arrive in Internal structs through out parameters and are
 * converted back to public structs. Object results come back as handles wrapped by
 * PolymorphicFactory. Its outputs feed the CPsGeolocService and CCoordinateReferenceSystem
 * wrappers.
 */
using System;
using System.Text;
using ObveLix.Internal;


namespace ObveLix {
  public class CPsHelper : CBase {
    public CPsHelper(IntPtr NewHandle) : base(NewHandle) { }

    /// <summary>
    /// The three scale-option getters differ only in the argument they forward: nothing, an
    /// ellipsoid height in meters, or an explicit factor. Each returns a converted struct rather
    /// than a wrapped handle.
    /// </summary>
    public sScaleOption GetUnityScaleOption() {
      InternalScaleOption LOC_Result;
      CheckError(ObveLixWrapper.PsHelper_GetUnityScaleOption(Handle, out LOC_Result));
      return ObveLixWrapper.convertInternalToStruct_ScaleOption(LOC_Result);
    }

    public sScaleOption GetReferencePointScaleOption(double AEllipsoidHeightInMeters) {
      InternalScaleOption LOC_Result;
      CheckError(ObveLixWrapper.PsHelper_GetReferencePointScaleOption(Handle, AEllipsoidHeightInMeters, out LOC_Result));
      return ObveLixWrapper.convertInternalToStruct_ScaleOption(LOC_Result);
    }

    public sScaleOption GetUserDefinedScaleOption(double AScaleFactor) {
      InternalScaleOption LOC_Result;
      CheckError(ObveLixWrapper.PsHelper_GetUserDefinedScaleOption(Handle, AScaleFactor, out LOC_Result));
      return ObveLixWrapper.convertInternalToStruct_ScaleOption(LOC_Result);
    }

    /// <summary>
    /// A null AIdentifierId concatenates to "\0" alone and crosses as an empty string.
    /// </summary>
    public CReference CreateReference(string AIdentifierId) {
      byte[] AIdentifierId_buf = System.Text.Encoding.UTF8.GetBytes(AIdentifierId + "\0");
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsHelper_CreateReference(Handle, AIdentifierId_buf, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CReference>(LOC_Result);
    }

    /// <summary>
    /// The translation struct is converted and passed by ref. ARotation and AScale are forwarded
    /// unchanged, so their units and valid ranges are decided natively.
    /// </summary>
    public CMatrix44d CreateTransformMatrix(sVector3d ATranslation, double ARotation, double AScale) {
      InternalVector3d ATranslation_ = ObveLixWrapper.convertStructToInternal_Vector3d(ATranslation);
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsHelper_CreateTransformMatrix(Handle, ref ATranslation_, ARotation, AScale, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CMatrix44d>(LOC_Result);
    }

    /// <summary>
    /// The result is a separate struct; AOriginalExtent itself is not modified, because it is
    /// copied into an internal struct before the call. A null ATransformMatrix crosses as
    /// IntPtr.Zero.
    /// </summary>
    public sBoundingbox3d CreateExtent(sBoundingbox3d AOriginalExtent, CMatrix44d ATransformMatrix) {
      InternalBoundingbox3d AOriginalExtent_ = ObveLixWrapper.convertStructToInternal_Boundingbox3d(AOriginalExtent);
      IntPtr ATransformMatrix_h = IntPtr.Zero;
      if (ATransformMatrix != null)
        ATransformMatrix_h = ATransformMatrix.GetHandle();
      InternalBoundingbox3d LOC_Result;
      CheckError(ObveLixWrapper.PsHelper_CreateExtent(Handle, ref AOriginalExtent_, ATransformMatrix_h, out LOC_Result));
      return ObveLixWrapper.convertInternalToStruct_Boundingbox3d(LOC_Result);
    }

    /// <summary>
    /// The encoding enum and the definition string are passed separately. The returned object
    /// exposes both again through GetCrsEncodingType and GetDefinition.
    /// </summary>
    public CCoordinateReferenceSystem CreateCoordinateReferenceSystem(eCrsEncodingTypeEnum ACrsEncodingType, string ACrsDefinition) {
      int ACrsEncodingType_ = (int)(ACrsEncodingType);
      byte[] ACrsDefinition_buf = System.Text.Encoding.UTF8.GetBytes(ACrsDefinition + "\0");
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsHelper_CreateCoordinateReferenceSystem(Handle, ACrsEncodingType_, ACrsDefinition_buf, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CCoordinateReferenceSystem>(LOC_Result);
    }

    /// <summary>
    /// No arguments are needed beyond the helper's own Handle.
    /// </summary>
    public CIdentifieredJsonList CreateIdentifieredJsonList() {
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsHelper_CreateIdentifieredJsonList(Handle, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CIdentifieredJsonList>(LOC_Result);
    }
  }
}
