/*
 * Wraps a native list of geolocations keyed by string identifiers. Identifiers are sent as
 * null-terminated UTF-8, geolocations as handles, and yes/no results come back as a byte where
 * nonzero means true. Items can be reached by identifier through Get and Contains, or by position
 * through Count and GetAt.
 */
using System;
using System.Runtime.InteropServices;
using ObveLix.Internal;

namespace ObveLix
{
    public class CGeolocationList : CBase
    {
        public CGeolocationList(IntPtr NewHandle) : base(NewHandle)
        {
        }

        /// <summary>
        /// A null AGeolocation is sent as a zero handle. The native byte result is mapped to bool,
        /// with any nonzero value meaning true, so callers learn whether the append took effect.
        /// </summary>
        public bool Append(string AIdentifierId, CGeolocation AGeolocation)
        {
            byte[] _identifierIdBytes = System.Text.Encoding.UTF8.GetBytes(AIdentifierId + "\0");
            IntPtr _geolocation = nint.Zero;
            if (AGeolocation != null) _geolocation = AGeolocation.GetHandle();
            byte _returnValue = 0;
            CheckError(ObveLixWrapper.GeolocationList_Append(Handle, _identifierIdBytes, _geolocation, out _returnValue));
            return _returnValue != 0;
        }

        /// <summary>
        /// Returns the native byte result as a bool, with nonzero meaning true.
        /// </summary>
        public bool Remove(string AIdentifierId)
        {
            byte[] _identifierIdBytes = System.Text.Encoding.UTF8.GetBytes(AIdentifierId + "\0");
            byte _returnValue = 0;
            CheckError(ObveLixWrapper.GeolocationList_Remove(Handle, _identifierIdBytes, out _returnValue));
            return _returnValue != 0;
        }

        public ulong Count()
        {
            ulong _returnValue = 0;
            CheckError(ObveLixWrapper.GeolocationList_Count(Handle, out _returnValue));
            return _returnValue;
        }

        /// <summary>
        /// The identifier is null-terminated, and the returned pointer is wrapped by
        /// PolymorphicFactory as a CGeolocation.
        /// </summary>
        public CGeolocation Get(string AIdentifierId)
        {
            byte[] _identifierIdBytes = System.Text.Encoding.UTF8.GetBytes(AIdentifierId + "\0");
            IntPtr _returnValue = nint.Zero;
            CheckError(ObveLixWrapper.GeolocationList_Get(Handle, _identifierIdBytes, out _returnValue));
            return ObveLixWrapper.PolymorphicFactory<CGeolocation>(_returnValue);
        }

        /// <summary>
        /// The geolocation pointer is an out parameter of both calls. Only the value from the
        /// second call is wrapped. The identifier uses the usual size query, then a pinned buffer
        /// of the reported length, then UTF-8 decoding with trailing NULs trimmed.
        /// </summary>
        public void GetAt(ulong AIndex, out string AIdentifierId, out CGeolocation AGeolocationInstance)
        {
            IntPtr _AGeolocationInstance = nint.Zero;
            uint _bufferSizeAIdentifierId=0;
            uint _valueLengthAIdentifierId = 0;
            CheckError(ObveLixWrapper.GeolocationList_GetAt(Handle, AIndex, _bufferSizeAIdentifierId, out _valueLengthAIdentifierId, nint.Zero, out _AGeolocationInstance));
            _bufferSizeAIdentifierId = _valueLengthAIdentifierId;
            byte[] _bufferAIdentifierId = new byte[_bufferSizeAIdentifierId];
            GCHandle _bufferAIdentifierIdHandle = GCHandle.Alloc(_bufferAIdentifierId, GCHandleType.Pinned);
            CheckError(ObveLixWrapper.GeolocationList_GetAt(Handle, AIndex, _bufferSizeAIdentifierId, out _valueLengthAIdentifierId,_bufferAIdentifierIdHandle.AddrOfPinnedObject(), out _AGeolocationInstance));
            _bufferAIdentifierIdHandle.Free();
            AIdentifierId = System.Text.Encoding.UTF8.GetString(_bufferAIdentifierId).TrimEnd('\0');
            AGeolocationInstance = ObveLixWrapper.PolymorphicFactory<CGeolocation>(_AGeolocationInstance);
        }

        public bool Contains(string AIdentifierId)
        {
            byte[] _identifierIdBytes = System.Text.Encoding.UTF8.GetBytes(AIdentifierId + "\0");
            byte _returnValue = 0;
            CheckError(ObveLixWrapper.GeolocationList_Contains(Handle, _identifierIdBytes, out _returnValue));
            return _returnValue != 0;
        }

        public void Clear()
        {
            CheckError(ObveLixWrapper.GeolocationList_Clear(Handle));
        }

    }

}
