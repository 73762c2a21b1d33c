using System;
using System.IO;
using Newtonsoft.Json;
using Autodesk.Revit.DB;
using Autodesk.ExtractorUtility;
using RevitExtractor.Interop;

namespace Autodesk.RevitExtractor.Data
{
    /// <summary>
    /// Class <c>JsonDataDumper</c> implements function of dump entities and related exception details to json file locally in clients
    /// to help locate local failure in DesignAutomationService
    /// </summary>
    internal class JsonDataDumper : System.IDisposable
    {
        // whether enable writing failed entities into local json file
        private bool _enabled = false;
        /// <summary>
        /// Stays StreamWriter.Null when dumping is disabled, and every write path checks _enabled
        /// first, so that writer is never written to.
        /// </summary>
        private StreamWriter _sw = StreamWriter.Null;

        /// <summary>
        /// Constructor of JsonDataDumper
        /// </summary>
        /// <param name="enabled">whether enable dumping data</param>
        /// <param name="name">name of temp File</param>
        public JsonDataDumper(bool enabled, string name)
        {
            _enabled = enabled;
            if (_enabled)
            {
                // The file name carries the UTC time to the minute, so two dumpers with the same
                // name opened in the same minute get the same path.
                string path = Path.Combine(ConvertionOptions.DEFAULT_LOG_PATH, name + DateTime.UtcNow.ToString("yyyy-MM-dd HH_mm") + ".json");
                _sw = new StreamWriter(path);
                // Opens a JSON object with a "data" array; Dispose writes the closing brackets, so
                // the file is valid JSON only after disposal.
                _sw.WriteLine("{\r\n  \"data\": [");
            }
        }

        /// <summary>
        /// Dump specific entity into local json file, provided client with configuration
        /// </summary>
        /// <param name="entity">entity value to dump</param>
        /// <param name="trailingComma">whether add a comma after this entity to separate with next one</param>
        public void Dump(object entity, bool trailingComma)
        {
            if (!_enabled)
            {
                return;
            }

            string jsonString = JsonConvert.SerializeObject(entity, Newtonsoft.Json.Formatting.Indented);
            // The caller must pass false for the last entity only; otherwise the array ends in a
            // trailing comma or runs two objects together.
            if (trailingComma)
            {
                _sw.Write(jsonString + ",");
            }
            else
            {
                _sw.Write(jsonString);
            }
        }

        public void Dispose()
        {
            if (_enabled)
            {
                // Closes the array and object opened in the constructor before the stream is
                // released.
                _sw.WriteLine("]\r\n}");
                _sw.Dispose();
            }
        }
    }
}
