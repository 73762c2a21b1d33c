// Stand-in for the steel host's managed API: the "safe code" blocks around model changes (their nesting depth and the undo marks set).
namespace Autodesk.AdvanceSteel
{
    public static class LocalTransactionManager
    {
        public static int Depth { get; private set; }
        public static int UndoMarks { get; private set; }

        public static void BeginSafeCode() => Depth++;

        public static void BeginSafeCodeUndo()
        {
            UndoMarks++;
            Depth++;
        }

        public static void EndSafeCode()
        {
            if (Depth > 0)
                Depth--;
        }
    }
}
