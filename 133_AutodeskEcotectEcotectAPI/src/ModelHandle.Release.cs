namespace Autodesk.Ecotect.EcotectAPI
{
	public abstract partial class ModelHandle
	{
		/// <summary>
		/// Frees the 157296-byte native block this handle allocated; a borrowed pointer (bAutoDelete
		/// false) is left to its owner. Nulling it makes a second call a no-op.
		/// </summary>
		private unsafe void ReleaseNative()
		{
			if (m_bAutoDelete && m_pImpl != null)
			{
				Module1.delete(m_pImpl, 157296ul);
				m_pImpl = null;
			}
		}
	}
}
