// Stand-in for the CAD host's native core compiled into part 013: the native structs and enums its glue points at. Opaque: nothing here reads their fields.
internal struct oa { }
internal struct oe { }
internal struct of { }
internal struct og { }
internal struct oh { }
internal struct oi { }
internal struct oj { }
internal struct __clr_placement_new_t { }

/// <summary>The keys the sign-in library answers yes/no questions for.</summary>
internal enum idsdk_api_status
{
}

internal enum idsdk_logout_flags
{
}

namespace std
{
    internal struct cv { private long storage; }
}

namespace UIFrameworkServices
{
    internal struct WebServiceWrapperIdSDKImp { }
}
