/* Stand-in for the coordinate-system library (ObveLix) that part 147 calls through P/Invoke. The library's
   geodesy (coordinate reference systems, projections, datums, geolocations) can't be had here: every request
   answers NOTIMPLEMENTED (1), which the bindings turn into an EObveLixException. No instance is ever handed out,
   so there is never an error message to fetch or an instance to release. */
#include <stdint.h>

#define OBVELIX_NOTIMPLEMENTED 1

int32_t obvelix_getlasterror(void *instance, uint32_t size, uint32_t *needed, char *buffer, uint8_t *hasError)
{
    (void)instance; (void)size; (void)buffer;
    if (needed) *needed = 0;
    if (hasError) *hasError = 0;
    return 0;
}

int32_t obvelix_releaseinstance(void *instance) { (void)instance; return 0; }

int32_t obvelix_acquireinstance(void *instance) { (void)instance; return 0; }

/* Every other export: the request is not served. The arguments are left untouched. */

int32_t obvelix_base_classtypeid() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_baseiterator_movenext() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_baseiterator_moveprevious() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_baseiterator_clone() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_baseiterator_count() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_baseiterator_getcurrentobject() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_crsobject_getname() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_crsobject_getepsg() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_crsobject_towkt() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_crsobject_towkt2() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_crsobject_toxml() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geoextent_getlonmin() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geoextent_getlonmax() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geoextent_getlatmin() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geoextent_getlatmax() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_extent_getgeoextent() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_ellipsoid_getsemimajoraxis() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_ellipsoid_getsemiminoraxis() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_ellipsoid_getflattening() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_ellipsoid_geteccentricity() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_hdatum_getellipsoid() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_crs_getextent() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geodeticcrs_getdatum() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geodeticcrs_getscalereduction() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geodeticcrs_getoffsetx() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geodeticcrs_getoffsety() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geodeticcrs_getoriginlatitude() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geodeticcrs_getoriginlongitude() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geodeticcrs_getunitcode() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geodeticcrs_setscalereduction() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geodeticcrs_setoffsetx() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geodeticcrs_setoffsety() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geodeticcrs_setoriginlatitude() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geodeticcrs_setoriginlongitude() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geodeticcrs_setunitcode() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geodeticcrsiterator_getcurrent() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_projection_project() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_projection_unproject() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_transformer_transform() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_pscrsfactory_loadcrs() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_pscrsfactory_loadallgeodeticcrs() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_pscrsfactory_loadtransformer() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_pscrsfactory_loadtransformerbydatums() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_pscrsfactory_loadprojection() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_pscrsfactory_getdatumsbycountry() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_pscrsfactory_getdefaultdatumforcountry() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_psgeolocservice_createbasicgeolocation() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_psgeolocservice_createbasicgeolocationwithdatum() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_psgeolocservice_createadvancedgeolocation() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_psgeolocservice_createderivedgeolocation() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_psgeolocservice_createengineeringgeolocation() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_psgeolocservice_calctransmatrix() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_psgeolocservice_calctransmatrixgeotocrs() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_psgeolocservice_calctransmatrixgeotogeo() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_psgeolocservice_loobvelixfromjson() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_psgeolocservice_createcontrolpoint() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_psgeolocservice_loadcontrolpointfromjson() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_psgeolocservice_loobvelixlist() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_psgeolocservice_convertgeolocationlinearunit() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_pshelper_getunityscaleoption() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_pshelper_getreferencepointscaleoption() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_pshelper_getuserdefinedscaleoption() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_pshelper_createreference() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_pshelper_createtransformmatrix() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_pshelper_createextent() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_pshelper_createcoordinatereferencesystem() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_pshelper_createidentifieredjsonlist() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocationlogger_setdebugcallback() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocationlogger_setinfocallback() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocationlogger_setwarningcallback() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocationlogger_seterrorcallback() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_coordinatereferencesystem_getcrsencodingtype() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_coordinatereferencesystem_getdefinition() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_coordinatereferencesystem_setcrsencodingtype() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_coordinatereferencesystem_setdefinition() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocation_getname() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocation_setname() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocation_getdescription() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocation_setdescription() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocation_getextent() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocation_setextent() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocation_setfitpoints() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocation_getfitpoints() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocation_getprimarycoordinatereferencesystem() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocation_getcrs() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocation_toapsjson() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocation_getunit() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocation_getschematype() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocation_getschemaversion() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_derivedgeolocation_getbasegeolocationreference() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_derivedgeolocation_getbasegeolocation() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_derivedgeolocation_setbasegeolocation() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_derivedgeolocation_getderivingoperation() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_derivedgeolocation_setderivingoperation() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_basicgeolocation_getgeographicreferencepoint() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_basicgeolocation_setgeographicreferencepoint() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_basicgeolocation_getgeographicreferencepointcrs() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_basicgeolocation_getrotation() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_basicgeolocation_setrotation() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_advancedgeolocation_getbasecoordinatereferencesystem() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_advancedgeolocation_getbaseverticalcoordinatereferencesystem() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_advancedgeolocation_addbaseverticalcoordinatereferencesystem() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_advancedgeolocation_clearbaseverticalcoordinatereferencesystem() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_advancedgeolocation_getreferencepoint() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_advancedgeolocation_setreferencepoint() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_advancedgeolocation_getlocalreferencepoint() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_advancedgeolocation_setlocalreferencepoint() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_advancedgeolocation_getrotation() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_advancedgeolocation_setrotation() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_advancedgeolocation_getcombinedscale() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_advancedgeolocation_getscaleoption() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_advancedgeolocation_setscaleoption() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_engineeringgeolocation_getuniqueid() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_engineeringgeolocation_setuniqueid() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_controlpoint_getname() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_controlpoint_setname() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_controlpoint_getcoordinate() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_controlpoint_setcoordinate() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_controlpoint_getgeolocationreference() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_controlpoint_getreferencedgeolocation() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_controlpoint_setreferencedgeolocation() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_controlpoint_toapsjson() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_identifieredjsonlist_append() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_identifieredjsonlist_clear() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_identifieredjsonlist_count() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_identifieredjsonlist_getat() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocationlist_append() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocationlist_remove() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocationlist_count() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocationlist_get() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocationlist_getat() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocationlist_contains() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_geolocationlist_clear() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_reference_getidentifierid() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_reference_setidentifierid() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_reference_getidentifierscope() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_reference_setidentifierscope() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_reference_getobjecttypeid() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_reference_setobjecttypeid() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_reference_getrevisionid() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_reference_setrevisionid() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_reference_gettargetcomponent() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_reference_settargetcomponent() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_doublearray_setdoublearray() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_doublearray_getdoublearray() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_doublearray_count() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_doublearray_clear() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_countrydatumlist_count() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_countrydatumlist_getat() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_matrix44d_count() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_getversion() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_injectcomponent() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_getsymbollookupmethod() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_initialize() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_isinitialized() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_setloglevel() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_getpscrsfactory() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_getpsgeolocservice() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_getpshelper() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_creategeolocationlogger() { return OBVELIX_NOTIMPLEMENTED; }
int32_t obvelix_setgeolocationlogger() { return OBVELIX_NOTIMPLEMENTED; }
