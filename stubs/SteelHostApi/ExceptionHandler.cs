// Stand-in for the steel host's managed API: the handler of exceptions in plug-in code; it reports them (on stderr here), and inside a safe-code block also closes the block.
using System;

namespace Autodesk.AdvanceSteel
{
    public static class ExceptionHandler
    {
        public static void Handle(Exception e) => Console.Error.WriteLine("exception: " + e.GetType().Name + ": " + e.Message);

        public static void HandleSafeCode(Exception e)
        {
            Handle(e);
            LocalTransactionManager.EndSafeCode();
        }
    }
}
