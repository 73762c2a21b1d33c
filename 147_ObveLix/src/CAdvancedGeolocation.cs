/*
 * Exposes the extra geolocation data held by a native object: rotation, a reference point and a
 * local reference point, base horizontal and vertical coordinate reference systems, combined scale
 * and scale options. Each method forwards the inherited Handle to a matching ObveLixWrapper entry
 * point and hands the returned status to CheckError. Public structs such as sCoordinate and
 * sScaleOption are converted to and from their Internal counterparts at that boundary. Nothing is
 * cached on the managed side, so every getter reads the native state again.
 */
using System;
using ObveLix.Internal;

namespace ObveLix
{
    public class CAdvancedGeolocation : CGeolocation
    {
        public CAdvancedGeolocation(IntPtr NewHandle) : base(NewHandle)
        {
        }

        #region accessors

        /// <summary>
        /// The local starts at 0.0 and is overwritten by the native out parameter. It is returned
        /// only after CheckError has seen the status.
        /// </summary>
        public double GetRotation()
        {
            double _value = 0.0;
            CheckError(ObveLixWrapper.AdvancedGeolocation_GetRotation(Handle, out _value));
            return _value;
        }
        public void SetRotation(double AValue)
        {
            CheckError(ObveLixWrapper.AdvancedGeolocation_SetRotation(Handle, AValue));
        }
        #endregion

        /// <summary>
        /// The encoding enum is cast to its int value because the native entry point takes an int.
        /// The returned pointer is wrapped by PolymorphicFactory as a CCoordinateReferenceSystem.
        /// </summary>
        public CCoordinateReferenceSystem GetBaseCoordinateReferenceSystem(eCrsEncodingTypeEnum ACrsEncodingType)
        {
            int _internalACrsEncodingType = (int)ACrsEncodingType;
            IntPtr _crs = nint.Zero;
            CheckError(ObveLixWrapper.AdvancedGeolocation_GetBaseCoordinateReferenceSystem(Handle, _internalACrsEncodingType, out _crs));
            return ObveLixWrapper.PolymorphicFactory<CCoordinateReferenceSystem>(_crs);
        }

        public CCoordinateReferenceSystem GetBaseVerticalCoordinateReferenceSystem(eCrsEncodingTypeEnum ACrsEncodingType)
        {
            int _internalACrsEncodingType = (int)ACrsEncodingType;
            IntPtr _crs = nint.Zero;
            CheckError(ObveLixWrapper.AdvancedGeolocation_GetBaseVerticalCoordinateReferenceSystem(Handle, _internalACrsEncodingType, out _crs));
            return ObveLixWrapper.PolymorphicFactory<CCoordinateReferenceSystem>(_crs);
        }

        /// <summary>
        /// A null argument is passed as a zero handle rather than rejected here. This class has no
        /// setter for vertical systems, only this add call and the argument-less clear call below.
        /// </summary>
        public void AddBaseVerticalCoordinateReferenceSystem(CCoordinateReferenceSystem AValue)
        {
            IntPtr _value = nint.Zero;
            if (AValue != null) _value = AValue.GetHandle();
            CheckError(ObveLixWrapper.AdvancedGeolocation_AddBaseVerticalCoordinateReferenceSystem(Handle, _value));
        }

        public void ClearBaseVerticalCoordinateReferenceSystem()
        {
            CheckError(ObveLixWrapper.AdvancedGeolocation_ClearBaseVerticalCoordinateReferenceSystem(Handle));
        }

        /// <summary>
        /// Native fills an InternalCoordinate, which convertInternalToStruct_Coordinate turns into
        /// the public sCoordinate delivered through the out parameter.
        /// </summary>
        public void GetReferencePoint(out sCoordinate AValue)
        {
            InternalCoordinate _value;
            CheckError(ObveLixWrapper.AdvancedGeolocation_GetReferencePoint(Handle, out _value));
            AValue = ObveLixWrapper.convertInternalToStruct_Coordinate(_value);
        }

        /// <summary>
        /// The struct is converted to its internal layout first and passed by ref to a local copy,
        /// so the caller's sCoordinate is never handed to native directly.
        /// </summary>
        public void SetReferencePoint(sCoordinate AValue)
        {
            InternalCoordinate _value = ObveLixWrapper.convertStructToInternal_Coordinate(AValue);
            CheckError(ObveLixWrapper.AdvancedGeolocation_SetReferencePoint(Handle, ref _value));
        }

        /// <summary>
        /// Uses the same out-parameter conversion as GetReferencePoint, but calls the native entry
        /// point for the local reference point.
        /// </summary>
        public void GetLocalReferencePoint(out sCoordinate AValue)
        {
            InternalCoordinate _value;
            CheckError(ObveLixWrapper.AdvancedGeolocation_GetLocalReferencePoint(Handle, out _value));
            AValue = ObveLixWrapper.convertInternalToStruct_Coordinate(_value);
        }

        public void SetLocalReferencePoint(sCoordinate AValue)
        {
            InternalCoordinate _value = ObveLixWrapper.convertStructToInternal_Coordinate(AValue);
            CheckError(ObveLixWrapper.AdvancedGeolocation_SetLocalReferencePoint(Handle, ref _value));
        }

        /// <summary>
        /// This class has only a getter for combined scale; there is no matching setter here.
        /// </summary>
        public double GetCombinedScale()
        {
            double _value = 0.0;
            CheckError(ObveLixWrapper.AdvancedGeolocation_GetCombinedScale(Handle, out _value));
            return _value;
        }

        public void GetScaleOption(out sScaleOption AScaleOptionData)
        {
            InternalScaleOption _value;
            CheckError(ObveLixWrapper.AdvancedGeolocation_GetScaleOption(Handle, out _value));
            AScaleOptionData = ObveLixWrapper.convertInternalToStruct_ScaleOption(_value);
        }

        /// <summary>
        /// The options go through the same struct-to-internal conversion and by-ref pass as the
        /// coordinate setters.
        /// </summary>
        public void SetScaleOption(sScaleOption AScaleOption)
        {
            InternalScaleOption _value = ObveLixWrapper.convertStructToInternal_ScaleOption(AScaleOption);
            CheckError(ObveLixWrapper.AdvancedGeolocation_SetScaleOption(Handle, ref _value));
        }
    }

}
