// Stand-in for the add-in journal client's WPF library: JournalControlAttribute, names the WPF control type a journal class records and replays.
using System;

namespace AddInJournalClient
{
    [AttributeUsage(AttributeTargets.Class)]
    public class JournalControlAttribute : Attribute
    {
        public JournalControlAttribute(Type controlType)
        {
            ControlType = controlType;
        }

        public Type ControlType { get; }
    }
}
