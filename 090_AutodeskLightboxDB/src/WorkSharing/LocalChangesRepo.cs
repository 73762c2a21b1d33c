/*
 * Keeps entities in an in-memory list that only grows through single Add calls and is read by
 * enumeration in insertion order; the bulk, remove and update members all throw
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LightboxCore.Repository;

namespace Autodesk.LightboxDB.WorkSharing;

internal class LocalChangesRepo<T> : IRepository<T>
{
    /// <summary>
    /// Keeps insertion order and duplicates.
    /// </summary>
    private readonly List<T> _ents = [];

    public event EventHandler<RepositoryModifiedEventArgs<T>>? EntitiesAdded;
    public event EventHandler<RepositoryModifiedEventArgs<T>>? EntitiesRemoved;
    public event EventHandler<RepositoryEntityModifiedArgs<T>>? EntitiesModified;

    public LocalChangesRepo()
    {
        if (EntitiesAdded is not null) { EntitiesAdded = null; }
        if (EntitiesRemoved is not null) { EntitiesRemoved = null; }
        if (EntitiesModified is not null) { EntitiesModified = null; }
    }

    public T Add(T entity)
    {
        // Appends the reference as given, without any equality check, and hands back that same
        // object.
        _ents.Add(entity);
        return entity;
    }

    IEnumerator IEnumerable.GetEnumerator() => _ents.GetEnumerator();
    /// <summary>
    /// Enumerates the live list, so calling Add mid-enumeration makes the enumerator throw
    /// InvalidOperationException.
    /// </summary>
    public IEnumerator<T> GetEnumerator() => _ents.GetEnumerator();
    public void Dispose() { }

    public void AddRange(IEnumerable<T> entities) => throw new NotSupportedException();
    public bool Remove(T entity) => throw new NotSupportedException();
    public void RemoveRange(IEnumerable<T> entities) => throw new NotSupportedException();
    public bool Update(T entity) => throw new NotSupportedException();
}
