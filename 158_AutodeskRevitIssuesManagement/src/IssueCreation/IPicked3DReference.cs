using Autodesk.Revit.DB;
using Autodesk.Revit.Issues.Management.Forge.Entities;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.Issues.Management.IssueCreation
{
    /// <summary>
    /// Records the element reference, the view guid of the elements referenced (RCW ID or derivative ID) and
    /// enough other information to allow the calling code to map information like all the viewables transforms
    /// it is has cached for efficiency.
    /// </summary>
    public interface IPicked3DReference : IPickedReference
    {
        /// <summary>
        /// Picked point in global model coordinates.
        /// </summary>
        double GlobalX { get; }
        double GlobalY { get; }
        double GlobalZ { get; }
    }
}
