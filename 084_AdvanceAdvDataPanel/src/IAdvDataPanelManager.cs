/*
 * Declares the COM-visible interface a host uses to drive a data panel: set it up with a parent
 * window and paths, register a callback proxy, add panels and commands, fill panels with data, and
 * show, clear or query the window. New ids come back through out parameters.
 */
using System;
using System.Runtime.InteropServices;

namespace Advance.AdvDataPanel
{
	/// <summary>
	/// What the host calls on the data panel; results come back through out parameters.
	/// </summary>
	[ComVisible(true)]
	[Guid("5C0E3F0B-7D51-4E39-9A43-2B7D0C6A8E11")]
	public interface IAdvDataPanelManager
	{
		void Initialize(IntPtr parentHwnd, string strThemeDataPath, string strRegistryPath, string strResourcePath, string strResourceDllName);
		void SetDataPanelManagerProxy(IAdvDataPanelManagerProxy dataPanelManagerProxy);
		/// <summary>
		/// The nPanelId received here is the value the per-panel calls below take.
		/// </summary>
		void AddPanel(string strName, string strActiveImageId, string strInActiveImageId, out int nPanelId);
		void AddCommand(int nPanelId, string strName, string strImageId, eCommandsTriggerType nCommandTriggerType, out int nCommandId);
		void IssueCommand(int nPanelId, int nCommandId, string strCommand);
		void AddXMLDataToPanel(string strDataFullFileName, int nPanelId);
		void AddDataToPanel(string strId, string strData, int nPanelId);
		void ShowDataPanel(bool bShowWindow);
		void ClearDataPanel();
		void AllowMultiSelect(bool bAllow, int nPanelId);
		/// <summary>
		/// Visibility comes back as an int, not a bool.
		/// </summary>
		void IsVisible(out int nIsVisible);
	}
}
