/*
 * Writes run messages to one log file under a session header. Writes are flushed at once and go
 * through a synchronized wrapper so worker threads can share the writer.
 */
using System;
using System.IO;

namespace DatabaseTranslator
{
    class Logging
    {
        public Logging(string fileName)
        {
            // Delete the file if it is older than a day.
            if (File.Exists(fileName))
            {
                FileInfo finfo = new FileInfo(fileName);
                DateTime TodayDate = DateTime.Now;
                TimeSpan span = TodayDate - finfo.CreationTime;
                if (span.TotalDays > 1)
                {
                    File.Delete(fileName);
                }
            }
            // AutoFlush is set on the StreamWriter before wrapping, since the synchronized wrapper
            // is a plain TextWriter.
            writer = File.AppendText(fileName);
            ((StreamWriter)writer).AutoFlush = true;
            writer = TextWriter.Synchronized(writer);
            dt = DateTime.Now;
        }


        ~Logging()
        {
        }

        bool insertHeader = true;
        public void LogMessage(String logMessage)
        {
            // The header, carrying the construction time, is written once before the first
            // message, so a run that logs nothing adds nothing to the file.
            if (insertHeader)
            {
                writer.WriteLine("---------------------------------------------------------");
                writer.WriteLine(string.Format("-----Sesion started at {0}-----",dt));
                writer.WriteLine("---------------------------------------------------------");
                insertHeader = false;
            }
            writer.WriteLine(logMessage);
        }

        private TextWriter writer = null;
        private DateTime dt;


    };
}
