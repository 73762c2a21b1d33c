/*
 * Static numeric helpers for float comparison, snapping, interpolation, safe division and seeded
 * random numbers, each passing its arguments straight to one Module1 routine with no managed
 * state.
 */
using System.Runtime.InteropServices;
using Autodesk.Ecotect.EcotectAPI;

namespace Autodesk.Ecotect.EcotectAPI
{
	public class Geometry
	{
        public static void SeedRandomiser(int seed)
        {
            Module1.bkq(seed);
        }

        public static float RandomNumber()
		{
            return Module1.bkr();
		}

		[return: MarshalAs(UnmanagedType.U1)] 
		public static bool VeryClose(float v1, float v2)
		{
            return Module1.bcs(v1, v2);
		}

		/// <summary>
		/// The two-argument VeryClose leaves the tolerance to the two-argument overload of
		/// Module1.bcs; this one passes tol explicitly.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)] 
		public static bool VeryClose(float v1, float v2, float tol)
		{
            return Module1.bcs(v1, v2, tol);
		}

		public static float SnapTo(float value, float snap)
		{
            return Module1.bks(value, snap);
		}

		public static float InterpolateBetween(float fraction, float v1, float v2)
		{
            return Module1.bkt(fraction, v1, v2);
		}

		public static float Interpolate(float x, float x1, float x2, float y1, float y2)
		{
            return Module1.bku(x, x1, x2, y1, y2);
		}

		public static float DivideSafely(float value, float by)
		{
            return Module1.bkv(value, by);
		}
	}
}
