namespace Autodesk.AECDM.DataTypes.Constants
{
    /// <summary>
    /// Type ids of the geospatial components this part's providers write.
    /// </summary>
    public static class ClassID
    {
        public const string GeolocationInfo = TypeIds.Aec.Geospatial.Component.GeolocationInfo;
        public const string ControlPoint = TypeIds.Aec.Geospatial.Component.ControlPoint;
    }
}
