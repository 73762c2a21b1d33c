/*
 * Immutable record of what was picked when creating an issue in a 3D view: the project, the picked
 * reference, the document's lineage and version identifiers, the view, the camera and a snapshot
 * image. The constructor runs a Check guard on every argument except pickedDocsRegion before any
 * property is set. After construction, every property is get-only.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Forge.Entities;
using System;

namespace Autodesk.Revit.Issues.Management.IssueCreation
{
    public class CreateIssue3DContext : ICreateIssue3DContext
    {
        public CreateIssue3DContext(
            Guid pickedProject,
            IPicked3DReference reference,
            string pickedDocsLineageUrn,
            int pickedDocsVersion,
            string pickedDocsVersionUrn,
            string pickedViewUniqueId,
            string pickedViewableGuid,
            string pickedViewName,
            string pickedDocsPath,
            string pickedDocsRegion,
            AccIssuePushpinCamera camera,
            byte[] snapshotImage
        )
        {
            // The guards all run before any assignment. The project must not be Guid.Empty, and
            // the document version goes through Check.IsPositive.
            Check.IsNotEqual(pickedProject, Guid.Empty);
            Check.IsNotNull(reference);
            Check.IsPositive(pickedDocsVersion);
            Check.IsNotNullOrWhitespace(pickedDocsVersionUrn);
            Check.IsNotNullOrWhitespace(pickedDocsLineageUrn);
            Check.IsNotNullOrWhitespace(pickedViewUniqueId);
            Check.IsNotNullOrWhitespace(pickedViewableGuid);
            Check.IsNotNullOrWhitespace(pickedViewName);
            Check.IsNotNullOrWhitespace(pickedDocsPath);
            Check.IsNotNull(camera);
            Check.IsNotNull(snapshotImage);

            PickedProject = pickedProject;
            PickedReference = reference;
            PickedDocsLineageUrn = pickedDocsLineageUrn;
            PickedViewUniqueId = pickedViewUniqueId;
            PickedViewableGuid = pickedViewableGuid;
            PickedViewName = pickedViewName;
            PickedDocsPath = pickedDocsPath;
            PickedDocsVersion = pickedDocsVersion;
            PickedDocsVersionUrn = pickedDocsVersionUrn;
            // PickedDocsRegion is the one argument with no guard, which matches its nullable
            // property, so a null region is kept as given.
            PickedDocsRegion = pickedDocsRegion;
            Camera = camera;
            // The byte array is stored by reference, not copied, so any change the caller later
            // makes to it shows through SnapshotImage.
            SnapshotImage = snapshotImage;
        }

        public Guid PickedProject { get; }

        public string PickedDocsLineageUrn { get; }

        public int PickedDocsVersion { get; }

        public string PickedDocsVersionUrn { get; }

        public string PickedViewUniqueId { get; }

        public string PickedViewName { get; }

        public string PickedDocsPath { get; }

        public string? PickedDocsRegion { get; }

        public AccIssuePushpinCamera Camera { get; }

        public byte[] SnapshotImage { get; }

        public string PickedViewableGuid { get; }

        public IPicked3DReference PickedReference { get; }
    }
}
