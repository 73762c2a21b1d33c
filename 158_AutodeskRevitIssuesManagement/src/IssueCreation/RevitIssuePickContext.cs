/*
 * Immutable bundle handed from the pick event to the sequencer. It holds a document hash used as
 * the model info key, the picked reference, the view's unique id and name, the camera and the
 * snapshot bytes. Construction rejects null objects and a blank view id or name, but an empty
 * snapshot array still passes.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

public class RevitIssuePickContext
{
    public RevitIssuePickContext(int documentHash, IPicked3DReference reference, string viewUniqueId, string viewName, AccIssuePushpinCamera camera, byte[] snapshotImage)
    {
        Check.IsNotNull(reference, nameof(reference));
        Check.IsNotNullOrWhitespace(viewUniqueId, nameof(viewUniqueId));
        Check.IsNotNullOrWhitespace(viewName, nameof(viewName));
        Check.IsNotNull(camera, nameof(camera));
        Check.IsNotNull(snapshotImage, nameof(snapshotImage));

        DocumentHash = documentHash;
        PickedReference = reference;
        ViewUniqueId = viewUniqueId;
        ViewName = viewName;
        Camera = camera;
        SnapshotImage = snapshotImage;
    }

    public int DocumentHash { get; }
    public IPicked3DReference PickedReference { get; }
    public string ViewUniqueId { get; }
    public string ViewName { get; }
    public AccIssuePushpinCamera Camera { get; }
    public byte[] SnapshotImage { get; }
}
