/*
 * Holds one fixed Guid, parsed once when the static class initializes.
 */
using System;

namespace Autodesk.AECDM;

public static class IdentityNamespaces
{
	public static readonly Guid RevitUUIDv5Namespace = Guid.Parse("99edd632-d44f-4215-88be-7339a8512241");
}
