/*
 * Collects connection strings from command-line arguments and runs a diagnostic on each one,
 * returning the number of problems found as the process exit code. Each argument can be a raw
 * connection string, an XML configuration file whose data sources are read and path-resolved, or
 * an .mdf or .sqlite database file that gets a connection string built for it. ParseArgs fills the
 * shared static list, and Main then walks it, so parsing must succeed before the diagnostic loop
 * runs. A module initializer hooks an assembly resolver that loads DbConnDiagnostics from an
 * embedded resource.
 */
using DbConnDiagnostics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace DbConnDiagnosticsCli
{
    class Program
    {
        /// <summary>
        /// Stays null until ParseArgs accepts the arguments; Main reads it only after ParseArgs has
        /// returned true.
        /// </summary>
        static List<string> connStrList;

        /// <summary>
        /// Static constructor to ensure that our bindings will be correctly redirected .
        /// </summary>
        static Program()
        {
            // AssemblyResolve fires only after normal probing fails to find an assembly, so this
            // handler is a fallback, not an override.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        /// <summary>
        /// Compiling Main already loads DbConnDiagnostics, so the static constructor runs when the
        /// module loads, before Main is compiled.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterAssemblyResolve()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Program).TypeHandle);
        }

        /// <summary>
        /// Reduces the requested name to a file name. For example, "DbConnDiagnostics, Version=…,
        /// Culture=neutral" becomes "DbConnDiagnostics.dll", and a bare "DbConnDiagnostics.dll" has
        /// ".dll" stripped and then re-added. Any other assembly gets null, which leaves resolution
        /// to the runtime.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Check for the assembly name.
            string AssemblyName = args.Name.Contains(',') ? args.Name.Substring(0, args.Name.IndexOf(',')) : args.Name.Replace(".dll", "");
            AssemblyName += ".dll";
            if (AssemblyName == "DbConnDiagnostics.dll")
            {
                // This is where we actually load the assemblies.
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("DbConnDiagnosticsCli." + AssemblyName))
                using (var bin_reader = new MemoryStream())
                {
                    // Assembly.Load takes a byte array, so the resource stream is copied into
                    // memory first.
                    stream.CopyTo(bin_reader);
                    var assembly = Assembly.Load(bin_reader.ToArray());
                    return assembly;
                }
            }
            return null;
        }

        /// <summary>
        /// The exit code is 1 for a usage error. Otherwise it is the count of targets whose
        /// diagnostic reported a problem or threw. A usage error and a single problem therefore
        /// both yield 1.
        /// </summary>
        static int Main(string[] args)
        {
            int numProblem = 0;
            if (!ParseArgs(args))
            {
                PrintConsoleInfo();
                numProblem = 1;//usage error
                return numProblem;
            }

            foreach (string connStr in connStrList)
            {
                try
                {
                    IDbConnectionDiagnostics diag = DbConnectionDiagnosticsFactory.Get(connStr);
                    // A true result means a problem was found. Its message goes to standard error,
                    // while exception messages below go to standard output.
                    if (diag.Diagnose())
                    {
                        Console.Error.WriteLine("Diagnostic for [{0}]: {1}", connStr, diag.DiagnosticMessage);
                        numProblem++;
                    }
                    else
                    {
                        Console.WriteLine("Diagnostic for [{0}]: could not find any problem", connStr);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    numProblem++;
                }
            }

            return numProblem;
        }

        #region Parse Cli Arguments
        /// <summary>
        /// Returns false when there are no arguments, when the first one is "/?", or when no
        /// argument yields a connection string. Arguments that match none of the three tests,
        /// including paths to missing files, are silently dropped.
        /// </summary>
        private static bool ParseArgs(string[] args)
        {
            bool valid = args != null && args.Length > 0 && args[0] != "/?";
            if (valid)  // Ok it makes sense to carry on
            {
                //let's assume we have A LOT of connection strings
                connStrList = new List<string>(args.Length);
                // The order of the tests matters. A file path containing '=' or ';' is taken as a
                // connection string before any file check runs.
                foreach (string arg in args)
                {
                    if (IsConnectionString(arg))
                    {
                        connStrList.Add(arg);
                    }
                    else if (IsConfigFile(arg))
                    {
                        //build connecion string from config file
                        connStrList.AddRange(GetConnectionStringListFromConfig(arg));
                    }
                    else if (IsDbFile(arg))
                    {
                        //build connecion string from database file
                        connStrList.Add(GetConnectionStringFromFile(arg));
                    }

                    // ignore other parameters
                }


                // A config file with no usable data sources still counts as nothing collected,
                // which leads to the usage message.
                valid = connStrList.Count > 0;
            }
            return valid;
        }

        /// <summary>
        /// Skips data sources whose value does not look like a connection string, and the one named
        /// AstorDatabase in any letter case. Relative database paths in the rest are resolved
        /// against the data directory.
        /// </summary>
        private static IEnumerable<string> GetConnectionStringListFromConfig(string configFilePath)
        {
            string dataDir = GetDataPath(configFilePath);
            List<string> connString = new List<string>(20);
            foreach (AdvanceSteelDataSource ds in GetASDatasources(configFilePath))
            {
                string connStr = ds.Value;
                if (IsConnectionString(connStr) && String.Compare(ds.Name, "AstorDatabase", StringComparison.InvariantCultureIgnoreCase) != 0)
                {
                    ResolveRelativePathInConnectionString(ref connStr, dataDir);
                    connString.Add(connStr);
                }
            }

            return connString;
        }

        /// <summary>
        /// Rewrites the string only when the path is relative and the combined file exists. For
        /// example, dbPath "Data\x.mdf" with dataDir "C:\AS" becomes "C:\AS\Data\x.mdf". Replace
        /// swaps every occurrence of the relative text.
        /// </summary>
        private static bool ResolveRelativePathInConnectionString(ref string connStr, string dataDir)
        {
            bool ret = false;
            string dbPath = GetDatabasePath(connStr);
            if (!string.IsNullOrWhiteSpace(dbPath) && !Path.IsPathRooted(dbPath))
            {
                string resolvedPath = Path.Combine(dataDir, dbPath);
                if (File.Exists(resolvedPath))
                {
                    connStr = connStr.Replace(dbPath, resolvedPath);
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Each ';'-separated part must split into exactly two pieces on '='. The value must
        /// contain ".mdf" or ".sqlite" after its first character. For example, "Data
        /// Source=db.sqlite;Version=3" gives "db.sqlite". The first match wins, and empty means
        /// none was found.
        /// </summary>
        private static string GetDatabasePath(string connStr)
        {
            string ret = string.Empty;
            foreach (var item in connStr.Split(';'))
            {
                string[] kv = item.Split('=');
                if (kv.Length == 2)
                {
                    if (kv[1].IndexOf(".mdf", StringComparison.InvariantCultureIgnoreCase) > 0 ||
                        kv[1].IndexOf(".sqlite", StringComparison.InvariantCultureIgnoreCase) > 0)
                    {
                        ret = kv[1].Trim();
                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Uses the config file's folder, or its parent when that folder is named Configuration.
        /// For example, C:\AS\Configuration\DatabaseConfiguration.xml gives C:\AS.
        /// </summary>
        private static string GetDataPath(string configFilePath)
        {
            DirectoryInfo parentDir = Directory.GetParent(configFilePath);
            string dataDir = parentDir.FullName;
            if (String.Compare(parentDir.Name, "Configuration", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                dataDir = Directory.GetParent(dataDir).FullName;
            }
            return dataDir;
        }
        /// <summary>
        /// Deserializes the file with AdvanceSteel as the root type and returns its Items. Any
        /// failure is written to standard error and yields an empty array, so a bad file adds no
        /// connection strings instead of stopping the run.
        /// </summary>
        private static AdvanceSteelDataSource[] GetASDatasources(string configPath)
        {
            AdvanceSteelDataSource[] dss = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AdvanceSteel));
                using (FileStream fileStream = new FileStream(configPath, FileMode.Open, FileAccess.Read))
                {
                    AdvanceSteel as_cfg = (AdvanceSteel)serializer.Deserialize(fileStream);
                    dss = as_cfg.Items;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Unable to read file {0}. Exception message: {1}", configPath, ex.Message);
                dss = new AdvanceSteelDataSource[0];
            }

            return dss;
        }

        /// <summary>
        /// Maps the extension to a provider-style connection string: .mdf attaches the file to
        /// LocalDB, and .sqlite uses a data source. ParseArgs calls this only after IsDbFile, so
        /// the exception is reached only through other callers.
        /// </summary>
        private static string GetConnectionStringFromFile(string arg)
        {
            string fileExtension = Path.GetExtension(arg);
            if (String.Compare(fileExtension, ".mdf", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return @"Server=(LocalDB)\MSSQLLocalDB;Integrated Security=true;AttachDbFileName=" + arg;
            }
            else if (String.Compare(fileExtension, ".sqlite", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return @"data source=" + arg;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// True only for an existing file whose extension is .mdf or .sqlite in any letter case.
        /// </summary>
        private static bool IsDbFile(string arg)
        {
            bool ret = false;
            if (File.Exists(arg))
            {
                // check extension
                string fileExtension = Path.GetExtension(arg);
                if (String.Compare(fileExtension, ".mdf", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                    String.Compare(fileExtension, ".sqlite", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// True only for an existing file with an .xml extension in any letter case. The file's
        /// content is not checked here.
        /// </summary>
        private static bool IsConfigFile(string arg)
        {
            bool ret = false;
            if (File.Exists(arg))
            {
                // check extension
                string fileExtension = Path.GetExtension(arg);
                if (String.Compare(fileExtension, ".xml", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// A single '=' or ';' anywhere in the text is enough to count it as a connection string.
        /// </summary>
        private static bool IsConnectionString(string arg)
        {
            if (arg.Contains('=') || arg.Contains(';'))
            {
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Printed when ParseArgs rejects the arguments, just before Main returns 1.
        /// </summary>
        private static void PrintConsoleInfo()
        {
            Console.WriteLine("|-----------------------------------------------------------------------------------------------------------------|");
            Console.WriteLine("| Usage:                                                                                                          |");
            Console.WriteLine("| DbConnDiagnosticsCli [DatabaseConfiguration.xml file path] and/or [db file2 path] and/or [connectionString1]    |");
            Console.WriteLine("| DbConnDiagnosticsCli \"c:\\SomeDb.mdf\" \"c:\\SomeDb.sqlite\"                                                         |");
            Console.WriteLine("| DbConnDiagnosticsCli \"Server=(LocalDB)\\MSSQLLocalDB;Integrated Security=true;AttachDbFileName=c:\\SomeDb.mdf\"    |");
            Console.WriteLine("| DbConnDiagnosticsCli \"c:\\DatabaseConfiguration.xml\"                                                             |");
            Console.WriteLine("|-----------------------------------------------------------------------------------------------------------------|");
        }
    }
}
