/*
 * Wraps a native engineering geolocation that adds a unique ID string to CGeolocation. The ID is
 * read with the two-call size query and written as null-terminated UTF-8.
 */
using System;
using System.Runtime.InteropServices;
using ObveLix.Internal;

namespace ObveLix
{
    public class CEngineeringGeolocation : CGeolocation
    {
        public CEngineeringGeolocation(IntPtr NewHandle) : base(NewHandle)
        {
        }

        #region accessors

        /// <summary>
        /// The first call only reports the length. A buffer of that length is pinned for the second
        /// call, and trailing NULs are trimmed after UTF-8 decoding.
        /// </summary>
        public string GetUniqueID() 
        {
            uint _bufferSize=0;
            uint _valueLength = 0;
            CheckError(ObveLixWrapper.EngineeringGeolocation_GetUniqueID(Handle, _bufferSize, out _valueLength, nint.Zero));
            _bufferSize = _valueLength;
            byte[] _buffer = new byte[_bufferSize];
            GCHandle _bufferHandle = GCHandle.Alloc(_buffer, GCHandleType.Pinned);
            CheckError(ObveLixWrapper.EngineeringGeolocation_GetUniqueID(Handle, _bufferSize, out _valueLength,_bufferHandle.AddrOfPinnedObject()));
            _bufferHandle.Free();
            return System.Text.Encoding.UTF8.GetString(_buffer).TrimEnd('\0');
        }
        public void SetUniqueID(string AValue)
        {
            byte[] _valueBytes = System.Text.Encoding.UTF8.GetBytes(AValue + "\0");
            CheckError(ObveLixWrapper.EngineeringGeolocation_SetUniqueID(Handle, _valueBytes));
        }

        #endregion
    }

}
