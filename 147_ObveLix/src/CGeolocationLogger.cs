/*
 * Registers native log callbacks, one per severity, on a native logger object. Each setter hands
 * the raw function pointer unchanged to ObveLixWrapper and checks the returned status.
 */
using System;
using ObveLix.Internal;


namespace ObveLix {
  public class CGeolocationLogger : CBase {
    public CGeolocationLogger(IntPtr NewHandle) : base(NewHandle) { }

    /// <summary>
    /// If ACallback comes from Marshal.GetFunctionPointerForDelegate, the delegate must stay
    /// reachable while native code may still call it.
    /// </summary>
    public void SetDebugCallback(IntPtr ACallback) {
      CheckError(ObveLixWrapper.GeolocationLogger_SetDebugCallback(Handle, ACallback));
    }

    public void SetInfoCallback(IntPtr ACallback) {
      CheckError(ObveLixWrapper.GeolocationLogger_SetInfoCallback(Handle, ACallback));
    }

    public void SetWarningCallback(IntPtr ACallback) {
      CheckError(ObveLixWrapper.GeolocationLogger_SetWarningCallback(Handle, ACallback));
    }

    public void SetErrorCallback(IntPtr ACallback) {
      CheckError(ObveLixWrapper.GeolocationLogger_SetErrorCallback(Handle, ACallback));
    }
  }
}
