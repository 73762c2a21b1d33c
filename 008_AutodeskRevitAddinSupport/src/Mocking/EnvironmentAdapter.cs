/*
 * Implements IEnvironment by forwarding special-folder lookups to System.Environment, so tests can
 * supply their own paths.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    [ExcludeFromCodeCoverage(Justification = "Concreted wrapper, no unit tests")]
    public class EnvironmentAdapter : IEnvironment
    {
        public string GetFolderPath(Environment.SpecialFolder folder)
        {
            return Environment.GetFolderPath(folder);
        }
    }
}
