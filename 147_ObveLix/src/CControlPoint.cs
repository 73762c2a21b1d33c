/*
 * Wraps a native control point: a name, a coordinate, a link to a geolocation and a JSON export.
 * Strings cross the boundary as null-terminated UTF-8 byte arrays. Getters use a two-call size
 * query, and linked objects are passed as handles, with null mapped to a zero handle.
 */
using System;
using System.Runtime.InteropServices;
using ObveLix.Internal;

namespace ObveLix
{
    public class CControlPoint : CBase
    {
        public CControlPoint(IntPtr NewHandle) : base(NewHandle)
        {
        }

        #region accessors

        /// <summary>
        /// The first call passes a buffer size of 0 and a null pointer, so it only reports the
        /// required length. A byte array of that length is then pinned so the GC cannot move it
        /// while native writes into it, and the second call fills it. For example, a reported
        /// length of 5 holding "Site\0" decodes to "Site\0", and TrimEnd strips the terminator to
        /// give "Site". A reported length of 0 gives an empty array and an empty string.
        /// </summary>
        public string GetName() 
        {
            uint _bufferSize=0;
            uint _valueLength = 0;
            CheckError(ObveLixWrapper.ControlPoint_GetName(Handle, _bufferSize, out _valueLength, nint.Zero));
            _bufferSize = _valueLength;
            byte[] _buffer = new byte[_bufferSize];
            GCHandle _bufferHandle = GCHandle.Alloc(_buffer, GCHandleType.Pinned);
            CheckError(ObveLixWrapper.ControlPoint_GetName(Handle, _bufferSize, out _valueLength,_bufferHandle.AddrOfPinnedObject()));
            _bufferHandle.Free();
            return System.Text.Encoding.UTF8.GetString(_buffer).TrimEnd('\0');
        }
        public void SetName(string AValue)
        {
            // Appending "\0" gives native a null-terminated UTF-8 array. A null AValue
            // concatenates to just "\0", so it is sent as an empty string.
            byte[] _valueBytes = System.Text.Encoding.UTF8.GetBytes(AValue + "\0");
            CheckError(ObveLixWrapper.ControlPoint_SetName(Handle, _valueBytes));
        }

        public sCoordinate GetCoordinate()
        {
            InternalCoordinate _value;
            CheckError(ObveLixWrapper.ControlPoint_GetCoordinate(Handle, out _value));
            return ObveLixWrapper.convertInternalToStruct_Coordinate(_value);
        }
        public void SetCoordinate(sCoordinate AValue)
        {
            InternalCoordinate _value = ObveLixWrapper.convertStructToInternal_Coordinate(AValue);
            CheckError(ObveLixWrapper.ControlPoint_SetCoordinate(Handle, ref _value));
        }
        #endregion

        public CReference GetGeolocationReference()
        {
            IntPtr _returnValue = nint.Zero;
            CheckError(ObveLixWrapper.ControlPoint_GetGeolocationReference(Handle, out _returnValue));
            return ObveLixWrapper.PolymorphicFactory<CReference>(_returnValue);
        }

        public CGeolocation GetReferencedGeolocation()
        {
            IntPtr _returnValue = nint.Zero;
            CheckError(ObveLixWrapper.ControlPoint_GetReferencedGeolocation(Handle, out _returnValue));
            return ObveLixWrapper.PolymorphicFactory<CGeolocation>(_returnValue);
        }

        /// <summary>
        /// Each argument is resolved independently, and either one being null becomes a zero
        /// handle. The reference and the geolocation are delivered together in a single native
        /// call.
        /// </summary>
        public void SetReferencedGeolocation(CReference AGeolocationReference, CGeolocation AReferencedGeolocation)
        {
            IntPtr _AGeolocationReference = nint.Zero;
            if (AGeolocationReference != null) _AGeolocationReference = AGeolocationReference.GetHandle();
            IntPtr _AReferencedGeolocation = nint.Zero;
            if (AReferencedGeolocation != null) _AReferencedGeolocation = AReferencedGeolocation.GetHandle();
            CheckError(ObveLixWrapper.ControlPoint_SetReferencedGeolocation(Handle, _AGeolocationReference, _AReferencedGeolocation));
        }

        /// <summary>
        /// Follows the same sequence as GetName: size query, pinned buffer, fill, then decode and
        /// trim.
        /// </summary>
        public string ToApsJson()
        {
            uint _bufferSize=0;
            uint _valueLength = 0;
            CheckError(ObveLixWrapper.ControlPoint_ToApsJson(Handle, _bufferSize, out _valueLength, nint.Zero));
            _bufferSize = _valueLength;
            byte[] _buffer = new byte[_bufferSize];
            GCHandle _bufferHandle = GCHandle.Alloc(_buffer, GCHandleType.Pinned);
            CheckError(ObveLixWrapper.ControlPoint_ToApsJson(Handle, _bufferSize, out _valueLength,_bufferHandle.AddrOfPinnedObject()));
            _bufferHandle.Free();
            return System.Text.Encoding.UTF8.GetString(_buffer).TrimEnd('\0');
        }

    }

}
