using System;

namespace Autodesk.RevitExtractor.Data
{
    /// <summary>
    /// The class stores event arguments for event OnProgressChanged in classes: 
    /// WorkingSetExtractor and SchedulesExtractor
    /// </summary>
    internal class ProgressEventArgs
    {
        /// <summary>
        /// The string contains the message that will be shown on GUI
        /// </summary>
        private String _message;

        /// <summary>
        /// The value contains the percents value that will be set to the GUI
        /// progress bar Value. It would be in 0..100 interval
        /// </summary>
        private int _progress;

        /// <summary>
        /// Getter and setter for _message data member
        /// </summary>
        public String Message
        {
            // Progress is not clamped here; the 0..100 range is only a convention for callers.
            get
            {
                return _message;
            }

            set
            {
                _message = value;
            }
        }

        /// <summary>
        /// Getter and setter for _progress data member
        /// </summary>
        public int Progress
        {
            get
            {
                return _progress;
            }

            set
            {
                _progress = value;
            }
        }
    }
}
