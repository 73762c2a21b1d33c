/*
 * Lets abstraction code find host commands by id string and bind handlers to them, turning host
 * objects into adapters and host failures into null results.
 */
using System;
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.UI;

namespace Autodesk.FCC.RevitAdapter;

/// <summary>
/// Adapter that resolves command IDs through RevitCommandId.LookupCommandId(string)
/// and creates and removes add-in command bindings for them.
/// </summary>
public class CommandRegistryAdapter : ICommandRegistry
{
	private readonly UIControlledApplication _application;

	public CommandRegistryAdapter(UIControlledApplication application)
	{
		_application = application;
	}

	public IRevitCommandId? LookupCommandId(string commandIdString)
	{
		var nativeId = RevitCommandId.LookupCommandId(commandIdString);
		return nativeId is null ? null : new RevitCommandIdAdapter(nativeId);
	}

	public IAddInCommandBinding? CreateAddInCommandBinding(IRevitCommandId commandId)
	{
		// Ids of any other type, or null, return null here rather than throwing.
		if (commandId is not RevitCommandIdAdapter adapter)
			return null;

		// A host InvalidOperationException from binding creation is reported as null, so callers
		// see the same result as for a foreign id.
		try
		{
			var binding = _application.CreateAddInCommandBinding(adapter.NativeCommandId);
			return binding is null ? null : new AddInCommandBindingAdapter(binding);
		}
		catch (global::Autodesk.Revit.Exceptions.InvalidOperationException)
		{
			return null;
		}
	}

	public void RemoveAddInCommandBinding(IRevitCommandId commandId)
	{
		// Ids of other types, or null, are ignored without error.
		if (commandId is RevitCommandIdAdapter adapter)
			_application.RemoveAddInCommandBinding(adapter.NativeCommandId);
	}
}
