/*
 * Presents host can-execute arguments through the abstraction, wrapping the host UI application
 * and passing IsChecked and CanExecute reads and writes straight through to the host arguments, so
 * a handler's settings reach the host.
 */
using System;

using Autodesk.FCC.Abstractions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace Autodesk.FCC.RevitAdapter
{
	public class CommandCanExecuteEventArgsAdapter : EventArgs, ICommandCanExecuteEventArgs
	{
		private readonly CanExecuteEventArgs _nativeArgs;

		public CommandCanExecuteEventArgsAdapter(UIApplication uiApplication, CanExecuteEventArgs nativeArgs)
		{
			UIApplication = new UIApplicationAdapter(uiApplication);
			_nativeArgs = nativeArgs;
		}

		public IUIApplication UIApplication { get; }

		public bool IsChecked
		{
			get => _nativeArgs.IsChecked;
			set => _nativeArgs.IsChecked = value;
		}

		public bool CanExecute
		{
			get => _nativeArgs.CanExecute;
			set => _nativeArgs.CanExecute = value;
		}
	}
}
