/*
 * Adds a secondary sort key on top of another sorter, so sorters can be chained for multi-column
 * ordering.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using CustomerAccess.Interfaces.Data.Pager;


namespace CustomerAccess.Repository.Pager
{
    //ThenBySorter
    public class ThenBySorter<T, TKey> : IEntitySorter<T> where T : class
    {
        private readonly IEntitySorter<T> baseSorter;

        private readonly Expression<Func<T, TKey>> keySelector;

        private readonly SortDirection direction;

        public ThenBySorter(IEntitySorter<T> baseSorter, Expression<Func<T, TKey>> selector, SortDirection direction)
        {
            this.baseSorter = baseSorter;
            this.keySelector = selector;
            this.direction = direction;
        }

        public IOrderedQueryable<T> Sort(IQueryable<T> col)
        {
            // The base sorter runs first and supplies the primary order. For example, OrderBy Name
            // wrapped with Id ascending sorts by Name and breaks ties by Id. Nesting more
            // ThenBySorters adds further keys.
            IOrderedQueryable<T> orderedCol = baseSorter.Sort(col);
            return direction == SortDirection.Ascending ? orderedCol.ThenBy(keySelector)
                : orderedCol.ThenByDescending(keySelector);
        }
    }
}
