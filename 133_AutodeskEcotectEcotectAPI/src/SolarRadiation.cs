/*
 * Runs two calculations on a native ESolarRadiation, each passing the native pointers of a
 * PerezInput and a PerezResults to a Module1 routine and returning its double. Both arguments must
 * not be null, since getNativeType is called on each.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.Ecotect.EcotectAPI;

namespace Autodesk.Ecotect.EcotectAPI
{
	public sealed class SolarRadiation : SolarRadiationHandle
	{
		public unsafe SolarRadiation(ESolarRadiation* pESolarRadiation, [MarshalAs(UnmanagedType.U1)] bool bAutoDelete) : base(pESolarRadiation, bAutoDelete)
		{
		}

        /// <summary>
        /// Leaves creating the native object to the parameterless SolarRadiationHandle constructor.
        /// </summary>
        public unsafe SolarRadiation()
		{
        }

        public unsafe double getPerezAllWeatherSkyData(PerezInput input, PerezResults results)
		{
            return Module1.blu(m_pImpl, input.getNativeType(), results.getNativeType());
		}

		public unsafe double getEcotectRadFeederValues(PerezInput input, PerezResults results)
		{
            return Module1.blv(m_pImpl, input.getNativeType(), results.getNativeType());
		}
	}
}
