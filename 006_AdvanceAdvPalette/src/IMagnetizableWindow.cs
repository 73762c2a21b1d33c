/*
 * Contract for windows linked in a parent and child chain. Each exposes an id, edge positions, a
 * magnetization rectangle, saved parent and child ids, and a change notification.
 */
using System.Drawing;

namespace Advance.AdvPalette
{
	public interface IMagnetizableWindow
	{
		string Id { get; }
		IMagnetizableWindow MagnetChild { get; set; }
		IMagnetizableWindow MagnetParent { get; set; }
		double LeftPos {get; set;}
		double TopPos {get; set;}
		double RightPos { get; set; }
		double BottomPos { get; set; }

		System.Drawing.Rectangle GetMagnetizationRectangle();
		void GetSavedMagnetizationInfo(out string parentId, out string childId);
		void MagnetizationStatusHasChanged();
    }
}
