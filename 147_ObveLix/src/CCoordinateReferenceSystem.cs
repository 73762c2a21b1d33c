/*
 * Wraps a native coordinate reference system object. Each getter and setter forwards the inherited
 * Handle to one ObveLixWrapper call and passes the returned status to CheckError. Enums cross the
 * boundary as plain ints, and strings cross as NUL-terminated UTF-8 byte arrays.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using ObveLix.Internal;


namespace ObveLix {

  public class CCoordinateReferenceSystem : CBase {
    public CCoordinateReferenceSystem(IntPtr NewHandle) : base(NewHandle) { }

    public eCrsEncodingTypeEnum GetCrsEncodingType() {
      int LOC_Result = 0;
      CheckError(ObveLixWrapper.CoordinateReferenceSystem_GetCrsEncodingType(Handle, out LOC_Result));
      return (eCrsEncodingTypeEnum)LOC_Result;
    }

    public string GetDefinition() {
      uint bufSize = 0;
      uint bufSize2 = 0;
      // The first call passes size 0 and a null pointer only to learn the needed byte count in
      // bufSize2. The second call fills a pinned buffer of that size, and TrimEnd strips trailing
      // NUL chars such as a counted terminator.
      CheckError(ObveLixWrapper.CoordinateReferenceSystem_GetDefinition(Handle, bufSize, out bufSize2, IntPtr.Zero));
      bufSize = bufSize2;
      byte[] LOC_Result_buf = new byte[bufSize];
      GCHandle LOC_Result_pin = GCHandle.Alloc(LOC_Result_buf, GCHandleType.Pinned);
      CheckError(ObveLixWrapper.CoordinateReferenceSystem_GetDefinition(Handle, bufSize, out bufSize2, LOC_Result_pin.AddrOfPinnedObject()));
      LOC_Result_pin.Free();
      return System.Text.Encoding.UTF8.GetString(LOC_Result_buf).TrimEnd((Char)0);
    }

    public void SetCrsEncodingType(eCrsEncodingTypeEnum AValue) {
      int AValue_ = (int)(AValue);
      CheckError(ObveLixWrapper.CoordinateReferenceSystem_SetCrsEncodingType(Handle, AValue_));
    }

    public void SetDefinition(string AValue) {
      // A null AValue concatenates to "\0" alone, so it crosses as an empty string.
      byte[] AValue_buf = System.Text.Encoding.UTF8.GetBytes(AValue + "\0");
      CheckError(ObveLixWrapper.CoordinateReferenceSystem_SetDefinition(Handle, AValue_buf));
    }
  }
}
