/*
 * Declares starting a process by file name so launches can be substituted in tests.
 */
using System.Diagnostics;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    public interface IProcess
    {
        Process Start(string fileName);
    }
}
