using System.Collections.Generic;
using System.IO;

namespace MigrationCore
{
    /// <summary>
    /// Writes LogItems as a single HTML page, indenting titles, subtitles and messages by level.
    /// </summary>
    public static class LogManager
    {
        /// <summary>
        /// Builds the Log File from the log list provided
        /// </summary>
        /// <param name="logs">List of LogItems</param>
        /// <param name="path">Path where the log will be generated, including file name and extension</param>
        /// <param name="logName">The client specific file name</param>
        /// <returns></returns>
        public static bool BuildLogFile(List<LogItem> logs, string path, string logName)
        {
            try
            {
                List<string> html = new List<string>();
                html.AddRange(BuildFileStart(logName));
                html.Add(BuildTitle(logName));
                foreach (LogItem log in logs)
                {
                    if (log.ShouldLog)
                        html.Add(BuildLine(log));
                }
                html.AddRange(BuildFileEnding());
                // Overwrites any file already at path. StreamWriter's default UTF-8 encoding
                // agrees with the page's meta charset.
                using (StreamWriter fs = new StreamWriter(path))
                {
                    foreach (string item in html)
                    {
                        fs.WriteLine(item);
                    }
                }
            }
            catch (System.Exception)
            {

                return false;
            }
            return true;
        }

        private static string BuildTitle(string logName)
        {
            return string.Format("<h1>{0}</h1>", logName);
        }
        /// <summary>
        /// Each template keeps a {0} slot inside the opening tag for the error class. For example,
        /// a failed title becomes &lt;h2 class="error"&gt; text &lt;/h2&gt;. The message is joined
        /// in as a format argument, so braces in a message are written as they are.
        /// </summary>
        private static string BuildLine(LogItem log)
        {
            string line = "";
            switch (log.MessageType)
            {
                case LogItemType.Title:
                    line = "<h2{0}> {1} </h2>";
                    break;
                case LogItemType.Subtitle:
                    line = "<h3{0}> {1} </h3>";
                    break;
                case LogItemType.Message:
                    line = "<label{0}> {1} </label></br>";
                    break;
                // An unknown MessageType yields an empty line.
                default:
                    break;
            }
            if (!log.Success)
                line = string.Format(line, " class=\"error\"", log.Message);
            else
                line = string.Format(line, "", log.Message);
            return line;
        }

        private static List<string> BuildFileStart(string logName)
        {
            return new List<string>
            {
                "<!DOCTYPE html>",
                "<html>",
                "<head>",
                "<meta charset=utf-8>",
                "<title>" + Properties.Resource.MigrationLog + "</title>",
                "<style>",
                "label {padding-left: 60px;}",
                "h1{color:blue;margin:0px;}",
                "h2 {padding-left: 20px;margin:0px;}",
                "h3 {padding-left: 40px;margin:0px;}",
                ".error {color:red;}",
                "</style>",
                "</head>",
                "<body>"
            };
        }

        private static List<string> BuildFileEnding()
        {
            return new List<string>
            {
                "</body>",
                "</html>"
            };
        }
    }
}
