// Stands in for the association engine library: RepositoryModifiedEventArgs, entities added to or removed from a repository.
using System;
using System.Collections.Generic;

namespace LightboxCore.Repository
{
    public class RepositoryModifiedEventArgs<T> : EventArgs
    {
        public RepositoryModifiedEventArgs(IList<T> entities)
        {
            Entities = entities;
        }

        public IList<T> Entities { get; }
    }
}
