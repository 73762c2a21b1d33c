namespace Autodesk.Ecotect.EcotectAPI
{
	public abstract partial class SolarRadiationHandle
	{
		/// <summary>
		/// Frees the 1-byte native block this handle allocated; a borrowed pointer (bAutoDelete
		/// false) is left to its owner. Nulling it makes a second call a no-op.
		/// </summary>
		private unsafe void ReleaseNative()
		{
			if (m_bAutoDelete && m_pImpl != null)
			{
				Module1.delete(m_pImpl, 1ul);
				m_pImpl = null;
			}
		}
	}
}
