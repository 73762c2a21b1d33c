using ObveLix.Internal;
using System;
using System.Runtime.InteropServices;
using System.Text;
namespace ObveLix
{
	/// <summary>
	/// A reference to an object, described by an identifier, an identifier scope,
	/// an object type id, a revision id and a target component (name and type id).
	/// </summary>
	public class CReference : CBase
	{
		public CReference (IntPtr NewHandle) : base (NewHandle)
		{
		}

		/// <summary>
		/// Returns the string identifier of the referenced object.
		/// Together with the identifier scope it identifies the object.
		/// </summary>
		public string GetIdentifierId ()
		{
			uint AStringBufferSize = 0;
			uint tmpAStringBufferSize1 = 0;
			// The first call passes a zero size and a null buffer only to learn the required byte
			// count; nothing is copied yet.
			CheckError (ObveLixWrapper.Reference_GetIdentifierId (Handle, AStringBufferSize, out tmpAStringBufferSize1, IntPtr.Zero));
			AStringBufferSize = tmpAStringBufferSize1;
			// The buffer is sized exactly to the reported count, so a trailing terminator, if
			// reported, fits too. For example, a reported size of 4 holding 'a','b','c',0 decodes
			// to "abc" once the trailing nulls are trimmed.
			var tmpAStringBuffer0 = new byte [AStringBufferSize];
			// Pinned so the garbage collector cannot move the array while native code writes into
			// its address.
			GCHandle tmpAStringBuffer0Handle = GCHandle.Alloc (tmpAStringBuffer0, GCHandleType.Pinned);
			// The second call passes the same size and fills the pinned buffer.
			CheckError (ObveLixWrapper.Reference_GetIdentifierId (Handle, AStringBufferSize, out tmpAStringBufferSize1, tmpAStringBuffer0Handle.AddrOfPinnedObject ()));
			// The handle must be freed once the native call has returned, or the array stays
			// pinned for good.
			tmpAStringBuffer0Handle.Free ();
			// TrimEnd strips only trailing null characters. An empty result comes back as an empty
			// string, not null.
			return Encoding.UTF8.GetString (tmpAStringBuffer0).TrimEnd ('\0');
		}

		/// <summary>
		/// Sets the string identifier of the referenced object.
		/// </summary>
		public void SetIdentifierId (string AValue)
		{
			// The appended "\0" makes the UTF-8 bytes null-terminated for the native side. A null
			// AValue is concatenated as an empty string, so it is sent as a lone terminator.
			var tmpAValue = Encoding.UTF8.GetBytes (AValue + "\0");
			CheckError (ObveLixWrapper.Reference_SetIdentifierId (Handle, tmpAValue));
		}

		/// <summary>
		/// Returns the identifier scope of the referenced object.
		/// Together with the identifier id it identifies the object.
		/// </summary>
		public string GetIdentifierScope ()
		{
			uint AStringBufferSize = 0;
			uint tmpAStringBufferSize1 = 0;
			CheckError (ObveLixWrapper.Reference_GetIdentifierScope (Handle, AStringBufferSize, out tmpAStringBufferSize1, IntPtr.Zero));
			AStringBufferSize = tmpAStringBufferSize1;
			var tmpAStringBuffer0 = new byte [AStringBufferSize];
			GCHandle tmpAStringBuffer0Handle = GCHandle.Alloc (tmpAStringBuffer0, GCHandleType.Pinned);
			CheckError (ObveLixWrapper.Reference_GetIdentifierScope (Handle, AStringBufferSize, out tmpAStringBufferSize1, tmpAStringBuffer0Handle.AddrOfPinnedObject ()));
			tmpAStringBuffer0Handle.Free ();
			return Encoding.UTF8.GetString (tmpAStringBuffer0).TrimEnd ('\0');
		}

		/// <summary>
		/// Sets the identifier scope of the referenced object.
		/// </summary>
		public void SetIdentifierScope (string AValue)
		{
			var tmpAValue = Encoding.UTF8.GetBytes (AValue + "\0");
			CheckError (ObveLixWrapper.Reference_SetIdentifierScope (Handle, tmpAValue));
		}

		/// <summary>
		/// Returns the object type id of the referenced object.
		/// </summary>
		public string GetObjectTypeId ()
		{
			uint AStringBufferSize = 0;
			uint tmpAStringBufferSize1 = 0;
			CheckError (ObveLixWrapper.Reference_GetObjectTypeId (Handle, AStringBufferSize, out tmpAStringBufferSize1, IntPtr.Zero));
			AStringBufferSize = tmpAStringBufferSize1;
			var tmpAStringBuffer0 = new byte [AStringBufferSize];
			GCHandle tmpAStringBuffer0Handle = GCHandle.Alloc (tmpAStringBuffer0, GCHandleType.Pinned);
			CheckError (ObveLixWrapper.Reference_GetObjectTypeId (Handle, AStringBufferSize, out tmpAStringBufferSize1, tmpAStringBuffer0Handle.AddrOfPinnedObject ()));
			tmpAStringBuffer0Handle.Free ();
			return Encoding.UTF8.GetString (tmpAStringBuffer0).TrimEnd ('\0');
		}

		/// <summary>
		/// Sets the object type id of the referenced object.
		/// </summary>
		public void SetObjectTypeId (string AValue)
		{
			var tmpAValue = Encoding.UTF8.GetBytes (AValue + "\0");
			CheckError (ObveLixWrapper.Reference_SetObjectTypeId (Handle, tmpAValue));
		}

		/// <summary>
		/// Returns the revision identifier of the referenced object.
		/// </summary>
		public string GetRevisionId ()
		{
			uint AStringBufferSize = 0;
			uint tmpAStringBufferSize1 = 0;
			CheckError (ObveLixWrapper.Reference_GetRevisionId (Handle, AStringBufferSize, out tmpAStringBufferSize1, IntPtr.Zero));
			AStringBufferSize = tmpAStringBufferSize1;
			var tmpAStringBuffer0 = new byte [AStringBufferSize];
			GCHandle tmpAStringBuffer0Handle = GCHandle.Alloc (tmpAStringBuffer0, GCHandleType.Pinned);
			CheckError (ObveLixWrapper.Reference_GetRevisionId (Handle, AStringBufferSize, out tmpAStringBufferSize1, tmpAStringBuffer0Handle.AddrOfPinnedObject ()));
			tmpAStringBuffer0Handle.Free ();
			return Encoding.UTF8.GetString (tmpAStringBuffer0).TrimEnd ('\0');
		}

		/// <summary>
		/// Sets the revision identifier of the referenced object.
		/// </summary>
		public void SetRevisionId (string AValue)
		{
			var tmpAValue = Encoding.UTF8.GetBytes (AValue + "\0");
			CheckError (ObveLixWrapper.Reference_SetRevisionId (Handle, tmpAValue));
		}

		/// <summary>
		/// Returns the target component name and the type id of the referenced object.
		/// </summary>
		public void GetTargetComponent (out string AName, out string ATypeId)
		{
			uint AStringBufferSize = 0;
			uint tmpAStringBufferSize1 = 0;
			uint ATypeIdStringBufferSize = 0;
			uint tmpATypeIdStringBufferSize2 = 0;
			// One probing call returns both required sizes at once, for the name and for the type
			// id.
			CheckError (ObveLixWrapper.Reference_GetTargetComponent (Handle, AStringBufferSize, out tmpAStringBufferSize1, IntPtr.Zero, ATypeIdStringBufferSize, out tmpATypeIdStringBufferSize2, IntPtr.Zero));
			AStringBufferSize = tmpAStringBufferSize1;
			var tmpAStringBuffer0 = new byte [AStringBufferSize];
			GCHandle tmpAStringBuffer0Handle = GCHandle.Alloc (tmpAStringBuffer0, GCHandleType.Pinned);
			ATypeIdStringBufferSize = tmpATypeIdStringBufferSize2;
			var tmpATypeIdStringBuffer3 = new byte [ATypeIdStringBufferSize];
			// Both buffers must stay pinned through the single filling call, because that call
			// writes to both.
			GCHandle tmpATypeIdStringBuffer3Handle = GCHandle.Alloc (tmpATypeIdStringBuffer3, GCHandleType.Pinned);
			CheckError (ObveLixWrapper.Reference_GetTargetComponent (Handle, AStringBufferSize, out tmpAStringBufferSize1, tmpAStringBuffer0Handle.AddrOfPinnedObject (), ATypeIdStringBufferSize, out tmpATypeIdStringBufferSize2, tmpATypeIdStringBuffer3Handle.AddrOfPinnedObject ()));
			// Each handle is freed before its buffer is decoded. The decoded bytes are already in
			// managed memory, so unpinning does not affect them.
			tmpAStringBuffer0Handle.Free ();
			AName = Encoding.UTF8.GetString (tmpAStringBuffer0).TrimEnd ('\0');
			tmpATypeIdStringBuffer3Handle.Free ();
			ATypeId = Encoding.UTF8.GetString (tmpATypeIdStringBuffer3).TrimEnd ('\0');
		}

		/// <summary>
		/// Sets the target component name and the type id of the referenced object.
		/// </summary>
		public void SetTargetComponent (string AName, string ATypeId)
		{
			var tmpAName = Encoding.UTF8.GetBytes (AName + "\0");
			var tmpATypeId = Encoding.UTF8.GetBytes (ATypeId + "\0");
			CheckError (ObveLixWrapper.Reference_SetTargetComponent (Handle, tmpAName, tmpATypeId));
		}
	}

	/// <summary>
	///     Interface to deliver a double precision floating point value list.
	/// </summary>
	public class CDoubleArray : CBase
	{
		public CDoubleArray (IntPtr NewHandle) : base (NewHandle)
		{
		}

		/// <summary>
		///     Replaces the values of the array with the given values.
		/// </summary>
		public void SetDoubleArray (ulong ACount, double[] AValue)
		{
			// The array is pinned so the native side can read from its address. The count and the
			// actual array length are passed separately.
			GCHandle tmpAValueHandle = GCHandle.Alloc (AValue, GCHandleType.Pinned);
			CheckError (ObveLixWrapper.DoubleArray_SetDoubleArray (Handle, ACount, (ulong)AValue.Length, tmpAValueHandle.AddrOfPinnedObject ()));
			tmpAValueHandle.Free ();
		}

		/// <summary>
		///     Returns the values of the array.
		/// </summary>
		public void GetDoubleArray (out ulong ACount, out double[] AValue)
		{
			ulong AValueSize = 0;
			ulong tmpAValueSize1 = 0;
			// This probing call also writes ACount. The second call then overwrites it, so the
			// value seen by the caller comes from the filling call.
			CheckError (ObveLixWrapper.DoubleArray_GetDoubleArray (Handle, out ACount, AValueSize, out tmpAValueSize1, IntPtr.Zero));
			AValueSize = tmpAValueSize1;
			// The element count comes from the native side. A reported size of zero gives an empty
			// array, not null.
			AValue = new double[AValueSize];
			GCHandle tmpAValueHandle = GCHandle.Alloc (AValue, GCHandleType.Pinned);
			CheckError (ObveLixWrapper.DoubleArray_GetDoubleArray (Handle, out ACount, AValueSize, out tmpAValueSize1, tmpAValueHandle.AddrOfPinnedObject ()));
			tmpAValueHandle.Free ();
		}

		/// <summary>
		///     Returns the size of the array values.
		/// </summary>
		public ulong Count ()
		{
			ulong retVal = 0;
			CheckError (ObveLixWrapper.DoubleArray_Count (Handle, out retVal));
			return retVal;
		}

		/// <summary>
		///     Clears the array.
		/// </summary>
		public void Clear ()
		{
			CheckError (ObveLixWrapper.DoubleArray_Clear (Handle));
		}
	}

	/// <summary>
	/// Read-only list of country datums, each an EPSG code with a name.
	/// </summary>
	public class CCountryDatumList : CBase
	{
		public CCountryDatumList (IntPtr NewHandle) : base (NewHandle)
		{
		}

		/// <summary>
		/// Returns the number of country datums.
		/// </summary>
		public ulong Count ()
		{
			ulong retVal = 0;
			CheckError (ObveLixWrapper.CountryDatumList_Count (Handle, out retVal));
			return retVal;
		}

		/// <summary>
		/// Returns the country datum at index.
		/// </summary>
		public void GetAt (ulong AIndex, out int AEpsgCode, out string AName)
		{
			uint ANameStringBufferSize = 0;
			uint tmpANameStringBufferSize1 = 0;
			// The EPSG code is returned by both calls. The one kept is from the second call, made
			// together with the name.
			CheckError (ObveLixWrapper.CountryDatumList_GetAt (Handle, AIndex, out AEpsgCode, ANameStringBufferSize, out tmpANameStringBufferSize1, IntPtr.Zero));
			ANameStringBufferSize = tmpANameStringBufferSize1;
			var tmpAName2 = new byte [ANameStringBufferSize];
			GCHandle tmpAName2Handle = GCHandle.Alloc (tmpAName2, GCHandleType.Pinned);
			CheckError (ObveLixWrapper.CountryDatumList_GetAt (Handle, AIndex, out AEpsgCode, ANameStringBufferSize, out tmpANameStringBufferSize1, tmpAName2Handle.AddrOfPinnedObject ()));
			tmpAName2Handle.Free ();
			AName = Encoding.UTF8.GetString (tmpAName2).TrimEnd ('\0');
		}
	}

	/// <summary>
	/// A 4x4 matrix of doubles, stored through the array interface it inherits.
	/// </summary>
	public class CMatrix44d : CDoubleArray
	{
		public CMatrix44d (IntPtr NewHandle) : base (NewHandle)
		{
		}

		/// <summary>
		///     Returns the number of values of the matrix.
		/// </summary>
		public ulong Count ()
		{
			ulong retVal = 0;
			CheckError (ObveLixWrapper.Matrix44d_Count (Handle, out retVal));
			return retVal;
		}
	}

	/// <summary>
	/// Static entry points of the component, not tied to any object handle.
	/// </summary>
	public class Wrapper
	{
		/// <summary>
		/// No instance exists here, so a zero handle is passed when the error is raised.
		/// </summary>
		static void CheckError (int errorCode)
		{
			if (errorCode != 0)
				ObveLixWrapper.ThrowError (IntPtr.Zero, errorCode);
		}

		/// <summary>
		///     Gets the version of this library.
		/// </summary>
		public static void GetVersion (out uint AMajor, out uint AMinor, out uint AMicro)
		{
			CheckError (ObveLixWrapper.GetVersion (out AMajor, out AMinor, out AMicro));
		}

		/// <summary>
		/// Reads the last error recorded for AInstance, or the global one when AInstance is null.
		/// The returned flag is the native byte mapped to a bool.
		/// </summary>
		public static bool GetLastError (CBase AInstance, out string AErrorMessage)
		{
			IntPtr AInstanceHandle = IntPtr.Zero;
			if (AInstance != null) AInstanceHandle = AInstance.GetHandle ();
			byte retVal = 0;
			uint AErrorMessageStringBufferSize = 0;
			uint tmpAErrorMessageStringBufferSize1 = 0;
			// The probe uses the same two-call sizing as the string getters.
			CheckError (ObveLixWrapper.GetLastError (AInstanceHandle, AErrorMessageStringBufferSize, out tmpAErrorMessageStringBufferSize1, IntPtr.Zero, out retVal));
			AErrorMessageStringBufferSize = tmpAErrorMessageStringBufferSize1;
			var tmpAErrorMessageStringBuffer2 = new byte [AErrorMessageStringBufferSize];
			GCHandle tmpAErrorMessageStringBuffer2Handle = GCHandle.Alloc (tmpAErrorMessageStringBuffer2, GCHandleType.Pinned);
			CheckError (ObveLixWrapper.GetLastError (AInstanceHandle, AErrorMessageStringBufferSize, out tmpAErrorMessageStringBufferSize1, tmpAErrorMessageStringBuffer2Handle.AddrOfPinnedObject (), out retVal));
			tmpAErrorMessageStringBuffer2Handle.Free ();
			AErrorMessage = Encoding.UTF8.GetString (tmpAErrorMessageStringBuffer2).TrimEnd ('\0');
			return retVal != 0;
		}

		/// <summary>
		/// A null instance is passed on as a zero handle. How that is treated is left to the native
		/// side.
		/// </summary>
		public static void ReleaseInstance (CBase AInstance)
		{
			IntPtr AInstanceHandle = IntPtr.Zero;
			if (AInstance != null) AInstanceHandle = AInstance.GetHandle ();
			CheckError (ObveLixWrapper.ReleaseInstance (AInstanceHandle));
		}

		/// <summary>
		/// Each acquire is expected to be matched by a ReleaseInstance on the same object.
		/// </summary>
		public static void AcquireInstance (CBase AInstance)
		{
			IntPtr AInstanceHandle = IntPtr.Zero;
			if (AInstance != null) AInstanceHandle = AInstance.GetHandle ();
			CheckError (ObveLixWrapper.AcquireInstance (AInstanceHandle));
		}

		/// <summary>
		/// Injects the entry for a given namespace into the symbol lookup system.
		/// Only needed for manual, non supported bindings.
		/// </summary>
		/// <param name="ANameSpace">The name of the namespace.</param>
		/// <param name="ASymbolAddressMethod">The address to the method which is used to resolve unsupported symbols.</param>
		public static void InjectComponent (string ANameSpace, ulong ASymbolAddressMethod)
		{
			// Always throws. Injection has no C# implementation, so callers must not rely on this
			// method.
			throw new System.Exception ("Component injection is not supported in CSharp.");
		}

		/// <summary>
		/// Returns the method which allows to load unsupported symbols.
		/// Only needed for manual, non supported bindings.
		/// </summary>
		public static ulong GetSymbolLookupMethod ()
		{
			ulong retVal = 0;
			CheckError (ObveLixWrapper.GetSymbolLookupMethod (out retVal));
			return retVal;
		}

		/// <summary>
		/// Initializes the component with the given user directory.
		/// </summary>
		public static bool Initialize (string AUserDir)
		{
			// The directory is sent as null-terminated UTF-8.
			var tmpAUserDir = Encoding.UTF8.GetBytes (AUserDir + "\0");
			byte retVal = 0;
			CheckError (ObveLixWrapper.Initialize (tmpAUserDir, out retVal));
			// Any nonzero byte counts as success.
			return retVal != 0;
		}

		/// <summary>
		/// Checks if the component is properly initialized.
		/// </summary>
		public static bool IsInitialized ()
		{
			byte retVal = 0;
			CheckError (ObveLixWrapper.IsInitialized (out retVal));
			return retVal != 0;
		}

		/// <summary>
		/// Sets the minimum log message level
		/// </summary>
		public static void SetLogLevel (eLogLevel ALevel)
		{
			// The enum is passed by its integer value, so the enum values must match the native
			// level numbers.
			int tmpALevel0 = (int)ALevel;
			CheckError (ObveLixWrapper.SetLogLevel (tmpALevel0));
		}

		/// <summary>
		/// Returns an instance of the pscrs module.
		/// </summary>
		/// <returns>A new CPsCrsFactory instance.</returns>
		public static CPsCrsFactory GetPsCrsFactory ()
		{
			IntPtr retVal = IntPtr.Zero;
			CheckError (ObveLixWrapper.GetPsCrsFactory (out retVal));
			// The raw handle is wrapped in the managed type matching the native object.
			return ObveLixWrapper.PolymorphicFactory<CPsCrsFactory> (retVal);
		}

		/// <summary>
		/// Returns an instance of the geolocserv module.
		/// </summary>
		/// <returns>A new CPsGeolocService instance.</returns>
		public static CPsGeolocService GetPsGeolocService ()
		{
			IntPtr retVal = IntPtr.Zero;
			CheckError (ObveLixWrapper.GetPsGeolocService (out retVal));
			return ObveLixWrapper.PolymorphicFactory<CPsGeolocService> (retVal);
		}

		public static CPsHelper GetPsHelper ()
		{
			IntPtr retVal = IntPtr.Zero;
			CheckError (ObveLixWrapper.GetPsHelper (out retVal));
			return ObveLixWrapper.PolymorphicFactory<CPsHelper> (retVal);
		}

		/// <summary>
		/// Creates a CGeolocationLogger instance.
		/// </summary>
		public static CGeolocationLogger CreateGeolocationLogger ()
		{
			IntPtr retVal = IntPtr.Zero;
			CheckError (ObveLixWrapper.CreateGeolocationLogger (out retVal));
			return ObveLixWrapper.PolymorphicFactory<CGeolocationLogger> (retVal);
		}

		/// <summary>
		/// Sets the geolocation logger to be used.
		/// </summary>
		public static void SetGeolocationLogger (CGeolocationLogger ALogger)
		{
			IntPtr ALoggerHandle = IntPtr.Zero;
			// A null logger is passed as a zero handle rather than rejected here.
			if (ALogger != null) ALoggerHandle = ALogger.GetHandle ();
			CheckError (ObveLixWrapper.SetGeolocationLogger (ALoggerHandle));
		}

	}
}
