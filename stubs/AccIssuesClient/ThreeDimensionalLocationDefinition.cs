// Stand-in for the vendor's generated issues client (v1): ThreeDimensionalLocationDefinition, where a push pin stands and the view it was placed from.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.AccIssuesV1.Generated.Client
{
    public class ThreeDimensionalLocationDefinition
    {
        public double[] Position { get; set; }

        public double[] CameraPosition { get; set; }

        public double[] TargetPosition { get; set; }

        public double? FieldOfView { get; set; }

        public string ViewableId { get; set; }

        public string ViewableGuid { get; set; }

        public string ExternalItemUrn { get; set; }

        public string ExternalVersionUrn { get; set; }

        public int ExternalVersionNumber { get; set; }
    }
}
