// Stand-in for the steel host's managed API: the store a rule saves its parameters to and loads them from, by name.
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public interface IFiler : System.IDisposable
    {
        /// <summary>Filers hold no unmanaged data here.</summary>
        void System.IDisposable.Dispose()
        {
        }

        void WriteVersion(int version);

        int ReadVersion();

        void WriteItem(object value, string name);

        object ReadItem(string name);

        /// <summary>The number of items stored (filers that cannot count them do not say).</summary>
        int Length() => throw new System.NotSupportedException(GetType().Name + " does not count its items");

        /// <summary>The items stored, by name.</summary>
        System.Collections.Generic.Dictionary<string, object> GetItems() => throw new System.NotSupportedException(GetType().Name + " does not list its items");
    }
}
