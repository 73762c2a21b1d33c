/*
 * Wraps a non-null host dockable pane and passes Show, Hide and IsShown to it unchanged, letting
 * abstraction code control the pane's visibility.
 */
using System;
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.UI ;

namespace Autodesk.FCC.RevitAdapter
{
	public class DockablePaneAdapter : IDockablePane
	{
		private readonly DockablePane _dockablePane ;

		public DockablePaneAdapter( DockablePane dockablePane )
		{
			_dockablePane = dockablePane ?? throw new ArgumentNullException( nameof( dockablePane ) ) ;
		}

		public void Hide() => _dockablePane.Hide() ;

		public bool IsShown() => _dockablePane.IsShown();

		public void Show() => _dockablePane.Show() ;
	}
}
