/*
 * Reads and writes the first double of the native EPerezResults by treating m_pImpl as a double
 * pointer.
 */
using System.Runtime.ExceptionServices;
using Autodesk.Ecotect.EcotectAPI;

namespace Autodesk.Ecotect.EcotectAPI
{
	public sealed class PerezResults : PerezResultsHandle
	{
		public unsafe double GetIsotropicDiffuse()
		{
			return *(double*)m_pImpl;
		}

		public unsafe void SetIsotropicDiffuse(double val)
		{
			*(double*)m_pImpl = val;
		}
	}
}
