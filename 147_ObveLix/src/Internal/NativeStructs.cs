/*
 * Sequential structs with 4-byte packing, one per public struct, with the same field names and
 * order. All-double structs are unaffected by the packing: three doubles take 24 bytes and six
 * take 48.
 */
using System.Runtime.InteropServices;

namespace ObveLix.Internal
{
    // --- C++側と完全一致する構造体定義 ---

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct InternalBoundingbox3d
    {
        public double MinX;
        public double MinY;
        public double MinZ;
        public double MaxX;
        public double MaxY;
        public double MaxZ;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct InternalGeographicCoordinate
    {
        public double Longitude;
        public double Latitude;
        public double EllipsoidHeight;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct InternalResidualInfo
    {
        public double MeanAbsoluteError;
        public double MaxResidualX;
        public double MaxResidualY;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct InternalScaleOption
    {
        /// <summary>
        /// With Pack = 4 this int sits at offset 0, CombinedScaleFactor at 4 rather than 8, and
        /// EllipsoidHeight at 12, giving a 20-byte struct. Reordering fields or removing the pack
        /// setting would shift these offsets.
        /// </summary>
        public int ScaleFactorEstimationMethod;
        public double CombinedScaleFactor;
        public double EllipsoidHeight;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct InternalCoordinate
    {
        public double X;
        public double Y;
        public double Z;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct InternalVector3d
    {
        public double X;
        public double Y;
        public double Z;
    }
}
