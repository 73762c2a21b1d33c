// Stand-in for the CAD platform's application API: an open drawing.
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public class Document
    {
        internal Document(string name)
        {
            Name = name;
            Database = new Database(name);
            Editor = new Editor();
        }

        public string Name { get; internal set; }
        public Database Database { get; }
        public Editor Editor { get; }

        /// <summary>Command lines sent to the document, in order (the host runs them when it is idle).</summary>
        public System.Collections.Generic.List<string> SentCommands { get; } = new System.Collections.Generic.List<string>();

        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            SentCommands.Add(command);
        }

        /// <summary>Closes the drawing without saving it.</summary>
        public void CloseAndDiscard()
        {
            Core.Application.DocumentManager.Close(this);
        }

        public event DrawingOpenEventHandler BeginDwgOpen;

        internal void RaiseBeginDwgOpen(string fileName)
        {
            BeginDwgOpen?.Invoke(this, new DrawingOpenEventArgs(fileName));
        }
    }
}
