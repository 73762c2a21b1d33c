/*
 * COM-visible contract through which a host drives palettes. It initializes them with a parent
 * window handle and paths, shows, hides or toggles them, sets item state and reads joint data.
 */
using System;
using System.Runtime.InteropServices;

namespace Advance.AdvPalette
{
	[ComVisible(true)]
	[Guid("FC7B3B26-7B14-4B93-B066-0DD3E49C88DF")]
	public interface IAdvPaletteManager
	{
		void ShowPalette(string strPaletteName, bool bShow);
		void SetItemState(string strId, int nId);
		void Initialize(IntPtr parentHwnd, string dataPath, string regPath, bool bShowPalettes);
		void SetPaletteManagerProxy(IAdvPaletteManagerProxy paletteManagerProxy);
		void SetResourcePath(string strResourcePath);
		void ShowPalettes(bool bShow);
		void SwitchPaletteOnOff(string strPaletteName);
		void GetJointsData(string runName, out string categoryName, out string name);
	}
}
