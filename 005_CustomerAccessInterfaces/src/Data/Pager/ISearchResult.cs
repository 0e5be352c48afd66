/*
 * Holds result rows with row and page counts. RowCount has no setter, and Union takes a second
 * result.
 */
using System.Collections.Generic;

namespace CustomerAccess.Interfaces.Data.Pager
{
    public interface ISearchResult<T>
    {
        IEnumerable<T> Rows { get; set; }
        int RowCount { get; }
        int TotalRowCount { get; set; }
        int PageCount { get; set; }
        void Union(ISearchResult<T> otherResult);
        int MaxPageSize { get; set; }

    }
}
