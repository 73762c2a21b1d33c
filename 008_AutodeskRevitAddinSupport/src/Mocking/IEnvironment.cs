/*
 * Declares special-folder path lookup so it can be substituted in tests.
 */
using System;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    public interface IEnvironment
    {
        string GetFolderPath(Environment.SpecialFolder folder);
    }
}
