/*
 * Exposes a byte array, and optionally an alternate hash string, as a binary reference value. Its
 * type id and property behaviour come from an internal GenericComplexSingle that holds no
 * properties.
 */
using Autodesk.AECDM.TraversalAPI.Abstractions;
using System.Collections.Generic;

namespace Autodesk.AECDM.DataTypes.Data
{
    public class BinaryReference : ComplexBinaryReferenceBase
    {
        readonly Utility.GenericComplexSingle _impl;
        readonly byte[] _data;
        readonly string _alternateHash;

        /// <summary>
        /// The array is kept by reference, so GetBytes returns the caller's own array and later
        /// changes to it show through.
        /// </summary>
        public BinaryReference(byte[] data)
        {
            _impl = new Utility.GenericComplexSingle("autodesk.data:reference.binary-1.0.0");

            _data = data;
        }

        public BinaryReference(byte[] data, string alternateHash) : this(data)
        {
            _alternateHash = alternateHash;
        }

        /// <summary>
        /// Null when the single-argument constructor was used.
        /// </summary>
        public override string GetAlternateHash()
        {
            return _alternateHash;
        }

        public override string GetTypeid()
        {
            return _impl.GetTypeid();
        }

        public override byte[] GetBytes()
        {
            return _data;
        }

        public override IReadOnlyList<string> GetPropertyKeys()
        {
            return _impl.GetPropertyKeys();
        }

        public override IValue GetProperty(string key)
        {
            return _impl.GetProperty(key);
        }
    }
}
