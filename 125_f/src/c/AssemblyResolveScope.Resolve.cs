/*
 * Resolves assemblies the runtime cannot find from the folder in m_addinDir.
 */
using System;
using System.Reflection;

namespace c
{
    internal partial class AssemblyResolveScope
    {
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args) => AddInFolderResolver.Resolve(m_addinDir, args);
    }
}
