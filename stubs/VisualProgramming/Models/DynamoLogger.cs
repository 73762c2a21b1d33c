// Stand-in for the visual-programming host's log (its logger class).
using System;

namespace Dynamo.Logging
{
    public class DynamoLogger
    {
        public void Log(string message, LogLevel level)
        {
            Console.WriteLine("host log [" + level + "]: " + message);
        }
    }
}
