// Stand-in for the CAD host's data-model API: ChangeType, the kinds of change an updater is triggered by.
namespace Autodesk.Revit.DB
{
    public class ChangeType
    {
        internal const int Modification = 1, Addition = 2, Deletion = 4;

        internal ChangeType(int kinds) => Kinds = kinds;

        internal int Kinds { get; }

        public static ChangeType ConcatenateChangeTypes(ChangeType first, ChangeType second) =>
            new ChangeType(first.Kinds | second.Kinds);
    }
}
