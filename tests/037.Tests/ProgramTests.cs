/*
 * Runs the converter as a separate dotnet process on its own assembly and checks its exit codes
 * and the files it leaves behind. Run maps an exit code of 255 to -1, so that tests can assert -1
 * on every platform.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace MdbConverter.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void BadArgumentsExitMinusOne()
        {
            // A source file that does not exist counts as a bad argument.
            Assert.Equal(-1, Run("/format:sqlite no-such-file.mdb"));
        }

        [Fact]
        public void MdfOutputDoesNotDeleteAnMdfSource()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string mdf = Path.Combine(dir, "Db.mdf");
            File.WriteAllText(mdf, "data");
            // The exit code is ignored here; the test only checks that the .mdf source survives.
            Run("\"" + mdf + "\" /format:mdf");
            Assert.True(File.Exists(mdf));
        }

        [Fact]
        public void SourceThatIsNeitherMdbNorMdfIsRefusedAndLeavesTheOutputInPlace()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string source = Path.Combine(dir, "Db.txt");
            File.WriteAllText(source, "data");
            // A file named like the output, present beforehand, shows whether the refused run
            // touches it.
            File.WriteAllText(Path.Combine(dir, "Db.sqlite"), "earlier output");
            Assert.Equal(-1, Run("\"" + source + "\""));
            Assert.True(File.Exists(Path.Combine(dir, "Db.sqlite")));
        }

        static int Run(string args)
        {
            string dll = typeof(DbFactory).Assembly.Location;
            var psi = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + args) { RedirectStandardOutput = true, UseShellExecute = false };
            using (var p = Process.Start(psi))
            {
                // Standard output is read to its end before waiting, so the child cannot block on
                // a full pipe while the test waits for it to exit.
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // On Unix an exit status is cut to 0 to 255, so an exit code of -1 arrives as 255.
                return p.ExitCode == 255 ? -1 : p.ExitCode;
            }
        }
    }
}
