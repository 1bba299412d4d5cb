/*
 * Lazily splits rows into lists of chunkSize rows, with any shorter remainder last; for example, 7
 * rows by 3 give chunks of 3, 3 and 1.
 */
using System.Collections.Generic;
using System.Data;


namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE
{
public static  class DataTableExtensions
    {
        public static IEnumerable<IEnumerable<DataRow>> ChunkBy(this IEnumerable<DataRow> source, int chunkSize)
        {
            var chunk = new List<DataRow>(chunkSize);

            foreach (var item in source)
            {
                chunk.Add(item);
                if (chunk.Count == chunkSize)
                {
                    yield return chunk;
                    // A fresh list keeps the yielded chunk intact, since callers hold it.
                    chunk = new List<DataRow>(chunkSize);
                }
            }

            if (chunk.Count > 0)
            {
                yield return chunk;
            }
        }
    }
}
