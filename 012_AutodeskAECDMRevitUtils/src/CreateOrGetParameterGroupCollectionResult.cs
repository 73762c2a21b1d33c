namespace Autodesk.AECDM.Revit.Utils;

/// <summary>
/// Describes the outcome of creating or getting a parameter group collection.
/// </summary>
public enum CreateOrGetParameterGroupCollectionResult
{
    /// <summary>Group collection was successfully created or retrieved.</summary>
    Success,

    /// <summary>Creating the group collection failed.</summary>
    CreateFailure,

    /// <summary>Getting the group collection failed.</summary>
    GetFailure
}
