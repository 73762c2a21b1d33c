/*
 * Runs Module1.bkf with no arguments, so it acts only on native-side state.
 */
using Autodesk.Ecotect.EcotectAPI;

namespace Autodesk.Ecotect.EcotectAPI
{
	public class SpatialTreeUtil
	{
		public static void GenerateSpatialTree()
		{
            Module1.bkf();
		}
	}
}
