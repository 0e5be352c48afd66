/*
 * Returns an IOrderedQueryable, so callers can chain LINQ ThenBy calls.
 */
using System.Linq;

namespace CustomerAccess.Interfaces.Data.Pager
{
    public interface IEntitySorter<TEntity>
    {
        IOrderedQueryable<TEntity> Sort(IQueryable<TEntity> collection);
    }
}
