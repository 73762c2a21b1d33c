/*
 * Keeps the window's size and position as JSON in the one file named at construction.
 * getWindowProps reads that file back and gives null unless both size and position are present,
 * and it also gives null on I/O, JSON or access errors. setWindowProps overwrites the file with
 * the given state.
 */
using System.IO;
using Newtonsoft.Json;

namespace Autodesk.LCASUIClient.Interop
{
    /// <summary>
    /// Keeps the page window's size and position between sessions in a JSON file.
    /// </summary>
    public class UiStateService
    {
        public class LcasWindowSize
        {
            public double Width { get; set; }
            public double Height { get; set; }
        }

        public class LcasWindowPosition
        {
            public double X { get; set; }
            public double Y { get; set; }
        }

        public class LcasWindowProps
        {
            public LcasWindowSize WindowSize { get; set; }
            public LcasWindowPosition WindowPosition { get; set; }
        }

        private readonly string _stateFilePath;

        public UiStateService(string stateFilePath)
        {
            _stateFilePath = stateFilePath;
        }

        /// <summary>
        /// The saved window state; null when none was saved or the file can't be read.
        /// </summary>
        public LcasWindowProps getWindowProps()
        {
            try
            {
                if (!File.Exists(_stateFilePath))
                    return null;
                var props = JsonConvert.DeserializeObject<LcasWindowProps>(File.ReadAllText(_stateFilePath));
                // Partial state counts as none. A file holding only "WindowSize" gives null, so
                // callers never get a half-filled object.
                return props?.WindowSize == null || props.WindowPosition == null ? null : props;
            }
            catch (System.Exception ex) when (ex is IOException || ex is JsonException || ex is System.UnauthorizedAccessException)
            {
                // Only these three exception kinds are caught here; any other error reaches the
                // caller.
                return null;
            }
        }

        public void setWindowProps(LcasWindowProps windowProps)
        {
            // Unlike the read, write failures are not caught and reach the caller.
            File.WriteAllText(_stateFilePath, JsonConvert.SerializeObject(windowProps));
        }
    }
}
