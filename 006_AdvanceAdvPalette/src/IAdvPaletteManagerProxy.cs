/*
 * COM-visible callback the palette manager uses to issue commands and ask whether one is active.
 */
using System.Runtime.InteropServices;

namespace Advance.AdvPalette
{
	[ComVisible(true)]
	[Guid("81F689FC-6CA8-469E-9C31-7CFA19B1AADB")]
	public interface IAdvPaletteManagerProxy
	{
		void IssueCommand(string command);
		IAdvPaletteManager GetPaletteManager();
		void IsCommandActive(out int nCommandActive);
	}
}
