namespace Autodesk.Revit.Issues.Management.PushPins;

/// <summary>
/// Entry point to set all push pins.
/// </summary>
public interface ISetAllPushPinsCoordinator
{
    /// <summary>
    /// Replaces all push pins for a project using both full (3D) and partial (2D) push pin data
    /// arrays.
    /// </summary>
    Task SetAllPushPinsAsync(Guid projectId, string[] fullPushPinDataArray, string[] partialPushPinDataArray);
}
