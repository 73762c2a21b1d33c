using Autodesk.Revit.DB;

namespace Autodesk.EnergyModelGuide.Application.Models;

/// <summary>
/// The main document gets DocumentId 1; linked documents get the following ids.
/// </summary>
public class FPDocument
{
    /// <summary>
    /// Unique id for each document
    /// </summary>
    public int DocumentId { get; set; }
    /// <summary>
    /// Indicates if Document is the active document.
    /// Other documents will only be for Rooms.
    /// </summary>
    public bool IsMainDocument { get; set; }
    /// <summary>
    /// Document instance
    /// </summary>
    public Document Document { get; set; } = null!;
}
