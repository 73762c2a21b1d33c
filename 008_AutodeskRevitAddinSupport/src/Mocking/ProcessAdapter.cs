/*
 * Implements IProcess by starting the given file name through the operating system shell.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    [ExcludeFromCodeCoverage(Justification = "Concreted wrapper, no unit tests")]
    public class ProcessAdapter : IProcess
    {
        public Process Start(string fileName)
        {
            // UseShellExecute set to true lets the shell open documents and URLs with their
            // associated application, not only executables.
            var info = new ProcessStartInfo
            {
                FileName = fileName,
                UseShellExecute = true
            };

            return Process.Start(info);
        }
    }
}
