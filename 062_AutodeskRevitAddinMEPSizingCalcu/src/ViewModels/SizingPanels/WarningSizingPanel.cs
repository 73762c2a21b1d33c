/*
 * A sizing panel that only carries a warning text, set once in the constructor and readable
 * through WarningSplashText.
 */
using System.Windows;

using Autodesk.Weave.Wpf.ElementProperties;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels.SizingPanels
{
	public class WarningSizingPanel : SizingPanel
	{
		public string WarningSplashText { get => warningSplashText; }

		private string warningSplashText;

		public WarningSizingPanel(string warningSplashText)
		{
			this.warningSplashText = warningSplashText;
		}
	}
}
