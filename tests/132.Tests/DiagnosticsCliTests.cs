/*
 * Runs the built diagnostics command-line program as a child dotnet process and checks its exit
 * code and its text. Run returns the exit code together with stdout and stderr joined, so
 * assertions do not depend on which stream a message goes to. One test feeds a configuration XML
 * with broken, missing and malformed data sources; the other gives a file that does not exist.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace DbConnDiagnosticsCli.Tests
{
    public class DiagnosticsCliTests
    {
        static (int code, string output) Run(string workDir, params string[] args)
        {
            // The program's own output folder, where its library is only an embedded resource.
            string dll = Path.Combine(Path.GetDirectoryName(typeof(DiagnosticsCliTests).Assembly.Location), "DbConnDiagnosticsCli.dll")
                .Replace(Path.Combine("tests", "132.Tests"), "132_DbConnDiagnosticsCli");
            var psi = new ProcessStartInfo("dotnet") { WorkingDirectory = workDir, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            psi.ArgumentList.Add(dll);
            foreach (string a in args) psi.ArgumentList.Add(a);
            using (var p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                return (p.ExitCode, output);
            }
        }

        [Fact]
        public void ConfigurationEntriesAreDiagnosedAndProblemsCounted()
        {
            // The test gets a fresh temporary folder, used as the working directory. bad.sqlite
            // holds 200 'x' characters, which is not a readable database, and missing.sqlite is
            // never created.
            string dir = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(dir, "Configuration"));
            File.WriteAllText(Path.Combine(dir, "bad.sqlite"), new string('x', 200));
            File.WriteAllText(Path.Combine(dir, "Configuration", "DatabaseConfiguration.xml"),
                "<AdvanceSteel>" +
                "<DataSource Name=\"Profiles\" Value=\"Data Source=bad.sqlite\" />" +
                "<DataSource Name=\"Rules\" Value=\"Data Source=missing.sqlite\" />" +
                "<DataSource Name=\"AstorDatabase\" Value=\"Data Source=bad.sqlite\" />" +
                "<DataSource Name=\"Plain\" Value=\"not a connection string\" />" +
                "</AdvanceSteel>");

            // The configuration path is relative, so it resolves against the working directory, as
            // do the relative Data Source files.
            var (code, output) = Run(dir, Path.Combine("Configuration", "DatabaseConfiguration.xml"));

            // These four entries give exit code 2, and the unreadable file is reported by its full
            // path under the temporary folder.
            Assert.Equal(2, code);
            Assert.Contains(Path.Combine(dir, "bad.sqlite") + " cannot be read", output);
            Assert.Contains("missing.sqlite does not exist", output);
        }

        [Fact]
        public void NothingUsableIsAUsageError()
        {
            var (code, output) = Run(Path.GetTempPath(), "no-such-file.sqlite");
            // A path that does not exist gives exit code 1 and the usage text.
            Assert.Equal(1, code);
            Assert.Contains("Usage:", output);
        }
    }
}
