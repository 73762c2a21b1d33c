/*
 * Describes an outgoing request whose address is fixed. Handlers may add headers, set the body
 * bytes and method, or mark the request handled.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

[ExcludeFromCodeCoverage]
public class CustomizeRequestEventArgs : EventArgs
{
	public string Address { get; private set; }

	/// <summary>
	/// Starts as an empty collection rather than null, so handlers can add headers directly.
	/// </summary>
	public NameValueCollection Headers { get; private set; } = new NameValueCollection();

	public byte[] PostData { get; set; }

	public string Method { get; set; }

	public bool Handled { get; set; }

	public CustomizeRequestEventArgs(string address)
	{
		Address = address;
	}
}
