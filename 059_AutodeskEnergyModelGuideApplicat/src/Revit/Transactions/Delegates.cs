/*
 * Defines delegate signatures for queued transaction bodies, which receive the Revit UI
 * application. It also defines callbacks for selection changes, document changes, and transaction
 * start, commit and rollback, each reported by transaction name.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;

namespace Autodesk.EnergyModelGuide.Application.Revit.Transactions
{
    public class Delegates
    {
        public delegate void TransactionDelegate(UIApplication application);

        public delegate void RevitSelectedElementsChangedHandler(List<ElementId> SelectedElements);

        public delegate void RevitDocumentChangedHandler(DocumentChangedEventArgs e);

        public delegate void TransactionStartedHandler(string name);
        public delegate void TransactionCommitedHandler(string name);

        public delegate void TransactionRolledBackHandler(string name);
    }
}
