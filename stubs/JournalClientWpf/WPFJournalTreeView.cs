// Stand-in for the add-in journal client's WPF library: WPFJournalTreeView, journal class base for tree views.
namespace AddInJournalClient
{
    public abstract class WPFJournalTreeView : WPFJournalControl
    {
    }
}
