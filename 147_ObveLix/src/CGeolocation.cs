/*
 * Forms the common base for the geolocation wrappers. It reads and writes name, description,
 * extent and fit points, and reads the CRS, unit, schema strings and JSON export of a native
 * object. Every member passes Handle to an ObveLixWrapper call and hands the status to CheckError.
 * Strings and fit-point arrays use a two-pass read: first a query with a zero size and a null
 * pointer to learn the length, then a pinned managed buffer of that length that native fills.
 * Writes convert managed data into internal layouts or null-terminated UTF-8 before the call.
 */
using System;
using System.Runtime.InteropServices;
using ObveLix.Internal;

namespace ObveLix
{
    public class CGeolocation : CBase
    {
        public CGeolocation(IntPtr NewHandle) : base(NewHandle)
        {
        }

        #region accessors

        /// <summary>
        /// The zero size and null pointer make the first call report only the needed byte count.
        /// Pinning keeps the array's address fixed while native writes through AddrOfPinnedObject,
        /// and the handle is freed right after the fill. For example, a reported length of 4
        /// holding "Lot\0" decodes to "Lot" once TrimEnd removes the terminator.
        /// </summary>
        public string GetName() 
        {
            uint _bufferSize=0;
            uint _valueLength = 0;
            CheckError(ObveLixWrapper.Geolocation_GetName(Handle, _bufferSize, out _valueLength, nint.Zero));
            _bufferSize = _valueLength;
            byte[] _buffer = new byte[_bufferSize];
            GCHandle _bufferHandle = GCHandle.Alloc(_buffer, GCHandleType.Pinned);
            CheckError(ObveLixWrapper.Geolocation_GetName(Handle, _bufferSize, out _valueLength,_bufferHandle.AddrOfPinnedObject()));
            _bufferHandle.Free();
            return System.Text.Encoding.UTF8.GetString(_buffer).TrimEnd('\0');
        }
        /// <summary>
        /// The "\0" suffix null-terminates the UTF-8 bytes. A null AValue is sent as an empty
        /// string, because null + "\0" is "\0".
        /// </summary>
        public void SetName(string AValue)
        {
            byte[] _valueBytes = System.Text.Encoding.UTF8.GetBytes(AValue + "\0");
            CheckError(ObveLixWrapper.Geolocation_SetName(Handle, _valueBytes));
        }
        public string GetDescription() 
        {
            uint _bufferSize=0;
            uint _valueLength = 0;
            CheckError(ObveLixWrapper.Geolocation_GetDescription(Handle, _bufferSize, out _valueLength, nint.Zero));
            _bufferSize = _valueLength;
            byte[] _buffer = new byte[_bufferSize];
            GCHandle _bufferHandle = GCHandle.Alloc(_buffer, GCHandleType.Pinned);
            CheckError(ObveLixWrapper.Geolocation_GetDescription(Handle, _bufferSize, out _valueLength,_bufferHandle.AddrOfPinnedObject()));
            _bufferHandle.Free();
            return System.Text.Encoding.UTF8.GetString(_buffer).TrimEnd('\0');
        }
        public void SetDescription(string AValue)
        {
            byte[] _valueBytes = System.Text.Encoding.UTF8.GetBytes(AValue + "\0");
            CheckError(ObveLixWrapper.Geolocation_SetDescription(Handle, _valueBytes));
        }
        /// <summary>
        /// The extent travels as InternalBoundingbox3d and is converted to the public
        /// sBoundingbox3d on return.
        /// </summary>
        public sBoundingbox3d GetExtent()
        {
            InternalBoundingbox3d _value;
            CheckError(ObveLixWrapper.Geolocation_GetExtent(Handle, out _value));
            return ObveLixWrapper.convertInternalToStruct_Boundingbox3d(_value);
        }
        public void SetExtent(sBoundingbox3d AValue)
        {
            InternalBoundingbox3d _value = ObveLixWrapper.convertStructToInternal_Boundingbox3d(AValue);
            CheckError(ObveLixWrapper.Geolocation_SetExtent(Handle, ref _value));
        }

        /// <summary>
        /// Each point is converted to InternalCoordinate so the array has the layout native
        /// expects. The array is then pinned and its address is passed with the count as a ulong. A
        /// null AFitPoints throws when Length is read, before any native call. An empty array sends
        /// a count of 0.
        /// </summary>
        public void SetFitPoints(sCoordinate[] AFitPoints)
        {
            InternalCoordinate[] _internalFitPoints = new InternalCoordinate[AFitPoints.Length];
            for (int i = 0; i < AFitPoints.Length; i++)
                _internalFitPoints[i] = ObveLixWrapper.convertStructToInternal_Coordinate(AFitPoints[i]);
            GCHandle _fitPointsHandle = GCHandle.Alloc(_internalFitPoints, GCHandleType.Pinned);
            CheckError(ObveLixWrapper.Geolocation_SetFitPoints(Handle, (ulong)AFitPoints.Length, _fitPointsHandle.AddrOfPinnedObject()));
            _fitPointsHandle.Free();
        }

        /// <summary>
        /// The sizes are ulong and count elements rather than bytes, since they size an
        /// InternalCoordinate array. The result array is sized from the first call's count, not
        /// from the length reported by the second call. For example, a count of 3 yields three
        /// converted sCoordinate values, and a count of 0 yields an empty array.
        /// </summary>
        public void GetFitPoints(out sCoordinate[] AFitPoints)
        {
            ulong _bufferSize=0;
            ulong _valueLength = 0;
            CheckError(ObveLixWrapper.Geolocation_GetFitPoints(Handle, _bufferSize, out _valueLength, nint.Zero));
            _bufferSize = _valueLength;
            InternalCoordinate[] _value = new InternalCoordinate[_bufferSize];
            GCHandle _valueHandle = GCHandle.Alloc(_value, GCHandleType.Pinned);
            CheckError(ObveLixWrapper.Geolocation_GetFitPoints(Handle, _bufferSize, out _valueLength,_valueHandle.AddrOfPinnedObject()));
            _valueHandle.Free();
            AFitPoints = new sCoordinate[_bufferSize];
            for (int _i = 0; _i < AFitPoints.Length; _i++) AFitPoints[_i] = ObveLixWrapper.convertInternalToStruct_Coordinate(_value[_i]);
        }

        #endregion

        /// <summary>
        /// The encoding enum is passed as an int, and the returned pointer is wrapped by
        /// PolymorphicFactory.
        /// </summary>
        public CCoordinateReferenceSystem GetPrimaryCoordinateReferenceSystem(eCrsEncodingTypeEnum ACrsEncodingType)
        {
            int _internalACrsEncodingType = (int)ACrsEncodingType;
            IntPtr _returnValue = nint.Zero;
            CheckError(ObveLixWrapper.Geolocation_GetPrimaryCoordinateReferenceSystem(Handle,_internalACrsEncodingType, out _returnValue));
            return ObveLixWrapper.PolymorphicFactory<CCoordinateReferenceSystem>(_returnValue);
        }

        /// <summary>
        /// Unlike the other CRS getters, this one takes no encoding argument and wraps the result
        /// as CCRS.
        /// </summary>
        public CCRS GetCRS()
        {
            IntPtr _crs = nint.Zero;
            CheckError(ObveLixWrapper.Geolocation_GetCRS(Handle, out _crs));
            return ObveLixWrapper.PolymorphicFactory<CCRS>(_crs);
        }

        public string ToApsJson()
        {
            uint _bufferSize=0;
            uint _valueLength = 0;
            CheckError(ObveLixWrapper.Geolocation_ToApsJson(Handle, _bufferSize, out _valueLength, nint.Zero));
            _bufferSize = _valueLength;
            byte[] _buffer = new byte[_bufferSize];
            GCHandle _bufferHandle = GCHandle.Alloc(_buffer, GCHandleType.Pinned);
            CheckError(ObveLixWrapper.Geolocation_ToApsJson(Handle, _bufferSize, out _valueLength,_bufferHandle.AddrOfPinnedObject()));
            _bufferHandle.Free();
            return System.Text.Encoding.UTF8.GetString(_buffer).TrimEnd('\0');
        }

        /// <summary>
        /// The native int is cast straight to eUnitCodes. A value with no matching enum member
        /// still casts without error.
        /// </summary>
        public eUnitCodes GetUnit() 
        {
          int _value = 0;
          CheckError(ObveLixWrapper.Geolocation_GetUnit(Handle, out _value ));
          return (eUnitCodes)_value;
        }

        /// <summary>
        /// Uses the same two-pass UTF-8 read as GetName, as does GetSchemaVersion below.
        /// </summary>
        public string GetSchemaType() 
        {
            uint _bufferSize=0;
            uint _valueLength = 0;
            CheckError(ObveLixWrapper.Geolocation_GetSchemaType(Handle, _bufferSize, out _valueLength, nint.Zero));
            _bufferSize = _valueLength;
            byte[] _buffer = new byte[_bufferSize];
            GCHandle _bufferHandle = GCHandle.Alloc(_buffer, GCHandleType.Pinned);
            CheckError(ObveLixWrapper.Geolocation_GetSchemaType(Handle, _bufferSize, out _valueLength,_bufferHandle.AddrOfPinnedObject()));
            _bufferHandle.Free();
            return System.Text.Encoding.UTF8.GetString(_buffer).TrimEnd('\0');
        }

        public string GetSchemaVersion() 
        {
            uint _bufferSize=0;
            uint _valueLength = 0;
            CheckError(ObveLixWrapper.Geolocation_GetSchemaVersion(Handle, _bufferSize, out _valueLength, nint.Zero));
            _bufferSize = _valueLength;
            byte[] _buffer = new byte[_bufferSize];
            GCHandle _bufferHandle = GCHandle.Alloc(_buffer, GCHandleType.Pinned);
            CheckError(ObveLixWrapper.Geolocation_GetSchemaVersion(Handle, _bufferSize, out _valueLength,_bufferHandle.AddrOfPinnedObject()));
            _bufferHandle.Free();
            return System.Text.Encoding.UTF8.GetString(_buffer).TrimEnd('\0');
        }

    }

}
