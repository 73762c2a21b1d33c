/*
 * Wraps a native derived geolocation that points to a base geolocation and holds a 4×4 matrix
 * operation. The reference to the base and the base itself are read separately but set together in
 * one call. All objects cross the boundary as handles and come back through PolymorphicFactory.
 */
using System;
using ObveLix.Internal;

namespace ObveLix
{
    public class CDerivedGeolocation : CGeolocation
    {
        public CDerivedGeolocation(IntPtr NewHandle) : base(NewHandle)
        {
        }

        public CReference GetBaseGeolocationReference()
        {
            IntPtr _returnValue = nint.Zero;
            CheckError(ObveLixWrapper.DerivedGeolocation_GetBaseGeolocationReference(Handle, out _returnValue));
            return ObveLixWrapper.PolymorphicFactory<CReference>(_returnValue);
        }

        public CGeolocation GetBaseGeolocation()
        {
            IntPtr _returnValue = nint.Zero;
            CheckError(ObveLixWrapper.DerivedGeolocation_GetBaseGeolocation(Handle, out _returnValue));
            return ObveLixWrapper.PolymorphicFactory<CGeolocation>(_returnValue);
        }

        /// <summary>
        /// A null reference or a null geolocation is each sent as a zero handle. Both go in one
        /// native call, so they are never set separately from this class.
        /// </summary>
        public void SetBaseGeolocation(CReference ABaseGeolocationReference, CGeolocation ABaseGeolocation)
        {
            IntPtr _ABaseGeolocationReference = nint.Zero;
            if (ABaseGeolocationReference != null) _ABaseGeolocationReference = ABaseGeolocationReference.GetHandle();
            IntPtr _ABaseGeolocation = nint.Zero;
            if (ABaseGeolocation != null) _ABaseGeolocation = ABaseGeolocation.GetHandle();
            CheckError(ObveLixWrapper.DerivedGeolocation_SetBaseGeolocation(Handle, _ABaseGeolocationReference, _ABaseGeolocation));
        }

        public CMatrix44d GetDerivingOperation()
        {
            IntPtr _returnValue = nint.Zero;
            CheckError(ObveLixWrapper.DerivedGeolocation_GetDerivingOperation(Handle, out _returnValue));
            return ObveLixWrapper.PolymorphicFactory<CMatrix44d>(_returnValue);
        }

        /// <summary>
        /// The matrix is passed by handle, not converted into a managed struct. A null matrix
        /// becomes a zero handle.
        /// </summary>
        public void SetDerivingOperation(CMatrix44d ATransformationMatrix)
        {
            IntPtr _ATransformationMatrix = nint.Zero;
            if (ATransformationMatrix != null) _ATransformationMatrix = ATransformationMatrix.GetHandle();
            CheckError(ObveLixWrapper.DerivedGeolocation_SetDerivingOperation(Handle, _ATransformationMatrix));
        }

    }

}
