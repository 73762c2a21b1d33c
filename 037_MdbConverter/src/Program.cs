/*
 * Command-line entry point. It parses a source path and output formats, starts a log file next to
 * the source, and works out the output paths, moving existing output files aside as .old copies.
 * It then reads the source once and runs one converter for each output. Log messages go both to
 * the log file and to the console, and any unhandled exception is logged and ends the process with
 * exit code 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace MdbConverter
{
    class Program
    {
        static Logging log;
        /// <summary>
        /// For each database format in list creates an database file in output path with specific database format
        /// </summary>
        /// <param name="formatSpecList">a list with database formats in which input database will be converted into. Valid formats are sqlite and mdf</param>
        /// <param name="mdbPath">full path of mdb input file.</param>
        /// <param name="outputDbs">reference to a list of strings. The list will contian outputs files after execution. Old files will be renamed.</param>
        private static void GetOuputDbs(List<string> formatSpecList, string mdbPath, ref List<string> outputDbs)
        {
            // Format names other than "sqlite" and "mdf" are ignored, and each output path is
            // added only once even if its format is listed twice.
            foreach (string currentSpec in formatSpecList)
            {
                if (currentSpec == "sqlite")
                {
                    string sqlitePath = Path.ChangeExtension(mdbPath, ".sqlite");
                    if (!outputDbs.Contains(sqlitePath))
                    {
                        if (File.Exists(sqlitePath))
                        {
                            // The existing output is copied to "<name>.old", overwriting any
                            // earlier .old copy, and then deleted so the converter starts from a
                            // new file.
                            File.Copy(sqlitePath, sqlitePath + ".old", true);
                            File.Delete(sqlitePath);
                        }
                        outputDbs.Add(sqlitePath);
                    }
                }
                else if (currentSpec == "mdf")
                {
                    string mdfPath = Path.ChangeExtension(mdbPath, ".mdf");
                    // A source that is itself an .mdf never gets an .mdf output, since that would
                    // overwrite the input.
                    if (!outputDbs.Contains(mdfPath) && !string.Equals(mdfPath, mdbPath, StringComparison.OrdinalIgnoreCase))
                    {
                        if (File.Exists(mdfPath))
                        {
                            File.Copy(mdfPath, mdfPath + ".old", true);
                            File.Delete(mdfPath);
                            // Example: "C:\db\Parts.mdf" gives the log file "C:\db\Parts_log.ldf".
                            // That file is moved aside as well.
                            string mdfLogName = mdfPath.Replace(".mdf", "_log.ldf");
                            if (File.Exists(mdfLogName))
                            {
                                File.Copy(mdfLogName, mdfLogName + ".old", true);
                                File.Delete(mdfLogName);
                            }
                        }
                        outputDbs.Add(mdfPath);
                    }
                }
            }
        }
        private static void initializeLogging(string logFile)
        {
            if (System.IO.File.Exists(logFile))
                System.IO.File.Delete(logFile);
            log = new Logging(logFile);
        }
        public static void logMessage(string p)
        {
			// Before initializeLogging runs, messages reach only the console.
			if (log != null)
            log.LogMessage(p);
            Console.WriteLine(p);
        }
        static int Main(string[] args)
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(ExceptionHandler);
            int ret = 0;
            string mdbPath = string.Empty;
            bool skipObsolete = false;

            List<string> formatSpec = new List<string>();
            if (!parseCmdLine(args, out mdbPath, out formatSpec, out skipObsolete))
            {
                printUsage();
                ret = -1;
            }
            else
            {
                // ChangeExtension with "log" turns "C:\db\Parts.mdb" into "C:\db\Parts.log".
                initializeLogging(Path.ChangeExtension(mdbPath, "log"));
                List<string> outputDbs = new List<string>();
                GetOuputDbs(formatSpec, mdbPath, ref outputDbs);
                // parseCmdLine has already checked that this reader is not null.
                IDbReader dbSource = DbReaderFactory.GetReader(mdbPath, skipObsolete);
                foreach (string dbDestination in outputDbs)
                {
                    // The reader caches its DataSet, so every output is written from the same
                    // in-memory data, read once from the source.
                    DbConverter dbConverter = DbFactory.Get(dbDestination, dbSource.GetDataset());
                    dbConverter.convert();
                }
            }
            return ret;
        }


        private static void printUsage()
        {
            System.Console.WriteLine("--------------------------------------------------------------------------");
            System.Console.WriteLine("---------------MdbConverter usage information------------------------");
            System.Console.WriteLine("Convert a given Microsoft database (mdb or mdf) to specified database file format");
            System.Console.WriteLine("New database(s) will be saved in same location with the given database");
            System.Console.WriteLine("Parameters: {0}.exe dbPath [/format:sqlite,mdf] [/skipObsolete]", Assembly.GetExecutingAssembly().GetName().Name);
            System.Console.WriteLine("For SQLite format use /format:sqlite");
            System.Console.WriteLine("For SQLServer format use /format:mdf");
            System.Console.WriteLine("If /format: is missing the sqlite format is used");
            System.Console.WriteLine("Example: {0}.exe c:\\MyDb.mdb", Assembly.GetExecutingAssembly().GetName().Name);
            System.Console.WriteLine("Above line convert MyDb.mdb to MyDb.sqlite");
            System.Console.WriteLine("----------------------------------------------------------------------------");

        }
        private static bool parseCmdLine(string[] args, out string mdbPath, out List<string> formatSpec, out bool skipObsolete)
        {
            mdbPath = string.Empty;
            formatSpec = new List<string>();
            skipObsolete = false;
            // Arguments may come in any order. If several arguments are existing files, the last
            // one becomes the source.
            foreach (string arg in args)
            {
                if (arg.StartsWith("/format:"))
                {
                    string formatSpecString = arg.Substring("/format:".Length);
                    // Example: "/format:sqlite,mdf" adds both "sqlite" and "mdf". The values are
                    // not trimmed, so "sqlite, mdf" adds " mdf", which GetOuputDbs ignores.
                    string[] formatSpecArray = formatSpecString.Split(new char[] { ',' });
                    formatSpec.AddRange(formatSpecArray);
                    continue;
                }
                if (arg == "/skipObsolete")
                {
                    skipObsolete = true;
                    continue;
                }
                if (File.Exists(arg))
                {
                    mdbPath = arg;
                }
            }
            // Without /format the output is SQLite. After this the list is never empty, so success
            // depends only on the source file existing and being one a reader opens (.mdb or .mdf).
            if (formatSpec.Count == 0)
                formatSpec.Add("sqlite");
            return File.Exists(mdbPath) && formatSpec.Count > 0 && DbReaderFactory.GetReader(mdbPath, skipObsolete) != null;
        }
        static void ExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            // The process exits with 1 here, whereas a bad command line makes Main return -1.
            Exception e = (Exception)args.ExceptionObject;
            Program.logMessage("Exception caught : " + e.Message);
            Environment.Exit(1);
        }
    }
}
