using Autodesk.AECDM.DataConverter.Composer;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using System;
using System.Text;

namespace Autodesk.AECDM.DataConverter
{
    /// <summary>
    /// Default implementation of IHashProvider that computes SHA256 hash of the JSON representation of an IEntity.
    /// </summary>
    public class DefaultHashProvider : Revit.Abstractions.IHashProvider
    {
        private readonly Encoding _encoding;
        private readonly Func<byte[], string> _convert;
        private readonly System.Security.Cryptography.HashAlgorithm _hash;

        /// <summary>
        /// Public Constructor for Default Hash Provider
        /// </summary>
        public DefaultHashProvider() : this(new Sorter.JsonSorter())
        { }

        /// <summary>
        /// Defaults: UTF-8 bytes, SHA-256, Base64 output, so a hash is a 44-character string.
        /// </summary>
        internal DefaultHashProvider(Sorter.JsonSorter sorter) : this(Encoding.UTF8, Convert.ToBase64String, System.Security.Cryptography.SHA256.Create(), sorter)
        { }

        /// <summary>
        /// Constructor that allows specifying custom implementations for Encoding, Hash algorithm, and Hash string conversion.
        /// </summary>
        /// <param name="encoding"></param>
        /// <param name="convert"></param>
        /// <param name="hash"></param>
        /// <param name="sorter"></param>
        internal DefaultHashProvider(Encoding encoding, Func<byte[], string> convert, System.Security.Cryptography.HashAlgorithm hash, Sorter.JsonSorter sorter)
        {
            _encoding = encoding;
            _convert = convert;
            _hash = hash;
            _sorter = sorter;
        }

        private readonly Sorter.JsonSorter _sorter;

        /// <summary>
        /// Compute the hash of the brief JSON description of an IEntity.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="composer"></param>
        /// <returns></returns>
        public string GetHash(IEntity element, IJsonComposer composer)
        {
            if (element == null)
            {
                return null;
            }
            if (composer == null)
            {
                return null;
            }
            // Composed in hash mode, where binary data is hashed instead of stored.
            var compositionResult = composer.Compose(element, JsonComposition.Mode.Hash);
            return GetHash(compositionResult);
        }

        /// <summary>
        /// Compute the hash of a JSON string representation of an IEntity.
        /// </summary>
        /// <param name="apsJsonElement"></param>
        /// <returns></returns>
        public string GetHash(Newtonsoft.Json.Linq.JObject apsJsonElement)
        {
            if (apsJsonElement == null)
            {
                return null;
            }
            // Sorting first makes the hash independent of property order, so equal content in a
            // different order gives the same string.
            var sortedJson = _sorter.Sort(apsJsonElement) as Newtonsoft.Json.Linq.JObject;
            var sortedJsonString = sortedJson.ToString();
            byte[] bytes = _encoding.GetBytes(sortedJsonString);
            if (bytes == null || bytes.Length == 0)
            {
                return null;
            }
            // The one hash algorithm instance is reused across calls, so concurrent calls on one
            // provider share it.
            byte[] hashBytes = _hash.ComputeHash(bytes);
            if (hashBytes == null || hashBytes.Length == 0)
            {
                return null;
            }
            return _convert.Invoke(hashBytes);
        }
    }
}
