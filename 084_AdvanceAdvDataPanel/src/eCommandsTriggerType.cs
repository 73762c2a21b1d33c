using System.Runtime.InteropServices;

namespace Advance.AdvDataPanel
{
	/// <summary>
	/// How a panel command is started: by its button, by Enter in the results grid, or by a
	/// double click in the grid.
	/// </summary>
	[ComVisible(true)]
	public enum eCommandsTriggerType
	{
		kButton = 0,
		kGridEnter = 1,
		kGridDoubleClick = 2
	}
}
