/*
 * Exposes a native mesh's points, normals and triangle indices through IMeshData without copying
 * the lists. Points and normals go through a private list view that turns native XYZ values into
 * abstraction points on read, and builds new native XYZ values on write. Changes made through the
 * abstraction therefore land in the lists taken from the native mesh at construction. Triangle
 * indices need no conversion and are handed out as that native list itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.FCC.Abstractions;
using Autodesk.Revit.DB.SharpGLTFWrapper;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IMeshData"/>.
    /// </summary>
    public class MeshDataAdapter : IMeshData
    {
        /// <summary>
        /// A mutable IList implementation backed by a Revit XYZ list.
        /// Elements are read from and written back to the underlying list on every operation.
        /// </summary>
        private sealed class XYZMutableList : IList<IXYZ>
        {
            private readonly List<Autodesk.Revit.DB.XYZ> _inner;

            public XYZMutableList(List<Autodesk.Revit.DB.XYZ> inner) =>
                _inner = inner ?? throw new ArgumentNullException(nameof(inner));

            public IXYZ this[int index]
            {
                // Each read makes a new wrapper over the stored XYZ. Replacing a point takes an
                // assignment, which stores a new native XYZ built from the value's coordinates.
                get => new XYZAdapter(_inner[index]);
                // Write the updated coordinates back into the backing native list.
                set => _inner[index] = new Autodesk.Revit.DB.XYZ(value.X, value.Y, value.Z);
            }
            public int Count => _inner.Count;
            public bool IsReadOnly => false;

            /// <summary>
            /// Changing the list during enumeration makes the underlying List enumerator throw
            /// InvalidOperationException.
            /// </summary>
            public IEnumerator<IXYZ> GetEnumerator()
            {
                foreach (var p in _inner)
                    yield return new XYZAdapter(p);
            }
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            public void Add(IXYZ item) => _inner.Add(new(item.X, item.Y, item.Z));
            public void Clear() => _inner.Clear();
            public bool Contains(IXYZ item) => IndexOf(item) >= 0;
            public void CopyTo(IXYZ[] array, int arrayIndex)
            {
                for (int i = 0; i < _inner.Count; i++)
                    array[arrayIndex + i] = new XYZAdapter(_inner[i]);
            }
            /// <summary>
            /// Compares coordinates exactly, with no tolerance, and returns the first match.
            /// Example: searching for (1, 2, 3) when only (1, 2, 3.0000001) is stored gives -1.
            /// </summary>
            public int IndexOf(IXYZ item)
            {
                for (int i = 0; i < _inner.Count; i++)
                {
                    var p = _inner[i];
                    if (p.X == item.X && p.Y == item.Y && p.Z == item.Z) return i;
                }
                return -1;
            }
            public void Insert(int index, IXYZ item) => _inner.Insert(index, new(item.X, item.Y, item.Z));
            /// <summary>
            /// Removes only the first exactly matching point and reports whether one was found.
            /// </summary>
            public bool Remove(IXYZ item)
            {
                int idx = IndexOf(item);
                if (idx < 0) return false;
                _inner.RemoveAt(idx);
                return true;
            }
            public void RemoveAt(int index) => _inner.RemoveAt(index);
        }

        private readonly XYZMutableList _points;
        private readonly XYZMutableList _normals;
        private readonly List<uint> _triangles;

        #region Constructor
        public MeshDataAdapter(Autodesk.Revit.DB.SharpGLTFWrapper.MeshData meshData)
        {
            // A null Points or Normals list throws from the XYZMutableList constructor; a null
            // Triangles list throws here.
            if (meshData is null) throw new ArgumentNullException(nameof(meshData));
            _points = new XYZMutableList(meshData.Points);
            _normals = new XYZMutableList(meshData.Normals);
            _triangles = meshData.Triangles ?? throw new ArgumentNullException(nameof(meshData.Triangles));
        }
        #endregion
        #region IMeshData Properties

        public IList<IXYZ> Points => _points;

        public IList<IXYZ> Normals => _normals;

        public IList<uint> Triangles => _triangles;

        #endregion
    }
}
