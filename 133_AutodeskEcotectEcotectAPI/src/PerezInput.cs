/*
 * Reads and writes the first double of the native EPerezInput by treating m_pImpl as a double
 * pointer.
 */
using System.Runtime.ExceptionServices;
using Autodesk.Ecotect.EcotectAPI;

namespace Autodesk.Ecotect.EcotectAPI
{
	public sealed class PerezInput : PerezInputHandle
	{
		public unsafe double GetDirectNormalSolar()
		{
			return *(double*)m_pImpl;
		}

		public unsafe void SetDirectNormalSolar(double val)
		{
			*(double*)m_pImpl = val;
		}
	}
}
