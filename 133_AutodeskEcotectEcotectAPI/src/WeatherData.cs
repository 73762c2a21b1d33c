using System;
using System.Runtime.InteropServices;
using Autodesk.Ecotect.EcotectAPI;

namespace Autodesk.Ecotect.EcotectAPI
{
	/// <summary>
	/// Managed view of a native weather data; it frees the native object only when bAutoDelete is true.
	/// </summary>
	public sealed class WeatherData : IDisposable
	{
		private bool m_bAutoDelete;
		private unsafe EWeatherData* m_pImpl;

		public unsafe WeatherData(EWeatherData* ptr, [MarshalAs(UnmanagedType.U1)] bool bAutoDelete)
		{
			m_pImpl = ptr;
			m_bAutoDelete = bAutoDelete;
		}

		public unsafe EWeatherData* getNativeType()
		{
			return m_pImpl;
		}

		private unsafe void ReleaseNative()
		{
			if (m_bAutoDelete && m_pImpl != null)
			{
				Module1.delete(m_pImpl, (ulong)sizeof(EWeatherData));
				m_pImpl = null;
			}
		}

		public void Dispose()
		{
			ReleaseNative();
			GC.SuppressFinalize(this);
		}
	}
}
