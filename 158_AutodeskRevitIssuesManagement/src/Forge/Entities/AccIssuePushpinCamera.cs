/*
 * Immutable, serializable record of a push pin camera. It holds a global position and the up, eye,
 * target, pivot and world-up vectors, each stored as three separate doubles, plus the aspect ratio
 * and projection settings. The constructor copies its 21 arguments straight into get-only
 * properties without any validation.
 */
using System;

namespace Autodesk.Revit.Issues.Management.Forge.Entities
{
    [Serializable]
    public class AccIssuePushpinCamera
    {
        /// <summary>
        /// Every parameter except isOrthographic is a double, so swapping two arguments still
        /// compiles; keep callers in this exact order.
        /// </summary>
        public AccIssuePushpinCamera(double globalX, double globalY, double globalZ, double upX, double upY, double upZ, double eyeX, double eyeY, double eyeZ, double targetX, double targetY, double targetZ, double pivotX, double pivotY, double pivotZ, double worldUpX, double worldUpY, double worldUpZ, double aspectRatio, bool isOrthographic, double orthoHeightOrFieldOfView)
        {
            this.GlobalX = globalX;
            this.GlobalY = globalY;
            this.GlobalZ = globalZ;
            this.UpX = upX;
            this.UpY = upY;
            this.UpZ = upZ;
            this.EyeX = eyeX;
            this.EyeY = eyeY;
            this.EyeZ = eyeZ;
            this.TargetX = targetX;
            this.TargetY = targetY;
            this.TargetZ = targetZ;
            this.PivotX = pivotX;
            this.PivotY = pivotY;
            this.PivotZ = pivotZ;
            this.WorldUpX = worldUpX;
            this.WorldUpY = worldUpY;
            this.WorldUpZ = worldUpZ;
            this.AspectRatio = aspectRatio;
            this.IsOrthographic = isOrthographic;
            // The argument orthoHeightOrFieldOfView is stored under a longer property name; this
            // is the one value whose meaning its name ties to IsOrthographic.
            this.OrthographicHeightOrFieldOfView = orthoHeightOrFieldOfView;
        }

        public double GlobalX { get; }
        public double GlobalY { get; }
        public double GlobalZ { get; }

        public double UpX { get; }

        public double UpY { get; }

        public double UpZ { get; }

        public double EyeX { get; }

        public double EyeY { get; }

        public double EyeZ { get; }

        public double TargetX { get; }

        public double TargetY { get; }

        public double TargetZ { get; }

        public double PivotX { get; }

        public double PivotY { get; }

        public double PivotZ { get; }

        public double WorldUpX { get; }

        public double WorldUpY { get; }

        public double WorldUpZ { get; }

        public double AspectRatio { get; }

        public bool IsOrthographic { get; }

        public double OrthographicHeightOrFieldOfView { get; }
    }
}
