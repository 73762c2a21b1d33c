/*
 * Carries only the host UI application, wrapped in a new UIApplicationAdapter, as a forwarded
 * command-executed event's argument.
 */
using System;

using Autodesk.FCC.Abstractions;
using Autodesk.Revit.UI;

namespace Autodesk.FCC.RevitAdapter
{
	public class CommandExecutedEventArgsAdapter : EventArgs, ICommandExecutedEventArgs
	{
		public CommandExecutedEventArgsAdapter(UIApplication uiApplication)
		{
			UIApplication = new UIApplicationAdapter(uiApplication);
		}
		public IUIApplication UIApplication { get; }
	}
}
