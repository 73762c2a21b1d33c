namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

/// <summary>
/// Collects name-to-object pairs during the event; the implementation exposes them to page script
/// afterwards.
/// </summary>
public class RegisterHostObjectsEventArgs : EventArgs
{
    // Called by WebOnDesktop WebBrowserControl automation client.
    public void RegisterHostObject(string name, object o)
    {
        // Names must be unique within one event; registering the same name twice throws rather
        // than replacing the object.
        if (m_hostObjects.ContainsKey(name))
        {
            throw new InvalidOperationException("Object " + name + " is already registered.");
        }
        m_hostObjects.Add(name, o);
    }

    // To be implemented by WebOnDesktop implementations and utilizing code.
    internal IDictionary<string, object> HostObjects
    {
        // The live dictionary is returned, not a copy.
        get { return m_hostObjects; }
    }

    /// <summary>
    /// Keys use the default ordinal string comparer, so names are case-sensitive.
    /// </summary>
    private readonly Dictionary<string, object> m_hostObjects = new Dictionary<string, object>();
}
