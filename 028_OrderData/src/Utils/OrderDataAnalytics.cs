/*
 * Collects named size and timing measurements in one shared instance and appends them as a CSV row
 * to a file beside the executing assembly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace OrderData.Utils
{
    public class OrderDataAnalytics
    {
        private static OrderDataAnalytics m_instance;
        /// <summary>
        /// Created lazily on first access. Values persist in the same dictionary across writes, so
        /// each CSV row repeats any field not overwritten since the last write.
        /// </summary>
        public static OrderDataAnalytics Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new OrderDataAnalytics();
                }

                return m_instance;
            }
        }

        private OrderDataAnalytics() { }

        private Dictionary<string, string> data = new Dictionary<string, string>();

        public void RecordFileName(string fileName)
        {
            // Commas would break the CSV columns, so they are replaced with dashes.
            data[$"File Name"] = fileName.Replace(',', '-');
        }

        public void RecordFileSize(int numBytes)
        {
            // Stored in kilobytes with invariant formatting, so 1536 bytes becomes 1.5 in any user
            // culture.
            data[$"File Size(KB)"] = (numBytes / 1024.0).ToString(CultureInfo.InvariantCulture);
        }

        public void RecordDownloadTime(double seconds)
        {
            data[$"Download Time(s)"] = seconds.ToString(CultureInfo.InvariantCulture);
        }

        public void RecordCreationStatus(string status)
        {
            data[$"Creation Status"] = status;
        }

        public void RecordCreationTime(double seconds)
        {
            data[$"Creation Time(s)"] = seconds.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rewrites the whole file: existing text is read back, written again, and one row is
        /// appended. The header is written only when the file is missing or empty. Aggregate
        /// without a seed throws InvalidOperationException if nothing has been recorded.
        /// </summary>
        public void WriteToLocalCSV(string fileName)
        {
            string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileName);
            string dataString = string.Empty;
            if (File.Exists(path))
            {
                StreamReader sr = new StreamReader(path);
                dataString = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
            }

            string header = data.Keys.Aggregate((x , y) => x + "," + y);
            string content = data.Values.Aggregate((x, y) => x + "," + y);
            StreamWriter sw = new StreamWriter(path);
            if (string.IsNullOrEmpty(dataString))
            {
                sw.WriteLine(header);
            }
            else
            {
                sw.Write(dataString);
            }
            sw.WriteLine(content);
            sw.Close();
            sw.Dispose();
        }
    }
}
