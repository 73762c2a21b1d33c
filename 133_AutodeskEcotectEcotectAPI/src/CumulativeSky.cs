/*
 * Exposes a native cumulative-sky object: setters for date and time range, location, north offset
 * and two flags, matching getters, per-cell direct, diffuse and peak values addressed by azimuth
 * and altitude index or by angle, and two calculate methods fed from a WeatherData. Each method
 * passes m_pImpl, held by the CumulativeSkyHandle base, to a Module1 routine. The pointer-taking
 * constructor hands bAutoDelete to the base; SolarAnalysisController.getCumulativeSky calls it
 * with false.
 */
using System.Runtime.InteropServices;
using Autodesk.Ecotect.EcotectAPI;

namespace Autodesk.Ecotect.EcotectAPI
{
	public sealed class CumulativeSky : CumulativeSkyHandle
	{
        public unsafe CumulativeSky(ECumulativeSky* pECumulativeSky, [MarshalAs(UnmanagedType.U1)] bool bAutoDelete)
            : base(pECumulativeSky, bAutoDelete)
		{
		}

        /// <summary>
        /// Leaves creating the native object to the parameterless CumulativeSkyHandle constructor.
        /// </summary>
        public unsafe CumulativeSky()
		{
        }
        public unsafe void clear()
        {
            Module1.bhh(m_pImpl);
        }

        /// <summary>
        /// Both dates go to Module1.bjv in one call, read back through getStartDate and getEndDate.
        /// </summary>
        public unsafe void setDateRange(int nStartDate, int nEndDate)
        {
            Module1.bjv(m_pImpl, nStartDate, nEndDate);
        }

        public unsafe void setTimeRange(float fStartTime, float fEndTime, float fTimeIncrement)
        {
            Module1.bjw(m_pImpl, fStartTime, fEndTime, fTimeIncrement);
        }

        /// <summary>
        /// Supplies a fixed increment of 0.1f, so setTimeRange(9f, 17f) makes the same call as
        /// setTimeRange(9f, 17f, 0.1f).
        /// </summary>
        public unsafe void setTimeRange(float fStartTime, float fEndTime)
        {
            Module1.bjw(m_pImpl, fStartTime, fEndTime, 0.1f);
        }
		public unsafe float getStartTime()
		{
            return Module1.bhi(m_pImpl);
		}

		public unsafe float getEndTime()
		{
            return Module1.bhj(m_pImpl);
		}

		public unsafe float getTimeIncrement()
		{
            return Module1.bhk(m_pImpl);
		}

		public unsafe int getStartDate()
		{
            return Module1.bhl(m_pImpl);
		}

		public unsafe int getEndDate()
		{
            return Module1.bhm(m_pImpl);
		}

		public unsafe float getHourCount()
		{
            return Module1.bhn(m_pImpl);
		}

		public unsafe int getDayCount()
		{
            return Module1.bho(m_pImpl);
		}

		public unsafe float getLatitude()
		{
            return Module1.bhp(m_pImpl);
		}

		public unsafe float getLongitude()
		{
            return Module1.bhq(m_pImpl);
		}

		public unsafe float getReferenceLongitude()
		{
            return Module1.bhr(m_pImpl);
		}

		public unsafe float getNorthOffset()
		{
            return Module1.bhs(m_pImpl);
		}

		[return: MarshalAs(UnmanagedType.U1)] 
		public unsafe bool getDaylightSavingTime()
		{
            return Module1.bht(m_pImpl);
		}

		[return: MarshalAs(UnmanagedType.U1)] 
		public unsafe bool getAccumulationMultipleDistributions()
		{
            return Module1.bhu(m_pImpl);
		}

		/// <summary>
		/// Returns Module1.bhv's bool unchanged; callers should check it rather than assume the
		/// cell was written. The diffuse and peak setters work the same way through bhy and bib.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)] 
		public unsafe bool setDirectValue(int aziIndex, int altIndex, float fValue)
		{
            return Module1.bhv(m_pImpl, aziIndex, altIndex, fValue);
		}

		public unsafe float getDirect(int aziIndex, int altIndex)
		{
            return Module1.bhw(m_pImpl, aziIndex, altIndex);
		}

		/// <summary>
		/// Addresses the cell by two float angles instead of integer indices; getDiffuseByAngle and
		/// getPeakByAngle follow the same pattern.
		/// </summary>
		public unsafe float getDirectByAngle(float fAzi, float fAlt)
		{
            return Module1.bhx(m_pImpl, fAzi, fAlt);
		}

		[return: MarshalAs(UnmanagedType.U1)] 
		public unsafe bool setDiffuseValue(int aziIndex, int altIndex, float fValue)
		{
            return Module1.bhy(m_pImpl, aziIndex, altIndex, fValue);
		}

		public unsafe float getDiffuse(int aziIndex, int altIndex)
		{
            return Module1.bhz(m_pImpl, aziIndex, altIndex);
		}

		public unsafe float getDiffuseByAngle(float fAzi, float fAlt)
		{
            return Module1.bia(m_pImpl, fAzi, fAlt);
		}

		[return: MarshalAs(UnmanagedType.U1)] 
		public unsafe bool setPeakValue(int aziIndex, int altIndex, float fValue)
		{
            return Module1.bib(m_pImpl, aziIndex, altIndex, fValue);
		}

		public unsafe float getPeak(int aziIndex, int altIndex)
		{
            return Module1.bic(m_pImpl, aziIndex, altIndex);
		}

		public unsafe float getPeakByAngle(float fAzi, float fAlt)
		{
            return Module1.bid(m_pImpl, fAzi, fAlt);
		}

		/// <summary>
		/// weather must not be null, as its getNativeType supplies the pointer given to
		/// Module1.bjx.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)] 
		public unsafe bool calculate(WeatherData weather)
		{
            return Module1.bjx(m_pImpl, weather.getNativeType());
		}

		/// <summary>
		/// Takes the same WeatherData input as calculate but routes it to Module1.bjy instead of
		/// bjx.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)] 
		public unsafe bool calculateUsingPerez(WeatherData weather)
		{
            return Module1.bjy(m_pImpl, weather.getNativeType());
		}

		/// <summary>
		/// Latitude, longitude and reference are set together; this class has no setter for any one
		/// of them alone.
		/// </summary>
		public unsafe void setLocation(float fLatitude, float fLongitude, float fReference)
		{
            Module1.bie(m_pImpl, fLatitude, fLongitude, fReference);
		}

		public unsafe void setNorthOffset(float fTrueNorth)
		{
            Module1.bif(m_pImpl, fTrueNorth);
		}

		public unsafe void setDaylightSavingTime([MarshalAs(UnmanagedType.U1)] bool bDaylightSavingTime)
		{
            Module1.big(m_pImpl, bDaylightSavingTime);
		}

		public unsafe void setAccumulationMultipleDistributions([MarshalAs(UnmanagedType.U1)] bool bAccumulationMultipleDistributions)
		{
            Module1.bih(m_pImpl, bAccumulationMultipleDistributions);
		}
	}
}
