/*
 * Static path queues shared by the watcher callbacks and the event handler; every user locks on
 * the list itself.
 */
using System.Collections.Generic;
namespace AutoLoader
{
    internal struct NewAddinPaths
    {
        public static List<string> s_instance = new List<string>();
    }
    internal struct NewPackageContentsPaths
    {
        public static List<string> s_instance = new List<string>();
    }
}
