/*
 * Static pass-throughs that add a triangle from three x, y, z points, reset, and inflate a
 * bounding box; no pointer is passed, so all state lives on the native side.
 */
using Autodesk.Ecotect.EcotectAPI;

namespace Autodesk.Ecotect.EcotectAPI
{
	public class InputPackageUtil
	{
		public static void AddTriangle(double p0X, double p0Y, double p0Z, double p1X, double p1Y, double p1Z, double p2X, double p2Y, double p2Z)
		{
            Module1.bkb(p0X, p0Y, p0Z, p1X, p1Y, p1Z, p2X, p2Y, p2Z);
		}

		public static void ResetInputPackage()
		{
            Module1.bkd();
		}

		public static void InflateBoundingBox()
		{
            Module1.bke();
		}
	}
}
