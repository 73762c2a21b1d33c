using LightboxCore.Model;

namespace Autodesk.LightboxUI.ChangesReview
{
    /// <summary>
    /// A node of the changed-objects tree shown in the review pane: its object name and, for a
    /// changed object, its change (grouping nodes have none).
    /// </summary>
    public class ChangeInfoPresentation
    {
        public string ObjectName { get; set; }
        public ChangeInfo Change { get; set; }
    }
}
