/*
 * Small extension helpers for strings, GUIDs, arrays, collections, NameValueCollection, streams
 * and dates, plus a static Expression class that evaluates delegates while catching exceptions.
 * The helpers are independent and share no state. The Expression methods let a caller evaluate a
 * member chain such as a.b.c, getting a default or false instead of an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using System.IO;
using System.Text.RegularExpressions;

static class StringExtensions
{
    /// <summary>
    /// Input of length count or more is cut to count characters and split on runs of non-word
    /// characters. The last piece, which may be a partial word, is dropped unless it is the only
    /// one, so "hello world" with count 8 gives "hello...". Punctuation becomes single spaces, and
    /// a string of exactly count characters still gets end_string.
    /// </summary>
    public static string Truncate(this string @this, int count, string end_string = "...")
    {
        if (@this.Length >= count)
        {
            var words = Regex.Split(@this.Substring(0, count), @"\W+");
            int len = words.Length;
            if (len > 1)
                len--;

            return string.Join(" ", words, 0, len) + end_string;
        }
        return @this;
    }
}

static class GuidExtensions
{
    /// <summary>
    /// Both an unset Guid and new Guid() equal Guid.Empty and return true.
    /// </summary>
    public static bool IsNullOrEmpty(this Guid guid)
    {
        return Guid.Empty == guid;
    }
}

static class ArrayExtensions
{
      public static bool IsNullOrEmpty(this object[] array)
      {
           return (array == null || array.Length == 0);
      }
}

static class CollectionExtensions
{
      public static bool IsNullOrEmpty(this ICollection collection)
      {
           return (collection == null || collection.Count == 0);
      }
}

static class NameValueCollectionExtension
{
    /// <summary>
    /// Pairs are yielded boxed through the non-generic IEnumerable. The value comes from the string
    /// indexer, which joins a key's multiple values with commas.
    /// </summary>
    public static IEnumerable Pairs(this NameValueCollection collection)
    {
        int count = collection.Count;
        for (int i = 0; i < count; i++)
        {
            string currentKey = collection.GetKey(i);
            string value = collection[currentKey];
            yield return new KeyValuePair<string, string>(currentKey, value);
        }
    }

    public static void ForEach(this NameValueCollection collection, Action<string,string> action)
    {
        int count = collection.Count;
        for (int i = 0; i < count; i++)
        {
            string currentKey = collection.GetKey(i);
            string value = collection[currentKey];
            action(currentKey, value);
        }
    }

}

static class Expression
{
    /// <summary>
    /// A NullReferenceException or ArgumentNullException thrown inside the chain counts as null;
    /// any other exception propagates.
    /// </summary>
    public static bool IsNull(Func<Object> expression)
    {
        try
        {
            if (expression == null)
                return true;
            if (expression() == null)
                return true;
        }
        catch (NullReferenceException) { return true; }
        catch (ArgumentNullException) { return true; }

        return false;
    }

    public static bool TryEval<T>(Func<Object> expression, out T obj)
    {
        obj = default(T);

        try
        {
            if (expression == null)
                return false;

             // A failed cast throws InvalidCastException, which the catch below turns into false.
             obj = (T)expression();

             if (obj == null)
                 return false;
        }
        catch { return false; }

        return true;
    }

    public static T Eval<T>(Func<Object> expression)
    {
        T obj = default(T);

        try
        {
            // A null expression throws here too, so every failure yields default(T).
            obj = (T)expression();
        }
        catch 
        { return default(T); }

        return obj;
    }

}

static class StreamExtension
{
    public static void Copy(this Stream source, Stream destination, long size = -1)
    {
        if (destination == null)
            throw new ArgumentNullException("destination");
        int read = 0;

        // Create buffer
        byte[] buffer = new byte[0x10000];
        // A negative size copies to the end of the source.
        if (size < 0)
        {
            // Read from source
            while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                // Write to destination 
                destination.Write(buffer, 0, read);
            }
        }
        else
        {
            // Read from source
            long total = 0;
            while (total < size)
            {
                // The cast to int cannot overflow, because the value is at most the 65536-byte
                // buffer length.
                read = source.Read(buffer, 0, (int)Math.Min(buffer.Length, size - total));
                // A source that ends before size bytes stops the copy early without an error.
                if (read <= 0)
                    break;
                // Write to destination
                destination.Write(buffer, 0, read);
                total += read;
            }

        }
        // Flush destination
        destination.Flush();



    }
}

static class DateTimeExtension
{
    public static Double ToUnixTimestamp(this DateTime datetime)
    {
        // return the milliseconds since 1970
        DateTime d = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        // The DateTime Kind is ignored, and fractions are floored, so 1970-01-01 00:00:01.5 gives
        // 1500.
        return Math.Floor((datetime - d).TotalMilliseconds);
    }
}
