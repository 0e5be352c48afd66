/*
 * Pairs a query with its paging options; Execute returns an ISearchResult for them.
 */
using System.Linq;

namespace CustomerAccess.Interfaces.Data.Pager
{
    public interface IPageQuery<T>
    {
        IQueryable<T> Query { 
            get; 
        }
        IPagerOptions PagerOptions { 
            get; 
        }
        ISearchResult<T> Execute();

    }
}
