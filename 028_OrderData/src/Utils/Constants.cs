namespace OrderData.Utils
{
    /// <summary>
    /// Result codes from conversion loaders; only Succeeded lets the load command continue.
    /// </summary>
    public enum ConvertResult : int
    {
        Succeeded,
        ParseFileFailed,
        ComputeGeolocationFailed,
        ModelTooFarAway, // received an unexpected geolocation
        CreateModelFailed
    }
    /// <summary>
    /// How much of a terrain lies within a given area.
    /// </summary>
    public enum ContainStatus : int
    {
        /// <summary>
        /// The entire terrain is bounded by the area.
        /// </summary>
        Inside,
        /// <summary>
        /// Part of the terrain is within the area.
        /// </summary>
        Partial,
        /// <summary>
        /// The entire terrain is outside the area.
        /// </summary>
        Outside,
    }
}
