/*
 * Loads coordinate reference systems, transformers, projections and country datum data from the
 * native library. Each method encodes its strings as NUL-terminated UTF-8 and makes one
 * status-checked wrapper call. That call yields a native handle through an out parameter, which
 * PolymorphicFactory wraps as the requested managed type. GetDefaultDatumForCountry differs: it
 * returns plain values through a two-call buffer pattern.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using ObveLix.Internal;


namespace ObveLix {

  public class CPsCrsFactory : CBase {
    public CPsCrsFactory(IntPtr NewHandle) : base(NewHandle) { }

    public CCRS LoadCrs(string AIdentifier) {
      // Appending "\0" gives the native side a terminated string. A null AIdentifier concatenates
      // to "\0" alone, so it arrives as an empty string.
      byte[] AIdentifier_buf = System.Text.Encoding.UTF8.GetBytes(AIdentifier + "\0");
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsCrsFactory_LoadCrs(Handle, AIdentifier_buf, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CCRS>(LOC_Result);
    }

    public CGeodeticCRSIterator LoadAllGeodeticCrs() {
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsCrsFactory_LoadAllGeodeticCrs(Handle, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CGeodeticCRSIterator>(LOC_Result);
    }

    public CTransformer LoadTransformer(string ASrcCrs, string ATrgCrs) {
      byte[] ASrcCrs_buf = System.Text.Encoding.UTF8.GetBytes(ASrcCrs + "\0");
      byte[] ATrgCrs_buf = System.Text.Encoding.UTF8.GetBytes(ATrgCrs + "\0");
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsCrsFactory_LoadTransformer(Handle, ASrcCrs_buf, ATrgCrs_buf, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CTransformer>(LOC_Result);
    }

    public CTransformer LoadTransformerByDatums(string ASrcDatumIdentifier, string ATrgDatumIdentifier) {
      byte[] ASrcDatumIdentifier_buf = System.Text.Encoding.UTF8.GetBytes(ASrcDatumIdentifier + "\0");
      byte[] ATrgDatumIdentifier_buf = System.Text.Encoding.UTF8.GetBytes(ATrgDatumIdentifier + "\0");
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsCrsFactory_LoadTransformerByDatums(Handle, ASrcDatumIdentifier_buf, ATrgDatumIdentifier_buf, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CTransformer>(LOC_Result);
    }

    public CProjection LoadProjection(CProjectedCRS AProjcs) {
      // A null AProjcs is not rejected here. It crosses as IntPtr.Zero, and the native call
      // decides the outcome.
      IntPtr AProjcs_h = IntPtr.Zero;
      if (AProjcs != null)
        AProjcs_h = AProjcs.GetHandle();
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsCrsFactory_LoadProjection(Handle, AProjcs_h, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CProjection>(LOC_Result);
    }

    public CCountryDatumList GetDatumsByCountry(string ACountryCode) {
      byte[] ACountryCode_buf = System.Text.Encoding.UTF8.GetBytes(ACountryCode + "\0");
      IntPtr LOC_Result = IntPtr.Zero;
      CheckError(ObveLixWrapper.PsCrsFactory_GetDatumsByCountry(Handle, ACountryCode_buf, out LOC_Result));
      return ObveLixWrapper.PolymorphicFactory<CCountryDatumList>(LOC_Result);
    }

    public void GetDefaultDatumForCountry(string ACountryCode, out int AEpsgCode, out string AName) {
      byte[] ACountryCode_buf = System.Text.Encoding.UTF8.GetBytes(ACountryCode + "\0");
      uint nameLen = 0;
      uint nameLen2 = 0;
      // The first call probes with nameLen 0 and a null buffer, filling AEpsgCode and the required
      // name size in nameLen2. The second call repeats the query into a pinned buffer of that size
      // and writes AEpsgCode again.
      CheckError(ObveLixWrapper.PsCrsFactory_GetDefaultDatumForCountry(Handle, ACountryCode_buf, out AEpsgCode, nameLen, out nameLen2, IntPtr.Zero));
      nameLen = nameLen2;
      byte[] AName_buf = new byte[nameLen];
      GCHandle AName_pin = GCHandle.Alloc(AName_buf, GCHandleType.Pinned);
      CheckError(ObveLixWrapper.PsCrsFactory_GetDefaultDatumForCountry(Handle, ACountryCode_buf, out AEpsgCode, nameLen, out nameLen2, AName_pin.AddrOfPinnedObject()));
      AName_pin.Free();
      // Trailing NUL chars are trimmed, so a terminator counted in the reported size does not end
      // up in AName.
      AName = System.Text.Encoding.UTF8.GetString(AName_buf).TrimEnd((Char)0);
    }
  }
}
