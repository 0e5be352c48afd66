/*
 * Holds one page of rows plus its counts, and can merge another result into itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CustomerAccess.Interfaces.Data.Pager;

namespace CustomerAccess.Repository.Pager
{
    public class SearchResult<T> : ISearchResult<T>
    {
        public IEnumerable<T> Rows { get; set; }

        public int RowCount
        {
            get { return Rows == null ? 0 : Rows.Count(); }
        }

        public int TotalRowCount { get; set; }

        public int PageCount { get; set; }

        public int MaxPageSize { get; set; }

        public void Union(ISearchResult<T> otherResult)
        {
            if (Rows == null)
            {
                Rows = new List<T>();
            }

            if (otherResult.Rows == null)
            {
                otherResult.Rows = new List<T>();
            }

            // Union drops rows that are equal under T's default equality, yet the total below
            // still adds the other result's full count.
            Rows = Rows.Union(otherResult.Rows).ToList();

            TotalRowCount += otherResult.TotalRowCount;

            // Example: totals of 25 and 10 with MaxPageSize 10 give 35 rows and 4 pages; a
            // MaxPageSize of 0 yields 1.
            PageCount = MaxPageSize > 0 ? (int)Math.Ceiling(TotalRowCount / (decimal)MaxPageSize) : 1;
        }
    }
}
