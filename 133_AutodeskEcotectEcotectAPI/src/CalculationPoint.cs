/*
 * Wraps a native ECalculationPoint pointer so managed callers can read its keys, result values and
 * flags, and start shading-mask and insolation work. Every method passes m_pImpl to a Module1
 * routine. Instances built by the internal constructor, as Model.getCalculationPoint does, keep
 * m_bCreated false, so Dispose leaves the native point alone.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.Ecotect.EcotectAPI;

namespace Autodesk.Ecotect.EcotectAPI
{
	public sealed class CalculationPoint : IDisposable
	{
		/// <summary>
		/// Set false by the only constructor; ReleaseNative deletes m_pImpl only when this is true.
		/// </summary>
		private bool m_bCreated;
		private unsafe ECalculationPoint* m_pImpl;
		internal unsafe CalculationPoint(ECalculationPoint* ptr)
		{
			m_pImpl = default(ECalculationPoint*);
			m_pImpl = ptr;
			m_bCreated = false;
		}

        public unsafe int getFaceKey()
        {
            return Module1.bkh(m_pImpl);
        }

        public unsafe int getExtraKey()
        {
            return Module1.bki(m_pImpl);
        }

		/// <summary>
		/// Each call builds a new ShadingMask around the pointer from Module1.bkj with false as the
		/// second argument, so two calls give two distinct managed objects.
		/// </summary>
		public unsafe ShadingMask getShadingMask()
		{
			EShadingMask* shadingMask = Module1.bkj(m_pImpl);
			return new ShadingMask(shadingMask, false);
		}

		/// <summary>
		/// nRa is cast straight to the native ResultAccumulator, so both enums must keep the same
		/// numeric values.
		/// </summary>
		public unsafe float getValue(EnumResultAccumulator nRa)
		{
			return Module1.bkk(m_pImpl, (ResultAccumulator)nRa);
		}

        public unsafe void invalidateShadingMask()
        {
            Module1.bil(m_pImpl);
        }

		[return: MarshalAs(UnmanagedType.U1)] 
		public unsafe bool updateShadingMask(int nThreadIndex, int nCPIndex)
		{
			// The helper is made in two steps: a block with size 24 is requested, then handed to
			// Module1.bja with the thread and point indices.
			RT.GetTransparencyValueOnRayImpl* mem = (RT.GetTransparencyValueOnRayImpl*)Module1.@new(24ul);
			RT.GetTransparencyValueOnRayImpl* ptr;
			// Stays false only if Module1.bja throws; the finally block then returns the block
			// with Module1.delete before the exception propagates. If Module1.@new gave null, ptr
			// is null and that null is what goes on to bkl.
			bool constructed = false;
			try
			{
				if (mem != null)
				{
					ptr = Module1.bja(mem, nThreadIndex, nCPIndex);
					constructed = true;
				}
				else
				{
					ptr = null;
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					Module1.delete(mem, 24ul);
				}
			}
			// The helper is passed as a GetTransparencyValueOnRay pointer and deleted with size 24
			// straight after, so bkl must not keep it past the call.
			bool result = Module1.bkl(m_pImpl, (GetTransparencyValueOnRay*)ptr);
			Module1.delete(ptr, 24ul);
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)] 
		public unsafe bool calculateInsolation(SolarAnalysisController esac)
		{
			// esac must not be null, since its getNativeType is called to get the pointer passed
			// on.
			return Module1.bkm(m_pImpl, esac.getNativeType());
		}

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool getIgnoreFlag()
        {
            return Module1.bim(m_pImpl);
        }

        [return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool hasShadingMask()
		{
            return Module1.bin(m_pImpl);
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool hasValidValue()
		{
            return Module1.bio(m_pImpl);
		}

        public unsafe ECalculationPoint* getNativeType()
        {
            return m_pImpl;
        }

		private void Destroy()
		{
			ReleaseNative();
		}

		private unsafe void ReleaseNative()
		{
			// Uses the same size, 2664, for the delete, then clears m_pImpl so a second Dispose
			// does nothing.
			if (m_bCreated)
			{
				Module1.delete(m_pImpl, 2664ul);
				m_pImpl = default(ECalculationPoint*);
			}
		}

		/// <summary>
		/// Either value of disposing leads to ReleaseNative.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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
