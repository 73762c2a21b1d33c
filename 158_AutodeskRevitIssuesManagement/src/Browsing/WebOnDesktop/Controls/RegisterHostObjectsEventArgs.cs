/*
 * Collects name-to-object registrations from event handlers. The internal HostObjects view lets
 * this assembly read them back after the event has run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

[ExcludeFromCodeCoverage]
public class RegisterHostObjectsEventArgs : EventArgs
{
	private readonly Dictionary<string, object> m_hostObjects = new Dictionary<string, object>();

	internal IDictionary<string, object> HostObjects => m_hostObjects;

	public void RegisterHostObject(string name, object o)
	{
		// Names must be unique: registering the same name twice throws instead of overwriting. A
		// null name makes the dictionary lookup throw ArgumentNullException.
		if (m_hostObjects.ContainsKey(name))
		{
			throw new InvalidOperationException("Object " + name + " is already registered.");
		}
		m_hostObjects.Add(name, o);
	}
}
