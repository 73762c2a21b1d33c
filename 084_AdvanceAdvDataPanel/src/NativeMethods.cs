using System;
using System.Runtime.InteropServices;

namespace Advance.AdvDataPanel
{
	/// <summary>
	/// The Win32 calls the data panel window makes.
	/// </summary>
	internal static class NativeMethods
	{
		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool IsWindowEnabled(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern IntPtr GetFocus();

		[DllImport("user32.dll")]
		public static extern IntPtr SetFocus(IntPtr hWnd);
	}
}
