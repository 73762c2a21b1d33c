/*
 * COM-visible extension of the proxy that issues a command with an extra integer argument.
 */
using System;
using System.Runtime.InteropServices;

namespace Advance.AdvPalette
{
    [ComVisible(true)]
	[Guid("94AB807E-B03D-4370-8E6F-81A4FE40E916")]
	public interface IAdvPaletteManagerProxy2
	{
		void IssueRevitCommand(string command, int nNoInputElem);
	}
}
