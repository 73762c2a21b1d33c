/*
 * Two separate providers of the current known environment, one for data and one for the UI.
 */
using Autodesk.Revit.Issues.Management.Forge;

namespace Autodesk.Revit.Issues.Management.Configuration;

public interface IAddinDataEnvironmentProvider
{
    KnownEnvironment Current { get; }
}

public interface IAddinUIEnvironmentProvider
{
    KnownEnvironment Current { get; }
}
