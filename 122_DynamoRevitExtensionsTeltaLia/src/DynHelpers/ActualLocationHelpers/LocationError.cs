/*
 * Reason codes for an element's analytical location; the linear helper sets NoError once its curve
 * is returned or extended.
 */
namespace DynamoRevitExtensionsTeltaLia.DynHelpers.ActualLocationHelpers
{
    /// <summary>Why an element has no analytical location.</summary>
    public enum LocationError
    {
        None,
        Ok,
        NoError,
        ColumnGeometryNotSupported,
        FloorNotStructural,
        FloorGeometryNotSupported,
        BeamGeometryNotSupported,
        WallGeometryNotSupported
    }
}
