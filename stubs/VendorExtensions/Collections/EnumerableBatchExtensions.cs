// Stand-in for the vendor's helper library: splitting a sequence into batches and running them together.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Autodesk.Extensions
{
    public static class EnumerableBatchExtensions
    {
        public static IEnumerable<IReadOnlyList<T>> Split<T>(this IEnumerable<T> source, int batchSize)
        {
            if (batchSize < 1)
                throw new ArgumentOutOfRangeException(nameof(batchSize));
            return source.Chunk(batchSize);
        }

        public static Task<TResult[]> ProcessBatches<T, TResult>(this IEnumerable<IReadOnlyList<T>> batches, Func<IReadOnlyList<T>, Task<TResult>> process)
            => Task.WhenAll(batches.Select(process));
    }
}
