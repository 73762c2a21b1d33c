/*
 * Holds an ESolarRadiation pointer and an auto-delete flag. The two-argument constructor stores
 * both as given; the parameterless one takes a block with size 1 from Module1.@new, with no
 * separate construction step, and sets auto-delete. Dispose sends both values of disposing to
 * ReleaseNative.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.Ecotect.EcotectAPI;

namespace Autodesk.Ecotect.EcotectAPI
{
	public abstract partial class SolarRadiationHandle : IDisposable
	{
		protected unsafe ESolarRadiation* m_pImpl;
		private bool m_bAutoDelete;
		public unsafe SolarRadiationHandle(ESolarRadiation* ptr, [MarshalAs(UnmanagedType.U1)] bool bAutoDelete)
		{
			m_pImpl = ptr;
			m_bAutoDelete = bAutoDelete;
		}

        public unsafe SolarRadiationHandle()
		{
			ESolarRadiation* esolarRadiation = (ESolarRadiation*)Module1.@new(1ul);
			m_pImpl = esolarRadiation;
            m_bAutoDelete = true;
		}

		private void Destroy()
		{
			ReleaseNative();
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
                ReleaseNative();
			}
			else
			{
                ReleaseNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
