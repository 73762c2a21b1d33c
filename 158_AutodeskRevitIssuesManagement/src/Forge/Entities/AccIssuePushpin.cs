using System;

namespace Autodesk.Revit.Issues.Management.Forge.Entities
{
    /// <summary>
    /// Used creating a new Issue
    /// <a href="https://forge.autodesk.com/en/docs/acc/v1/reference/http/issues-POST/">POST /construction/issues/v1/projects/{projectId}/issues</a>
    /// </summary>
    [Serializable]
    public class AccIssuePushpin
    {
        ///<summary>
        /// Initializes a new instance of the <see cref="AccIssuePushpin"/> class.
        ///</summary>
        public AccIssuePushpin(string externalId, string externalLineageUrn, string externalVersionUrn,
            int externalVersionNumber, string viewableId, string viewableGuid, string viewableName,
            double positionX, double positionY, double positionZ, bool is3D)
        {
            // Nulls raise ArgumentNullException before any later check runs. Blank strings and
            // version numbers below 1 raise ArgumentException further down. Either way no
            // partially valid instance is returned.
            ExternalId = externalId ?? throw new ArgumentNullException(nameof(externalId));
            ExternalItemUrn = externalLineageUrn ?? throw new ArgumentNullException(nameof(externalLineageUrn));
            ExternalVersionUrn = externalVersionUrn ?? throw new ArgumentNullException(nameof(externalVersionUrn));
            ViewableId = viewableId ?? throw new ArgumentNullException(nameof(viewableId));
            ViewableGuid = viewableGuid ?? throw new ArgumentNullException(nameof(viewableGuid));
            ViewableName = viewableName ?? throw new ArgumentNullException(nameof(viewableName));
            ExternalVersionNumber = externalVersionNumber;
            // Positions are stored as given, with no range or NaN check.
            PositionX = positionX;
            PositionY = positionY;
            PositionZ = positionZ;
            Is3D = is3D;

            // Only the lower bound is enforced here: 0 or any negative version number throws. The
            // exception message is the parameter name, and no paramName is set.
            if (ExternalVersionNumber < 1)
                throw new ArgumentException(nameof(externalVersionNumber));
            if (string.IsNullOrWhiteSpace(ExternalId))
                throw new ArgumentException(nameof(externalId));
            if (string.IsNullOrWhiteSpace(ExternalItemUrn))
                throw new ArgumentException(nameof(externalLineageUrn));
            if (string.IsNullOrWhiteSpace(ExternalVersionUrn))
                throw new ArgumentException(nameof(externalVersionUrn));
            if (string.IsNullOrWhiteSpace(ViewableId))
                throw new ArgumentException(nameof(viewableId));
            if (string.IsNullOrWhiteSpace(ViewableGuid))
                throw new ArgumentException(nameof(viewableGuid));
            if (string.IsNullOrWhiteSpace(ViewableName))
                throw new ArgumentException(nameof(viewableName));

        }

        /// <summary>
        /// Containing the Revit locally unique Id 
        /// </summary>
        /// <value>
        /// must be 1..128 characters
        /// </value>
        public string ExternalId { get; }

        /// <summary>
        /// An URN that 
        /// - remains unchanged when a new version of this file is created.
        /// - is shared by different externally sourced documents to tell that they are variants of the same object in their CDMs
        /// </summary>
        /// <value>
        /// must be 1..256 characters
        /// </value>
        public string ExternalItemUrn { get; }

        /// <summary>
        /// An URN that changes also when a new version of this file is created.
        /// </summary>
        /// <value>
        /// must be 1..256 characters
        /// </value>
        public string ExternalVersionUrn { get; }

        /// <summary>
        /// Cloud provided for the external version urn =>  The number of the version.
        /// </summary>
        /// <value>
        /// must be 1..999
        /// </value>
        public int ExternalVersionNumber { get; }

        /// <summary>
        /// Url encoded document id in urn
        /// </summary>
        public string ViewableId { get; }

        /// <summary>
        /// Viewable GUID
        /// </summary>
        public string ViewableGuid { get; }

        /// <summary>
        /// Url encoded view name
        /// </summary>
        public string ViewableName { get; }

        /// <summary>
        /// X position of the pushpin
        /// </summary>
        public double PositionX { get; }

        /// <summary>
        /// Y position of the pushpin
        /// </summary>
        public double PositionY { get; }

        /// <summary>
        /// Z position of the pushpin
        /// </summary>
        public double PositionZ { get; }

        /// <summary>
        /// Whether the pushpin is placed in a 3D view
        /// </summary>
        public bool Is3D { get; }

    }
}
