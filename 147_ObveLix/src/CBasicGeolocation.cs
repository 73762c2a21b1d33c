/*
 * Wraps a native basic geolocation object: a geographic reference point, a rotation and the
 * coordinate reference system of that point. Each accessor passes the inherited Handle to a native
 * call, checks the status and converts between sGeographicCoordinate and its internal layout.
 */
using System;
using ObveLix.Internal;

namespace ObveLix
{
    public class CBasicGeolocation : CGeolocation
    {
        public CBasicGeolocation(IntPtr NewHandle) : base(NewHandle)
        {
        }

        #region accessors

        /// <summary>
        /// The converted struct is returned directly, unlike the reference point getters in
        /// CAdvancedGeolocation, which use an out parameter.
        /// </summary>
        public sGeographicCoordinate GetGeographicReferencePoint()
        {
            InternalGeographicCoordinate _value;
            CheckError(ObveLixWrapper.BasicGeolocation_GetGeographicReferencePoint(Handle, out _value));
            return ObveLixWrapper.convertInternalToStruct_GeographicCoordinate(_value);
        }
        public void SetGeographicReferencePoint(sGeographicCoordinate AValue)
        {
            InternalGeographicCoordinate _value = ObveLixWrapper.convertStructToInternal_GeographicCoordinate(AValue);
            CheckError(ObveLixWrapper.BasicGeolocation_SetGeographicReferencePoint(Handle, ref _value));
        }
        public double GetRotation()
        {
            double _value = 0.0;
            CheckError(ObveLixWrapper.BasicGeolocation_GetRotation(Handle, out _value));
            return _value;
        }
        public void SetRotation(double AValue)
        {
            CheckError(ObveLixWrapper.BasicGeolocation_SetRotation(Handle, AValue));
        }
        #endregion

        /// <summary>
        /// The encoding enum is sent as its int value. The returned pointer is wrapped by
        /// PolymorphicFactory as a CCoordinateReferenceSystem.
        /// </summary>
        public CCoordinateReferenceSystem GetGeographicReferencePointCRS(eCrsEncodingTypeEnum ACrsEncodingType)
        {
            int _internalACrsEncodingType = (int)ACrsEncodingType;
            IntPtr _crs = nint.Zero;
            CheckError(ObveLixWrapper.BasicGeolocation_GetGeographicReferencePointCRS(Handle, _internalACrsEncodingType, out _crs));
            return ObveLixWrapper.PolymorphicFactory<CCoordinateReferenceSystem>(_crs);
        }
    }

}
