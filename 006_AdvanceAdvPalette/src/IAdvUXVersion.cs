/*
 * COM-visible check that reports through an out integer whether a version number is compatible.
 */
using System;
using System.Runtime.InteropServices;

namespace Advance.AdvPalette
{
	[ComVisible(true)]
	[Guid("3A9FAA6E-B180-47C4-AEA0-01BEC2AF4203")]
	public interface IAdvUXVersion
	{
		void IsVersionCompatible(	int nVersion, out int nIsCompatible);
	}
}
