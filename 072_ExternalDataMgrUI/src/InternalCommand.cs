/*
 * Bundles a command's Guid, name and two flags, with each public field set from the matching
 * primary-constructor parameter.
 */
using System;
using System.Runtime.CompilerServices;

namespace ExternalDataMgrUI;

/// <summary>
/// Being a struct, assigning it copies all four fields, so editing one copy leaves others
/// unchanged.
/// </summary>
internal struct InternalCommand(Guid idValue, string nameValue, bool supportMultiItemsValue, bool executableValue)
{
	public Guid id = idValue;

	public string name = nameValue;

	public bool supportMultiItems = supportMultiItemsValue;

	public bool executable = executableValue;
}
