// Stand-in for the CAD platform's editor API: the command line of a document.
namespace Autodesk.AutoCAD.EditorInput
{
    public class Editor
    {
        /// <summary>What the user types at the command line, in order (the host scripts it); none left means the prompt is cancelled.</summary>
        public static System.Collections.Generic.Queue<string> ScriptedInput { get; } = new System.Collections.Generic.Queue<string>();

        /// <summary>Selects what crosses a window; no drawing entities are shown here, so nothing is selected.</summary>
        public PromptSelectionResult SelectCrossingWindow(Geometry.Point3d corner1, Geometry.Point3d corner2)
        {
            return new PromptSelectionResult(PromptStatus.Error);
        }

        public void WriteMessage(string message)
        {
            System.Console.Write(message);
        }

        /// <summary>Asks for a text: the next scripted answer, or a cancelled prompt.</summary>
        public PromptResult GetString(string message)
        {
            System.Console.WriteLine(message);
            if (ScriptedInput.Count == 0) return new PromptResult(PromptStatus.Cancel, null);
            return new PromptResult(PromptStatus.OK, ScriptedInput.Dequeue());
        }

        /// <summary>Asks for one of the keywords: the next scripted answer when it is one of them (case ignored), else an error; none left cancels.</summary>
        public PromptResult GetKeywords(PromptKeywordOptions options)
        {
            System.Console.WriteLine(options.Message);
            if (ScriptedInput.Count == 0) return new PromptResult(PromptStatus.Cancel, null);
            string answer = ScriptedInput.Dequeue();
            foreach (string keyword in options.Keywords)
                if (string.Equals(keyword, answer, System.StringComparison.OrdinalIgnoreCase)) return new PromptResult(PromptStatus.OK, keyword);
            return new PromptResult(PromptStatus.Error, null);
        }

        public void WriteMessage(string message, params object[] parameter)
        {
            System.Console.Write(parameter.Length == 0 ? message : string.Format(message, parameter));
        }
    }
}
