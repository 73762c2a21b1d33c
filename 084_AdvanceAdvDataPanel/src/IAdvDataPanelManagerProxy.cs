using System.Runtime.InteropServices;

namespace Advance.AdvDataPanel
{
	/// <summary>
	/// Callback interface for the host: the panel's commands go back through it.
	/// </summary>
	[ComVisible(true)]
	[Guid("0D6B9A52-3C84-4F1E-B2A7-91E5C4D8F370")]
	public interface IAdvDataPanelManagerProxy
	{
		void IssueCommand(int nPanelId, int nCommandId, string strCommand);
		void IsCommandActive(out int nCommandActive);
	}
}
