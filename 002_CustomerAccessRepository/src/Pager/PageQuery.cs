/*
 * Runs a stored query either as one page or in full, and packs the rows and counts into a
 * SearchResult.
 */
using System;
using System.Linq;
using CustomerAccess.Interfaces.Data.Pager;

namespace CustomerAccess.Repository.Pager
{
    public class PageQuery<T> : IPageQuery<T>
    {
        public PageQuery(IQueryable<T> query, IPagerOptions pagerOptions)
        {
            Query = query;
            PagerOptions = pagerOptions;
        }

        public IPagerOptions PagerOptions { get; private set; }

        public IQueryable<T> Query { get; private set; }

        public ISearchResult<T> Execute()
        {
            // Example: 25 rows, PageNumber 3 and PageSize 10 give itemsToSkip min(25, 20) = 20,
            // then five rows, and PageCount ceil(2.5) = 3; PageNumber 5 skips all 25 rows and
            // returns none.
            if (PagerOptions != null)
            {
                //  Cantidad total de items
                int totalCount = Query.Count();

                // Cantidad de items a excluir.
                int itemsToSkip = Math.Min(totalCount, (PagerOptions.PageNumber - 1) * PagerOptions.PageSize);

                // Cantidad de items a incluir.
                IQueryable<T> rows = Query
                    .Skip(itemsToSkip)
                    .Take(PagerOptions.PageSize);

                return new SearchResult<T>
                {
                    Rows = rows.ToList(),
                    TotalRowCount = totalCount,
                    PageCount = (int)Math.Ceiling(totalCount / Convert.ToDecimal(PagerOptions.PageSize)),
                    MaxPageSize = PagerOptions.PageSize
                };
            }
            else
            {
                // Without options every row is loaded and Count runs as a second query; PageCount
                // and MaxPageSize stay 0.
                return new SearchResult<T>
                {
                    Rows = Query.ToList(),
                    TotalRowCount = Query.Count()
                };
            }
        }
    }
}
