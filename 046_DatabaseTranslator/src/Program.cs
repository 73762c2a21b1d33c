/*
 * Entry point. It parses the arguments, sets up optional file logging, checks the language index
 * and that the database opens, then runs the translator. Exit codes are 0 after a completed run, 2
 * when the translator throws, and 3 with usage text when validation fails. An unhandled exception
 * on any thread, workers included, is logged and the database detached before the process ends.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;

namespace DatabaseTranslator
{
    public class Program
    {
        public static List<int> DoNotDropLanguageIndexes
        {
            get { return Program.doNotDropLanguageIndexes; }
        }

        public static string DatabasePath
        {
            get { return Program.databasePath; }
        }

        /// <summary>
        /// Language groups whose columns are kept although they would otherwise be dropped; filled
        /// from /DoNotDrop and read by TranslationInfo.
        /// </summary>
        static List<int> doNotDropLanguageIndexes = new List<int>();

        static void parseCommandLineArguments(string[] args)
        {
            // With fewer than two arguments nothing is set, so the language index stays 0 and
            // validation fails.
            if (args.Length < 2)
                return;

            databasePath = Path.GetFullPath(args[0]);
            for (int i = 1; i < args.Length; i++)
            {
                // Anything not starting with a slash is ignored; option names match regardless of
                // case.
                if (!args[i].StartsWith("/"))
                    continue;

                if (String.Compare(args[i],"/Execute",true) == 0 && (i < args.Length - 1))
                {
                    i++;
                    // The value after /Execute is consumed here; a non-number leaves the index at
                    // 0.
                    Int32.TryParse(args[i], out languageIndex);
                }
                else if (String.Compare(args[i], "/Log", true) == 0)
                {
                    // if Log argument is found turn on logging 
                    logPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    enableLogging = true;
                }
                else if (args[i].StartsWith("/DoNotDrop:", StringComparison.InvariantCultureIgnoreCase))
                {
                    // /DoNotDrop:10,25 adds 10 and 25; entries that are not integers are skipped.
                    string[] toBeSaved = args[i].Substring("/DoNotDrop:".Length).Split(',');
                    foreach (string s in toBeSaved)
                    {
                        int idx = 0;
                        if (Int32.TryParse(s, out idx))
                            doNotDropLanguageIndexes.Add(idx);
                    }
                }
            }
        }

        static bool isValid()
        {
            // Index 0 is rejected because group 0 holds the language-independent columns.
            if (languageIndex < 1)
            {
                logMessage(String.Format("Wrong language index argument '{0}'! It should be positive number", languageIndex));
                return (false);
            }

            if (!DatabaseUtilities.checkConnection(databasePath))
            {
                logMessage(String.Format("Cannot connect to database '{0}'!", databasePath));
                return (false);
            }

            return (true);
        }

        static string databasePath;
        static int languageIndex;
        static Logging log = null;

        static bool enableLogging;
        static string logPath;


        /// <summary>
        /// Writes to the console until a log file has been opened, which only happens after
        /// argument parsing.
        /// </summary>
        public static void logMessage(string p)
        {
            if (log == null)
            {
                Console.WriteLine(p);
                return;
            }
            log.LogMessage(p);
        }

        static void printApplicationUsageInfo()
        {
            Console.WriteLine("---------------------------------------------------------------------------");
            Console.WriteLine("---------------DatabaseTranslator usage information------------------------");
            Console.WriteLine("Translate a given database and drop laguage columns except the ones specified in the /DoNotDrop");
            Console.WriteLine("If languageIndex is positive but out of range tool will skip translation deleting the language columns except the ones specified in the /DoNotDrop");
            Console.WriteLine("Parameters: {0} dbPath /Execute languageIndex [/Log] [/DoNotDrop:langIdx1,langIdx2...]", System.Reflection.Assembly.GetExecutingAssembly().GetName().Name);
            Console.WriteLine("Example: c:\\MyDb.mdf /Execute 1 /log /DoNotDrop:10,25");
            Console.WriteLine("----------------------------------------------------------------------------");
        }

        static int Main(string[] args)
        {
            int retVal = -1; // initialize error
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(ExceptionHandler);
            parseCommandLineArguments(args);
            initializeLogging();
            if (isValid())
            {
                try
                {
                    DatabaseTranslator dt = new DatabaseTranslator(languageIndex);
                    dt.TranslateAll();
                    retVal = 0;
                }
                catch (Exception ex)
                {
                    logMessage(ex.Message);
                    retVal = 2;
                }
            }
            else {
                printApplicationUsageInfo();
                retVal = 3;
            }
            return retVal;
        }

        static void ExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            Exception e = (Exception)args.ExceptionObject;
            logMessage("Exception caught : " + e.Message);
            // Detaching here releases the attached database file even when a worker thread fails.
            DatabaseUtilities.detachDatabase();
        }

        static void initializeLogging()
        {
            // File logging needs /Log and an existing executable directory; otherwise messages go
            // to the console.
            if(enableLogging && Directory.Exists(logPath))
            {
                if (!logPath.EndsWith("\\"))
                    logPath += "\\";

                log = new Logging(logPath + Properties.Settings.Default.LogFileName);
            }
        }
    }
}
