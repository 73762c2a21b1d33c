namespace Autodesk.AECDM.ParameterServiceClient.Abstractions
{
    /// <summary>
    /// Outcome of a group or collection create; Created is 0 and so is the default value.
    /// </summary>
    public enum APSCreationStatus
    {
        Created,
        Conflict,
        Failed,
    }
}
