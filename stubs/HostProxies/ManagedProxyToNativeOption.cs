// Stand-in for the CAD host's managed proxy layer: ManagedProxyToNativeOption, what a converter does with a null proxy.
namespace Autodesk.Revit.Proxy;

/// <summary>
/// <see cref="ThrowOnNull"/> makes a converter throw <c>ArgumentNullExceptionProxy</c> for a null
/// proxy; <see cref="Set_Null_On_Error"/> makes it hand a null pointer to the host instead. The
/// parts name that second option in several ways; all of them are the one value.
/// </summary>
public enum ManagedProxyToNativeOption
{
    ThrowOnNull = 0,
    Set_Null_On_Error = 1,
    AllowNull = Set_Null_On_Error,
    NullAllowed = Set_Null_On_Error,
    NullIsValidValue = Set_Null_On_Error,
    ReplaceWithNullPtr = Set_Null_On_Error,
    NULL_UNMANAGED_OBJECT_POINTER = Set_Null_On_Error,
    Ignore = Set_Null_On_Error,
}
