// The steel-detailing host's stand-in: puts the host's assemblies where plug-ins look them up by path.
using System;
using System.Diagnostics;
using System.IO;

namespace SteelHost
{
    public static class HostAssemblies
    {
        /// <summary>
        /// Plug-ins load the platform core (accoremgd) from beside the host executable and the steel API (ASMgd)
        /// from beside themselves, joining folder and name with a backslash; a copy of each stand-in is placed at
        /// exactly that path (a plain file name off Windows).
        /// </summary>
        public static void Place(string pluginPath)
        {
            string exeDir = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            Copy(typeof(Autodesk.AutoCAD.ApplicationServices.Core.Application).Assembly.Location, exeDir + @"\accoremgd.dll");
            Copy(typeof(Autodesk.AdvanceSteel.CADAccess.FilerObject).Assembly.Location, Path.GetDirectoryName(Path.GetFullPath(pluginPath)) + @"\ASMgd.dll");
        }

        private static void Copy(string source, string target)
        {
            try
            {
                if (!File.Exists(target) || File.GetLastWriteTimeUtc(target) < File.GetLastWriteTimeUtc(source))
                    File.Copy(source, target, true);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Console.Error.WriteLine("Cannot place " + target + ": " + e.Message);
            }
        }
    }
}
