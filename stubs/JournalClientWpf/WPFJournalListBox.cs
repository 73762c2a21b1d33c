// Stand-in for the add-in journal client's WPF library: WPFJournalListBox, journal class base for list boxes: finds a recorded item again.
using System.Windows.Controls;

namespace AddInJournalClient
{
    public abstract class WPFJournalListBox : WPFJournalControl
    {
        /// <summary>The recorded index if the item there still has the recorded text, else the first item with that text; -1: none.</summary>
        protected int GetSelectedIndex(ItemCollection items, string indexText, string name)
        {
            if (int.TryParse(indexText, out int index) && index >= 0 && index < items.Count && items[index]?.ToString() == name)
                return index;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i]?.ToString() == name)
                    return i;
            }
            return -1;
        }
    }
}
