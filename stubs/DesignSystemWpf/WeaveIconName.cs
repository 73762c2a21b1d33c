// Stands in for the design-system library's icon names.
namespace Autodesk.Weave.Wpf.Enums
{
    public enum WeaveIconName
    {
        None,
        Alert,
        Info,
        Error,
        Check,
        CommonErrorFilled,
        IconError,
        IconInfo,
        IconWarning,
        StatusError,
        StatusInformation,
        StatusOk,
        Update
    }
}
