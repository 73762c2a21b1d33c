/*
 * Nothing here holds state: every member is static, and managed code reaches native objects only
 * through IntPtr handles that it passes back into these imports. Calls that create or look up an
 * object return a fresh handle through an out IntPtr, and PolymorphicFactory asks the native side
 * for that handle's class id before picking the wrapper type to build. Value data crosses the
 * boundary in the Internal* struct layouts, and the convert* pairs copy it to or from the s* types
 * field by field. A nonzero status is handed to ThrowError, which reads the message stored on the
 * handle with two GetLastError calls: one to learn the size, one to fill a pinned buffer.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace ObveLix.Internal;

/// <summary>
/// Raw entry points into ObveLix.dll plus the helpers that copy structs between the managed and
/// native layouts and map native handles to wrapper classes. Every native function returns an Int32
/// status where 0 means success; results come back through out parameters. All imports use Cdecl,
/// which must match how the native exports are built.
/// </summary>
public class ObveLixWrapper {
	// Class BaseHandle

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_base_classtypeid", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Base_ClassTypeId(IntPtr Handle, out UInt64 AClassTypeId);

	// Class BaseIterator

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_baseiterator_movenext", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 BaseIterator_MoveNext(IntPtr Handle, out Byte AValue);

	/// <summary>
	/// Mirrors MoveNext. The result arrives as a raw Byte rather than a marshaled bool, so callers
	/// compare it with zero, the way ThrowError tests its own flag byte.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_baseiterator_moveprevious", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 BaseIterator_MovePrevious(IntPtr Handle, out Byte AValue);

	/// <summary>
	/// The clone comes back only as a bare IntPtr with no type attached. PolymorphicFactory can
	/// turn it into a typed wrapper by querying Base_ClassTypeId on the new handle.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_baseiterator_clone", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 BaseIterator_Clone(IntPtr Handle, out IntPtr AInstance);

	/// <summary>
	/// The count is a UInt64. Any value above Int32.MaxValue cannot be used directly as a managed
	/// index or collection size without a range check.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_baseiterator_count", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 BaseIterator_Count(IntPtr Handle, out UInt64 AValue);

	/// <summary>
	/// A zero handle coming back here and passed on to PolymorphicFactory skips the class-id query
	/// and goes straight to T's IntPtr constructor.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_baseiterator_getcurrentobject", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 BaseIterator_GetCurrentObject(IntPtr Handle, out IntPtr AInstance);

	// Class CrsObject

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_crsobject_getname", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 CrsObject_GetName(IntPtr Handle, UInt32 sizeValue, out UInt32 neededValue, IntPtr dataValue);

	/// <summary>
	/// Returns the code as an unsigned 32-bit value. PsCrsFactory_GetDefaultDatumForCountry and
	/// CountryDatumList_GetAt return their EPSG codes as signed Int32, so values moving between
	/// these calls need a cast.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_crsobject_getepsg", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 CrsObject_GetEpsg(IntPtr Handle, out UInt32 AValue);

	/// <summary>
	/// Output text uses the same size/needed/data triple as GetLastError. Following ThrowError,
	/// call once with size 0 and a zero pointer to learn neededValue, then again with a pinned
	/// buffer of that size. CharSet.Ansi has no effect here because no parameter is a string.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_crsobject_towkt", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 CrsObject_ToWKT(IntPtr Handle, UInt32 sizeValue, out UInt32 neededValue, IntPtr dataValue);

	/// <summary>
	/// Same two-call buffer protocol as ToWKT. Only the native entry point differs, so the managed
	/// side reads both with the same code.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_crsobject_towkt2", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 CrsObject_ToWKT2(IntPtr Handle, UInt32 sizeValue, out UInt32 neededValue, IntPtr dataValue);

	/// <summary>
	/// The XML text comes back through the same caller-supplied buffer scheme. neededValue gives
	/// the byte count to allocate before the second call.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_crsobject_toxml", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 CrsObject_ToXML(IntPtr Handle, UInt32 sizeValue, out UInt32 neededValue, IntPtr dataValue);

	// Class GeoExtent

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geoextent_getlonmin", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeoExtent_GetLonMin(IntPtr Handle, out Double AValue);

	/// <summary>
	/// Each bound of the extent has its own entry point, so reading a full box takes four native
	/// calls, each with its own status check.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geoextent_getlonmax", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeoExtent_GetLonMax(IntPtr Handle, out Double AValue);

	/// <summary>
	/// Latitude bounds follow the same one-value-per-call pattern as the longitude getters above.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geoextent_getlatmin", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeoExtent_GetLatMin(IntPtr Handle, out Double AValue);

	/// <summary>
	/// Last of the four bound getters. Together with the other three, it describes the box that
	/// Extent_GetGeoExtent hands out as a separate handle.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geoextent_getlatmax", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeoExtent_GetLatMax(IntPtr Handle, out Double AValue);

	// Class Extent

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_extent_getgeoextent", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Extent_GetGeoExtent(IntPtr Handle, out IntPtr AInstance);

	// Class Ellipsoid

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_ellipsoid_getsemimajoraxis", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Ellipsoid_GetSemiMajorAxis(IntPtr Handle, out Double AValue);

	/// <summary>
	/// The semi-minor axis is read separately from the semi-major axis. The library hands out the
	/// derived ellipsoid values one call at a time.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_ellipsoid_getsemiminoraxis", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Ellipsoid_GetSemiMinorAxis(IntPtr Handle, out Double AValue);

	/// <summary>
	/// Read-only, like the other ellipsoid values. No setter for any ellipsoid parameter is
	/// declared.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_ellipsoid_getflattening", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Ellipsoid_GetFlattening(IntPtr Handle, out Double AValue);

	/// <summary>
	/// Last ellipsoid getter. Each call returns one Double through its out parameter and a status
	/// through its return value.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_ellipsoid_geteccentricity", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Ellipsoid_GetEccentricity(IntPtr Handle, out Double AValue);

	// Class HDatum

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_hdatum_getellipsoid", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 HDatum_GetEllipsoid(IntPtr Handle, out IntPtr AInstance);

	// Class CRS

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_crs_getextent", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 CRS_GetExtent(IntPtr Handle, out IntPtr AInstance);

	// Class GeodeticCRS

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geodeticcrs_getdatum", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeodeticCRS_GetDatum(IntPtr Handle, out IntPtr AInstance);

	/// <summary>
	/// The projection parameters of a geodetic CRS each have their own getter/setter pair, starting
	/// with scale reduction.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geodeticcrs_getscalereduction", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeodeticCRS_GetScaleReduction(IntPtr Handle, out Double AValue);

	/// <summary>
	/// False easting style offset. It is read as a plain Double, and its unit is governed by
	/// GetUnitCode.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geodeticcrs_getoffsetx", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeodeticCRS_GetOffsetX(IntPtr Handle, out Double AValue);

	/// <summary>
	/// Counterpart of GetOffsetX for the second axis.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geodeticcrs_getoffsety", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeodeticCRS_GetOffsetY(IntPtr Handle, out Double AValue);

	/// <summary>
	/// Origin latitude of the CRS parameters, returned as a Double.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geodeticcrs_getoriginlatitude", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeodeticCRS_GetOriginLatitude(IntPtr Handle, out Double AValue);

	/// <summary>
	/// Origin longitude, paired with GetOriginLatitude above.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geodeticcrs_getoriginlongitude", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeodeticCRS_GetOriginLongitude(IntPtr Handle, out Double AValue);

	/// <summary>
	/// The unit comes back as a raw UInt32 code, not an enum. Any mapping to meaning lives outside
	/// this class.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geodeticcrs_getunitcode", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeodeticCRS_GetUnitCode(IntPtr Handle, out UInt32 AValue);

	/// <summary>
	/// Setters in this group return two results: the Int32 status and an out Byte. A zero status
	/// with a zero Byte means the call itself ran but the native side reported false for the
	/// change.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geodeticcrs_setscalereduction", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeodeticCRS_SetScaleReduction(IntPtr Handle, Double AScaleReduction, out Byte AValue);

	/// <summary>
	/// Same status-plus-Byte result shape as SetScaleReduction.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geodeticcrs_setoffsetx", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeodeticCRS_SetOffsetX(IntPtr Handle, Double AOffsetX, out Byte AValue);

	/// <summary>
	/// Same status-plus-Byte result shape as SetOffsetX.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geodeticcrs_setoffsety", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeodeticCRS_SetOffsetY(IntPtr Handle, Double AOffsetY, out Byte AValue);

	/// <summary>
	/// Writes the origin latitude read by GetOriginLatitude. The Byte result is checked apart from
	/// the status.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geodeticcrs_setoriginlatitude", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeodeticCRS_SetOriginLatitude(IntPtr Handle, Double AOriginLatitude, out Byte AValue);

	/// <summary>
	/// Writes the origin longitude with the same two-result convention.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geodeticcrs_setoriginlongitude", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeodeticCRS_SetOriginLongitude(IntPtr Handle, Double AOriginLongitude, out Byte AValue);

	/// <summary>
	/// Accepts the same raw UInt32 code that GetUnitCode returns.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geodeticcrs_setunitcode", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeodeticCRS_SetUnitCode(IntPtr Handle, UInt32 AUnitCode, out Byte AValue);

	// Class GeodeticCRSIterator

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geodeticcrsiterator_getcurrent", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeodeticCRSIterator_GetCurrent(IntPtr Handle, out IntPtr AInstance);

	// Class Projection

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_projection_project", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Projection_Project(IntPtr Handle, out Double ALon, out Double ALat, out Double AHeight);

	/// <summary>
	/// Projection and unprojection are separate entry points on the same handle. Each reports three
	/// Doubles through out parameters.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_projection_unproject", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Projection_Unproject(IntPtr Handle, out Double AEasting, out Double ANorthing, out Double AHeight);

	// Class Transformer

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_transformer_transform", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Transformer_Transform(IntPtr Handle, out Double AX, out Double AY, out Double AZ);

	// Class PsCrsFactory

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_pscrsfactory_loadcrs", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsCrsFactory_LoadCrs(IntPtr Handle, Byte[] AIdentifier, out IntPtr AInstance);

	/// <summary>
	/// The result is an iterator handle. The GeodeticCRSIterator_GetCurrent and BaseIterator entry
	/// points walk it.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_pscrsfactory_loadallgeodeticcrs", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsCrsFactory_LoadAllGeodeticCrs(IntPtr Handle, out IntPtr AInstance);

	/// <summary>
	/// Source and target CRS identifiers travel as Byte arrays without a length. The native side
	/// has to find the end of each from the bytes alone.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_pscrsfactory_loadtransformer", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsCrsFactory_LoadTransformer(IntPtr Handle, Byte[] ASrcCrs, Byte[] ATrgCrs, out IntPtr AInstance);

	/// <summary>
	/// Same shape as LoadTransformer, but keyed by datum identifiers instead of CRS identifiers.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_pscrsfactory_loadtransformerbydatums", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsCrsFactory_LoadTransformerByDatums(IntPtr Handle, Byte[] ASrcDatumIdentifier, Byte[] ATrgDatumIdentifier, out IntPtr AInstance);

	/// <summary>
	/// Unlike its siblings, this takes another native object by its raw handle rather than by an
	/// identifier byte array.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_pscrsfactory_loadprojection", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsCrsFactory_LoadProjection(IntPtr Handle, IntPtr AProjcs, out IntPtr AInstance);

	/// <summary>
	/// Returns a handle to a list. CountryDatumList_Count and CountryDatumList_GetAt read that list
	/// entry by entry.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_pscrsfactory_getdatumsbycountry", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsCrsFactory_GetDatumsByCountry(IntPtr Handle, Byte[] ACountryCode, out IntPtr AInstance);

	/// <summary>
	/// A single call yields both a numeric code and a name buffer. The name uses the
	/// size/needed/data triple, so reading it takes two calls with the same country code.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_pscrsfactory_getdefaultdatumforcountry", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsCrsFactory_GetDefaultDatumForCountry(IntPtr Handle, Byte[] ACountryCode, out Int32 AEpsgCode, UInt32 sizeName, out UInt32 neededName, IntPtr dataName);

	// Class PsGeolocService

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_psgeolocservice_createbasicgeolocation", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsGeolocService_CreateBasicGeolocation(IntPtr Handle, Byte[] AName, Int32 AUnit, ref InternalGeographicCoordinate AGeographicReferencePoint, ref InternalGeographicCoordinate AGeographicExtentCenterPoint, Double AExtentRadius, Double ARotation, out IntPtr ABasicGeolocation);

	/// <summary>
	/// Unlike CreateBasicGeolocation, this takes a datum identifier and a length/width extent
	/// instead of a centre point and radius. The reference point still travels by ref in the native
	/// layout.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_psgeolocservice_createbasicgeolocationwithdatum", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsGeolocService_CreateBasicGeolocationWithDatum(IntPtr Handle, Byte[] AName, Int32 AUnit, Byte[] ADatumIdentifier, ref InternalGeographicCoordinate AGeographicReferencePoint, Double AExtentLength, Double AExtentWidth, Double ARotation, out IntPtr ABasicGeolocation);

	/// <summary>
	/// Reference points and the extent travel by ref in their Internal* layouts, so callers convert
	/// with the convertStructToInternal_* helpers first. AScaleOption can come from one of the
	/// PsHelper_Get*ScaleOption calls.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_psgeolocservice_createadvancedgeolocation", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsGeolocService_CreateAdvancedGeolocation(IntPtr Handle, Byte[] AName, Int32 AUnit, Byte[] ABaseCrsIdentifier, ref InternalCoordinate AReferencePoint, ref InternalCoordinate ALocalReferencePoint, ref InternalBoundingbox3d AExtent, Double ARotation, ref InternalScaleOption AScaleOption, out IntPtr AAdvancedGeolocation);

	/// <summary>
	/// The base geolocation is given twice, as a reference handle and as the geolocation handle.
	/// DerivedGeolocation_SetBaseGeolocation takes the same pair. ADerivingOperation is a matrix
	/// handle, for example from PsHelper_CreateTransformMatrix.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_psgeolocservice_createderivedgeolocation", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsGeolocService_CreateDerivedGeolocation(IntPtr Handle, Byte[] AName, IntPtr ABaseGeolocationReference, IntPtr ABaseGeolocation, IntPtr ADerivingOperation, ref InternalBoundingbox3d AExtent, out IntPtr ADerivedGeolocation);

	/// <summary>
	/// Creates an engineering geolocation from a name, unit, unique id and extent.
	/// EngineeringGeolocation_GetUniqueID and SetUniqueID later read and write the same id.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_psgeolocservice_createengineeringgeolocation", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsGeolocService_CreateEngineeringGeolocation(IntPtr Handle, Byte[] AName, Int32 AUnit, Byte[] AUniqueID, ref InternalBoundingbox3d AExtent, out IntPtr AEngineeringGeolocation);

	/// <summary>
	/// Each point set is a UInt64 size plus a raw IntPtr. The marshaler does no copying or pinning
	/// for these, so the caller must keep that memory fixed and valid for the whole call. The
	/// residual struct comes back in native layout for convertInternalToStruct_ResidualInfo.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_psgeolocservice_calctransmatrix", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsGeolocService_CalcTransMatrix(IntPtr Handle, UInt64 sizeSourcePoints, IntPtr dataSourcePoints, UInt64 sizeTargetPoints, IntPtr dataTargetPoints, Double AUnitScaleFactor, Int32 ATransformationType, out InternalResidualInfo AResidualInformation, out IntPtr ATransformationMatrix);

	/// <summary>
	/// Takes the source as a geolocation handle and the target as a CRS identifier. It returns the
	/// same residual struct and matrix handle as CalcTransMatrix.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_psgeolocservice_calctransmatrixgeotocrs", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsGeolocService_CalcTransMatrixGeoToCRS(IntPtr Handle, IntPtr ASourceGeolocation, Byte[] ATargetCrs, Int32 ATransformationType, out InternalResidualInfo AResidualInformation, out IntPtr ATransformationMatrix);

	/// <summary>
	/// Geolocation-to-geolocation variant. Both ends are native handles, and the results match the
	/// other CalcTransMatrix calls.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_psgeolocservice_calctransmatrixgeotogeo", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsGeolocService_CalcTransMatrixGeoToGeo(IntPtr Handle, IntPtr ASourceGeolocation, IntPtr ATargetGeolocation, Int32 ATransformationType, out InternalResidualInfo AResidualInformation, out IntPtr ATransformationMatrix);

	/// <summary>
	/// Builds a geolocation from JSON bytes and returns its handle. Geolocation_ToApsJson produces
	/// text in the other direction.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_psgeolocservice_loobvelixfromjson", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsGeolocService_LoobveLixFromJson(IntPtr Handle, Byte[] AGeolocationJson, out IntPtr AGeolocation);

	/// <summary>
	/// A control point ties a coordinate to a geolocation through both a reference handle and the
	/// referenced geolocation handle. ControlPoint_SetReferencedGeolocation later replaces the same
	/// pair.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_psgeolocservice_createcontrolpoint", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsGeolocService_CreateControlPoint(IntPtr Handle, Byte[] AName, ref InternalCoordinate ACoordinate, IntPtr AGeolocationReference, IntPtr AReferencedGeolocation, out IntPtr AControlPoint);

	/// <summary>
	/// The geolocation list handle, typically from LoobveLixList, lets the native side resolve
	/// geolocations that the control point JSON refers to.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_psgeolocservice_loadcontrolpointfromjson", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsGeolocService_LoadControlPointFromJson(IntPtr Handle, Byte[] AControlPointJson, IntPtr AGeolocationList, out IntPtr AControlPoint);

	/// <summary>
	/// Consumes a list built with PsHelper_CreateIdentifieredJsonList and filled through
	/// IdentifieredJsonList_Append. It yields a GeolocationList handle that
	/// LoadControlPointFromJson can take.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_psgeolocservice_loobvelixlist", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsGeolocService_LoobveLixList(IntPtr Handle, IntPtr AIdentifieredJsonList, out IntPtr AGeolocationList);

	/// <summary>
	/// Produces a new geolocation handle under AName, in the target unit given as a raw Int32. The
	/// source handle is only passed in.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_psgeolocservice_convertgeolocationlinearunit", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsGeolocService_ConvertGeolocationLinearUnit(IntPtr Handle, IntPtr ASourceGeolocation, Byte[] AName, Int32 ATargetUnit, out IntPtr AValue);

	// Class PsHelper

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_pshelper_getunityscaleoption", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsHelper_GetUnityScaleOption(IntPtr Handle, out InternalScaleOption AScaleOption);

	/// <summary>
	/// Scale options arrive as an out struct in native layout. convertInternalToStruct_ScaleOption
	/// casts the method field into the eScaleEstimationMethod enum.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_pshelper_getreferencepointscaleoption", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsHelper_GetReferencePointScaleOption(IntPtr Handle, Double AEllipsoidHeightInMeters, out InternalScaleOption AScaleOption);

	/// <summary>
	/// Same output struct as the unity and reference-point variants, seeded from a caller-chosen
	/// factor.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_pshelper_getuserdefinedscaleoption", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsHelper_GetUserDefinedScaleOption(IntPtr Handle, Double AScaleFactor, out InternalScaleOption AScaleOption);

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_pshelper_createreference", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsHelper_CreateReference(IntPtr Handle, Byte[] AIdentifierId, out IntPtr AReference);

	/// <summary>
	/// The translation vector goes by ref in native layout; rotation and scale go by value. The
	/// matrix comes back as a handle, not as numbers.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_pshelper_createtransformmatrix", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsHelper_CreateTransformMatrix(IntPtr Handle, ref InternalVector3d ATranslation, Double ARotation, Double AScale, out IntPtr ATransformMatrix);

	/// <summary>
	/// The input box is passed by ref and the result written to a separate out struct, so the
	/// original extent is left unchanged on the managed side.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_pshelper_createextent", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsHelper_CreateExtent(IntPtr Handle, ref InternalBoundingbox3d AOriginalExtent, IntPtr ATransformMatrix, out InternalBoundingbox3d ATransformedExtent);

	/// <summary>
	/// The encoding type is a raw Int32. CoordinateReferenceSystem_GetCrsEncodingType returns the
	/// same kind of value.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_pshelper_createcoordinatereferencesystem", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsHelper_CreateCoordinateReferenceSystem(IntPtr Handle, Int32 ACrsEncodingType, Byte[] ACrsDefinition, out IntPtr AValue);

	/// <summary>
	/// Creates the empty list that IdentifieredJsonList_Append fills before
	/// PsGeolocService_LoobveLixList consumes it.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_pshelper_createidentifieredjsonlist", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 PsHelper_CreateIdentifieredJsonList(IntPtr Handle, out IntPtr AIdentifieredJsonList);

	// Class GeolocationLogger

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocationlogger_setdebugcallback", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeolocationLogger_SetDebugCallback(IntPtr Handle, IntPtr ACallback);

	/// <summary>
	/// Callbacks go in as raw function pointers. If one comes from
	/// Marshal.GetFunctionPointerForDelegate, the delegate must stay referenced while native code
	/// may still call it, or the garbage collector can free it.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocationlogger_setinfocallback", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeolocationLogger_SetInfoCallback(IntPtr Handle, IntPtr ACallback);

	/// <summary>
	/// Same pointer-keeping rule as the other logger callbacks.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocationlogger_setwarningcallback", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeolocationLogger_SetWarningCallback(IntPtr Handle, IntPtr ACallback);

	/// <summary>
	/// Last of the four level-specific callbacks. Each level is registered on its own.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocationlogger_seterrorcallback", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeolocationLogger_SetErrorCallback(IntPtr Handle, IntPtr ACallback);

	// Class CoordinateReferenceSystem

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_coordinatereferencesystem_getcrsencodingtype", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 CoordinateReferenceSystem_GetCrsEncodingType(IntPtr Handle, out Int32 AValue);

	/// <summary>
	/// Definition text comes out through the two-call size/needed/data buffer protocol.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_coordinatereferencesystem_getdefinition", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 CoordinateReferenceSystem_GetDefinition(IntPtr Handle, UInt32 sizeValue, out UInt32 neededValue, IntPtr dataValue);

	/// <summary>
	/// Takes the encoding type as a bare Int32, with no enum type enforced at this boundary.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_coordinatereferencesystem_setcrsencodingtype", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 CoordinateReferenceSystem_SetCrsEncodingType(IntPtr Handle, Int32 AValue);

	/// <summary>
	/// The new definition goes in as bytes with no length argument.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_coordinatereferencesystem_setdefinition", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 CoordinateReferenceSystem_SetDefinition(IntPtr Handle, Byte[] AValue);

	// Class Geolocation

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocation_getname", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Geolocation_GetName(IntPtr Handle, UInt32 sizeValue, out UInt32 neededValue, IntPtr dataValue);

	/// <summary>
	/// Setters for text take a bare Byte array, while the matching getter uses a sized buffer, so
	/// the two directions need different marshaling code.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocation_setname", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Geolocation_SetName(IntPtr Handle, Byte[] AValue);

	/// <summary>
	/// Same two-call buffer protocol as GetName.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocation_getdescription", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Geolocation_GetDescription(IntPtr Handle, UInt32 sizeValue, out UInt32 neededValue, IntPtr dataValue);

	/// <summary>
	/// Counterpart of GetDescription, with the same Byte array input as SetName.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocation_setdescription", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Geolocation_SetDescription(IntPtr Handle, Byte[] AValue);

	/// <summary>
	/// The extent is returned by value in native layout. convertInternalToStruct_Boundingbox3d
	/// copies it into an sBoundingbox3d.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocation_getextent", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Geolocation_GetExtent(IntPtr Handle, out InternalBoundingbox3d AValue);

	/// <summary>
	/// Passed by ref, so the struct is sent by address, not by value.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocation_setextent", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Geolocation_SetExtent(IntPtr Handle, ref InternalBoundingbox3d AValue);

	/// <summary>
	/// Fit points are a UInt64 size and an IntPtr to caller-owned memory. The caller pins or
	/// allocates that memory and keeps it valid for the duration of the call.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocation_setfitpoints", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Geolocation_SetFitPoints(IntPtr Handle, UInt64 sizeFitPoints, IntPtr dataFitPoints);

	/// <summary>
	/// Same two-call pattern as the string getters, but with UInt64 counts: query neededFitPoints
	/// with a zero size, then pass a buffer big enough for that many.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocation_getfitpoints", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Geolocation_GetFitPoints(IntPtr Handle, UInt64 sizeFitPoints, out UInt64 neededFitPoints, IntPtr dataFitPoints);

	/// <summary>
	/// The encoding type picks which form of the CRS is returned, and the result is a separate CRS
	/// handle.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocation_getprimarycoordinatereferencesystem", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Geolocation_GetPrimaryCoordinateReferenceSystem(IntPtr Handle, Int32 ACrsEncodingType, out IntPtr ACoordinateReferenceSystem);

	/// <summary>
	/// Returns a handle, not a definition. PolymorphicFactory decides its wrapper from the class id
	/// the native side reports.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocation_getcrs", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Geolocation_GetCRS(IntPtr Handle, out IntPtr ACRS);

	/// <summary>
	/// Serialized JSON comes back through the same size/needed/data buffer protocol.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocation_toapsjson", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Geolocation_ToApsJson(IntPtr Handle, UInt32 sizeValue, out UInt32 neededValue, IntPtr dataValue);

	/// <summary>
	/// The unit is a raw Int32, matching the AUnit arguments of the create calls.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocation_getunit", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Geolocation_GetUnit(IntPtr Handle, out Int32 AValue);

	/// <summary>
	/// Schema type text is read with the same two-call buffer pattern.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocation_getschematype", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Geolocation_GetSchemaType(IntPtr Handle, UInt32 sizeValue, out UInt32 neededValue, IntPtr dataValue);

	/// <summary>
	/// Schema version text is read with the same two-call buffer pattern.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocation_getschemaversion", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Geolocation_GetSchemaVersion(IntPtr Handle, UInt32 sizeValue, out UInt32 neededValue, IntPtr dataValue);

	// Class DerivedGeolocation

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_derivedgeolocation_getbasegeolocationreference", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 DerivedGeolocation_GetBaseGeolocationReference(IntPtr Handle, out IntPtr AValue);

	/// <summary>
	/// Returns the geolocation itself, while GetBaseGeolocationReference above returns the
	/// reference object. Both are handles.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_derivedgeolocation_getbasegeolocation", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 DerivedGeolocation_GetBaseGeolocation(IntPtr Handle, out IntPtr AValue);

	/// <summary>
	/// Sets the reference and the geolocation together in one call, so they cannot be changed
	/// independently here.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_derivedgeolocation_setbasegeolocation", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 DerivedGeolocation_SetBaseGeolocation(IntPtr Handle, IntPtr ABaseGeolocationReference, IntPtr ABaseGeolocation);

	/// <summary>
	/// The deriving operation comes back as a matrix handle. Matrix44d_Count reports its element
	/// count.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_derivedgeolocation_getderivingoperation", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 DerivedGeolocation_GetDerivingOperation(IntPtr Handle, out IntPtr ATransformationMatrix);

	/// <summary>
	/// Replaces the matrix by handle, the same kind of handle PsHelper_CreateTransformMatrix
	/// returns.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_derivedgeolocation_setderivingoperation", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 DerivedGeolocation_SetDerivingOperation(IntPtr Handle, IntPtr ATransformationMatrix);

	// Class BasicGeolocation

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_basicgeolocation_getgeographicreferencepoint", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 BasicGeolocation_GetGeographicReferencePoint(IntPtr Handle, out InternalGeographicCoordinate AValue);

	/// <summary>
	/// Takes the point by ref in native layout. convertStructToInternal_GeographicCoordinate
	/// prepares it.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_basicgeolocation_setgeographicreferencepoint", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 BasicGeolocation_SetGeographicReferencePoint(IntPtr Handle, ref InternalGeographicCoordinate AValue);

	/// <summary>
	/// The encoding type chooses the form of the returned CRS handle, as in
	/// Geolocation_GetPrimaryCoordinateReferenceSystem.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_basicgeolocation_getgeographicreferencepointcrs", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 BasicGeolocation_GetGeographicReferencePointCRS(IntPtr Handle, Int32 ACrsEncodingType, out IntPtr AValue);

	/// <summary>
	/// Rotation is a plain Double with no unit fixed by this signature.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_basicgeolocation_getrotation", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 BasicGeolocation_GetRotation(IntPtr Handle, out Double AValue);

	/// <summary>
	/// Counterpart of GetRotation. Its only result is the status.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_basicgeolocation_setrotation", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 BasicGeolocation_SetRotation(IntPtr Handle, Double AValue);

	// Class AdvancedGeolocation

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_advancedgeolocation_getbasecoordinatereferencesystem", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 AdvancedGeolocation_GetBaseCoordinateReferenceSystem(IntPtr Handle, Int32 ACrsEncodingType, out IntPtr AValue);

	/// <summary>
	/// The vertical CRS is read by encoding type, like the base CRS above.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_advancedgeolocation_getbaseverticalcoordinatereferencesystem", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 AdvancedGeolocation_GetBaseVerticalCoordinateReferenceSystem(IntPtr Handle, Int32 ACrsEncodingType, out IntPtr AValue);

	/// <summary>
	/// Add, get and clear calls are declared for the base vertical CRS; this one adds a CRS by
	/// handle.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_advancedgeolocation_addbaseverticalcoordinatereferencesystem", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 AdvancedGeolocation_AddBaseVerticalCoordinateReferenceSystem(IntPtr Handle, IntPtr AValue);

	/// <summary>
	/// Takes only the handle and returns only a status.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_advancedgeolocation_clearbaseverticalcoordinatereferencesystem", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 AdvancedGeolocation_ClearBaseVerticalCoordinateReferenceSystem(IntPtr Handle);

	/// <summary>
	/// Read in native layout. convertInternalToStruct_Coordinate copies X, Y and Z out.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_advancedgeolocation_getreferencepoint", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 AdvancedGeolocation_GetReferencePoint(IntPtr Handle, out InternalCoordinate AValue);

	/// <summary>
	/// Written by ref after convertStructToInternal_Coordinate.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_advancedgeolocation_setreferencepoint", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 AdvancedGeolocation_SetReferencePoint(IntPtr Handle, ref InternalCoordinate AValue);

	/// <summary>
	/// The local reference point uses the same coordinate layout as the global one.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_advancedgeolocation_getlocalreferencepoint", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 AdvancedGeolocation_GetLocalReferencePoint(IntPtr Handle, out InternalCoordinate AValue);

	/// <summary>
	/// Counterpart of GetLocalReferencePoint.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_advancedgeolocation_setlocalreferencepoint", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 AdvancedGeolocation_SetLocalReferencePoint(IntPtr Handle, ref InternalCoordinate AValue);

	/// <summary>
	/// Advanced geolocations keep their own rotation, with the same Double-only signature as
	/// BasicGeolocation.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_advancedgeolocation_getrotation", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 AdvancedGeolocation_GetRotation(IntPtr Handle, out Double AValue);

	/// <summary>
	/// Counterpart of GetRotation above.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_advancedgeolocation_setrotation", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 AdvancedGeolocation_SetRotation(IntPtr Handle, Double AValue);

	/// <summary>
	/// Only a getter is declared for the combined scale. The scale option set below supplies its
	/// input.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_advancedgeolocation_getcombinedscale", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 AdvancedGeolocation_GetCombinedScale(IntPtr Handle, out Double AValue);

	/// <summary>
	/// Returns the full option struct. Its method field is an Int32 in native layout.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_advancedgeolocation_getscaleoption", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 AdvancedGeolocation_GetScaleOption(IntPtr Handle, out InternalScaleOption AScaleOptionData);

	/// <summary>
	/// Takes the struct by ref. convertStructToInternal_ScaleOption casts the enum back to Int32.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_advancedgeolocation_setscaleoption", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 AdvancedGeolocation_SetScaleOption(IntPtr Handle, ref InternalScaleOption AScaleOption);

	// Class EngineeringGeolocation

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_engineeringgeolocation_getuniqueid", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 EngineeringGeolocation_GetUniqueID(IntPtr Handle, UInt32 sizeValue, out UInt32 neededValue, IntPtr dataValue);

	/// <summary>
	/// The id goes in as bytes, while GetUniqueID reads it back through a sized buffer.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_engineeringgeolocation_setuniqueid", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 EngineeringGeolocation_SetUniqueID(IntPtr Handle, Byte[] AValue);

	// Class ControlPoint

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_controlpoint_getname", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 ControlPoint_GetName(IntPtr Handle, UInt32 sizeValue, out UInt32 neededValue, IntPtr dataValue);

	/// <summary>
	/// Same getter/setter split as Geolocation's name.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_controlpoint_setname", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 ControlPoint_SetName(IntPtr Handle, Byte[] AValue);

	/// <summary>
	/// Coordinate read in native layout, like the advanced reference points.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_controlpoint_getcoordinate", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 ControlPoint_GetCoordinate(IntPtr Handle, out InternalCoordinate AValue);

	/// <summary>
	/// Coordinate written by ref.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_controlpoint_setcoordinate", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 ControlPoint_SetCoordinate(IntPtr Handle, ref InternalCoordinate AValue);

	/// <summary>
	/// Returns the reference handle half of the pair stored on the point.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_controlpoint_getgeolocationreference", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 ControlPoint_GetGeolocationReference(IntPtr Handle, out IntPtr AValue);

	/// <summary>
	/// Returns the geolocation handle half of the pair.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_controlpoint_getreferencedgeolocation", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 ControlPoint_GetReferencedGeolocation(IntPtr Handle, out IntPtr AValue);

	/// <summary>
	/// Both halves are replaced together, matching the pair given to CreateControlPoint.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_controlpoint_setreferencedgeolocation", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 ControlPoint_SetReferencedGeolocation(IntPtr Handle, IntPtr AGeolocationReference, IntPtr AReferencedGeolocation);

	/// <summary>
	/// Control point JSON is read with the same buffer protocol as Geolocation_ToApsJson.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_controlpoint_toapsjson", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 ControlPoint_ToApsJson(IntPtr Handle, UInt32 sizeValue, out UInt32 neededValue, IntPtr dataValue);

	// Class IdentifieredJsonList

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_identifieredjsonlist_append", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 IdentifieredJsonList_Append(IntPtr Handle, Byte[] AId, Byte[] AJson, out Byte AValue);

	/// <summary>
	/// Empties the list. Only the status comes back.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_identifieredjsonlist_clear", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 IdentifieredJsonList_Clear(IntPtr Handle);

	/// <summary>
	/// A UInt64 count, which bounds AIndex for GetAt.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_identifieredjsonlist_count", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 IdentifieredJsonList_Count(IntPtr Handle, out UInt64 AValue);

	/// <summary>
	/// Each entry returns two strings, each with its own size/needed/data triple. A first call with
	/// both sizes at zero can report both needed lengths before the buffers are allocated.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_identifieredjsonlist_getat", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 IdentifieredJsonList_GetAt(IntPtr Handle, UInt64 AIndex, UInt32 sizeId, out UInt32 neededId, IntPtr dataId, UInt32 sizeJson, out UInt32 neededJson, IntPtr dataJson);

	// Class GeolocationList

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocationlist_append", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeolocationList_Append(IntPtr Handle, Byte[] AIdentifierId, IntPtr AGeolocation, out Byte AValue);

	/// <summary>
	/// Removal is keyed by identifier bytes, not by index. The Byte reports the native result.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocationlist_remove", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeolocationList_Remove(IntPtr Handle, Byte[] AIdentifierId, out Byte AValue);

	/// <summary>
	/// Count used to bound the index passed to GetAt.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocationlist_count", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeolocationList_Count(IntPtr Handle, out UInt64 AValue);

	/// <summary>
	/// Looks an entry up by identifier and returns the geolocation handle directly.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocationlist_get", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeolocationList_Get(IntPtr Handle, Byte[] AIdentifierId, out IntPtr AGeolocation);

	/// <summary>
	/// Mixes one sized text buffer for the id with a direct out handle. A size query call also
	/// returns a handle value that may need the same care as one from the second call.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocationlist_getat", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeolocationList_GetAt(IntPtr Handle, UInt64 AIndex, UInt32 sizeIdentifierId, out UInt32 neededIdentifierId, IntPtr dataIdentifierId, out IntPtr AGeolocationInstance);

	/// <summary>
	/// The membership result is a Byte, to be compared with zero.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocationlist_contains", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeolocationList_Contains(IntPtr Handle, Byte[] AIdentifierId, out Byte AValue);

	/// <summary>
	/// Clears the list. Only the status comes back.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_geolocationlist_clear", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GeolocationList_Clear(IntPtr Handle);

	// Class Reference

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_reference_getidentifierid", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Reference_GetIdentifierId(IntPtr Handle, UInt32 sizeValue, out UInt32 neededValue, IntPtr dataValue);

	/// <summary>
	/// Each reference field has a getter that uses the buffer protocol and a setter that takes
	/// bytes.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_reference_setidentifierid", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Reference_SetIdentifierId(IntPtr Handle, Byte[] AValue);

	/// <summary>
	/// Scope text follows the same two-call protocol.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_reference_getidentifierscope", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Reference_GetIdentifierScope(IntPtr Handle, UInt32 sizeValue, out UInt32 neededValue, IntPtr dataValue);

	/// <summary>
	/// Counterpart of GetIdentifierScope.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_reference_setidentifierscope", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Reference_SetIdentifierScope(IntPtr Handle, Byte[] AValue);

	/// <summary>
	/// Object type id text follows the same two-call protocol.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_reference_getobjecttypeid", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Reference_GetObjectTypeId(IntPtr Handle, UInt32 sizeValue, out UInt32 neededValue, IntPtr dataValue);

	/// <summary>
	/// Counterpart of GetObjectTypeId.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_reference_setobjecttypeid", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Reference_SetObjectTypeId(IntPtr Handle, Byte[] AValue);

	/// <summary>
	/// Revision id text follows the same two-call protocol.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_reference_getrevisionid", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Reference_GetRevisionId(IntPtr Handle, UInt32 sizeValue, out UInt32 neededValue, IntPtr dataValue);

	/// <summary>
	/// Counterpart of GetRevisionId.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_reference_setrevisionid", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Reference_SetRevisionId(IntPtr Handle, Byte[] AValue);

	/// <summary>
	/// Returns two strings at once, the name and the type id, each with its own size and needed
	/// count.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_reference_gettargetcomponent", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Reference_GetTargetComponent(IntPtr Handle, UInt32 sizeName, out UInt32 neededName, IntPtr dataName, UInt32 sizeTypeId, out UInt32 neededTypeId, IntPtr dataTypeId);

	/// <summary>
	/// Sets both target component strings in one call.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_reference_settargetcomponent", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Reference_SetTargetComponent(IntPtr Handle, Byte[] AName, Byte[] ATypeId);

	// Class DoubleArray

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_doublearray_setdoublearray", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 DoubleArray_SetDoubleArray(IntPtr Handle, UInt64 ACount, UInt64 sizeValue, IntPtr dataValue);

	/// <summary>
	/// Reports an element count and a needed buffer size separately. A first call with sizeValue 0
	/// learns neededValue before the buffer is allocated.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_doublearray_getdoublearray", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 DoubleArray_GetDoubleArray(IntPtr Handle, out UInt64 ACount, UInt64 sizeValue, out UInt64 neededValue, IntPtr dataValue);

	/// <summary>
	/// Count of stored values as UInt64.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_doublearray_count", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 DoubleArray_Count(IntPtr Handle, out UInt64 AValue);

	/// <summary>
	/// Clears the array. Only the status comes back.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_doublearray_clear", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 DoubleArray_Clear(IntPtr Handle);

	// Class CountryDatumList

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_countrydatumlist_count", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 CountryDatumList_Count(IntPtr Handle, out UInt64 AValue);

	/// <summary>
	/// Each entry carries a signed EPSG code and a name. The name needs the two-call buffer
	/// protocol with the same index.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_countrydatumlist_getat", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 CountryDatumList_GetAt(IntPtr Handle, UInt64 AIndex, out Int32 AEpsgCode, UInt32 sizeName, out UInt32 neededName, IntPtr dataName);

	// Class Matrix44d

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_matrix44d_count", CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Matrix44d_Count(IntPtr Handle, out UInt64 AValue);

	// Global functions

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_getversion", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GetVersion(out UInt32 AMajor, out UInt32 AMinor, out UInt32 AMicro);

	/// <summary>
	/// Unlike the other global functions, this takes an instance handle, because the message is
	/// stored per instance. AHasError separates having no message from an empty one.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_getlasterror", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GetLastError(IntPtr AInstance, UInt32 sizeErrorMessage, out UInt32 neededErrorMessage, IntPtr dataErrorMessage, out Byte AHasError);

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_releaseinstance", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 ReleaseInstance(IntPtr AInstance);

	[DllImport("ObveLix.dll", EntryPoint = "obvelix_acquireinstance", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 AcquireInstance(IntPtr AInstance);

	/// <summary>
	/// Takes a namespace as bytes and a function address carried in a UInt64, the same type
	/// GetSymbolLookupMethod returns.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_injectcomponent", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 InjectComponent(Byte[] ANameSpace, UInt64 ASymbolAddressMethod);

	/// <summary>
	/// Gives the lookup function's address as a plain UInt64 rather than an IntPtr.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_getsymbollookupmethod", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GetSymbolLookupMethod(out UInt64 ASymbolAddressMethod);

	/// <summary>
	/// The user directory goes in as bytes. The Byte result reports the outcome apart from the
	/// status code.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_initialize", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 Initialize(Byte[] AUserDir, out Byte AValue);

	/// <summary>
	/// Lets callers check initialization state without calling Initialize again.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_isinitialized", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 IsInitialized(out Byte AValue);

	/// <summary>
	/// The level is a raw Int32 with no enum enforced at the boundary.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_setloglevel", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 SetLogLevel(Int32 ALevel);

	/// <summary>
	/// Global accessors like this return a bare handle. PolymorphicFactory can wrap it after
	/// querying its class id.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_getpscrsfactory", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GetPsCrsFactory(out IntPtr AInstance);

	/// <summary>
	/// Same handle-returning shape as GetPsCrsFactory.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_getpsgeolocservice", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GetPsGeolocService(out IntPtr AInstance);

	/// <summary>
	/// Same handle-returning shape as GetPsCrsFactory.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_getpshelper", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 GetPsHelper(out IntPtr AInstance);

	/// <summary>
	/// Creates a logger handle. The four GeolocationLogger_Set*Callback entry points configure it.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_creategeolocationlogger", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 CreateGeolocationLogger(out IntPtr AInstance);

	/// <summary>
	/// Installs a logger by handle, such as one made by CreateGeolocationLogger.
	/// </summary>
	[DllImport("ObveLix.dll", EntryPoint = "obvelix_setgeolocationlogger", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
	public static extern Int32 SetGeolocationLogger(IntPtr ALogger);

	// End of function declarations

	// Convert struct sCoordinate

	public static sCoordinate convertInternalToStruct_Coordinate(InternalCoordinate intCoordinate) {
		// The local is returned only after every field is assigned. If a field is added to
		// sCoordinate, this method stops compiling until the new field is copied too.
		sCoordinate extCoordinate;
		extCoordinate.X = intCoordinate.X;
		extCoordinate.Y = intCoordinate.Y;
		extCoordinate.Z = intCoordinate.Z;
		return extCoordinate;
	}

	/// <summary>
	/// The reverse copy, used before any call that takes an InternalCoordinate by ref. Values pass
	/// through unchanged, so X = 1.5 stays 1.5 on both sides.
	/// </summary>
	public static InternalCoordinate convertStructToInternal_Coordinate(sCoordinate Coordinate) {
		InternalCoordinate result;
		result.X = Coordinate.X;
		result.Y = Coordinate.Y;
		result.Z = Coordinate.Z;
		return result;
	}

	// Convert struct sBoundingbox3d

	public static sBoundingbox3d convertInternalToStruct_Boundingbox3d(InternalBoundingbox3d intBoundingbox3d) {
		// All six bounds are copied as given. A box with MinX greater than MaxX is passed through
		// unchanged, since no ordering is checked here.
		sBoundingbox3d extBoundingbox3d;
		extBoundingbox3d.MinX = intBoundingbox3d.MinX;
		extBoundingbox3d.MinY = intBoundingbox3d.MinY;
		extBoundingbox3d.MinZ = intBoundingbox3d.MinZ;
		extBoundingbox3d.MaxX = intBoundingbox3d.MaxX;
		extBoundingbox3d.MaxY = intBoundingbox3d.MaxY;
		extBoundingbox3d.MaxZ = intBoundingbox3d.MaxZ;
		return extBoundingbox3d;
	}

	/// <summary>
	/// Builds the layout that Geolocation_SetExtent, PsHelper_CreateExtent and the create calls
	/// take by ref.
	/// </summary>
	public static InternalBoundingbox3d convertStructToInternal_Boundingbox3d(sBoundingbox3d Boundingbox3d) {
		InternalBoundingbox3d result;
		result.MinX = Boundingbox3d.MinX;
		result.MinY = Boundingbox3d.MinY;
		result.MinZ = Boundingbox3d.MinZ;
		result.MaxX = Boundingbox3d.MaxX;
		result.MaxY = Boundingbox3d.MaxY;
		result.MaxZ = Boundingbox3d.MaxZ;
		return result;
	}

	// Convert struct sGeographicCoordinate

	public static sGeographicCoordinate convertInternalToStruct_GeographicCoordinate(InternalGeographicCoordinate intGeographicCoordinate) {
		// Copies all three fields as given, with no range check. A longitude of 200 stays 200.
		sGeographicCoordinate extGeographicCoordinate;
		extGeographicCoordinate.Longitude = intGeographicCoordinate.Longitude;
		extGeographicCoordinate.Latitude = intGeographicCoordinate.Latitude;
		extGeographicCoordinate.EllipsoidHeight = intGeographicCoordinate.EllipsoidHeight;
		return extGeographicCoordinate;
	}

	/// <summary>
	/// Prepares the by-ref argument for the basic geolocation calls.
	/// </summary>
	public static InternalGeographicCoordinate convertStructToInternal_GeographicCoordinate(sGeographicCoordinate GeographicCoordinate) {
		InternalGeographicCoordinate result;
		result.Longitude = GeographicCoordinate.Longitude;
		result.Latitude = GeographicCoordinate.Latitude;
		result.EllipsoidHeight = GeographicCoordinate.EllipsoidHeight;
		return result;
	}

	// Convert struct sVector3d

	public static sVector3d convertInternalToStruct_Vector3d(InternalVector3d intVector3d) {
		// Plain three-field copy into the managed vector.
		sVector3d extVector3d;
		extVector3d.X = intVector3d.X;
		extVector3d.Y = intVector3d.Y;
		extVector3d.Z = intVector3d.Z;
		return extVector3d;
	}

	/// <summary>
	/// Prepares the translation that PsHelper_CreateTransformMatrix takes by ref.
	/// </summary>
	public static InternalVector3d convertStructToInternal_Vector3d(sVector3d Vector3d) {
		InternalVector3d result;
		result.X = Vector3d.X;
		result.Y = Vector3d.Y;
		result.Z = Vector3d.Z;
		return result;
	}

	// Convert struct sScaleOption

	public static sScaleOption convertInternalToStruct_ScaleOption(InternalScaleOption intScaleOption) {
		// The method field changes type: the Int32 from native code is cast to
		// eScaleEstimationMethod. A C# enum cast never fails, so a value with no named member
		// still arrives as an unnamed enum value.
		sScaleOption extScaleOption;
		extScaleOption.ScaleFactorEstimationMethod = (eScaleEstimationMethod)intScaleOption.ScaleFactorEstimationMethod;
		extScaleOption.CombinedScaleFactor = intScaleOption.CombinedScaleFactor;
		extScaleOption.EllipsoidHeight = intScaleOption.EllipsoidHeight;
		return extScaleOption;
	}

	/// <summary>
	/// The reverse cast writes the enum's underlying value back as an Int32. Together with the cast
	/// above, any value survives a round trip unchanged.
	/// </summary>
	public static InternalScaleOption convertStructToInternal_ScaleOption(sScaleOption ScaleOption) {
		InternalScaleOption result;
		result.ScaleFactorEstimationMethod = (Int32)ScaleOption.ScaleFactorEstimationMethod;
		result.CombinedScaleFactor = ScaleOption.CombinedScaleFactor;
		result.EllipsoidHeight = ScaleOption.EllipsoidHeight;
		return result;
	}

	// Convert struct sResidualInfo

	public static sResidualInfo convertInternalToStruct_ResidualInfo(InternalResidualInfo intResidualInfo) {
		// Copies the three error figures from the out struct filled by the CalcTransMatrix calls.
		sResidualInfo extResidualInfo;
		extResidualInfo.MeanAbsoluteError = intResidualInfo.MeanAbsoluteError;
		extResidualInfo.MaxResidualX = intResidualInfo.MaxResidualX;
		extResidualInfo.MaxResidualY = intResidualInfo.MaxResidualY;
		return extResidualInfo;
	}

	/// <summary>
	/// Reverse copy with no transformation of the figures.
	/// </summary>
	public static InternalResidualInfo convertStructToInternal_ResidualInfo(sResidualInfo ResidualInfo) {
		InternalResidualInfo result;
		result.MeanAbsoluteError = ResidualInfo.MeanAbsoluteError;
		result.MaxResidualX = ResidualInfo.MaxResidualX;
		result.MaxResidualY = ResidualInfo.MaxResidualY;
		return result;
	}

	/// <summary>
	/// Turns a nonzero native return code into an EObveLixException. When a handle is given, the
	/// last error message stored on that instance is appended to the text. This method never
	/// returns normally; it always throws.
	/// </summary>
	public static void ThrowError(IntPtr Handle, Int32 errorCode) {
		// This fallback text is what callers see when there is no handle or when either
		// GetLastError call yields nothing.
		String errorString = "ObveLix Error";
		// With a zero handle there is no instance to read a message from, so the generic text is
		// used. PolymorphicFactory relies on this when Base_ClassTypeId fails.
		if (Handle != IntPtr.Zero) {
			// Starting with size 0 and then passing IntPtr.Zero as the buffer turns the first call
			// into a pure size query.
			UInt32 iSize = 0, iSizeNeeded = 0; Byte iHasError = 0;
			// The message is read only if this query succeeds and reports that an error is stored.
			// Otherwise the exception carries the generic text.
			if (GetLastError(Handle, iSize, out iSizeNeeded, IntPtr.Zero, out iHasError) == 0 && iHasError != 0) {
				// The buffer is sized from the needed count. For example, a needed size of 6 gives
				// a 6-byte array.
				iSize = iSizeNeeded; Byte[] errorBuffer = new Byte[iSize];
				// The array is pinned so the garbage collector cannot move it while native code
				// writes through its address.
				GCHandle errorBufferHandle = GCHandle.Alloc(errorBuffer, GCHandleType.Pinned);
				// The second call repeats the checks. A message is appended only if this call also
				// succeeds and still reports an error.
				if (GetLastError(Handle, iSize, out iSizeNeeded, errorBufferHandle.AddrOfPinnedObject(), out iHasError) == 0 && iHasError != 0) {
					// Bytes are decoded as UTF-8, and any trailing zero bytes are trimmed. A
					// 6-byte buffer holding "hello" and a zero decodes to "hello", giving "ObveLix
					// Error: hello".
					errorString += ": " + Encoding.UTF8.GetString(errorBuffer).TrimEnd('\0');
				}
				// The pin is released as soon as the buffer has been read. It is reached whether
				// or not the second call succeeded.
				errorBufferHandle.Free();
			}
		}
		// The original error code is preserved on the exception alongside the text.
		throw new EObveLixException(errorCode, errorString);
	}

	/// <summary>
	/// Builds the managed wrapper for a native handle. A nonzero handle is first asked for its
	/// class id, and the case matching that id decides the concrete wrapper type. T decides the
	/// return type, and through the as cast whether that object is returned. For example, if the
	/// reported id is the one in the GeodeticCRS case, a CGeodeticCRS is built whatever T is named.
	/// The as T cast then returns it when it is a T and null when it is not. A zero handle or an id
	/// with no case falls back to constructing T directly.
	/// </summary>
	public static T PolymorphicFactory<T>(IntPtr Handle) where T : class {
		// A zero handle cannot be queried for its class id, so T is built straight from it.
		// Activator needs a public T constructor that takes an IntPtr.
		if (Handle == IntPtr.Zero)
			return Activator.CreateInstance(typeof(T), Handle) as T;

		T obj;
		// Starts at zero. It is overwritten by the native query before the switch reads it.
		UInt64 polyId = 0;
		// Asks the native object which class it belongs to. The switch below depends on this
		// single value.
		int err = Base_ClassTypeId(Handle, out polyId);
		// ThrowError gets IntPtr.Zero here rather than the handle, so a failure in this query
		// reports only the generic text and the code.
		if (err != 0) ThrowError(IntPtr.Zero, err);

		// Each case value must equal the id the native library reports for that class. A mismatch
		// does not throw; it drops through to the default branch.
		switch (polyId) {
			case 14357799744288573030: // BaseHandle
				obj = new CBase(Handle) as T;
				break;
			case 17477944228752047497: // BaseIterator
				obj = new CBaseIterator(Handle) as T;
				break;
			case 2538821933632777208: // CrsObject
				obj = new CCrsObject(Handle) as T;
				break;
			case 15655684370394726045: // GeoExtent
				obj = new CGeoExtent(Handle) as T;
				break;
			case 14646528926959578793: // Extent
				obj = new CExtent(Handle) as T;
				break;
			case 18289848280220475266: // Ellipsoid
				obj = new CEllipsoid(Handle) as T;
				break;
			case 1562540477715541395: // Datum
				obj = new CDatum(Handle) as T;
				break;
			case 14634266314650271986: // HDatum
				obj = new CHDatum(Handle) as T;
				break;
			case 14228413861581876948: // VDatum
				obj = new CVDatum(Handle) as T;
				break;
			case 12350183689985398481: // CRS
				obj = new CCRS(Handle) as T;
				break;
			case 1614605406143782453: // GeodeticCRS
				obj = new CGeodeticCRS(Handle) as T;
				break;
			case 5613969105615361569: // ProjectedCRS
				obj = new CProjectedCRS(Handle) as T;
				break;
			case 12581452828433872112: // GeodeticCRSIterator
				obj = new CGeodeticCRSIterator(Handle) as T;
				break;
			case 4155488859141630466: // Projection
				obj = new CProjection(Handle) as T;
				break;
			case 17363671113681852742: // Transformer
				obj = new CTransformer(Handle) as T;
				break;
			case 3870983106361862368: // PsCrsFactory
				obj = new CPsCrsFactory(Handle) as T;
				break;
			case 16939942929319179195: // PsGeolocService
				obj = new CPsGeolocService(Handle) as T;
				break;
			case 1706805916788956953: // PsHelper
				obj = new CPsHelper(Handle) as T;
				break;
			case 1487560550723603527: // GeolocationLogger
				obj = new CGeolocationLogger(Handle) as T;
				break;
			case 7298802474335341746: // CoordinateReferenceSystem
				obj = new CCoordinateReferenceSystem(Handle) as T;
				break;
			case 6166193128211975882: // Geolocation
				obj = new CGeolocation(Handle) as T;
				break;
			case 11322774768118830540: // DerivedGeolocation
				obj = new CDerivedGeolocation(Handle) as T;
				break;
			case 9570427302772816427: // BasicGeolocation
				obj = new CBasicGeolocation(Handle) as T;
				break;
			case 17737731570570780718: // AdvancedGeolocation
				obj = new CAdvancedGeolocation(Handle) as T;
				break;
			case 12571617893138095273: // EngineeringGeolocation
				obj = new CEngineeringGeolocation(Handle) as T;
				break;
			case 17743045172998579459: // ControlPoint
				obj = new CControlPoint(Handle) as T;
				break;
			case 13131183774248905639: // IdentifieredJsonList
				obj = new CIdentifieredJsonList(Handle) as T;
				break;
			case 4884104497764724594: // GeolocationList
				obj = new CGeolocationList(Handle) as T;
				break;
			case 14574256515334430210: // Reference
				obj = new CReference(Handle) as T;
				break;
			case 2420326735894558009: // DoubleArray
				obj = new CDoubleArray(Handle) as T;
				break;
			case 17937409485784591973: // CountryDatumList
				obj = new CCountryDatumList(Handle) as T;
				break;
			case 9315502552597859644: // Matrix44d
				obj = new CMatrix44d(Handle) as T;
				break;
			// Any id not listed above lands here. T is constructed directly from the handle, so an
			// unlisted class still gets a wrapper when T has a public IntPtr constructor.
			default: // BaseHandle
				obj = Activator.CreateInstance(typeof(T), Handle) as T;
				break;
		}

		// Can return null when the matched wrapper is not assignable to T, because every branch
		// uses as T, not a direct cast.
		return obj;
	}
}
