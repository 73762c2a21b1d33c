using System;

namespace MigrationCore
{
    /// <summary>
    /// LogItem Object
    /// </summary>
    /// <remarks>
    /// To use this class to create an item the following parameters are required:
    /// 1. Message: The message that will appear in the log file
    /// 2. MessageType: The type of header of the message that will appear in the log file
    /// 3. Success: Specifies if the message is an error, this will appear in red in the log file
    /// 4. ShouldLog: specifies to the LogManager if the item should be appended to the log file
    /// </remarks>
    public class LogItem
    {
        /// <summary>
        /// These defaults describe a logged, successful plain message. Set Success false to show
        /// the line in red, or ShouldLog false to leave it out of the file.
        /// </summary>
        public LogItem()
        {
            Success = true;
            MessageType = LogItemType.Message;
            ShouldLog = true;
        }
        public string Message { get; set; }
        public LogItemType MessageType { get; set; }
        public bool Success { get; set; }
        public bool ShouldLog { get; set; }
    }
}
