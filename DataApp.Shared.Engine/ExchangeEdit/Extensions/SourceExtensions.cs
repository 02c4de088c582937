using System;
using System.Collections.Generic;
using DataApp.Shared.Engine.ExchangeEdit.Interface;

namespace DataApp.Shared.Engine.ExchangeEdit.Extensions
{
    public static class SourceExtensions
    {
        /// <summary>
        /// The rows left to read, each laid out by the mappings: cell i is the source cell that
        /// mappings[i] names (null when it names none or the row is short). Rows the filter
        /// refuses are skipped.
        /// </summary>
        public static IEnumerable<string[]> ReadMappedRows(this ISource source, int?[] mappings, Func<string[], bool> filter)
        {
            List<string> row;
            while ((row = source.FetchRowText()) != null)
            {
                string[] mapped = new string[mappings.Length];
                for (int i = 0; i < mappings.Length; i++)
                {
                    if (mappings[i] is int sourceIndex && sourceIndex >= 0 && sourceIndex < row.Count)
                    {
                        mapped[i] = row[sourceIndex];
                    }
                }

                if (filter == null || filter(mapped))
                {
                    yield return mapped;
                }
            }
        }
    }
}
