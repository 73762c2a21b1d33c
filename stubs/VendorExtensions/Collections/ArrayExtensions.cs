// Stand-in for the vendor's helper library: ArrayExtensions, joining arrays.
namespace Autodesk.Extensions.Collections
{
    public static class ArrayExtensions
    {
        /// <summary>A new array with the items of the first array, then those of the second.</summary>
        public static T[] Concat<T>(T[] first, T[] second)
        {
            var result = new T[first.Length + second.Length];
            first.CopyTo(result, 0);
            second.CopyTo(result, first.Length);
            return result;
        }
    }
}
