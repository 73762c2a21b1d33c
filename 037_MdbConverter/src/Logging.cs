/*
 * Appends messages to a text log file. The first message of a session is preceded by a banner
 * holding the time the logger was created. A file whose creation time is more than a day old is
 * deleted when the logger is constructed.
 */
using System;
using System.IO;
namespace MdbConverter
{
    class Logging
    {
        System.IO.TextWriter writer;
        DateTime dt;
        /// <summary>
        /// Cleared after the banner is written, so the writer is opened only once, on the first
        /// message.
        /// </summary>
        bool insertHeader = true;
        string fileName = string.Empty;
        public Logging(string _fileName)
        {
            fileName = _fileName;
            if (System.IO.File.Exists(fileName))
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(fileName);
                // Example: a file created 30 hours ago gives 1.25 days and is deleted; one created
                // 20 hours ago is kept.
                if ((DateTime.Now - fi.CreationTime).TotalDays > 1.0)
                {
                    System.IO.File.Delete(fileName);
                }
            }
            dt = DateTime.Now;
        }
        ~Logging()
        {
        }
        public void LogMessage(string logMessage)
        {
            if (insertHeader)
            {
                initializeWriter();
                writer.WriteLine("---------------------------------------------------------");
                writer.WriteLine("-----Sesion started at {0}-----", dt);
                writer.WriteLine("---------------------------------------------------------");
                insertHeader = false;
            }
            writer.WriteLine(logMessage);
        }
        private void initializeWriter()
        {

            // AppendText keeps existing content. AutoFlush puts every line on disk immediately,
            // and the synchronized wrapper serializes concurrent writes.
            writer = System.IO.File.AppendText(fileName);
            ((System.IO.StreamWriter)writer).AutoFlush = true;
            writer = System.IO.TextWriter.Synchronized(writer);
        }
    }
}
