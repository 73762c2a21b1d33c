namespace Autodesk.Revit.DB.Geolocation.Services
{
    /// <summary>
    /// The choice decides whether a computed transform may carry scale or only rotation and
    /// translation.
    /// </summary>
    public enum TransformationType
    {
        /// <summary>
        /// Affine transformation with scale
        /// </summary>
        Similarity,

        /// <summary>
        /// Affine transformation without scale
        /// </summary>
        RigidBody,

        /// <summary>
        /// Transformation into east-north-up coordinates
        /// </summary>
        TransformToEastNorthUp,
    }
}
