using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots.Utility;

namespace Autodesk.AdvanceSteel.ProjectExplorer
{
	/// <summary>
	/// DLL Import functions from User32.dll
	/// </summary>
	public static class User32
	{
		//declaration of PostMessage Windows function
		[ DllImport("user32.dll", EntryPoint="PostMessage") ]
		public static extern int PostMessage(IntPtr hWnd,       // handle to destination window 
											 uint Msg,			// message 
											 int wParam,		// first message parameter
											 int lParam         // second message parameter
			);

		//windows common messages
		public static uint WM_USER = 0x0400;

		// project explorer messages
		public static uint WM_ADD_REMOVE = WM_USER + 100;
		/// <summary>
		/// The project explorer messages are consecutive offsets above WM_USER, so any new one
		/// should take the next free offset to stay out of the range of the other messages.
		/// </summary>
		public static uint WM_MINIMIZE_CONTROL = WM_USER + 101;
		public static uint WM_MAXIMIZE_CONTROL = WM_USER + 102;
		public static uint WM_FOCUS_TO_ACAD = WM_USER + 103;
	}
}
