// Stand-in for the IFC exporter library: GUIDUtil (the member called): the element's IFC GUID, made from its unique id.
using System;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using Autodesk.Revit.DB;

namespace Revit.IFC.Export.Utility
{
    public static class GUIDUtil
    {
        private const string Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_$";

        /// <summary>22 characters of the IFC base-64 alphabet, the same for the same unique id.</summary>
        public static string CreateGUID(Element element)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(string.IsNullOrEmpty(element.UniqueId) ? element.Id.ToString() : element.UniqueId));
            var number = new BigInteger(hash, isUnsigned: true, isBigEndian: true);
            var text = new char[22];
            for (int i = 21; i >= 0; i--)
            {
                text[i] = Chars[(int)(number % 64)];
                number /= 64;
            }
            return new string(text);
        }
    }
}
