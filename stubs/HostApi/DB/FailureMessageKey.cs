// Stand-in for the CAD host's data-model API: FailureMessageKey, the key of a posted failure.
namespace Autodesk.Revit.DB
{
    public class FailureMessageKey
    {
        internal FailureMessageKey(int key) => Key = key;

        internal int Key { get; }
    }
}
