/*
 * Wraps a host add-in command binding and re-raises its Executed and CanExecute events as
 * abstraction events. Each event subscribes one forwarding method to the host binding when its
 * first handler is added, and unsubscribes it when a removal leaves no handler. Forwarded events
 * name this adapter as sender and wrap the host sender, cast to UIApplication, in new adapter
 * args.
 */
using System;

using Autodesk.FCC.Abstractions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace Autodesk.FCC.RevitAdapter
{
	public class AddInCommandBindingAdapter : IAddInCommandBinding
	{
		private readonly AddInCommandBinding _binding;

		private EventHandler<ICommandExecutedEventArgs>? _executed;
		private EventHandler<ICommandCanExecuteEventArgs>? _canExecute;

		public AddInCommandBindingAdapter(AddInCommandBinding binding)
		{
			_binding = binding;
		}

		public event EventHandler<ICommandExecutedEventArgs>? Executed
		{
			add
			{
				if (_executed == null)
					_binding.Executed += OnExecuted;
				_executed += value;
			}
			remove
			{
				_executed -= value;
				if (_executed == null)
					_binding.Executed -= OnExecuted;
			}
		}

		public event EventHandler<ICommandCanExecuteEventArgs>? CanExecute
		{
			add
			{
				if (_canExecute == null)
					_binding.CanExecute += OnCanExecute;
				_canExecute += value;
			}
			remove
			{
				_canExecute -= value;
				if (_canExecute == null)
					_binding.CanExecute -= OnCanExecute;
			}
		}

		private void OnExecuted(object sender, ExecutedEventArgs e)
		{
			// The cast throws InvalidCastException if the host raises the event with a sender of
			// any other type.
			var args = new CommandExecutedEventArgsAdapter((UIApplication)sender);

			_executed?.Invoke(this, args);
		}

		private void OnCanExecute(object sender, CanExecuteEventArgs e)
		{
			var args = new CommandCanExecuteEventArgsAdapter((UIApplication)sender, e);
			
			_canExecute?.Invoke(this, args);
		}
	}
}
