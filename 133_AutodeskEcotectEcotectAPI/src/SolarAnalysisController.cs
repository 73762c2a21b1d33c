/*
 * Wraps a native ESolarAnalysisController that holds a time specification, a calculation method
 * and linked solar radiation, cumulative sky and weather objects. The public constructor creates
 * and owns one, so Dispose deletes it with size 157256; the internal constructor, used by Model,
 * wraps a pointer it never deletes. The getters for SolarRadiation, CumulativeSky and WeatherData
 * build a new wrapper on each call, passing false as bAutoDelete.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.Ecotect.EcotectAPI;

namespace Autodesk.Ecotect.EcotectAPI
{
	public class SolarAnalysisController : IDisposable
	{
		/// <summary>
		/// True only after the public constructor; gates the delete in ReleaseNative.
		/// </summary>
		private bool m_bCreated;
		private unsafe ESolarAnalysisController* m_pImpl;
		internal unsafe SolarAnalysisController(ESolarAnalysisController* ptr)
		{
			m_pImpl = default(ESolarAnalysisController*);
			m_pImpl = ptr;
			m_bCreated = false;
		}

        public unsafe SolarAnalysisController()
		{
			ESolarAnalysisController* pi = (ESolarAnalysisController*)Module1.@new(157256ul);
			ESolarAnalysisController* impl;
			// Stays false only if Module1.blk throws; the finally block then deletes the raw block
			// before the exception leaves the constructor.
			bool constructed = false;
			try
			{
				if (pi != null)
				{
                    impl = Module1.blk(pi);
					constructed = true;
				}
				else
				{
					impl = null;
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
                    Module1.delete(pi, 157256ul);
				}
			}
			m_pImpl = impl;
			m_bCreated = true;
        }

        public unsafe int getTimeSliceCount()
        {
            return Module1.bll(m_pImpl);
        }

        /// <summary>
        /// All five values go to Module1.bln in one call; the getters below read them back one at a
        /// time.
        /// </summary>
        public unsafe void setTimeSpec(float nStartTime, float nEndTime, float nTimeIncrement, int nStartDate, int nEndDate)
        {
            Module1.bln(m_pImpl, nStartTime, nEndTime, nTimeIncrement, nStartDate, nEndDate);
        }

        public unsafe float getStartTime()
		{
            return Module1.bip(m_pImpl);
		}

		public unsafe float getEndTime()
		{
            return Module1.biq(m_pImpl);
		}

		public unsafe float getTimeIncrement()
		{
            return Module1.bir(m_pImpl);
		}

		public unsafe int getStartDate()
		{
            return Module1.bis(m_pImpl);
		}

		public unsafe int getEndDate()
		{
            return Module1.bit(m_pImpl);
		}

		[return: MarshalAs(UnmanagedType.U1)] 
		public unsafe bool isCumulativeSkyValid()
		{
            return Module1.biu(m_pImpl);
		}

		public unsafe EnumCalculationMethod getSolarCalculationMethod()
		{
			return (EnumCalculationMethod)Module1.biv(m_pImpl);
		}

		/// <summary>
		/// The value is cast to the native CalculationMethod and the result cast back, so both
		/// enums must match value for value; the return is whatever biw gives, not necessarily
		/// method.
		/// </summary>
		public unsafe EnumCalculationMethod setSolarCalculationMethod(EnumCalculationMethod method)
		{
            return (EnumCalculationMethod)Module1.biw(m_pImpl, (CalculationMethod)method);
		}

		public unsafe SolarRadiation getSolarRadiation()
		{
			ESolarRadiation* solarRadiation = Module1.blo(m_pImpl);
			return new SolarRadiation(solarRadiation, false);
		}

		public unsafe CumulativeSky getCumulativeSky()
		{
			ECumulativeSky* cumulativeSky = Module1.blp(m_pImpl);
			return new CumulativeSky(cumulativeSky, false);
		}

		public unsafe WeatherData getWeatherData()
		{
			EWeatherData* weatherData = Module1.blq(m_pImpl);
			return new WeatherData(weatherData, false);
		}

		public unsafe ESolarAnalysisController* getNativeType()
		{
			return m_pImpl;
		}

		private void Destroy()
		{
			ReleaseNative();
		}

		/// <summary>
		/// Deletes with the same size used at creation, then clears m_pImpl so a repeat Dispose
		/// does nothing; borrowed pointers are never deleted.
		/// </summary>
		private unsafe void ReleaseNative()
		{
			if (m_bCreated)
			{
				Module1.delete(m_pImpl, 157256ul);
				m_pImpl = default(ESolarAnalysisController*);
			}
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
